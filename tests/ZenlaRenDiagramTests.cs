/*
 * Builds diagram documents in code the way the program does and checks the library behaviours the
 * program relies on: pixel output of image export, saving and loading, undo and redo, automatic
 * layouts, templates, link routing, copying between documents, stacking order, alignment, link
 * bridges and printing. Every test starts from NewDocument, directly or through SmallTree, so no
 * document is shared between tests. Coordinates are millimetres because NewDocument sets that
 * unit, and PixelAt and the expected image sizes convert with 25.4 millimetres to the inch.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using ZenlaRen.Diagram;
using ZenlaRen.Diagram.Format;
using ZenlaRen.Diagram.Templates;
using ZenlaRen.History;
using ZenlaRen.Utility;

namespace Wastecheck.Tests
{
	public class ZenlaRenDiagramTests
	{
		// A headless document the way the program builds one (DiagramImageBuilder).
		internal static NDocument NewDocument()
		{
			NDocumentManager manager = new NDocumentManager();
			// The render surface gets 96 for both resolutions and an empty size. The line-width
			// test expects 96 dpi as the drawing resolution when it converts pixels.
			manager.RenderSurfaceDescriptor = new NRenderSurfaceDescriptor(96f, 96f, SizeF.Empty);
			manager.UpdateBackpointers(null);
			manager.Reset();
			// Set after Reset, so the document's lengths are millimetres; a test that switches
			// units afterwards (the tree layout test) relies on millimetres being the starting
			// unit.
			manager.Settings.MeasurementUnit = MeasurementUnit.Millimeters;
			return manager.Document;
		}

		/// <summary>
		/// Every shape made here is 20 by 10 at (x, y). The cloning test's expected rectangle (30,
		/// 40, 20, 10) and the tree checks depend on that size.
		/// </summary>
		static NShapeNode Shape(NDocument doc, float x, float y, string text)
		{
			NShapeNode node = doc.Nodes.AddShape(new RectangleF(x, y, 20, 10));
			node.Text = text;
			return node;
		}

		static Color PixelAt(Bitmap bmp, NDocument doc, PointF model, float dpi)
		{
			// model millimetres from the document's top left to image pixels
			float f = dpi / 25.4f;
			// The fractional pixel is truncated. At 150 dpi f is about 5.906, so a point 5 mm
			// right of and 15 mm below the document's top left lands on pixel (29, 88).
			return bmp.GetPixel((int)((model.X - doc.Bounds.X) * f), (int)((model.Y - doc.Bounds.Y) * f));
		}

		static float Distance(NNode a, NNode b)
		{
			// Compares node centres, not corners: 20 by 10 shapes at (0, 0) and (30, 40) have
			// centres (10, 5) and (40, 45), which gives a distance of 50.
			PointF p = new PointF(a.Bounds.X + a.Bounds.Width / 2, a.Bounds.Y + a.Bounds.Height / 2);
			PointF q = new PointF(b.Bounds.X + b.Bounds.Width / 2, b.Bounds.Y + b.Bounds.Height / 2);
			return (float)Math.Sqrt((p.X - q.X) * (p.X - q.X) + (p.Y - q.Y) * (p.Y - q.Y));
		}

		#region Export, save/load, undo/redo, tree layout

		[Fact]
		public void ImageExport_RendersTheShapesOfADocumentBuiltInCode()
		{
			NDocument doc = NewDocument();
			NShapeNode a = doc.Nodes.AddShape(new RectangleF(10, 10, 30, 20));
			NShapeNode b = doc.Nodes.AddShape(ShapeStyle.Ellipse, new RectangleF(90, 60, 30, 20));
			a.FillEffect.SetSolidColor(Color.Red);
			b.FillEffect.SetSolidColor(Color.Blue);
			doc.Links.AddLine(a, b);

			NImageExport export = new NImageExport(doc);
			export.DpiX = export.DpiY = 150;
			Bitmap bmp = export.RenderToBitmap();

			// The bitmap must be the document's width in millimetres times 150 / 25.4, within one
			// pixel either way, so the export keeps the document's scale.
			Assert.InRange(bmp.Width, (int)(doc.Bounds.Width * 150 / 25.4f) - 1, (int)(doc.Bounds.Width * 150 / 25.4f) + 1);
			// (15, 25) lies inside the red rectangle and (105, 70) is the centre of the blue
			// ellipse. (150, 150) lies outside both shapes, so the background must show there.
			Assert.Equal(Color.Red.ToArgb(), PixelAt(bmp, doc, new PointF(15, 25), 150).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), PixelAt(bmp, doc, new PointF(105, 70), 150).ToArgb());
			Assert.Equal(Color.White.ToArgb(), PixelAt(bmp, doc, new PointF(150, 150), 150).ToArgb());
		}

		[Fact]
		public void State_SavedDocumentLoadsWithItsNodesLinksAndTexts()
		{
			NDocument doc = NewDocument();
			NShapeNode a = Shape(doc, 10, 10, "Alpha");
			NShapeNode b = Shape(doc, 80, 40, "Beta");
			doc.Links.AddLine(a, b).Text = "ab";
			string file = Path.GetTempFileName();
			try
			{
				Assert.True(doc.State.SaveToFile(file));
				NDocument loaded = NewDocument();
				Assert.True(loaded.State.LoadFromFile(file));

				Assert.Equal(2, loaded.Nodes.Count);
				Assert.Equal(1, loaded.Links.Count);
				Assert.Equal("Alpha", ((NShapeNode)loaded.Nodes[0]).Text);
				// Nodes come back in the order they were added, and b keeps its exact rectangle.
				Assert.Equal(b.Bounds, loaded.Nodes[1].Bounds);
				NLineLink link = (NLineLink)loaded.Links[0];
				Assert.Equal("ab", link.Text);
				// The link's end is the loaded node object itself, not a copy, so the connections
				// survive the file.
				Assert.Same(loaded.Nodes[1], link.GetToNode());

				// a file that holds an object of a type no document is made of is refused before that object is made
				using (FileStream stream = File.Create(file))
					new BinaryFormatter().Serialize(stream, new NotADocumentPart());
				// LoadFromFile reports the failure by returning false rather than throwing.
				Assert.False(NewDocument().State.LoadFromFile(file));
				// Made is only set by the deserialization constructor, so false shows that the
				// formatter never built the object.
				Assert.False(NotADocumentPart.Made);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Serializable]
		class NotADocumentPart : ISerializable
		{
			internal static bool Made;
			public NotADocumentPart() { }
			/// <summary>
			/// This is the constructor a BinaryFormatter calls when it rebuilds an ISerializable
			/// object, so it marks the point at which the object would have been made.
			/// </summary>
			NotADocumentPart(SerializationInfo info, StreamingContext context) { Made = true; }
			public void GetObjectData(SerializationInfo info, StreamingContext context) { }
		}

		[Fact]
		public void History_UndoRemovesAnEditAndRedoBringsItBack()
		{
			NDocument doc = NewDocument();
			NShapeNode a = Shape(doc, 10, 10, "before");
			a.Text = "after";

			// Setting Text was recorded as a step of its own, so one Undo reverts only that edit.
			doc.History.Undo();
			Assert.Equal("before", a.Text);
			doc.History.Redo();
			Assert.Equal("after", a.Text);

			// the add itself is one step further back
			doc.History.Undo();
			// Shape records two steps, the add and the first text, so three undos from "after"
			// reach an empty document: "after" to "before", "before" to the shape's first text,
			// and then the add itself.
			doc.History.Undo();
			doc.History.Undo();
			Assert.Equal(0, doc.Nodes.Count);
			doc.History.Redo();
			Assert.Equal(1, doc.Nodes.Count);

			// a batch that adds nodes and a link between them goes and comes back as one step
			doc.History.StartBatch("Add");
			NNode b = doc.Nodes.AddShape(new RectangleF(100, 10, 20, 10));
			NNode c = doc.Nodes.AddShape(new RectangleF(100, 60, 20, 10));
			doc.Links.AddLine(b, c);
			doc.History.EndBatch();
			// One Undo removes both new nodes and the link, which leaves only the first shape.
			doc.History.Undo();
			Assert.Equal(1, doc.Nodes.Count);
			Assert.Equal(0, doc.Links.Count);
			doc.History.Redo();
			Assert.Equal(3, doc.Nodes.Count);
			// Redo brings back the same node objects, so the link still ends at c.
			Assert.Same(c, ((NLink)doc.Links[0]).GetToNode());
		}

		static NDocument SmallTree(out NNode root, out NNode[] children)
		{
			NDocument doc = NewDocument();
			root = Shape(doc, 0, 0, "R");
			children = new NNode[3];
			for (int i = 0; i < 3; i++)
			{
				// The children start at (5, 50), (12, 41) and (19, 32). Being 20 wide and 7 apart,
				// they overlap, so the layout has to separate them.
				children[i] = Shape(doc, 5 + 7 * i, 50 - 9 * i, "C" + i);
				doc.Links.AddLine(root, children[i]);
			}
			doc.Selection.DeselectAll(VisualObjectMask.All);
			return doc;
		}

		[Fact]
		public void TreeLayout_PlacesChildrenBelowTheirParentAndApart()
		{
			NNode root;
			NNode[] children;
			NDocument doc = SmallTree(out root, out children);

			doc.ApplyTreeLayout(PredefinedTreeLayoutType.TBMinCoverage);

			for (int i = 0; i < 3; i++)
			{
				// Every child must end up below the root's bottom edge and on the same row as the
				// first child.
				Assert.True(children[i].Bounds.Top > root.Bounds.Bottom);
				Assert.Equal(children[0].Bounds.Top, children[i].Bounds.Top);
			}
			// The strict comparisons demand a gap between neighbours, in the children's original
			// order, not just no overlap.
			Assert.True(children[0].Bounds.Right < children[1].Bounds.Left);
			Assert.True(children[1].Bounds.Right < children[2].Bounds.Left);

			// the layout defaults keep their lengths through two changes of the document's unit
			SizeF tree = doc.DefaultTreeLayoutProperties.Spacing;
			float spring = doc.DefaultForceDirectedLayoutProperties.SpringLength;
			doc.m_Manager.Settings.MeasurementUnit = MeasurementUnit.Inch;
			doc.m_Manager.Settings.MeasurementUnit = MeasurementUnit.Centimeter;
			// Switching from millimetres through inches to centimetres should leave the lengths
			// unchanged, so the stored numbers are a tenth of the millimetre values, compared to
			// three decimal places. For example, a spacing of 10 mm becomes 1.
			Assert.Equal(tree.Width / 10, doc.DefaultTreeLayoutProperties.Spacing.Width, 3);
			Assert.Equal(spring / 10, doc.DefaultForceDirectedLayoutProperties.SpringLength, 3);
		}

		#endregion

		#region Layouts, templates, routing, copying, z-order, formatting

		[Fact]
		public void ForceDirectedLayout_ConnectedNodesCloserThanUnconnectedWithoutOverlap()
		{
			NDocument doc = NewDocument();
			// Nodes 0 to 3 are placed as a rough square and later joined in a ring. Nodes 4 and 5
			// sit far to the right and become a pair.
			float[] x = { 0, 60, 70, 5, 150, 160 }, y = { 0, 10, 70, 60, 0, 40 };
			NNode[] n = new NNode[6];
			for (int i = 0; i < n.Length; i++)
				n[i] = Shape(doc, x[i], y[i], i.ToString());
			// a ring of four and a separate pair
			for (int i = 0; i < 4; i++)
				doc.Links.AddLine(n[i], n[(i + 1) % 4]);
			doc.Links.AddLine(n[4], n[5]);
			// the nodes' own places are the start, so the result does not depend on chance
			NFRForceDirectedLayout layout = new NFRForceDirectedLayout();
			layout.UseRandomLocations = false;
			layout.SpringLength = doc.DefaultForceDirectedLayoutProperties.SpringLength;
			layout.Spacing = doc.DefaultForceDirectedLayoutProperties.Spacing;
			layout.Apply(doc, LayoutTarget.Document);

			// n[0] and n[2] face each other across the ring without a link, so linked neighbours
			// must end up closer. The pair must end up closer to each other than to the ring.
			Assert.True(Distance(n[0], n[1]) < Distance(n[0], n[2]));
			Assert.True(Distance(n[4], n[5]) < Distance(n[4], n[0]));
			for (int i = 0; i < n.Length; i++)
				for (int j = i + 1; j < n.Length; j++)
					Assert.False(n[i].Bounds.IntersectsWith(n[j].Bounds));
		}

		[Fact]
		public void Templates_CreateTheirDiagramWithTheGivenCounts()
		{
			NDocument doc = NewDocument();
			new NTreeTemplate { SubTemplate = TreeSubTemplates.SimpleTree, Levels = 3, BranchItems = 2 }.CreateTemplate(doc);
			// Three levels with two branches each give 1 + 2 + 4 = 7 nodes, with one link per
			// non-root node.
			Assert.Equal(7, doc.Nodes.Count);
			Assert.Equal(6, doc.Links.Count);

			doc = NewDocument();
			new NGraphTemplate { SubTemplate = GraphSubTemplates.RectangularGrid, Columns = 5, Rows = 4 }.CreateTemplate(doc);
			Assert.Equal(20, doc.Nodes.Count);
			// A 5 by 4 grid has 4 horizontal links in each of its 4 rows and 3 vertical links in
			// each of its 5 columns.
			Assert.Equal(4 * 4 + 5 * 3, doc.Links.Count);

			doc = NewDocument();
			new NOrganizationChartTemplate { SubTemplate = OrganizationChartSubTemplates.SingleParentVertical }.CreateTemplate(doc);
			Assert.Equal(4, doc.Nodes.Count);
			Assert.Equal(3, doc.Links.Count);
		}

		[Fact]
		public void HVLinks_RunAxisParallelAroundTheirEndNodes()
		{
			foreach (LineLinkStyle style in new LineLinkStyle[] { LineLinkStyle.VH, LineLinkStyle.HVH })
			{
				NDocument doc = NewDocument();
				NNode a = doc.Nodes.AddShape(new RectangleF(100, 50, 30, 20));
				NNode b = doc.Nodes.AddShape(new RectangleF(20, 60, 30, 20));
				NLineLink link = doc.Links.AddLine(style, a, b);
				// The route is rebuilt explicitly, so the checked points come from the style's
				// routing.
				link.Reroute();

				for (int i = 0; i < link.Points.Count; i++)
				{
					PointF p = link.Points[i];
					foreach (NNode node in new NNode[] { a, b })
					{
						RectangleF inner = node.Bounds;
						// Shrinking each node by half a millimetre on every side lets route points
						// lie on a node's border while still failing any point inside it.
						inner.Inflate(-0.5f, -0.5f);
						Assert.False(inner.Contains(p), style + ": point " + p + " inside " + node.Bounds);
					}
					if (i > 0)
						Assert.True(Math.Abs(p.X - link.Points[i - 1].X) < 0.01f || Math.Abs(p.Y - link.Points[i - 1].Y) < 0.01f, style + " bends off the axes");
				}
			}
		}

		[Fact]
		public void EntityCloner_CopiesIntoAnotherDocumentAtAnOffsetAsOneUndoStep()
		{
			NDocument source = NewDocument();
			NNode a = Shape(source, 10, 10, "a");
			NNode b = Shape(source, 90, 60, "b");
			source.Links.AddLine(a, b);
			NDocument target = NewDocument();

			NDocumentEntityCloner cloner = new NDocumentEntityCloner();
			Assert.True(cloner.StoreEntity(source));
			// The offset (20, 30) moves a from (10, 10) to (30, 40). The size stays 20 by 10.
			Assert.True(cloner.RestoreEntity(target, new SizeF(20, 30)));

			Assert.Equal(2, target.Nodes.Count);
			Assert.Equal(1, target.Links.Count);
			Assert.Equal(new RectangleF(30, 40, 20, 10), target.Nodes[0].Bounds);
			Assert.Same(target.Nodes[1], ((NLink)target.Links[0]).GetToNode());
			// A single Undo empties the target, so the whole restore counts as one step.
			target.History.Undo();
			Assert.Equal(0, target.Nodes.Count);
		}

		[Fact]
		public void ZOrder_FrontBackForwardBackward()
		{
			NDocument doc = NewDocument();
			NNode a = doc.Nodes.AddShape(new RectangleF(10, 10, 30, 20));
			NNode b = doc.Nodes.AddShape(new RectangleF(20, 15, 30, 20));
			NNode c = doc.Nodes.AddShape(new RectangleF(30, 20, 30, 20));
			// (35, 25) lies inside all three rectangles. It is converted to view coordinates
			// before the hit tests.
			PointF overlap = doc.Mapper.Model2View(new PointF(35, 25));
			// c was added last, so it is hit first before any reordering.
			Assert.Same(c, doc.GetFirstFromPoint(overlap, VisualObjectMask.Node, false));

			a.BringToFront();
			Assert.Same(a, doc.GetFirstFromPoint(overlap, VisualObjectMask.Node, false));
			a.SendBackward();
			Assert.Same(c, doc.GetFirstFromPoint(overlap, VisualObjectMask.Node, false));
			c.SendToBack();
			Assert.Same(a, doc.GetFirstFromPoint(overlap, VisualObjectMask.Node, false));
			// Traced from the back: after SendToBack the order is c, b, a; BringForward moves c
			// one place up, past b.
			c.BringForward();
			Assert.True(c.ZOrder < b.ZOrder);
			doc.History.Undo();
			// The comparison flips after one Undo, so BringForward was recorded as a single step.
			Assert.True(c.ZOrder > b.ZOrder);
		}

		[Fact]
		public void LayoutFormatter_AlignIsOneUndoStep()
		{
			NDocument doc = NewDocument();
			NNode a = Shape(doc, 10, 10, "a");
			NNode b = Shape(doc, 25, 50, "b");
			NNode c = Shape(doc, 40, 90, "c");
			doc.Selection.DeselectAll(VisualObjectMask.All);
			doc.Selection.Select(a, true);
			doc.Selection.Select(b, true);
			doc.Selection.Select(c, true);

			// c is at x = 40, and a and b move to that left edge.
			new NLayoutFormatter().AlignLefts(doc);
			Assert.Equal(40f, a.Bounds.X);
			Assert.Equal(40f, b.Bounds.X);

			doc.History.Undo();
			Assert.Equal(10f, a.Bounds.X);
			Assert.Equal(25f, b.Bounds.X);
			// One Undo restores all three positions, which makes the whole alignment a single
			// step.
			Assert.Equal(40f, c.Bounds.X);
		}

		#endregion

		#region Rules the jobs rest on

		[Fact]
		public void History_RestoredBoundsAndConnectorSizeRebuildTheAttachedGeometry()
		{
			NDocument doc = NewDocument();
			NNode a = Shape(doc, 10, 10, "a");
			NNode b = Shape(doc, 80, 40, "b");
			NLineLink link = doc.Links.AddLine(a, b);
			NConnector from = link.GetFromConnector();
			PointF before = from.Location;

			// a node move recorded the way the node trackers record it
			doc.History.StartBatch("move");
			// The old bounds are recorded first. History is then suspended during the assignment,
			// so the new value is not recorded a second time.
			doc.History.RecordPropertyChange(a, "m_Bounds", FieldCategoryMask.Appearance);
			doc.History.EndBatch();
			doc.History.InternalSuspend = true;
			a.Bounds = new RectangleF(10, 120, 20, 10);
			doc.History.InternalSuspend = false;
			Assert.NotEqual(before, from.Location);
			doc.History.Undo();
			// Undo restores m_Bounds, and the link's start connector must follow the node back to
			// where it was.
			Assert.Equal(before, from.Location);

			// a new connector size reshapes it at once (the program sizes arrow heads this way)
			link.GetToConnector().Size = new SizeF(4, 4);
			Assert.True(link.GetToConnector().Bounds.Width < 6);
		}

		[Fact]
		public void ImageExport_CustomRectangleSelectsTheArea()
		{
			NDocument doc = NewDocument();
			NImageExport export = new NImageExport(doc);
			export.ExportedContent = ExportedDocumentContent.CustomRectangle;
			// 50.8 by 25.4 mm is 2 by 1 inches, which gives 200 by 100 pixels at 100 dpi, within
			// one pixel.
			export.CustomRectangle = new RectangleF(0, 0, 50.8f, 25.4f);
			export.DpiX = export.DpiY = 100;
			Bitmap bmp = export.RenderToBitmap();
			Assert.InRange(bmp.Width, 199, 201);
			Assert.InRange(bmp.Height, 99, 101);

			export.CustomRectangle = RectangleF.Empty;
			// An empty custom rectangle leaves nothing to export.
			Assert.False(export.CanExportImage());
		}

		// Needs an installed printer: .ci/run sets up a PDF printer queue on a local CUPS server.
		[Fact]
		public void PrintManager_PreviewShowsThePageAndPrintGoesToThePrinter()
		{
			NDocument doc = NewDocument();
			Shape(doc, 10, 10, "P").FillEffect.SetSolidColor(Color.Red);
			NPrintManager manager = new NPrintManager(doc);
			// Colour is kept, so the red fill can be found in the preview.
			manager.GrayScale = false;
			using (System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel { Size = new Size(210, 297) })
			using (Bitmap page = manager.RenderPreviewBitmap(panel))
			{
				bool red = false;
				for (int x = 0; x < page.Width && !red; x++)
					for (int y = 0; y < page.Height && !red; y++)
						red = page.GetPixel(x, y).R > 200 && page.GetPixel(x, y).G < 80;
				Assert.True(red);
			}
			Assert.True(manager.Print());
		}

		#endregion

		[Fact]
		public void Bridges_SwitchedOffForTheDocumentNoneIsDrawnAndSwitchedOnTheyComeBack()
		{
			NDocument doc = NewDocument();
			// The horizontal link crosses the vertical one at (80, 50), which is 20 mm into the
			// exported rectangle in both directions. At 300 dpi that is pixel 236.
			doc.Links.AddLine(new PointF(10, 50), new PointF(150, 50));
			NLineLink upper = doc.Links.AddLine(new PointF(80, 10), new PointF(80, 100));
			NImageExport export = new NImageExport(doc);
			export.DpiX = export.DpiY = 300;
			export.ExportedContent = ExportedDocumentContent.CustomRectangle;
			export.CustomRectangle = new RectangleF(60, 30, 40, 40);
			foreach (bool on in new bool[] { false, true })
			{
				doc.BridgesEnabled = on;
				// The bridges are rebuilt after each switch, so the check sees the new setting.
				doc.m_arrLinks.m_BridgeController.RecreateBridges();
				// The later, vertical link is the one that holds the bridge, and only while
				// bridges are enabled.
				Assert.Equal(on, !upper.m_BridgeCollection.IsEmpty());
				// 3 px above the crossing (236, 236) the upper link runs straight or bends out in its bridge
				Assert.Equal(on, export.RenderToBitmap().GetPixel(236, 233).R > 128);
			}
		}

		[Fact]
		public void ImageExport_LineIsAsWideInMillimetresAt300Dpi()
		{
			NDocument doc = NewDocument();
			doc.Links.AddLine(new PointF(10, 50), new PointF(150, 50)).LineProps.Width = 10;
			NImageExport export = new NImageExport(doc);
			export.DpiX = export.DpiY = 300;
			Bitmap bmp = export.RenderToBitmap();
			int dark = 0;
			// The middle column crosses the horizontal line, so counting its dark pixels measures
			// the line's thickness.
			for (int y = 0; y < bmp.Height; y++)
				if (bmp.GetPixel(bmp.Width / 2, y).R < 128)
					dark++;
			// 10 px at 96 dpi are 31 px at 300 dpi
			Assert.InRange(dark, 29, 33);
		}
	}
}
