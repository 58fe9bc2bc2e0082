using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections;

using ZenlaRen.Utility;
using ZenlaRen.Diagram.WinForm;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// This class provides visual object selection. There are three kind of visual objects:
	/// Nodes, Links, and Connectors.
	/// </summary>
	[Serializable]
	public class NSelection : ICloneable, ISerializable, INRebindable
	{
#region Fields

		internal bool m_bEnable;
		internal bool m_bEnableMultipleSelection;
		internal bool m_bAutoSelectConnectors;
		/// <summary>
		/// Nesting depth for FireBatchStart and FireBatchEnd; the start and end events fire only
		/// when the depth moves between zero and one.
		/// </summary>
		internal int m_nBatchNestedCount;
		/// <summary>
		/// Cleared during batch selects and deselects so per-object handlers can skip slave updates
		/// until the batch finishes.
		/// </summary>
		[NonSerialized] internal bool m_bUpdateSlaveObjects;
		/// <summary>
		/// These lists hold selection order per kind, with the most recent object at the end, and
		/// are rebuilt empty rather than serialized.
		/// </summary>
		[NonSerialized] internal ArrayList m_arrLastShape;
		[NonSerialized] internal ArrayList m_arrLastLink;
		[NonSerialized] internal ArrayList m_arrLastConnector;
		[NonSerialized] internal NDocumentManager m_Manager;
		[NonSerialized] internal NDocument m_Document;
		[NonSerialized] internal INRebindableParent m_Parent;

		/// <summary>
		/// Intended for internal use, do not use.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public NSelection()
		{
			m_bEnable                  = true;
			m_bEnableMultipleSelection = true;
			m_bAutoSelectConnectors    = true;
			m_bUpdateSlaveObjects      = true;
			m_arrLastShape       = new ArrayList();
			m_arrLastLink        = new ArrayList();
			m_arrLastConnector   = new ArrayList();
			m_nBatchNestedCount  = 0;
		}

#endregion Fields
#region Events

		VisualObjectEventHandler m_EventObjectSelected;
		VisualObjectEventHandler m_EventObjectDeselected;
		EventHandler m_EventBatchSelectionStart;
		EventHandler m_EventBatchSelectionEnd;

		/// <summary>
		/// This event is raised when a visual object gets selected.
		/// </summary>
		public event VisualObjectEventHandler ObjectSelected
		{
			add { m_EventObjectSelected += value; }
			remove { m_EventObjectSelected -= value; }
		}

		/// <summary>
		/// This event is raised when a visual object gets deselected.
		/// </summary>
		public event VisualObjectEventHandler ObjectDeselected
		{
			add { m_EventObjectDeselected += value; }
			remove { m_EventObjectDeselected -= value; }
		}

		/// <summary>
		/// This event is raised when a group selection process starts.
		/// </summary>
		public event EventHandler BatchSelectionStart
		{
			add { m_EventBatchSelectionStart += value; }
			remove { m_EventBatchSelectionStart -= value; }
		}

		/// <summary>
		/// This event is raised when a group selection process ends.
		/// </summary>
		public event EventHandler BatchSelectionEnd
		{
			add { m_EventBatchSelectionEnd += value; }
			remove { m_EventBatchSelectionEnd -= value; }
		}

#endregion Events
#region Public Methods

		/// <summary>
		/// Intended for internal use, do not use.
		/// </summary>
		public object Clone()
		{
			NReflectorReplicator rep = new NReflectorReplicator();
			NSelection newSel = (NSelection)rep.Replicate(this);
			// The replica's back-pointers are bound to this instance's parent, so the copy reads
			// and changes the same document.
			newSel.UpdateBackpointers(m_Parent);
			return newSel;
		}

		// For ISerializable ##################################################

		/// <summary>
		/// Intended for internal use, do not use.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public NSelection(SerializationInfo info, StreamingContext context)
		{
			// The last-selected lists and the slave update flag are not serialized, so they are
			// rebuilt here; only the three flags come from the stream.
			m_arrLastShape       = new ArrayList();
			m_arrLastLink        = new ArrayList();
			m_arrLastConnector   = new ArrayList();
			m_bUpdateSlaveObjects = true;

			m_bEnable              = info.GetBoolean("e");
			m_bEnableMultipleSelection = info.GetBoolean("ems");
			m_bAutoSelectConnectors    = info.GetBoolean("asc");
		}

		/// <summary>
		/// Intended for internal use, do not use.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("e", m_bEnable);
			info.AddValue("ems", m_bEnableMultipleSelection);
			info.AddValue("asc", m_bAutoSelectConnectors);
		}

