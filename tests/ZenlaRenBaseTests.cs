/*
 * Tests the ZenlaRen base layers directly: unit conversion and model-to-view mapping, the undo
 * history with its stubs and nested paths, label cloning, GDI painting checked pixel by pixel on
 * bitmaps, and the outline geometry of rotatable shapes. Target is a serializable object that
 * records the last change callback it gets in m_sLastChange. Through ConvertTo it hands out its
 * NHistory, so a nested object can reach the history through its parent. Shapes are created by
 * type name through reflection, with the device as the constructor argument.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Xunit;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;
using ZenlaRen.Graphics2D.Shapes;
using ZenlaRen.GraphicsCore;
using ZenlaRen.History;
using ZenlaRen.Standard;
using ZenlaRen.Utility;

namespace Wastecheck.Tests
{
	public class ZenlaRenBaseTests
	{
		#region Measurement units

		[Fact]
		public void Converter_ConvertsBothWaysAndRestoresStoredPair()
		{
			NMeasureUnitConverter conv = new NMeasureUnitConverter();

			// One inch is 25.4 mm, and one inch converted to pixels must give the converter's
			// DpiX.
			Assert.Equal(25.4f, conv.ConvertX(MeasurementUnit.Inch, MeasurementUnit.Millimeter, 1), 3);
			Assert.Equal(1f, conv.ConvertY(MeasurementUnit.Millimeters, MeasurementUnit.inch, 25.4f), 4);
			Assert.Equal(conv.DpiX, conv.ConvertX(MeasurementUnit.Inch, MeasurementUnit.Pixel, 1), 3);

			// The stored centimetre-to-millimetre pair comes back after the pixel-to-inch change.
			// Each value is therefore multiplied by 10, so (1, 2, 3, 4) becomes (10, 20, 30, 40).
			conv.SetConvertion(MeasurementUnit.Centimeter, MeasurementUnit.Millimeter);
			conv.StoreConvertion();
			conv.SetConvertion(MeasurementUnit.Pixel, MeasurementUnit.Inch);
			conv.RestoreConvertion();
			RectangleF rect = new RectangleF(1, 2, 3, 4);
			conv.ConvertRect(ref rect);
			Assert.Equal(new RectangleF(10, 20, 30, 40), rect);
			Assert.Equal(MeasurementUnit.Millimeter, conv.MeasureTo);
		}

		[Fact]
		public void Mapper_MaxScaleFactorIsZoomRelativeToScreenPixels()
		{
			NMeasureUnitConverter conv = new NMeasureUnitConverter();
			NMVMapper mapper = new NMVMapper();
			// 1 inch of model shown on 192 view pixels: twice the 96 dpi size
			mapper.UpdateMapper(new RectangleF(0, 0, 1, 1), new RectangleF(0, 0, 192, 96));

			// 192 view pixels for one model inch, divided by 96 pixels per inch, gives 2.
			Assert.Equal(2f, mapper.GetMaxScaleFactor(conv, MeasurementUnit.Inch), 3);
			// The model point (0.5, 0.5) maps to half of the 192 × 96 view, which is (96, 48).
			Assert.Equal(new PointF(96, 48), mapper.Model2View(new PointF(0.5f, 0.5f)));
		}

		#endregion

		#region History

		/// <summary>
		/// A nested serializable object whose field the history must restore through the parent's
		/// path.
		/// </summary>
		[Serializable]
		class Inner
		{
			public int m_nX;
		}

		/// <summary>
		/// [NonSerialized] keeps the history reference and the last-change log out of any
		/// serialized copy of the target.
		/// </summary>
		[Serializable]
		class Target : INHistoryTarget, INRebindableParent
		{
			public Guid m_UID = Guid.NewGuid();
			public int m_nValue;
			public Inner m_Inner = new Inner();
			public NFillEffect m_FillEffect = new NFillEffect();
			[NonSerialized] public NHistory m_History;
			[NonSerialized] public string m_sLastChange;

			public Guid GetGUID() { return m_UID; }
			/// <summary>
			/// Each callback writes which change arrived: the field name, the path-qualified nested
			/// name, or "state".
			/// </summary>
			public void OnFieldChange(string fieldName, FieldCategoryMask change) { m_sLastChange = fieldName; }
			public void OnNestedFieldChange(string fieldName, string[] path) { m_sLastChange = path[0] + "." + fieldName; }
			public void OnStateChange() { m_sLastChange = "state"; }
			public void OnNestedStateChange(string[] path) { }
			public void OnAfterAdd() { }
			public void OnBeforeDelete() { }
			/// <summary>
			/// Answers NHistory with m_History and any type the target is an instance of with the
			/// target itself.
			/// </summary>
			public bool CanConvertTo(Type type) { return type == typeof(NHistory) || type.IsInstanceOfType(this); }
			public object ConvertTo(Type type) { return type == typeof(NHistory) ? (object)m_History : this; }
		}

		[Fact]
		public void HistoryStub_UpdateFieldRecordsUndoesAndRedoes()
		{
			NHistory history = new NHistory();
			Target target = new Target();
			NHistoryTargetStub stub = new NHistoryTargetStub(history, null, target);

			// UpdateField assigns the value and returns true when it differs, and returns false
			// when the value is already 5.
			Assert.True(stub.UpdateField(target.m_nValue, 5, "m_nValue", FieldCategoryMask.Appearance));
			Assert.Equal(5, target.m_nValue);
			Assert.False(stub.UpdateField(target.m_nValue, 5, "m_nValue", FieldCategoryMask.Appearance));

			// Undo restores 0 and reports the field back through OnFieldChange.
			history.Undo();
			Assert.Equal(0, target.m_nValue);
			Assert.Equal("m_nValue", target.m_sLastChange);
			history.Redo();
			Assert.Equal(5, target.m_nValue);

			// With Suspend set, the change to 7 is not recorded, so the next Undo takes back the
			// recorded change to 5 and restores 0.
			history.Suspend = true;
			stub.UpdateField(target.m_nValue, 7, "m_nValue", FieldCategoryMask.Appearance);
			history.Suspend = false;
			history.Undo();
			Assert.Equal(0, target.m_nValue);
		}

		[Fact]
		public void History_BatchUndoesAsOneAndRollbackRestoresState()
		{
			NHistory history = new NHistory();
			Target target = new Target();

			// The field record and the state record inside one batch are undone together as a
			// single step.
			history.StartBatch("edit");
			history.RecordFieldChange(target, "m_nValue");
			target.m_nValue = 1;
			history.RecordStateChange(target);
			target.m_nValue = 2;
			target.m_Inner.m_nX = 3;
			history.EndBatch();

			// Undo must restore the content of m_Inner into the same instance rather than swapping
			// in a new object.
			Inner inner = target.m_Inner;
			history.Undo();
			Assert.Equal(0, target.m_nValue);
			Assert.Equal(0, target.m_Inner.m_nX);
			Assert.Same(inner, target.m_Inner);

			// RollbackBatch undoes the changes made since StartBatch, and the target is told
			// through OnStateChange.
			history.StartBatch("dialog");
			history.RecordStateChange(target);
			target.m_nValue = 9;
			history.RollbackBatch();
			Assert.Equal(0, target.m_nValue);
			Assert.Equal("state", target.m_sLastChange);
		}

		[Fact]
		public void NestedStubHolder_RecordsNestedFieldThroughParent()
		{
			Target target = new Target();
			target.m_History = new NHistory();
			// Without a nested path the holder creates no valid stub.
			NNestedObjectHistoryStubHolder holder = new NNestedObjectHistoryStubHolder();
			holder.RecreateStub(target);
			Assert.False(holder.IsStubValid);

			// With the path m_Inner, recording m_nX reaches the history through the target. Undo
			// then restores 0 and reports "m_Inner.m_nX".
			holder.m_NestedObjectPath = new string[] { "m_Inner" };
			holder.RecreateStub(target);
			holder.m_Stub.RecordField("m_nX");
			target.m_Inner.m_nX = 4;

			target.m_History.Undo();
			Assert.Equal(0, target.m_Inner.m_nX);
			Assert.Equal("m_Inner.m_nX", target.m_sLastChange);
		}

		[Fact]
		public void FillEffect_PropertyChangeIsRecordedAlongItsPath()
		{
			Target target = new Target();
			target.m_History = new NHistory();
			// The fill effect needs both its path and its parent before a property change can be
			// recorded.
			target.m_FillEffect.InitHistoryStub(new string[] { "m_FillEffect" });
			target.m_FillEffect.UpdateBackpointers(target);

			target.m_FillEffect.Color = Color.Red;
			target.m_History.Undo();

			// The default colour, white, comes back, and the recorded name is m_BeginColor, the
			// field behind Color.
			Assert.Equal(Color.White.ToArgb(), target.m_FillEffect.Color.ToArgb());
			Assert.Equal("m_FillEffect.m_BeginColor", target.m_sLastChange);
		}

		#endregion

		#region Replication

		[Fact]
		public void LabelClone_IsIndependentAndRebound()
		{
			NLabelCollection labels = new NLabelCollection();
			// The header follows a footer, so the original label is not at index 0.
			labels.AddFooter("first");
			NLabel label = labels.AddHeader("Title");

			// Changing the text, the colour and the inflate on the clone must leave the original
			// at "Title", black and 6 × 6.
			NLabel clone = (NLabel)label.Clone();
			clone.Text = "Copy";
			clone.TextProps.FillEffect.Color = Color.Red;
			clone.TextProps.Backplane.Inflate = new SizeF(1, 1);

			Assert.Equal("Title", label.Text);
			Assert.Equal(Color.Black.ToArgb(), label.TextProps.FillEffect.Color.ToArgb());
			Assert.Equal(new SizeF(6, 6), label.TextProps.Backplane.Inflate);
			// The clone keeps the parent collection but is not a member of it (LastIndexOf gives
			// -1). Its TextProps point back to the clone.
			Assert.Same(labels, clone.GetParent());
			Assert.Same(clone, clone.TextProps.GetParent());
			Assert.Equal(-1, labels.LastIndexOf(clone));
		}

		#endregion

		#region Painting

		static NGraphicsDeviceGDI CreateDevice(Graphics g)
		{
			// The primitives are initialised before the Graphics is set on the device.
			NGraphicsDeviceGDI device = new NGraphicsDeviceGDI();
			device.InitPrimitives();
			device.SetGraphics(g);
			return device;
		}

		[Fact]
		public void Backplane_PaintsFillFrameAndGradient()
		{
			using (Bitmap bitmap = new Bitmap(120, 80))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				NGraphicsDeviceGDI device = CreateDevice(g);
				NBackplane backplane = new NBackplane();
				// Zero inflate keeps the paint inside the rectangle from (10, 10) to (110, 70).
				backplane.Inflate = new SizeF(0, 0);
				backplane.FillEffect.SetGradient(GradientStyle.Horizontal, GradientVariant.Type1, Color.Red, Color.Blue);
				backplane.StandardFrame.SetPredefinedFrameStyle(PredefinedStandardFrame.SingleFixed);

				backplane.Render2D(device, new RectangleF(10, 10, 100, 60));

				// (5, 5) lies outside and stays white. x = 10 is on the single black frame line.
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(10, 40).ToArgb());
				// Just inside the frame the horizontal gradient must be mostly red on the left and
				// mostly blue on the right.
				Color left = bitmap.GetPixel(13, 40), right = bitmap.GetPixel(106, 40);
				Assert.True(left.R > 200 && left.B < 60, "left " + left);
				Assert.True(right.B > 200 && right.R < 60, "right " + right);
			}
		}

		[Fact]
		public void LineProperties_DottedPatternPaintsGaps()
		{
			NLineProperties line = new NLineProperties(1, Color.Black);
			line.Pattern = LinePattern.PS_DOT;
			// A dotted pattern at width 1 has length 2, so the test expects about half of the 40
			// pixels to be dark, between 12 and 28.
			Assert.Equal(2f, line.GetPatternLength());

			using (Bitmap bitmap = new Bitmap(40, 10))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				NGraphicsDeviceGDI device = CreateDevice(g);
				device.ActivateLineProperties(line, 0);
				// y = 5.5 centres the one-pixel line on pixel row 5, which the loop then samples.
				device.Line.Render(0, 5.5f, 40, 5.5f);

				int dark = 0;
				for (int x = 0; x < 40; x++)
					if (bitmap.GetPixel(x, 5).R < 128)
						dark++;
				Assert.InRange(dark, 12, 28);
			}
		}

		#endregion

		#region Shapes

		static NRotatableShape CreateShape(string sName, NGraphicsDeviceGDI device)
		{
			// With throwOnError true, an unknown shape name throws instead of returning null.
			Type type = typeof(NRotatableShape).Assembly.GetType("ZenlaRen.Graphics2D.Shapes." + sName, true);
			return (NRotatableShape)Activator.CreateInstance(type, device);
		}

		[Fact]
		public void Shapes_GeneratePathsInsideBoundsAlsoRotated()
		{
			NGraphicsDeviceGDI device = new NGraphicsDeviceGDI();
			RectangleF rect = new RectangleF(10, 20, 100, 60);
			foreach (string sName in new string[] { "NCard", "NSequentialAccessStorage", "NHexagon", "NMultiDocument", "NHexagram", "NSumJunction", "NDocument" })
			{
				NRotatableShape shape = CreateShape(sName, device);
				// Every shape is checked both unrotated and turned 90 degrees within the same
				// rectangle.
				shape.m_Rect = rect;
				foreach (ShapeOrientation orientation in new ShapeOrientation[] { ShapeOrientation.Deg0, ShapeOrientation.Deg90 })
				{
					shape.m_Orientation = orientation;
					NPathArray paths = new NPathArray();
					shape.GetTransformedPaths(paths);
					Assert.True(paths[0].PointCount > 0, sName);
					foreach (GraphicsPath path in paths)
					{
						RectangleF bounds = path.GetBounds();
						// Shrinking by 0.01 lets outlines that lie on the rectangle's edge, up to
						// float rounding, still count as inside.
						bounds.Inflate(-0.01f, -0.01f);
						Assert.True(rect.Contains(bounds), sName + " " + orientation + " " + bounds);
					}
				}
			}
		}

		[Fact]
		public void Shape_IntersectPointLiesOnOutlineTowardsPoint()
		{
			NRotatableShape card = CreateShape("NCard", new NGraphicsDeviceGDI());
			NPathArray paths = new NPathArray();
			RectangleF rect = new RectangleF(10, 20, 100, 60);
			card.GeneratePaths(paths, rect);

			// A point far to the right on y = 50 must meet the outline at the right edge, at (110,
			// 50).
			PointF right = card.GetIntersectPoint(new PointF(500, 50), paths[0], new NGRectangle(rect));
			Assert.Equal(110f, right.X, 2);
			Assert.Equal(50f, right.Y, 2);
			// towards the cut corner the outline is the diagonal from (26.7, 20) to (10, 30)
			PointF corner = card.GetIntersectPoint(new PointF(-40, 0), paths[0], new NGRectangle(rect));
			// Towards the cut corner the hit must lie right of x = 10 and below y = 20, that is,
			// on the diagonal rather than on the bounding corner.
			Assert.True(corner.X > 10 && corner.Y > 20, corner.ToString());
		}

		#endregion
	}
}
