/*
 * Exercises diagram operations on documents built fresh in each test: reversing a line link,
 * bridge drawing at crossings, graph and hit-test queries, document bounds modes, batch restyling,
 * default properties for new objects, and link routing. Most tests change a document, check the
 * result through the object model, then walk the History with Undo and Redo to check that each
 * change is recorded as one step. Only the bridge test checks pixels, in a bitmap exported at 300
 * DPI.
 */
using System;
using System.Collections;
using System.Drawing;
using Xunit;
using static Wastecheck.Tests.ZenlaRenDiagramTests;
using ZenlaRen.Diagram;
using ZenlaRen.Diagram.Format;
using ZenlaRen.Diagram.WinForm;
using ZenlaRen.Standard;
using ZenlaRen.Utility;

namespace Wastecheck.Tests
{
	/// <summary>Diagram jobs: link reversal, bridges, graph queries, batch formatting, defaults.</summary>
	public class ZenlaRenJobsTests
	{
		[Fact]
		public void Reverse_SwapsTheEndsAndUndoRedoReplayIt()
		{
			NDocument doc = NewDocument();
			NNode a = doc.Nodes.AddShape(new RectangleF(10, 10, 20, 10));
			NNode b = doc.Nodes.AddShape(new RectangleF(80, 60, 20, 10));
			// Both a plain line and an HV link are checked: reversing an HV link must turn its
			// style into VH, while Line keeps its style.
			foreach (LineLinkStyle style in new LineLinkStyle[] { LineLinkStyle.Line, LineLinkStyle.HV })
			{
				NLineLink link = doc.Links.AddLine(style, a, b);
				// The first point is kept so the test can check that reversal carries it to the
				// end of the point list and that Undo brings it back.
				PointF first = link.Points[0];

				link.Reverse();
				Assert.Same(b, link.GetFromNode());
				Assert.Same(a, link.GetToNode());
				Assert.Equal(first, link.Points[link.Points.Count - 1]);
				Assert.Equal(style == LineLinkStyle.HV ? LineLinkStyle.VH : style, link.Style);

				// One Undo restores the ends, the point order and the style together, so Reverse
				// is a single history step.
				doc.History.Undo();
				Assert.Same(a, link.GetFromNode());
				Assert.Equal(first, link.Points[0]);
				Assert.Equal(style, link.Style);
				doc.History.Redo();
				Assert.Same(b, link.GetFromNode());
			}
		}

		[Fact]
		public void Bridges_EachStyleDrawsItsShapeAtTheCrossingOnTheUpperLink()
		{
			// None is the control case: its upper link must run straight through the crossing.
			foreach (BridgeStyle style in new BridgeStyle[] { BridgeStyle.None, BridgeStyle.Arc, BridgeStyle.Roof, BridgeStyle.SemiRectangle, BridgeStyle.Break })
			{
				NDocument doc = NewDocument();
				NLineLink lower = doc.Links.AddLine(new PointF(10, 50), new PointF(150, 50));
				NLineLink upper = doc.Links.AddLine(new PointF(80, 10), new PointF(80, 100));
				// Both links get the style, but only the vertical link, added second, is expected
				// to show it.
				lower.BridgeStyle = upper.BridgeStyle = style;
				NImageExport export = new NImageExport(doc);
				export.DpiX = export.DpiY = 300;
				export.ExportedContent = ExportedDocumentContent.CustomRectangle;
				// The export window (60, 30, 40, 40) puts the crossing at model point (80, 50), 20
				// units in from its left and top edges.
				export.CustomRectangle = new RectangleF(60, 30, 40, 40);
				Bitmap bmp = export.RenderToBitmap();

				// the crossing sits at 20 mm from the corner; the horizontal lower link runs through unbroken
				int c = (int)Math.Round(20 * 300 / 25.4f);
				// Pixel (246, 236) lies on the horizontal link 10 px right of the crossing; a red
				// value below 128 counts as ink.
				Assert.True(bmp.GetPixel(c + 10, c).R < 128, style + ": lower link broken");
				// just above the lower link the upper one runs straight (none), bends out to the side (arc, roof,
				// semi-rectangle) or stops (break)
				bool onLine = bmp.GetPixel(c, c - 3).R < 128, beside = false;
				for (int x = c + 3; x <= c + 8; x++)
					beside |= bmp.GetPixel(x, c - 3).R < 128;
				Assert.Equal(style == BridgeStyle.None, onLine);
				Assert.Equal(style != BridgeStyle.None && style != BridgeStyle.Break, beside);
			}
		}

