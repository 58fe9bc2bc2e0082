/*
 * Describes a serializable backplane through designer-visible properties: visibility, shape style,
 * edge percent, inflation, standard frame, fill effect and shadow. ShowEditor opens a modal object
 * form on this instance, and on OK copies the form's output back through InitFromBackplane. That
 * copy clones the frames and re-initializes the existing fill and shadow objects instead of
 * replacing them. Drawing goes to the device's backplane renderer, while back-pointer upkeep and
 * non-serialized object creation go to NReflectorReplicator.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZenlaRen.Graphics2D;
using ZenlaRen.GraphicsCore;
using ZenlaRen.UIControls;
using ZenlaRen.Utility;

namespace ZenlaRen.Standard
{
	[Serializable]
	[Editor(typeof(ZenlaRen.Utility.NObjectEditor), typeof(UITypeEditor))]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class NBackplane  : NBackplaneBase
	{
		public NBackplane ()
		{
			// The default fill is white, and the standard frame type is chosen with no image
			// frame, so only m_StandardFrame holds a frame at first.
			m_FillEffect = new NFillEffect(System.Drawing.Color.White);
			m_Shadow = new NShadow();
			m_StandardFrame = new NStandardFrame();
			m_FrameType = FrameType.ftStandard;
			m_ImageFrame = null;

			m_bVisible = true;
			m_nStyle = BackplaneStyle.bsRectangle;
			// The default style is a plain rectangle, so this edge size matters only once Style is
			// switched to a smooth or cut edge shape.
			m_nEdgePercent = 20;
			
			// The default inflation is one unit on each axis, which the Inflate description gives
			// in pixels.
			m_Inflate = new System.Drawing.SizeF(1,1);
		}

		/// <summary>
		/// The parent link is excluded from serialization, so it is null after deserialization
		/// until SetParent assigns it again.
		/// </summary>
		[NonSerialized]
		ZenlaRen.Utility.INRebindableParent m_Parent = null;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateBackpointers(ZenlaRen.Utility.INRebindableParent parent)
		{
			// A new replicator is created on each call, and none is kept between calls.
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.UpdateBackpointers(this, parent);			
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ClearBackpointers()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.ClearBackpointers(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateNonSerializedObjects()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects(this);
		}

		#region INParentable - serialization support

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ZenlaRen.Utility.INRebindableParent GetParent()
		{
			return m_Parent;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		#endregion
		#region Properties
		/// <summary>
		/// Controls the visibility of the back plane.
		/// </summary>
		[Category("General"),
		Description("Controls the visibility of the back plane.")]
		public bool Visible
		{
			get {return m_bVisible;}
			set {m_bVisible = value;}
		}
		/// <summary>
		/// Defines the style of the backplane.
		/// </summary>
		[Category("General"),
		Description("Defines the style of the backplane.")]
		public BackplaneStyle Style
		{
			get {return m_nStyle;}
			set {m_nStyle = value;}
		}
		/// <summary>
		/// Controls the edge size of the smooth edge or cut edge rectangle.
		/// </summary>
		[Category("General"),
		Description("Controls the edge size of the smooth edge or cut edge rectangle.")]
		public int EdgePercent
		{
			get {return m_nEdgePercent;}
			set {m_nEdgePercent = value;}
		}
		/// <summary>
		/// Inflates the backplane dimensions in pixels.
		/// </summary>
		[Category("General"),
		Description("Inflates the backplane dimensions in pixels."),
		Editor(typeof(ZenlaRen.GraphicsCore.NSizeEditor), typeof(UITypeEditor))]
		public SizeF Inflate
		{
			get {return m_Inflate;}
			set {m_Inflate = value;}
		}

		/// <summary>
		/// Controls the standard frame of the backplane.
		/// </summary>
		[Category("Appearance"), 
		Description("Controls the standard frame of the backplane."),
		Editor(typeof(NImageAndStandardFrameTypeEditor), typeof(UITypeEditor))]
		public ZenlaRen.Standard.NStandardFrame StandardFrame
		{
			// The getter casts the base-typed field to NStandardFrame, so it throws
			// InvalidCastException if another NStandardFrameBase subtype was stored there.
			get { return (NStandardFrame)m_StandardFrame; }
			set { m_StandardFrame = value; }
		}
		/// <summary>
		/// The fill effect applied on the backplane.
		/// </summary>
		[Category("Appearance"),Description("The fill effect applied on the backplane.")]
		public ZenlaRen.Standard.NFillEffect FillEffect
		{
			get {return (NFillEffect)m_FillEffect;}
			set {m_FillEffect = value;}
		}
		/// <summary>
		/// Controls the shadow of the backplane.
		/// </summary>
		[Category("Appearance"), Description("Controls the shadow of the backplane.")]
		public ZenlaRen.Standard.NShadow Shadow
		{
			get {return (NShadow)m_Shadow;}
			set {m_Shadow = value;}
		}
		#endregion
		#region Public Methods
		public bool ShowEditor()
		{		
			// WinForms honors Location only with FormStartPosition.Manual, so the point (0,0) has
			// no effect at the default window location.
			return ShowEditor(FormStartPosition.WindowsDefaultLocation, new Point(0,0));
		}
		public bool ShowEditor(FormStartPosition startPosition, Point location)
		{		
			// The form gets this instance as input. On OK its m_ObjectOut is copied into this
			// instance and true is returned; any other dialog result returns false without
			// copying.
			NObjectForm objectForm = new NObjectForm(true);
			objectForm.m_ObjectIn = this;
			objectForm.StartPosition = startPosition;		
			objectForm.Location = location;		
			if (objectForm.ShowDialog() == DialogResult.OK)
			{
				InitFromBackplane((NBackplane)objectForm.m_ObjectOut);
				return true;
			}
			return false;
		}		
		public void InitFromBackplane(NBackplane backplane)
		{
			// A null source leaves every field unchanged.
			if (backplane == null)
				return;
			m_bVisible = backplane.m_bVisible;
			m_nEdgePercent = backplane.m_nEdgePercent;
			m_Inflate = backplane.m_Inflate;
			m_nStyle = backplane.m_nStyle;
			m_FrameType = backplane.m_FrameType;
			// Both frames are cleared first, so a null frame in the source stays null here.
			// Non-null frames are replaced by the source's Clone result rather than its reference.
			// The fill and shadow objects are then kept and re-initialized from the source's.
			m_StandardFrame = null;
			m_ImageFrame = null;
			if (backplane.m_StandardFrame != null )
				m_StandardFrame = (NStandardFrameBase)backplane.m_StandardFrame.Clone();
			if (backplane.m_ImageFrame  != null)
				m_ImageFrame = (NImageFrameBase)backplane.m_ImageFrame.Clone();
			((NFillEffect)m_FillEffect).InitFromFillEffect((NFillEffect)backplane.m_FillEffect);
			((NShadow)m_Shadow).InitFromShadow(backplane.Shadow);
		}

		#endregion


		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Render2D(NGraphicsDeviceBase device, RectangleF rcBounds)
		{
			// Renders at depth 0, while Render passes the caller's Z value.
			device.BackplaneRenderer.Render(this, rcBounds, 0, false);		
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Render(NGraphicsDeviceBase device, RectangleF rcBounds, float fZ)
		{
			device.BackplaneRenderer.Render(this, rcBounds, fZ, false);		
		}
	}
}
