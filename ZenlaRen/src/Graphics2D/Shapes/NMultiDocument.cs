/*
 * Builds a stack of three offset pages with a wavy bottom on the front page. Path 0 is the closed
 * outer outline: the front page's curved bottom, then a stepped line around the two pages behind
 * it. Paths 1 and 2 are the inner edges where the front and middle pages overlap the page behind.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenlaRen.Graphics2D.Shapes 
{
	internal class NMultiDocument : NAsymmetricShape
	{
		#region Constructors

		public NMultiDocument(NGraphicsDeviceGDI device):base(device)
		{

		}
		
		#endregion

		#region Overrides
		
		public	override void		GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// The pages are offset in steps of an eighth: for an 80 by 80 rect at the origin these
			// x values are 10, 20, 60 and 70.
			float left		= rect.Left + 0.125f*rect.Width;
			float left2		= rect.Left + 0.25f*rect.Width;
			float left4		= rect.Left + 0.75f*rect.Width;
			float left6		= rect.Left + 0.875f*rect.Width;

			float top		= rect.Top + 0.125f*rect.Height;
			float top2		= rect.Top + 0.25f*rect.Height;
			float top4		= rect.Top + 0.75f*rect.Height;
			float top6		= rect.Top + 0.875f*rect.Height;

			// For the 80 by 80 example these are the x values 45 and 15 used by the middle curve
			// points.
			float top8		= rect.Left + 0.5625f*rect.Width;
			float top9		= rect.Left + 0.1875f*rect.Width;
			float top10		= rect.Top + 0.875f*rect.Height;
			// For the 80 by 80 example the wave runs through y 75.5, 71.5, 79.5 and back to 75.5,
			// so its lowest point stays just inside the bottom edge.
			float top11		= top10 + 0.06875f*rect.Height;
			float top12		= top10 + 0.01875f*rect.Height;
			float top13		= top10 + 0.11875f*rect.Height;

			PointF[] curvePoints = {	
									new PointF(left4,top11),
									new PointF(top8,top12),
									new PointF(top9,top13),
									new PointF(rect.Left,top11)
								   };
		
			// It starts at the curve's last point, so the lines continue the wave without a gap,
			// and closing the figure joins (left4,top6) back down to the curve start.
			PointF[] linePoints = {	
									curvePoints[3],
									new PointF(rect.Left,top2),
									new PointF(left,top2),
									new PointF(left,top),
									new PointF(left2,top),
									new PointF(left2,rect.Top),
									new PointF(rect.Right,rect.Top),
									new PointF(rect.Right,top4),
									new PointF(left6,top4),
									new PointF(left6,top6),
									new PointF(left4,top6)
								  };
			
			// The front page's top edge and right edge, from its top-left step to its bottom-right
			// corner.
			PointF[] borderLinePoints1 = {new PointF(left,top2),
										 new PointF(left4,top2),
										 new PointF(left4,top6)};
			// The middle page's top edge and right edge, down to where the back page's outline
			// turns.
			PointF[] borderLinePoints2 = {new PointF(left2,top),
										 new PointF(left6,top),
										 new PointF(left6,top4)};
										 
			// create the paths
			arrPaths.Prepare(3);
			
			// graphics path
			GraphicsPath path	= arrPaths[0];

			// the basic path
			path.AddCurve(curvePoints);
			path.AddLines(linePoints);
			// Closing the figure is what draws the front page's right edge below top6.
			path.CloseAllFigures();

			// the first border line path
			path = arrPaths[1];
			path.AddLines(borderLinePoints1);

			// the second border line path
			path = arrPaths[2];
			path.AddLines(borderLinePoints2);
		}	
		
		#endregion
	}
}
