// Stand-in for the chart control used by Wastecheck: the legends of a control.
using System;
using System.Collections;

namespace Nevron.NChart
{
    /// <summary>
    /// Legend entries kept with the control; the control always paints one legend
    /// listing the names of its visible series.
    /// </summary>
    [Serializable]
    public class NLegendCollection : ArrayList
    {
    }
}