#endregion Public Methods
#region Selection methods

		/// <summary>
		/// Gets the selected visual objects.
		/// </summary>
		/// <param name="mask">
		/// A VisualObjectMask value that indicates the type(s) of visual object that want to be returned.
		/// </param>
		/// <remarks>
		/// This method retrieves an ArrayList object that contains the currently selected visual objects into
		/// the NDocument object that owns this NSelection object. When this method is called you can pass a 
		/// VisualObjectMask value that specifies the type of object to work with. A mask like ZenlaRen.Node |
		/// ZenlaRen.Link, restricts the visual objects to retrieve.
		/// </remarks>
		public ArrayList GetSelected(VisualObjectMask mask)
		{
			// A None mask returns null rather than an empty list, so callers must check for null.
			if ( mask == VisualObjectMask.None ) return null;

			ArrayList arrSel = new ArrayList();
			ArrayList arrObjects = m_Document.GetObjects(mask);

			foreach( NVisualObject obj in arrObjects )
			{
				if ( obj.m_bSelected ) arrSel.Add( obj );
			}
			return arrSel;
		}

		public RectangleF GetSelectedRect(VisualObjectMask mask)
		{
			ArrayList arrSel = GetSelected(mask);
			RectangleF rcBounds = RectangleF.Empty;

			foreach( NVisualObject obj in arrSel )
			{
				// An empty rectangle marks "nothing gathered yet", so the first bounds are copied
				// and later ones are unioned; with no selection the result stays empty.
				if ( rcBounds == RectangleF.Empty )
					rcBounds = obj.m_Bounds.Model;
				else
					rcBounds = RectangleF.Union(rcBounds, obj.m_Bounds.Model);
			}
			return rcBounds;
		}

        /// <summary>
        /// Gets the view selected rect.
        /// </summary>
        /// <param name="mask">The mask.</param>
        /// <returns></returns>
		public RectangleF GetViewSelectedRect(VisualObjectMask mask)
		{
			ArrayList arrSel = GetSelected(mask);
			RectangleF rcBounds = RectangleF.Empty;

			foreach( NVisualObject obj in arrSel )
			{
				if ( rcBounds == RectangleF.Empty )
					rcBounds = obj.m_Bounds.View;
				else
					rcBounds = RectangleF.Union(rcBounds, obj.m_Bounds.View);
			}
			return rcBounds;
		}

		/// <summary>
		/// Gets the last selected visual object of a given kind.
		/// </summary>
		/// <param name="mask">A non composite mask that specifies the kind of visual object.</param>
		public NVisualObject GetLastSelected(VisualObjectMask mask)
		{
			// Only one kind can be asked for, because each kind keeps its own history list.
			if ( NVisualObject.IsMaskComposite(mask) )
				throw new ArgumentException("Only a non composite mask can be accepted", "mask");

			ArrayList arrList = null;
			switch ( mask )
			{
				case VisualObjectMask.Node:
					arrList = m_arrLastShape;
					break;
				case VisualObjectMask.Link:
					arrList = m_arrLastLink;
					break;
				case VisualObjectMask.Connector:
					arrList = m_arrLastConnector;
					break;
			}

			// The most recently selected object sits at the end of the list; null is returned when
			// none of that kind is selected.
			if ( arrList == null || arrList.Count == 0 ) return null;
			return (NVisualObject)arrList[arrList.Count-1];
		}

		/// <summary>
		/// Selects an specific visual object.
		/// </summary>
		/// <param name="obj">Object to select.</param>
		/// <param name="multiSelect">
		/// True if the obj object must be selected in a multiple selection session, or false if it will be
		/// exclusively selected.
		/// </param>
		public void Select(NVisualObject obj, bool multiSelect)
		{
			if ( !m_bEnable || obj == null ) return;

			// An exclusive selection first clears every kind, not only the kind of the object
			// being selected.
			if ( !multiSelect ) DeselectAll( VisualObjectMask.All );

			obj.Selected = true;
		}

		/// <summary>
		/// Selects all the visual objects contained into a rectangle.
		/// </summary>
		/// <param name="rect">Selection rectangle.</param>
		/// <param name="mask">A mask to specify which kind of visual object to select.</param>
		/// <param name="multiSelect">
		/// true to select the found visual objects in a multiple selection session, false to make a 
		/// exclusive selection.
		/// </param>
		public void SelectByRect(RectangleF rect, VisualObjectMask mask, bool multiSelect)
		{
			if ( !m_bEnable ) return;

			//update selection rectangle
			if ( m_EventBatchSelectionStart != null )
				m_EventBatchSelectionStart(this, null);

			//just in case none shape gets selected, we have to invalidate
			if ( NVisualObject.MaskIncludesNodes(mask) ) InvalidateLastShape();

			//perform an exclusive selection
			if ( !multiSelect ) DeselectAll(mask);

			//select
			ArrayList      arrFound = m_Document.m_ZOrder.GetFromRect(rect, mask);
			NVisualObject  obj;

			// Walking the found list backwards selects objects in reverse of the order GetFromRect
			// returned them, which decides which one ends up last in the history list.
			for ( int i = arrFound.Count-1 ; i >= 0 ; i-- )
			{
				obj = (NVisualObject)arrFound[i];
				obj.Selected = true;
			}

			// The slave update runs once after all objects are selected.
			m_bUpdateSlaveObjects = true;
			UpdateSlaveObjects();
	
			if ( m_EventBatchSelectionEnd != null )
				m_EventBatchSelectionEnd(this, null);
		}
		
		/// <summary>
		/// Resets all the properties to their default values, and deselect all the visual objects.
		/// </summary>
		public void Reset()
		{
			DeselectAll(VisualObjectMask.All);
			
			//default properties
			m_bEnable                  = true;
			m_bEnableMultipleSelection = true;
			m_bAutoSelectConnectors    = true;
			m_bUpdateSlaveObjects      = true;
		}

		/// <summary>
		/// Selects all the visual objects into the NDocument owner.
		/// </summary>
		/// <param name="mask">
		/// A VisualObjectMask value to select the kind of visual objects to select. For example, use a 
		/// mask like ZenlaRen.Node | ZenlaRen.Connector to select the nodes and connectors.
		/// </param>
		public void SelectAll(VisualObjectMask mask)
		{
			if ( !m_bEnable || !m_bEnableMultipleSelection || mask == VisualObjectMask.None ) return;
			
			//update selection rectangle
            if (m_EventBatchSelectionStart != null)
				m_EventBatchSelectionStart(this, null);

			// Slave updates are held back while each object is selected, then done once at the
			// end.
			m_bUpdateSlaveObjects = false;
			ArrayList arrAll = m_Document.GetObjects(mask);
			
			foreach ( NVisualObject visObj in arrAll)
			{
				if ( !visObj.Selected ) Select( visObj, true );
			}
			
			m_bUpdateSlaveObjects = true;
			UpdateSlaveObjects();
			
			if ( m_EventBatchSelectionEnd != null )
				m_EventBatchSelectionEnd(this, null);
		}
		
		/// <summary>
		/// Deselects a selected visual object.
		/// </summary>
        /// <param name="obj">The visual object to deselect.</param>
		public void Deselect(NVisualObject obj)
		{
			if ( !m_bEnable || obj == null ) return;

			obj.Selected = false;
			//update the shape handles drawing
			if ( obj is NNode ) InvalidateLastShape();
		}
		
		/// <summary>
		/// Deselects all the visual objects into the NDocument owner.
		/// </summary>
		/// <param name="mask">
		/// A VisualObjectMask value to select the kind of visual objects to deselect. For example, use a 
		/// mask like ZenlaRen.Node | ZenlaRen.Connector to deselect the nodes and the connectors.
		/// </param>
		public void DeselectAll(VisualObjectMask mask)
		{
			if ( !m_bEnable || mask == VisualObjectMask.None ) return;
			
			//update selection rectangle
            if (m_EventBatchSelectionStart != null)
                m_EventBatchSelectionStart(this, null);

			// Slave updates are held back during the loop and run once afterwards.
			m_bUpdateSlaveObjects = false;
			// This raises the nesting count; the matching FireBatchEnd follows the loop.
			FireBatchStart();
			ArrayList arrAll = m_Document.GetObjects(mask);
			
			foreach ( NVisualObject visObj in arrAll)
			{
				if ( visObj.Selected ) visObj.Selected = false;
			}
			FireBatchEnd();
			
			m_bUpdateSlaveObjects = true;
			UpdateSlaveObjects();
			
			if ( m_EventBatchSelectionEnd != null )
				m_EventBatchSelectionEnd(this, null);
		}

		/// <summary>
		/// Selects a list of visual objects.
		/// </summary>
        /// <param name="visualObjects">The visual objects.</param>
		public void SelectVisualObjects(ArrayList visualObjects)
		{
			//update selection rectangle
            if (m_EventBatchSelectionStart != null)
				m_EventBatchSelectionStart(this, null);

			foreach( NVisualObject visObj in visualObjects )
			{
				Select(visObj, true);
			}

			if ( m_EventBatchSelectionEnd != null ) m_EventBatchSelectionEnd(this, null);
		}

		/// <summary>
		/// Removes all selected objects from document
		/// </summary>
		public void DeleteObjects()
		{
			// Grouping the deletions in one history batch lets them be undone as a single step.
			m_Document.History.StartBatch(NDocumentHistory.s_sDeleteSelectedObjects);
			// Connectors are not deleted directly; only nodes and links are collected.
			VisualObjectMask[] masks = 
				new VisualObjectMask[] { VisualObjectMask.Node, VisualObjectMask.Link };
			
			foreach ( VisualObjectMask mask in masks )
			{
				ArrayList sel = GetSelected(mask);
			
				foreach ( NVisualObject obj in sel)
				{
					obj.Delete();
				}
			}
			
			m_Document.History.EndBatch();
		}
		#endregion Selection methods
