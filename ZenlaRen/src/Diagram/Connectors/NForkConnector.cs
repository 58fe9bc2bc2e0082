/*
 * Builds a closed triangular connector outline inside the model-view rectangle, with one corner at
 * the middle of the right edge and the other two at the left edge's top and bottom corners.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.GraphicsCore;
using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Connectors
{
    internal class NForkConnector : NConnectorBase
    {

        public NForkConnector()
        {
            m_Path = new GraphicsPath();
        }

        public override void CreatePathsInModelView()
        {
            PointF[] ptList = new PointF[3];
            ptList[0] = new PointF(m_ModelViewRect.Right, m_ModelViewRect.Top + m_ModelViewRect.Height / 2);
            ptList[1] = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Top);
            ptList[2] = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Bottom);
            // Resetting first makes each call replace the outline rather than add a second
            // triangle.
            m_Path.Reset();
            m_Path.AddLines(ptList);
            m_Path.CloseAllFigures();
        }
    }
}
