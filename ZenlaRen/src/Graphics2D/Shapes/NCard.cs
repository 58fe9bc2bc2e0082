/*
 * Builds the outline of a card: a rectangle with its top-left corner cut off. Link end points are
 * placed on it with a convex shape intersection.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Geometry;

namespace ZenlaRen.Graphics2D.Shapes 
{
	internal class NCard : NAsymmetricShape
	{
		#region Constructors

		public NCard(NGraphicsDeviceGDI device):base(device)
		{

		}
		
		#endregion

		#region Overrides
		
		public	override void		GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// The first point is a sixth of the width in from the left on the top edge, and the
			// last is a sixth of the height down the left edge. For a 60 by 60 rect at the origin,
			// closing the figure cuts the corner from (0,10) to (10,0).
			PointF[] linePoints = {	new PointF(rect.Left + rect.Width/6,rect.Top),
									new PointF(rect.Right,rect.Top),
									new PointF(rect.Right,rect.Bottom),
									new PointF(rect.Left,rect.Bottom),
									new PointF(rect.Left,rect.Top + + rect.Height/6)
								  };
		
			// create the paths
			arrPaths.Prepare(1);
			
			// graphics path
			GraphicsPath path	= arrPaths[0];

			// the basic path
			path.AddLines(linePoints);
			path.CloseAllFigures();
		}
		public	override PointF		GetIntersectPoint(	PointF			pt, 
														GraphicsPath	path, 
														NGRectangle 	rect)
		{		
			// The clipped rectangle has no inward corners, so the convex intersection test
			// applies.
			return base.ConvexIntersect(pt, path, rect,false);								
		}
		
		#endregion
	}
}
