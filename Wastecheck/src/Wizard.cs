/*
 * A wizard form that shows a fixed sequence of input pages one at a time inside a panel, with
 * Back, Next and Finish buttons. Each page is filled from Program.Document when shown, and writes
 * its inputs back into it only when its own validation passes on Next or Finish. Finish saves the
 * document, asks for a PDF file name and then shows a report form for that file. The two chart
 * properties expose the charts of the last page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Wastecheck
{
    /// <summary>
    /// Hauptfenster: führt Seite für Seite durch die Eingabe.
    /// </summary>
    public class Wizard : Form
    {
        private Label lblTitle;
        private Panel pnlPage;
        private Panel pnlButtons;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;

        private Page10 m_Page10;
        private PageBase[] m_Pages;
        /// <summary>
        /// Stays -1 until the first ShowPage, so that ShowPage knows there is no previous page to
        /// hide.
        /// </summary>
        private int m_Current = -1;

        public Wizard()
        {
            InitializeComponent();

            // All pages are created up front; their constructors read document and parameters.
            m_Page10 = new Page10();
            // m_Page10 is also kept in its own field so the chart properties can reach it; being
            // last in the array, it is the only page on which Finish is enabled.
            m_Pages = new PageBase[] { new Page2(), new Page3(), new Page6(), m_Page10 };
            foreach (PageBase page in m_Pages)
            {
                page.Dock = DockStyle.Fill;
                page.Visible = false;
                pnlPage.Controls.Add(page);
            }
            ShowPage(0);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.pnlPage = new Panel();
            this.pnlButtons = new Panel();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnFinish = new Button();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            this.lblTitle.Padding = new Padding(12, 0, 0, 0);
            this.lblTitle.Size = new Size(780, 44);
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.lblTitle.BackColor = Color.White;
            // 
            // pnlPage
            // 
            this.pnlPage.Dock = DockStyle.Fill;
            this.pnlPage.BackColor = Color.White;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Size = new Size(780, 48);
            this.pnlButtons.Controls.AddRange(new Control[] { this.btnBack, this.btnNext, this.btnFinish });
            this.btnBack.Text = "< Zurück";
            this.btnBack.Name = "btnBack";
            this.btnBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBack.SetBounds(426, 12, 110, 26);
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            this.btnNext.Text = "Weiter >";
            this.btnNext.Name = "btnNext";
            this.btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNext.SetBounds(542, 12, 110, 26);
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.btnFinish.Text = "Fertigstellen";
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnFinish.SetBounds(658, 12, 110, 26);
            this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
            // 
            // Wizard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(780, 540);
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlButtons);
            this.Name = "Wizard";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Abfallcheck-Assistent";
            this.Load += new EventHandler(this.Wizard_Load);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Die angezeigte Seite.
        /// </summary>
        public PageBase CurrentPage
        {
            // Throws while m_Current is -1; the constructor's ShowPage(0) makes it valid before
            // any other caller.
            get { return m_Pages[m_Current]; }
        }

        /// <summary>
        /// Anreicherungskurve des Restmülls (Seite 10).
        /// </summary>
        public ChartControl SaturationChartResidual
        {
            get { return m_Page10.chartResidual; }
        }

        /// <summary>
        /// Anreicherungskurve des betrieblichen Abfallgemisches (Seite 10).
        /// </summary>
        public ChartControl SaturationChartProduction
        {
            get { return m_Page10.chartProduction; }
        }

        private void Wizard_Load(object sender, EventArgs e)
        {
            // Measured once on the UI thread; the report reads it later from a worker thread.
            float scale = Program.DpiScale;
        }

        private void ShowPage(int index)
        {
            if (m_Current >= 0)
                CurrentPage.Visible = false;
            m_Current = index;
            // The page reloads from the document each time it is shown, so it reflects what has
            // been applied so far.
            CurrentPage.UpdateControls(Program.Document);
            CurrentPage.Visible = true;
            lblTitle.Text = CurrentPage.Title;
            // With four pages, index 0 disables Back and index 3 disables Next and enables Finish;
            // the click handlers rely on this to keep the index within 0 to 3.
            btnBack.Enabled = m_Current > 0;
            btnNext.Enabled = m_Current < m_Pages.Length - 1;
            btnFinish.Enabled = m_Current == m_Pages.Length - 1;
        }

        /// <summary>
        /// Übernimmt die Eingaben der aktuellen Seite, wenn sie gültig sind.
        /// </summary>
        private bool ApplyCurrentPage()
        {
            if (!CurrentPage.Validate())
                return false;
            CurrentPage.Apply(Program.Document);
            return true;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Nothing is applied here, so input on the current page that has not been applied is
            // dropped.
            ShowPage(m_Current - 1);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (ApplyCurrentPage())
                ShowPage(m_Current + 1);
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            if (!ApplyCurrentPage())
                return;
            // The document is saved before the file dialog, so it stays saved even if the dialog
            // is cancelled.
            DocumentSystem.Save(Program.Document);

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = "Bericht speichern";
                dlg.Filter = "PDF-Dokument (*.pdf)|*.pdf";
                dlg.FileName = "Abfallcheck.pdf";
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                using (GenerateReportForm form = new GenerateReportForm { PdfFile = dlg.FileName })
                    form.ShowDialog(this);
            }
        }
    }
}
