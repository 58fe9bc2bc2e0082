/*
 * Shows a small modal progress dialog that builds and publishes a PDF report on a background
 * thread once the form appears. GenerateReportForm_Shown starts the BackgroundWorker. Its DoWork
 * runs GenerateReport, which builds the report from a template next to the executable, publishes
 * it to PdfFile and exports images. Progress flows from the report's Progress event through
 * rpt_Progress into ReportProgress, which updates the bar and label on the UI thread. Cancel sets
 * a flag that both the worker and the report check, and the completion handler turns the outcome
 * into a DialogResult and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Obrotro.Reporting;

namespace Wastecheck
{
	public class GenerateReportForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private ProgressBar	progBar;
		private Label		lblStatus;
		private BackgroundWorker bgWorker;
		private Button btnCancel;

		// The filename for the PDF document:
		private string			m_PdfFile;

		// Number of report items processed so far:
		private int				m_ItemsProcessed;


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.progBar = new System.Windows.Forms.ProgressBar();
			this.lblStatus = new System.Windows.Forms.Label();
			this.bgWorker = new System.ComponentModel.BackgroundWorker();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// progBar
			// 
			this.progBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progBar.Location = new System.Drawing.Point(16, 48);
			this.progBar.Margin = new System.Windows.Forms.Padding(4);
			this.progBar.Name = "progBar";
			this.progBar.Size = new System.Drawing.Size(376, 28);
			this.progBar.TabIndex = 1;
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblStatus.Location = new System.Drawing.Point(16, 11);
			this.lblStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(376, 33);
			this.lblStatus.TabIndex = 0;
			this.lblStatus.Text = "Status";
			// 
			// bgWorker
			// 
			this.bgWorker.WorkerReportsProgress = true;
			this.bgWorker.WorkerSupportsCancellation = true;
			this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
			this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
			this.bgWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorker_ProgressChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.Location = new System.Drawing.Point(157, 91);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 28);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Abbrechen";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// GenerateReportForm
			// 
			this.ClientSize = new System.Drawing.Size(408, 124);
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.progBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GenerateReportForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auswertung und Erstellung des PDF-Dokuments";
			this.Shown += new System.EventHandler(this.GenerateReportForm_Shown);
			this.ResumeLayout(false);
		}
		#endregion

		public GenerateReportForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Starting the worker here means PdfFile must be set before the dialog is shown.
		/// </summary>
		private void GenerateReportForm_Shown(object sender, EventArgs e)
		{
			bgWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Das PDF-Dokument-File
		/// </summary>
		public string PdfFile
		{
			get { return m_PdfFile; }
			set { m_PdfFile = value; }
		}

		// Berichtsdefinition erstellen, mit Daten fuellen und Berechnungen in der Form durchfuehren.
		private bool GenerateReport(BackgroundWorker bw)
		{
			// Ablage der Berichtsdefinition:
			string	tmplFile = Path.Combine(Application.StartupPath, "Report.xrtp");

			Report	rpt = new Report(Program.Document);
			try
			{
				// Use the first 70% of the progress bar for report processing.
				// So we count the processed items:
				m_ItemsProcessed = 0;
				// The handler is removed in the finally block so the report no longer calls into
				// this form after the run, even when building throws.
				rpt.Progress += new ProgressEventHandler(rpt_Progress);

				bw.ReportProgress( 0, "Grafiken und Texte werden eingefügt..." );

				// ---------------------------
				//  Hier wird's interessant ==> Funktionsaufruf fuer das Formular mit Obrotro-Reporting
				//  Build ist der erste Schritt
				// ---------------------------
				rpt.BuildReport(tmplFile);
				// Checked after each long step; returning false leaves DoWork to mark the run as
				// cancelled.
				if( bw.CancellationPending )
					return false;

				bw.ReportProgress( 70, "Das PDF-Dokument wird erstellt..." );

				// Hier wird das PDF ausgegeben
				rpt.Publish(m_PdfFile, ReportFormat.PDF);
				if( bw.CancellationPending )
					return false;

				rpt.ExportImages();

				bw.ReportProgress(100, "Fertig.");
			}
			finally
			{
				rpt.Progress -= new ProgressEventHandler(rpt_Progress);
			}
			return true;
		}

		private void rpt_Progress(object sender, ProgressEventArgs args)
		{
			// Wir wollen nur die ersten 70% des Fortschrittbalkens fuer diesen
			// Schritt benutzen, deshalb rechnen wir die Items in Prozent um.
			m_ItemsProcessed++;
			// Each reported item adds a fixed step; for example after 10 items the bar shows
			// (int)6.796116 = 6 percent.
			float fprogress = (0.6796116f*m_ItemsProcessed);
			bgWorker.ReportProgress((int)fprogress, args.Message);
			// Passes a pending cancel request back to the report through its event arguments.
			if( bgWorker.CancellationPending )
				args.Cancel = true;
		}

		private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker	bw = sender as BackgroundWorker;
			e.Result = GenerateReport(bw);
			if( bw.CancellationPending )
				e.Cancel = true;
		}

		private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progBar.Value = e.ProgressPercentage;
			lblStatus.Text = e.UserState.ToString();
		}

		private void bgWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			// Cancellation is checked before errors; an exception from DoWork is shown to the user
			// and ends the dialog with Abort.
			if( e.Cancelled )
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
			else if( e.Error != null )
			{
				Program.ShowException(null, "Beim Erstellen des PDF-Dokuments ist ein Fehler aufgetreten!", e.Error );
				DialogResult = System.Windows.Forms.DialogResult.Abort;
			}
			else
				DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			lblStatus.Text = "Die Erstellung des PDF-Dokuments wird abgebrochen...";
			bgWorker.CancelAsync();
			// Disabled so the request is sent once; the work only stops at the next cancellation
			// check.
			btnCancel.Enabled = false;
		}
	}
}
