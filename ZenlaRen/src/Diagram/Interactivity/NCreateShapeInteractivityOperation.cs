/*
 * Drags out a new shape node with the mouse. Start builds a preview NShapeNode with the default
 * shape properties and sizes it from the tracker rectangle. Drag recomputes that rectangle and
 * resizes the preview. End adds a real node with the preview's bounds and selects it, while
 * Rollback only drops the preview. History is held suspended from Start until End or Rollback
 * clears it.
 */
namespace ZenlaRen.Diagram.Interactivity
{
    #region Using directives

    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel.Design;

    using ZenlaRen.Utility;
    using ZenlaRen.Geometry;
    using ZenlaRen.Diagram.Trackers;
    using ZenlaRen.Diagram.WinForm;
   
    #endregion
	
	/// <summary>
	/// Summary description for NCreateShapeInteractivityOperation.
	/// </summary>
	internal class NCreateShapeInteractivityOperation : NInteractivityOperation
	{
        #region Private data
        /// <summary>
        /// Rectangle spanned by the clamped start point and the current snapped mouse point,
        /// rebuilt by UpdateTracker and passed to SetBounds together with m_CurGripper.
        /// </summary>
        internal NGRectangle m_CurBounds;			
		internal RectTrackerGrippers m_CurGripper;
        /// <summary>
        /// Preview shape; it is null outside an active drag, and Paint draws nothing while it is
        /// null.
        /// </summary>
        internal NShapeNode m_NewShape; 
        #endregion

        #region NCreateShapeInteractivityOperation construction/destruction
        public NCreateShapeInteractivityOperation() 
		{
            m_NewShape = null;
		}        
        #endregion

        #region NInteractivityOperation overrides
        public override void UpdateActivationRequirements(ref NHitInfoRequirements request)
        {
            // Asks the hit test to report nodes on left mouse down, so CanActivate can see
            // m_HitNode.
            request.m_LeftMouseDownRequirements |= HitInfoRequirements.Node;
        }
        public override bool CanActivate(NMouseHitInfo state)
        {
            // Refuses when the mouse is over a node. Otherwise it accepts anywhere if outside
            // nodes are allowed, or else only where the snapped point hits the document.
            if (!base.CanActivate(state)) return false;

            // disallow node creation over nodes

            if (state.m_HitNode != null) return false;

            if (m_Document.m_bAllowOutsideNodes) return true;

            return m_Document.HitTest(state.m_ptSnappedMouse);
        }       
        public override void Paint(RenderPass pass, Graphics g)
        {
            if (m_NewShape == null)
                return;

            //Central paint
            m_NewShape.Paint(pass, false);

            // Tracking frame around the preview's view bounds, rounded to whole pixels.
            g.DrawRectangle(GetTrackingPen(), Rectangle.Round(m_NewShape.m_Bounds.View));
        }
        public override bool Start(NMouseHitInfo state)
        {
            // base.Start runs first, then UpdateTracker, which reads m_StartHit and m_CurHit.
            // m_CurBounds and m_CurGripper must be set before SetBounds uses them.
            base.Start(state);

            m_History.InternalSuspend = true;
            UpdateTracker();

            m_NewShape = new NShapeNode();
            m_NewShape.UpdateBackpointers(m_InnerControl.m_Manager.m_Document);

            // The smart-paint accumulation counter is raised around applying the defaults and
            // bounds. The preview's dirty rectangle is then accumulated once, explicitly, after
            // the counter is lowered.
            m_Document.m_Manager.m_DiagramPanel.m_SmartPaint.m_nSuspendAccumulation++;
            m_Document.m_arrNodes.m_DefaultShapeProps.Apply(m_NewShape);
            m_NewShape.SetBounds(m_CurBounds.RectF, m_CurGripper);
            m_Document.m_Manager.m_DiagramPanel.m_SmartPaint.m_nSuspendAccumulation--;

            m_Document.m_Manager.AccumulateInvalidRect(m_NewShape.m_DirtyRect);
            return true;
        }
        public override bool Drag(NMouseHitInfo state)
        {            
            base.Drag (state);
            UpdateTracker();
            // Drag dereferences m_NewShape, so it relies on Start having run.
            m_NewShape.SetBounds(m_CurBounds.RectF, m_CurGripper);

            return true;
        }
        public override bool End(NMouseHitInfo state)
        {            
            base.End(state);            
            // Resumes history before AddShape, so only the real node is added with history
            // resumed.
            m_History.InternalSuspend = false;
            // finish real node creation and clean up
            NShapeNode node = m_Document.Nodes.AddShape(m_NewShape.Bounds);
            m_Document.Selection.Select(node, false);
            m_NewShape = null;         
            
            // make sure the objects don't go beyond limit
            m_Document.EnforceBoundsMode();
            return true;
        }
        /// <summary>
        /// Resumes history and drops the preview shape without adding a node.
        /// </summary>
        public override bool Rollback()
	    {
            base.Rollback();
            m_History.InternalSuspend = false;
            m_NewShape = null;
		    return true;
	    }
        public override bool GetCursor(ref Cursor cursor)
        {
            if (!m_bActive) return false;
            // Uses entry 1 of the custom cursor list, and only while the operation is active.
            cursor = (Cursor) m_Interactivity.m_arrCustomCursors[1];
            return true;
        }       
        public override string GetName()
        {
            return "Create Shape";
        }        
        #endregion

        #region Internal operations        
        /// <summary>
        /// Gripper example: start (10,10) and current (5,20) in model units. X is smaller and Y is
        /// larger, so the result is BottomLeft and SetBounds treats the start point as the fixed
        /// corner.
        /// </summary>
        internal void UpdateTracker()
        {            
            NMVPoint ptSnapCur = new NMVPoint(m_Document.m_Mapper, m_Document.m_MeasurementUnit);
            NMVPoint ptSnapStart = new NMVPoint(m_Document.m_Mapper, m_Document.m_MeasurementUnit);
            ptSnapCur.View = m_CurHit.m_ptSnappedMouse;
            ptSnapStart.View = m_StartHit.m_ptSnappedMouse;            
                        
            NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter;
            // Minimum node size in pixels, converted to the document unit so that ClampPoint can
            // keep room for it.
            SizeF minsize = new SizeF(
                conv.ConvertX(MeasurementUnit.Pixel,m_Document.m_MeasurementUnit,NNode.s_nMinWidth),
                conv.ConvertX(MeasurementUnit.Pixel,m_Document.m_MeasurementUnit,NNode.s_nMinHeight));
                        
            // clamp start point
            if (!m_Document.m_bAllowOutsideNodes)
                ptSnapStart.Model = m_Document.ClampPoint(ptSnapStart.Model,
                    minsize);
            
            // form bounds 
            m_CurBounds = new NGRectangle(ptSnapStart.View, ptSnapCur.View);
            
            // determine gripper             
            if (ptSnapCur.Model.X >= ptSnapStart.Model.X)
                if (ptSnapCur.Model.Y >= ptSnapStart.Model.Y)
                    m_CurGripper = RectTrackerGrippers.RightBottom;
                else
                    m_CurGripper = RectTrackerGrippers.TopRight;
            else // X<Start.X
                if (ptSnapCur.Model.Y >= ptSnapStart.Model.Y)
                    m_CurGripper = RectTrackerGrippers.BottomLeft;
                else
                    m_CurGripper = RectTrackerGrippers.TopLeft;
        }
        #endregion

    	
    }
}
