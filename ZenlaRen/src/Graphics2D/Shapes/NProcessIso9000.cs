/*
 * Builds a six-sided process symbol with a notch cut into the left side and a point on the right.
 * Link end points use a concave intersection because of the notch.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Geometry;

namespace ZenlaRen.Graphics2D.Shapes 
{
	internal class NProcessIso9000 : NAsymmetricShape
	{
		#region Constructors

		public NProcessIso9000(NGraphicsDeviceGDI device):base(device)
		{

		}
		
		#endregion

		#region Overrides
		
		public	override void		GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// For a 100 by 40 rect at the origin the points are (0,0), (25,20), (0,40), (75,40),
			// (100,20) and (75,0).
			PointF[] linePoints = {	new PointF(rect.Left,rect.Top),
									new PointF(rect.Left + 0.25f*rect.Width, rect.Top + rect.Height/2),
									new PointF(rect.Left,rect.Bottom),
									new PointF(rect.Left + 0.75f*rect.Width,rect.Bottom),
									new PointF(rect.Right,rect.Top + rect.Height/2),
									new PointF(rect.Left + 0.75f*rect.Width,rect.Top)};

			// the single graphics path
			arrPaths.Prepare(1);
			GraphicsPath path	= arrPaths[0];
			path.AddLines(linePoints);
		
			// always close the figure
			path.CloseAllFigures();
		}
		public	override	PointF	GetIntersectPoint(		PointF pt, 
															GraphicsPath path, 
															NGRectangle rect)
		{		
			// The left notch makes the outline concave, so the convex test would place link ends
			// wrongly.
			return base.ConcaveIntersect(pt, path, rect,false);					
		}
		
		#endregion
	}
}
