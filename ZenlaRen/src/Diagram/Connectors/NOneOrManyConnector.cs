/*
 * Fills an eight-point array inside the connector's model-view rectangle: three pairs join the
 * top-left, middle-left and bottom-left points to the right edge's midpoint, and a fourth pair
 * spans the right edge from top to bottom.
 */
using System.Drawing;

namespace ZenlaRen.Diagram.Connectors
{
  internal class NOneOrManyConnector: NConnectorBase
  {
    public NOneOrManyConnector()
    {
      m_arrLinePoints = new PointF[8];      
    }

    public override void CreatePathsInModelView()
    {
      float centerY  = m_ModelViewRect.Top + m_ModelViewRect.Height / 2;

      m_arrLinePoints[0]  = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Top); 
      m_arrLinePoints[1]  = new PointF(m_ModelViewRect.Right, centerY);
      m_arrLinePoints[2]  = new PointF(m_ModelViewRect.Left, centerY);            
      // Entries 3 and 5 reuse entry 1, so the first three pairs share one end.
      m_arrLinePoints[3]  = m_arrLinePoints[1];
      m_arrLinePoints[4]  = new PointF(m_ModelViewRect.Left, m_ModelViewRect.Bottom);
      m_arrLinePoints[5]  = m_arrLinePoints[1];
      m_arrLinePoints[6]  = new PointF(m_ModelViewRect.Right, m_ModelViewRect.Top);  
      m_arrLinePoints[7]  = new PointF(m_ModelViewRect.Right, m_ModelViewRect.Bottom); 
    }
  }
}
