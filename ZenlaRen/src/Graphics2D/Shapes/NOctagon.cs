/*
 * Builds an eight-sided polygon into one path using the shared polygon builder, starting at angle
 * 0. Intersections use the convex test with its flag off.
 */
using System;

namespace ZenlaRen.Graphics2D.Shapes
{
	internal class NOctagon : NBaseNGon
	{
		public NOctagon(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, 
			System.Drawing.RectangleF rect)
		{
			NGonInfo info;
			info.nEdgeCount = 8;
			info.fStartAngle = 0 * (float)System.Math.PI / 180;
			arrPaths.Prepare(1);
			CreateNGonPath(arrPaths[0], ref rect, ref info );
		}

		override public System.Drawing.PointF GetIntersectPoint(System.Drawing.PointF pt, 
			System.Drawing.Drawing2D.GraphicsPath path, ZenlaRen.Geometry.NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, false);
		}
	}
}
