/*
 * Holds a document's view settings (view style, zoom percent, ruler and status bar visibility) and
 * rebuilds the model-to-view mapping whenever one of them changes. Custom serialization writes
 * just those four values under short keys; the zoom factor, margin flag and reentrancy counter are
 * transient, and the document, page and manager references are restored from the parent by
 * UpdateBackpointers. Setters notify the document and call UpdateTransformations, which recomputes
 * the zoom factor, then the mapping rectangles, then the mappers, handing work to the page in Page
 * style, and finally fires the document's transformation-change event. Back pointers must be bound
 * before any setter, Reset or update runs, since they dereference the document and page.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using ZenlaRen.Geometry;
using ZenlaRen.UIControls.Rulers;
using ZenlaRen.Utility;
using System.Runtime.Serialization;


namespace ZenlaRen.Diagram
{
	// =====================================
	//	class NView
	// =====================================
	[Serializable]
	[Editor( typeof( NViewEditor ), typeof( UITypeEditor ) )]
	public class NView : ICloneable, ISerializable, INRebindable
	{								
		//------------- Persistent fields

		internal ViewStyle 				m_ViewStyle;

		/// <summary>
		/// Zoom in percent; in Normal style UpdateZoomFactor divides it by 100 to get
		/// m_fZoomFactor.
		/// </summary>
		internal float					m_fZoomPercent;
	
		internal bool					m_bRulers;				// paint rulers ?
		internal bool					m_bStatusBar;			// paint statusbar ?

		//------------- Transient fields

		// updated on the fly
		[NonSerialized] [NChildFieldAttribute()] internal float 		m_fZoomFactor;

		[NonSerialized] [NChildFieldAttribute()] internal bool 			m_bPaintMargin;
		[NonSerialized] [NChildFieldAttribute()] internal bool			m_bUpdateRulers;			// update rulers on mapping change ?	
		/// <summary>
		/// While nonzero, UpdateTransformations returns at once; UpdateFromRulers and
		/// UpdateTransformations itself raise it around their work.
		/// </summary>
		[NonSerialized] [NChildFieldAttribute()] internal int 			m_nStopUpdateTransformations;	// to avoid reentrancy

		[NonSerialized] internal NDocument					m_Document;
		[NonSerialized] internal NPage						m_Page;
		[NonSerialized] internal NDocumentManager			m_Manager;

		[NonSerialized] internal INRebindableParent			m_Parent;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public NView()
		{
			m_ViewStyle = ViewStyle.Normal;
			
			// Factor and percent start consistent: 100 percent equals a factor of 1.
			m_fZoomFactor		= 1;	//100%
			m_fZoomPercent		= 100;

			m_bRulers = true;
			m_bPaintMargin		= false;
			m_bUpdateRulers	 = true;	// update rulers on mapping change ?	
			m_nStopUpdateTransformations = 0;

			m_bStatusBar = true;	
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Clone() 
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			NView clone = (NView)replicator.Replicate(this);

			// The clone is rebound to the same parent at once, so its document, page and manager
			// references are usable right away.
			clone.UpdateBackpointers(this.m_Parent);
			
			return clone;
		}

		//-----------------------------------------
		//		Serialization
		//-----------------------------------------

		[EditorBrowsable(EditorBrowsableState.Never)]
		public NView( SerializationInfo info, StreamingContext context )
		{			
			// Keys must match GetObjectData; fields not read here, such as the zoom factor and
			// m_bUpdateRulers, start at their type defaults (0 and false) rather than the values
			// set by the parameterless constructor.
			m_ViewStyle = (ViewStyle)info.GetInt32("vs");
			m_fZoomPercent	= info.GetSingle("zp");

			m_bRulers	= info.GetBoolean("sr");
			m_bStatusBar	= info.GetBoolean("ss");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{			
			info.AddValue("vs", (int)m_ViewStyle);
			info.AddValue("zp", m_fZoomPercent);

			info.AddValue("sr", m_bRulers);
			info.AddValue("ss", m_bStatusBar);
		}

		//---------------------------------------------------------
		//	Rebinding support
		//---------------------------------------------------------

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent		= parent;

			// Page and manager are read off the document, so the document must already hold them.
			m_Document		= (NDocument)m_Parent.ConvertTo(typeof(NDocument));
			m_Page			= m_Document.m_Page;
			m_Manager		= m_Document.m_Manager;
		}
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ClearBackpointers()
		{
			m_Parent		= null;

			// Page and manager references are left in place.
			m_Document		= null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CreateNonSerializedObjects()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects(this);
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

		//------------------------------------------
		//		Set Get of properties
		//------------------------------------------

		[Category("View Components"),
		Description("Controls the visibility of the rulers when the document is displayed")]
		public bool ShowRulers
		{
			get { return m_bRulers;}

			set
			{
				// Returning on an unchanged value avoids firing the view-component event and a
				// full transformation rebuild.
				if (m_bRulers == value) return;

				m_bRulers = value;
				m_Document.FireUpdateViewComponents();
				UpdateTransformations();
			}
		}
		
		[Category("View Components"),
		Description("Controls the visibility of the status bar when the document is displayed")]
		public bool ShowStatusBar
		{
			get { return m_bStatusBar;}

			set
			{
				if (value == m_bStatusBar) return;

				m_bStatusBar = value;
				m_Document.FireUpdateViewComponents();
				UpdateTransformations();
			}
		}
		
		[Category("General"),
		Description("Determines the view style")]
		public ViewStyle ViewStyle 
		{
			get { return m_ViewStyle;}

			set 
			{
				if (m_ViewStyle == value) return;
				m_ViewStyle = value;
				UpdateTransformations();
			}
		}

		[Category("General"),
		Description("Controls the zoom percent")]
		public float Zoom
		{
			get { return m_fZoomPercent;}

			set
			{
				// No equality check here: assigning the same zoom still rebuilds the
				// transformations and fires the change event.
				m_fZoomPercent = value;
				UpdateTransformations();
			}
		}

		public void Reset()
		{
			m_ViewStyle = ViewStyle.Normal;
			
			m_bRulers			= true;
			m_bStatusBar		= true;
			m_fZoomFactor		= 1;	//100%
			m_fZoomPercent		= 100;

			// Reset assigns fields directly rather than through the setters, so it fires both
			// notifications itself, even when nothing changed.
			m_Document.FireUpdateViewComponents();
			UpdateTransformations();
		}		

		//--------------------------------
		//		Paint
		//--------------------------------

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Paint( Graphics g )
		{		
			// The flag is true only between StartPaintMargin and EndPaintMargin.
			if (!m_bPaintMargin) return;
			
			Rectangle	rect = Rectangle.Ceiling(g.VisibleClipBounds);
			Pen pen = new Pen(SystemColors.WindowText);
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

			pen.Dispose();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void StartPaintMargin(Graphics g, RulerEventArgs e)
		{
			m_bPaintMargin = true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndPaintMargin()
		{
			m_bPaintMargin = false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateTransformations()
		{
			if (m_nStopUpdateTransformations != 0)
				return;
			
			// Nested calls made during the three steps return early; the counter drops before the
			// event fires, so handlers may start a fresh update.
			m_nStopUpdateTransformations++;			// anti-reentrancy

			// Order matters: Normal-style view rectangles multiply by the zoom factor, and mappers
			// are rebuilt from those rectangles.
			UpdateZoomFactor();
			UpdateMappingRectangles();
			UpdateMappersAndDevices();			
			
			m_nStopUpdateTransformations--;
			m_Document.FireTransformationChange();

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateFromRulers(RulerEventArgs e)
		{
			// Suppresses updates while the document or page absorbs the ruler change, then
			// performs one full update and refreshes the manager.
			m_nStopUpdateTransformations++;			// anti-reentrancy

			// Styles other than Normal and Page pass the ruler change to nobody.
			switch(m_ViewStyle)
			{
				case ViewStyle.Normal:	m_Document.UpdateFromRulers(e);
										break;

				case ViewStyle.Page:	m_Document.m_Page.UpdateFromRulers(e);
										break;

			}
			
			m_nStopUpdateTransformations--;
			UpdateTransformations();

			m_Document.m_Manager.Refresh();

		}

		internal void UpdateZoomFactor()
		{
			switch(m_ViewStyle)
			{				
				//normal view
				case ViewStyle.Normal:	m_fZoomFactor = m_fZoomPercent / 100;
										break;

				//page view
				case ViewStyle.Page:	m_Page.UpdateZoomFactor();
										break;
			}
		}

		internal void UpdateMappingRectangles()
		{	
			// model rect
			m_Document.m_mvRect.m_Model = new NGRectangle( m_Document.m_Bounds.Location, m_Document.m_Bounds.Size); 

			switch(m_ViewStyle)
			{				
				//normal view
				case ViewStyle.Normal:	// view rect
										float unitsPerPixelX = 0, unitsPerPixelY = 0;
										m_Document.m_Manager.m_UnitConverter.GetScalingToPixels(m_Document.m_MeasurementUnit, ref unitsPerPixelX, ref unitsPerPixelY);
										// Example: bounds of 200 by 100, zoom factor 1.5 and
										// scaling values of 2 on both axes give a view rectangle
										// of 600 by 300 at the origin.
										m_Document.m_mvRect.m_View = new NGRectangle(0, 0, m_Document.m_Bounds.Width*m_fZoomFactor*unitsPerPixelX,  m_Document.m_Bounds.Height*m_fZoomFactor*unitsPerPixelY);
										break;

				//page view
				case ViewStyle.Page:	m_Page.UpdateMappingRectangles();
										break;
			}
		}
		
		internal void UpdateMappersAndDevices()
		{
			// Painting is switched off on both page and document before the rebuild; this method
			// does not switch it back on.
			m_Page.m_bCanPaint		= false;
			m_Document.m_bCanPaint	= false;

			// do document first
			m_Document.UpdateMappersAndDevices();

			// Page style also rebuilds the page's mappers after the document's; Normal style uses
			// only the document's.
			switch(m_ViewStyle)
			{
				case ViewStyle.Page:	m_Page.UpdateMappersAndDevices();
										break;

			}
		}
	}
}
