using System;

namespace Obrotro.Reporting
{
	/// <summary>
	/// Thrown when an <see cref="ReportFormat "/>is not supported by
	/// an implementation of <see cref="IReportProcessor"/>.
	/// </summary>
	public class ReportFormatNotSupportedException:NotSupportedException
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="format">The unsupported format.</param>
		public ReportFormatNotSupportedException(ReportFormat format):base(string.Format("Das Berichtsformat '{0}' wird von diesem Berichtsprozessor nicht unterstützt!", format))
		{
		}
	}
}
