/*
 * Shows a rectangular selection band with eight grippers around a rectangle target, and turns
 * mouse input into moves or resizes of that target. Start snapshots the target's bounds and picks
 * a gripper. Resize then sets new bounds from the offset against that snapshot, not from the last
 * step, and End notifies the target and clears the gripper. UpdateFromTarget reloads the bounds,
 * places the grippers and enables each one by the target's sizeable flags. Paint and GetCursor
 * read the tracking flag, the mode and the active gripper that these calls leave behind.
 */
namespace ZenlaRen.Diagram.Trackers
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;

	using ZenlaRen.Graphics2D;
	using ZenlaRen.Utility;
	using ZenlaRen.Diagram;
	using ZenlaRen.Graphics2D.Shapes;
	using ZenlaRen.Diagram.WinForm;
	using ZenlaRen.Geometry;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class NRectTracker : NTrackerBase
	{
	#region Data

		/// <summary>
		/// GetCursor replaces this with a document cursor whenever the target is an NVisualObject.
		/// </summary>
		internal System.Windows.Forms.Cursor	m_MoveCursor;
		internal System.Windows.Forms.Cursor	m_ResizeCursor;
		/// <summary>
		/// The target's rectangle; the band, the tracker bounds and the gripper positions are all
		/// derived from it.
		/// </summary>
		internal ZenlaRen.Geometry.NGRectangle	m_Bounds;
		/// <summary>
		/// Holds eight grippers, indexed by the integer value of RectTrackerGrippers through
		/// GetGripper.
		/// </summary>
		internal ArrayList	m_arrGrippers;
		/// <summary>
		/// Holds -1 when no gripper is grabbed, otherwise an index into m_arrGrippers.
		/// </summary>
		internal int		m_nActiveGripper;

		// the following flags decribe the resize handles disposition -
		// combination of enabled and disabled states

		internal bool m_bXSizeable;
		internal bool m_bYSizeable;
		internal bool m_bXMoveable;
		internal bool m_bYMoveable;

		/// <summary>
		/// Taken once in Start, so every Resize step is measured against the bounds as they were
		/// when the drag began.
		/// </summary>
		internal PointF		m_ptOriginalTopLeft;
		internal PointF		m_ptOriginalRightBottom;

		/// <summary>
		/// Set together with m_Target by the Target setter; it stays null if the value does not
		/// implement INRectTrackerTarget.
		/// </summary>
		[NonSerialized] internal INRectTrackerTarget m_RCTarget; 
	#endregion

	#region Constructors
		public NRectTracker(INTrackerController controller) : base(controller)
		{
			m_Bounds = new NGRectangle();
			m_MoveCursor = Cursors.NoMove2D;
			m_ResizeCursor = Cursors.SizeAll;
			m_Mode = TrackerMode.Disabled;
			m_nActiveGripper = -1;
			m_bXSizeable = m_bYSizeable = m_bXMoveable = m_bYMoveable = true;
			m_arrGrippers = new ArrayList();
		
			// The order of these eight entries is what RectTrackerGrippers values index, so the
			// count must match the enum.
			m_arrGrippers.Add(new NGripper());
			m_arrGrippers.Add(new NGripper());
			m_arrGrippers.Add(new NGripper());
			m_arrGrippers.Add(new NGripper());
			m_arrGrippers.Add(new NGripper());
			m_arrGrippers.Add(new NGripper());
			m_arrGrippers.Add(new NGripper());
			m_arrGrippers.Add(new NGripper());

			// Diagonal cursors for the corners: top-right and bottom-left resize along one
			// diagonal, top-left and bottom-right along the other.
			GetGripper(RectTrackerGrippers.TopRight).m_DirectionBothCursor = Cursors.SizeNESW;
			GetGripper(RectTrackerGrippers.BottomLeft).m_DirectionBothCursor = Cursors.SizeNESW;
			GetGripper(RectTrackerGrippers.TopLeft).m_DirectionBothCursor = Cursors.SizeNWSE;
			GetGripper(RectTrackerGrippers.RightBottom).m_DirectionBothCursor = Cursors.SizeNWSE;

			GetGripper(RectTrackerGrippers.TopCenter).SetDirection(GripperDirection.Vertical);
			GetGripper(RectTrackerGrippers.BottomCenter).SetDirection(GripperDirection.Vertical);
			GetGripper(RectTrackerGrippers.LeftCenter).SetDirection(GripperDirection.Horizontal);
			GetGripper(RectTrackerGrippers.RightCenter).SetDirection(GripperDirection.Horizontal);
		}
	#endregion

	#region Methods

		public override void Paint(Graphics g, bool bSmartPaint)
		{
			// In smart paint, an unchanged tracker is not redrawn.
			if (bSmartPaint && !m_bDirty)
				return;

			RectangleF bnd = GetBandOuterRect();
			bnd.Width+=1; bnd.Height+=1;
			
 			TrackersStyle tt = m_Controller.GetTrackerStyle();
            switch (tt)
            {
				case TrackersStyle.SlimGreen:
				{
					Pen p1 = new Pen(Color.LightGreen, 1);
					p1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					// The dashed outline is drawn 3 units inside the outer band and shrunk by 7,
					// so it lies within the band.
					g.DrawRectangle(p1, bnd.X + 3, bnd.Y + 3, 
						bnd.Width - 7, bnd.Height - 7);
					p1.Dispose();
				}
				break;
				case TrackersStyle.HatchedWhite:
				{
					System.Drawing.Drawing2D.HatchBrush hb = 
						new System.Drawing.Drawing2D.HatchBrush(
							System.Drawing.Drawing2D.HatchStyle.Percent50, Color.Gray,
							System.Drawing.SystemColors.Window);

					// An inset pen one unit wider than a gripper fills the band inward from the
					// outer rectangle.
					Pen pen = new Pen(hb, NGripper.s_fSize + 1);
					pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
					g.DrawRectangle(pen, bnd.X, bnd.Y, bnd.Width, bnd.Height);
					hb.Dispose();
					pen.Dispose();
				}
				break;
            }
			
			// Grippers are drawn after the band so they stay visible on top of it.
			bool bInverted = m_RCTarget.MustPaintInverted();
			foreach(NGripper grip in m_arrGrippers)
			{
                grip.Paint(g, tt, bInverted);
			}
			return;
		}

		public override bool GetCursor(ref System.Windows.Forms.Cursor cursor, PointF point)
		{
			// The document cursor index depends on whether tracking is in progress.
			if(m_Target is NVisualObject)
			{
				NVisualObject vobj = m_Target as NVisualObject;
				m_MoveCursor = ((NWinFormDocument)vobj.m_Document).Interactivity.
					m_arrCustomCursors[m_bTracking? 2 :  3] as Cursor;
			}

			if(m_bTracking)
			{
				// While dragging, the grabbed gripper's cursor wins over the mode cursor.
				if(m_nActiveGripper != -1)
				{
					cursor= GetActiveGripper().m_Cursor;
					return true;
				}
				else
				{
					switch(m_Mode)
					{
					case TrackerMode.Translate:
						cursor = m_MoveCursor;
						return true;
					case TrackerMode.Resize:
						cursor = m_ResizeCursor;
						return true;
					default:
						return false;
					}
				}
			}
			else
			{
				switch(m_Mode)
				{
					case TrackerMode.Translate:
						cursor = m_MoveCursor;
						return true;
					case TrackerMode.Resize:
						cursor = m_ResizeCursor;
						return true;
					default:
						// When idle, a gripper hit is checked before the body, so hovering over a
						// gripper shows its resize cursor.
						NGripper grip = HitTestGrippers(point);
						if(grip != null)
						{
							cursor = grip.m_Cursor;
							return true;
						}
						else if(HitTest(point, TrackerPart.Bound))
						{
							cursor = m_MoveCursor;
							return true;
						}
						return false;
				}
			}
		}

		public override void Translate(ZenlaRen.Geometry.NMVTranslateInfo info)
		{
			// Shifts the bounds and the gripper rectangles by the view delta directly, without
			// recomputing gripper positions.
			m_Bounds.Translate(info.m_dxView, info.m_dyView);
			foreach(NGripper grip in m_arrGrippers)
			{
				grip.m_Rect.Location = new PointF(grip.m_Rect.Location.X + info.m_dxView,
					grip.m_Rect.Location.Y + info.m_dyView);
			}
		}

		public override bool HitTest(PointF point, TrackerPart trackPart)
		{
			switch(trackPart)
			{
			case TrackerPart.Gripper:
				return HitTestGrippers(point) != null;
			case TrackerPart.Band:
				// the band is the area between the bound rectangle and the outer one
				RectangleF bndBnd = GetTrackerBounds();
				return bndBnd.Contains(point) && 
					!m_Bounds.RectF.Contains(point);
			case TrackerPart.Bound:
				RectangleF bndOuter = GetTrackerBounds();
				return bndOuter.Contains(point);
			}
			return false;
		}

		public override RectangleF GetTrackerBounds()
		{
			RectangleF result = new RectangleF(m_Bounds.RectF.Location, m_Bounds.RectF.Size);
			// Grows each side by the gripper size plus one; with a gripper size of 6, a 100x50
			// rectangle becomes 114x64.
			result.Inflate(NGripper.s_fSize + 1, NGripper.s_fSize + 1);
			return result;
		}

		public override void Start(PointF start)
		{
			base.Start(start);
			// Reloads the bounds from the target so the snapshot matches the target when the drag
			// starts.
			m_Bounds = new NGRectangle(m_RCTarget.GetBounds());
			m_ptOriginalTopLeft = m_Bounds.RectF.Location;
			m_ptOriginalRightBottom = new PointF(m_Bounds.RectF.Right, m_Bounds.RectF.Bottom);
			// A press on a gripper starts a resize, and a press anywhere else starts a translate.
			m_nActiveGripper = GetGripperIndex(start);

			if (m_nActiveGripper != -1)
			{
				m_Mode = TrackerMode.Resize;
				m_Target.OnStartTracking(m_nActiveGripper, start);
			}
			else
			{
				m_Mode = TrackerMode.Translate;
			}
		}

		public override void End(PointF ptEnd)
		{
			// Only a resize told the target it started, so only a resize is reported as ended;
			// clearing the index returns the tracker to the gripper-less state.
			if (m_nActiveGripper != -1)
			{
				// tracking ended
				m_Target.OnEndTracking(m_nActiveGripper, ptEnd);
				m_nActiveGripper = -1;
			}

			base.End(ptEnd);
		}

		public override void Resize(PointF pointTo)
		{
			// The target is notified before the new bounds are computed; m_bFirstTrack is true
			// only for the first step after the drag starts.
			m_Target.OnTracking(m_bFirstTrack, m_nActiveGripper, pointTo);
			m_bFirstTrack = false;

			// simulate activeGripper at bottom/left - resize/focal point
			// transforms
			float dx = pointTo.X - m_ptStart.X;
			float dy =  pointTo.Y - m_ptStart.Y;
			GetActiveGripper().TransformCoordinateChange(ref dx, ref dy);

			float left = 0, top = 0;
			float right = 0, bottom = 0;

			// Each gripper moves only the edges it is attached to, starting from the original
			// corners.
			switch((RectTrackerGrippers)m_nActiveGripper)
			{
				case RectTrackerGrippers.TopLeft:
				case RectTrackerGrippers.TopCenter:
				case RectTrackerGrippers.LeftCenter:
					left = m_ptOriginalTopLeft.X + dx;
					top = m_ptOriginalTopLeft.Y + dy;
					right = m_ptOriginalRightBottom.X;
					bottom = m_ptOriginalRightBottom.Y;
					// Keeps width at least 1: left 10, right 50 and dx 60 give left 70, which is
					// clamped to 49.
					if(left >= right)
						left = right - 1;
					if(top >= bottom)
						top = bottom - 1;
					break;
				// Bottom-left moves the left edge and the bottom edge; the bottom may not rise
				// above top + 1.
				case RectTrackerGrippers.BottomLeft:
					left = m_ptOriginalTopLeft.X + dx;
					top = m_ptOriginalTopLeft.Y;
					right = m_ptOriginalRightBottom.X;
					bottom = m_ptOriginalRightBottom.Y + dy;
					if(left >= right)
						left = right - 1;
					if(bottom <= top)
						bottom = top + 1;
					break;


				// Top-right moves the right edge and the top edge, each clamped to keep one unit
				// of size.
				case RectTrackerGrippers.TopRight:
					left = m_ptOriginalTopLeft.X;
					top = m_ptOriginalTopLeft.Y + dy;
					right = m_ptOriginalRightBottom.X + dx;
					bottom = m_ptOriginalRightBottom.Y;
					if(right <= left)
						right = left + 1;
					if(top >= bottom)
						top = bottom - 1;
					break;
				case RectTrackerGrippers.RightCenter:
				case RectTrackerGrippers.RightBottom:
				case RectTrackerGrippers.BottomCenter:
					left = m_ptOriginalTopLeft.X;
					top = m_ptOriginalTopLeft.Y;
					right = m_ptOriginalRightBottom.X + dx;
					bottom = m_ptOriginalRightBottom.Y + dy;
					if(right <= left)
						right = left + 1;
					if(bottom <= top)
						bottom = top + 1;
					break;
			}
			// Rebuilt from edges, so after clamping the width and height are always at least 1.
			RectangleF rc = new RectangleF(left, top, 
										right - left, 
										bottom - top);

			// The gripper is passed along so the target knows which edge or corner is anchored.
			m_RCTarget.SetBounds(rc, (RectTrackerGrippers)m_nActiveGripper);
		}

		public override void UpdateFromTarget()
		{
			// The old area is invalidated before the bounds change, so the previous band gets
			// erased.
			if (m_bInitialized)
			{
				// invalidate there previous selection
				m_Controller.AccumulateInvalidRect(GetTrackerBounds());
			}

			m_Bounds = new NGRectangle(m_RCTarget.GetBounds());
			ResetGripperPositions();
			UpdateState();

			// The new area is invalidated as well, so both old and new bands repaint.
			if (m_bInitialized)
			{
				// invalidate there new selection
				m_Controller.AccumulateInvalidRect(GetTrackerBounds());
			}
		}

		public override object Target
		{
			get{return m_Target;}
			// Both casts use as, so a value that does not implement an interface leaves that field
			// null.
			set{m_Target = value as INTrackerTarget; m_RCTarget = value as INRectTrackerTarget;}
		}

		internal void UpdateState()
		{
			m_bXSizeable = m_RCTarget.IsXSizeable();
			m_bYSizeable = m_RCTarget.IsYSizeable();
			m_bXMoveable = m_RCTarget.IsXMoveable();
			m_bYMoveable = m_RCTarget.IsYMoveable();
			
			// Edge-center grippers follow a single axis, and corner grippers are enabled when
			// either axis is sizeable.
			GetGripper(RectTrackerGrippers.TopCenter).m_bEnabled = m_bYSizeable;
			GetGripper(RectTrackerGrippers.BottomCenter).m_bEnabled = m_bYSizeable;
			GetGripper(RectTrackerGrippers.LeftCenter).m_bEnabled = m_bXSizeable;
			GetGripper(RectTrackerGrippers.RightCenter).m_bEnabled = m_bXSizeable;

			bool bEnabled = (m_bYSizeable || m_bXSizeable);
			GetGripper(RectTrackerGrippers.TopLeft).m_bEnabled = bEnabled;
			GetGripper(RectTrackerGrippers.TopRight).m_bEnabled = bEnabled;
			GetGripper(RectTrackerGrippers.BottomLeft).m_bEnabled = bEnabled;
			GetGripper(RectTrackerGrippers.RightBottom).m_bEnabled = bEnabled;

			// Corners are limited to the only sizeable axis; if X alone is sizeable, corners move
			// horizontally only.
			if (bEnabled)
			{
				GripperDirection dir = GripperDirection.Both;
				if (m_bXSizeable && m_bYSizeable)
					dir = GripperDirection.Both;
				else if (m_bXSizeable)
					dir = GripperDirection.Horizontal;
				else if (m_bYSizeable)
					dir = GripperDirection.Vertical;

				GetGripper(RectTrackerGrippers.TopLeft).SetDirection(dir);
				GetGripper(RectTrackerGrippers.TopRight).SetDirection(dir);
				GetGripper(RectTrackerGrippers.BottomLeft).SetDirection(dir);
				GetGripper(RectTrackerGrippers.RightBottom).SetDirection(dir);
			}
		}

		internal RectangleF GetBandCenterRect()
		{
			RectangleF result = new RectangleF(m_Bounds.RectF.Location, m_Bounds.RectF.Size);

			// Inflated by half the band width, so this rectangle runs through the middle of the
			// band.
			float offset = (NGripper.s_fSize + 1) / 2f;
			result.Inflate(offset,offset);
			return result;
		}

		internal RectangleF GetBandOuterRect()
		{
			// Unlike GetTrackerBounds, the rectangle is rounded and the offset truncated to an
			// integer, so gripper positions land on whole units.
			RectangleF result = NGraphicsDeviceGDI.RoundRectangle(m_Bounds.RectF);
			int nOffset = (int)(NGripper.s_fSize + 1);
			result.Inflate(nOffset, nOffset);
			return result;
		}

		/// <summary>
		/// Returns the first hit in list order when grippers overlap.
		/// </summary>
		internal NGripper HitTestGrippers(PointF point)
		{
			foreach(NGripper grip in m_arrGrippers)
			{
				if (grip.HitTest(point))
					return grip;
			}
			return null;		
		}
		internal NGripper GetGripper(RectTrackerGrippers gripper)
		{
			return m_arrGrippers[(int)gripper] as NGripper;		
		}
		internal NGripper GetActiveGripper()
		{
			// Requires m_nActiveGripper to be a valid index, not -1.
			return m_arrGrippers[m_nActiveGripper] as NGripper;
		}


		internal int GetGripperIndex(PointF pt)
		{
			for(int i=0; i < m_arrGrippers.Count; i++)
			{
				NGripper grip = (NGripper)m_arrGrippers[i];
				if (grip.HitTest(pt))
					return i;
			}
			// Same search as HitTestGrippers, but returns the position, which is then used as a
			// RectTrackerGrippers value.
			return -1;
		}
		internal void ResetGripperPositions()
		{
			RectangleF rcTemp = GetBandOuterRect();

			PointF center = m_Bounds.GetCenterPoint();
			// Shifted back by half a gripper size and rounded, so the edge-center grippers are
			// centered on the rectangle's midlines.
			float centerX = (float)NSystem.Round(center.X - NGripper.s_fSize/2f);
			float centerY = (float)NSystem.Round(center.Y - NGripper.s_fSize/2f);

			NGripper grip = GetGripper(RectTrackerGrippers.TopLeft);
			grip.m_ptLocation = new PointF(rcTemp.Left, 
				rcTemp.Top);

			grip = GetGripper(RectTrackerGrippers.TopCenter);
			grip.m_ptLocation = new PointF(centerX,
				rcTemp.Top);

			grip = GetGripper(RectTrackerGrippers.TopRight);
			// Right-side and bottom-side grippers are moved in by one gripper size, so every
			// gripper lies inside the outer rectangle.
			grip.m_ptLocation = new PointF(rcTemp.Right - NGripper.s_fSize,
				rcTemp.Top);

			grip = GetGripper(RectTrackerGrippers.RightCenter);
			grip.m_ptLocation = new PointF(rcTemp.Right - NGripper.s_fSize,
				centerY);

			grip = GetGripper(RectTrackerGrippers.RightBottom);
			grip.m_ptLocation = new PointF(rcTemp.Right - NGripper.s_fSize,
				rcTemp.Bottom - NGripper.s_fSize);

			grip = GetGripper(RectTrackerGrippers.BottomCenter);
			grip.m_ptLocation = new PointF(centerX, 
				rcTemp.Bottom - NGripper.s_fSize);

			grip = GetGripper(RectTrackerGrippers.BottomLeft);
			grip.m_ptLocation = new PointF(rcTemp.Left, 
				rcTemp.Bottom - NGripper.s_fSize);

			grip = GetGripper(RectTrackerGrippers.LeftCenter);
			grip.m_ptLocation = new PointF(rcTemp.Left, 
				centerY);

			// Each gripper's rectangle is rebuilt only after all locations are set.
			foreach(NGripper gr in m_arrGrippers)
				gr.ConstructRect();
		}
	#endregion
	}
}