#region Properties

		/// <summary>
		/// Enables / disables selection
		/// </summary>
		[Category("General")]
        [Description("Enables / disables selection")]
        [DefaultValue(true)]
		public bool Enable
		{
			get { return m_bEnable; } 
			set
			{
				if ( m_bEnable == value ) return;
				// All objects are deselected while selection is still enabled, because DeselectAll
				// returns at once when disabled.
				if ( !value ) DeselectAll(VisualObjectMask.All);
				m_bEnable = value;
			}
		}

		/// <summary>
		/// Enables / disables the multiple selection
		/// </summary>
		[Category("General")]
        [DefaultValue(true)]
		[Description("Enables / disables the multiple selection")]
		public bool EnableMultipleSelection
		{
			get { return m_bEnableMultipleSelection; }
			set { m_bEnableMultipleSelection = value; }
		}

		/// <summary>
		/// Enables - disables the automatic selection of link connectors
		/// </summary>
		[Category("Auto Selection")]
        [DefaultValue(true)]
		[Description("Enables - disables the automatic selection of link connectors")]
		public bool AutoSelectConnectors
		{
			get { return m_bAutoSelectConnectors; }
			set { m_bAutoSelectConnectors = value; }
		}
				
		#endregion Properties
#region INRebindable

		/// <summary>
		/// Intended for internal use, do not use.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent   = parent;
			// The parent must be able to convert to a document manager whose document is a WinForm
			// document, or these casts throw.
			m_Manager  = (NDocumentManager)m_Parent.ConvertTo(typeof(NDocumentManager));
			m_Document = (NWinFormDocument)m_Manager.m_Document;
		}
		
		/// <summary>
		/// Intended for internal use, do not use.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void ClearBackpointers()
		{
			m_Parent   = null;
			m_Manager  = null;
			m_Document = null;
		}
		
		/// <summary>
		/// Intended for internal use, do not use.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void CreateNonSerializedObjects()
		{
			m_nBatchNestedCount = 0;
		}
		
		/// <summary>
		/// Intended for internal use, do not use.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual INRebindableParent GetParent()
		{
			return m_Parent;
		}
		
		/// <summary>
		/// Intended for internal use, do not use.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}		
