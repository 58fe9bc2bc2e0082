using System;
using System.Drawing;
using System.Windows.Forms;

using ZenlaRen.Diagram.WinForm;
using ZenlaRen.Diagram.Templates;

namespace ZenlaRen.Diagram.Interactivity
{
	/// <summary>An operation used to create a line link. It is the same as the
	/// CreateLinkOperation, but highlights the connectable node under the mouse while dragging and
	/// connects the link only to connectable nodes.</summary>
	internal class NCreateFlowInteractivityOperation : NCreateLinkInteractivityOperation
	{
		//////////////////////////////////////////
		#region Declarations

		/// <summary>The shape that has highlighted by the operation.</summary>
		[NonSerialized] internal NNode m_TargetNode;

		/// <summary>The flag indicates if the dragging has left the shape where it started.</summary>
		[NonSerialized] internal bool m_bLeftSourceShape;

		#endregion Declarations

		//////////////////////////////////////////
		#region Constructors

		/// <summary>Initializes a new instance of the <CODE>NCreateFlowInteractivityOperation</CODE> class.</summary>
		public NCreateFlowInteractivityOperation () : base ()
		{
		}

		#endregion Constructors

		//////////////////////////////////////////
		#region Methods

		/// <summary>Updates the requirments for mouse left button mouse down on the diagram.</summary>
		public override void UpdateActivationRequirements (ref NHitInfoRequirements request)
		{
			request.m_LeftMouseDownRequirements |= HitInfoRequirements.Node;
		}

		/// <summary>
		/// Updates the requirments for mouse move with the left button pressed on the diagram.
		/// </summary>
		/// <param name="request">The given requirements</param>
		public override void UpdateActiveRequirements (ref NHitInfoRequirements request)
		{
			request.m_MouseDragRequirements |= HitInfoRequirements.Node;
		}

		/// <summary>
		/// Performs the initialization of the interactivity operation.
		/// </summary>
		/// <param name="state">The mouse state before performing this operation.</param>
		/// <returns>True, if the operation has started, otherwise false.</returns>
		public override bool Start (NMouseHitInfo state)
		{
			base.Start (state);

			m_bLeftSourceShape = false;
			// Takes the point and bounds of the rubber-band line now, so the first Drag has an old
			// rectangle to invalidate.
			m_CurPoint = GetCurPoint ();
			m_CurBounds = GetCurBounds ();

			// The source is only highlighted when it can take a link; End later clears Hover on it
			// either way.
			if (m_StartHit.m_HitNode != null && m_StartHit.m_HitNode.m_bConnectable == true)
				m_StartHit.m_HitNode.Hover = true;

			m_TargetNode = null;
			return true;
		}


		/// <summary>
		/// Performs an action depending on the current value of the mouse.
		/// </summary>
		/// <param name="state">The state of the mouse to perform this operation</param>
		/// <returns>True if the action was performed, otherwise false.</returns>
		public override bool Drag (NMouseHitInfo state)
		{
			base.Drag (state);

			m_CurPoint = GetCurPoint ();

			// Invalidates both the old and the new bounds, so the line drawn at the previous
			// position is erased as well as the new one drawn.
			m_InnerControl.AccumulateInvalidRect (m_CurBounds);
			m_CurBounds = GetCurBounds ();
			m_InnerControl.AccumulateInvalidRect (m_CurBounds);

			UpdateTargetShape ();

			return true;
		}

		/// <summary>Performs an action depending on the current value of the mouse and
		/// terminates the link creation operation.</summary>
		/// <param name="state">The state of the mouse to perform this operation</param>
		/// <returns>True if the action was performed, otherwise false.</returns>
		public override bool End (NMouseHitInfo state)
		{
			base.End (state);
			m_InnerControl.AccumulateInvalidRect (m_CurBounds);

			PointF ptModelStart = m_Document.m_Mapper.View2Model (m_StartHit.m_ptMouse);
			PointF ptModelEnd = m_Document.m_Mapper.View2Model (m_CurHit.m_ptMouse);
			NNode startNode = m_StartHit.m_HitNode;
			NNode endNode = m_CurHit.m_HitNode;

			// Non-connectable nodes are passed as null, so the link end stays free at the mouse
			// point instead of attaching.
			if (startNode != null && startNode.m_bConnectable == false)
				startNode = null;

			if (endNode != null && endNode.m_bConnectable == false)
				endNode = null;

			NLineLink newLink = m_Document.Links.AddLine (startNode, endNode, ptModelStart, ptModelEnd);

			// Clears Hover on the raw hit nodes, not the filtered ones, so a highlight is removed
			// whether or not the node was connectable.
			if (m_StartHit.m_HitNode != null)
				m_StartHit.m_HitNode.Hover = false;

			if (m_CurHit.m_HitNode != null)
				m_CurHit.m_HitNode.Hover = false;

			m_Document.Selection.Select (newLink, false);
			m_Document.EnforceBoundsMode ();
			return true;
		}


		/// <summary>Roll backs the actions performed by this operation.</summary>
		/// <returns>True if the actions was performed, otherwise false.</returns>
		public override bool Rollback ()
		{
			return true;
		}

		/// <summary>Returns the mouse cursor.</summary>
		public override bool GetCursor (ref Cursor cursor)
		{
			if (m_bActive == false)
				return false;

			// The cursor is read from index 0 of m_arrCustomCursors, so that slot must hold a
			// Cursor.
			cursor = (Cursor)m_Interactivity.m_arrCustomCursors[0];
			return true;
		}

		#endregion Methods

		//////////////////////////////////////////
		#region Private methods

		/// <summary>Highlights the shape that could be the target of the operation.</summary>
		internal void UpdateTargetShape ()
		{
			// Un-highlights the previous target only if the mouse has moved off it. The source
			// node is skipped so it keeps the highlight set in Start.
			if (m_TargetNode != null && m_TargetNode.m_bConnectable == true &&
				m_TargetNode != m_CurHit.m_HitNode && m_TargetNode != m_StartHit.m_HitNode)
			{
				m_TargetNode.Hover = false;
				m_InnerControl.SmartRefresh ();
			}

			m_TargetNode = m_CurHit.m_HitNode;

			if (!m_bLeftSourceShape)
			{
				// Once the drag has reached another node or empty space, this stays true for the
				// rest of the drag, even if the mouse returns to the source.
				m_bLeftSourceShape = !(m_TargetNode == m_StartHit.m_HitNode);
			}

			if (m_TargetNode != null && m_TargetNode.m_bConnectable == true)
			{
				m_TargetNode.Hover = true;
				m_InnerControl.SmartRefresh ();
			}
		}

		#endregion Private methods
	}
}
