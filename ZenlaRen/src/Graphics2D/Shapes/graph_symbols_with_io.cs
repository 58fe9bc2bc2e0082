/*
 * Defines four shape outlines that are built from a target rectangle, so each shape scales to
 * whatever bounds it is given. Each GeneratePaths first calls arrPaths.Prepare with the number of
 * paths it will fill, then writes into those indices: NPredefinedProcess uses three, the others
 * one. GetIntersectPoint hands the work to a base helper picked per shape: ConcaveIntersect for
 * the notched arrow and the hexagram, ConvexIntersect for NManOperation, and RectangleIntersect
 * for NPredefinedProcess.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;

namespace ZenlaRen.Graphics2D.Shapes
{
	class NSunkenArrow: NAsymmetricShape
	{
	    public NSunkenArrow(NGraphicsDeviceGDI device) :
            base(device)
		{
		}

        public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// The notch sits a quarter of the width in from the left at mid-height, and the tip
			// shares its Y; for rect (0,0,100,40) the points are (0,0), (25,20), (0,40) and
			// (100,20).
			PointF[] pts = new PointF[4];
            pts[0] = new PointF(rect.Left, rect.Top);
            pts[1] = new PointF(rect.Left + rect.Width / 4.0f, rect.Top + rect.Height / 2.0f);
            pts[2] = new PointF(rect.Left, rect.Bottom);
            pts[3] = new PointF(rect.Right, pts[1].Y);

            arrPaths.Prepare(1);
			GraphicsPath path;
            path = arrPaths[0];
			path.AddLines(pts);
            path.CloseAllFigures();
		}
        public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
        {
            return base.ConcaveIntersect(pt, path, rect, false);
        }       
	}
	class NPredefinedProcess: NAsymmetricShape
	{
	    public NPredefinedProcess(NGraphicsDeviceGDI device) :
            base(device)
		{
		}

        public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
            // The inner lines sit at one eighth and seven eighths of the width; a width of 80
            // starting at left 0 puts them at 10 and 70.
            float x1 = rect.Left + 0.125f * rect.Width;
            float x2 = rect.Left + 0.875f * rect.Width;

            arrPaths.Prepare(3);
            GraphicsPath path;
            path = arrPaths[0];
			path.AddRectangle(rect);

            path = arrPaths[1];
			path.AddLine(x1, rect.Top, x1, rect.Bottom);

            path = arrPaths[2];
			path.AddLine(x2, rect.Top, x2, rect.Bottom);
		}
        public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
        {
            return base.RectangleIntersect(pt, rect);
        }    	
	}
	// flow-chart
	class NManOperation: NAsymmetricShape
	{
	    public NManOperation(NGraphicsDeviceGDI device) :
            base(device)
		{
		}

        public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			PointF[] pts = new PointF[4];
			// The right edge spans only the middle 60 percent of the height, so with height 100 it
			// runs from 20 to 80 while the left edge covers 0 to 100.
			pts[0] = new PointF(rect.Right, rect.Top + 0.2f * rect.Height);
			pts[1] = new PointF(rect.Right, rect.Top + 0.8f * rect.Height);
			pts[2] = new PointF(rect.Left, rect.Bottom);
			pts[3] = new PointF(rect.Left, rect.Top);

            arrPaths.Prepare(1);
            GraphicsPath path;
            path = arrPaths[0];
			path.AddLines(pts);
            path.CloseAllFigures();
		}
        public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
        {
            return base.ConvexIntersect(pt, path, rect, false);
        }
	}
    class NHexagram : NBaseNGram
    {
        public NHexagram(NGraphicsDeviceGDI device) :
            base(device)
        {
        }

        public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
        {
            NGramInfo gi = new NGramInfo();
            gi.nEdgeCount = 6;
            gi.fStartAngle = 0;

            // Both radii are sqrt(3)/6 of the rectangle's size, about 0.2887, so a width of 120
            // gives an inner X radius near 34.64.
            gi.fInnerRX = (float)(Math.Sqrt(3) / 6 * rect.Width);
            gi.fInnerRY = (float)(Math.Sqrt(3) / 6 * rect.Height);

            arrPaths.Prepare(1);
            base.CreateNGramPath(arrPaths[0], ref rect, ref gi);
        }
        public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
        {
            return base.ConcaveIntersect(pt, path, rect, false);
        }
    }
}
