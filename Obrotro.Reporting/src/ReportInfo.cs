using System;

namespace Obrotro.Reporting
{
	/// <summary>
	/// Defines general meta information on a report, like author, creation date and so on.
	/// </summary>
	public class ReportInfo
	{
		/// <summary>
		/// The title of this report is a nice one because you can display
		/// this for viewing or store it for easy identification.
		/// </summary>
		public string Title;
		/// <summary>
		/// Each report has a single author. The semantic of this interpretation
		/// is a person's name.
		/// </summary>
		public string Author;
		/// <summary>
		/// Reports can have a copyright note, such as "Copyright 2000 Siberix.ORG"
		/// </summary>
		public string Copyright;
		/// <summary>
		/// The creator reflects the application that generated this report.
		/// </summary>
		public string Creator;
		/// <summary>
		/// The moment when the report has been created. This value may be changed, too,
		/// if the report is about to replace an existing report.
		/// </summary>
		public DateTime CreationDate;
		/// <summary>
		/// The company that generated a report. 
		/// </summary>
		public string Company;
		/// <summary>
		/// General comments on a report.
		/// </summary>
		public string Comments;
	}
}
