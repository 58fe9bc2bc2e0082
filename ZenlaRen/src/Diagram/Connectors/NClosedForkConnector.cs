using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenlaRen.Diagram.Connectors
{
    /// <summary>
    /// Connector end shape drawn as the fork triangle (tip at the middle of the right edge, base on
    /// the left edge) with its middle prong, from the tip to the middle of the base.
    /// </summary>
    internal class NClosedForkConnector : NConnectorBase
    {
        public NClosedForkConnector()
        {
            m_Path = new GraphicsPath();
            m_arrLinePoints = new PointF[2];
        }

        public override void CreatePathsInModelView()
        {
            float centerY = m_ModelViewRect.Top + m_ModelViewRect.Height / 2;
            PointF[] ptList = new PointF[3];
            ptList[0] = new PointF(m_ModelViewRect.Right, centerY);
            ptList[1] = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Top);
            ptList[2] = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Bottom);
            m_Path.Reset();
            m_Path.AddLines(ptList);
            m_Path.CloseAllFigures();

            m_arrLinePoints[0] = ptList[0];
            m_arrLinePoints[1] = new PointF(m_ModelViewRect.Left, centerY);
        }
    }
}
