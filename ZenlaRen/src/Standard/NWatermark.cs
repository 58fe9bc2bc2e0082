/*
 * Draws a watermark, a backplane carrying a fill effect and a standard frame, at a position given
 * as a percentage of the camera surface. Alignment chooses which point of the watermark lands on
 * that position. The size is either a percentage of the surface or the device's best size for the
 * fill image. The class also joins the rebinding tree: it keeps a non-serialized backpointer to
 * its parent and resolves type conversions by walking up through that parent. For interactivity it
 * reports itself by its index in the parent list.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Utility;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;

namespace ZenlaRen.Standard 
{
	[Serializable, ClassInterface(ClassInterfaceType.AutoDual)]
	public class NWatermark : ICloneable, INInteractivityCallback, INRebindable, INRebindableParent
	{
		////////////////////////////////////////////////////////////////////////
		// Public methods
		////////////////////////////////////////////////////////////////////////
		/// 
		/// <summary>Watermark object contructor.</summary>
		/// 
		public NWatermark()
		{
			// Margins of 50 percent, combined with centre alignment, place the watermark in the
			// middle of the surface by default.
			m_fHorizontalMargin = 50.0f;
			m_fVerticalMargin = 50.0f;
			m_bAlwaysOnTop = true;
			m_bUseCustomSize = false;
			m_CustomSize = new SizeF(50.0f, 50.0f);
			m_nHorzAlign = HorzAlign.haCenter;
			m_nVertAlign = VertAlign.vaCenter;
			m_Backplane = new NBackplane();
			m_Interactivity = new NInteractivity();
		}

		/// 
		/// <summary>Method to clone watermark object.</summary>
		/// 
		public object Clone()
		{
			// Copying is done by NReflectorReplicator rather than by hand-written member copies.
			NReflectorReplicator oCopyMachine = new NReflectorReplicator();
			NWatermark oReturnValue = (NWatermark)oCopyMachine.Replicate(this);
			return oReturnValue;
		}

		////////////////////////////////////////////////////////////////////////
		// Protected member variables
		////////////////////////////////////////////////////////////////////////
		protected HorzAlign			m_nHorzAlign;
		protected VertAlign			m_nVertAlign;
		protected float				m_fHorizontalMargin;
		protected float				m_fVerticalMargin;
		protected bool				m_bAlwaysOnTop;
		protected bool				m_bUseCustomSize;
		protected SizeF				m_CustomSize;
		protected NInteractivity	m_Interactivity;
		protected NBackplane		m_Backplane;

		/// 
		/// <summary>
		/// This INRebindableParent variable is only used during the calls
		/// to UpdateBackpointers and ClearBackpointers. It is a backpointer to
		/// the parent of this object in the serialization tree.
		/// </summary>
		/// 
		[NonSerialized]
		protected INRebindableParent m_Parent;

		////////////////////////////////////////////////////////////////////////
		// Other serialization-related implementations.
		////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateBackpointers(INRebindableParent parent)
		{
			// The parent is stored first, then the replicator is asked to update backpointers on
			// this object's members, passing this watermark as their parent.
			m_Parent = parent;
			NReflectorReplicator hReturn = new NReflectorReplicator();
			hReturn.UpdateBackpointers(this, this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearBackpointers()
		{
			// The backpointer is cleared, then the replicator clears backpointers on this object's
			// members.
			m_Parent = null;
			NReflectorReplicator hReturn = new NReflectorReplicator();
			hReturn.ClearBackpointers(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CreateNonSerializedObjects()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual INRebindableParent GetParent()
		{
			return m_Parent;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool CanConvertTo(Type parentType)
		{
			// The check climbs the parent chain one level per call and ends false at a root with
			// no parent.
			if (parentType.IsInstanceOfType(this))
			{
				return true;
			}
      
			if ((m_Parent != null) && m_Parent.CanConvertTo(parentType))
			{
				return true;
			}
      
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ConvertTo(Type parentType)
		{
			// The same climb as CanConvertTo, but it returns the matching object, or null when
			// nothing in the chain matches.
			if (parentType.IsInstanceOfType(this))
			{
				return this;
			}
      
			if ((m_Parent != null) && m_Parent.CanConvertTo(parentType))
			{
				return m_Parent.ConvertTo(parentType);
			}
      
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetEventDescription(int nID)
		{
			// Without a parent there is no list index to report, so the description is empty.
			if (m_Parent == null)
			{
				return "";
			}

			// The direct cast throws InvalidCastException when the parent is not an
			// NRebindableArrayList.
			NRebindableArrayList arrWatermarks = (NRebindableArrayList) m_Parent;
			StringBuilder szDescriptor = new StringBuilder();
	  
			szDescriptor.Append("<Watermark> <parameter value = \"");
			szDescriptor.AppendFormat("{0:}\"", arrWatermarks.LastIndexOf(this));
			szDescriptor.Append("/>\t</Watermark>");
	  
			return szDescriptor.ToString();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ChartElement GetChartElement()
		{
			return ChartElement.ceWatermark;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void GetObjectDescription(int nID, ref NObjectDescription objectDescription)
		{
			NRebindableArrayList arrWatermarks = m_Parent as NRebindableArrayList;

			objectDescription.m_Object = this;
			objectDescription.m_nChartElement = ChartElement.ceWatermark;

			objectDescription.m_arrIndices = new int[1];
			// The index is the watermark's position in its parent list, found with LastIndexOf.
			objectDescription.m_arrIndices[0] = arrWatermarks.LastIndexOf(this);
		}

		////////////////////////////////////////////////////////////////////////
		// Public properties
		////////////////////////////////////////////////////////////////////////
		[Description("The HorzAlign of the watermark"), Category("Position"), DefaultValue(HorzAlign.haCenter)]
		public HorzAlign			HorzAlign { get { return m_nHorzAlign; } set { m_nHorzAlign = value; } }
		[Description("The VertAlign of the watermark"), Category("Position"), DefaultValue(VertAlign.vaCenter)]
		public VertAlign			VertAlign { get { return m_nVertAlign; } set { m_nVertAlign = value; } }
		[Description("The horizontal position of the watermark"), Category("Position"), DefaultValue(50.0f)]
		public float				HorizontalMargin { get { return m_fHorizontalMargin; } set { m_fHorizontalMargin = value; } }
		[Description("The vertical position of the watermark"), Category("Position"), DefaultValue(50.0f)]
		public float				VerticalMargin { get { return m_fVerticalMargin; } set { m_fVerticalMargin = value; } }
		[Description("Whether or not the watermark will be displayed with custom size."), Category("Dimensions"), DefaultValue(false)]
		public bool UseCustomSize { get { return m_bUseCustomSize; } set { m_bUseCustomSize = value; } }
		[Description("The size of the watermark in pixels."), Category("Dimensions"), Editor(typeof(NSizeEditor), typeof(UITypeEditor))]
		public SizeF				CustomSize { get { return m_CustomSize; } set { m_CustomSize = value; } }
		/// <summary>
		/// Fill effect and frame live inside the backplane, which is the object actually drawn.
		/// </summary>
		[Description("Controls the fill effect applied on the watermark."), Category("Appearance")]
		public NFillEffect			FillEffect { get { return (NFillEffect)m_Backplane.m_FillEffect; } set { m_Backplane.m_FillEffect = value; } }
		[Category("Appearance"), Description("Controls the standard frame of the watermark."), Editor(typeof(NImageAndStandardFrameTypeEditor), typeof(UITypeEditor))]
		public NStandardFrame		StandardFrame { get { return (NStandardFrame)m_Backplane.m_StandardFrame; } set { m_Backplane.m_StandardFrame = value; } }
		[Description("Controls the Z posion of the watermark"), Category("Appearance"), DefaultValue(true)]
		public bool					AlwaysOnTop { get { return m_bAlwaysOnTop; } set { m_bAlwaysOnTop = value; } }
		[Description("Gives you access to the NInteractivity object associated with the watermark"), Category("Attributes")]
		public NInteractivity		Interactivity { get { return m_Interactivity; } set { m_Interactivity = value; } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Render(NGraphicsDeviceBase device)
		{
			// Size and origin are both derived from the surface dimensions, and the origin depends
			// on the size, so the size is computed first.
			Size szBounds = device.CameraSurfaceDimensions;
			SizeF szWatermark = GetWatermarkSize(szBounds, device);
			Point origin = GetOriginPoint(szBounds, szWatermark);

			// The event sink is set before the backplane is drawn, so the drawing is linked to
			// this watermark's interactivity with ID 0.
			device.SetEventSink(m_Interactivity, 0);
			device.BackplaneRenderer.Render(m_Backplane, new RectangleF((PointF)origin, szWatermark), 0.0f, false);
		}

		internal SizeF GetWatermarkSize(Size szBounds, NGraphicsDeviceBase device)
		{
			if (m_bUseCustomSize == true)
			{
				// The custom size is a percentage of the surface: 50 by 50 on an 800 by 600
				// surface gives 400 by 300.
				return new SizeF((m_CustomSize.Width * szBounds.Width) / 100.0f,
					(m_CustomSize.Height * szBounds.Height) / 100.0f);
			}
			else
			{
				return device.GetImageBestSize(m_Backplane.m_FillEffect);
			}
		}

		protected Point GetOriginPoint(Size szBounds, SizeF szWatermark)
		{
			// Left or top alignment leaves the offset at 0, so the margin point becomes the
			// top-left corner. Centre alignment subtracts half the size, and right or bottom
			// alignment subtracts the full size.
			float x = 0, y = 0;
			
			switch (m_nHorzAlign)
			{
				case HorzAlign.haCenter:
					x -= szWatermark.Width / 2.0f;
					break;
						
				case HorzAlign.haRight:
					x -= szWatermark.Width;
					break;
			}
			
			switch (m_nVertAlign)
			{
				case VertAlign.vaCenter:
					y -= szWatermark.Height / 2.0f;
					break;
						
				case VertAlign.vaBottom:
					y -= szWatermark.Height;
					break;
			}
			
			// With an 800 by 600 surface, a 400 by 300 watermark, centre alignment and 50 percent
			// margins, x = -200 + 400 = 200 and y = -150 + 300 = 150.
			x += (m_fHorizontalMargin * szBounds.Width) / 100.0f;
			y += (m_fVerticalMargin * szBounds.Height) / 100.0f;
			
			// The cast to int truncates toward zero, dropping any fractional pixel.
			return new Point((int)x, (int)y);
		}
	}
}
