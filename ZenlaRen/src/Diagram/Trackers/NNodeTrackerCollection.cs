/*
 * Moves a selected group of nodes together with the links and connectors that travel with them,
 * keeping the group inside the document unless outside nodes are allowed. Callers use
 * StartTranslation once, Translate for each pointer move, then EndTranslation; StartTranslation
 * gathers the moved nodes, slave links and connectors, the group bounds and the pointer's offsets
 * to each edge, which every Translate reads. The first real move records one undo batch, and each
 * move invalidates the old and new move area. The collection also adds and drops rectangle
 * trackers to follow node selection.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using ZenlaRen.Geometry;
using ZenlaRen.Utility;
using ZenlaRen.History;

namespace ZenlaRen.Diagram.Trackers
{
	/// <summary>
	/// Flags for each document edge the moved group would cross at the current pointer; all false
	/// means the raw pointer delta is used.
	/// </summary>
	internal class NNodeSnapInfo
	{
		public bool		m_bSnapLeft;
		public bool		m_bSnapRight;
		public bool		m_bSnapTop;
		public bool		m_bSnapBottom;

		public NNodeSnapInfo()
		{
			m_bSnapLeft = false;
			m_bSnapRight = false;
			m_bSnapTop = false;
			m_bSnapBottom = false;
		}
	}

    internal class NNodeTrackerCollection : NTrackerCollection
    {
    	
    	/// <summary>
    	/// Links and owned connectors moved along with the nodes, and the nodes themselves; all
    	/// three are rebuilt by StartTranslation.
    	/// </summary>
    	internal ArrayList m_arrSlaveLinks;
		internal ArrayList m_arrSlaveConnectors;
    	internal ArrayList m_arrTranslatedNodes;

    	//Support smarter translate for multiple translated nodes. 
    	//These fields are used during translating.
    	internal NMVRectangle m_NodesBounds;
    	/// <summary>
    	/// Screen area covering everything moved plus a gripper margin, invalidated before and
    	/// after each step.
    	/// </summary>
    	internal NMVRectangle m_MoveBounds;

		//The point is the mouse click point
		internal float m_fLeftOffsetMC;
		/// <summary>
		/// Together with the left offsets, distances from the pointer to each edge of
		/// m_NodesBounds, set by CalculateOriginOffsets; the first four are model coordinates and
		/// the last four view coordinates.
		/// </summary>
		internal float m_fRightOffsetMC;
		internal float m_fTopOffsetMC;
		internal float m_fBottomOffsetMC;
		internal float m_fLeftOffsetVC;
		internal float m_fRightOffsetVC;
		internal float m_fTopOffsetVC;
		internal float m_fBottomOffsetVC;

		//The old point during translating....
		internal NMVPoint m_ptOld;
    	
    	/// <summary>
    	/// m_bTranslating turns true on the first effective move so history is recorded once per
    	/// drag, and together with m_bMultipleTranslate it enables drawing the group outline.
    	/// </summary>
    	internal bool m_bMultipleTranslate;
		internal bool m_bTranslating;

		//Whether this node colleciton is xmoveable or ymoveable
		//These two fields are caculated when StartTranslation is called.
		internal bool m_bXMoveable;
		internal bool m_bYMoveable;

    	public NNodeTrackerCollection() : base()
    	{
			m_arrSlaveLinks = new ArrayList();
			m_arrSlaveConnectors = new ArrayList();
			m_arrTranslatedNodes = new ArrayList();
			m_NodesBounds = new NMVRectangle();
			m_MoveBounds = new NMVRectangle();
			// Both start with updates suspended; the code lifts the flag only briefly where it
			// wants one coordinate derived from the other.
			m_MoveBounds.SuspendUpdate = true;
			m_ptOld = new NMVPoint();
			m_ptOld.SuspendUpdate = true;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public override void UpdateBackpointers( INRebindableParent parent )
		{
			base.UpdateBackpointers (parent);
			// The bounds and stored point convert between model and view through the document's
			// mapper, so they need it again after rebinding.
			m_NodesBounds.m_Mapper = m_Document.m_Mapper;
			m_MoveBounds.m_Mapper = m_Document.m_Mapper;
			m_ptOld.m_Mapper = m_Document.m_Mapper;

		}
		internal NRectTracker GetFirstResizingTracker()
		{
			foreach( NRectTracker tracker in this )
			{
				if( tracker.Mode == TrackerMode.Resize )
					return tracker;
			}

			return null;
		}

		//Implement NNodeTrackerCollection support nodes translating interface
		internal void StartTranslation( PointF ptStart )
		{
			m_ptOld.SuspendUpdate = false;
			// The start point becomes the pointer's previous position, from which the deltas in
			// Translate are measured.
			m_ptOld.View = ptStart;
			m_ptOld.SuspendUpdate = true;

			// Order matters: slave objects depend on the translated nodes, both bounds depend on
			// the slaves, and the offsets depend on the node bounds and the stored start point.
			RebuildTranslatedNodes();

			RebuildSlaveObjects();
			SuspendSlaveObjects( true );

			CalculateNodesBounds();
			CalculateMoveBounds();
			CalculateOriginOffsets();

			CalculateMoveability();

			m_bMultipleTranslate = m_arrTranslatedNodes.Count > 1;
			m_bTranslating = false;
		}
		internal void Translate( PointF ptMove )
		{
			// Ignores moves to the last stored position and groups pinned on both axes.
			if( ptMove.Equals( m_ptOld.View )  )
				return;

			if( !m_bXMoveable && !m_bYMoveable )
				return;

			// History is recorded on the first move only, so a click without movement leaves no
			// undo entry and a whole drag becomes one batch.
			if( !m_bTranslating )
			{
				RecordHistory();
				
				m_bTranslating = true;
			}

			m_Manager.AccumulateInvalidRect( m_MoveBounds.m_View );

			NMVTranslateInfo info = GenerateTranslateInfo( ptMove );
			
			// Null means the model delta is zero after snapping and constraints, so nothing moves
			// this step.
			if( info == null )
				return;

			// Slaves move first with their cascade suspended, then every node moves, and only then
			// do the nodes start cascade updates.
			TranslateSlaveObjects( info );

			foreach( NNode node in m_arrTranslatedNodes )
				node.Translate( info );
			
			foreach( NNode node in m_arrTranslatedNodes )
			{
				node.StartCascadeUpdate();
			}

			m_MoveBounds.Translate( info );
			m_NodesBounds.Translate( info );
		
			// The stored point is rebuilt from the moved bounds plus the start offsets rather than
			// taken from the pointer, so after a snap it sits where the group is: with a left
			// offset of 30 and the group snapped to a left edge of 0, X becomes 30 even with the
			// pointer at 10.
			m_ptOld.m_Model = new PointF( m_NodesBounds.Model.X + m_fLeftOffsetMC, m_NodesBounds.Model.Y + m_fTopOffsetMC );
			m_ptOld.m_View = new PointF( m_NodesBounds.View.X + m_fLeftOffsetVC, m_NodesBounds.View.Y + m_fTopOffsetVC );

			m_Manager.AccumulateInvalidRect( m_MoveBounds.m_View );
		}
		internal void EndTranslation( PointF ptEnd )
		{
			//Restore all child objects
			SuspendSlaveObjects( false );
			
			m_bTranslating = false;

			m_Manager.AccumulateInvalidRect( m_MoveBounds.m_View );

			m_Document.EnforceBoundsMode();
		}
		//End:Implement NNodeTrackerCollection support nodes translating interface
		public override void DeleteObsoleteTrackers()
		{
			//The trackers
			for( int i = Count-1; i >= 0; i-- )
			{
				// Walks backward so RemoveAt does not shift entries not yet visited; trackers
				// whose target is no longer selected are detached, removed and their area
				// invalidated.
				NTrackerBase tracker = (NTrackerBase)m_Document.m_arrNodeTrackers[i];
				NVisualObject obj = (NVisualObject)tracker.Target;

				if( obj.m_bSelected== false )
				{
					obj.SetTracker( null );
					RemoveAt( i );
					m_Manager.AccumulateInvalidRect( new NGRectangle( tracker.GetTrackerBounds() ) );
				}
			}
			
		}
		public override void CreateMissingTrackers()
		{
			// Adds a rectangle tracker for each selected node that has none, linking tracker and
			// node both ways.
			foreach( NNode node in m_Document.m_Selection.GetSelected( VisualObjectMask.Node ) )
			{
				if( node.GetTracker() == null )
				{
					NRectTracker tracker = new NRectTracker( m_Manager );
					tracker.Target = node;
					tracker.UpdateFromTarget();
					node.SetTracker( tracker );
					Add( tracker );			
					tracker.m_bInitialized = true;
					m_Manager.AccumulateInvalidRect( new NGRectangle( tracker.GetTrackerBounds() ) );
				}
			}
		}
		internal void PaintCurBounds( Graphics g,Pen pen )
		{
			// Draws the group outline only while several nodes are actually being dragged.
			if( !m_bMultipleTranslate || !m_bTranslating )
				return;

			Rectangle r = Rectangle.Round( m_NodesBounds.View );

			g.DrawRectangle( pen, r );
		}
		internal void RebuildTranslatedNodes()
		{
			m_arrTranslatedNodes.Clear();

			ArrayList arr = m_Document.m_Selection.GetSelected( VisualObjectMask.Node );
		
			foreach( NNode node in arr )
			{
				// AppendTranslatedNodes lets a node add further nodes to the list; the Contains
				// check skips nodes already added that way or by an earlier selection entry.
				if( !m_arrTranslatedNodes.Contains( node ) )
				{
					m_arrTranslatedNodes.Add( node );

					node.AppendTranslatedNodes( m_arrTranslatedNodes );
				}
			}
		}
		internal void RebuildSlaveObjects()
		{
			m_arrSlaveLinks.Clear();
			m_arrSlaveConnectors.Clear();
			
			ArrayList arr = null;

			// Collects links joining any two translated nodes, including a node with itself; each
			// unordered pair is queried once because j starts after i.
			for( int i = 0;i < m_arrTranslatedNodes.Count; i++ )
			{
				NNode node1 = (NNode)m_arrTranslatedNodes[i];
		
				//Append all links between every translated nodes
				arr = m_Document.GetLinksBetweenNodes( node1, node1 );
				m_arrSlaveLinks.AddRange( arr );

				for( int j = i + 1;j < m_arrTranslatedNodes.Count; j++ )
				{
					NNode node2 = (NNode)m_arrTranslatedNodes[j];

					ArrayList arr2 = m_Document.GetLinksBetweenNodes( node1, node2 );

					m_arrSlaveLinks.AddRange( arr2 );
				}

				
			}
			
			//Append all links that two ends linked to nodes in the translated nodes
			foreach( NNode node in m_arrTranslatedNodes )
			{
				// Adds links with one end on a translated node and the other end on no node,
				// skipping those already collected.
				foreach( NLink link in node.GetOutgoingLinks() )
				{
					if( link.GetToNode()== null )
					{
						if( !m_arrSlaveLinks.Contains( link ) )
							m_arrSlaveLinks.Add( link );
					}
				}
				
				foreach( NLink link in node.GetIncomingLinks() )
				{
					if( link.GetFromNode()== null )
					{
						if( !m_arrSlaveLinks.Contains( link ) )
							m_arrSlaveLinks.Add( link );
					}
				}
			}

			//Append end-dangling-free links in selections
			ArrayList arrSelLinks = m_Document.m_Selection.GetSelected( VisualObjectMask.Link );
			foreach( NLink link in arrSelLinks )
			{
				// Selected links attached to no node at either end move with the group too.
				if( link.GetFromNode() == null && link.GetToNode() == null )
				{
					if( !m_arrSlaveLinks.Contains( link ) )
						m_arrSlaveLinks.Add( link );
				}
			}

			foreach( NLink link in m_arrSlaveLinks )
			{
				NConnector connector;
				
				connector = link.GetFromConnector();
				// A connector is collected only when its m_LinkId matches this link's m_UID;
				// connectors that do not match are left where they are.
				if( connector.m_LinkId == link.m_UID )
					m_arrSlaveConnectors.Add( connector );

				connector = link.GetToConnector();
				if( connector.m_LinkId == link.m_UID )
					m_arrSlaveConnectors.Add( connector );
			}

		}
		internal void SuspendSlaveObjects( bool bSuspend )
		{
			foreach( NConnector connector in m_arrSlaveConnectors )
				connector.SuspendCascadeUpdate( bSuspend );

			foreach( NLink link in m_arrSlaveLinks )
				link.SuspendCascadeUpdate( bSuspend );
		}
		internal void TranslateSlaveObjects( NMVTranslateInfo info )
		{
			foreach( NConnector connector in m_arrSlaveConnectors )
				connector.Translate( info );

			foreach( NLink link in m_arrSlaveLinks )
				link.Translate( info );
		}
		//Support smarter translate for multiple translated nodes. 
		internal void CalculateNodesBounds()
		{
			// Model bounds are the union of translated node bounds and slave link bounds, and stay
			// empty when there are neither; the view rectangle is derived once at the end.
			m_NodesBounds.SuspendUpdate = true;

			m_NodesBounds.m_Model = NGRectangle.Empty();

			bool bFirst = true;
			foreach( NNode node in m_arrTranslatedNodes )
			{
				if( bFirst )
				{
					m_NodesBounds.m_Model = new NGRectangle( node.m_Bounds.Model );
					bFirst = false;
				}
				else
				{
					m_NodesBounds.m_Model.Union( node.m_Bounds.m_Model );
				}
			}

			foreach( NLink link in m_arrSlaveLinks )
			{
				if( bFirst )
				{
					m_NodesBounds.m_Model = new NGRectangle( GetLinkBounds( link ) );
					bFirst = false;
				}
				else
				{
					m_NodesBounds.m_Model.Union( new NGRectangle( GetLinkBounds( link ) ) );
				}
			}

			m_NodesBounds.SuspendUpdate = false;
			m_NodesBounds.UpdateViewFromModel();
		}

		/// <summary>
		/// Link bounds stretched to include the to-connector point, converted from view to model:
		/// for X 10 and width 20, a point at X 5 gives X 5 and width 25, and a point at X 40 gives
		/// width 30.
		/// </summary>
		private RectangleF GetLinkBounds( NLink link )
		{
			RectangleF rect = link.m_Bounds.Model;
			NConnector connector = link.GetToConnector();

			if( connector != null )
			{
				PointF pt = connector.GetPoint();
				pt = m_Document.Mapper.View2Model( pt );

				float dx;
				if( pt.X < rect.X )
				{
					dx = rect.X -pt.X;
					rect.X -= dx;
					rect.Width += dx;
				}else if( pt.X > rect.X + rect.Width )
				{
					rect.Width = pt.X - rect.X;
				}

				float dy;
				if( pt.Y < rect.Y )
				{
					dy = rect.Y - pt.Y;
					rect.Y -= dy;
					rect.Height += dy;
				}else if( pt.Y > rect.Y + rect.Height )
				{
					rect.Height = pt.Y - rect.Y;
				}
			}

			return rect;
		}
		internal void CalculateMoveBounds()
		{
			// Built in view coordinates from each object's dirty rectangle, after which the model
			// rectangle is derived from it.
			m_MoveBounds.m_View.RectF = RectangleF.Empty;

			bool bFirst = true;
			ArrayList arrTemp = new ArrayList();
			arrTemp.AddRange( m_arrTranslatedNodes );
			arrTemp.AddRange( m_arrSlaveConnectors );
			arrTemp.AddRange( m_arrSlaveLinks );
			foreach( NVisualObject obj in arrTemp )
			{
				if( bFirst )
				{
					m_MoveBounds.View = obj.m_DirtyRect;
					bFirst = false;
				}
				else
				{
					m_MoveBounds.View = RectangleF.Union( m_MoveBounds.m_View.RectF, obj.m_DirtyRect );
				}
			}

			m_MoveBounds.SuspendUpdate = false;
			m_MoveBounds.UpdateModelFromView();
			m_MoveBounds.SuspendUpdate = true;

			// Inflated after the model is derived, so only the view rectangle gains the
			// NGripper.s_fSize + 2 margin used for invalidation.
			m_MoveBounds.m_View.Inflate( NGripper.s_fSize + 2, NGripper.s_fSize + 2 );
		}
		/// <summary>
		/// Distances from the start point to each group edge: bounds from 100 to 200 and a click at
		/// 130 give left 30 and right 70.
		/// </summary>
		internal void CalculateOriginOffsets()
		{
			m_fLeftOffsetMC = m_ptOld.Model.X - m_NodesBounds.Model.Left;
			m_fRightOffsetMC = m_NodesBounds.Model.Right - m_ptOld.Model.X;
			m_fTopOffsetMC = m_ptOld.Model.Y - m_NodesBounds.Model.Top;
			m_fBottomOffsetMC = m_NodesBounds.Model.Bottom - m_ptOld.Model.Y;

			m_fLeftOffsetVC = m_ptOld.View.X - m_NodesBounds.View.Left;
			m_fRightOffsetVC = m_NodesBounds.View.Right - m_ptOld.View.X;
			m_fTopOffsetVC = m_ptOld.View.Y - m_NodesBounds.View.Top;
			m_fBottomOffsetVC = m_NodesBounds.View.Bottom - m_ptOld.View.Y;
		}
		internal void CalculateMoveability()
		{
			// A single node that cannot move on an axis pins the whole group on that axis.
			m_bXMoveable = true;
			m_bYMoveable = true;

			foreach( NNode node in m_arrTranslatedNodes )
			{
				if( !node.IsXMoveable() )
					m_bXMoveable = false;

				if( !node.IsYMoveable() )
					m_bYMoveable = false;
			}
		}
		internal NMVTranslateInfo GenerateTranslateInfo( PointF ptView )
		{
			// Snap flags come from the model point only and drive both the model and view deltas.
			PointF ptModel = m_Document.m_Mapper.View2Model( ptView );

			NNodeSnapInfo info = GenerateSnapInfo( ptModel );

			SizeF mdelta = GenerateModelDelta( info, ptModel );
			SizeF vdelta = GenerateViewDelta( info, ptView );

			//Support Translating Constraints
			if( !m_bXMoveable )
			{
				mdelta.Width = 0;
				vdelta.Width = 0;
			}

			if( !m_bYMoveable )
			{
				mdelta.Height = 0;
				vdelta.Height = 0;
			}

			if( mdelta.Width == 0 && mdelta.Height == 0 )
				return null;

			NMVTranslateInfo renderInfo = new NMVTranslateInfo();

			renderInfo.m_dx = mdelta.Width;
			renderInfo.m_dy = mdelta.Height;
			renderInfo.m_matrix.Translate( mdelta.Width, mdelta.Height );

			renderInfo.m_dxView = vdelta.Width;
			renderInfo.m_dyView = vdelta.Height;
			renderInfo.m_matrixView.Translate( vdelta.Width, vdelta.Height );

			return renderInfo;
		}
		internal NNodeSnapInfo GenerateSnapInfo( PointF ptModel )
		{
			NNodeSnapInfo info = new NNodeSnapInfo();

			// With outside nodes allowed no snapping happens and the raw delta is used.
			if( m_Document.m_bAllowOutsideNodes )
				return info;
			
			//The left top corner can move to stick the document's bounds
			if( ptModel.X < m_Document.Bounds.Left + m_fLeftOffsetMC )
				info.m_bSnapLeft = true;
			
			//The right bottom corner can move to stick the document's bounds
			if( ptModel.X > m_Document.Bounds.Right - m_fRightOffsetMC )
				info.m_bSnapRight = true;

			// Each test asks whether the group edge would pass the document edge: with document
			// top 0 and top offset 30, a pointer Y of 20 would put the group top at -10, so it
			// snaps.
			if( ptModel.Y < m_Document.Bounds.Top + m_fTopOffsetMC )
				info.m_bSnapTop = true;

			if( ptModel.Y > m_Document.Bounds.Bottom - m_fBottomOffsetMC )
				info.m_bSnapBottom = true;


			return info;
		}
		internal SizeF GenerateModelDelta( NNodeSnapInfo info, PointF ptModel )
		{
			// Raw delta from the stored point; a snap instead moves the group edge exactly onto
			// the document edge. Right is checked after left and bottom after top, so it wins when
			// both are set.
			SizeF delta = new SizeF( ptModel.X - m_ptOld.Model.X, ptModel.Y - m_ptOld.Model.Y );

			if( info.m_bSnapLeft )
			{
				RectangleF docBounds = m_Document.Bounds;
				delta.Width = docBounds.Left - m_NodesBounds.Model.Left;
			}
			if( info.m_bSnapRight )
			{
				RectangleF docBounds = m_Document.Bounds;
				delta.Width = docBounds.Right - m_NodesBounds.Model.Right;
			}
			if( info.m_bSnapTop )
			{
				RectangleF docBounds = m_Document.Bounds;
				delta.Height = docBounds.Top - m_NodesBounds.Model.Top;
			}
			if( info.m_bSnapBottom )
			{
				RectangleF docBounds = m_Document.Bounds;
				delta.Height = docBounds.Bottom - m_NodesBounds.Model.Bottom;
			}

			return delta;
		}
		internal SizeF GenerateViewDelta( NNodeSnapInfo info, PointF ptView )
		{
			// Snapped view deltas align the group's view bounds with the client rectangle,
			// applying the same flags as the model rule.
			RectangleF rectClient = m_Document.GetClientRect();

			SizeF delta = new SizeF( ptView.X - m_ptOld.View.X, ptView.Y - m_ptOld.View.Y );

			if( info.m_bSnapLeft )
				delta.Width = rectClient.Left - m_NodesBounds.View.Left;

			if( info.m_bSnapRight )
				delta.Width = rectClient.Right - m_NodesBounds.View.Right;
			
			if( info.m_bSnapTop )
				delta.Height = rectClient.Top - m_NodesBounds.View.Top;

			if( info.m_bSnapBottom )
				delta.Height = rectClient.Bottom - m_NodesBounds.View.Bottom;

			return delta;
		}
		internal void RecordHistory()
		{
			// One batch records node bounds, link points, and the locations of disconnected
			// connectors only.
			m_Document.m_History.StartBatch( NDocumentHistory.s_sTranslateNodes );

			foreach( NNode node in m_arrTranslatedNodes )
				m_Document.m_History.RecordPropertyChange( node, "m_Bounds", FieldCategoryMask.Appearance );

			foreach( NLink link in m_arrSlaveLinks )
				m_Document.m_History.RecordPropertyChange( link, "m_Points", FieldCategoryMask.Appearance );

			foreach( NConnector connector in m_arrSlaveConnectors )
			{
				if( connector.m_Mode == ConnectorMode.Disconnected )
					m_Document.m_History.RecordPropertyChange( connector, "m_Location", FieldCategoryMask.Appearance );
			}

			m_Document.m_History.EndBatch();
			
		}
    }
}
