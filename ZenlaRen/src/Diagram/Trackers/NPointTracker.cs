/*
 * Lets the user drag one point of a target with a single gripper square. UpdateFromTarget reads
 * the target's point and whether it can move along X and Y, centers the gripper on that point,
 * sets the gripper's direction, and invalidates the old and new bounds. During a drag, Start
 * notifies the target, Move turns the pointer's offset from the start point into a new position
 * that is reported to the target and applied to it, and End notifies the target again. The Target
 * setter fills both target references that Move relies on.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZenlaRen.Geometry;

// Using alias to avoid naming confusion
using TRect = System.Drawing.RectangleF;

namespace ZenlaRen.Diagram.Trackers {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class NPointTracker : NTrackerBase {
        internal NGripper m_Gripper;
        /// <summary>
        /// The same object as m_Target, seen through the point interface; it is null when the
        /// assigned target does not implement that interface.
        /// </summary>
        [NonSerialized]
        internal INPointTrackerTarget m_PTarget;

        public NPointTracker(INTrackerController controller) : base( controller ) {
            m_Gripper = new NGripper();
            m_Gripper.m_GripperStyle = GripperStyle.RectanglePlus;
        }

        /// <summary>
        /// With smart painting on, the gripper is only redrawn after UpdateFromTarget has marked
        /// the tracker dirty.
        /// </summary>
        public override void Paint( Graphics g, bool bSmartPaint ) {
            // Check dirty flag used for smart repainting
            if ( bSmartPaint && !m_bDirty )
                return;

            m_Gripper.Paint( g, m_Controller.GetTrackerStyle() , false );
        }
        /// <summary>
        /// While tracking, this always returns true, and the target gets the first chance to choose
        /// the cursor for gripper 0. When idle, it returns false and leaves the cursor unchanged if
        /// the point misses the gripper.
        /// </summary>
        public override bool GetCursor( ref Cursor cursor, PointF point ) {
            // If we're actually tracking, just slam the cursor on and return
            if ( m_bTracking ) {
                if ( m_Target.GetCursor( 0, point, ref cursor ) )
                    return true;

                cursor = m_Gripper.m_Cursor;
                return true;
            }

            if ( m_Gripper.HitTest( point ) ) {
                cursor = m_Gripper.m_Cursor;
                return true;
            }

            return false;
        }
        public override void Translate( NMVTranslateInfo info ) {
            m_Gripper.m_Rect.Location = new PointF( m_Gripper.m_Rect.Location.X + info.m_dxView,
                                                    m_Gripper.m_Rect.Location.Y + info.m_dyView );
        }
        /// <summary>
        /// Only the gripper part can be hit; any other TrackerPart returns false.
        /// </summary>
        public override bool HitTest( PointF point, TrackerPart trackPart ) {
            return ( trackPart == TrackerPart.Gripper && m_Gripper.HitTest(point) );
        }
        /// <summary>
        /// Adds one unit on each side, so a gripper rectangle at (10,10) sized 6x6 gives bounds at
        /// (9,9) sized 8x8.
        /// </summary>
        public override TRect GetTrackerBounds() {
            TRect rect = new TRect( m_Gripper.m_Rect.Location, m_Gripper.m_Rect.Size );
            rect.Inflate( 1, 1 );
            return rect;
        }

        public override void Start( PointF ptStart ) {
            base.Start( ptStart );
            m_Target.OnStartTracking( 0, ptStart );
            m_Mode = TrackerMode.MoveGripper;
        }
        /// <summary>
        /// The target is notified before the base class ends the drag.
        /// </summary>
        public override void End( PointF ptEnd ) {
            m_Target.OnEndTracking( 0, ptEnd );
            base.End( ptEnd );
        }
        /// <summary>
        /// The offset is measured from the drag's start point, not from the previous move, so each
        /// call yields an absolute position. For example, a start of (100,50) and a pointer at
        /// (130,70) give offsets of 30 and 20. If the gripper leaves them unchanged, the new
        /// position is (130,70).
        /// </summary>
        public override void Move(PointF pointTo) {
            float dxView = pointTo.X - m_ptStart.X;
            float dyView = pointTo.Y - m_ptStart.Y;
            
            // The gripper may adjust the offset before it is applied.
            m_Gripper.TransformCoordinateChange( ref dxView, ref dyView );

            PointF ptNewPosition = new PointF( m_ptStart.X + dxView,
                                               m_ptStart.Y + dyView );
            m_Target.OnTracking( m_bFirstTrack, 0, ptNewPosition );
            // The target receives true only on the first OnTracking call after this flag was last
            // set.
            m_bFirstTrack = false;

            m_PTarget.SetLocation( ptNewPosition );
        }
        /// <summary>
        /// Bounds are invalidated both before and after the gripper moves, so the old and the new
        /// gripper areas are both repainted. Neither happens until the tracker is initialized.
        /// </summary>
        public override void UpdateFromTarget() {
            if ( m_bInitialized )
                m_Controller.AccumulateInvalidRect( GetTrackerBounds() );

            m_Gripper.m_bEnabled = true;
            
            NVisualObject visual = null;
            if ( m_PTarget is NVisualObject ) {
                visual = m_PTarget as NVisualObject;
                WinForm.NWinFormDocument doc = (WinForm.NWinFormDocument)visual.m_Document;
                m_Gripper.m_DirectionBothCursor = (Cursor)doc.Interactivity.m_arrCustomCursors[(int)CustomCursor.Size];
            }

            bool bXMoveable = m_PTarget.IsXMoveable();
            bool bYMoveable = m_PTarget.IsYMoveable();

            // A target that can move in neither direction keeps its gripper but has it disabled.
            if ( bXMoveable && bYMoveable )
                m_Gripper.SetDirection( GripperDirection.Both );
            else if ( bXMoveable )
                m_Gripper.SetDirection( GripperDirection.Horizontal );
            else if ( bYMoveable )
                m_Gripper.SetDirection( GripperDirection.Vertical );
            else
                m_Gripper.m_bEnabled = false;

            // Subtracting half the gripper size centers the square on the point. If s_fSize were
            // 6, the point (40,40) would give a gripper location of (37,37).
            PointF point = m_PTarget.GetPoint();
            point.X -= NGripper.s_fSize/2;
            point.Y -= NGripper.s_fSize/2;
            m_Gripper.m_ptLocation = point;
            m_Gripper.ConstructRect();

            m_bDirty = true;
            
            if ( m_bInitialized )
                m_Controller.AccumulateInvalidRect( GetTrackerBounds() );
        }

        public override object Target {
            get {
                return m_Target;
            }
            set {
                // Both references come from the same value through 'as', so a value that lacks
                // either interface leaves that reference null.
                m_Target = value as INTrackerTarget;
                m_PTarget = value as INPointTrackerTarget;
            }
        }
    }
}
