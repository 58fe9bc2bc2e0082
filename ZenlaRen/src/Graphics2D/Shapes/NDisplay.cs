/*
 * Builds a one-figure outline: a half-ellipse on the right and a pointed left end. The outline
 * runs from the top of the arc clockwise to its bottom, then through the quarter-width bottom
 * point, the left midpoint and the quarter-width top point, and closes back to the start.
 * Intersections use the convex test.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Geometry;

namespace ZenlaRen.Graphics2D.Shapes
{
	internal class NDisplay : NAsymmetricShape
	{
		public NDisplay(NGraphicsDeviceGDI device) : base(device)
		{
		}

		override public void GeneratePaths(NPathArray arrPaths, 
			System.Drawing.RectangleF rect)
		{
			arrPaths.Prepare(1);

			// A zero-sized rectangle leaves the prepared path empty.
			if (rect.Width == 0 || rect.Height == 0)
				return;

			float leftcuten = rect.Left + 0.25f * rect.Width;
			
			// Covers the right half of the rectangle; the arc from -90 to 90 degrees is its right
			// side.
			RectangleF ellipseRect = new RectangleF(rect.Left + rect.Width / 2,
				rect.Top, rect.Width / 2, rect.Height);

			PointF[] broundary = new PointF[] 
				{
					new PointF(leftcuten, rect.Bottom),
					new PointF(rect.Left, rect.Top + rect.Height / 2),
					new PointF(leftcuten, rect.Top)
				};

			// draw semi-circle:
			
			GraphicsPath path = arrPaths[0];
			path.AddArc(ellipseRect, -90, 180);
			path.AddLines(broundary);
			path.CloseAllFigures();

		}

		override public System.Drawing.PointF GetIntersectPoint(PointF pt, 
			GraphicsPath path, ZenlaRen.Geometry.NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, true);
		}
	}
}