		[Fact]
		public void GraphQueries_ChildrenLinksBetweenHitsAndExactBounds()
		{
			NDocument doc = NewDocument();
			NNode a = doc.Nodes.AddShape(new RectangleF(10, 10, 20, 10));
			NNode b = doc.Nodes.AddShape(new RectangleF(80, 60, 20, 10));
			NNode c = doc.Nodes.AddShape(new RectangleF(10, 100, 20, 10));
			// Links a to b and a to c make b and c the children of a; b to a is a second link
			// between a and b, so GetLinksBetweenNodes counts both directions and returns 2.
			doc.Links.AddLine(a, b);
			doc.Links.AddLine(a, c);
			doc.Links.AddLine(b, a);

			ArrayList children = a.GetChildNodes();
			Assert.Equal(2, children.Count);
			Assert.True(children.Contains(b));
			Assert.True(children.Contains(c));
			Assert.Empty(c.GetChildNodes());
			Assert.Equal(2, doc.GetLinksBetweenNodes(a, b).Count);
			Assert.Empty(doc.GetLinksBetweenNodes(b, c));

			// hit tests take view coordinates, as the mouse gives them
			Assert.Same(b, doc.GetFirstFromPoint(doc.Mapper.Model2View(new PointF(90, 65)), VisualObjectMask.Node, false));
			Assert.Null(doc.GetFirstFromPoint(doc.Mapper.Model2View(new PointF(60, 40)), VisualObjectMask.Node, false));
			// The rectangle 0..40 by 0..120 encloses a (10..30, 10..20) and c (10..30, 100..110),
			// but not b.
			ArrayList hits = doc.GetFromRect(doc.Mapper.Model2View(new RectangleF(0, 0, 40, 120)), VisualObjectMask.Node);
			Assert.Equal(2, hits.Count);
			Assert.False(hits.Contains(b));

			// a node beyond the bounds: custom keeps them, exact fits them from the grid origin round all objects
			doc.Nodes.AddShape(new RectangleF(400, 300, 20, 10));
			// The bounds are still custom, so the new node at x 400 lies outside them.
			Assert.True(doc.Bounds.Right < 400);
			doc.BoundsMode = DocumentBoundsMode.Exact;
			// Exact bounds start at the origin and reach the far node's corner: 400 + 20 = 420
			// wide and 300 + 10 = 310 high.
			Assert.Equal(new RectangleF(0, 0, 420, 310), doc.Bounds);
		}

		[Fact]
		public void BatchFormatters_RestyleNodesAndLinksEachAsOneUndoStep()
		{
			NDocument doc = NewDocument();
			NShapeNode a = doc.Nodes.AddShape(new RectangleF(10, 10, 20, 10));
			NShapeNode b = doc.Nodes.AddShape(new RectangleF(80, 60, 20, 10));
			NLineLink ab = doc.Links.AddLine(a, b), ba = doc.Links.AddLine(b, a);
			ArrayList nodes = new ArrayList { a, b }, links = new ArrayList { ab, ba };

			// Four formatter calls make four history steps, so four Undo calls take them back from
			// last to first.
			new NBatchNodeFormatter().ChangeShapeStyle(nodes, ShapeStyle.Ellipse);
			new NBatchNodeFormatter().ChangeNodesSize(nodes, new SizeF(30, 30));
			new NBatchLinkFormatter().ChangeLinksStyles(links, LineLinkStyle.HVH, true);
			new NBatchLinkFormatter().ChangeConnectorsStyles(links, ConnectorStyle.None, ConnectorStyle.None);
			Assert.Equal(ShapeStyle.Ellipse, b.Style);
			Assert.Equal(new SizeF(30, 30), b.Bounds.Size);
			Assert.Equal(LineLinkStyle.HVH, ba.Style);
			Assert.Equal(ConnectorStyle.None, ba.GetToConnector().Style);

			doc.History.Undo();
			Assert.NotEqual(ConnectorStyle.None, ba.GetToConnector().Style);
			Assert.NotEqual(ConnectorStyle.None, ab.GetFromConnector().Style);
			doc.History.Undo();
			Assert.NotEqual(LineLinkStyle.HVH, ab.Style);
			Assert.NotEqual(LineLinkStyle.HVH, ba.Style);
			// Undoing the size step restores 20 x 10 but leaves the ellipse style, which only the
			// next Undo reverts, so each step holds one change.
			doc.History.Undo();
			Assert.Equal(new SizeF(20, 10), a.Bounds.Size);
			Assert.Equal(new SizeF(20, 10), b.Bounds.Size);
			Assert.Equal(ShapeStyle.Ellipse, a.Style);
			doc.History.Undo();
			Assert.Equal(ShapeStyle.Rectangle, a.Style);
			Assert.Equal(ShapeStyle.Rectangle, b.Style);
		}

