/*
 * Fills a six-point array with three point pairs inside the connector's model-view rectangle, each
 * pair joining a left-edge point to the midpoint of the right edge.
 */
using System.Drawing;

namespace ZenlaRen.Diagram.Connectors
{
  internal class NManyConnector: NConnectorBase
  {
    public NManyConnector()
    {
      m_arrLinePoints = new PointF[6];      
    }

    public override void CreatePathsInModelView()
    {
      float centerY  = m_ModelViewRect.Top + m_ModelViewRect.Height / 2;

      m_arrLinePoints[0]  = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Top);
      m_arrLinePoints[1]  = new PointF(m_ModelViewRect.Right, centerY);
      m_arrLinePoints[2]  = new PointF(m_ModelViewRect.Left, centerY);            
      // Entries 3 and 5 repeat entry 1, so all three pairs end at the same point.
      m_arrLinePoints[3]  = m_arrLinePoints[1];
      m_arrLinePoints[4]  = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Bottom);
      m_arrLinePoints[5]  = m_arrLinePoints[1];
    }
  }
}
