/*
 * Keeps point trackers in step with the connector selection. DeleteObsoleteTrackers drops trackers
 * whose target is no longer selected. CreateMissingTrackers adds one for each selected connector
 * that has none. Both mark the tracker area as invalid so the view repaints it.
 */
using ZenlaRen.Diagram.WinForm;

namespace ZenlaRen.Diagram.Trackers 
{
	/// <summary>
	/// Used internaly to group together the connector trackers.
	/// </summary>
	internal class NConnectorTrackerCollection : NTrackerCollection
	{
		#region Constructors

		public	NConnectorTrackerCollection() :	base()
		{

		}

		#endregion
	
		#region Tracker Management

		public	override void			DeleteObsoleteTrackers()
		{
			// The loop runs backwards because RemoveAt shifts later items down, and a forward loop
			// would skip them.
			for(int i = this.Count - 1; i >= 0; i--)
			{
				NTrackerBase tracker = (NTrackerBase)m_Document.m_arrConnectorTrackers[i];
				NVisualObject visObj = (NVisualObject)tracker.Target;
				
				if(visObj.m_bSelected == false)
				{
					// The bounds are read before the tracker is detached, so the area it covered
					// gets repainted.
					m_Manager.AccumulateInvalidRect(tracker.GetTrackerBounds());
					visObj.SetTracker(null);
					this.RemoveAt(i);
				}
			}
		}
		public	override void			CreateMissingTrackers()
		{
			foreach(NConnector conn in m_Document.m_Selection.GetSelected(VisualObjectMask.Connector))
			{				
				// Connectors that already have a tracker are skipped, so repeated calls add no
				// duplicates.
				if(conn.GetTracker() == null)
				{
					NPointTracker tr = new NPointTracker(m_Manager);
					tr.Target = conn;
					tr.UpdateFromTarget();

					conn.SetTracker(tr);
					this.Add(tr);
					
					// The tracker is marked initialized only after it has taken its state from the
					// target and been linked both ways.
					tr.m_bInitialized = true;
					m_Manager.AccumulateInvalidRect(tr.GetTrackerBounds());
				}
			}
		}
		
		#endregion
	}
}
