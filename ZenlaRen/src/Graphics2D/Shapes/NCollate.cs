/*
 * Outlines a collate symbol as two triangles whose tips meet at the rectangle's centre, one
 * hanging from the top edge and one standing on the bottom edge.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ZenlaRen.GraphicsCore;
using ZenlaRen.Geometry;

namespace ZenlaRen.Graphics2D.Shapes
{
	// NCollate - a collate shape
	internal class NCollate : NAsymmetricShape
	{
		// Construction
		public NCollate(NGraphicsDeviceGDI device) : base(device)
		{
		}

		// NShape overrides
		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			float cx = rect.Left + rect.Width/2;
			float cy = rect.Top + rect.Height/2;

			PointF[] points = new PointF[6];
			points[0] = new PointF(rect.Left, rect.Top);
			points[1] = new PointF(rect.Right, rect.Top);
			// For rect (0, 0, 10, 20) the centre is (5, 10). The points run top-left, top-right,
			// centre, bottom-right, bottom-left, centre, and CloseAllFigures joins the last point
			// back to the first.
			points[2] = new PointF(cx, cy);
			points[3] = new PointF(rect.Right, rect.Bottom);
			points[4] = new PointF(rect.Left, rect.Bottom);
			points[5] = new PointF(cx, cy);
						
			arrPaths.Prepare(1);
			GraphicsPath path = arrPaths[0];

			path.AddLines(points);
			path.CloseAllFigures();
		}
	}
}
