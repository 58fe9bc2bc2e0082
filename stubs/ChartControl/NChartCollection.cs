// Stand-in for the chart control used by Wastecheck: the charts a control holds.
using System;
using System.Collections;

namespace Nevron.NChart
{
    /// <summary>
    /// The charts of a chart control; ActiveChart is the index of the chart that is painted.
    /// </summary>
    [Serializable]
    public class NChartCollection : ArrayList
    {
        private int m_ActiveChart;

        public int ActiveChart
        {
            get { return m_ActiveChart; }
            set { m_ActiveChart = value; }
        }

        public new NChart this[int index]
        {
            get { return (NChart)base[index]; }
            set { base[index] = value; }
        }
    }
}
