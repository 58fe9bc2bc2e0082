/*
 * Builds a closed diamond outline inscribed in the connector's model-view rectangle. The outline
 * is kept in one GraphicsPath, which the constructor creates and each CreatePathsInModelView call
 * refills.
 */
using ZenlaRen.Geometry;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Graphics2D;

namespace ZenlaRen.Diagram.Connectors
{
    internal class NLosangeConnector : NConnectorBase
	{
		#region Construction
		public NLosangeConnector()
		{
			m_Path = new GraphicsPath();
		}
		#endregion

		#region NConnectorBase overloads
		public override void CreatePathsInModelView()
		{
			PointF[] points = new PointF[4];
			// Vertices run left-middle, bottom-middle, right-middle, top-middle; e.g. rect
			// (0,0,10,20) gives (0,10), (5,20), (10,10), (5,0).
			points[0] = new PointF(this.m_ModelViewRect.Left,this.m_ModelViewRect.Top+this.m_ModelViewRect.Height/2.0f);
			points[1] = new PointF(this.m_ModelViewRect.Left+this.m_ModelViewRect.Width/2.0f,this.m_ModelViewRect.Bottom);
			points[2] = new PointF(this.m_ModelViewRect.Right,this.m_ModelViewRect.Top+this.m_ModelViewRect.Height/2.0f);
			points[3] = new PointF(this.m_ModelViewRect.Left+this.m_ModelViewRect.Width/2.0f,this.m_ModelViewRect.Top);
			// Reset empties the path first, so repeated calls replace the diamond instead of
			// stacking figures.
			m_Path.Reset();
			m_Path.AddLines(points);
			m_Path.CloseAllFigures();
		}
		#endregion
	}
}
