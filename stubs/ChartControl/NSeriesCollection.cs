// Stand-in for the chart control used by Wastecheck: the series of a chart.
using System;
using System.Collections;

namespace Nevron.NChart
{
    /// <summary>
    /// The series of a chart.
    /// </summary>
    [Serializable]
    public class NSeriesCollection : ArrayList
    {
        public new NSeriesBase this[int index]
        {
            get { return (NSeriesBase)base[index]; }
            set { base[index] = value; }
        }
    }
}
