/*
 * Builds a connector end mark inside m_ModelViewRect: an ellipse that fills the right half, a
 * horizontal line from the left edge to the centre, and a full-height bar at the quarter-width
 * mark.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenlaRen.Diagram.Connectors
{
	internal class NOneOptionalConnector : NConnectorBase
	{
		public NOneOptionalConnector() : base()
		{
			m_arrLinePoints	= new PointF[4];
			m_Path = new GraphicsPath();
		}

		public override void CreatePathsInModelView()
		{
			float fYCenter	= m_ModelViewRect.Top + m_ModelViewRect.Height/2;
			float fXCenter	= m_ModelViewRect.Left + m_ModelViewRect.Width/2;
			float fStampX	= m_ModelViewRect.Left + m_ModelViewRect.Width/4;

			// Reset keeps repeated calls from stacking shapes. For example, a rect of 0,0 sized
			// 40x20 gives an ellipse at 20,0 sized 20x20, a line from 0,10 to 20,10, and a bar
			// from 10,0 to 10,20.
			m_Path.Reset();
			m_Path.AddEllipse( fXCenter, m_ModelViewRect.Top, m_ModelViewRect.Width/2, m_ModelViewRect.Height );
			m_arrLinePoints[0]	= new PointF( m_ModelViewRect.Left, fYCenter );
			m_arrLinePoints[1]	= new PointF( fXCenter, fYCenter );
			m_arrLinePoints[2]	= new PointF( fStampX, m_ModelViewRect.Top );
			m_arrLinePoints[3]	= new PointF( fStampX, m_ModelViewRect.Bottom );
		}
	}
}
