using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.Diagram.Interactivity
{
	/// <summary>
	/// Drag on the empty area to create a link whose both ends are free.
	/// </summary>
	internal class NCreateDisconnectedLinkInteractivityOperation : NCreateLinkInteractivityOperation
	{
		public NCreateDisconnectedLinkInteractivityOperation() : base()
		{
		}

		public override void UpdateActivationRequirements(ref NHitInfoRequirements request)
		{
			request.m_LeftMouseDownRequirements |= HitInfoRequirements.Node;
		}

		/// <summary>
		/// Starts only where no node is hit; inside the document unless outside links are allowed.
		/// </summary>
		public override bool CanActivate(NMouseHitInfo state)
		{
			if (!base.CanActivate(state))
				return false;

			if (state.m_HitNode != null)
				return false;

			if (m_Document.m_bAllowOutsideLinks)
				return true;

			return m_Document.HitTest(state.m_ptSnappedMouse);
		}

		public override bool Start(NMouseHitInfo state)
		{
			base.Start(state);
			m_CurPoint = GetCurPoint();
			m_CurBounds = GetCurBounds();
			return true;
		}

		public override bool Drag(NMouseHitInfo state)
		{
			base.Drag(state);

			m_CurPoint = GetCurPoint();
			m_InnerControl.AccumulateInvalidRect(m_CurBounds);
			m_CurBounds = GetCurBounds();
			m_InnerControl.AccumulateInvalidRect(m_CurBounds);
			return true;
		}

		/// <summary>
		/// Adds the link between the snapped start and end points; a release without a drag adds
		/// nothing.
		/// </summary>
		public override bool End(NMouseHitInfo state)
		{
			try
			{
				base.End(state);
				m_InnerControl.AccumulateInvalidRect(m_CurBounds);

				PointF ptStart = m_StartHit.m_ptSnappedMouse;
				PointF ptEnd = m_CurHit.m_ptSnappedMouse;
				if (ptStart == ptEnd)
					return true;

				NLineLink link = m_Document.Links.AddLine(m_Document.m_Mapper.View2Model(ptStart),
					m_Document.m_Mapper.View2Model(ptEnd));
				m_Document.Selection.Select(link, false);
				m_Document.EnforceBoundsMode();
			}
			catch (Exception)
			{
			}
			return true;
		}

		public override bool Rollback()
		{
			return true;
		}

		public override bool GetCursor(ref Cursor cursor)
		{
			if (!m_bActive)
				return false;

			cursor = (Cursor)m_Interactivity.m_arrCustomCursors[0];
			return true;
		}
	}
}
