// Stand-in for the chart control used by Wastecheck: mouse operations of a control.
using System;
using System.Collections;

namespace Nevron.NChart
{
    /// <summary>
    /// Mouse operations kept with the control; the stand-in's charts are not interactive.
    /// </summary>
    [Serializable]
    public class NInteractivityOperationsCollection : ArrayList
    {
    }
}
