using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram.Interactivity
{
	/// <summary>
	/// Drags the tracker under the mouse: the body of a node tracker moves every selected node,
	/// a node gripper resizes its node, a connector or link gripper moves that point.
	/// </summary>
	internal class NMoveResizeInteractivityOperation : NInteractivityOperation
	{
		/// <summary>
		/// The tracker hit at Start; its mode (set by its Start) tells what the drag does.
		/// </summary>
		[NonSerialized]
		internal NTrackerBase m_Tracker;

		public NMoveResizeInteractivityOperation() : base()
		{
			m_Tracker = null;
		}

		public override void UpdateActivationRequirements(ref NHitInfoRequirements request)
		{
			request.m_LeftMouseDownRequirements |= HitInfoRequirements.Tracker;
		}

		public override bool CanActivate(NMouseHitInfo state)
		{
			if (!base.CanActivate(state))
				return false;

			return state.m_HitTracker != null;
		}

		public override bool RequiresTrackers()
		{
			return true;
		}

		public override bool Start(NMouseHitInfo state)
		{
			base.Start(state);

			m_Tracker = state.m_HitTracker;
			m_Tracker.Start(state.m_ptMouse);

			switch (m_Tracker.Mode)
			{
				case TrackerMode.Translate:
					m_Document.m_arrNodeTrackers.StartTranslation(state.m_ptSnappedMouse);
					foreach (NNode node in m_Document.m_arrNodeTrackers.m_arrTranslatedNodes)
						m_Document.FireStartTranslateNode(node);
					break;
				case TrackerMode.Resize:
					m_Document.FireStartResizeNode(m_Tracker.Target as NNode);
					break;
			}
			return true;
		}

		public override bool Drag(NMouseHitInfo state)
		{
			base.Drag(state);

			switch (m_Tracker.Mode)
			{
				case TrackerMode.Translate:
					m_Document.m_arrNodeTrackers.Translate(state.m_ptSnappedMouse);
					foreach (NNode node in m_Document.m_arrNodeTrackers.m_arrTranslatedNodes)
						m_Document.FireDragTranslateNode(node);
					break;
				case TrackerMode.Resize:
					// the node snaps its new bounds itself
					m_Tracker.Resize(state.m_ptMouse);
					m_Document.FireDragResizeNode(m_Tracker.Target as NNode);
					break;
				case TrackerMode.MoveGripper:
					m_Tracker.Move(state.m_ptSnappedMouse);
					break;
			}
			return true;
		}

		public override bool End(NMouseHitInfo state)
		{
			base.End(state);

			TrackerMode mode = m_Tracker.Mode;
			if (mode == TrackerMode.Translate)
				m_Document.m_arrNodeTrackers.EndTranslation(m_CurHit.m_ptSnappedMouse);

			// End puts the tracker back to Disabled
			m_Tracker.End(m_CurHit.m_ptMouse);

			switch (mode)
			{
				case TrackerMode.Translate:
					foreach (NNode node in m_Document.m_arrNodeTrackers.m_arrTranslatedNodes)
						m_Document.FireEndTranslateNode(node);
					break;
				case TrackerMode.Resize:
					m_Document.FireEndResizeNode(m_Tracker.Target as NNode);
					m_Document.EnforceBoundsMode();
					break;
				case TrackerMode.MoveGripper:
					m_Document.EnforceBoundsMode();
					break;
			}

			m_Tracker = null;
			return true;
		}

		public override bool Rollback()
		{
			if (m_Tracker != null)
			{
				if (m_Tracker.Mode == TrackerMode.Translate)
					m_Document.m_arrNodeTrackers.EndTranslation(m_CurHit.m_ptSnappedMouse);
				m_Tracker.End(m_CurHit.m_ptMouse);
				m_Tracker = null;
			}
			return base.Rollback();
		}

		/// <summary>
		/// While several nodes move, the outline of the whole group is drawn.
		/// </summary>
		public override void Paint(RenderPass pass, Graphics g)
		{
			if (!m_bActive || m_Tracker == null || m_Tracker.Mode != TrackerMode.Translate)
				return;

			Pen pen = GetTrackingPen();
			m_Document.m_arrNodeTrackers.PaintCurBounds(g, pen);
			pen.Dispose();
		}

		public override bool GetCursor(ref Cursor cursor)
		{
			if (!m_bActive || m_Tracker == null)
				return false;

			return m_Tracker.GetCursor(ref cursor, m_CurHit.m_ptMouse);
		}

		public override string GetName()
		{
			if (m_Tracker != null && m_Tracker.Mode == TrackerMode.Resize)
				return "Resize";
			return "Move";
		}
	}
}
