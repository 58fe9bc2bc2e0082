using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Geometry;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Standard;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram
{	
	/// <summary>
	/// Enables many default line link properties:
	/// <list type="bullet">
	/// <item>Textual properties</item>
	/// <item>Dash style and color</item>
	/// <item>Shadow</item>
	/// <item>Line style</item>
	/// <item>Connector properties</item>
	/// </list>
	/// </summary>
	[Serializable]
	[Editor(typeof(NDefaultLinePropertiesEditor),typeof(UITypeEditor))]
	public class NDefaultLineProperties : NDefaultLinkProperties
	{
		internal LineLinkStyle m_Style;
		internal LineLinkStyle m_ReflexiveStyle;
		internal NLineProperties m_LineProps;
		internal NShadow m_Shadow;
		internal string m_sText;
		internal NText m_TextProps;
		internal LineTextPosition m_TextPosition;
		internal bool m_bSynchronizeTextOrientation;
		internal bool m_bAllowTextFlip;
		internal BridgeStyle m_BridgeStyle;
		internal SizeF m_BridgeSize;

		internal bool m_bApplyStyle;
		internal bool m_bApplyReflexiveStyle;
		internal bool m_bApplyLineProps;
		internal bool m_bApplyShadow;
		internal bool m_bApplyText;
		internal bool m_bApplyTextProps;
		internal bool m_bApplyTextPosition;
		internal bool m_bApplySynchronizeTextOrientation;
		internal bool m_bApplyAllowTextFlip;
		internal bool m_bApplyBridgeStyle;
		internal bool m_bApplyBridgeSize;

		/// <summary>
		/// Used internally for serialization purposes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NDefaultLineProperties() : base()
		{}

		/// <summary>
		/// Constructor used to instantiate a new default line property.
		/// </summary>
		/// <param name="doc">The document where the line properties will be applied in. Passing
		/// a value here is the only way to ensure proper work of the NDefaultLineProperties.Apply() method.</param>
		public NDefaultLineProperties(NDocument doc):base(doc)
		{			
			this.Reset();
			this.ApplyNone();
		}

		/// <summary>The default style of ordinary links</summary>
		[Description("The default style of ordinary links")]
		[Category("Properties")]
		[DefaultValue(LineLinkStyle.Line)]
		public LineLinkStyle Style { get{ return m_Style; } set { m_Style = value; } }
		/// <summary>The default style of reflexive links</summary>
		[Description("The default style of reflexive links")]
		[Category("Properties")]
		[DefaultValue(LineLinkStyle.Polyline)]
		public LineLinkStyle ReflexiveStyle 
		{ 
			get{ return m_ReflexiveStyle; } 
			set 
			{ 
				if (!NLineLink.IsReflexiveStyle(value))
					throw new Exception("The specified style is not a valid rexflexive link style");
				m_ReflexiveStyle = value; 
			} 
		}
		/// <summary>The default line properties</summary>
		[Description("The default line properties")]
		[Category("Properties")]
		public NLineProperties LineProps { get{ return m_LineProps; } set { m_LineProps = value; } }
		/// <summary>Determines the style of the link</summary>
		[Description("Determines the style of the link")]
		[Category("Properties")]
		public NShadow Shadow { get{ return m_Shadow; } set { m_Shadow = value; } }
		/// <summary>Controls the text displayed by the link</summary>
		[Description("Controls the text displayed by the link")]
		[Category("Properties")]
		[DefaultValue(null)]
		public string Text { get{ return m_sText; } set { m_sText = value; } }
		/// <summary>The position of the text relative to the link</summary>
		[Description("The position of the text relative to the link")]
		[Category("Properties")]
		[DefaultValue(LineTextPosition.MiddleSegment)]
		public LineTextPosition TextPosition { get{ return m_TextPosition; } set { m_TextPosition = value; } }
		/// <summary>Text properties applied on the link text</summary>
		[Description("Text properties applied on the link text")]
		[Category("Properties")]
		public NText TextProperties { get{ return m_TextProps; } set { m_TextProps = value; } }
		/// <summary>
		/// Specifies whether the orientation of the text should follow the orientation of the line segment it is currently attached to
		/// </summary>
		[Description("Specifies whether the orientation of the text should follow the orientation of the line segment it is currently attached to")]
		[Category("Properties")]
		[DefaultValue(false)]
		public bool SynchronizeTextOrientation { get{ return m_bSynchronizeTextOrientation; } set { m_bSynchronizeTextOrientation = value; } }
		/// <summary>
		/// Specify whether the text orientation should flip if the current text orientation generates text, which is oriented downwards
		/// </summary>
		[Description("Specify whether the text orientation should flip if the current text orientation generates text, which is oriented downwards")]
		[Category("Properties")]
		[DefaultValue(false)]
		public bool AllowTextFlip { get{ return m_bAllowTextFlip; } set { m_bAllowTextFlip = value; } }
		/// <summary>Controls the size of the bridge</summary>
		[Description("Controls the size of the bridge")]
		[Category("Properties")]
		[Editor(typeof(NSizeEditor),typeof(UITypeEditor))]
		public SizeF BridgeSize { get{ return m_BridgeSize; } set { m_BridgeSize = value; } }
		private bool ShouldSerializeBridgeSize()
		{
			if (m_BridgeSize.Width != 3 || m_BridgeSize.Height != 3)
				return true;
			return false;
		}
		/// <summary>Controls the style of the bridges</summary>
		[Description("Controls the style of the bridges")]
		[Category("Properties")]
		[DefaultValue(BridgeStyle.Arc)]
		public BridgeStyle BridgeStyle { get{ return m_BridgeStyle; } set { m_BridgeStyle = value; } }

		/// <summary>
		/// Specifies whether the Style property should be applied
		/// </summary>
		[Description("Specifies whether the Style property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyStyle { get { return m_bApplyStyle; } set { m_bApplyStyle = value; } }
		/// <summary>
		/// Specifies whether the ReflexiveStyle property should be applied
		/// </summary>
		[Description("Specifies whether the ReflexiveStyle property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyReflexiveStyle { get { return m_bApplyReflexiveStyle; } set { m_bApplyReflexiveStyle = value; } }
		/// <summary>
		/// Specifies whether the LineProps property should be applied
		/// </summary>
		[Description("Specifies whether the LineProps property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyLineProps { get { return m_bApplyLineProps; } set { m_bApplyLineProps = value; } }
		/// <summary>
		/// Specifies whether the Shadow property should be applied
		/// </summary>
		[Description("Specifies whether the Shadow property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyShadow { get { return m_bApplyShadow; } set { m_bApplyShadow = value; } }
		/// <summary>
		/// Specifies whether the Text property should be applied
		/// </summary>
		[Description("Specifies whether the Text property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyText { get { return m_bApplyText; } set { m_bApplyText = value; } }
		/// <summary>
		/// Specifies whether the TextPosition property should be applied
		/// </summary>
		[Description("Specifies whether the TextPosition property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyTextPosition { get { return m_bApplyTextPosition; } set { m_bApplyTextPosition = value; } }
		/// <summary>
		/// Specifies whether the TextProperties property should be applied
		/// </summary>
		[Description("Specifies whether the TextProperties property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyTextProperties { get { return m_bApplyTextProps; } set { m_bApplyTextProps = value; } }
		/// <summary>
		/// Specifies whether the SynchronizeTextOrientation property should be applied
		/// </summary>
		[Description("Specifies whether the SynchronizeTextOrientation property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplySynchronizeTextOrientation { get { return m_bApplySynchronizeTextOrientation; } set { m_bApplySynchronizeTextOrientation = value; } }
		/// <summary>
		/// Specifies whether the AllowTextFlip property should be applied
		/// </summary>
		[Description("Specifies whether the AllowTextFlip property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyAllowTextFlip { get { return m_bApplyAllowTextFlip; } set { m_bApplyAllowTextFlip = value; } }
		/// <summary>
		/// Specifies whether the BridgeStyle property should be applied
		/// </summary>
		[Description("Specifies whether the BridgeStyle property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyBridgeStyle { get { return m_bApplyBridgeStyle; } set { m_bApplyBridgeStyle = value; } }
		/// <summary>
		/// Specifies whether the BridgeSize property should be applied
		/// </summary>
		[Description("Specifies whether the BridgeSize property should be applied")]
		[Category("Apply flags")]
		[DefaultValue(true)]
		public bool ApplyBridgeSize { get { return m_bApplyBridgeSize; } set { m_bApplyBridgeSize = value; } }

		/// <summary>
		/// Provides a mean to clone an object.
		/// </summary>
		/// <returns>A cloned NDefaultLineProperties object.</returns>
		public object Clone()
		{
			NReflectorReplicator rep = new NReflectorReplicator();
			return (NDefaultLineProperties)rep.Replicate(this);
		}

		/// <summary>
		/// Resets all the fields to default values.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			m_Style = LineLinkStyle.Polyline;
			m_ReflexiveStyle = LineLinkStyle.Polyline;
			m_LineProps = new NLineProperties(1, Color.Black);
			m_Shadow = new NShadow();
			m_sText = "";
			m_TextPosition = LineTextPosition.MiddleSegment;
			m_TextProps = new NText();
			m_bSynchronizeTextOrientation = false;
			m_bAllowTextFlip = false;
			m_InteractiveAppearance.HoverAppearanceChange = ObjectAppearanceChange.Border;
			this.m_InteractiveAppearance.SelectedAppearanceChange = ObjectAppearanceChange.Border;

			m_BridgeStyle = BridgeStyle.Arc;
			NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter;
			m_BridgeSize = new SizeF(conv.ConvertX( MeasurementUnit.Point, m_Document.m_MeasurementUnit, 3), conv.ConvertY( MeasurementUnit.Point, m_Document.m_MeasurementUnit, 1.5f ));
		}

		/// <summary>
		/// Applies NDefaultLineProperties to a visual object.
		/// </summary>
		/// <param name="visualObject">The visual object to which this NDefaultLineProperties object gets applied to.</param>
		public override void Apply( NVisualObject visualObject )
		{
			if (!(visualObject is NLineLink))
				throw new ArgumentException( "The specified visual object must be a NLineLink instance" );
			if (visualObject.m_Document.m_UID != m_Document.m_UID)
				throw new ArgumentException( "The specified line link must reside in the document passed in the class constructor" );

			m_Document.m_History.StartSingleTargetBatch(visualObject, NDocumentHistory.s_sLineProperties);
			base.Apply (visualObject); // Always do this before your class specific stuff..

			NLineLink link = (visualObject as NLineLink);
			// Class specifi code follows.

			if (this.m_bApplyStyle)
			{
				if (link.IsReflexive())
					link.Style = this.m_ReflexiveStyle;
				else
					link.Style = this.m_Style;
			}
			
			if (this.m_bApplyLineProps)
				link.m_LineProps.InitFromLineProperties( this.m_LineProps );

			if (this.m_bApplyShadow)
				link.m_Shadow.InitFromShadow( this.m_Shadow );

			if (this.m_bApplyText)
				link.Text = (this.m_sText == null) ? "" : (string)this.m_sText.Clone();

			if (this.m_bApplyTextPosition)
				link.TextPosition = this.m_TextPosition;

			if (this.m_bApplyTextProps)
				link.TextProperties.InitFromText( this.m_TextProps );

			if (this.m_bApplySynchronizeTextOrientation)
				link.SynchronizeTextOrientation = this.m_bSynchronizeTextOrientation;
				
			if (this.m_bApplyAllowTextFlip)
				link.AllowTextFlip = this.m_bAllowTextFlip;

			if (this.m_bApplyBridgeStyle)
				link.BridgeStyle = this.BridgeStyle;

			if (this.m_bApplyBridgeSize)
				link.BridgeSize = this.BridgeSize;
			m_Document.m_History.EndBatch();
			// This forces a link to relayout itself when any of its properties change.
			link.StartCascadeUpdate();
		}
		
		/// <summary>Sets all ApplyXXX flags to true</summary>
		public override void ApplyAll()
		{			
			base.ApplyAll();
			m_bApplyStyle = true;
			m_bApplyReflexiveStyle = true;
			m_bApplyLineProps = true;
			m_bApplyShadow = true;
			m_bApplyText = true;
			m_bApplyTextPosition = true;
			m_bApplyTextProps = true;
			m_bApplySynchronizeTextOrientation = true;
			m_bApplyAllowTextFlip = true;
			m_bApplyBridgeStyle = true;
			m_bApplyBridgeSize = true;
		}

		/// <summary>Sets all ApplyXXX flags to false</summary>
		public override void ApplyNone()
		{
			base.ApplyNone();
			m_bApplyStyle = false;
			m_bApplyReflexiveStyle = false;
			m_bApplyLineProps = false;
			m_bApplyShadow = false;
			m_bApplyText = false;
			m_bApplyTextPosition = false;
			m_bApplyTextProps = false;
			m_bApplySynchronizeTextOrientation = false;
			m_bApplyAllowTextFlip = false;
			m_bApplyBridgeStyle = false;
			m_bApplyBridgeSize = false;
		}

		internal override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			if (m_Document != null)
			{
				this.m_BridgeSize.Width *= conv.GetScaleX(m_MeasurementUnit, m_Document.m_MeasurementUnit);
				this.m_BridgeSize.Height *= conv.GetScaleX(m_MeasurementUnit, m_Document.m_MeasurementUnit);
			}
			else
			{
				this.m_BridgeSize.Width *= conv.GetScaleX();
				this.m_BridgeSize.Height *= conv.GetScaleX();
			}
			base.OnMeasurementUnitChanged (conv);
		}
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	class NDefaultLinePropertiesEditor : UITypeEditor
	{
		public NDefaultLinePropertiesEditor() : base()
		{
		}
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object inObj)
		{
			NObjectForm objForm = new NObjectForm(true);
			objForm.Text = "Default Line Properties Editor";
			objForm.m_ObjectIn = inObj;
			DialogResult dlgRes = objForm.ShowDialog();
			if (dlgRes == DialogResult.Cancel)
				return inObj;

			return objForm.m_ObjectOut;
		}

	}

}
