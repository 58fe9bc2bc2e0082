// Stand-in for the chart control used by Wastecheck: the control itself.
using System;
using System.Windows.Forms;
using ZenlaRen.Standard;

namespace Nevron.NChart
{
    /// <summary>
    /// A control painting its active chart as an x/y line chart (see NChartRenderer).
    /// A new control holds one chart with two line series. The properties the designer assigns
    /// ignore null, which the designer code passes when a resource entry is absent.
    /// </summary>
    public class NChartControl : Control
    {
        /// <summary>The key passed by the program; it unlocks nothing and nothing checks it.</summary>
        private readonly string m_LicenseKey;
        private NBackground m_Background = new NBackground();
        private NLabelCollection m_Labels = new NLabelCollection();
        private NWatermarkCollection m_Watermarks = new NWatermarkCollection();
        private NChartCollection m_Charts = new NChartCollection();
        private NSettings m_Settings = new NSettings();
        private NLegendCollection m_Legends = new NLegendCollection();
        private NInteractivityOperationsCollection m_InteractivityOperations = new NInteractivityOperationsCollection();
        private readonly NChartState m_State;
        private readonly NChartImageExport m_ImageExport;

        public NChartControl(string licenseKey)
        {
            m_LicenseKey = licenseKey;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);

            NChart chart = new NChart();
            chart.Series.Add(new NLineSeries());
            chart.Series.Add(new NLineSeries());
            m_Charts.Add(chart);

            m_State = new NChartState(this);
            m_ImageExport = new NChartImageExport(this);
        }

        /// <summary>Kept for the designer; the stand-in paints a white background.</summary>
        public NBackground Background
        {
            get { return m_Background; }
            set { if (value != null) m_Background = value; }
        }

        /// <summary>Kept for the designer; the stand-in paints no labels.</summary>
        public NLabelCollection Labels
        {
            get { return m_Labels; }
            set { if (value != null) m_Labels = value; }
        }

        /// <summary>Kept for the designer; the stand-in paints no watermarks.</summary>
        public NWatermarkCollection Watermarks
        {
            get { return m_Watermarks; }
            set { if (value != null) m_Watermarks = value; }
        }

        public NChartCollection Charts
        {
            get { return m_Charts; }
            set { if (value != null) m_Charts = value; }
        }

        public NSettings Settings
        {
            get { return m_Settings; }
            set { if (value != null) m_Settings = value; }
        }

        public NLegendCollection Legends
        {
            get { return m_Legends; }
            set { if (value != null) m_Legends = value; }
        }

        public NInteractivityOperationsCollection InteractivityOperations
        {
            get { return m_InteractivityOperations; }
            set { if (value != null) m_InteractivityOperations = value; }
        }

        /// <summary>Saves and loads the charts, legends and settings.</summary>
        public NChartState State
        {
            get { return m_State; }
        }

        /// <summary>Renders the chart into bitmaps and image files.</summary>
        public NChartImageExport ImageExport
        {
            get { return m_ImageExport; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            NChartRenderer.Render(e.Graphics, ClientRectangle, this);
            base.OnPaint(e);
        }
    }
}
