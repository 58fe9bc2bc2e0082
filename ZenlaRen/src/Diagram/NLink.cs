/*
 * Holds a diagram link as a list of model points plus the IDs of the two connectors it joins. It
 * turns those IDs into connector objects on first use and caches them until
 * CreateNonSerializedObjects or OnStateChange clears the cache. Reverse and ApplyPoints share one
 * sequence: open a history batch, record m_Points, change the points, close the batch, then
 * cascade-update and refresh. Backpointer rebinding, unit, transformation and translation changes
 * are passed on to m_Points, so its view coordinates keep tracking the model points. Most members
 * reach through m_Document, so it must be bound before they run.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.Security.Permissions;
using System.Security;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;
using ZenlaRen.Diagram;
using ZenlaRen.UIControls;
using ZenlaRen.Utility;
using ZenlaRen.History;
using ZenlaRen.Standard;
#endregion

namespace ZenlaRen.Diagram {
    /// <summary>
    /// Represents a graphical link in a diagram
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class NLink : NZOrderVisualObject {

        #region Members
        internal bool m_bRigid;                // If the link is rigid then it can't be resized
        // Model points:
        [NContextField]
        internal NMVPointCollection m_Points;

        /// <summary>
        /// Persisted as GUIDs; the NConnector objects are looked up from these through
        /// m_Document.GetConnectorFromID and held in the non-serialized cache fields below.
        /// </summary>
        [NContextField]
        internal Guid m_ConnectorFromId;
        [NContextField]
        internal Guid m_ConnectorToId;

        // Cashed data - no serializable:

        [NonSerialized]
        private NConnector m_CashedFromConnector;
        [NonSerialized]
        private NConnector m_CashedToConnector;
        #endregion

        #region construction

        [EditorBrowsable(EditorBrowsableState.Never)]
        public NLink() {
            m_Points = new NMVPointCollection();
            m_bRigid = false;

            // The constructor leaves m_Document unset, so UpdateBackpointers has to run before any
            // member that reads the document, its mapper or its history.
            m_Document = null;
            m_CashedFromConnector = null;
            m_CashedToConnector = null;
        }
        #endregion
        #region NVisualObject abstract methods implementation
        #region  NEntity methods
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateBackpointers(INRebindableParent parent) {
            base.UpdateBackpointers(parent);
            // After the base rebinding, the point collection takes the document's mapper and
            // measurement unit, and only then rebuilds view points from model points, since the
            // view values depend on both.
            m_Points.m_Mapper = m_Document.m_Mapper;
            m_Points.UpdateMeasurementUnit(m_Document.m_MeasurementUnit, m_Document.m_Manager.m_UnitConverter);
            m_Points.UpdateViewFromModel();

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CreateNonSerializedObjects() {
            base.CreateNonSerializedObjects();
            // Clearing the caches makes the next GetFromConnector or GetToConnector call look the
            // connector up again by its stored ID.
            m_CashedFromConnector = null;
            m_CashedToConnector = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnFieldChange(string fieldName, FieldCategoryMask change) {
            // Only a change to m_Points, such as the one recorded by Reverse or ApplyPoints, needs
            // the view points rebuilt; any other field goes straight to the base.
            if (fieldName == "m_Points") {
                m_Points.UpdateMeasurementUnit(m_Document.m_MeasurementUnit, m_Document.m_Manager.m_UnitConverter);
                m_Points.UpdateViewFromModel();
            }
            base.OnFieldChange(fieldName, change);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnStateChange() {
            NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter;
            m_Points.UpdateMeasurementUnit(m_Document.m_MeasurementUnit, conv);
            m_Points.UpdateViewFromModel();
            // The caches are dropped before the connector calls below, so those calls resolve the
            // connectors from the current IDs rather than reusing earlier objects.
            m_CashedFromConnector = null;
            m_CashedToConnector = null;
            this.GetFromConnector().OnStateChange();
            this.GetToConnector().OnStateChange();
            base.OnStateChange();
        }

        #endregion
        #endregion

        #region Public API
        public virtual void Reverse() {
            // Recording m_Points inside the batch captures the points before SwapConnectors and
            // m_Points.Reverse change them. Cascade update and refresh run only after EndBatch.
            m_Document.m_History.StartSingleTargetBatch(this, NDocumentHistory.s_sReverseLink);
            m_Document.m_History.RecordFieldChange(this, "m_Points");
            this.SwapConnectors();
            m_Points.Reverse();
            m_Document.m_History.EndBatch();
            StartCascadeUpdate();
            m_Document.m_Manager.SmartRefresh();
        }

        /// <summary>
        /// Copies src's model points into this link one by one, keeping their order; src is only
        /// read, and an src with no points leaves this link with none.
        /// </summary>
        public void ApplyPoints(NLink src) {
            // Uses the reverse-link history label, and the batch is ended once the points are replaced.
            m_Document.m_History.StartSingleTargetBatch(this, NDocumentHistory.s_sReverseLink);
            m_Document.m_History.RecordFieldChange(this, "m_Points");
            
            m_Points.Clear();
            for (int i = 0;i < src.m_Points.m_ModelPoints.Count;++i) {
                m_Points.AddModel(((PointF)src.m_Points.m_ModelPoints[i]));
            }
            m_Document.m_History.EndBatch();
            StartCascadeUpdate();
            m_Document.m_Manager.SmartRefresh();
        }

        /// <summary>
        /// The first call resolves m_ConnectorFromId through the document, and later calls return
        /// the cached object. A null lookup result is not cached, so the lookup is tried again on
        /// the next call.
        /// </summary>
        public NConnector GetFromConnector() {
            if (m_CashedFromConnector == null) {
                m_CashedFromConnector = m_Document.GetConnectorFromID(m_ConnectorFromId);
            }

            return m_CashedFromConnector;
        }

        /// <summary>
        /// Same lazy lookup as GetFromConnector, applied to m_ConnectorToId.
        /// </summary>
        public NConnector GetToConnector() {
            if (m_CashedToConnector == null) {
                m_CashedToConnector = m_Document.GetConnectorFromID(m_ConnectorToId);
            }

            return m_CashedToConnector;
        }
        #endregion

        #region Public properties

        [Browsable(false)]
        [Description("Determines the style of the link")]
        [Category("Location and Size")]
        public NLinkPointCollection Points {
            get {
                // Every read builds a new wrapper over this link, so two reads return distinct
                // NLinkPointCollection objects.
                NLinkPointCollection points = new NLinkPointCollection( this);
                return points;
            }
        }

        [Category("Behaviour")]
        [Description("Specifies whether this link is rigid or not.")]
        [DefaultValue(false)]
        public bool Rigid {
            get {
                return m_bRigid;
            }
            set {
                // The value is handed to m_HistoryStub.UpdateField under the field name "m_bRigid"
                // and the Behaviour category instead of being assigned here.
                m_HistoryStub.UpdateField(m_bRigid, value, "m_bRigid", FieldCategoryMask.Behaviour);
            }
        }

        #endregion

        public NNode GetFromNode() {
            // The node is reached through the connector; IsReflexive treats a null node as an end
            // that is not attached.
            NConnector conFrom = GetFromConnector();
            NNode nodeFrom = conFrom.GetNode();
            return nodeFrom;
        }

        public NNode GetToNode() {
            NConnector conTo = GetToConnector();
            NNode nodeTo = conTo.GetNode();
            return nodeTo;
        }

        /// <summary>
        /// True only when both ends resolve to nodes and those nodes are the same. For example,
        /// both ends on node A gives true, while from on A and to unattached gives false.
        /// </summary>
        public bool IsReflexive() {
            NNode nodeFrom = GetFromNode();
            if (nodeFrom == null) return false;
            NNode nodeTo = GetToNode();
            if (nodeTo == null) return false;
            return (nodeFrom == nodeTo);
        }

        #region NVisualObject public functions and properties overrides
        [Browsable(false)]
        [Category("Selection")]
        [Description("Specifies whether the link is selected")]
        public override bool Selected {
            set {
                // Unselectable links ignore the write, and setting the current value again returns
                // early, so the selection object is not notified twice.
                if (!m_bSelectable) {
                    return;
                }
                if (m_bSelected == value) {
                    return;
                }

                m_bSelected = value;

                // Notify the document's selection object:

                if (m_bSelected)
                    m_Document.m_Selection.OnObjectSelected(this, null);
                else
                    m_Document.m_Selection.OnObjectDeselected(this, null);

                // Also, select/deselect the connectors if needed:
                if (m_Document.m_Selection.m_bEnableMultipleSelection &&
                    m_Document.m_Selection.m_bAutoSelectConnectors) {

                    // With auto-select on, both end connectors take the link's new selection
                    // state.
                    this.GetFromConnector().Selected = m_bSelected;
                    this.GetToConnector().Selected = m_bSelected;
                }

                // Queues the link's dirty rectangle for the next redraw instead of painting at
                // once.
                m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect);
            }
            get {
                return m_bSelected;
            }
        }

        public override void Delete() {
            // Only removes the link from the document's link list; the connectors' stored link IDs
            // are not changed here.
            m_Document.m_arrLinks.Remove(this);
        }

        public override RectangleF Bounds {
            get {
                return m_Bounds.Model;
            }
        }
        #endregion
        #region INEntity Members
        /// <summary>
        /// Given one end's connector ID, returns the direction point of the opposite end. The
        /// from-ID yields the to-connector, and any other ID, including one that matches neither
        /// end, yields the from-connector. This lookup does not use the caches.
        /// </summary>
        internal virtual PointF GetDirectionalPoint(Guid id) {
            Guid guidConnector;
            if (id == m_ConnectorFromId) {
                guidConnector = m_ConnectorToId;
            } else {
                guidConnector = m_ConnectorFromId;
            }
            NConnector connectorTo = m_Document.GetConnectorFromID(guidConnector);

            return connectorTo.GetDirectionPoint();
        }

        internal override void OnAfterEntityClone() {
            // A clone starts unattached; if it kept the source's IDs, its connector getters would
            // resolve to the source's connectors.
            m_ConnectorFromId = Guid.Empty;
            m_ConnectorToId = Guid.Empty;
        }
        #endregion

        #region INTransformable Members

        internal override void OnTransformationChanged() {
            base.OnTransformationChanged();
            // Model points stay as they are; only their view coordinates are recomputed for the
            // new transformation.
            m_Points.UpdateViewFromModel();
        }
        #endregion

        #region INUnitable Members

        internal override void OnMeasurementUnitChanged(NMeasureUnitConverter conv) {
            base.OnMeasurementUnitChanged(conv);
            m_Points.OnMeasurementUnitChanged(conv);
        }
        #endregion

        #region NTranslatable Members
        // Handling document's transformation changed (translate & zoom):
        internal override void Translate(NMVTranslateInfo info) {
            base.Translate(info);
            m_Points.Translate(info);
        }
        #endregion

        internal void AttachToConnectors(NConnector conFrom, NConnector conTo) {
            // All four ID fields are recorded and the batch is closed before any of them is
            // assigned below.
            m_Document.m_History.StartBatch(NDocumentHistory.s_sAttachLink);
            m_Document.m_History.RecordFieldChange(this,"m_ConnectorFromId");
            m_Document.m_History.RecordFieldChange(this,"m_ConnectorToId");
            m_Document.m_History.RecordFieldChange(conFrom, "m_LinkId");
            m_Document.m_History.RecordFieldChange(conTo, "m_LinkId");
            m_Document.m_History.EndBatch();

            m_ConnectorFromId = conFrom.UID;
            m_ConnectorToId = conTo.UID;
            // Each connector stores this link's UID back, so the link and its connectors refer to
            // each other by ID.
            conFrom.m_LinkId = m_UID;
            conTo.m_LinkId = m_UID;
        }

        /// <summary>
        /// Swaps what the two ends are attached to, not the connector objects. Nodes and locations
        /// are read first, both connectors are detached, and each is then attached to the other's
        /// former node or, if that end was free, moved to the other's former location.
        /// </summary>
        internal void SwapConnectors() {

            NNode nodeFrom = this.GetFromConnector().GetNode();
            PointF ptFrom = this.GetFromConnector().Location;

            NNode nodeTo = this.GetToConnector().GetNode();
            PointF ptTo = this.GetToConnector().Location;

            if (nodeFrom != null) {
                this.GetFromConnector().DetachFromNode();
            }

            if (nodeTo != null) {
                this.GetToConnector().DetachFromNode();
            }

            // Example: from on node A and to free at point P; afterwards from sits at P and to is
            // attached to A.
            if (nodeTo != null) {
                this.GetFromConnector().AttachToNode(nodeTo);
            } else {
                this.GetFromConnector().Location = ptTo;
            }

            if (nodeFrom != null) {
                this.GetToConnector().AttachToNode(nodeFrom);
            } else {
                this.GetToConnector().Location = ptFrom;
            }
        }
    }
}
