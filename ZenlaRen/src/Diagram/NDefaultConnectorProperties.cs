/*
 * Keeps a document's default connector settings (style, fill, border, size and moveability), each
 * paired with an apply flag. Apply copies onto one connector only the settings whose flag is set,
 * inside a single history batch, and then starts that connector's cascade update. Size is held in
 * this object's measurement unit and converted to the document's unit when applied.
 * OnMeasurementUnitChanged rescales it when units change. Reset restores the defaults, and
 * ApplyAll or ApplyNone switch every flag together.
 */
using System;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using ZenlaRen.Geometry;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Graphics2D;
using ZenlaRen.Standard;
using ZenlaRen.Graphics2D.Shapes;

namespace ZenlaRen.Diagram
{
	// NDefaultConnectorProperties
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class NDefaultConnectorProperties : NDefaultVisualObjectProperties
	{
		// Consturction
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NDefaultConnectorProperties()
		{
		}

		/// <summary>
		/// Reset reads m_Document and its unit converter, so this constructor needs a document.
		/// </summary>
		public NDefaultConnectorProperties(NDocument doc) : base(doc)
		{
			Reset();
			// After this call every flag declared in this class is false, so a freshly built
			// instance applies none of these settings until flags are set or ApplyAll is called.
			ApplyNone();
		}

		// Style
		[Description("Controls the default connector style")]
		[DefaultValue(ConnectorStyle.Arrow)]
		[Category("Properties")]
		public ConnectorStyle Style
		{
			get
			{
				return m_Style;
			}
			set
			{
				m_Style = value;
			}
		}
		internal ConnectorStyle m_Style;

		// FillEffect
		[Description("Controls the default connector fill effect")]
		[Category("Properties")]
		public NFillEffect FillEffect
		{
			get
			{
				return m_FillEffect;
			}
			set
			{
				m_FillEffect = value;
			}
		}
		internal NFillEffect m_FillEffect;

		// Border
		[Description("Controls the default connector border")]
		[Category("Properties")]
		public NLineProperties Border
		{
			get
			{
				return m_Border;
			}
			set
			{
				m_Border = value;
			}
		}
		internal NLineProperties m_Border;

		// Size
		[Description("The size of the connector in model units")]
		[Category("Properties")]
		[Editor(typeof(NSizeEditor), typeof(UITypeEditor))]
		public SizeF Size
		{
			get
			{
				return m_Size;
			}
			set
			{
				m_Size = value;
			}
		}
		internal SizeF m_Size;

		// XMoveable
		[Description("Specifies the default connector horizontal moveability")]
		[DefaultValue(true)]
		[Category("Properties")]
		public bool XMoveable
		{
			get
			{
				return m_bXMoveable;
			}
			set
			{
				m_bXMoveable = value;
			}
		}
		internal bool m_bXMoveable;

		// YMoveable
		[Description("Specifies the default connector vertical moveability")]
		[DefaultValue(true)]
		[Category("Properties")]
		public bool YMoveable
		{
			get
			{
				return m_bYMoveable;
			}
			set
			{
				m_bYMoveable = value;
			}
		}
		internal bool m_bYMoveable;

		// ApplyStyle
		[Description("Specifies whether the Style property should be applied")]
		[DefaultValue(true)]
		[Category("Apply flags")]
		public bool ApplyStyle
		{
			get
			{
				return m_bApplyStyle;
			}
			set
			{
				m_bApplyStyle = value;
			}
		}
		internal bool m_bApplyStyle;

		// ApplyFillEffect
		[Description("Specifies whether the FillEffect property should be applied")]
		[DefaultValue(true)]
		[Category("Apply flags")]
		public bool ApplyFillEffect
		{
			get
			{
				return m_bApplyFillEffect;
			}
			set
			{
				m_bApplyFillEffect = value;
			}
		}
		internal bool m_bApplyFillEffect;

		// ApplyBorder
		[Description("Specifies whether the Border property should be applied")]
		[DefaultValue(true)]
		[Category("Apply flags")]
		public bool ApplyBorder
		{
			get
			{
				return m_bApplyBorder;
			}
			set
			{
				m_bApplyBorder = value;
			}
		}
		internal bool m_bApplyBorder;

		// ApplySize
		[Description("Specifies Size the Width property should be applied")]
		[DefaultValue(true)]
		[Category("Apply flags")]
		public bool ApplySize
		{
			get
			{
				return m_bApplySize;
			}
			set
			{
				m_bApplySize = value;
			}
		}
		internal bool m_bApplySize;
 
		// ApplyXMoveable
		[Description("Specifies whether the XMoveable property should be applied")]
		[DefaultValue(true)]
		[Category("Apply flags")]
		public bool ApplyXMoveable
		{
			get
			{
				return m_bApplyXMoveable;
			}
			set
			{
				m_bApplyXMoveable = value;
			}
		}
		internal bool m_bApplyXMoveable;
 
		// ApplyYMoveable
		[Description("Specifies whether the YMoveable property should be applied")]
		[DefaultValue(true)]
		[Category("Apply flags")]
		public bool ApplyYMoveable
		{
			get
			{
				return m_bApplyYMoveable;
			}
			set
			{
				m_bApplyYMoveable = value;
			}
		}
		internal bool m_bApplyYMoveable;
 
		// Clone
		public object Clone()
		{
			NReflectorReplicator rep = new NReflectorReplicator();
			// Returns the replicator's result for this object, cast back to this type.
			return (NDefaultConnectorProperties)rep.Replicate(this);
		}
 
		// Apply
		public override void Apply(NVisualObject visualObject)
		{
			// Both checks throw before the history batch is opened, so a rejected object leaves no
			// batch behind.
			if(!(visualObject is NConnector))
			{
				throw new ArgumentException("The specified visual object must be a NConnector instance");
			}
			// Documents are matched by m_UID, not by reference.
			if(visualObject.m_Document.m_UID != m_Document.m_UID)
			{
				throw new ArgumentException("The specified connector must reside in the document passed in the class constructor");
			}

			NConnector con = visualObject as NConnector;

			// start history batching
			m_Document.m_History.StartSingleTargetBatch(visualObject, NDocumentHistory.s_sConnectorProperties);

			// base class implementation
			base.Apply(visualObject);

			NDocument doc = this.m_Document;

			// apply style
			if(m_bApplyStyle)
			{
				con.Style = m_Style;
			}

			// apply fill effect
			if(m_bApplyFillEffect)
			{
				// The connector receives the result of Clone rather than the m_FillEffect instance
				// itself; the border below is handled the same way.
				con.FillEffect = (NFillEffect)m_FillEffect.Clone();
			}

			// apply border
			if(m_bApplyBorder)
			{
				con.Border = (NLineProperties)m_Border.Clone();
			}

			// apply size
			NMeasureUnitConverter conv = doc.m_Manager.m_UnitConverter;
			if(m_bApplySize)
			{
				// m_Size is kept in this object's m_MeasurementUnit. Both dimensions are converted
				// to the document's unit before assignment, so a default stored in one unit still
				// fits a document measured in another.
				SizeF size = new SizeF(m_Size.Width, m_Size.Height);
				size.Width = conv.ConvertX(m_MeasurementUnit, doc.m_MeasurementUnit, size.Width);
				size.Height = conv.ConvertX(m_MeasurementUnit, doc.m_MeasurementUnit, size.Height);
				con.Size = size;
			}

			// apply XMoveable
			if(m_bApplyXMoveable)
			{
				con.XMoveable = m_bXMoveable;
			}

			// apply YMoveable
			if(m_bApplyYMoveable)
			{
				con.YMoveable = m_bYMoveable;
			}

			// end batching
			m_Document.m_History.EndBatch();

			// start cascade updates
			con.StartCascadeUpdate();
		}
 
		// Reset
		public override void Reset()
		{
			base.Reset();

			m_Style = ConnectorStyle.Arrow;
			m_FillEffect = new NFillEffect(Color.White);
			m_Border = new NLineProperties(1, Color.Black);
			m_bXMoveable = true;
			m_bYMoveable = true;

			// appearance of interactive objects
			m_InteractiveAppearance.HoverAppearanceChange = ObjectAppearanceChange.Appearance;
			// On hover the connector's appearance changes; when selected, only its border changes.
			m_InteractiveAppearance.SelectedAppearanceChange = ObjectAppearanceChange.Border;

			NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter;
	        // The default is 2 by 2 centimetres, converted into the document's unit with the X
	        // converter for width and the Y converter for height.
	        m_Size = new SizeF
				(
				conv.ConvertX(MeasurementUnit.Centimeter, m_Document.m_MeasurementUnit, 2),
				conv.ConvertY(MeasurementUnit.Centimeter, m_Document.m_MeasurementUnit, 2)
				);
		}
 
		// ApplyAll
		public override void ApplyAll()
		{
			base.ApplyAll();

			// Like ApplyNone, this sets all six flags declared here after the base class has
			// handled its own.
			m_bApplyStyle = true;
			m_bApplyFillEffect = true;
			m_bApplyBorder = true;
			m_bApplySize = true;
			m_bApplyXMoveable = true;
			m_bApplyYMoveable = true;
		}
 
		// ApplyNone
		public override void ApplyNone()
		{
			base.ApplyNone();

			m_bApplyStyle = false;
			m_bApplyFillEffect = false;
			m_bApplyBorder = false;
			m_bApplySize = false;
			m_bApplyXMoveable = false;
			m_bApplyYMoveable = false;
		}
 
		// OnMeasurementUnitChanged
		internal override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			// shape width / height (unlike model width / height)
			if(m_Document != null)
			{
				// in document context
				m_Size.Width *= conv.GetScaleX(m_MeasurementUnit, m_Document.m_MeasurementUnit);
				m_Size.Height *= conv.GetScaleY(m_MeasurementUnit, m_Document.m_MeasurementUnit);
			}
			else
			{
				// no document - using display units
				m_Size.Width *= conv.GetScaleX();
				// With no document there is no target unit, so the parameterless GetScaleX and
				// GetScaleY overloads supply the factors.
				m_Size.Height *= conv.GetScaleY();
			}

			// The scale factors above are taken from m_MeasurementUnit before the base class
			// processes the change.
			base.OnMeasurementUnitChanged(conv);
		}
	}
}
