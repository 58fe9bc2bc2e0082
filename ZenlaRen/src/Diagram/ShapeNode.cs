/*
 * NShapeNode draws a diagram node as a shape of the chosen style and rotation, with fill, border,
 * shadow and text placed inside percentage margins. RegeneratePaths asks the document's device for
 * a shape object, caches its view-space paths, then rebuilds the text rectangle and the dirty
 * rectangle; Paint, hit testing and GetIntersectPoint all read that cached state. Property setters
 * pass changes through m_HistoryStub, and changes to nested objects come back through
 * OnNestedStateChange, which recomputes the dirty rectangle. The non-serialized paths, shape
 * object and text rectangle are recreated by CreateNonSerializedObjects and UpdateBackpointers.
 * NShapeNodeConverter filters which properties a property grid shows.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Graphics2D;
using ZenlaRen.Graphics2D.Shapes;
using ZenlaRen.Diagram.VisualInterface;
using ZenlaRen.Geometry;
using ZenlaRen.Standard;
using ZenlaRen.History;

namespace ZenlaRen.Diagram
{
	[Serializable()]
	[TypeConverter(typeof(NShapeNodeConverter)), ClassInterface(ClassInterfaceType.AutoDual)]
	public class NShapeNode : NNode, INUserControlSupport
	{
		// data members
		internal ShapeStyle m_Style = ShapeStyle.Rectangle;
		/// <summary>
		/// Paint and RegeneratePaths cast this to ShapeOrientation and add one, so each rotation
		/// maps to the orientation whose underlying value is one higher.
		/// </summary>
		internal ShapeRotation m_Rotation = ShapeRotation.Deg0;
		internal NFillEffect m_FillEffect;
		internal NLineProperties m_Border;
		internal NShadow m_Shadow;
		internal NText m_TextProps; 
		internal string m_sText = "";
		/// <summary>
		/// Margins are percentages of the view bounds; the setters clamp each to between 0 and 100
		/// minus its opposite margin, so left plus right and top plus bottom stay at most 100.
		/// </summary>
		internal float m_fLeftTextMarginPercent = 0;
		internal float m_fRightTextMarginPercent = 0;
		internal float m_fTopTextMarginPercent = 0;
		internal float m_fBottomTextMarginPercent = 0;

		// non-serializeable data members
		[NonSerialized()]
		private NMVRectangle m_TextRectangle = new NMVRectangle(); // rectangle containing text
		[NonSerialized()]
		internal NRotatableShape m_ShapeImpl;
		[NonSerialized()]
		internal NPathArray m_arrPaths = new NPathArray();

		// constructors
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NShapeNode()
		{
			// One array is reused, its single element set to the field's name before each
			// InitHistoryStub call; these names match the path OnNestedStateChange compares
			// against.
			string[] sPath = new string[1];
			m_TextProps = new NText();
			sPath[0] = "m_TextProps";
			m_TextProps.InitHistoryStub(sPath);
		
			m_FillEffect = new NFillEffect(Color.White);
			sPath[0] = "m_FillEffect";
			m_FillEffect.InitHistoryStub(sPath);
			
			m_Border = new NLineProperties(1, Color.Black);
			sPath[0] = "m_Border";
			m_Border.InitHistoryStub(sPath);
			
			m_Shadow = new NShadow();
			sPath[0] = "m_Shadow";
			m_Shadow.InitHistoryStub(sPath);
		}

		// INRebindable interface implementation
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnStateChange()
		{
			// The fill effect's fast key is zeroed and the fill effect rebound to this node before
			// the base handles the change, the same reset done for a nested fill-effect change.
			m_FillEffect.m_nFastKey = 0;
			m_FillEffect.UpdateBackpointers(this);
			base.OnStateChange ();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnNestedStateChange(string[] nestedObjectPath)
		{
			// Only a fill-effect change needs the reset, but every nested change recomputes the
			// dirty rectangle, since border width, filters, text and shadow all widen it.
			if (nestedObjectPath[0] == "m_FillEffect")
			{
				m_FillEffect.m_nFastKey = 0;
				m_FillEffect.UpdateBackpointers(this);
			}
			RecreateDirtyRect();	
			base.OnNestedStateChange (nestedObjectPath);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateNonSerializedObjects()
		{
			base.CreateNonSerializedObjects ();
			// The path array always starts empty here; RegeneratePaths fills it again.
			m_arrPaths = new NPathArray();
			if (m_TextRectangle == null)
				m_TextRectangle = new NMVRectangle();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateBackpointers(INRebindableParent parent)
		{
			base.UpdateBackpointers (parent);
			if (m_TextRectangle == null)
				m_TextRectangle = new NMVRectangle();
			// The text rectangle uses the document's mapper and recomputes its view from its model
			// coordinates; m_Document is read only after the base call.
			m_TextRectangle.m_Mapper = m_Document.m_Mapper;
			m_TextRectangle.UpdateViewFromModel();
		}

		#region INUserControlSupport interface implementation
		public virtual NUserControlBase GetUserControl()
		{
			// Each call returns a new control instance.
			return new NShapeNodeUserControl();
		}
		#endregion
  
		#region	INEditable Properties
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override string BoxText
		{
			get{return m_sText;}
			// Setting goes through Text, so an unchanged value is ignored and a new one is
			// recorded in history.
			set{Text = value;}
		}
		#endregion

		#region Overriden NBase methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ApplyTextBoxProps(TextBox textBox)
		{// set the textbox' bounds. it should be somewhere near the text rectangle

			// The edit box covers the text rectangle shifted by the text offset, rounded to whole
			// pixels.
			RectangleF rcView = GetTextBounds(m_sText);
			textBox.Bounds = Rectangle.Round(rcView);

			// set text box's font to be similar to NNode's font
			float modelViewScaleFactor = m_Document.m_Mapper.GetMaxScaleFactor(
				m_Document.m_Manager.m_UnitConverter, m_Document.m_MeasurementUnit);
			// The model font size is scaled to view size, e.g. 12 with a scale factor of 1.5 gives
			// an 18-point box font.
			float fFontSize = m_TextProps.Font.Size * modelViewScaleFactor;
			textBox.Font = new Font(m_TextProps.Font.Name, fFontSize, m_TextProps.Font.Style);
			// set Alignment
			switch(m_TextProps.HorzAlign)
			{
				// Any other alignment value leaves the text box's alignment as it was.
				case HorzAlign.Center:
					textBox.TextAlign = HorizontalAlignment.Center;
					break;
				case HorzAlign.Left:
					textBox.TextAlign = HorizontalAlignment.Left;
					break;
				case HorzAlign.Right:
					textBox.TextAlign = HorizontalAlignment.Right;
					break;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.RectangleF GetTextBounds(string text)
		{// return text rectangle for the given displayed text
	
			// The text argument does not affect the result: it is always the text rectangle's view
			// moved by the text offset.
			RectangleF rect = m_TextRectangle.View;
			rect.Offset(m_TextProps.Offset);
			return rect; 
		}
		#endregion

		#region Private Stuff
		private void RecreateTextProperties()
		{// the Text view rect should be inside shape with the margins specified by the user. thats this function

			// Example: bounds 200x100 at (10,20), left 10, right 20, top 0, bottom 50 give x = 10
			// + 20 = 30, y = 20, width = 200 * 70 / 100 = 140, height = 100 * 50 / 100 = 50.
			RectangleF bounds = m_Bounds.View;
			bounds = new RectangleF(
				bounds.Left   + bounds.Width  * m_fLeftTextMarginPercent   / 100, 
				bounds.Top    + bounds.Height * m_fTopTextMarginPercent    / 100, 
				bounds.Width  * (100 - (m_fLeftTextMarginPercent + m_fRightTextMarginPercent))  / 100, 
				bounds.Height * (100 - (m_fTopTextMarginPercent + m_fBottomTextMarginPercent)) / 100);
			m_TextRectangle.View = bounds;
		}
		#endregion

		#region NObject overrides
		private void RecreateDirtyRect()
		{
			// Starts from the view bounds; a stroke straddles the outline, so a 4-wide border adds
			// 2 on each side.
			m_DirtyRect = m_Bounds.m_View.RectF;
			float fPenHalfWidth = m_Border.Width / 2.0f;

			// inflate to contain whole pen
			m_DirtyRect.Inflate(fPenHalfWidth, fPenHalfWidth);

			if (m_FillEffect.HasImageFilters())
			{
				// Filters need extra bitmap room, split between both sides plus 2; a 10x6 filter
				// size inflates by 7 horizontally and 5 vertically.
				SizeF filterSize = (SizeF)m_FillEffect.m_ImageFiltersCollection.GetMaxRequiredExtraBitmapSize();
				int extraMargin = 2;// this is a cleanup technique. rough image borders hurt the eyes too much
				m_DirtyRect.Inflate(filterSize.Width/2 + extraMargin, filterSize.Height/2 + extraMargin);
			}
			if (m_sText.Length != 0)
			{
				// A text rectangle thinner than the scaled font size is widened by that size on
				// both sides: 12 points at factor 2 gives tolerance 24, so a 10-wide rectangle
				// becomes 58 wide.
				RectangleF r = m_TextRectangle.m_View.RectF;
				// we should have always non-zero contents, because width and height of TextProperties
				// are changed when setting the Text property (with the Text property editor)
				// and when setting the Font.Size in TextProperties (it means that user changes
				// its default value(12))
				// take text offset into account.NOTE, that if the text is clipped outside of its original
				// bounds, it won't be painted.
				// So if we don't inflate the text bounding rectangle, we'll miss text part painting at resizing

				float tolerance = m_TextProps.Font.SizeInPoints;
				float modelViewScaleFactor = m_Document.m_Mapper.GetMaxScaleFactor(
					m_Document.m_Manager.m_UnitConverter, m_Document.m_MeasurementUnit);
				tolerance *= modelViewScaleFactor;
				
				if (r.Width < tolerance)
					r.Inflate(tolerance, 0);
				if (r.Height < tolerance)
					r.Inflate(0, tolerance);

				r.Offset(m_TextProps.Offset);

				// The device decides how far rendered text extends beyond its rectangle; the
				// result is merged into the dirty area.
				r = m_TextProps.GetInvalidRect(r, m_Document.m_Device);

				// union it with the dirty rect	
				m_DirtyRect = RectangleF.Union(m_DirtyRect, r);
			}

			// account for the shadow, if any  
			if (m_Shadow.Type != ShadowType.None)
			{
				// The shadow's invalid area is derived from the shape's view bounds, not from the
				// text.
				m_DirtyRect = RectangleF.Union(m_DirtyRect, m_Shadow.GetInvalidRect(m_Bounds.m_View.RectF, m_Document.m_Device));
			}
		}

		internal override void Paint(RenderPass pass, bool bSmartPaint)
		{
			// if this object is invisible, then return. we don't even draw
			// selection rect. This behaviour is consistent with NSpecialNode class.
			// If we want to keep the selection rect drawn, then we have to
			// let NStateController class handle the visibility of special objects
			// not NSelection class (underhand isn't it?)
			if (!m_bVisible)
				return;

			// in smart paint we only do it if the object is dirty 
			if (bSmartPaint && !m_bDirty)
				return;
			
			// Both passes reassign the shape object's rectangle and orientation before rendering
			// instead of relying on values set in RegeneratePaths.
			switch(pass)
			{
				// Shape first, then text on top; text is drawn only when the text rectangle has
				// positive width and height and the text is non-empty.
				case RenderPass.Appearance:
					if (m_ShapeImpl != null)
					{
						ActivateInteractiveAppearance(m_FillEffect, m_Border);
						m_ShapeImpl.m_Rect = m_Bounds.m_View.RectF;
						m_ShapeImpl.m_Orientation = (ShapeOrientation)m_Rotation + 1;
						m_ShapeImpl.Render(m_arrPaths);
					}

					RectangleF view = m_TextRectangle.View;
					if (view.Width > 0)
					{
						if (m_TextRectangle.View.Height > 0)
						{
							if(m_sText != "")
							{
								m_TextProps.Render2D(m_Document.m_Device, m_TextRectangle.View, m_sText);
							}
						}
					}
					break;
				// The shadow is rendered only when a shape object exists and the shadow type is
				// not None.
				case RenderPass.Shadow:
					// paint the shadow
					if (m_ShapeImpl != null)
					{
						if (m_Shadow.Type != ShadowType.None)
						{
							m_Document.m_Device.ActivateShadow(m_Shadow);
							m_ShapeImpl.m_Rect = m_Bounds.m_View.RectF;
							m_ShapeImpl.m_Orientation = (ShapeOrientation)m_Rotation + 1;
							m_ShapeImpl.RenderShadow(m_arrPaths);
						}
					}
					break;
				default:	// design pass does not interest us
					break;
			}
		}

		/// <summary>
		/// Without a device nothing changes and the previous paths stay. RecreateTextProperties
		/// must run before RecreateDirtyRect, which reads the new text rectangle.
		/// </summary>
		internal override void RegeneratePaths()
		{
			if (m_Document.m_Device == null)
				return;
			m_ShapeImpl = m_Document.m_Device.GetShapeFromStyle(m_Style);
			m_ShapeImpl.m_Rect = m_Bounds.m_View.RectF;
			m_ShapeImpl.m_Orientation = (ShapeOrientation)m_Rotation + 1;
			m_ShapeImpl.GetTransformedPaths(m_arrPaths);
			m_arrPaths.RoundPathPoints();

			RecreateTextProperties();
			RecreateDirtyRect();
		}

		internal override void Translate(NMVTranslateInfo info)
		{
			base.Translate(info);
			// Cached paths are moved by the view matrix instead of being regenerated; the text
			// rectangle is moved too and the node is marked dirty for the next smart paint.
			foreach (GraphicsPath path in (IEnumerable)m_arrPaths)
			{
				path.Transform(info.m_matrixView);
			}
			m_TextRectangle.Translate(info);
			m_bDirty = true;
		}

		internal override PointF GetIntersectPoint(PointF pt)
		{
			// Uses the first cached path and the view bounds, so RegeneratePaths must have
			// produced a shape object first.
			return m_ShapeImpl.GetIntersectPoint(pt, m_arrPaths[0], m_Bounds.m_View);
		}

		internal override void OnTransformationChanged()
		{
			base.OnTransformationChanged ();
			// Keeps the text rectangle's view in step with the base node after a transformation
			// change.
			m_TextRectangle.UpdateViewFromModel();
		}

		internal override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			base.OnMeasurementUnitChanged (conv);
			// Converts the text rectangle alongside the base node when the measurement unit
			// changes.
			m_TextRectangle.OnMeasurementUnitChanged(conv);
		}
		public override bool HitTest(PointF pt)
		{
			// GraphicsPath.IsVisible tests the filled interior, so a point inside the shape hits,
			// not only one on its outline.
			return m_arrPaths[0].IsVisible(pt);
		}
		
		// 5 is the best flatness in misc tests
		private const float s_fFlatness = 5;
		/// <summary>
		/// An empty path never hits. The path is cloned so flattening into line segments with
		/// flatness 5 leaves the cached path intact; the resulting polygon is tested against the
		/// rectangle.
		/// </summary>
		public override bool HitTest(RectangleF rect)
		{
			if (m_arrPaths[0].PointCount == 0)
				return false;

			// get path
			GraphicsPath path = (GraphicsPath)m_arrPaths[0].Clone();

			// flatten it
			path.Flatten(null, s_fFlatness);

			// create the polygon
			NGPolygon poly = new NGPolygon(path.PathPoints);

			// hit test
			return poly.HitTest(new NGRectangle(rect));
		}
		public override bool ShowEditor()
		{
			NObjectForm frm = new NObjectForm(true); // show OK/Cancel buttons
			frm.m_ObjectIn = this;
			// The node's state is recorded in a new history batch before the dialog opens; Cancel
			// rolls the batch back and returns false.
			m_Document.m_History.StartBatch(NDocumentHistory.s_sEditNode);
			m_Document.m_History.RecordStateChange(this);
			DialogResult dr = frm.ShowDialog();
			if (dr == DialogResult.Cancel)
			{
				m_Document.m_History.RollbackBatch();
				return false;
			}
			else
				m_Document.m_History.EndBatch();

			// replicate values
			NShapeNode node = (NShapeNode)frm.m_ObjectOut;
			// Fields are copied from the edited object onto this node with context fields
			// excluded, then every field category is reported changed and the manager refreshes.
			NReflectorReplicator rep = new NReflectorReplicator();
			rep.CopyContextFields = false;
			rep.CopyFields(node, this);
			
			OnAfterFieldChange(FieldCategoryMask.All);

			m_Document.m_Manager.SmartRefresh();
			return true;
		}
		#endregion

		// Design time properties
		[Category("Appearance"), DefaultValue(ShapeStyle.Rectangle)]
		[Description("Controls the style of the shape")]
		public ShapeStyle Style
		{
			get{return m_Style;}
			set
			{
				// Style changes go through the history stub with every field category marked, like
				// the other recorded fields.
				m_HistoryStub.UpdateField(m_Style, value, "m_Style",
					FieldCategoryMask.All);
			}
		}
		[Category("Appearance"), DefaultValue(ShapeRotation.Deg0)]		
		[Description("Controls the rotation of the shape")]
		public ShapeRotation Rotation
		{
			get{return m_Rotation;}
			set
			{
				m_HistoryStub.UpdateField(m_Rotation, value, "m_Rotation", 
					FieldCategoryMask.All);
			}
		}
		
	
		[Category("Appearance")]
		[Description("Controls the shape filling")]		
		public NFillEffect FillEffect
		{
			get{return m_FillEffect;}
			set
			{
				// Nested objects use type-specific stub updates keyed by the field name.
				m_HistoryStub.UpdateFillEffect(m_FillEffect, value, "m_FillEffect");
			}
		}
		
		[Category("Appearance")]
		[Description("Controls the shape border")]		
		public NLineProperties Border
		{
			get{return m_Border;}
			set
			{
				m_HistoryStub.UpdateLineProps(m_Border, value, "m_Border");
			}
		}

		[Category("Appearance")]
		[Description("Controls the shape shadow")]		
		public NShadow Shadow
		{
			get{return m_Shadow;}
			set{
				m_HistoryStub.UpdateShadow(m_Shadow, value, "m_Shadow");
			}
		}
		
		[Browsable(false)]
		[Category("Text")]
		[Description("Controls the text displayed by the shape.")]
		public string Text
		{
			get
			{
				return m_sText;
			}
			set
			{
				// Reassigning the current text records nothing in history.
				if (m_sText == value)
					return;
				m_HistoryStub.UpdateField(m_sText, value, "m_sText", FieldCategoryMask.All);
			}
		}
		[Category("Text")]
		[Description("Controls the text properties of the text displayed by this shape.")]
		public NText TextProperties
		{
			get
			{
				return m_TextProps;
			}
			set
			{
				m_HistoryStub.UpdateTextProps(m_TextProps, value, "m_TextProps");
			}
		}
		[Category("Text Margins")]
		
		public float LeftTextMarginPercent
		{
			get {return m_fLeftTextMarginPercent;}
			set 
			{
				// The equality check runs before clamping: with right at 30, setting 80 stores 70
				// and a negative value stores 0.
				if (value == m_fLeftTextMarginPercent)
					return;
				if (value < 0) value = 0;
				if (value > (100 - m_fRightTextMarginPercent))
					value = (100 - m_fRightTextMarginPercent);
				m_HistoryStub.UpdateField(m_fLeftTextMarginPercent, value, 
					"m_fLeftTextMarginPercent", FieldCategoryMask.All);
			}		
		}
		
		[Category("Text Margins")]
		public float RightTextMarginPercent
		{
			get {return m_fRightTextMarginPercent;}
			set 
			{
				// Clamped against the left margin the same way.
				if (value == m_fRightTextMarginPercent)
					return;
				if (value < 0) value = 0;
				if (value > (100 - m_fLeftTextMarginPercent))
					value = (100 - m_fLeftTextMarginPercent);

				m_HistoryStub.UpdateField(m_fRightTextMarginPercent, value, 
					"m_fRightTextMarginPercent", FieldCategoryMask.All);
			}	
		}

		[Category("Text Margins")]
		public float TopTextMarginPercent
		{
			get {return m_fTopTextMarginPercent;}
			set 
			{
				// Clamped against the bottom margin so top plus bottom stays at most 100.
				if (value == m_fTopTextMarginPercent)
					return;
				if (value < 0) value = 0;
				if (value > (100 - m_fBottomTextMarginPercent))
					value = (100 - m_fBottomTextMarginPercent);

				m_HistoryStub.UpdateField(m_fTopTextMarginPercent, value,
					"m_fTopTextMarginPercent", FieldCategoryMask.All);
			}	
		}
		[Category("Text Margins")]
		[Description("Specifies the Bottom margin of the text in percents of the shape height.")]
		public float BottomTextMarginPercent
		{
			get {return m_fBottomTextMarginPercent;}
			set 
			{
				if (value == m_fBottomTextMarginPercent)
					return;
				// Clamped against the top margin: with top at 40, setting 75 stores 60.
				if (value < 0) value = 0;
				if (value > (100 - m_fTopTextMarginPercent))
					value = (100 - m_fTopTextMarginPercent);

				m_HistoryStub.UpdateField(m_fBottomTextMarginPercent, value, 
					"m_fBottomTextMarginPercent", FieldCategoryMask.All);
			}	
		}
	
	}

	#region Converter class used to prevent displaying internal members in Property Grid

	/// <summary>
	/// Limits a property grid to properties that are browsable and carry at least one of the
	/// attributes the grid asks for.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class NShapeNodeConverter : TypeConverter 
	{
		public NShapeNodeConverter()
		{
		}

		// Indicates wheter this converter can provide a way to list property values
		public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context) 
		{
			return true;
		}
		
		// provides a list of components properties
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
		{
			// A null context yields null rather than an empty collection.
			if (context == null)
				return null;

			// a grid's root entry may give no instance: then the value is the edited object
			object inst = context.Instance != null ? context.Instance : value;

			// Only browsable properties of the instance are considered; an empty attribute array
			// therefore yields an empty collection.
			PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(inst,
				new Attribute[] {new BrowsableAttribute(true)});
			PropertyDescriptorCollection outcoll = new PropertyDescriptorCollection(null);

			for (int i = 0; i < coll.Count; i++)
			{
				try 
				{
					PropertyDescriptor pd = coll[i];
					bool bRightAttributeFound = false;
					foreach (Attribute att in attributes)
					{
						if (pd.Attributes.Contains(att))
						{
							bRightAttributeFound = true;
							break;
						}
					}
					if (bRightAttributeFound)
						outcoll.Add(pd);
				}
				catch(Exception ex)
				{
					// A failing property is reported in a message box and left out, and the loop
					// goes on with the next.
					MessageBox.Show( ex.Message );
				}
			}
			return outcoll;
		}

	}
	#endregion
}
