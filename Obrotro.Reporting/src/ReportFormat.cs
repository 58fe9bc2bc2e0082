namespace Obrotro.Reporting
{
	/// <summary>
	/// Enumerates the formats which can be used as publish mode by an implementation
	/// of <see cref="IReportProcessor"/>
	/// </summary>
	public enum ReportFormat
	{
        /// <summary>
        /// Portable Document Format
        /// </summary>
		PDF,

        /// <summary>
        /// XML Paper Specification Format
        /// </summary>
		XPS,

        /// <summary>
        /// Word document format
        /// </summary>
        DOCX,

        /// <summary>
        /// Web page
        /// </summary>
        HTML,

        /// <summary>
        /// Text file
        /// </summary>
        TXT,

        /// <summary>
        /// Report template
        /// </summary>
		XREP,

        /// <summary>
        /// Text which can be previewed
        /// </summary>
		PreviewableText,

        /// <summary>
        /// Printable document
        /// </summary>
		Printable
	}
}
