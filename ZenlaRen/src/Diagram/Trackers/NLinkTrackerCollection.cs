#region Using directives

using ZenlaRen.Utility;
#endregion

namespace ZenlaRen.Diagram.Trackers {
    internal class NLinkTrackerCollection : NTrackerCollection {
        public NLinkTrackerCollection() : base() {
        }

        public override void DeleteObsoleteTrackers() {
            // Walks backwards so RemoveAt does not shift the indexes still to be visited.
            for (int i = Count-1; i >= 0;--i) {
                // Reads the document's link tracker list by the same index that is removed from
                // this collection, so the two must stay in the same order and size.
                NTrackerBase tracker = m_Document.m_arrLinkTrackers[i] as NTrackerBase;
                NVisualObject visObj = tracker.Target as NVisualObject;

                // Trackers of deselected links are dropped, and their old area is queued for
                // repaint.
                if (!visObj.m_bSelected) {

                    // Disconnect tracker from its target:
                    visObj.SetTracker(null);

                    // Remove tracker from its collection:
                    this.RemoveAt(i);

                    // Accumulate tracker's bounding rectangle for future redraw
                    m_Manager.AccumulateInvalidRect(tracker.GetTrackerBounds());
                }
            }
        }

        /// <summary>
        /// Gives every selected link without a tracker a multi-point tracker, so after
        /// DeleteObsoleteTrackers only selected links keep handles.
        /// </summary>
        public override void CreateMissingTrackers() {
            // Iterate through document's selected links
            foreach (NLink link in m_Document.m_Selection.GetSelected(VisualObjectMask.Link)) {
                // If link doesn't have a tracker, create one
                if (link.GetTracker() == null) {
                    NMultiPointTracker tracker = new NMultiPointTracker(m_Manager);
                    tracker.Target = link;
                    // The tracker copies the link's points before the link points back at it.
                    tracker.UpdateFromTarget();
                    link.SetTracker(tracker);
                    this.Add(tracker);

                    // Mark the tracker as intialized (i.e. ready to respond to NOnTrackerPoint calls:
                    tracker.m_bInitialized = true;

                    // Repaints the area of the new handles.
                    m_Manager.AccumulateInvalidRect(tracker.GetTrackerBounds());
                }
            }
        }
    }
}
