using System.Drawing;
using System.Data;

namespace Obrotro.Reporting
{
	/// <summary>
	/// A callback which is called by an implementation of
	/// <see cref="IReportProcessor"/> to obtain additional data.
	/// </summary>
	public interface IReportCallback
	{
		/// <summary>
		/// Called to retrieve an image for a specified name.
		/// </summary>
		/// <param name="name">The name of the image which should be retrieved. This name is normally provided by the template.</param>
		/// <param name="width">The required width of the image.</param>
		/// <param name="height">The required height of the image.</param>
		/// <returns>The requested image which will then be used by a report processor or null if none was set.</returns>
		Image OnGetImage(string name, float width, float height);

		/// <summary>
		/// Called to obtain a text for a specified object.
		/// </summary>
		/// <param name="name">The name of the object.</param>
		/// <returns>The text for this object, which will be used by a report processor or null if none was set.</returns>
		string OnGetText(string name);

		/// <summary>
		/// Returns a requested table.
		/// </summary>
		/// <param name="name">The name of the table which should be retrieved. Usually this name is provided by a template.</param>
		/// <returns>The requested DataTable or null.</returns>
		DataTable OnGetTableContent(string name);
	}
}
