/*
 * Draws a diamond whose corners sit on the midpoints of the rectangle's edges, adds its horizontal
 * diagonal as a second path, and finds edge intersections with the convex routine.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;

namespace ZenlaRen.Graphics2D.Shapes
{
	internal class NSort : NAsymmetricShape
	{
		public NSort( NGraphicsDeviceGDI device ) : base( device )
		{
		}

        public override void GeneratePaths(NPathArray arrPaths, RectangleF rect )
		{
// For a 100 by 50 rect at the origin, the corners are (0,25), (50,0), (100,25) and (50,50).
float midx = rect.Left + rect.Width/2;
float midy = rect.Top + rect.Height/2;
					
PointF[] points = new PointF[4];
                    
points[0] = new PointF(rect.Left, midy);
points[1] = new PointF(midx, rect.Top);
points[2] = new PointF(rect.Right, midy);
points[3] = new PointF(midx, rect.Bottom);
					
// The first path is the closed outline; the second is the open left-to-right diagonal.
arrPaths.Prepare(2);
//path 1, border
GraphicsPath path = arrPaths[0];
path.AddLines(points);
path.CloseAllFigures();
//path 2, diagonal 
path = arrPaths[1];
path.AddLine(points[0], points[2]);
		}

        public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, false);
		}

	}
}
