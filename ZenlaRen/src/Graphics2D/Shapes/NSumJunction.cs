/*
 * Draws a summing-junction symbol as three paths: an ellipse filling the rectangle, and two
 * diagonals crossing at its center, both ending on the ellipse at 45 degrees. In a 100x100
 * rectangle at the origin, dx and dy are about 35.36, so one line runs from (14.64,14.64) to
 * (85.36,85.36). Intersections use the ellipse.
 */
using System;

namespace ZenlaRen.Graphics2D.Shapes
{
	internal class NSumJunction : NRotatableShape
	{
		public NSumJunction(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, 
			System.Drawing.RectangleF rect)
		{
			arrPaths.Prepare(3);
			System.Drawing.Drawing2D.GraphicsPath path = arrPaths[0];
			path.AddEllipse(rect);

			float x0 = rect.Left + rect.Width / 2;
			float y0 = rect.Top + rect.Height / 2;
			float dx = (float)System.Math.Cos(System.Math.PI / 4) * rect.Width / 2;
			float dy = (float)System.Math.Sin(System.Math.PI / 4) * rect.Height / 2;

			path = arrPaths[1];
			path.AddLine(x0 - dx, y0 - dy, x0 + dx, y0 + dy);

			path = arrPaths[2];
			path.AddLine(x0 - dx, y0 + dy, x0 + dx, y0 - dy);
		}

		override public System.Drawing.PointF GetIntersectPoint(System.Drawing.PointF pt, 
			System.Drawing.Drawing2D.GraphicsPath path, ZenlaRen.Geometry.NGRectangle rect)
		{
			return EllipseIntersect(pt, path, rect);
		}
	}
}
