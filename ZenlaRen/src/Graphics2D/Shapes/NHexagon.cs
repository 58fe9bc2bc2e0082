/*
 * Produces a six-edged n-gon path starting at angle 0 inside a rectangle through the base class,
 * and answers point intersection with its convex test.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;

namespace ZenlaRen.Graphics2D.Shapes
{
	internal class NHexagon : NBaseNGon
	{
		public NHexagon( NGraphicsDeviceGDI device ) : base( device )
		{
		}
		public override void GeneratePaths( NPathArray arrPaths, RectangleF rect )
		{
			NGonInfo info;

			info.nEdgeCount = 6;
			info.fStartAngle = 0;

			// Prepares a single path slot, which CreateNGonPath then fills.
			arrPaths.Prepare( 1 );
			
			CreateNGonPath( arrPaths[0], ref rect, ref info );
		}
		public override PointF GetIntersectPoint(PointF pt,GraphicsPath path,NGRectangle rect)
		{
			return ConvexIntersect( pt, path, rect, false );
		}

	}
}
