using System;
using System.Drawing;
using Xunit;
using ZenlaRen.Geometry;
using ZenlaRen.History;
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

			Assert.Equal(25.4f, conv.ConvertX(MeasurementUnit.Inch, MeasurementUnit.Millimeter, 1), 3);
			Assert.Equal(1f, conv.ConvertY(MeasurementUnit.Millimeters, MeasurementUnit.inch, 25.4f), 4);
			Assert.Equal(conv.DpiX, conv.ConvertX(MeasurementUnit.Inch, MeasurementUnit.Pixel, 1), 3);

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

			Assert.Equal(2f, mapper.GetMaxScaleFactor(conv, MeasurementUnit.Inch), 3);
			Assert.Equal(new PointF(96, 48), mapper.Model2View(new PointF(0.5f, 0.5f)));
		}

		#endregion

		#region History

		[Serializable]
		class Inner
		{
			public int m_nX;
		}

		[Serializable]
		class Target : INHistoryTarget, INRebindableParent
		{
			public Guid m_UID = Guid.NewGuid();
			public int m_nValue;
			public Inner m_Inner = new Inner();
			[NonSerialized] public NHistory m_History;
			[NonSerialized] public string m_sLastChange;

			public Guid GetGUID() { return m_UID; }
			public void OnFieldChange(string fieldName, FieldCategoryMask change) { m_sLastChange = fieldName; }
			public void OnNestedFieldChange(string fieldName, string[] path) { m_sLastChange = path[0] + "." + fieldName; }
			public void OnStateChange() { m_sLastChange = "state"; }
			public void OnNestedStateChange(string[] path) { }
			public void OnAfterAdd() { }
			public void OnBeforeDelete() { }
			public bool CanConvertTo(Type type) { return type == typeof(NHistory) || type.IsInstanceOfType(this); }
			public object ConvertTo(Type type) { return type == typeof(NHistory) ? (object)m_History : this; }
		}

		[Fact]
		public void HistoryStub_UpdateFieldRecordsUndoesAndRedoes()
		{
			NHistory history = new NHistory();
			Target target = new Target();
			NHistoryTargetStub stub = new NHistoryTargetStub(history, null, target);

			Assert.True(stub.UpdateField(target.m_nValue, 5, "m_nValue", FieldCategoryMask.Appearance));
			Assert.Equal(5, target.m_nValue);
			Assert.False(stub.UpdateField(target.m_nValue, 5, "m_nValue", FieldCategoryMask.Appearance));

			history.Undo();
			Assert.Equal(0, target.m_nValue);
			Assert.Equal("m_nValue", target.m_sLastChange);
			history.Redo();
			Assert.Equal(5, target.m_nValue);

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

			history.StartBatch("edit");
			history.RecordFieldChange(target, "m_nValue");
			target.m_nValue = 1;
			history.RecordStateChange(target);
			target.m_nValue = 2;
			target.m_Inner.m_nX = 3;
			history.EndBatch();

			Inner inner = target.m_Inner;
			history.Undo();
			Assert.Equal(0, target.m_nValue);
			Assert.Equal(0, target.m_Inner.m_nX);
			Assert.Same(inner, target.m_Inner);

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
			NNestedObjectHistoryStubHolder holder = new NNestedObjectHistoryStubHolder();
			holder.RecreateStub(target);
			Assert.False(holder.IsStubValid);

			holder.m_NestedObjectPath = new string[] { "m_Inner" };
			holder.RecreateStub(target);
			holder.m_Stub.RecordField("m_nX");
			target.m_Inner.m_nX = 4;

			target.m_History.Undo();
			Assert.Equal(0, target.m_Inner.m_nX);
			Assert.Equal("m_Inner.m_nX", target.m_sLastChange);
		}

		#endregion
	}
}
