/*
 * Builds a right triangle that fills the given rectangle, with the right angle at the bottom-left
 * corner. It is one closed path through the bottom-right, bottom-left and top-left corners. Line
 * intersections use the base class's convex routine, since a triangle is convex.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Geometry;

namespace ZenlaRen.Graphics2D.Shapes
{
	/// <summary>
	/// Defines a triangle rectangle shape geometry
	/// </summary>
	internal class NTriangleRectangle : NAsymmetricShape
	{
		public NTriangleRectangle(NGraphicsDeviceGDI device) : base(device)
		{}
		
		#region NBaseShape Overrides

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			PointF[] pts = new PointF[3];
			pts[0] = new PointF(rect.Right, rect.Bottom);
			pts[1] = new PointF(rect.Left, rect.Bottom);
			pts[2] = new PointF(rect.Left, rect.Top);

			arrPaths.Prepare(1);
			GraphicsPath path = arrPaths[0];
			path.AddLines(pts);
			// Closing the figure adds the hypotenuse from top-left back to bottom-right.
			path.CloseAllFigures();
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return base.ConvexIntersect(pt, path, rect, false);
		}
		#endregion
	}
}
