/*
 * Draws a five-sided polygon by passing an edge count and a start angle to the base class's
 * CreateNGonPath, once each for filling, for the outline and for generated paths.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.GraphicsCore;
using ZenlaRen.Geometry;

namespace ZenlaRen.Graphics2D.Shapes
{
	// NPentagon
	internal class NPentagon : NBaseNGon
	{
		// Construction
		public NPentagon(NGraphicsDeviceGDI device) : base(device)
		{

		}

		// NShape overrides
		protected override void RenderFilling(ref NPaintInfo pi)
		{
			NGonInfo info;
			info.nEdgeCount = 5;
			// The start angle is -π/2 radians, that is -90 degrees. The same two values are
			// repeated in RenderLines and GeneratePaths, so all three must change together for the
			// filled, stroked and generated shapes to match.
			info.fStartAngle = -(float)Math.PI/2f;

			using(GraphicsPath path = new GraphicsPath())
			{
				// obtain path
				CreateNGonPath(path, ref m_Rect, ref info);

				// draw unrotated path
				m_pDevice.m_Graphics.FillPath(pi.PaintBrush, path);
			}
		}

		// NShape overrides
		protected override void RenderLines()
		{
			NGonInfo info;
			info.nEdgeCount = 5;
			info.fStartAngle = -(float)Math.PI/2f;

			using(GraphicsPath path = new GraphicsPath())
			{
				// obtain path
				CreateNGonPath(path, ref m_Rect, ref info);

				// draw unrotated path
				m_pDevice.m_Graphics.DrawPath(m_pDevice.m_ActivePen.PrimaryPen, path);
			}
		}

		// NShape overrides
		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			NGonInfo info;
			info.nEdgeCount = 5;
			info.fStartAngle = -(float)Math.PI/2f;

			// shape outline
			arrPaths.Prepare(1);
			// Unlike the render methods, which use m_Rect, this builds the outline in the
			// rectangle passed in.
			CreateNGonPath(arrPaths[0], ref rect, ref info);
		}

		// override GetIntersectPoint
		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, false);
		}
	}
}
