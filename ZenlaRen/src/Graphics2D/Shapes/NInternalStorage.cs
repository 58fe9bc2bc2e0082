/*
 * Builds an internal storage symbol: a rectangle with one horizontal and one vertical line set an
 * eighth of the way in from the top and left edges. Each of the three parts is its own path. Link
 * end points use plain rectangle intersection.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Geometry;

namespace ZenlaRen.Graphics2D.Shapes 
{
	internal class NInternalStorage : NAsymmetricShape
	{
		#region Constructors

		public NInternalStorage(NGraphicsDeviceGDI device):base(device)
		{

		}

		#endregion

		#region
		
		public	override void		GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// For a 80 by 40 rect at the origin, the vertical line is at x 10 and the horizontal
			// line at y 5.
			float left		= rect.Left + rect.Width/8;
			float top		= rect.Top + rect.Height/8;

			// path array
			arrPaths.Prepare(3);
			
			// path 0
			GraphicsPath path	= arrPaths[0];
			// The outline is path 0; the two inner lines are separate open paths 1 and 2.
			path.AddRectangle(rect);
			
			// path 1
			path				= arrPaths[1];
			path.AddLine(rect.Left,top,rect.Right,top);
			
			// path 2
			path				= arrPaths[2];
			path.AddLine(left,rect.Top,left,rect.Bottom);
		}
		public	override PointF		GetIntersectPoint(	PointF pt, 
														GraphicsPath path,
														NGRectangle rect)
		{		
			// The outer shape is the rectangle itself, so the rectangle intersection is enough.
			return base.RectangleIntersect(pt,rect);								
		}
		
		#endregion
	}
}
