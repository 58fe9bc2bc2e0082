/*
 * Extends the node defaults with shape defaults, again pairing each with an apply flag: style,
 * rotation, fill, border, shadow, text, text formatting and four text margins given in percent.
 * The document-taking constructor resets all values and then clears all flags, so a new instance
 * applies nothing until flags are set. Apply checks the target's type and document and opens a
 * history batch. It then lets the node level apply its values, copies the flagged shape values,
 * closes the batch and starts a cascade update on the shape. A modal type editor lets a property
 * grid edit an instance through a form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ZenlaRen.GraphicsCore;
using ZenlaRen.IO;
using ZenlaRen.Standard;
using ZenlaRen.Utility;
using System.Windows.Forms;
using System.Drawing.Design;
namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Describes the default properties for shape nodes.
	/// </summary>
	[Serializable, Editor(typeof(NDefaultShapePropertiesEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class NDefaultShapeProperties : NDefaultNodeProperties
	{
        #region Internal Data
        internal ShapeStyle        m_ShapeStyle;
        internal ShapeRotation     m_Rotation;
        internal NFillEffect       m_FillEffect;
        internal NLineProperties   m_Border;
        internal NShadow           m_Shadow;
        internal string            m_sText;
        internal NText             m_TextProps;
        /// <summary>
        /// Left and right margins are percents of the shape's width; top and bottom are percents of
        /// its height. Their setters keep each margin between 0 and 100 minus the opposite margin.
        /// </summary>
        internal float             m_fLeftTextMarginPercent;
		internal float             m_fRightTextMarginPercent;
		internal float             m_fTopTextMarginPercent;
		internal float             m_fBottomTextMarginPercent;

		/// <summary>
		/// Each flag gates one shape value in Apply. ApplyAll and ApplyNone set all eleven of them.
		/// </summary>
		internal bool m_bApplyShapeStyle;
		internal bool m_bApplyRotation;
		internal bool m_bApplyFillEffect;
		internal bool m_bApplyBorder;
		internal bool m_bApplyShadow;
		internal bool m_bApplyText;
		internal bool m_bApplyTextProps;
		internal bool m_bApplyLeftTextMarginPercent;
		internal bool m_bApplyRightTextMarginPercent;
		internal bool m_bApplyTopTextMarginPercent;
		internal bool m_bApplyBottomTextMarginPercent;
        #endregion

        #region Construction / Finalization
        [EditorBrowsable(EditorBrowsableState.Never)]
        public NDefaultShapeProperties()
		{
			// The fill object must exist before the first FillEffect assignment, because that
			// setter copies into the held instance instead of replacing it.
			m_FillEffect = new NFillEffect();
			m_Border = new NLineProperties();
		}

		public NDefaultShapeProperties(NDocument doc) : base(doc)
		{
			m_FillEffect = new NFillEffect();
			m_Border = new NLineProperties();

			// Reset runs before ApplyNone: values get their defaults first, then every flag is
			// cleared.
			Reset();
			ApplyNone();
		}
		#endregion

		#region Visual Interface
		[DefaultValue(ShapeStyle.Rectangle), Category("Properties"),
        Description("Specifies the default shape style")]
		public ShapeStyle Style
		{
			get{return m_ShapeStyle;}
			set{m_ShapeStyle = value;}
		}

		[DefaultValue(ShapeRotation.Deg0), Category("Properties"),
        Description("Controls the rotation of the shape")]
		public ShapeRotation Rotation
		{
			get{return m_Rotation;}
			set{m_Rotation = value;}
		}

		[Category("Properties"), Description("Default fill effect applied to shape nodes")]
		public NFillEffect FillEffect
		{
			get{return m_FillEffect;}
			// Border, Shadow and TextProperties store the given reference. This setter instead
			// passes the value to InitFromFillEffect on the held instance.
			set{m_FillEffect.InitFromFillEffect(value);}
		}

		[Category("Properties"), Description("The default shape border properties")]
		public NLineProperties Border
		{
			get{return m_Border;}
			set{m_Border = value;}
		}

		[Category("Properties"), Description("Controls the shape shadow")]
		public NShadow Shadow
		{
			get{return m_Shadow;}
			set{m_Shadow = value;}			
		}

		[DefaultValue(""), Category("Properties"), Description("Default text applied to shape nodes")]
		public string Text
		{
			get{return m_sText;}
			set{m_sText = value;}
		}

		[Category("Properties"), Description("Controls the text properties applied on the shape node text")]
		public NText TextProperties
		{
			get{return m_TextProps;}
			set{m_TextProps = value;}
		}

		[Category("Properties"), Description("Specifies the left margin of the text in percents of the shape width."),
         DefaultValue(0.0f)]
		public float LeftTextMarginPercent
		{
			get{return m_fLeftTextMarginPercent;}
			set
			{
				// An unchanged value returns before the checks, so setting the current value again
				// never throws.
				if(value == m_fLeftTextMarginPercent)
                    return;

                // Zero is allowed; only negative values throw.
                if(value < 0)
					throw new Exception("Margin percent must be positive");
					
				// Left plus right may reach 100 but not go past it. With right at 30, a left of 70
				// passes and 70.5 throws.
				if(value > (100 - m_fRightTextMarginPercent))
					throw new Exception("Left margin percent is too large");

                m_fLeftTextMarginPercent = value;
			}
		}

		[Category("Properties"), Description("Specifies the Right margin of the text in percents of the shape width"),
         DefaultValue(0.0f)]
		public float RightTextMarginPercent
		{
			get{return m_fRightTextMarginPercent;}
			set
			{
                if(value == m_fRightTextMarginPercent)
                    return;

				if(value < 0)
					throw new Exception("Margin percent must be positive");

				if(value > (100 - m_fLeftTextMarginPercent))
					throw new Exception("Right margin percent is too large");

                m_fRightTextMarginPercent = value;
			}
		}

		[Category("Properties"), Description("Specifies the Top margin of the text in percents of the shape height."),
         DefaultValue(0.0f)]
		public float TopTextMarginPercent
		{
			get{return m_fTopTextMarginPercent;}
			set
			{
                if(value == m_fTopTextMarginPercent)
                    return;

				if(value < 0)
					throw new Exception("Margin percent must be positive");
					
				if(value > (100 - m_fBottomTextMarginPercent))
					throw new Exception("Top margin percent is too large");

                m_fTopTextMarginPercent = value;
			}
		}

		[Category("Properties"), Description("Specifies the Bottom margin of the text in percents of the shape height."),
         DefaultValue(0.0f)]
		public float BottomTextMarginPercent
		{
			get{return m_fBottomTextMarginPercent;}
			set
			{
                if(value == m_fBottomTextMarginPercent)
                    return;

				if(value < 0)
					throw new Exception("Margin percent must be positive");

				// This uses the same pairing as the left and right margins. With top at 40, the
				// largest bottom accepted is 60.
				if(value > (100 - m_fTopTextMarginPercent))
					throw new Exception("Bottom margin percent is too large");

                m_fBottomTextMarginPercent = value;
			}
		}
		#endregion

		#region UIE Interface		
		[Category("Apply flags"), Description("Specifies whether the Style property should be applied"),
         DefaultValue(true)]
		public bool ApplyStyle
		{
			get{return m_bApplyShapeStyle;}
			set{m_bApplyShapeStyle = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the Rotation property should be applied"),
         DefaultValue(true)]
		public bool ApplyRotation
		{
			get{return m_bApplyRotation;}
			set{m_bApplyRotation = value;}
		}
		
		[Category("Apply flags"), Description("Specifies whether the FillEffect property should be applied"),
         DefaultValue(true)]
		public bool ApplyFillEffect
		{
			get{return m_bApplyFillEffect;}
			set{m_bApplyFillEffect = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the Border property should be applied"),
         DefaultValue(true)]
		public bool ApplyBorder
		{
			get{return m_bApplyBorder;}
			set{m_bApplyBorder = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the Shadow property should be applied"),
         DefaultValue(true)]
		public bool ApplyShadow
		{
			get{return m_bApplyShadow;}
			set{m_bApplyShadow = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the Text property should be applied"),
         DefaultValue(true)]
		public bool ApplyText
		{
			get{return m_bApplyText;}
			set{m_bApplyText = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the TextProps property should be applied"),
         DefaultValue(true)]
		public bool ApplyTextProps
		{
			get{return m_bApplyTextProps;}
			set{m_bApplyTextProps = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the LeftTextMarginPercent property should be applied"),
         DefaultValue(true)]
		public bool ApplyLeftTextMarginPercent
		{
			get{return m_bApplyLeftTextMarginPercent;}
			set{m_bApplyLeftTextMarginPercent = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the RightTextMarginPercent property should be applied"),
         DefaultValue(true)]
		public bool ApplyRightTextMarginPercent
		{
			get{return m_bApplyRightTextMarginPercent;}
			set{m_bApplyRightTextMarginPercent = value;}
		}
		
		[Category("Apply flags"), Description("Specifies whether the TopTextMarginPercent property should be applied"),
         DefaultValue(true)]
		public bool ApplyTopTextMarginPercent
		{
			get{return m_bApplyTopTextMarginPercent;}
			set{m_bApplyTopTextMarginPercent = value;}
		}
		
		[Category("Apply flags"), Description("Specifies whether the BottomTextMarginPercent property should be applied"),
         DefaultValue(true)]
		public bool ApplyBottomTextMarginPercent
		{
			get{return m_bApplyBottomTextMarginPercent;}
			set{m_bApplyBottomTextMarginPercent = value;}
		}
		#endregion

        #region ICloneable Members
        public object Clone()
        {
            NReflectorReplicator replicator = new NReflectorReplicator();

            return (NDefaultShapeProperties)replicator.Replicate(this);
        }
        #endregion

        #region Visual Objects Manager Overrides
        public override void Reset ()
		{
            base.Reset();

			m_ShapeStyle = ShapeStyle.Rectangle;
            m_Rotation = ShapeRotation.Deg0;
            // Reset builds new fill, border, shadow and text objects rather than changing the held
            // ones. Objects returned earlier by the getters therefore keep their old state.
            m_FillEffect = new NFillEffect(Color.White);
            m_Border = new NLineProperties(1, Color.Black);
            m_Shadow = new NShadow();
            m_sText = "";
            m_TextProps = new NText();
            // The margins are written straight to the fields, bypassing the setters' checks. All
            // zeros satisfy those checks anyway.
            m_fLeftTextMarginPercent = 0;
			m_fRightTextMarginPercent = 0;
			m_fTopTextMarginPercent = 0;
			m_fBottomTextMarginPercent = 0;
		}

		public override void Apply (NVisualObject visualObject)
		{
			// Unlike the node-level Apply, which skips a wrong type, this throws.
			if(!(visualObject is NShapeNode))
                throw new ArgumentException("The specified visual object must be a NShapeNode instance");

            // Documents are compared by m_UID. The shape must belong to this object's document,
            // because the batch below is recorded in that document's history.
            if(visualObject.m_Document.m_UID != m_Document.m_UID)
                throw new ArgumentException("The specified shape must reside in the document passed in the class constructor");

            m_Document.m_History.StartSingleTargetBatch(visualObject, NDocumentHistory.s_sShapeProperties);

            // The node-level Apply runs inside this batch and applies its flagged values,
            // including Size, before the shape values.
            base.Apply (visualObject);

            NShapeNode shape = visualObject as NShapeNode;

			if(m_bApplyShapeStyle)
                shape.Style = m_ShapeStyle;
            if(m_bApplyRotation)
                shape.Rotation = m_Rotation;
            // The fill goes through the shape's FillEffect setter with this object's own instance.
            // Border and shadow are passed to Init methods on the shape's own objects. Text and
            // text formatting are cloned before they are assigned.
            if(m_bApplyFillEffect)
                shape.FillEffect = m_FillEffect;
            if(m_bApplyBorder)
                shape.m_Border.InitFromLineProperties(m_Border);
            if(m_bApplyShadow)
                shape.Shadow.InitFromShadow(m_Shadow);
            if(m_bApplyText)
                shape.Text = (string)m_sText.Clone();
            if(m_bApplyTextProps)
                shape.TextProperties = (NText)m_TextProps.Clone();
            if(m_bApplyLeftTextMarginPercent)
                shape.LeftTextMarginPercent = m_fLeftTextMarginPercent;
            if(m_bApplyRightTextMarginPercent)
                shape.RightTextMarginPercent = m_fRightTextMarginPercent;
            if(m_bApplyTopTextMarginPercent)
                shape.TopTextMarginPercent = m_fTopTextMarginPercent;
            if(m_bApplyBottomTextMarginPercent)
                shape.BottomTextMarginPercent = m_fBottomTextMarginPercent;

            m_Document.m_History.EndBatch();

            // The cascade update starts after EndBatch, once all flagged values are in place.
            shape.StartCascadeUpdate();
        }

		/// <summary>
		/// The base flags are set first, then all eleven shape flags.
		/// </summary>
		public override void ApplyAll ()
		{
            base.ApplyAll();

            m_bApplyShapeStyle = true;
			m_bApplyRotation = true;
			m_bApplyFillEffect = true;
			m_bApplyBorder = true;
			m_bApplyShadow = true;
			m_bApplyText = true;
			m_bApplyTextProps = true;
			m_bApplyLeftTextMarginPercent = true;
			m_bApplyRightTextMarginPercent = true;
			m_bApplyTopTextMarginPercent = true;
			m_bApplyBottomTextMarginPercent = true;
		}

		/// <summary>
		/// The base flags are cleared first, then all eleven shape flags.
		/// </summary>
		public override void ApplyNone ()
		{
            base.ApplyNone();

            m_bApplyShapeStyle = false;
			m_bApplyRotation = false;
			m_bApplyFillEffect = false;
			m_bApplyBorder = false;
			m_bApplyShadow = false;
			m_bApplyText = false;
			m_bApplyTextProps = false;
			m_bApplyLeftTextMarginPercent = false;
			m_bApplyRightTextMarginPercent = false;
			m_bApplyTopTextMarginPercent = false;
			m_bApplyBottomTextMarginPercent = false;
        }
		#endregion
	}

    /// <summary>
    /// Defines an editor for the NDefaultShapeProperties class
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    class NDefaultShapePropertiesEditor : UITypeEditor
	{
		public NDefaultShapePropertiesEditor() : base()
		{}

		/// <summary>
		/// Modal makes the property grid show a button that opens EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, 
			IServiceProvider provider, object inObj)
		{
			// The form receives the current value through m_ObjectIn. On Cancel the same object is
			// returned; any other dialog result returns the form's m_ObjectOut.
			NObjectForm form = new NObjectForm(true);
            form.Text = "Default Shape Properties Editor";
			form.m_ObjectIn = inObj;
			if(form.ShowDialog() == DialogResult.Cancel)
				return inObj;

			return form.m_ObjectOut;
		}
	}
}
