using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Windows.Forms;

using ZenlaRen.Diagram.Interactivity;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram.WinForm
{
	/// <summary>
	/// The selection of a WinForms document: it follows the mouse clicks and keeps the
	/// selection handles (trackers) of the selected objects.
	/// </summary>
	[Serializable]
	[Editor(typeof(NWinFormSelectionEditor), typeof(UITypeEditor))]
	public class NWinFormSelection : NSelection
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NWinFormSelection() : base()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public NWinFormSelection(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Selection on a mouse click. A click on a selected object (or on the tracker of one)
		/// keeps the selection, so that a group can be dragged; otherwise the click selects.
		/// </summary>
		internal void UpdateSelection(NMouseHitInfo info)
		{
			if (!m_bEnable)
				return;

			if (info.m_HitTracker != null)
			{
				NVisualObject target = info.m_HitTracker.Target as NVisualObject;
				if (target != null && target.m_bSelected)
					return;
			}

			if (info.m_HitObject != null && info.m_HitObject.m_bSelected && !IsMultiSelectKey())
				return;

			DefaultSingleSelect(info);
		}

		/// <summary>
		/// The single click rule: nothing hit clears the selection, Ctrl or Shift toggles the hit
		/// object, a plain click selects it alone.
		/// </summary>
		internal void DefaultSingleSelect(NMouseHitInfo info)
		{
			if (!m_bEnable)
				return;

			bool multiSelect = IsMultiSelectKey();
			NVisualObject obj = info.m_HitObject;

			if (obj == null)
			{
				if (!multiSelect)
					DeselectAll(VisualObjectMask.All);
				return;
			}

			if (!obj.m_bSelectable)
				return;

			if (multiSelect)
				ToggleObjectSelection(obj);
			else
				Select(obj, false);
		}

		/// <summary>
		/// A click has to find the hit object and the tracker under the mouse; a right click the
		/// hit object.
		/// </summary>
		internal void UpdateHitInfoRequiremetns(ref NHitInfoRequirements request)
		{
			if (!m_bEnable)
				return;

			request.m_LeftMouseDownRequirements |= HitInfoRequirements.Object | HitInfoRequirements.Tracker;
			request.m_RightMouseUpRequirements |= HitInfoRequirements.Object;
		}

		/// <summary>
		/// Drops the trackers of deselected objects and gives the newly selected ones theirs.
		/// Skipped while a batch holds the slave updates back.
		/// </summary>
		internal override void UpdateSlaveObjects()
		{
			NWinFormDocument doc = m_Document as NWinFormDocument;
			if (!m_bUpdateSlaveObjects || doc == null)
				return;

			doc.m_arrNodeTrackers.DeleteObsoleteTrackers();
			doc.m_arrLinkTrackers.DeleteObsoleteTrackers();
			doc.m_arrConnectorTrackers.DeleteObsoleteTrackers();

			doc.m_arrNodeTrackers.CreateMissingTrackers();
			doc.m_arrLinkTrackers.CreateMissingTrackers();
			doc.m_arrConnectorTrackers.CreateMissingTrackers();
		}

		/// <summary>
		/// The last selected node is painted inverted, so every node tracker is repainted when it
		/// changes.
		/// </summary>
		internal override void InvalidateLastShape()
		{
			NWinFormDocument doc = m_Document as NWinFormDocument;
			if (doc == null)
				return;

			foreach (NTrackerBase tracker in doc.m_arrNodeTrackers)
			{
				tracker.m_bDirty = true;
				m_Manager.AccumulateInvalidRect(tracker.GetTrackerBounds());
			}
		}

		internal bool IsMultiSelectKey()
		{
			return m_bEnableMultipleSelection &&
				(Control.ModifierKeys & (Keys.Control | Keys.Shift)) != Keys.None;
		}
	}
}
