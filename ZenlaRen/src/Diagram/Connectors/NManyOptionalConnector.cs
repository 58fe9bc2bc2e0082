/*
 * Computes a connector end's geometry from m_ModelViewRect. Six points pair each of the left
 * edge's top, middle and bottom with the rectangle's center, and the path holds one ellipse
 * filling the right half.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Diagram;
using ZenlaRen.Diagram.Drawing;
using ZenlaRen.Diagram.State;

namespace ZenlaRen.Diagram.Connectors
{
	internal class NManyOptionalConnector : NConnectorBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public NManyOptionalConnector()
		{
			// Three left-edge points, each followed by the shared center point.
			m_arrLinePoints		= new PointF[6];
			m_Path				= new GraphicsPath();
		}

		/// <summary>
		/// Performs necessary calculation and creates paths for the
		/// diagram view representation of this line
		/// </summary>
		public override void CreatePathsInModelView()
		{
			// Center of the rectangle. For example, a rectangle at (0,0) sized 20x10 gives x=10
			// and y=5.
			float y=m_ModelViewRect.Top+(m_ModelViewRect.Height/2);
			float x=m_ModelViewRect.Left+(m_ModelViewRect.Width/2);

			m_arrLinePoints[0]=new PointF(m_ModelViewRect.Left,m_ModelViewRect.Top);
			m_arrLinePoints[1]=new PointF(x,y);
			m_arrLinePoints[2]=new PointF(m_ModelViewRect.Left,y);
			m_arrLinePoints[3]=new PointF(x,y);
			m_arrLinePoints[4]=new PointF(m_ModelViewRect.Left,m_ModelViewRect.Bottom);
			m_arrLinePoints[5]=new PointF(x,y);

			// Reset clears the previous call's figure, so repeated calls do not stack ellipses in
			// the path.
			m_Path.Reset();
			// The ellipse starts at the center x, is half the width wide and spans the full
			// height.
			m_Path.AddEllipse(x,m_ModelViewRect.Top,m_ModelViewRect.Width/2 ,m_ModelViewRect.Height);
		}
	}
}
