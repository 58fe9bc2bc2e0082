// Stand-in for the chart control used by Wastecheck: rendering settings.
using System;

namespace Nevron.NChart
{
    /// <summary>
    /// Rendering settings of a chart control.
    /// </summary>
    [Serializable]
    public class NSettings
    {
        private float m_Scale2DObjects = 1f;

        /// <summary>
        /// Factor for text sizes, axis lines, ticks and spacing (not for series lines, whose width
        /// is LineBorder.Width); 3 keeps a chart legible when rendered at print resolution.
        /// </summary>
        public float Scale2DObjects
        {
            get { return m_Scale2DObjects; }
            set { m_Scale2DObjects = value; }
        }
    }
}
