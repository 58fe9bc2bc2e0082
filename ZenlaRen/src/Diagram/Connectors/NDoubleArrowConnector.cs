/*
 * Builds a connector outline inside the model-view rectangle from two triangles that meet at its
 * centre. The first has its tip at the centre and its base on the right edge. The second has its
 * base on the vertical centre line and its tip at the middle of the left edge.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.GraphicsCore;
using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Connectors
{
    internal class NDoubleArrowConnector : NConnectorBase
    {
        
        public NDoubleArrowConnector()
        {
            m_Path = new GraphicsPath();
        }


        public override void CreatePathsInModelView()
        {
            float left = m_ModelViewRect.Left + m_ModelViewRect.Width / 2;
            float top = m_ModelViewRect.Top + m_ModelViewRect.Height / 2;
            PointF[] ptList = new PointF[8];
            ptList[0] = new PointF(left, top);
            ptList[1] = new PointF(m_ModelViewRect.Right , m_ModelViewRect.Top);
            ptList[2] = new PointF(m_ModelViewRect.Right , m_ModelViewRect.Bottom);
            ptList[3] = new PointF(left, top);
            ptList[4] = new PointF(left, m_ModelViewRect.Top);
            ptList[5] = new PointF(m_ModelViewRect.Left, top);
            ptList[6] = new PointF(left, m_ModelViewRect.Bottom);
            ptList[7] = new PointF(left, top);

            // Reset drops the previous outline, so repeated calls replace the shape instead of
            // stacking it. The point list returns to the centre on its own, so no figure is closed
            // explicitly.
            m_Path.Reset();
            m_Path.AddLines(ptList);
        }
    }
}
