using System.IO;

namespace Obrotro.Reporting
{
	/// <summary>
	/// Defines an abstract Report Processor.
	/// </summary>
	public interface IReportProcessor
	{
		/// <summary>
		/// Loads a template from a file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		void BuildFromTemplate(string fileName);

		/// <summary>
		/// Loads a report definition from a stream.
		/// </summary>
		/// <param name="template">Template stream.</param>
		void BuildFromTemplate(Stream template);

		/// <summary>
		/// Stores the result as file. 
		/// </summary>
		/// <param name="fileName">Name of the target file.</param>
		/// <param name="format">Report format.</param>
		void Publish(string fileName, ReportFormat format);

		/// <summary>
		/// Stores the result to a given stream.
		/// </summary>
		/// <param name="stream">Target stream.</param>
		/// <param name="format">Report format.</param>
		void Publish(Stream stream, ReportFormat format);

		/// <summary>
		/// Returns whether this report processor is capable of
		/// publishing a report in a given format.
		/// </summary>
		/// <param name="format">The format which should be published.</param>
		/// <returns>True if the format is supported, otherwise false.</returns>
		bool IsReportFormatSupported(ReportFormat format);

		/// <summary>
		/// Callback object which is called by the report processor to gather additional information.
		/// </summary>
		IReportCallback Callback
		{
			// In the shown processor, setting this wraps the value for the layout engine, and null
			// detaches the callback from the report entirely.
			get;
			set;
		}

		/// <summary>
		/// General info on a report.
		/// </summary>
		ReportInfo Info
		{
			// The returned object is live: fields changed on it after building are still written
			// into the result, because they are copied only when publishing.
			get;
		}

		/// <summary>
		/// The default report format of this processor.
		/// </summary>
		ReportFormat DefaultFormat
		{
			// Callers can check this against IsReportFormatSupported before publishing; not every
			// enum value is accepted.
			get;
		}
	}
}
