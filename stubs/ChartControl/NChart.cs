// Stand-in for the chart control used by Wastecheck: one x/y chart and its series.
using System;

namespace Nevron.NChart
{
    /// <summary>
    /// An x/y chart; its series are painted in list order.
    /// </summary>
    [Serializable]
    public class NChart
    {
        private NSeriesCollection m_Series = new NSeriesCollection();

        public NSeriesCollection Series
        {
            get { return m_Series; }
        }
    }
}
