/*
 * Builds a closed four-point arrowhead pointing left inside the connector's model-view rectangle,
 * its back edge sunk toward the tip; the path is cleared before each rebuild.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Graphics2D;
using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Connectors
{
	internal class NSunkenArrowConnector : NConnectorBase
	{
		public NSunkenArrowConnector() : base()
		{
			m_ptModelViewLinkConnection = new PointF(0.33333333F, 0.0F);
			m_Path = new GraphicsPath();
		}
		public override void CreatePathsInModelView()
		{
			PointF[] pts = new PointF[4];

			pts[0] = new PointF( m_ModelViewRect.Right, m_ModelViewRect.Top );
			pts[1] = new PointF( m_ModelViewRect.Left, m_ModelViewRect.Top+m_ModelViewRect.Height/2 );
			pts[2] = new PointF( m_ModelViewRect.Right, m_ModelViewRect.Bottom );
			// Back point a third of the width in from the right at mid-height, so a 30x20
			// rectangle at the origin gives (20,10).
			pts[3] = new PointF( m_ModelViewRect.Right-m_ModelViewRect.Width/3, m_ModelViewRect.Top+m_ModelViewRect.Height/2 );

			m_Path.Reset();
			m_Path.AddLines( pts );
			m_Path.CloseAllFigures();
		}
	}
}
