using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.Diagram.Trackers
{
	using ZenlaRen.Diagram;
	using ZenlaRen.Geometry;

	/// <summary>
	/// Represents a tracker that hitTests grippers.
	/// </summary>
	/// <seealso cref="ZenlaRen.Diagram.Trackers.NTrackerBase"/>
	/// <seealso cref="ZenlaRen.Diagram.Trackers.NTracker"/>
	[ EditorBrowsable(EditorBrowsableState.Never)]	
	public class NMultiPointTracker : NTrackerBase
	{
		#region Members
		/// <summary>
		/// One gripper per target point, in the same order, so a gripper index is also the point
		/// index passed to the target.
		/// </summary>
		internal ArrayList m_arrGrippers;
		internal int m_nActiveGripper;
		/// <summary>
		/// Holds the same object as m_Target, cast to the multi-point interface; both are set
		/// together by Target.
		/// </summary>
		[NonSerialized()]protected INMultiPointTrackerTarget m_MPTarget;
		#endregion
		#region Construction
		/// <summary>
		/// Constructs a new instance of the NMultiPointTracker class.
		/// </summary>
		/// <param name="controller">The tracker controller.</param>
		public NMultiPointTracker(INTrackerController controller) : base(controller)
		{
			m_arrGrippers = new ArrayList();

		}

		#endregion	
		#region Overridden Methods
		/// <summary>
		/// Paints a tracker
		/// </summary>
		/// <param name="g">The graphics object.</param>
		/// <param name="bSmartPaint">A bool indictaing whether to smart paint.</param>
		public override void Paint(Graphics g,bool bSmartPaint)
		{
			// Smart paint skips the drawing unless UpdateFromTarget has marked the tracker dirty.
			if (bSmartPaint == true && m_bDirty == false)
			{
				return;
			}
			TrackersStyle TrackerStyle = m_Controller.GetTrackerStyle();
			//--Draw grippers
			for(int i=0;i<m_arrGrippers.Count;i++)
			{
				NGripper Gripper = (NGripper)m_arrGrippers[i];
				// Base points are drawn as rectangles, other points as diamonds.
				if ( m_MPTarget.IsBasePoint(i))
				{
					Gripper.m_GripperStyle = GripperStyle.Rectangle;
				}
				else
				{
					Gripper.m_GripperStyle = GripperStyle.Diamond;
				}
				Gripper.Paint(g,TrackerStyle,false);
			}

		}
		/// <summary>
		/// Gets the cursor for the current tracker position.
		/// </summary>
		/// <param name="cursor">The cursor parameter.</param>
		/// <param name="point">The current position in logical client coordintes.</param>
		/// <returns>A bool indicating yes if a hit test hits the anchot at the current position.
		///		 otherwise false.
		/// </returns>
		public override bool GetCursor(ref Cursor cursor,PointF point)
		{
			if (m_bTracking == true)
			{
				// While tracking, the cursor comes from the gripper picked at Start, not from a
				// new hit test.
				cursor = GetActiveGripper().m_Cursor;
				return true;
			}
			NGripper Gripper = HitTestGrippers(point);
			if ( Gripper != null)
			{
				cursor = Gripper.m_Cursor;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Performs a translation.
		/// </summary>
		/// <param name="info">A NMVTranslateInfo object 
		/// that contains the data to translate.</param>
		public override void Translate(NMVTranslateInfo info)
		{
			foreach(NGripper Gripper in m_arrGrippers)
			{
				Gripper.m_Rect.Location = new PointF(
					Gripper.m_Rect.Location.X + info.m_dxView,
					Gripper.m_Rect.Location.Y + info.m_dyView);
			}
		}
		/// <summary>
		/// Tests if a point lies within the tracker part.
		/// </summary>
		/// <param name="point">The point in logical client coordinates.</param>
		/// <param name="trackPart">A TrackerPart representing the part to hit 
		///test against.</param>
		/// <returns>A bool indicating yes if the point hit the specified part of ghe tracker,
		///		 otherwise false.
		/// </returns>
		/// <seealso cref="ZenlaRen.Diagram.Trackers.TrackerPart"/>
		public override bool HitTest(PointF point,TrackerPart trackPart)
		{
			if (trackPart == TrackerPart.Gripper)
			{
				if (HitTestGrippers(point) != null)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Gets the bounding rectangle of the tracker.
		/// </summary>
		/// <returns>A RectangleF representing the bounding rectangle of the tracker.</returns>
		public override RectangleF GetTrackerBounds()
		{
			bool bFirstTime = true;
			RectangleF MPTrackerBounds = RectangleF.Empty;
			foreach(NGripper Gripper in m_arrGrippers)
			{
				if (bFirstTime)
				{
					// The first gripper seeds the union so that RectangleF.Empty does not pull the
					// bounds toward the origin.
					MPTrackerBounds = new RectangleF(Gripper.m_Rect.Location,Gripper.m_Rect.Size);
					bFirstTime = false;
				}
				else
				{
					MPTrackerBounds = RectangleF.Union(MPTrackerBounds,Gripper.m_Rect);				
				}
			}
			if (!bFirstTime)
			{
				// Inflated by one unit on each side; with no grippers the empty rectangle is
				// returned unchanged.
				MPTrackerBounds.Inflate(1,1);
			}
			return MPTrackerBounds;
		}
		/// <summary>
		/// Starts a tracker operation
		/// </summary>
		/// <param name="start">The start position.</param>
		public override void Start(PointF start)
		{
			base.Start(start);

			// Holds -1 when the start point hits no gripper; that value is passed on to the target
			// and used as the index in later moves.
			m_nActiveGripper = GetGripperIndex(start);
			m_Target.OnStartTracking(m_nActiveGripper,start);
			m_Mode = TrackerMode.MoveGripper;
		}
		/// <summary>
		/// Ends a tracker operation.
		/// </summary>
		/// <param name="ptEnd">The end position</param>
		public override void End(PointF ptEnd)
		{
			base.End (ptEnd);
			// OnEndTracking is only sent when at least one Move happened after Start.
			if (m_bFirstTrack == false)
			{
				m_Target.OnEndTracking(m_nActiveGripper,ptEnd);
			}
		}
		/// <summary>
		/// Moves a tracker.
		/// </summary>
		/// <param name="pointTo">The end position.</param>
		public override void Move(PointF pointTo)
		{
			// The first Move passes true so the target can begin its edit; later moves pass false.
			m_Target.OnTracking(m_bFirstTrack,m_nActiveGripper,pointTo);
			m_bFirstTrack = false; 
			
			PointF pointNew = new PointF(pointTo.X,pointTo.Y);
			m_MPTarget.SetLocation(m_nActiveGripper,pointNew);
		}
		/// <summary>
		/// Updates a tracker from its target.
		/// </summary>
		public override void UpdateFromTarget()
		{
			if (m_bInitialized)
			{
				// The old gripper area is invalidated before the list is rebuilt, and the new area
				// after, so both get repainted.
				m_Controller.AccumulateInvalidRect(GetTrackerBounds());
			}

			m_arrGrippers.Clear();
			NVisualObject VisualObject = null;
			if (m_MPTarget is NVisualObject)
			{
				VisualObject = (m_MPTarget as NVisualObject);
			}

			ArrayList arrLocations = m_MPTarget.GetPoints();
			
			for(int i=0;i<arrLocations.Count;i++)
			{
				NGripper NewGripper = new NGripper();
				NewGripper.m_bEnabled = true;
				if (VisualObject != null)
				{
					ZenlaRen.Diagram.WinForm.NWinFormDocument Doc = (ZenlaRen.Diagram.WinForm.NWinFormDocument)VisualObject.m_Document;
					// Index 3 of the document's custom cursor list is used as the two-direction
					// cursor.
					NewGripper.m_DirectionBothCursor = (Cursor)Doc.Interactivity.m_arrCustomCursors[3];
				}

				bool bCanMoveX = m_MPTarget.IsXMoveable(i);
				bool bCanMoveY = m_MPTarget.IsYMoveable(i);
				// A point fixed in both directions keeps its gripper, shown but disabled, so
				// indices stay aligned with the target's points.
				if (bCanMoveX && bCanMoveY)
				{
					NewGripper.SetDirection(GripperDirection.Both);
				}
				else if ( bCanMoveX == true)
				{
					NewGripper.SetDirection(GripperDirection.Horizontal);
				}
				else if (bCanMoveY == true)
				{
					NewGripper.SetDirection(GripperDirection.Vertical);
				}
				else
				{
					NewGripper.m_bEnabled = false;
				}
				
				PointF MovedPoint = (PointF)arrLocations[i];

				// Gripper locations are their top-left corners, so half the gripper size is taken
				// off to centre each gripper on its point.
				MovedPoint.X -= NGripper.s_fSize/2;
				MovedPoint.Y -= NGripper.s_fSize/2;
				
				NewGripper.m_ptLocation = MovedPoint;
				NewGripper.ConstructRect();

				m_arrGrippers.Add(NewGripper);
			}
			
			m_bDirty = true;

			if (m_bInitialized)
			{
				m_Controller.AccumulateInvalidRect(GetTrackerBounds());
			}
		}
		/// <summary>
		/// Gets or sets the object that is the tracker's target.
		/// </summary>
		public override object Target
		{
			get { return m_Target; }
			set 
			{ 
				m_Target = (value as INTrackerTarget); 
				m_MPTarget = (value as INMultiPointTrackerTarget); 
			}
		}		
		#endregion
		#region Implementation
		internal NGripper HitTestGrippers(PointF point)
		{			
			foreach(NGripper Gripper in m_arrGrippers)
			{
				if (Gripper.HitTest(point) ==  true)
				{
					return Gripper;
				}
			}
			return null;
		}
	
		internal int GetGripperIndex(PointF pt)
		{
			for(int i=0;i<m_arrGrippers.Count;i++)
			{
				NGripper Gripper = (NGripper)m_arrGrippers[i];
				if (Gripper.HitTest(pt) == true)
				{
					return i;
				}
			}
			return -1;
		}
	
		internal NGripper GetActiveGripper()
		{
			return (NGripper)m_arrGrippers[m_nActiveGripper];
		}
		#endregion

	}

}
