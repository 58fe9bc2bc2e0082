/*
 * Computes a cross through the centre of the connector's model-view rectangle. Points 0 and 1 span
 * the horizontal midline and points 2 and 3 the vertical midline, in a four-element array
 * allocated once and overwritten on each call.
 */
using ZenlaRen.Geometry;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Graphics2D;

namespace ZenlaRen.Diagram.Connectors
{
    internal class NOneConnector : NConnectorBase
	{
		#region Construction
		public NOneConnector()
		{
            m_arrLinePoints = new PointF[4];
		}
		#endregion

		#region NConnectorBase overloads
		public override void CreatePathsInModelView()
		{
            float posy = m_ModelViewRect.Top + m_ModelViewRect.Height / 2.0f;
            float posx = m_ModelViewRect.Left + m_ModelViewRect.Width / 2.0f;
            // E.g. rect (0,0,10,20): posy=10 and posx=5 give (0,10), (10,10), (5,0), (5,20).
            m_arrLinePoints[0] = new PointF(m_ModelViewRect.Left, posy);
            m_arrLinePoints[1] = new PointF(m_ModelViewRect.Right, posy);
            m_arrLinePoints[2] = new PointF(posx, m_ModelViewRect.Top);
            m_arrLinePoints[3] = new PointF(posx, m_ModelViewRect.Bottom);
		}
		#endregion
	}
}
