using System.Drawing;

namespace ZenlaRen.Diagram.Connectors
{
    /// <summary>
    /// Connector end shape drawn as an open arrow head: two lines from the corners of the right
    /// edge to the tip at the middle of the left edge, as NArrowConnector but not closed.
    /// </summary>
    internal class NOpenedArrowConnector : NConnectorBase
    {
        public NOpenedArrowConnector()
        {
            m_arrLinePoints = new PointF[4];
        }

        public override void CreatePathsInModelView()
        {
            PointF tip = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Top + m_ModelViewRect.Height / 2);
            m_arrLinePoints[0] = new PointF(m_ModelViewRect.Right, m_ModelViewRect.Top);
            m_arrLinePoints[1] = tip;
            m_arrLinePoints[2] = tip;
            m_arrLinePoints[3] = new PointF(m_ModelViewRect.Right, m_ModelViewRect.Bottom);
        }
    }
}
