/*
 * Tests the library's property editors, visuals and preview controls. Each editor test changes the
 * copy that the dialog's PropertyGrid shows, then checks that OK carries the change to the object,
 * or for a type editor returns a new value, while Cancel leaves the original in place.
 * EditProperty and EditorService stand in for a property grid, so a type editor can be opened on
 * any property and its return value checked. The pixel tests draw on white bitmaps and compare the
 * box InkBounds finds with expected positions, within a few pixels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;
using static Wastecheck.Tests.Dialogs;
using ZenlaRen.Diagram;
using ZenlaRen.Diagram.VisualInterface;
using ZenlaRen.Graphics2D;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Standard;
using ZenlaRen.Utility;

namespace Wastecheck.Tests
{
	/// <summary>
	/// The library's standard visuals, property editors and previews used as a caller would:
	/// editors opened through ShowEditor or as a property grid opens a UITypeEditor, visuals
	/// rendered into bitmaps, the image selector and the preview in a shown form.
	/// </summary>
	public class ZenlaRenVisualsTests : PanelHost
	{
		readonly NDocument m_Doc;

		public ZenlaRenVisualsTests()
		{
			m_Doc = m_Panel.DocumentManager.WinFormDocument;
		}

		static void Click(Form dialog, string button)
		{
			Find<Button>(dialog, button).PerformClick();
		}

		/// <summary>What a property grid hands to a UITypeEditor.</summary>
		class EditorService : IServiceProvider, IWindowsFormsEditorService
		{
			/// <summary>
			/// Only IWindowsFormsEditorService is served, by this object itself; ShowDialog shows
			/// the editor's form modally.
			/// </summary>
			public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { }
			/// <summary>
			/// EditProperty accepts only modal editors, so the drop-down members are left empty.
			/// </summary>
			public void DropDownControl(Control control) { }
			public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
		}

		/// <summary>Opens the property's [Editor] on its value as a property grid does.</summary>
		static object EditProperty(object owner, string property, Action<Form> act)
		{
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(owner)[property];
			// The editor comes from the property's Editor attribute; only modal editors are
			// accepted, since EditorService shows dialogs and does nothing for drop-downs.
			UITypeEditor editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
			Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(null));
			object value = descriptor.GetValue(owner);
			// The editor's return value is passed out, so callers can compare it with the value
			// handed in.
			return WithDialog(() => editor.EditValue(null, new EditorService(), value), act);
		}

		static T Edited<T>(Form dialog)
		{
			// Returns the object the dialog's PropertyGrid shows, cast to the expected type; for
			// these editors it is the copy being edited.
			return (T)Find<PropertyGrid>(dialog, null).SelectedObject;
		}

		#region Editors

		[Fact]
		public void ShapeEditor_OkAppliesTheEditedCopy_CancelKeepsTheShape()
		{
			NShapeNode shape = m_Doc.Nodes.AddShape(ShapeStyle.Rectangle, new RectangleF(50, 50, 100, 60));
			bool listed = false;
			// ShowEditor's result is asserted: true after OK, false after Cancel.
			Assert.True(WithDialog(shape.ShowEditor, dialog =>
			{
				PropertyGrid grid = Find<PropertyGrid>(dialog, null);
				listed = grid.SelectedGridItem != null;
				NShapeNode copy = (NShapeNode)grid.SelectedObject;
				// The grid shows a copy and not the shape itself, so its changes reach the shape
				// only through OK.
				Assert.NotSame(shape, copy);
				copy.Style = ShapeStyle.Ellipse;
				copy.FillEffect.SetSolidColor(Color.Red);
				// The dialog's preview document holds the one shape being edited.
				Assert.Equal(1, Find<ZenlaRenPreview>(dialog, null).m_Document.Nodes.Count);
				Click(dialog, "OK");
			}));
			Assert.True(listed, "the grid lists the shape's properties");
			Assert.Equal(ShapeStyle.Ellipse, shape.Style);
			Assert.Equal(Color.Red.ToArgb(), shape.FillEffect.Color.ToArgb());

			Assert.False(WithDialog(shape.ShowEditor, dialog =>
			{
				Edited<NShapeNode>(dialog).Style = ShapeStyle.Rectangle;
				Click(dialog, "Cancel");
			}));
			Assert.Equal(ShapeStyle.Ellipse, shape.Style);
		}

		[Fact]
		public void ShapeEditor_FillOpensInItsOwnEditorFromTheGrid()
		{
			NShapeNode shape = m_Doc.Nodes.AddShape(ShapeStyle.Rectangle, new RectangleF(50, 50, 100, 60));
			Assert.True(WithDialog(shape.ShowEditor, dialog =>
			{
				NShapeNode copy = Edited<NShapeNode>(dialog);
				// The fill editor opened from the grid returns a new fill, which is written back
				// through the property descriptor as a grid would; the outer OK then carries it to
				// the shape.
				object fill = EditProperty(copy, "FillEffect", inner =>
				{
					Edited<NFillEffect>(inner).Color = Color.Blue;
					Click(inner, "OK");
				});
				TypeDescriptor.GetProperties(copy)["FillEffect"].SetValue(copy, fill);
				Click(dialog, "OK");
			}));
			Assert.Equal(Color.Blue.ToArgb(), shape.FillEffect.Color.ToArgb());
		}

		[Fact]
		public void LinkEditor_OkAppliesTheEditedStyle()
		{
			NShapeNode a = m_Doc.Nodes.AddShape(ShapeStyle.Rectangle, new RectangleF(50, 50, 100, 60));
			NShapeNode b = m_Doc.Nodes.AddShape(ShapeStyle.Rectangle, new RectangleF(300, 200, 100, 60));
			NLineLink link = m_Doc.Links.AddLine(a, b);
			Assert.True(WithDialog(link.ShowEditor, dialog =>
			{
				Edited<NLineLink>(dialog).Style = LineLinkStyle.Bezier;
				Click(dialog, "OK");
			}));
			Assert.Equal(LineLinkStyle.Bezier, link.Style);
		}

		[Fact]
		public void BackplaneEditor_OkCopiesTheEditsBack_CancelKeeps()
		{
			NBackplane backplane = new NBackplane();
			Assert.True(WithDialog(backplane.ShowEditor, dialog =>
			{
				// EdgePercent 55 goes through OK and 70 is cancelled, so 55 stays.
				Edited<NBackplane>(dialog).EdgePercent = 55;
				Click(dialog, "OK");
			}));
			Assert.Equal(55, backplane.EdgePercent);
			Assert.False(WithDialog(backplane.ShowEditor, dialog =>
			{
				Edited<NBackplane>(dialog).EdgePercent = 70;
				Click(dialog, "Cancel");
			}));
			Assert.Equal(55, backplane.EdgePercent);
		}

		[Fact]
		public void FrameTypeEditor_ReturnsTheEditedCopyOnOk_TheOriginalOnCancel()
		{
			NBackplane backplane = new NBackplane();
			NStandardFrame frame = backplane.StandardFrame;
			// OK returns an edited copy, and the frame handed to the editor keeps its old bevel
			// width.
			NStandardFrame edited = (NStandardFrame)EditProperty(backplane, "StandardFrame", dialog =>
			{
				Edited<NStandardFrame>(dialog).BevelWidth = 7;
				Click(dialog, "OK");
			});
			Assert.NotSame(frame, edited);
			Assert.Equal(7, edited.BevelWidth);
			Assert.NotEqual(7, frame.BevelWidth);

			object cancelled = EditProperty(backplane, "StandardFrame", dialog =>
			{
				Edited<NStandardFrame>(dialog).BevelWidth = 8;
				Click(dialog, "Cancel");
			});
			// Cancel returns the very instance handed in, with the edit discarded.
			Assert.Same(frame, cancelled);
			Assert.NotEqual(8, frame.BevelWidth);
		}

		[Fact]
		public void SizeEditor_ReturnsTypedSizeOnOk_TheOriginalWhenClosed()
		{
			NBackplane backplane = new NBackplane();
			object size = EditProperty(backplane, "Inflate", dialog =>
			{
				// Inflate starts at (1, 1); the spin box found sets the width only, giving (12, 1)
				// after OK.
				Find<NumericUpDown>(dialog, null).Value = 12;
				Click(dialog, "OK");
			});
			Assert.Equal(new SizeF(12, 1), size);
			// Closing the dialog without a button returns the original (1, 1).
			Assert.Equal(new SizeF(1, 1), EditProperty(backplane, "Inflate", dialog => dialog.Close()));
		}

		[Fact]
		public void LinkCollectionEditor_OkGivesACollectionThatTakesNewLinks()
		{
			NShapeNode a = m_Doc.Nodes.AddShape(ShapeStyle.Rectangle, new RectangleF(50, 50, 100, 60));
			NShapeNode b = m_Doc.Nodes.AddShape(ShapeStyle.Rectangle, new RectangleF(300, 200, 100, 60));
			// OK without changes still returns a new collection, which then replaces the
			// document's.
			NLinkCollection links = (NLinkCollection)EditProperty(m_Doc, "Links", dialog => Click(dialog, "OK"));
			Assert.NotSame(m_Doc.Links, links);
			m_Doc.Links = links;
			// the copy has its bridge controller again: adding a link updates the bridges
			m_Doc.Links.AddLine(a, b);
			// The vertical line at x 225 runs across the link between a and b, so it must get
			// bridge entries.
			Assert.False(m_Doc.Links.AddLine(new PointF(225, 0), new PointF(225, 400)).m_BridgeCollection.IsEmpty());
		}

		[Fact]
		public void LabelCollectionEditor_AddOnOkReturnsTheEditedCopy_CancelTheOriginal()
		{
			NLabelCollection labels = new NLabelCollection();
			labels.AddHeader("Titel");
			// The collection's type editor is taken from the object itself, not from a property.
			UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetEditor(labels, typeof(UITypeEditor));

			NLabelCollection edited = (NLabelCollection)WithDialog(() => editor.EditValue(null, new EditorService(), labels), dialog =>
			{
				Click(dialog, "Add");
				Click(dialog, "OK");
			});
			// Add puts a label into the copy only: it holds 2 while the original still holds 1.
			Assert.Equal(2, edited.Count);
			Assert.Single(labels);

			object cancelled = WithDialog(() => editor.EditValue(null, new EditorService(), labels), dialog =>
			{
				Click(dialog, "Remove");
				Click(dialog, "Cancel");
			});
			// Cancel after Remove returns the original, still holding its one label.
			Assert.Same(labels, cancelled);
			Assert.Single(labels);
		}

		#endregion

		#region Visuals

		/// <summary>
		/// Creates the device's primitives, then binds the device to the Graphics of the test
		/// bitmap.
		/// </summary>
		static NGraphicsDeviceGDI CreateDevice(Graphics g)
		{
			NGraphicsDeviceGDI device = new NGraphicsDeviceGDI();
			device.InitPrimitives();
			device.SetGraphics(g);
			return device;
		}

		/// <summary>
		/// Checks every pixel and returns the smallest rectangle holding all that match ink; right
		/// stays -1 when none match, which gives Rectangle.Empty.
		/// </summary>
		static Rectangle InkBounds(Bitmap bitmap, Func<Color, bool> ink)
		{
			int left = bitmap.Width, top = bitmap.Height, right = -1, bottom = -1;
			for (int y = 0; y < bitmap.Height; y++)
				for (int x = 0; x < bitmap.Width; x++)
					if (ink(bitmap.GetPixel(x, y)))
					{
						left = Math.Min(left, x); right = Math.Max(right, x);
						top = Math.Min(top, y); bottom = Math.Max(bottom, y);
					}
			// FromLTRB takes an exclusive right and bottom, hence the + 1: ink only in column 5
			// gives a width of 1.
			return right < 0 ? Rectangle.Empty : Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
		}

		[Fact]
		public void Labels_HeaderAndFooterRenderCenteredAtTopAndBottom()
		{
			using (Bitmap bitmap = new Bitmap(400, 300))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// Each render starts on a white surface, so only the new label's dark pixels are
				// found.
				g.Clear(Color.White);
				NLabelCollection labels = new NLabelCollection();
				labels.AddHeader("Kopf");
				labels.Render2D(CreateDevice(g));
				Rectangle header = InkBounds(bitmap, c => c.R < 128);

				g.Clear(Color.White);
				labels.Clear();
				labels.AddFooter("Fuss");
				labels.Render2D(CreateDevice(g));
				Rectangle footer = InkBounds(bitmap, c => c.R < 128);

				// On the 400 x 300 bitmap the header's top lies 10 to 30 px from the top and the
				// footer's bottom 10 to 30 px from the bottom; both centers lie within 5 px of x
				// 200.
				Assert.InRange(header.Top, 10, 30);
				Assert.InRange(footer.Bottom, 270, 290);
				Assert.InRange(header.Left + header.Width / 2, 195, 205);
				Assert.InRange(footer.Left + footer.Width / 2, 195, 205);
			}
		}

		[Fact]
		public void Watermark_CustomSizeSitsAtItsAlignedMargin()
		{
			using (Bitmap bitmap = new Bitmap(400, 300))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				NWatermark watermark = new NWatermark();
				watermark.UseCustomSize = true;
				watermark.CustomSize = new SizeF(20, 20);
				watermark.HorzAlign = HorzAlign.haRight;
				watermark.VertAlign = VertAlign.vaBottom;
				watermark.HorizontalMargin = 95;
				watermark.VerticalMargin = 95;
				watermark.FillEffect.SetSolidColor(Color.Blue);
				watermark.Render(CreateDevice(g));

				// 20 % of 400 x 300, its right bottom corner at 95 % of the surface
				Rectangle blue = InkBounds(bitmap, c => c.B > 200 && c.R < 60);
				// Expected are 80 x 60 with the right edge at 380 (0.95 x 400) and the bottom at
				// 285 (0.95 x 300), each within a few pixels.
				Assert.InRange(blue.Right, 378, 382);
				Assert.InRange(blue.Bottom, 283, 287);
				Assert.InRange(blue.Width, 78, 86);
				Assert.InRange(blue.Height, 58, 66);
			}
		}

		[Fact]
		public void ImageSelector_ClickPicksThePanelsFile_MissingFileGivesNone()
		{
			// A folder named with a new GUID keeps runs apart; finally deletes it with its files.
			string dir = Path.Combine(Path.GetTempPath(), "zenlaren-selector-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				string red = Path.Combine(dir, "red.png"), green = Path.Combine(dir, "green.png");
				// Two blank 16 x 16 PNG files serve as the images.
				foreach (string file in new[] { red, green })
					using (Bitmap bitmap = new Bitmap(16, 16))
						bitmap.Save(file);

				NScollableImageSelector scroller = new NScollableImageSelector { Size = new Size(300, 200) };
				m_Form.Controls.Add(scroller);
				scroller.BringToFront();
				NFileImageSelector selector = new NFileImageSelector();
				scroller.ImageSelector = selector;
				selector.SelectedImageFile = red;
				// Setting red, then green, checks that the selection follows the last file set.
				selector.SelectedImageFile = green;
				Assert.Equal(green, selector.SelectedImageFile);

				// OnMouseDown is protected, so reflection raises it; (20, 20) falls on the first
				// image, red.
				typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(selector, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0) });
				Assert.Equal(red, selector.SelectedImageFile);

				// Once the selected file is gone, SelectedImageFile gives an empty string.
				File.Delete(red);
				Assert.Equal("", selector.SelectedImageFile);
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void Preview_ShowsTheShapeScaledAndCenteredInItsDocument()
		{
			NShapeNode shape = m_Doc.Nodes.AddShape(ShapeStyle.Ellipse, new RectangleF(10, 10, 200, 100));
			shape.FillEffect.SetSolidColor(Color.Red);
			ZenlaRenPreview preview = new ZenlaRenPreview { Size = new Size(200, 200) };
			m_Form.Controls.Add(preview);
			preview.BringToFront();

			NShapeNode shown = preview.StartShapePreview(shape);
			// DoEvents lets the shown form handle pending messages before the preview is measured.
			Application.DoEvents();

			Assert.Equal(DiagramPreviewMode.ShapeNode, preview.Mode);
			RectangleF doc = preview.m_Document.Bounds, bounds = shown.Bounds;
			// The 200 x 100 shape fills the document's width, keeps its 2:1 ratio with a height of
			// half that width, and sits centered vertically, each to 1 decimal place.
			Assert.Equal(doc.Width, bounds.Width, 1);
			Assert.Equal(doc.Width / 2, bounds.Height, 1);
			Assert.Equal(doc.Height / 2, bounds.Top + bounds.Height / 2, 1);
			Assert.Equal(ShapeStyle.Ellipse, shown.Style);
			Assert.Equal(Color.Red.ToArgb(), shown.FillEffect.Color.ToArgb());
		}

		#endregion
	}
}