#endregion INRebindable

#region Internal Methods

		internal virtual void OnObjectSelected(object sender, EventArgs e)
		{
			NVisualObject visObj = sender as NVisualObject;
			// With multiple selection off, every other selected object of any kind is deselected
			// so only the new one remains.
			if ( !m_bEnableMultipleSelection )
			{
				ArrayList arrAll = m_Document.GetObjects( VisualObjectMask.All );
				foreach ( NVisualObject obj in arrAll)
				{
					if ( obj.Selected && obj != visObj )
						obj.Selected = false;
				}
			}

			// The object is recorded before subscribers are told, so GetLastSelected already
			// returns it inside the event handler.
			RecordLastSelected( visObj );
			UpdateSlaveObjects();
			FireObjectSelected(visObj);
		}

		internal virtual void OnObjectDeselected(object sender, EventArgs e)
		{
			NVisualObject visObj = sender as NVisualObject;
			// The object is removed from its history list before subscribers are told.
			RemoveLastSelected( visObj );
			UpdateSlaveObjects();
			FireObjectDeselected( visObj );
		}
		
		internal virtual void UpdateSlaveObjects()
		{
		}

		internal void ToggleObjectSelection( NVisualObject obj )
		{
			if ( obj.m_bSelected )
				Deselect(obj);
			else
				Select(obj, true);
		}
		
		/// <summary>
		/// Returns null for objects that are not nodes, links or connectors, and the record and
		/// remove methods then throw on that null.
		/// </summary>
		internal ArrayList LastArrayForObject(object obj)
		{
			if ( obj is NNode )
				return m_arrLastShape;
			else if ( obj is NLink )
				return m_arrLastLink;
			else if ( obj as NConnector != null )
				return m_arrLastConnector;
			else
				return null;
		}
		
		internal void RecordLastSelected(NVisualObject obj)
		{
			//register this shape as the last selected shape
			ArrayList arrList = LastArrayForObject( obj );
			arrList.Add(obj);
		}
		
		internal void RemoveLastSelected(NVisualObject obj)
		{
			ArrayList arrList = LastArrayForObject( obj );
			arrList.Remove(obj);
		}
		
		internal virtual void InvalidateLastShape()
		{
		}
		internal void FireBatchStart()
		{
            // The start event fires only for the outermost batch; nested calls just raise the
            // count.
            if (m_nBatchNestedCount == 0 &&
				 m_EventBatchSelectionStart != null )
				m_EventBatchSelectionStart(this.m_Document, null);
			m_nBatchNestedCount ++;
		}
		internal void FireBatchEnd()
		{
			// The end event fires when the count drops back to zero, so every start needs a
			// matching end.
			m_nBatchNestedCount --;
			if ( m_nBatchNestedCount == 0 && m_EventBatchSelectionEnd != null )
				m_EventBatchSelectionEnd(this.m_Document, null);
		}
		
		internal void FireObjectSelected(NVisualObject obj)
		{
			//call event subscribers
            if (m_EventObjectSelected == null) return;
			NVisualObjectEventArgs nve = new NVisualObjectEventArgs();
			nve.VisualObject = obj;
			// Subscribers receive the document, not this selection, as sender.
			m_EventObjectSelected(this.m_Document, nve);
		}
		
		internal void FireObjectDeselected(NVisualObject obj)
		{
			if ( m_EventObjectDeselected == null ) return;
			NVisualObjectEventArgs nve = new NVisualObjectEventArgs();
			nve.VisualObject = obj;
			m_EventObjectDeselected(this.m_Document, nve);
		}
#endregion
	}
}
