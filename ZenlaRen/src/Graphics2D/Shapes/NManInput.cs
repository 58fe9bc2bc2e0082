/*
 * Draws a closed four-sided outline that fills the rectangle except that its top edge slopes from
 * the top-right corner down to a point one fifth of the height below the top-left corner; with a
 * height of 50, that point sits 10 below the top. Hit points come from the convex intersection
 * helper.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;
using ZenlaRen.Graphics2D.Shapes;

namespace ZenlaRen.Graphics2D.Shapes
{
	internal class NManInput: NAsymmetricShape
	{
		public NManInput(NGraphicsDeviceGDI device):base(device)
		{
		}
		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			PointF[] points = new PointF[4];
			points[0] = new PointF(rect.Right, rect.Top);
			points[1] = new PointF(rect.Right, rect.Bottom);
			points[2] = new PointF(rect.Left, rect.Bottom);
			points[3] = new PointF(rect.Left, rect.Top + (rect.Height / 5));

			arrPaths.Prepare(1);
			GraphicsPath path = arrPaths[0];
			path.AddLines(points);
			path.CloseAllFigures();

		}
		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, false);
		}
	}
}
