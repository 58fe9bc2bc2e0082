// Stand-in for the chart control used by Wastecheck: common part of all series.
using System;

namespace Nevron.NChart
{
    /// <summary>
    /// A chart series; hidden series are neither painted nor listed in the legend.
    /// </summary>
    [Serializable]
    public class NSeriesBase
    {
        private bool m_Visible = true;

        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
        }
    }
}
