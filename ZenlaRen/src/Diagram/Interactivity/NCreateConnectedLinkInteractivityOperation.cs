/*
 * Lets the user drag from one node to another to create a line link between them, with hover
 * highlighting on the nodes involved. Start marks the source node, Drag repaints the dragged area
 * and tracks the node under the pointer through UpdateTargetShape, and End creates the link.
 * m_bLeftSourceShape decides whether releasing over the source node itself makes a reflexive link,
 * which happens only after the pointer has left that node during the drag.
 */
using System;
using ZenlaRen.Diagram.WinForm;
using ZenlaRen.Geometry;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZenlaRen.Diagram.Interactivity
{
    internal class NCreateConnectedLinkInteractivityOperation:NCreateLinkInteractivityOperation
    {
        [NonSerialized()] internal NNode m_TargetNode;
        [NonSerialized()] internal bool m_bLeftSourceShape; // if left source shape, then can create reflexive link, other wise, shouldn't create reflexive link.

        public NCreateConnectedLinkInteractivityOperation():base()
        {
            m_TargetNode = null;
        }
        /// <summary>
        /// Activation needs node hit testing on left mouse down and dragging needs it on mouse
        /// drag, so m_HitNode gets filled in for both.
        /// </summary>
        public override void UpdateActivationRequirements(ref NHitInfoRequirements request)
        {
            request.m_LeftMouseDownRequirements |= HitInfoRequirements.Node;
        }
        public override void UpdateActiveRequirements(ref NHitInfoRequirements request)
        {
            request.m_MouseDragRequirements |= HitInfoRequirements.Node;
        }
        public override bool CanActivate(NMouseHitInfo state)
        {
            if (!base.CanActivate(state))
            {
                return false;
            }
            return state.m_HitNode != null;
        }
        public override bool Start(NMouseHitInfo state)
        {
            base.Start(state);
            m_bLeftSourceShape = false;
            // store current point
            m_CurPoint = GetCurPoint();

            m_CurBounds = GetCurBounds();
            m_StartHit.m_HitNode.Hover = true;
            m_TargetNode = null;
            return true;
        }
        public override bool Drag(NMouseHitInfo state)
        {
            base.Drag(state);

            m_CurPoint = GetCurPoint();
            // Both the old and the new bounds are invalidated so the earlier drawing is erased and
            // the new one painted.
            m_InnerControl.AccumulateInvalidRect(m_CurBounds);
            m_CurBounds = GetCurBounds();
            m_InnerControl.AccumulateInvalidRect(m_CurBounds);
            UpdateTargetShape();
            return true;
        }
        public override bool End(NMouseHitInfo state)
        {
            try
            {
                base.End(state);
                m_InnerControl.AccumulateInvalidRect(m_CurBounds);

                m_StartHit.m_HitNode.Hover = false;
                // Releasing over empty space creates nothing.
                if (m_TargetNode == null)
                {
                    return true;
                }
                m_TargetNode.Hover = false;
                NLineLink link = null;
                // Dropping back on the source makes a reflexive link only if the pointer left it
                // first, so a plain click and release on a node creates nothing.
                if (m_TargetNode == m_StartHit.m_HitNode)
                {
                    if (!m_bLeftSourceShape)
                    {
                        return true;
                    }
                    link = m_Document.Links.AddReflexiveLine(m_TargetNode);
                    link.Reroute();
                }
                else
                {
                    link = m_Document.Links.AddLine(m_StartHit.m_HitNode, m_TargetNode);
                }
                m_Document.Selection.Select(link, false);
                m_Document.EnforceBoundsMode();
            }
            catch (Exception)
            {
            }
            // Returned whether a link was made, nothing was made, or link creation threw, since
            // the catch ignores every exception.
            return true;
        }
        public override bool Rollback()
        {
            return true;
        }
        /// <summary>
        /// Shows No over empty space and over the source before the pointer has left it; shows Hand
        /// wherever releasing would create a link.
        /// </summary>
        public override bool GetCursor(ref Cursor cursor)
        {
            if (!m_bActive)
            {
                return false;
            }
            if (m_CurHit.m_HitNode == null)
            {
                cursor = Cursors.No;
                return true;
            }
            if (m_StartHit.m_HitNode == m_CurHit.m_HitNode)
            {
                cursor = m_bLeftSourceShape? Cursors.Hand: Cursors.No;
                return true;
            }
            cursor = Cursors.Hand;
            return true;
        }
        /// <summary>
        /// Moves the hover highlight to the node under the pointer while the source keeps its
        /// highlight. m_bLeftSourceShape latches true once the pointer is over anything other than
        /// the source, empty space included, because null differs from the source node.
        /// </summary>
        internal void UpdateTargetShape()
        {
            if (m_TargetNode != null && m_TargetNode != m_CurHit.m_HitNode && m_TargetNode != m_StartHit.m_HitNode)
            {
                m_TargetNode.Hover = false;
            }
            m_TargetNode = m_CurHit.m_HitNode;
            if (!m_bLeftSourceShape)
            {
                m_bLeftSourceShape = (m_TargetNode != m_StartHit.m_HitNode);
            }
            if (m_TargetNode != null)
            {
                m_TargetNode.Hover = true;
            }
        }
    }
}
