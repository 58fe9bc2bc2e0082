/*
 * Abstract base for diagram objects. It holds bounds, visibility, selection and hover flags, an
 * identifier and the interactive appearance, and binds the object to its document.
 * UpdateBackpointers must run once a parent is set: it finds the owning NDocument up the parent
 * chain, attaches the document's mapper to the bounds and creates the history stub that the
 * Visible and Selectable setters use. OnFieldChange, OnStateChange, OnNestedStateChange and the
 * Hover setter all end in OnAfterFieldChange. That method marks the object dirty and invalidates
 * its dirty rectangle; for layout changes it also regenerates paths and starts a cascade update.
 * ActivateInteractiveAppearance chooses the fill and border for painting from the hover and
 * selection state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using ZenlaRen.Graphics2D;
using ZenlaRen.Geometry;
using ZenlaRen.History;
using ZenlaRen.Utility;
using ZenlaRen.Standard;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram
{
	[Serializable]
	public abstract class NVisualObject : INRebindable, INRebindableParent, INTrackerTarget, INHistoryTarget, INCascadeUpdateParticipant, INTextProvider, ICloneable
	{
		internal bool										m_bSelectable;
		internal bool										m_bVisible;

		internal NInteractiveAppearance						m_InteractiveAppearance;	

		/// <summary>
		/// Bounds are kept in model coordinates and mirrored into view coordinates through the
		/// document's mapper. UpdateBackpointers, OnFieldChange, OnStateChange and
		/// OnTransformationChanged refresh the view side.
		/// </summary>
		[NContextField]
		internal NMVRectangle								m_Bounds;
		/// <summary>
		/// Area added to the document manager's invalid region on each OnAfterFieldChange;
		/// Translate shifts it by the view deltas so it follows the object.
		/// </summary>
		[NContextField]
		internal RectangleF									m_DirtyRect;
		[NContextField]
		internal Guid										m_UID;

		/// <summary>
		/// Set to true by the constructor and by every OnAfterFieldChange call; it is not
		/// serialized.
		/// </summary>
		[NonSerialized, NContextField]
		internal bool										m_bDirty;
		[NonSerialized, NContextField]
		internal bool										m_bSuspendCascadeUpdate;
		/// <summary>
		/// Null from construction until UpdateBackpointers creates it, so the Visible and
		/// Selectable setters can't be used before the object is bound.
		/// </summary>
		[NonSerialized, NContextField]
		internal NDocumentHistoryTargetStub					m_HistoryStub;

		[NonSerialized]
		internal bool										m_bSelected;
		[NonSerialized]
		internal bool										m_bHover;
		[NonSerialized]
		internal NDocument									m_Document;			
		[NonSerialized]
		internal NTrackerBase								m_Tracker;
		/// <summary>
		/// Parent link that ConvertTo and CanConvertTo follow upward to reach the owning document;
		/// ClearBackpointers sets it to null.
		/// </summary>
		[NonSerialized]
		internal INRebindableParent							m_Parent;

		/// <summary>
		/// Each new object gets a fresh GUID and starts visible, selectable and dirty but unbound,
		/// so members that use m_Document must wait for UpdateBackpointers.
		/// </summary>
		internal NVisualObject()
		{
			m_bVisible					=	true;
			m_UID						=	Guid.NewGuid();	
			m_Bounds					=	new NMVRectangle();
			m_DirtyRect					=	RectangleF.Empty;
			m_bDirty					=	true;
			m_bSuspendCascadeUpdate		=	false;
			m_bSelectable				=	true;
			m_bSelected					=	false;
			m_bHover					=	false;
			m_HistoryStub				=	null;
			m_InteractiveAppearance		=	new NInteractiveAppearance( "m_InteractiveAppearance" );
		}
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		OnStartTracking( int index, PointF pt ) {}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		OnTracking( bool bFirst, int index, PointF pt ) {}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		OnEndTracking( int index, PointF pt ) {}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		SetTracker( NTrackerBase tracker )
		{
			m_Tracker	=	tracker;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual NTrackerBase	GetTracker()
		{
			return m_Tracker;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool		GetCursor( int index, PointF point, ref Cursor cursor ) 
		{
			return false;
		}
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void				UpdateBackpointers( INRebindableParent parent )
		{
			m_Parent		=	parent;
			m_Document		=	(NDocument)m_Parent.ConvertTo( typeof(NDocument) );
			m_Bounds.m_Mapper	=	m_Document.m_Mapper;
			m_Bounds.UpdateViewFromModel();
			NReflectorReplicator	replicator  = new NReflectorReplicator();
			replicator.UpdateBackpointers( this, this );
			m_HistoryStub	=	new NDocumentHistoryTargetStub( m_Document.m_History, m_Document, this );
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void				ClearBackpointers()
		{
			m_Parent		=	null;
			m_Document		=	null;

			NReflectorReplicator	replicator  = new NReflectorReplicator();
			replicator.ClearBackpointers( this );
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void				CreateNonSerializedObjects()
		{
			NReflectorReplicator	replicator  = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects( this );
		}
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual INRebindableParent		GetParent() { return m_Parent; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void				SetParent( INRebindableParent parent ) { m_Parent = parent; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool				CanConvertTo( Type parentType )
		{
			if( parentType.IsInstanceOfType( this ) )	return true;
			if( m_Parent != null && m_Parent.CanConvertTo( parentType ) )	return true;
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object			ConvertTo( Type parentType )
		{
			if( parentType.IsInstanceOfType( this ) ) return this;
			if( m_Parent != null ) return m_Parent.ConvertTo( parentType );
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void OnFieldChange( string fieldName, FieldCategoryMask change )
		{
			if( fieldName == "m_Bounds" )
			{
				m_Bounds.UpdateMeasurementUnit( m_Document.m_MeasurementUnit, m_Document.m_Manager.m_UnitConverter );
				m_Bounds.UpdateViewFromModel();
			}
			OnAfterFieldChange( change );
		}	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void OnNestedFieldChange( string fieldName, string[] nestedObjectPath )
		{
			OnNestedStateChange( nestedObjectPath );
		}	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void OnStateChange()
		{
			m_Bounds.UpdateMeasurementUnit( m_Document.m_MeasurementUnit, m_Document.m_Manager.m_UnitConverter );
			m_Bounds.UpdateViewFromModel();

			m_InteractiveAppearance.m_SelectedFillEffect.m_nFastKey = 0;
			m_InteractiveAppearance.m_HoverFillEffect.m_nFastKey = 0;
			m_InteractiveAppearance.UpdateBackpointers( this );

			OnAfterFieldChange( FieldCategoryMask.LayoutChange );
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void OnNestedStateChange( string[] nestedObjectPath )
		{
			if( nestedObjectPath[0] == "m_InteractiveAppearance" )
			{
				m_InteractiveAppearance.m_SelectedFillEffect.m_nFastKey = 0;
				m_InteractiveAppearance.m_HoverFillEffect.m_nFastKey = 0;
				m_InteractiveAppearance.UpdateBackpointers( this );
			}
			OnAfterFieldChange( FieldCategoryMask.AppearanceChange );
		}
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Guid				GetGUID() { return m_UID; }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		OnAfterAdd()
		{
			CreateNonSerializedObjects();
			OnStateChange();
			
			m_Document.m_Selection.Select( this, false );
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		OnBeforeDelete()
		{
			Selected	=	false;
		}
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		OnCascadeUpdate( NCascadeUpdateInfo updateInfo )
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		CascadeUpdate( NCascadeUpdateInfo updateInfo )
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		StartCascadeUpdate()
		{
			if( m_bSuspendCascadeUpdate )	return;
			NCascadeUpdateInfo	updateInfo	=	new NCascadeUpdateInfo( this );
			CascadeUpdate( updateInfo );
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		SuspendCascadeUpdate( bool bSuspend )
		{
			m_bSuspendCascadeUpdate	=	bSuspend;
		}
		///////////////////////////////////////////////////////////////////////////////
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string BoxText { get{ return "";} set{ } }
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void		ApplyTextBoxProps( TextBox textBox ) { }
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool		AutoResize { get { return false; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual RectangleF GetTextBounds( String text ) { return RectangleF.Empty; }
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Clone()
		{
			NReflectorReplicator	replicator	=	new NReflectorReplicator();
			NVisualObject clone = (NVisualObject)replicator.Replicate( this );
			clone.UpdateBackpointers( m_Parent );
			return clone;
		}
		///////////////////////////////////////////////////////////////////////////////
		[Description("Gives you access to the bounds of the object in model coordinates")]
		[Category("Location and Size")]
		public virtual RectangleF		Bounds	
		{
			get
			{
				return m_Bounds.Model;
			}
			set
			{
			}
		}	
		[Category("Selection"), Description("Specifies whether the object is selected"), Browsable(false)]
		public virtual bool				Selected { get { return m_bSelected; } set {}}
		/// <summary>
		/// Throws before UpdateBackpointers has run, because m_HistoryStub is still null.
		/// </summary>
		[Category("Appearance"), Description("Controls the visibility of the object"), DefaultValue(true)]
		public bool						Visible {	get { return m_bVisible; } set { m_HistoryStub.UpdateField( m_bVisible, value, "m_bVisible", FieldCategoryMask.AppearanceChange ); } }
		/// <summary>
		/// An unchanged value returns early; clearing the flag deselects the object first, then
		/// records the change through the history stub.
		/// </summary>
		[Category("Permissions"), Description("Determines whether this object can be selected or not"), DefaultValue(true)]
		public virtual bool				Selectable	{ get { return m_bSelectable; } set { if( value == m_bSelectable ) return; if( !value ) Selected = false; m_HistoryStub.UpdateField( m_bSelectable, value, "m_bSelectable", FieldCategoryMask.AppearanceChange ); } }
		/// <summary>
		/// Setting copies the given appearance into the existing instance instead of replacing the
		/// reference.
		/// </summary>
		[Description("Controls the appearance of the object when it is selected or hovered"), Category("Appearance")]
		public NInteractiveAppearance InteractiveAppearance { get{ return m_InteractiveAppearance; } set{ m_InteractiveAppearance.InitFromInteractiveAppearance( value ); } }
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public ZenlaRenGraphicsDeviceGDI	Device { get{ return m_Document.m_Device; } }
		[Browsable(false)]
		public Guid							UID { get{ return m_UID; } }
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void						GenerateNewUID() { m_UID	=	Guid.NewGuid(); }

		internal virtual bool			Hover		
		{
			get
			{
				return m_bHover;
			}
			set
			{
				// Equal values return early, so repeated hover updates request no redraw.
				if( m_bHover == value ) return;
				m_bHover	=	value;
				OnAfterFieldChange( FieldCategoryMask.AppearanceChange );
			}
		}
		internal virtual void			RegeneratePaths() {}
		internal virtual void			Paint( RenderPass pass, bool bSmartPaint ){}
		/// <summary>
		/// Moves the bounds by the translate info, offsets the dirty rectangle by the view deltas
		/// only, and moves the tracker if one is attached.
		/// </summary>
		internal virtual void			Translate( NMVTranslateInfo info )
		{
			m_Bounds.Translate( info );
			m_DirtyRect.Offset( info.m_dxView, info.m_dyView );
			if( GetTracker() != null )
				GetTracker().Translate( info );
		}
	
		internal virtual void			OnTransformationChanged()
		{
			m_Bounds.UpdateViewFromModel();
		}
		internal virtual void			OnMeasurementUnitChanged( NMeasureUnitConverter conv )
		{
			m_Bounds.OnMeasurementUnitChanged( conv );
		}
		internal virtual void			OnAfterFieldChange( FieldCategoryMask change )
		{
			m_bDirty	=	true;
			// Selection is cleared with m_bSelectable briefly set to true and then restored, so
			// overrides of Selected that check selectability see the object as selectable while
			// clearing it.
			if( !m_bSelectable && m_bSelected )
			{
				m_bSelectable	=	true;
				Selected		=	false;
				m_bSelectable	=	false;
			}
			// On a layout change the dirty rectangle is accumulated before RegeneratePaths and
			// again after it, so if an override changes m_DirtyRect both the old and the new areas
			// are invalidated. An AppearanceChange accumulates it once and skips regeneration and
			// cascading.
			bool	bLayoutChange		=	(change & FieldCategoryMask.LayoutChange) != 0 ? true : false;
			if( bLayoutChange )
			{
				m_Document.m_Manager.AccumulateInvalidRect( m_DirtyRect );
				RegeneratePaths();
			}
			m_Document.m_Manager.AccumulateInvalidRect( m_DirtyRect );
			if( bLayoutChange ) StartCascadeUpdate();
		}

		/// <summary>
		/// lp is activated in line slot 1 first, then a fill and slot-0 line properties are chosen
		/// by state. Hover wins over selection, and each state applies only when its change mode is
		/// not None. Appearance swaps both fill and border, Border keeps fe, and FillEffect keeps
		/// lp. A mode outside these three activates no fill and no slot-0 lines.
		/// </summary>
		internal virtual void	ActivateInteractiveAppearance( NFillEffect fe, NLineProperties lp )
		{
			m_Document.m_Device.ActivateLineProperties( lp, 1 );
			if( m_bHover && m_InteractiveAppearance.m_HoverAppearanceChange != ObjectAppearanceChange.None )
			{
				switch(m_InteractiveAppearance.m_HoverAppearanceChange)
				{
					case ObjectAppearanceChange.Appearance:
						m_Document.m_Device.ActivateFillEffect( m_InteractiveAppearance.m_HoverFillEffect );
						m_Document.m_Device.ActivateLineProperties( m_InteractiveAppearance.m_HoverBorder, 0 );
						break;
					case ObjectAppearanceChange.Border:
						m_Document.m_Device.ActivateFillEffect( fe );
						m_Document.m_Device.ActivateLineProperties( m_InteractiveAppearance.m_HoverBorder, 0 );
						break;
					case ObjectAppearanceChange.FillEffect:
						m_Document.m_Device.ActivateFillEffect( m_InteractiveAppearance.m_HoverFillEffect );
						m_Document.m_Device.ActivateLineProperties( lp, 0 );
						break;
				}
			}
			else if( m_bSelected && m_InteractiveAppearance.m_SelectedAppearanceChange != ObjectAppearanceChange.None )
			{
				switch(m_InteractiveAppearance.m_SelectedAppearanceChange)
				{
					case ObjectAppearanceChange.Appearance:
						m_Document.m_Device.ActivateFillEffect( m_InteractiveAppearance.m_SelectedFillEffect );
						m_Document.m_Device.ActivateLineProperties( m_InteractiveAppearance.m_SelectedBorder, 0 );
						break;
					case ObjectAppearanceChange.Border:
						m_Document.m_Device.ActivateFillEffect( fe );
						m_Document.m_Device.ActivateLineProperties( m_InteractiveAppearance.m_SelectedBorder, 0 );
						break;
					case ObjectAppearanceChange.FillEffect:
						m_Document.m_Device.ActivateFillEffect( m_InteractiveAppearance.m_SelectedFillEffect );
						m_Document.m_Device.ActivateLineProperties( lp, 0 );
						break;
				}
			}
			else
			{
				m_Document.m_Device.ActivateFillEffect( fe );
				m_Document.m_Device.ActivateLineProperties( lp, 0 );
			}
		}

		internal virtual void OnAfterEntityClone()
		{
		}
		///////////////////////////////////////////////////////////////////////////////
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool			HitTest( PointF pt );
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool			HitTest( RectangleF rect );
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool			ShowEditor();
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void			Delete();
		///////////////////////////////////////////////////////////////////////////////
        internal static bool            MaskIncludesNodes( VisualObjectMask mask )                      { return (mask&VisualObjectMask.Node) != 0 || (mask&VisualObjectMask.All) != 0; }
        internal static bool            MaskIncludesLinks( VisualObjectMask mask )                      { return (mask&VisualObjectMask.Link) != 0 || (mask&VisualObjectMask.All) != 0; }
        internal static bool            MaskIncludesConnectors( VisualObjectMask mask )                 { return (mask&VisualObjectMask.Connector) != 0 || (mask&VisualObjectMask.All) != 0; }
		///////////////////////////////////////////////////////////////////////////////
		internal static bool			IsMaskComposite( VisualObjectMask mask ) 
        {
           return ( mask == VisualObjectMask.Connector ||
                    mask == VisualObjectMask.Link      ||
                    mask == VisualObjectMask.Node )
                  ? false : true;
        }

	}
	
}
