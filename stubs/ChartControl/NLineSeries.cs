// Stand-in for the chart control used by Wastecheck: a line series and its line.
using System;
using System.Collections.Generic;

namespace Nevron.NChart
{
    /// <summary>
    /// A line through the points (XValues[i], Values[i]), joined in list order.
    /// A point without an x value takes its index as x.
    /// </summary>
    [Serializable]
    public class NLineSeries : NSeriesBase
    {
        private string m_Name = "";
        private List<float> m_Values = new List<float>();
        private List<float> m_XValues = new List<float>();
        private NLineBorder m_LineBorder = new NLineBorder();

        /// <summary>Name shown in the legend.</summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>The y values.</summary>
        public List<float> Values
        {
            get { return m_Values; }
        }

        /// <summary>The x values.</summary>
        public List<float> XValues
        {
            get { return m_XValues; }
        }

        public NLineBorder LineBorder
        {
            get { return m_LineBorder; }
        }
    }

    /// <summary>
    /// The line of a line series; Width is in pixels.
    /// </summary>
    [Serializable]
    public class NLineBorder
    {
        private float m_Width = 2f;

        public float Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }
    }
}
