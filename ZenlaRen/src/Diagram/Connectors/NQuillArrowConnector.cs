/*
 * Builds a closed, left-pointing quill outline inside the connector's model-view rectangle, with a
 * notch cut into its right edge; CreatePathsInModelView refills the GraphicsPath made in the
 * constructor.
 */
using System.Drawing;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;
using System.Drawing.Drawing2D;

namespace ZenlaRen.Diagram.Connectors
{
	internal class NQuillArrowConnector : NConnectorBase
	{
		public NQuillArrowConnector() : base()
		{
			m_ptModelViewLinkConnection = new PointF(0.5F, 0.0F);
			m_Path = new GraphicsPath();
		}
		public override void CreatePathsInModelView()
		{
			PointF[] pts = new PointF[6];

			pts[0] = new PointF( m_ModelViewRect.Right, m_ModelViewRect.Top );
			pts[1] = new PointF( m_ModelViewRect.Left+m_ModelViewRect.Width/4, m_ModelViewRect.Top );
			pts[2] = new PointF( m_ModelViewRect.Left, m_ModelViewRect.Top+m_ModelViewRect.Height/2 );
			pts[3] = new PointF( m_ModelViewRect.Left+m_ModelViewRect.Width/4, m_ModelViewRect.Bottom );
			pts[4] = new PointF( m_ModelViewRect.Right, m_ModelViewRect.Bottom );
			// Notch point a quarter of the width in from the right at mid-height: for a 40x20
			// rectangle at the origin it is (30,10), and closing the figure runs back to (40,0).
			pts[5] = new PointF( m_ModelViewRect.Right-m_ModelViewRect.Width/4, m_ModelViewRect.Top+m_ModelViewRect.Height/2 );
			
			// Reset clears the previous figure so repeated calls replace the outline rather than
			// add to it.
			m_Path.Reset();
			m_Path.AddLines( pts );
			m_Path.CloseAllFigures();
		}
	}
}
