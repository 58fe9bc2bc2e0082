// Stand-in for the chart control used by Wastecheck: saving and loading a control's charts.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Nevron.NChart
{
    /// <summary>
    /// Writes a control's charts (with their series, values, names, visibility and line widths),
    /// legends, interactivity operations and settings to a stream, and loads them into a control.
    /// </summary>
    public class NChartState
    {
        private readonly NChartControl m_Control;

        internal NChartState(NChartControl control)
        {
            m_Control = control;
        }

        public void SaveToStream(Stream stream)
        {
            StateData data = new StateData();
            data.Charts = m_Control.Charts;
            data.Legends = m_Control.Legends;
            data.InteractivityOperations = m_Control.InteractivityOperations;
            data.Settings = m_Control.Settings;
            new BinaryFormatter().Serialize(stream, data);
        }

        public void LoadFromStream(Stream stream)
        {
            StateData data = (StateData)new BinaryFormatter().Deserialize(stream);
            m_Control.Charts = data.Charts;
            m_Control.Legends = data.Legends;
            m_Control.InteractivityOperations = data.InteractivityOperations;
            m_Control.Settings = data.Settings;
            m_Control.Invalidate();
        }

        [Serializable]
        private class StateData
        {
            public NChartCollection Charts;
            public NLegendCollection Legends;
            public NInteractivityOperationsCollection InteractivityOperations;
            public NSettings Settings;
        }
    }
}
