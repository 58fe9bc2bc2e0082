/*
 * A link-end decoration that the user can drag and that can dock to a node. A drag runs through
 * the point-tracker callbacks: OnTracking opens one history batch on the first step, SetLocation
 * moves the connector and docks or undocks it by hit-testing under the mouse, and OnEndTracking
 * either closes the batch or rolls it back. Cascade updates coming from the owning link reposition
 * a docked connector on the node's boundary, recompute its angle and rebuild its drawable shape.
 * m_Mode and m_NodeId change together, and m_LastNodeId carries the starting node from OnTracking
 * to OnEndTracking. Painting uses m_ConnectorImpl, which RegeneratePaths rebuilds.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using System.Security.Permissions;

using ZenlaRen.Utility;
using ZenlaRen.History;
using ZenlaRen.Standard;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Diagram.Connectors;
using ZenlaRen.Diagram.Trackers;
using ZenlaRen.Diagram.Bridges;
using ZenlaRen.UIControls;

namespace ZenlaRen.Diagram
{
	/// <summary>
	///	<para>This class represents the connector shape in the document. </para>
	///	<para>The connector is a decoration that can be attached to linear links and can be 
	///	one of the following styles : Arrow, Circle, Diamond, Plus, Wall, Cross. </para>
	///	<para>If you specify ConnectorStyle.None, the connector will disappear - useful if you don't want
	///	to see arrows etc.</para>
	/// </summary>
	/// <remarks>
	///	<para><b>Name</b> : Connector</para>
	///	<para><b>Base</b> : <see cref="NVisualObject"/></para>
	///	<para><b>Interface</b> : <see cref="INPointTrackerTarget"/></para>
	///	<para><b>Inner History Compliant</b> : No</para>
	///	<para><b>Outer History Compliant</b> : Yes</para>
	/// </remarks>
	[Serializable()]
    [Editor(typeof(NConnectorEditor), typeof(UITypeEditor))]
	public class NConnector : NVisualObject, INPointTrackerTarget
	{
		/// <summary/>
		internal ConnectorStyle m_Style ;

		/// <summary/>
		internal float m_fAngle ;
		
		/// <summary/>
		internal NMVSize m_Size ;

		/// <summary/>
		internal bool m_bXMoveable ;

		/// <summary/>
		internal bool m_bYMoveable ;

		/// <summary/>
		internal NFillEffect m_FillEffect;

		/// <summary/>
		internal NLineProperties m_Border;

		/// <summary/>
		[NContextField]
		internal NMVPoint m_Location;

		/// <summary/>
		[NContextField]
		internal Guid m_NodeId;

		/// <summary/>
		[NContextField]
		internal ConnectorMode	m_Mode ;

		/// <summary/>
		[NContextField]
		internal Guid m_LinkId;

		// Do not save in xml and do not clone, the link is restored
		/// <summary/>
		[NonSerialized()]
		private NLink m_CashedLink ;
		
		// Do not save in xml and do not clone, the connector implementation is generated
		/// <summary/>
		[NonSerialized()]
		internal NConnectorBase m_ConnectorImpl;

		// Do not save in xml and do not clone, used for move history
		/// <summary/>
		[NonSerialized()]
		internal Guid m_LastNodeId;

		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)]   
		public NConnector()
		{
			// A new connector starts as an arrow with no link and no node. Its location and size
			// get a mapper later, in UpdateBackpointers.
			m_Style = ConnectorStyle.Arrow ;
			m_ConnectorImpl = new NConnectorBase() ;

			m_bXMoveable = true;
			m_bYMoveable = true;

			m_Location = new NMVPoint();
			m_Size = new NMVSize();

			m_LinkId = Guid.Empty ;
			m_Mode = ConnectorMode.Disconnected ;
			m_NodeId = Guid.Empty ;

			m_FillEffect = new NFillEffect() ;
			m_FillEffect.SetGradient(GradientStyle.Cross, GradientVariant.Type1, 
				Color.Red, Color.Blue);
			// The name given to InitHistoryStub is the same path that OnNestedStateChange checks
			// for.
			m_FillEffect.InitHistoryStub(new string[] {"m_FillEffect"}) ;
  
			m_Border = new NLineProperties(1, Color.Black);
			m_Border.InitHistoryStub( new string[]{"m_Border"});
			m_CashedLink = null ;
		}

		#region Overridden from NObject + NVisualObject
		#region History methods
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override void OnFieldChange(string fieldName, FieldCategoryMask change)
		{
			// me
			if (fieldName == "m_Location")
			{
				// After history restores one field, its view value is recomputed from the model
				// and it takes the document's current unit. m_Document must already be set.
				m_Location.UpdateViewFromModel() ;
				m_Location.UpdateMeasurementUnit(m_Document.m_MeasurementUnit, m_Document.m_Manager.m_UnitConverter) ;
			}
			else if (fieldName == "m_Size")
			{
				m_Size.UpdateViewFromModel() ;
				m_Size.UpdateMeasurementUnit(m_Document.m_MeasurementUnit, m_Document.m_Manager.m_UnitConverter) ;
			}
			// parent
			base.OnFieldChange(fieldName, change);
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override void OnNestedStateChange(string[] nestedObjectPath) 
		{
			// When the fill effect is restored, its fast key is zeroed and its back pointers are
			// rebound, the same steps OnStateChange takes for a full restore.
			if (nestedObjectPath[0] == "m_FillEffect")
			{
				m_FillEffect.m_nFastKey = 0 ;
				m_FillEffect.UpdateBackpointers(this);
			}
			// parent
			base.OnNestedStateChange(nestedObjectPath);
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override void OnStateChange() 
		{
			// me
			m_FillEffect.m_nFastKey = 0 ;
			m_FillEffect.UpdateBackpointers(this);
			// Unit first, then view from model, for both location and size. Clearing m_CashedLink
			// makes the next GetLink resolve the link again from m_LinkId.
			NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter  ;
			m_Location.UpdateMeasurementUnit(m_Document.m_MeasurementUnit, conv) ;
			m_Size.UpdateMeasurementUnit(m_Document.m_MeasurementUnit, conv) ;
			m_Location.UpdateViewFromModel() ;
			m_Size.UpdateViewFromModel() ;
			// parent
			m_CashedLink = null ;
			base.OnStateChange();
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override void UpdateBackpointers(INRebindableParent parent) 
		{
			// parent
			base.UpdateBackpointers(parent);
			// me
			m_Location.m_Mapper = m_Document.m_Mapper;
			// After the base call, location and size take the document's mapper so that their view
			// values can be recomputed.
			m_Location.UpdateViewFromModel() ;
			m_Size.m_Mapper = m_Document.m_Mapper;
			m_Size.UpdateViewFromModel() ;
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override void CreateNonSerializedObjects() 
		{
			// parent
			base.CreateNonSerializedObjects();
			// me
			m_CashedLink = null ;//does not really need to be here...
		}
		#endregion History methods
		#region INPointTrackerTarget methods
		/// <summary/>
		public override void OnStartTracking(int index, PointF pt)
		{
			// The document event fires before the base tracking logic runs.
			m_Document.FireStartTrackingConnector(this);
			base.OnStartTracking(index, pt) ;	
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override void OnTracking(bool bFirst, int index, PointF pt)
		{
			m_Document.FireTrackingConnector(this);

			// Every step fires the tracking event, but only the first step opens the history
			// batch.
			if (!bFirst)
				return;
			
			// Location, angle, mode and node id are recorded before any change, so one undo puts
			// the connector back where it was and restores its docking. When docked, the node's
			// connector list is recorded too, and the node's id is kept for OnEndTracking.
			m_Document.m_History.StartSingleTargetBatch(this, NDocumentHistory.s_sMoveConnector) ;
			m_Document.m_History.RecordFieldChange(this, "m_Location") ;
			m_Document.m_History.RecordFieldChange(this, "m_fAngle") ;
			m_Document.m_History.RecordFieldChange(this, "m_Mode") ;
			m_Document.m_History.RecordFieldChange(this, "m_NodeId") ;
			
			if (m_Mode == ConnectorMode.Connected)
			{
				NNode node = GetNode() ;
				m_Document.m_History.RecordFieldChange(node, "m_ConnectorIds") ;
				m_LastNodeId = node.m_UID ;
			}
			else
				m_LastNodeId = Guid.Empty;
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override void OnEndTracking(int index, PointF pt)
		{
			// While the tracker still reports FirstTrack, no batch is ended and no end event
			// fires.
			if (GetTracker().FirstTrack)
				return ;
			
			if (m_Mode == ConnectorMode.Connected)
			{
				NNode node = GetNode();
				// Dropping the connector on the node it started on rolls the batch back and fires
				// no end event. A drag that started undocked has an empty m_LastNodeId, so it
				// never matches a node here.
				if (node.m_UID == m_LastNodeId)
				{
					m_Document.m_History.RollbackBatch() ;
					return ;
				}
				// Remove, record, then reinsert at the same index: the recorded snapshot leaves
				// out this connector, and the live order stays as it was. For example, the list
				// [A, C, B] with C at 1 is recorded as [A, B] and then becomes [A, C, B] again.
				int i = node.m_ConnectorIds.IndexOf(m_UID);
				node.m_ConnectorIds.RemoveAt(i);
				m_Document.m_History.RecordFieldChange(node, "m_ConnectorIds") ;
				node.m_ConnectorIds.Insert(i, m_UID) ;
			}
			
			// Reached for undocked drops and for drops on a different node; both close the batch.
			m_Document.m_History.EndBatch() ;
			m_Document.FireEndTrackingConnector(this);
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override bool GetCursor(int index, PointF point, ref Cursor cursor)
		{
			// Reads the panel's mouse position, not the pt argument. A locked axis is replaced by
			// the current location, so the hit test follows only the movable axes. For example,
			// with X locked at 50, the mouse at (80,30) tests (50,30).
			PointF ptToTest = m_Document.m_Manager.m_DiagramPanel.m_MouseProcessor.m_HitInfo.m_ptMouse ;
			if (!m_bXMoveable)
				ptToTest.X = m_Location.View.X;
			if (!m_bYMoveable)
				ptToTest.Y = m_Location.View.Y;

			// Shows the hand cursor only over a connectable node. Returning false leaves the
			// cursor to the caller.
			NNode node = (NNode)m_Document.m_ZOrder.GetFirstFromPoint(ptToTest, VisualObjectMask.Node, false);
			if ((node != null) && (node.m_bConnectable))
			{
				cursor = Cursors.Hand ;
				return true ;
			}
			return false ;
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public virtual void SetLocation(PointF ptView)
		{
			// Internal history is suspended for the whole move and enabled again at the end.
			m_Document.m_History.InternalSuspend = true;
			// restrict movement to canvas only if outside links are not allowed (just for the docking/undocking process)
			if (!m_Document.m_bAllowOutsideLinks)
			{
				// When links may not leave the canvas, the point is clamped in model space as a
				// zero-size object and then mapped back to view.
				PointF ptModel = m_Document.m_Mapper.View2Model(ptView);
				ptModel = m_Document.ClampPoint(ptModel, new SizeF(0,0));
				ptView = m_Document.m_Mapper.Model2View(ptModel);
			}
			m_Location.View = ptView ;
			// The old dirty rectangle is invalidated before docking can change the shape.
			m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect) ;
			// dock/undock the connector
			PointF ptToTest = m_Document.m_Manager.m_DiagramPanel.m_MouseProcessor.m_HitInfo.m_ptMouse ;
			if (!m_bXMoveable)
				ptToTest.X  = m_Location.View.X;
			if (!m_bYMoveable)
				ptToTest.Y = m_Location.View.Y;
			// Uses the same hit test as GetCursor, so the hand cursor and the docking result
			// agree.
			NNode node = (NNode)m_Document.m_ZOrder.GetFirstFromPoint(ptToTest , VisualObjectMask.Node, false);
			// Leaving every connectable node undocks; hovering over a connectable node tries to dock.
			if ((node == null) || (!node.m_bConnectable))
				DetachFromNode();
			else
				AttachToNode(node) ;
			// done
			OnAfterFieldChange(FieldCategoryMask.Appearance) ;
			m_Document.m_History.InternalSuspend=false;
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public virtual bool IsXMoveable()
		{
			return m_bXMoveable ;
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public virtual bool IsYMoveable()
		{
			return m_bYMoveable ;
		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public virtual PointF GetPoint()
		{
			return m_Location.View ;
		}
		#endregion INPointTrackerTarget methods
		#region Cascade update 
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override void OnCascadeUpdate(NCascadeUpdateInfo updateInfo)
		{
			// A suspended connector neither refreshes itself nor passes the update on.
			if (m_bSuspendCascadeUpdate)
				return ;

			if (updateInfo.m_LastObject is NLink)
			{
				// Invalidating before and after the rebuild repaints both the old area and the new
				// one. RegeneratePaths must come after UpdateLocation and UpdateAngle because it
				// reads both results.
				m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect) ;
				UpdateLocation() ;
				UpdateAngle() ;
				RegeneratePaths() ;
				m_bDirty = true ;
				m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect) ;

			}

			CascadeUpdate(updateInfo) ;

		}
		/// <summary/>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override void CascadeUpdate(NCascadeUpdateInfo updateInfo)
		{
			if (m_bSuspendCascadeUpdate)
				return ;

			// The stored last object marks who started this update. The link is skipped when it is
			// that object, so the update does not bounce back to it. RestoreLastObject gives the
			// caller's info back unchanged.
			updateInfo.StoreLastObject() ;
			if (m_LinkId != Guid.Empty)
			{
				NLink link = m_Document.GetLinkFromID(m_LinkId);
				if (link != updateInfo.m_StoredLastObject)
				{
					updateInfo.m_LastObject = this ;
					link.OnCascadeUpdate(updateInfo);
				}
			}
			// The tracker, when present, follows the connector's new position.
			if (GetTracker() != null)
				GetTracker().UpdateFromTarget() ;
			updateInfo.RestoreLastObject() ;
		}
		#endregion Cascade update 
		#region Misc. Stuff
		/// <summary>
		/// Style of the connector
		/// </summary>
		/// <value>of type <see cref="ConnectorStyle"/></value>
		[DefaultValue(ConnectorStyle.Circle),
		Category("Appearance"),
		Description("The style of the connector")]
		public ConnectorStyle Style
		{
			get {return m_Style ;}
			set 
			{
				// The change goes through the history stub with a field name and category, not by
				// direct assignment.
				m_HistoryStub.UpdateField(m_Style, value, "m_Style", FieldCategoryMask.Appearance) ;
			}
		}
		/// <summary>
		/// Controls the connector filling
		/// </summary>
		/// <value>The filling mode is one of the following solid, theme, gradient or hatch</value>
		[Category("Appearance"),
		Description("Controls the connector filling")]
		public NFillEffect FillEffect
		{
			get
			{
				return m_FillEffect ;
			}
			set
			{
				m_HistoryStub.UpdateFillEffect(m_FillEffect, value, "m_FillEffect") ;
			}
		}
		/// <summary>
		/// Controls the connector border color, style and width.
		/// </summary>
		/// <value>See <see cref="NLineProperties"/> for more information</value>
		[Description("Controls the connector border"),
		Category("Appearance")]
		public NLineProperties Border
		{
			get
			{
				return m_Border ;
			}
			set
			{
				m_HistoryStub.UpdateLineProps(m_Border, value, "m_Border") ;
			}
		}
		/// <summary>
		/// Gets or sets the location of the connector. The connector cannot be positionned if it is attached.
		/// </summary>
		/// <value>The location is specified in model coordinates</value>
		[Category("Location and Size"),
		Description("The location of the connector in model coordinates"),
		Browsable(false)]
		public PointF Location
		{
			get
			{
				return m_Location.Model ;
			}
			set
			{
				// Only a detached connector can be moved this way. Setting an equal value does
				// nothing, so no history entry is made.
				if (m_Mode == ConnectorMode.Connected)
					throw new Exception("Connector is attached to node. You are not allowed to modify the location") ;

				if (m_Location.Model.Equals(value))
					return ;
				m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect) ;
				// The new point is built with the document's mapper and unit before its model
				// value is set, so its view value matches.
				NMVPoint locNew = new NMVPoint(m_Document.m_Mapper, m_Document.m_MeasurementUnit) ;
				locNew.Model = value ;
				m_HistoryStub.UpdateField(m_Location, locNew, "m_Location", FieldCategoryMask.Appearance) ;
			}
		}
		/// <summary/>
		[Description("The bounds of the connector in model coordinates"),
		Browsable(false),
		Category("Location and Size")]
		public override RectangleF Bounds
		{
			get
			{
				return m_Bounds.Model ;
			}
		}

		/// <summary>
		/// Gets or sets the size of the connector. The dimensions of the size are specified
		/// in model units.
		/// </summary>
		[DefaultValue(2.0f),
		Category("Location and Size"),
		Description("The size of the connector in model units."),
		Editor(typeof(NSizeEditor), typeof(UITypeEditor))]
		public SizeF Size
		{
			get
			{
				return m_Size.m_Model ;
			}
			set
			{
				// Setting an equal size does nothing. Otherwise the size is replaced through
				// history, the same way as Location.
				if (m_Size.m_Model == value)
					return ;

				NMVSize sizeNew = new NMVSize(m_Document.m_Mapper, m_Document.m_MeasurementUnit);
				sizeNew.Model = value;
				m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect) ;// need to accumulate this way to remove also the hole border width
				m_HistoryStub.UpdateField(m_Size, sizeNew, "m_Size", FieldCategoryMask.Appearance) ;
			}
		}

		/// <summary/>
		[Category("Permissions"),
		Description("Specifies whether the user can move the connector horizontally"),
		DefaultValue(true)] 
		public  bool XMoveable
		{
			get {return m_bXMoveable ;}
			set
			{
				m_HistoryStub.UpdateField(m_bXMoveable, value, "m_bXMoveable", FieldCategoryMask.Movement);
			}
		}
 
		/// <summary/>
		[Description("Specifies whether the user can move the connector vertically"),
		Category("Permissions"),
		DefaultValue(true)]
		public  bool YMoveable
		{
			get {return m_bYMoveable ;}
			set
			{
				m_HistoryStub.UpdateField(m_bYMoveable, value, "m_bYMoveable", FieldCategoryMask.Movement);
			}
		}
		/// <summary/>
		[Category("Selection"),
		Description("Specifies whether the object is selected")]
		public override bool Selected
		{
			get {return m_bSelected ;}
			set
			{
				// Non-selectable connectors ignore the value. An unchanged value returns early, so
				// the selection is not notified twice.
				if (m_bSelectable== false) 
					return ;
				if (m_bSelected == value)
					return ;
				m_bSelected = value ;
				if (m_bSelected)
					m_Document.m_Selection.OnObjectSelected(this, null) ;
				else
					m_Document.m_Selection.OnObjectDeselected(this, null) ;
				m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect) ;
			}
		}

		/// <summary/>
		public override bool HitTest(PointF pt) 
		{
			// Hit tests use the view bounds. With style None the bounds are empty, and Contains on
			// an empty rectangle is false.
			return m_Bounds.View.Contains(pt) ;
		}
		
		/// <summary/>
		public override bool HitTest(RectangleF  rect)
		{
			return m_Bounds.View.IntersectsWith(rect) ;
		}

		/// <summary/>
		public override bool ShowEditor()
		{
			// The form edits its own object. Only OK copies that result's fields onto this
			// connector by reflection and repaints; Cancel returns false and changes nothing.
			NObjectForm form = new NObjectForm(true) ;
			form.m_ObjectIn = this ;
			form.Text = "Connector Editor" ;
			if (form.ShowDialog() == DialogResult.Cancel)
				return false ;
			NConnector connector = (NConnector)form.m_ObjectOut ;
			NReflectorReplicator repl = new NReflectorReplicator() ;
			repl.CopyFields(connector, this) ;		
			OnAfterFieldChange(FieldCategoryMask.Appearance) ;
			m_Document.m_Manager.SmartRefresh() ;

			return true ;
		}
		/// <summary/>
		public override void Delete()
		{
			// This method always throws.
			throw new Exception("Connectors cannot be deleted directly") ;
		}
		/// <summary/>
		public NNode GetNode()
		{
			// Returns null when no node id is set, without a lookup.
			if (m_NodeId == Guid.Empty) 
				return null ;
			return m_Document.GetNodeFromID(m_NodeId) ;
		}
		/// <summary/>
		public NLink GetLink()
		{
			// The link is looked up on first use and cached until OnStateChange clears the cache.
			if (m_CashedLink == null) 
				m_CashedLink = m_Document.GetLinkFromID(m_LinkId) ;
			return m_CashedLink ;
		}
		/// <summary/>
		public bool AttachToNode(NNode node)
		{
			// The checks run in order: a non-connectable node, a node the connector is already
			// docked to, or a veto from the before-event each return false with nothing changed.
			if (node == null) 
				throw new ArgumentException("Node cannot be null", "node") ;
			if (!node.m_bConnectable)
				return false ;

			if ((m_Mode == ConnectorMode.Connected) && (m_NodeId == node.m_UID))
				return false;

			if (!m_Document.FireBeforeAttachConnector(this, node) )
				return false ;
			m_Document.m_History.StartSingleTargetBatch(this, NDocumentHistory.s_sAttachConnector);

			// When moving between nodes, the detach runs while this batch is open, so one undo
			// covers both moves.
			if (m_Mode == ConnectorMode.Connected)
				DetachFromNode();
			m_Document.m_History.RecordFieldChange(this, "m_NodeId") ;
			m_Document.m_History.RecordFieldChange(this, "m_Mode") ;
			m_Mode = ConnectorMode.Connected ;
			m_NodeId = node.m_UID ;
			GetNode().ConnectConnector(m_UID);
			m_Document.m_History.EndBatch() ;

			// Runs after the batch closes, so the link updates to the new docking.
			StartCascadeUpdate() ; // Link location

			m_Document.FireAfterAttachConnector(this, node);
			return true ;
		}
		/// <summary/>
		public  void DetachFromNode()
		{
			// Does nothing when detached. A veto from the before-event leaves the connector
			// docked.
			if (m_Mode == ConnectorMode.Disconnected) return ;
			NNode node = GetNode() ;
			if (!m_Document.FireBeforeDetachConnector(this, node))
				return ;
			m_Document.m_History.StartSingleTargetBatch(this, NDocumentHistory.s_sDetachConnector);
			// The node drops this connector before the connector's own mode and id are cleared.
			node.DisconnectConnector(m_UID);	

			m_Document.m_History.RecordFieldChange(this, "m_Mode") ;
			m_Document.m_History.RecordFieldChange(this, "m_NodeId") ;
			m_Mode = ConnectorMode.Disconnected ;
			m_NodeId = Guid.Empty ;
			m_Document.m_History.EndBatch() ;
			
			m_Document.FireAfterDetachConnector(this, node);
		}
		/// <summary/>
		[Browsable(false)]
		public bool IsAttached
		{
			get {return m_Mode == ConnectorMode.Connected ;}
		}
		#endregion Misc. Stuff
		#region Paint methods
		/// <summary/>
		internal override void Paint(RenderPass pass, bool bSmartPaint) 
		{
			// Skipped when hidden, when smart painting finds the connector clean, or when there is
			// no implementation (style None).
			if (m_bVisible == false)
				return ;
			if (bSmartPaint && (m_bDirty == false))
				return ;
			if (m_ConnectorImpl == null)
				return ;
			// Now switch to rendering passes
			ZenlaRenGraphicsDeviceGDI device = m_Document.m_Device;
			PointF[] pts = m_ConnectorImpl.m_arrLinePoints;
		
			switch (pass)
			{
				case RenderPass.Appearance:
					ActivateInteractiveAppearance(m_FillEffect, m_Border);
					if (m_ConnectorImpl.m_Path != null)
					{
						device.ShapeBase.m_Rect = m_Bounds.View;
						// The path is filled and then outlined.
						device.ShapeBase.RenderPathFilling(m_ConnectorImpl.m_Path, ShapeOrientation.Unrotated);
						device.PathLine.Render(m_ConnectorImpl.m_Path);
					}
					if (pts != null)
					{
						// m_arrLinePoints holds flat pairs: points 0-1 and 2-3 each form a line.
						// An odd last point is ignored, so 5 points draw 2 lines.
						int nLines = pts.GetLength(0) / 2;
						for (int i=0, j=0; i < nLines; ++i, j+=2)
							device.Line.Render(pts[j], pts[j+1]);
					}
					break;

				case RenderPass.Shadow:
					// The shadow style comes from the owning link, cast to NLineLink. With no
					// shadow, the pass ends here.
					NLineLink link = (NLineLink)GetLink();
					if (link.m_Shadow.Type == ShadowType.None)
						return ; // No shadow, why bother ...
					if (m_ConnectorImpl.m_Path != null) // Shadows on path
					{
						m_Document.m_Device.ActivateShadow(link.m_Shadow);
						device.ShapeBase.m_Rect = m_Bounds.View;
						device.ShapeBase.RenderPathShadow(m_ConnectorImpl.m_Path, ShapeOrientation.Unrotated, true);
					}
					if (pts != null) // Shadows on path boundary
					{
						m_Document.m_Device.ActivateShadowPen(link.m_Shadow);
						int nLines = pts.GetLength(0) / 2;
						// Line shadows use the border that fits the hover and selection state.
						NLineProperties lp = GetInteractiveLineProperties() ;
						for (int i=0, j=0; i < nLines; ++i, j+=2)
						{
							device.Line.v1 = pts[j];
							device.Line.v2 = pts[j+1];
							device.Line.RenderShadow(lp) ;
						}
					}
					break ;
			}
		}
		/// <summary/>
		internal override  void ActivateInteractiveAppearance(NFillEffect fe, NLineProperties lp)
		{
			NFillEffect effect = fe ;
			NLineProperties lineProps = lp ;
			// Hover wins over selection. Any other change value keeps the plain fill and border.
			// The fill is activated only when a path exists.
			if (m_bHover)
			{
				switch (m_InteractiveAppearance.m_HoverAppearanceChange)
				{
					case ObjectAppearanceChange.Appearance:
						effect = m_InteractiveAppearance.m_HoverFillEffect ;
						lineProps = m_InteractiveAppearance.m_HoverBorder ;
						break ;
					case ObjectAppearanceChange.Border:
						lineProps = m_InteractiveAppearance.m_HoverBorder ;
						break ;
					case ObjectAppearanceChange.FillEffect:
						effect = m_InteractiveAppearance.m_HoverFillEffect ;
						break ;
				}
			}
			else if (m_bSelected)
			{
				switch (m_InteractiveAppearance.m_SelectedAppearanceChange)
				{
					case ObjectAppearanceChange.Appearance:
						effect = m_InteractiveAppearance.m_SelectedFillEffect ;
						lineProps = m_InteractiveAppearance.m_SelectedBorder ;
						break ;
					case ObjectAppearanceChange.Border:
						lineProps = m_InteractiveAppearance.m_SelectedBorder ;
						break ;
					case ObjectAppearanceChange.FillEffect:
						effect = m_InteractiveAppearance.m_SelectedFillEffect ;
						break ;
				}
			}
			m_Document.m_Device.ActivateLineProperties(lineProps, 0) ;
			if (m_ConnectorImpl.m_Path != null)
				m_Document.m_Device.ActivateFillEffect(effect) ;
		}
		/// <summary/>
		internal NLineProperties GetInteractiveLineProperties()
		{
			// Picks the border the same way ActivateInteractiveAppearance does, without activating
			// it on the device.
			if (m_bHover)
			{
				switch (m_InteractiveAppearance.m_HoverAppearanceChange)
				{
					case ObjectAppearanceChange.Border:
					case ObjectAppearanceChange.Appearance:
						return m_InteractiveAppearance.m_HoverBorder ;
				}
			}
			else if (m_bSelected)
			{
				switch (m_InteractiveAppearance.m_SelectedAppearanceChange)
				{
					case ObjectAppearanceChange.Border:
					case ObjectAppearanceChange.Appearance:
						return  m_InteractiveAppearance.m_SelectedBorder ;
				}
			}
			return m_Border ;
		}
		#endregion Paint methods
		#region Internal helper methods - do not use
		/// <summary/>
		internal override void RegeneratePaths()
		{
			// Style None drops the implementation and empties the bounds, and Paint then skips it.
			// Any other style rebuilds the implementation from scratch out of the style, angle,
			// view size and location.
			if (m_Style == ConnectorStyle.None)
			{
				m_ConnectorImpl = null;
				m_Bounds.View = new RectangleF(0,0,0,0) ;
			}
			else
			{
				m_ConnectorImpl = ZenlaRenGraphicsDeviceGDI.CreateConnectorImpl(m_Style) ;
				m_ConnectorImpl.m_fAngle = m_fAngle;
				m_ConnectorImpl.m_fWidth = m_Size.m_View.Width;
				m_ConnectorImpl.m_fHeight = m_Size.m_View.Height;
				m_ConnectorImpl.m_ptLocation = m_Location.View;
				m_ConnectorImpl.RecreatePath();
				m_Bounds.View = m_ConnectorImpl.GetBounds();

				// The dirty area covers the bounds, widened to include the link's shadow when
				// there is one.
				m_DirtyRect = m_Bounds.m_View.RectF ;
				NLineLink link = (NLineLink)GetLink() ;
				if (link != null)
				{
					if (link.m_Shadow.Type != ShadowType.None)
						m_DirtyRect = RectangleF.Union(m_DirtyRect,
							link.m_Shadow.GetInvalidRect(m_Bounds.m_View.RectF, m_Document.m_Device)) ;
				}
			}
		}
		/// <summary/>
		internal override void OnTransformationChanged()
		{
			// The view values are recomputed after the view transform changes.
			base.OnTransformationChanged() ;
			m_Location.UpdateViewFromModel() ;
			m_Size.UpdateViewFromModel() ;
		}
		/// <summary/>
		internal override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			base.OnMeasurementUnitChanged(conv) ;
			m_Size.OnMeasurementUnitChanged(conv) ;
			m_Location.OnMeasurementUnitChanged(conv) ;
		}
		/// <summary/>
		internal override void Translate(NMVTranslateInfo info)
		{
			// Moves the existing shape with the view matrix and shifts its link connection point
			// by the view offset, instead of rebuilding the path.
			base.Translate(info);
			m_Location.Translate(info) ;
			if (m_Style != ConnectorStyle.None)
			{
				m_ConnectorImpl.Transform(info.m_matrixView);
				m_ConnectorImpl.m_ptLinkConnection.X += info.m_dxView ;
				m_ConnectorImpl.m_ptLinkConnection.Y += info.m_dyView ;
				m_bDirty = true ;
			}
		}
		/// <summary/>
		internal override void OnAfterEntityClone()
		{
			// A clone starts detached from both node and link.
			m_NodeId = Guid.Empty ;
			m_Mode = ConnectorMode.Disconnected ;
			m_LinkId = Guid.Empty ;
		}
		/// <summary/>
		internal void UpdateLocation()
		{
			// A detached connector keeps its location. A docked one goes to where the node's
			// outline meets the line toward the link's direction point.
			if (IsAttached == false) 
				return ;
			NNode node = GetNode() ;
			m_Location.View = node.GetIntersectPoint(GetLinkDirectionPoint()) ;
		}
		/// <summary/>
		internal void UpdateAngle()
		{
			PointF ptFrom = GetDirectionPoint() ;
			PointF ptTo = GetLinkDirectionPoint() ;
			// The angle is in radians, from the direction point toward the link's point. From
			// (0,0) to (0,10) it gives π/2.
			m_fAngle = (float)Math.Atan2(ptTo.Y - ptFrom.Y, ptTo.X-ptFrom.X) ;
		}
		/// <summary/>
		internal PointF GetLinkDirectionPoint()
		{
			NLink link = m_Document.GetLinkFromID(m_LinkId) ;
			return link.GetDirectionalPoint(m_UID) ;
		}
		/// <summary/>
		internal PointF GetConnectorPoint() 
		{
			// With style None there is no shape, so the location itself is the connection point.
			if (m_Style == ConnectorStyle.None)
				return m_Location.View ;
			return m_ConnectorImpl.m_ptLinkConnection ;
		}
		/// <summary/>
		internal PointF GetDirectionPoint()
		{
			// A docked connector aims from the node's center, a detached one from its own
			// location.
			if (IsAttached)
				return GetNode().m_Bounds.m_View.GetCenterPoint() ;
			return m_Location.View ;
		}
		#endregion Internal helper methods - do not use
	}
	/// <summary/>
	[EditorBrowsable(EditorBrowsableState.Never)] 
	internal class NConnectorEditor : UITypeEditor
	{
		/// <summary/>
		public NConnectorEditor()
		{}
		/// <summary/>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A modal dialog. EditValue returns the input unchanged on Cancel, or the form's
			// output object on OK.
			return UITypeEditorEditStyle.Modal;
		}
		/// <summary/>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object inObj)
		{
			NObjectForm form = new NObjectForm(true) ;
			form.Text = "Connector Editor" ;
			form.m_ObjectIn = inObj ;
			if (form.ShowDialog() == DialogResult.Cancel)
				return inObj ;
			return form.m_ObjectOut ;
		}
	}

	#endregion
}
