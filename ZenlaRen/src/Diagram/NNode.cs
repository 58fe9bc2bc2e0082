/*
 * Defines the abstract base for diagram nodes. It holds the node's move, size and connect
 * permissions, its size constraints, and a list of connector Guids that the owning document
 * resolves to connectors and links. From that list it answers graph queries: incoming and outgoing
 * links, parents, children, successors, predecessors and the connected region, and it moves groups
 * of nodes together. Interactive resizing enters through SetBounds, which converts the tracker's
 * view rectangle to model space and runs it through clamping, snapping, minimum size and minimum
 * bounds before assigning Bounds, whose setter hands the change to the history stub. Almost every
 * member reads m_Document, so a node must be attached to a document before use; the constructor
 * leaves it null.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Security.Permissions;
using ZenlaRen.Geometry;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Diagram;
using ZenlaRen.Diagram.Trackers;
using ZenlaRen.History;
using ZenlaRen.Utility;
using ZenlaRen.Diagram.Format;
using System.Runtime.InteropServices;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Represents a node in a diagram
	/// </summary>
	[Serializable, ClassInterface(ClassInterfaceType.AutoDual)]
	public abstract class NNode: NZOrderVisualObject, ZenlaRen.Diagram.Trackers.INRectTrackerTarget
	{
        #region Construction

        /// <summary>
        /// Starts with every permission granted, no constraints and child translation off.
        /// RectangleF.Empty and SizeF.Empty mean "no constraint" to FitMinBounds and FitMinSize,
        /// which test for exactly those values.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public NNode()			
		{
            m_Document = null;

            m_ConnectorIds = new ArrayList();

            m_bXMoveable = true;
            m_bYMoveable = true;
            m_bXSizeable = true;
            m_bYSizeable = true;
            m_bConnectable = true;
            m_MinBounds = RectangleF.Empty;
            m_MinSize = SizeF.Empty;
            m_bTranslateChildNodes = false;
		}

        /// <summary>
        /// Backing fields for the permission properties below; the tracker reads them through
        /// IsXMoveable, IsYSizeable and the matching methods.
        /// </summary>
        internal bool m_bXMoveable;
        internal bool m_bYMoveable;
        internal bool m_bXSizeable;
        internal bool m_bYSizeable;
        internal bool m_bConnectable;		
        
        /// <summary>
        /// m_MinBounds is a rectangle that FitMinBounds makes a tracker resize keep covering;
        /// m_MinSize only raises the grid or display minimum used by FitMinSize and never lowers
        /// it.
        /// </summary>
        internal RectangleF m_MinBounds;        
        internal SizeF m_MinSize;
        internal bool m_bTranslateChildNodes;

        /// <summary>
        /// Guids of the connectors attached to this node, kept in the order they were attached.
        /// They are resolved through the document on every query, so no connector objects are held
        /// here; ConnectConnector does not check for duplicates.
        /// </summary>
        [NContextField]
        internal ArrayList m_ConnectorIds;

        /// <summary>
        /// Minimum width and height in display units, used by FitMinSize when grid snapping is off;
        /// the static constructor sets both to 6.
        /// </summary>
        internal static int s_nMinWidth;
        internal static int s_nMinHeight;

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        static NNode()
        {
            s_nMinWidth = 6;
            s_nMinHeight = 6;
        }
        #endregion

        #region INRectTrackerTarget Members

        /// <summary>
        /// The order matters: clamp to the document unless outside nodes are allowed, then snap to
        /// the grid, then enforce the minimum size, which can undo a snap that collapsed a side to
        /// zero, and finally grow to cover MinBounds. The history's InternalSuspend flag is held
        /// true around the assignment, while OnTracking records m_Bounds once when tracking begins.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual void SetBounds(RectangleF rcView, RectTrackerGrippers gripper)
        {
            m_Document.m_History.InternalSuspend = true;
            RectangleF rcModel = m_Document.m_Mapper.View2Model(rcView);
            if (!(m_Document.m_bAllowOutsideNodes))
            {
                // A zero SizeF is passed to ClampRect, so no extra size allowance is added while
                // clamping.
                rcModel = m_Document.ClampRect(rcModel, new SizeF(0, 0));
            }
            SnapBounds(ref rcModel);
            FitMinSize(ref rcModel, gripper);
            FitMinBounds(ref rcModel);
            Bounds = rcModel;
            m_Document.m_History.InternalSuspend = false;
        }

        /// <summary>
        /// Returns view coordinates, the same space SetBounds receives from the tracker, not the
        /// model rectangle exposed by Bounds.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual RectangleF GetBounds()
        {
            return m_Bounds.View;
        }

        /// <summary>
        /// True only when more than one node is selected and this node is the last one selected.
        /// With a single selected node the result is false, even when that node is this one.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual bool MustPaintInverted()
        {
            if (m_Document.m_Selection.GetSelected(VisualObjectMask.Node).Count <= 1)
                return false;

            return m_Document.m_Selection.GetLastSelected(VisualObjectMask.Node) == this;
        }

        /// <summary>
        /// These tracker queries return the permission fields unchanged; they are virtual so
        /// derived nodes can report other values.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual bool IsXSizeable()
        {
            return m_bXSizeable;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual bool IsYSizeable()
        {
            return m_bYSizeable;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual bool IsXMoveable()
        {
            return m_bXMoveable;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual bool IsYMoveable()
        {
            return m_bYMoveable;
        }

        #endregion

        #region NZOrderVisualObject Members

        /// <summary>
        /// On the first tracking callback, opens a single-target batch labelled as a resize,
        /// records the m_Bounds field and closes the batch. Later callbacks, where bFirst is false,
        /// do nothing here, and index and pt are not used.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void OnTracking(bool bFirst, int index, PointF pt)
        {
            if (bFirst)
            {
                m_Document.m_History.StartSingleTargetBatch(this, NDocumentHistory.s_sResizeShape);
                m_Document.m_History.RecordFieldChange(this, "m_Bounds");
                m_Document.m_History.EndBatch();
            }
        }

        /// <summary>
        /// When this object has been translated, scaled or sheared,
        /// it will call this member of each of its connectors to calculate
        /// their connections to other objects, such as the location of the
        /// link which is connected to this object.
        /// </summary>
        /// <param name="updateInfo">Update information passed on to the connectors</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void CascadeUpdate(NCascadeUpdateInfo updateInfo)
        {
            // While cascade updates are suspended, neither the connectors nor the tracker are
            // refreshed.
            if (m_bSuspendCascadeUpdate)
                return;

            // Records this node as the last object on updateInfo before any connector receives it.
            updateInfo.m_LastObject = this;

            for (int i = 0; i < m_ConnectorIds.Count; ++i)
            {
                // Update the location the connectors
                //
                NConnector pConnector = m_Document.GetConnectorFromID((Guid)m_ConnectorIds[i]);
                // Ids that no longer resolve to a connector are skipped here, unlike
                // GetConnectors, which adds whatever the lookup returns.
                if (null != pConnector)
                    pConnector.OnCascadeUpdate(updateInfo);
            }
            // The tracker is refreshed after all connectors so that it reflects the node's final
            // state.
            if (null != GetTracker())
                GetTracker().UpdateFromTarget();
        }
        #endregion

        #region Operations

        /// <summary>
        /// Gets the total number of incoming links to this node.
        /// </summary>		
        public int GetIncomingLinksCount()
        {
            // A link counts as incoming when its "to" connector id equals one of this node's
            // connector ids. A link with both ends on this node is counted once, through its "to"
            // end.
            int nCount = 0;

            NConnector pConnector;
            NLink pLink;
            foreach (Guid id in m_ConnectorIds)
            {
                pConnector = m_Document.GetConnectorFromID(id);
                pLink = m_Document.GetLinkFromID(pConnector.m_LinkId);

                if (pLink.m_ConnectorToId == id)
                    ++nCount;
            }
            return nCount;
        }

        /// <summary>
        /// Gets the total number of outgoing links to this node.
        /// </summary>
        public int GetOutgoingLinksCount()
        {
            // Mirrors GetIncomingLinksCount but matches the link's "from" connector id.
            int nCount = 0;

            NConnector pConnector;
            NLink pLink;
            foreach (Guid id in m_ConnectorIds)
            {
                pConnector = m_Document.GetConnectorFromID(id);
                pLink = m_Document.GetLinkFromID(pConnector.m_LinkId);

                if (pLink.m_ConnectorFromId == id)
                    ++nCount;
            }
            return nCount;
        }

        /// <summary>
        /// Gets all incoming links to this node.
        /// </summary>
        public ArrayList GetIncomingLinks()
        {
            // Builds the link list with the same test as GetIncomingLinksCount, so the list length
            // equals that count.
            ArrayList arrLinks = new ArrayList();

            NConnector pConnector;
            NLink pLink;
            foreach (Guid id in m_ConnectorIds)
            {
                pConnector = m_Document.GetConnectorFromID(id);
                pLink = m_Document.GetLinkFromID(pConnector.m_LinkId);

                if (pLink.m_ConnectorToId == id)
                    arrLinks.Add(pLink);
            }
            return arrLinks;
        }

        /// <summary>
        /// Gets all outgoing links to this node.
        /// </summary>
        public ArrayList GetOutgoingLinks()
        {
            // Builds the link list with the same test as GetOutgoingLinksCount.
            ArrayList arrLinks = new ArrayList();

            NConnector pConnector;
            NLink pLink;
            foreach (Guid id in m_ConnectorIds)
            {
                pConnector = m_Document.GetConnectorFromID(id);
                pLink = m_Document.GetLinkFromID(pConnector.m_LinkId);

                if (pLink.m_ConnectorFromId == id)
                    arrLinks.Add(pLink);
            }
            return arrLinks;
        }

        /// <summary>
        /// Gets all links (incoming or outgoing) to this node.
        /// </summary>
        public ArrayList GetLinks()
        {
            // Adds one entry per connector with no duplicate check, so a link with both ends on
            // this node appears twice.
            ArrayList arrLinks = new ArrayList();

            NConnector pConnector;
            NLink pLink;
            foreach (Guid id in m_ConnectorIds)
            {
                pConnector = m_Document.GetConnectorFromID(id);
                pLink = m_Document.GetLinkFromID(pConnector.m_LinkId);

                arrLinks.Add(pLink);
            }
            return arrLinks;
        }

        /// <summary>
        /// Gets all child nodes of this node
        /// </summary>        
        public ArrayList GetChildNodes()
        {
            // Children are the destination nodes of this node's outgoing links, as computed by
            // NGraphLogic.GetLinksDestinationNodes.
            ArrayList arrLinks = GetOutgoingLinks();
            NGraphLogic logic = new NGraphLogic();
            ArrayList arrNodes = logic.GetLinksDestinationNodes(arrLinks);

            return arrNodes;
        }

        /// <summary>
        /// Gets all parent nodes of this node
        /// </summary>        
        public ArrayList GetParentNodes()
        {
            // Parents are the origin nodes of this node's incoming links, as computed by
            // NGraphLogic.GetLinksOriginNodes.
            ArrayList arrLinks = GetIncomingLinks();
            NGraphLogic logic = new NGraphLogic();
            ArrayList arrNodes = logic.GetLinksOriginNodes(arrLinks);

            return arrNodes;
        }

        /// <summary>
        /// Gets all child nodes and children of child nodes of this node
        /// </summary>     
        public ArrayList GetSuccessors()
        {
            // InSuccessorsAppend adds this node first and never adds a node twice, so one Remove
            // call takes this node out even when a cycle leads back to it. Example: with A→B→C→A,
            // A.GetSuccessors() returns [B, C].
            ArrayList arrNodes = new ArrayList();
            InSuccessorsAppend(arrNodes);
            arrNodes.Remove(this);
            
            return arrNodes;
        }

        /// <summary>
        /// Gets all parent nodes and parents of parent nodes of this node
        /// </summary> 
        public ArrayList GetPredecessors()
        {
            // Same scheme as GetSuccessors but following incoming links; with A→B→C,
            // C.GetPredecessors() returns [B, A].
            ArrayList arrNodes = new ArrayList();
            InPredecessorsAppend(arrNodes);
            arrNodes.Remove(this);

            return arrNodes;
        }

        /// <summary>
        /// Gets all adjacent nodes of this node
        /// </summary>         
        public ArrayList GetAdjacentNodes()
        {
            // Takes the "to" end's node of each link and switches to the "from" end when the "to"
            // end is this node, so direction does not matter. A self-loop yields this node, a null
            // node is skipped, and two links to the same neighbour add it twice.
            ArrayList arrLinks = GetLinks();

            ArrayList arrNodes = new ArrayList();
            foreach (NLink link in arrLinks)
            {
                NNode pNode = link.GetToConnector().GetNode();
                if (pNode == this)
                    pNode = link.GetFromConnector().GetNode();

                if (null != pNode)
                    arrNodes.Add(pNode);
            }
            return arrNodes;
        }

        /// <summary>
        /// Gets all nodes that are not connected to this node
        /// </summary> 
        public ArrayList GetNonAdjacentNodes()
        {
            // Subtracts the adjacent nodes from the accessible ones, leaving nodes reachable only
            // through at least one intermediate node. Nodes with no path to this node are never in
            // the accessible list, so they never appear here either.
            ArrayList arrAccessibleNodes = GetAccessibleNodes();
            ArrayList arrAdjacentNodes = GetAdjacentNodes();

            ArrayList arrNodes = new ArrayList();
            foreach (NNode pAccessNode in arrAccessibleNodes)
            {
                if (!(arrAdjacentNodes.Contains(pAccessNode)))
                    arrNodes.Add(pAccessNode);
            }
            return arrNodes;
        }
        
        /// <summary>
        /// Gets all nodes connected to this node through any links
        /// </summary> 
        public ArrayList GetAccessibleNodes()
        {
            // The connected region without this node itself.
            ArrayList arrNodes = new ArrayList();
            InRegionAppend(arrNodes);
            arrNodes.Remove(this);
            
            return arrNodes;
        }

        /// <summary>
        /// Returns every node linked to this one by any path, ignoring link direction, with this
        /// node as the first element.
        /// </summary>
        public ArrayList GetConnectedRegion()
        {
            ArrayList arrNodes = new ArrayList();
            InRegionAppend(arrNodes);            

            return arrNodes;
        }

        /// <summary>
        /// Recursive depth-first walk over adjacent nodes. The Contains check on entry is the
        /// visited test that stops cycles, and each call adds its node before visiting neighbours.
        /// Recursion depth grows with the length of the longest chain walked.
        /// </summary>
        internal void InRegionAppend(ArrayList nodes)
        {
            // put this node into the list
            //
            if (nodes.Contains(this))
                return;
            nodes.Add(this);

            // find adjacent nodes and put them into the list
            //
            ArrayList arrAdjacentNodes = GetAdjacentNodes();
            foreach (NNode pAdjNode in arrAdjacentNodes)
            {                
                // Each neighbour repeats the walk; nodes already in the list return at once.
                pAdjNode.InRegionAppend(nodes);
            }
            return;                
        }

        /// <summary>
        /// Same walk as InRegionAppend but following only child nodes, so link direction is
        /// respected and nodes that merely link into this chain are not collected.
        /// </summary>
        internal void InSuccessorsAppend(ArrayList nodes)
        {
            // put this node into the list
            //
            if (nodes.Contains(this))
                return;
            nodes.Add(this);

            // find child nodes and put them into the list
            //
            ArrayList arrChildNodes = GetChildNodes();
            foreach (NNode childNode in arrChildNodes)
            {                
                childNode.InSuccessorsAppend(nodes);
            }            
        }

        /// <summary>
        /// Same walk following only parent nodes.
        /// </summary>
        internal void InPredecessorsAppend(ArrayList nodes)
        {
            // put this node into the list
            //
            if (nodes.Contains(this))
                return;
            nodes.Add(this);

            // find parent nodes and put them into the list
            //
            ArrayList arrParnetNodes = GetParentNodes();
            foreach (NNode parentNode in arrParnetNodes)
            {
                parentNode.InPredecessorsAppend(nodes);
            }
        }

        /// <summary>
        /// Gets all connectors of this node
        /// </summary>
        public ArrayList GetConnectors()
        {
            // Adds whatever GetConnectorFromID returns for each id, without the null filtering
            // done in CascadeUpdate, so the list keeps one entry per stored id.
            ArrayList arrConnectors = new ArrayList();
            for (int i = 0; i < m_ConnectorIds.Count; ++i)
            {
                NConnector pConnector = m_Document.GetConnectorFromID((Guid)m_ConnectorIds[i]);
                arrConnectors.Add(pConnector);
            }
            return arrConnectors;
        }

        /// <summary>
        /// Sets the location of this node in model coordinates
        /// </summary>         
        public void SetLocation(PointF location)
        {
            // Goes through the Bounds setter, so the change is recorded in history. Unlike
            // SetBounds, no clamping, snapping or minimum constraints are applied.
            this.Bounds = new RectangleF(location, this.Bounds.Size);
        }

        /// <summary>
        /// Sets the size of this node in model coordinates
        /// </summary>
        public void SetSize(SizeF size)
        {
            // Keeps the current location and also goes through the Bounds setter with no
            // constraints applied.
            this.Bounds = new RectangleF(this.Bounds.Location, size);
        }
        
        /// <summary>
        /// Translates this node by a particular size. Values of this size
        /// may be of any sign.
        /// </summary>        
        public void Translate(SizeF size)
        {
            // Example: a node at (10,20) translated by (5,-3) moves to (15,17) and keeps its size.
            PointF ptLoc = m_Bounds.Model.Location;
            ptLoc.X += size.Width;
            ptLoc.Y += size.Height;
            SetLocation(ptLoc);
        }

        /// <summary>
        /// Translates this node and all its child nodes sequentially by a particular size. Values of this size
        /// may be of any sign.
        /// </summary>        
        public void TranslateWithSuccessors(SizeF size)
        {
            // The collected list includes this node and holds each successor once, so a node
            // reached along two paths is still moved only once.
            ArrayList arrNodes = new ArrayList();
            InSuccessorsAppend(arrNodes);

            foreach (NNode node in arrNodes)
            {
                node.Translate(size);
            }
        }

        /// <summary>
        /// Translates this node and all its parent nodes sequentially by a particular size. Values of this size
        /// may be of any sign.
        /// </summary>        
        public void TranslateWithPredecessors(SizeF size)
        {
            // As TranslateWithSuccessors but over this node and its predecessors.
            ArrayList arrNodes = new ArrayList();
            InPredecessorsAppend(arrNodes);

            foreach (NNode node in arrNodes)
            {
                node.Translate(size);
            }
        }

        /// <summary>
        /// Moves this node and every node linked to it by any path, whatever the link direction.
        /// </summary>
        public void TranslateWithConnectedRegion(SizeF size)
        {
            ArrayList arrNodes = new ArrayList();
            InRegionAppend(arrNodes);

            foreach (NNode node in arrNodes)
            {
                node.Translate(size);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Specifies whether the user can move the node horizontally
        /// </summary>
        [Category("Permissions"),
        DefaultValue(true),
        Description("Specifies whether the user can move the node horizontally")]
        public bool XMoveable
        {
            get { return m_bXMoveable; }
            // The setter never assigns m_bXMoveable itself. It passes the current value, the new
            // value, the field's name as a string and the Locks category to UpdateField, so the
            // string must stay in step with the field's name. The other property setters below
            // follow the same pattern.
            set { m_HistoryStub.UpdateField(
                    m_bXMoveable,
                    value,
                    "m_bXMoveable",
                    FieldCategoryMask.Locks); }
        }

        /// <summary>
        /// Specifies whether the user can move the node vertically
        /// </summary>
        [Category("Permissions"),
        DefaultValue(true),
        Description("Specifies whether the user can move the node vertically")]
        public bool YMoveable
        {
            get { return m_bYMoveable; }
            set { m_HistoryStub.UpdateField(
                    m_bYMoveable,
                    value,
                    "m_bYMoveable",
                    FieldCategoryMask.Locks); }
        }

        /// <summary>
        /// Specifies whether the user can change the width of the node
        /// </summary>
        [Category("Permissions"),
        DefaultValue(true),
        Description("Specifies whether the user can change the width of the node")]
        public bool XSizeable
        {
            get { return m_bXSizeable; }
            set { m_HistoryStub.UpdateField(
                    m_bXSizeable,
                    value,
                    "m_bXSizeable",
                    FieldCategoryMask.Locks); }
        }

        /// <summary>
        /// Specifies whether the user can change the height of the node
        /// </summary>
        [Category("Permissions"),
        DefaultValue(true),
        Description("Specifies whether the user can change the height of the node")]
        public bool YSizeable
        {
            get { return m_bYSizeable; }
            set { m_HistoryStub.UpdateField(
                    m_bYSizeable,
                    value,
                    "m_bYSizeable",
                    FieldCategoryMask.Locks); }
        }

        /// <summary>
        /// Specifies whether the user can connect a link to this node
        /// </summary>
        [Category("Permissions"),
        DefaultValue(true),
        Description("Specifies whether the user can connect a link to this node")]
        public bool Connectable
        {
            get { return m_bConnectable; }
            set { m_HistoryStub.UpdateField(
                    m_bConnectable,
                    value,
                    "m_bConnectable",
                    FieldCategoryMask.Locks); }
        }

        /// <summary>
        /// Specifies the minimum bounds of the node
        /// </summary>
        [Category("Permissions"),
        Description("Specifies the minimum bounds of the node")]
        public RectangleF MinBounds
        {
            get { return m_MinBounds; }
            // Filed under the Constraints category; setting RectangleF.Empty turns FitMinBounds
            // off.
            set { m_HistoryStub.UpdateField(
                    m_MinBounds,
                    value,
                    "m_MinBounds",
                    FieldCategoryMask.Constraints); }
        }

        /// <summary>
        /// Specifies the minimum size of the node
        /// </summary>
        [Category("Permissions"),
        Description("Specifies the minimum size of the node")]
        public SizeF MinSize
        {
            get { return m_MinSize; }
            // Setting SizeF.Empty leaves only the grid cell or the static display minimum in
            // FitMinSize.
            set { m_HistoryStub.UpdateField(
                    m_MinSize,
                    value,
                    "m_MinSize",
                    FieldCategoryMask.Constraints); }
        }

        /// <summary>
        /// Specifies whether child nodes should be translated when this node is translated
        /// through visual interface
        /// </summary>
        [Category("Behaviour"),
        DefaultValue(false),
        Description("Specifies whether child nodes should be translated when this node is translated through visual interface")]
        public bool TranslateChildNodes
        {
            get { return m_bTranslateChildNodes; }
            // Read by AppendTranslatedNodes. When false, only nodes joined by rigid outgoing links
            // are collected there.
            set { m_HistoryStub.UpdateField(
                    m_bTranslateChildNodes,
                    value,
                    "m_bTranslateChildNodes",
                    FieldCategoryMask.Locks); }
        }

        #endregion

        #region Internal

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual bool IsConnectable()
        {
            // Returns the Connectable flag; virtual so that derived nodes can report otherwise.
            return m_bConnectable;
        }

        internal virtual PointF GetCenterPoint()
        {
            // Centre of the model-space bounds, not of the view rectangle.
            return m_Bounds.m_Model.GetCenterPoint();
        }

        internal virtual PointF GetIntersectPoint(PointF pt)
        {
            return new PointF(0,0);
        }
        #endregion

        #region NVisualObject

        internal override void OnAfterEntityClone()
        {
            // A clone starts with no connector ids, so the copy does not claim the original's
            // connectors.
            m_ConnectorIds.Clear();
        }
        
        /// <summary>
        /// Specifies whether the object is selected
        /// </summary>
        [Category("Selection"),
        Description("Specifies whether the object is selected"),
        Browsable(false)]
        public override bool Selected
        {
            get { return m_bSelected; }

            set
            {
                // Unselectable nodes and unchanged values are ignored, so the selection is never
                // notified twice for the same state.
                if (!(m_bSelectable))
                    return;

                if (m_bSelected == value)
                    return;

                // The selection's last shape is invalidated before the flag changes and before the
                // selection is notified.
                m_Document.m_Selection.InvalidateLastShape();

                m_bSelected = value;

                if (m_bSelected)
                    m_Document.m_Selection.OnObjectSelected(this, null);
                else
                    m_Document.m_Selection.OnObjectDeselected(this, null);

                // Queues the node's dirty rectangle for repaint after the selection state has
                // changed.
                m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect);
            }
        }

		/// <summary>
        /// Gives you access to the bounds of the object in model coordinates
        /// </summary>
        [Category("Location and Size"),
        Description("Gives you access to the bounds of the object in model coordinates"),
        Editor(typeof(ZenlaRen.GraphicsCore.NRectangleEditor), typeof(UITypeEditor))]
        public override System.Drawing.RectangleF Bounds
		{
			get
			{
				return m_Bounds.Model;				
			}
			set
			{
				// An equal rectangle returns early, so no history entry is recorded for a no-op
				// assignment.
				if (m_Bounds.Model.Equals(value))
					return;

				// A new NMVRectangle is built on the document's mapper and measurement unit, so
				// the view rectangle follows from the model value. The existing m_Bounds instance
				// is passed to UpdateField as the previous value rather than being modified.
				NMVRectangle bounds = new NMVRectangle(m_Document.m_Mapper, m_Document.m_MeasurementUnit);
				bounds.Model = value;

                m_HistoryStub.UpdateField(
                    m_Bounds,
                    bounds,
                    "m_Bounds",
                    FieldCategoryMask.Bounds);
			}
		}

        /// <summary>
        /// Permanently deletes the object from the document
        /// </summary>
        public override void Delete()
        {            
            m_Document.m_arrNodes.Remove(this);
        }
        #endregion

        #region Internal

        internal void ConnectConnector(Guid conId)		
		{
            // The field change is recorded before the list is modified, so history captures the
            // list as it was.
            m_Document.m_History.RecordFieldChange(this, "m_ConnectorIds");
            m_ConnectorIds.Add(conId);
		}

        internal void DisconnectConnector(Guid conId)
		{
            // As in ConnectConnector, the change is recorded first. Only the first occurrence is
            // removed, and the id must be present: IndexOf returns -1 otherwise and RemoveAt then
            // throws ArgumentOutOfRangeException.
            m_Document.m_History.RecordFieldChange(this, "m_ConnectorIds");
            int nIndex = m_ConnectorIds.IndexOf(conId);
            m_ConnectorIds.RemoveAt(nIndex);
		}        

        /// <summary>
        /// Only grows the rectangle, never shrinks it. Each edge is moved outward just enough to
        /// reach the matching edge of MinBounds. Example: rc (50,50,20,20) with MinBounds
        /// (40,40,40,40) becomes (40,40,40,40): the top moves to 40 with height 30, the bottom gap
        /// of 10 raises height to 40, and the same happens horizontally.
        /// </summary>
        internal void FitMinBounds(ref System.Drawing.RectangleF rcModel)
        {            
            // Fit the bounds into the minimum bounds (if there are any)            
            if (m_MinBounds != RectangleF.Empty)
            {                
                // The top edge is pulled up only when MinBounds.Y is positive; a MinBounds.Y of
                // zero or less leaves the top alone, though the bottom check below still runs.
                // Height grows by the same amount so the bottom stays put.
                if (m_MinBounds.Y > 0 && m_MinBounds.Y < rcModel.Y)
                {                    
                    rcModel.Height += rcModel.Y - m_MinBounds.Y;
                    rcModel.Y = m_MinBounds.Y;
                }

                // A negative value means the bottom lies above the MinBounds bottom; subtracting
                // it extends the height down to that edge.
                float fBottomDif = (rcModel.Y + rcModel.Height) - (m_MinBounds.Y + m_MinBounds.Height);
                if (fBottomDif < 0)
                {
                    rcModel.Height -= fBottomDif;                    
                }
                
                // Horizontal counterpart of the top-edge step, with the same positive-coordinate
                // condition on MinBounds.X.
                if (m_MinBounds.X > 0 && m_MinBounds.X < rcModel.X)
                {                    
                    rcModel.Width += rcModel.X - m_MinBounds.X;
                    rcModel.X = m_MinBounds.X;
                }

                // Horizontal counterpart of the bottom-edge step; a negative value extends the
                // width to MinBounds' right edge.
                float fRightDif = (rcModel.X + rcModel.Width) - (m_MinBounds.X + m_MinBounds.Width);
                if (fRightDif < 0)
                {
                    rcModel.Width -= fRightDif;                    
                }
            }
        }
        
        /// <summary>
        /// With snapping on, the minimum is one grid cell; otherwise it is the static display
        /// minimum converted to the document unit. MinSize can only raise that value. The gripper
        /// decides which edge stays fixed when a side must grow.
        /// </summary>
        internal void FitMinSize(ref System.Drawing.RectangleF rcModel, RectTrackerGrippers gripper)
        {
            // Fit the bounds into the minimum size allowed

            float fMinWidth, fMinHeight;
            if (m_Document.m_Grid.m_bSnap)
            {
                fMinWidth = m_Document.m_Grid.m_CellSize.Model.Width;
                fMinHeight = m_Document.m_Grid.m_CellSize.Model.Height;
            }
            else
            {
                NMeasureUnitConverter converter = m_Document.m_Manager.m_UnitConverter;

                fMinWidth = converter.ConvertX(MeasurementUnit.Display, m_Document.m_MeasurementUnit, (float)s_nMinWidth);
                fMinHeight = converter.ConvertX(MeasurementUnit.Display, m_Document.m_MeasurementUnit, (float)s_nMinHeight);
            }

            // Math.Max keeps the larger floor, so a MinSize smaller than a grid cell has no
            // effect.
            if (m_MinSize != SizeF.Empty)
            {
                fMinWidth = Math.Max(fMinWidth, m_MinSize.Width);
                fMinHeight = Math.Max(fMinHeight, m_MinSize.Height);
            }

            bool bChangeWidth = rcModel.Width < fMinWidth;
            bool bChangeHeight = rcModel.Height < fMinHeight;

            bool bFitLeft = false, bFitTop = false;
            // Top grippers keep the bottom edge fixed, and left grippers (TopLeft, LeftCenter,
            // BottomLeft) keep the right edge fixed. Every other gripper leaves bFitLeft and
            // bFitTop false, so the rectangle grows right and down from its current top-left
            // corner.
            switch (gripper)
            {
                case RectTrackerGrippers.TopLeft:
                    bFitLeft = true;
                    bFitTop = true;
                    break;

                case RectTrackerGrippers.TopCenter:
                case RectTrackerGrippers.TopRight:
                    bFitTop = true;
                    break;

                case RectTrackerGrippers.BottomLeft:
                case RectTrackerGrippers.LeftCenter:
                    bFitLeft = true;
                    break;
            }

            if (bChangeWidth)
            {
                // Example: rc (100,100,3,20) dragged by LeftCenter with a minimum width of 6 has
                // Right 103, so X becomes 97 and width 6, and the right edge does not move.
                if (bFitLeft) rcModel.Location = new PointF(rcModel.Right - fMinWidth, rcModel.Top);

                rcModel.Width = fMinWidth;
            }

            if (bChangeHeight)
            {
                // Same idea vertically: the bottom edge is kept and the top moves up by the
                // missing height.
                if (bFitTop) rcModel.Location = new PointF(rcModel.Left, rcModel.Bottom - fMinHeight);

                rcModel.Height = fMinHeight;
            }
        }

        /// <summary>
        /// Snaps the top-left and bottom-right corners independently and rebuilds the size from
        /// them, so a small rectangle can come out with zero width or height. SetBounds runs
        /// FitMinSize after this step to raise it again.
        /// </summary>
        internal void SnapBounds(ref System.Drawing.RectangleF rcModel)
        {
            // Snap the bounds to the current cell size            
            NGrid pGrid = m_Document.m_Grid;
            // Without grid snapping the rectangle is returned unchanged.
            if (!(pGrid.m_bSnap))
                return;

            PointF ptLT, ptRB;

            ptLT = new PointF(rcModel.Left, rcModel.Top);
            ptRB = new PointF(rcModel.Right, rcModel.Bottom);

            ptLT = pGrid.SnapModelPoint(ptLT);
            ptRB = pGrid.SnapModelPoint(ptRB);

            rcModel.Location = ptLT;
            rcModel.Width = ptRB.X - ptLT.X;
            rcModel.Height = ptRB.Y - ptLT.Y;        
        }

        /// <summary>
        /// Collects the nodes that should move together with this one. With TranslateChildNodes
        /// set, all child nodes are collected; otherwise only destinations of rigid outgoing links.
        /// Each added node recurses using its own flag, and the Contains checks keep every node to
        /// a single entry and stop cycles. The node it is called on is not added by this call.
        /// </summary>
        internal void AppendTranslatedNodes(ArrayList arrNodes)
        {
            if (m_bTranslateChildNodes)
            {
                ArrayList arrChildNodes = GetChildNodes();
                foreach (NNode node in arrChildNodes)
                {
                    if (!(arrNodes.Contains(node)))
                    {
                        arrNodes.Add(node);
                        node.AppendTranslatedNodes(arrNodes);
                    }
                }
            }
            else
            {
                ArrayList arrOutgoing = GetOutgoingLinks();
                foreach (NLink pLink in arrOutgoing)
                {
                    if (pLink.Rigid)
                    {
                        NNode pDestinationNode = pLink.GetToNode();
                        // A rigid link with no destination node is skipped, and a node already
                        // collected is neither added again nor walked again.
                        if ((null != pDestinationNode) && !(arrNodes.Contains(pDestinationNode)))
                        {
                            arrNodes.Add(pDestinationNode);
                            pDestinationNode.AppendTranslatedNodes(arrNodes);   
                        }
                    }
                }
            }
        }
        #endregion
    }
}
