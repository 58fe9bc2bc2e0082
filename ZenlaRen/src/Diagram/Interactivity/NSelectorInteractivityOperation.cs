using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Interactivity
{
	/// <summary>
	/// Rubber-band selection: a drag that starts on the empty area selects every object the
	/// band touches; a click without a drag is handled as a single select.
	/// </summary>
	internal class NSelectorInteractivityOperation : NInteractivityOperation
	{
		/// <summary>
		/// The band in view coordinates, rebuilt on every Drag.
		/// </summary>
		[NonSerialized]
		internal NGRectangle m_CurBounds;

		public NSelectorInteractivityOperation() : base()
		{
			m_CurBounds = null;
		}

		public override void UpdateActivationRequirements(ref NHitInfoRequirements request)
		{
			request.m_LeftMouseDownRequirements |= HitInfoRequirements.Object | HitInfoRequirements.Tracker;
		}

		/// <summary>
		/// Only the empty area starts a band; objects and trackers are left to the selection and
		/// to the move/resize operation.
		/// </summary>
		public override bool CanActivate(NMouseHitInfo state)
		{
			if (!base.CanActivate(state))
				return false;

			return state.m_HitObject == null && state.m_HitTracker == null && m_Document.Selection.Enable;
		}

		public override bool Start(NMouseHitInfo state)
		{
			base.Start(state);
			m_CurBounds = GetBandBounds();
			return true;
		}

		public override bool Drag(NMouseHitInfo state)
		{
			base.Drag(state);

			// old and new band are both repainted
			InvalidateBand();
			m_CurBounds = GetBandBounds();
			InvalidateBand();
			return true;
		}

		public override bool End(NMouseHitInfo state)
		{
			base.End(state);
			m_CurHit.InitFromInfo(state);
			InvalidateBand();

			RectangleF rcView = GetBandBounds().RectF;
			m_CurBounds = null;

			// a band smaller than the drag threshold is a click
			Size drag = SystemInformation.DragSize;
			if (rcView.Width < drag.Width && rcView.Height < drag.Height)
			{
				ProcessSingleSelect(m_StartHit);
				return true;
			}

			// the objects hit-test in view coordinates
			bool multiSelect = m_Document.Selection.IsMultiSelectKey();
			m_Document.Selection.SelectByRect(rcView, VisualObjectMask.Node | VisualObjectMask.Link, multiSelect);
			return true;
		}

		public override bool Rollback()
		{
			InvalidateBand();
			m_CurBounds = null;
			return base.Rollback();
		}

		public override void Paint(RenderPass pass, Graphics g)
		{
			if (!m_bActive || m_CurBounds == null)
				return;

			Pen pen = GetTrackingPen();
			g.DrawRectangle(pen, Rectangle.Round(m_CurBounds.RectF));
			pen.Dispose();
		}

		public override bool GetCursor(ref Cursor cursor)
		{
			if (!m_bActive)
				return false;

			cursor = Cursors.Cross;
			return true;
		}

		public override string GetName()
		{
			return "Selector";
		}

		internal NGRectangle GetBandBounds()
		{
			return new NGRectangle(m_StartHit.m_ptMouse, m_CurHit.m_ptMouse);
		}

		internal void InvalidateBand()
		{
			if (m_CurBounds == null)
				return;

			NGRectangle rc = new NGRectangle(m_CurBounds.RectF);
			rc.Inflate(2, 2);
			m_InnerControl.AccumulateInvalidRect(rc);
		}
	}
}
