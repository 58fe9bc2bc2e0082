/*
 * Connects a report to its template processor: BuildReport registers this instance as the
 * processor's callback for the length of one build and resets the counters first. Each image, text
 * or table callback raises Progress with a running count and then calls a virtual Process hook
 * that subclasses override; the base hooks return null. Init fills in the document metadata once,
 * in the constructor, and OnGetText serves that same metadata for "Info." placeholder names.
 * Publish writes out the built report.
 */
using System;
using System.Drawing;
using System.Data;
using Obrotro.Reporting;

namespace Wastecheck {
    /// <summary>
    /// Base class for various concrete reports
    /// </summary>
    public abstract class ReportBase : IReportCallback {
        /// <summary>
        /// Raised once per placeholder callback; a handler may set Cancel on the event arguments.
        /// </summary>
        public event ProgressEventHandler Progress;

        /// <summary>
        /// Created by the constructor; holds the document metadata and runs the template.
        /// </summary>
        protected IReportProcessor m_reportProcessor;
        /// <summary>
        /// Running counts per placeholder kind, used only in progress messages and reset by every
        /// BuildReport.
        /// </summary>
        protected int m_TextsPocessed = 0;
        protected int m_ImagesPocessed = 0;
        protected int m_TablesPocessed = 0;

        private string m_Name;

        /// <summary>
        /// Creates a new report instance
        /// </summary>
        protected ReportBase(string name) {
            this.m_reportProcessor = new SiberixReportProcessor();
            // A null or empty name is replaced by "Bericht".
            this.m_Name = string.IsNullOrEmpty(name) ? "Bericht" : name;
            this.Init();
        }

        /// <summary>
        /// Initalizes the report
        /// </summary>
        protected void Init() {
            this.m_reportProcessor.Info.Author = string.Format(
                "{0} | Version {1}",
                System.Windows.Forms.Application.ProductName, 
                System.Windows.Forms.Application.ProductVersion);
            this.m_reportProcessor.Info.Company = "";
            this.m_reportProcessor.Info.Comments = "Dieses Dokument wurde mit dem Assistenten für den betrieblichen Abfallcheck erstellt!";
            this.m_reportProcessor.Info.Copyright = "Copyright © Contoso Labs 2009";
            // Records when the report object was constructed, not when a build runs.
            this.m_reportProcessor.Info.CreationDate = DateTime.Now;
            this.m_reportProcessor.Info.Creator = string.Format(
                "{0} | Version {1}",
                 System.Windows.Forms.Application.ProductName,
                 System.Windows.Forms.Application.ProductVersion);
            this.m_reportProcessor.Info.Title = "Betrieblichen Abfallcheck";           
        }
       
        #region IReport Members

        /// <summary>
        /// The callback is attached only for the length of the build, so the processor calls back
        /// into this instance while BuildFromTemplate runs.
        /// </summary>
        public virtual void BuildReport(string templateFile) {
            //Init the report
            m_TextsPocessed = 0;
            m_ImagesPocessed = 0;
            m_TablesPocessed = 0;
            m_reportProcessor.Callback = this;
            m_reportProcessor.BuildFromTemplate(templateFile);
            m_reportProcessor.Callback = null;
        }

        /// <summary>
        /// Meant to follow BuildReport, since it writes whatever the processor has built.
        /// </summary>
        public void Publish(string outputFile, ReportFormat format) {
            m_reportProcessor.Publish(outputFile, format);
        }

        /// <summary>
        /// Fixed answer that does not ask the processor.
        /// </summary>
        public bool IsReportFormatSupported(ReportFormat format) {
            return 
                format == ReportFormat.PreviewableText || 
                format == ReportFormat.Printable;
        }

        public ReportFormat DefaultFormat {
            get {
                return m_reportProcessor.DefaultFormat;
            }
        }

        public virtual string ReportName {
            get {
                if (!string.IsNullOrEmpty(this.m_Name))
                    return this.m_Name;
                else
                    return "Report";
            }
        }

        #endregion


        #region IReportCallback Members

        public Image OnGetImage(string name, float width, float height) {
            // The pre-increment makes the first image report 1; the progress fraction passed is
            // always zero.
            FireProgress(string.Format("Grafik ({0}) einfügen ...", ++m_ImagesPocessed), 0.00f);
            return ProcessGetImage(name, width, height);
        }

        protected virtual Image ProcessGetImage(string name, float width, float height) {
            return null;
        }

        /// <summary>
        /// "Info." names are answered from the processor metadata before any subclass sees the
        /// name; the creation date uses the current culture's short date format.
        /// </summary>
        public string OnGetText(string name) {
            FireProgress(string.Format("Text ({0}) einfügen ...", ++m_TextsPocessed), 0.00f);

            //Default reporting
            if (name.Equals("Info.Author"))
                return this.m_reportProcessor.Info.Author;
            if (name.Equals("Info.Company"))
                return this.m_reportProcessor.Info.Company;
            if (name.Equals("Info.Comments"))
                return this.m_reportProcessor.Info.Comments;
            if (name.Equals("Info.Copyright"))
                return this.m_reportProcessor.Info.Copyright;
            if (name.Equals("Info.CreationDate"))
                return this.m_reportProcessor.Info.CreationDate.ToShortDateString();
            if (name.Equals("Info.Creator"))
                return this.m_reportProcessor.Info.Creator;
            if (name.Equals("Info.Title"))
                return this.m_reportProcessor.Info.Title;

            // Every other name, known or not, goes to the subclass hook.
            return ProcessGetText(name);
        }

        protected virtual string ProcessGetText(string name) {
            return null;
        }

        public DataTable OnGetTableContent(string name) {
            // Same pattern as images: counter in the message, then the overridable hook.
            FireProgress(string.Format("Tabelle ({0}) einfügen ...", ++m_TablesPocessed), 0.00f);
            return ProcessGetTableContent(name);
        }

        protected virtual DataTable ProcessGetTableContent(string name) {
            return null;
        }
        #endregion

        #region [private helpers]

        /// <summary>
        /// Called to handle the progress of the report handler.
        /// </summary>
        /// <param name="msg">Context message</param>
        /// <param name="progress">Progress percentage</param>
        /// <returns>True if the operation should continued, False if canceld.</returns>
        private bool FireProgress(string msg, float progress) {
            // With no subscriber, work simply continues; otherwise the result is false when a
            // handler set Cancel.
            if (this.Progress == null)
                return true;

            ProgressEventArgs arg = new ProgressEventArgs(msg, progress);
            this.Progress(this, arg);
            return !arg.Cancel;
        }
        #endregion
    }
}
