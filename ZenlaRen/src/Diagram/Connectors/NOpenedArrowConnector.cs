using System.Drawing;

namespace ZenlaRen.Diagram.Connectors
{
    /// <summary>
    /// Connector end shape drawn as an open arrow head: two lines from the corners of the right
    /// edge to the tip at the middle of the left edge, as NArrowConnector but not closed, and the
    /// shaft from the link connection (middle of the right edge) to the tip.
    /// </summary>
    internal class NOpenedArrowConnector : NConnectorBase
    {
        public NOpenedArrowConnector()
        {
            m_arrLinePoints = new PointF[6];
        }

        public override void CreatePathsInModelView()
        {
            PointF tip = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Top + m_ModelViewRect.Height / 2);
            m_arrLinePoints[0] = new PointF(m_ModelViewRect.Right, m_ModelViewRect.Top);
            m_arrLinePoints[1] = tip;
            m_arrLinePoints[2] = tip;
            m_arrLinePoints[3] = new PointF(m_ModelViewRect.Right, m_ModelViewRect.Bottom);
            m_arrLinePoints[4] = new PointF(m_ModelViewRect.Right, tip.Y);
            m_arrLinePoints[5] = tip;
        }
    }
}
