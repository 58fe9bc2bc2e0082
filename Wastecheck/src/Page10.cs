/*
 * Shows two line charts side by side, one for the residual row and one for the production row of
 * the document's SortV2 data. At construction, series 0 of each chart is filled with the reference
 * sort analysis from Program.Parameter. Each time the page becomes visible, series 1 is rebuilt
 * from a new SortAnalysis, or hidden if that row's analysis was not performed. Failures in either
 * phase are reported through Program.ShowException instead of being thrown, and the chart panel is
 * re-centred horizontally on every resize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Nevron.NChart;
using ZenlaRen.Standard;

namespace Wastecheck
{
    /// <summary>
    /// Bildschirmmaske bzw. Seite 10 des Input-Dialoges
    /// </summary>
	public class Page10 : PageBase
	{
		/// <summary>
		/// Holds designer components so Dispose can release them; it stays null unless the designer
		/// adds any.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private Panel panel;
        public ChartControl chartResidual;
        public ChartControl chartProduction;
        private TextBox textBox1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Wizard Component
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Page10));
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel = new System.Windows.Forms.Panel();
			this.chartProduction = new Wastecheck.ChartControl();
			this.chartResidual = new Wastecheck.ChartControl();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.BackColor = System.Drawing.Color.White;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(8, 338);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(763, 71);
			this.textBox1.TabIndex = 3;
			this.textBox1.Text = resources.GetString("textBox1.Text");
			// 
			// panel
			// 
			this.panel.Controls.Add(this.chartProduction);
			this.panel.Controls.Add(this.chartResidual);
			this.panel.Location = new System.Drawing.Point(5, 39);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(766, 293);
			this.panel.TabIndex = 2;
			// 
			// chartProduction
			// 
			this.chartProduction.BackColor = System.Drawing.SystemColors.Control;
			this.chartProduction.Background = ((ZenlaRen.Standard.NBackground)(resources.GetObject("chartProduction.Background")));
			this.chartProduction.Charts = ((Nevron.NChart.NChartCollection)(resources.GetObject("chartProduction.Charts")));
			this.chartProduction.InteractivityOperations = ((Nevron.NChart.NInteractivityOperationsCollection)(resources.GetObject("chartProduction.InteractivityOperations")));
			this.chartProduction.Labels = ((ZenlaRen.Standard.NLabelCollection)(resources.GetObject("chartProduction.Labels")));
			this.chartProduction.Legends = ((Nevron.NChart.NLegendCollection)(resources.GetObject("chartProduction.Legends")));
			this.chartProduction.Location = new System.Drawing.Point(386, 3);
			this.chartProduction.Name = "chartProduction";
			this.chartProduction.Settings = ((Nevron.NChart.NSettings)(resources.GetObject("chartProduction.Settings")));
			this.chartProduction.Size = new System.Drawing.Size(375, 283);
			this.chartProduction.TabIndex = 1;
			this.chartProduction.Text = "chartControl1";
			this.chartProduction.Watermarks = ((ZenlaRen.Standard.NWatermarkCollection)(resources.GetObject("chartProduction.Watermarks")));
			// 
			// chartResidual
			// 
			this.chartResidual.BackColor = System.Drawing.SystemColors.Control;
			this.chartResidual.Background = ((ZenlaRen.Standard.NBackground)(resources.GetObject("chartResidual.Background")));
			this.chartResidual.Charts = ((Nevron.NChart.NChartCollection)(resources.GetObject("chartResidual.Charts")));
			this.chartResidual.InteractivityOperations = ((Nevron.NChart.NInteractivityOperationsCollection)(resources.GetObject("chartResidual.InteractivityOperations")));
			this.chartResidual.Labels = ((ZenlaRen.Standard.NLabelCollection)(resources.GetObject("chartResidual.Labels")));
			this.chartResidual.Legends = ((Nevron.NChart.NLegendCollection)(resources.GetObject("chartResidual.Legends")));
			this.chartResidual.Location = new System.Drawing.Point(3, 3);
			this.chartResidual.Name = "chartResidual";
			this.chartResidual.Settings = ((Nevron.NChart.NSettings)(resources.GetObject("chartResidual.Settings")));
			this.chartResidual.Size = new System.Drawing.Size(375, 283);
			this.chartResidual.TabIndex = 0;
			this.chartResidual.Text = "chartControl1";
			this.chartResidual.Watermarks = ((ZenlaRen.Standard.NWatermarkCollection)(resources.GetObject("chartResidual.Watermarks")));
			// 
			// Page10
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.panel);
			this.Name = "Page10";
			this.Size = new System.Drawing.Size(774, 440);
			this.Resize += new System.EventHandler(this.Page10_Resize);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        #region Constructor / Eventhandler
        /// <summary>
        /// Erzeugt eine neue Instanz des Controls
        /// </summary>
		public Page10()
		{
			// InitCharts must come after InitializeComponent, because the chart controls and their
			// resource-loaded chart collections only exist from that point.
			InitializeComponent();
            InitCharts();
        }
        #endregion

        #region Init Charts
        private void InitCharts()
        {
            try
            {
                // Both charts share one try block, so an exception in the residual chart also
                // leaves the production chart unbound.
                InitChart(this.chartResidual);
                InitChart(this.chartProduction);
            }
            catch (Exception ex)
            {
                //Sonstiger Fehler
                Program.ShowException(this, "Fehler beim Initialisieren der Diagramme!", ex);
            }
        }

        private void InitChart(ChartControl chartControl)
        {
            // Works on whichever chart the control marks as active, as loaded from the resources.
            NChart chart = chartControl.Charts[chartControl.Charts.ActiveChart];
            //Parameterlinie
            NSeriesBase parameterSeries = chart.Series[0];
            // Series 0 holds the reference curve and is filled only once, at construction, so
            // later changes to Program.Parameter are not shown until the page is recreated.
            BindSeries(parameterSeries, Program.Parameter.SortAnalysis, Program.Parameter.TheCommonRow.SortAnalysisName);
        }
        #endregion

        #region Page
        /// <summary>
        /// Der Titel der Seite
        /// </summary>
		public override string Title
		{
			get { return "Anreicherungskurven im Vergleich"; }
		}
        #endregion

        #region Update Charts
        /// <summary>
        /// OnVisibleChanged-Ereignis
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Runs only when the page becomes visible, so series 1 is recalculated from the
            // current document each time the page is shown.
            if (this.Visible)
            {
                try
                {
                    this.RefreshChart(this.chartResidual, Program.Document.SortV2.ResidualRow, true);
                    this.RefreshChart(this.chartProduction, Program.Document.SortV2.ProductionRow, false);
                }
                catch (Exception ex)
                {
                    //Sonstiger Fehler
                    Program.ShowException(this, "Fehler beim Aktualisieren der Diagramme!", ex);
                }
            }
        }

        private void RefreshChart(ChartControl chartControl, DocumentData.SortV2Row sortV2Row, bool isResidual)
        {
            NChart chart = chartControl.Charts[chartControl.Charts.ActiveChart];
            // Series 1 is the measured curve, the counterpart of the reference curve in series 0.
            NSeriesBase measureSeries = chart.Series[1];
            if (sortV2Row.Performed)
            {
                //Sortier-Analyse durchführen
                SortAnalysis sa = new SortAnalysis(sortV2Row, isResidual);

                //Diagramm neu Befüllen
                this.BindSeries(chart.Series[1], sa.SaturationData);

                //Setze Sichtbarkeit
                measureSeries.Visible = true;
            }
            else
            {
                // A row whose analysis was not performed keeps its old points but hides them.
                measureSeries.Visible = false;
            }

            // Redraws the chart, since changing series values does not repaint it here.
            chartControl.Refresh();
        }
        #endregion

        #region Bind Series
        private void BindSeries(NSeriesBase series, List<SortAnalysis.SaturationItem> list)
        {
            // Any series that is not a line series is left untouched without an error.
            NLineSeries lineSeries = series as NLineSeries;
            if (lineSeries == null)
                return;

            // Clearing both lists first stops repeated refreshes from adding points to the old
            // ones.
            lineSeries.Values.Clear();
            lineSeries.XValues.Clear();
            foreach (SortAnalysis.SaturationItem si in list)
            {
                lineSeries.Values.Add(si.SumMassPercent);
                // Each point uses the heat value as X and the cumulative mass percent as Y.
                lineSeries.XValues.Add(si.HeatValue);
            }
        }

        private void BindSeries(NSeriesBase series, ParameterData.SortAnalysisDataTable sortData, string seriesName)
        {
            NLineSeries lineSeries = series as NLineSeries;
            if (lineSeries == null)
                return;

            lineSeries.Name = seriesName;
            lineSeries.Values.Clear();
            lineSeries.XValues.Clear();
            // A null filter selects every row, sorted ascending by SumMassPercent, so the line is
            // drawn in that order.
            foreach (ParameterData.SortAnalysisRow sortRow in sortData.Select(null, "SumMassPercent"))
            {
                lineSeries.Values.Add(sortRow.SumMassPercent);
                lineSeries.XValues.Add(sortRow.HeatValue);
            }
        }
        #endregion

        private void Page10_Resize(object sender, EventArgs e)
        {
            // For example, a width of 774 with a 766 wide panel gives Left = 4; a page narrower
            // than the panel gives a negative Left.
            this.panel.Left = (this.Width - this.panel.Width) / 2;
        }
	}
}