		[Fact]
		public void DefaultProperties_ApplyToNewShapesAndLinksOnlyWhereSet()
		{
			NDocument doc = NewDocument();
			NDefaultShapeProperties shapes = doc.Nodes.DefaultShapeProps;
			// ApplyNone clears the apply flags, so a value set afterwards reaches new objects only
			// once its own Apply flag is true; Style and LineProps get theirs here, FillEffect and
			// Text do not yet.
			shapes.ApplyNone();
			shapes.Style = ShapeStyle.Ellipse;
			shapes.ApplyStyle = true;
			shapes.FillEffect = new NFillEffect(Color.Green);
			shapes.Text = "Neu";
			NDefaultLineProperties lines = doc.Links.DefaultLineProps;
			lines.ApplyNone();
			lines.Style = LineLinkStyle.Bezier;
			lines.ApplyStyle = true;
			lines.LineProps = new NLineProperties(3, Color.Red);
			lines.ApplyLineProps = true;

			NShapeNode a = doc.Nodes.AddShape(new RectangleF(10, 10, 20, 10));
			NLineLink link = doc.Links.AddLine(a, doc.Nodes.AddShape(new RectangleF(80, 60, 20, 10)));
			Assert.Equal(ShapeStyle.Ellipse, a.Style);
			// Fill and text were set without their apply flags, so a keeps the ordinary defaults:
			// not green and no text.
			Assert.NotEqual(Color.Green.ToArgb(), a.FillEffect.Color.ToArgb());
			Assert.Equal("", a.Text);
			Assert.Equal(LineLinkStyle.Bezier, link.Style);
			Assert.Equal(Color.Red.ToArgb(), link.LineProps.Color.ToArgb());

			// With their flags on, the stored fill and text now reach the next shape, b.
			shapes.ApplyFillEffect = shapes.ApplyText = true;
			NShapeNode b = doc.Nodes.AddShape(new RectangleF(10, 40, 20, 10));
			Assert.Equal(Color.Green.ToArgb(), b.FillEffect.Color.ToArgb());
			Assert.Equal("Neu", b.Text);

			// the line text's reset value is null, and a link then gets no text
			lines.Text = null;
			lines.ApplyText = true;
			Assert.Equal("", doc.Links.AddLine(a, b).Text);
		}

		[Fact]
		public void RedoOfAnUndoneLink_AttachesItToBothNodesAgain()
		{
			NDocument doc = NewDocument();
			NNode a = doc.Nodes.AddShape(new RectangleF(10, 10, 20, 10));
			NNode b = doc.Nodes.AddShape(new RectangleF(80, 60, 20, 10));
			NLineLink link = doc.Links.AddLine(a, b);
			// Undo removes the link and Redo restores it; the test checks that the restored link
			// is joined to both nodes again and not only listed.
			doc.History.Undo();
			doc.History.Redo();
			Assert.Same(a, link.GetFromNode());
			Assert.Same(b, link.GetToNode());
			float y = link.Points[1].Y;
			// Moving b 40 down must pull the link's second point down by more than 30, which
			// happens only if the link is attached to b again.
			b.Bounds = new RectangleF(80, 100, 20, 10);
			Assert.True(link.Points[1].Y > y + 30);
		}

		[Fact]
		public void HVLinks_AreCreatedWithTheRouteRerouteGives()
		{
			NDocument doc = NewDocument();
			NNode a = doc.Nodes.AddShape(new RectangleF(10, 60, 30, 15));
			NNode b = doc.Nodes.AddShape(new RectangleF(110, 82, 30, 15));
			// The bend point from creation must equal the one Reroute computes, so creating an HVH
			// link and rerouting it give the same route.
			NLineLink link = doc.Links.AddLine(LineLinkStyle.HVH, a, b);
			PointF bend = link.Points[1];
			link.Reroute();
			Assert.Equal(bend, link.Points[1]);
		}

		[Fact]
		public void DefaultStyleLine_NewLinksRunStraightFromTheFromEndToTheToEnd()
		{
			NDocument doc = NewDocument();
			// With the default style set to Line, the overload without a style, the one with
			// LineLinkStyle.Line and the one between two free points must all give a straight
			// two-point link.
			doc.Links.DefaultLineProps.Style = LineLinkStyle.Line;
			NNode a = doc.Nodes.AddShape(new RectangleF(10, 10, 20, 10));
			NNode b = doc.Nodes.AddShape(new RectangleF(80, 60, 20, 10));
			foreach (NLineLink link in new NLineLink[] { doc.Links.AddLine(a, b), doc.Links.AddLine(LineLinkStyle.Line, a, b),
				doc.Links.AddLine(LineLinkStyle.Line, new PointF(10, 100), new PointF(90, 120)) })
			{
				// two points in order on the way from the from connector to the to connector
				PointF f = link.GetFromConnector().Location, p = link.Points[0], q = link.Points[1], t = link.GetToConnector().Location;
				Assert.Equal(2, link.Points.Count);
				// Each coordinate must grow strictly from the from connector through both points
				// to the to connector, so neither point lies outside the span between the ends;
				// the message prints all four points.
				Assert.True(f.X < p.X && p.X < q.X && q.X < t.X && f.Y < p.Y && p.Y < q.Y && q.Y < t.Y, f + " " + p + " " + q + " " + t);
			}
		}
	}
}
