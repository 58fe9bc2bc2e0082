/*
 * Defines the concrete basic and flowchart shapes, each building its geometry into an NPathArray
 * for a given rectangle through a GeneratePaths override. Every override calls Prepare with the
 * number of paths it needs before adding figures, so path 0 is the outline that Render fills and
 * any further paths are inner lines that are only stroked. NRotatableShape.GetTransformedPaths
 * calls these overrides with width and height already swapped for quarter turns and rotates the
 * result afterwards, so all geometry here is built unrotated. Overrides of GetIntersectPoint pick
 * one of the inherited intersection helpers for link end points.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.Geometry;

namespace ZenlaRen.Graphics2D.Shapes
{
	/// <summary>The plain rectangle (the rotatable shape's own outline).</summary>
	internal class NRectangle : NRotatableShape
	{
		public NRectangle(NGraphicsDeviceGDI device) : base(device)
		{
		}
	}

	/// <summary>
	/// Ellipse inscribed in the rectangle; it keeps NRotatableShape.GetIntersectPoint, so link ends
	/// are found by OutlineIntersect on the flattened ellipse.
	/// </summary>
	internal class NEllipse : NRotatableShape
	{
		public NEllipse(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// Prepare(1) leaves exactly one emptied path, so the ellipse is the only figure in
			// path 0 even when the array held a longer or different shape before.
			arrPaths.Prepare(1);
			arrPaths[0].AddEllipse(rect);
		}
	}

	internal class NDiamond : NRotatableShape
	{
		public NDiamond(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// The four corners are the midpoints of the rectangle's edges; for 0,0,100,60 they are
			// (50,0), (100,30), (50,60) and (0,30).
			float cx = rect.Left + rect.Width / 2, cy = rect.Top + rect.Height / 2;
			arrPaths.Prepare(1);
			arrPaths[0].AddPolygon(new PointF[] {
				new PointF(cx, rect.Top), new PointF(rect.Right, cy),
				new PointF(cx, rect.Bottom), new PointF(rect.Left, cy) });
		}
	}

	/// <summary>Triangle with the tip at the top middle.</summary>
	internal class NTriangle : NAsymmetricShape
	{
		public NTriangle(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			arrPaths.Prepare(1);
			arrPaths[0].AddPolygon(new PointF[] {
				new PointF(rect.Left + rect.Width / 2, rect.Top), new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) });
		}

		/// <summary>
		/// The outline is a convex polygon, so the convex helper finds where the ray from the
		/// rectangle's centre toward pt leaves it.
		/// </summary>
		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, false);
		}
	}

	/// <summary>Triangle with the tip at the bottom middle.</summary>
	internal class NInvertedTriangle : NAsymmetricShape
	{
		public NInvertedTriangle(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			arrPaths.Prepare(1);
			// Corners run top-left, top-right, bottom-middle, the mirror image of NTriangle about
			// the horizontal centre line.
			arrPaths[0].AddPolygon(new PointF[] {
				new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top), new PointF(rect.Left + rect.Width / 2, rect.Bottom) });
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, false);
		}
	}

	/// <summary>Five-pointed star, first point up.</summary>
	internal class NPentagram : NBaseNGram
	{
		public NPentagram(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			NGramInfo info = new NGramInfo();
			info.nEdgeCount = 5;
			// In screen coordinates y grows downward, so an angle of minus a quarter turn puts the
			// first outer point straight above the centre.
			info.fStartAngle = -(float)Math.PI / 2;
			// inner points on the star's line crossings: 0.382 of the outer radius
			info.fInnerRX = 0.382f * rect.Width / 2;
			info.fInnerRY = 0.382f * rect.Height / 2;
			arrPaths.Prepare(1);
			// CreateNGramPath places 10 points a tenth of a turn apart, alternating between the
			// outer radius (half the width and height) and the inner radius set above, and closes
			// the figure.
			CreateNGramPath(arrPaths[0], ref rect, ref info);
		}
	}

	/// <summary>Eight-pointed star.</summary>
	internal class NOctagram : NBaseNGram
	{
		public NOctagram(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			NGramInfo info = new NGramInfo();
			info.nEdgeCount = 8;
			// A start angle of 0 puts the first outer point straight to the right of the centre.
			info.fStartAngle = 0;
			// These inner radii are taken from the full width and height, so the inner points lie
			// at 0.76 of the outer radius (0.38 × 100 = 38 against 50 for a width of 100).
			info.fInnerRX = 0.38f * rect.Width;
			info.fInnerRY = 0.38f * rect.Height;
			arrPaths.Prepare(1);
			CreateNGramPath(arrPaths[0], ref rect, ref info);
		}
	}

	/// <summary>Rectangle with rounded corners; the radius is m_fRoundRatio of the shorter side.</summary>
	internal class NRoundedRectangle : NAsymmetricShape
	{
		internal float m_fRoundRatio = 0.2f;

		public NRoundedRectangle(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			arrPaths.Prepare(1);
			// For a 100×40 rectangle the radius is 40 × 0.2 = 8; CreateRoundRectPath also clamps
			// it to half of each side.
			float radius = Math.Min(rect.Width, rect.Height) * m_fRoundRatio;
			// The temporary path is copied into path 0 and disposed by the using block, so the
			// NPathArray keeps sole ownership of its paths.
			using (GraphicsPath path = ZenlaRen.GraphicsCore.NFrame.CreateRoundRectPath(rect, radius, radius))
				arrPaths[0].AddPath(path, false);
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, true);
		}
	}

	/// <summary>Flowchart document: a rectangle with a wavy bottom edge.</summary>
	internal class NDocument : NAsymmetricShape
	{
		public NDocument(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// For a rectangle 0,0,100,50 the wave is 5 and the baseline 45; the curve runs from
			// (100,45) through control points (75,35) and (25,55) to (0,45), rising on the right
			// and dipping below the baseline on the left.
			float wave = rect.Height / 10;
			float baseline = rect.Bottom - wave;
			arrPaths.Prepare(1);
			GraphicsPath path = arrPaths[0];
			path.AddLine(rect.Left, rect.Top, rect.Right, rect.Top);
			path.AddLine(rect.Right, rect.Top, rect.Right, baseline);
			path.AddBezier(new PointF(rect.Right, baseline),
				new PointF(rect.Left + rect.Width * 0.75f, baseline - 2 * wave),
				new PointF(rect.Left + rect.Width * 0.25f, rect.Bottom + wave),
				new PointF(rect.Left, baseline));
			// CloseFigure adds the left side from the curve's end back up to the top-left start
			// point.
			path.CloseFigure();
		}
	}

	/// <summary>Flowchart data: a parallelogram leaning right.</summary>
	internal class NData : NAsymmetricShape
	{
		public NData(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// For a width of 100 the slant is 20: the top edge spans x 20..100 and the bottom edge
			// 0..80.
			float slant = rect.Width / 5;
			arrPaths.Prepare(1);
			arrPaths[0].AddPolygon(new PointF[] {
				new PointF(rect.Left + slant, rect.Top), new PointF(rect.Right, rect.Top),
				new PointF(rect.Right - slant, rect.Bottom), new PointF(rect.Left, rect.Bottom) });
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, false);
		}
	}

	/// <summary>Flowchart delay: flat left side, half ellipse on the right.</summary>
	internal class NDelay : NAsymmetricShape
	{
		public NDelay(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			arrPaths.Prepare(1);
			// A zero-size rectangle gets no arc; path 0 still exists, empty, so callers indexing
			// path 0 keep working.
			if (rect.Width == 0 || rect.Height == 0)
				return;
			float cx = rect.Left + rect.Width / 2;
			GraphicsPath path = arrPaths[0];
			path.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Top);
			path.AddLine(rect.Left, rect.Top, cx, rect.Top);
			// The arc uses the ellipse of the whole rectangle from the top (−90°) clockwise to the
			// bottom, so it starts at the end of the top line (cx, Top) and forms the right half
			// ellipse; CloseFigure joins its end at (cx, Bottom) back to the bottom-left corner.
			path.AddArc(new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height), -90, 180);
			path.CloseFigure();
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, true);
		}
	}

	/// <summary>Flowchart magnetic disc: a cylinder standing upright.</summary>
	internal class NMagneticDisc : NAsymmetricShape
	{
		public NMagneticDisc(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// Both paths are prepared before the size check, so even an empty disc yields the
			// two-path layout callers expect.
			arrPaths.Prepare(2);
			if (rect.Width == 0 || rect.Height == 0)
				return;
			// Each cap is an ellipse a quarter of the height tall, e.g. 20 for a height of 80.
			float capHeight = rect.Height / 4;
			GraphicsPath path = arrPaths[0];
			// The upper half of the top cap runs left to right and the lower half of the bottom
			// cap right to left; GDI+ joins consecutive arcs with lines, which become the
			// cylinder's sides.
			path.AddArc(rect.Left, rect.Top, rect.Width, capHeight, 180, 180);
			path.AddArc(rect.Left, rect.Bottom - capHeight, rect.Width, capHeight, 0, 180);
			path.CloseFigure();
			// front edge of the top cap
			arrPaths[1].AddArc(rect.Left, rect.Top, rect.Width, capHeight, 0, 180);
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, true);
		}
	}

	/// <summary>Flowchart off-page connector: a rectangle with a point at the bottom.</summary>
	internal class NOffPageConnection : NAsymmetricShape
	{
		public NOffPageConnection(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// The sides end at three quarters of the height; below that two slanted edges meet at
			// the bottom middle, e.g. shoulders at y 60 and the point at (50,80) for 0,0,100,80.
			float shoulder = rect.Top + rect.Height * 0.75f;
			arrPaths.Prepare(1);
			arrPaths[0].AddPolygon(new PointF[] {
				new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top), new PointF(rect.Right, shoulder),
				new PointF(rect.Left + rect.Width / 2, rect.Bottom), new PointF(rect.Left, shoulder) });
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, false);
		}
	}

	/// <summary>Flowchart or: a circle with a cross of horizontal and vertical lines.</summary>
	internal class NOr : NAsymmetricShape
	{
		public NOr(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			float cx = rect.Left + rect.Width / 2, cy = rect.Top + rect.Height / 2;
			// Path 0 is the circle that gets filled; paths 1 and 2 are the cross lines, which are
			// only stroked.
			arrPaths.Prepare(3);
			arrPaths[0].AddEllipse(rect);
			arrPaths[1].AddLine(rect.Left, cy, rect.Right, cy);
			arrPaths[2].AddLine(cx, rect.Top, cx, rect.Bottom);
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			// Link ends are found on the circle outline only, not on the cross lines.
			return EllipseIntersect(pt, path, rect);
		}
	}

	/// <summary>Flowchart punched tape: wavy top and bottom edges.</summary>
	internal class NPunchedTape : NAsymmetricShape
	{
		public NPunchedTape(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// The top and bottom edges sit one wave (a tenth of the height) inside the rectangle,
			// so the curves' control points, two waves away, stay near the rectangle's bounds.
			float wave = rect.Height / 10;
			float top = rect.Top + wave, bottom = rect.Bottom - wave;
			arrPaths.Prepare(1);
			GraphicsPath path = arrPaths[0];
			path.AddBezier(new PointF(rect.Left, top), new PointF(rect.Left + rect.Width * 0.25f, top + 2 * wave),
				new PointF(rect.Left + rect.Width * 0.75f, top - 2 * wave), new PointF(rect.Right, top));
			path.AddLine(rect.Right, top, rect.Right, bottom);
			// This curve runs right to left with its control points mirrored, so the bottom edge
			// dips and rises at the same quarters as the top edge and the two waves run in step.
			path.AddBezier(new PointF(rect.Right, bottom), new PointF(rect.Left + rect.Width * 0.75f, bottom - 2 * wave),
				new PointF(rect.Left + rect.Width * 0.25f, bottom + 2 * wave), new PointF(rect.Left, bottom));
			path.CloseFigure();
		}
	}

	/// <summary>An arrow pointing right: a shaft half the height and a head a third of the width.</summary>
	internal class NSimpleArrow : NAsymmetricShape
	{
		public NSimpleArrow(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// For a 90×40 rectangle the head starts at x 60, the shaft spans y 10..30, and the tip
			// is at (90,20).
			float headX = rect.Right - rect.Width / 3;
			float shaftTop = rect.Top + rect.Height / 4, shaftBottom = rect.Bottom - rect.Height / 4;
			arrPaths.Prepare(1);
			arrPaths[0].AddPolygon(new PointF[] {
				new PointF(rect.Left, shaftTop), new PointF(headX, shaftTop), new PointF(headX, rect.Top),
				new PointF(rect.Right, rect.Top + rect.Height / 2), new PointF(headX, rect.Bottom),
				new PointF(headX, shaftBottom), new PointF(rect.Left, shaftBottom) });
		}
	}

	/// <summary>Flowchart stored data: curved left side, hollow curved right side.</summary>
	internal class NStoredData : NAsymmetricShape
	{
		public NStoredData(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			arrPaths.Prepare(1);
			if (rect.Width == 0 || rect.Height == 0)
				return;
			// The left arc spans a third of the width and runs from top to bottom through the
			// leftmost point, bulging outward.
			float arcWidth = rect.Width / 3;
			GraphicsPath path = arrPaths[0];
			path.AddArc(rect.Left, rect.Top, arcWidth, rect.Height, 270, -180);
			// This ellipse is centred on rect.Right, so its left half bulges arcWidth / 2 into the
			// shape while both ends touch the right edge; GDI+ joins the two arcs with the bottom
			// line and CloseFigure adds the top line.
			path.AddArc(rect.Right - arcWidth / 2, rect.Top, arcWidth, rect.Height, 90, 180);
			path.CloseFigure();
		}
	}

	/// <summary>Flowchart terminator: a rectangle with half-circle ends.</summary>
	internal class NTermination : NAsymmetricShape
	{
		public NTermination(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			arrPaths.Prepare(1);
			// A radius of half the shorter side makes the ends full semicircles, e.g. 20 for a
			// 100×40 rectangle.
			float radius = Math.Min(rect.Width, rect.Height) / 2;
			using (GraphicsPath path = ZenlaRen.GraphicsCore.NFrame.CreateRoundRectPath(rect, radius, radius))
				arrPaths[0].AddPath(path, false);
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConvexIntersect(pt, path, rect, true);
		}
	}

	/// <summary>Transport: a wide block arrow pointing right with a notched tail.</summary>
	internal class NTransport : NAsymmetricShape
	{
		public NTransport(NGraphicsDeviceGDI device) : base(device)
		{
		}

		public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			// For a 80×40 rectangle the head starts at x 60, the tip is (80,20), and the tail
			// notch cuts in to (10,20).
			float headX = rect.Right - rect.Width / 4;
			float cy = rect.Top + rect.Height / 2;
			arrPaths.Prepare(1);
			arrPaths[0].AddPolygon(new PointF[] {
				new PointF(rect.Left, rect.Top), new PointF(headX, rect.Top), new PointF(rect.Right, cy),
				new PointF(headX, rect.Bottom), new PointF(rect.Left, rect.Bottom),
				new PointF(rect.Left + rect.Width / 8, cy) });
		}
	}
}
