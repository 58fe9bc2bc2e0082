using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram.Interactivity
{
	/// <summary>
	/// What the mouse hit at one mouse event: the raw and the grid-snapped point and
	/// the objects and tracker found there (only those the requirements asked for).
	/// </summary>
	internal class NMouseHitInfo
	{
		internal PointF m_ptMouse;
		internal PointF m_ptSnappedMouse;
		internal MouseEventArgs m_MouseEventArgs;
		internal NVisualObject m_HitObject;
		internal NNode m_HitNode;
		internal NLink m_HitLink;
		internal NConnector m_HitConnector;
		internal NTrackerBase m_HitTracker;

		public NMouseHitInfo()
		{
			Reset();
		}

		public void Reset()
		{
			m_ptMouse = PointF.Empty;
			m_ptSnappedMouse = PointF.Empty;
			m_MouseEventArgs = null;
			m_HitObject = null;
			m_HitNode = null;
			m_HitLink = null;
			m_HitConnector = null;
			m_HitTracker = null;
		}

		public void InitFromInfo(NMouseHitInfo info)
		{
			m_ptMouse = info.m_ptMouse;
			m_ptSnappedMouse = info.m_ptSnappedMouse;
			m_MouseEventArgs = info.m_MouseEventArgs;
			m_HitObject = info.m_HitObject;
			m_HitNode = info.m_HitNode;
			m_HitLink = info.m_HitLink;
			m_HitConnector = info.m_HitConnector;
			m_HitTracker = info.m_HitTracker;
		}
	}

	/// <summary>
	/// For every recognized mouse event, what the hit test has to look for.
	/// Operations and the selection add their flags, the mouse processor reads them.
	/// </summary>
	internal class NHitInfoRequirements
	{
		internal HitInfoRequirements m_LeftMouseDownRequirements;
		internal HitInfoRequirements m_LeftMouseDoubleClickRequirements;
		internal HitInfoRequirements m_LeftMouseUpRequirements;
		internal HitInfoRequirements m_RightMouseDownRequirements;
		internal HitInfoRequirements m_RightMouseUpRequirements;
		internal HitInfoRequirements m_MouseDragRequirements;

		public NHitInfoRequirements()
		{
			Reset();
		}

		public void Reset()
		{
			m_LeftMouseDownRequirements = HitInfoRequirements.None;
			m_LeftMouseDoubleClickRequirements = HitInfoRequirements.None;
			m_LeftMouseUpRequirements = HitInfoRequirements.None;
			m_RightMouseDownRequirements = HitInfoRequirements.None;
			m_RightMouseUpRequirements = HitInfoRequirements.None;
			m_MouseDragRequirements = HitInfoRequirements.None;
		}

		public HitInfoRequirements GetRequirementsForEvent(RecognizedMouseEvent mouseEvent)
		{
			switch(mouseEvent)
			{
				case RecognizedMouseEvent.LeftMouseDown:		return m_LeftMouseDownRequirements;
				case RecognizedMouseEvent.LeftMouseDoubleClick:	return m_LeftMouseDoubleClickRequirements;
				case RecognizedMouseEvent.LeftMouseUp:			return m_LeftMouseUpRequirements;
				case RecognizedMouseEvent.RightMouseDown:		return m_RightMouseDownRequirements;
				case RecognizedMouseEvent.RightMouseUp:			return m_RightMouseUpRequirements;
				case RecognizedMouseEvent.MouseDrag:			return m_MouseDragRequirements;
			}
			return HitInfoRequirements.None;
		}
	}
}
