/*
 * Exposes a link's model points as an indexed collection with edit rules. The first and last
 * points follow the from and to connectors, and interior points can change only when the link
 * allows it. The indexer setter moves a connector for an end point, or records the m_Points change
 * in the document history and stores an interior point. Insert and RemoveAt are guarded by
 * CanInsertAt and CanRemoveAt. Each accepted edit finishes with StartCascadeUpdate on the link.
 */
namespace ZenlaRen.Diagram
{
    using System.Collections;
    using System.Drawing;
    using System;
    using ZenlaRen.Geometry;

    public class NLinkPointCollection
    {
        #region Construction
        internal NLinkPointCollection(NLink link)
        {
            m_Link = link;
        }
        #endregion

        #region Public
        public PointF this[int index]
        {
            get
            {
                // Reads the point list directly; an index outside 0..Count-1 raises the
                // ArrayList's out-of-range exception.
                return (PointF)((ArrayList)m_Link.m_Points.m_ModelPoints)[index];
            }
            set
            {
                // Only CanModifyPoint is consulted here; the CanModify style check applies to
                // Insert and RemoveAt.
                if (!CanModifyPoint(index)) {
                    throw new System.ArgumentException("You are not allowed to modify this point directly",
                                                "index");
                }
                // End points are moved through their connectors rather than written into the list,
                // and CanModifyPoint passes them only when that connector is Disconnected.
                if (index == 0) {
                    m_Link.GetFromConnector().Location = value;
                }
                else
                    if (index == m_Link.m_Points.Count - 1) {
                        m_Link.GetToConnector().Location = value;
                    }
                    else {
                        // The field change is recorded and the batch closed before SetModel writes
                        // the new value.
                        m_Link.m_Document.m_History.StartSingleTargetBatch(m_Link,
                                                        NDocumentHistory.s_sLinkPoint);

                        m_Link.m_Document.m_History.RecordFieldChange(m_Link, "m_Points");
                        m_Link.m_Document.m_History.EndBatch();
                        m_Link.m_Points.SetModel(index, value);
                        // Only line links using NLinkGenericHV get the extra UpdateAdjacentPoints
                        // call with the same index.
                        if (m_Link is NLineLink) {
                            NLineLink line = m_Link as NLineLink;
                            if (line.m_LinkImpl is ZenlaRen.Diagram.Links.NLinkGenericHV) {
                                ZenlaRen.Diagram.Links.NLinkGenericHV linkGenericHV =
                                    line.m_LinkImpl as ZenlaRen.Diagram.Links.NLinkGenericHV;
                                linkGenericHV.UpdateAdjacentPoints(index);
                            }
                        }
                    }
                // Runs after end-point and interior edits alike.
                m_Link.StartCascadeUpdate();
            }
        }

        public void Insert(int index, PointF pt)
        {
            if (!CanInsertAt(index)) {
                throw new System.Exception("You are not allowed to insert at this index");
            }
            m_Link.m_Points.InsertModel(index, pt);
            m_Link.StartCascadeUpdate();
        }
        public bool CanInsertAt(int index)
        {
            if (!CanModify) {
                return false;
            }
            // E.g. with 4 points, inserts are accepted at indices 1 to 3.
            if (index == 0 || index == Count) {
                // Index 0 and Count are refused because the end points must stay owned by
                // their connectors.
                return false; //can't insert at that index
            }
            return true; //will work
        }
        public void RemoveAt(int index)
        {
            if (!CanRemoveAt(index)) {
                throw new System.Exception("You are not allowed to remove this point");
            }
            m_Link.m_Points.RemoveAt(index);
            m_Link.StartCascadeUpdate();
        }
        public bool CanRemoveAt(int index)
        {
            if (!CanModify) {
                return false;
            }
            // E.g. with 4 points, only indices 1 and 2 can be removed, so a link never drops below
            // its two ends through this method.
            if (index == 0 || index == Count - 1) {
                return false; //can't remove ends
            }
            return true; //will work
        }
        public int Count
        {
            get
            {
                return m_Link.m_Points.Count;
            }
        }
        public bool CanModifyPoint(int index)
        {
            if (index == 0) {
                return m_Link.GetFromConnector().m_Mode == ConnectorMode.Disconnected;
            }
            if (index == m_Link.m_Points.Count - 1) {
                return m_Link.GetToConnector().m_Mode == ConnectorMode.Disconnected;
            }
            if (m_Link is NLineLink) {
                NLineLink line = m_Link as NLineLink;
                // Interior point i is queried as segment index i - 1, so point 1 checks index 0;
                // non-line links accept any interior index.
                return line.IsXMoveable(index - 1) || line.IsYMoveable(index - 1);
            }
            return true;
        }

        public bool CanModify
        {
            get
            {
                // True only for an NLineLink in Polyline or Spline style; every other link refuses
                // inserts and removals.
                if (m_Link is NLineLink) {
                    NLineLink line = m_Link as NLineLink;
                    if (line.Style == LineLinkStyle.Polyline || line.Style == LineLinkStyle.Spline) {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion
        
        internal NLink m_Link;
    }
}
