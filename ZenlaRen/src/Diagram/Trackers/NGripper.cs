/*
 * Models one square handle of a selection tracker: a top-left location, a hit rectangle s_fSize
 * units on each side, a drag direction with its cursor, and an enabled flag. After m_ptLocation
 * changes, ConstructRect must run before HitTest or Paint, because both read m_Rect. SetDirection
 * picks the cursor, and TransformCoordinateChange uses the same direction to zero the off-axis
 * part of a drag. Paint chooses colors from the enabled and inverted flags and the tracker style,
 * and PaintGripper draws the shape set in m_GripperStyle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram.Trackers
{
	internal class NGripper
	{
		/// <summary>
		/// Static, so changing it resizes every gripper on its next ConstructRect call.
		/// </summary>
		public static float s_fSize= 6.0f;

		public NGripper()
		{
			m_DirectionBothCursor = Cursors.SizeAll;
			// m_Cursor stays null until SetDirection runs, and m_bEnabled starts false, so HitTest
			// misses until it is set.
			m_GripperStyle = GripperStyle.Rectangle;
		}

		public void     SetDirection(GripperDirection dir)
		{
			m_Direction = dir;
			// Directions other than these three leave m_Cursor unchanged.
			switch(m_Direction)
			{
				case GripperDirection.Both:
					m_Cursor = m_DirectionBothCursor;
					break;
				case GripperDirection.Horizontal:
					m_Cursor = Cursors.SizeWE;
					break;
				case GripperDirection.Vertical:
					m_Cursor = Cursors.SizeNS;
					break;
			}
		}

		public bool     HitTest(PointF pt)
		{
			if (m_bEnabled == false)
			{return false;}

			return (m_Rect.Contains(pt));
		}

		public void		TransformCoordinateChange(ref float xPos, ref float yPos)
		{
			// Horizontal turns a change of (5, 7) into (5, 0); Both leaves both parts.
			switch(m_Direction)
			{
				case GripperDirection.Both:
					return;
				case GripperDirection.Horizontal:
					yPos = 0.0f;
					break;
				case GripperDirection.Vertical:
					xPos = 0.0f;
					break;
			}
		}

		public void     ConstructRect()
		{
			m_Rect = new RectangleF(m_ptLocation.X, m_ptLocation.Y, s_fSize, s_fSize);
		}

		public void     Paint(Graphics g, TrackersStyle style, bool bPaintInverted)
		{
			// Disabled grippers still paint, in gray, and this check wins over the inverted flag.
			if(m_bEnabled == false)
			{
				PaintGripper(g, Color.Gray, Color.Black);
				return;
			}

			if(bPaintInverted == true)
			{
				PaintGripper(g, Color.Black, Color.DarkGray);
				return;
			}


			// Styles other than these two paint nothing.
			switch(style)
			{
				case TrackersStyle.SlimGreen:
					PaintGripper(g, Color.LightGreen, Color.Black);
					break;
				case TrackersStyle.HatchedWhite:
					PaintGripper(g, Color.White, Color.Black);
					break;
			}
		}

		// members
		internal GripperStyle           m_GripperStyle;
		internal Cursor                 m_Cursor;
		internal Cursor                 m_DirectionBothCursor;
		internal PointF                 m_ptLocation;
		internal RectangleF             m_Rect;
		internal GripperDirection       m_Direction;
		internal bool                   m_bEnabled;


		internal void PaintGripper(Graphics g, Color colorFill, Color colorBorder)
		{
			RectangleF r = NSystem.RoundRectangle(ref m_Rect);
			SolidBrush br = new SolidBrush(colorFill);
			Pen p = new Pen(colorBorder, 1);
			switch(m_GripperStyle)
			{
				case GripperStyle.Rectangle:
					g.FillRectangle(br, r);
					g.DrawRectangle(p, Rectangle.Round(r));
					break;
				case GripperStyle.Diamond:
					Point[] arr = new Point[4];
					// Offset 3 is half the default size 6, giving edge midpoints; r at (10, 20)
					// yields (13, 20), (16, 23), (13, 26), (10, 23). These offsets are fixed and
					// do not follow s_fSize.
					arr[0].X = arr[2].X = (int)r.Left+3;
					arr[1].Y = arr[3].Y = (int)r.Top+3;
					arr[0].Y = (int)r.Top;
					arr[1].X = (int)r.Right;
					arr[2].Y = (int)r.Bottom;
					arr[3].X = (int)r.Left;
				
					g.FillPolygon(br, arr, System.Drawing.Drawing2D.FillMode.Alternate);
					g.DrawPolygon(p, arr);
				break;
				
				case GripperStyle.RectanglePlus:
					g.FillRectangle(br, r);
					g.DrawRectangle(p, Rectangle.Round(r));
					// Adds a small plus: a horizontal stroke from (x+2, y+3) to (x+4, y+3) and a
					// vertical one from (x+3, y+2) to (x+3, y+4).
					PointF pt1 = r.Location;
					PointF pt2 = new PointF(pt1.X+2, r.Location.Y+3);
					PointF pt3 = new PointF(pt2.X+2, pt2.Y);
					g.DrawLine(p, pt2, pt3);
					pt2 = new PointF(pt1.X+3, r.Location.Y+2);
					pt3 = new PointF(pt2.X, pt2.Y+2);
					g.DrawLine(p, pt2, pt3);
					break;
			}
			// The brush and pen are created on every call and disposed here.
			br.Dispose();
			p.Dispose();
		}

	}
}
