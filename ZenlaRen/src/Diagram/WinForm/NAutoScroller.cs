/*
 * Scrolls the parent Panel while the pointer is dragged near or beyond the edges of the visible
 * part of a ZenlaRenPanel. AutoScroll(Point) takes a screen point, rebuilds eight screen-space
 * bands around the view shrunk by m_iAutoScrollOffset, picks a direction from the band that holds
 * the point, and starts a 100 ms timer. Each tick then scrolls by m_iAutoScrollStep in that
 * direction until ContinueScroll finds the stored point back inside the shrunk view. The overload
 * taking a direction and a rectangle instead scrolls once, to bring a dragged rectangle's edge
 * into view. Reset stops the timer and clears the cached areas.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.Diagram.WinForm
{
	internal class NAutoScroller
	{
		[NonSerialized]
		internal ZenlaRenPanel	m_Control;
		[NonSerialized]
		internal System.Windows.Forms.Panel	m_Panel;
		[NonSerialized]
		internal NDocument	m_Document;

		/// <summary>
		/// Inset in pixels from the visible edge. A pointer within 10 px of the edge, or beyond it,
		/// counts as outside, both for picking bands and in ContinueScroll.
		/// </summary>
		internal int	m_iAutoScrollOffset;
		/// <summary>
		/// Pixels scrolled per timer tick; with the 100 ms interval this comes to 400 pixels per
		/// second.
		/// </summary>
		internal int	m_iAutoScrollStep;
		[NonSerialized]
		internal Rectangle	m_TopArea;
		[NonSerialized]
		internal Rectangle	m_LeftArea;
		[NonSerialized]
		internal Rectangle	m_RightArea;
		[NonSerialized]
		internal Rectangle	m_BottomArea;
		/// <summary>
		/// Last pointer position in screen coordinates, kept for the timer ticks to test.
		/// </summary>
		[NonSerialized]
		internal Point	m_CurrentPoint;

		[NonSerialized]
		internal Rectangle	m_TopLeftArea;
		[NonSerialized]
		internal Rectangle	m_TopRightArea;
		[NonSerialized]
		internal Rectangle	m_BottomLeftArea;
		[NonSerialized]
		internal Rectangle	m_BottomRightArea;
		/// <summary>
		/// Visible region in the control's coordinates: X and Y are the positive scroll offsets,
		/// and the size is the panel's client size.
		/// </summary>
		[NonSerialized]
		internal Rectangle	m_ViewArea;
		[NonSerialized]
		internal System.Windows.Forms.Timer	m_Timer;

		[NonSerialized]
		internal MoveDirection	m_Direction;

		//========================================================================
		internal NAutoScroller( ZenlaRenPanel control )
		{
			m_Control		= control;
			// This is null when the control's parent is not a Panel; UpdateViewArea retries the
			// lookup.
			m_Panel			= control.Parent as System.Windows.Forms.Panel;
			m_Document		= control.m_Manager.m_Document;

			m_iAutoScrollOffset	= 10;
			m_iAutoScrollStep	= 40;

			m_CurrentPoint		= Point.Empty;
			m_Direction			= MoveDirection.None;
			
			m_Timer					= new System.Windows.Forms.Timer();
			m_Timer.Tick			+= new EventHandler(Timer_Tick);
			m_Timer.Interval		= 100;
			m_Timer.Enabled			= false;
		}

		//========================================================================
		internal void AutoScroll( Point pt )
		{
			UpdateViewArea();

			// Nothing is scheduled unless the panel scrolls, although the view area is still
			// refreshed first.
			if( !m_Panel.AutoScroll )
				return;

			m_CurrentPoint = pt;
			UpdateAutoScrollAreas();

			// Edge bands are tested before corner bands. If no band holds the point, m_Direction
			// keeps its previous value.
			if( m_TopArea.Contains( m_CurrentPoint ) )
				m_Direction	= MoveDirection.Top;
			else if( m_LeftArea.Contains( m_CurrentPoint ) )
				m_Direction	= MoveDirection.Left;
			else if( m_RightArea.Contains( m_CurrentPoint ) )
				m_Direction	= MoveDirection.Right;
			else if( m_BottomArea.Contains( m_CurrentPoint ) )
				m_Direction	= MoveDirection.Bottom;
			else if( m_TopLeftArea.Contains( m_CurrentPoint ) )
				m_Direction	= MoveDirection.TopLeft;
			else if( m_TopRightArea.Contains( m_CurrentPoint ) )
				m_Direction	= MoveDirection.TopRight;
			else if( m_BottomRightArea.Contains( m_CurrentPoint ) )
				m_Direction	= MoveDirection.BottomRight;
			else if( m_BottomLeftArea.Contains( m_CurrentPoint ) )
				m_Direction	= MoveDirection.BottomLeft;

			// The tick handler, not this call, does the actual scrolling.
			if( !m_Timer.Enabled )
				m_Timer.Start();
		}

		internal void AutoScroll( MoveDirection dir, Rectangle rect, int offset )
		{
			UpdateViewArea();

			// Scrolling is skipped when the leading edge for dir already lies strictly inside the
			// view on that axis; for Top, both the top and the bottom must be inside. Diagonal
			// directions skip these tests and always scroll.
			switch( dir )
			{
				case MoveDirection.Left:

					if( rect.Left > m_ViewArea.Left && rect.Left < m_ViewArea.Right )
						return;
					break;
				case MoveDirection.Right:

					if( rect.Right < m_ViewArea.Right && rect.Right > m_ViewArea.Left )
						return;
					break;
				case MoveDirection.Top:

					if( rect.Top > m_ViewArea.Top && rect.Bottom < m_ViewArea.Bottom )
						return;
					break;
				case MoveDirection.Bottom:

					if( rect.Bottom < m_ViewArea.Bottom && rect.Bottom > m_ViewArea.Top )
						return;
					break;
			}

			// First a fixed nudge by offset, then EnsureVisible scrolls further if the rectangle
			// still lies outside the view.
			AdjustAutoScrollPos( dir, offset );
			EnsureVisible( dir, rect );
		}

		internal void AdjustAutoScrollPos( MoveDirection dir, int offset )
		{
			// AutoScrollPosition reads back as negative values but is set with positive ones,
			// hence Math.Abs before adjusting.
			Point point	= m_Panel.AutoScrollPosition;
			point.X		= Math.Abs( point.X );
			point.Y		= Math.Abs( point.Y );

			switch( dir )
			{
				case MoveDirection.Top:		point.Y	-= offset;	break;
				case MoveDirection.Bottom:	point.Y	+= offset;	break;
				case MoveDirection.Left:	point.X	-= offset;	break;
				case MoveDirection.Right:	point.X	+= offset;	break;
				
				case MoveDirection.TopLeft:
				{
					point.X	-= offset;
					point.Y	-= offset;
				}
				break;
				case MoveDirection.BottomLeft:
				{
					point.X	-= offset;
					point.Y	+= offset;
				}
				break;
				case MoveDirection.TopRight:
				{
					point.X	+= offset;
					point.Y	-= offset;
				}
				break;
				case MoveDirection.BottomRight:
				{
					point.X	+= offset;
					point.Y	+= offset;
				}
				break;
			}
			m_Panel.AutoScrollPosition	= point;
		}

		internal void EnsureVisible( MoveDirection dir, Rectangle rect )
		{
			UpdateViewArea();

			// A rectangle lying fully inside the view needs no scrolling.
			if( m_ViewArea.Contains( rect ) )
				return;

			Point point	= m_Panel.AutoScrollPosition;
			point.X		= Math.Abs( point.X );
			point.Y		= Math.Abs( point.Y );
			int iOffset = 0;

			switch( dir )
			{
				case MoveDirection.Left:
					// Example: a view spanning X 100..500 with rect.Left at 80 gives iOffset 20,
					// so the scroll X drops by 20 and the left edge lands on the view's left edge.
					if( rect.Left < m_ViewArea.Left )
					{
						iOffset	= Math.Abs( m_ViewArea.Left - rect.Left );
						point.X	-= iOffset;
					}
					else if( rect.Left > m_ViewArea.Right )
					{
						iOffset	= Math.Abs( m_ViewArea.Right - rect.Left );
						point.X	+= iOffset;
					}
					break;

				case MoveDirection.Right:
					if( rect.Right > m_ViewArea.Right )
					{
						iOffset = Math.Abs( rect.Right - m_ViewArea.Right );
						point.X	+= iOffset;
					}
					else if( rect.Right < m_ViewArea.Left )
					{
						iOffset = Math.Abs( rect.Right - m_ViewArea.Left );
						point.X	-= iOffset;
					}
					break;

				case MoveDirection.Top:
					if( rect.Top < m_ViewArea.Top )
					{
						iOffset	= Math.Abs( m_ViewArea.Top - rect.Top );
						point.Y	-= iOffset;
					}
					else if( rect.Top > m_ViewArea.Bottom )
					{
						iOffset	= Math.Abs( m_ViewArea.Bottom - rect.Top);
						point.Y	+= iOffset;
					}
					break;

				case MoveDirection.Bottom:
					// This test uses >=, so a bottom edge exactly on the view's bottom also takes
					// this branch, with an offset of 0.
					if( rect.Bottom >= m_ViewArea.Bottom )
					{
						iOffset = Math.Abs( rect.Bottom - m_ViewArea.Bottom );
						point.Y	+= iOffset;
					}
					else if( rect.Bottom < m_ViewArea.Top )
					{
						iOffset = Math.Abs( rect.Bottom - m_ViewArea.Top );
						point.Y	-= iOffset;
					}
					break;

			}
			m_Panel.AutoScrollPosition	= point;
		}

		internal void Reset()
		{
			m_Direction		= MoveDirection.None;
			m_Timer.Stop();

			m_ViewArea		= Rectangle.Empty;
			m_CurrentPoint	= Point.Empty;
			m_LeftArea		= Rectangle.Empty;
			m_RightArea		= Rectangle.Empty;
			m_TopArea		= Rectangle.Empty;
			m_BottomArea	= Rectangle.Empty;

			m_TopLeftArea		= Rectangle.Empty;
			m_TopRightArea		= Rectangle.Empty;
			m_BottomLeftArea	= Rectangle.Empty;
			m_BottomRightArea	= Rectangle.Empty;
		}

		internal void UpdateViewArea()
		{
			// The panel is looked up lazily, in case the control had no Panel parent at
			// construction.
			if( m_Panel == null )
				m_Panel	= m_Control.Parent as System.Windows.Forms.Panel;

			Point point		= m_Panel.AutoScrollPosition;
			m_ViewArea.X	= Math.Abs( point.X );
			m_ViewArea.Y	= Math.Abs( point.Y );
			m_ViewArea.Width	= m_Panel.ClientSize.Width;
			m_ViewArea.Height	= m_Panel.ClientSize.Height;
		}

		internal void UpdateAutoScrollAreas()
		{
			UpdateViewArea();

			// get screen roles
			Rectangle rectView	= m_Control.RectangleToScreen( m_ViewArea );
			// Shrinking by the offset puts the inner edge of the bands 10 px inside the visible
			// edge, so the pointer need not leave the control to start scrolling.
			rectView.Inflate( -m_iAutoScrollOffset, -m_iAutoScrollOffset );
			// The outer edges of the bands reach the primary screen's bounds.
			Rectangle rc		= Screen.PrimaryScreen.Bounds;

			// Example: a view mapped to screen 100,100 and sized 400x300 becomes rectView 110,110
			// sized 380x280. The top band then has X 110 and width 380, and runs from the screen
			// top down to Y 110.
			m_TopArea.X		= rectView.Left;
			m_TopArea.Y		= rc.Top;
			m_TopArea.Width	= rectView.Width;
			m_TopArea.Height= rectView.Top - rc.Top;

			m_LeftArea.X		= 0;
			m_LeftArea.Y		= rectView.Top;
			m_LeftArea.Width	= rectView.Left;
			m_LeftArea.Height	= rectView.Height;
			
			m_RightArea.X		= rectView.Right;
			m_RightArea.Y		= rectView.Top;
			m_RightArea.Width	= rc.Right - rectView.Right;
			m_RightArea.Height	= rectView.Height;

			m_BottomArea.X		= rectView.Left;
			m_BottomArea.Y		= rectView.Bottom;
			m_BottomArea.Width	= rectView.Width;
			m_BottomArea.Height	= rc.Bottom - rectView.Bottom;

			//========================================================================
			m_TopLeftArea.X		= 0;
			m_TopLeftArea.Y		= 0;
			m_TopLeftArea.Width	= rectView.Left;
			m_TopLeftArea.Height= rectView.Top;

			m_BottomLeftArea.X		= 0;
			m_BottomLeftArea.Y		= rectView.Bottom;
			m_BottomLeftArea.Width	= rectView.Left;
			m_BottomLeftArea.Height	= rc.Bottom - rectView.Bottom;

			m_TopRightArea.X		= rectView.Right;
			m_TopRightArea.Y		= 0;
			m_TopRightArea.Width	= rc.Right - rectView.Right;
			m_TopRightArea.Height	= rectView.Top;

			m_BottomRightArea.X		= rectView.Right;
			m_BottomRightArea.Y		= rectView.Bottom;
			m_BottomRightArea.Width	= rc.Right - rectView.Right;
			m_BottomRightArea.Height= rc.Bottom - rectView.Bottom;
		}

		internal bool ContinueScroll()
		{
			if( m_Direction == MoveDirection.None )
				return false;

			UpdateViewArea();
			Rectangle rectView	= m_Control.RectangleToScreen( m_ViewArea );
			rectView.Inflate( -m_iAutoScrollOffset, -m_iAutoScrollOffset );

			// Scrolling does not move the panel on screen, so this keeps returning true until
			// AutoScroll receives a point inside the view or Reset clears the direction.
			if( rectView.Contains( m_CurrentPoint ) )
				return false;

			return true;
		}
		//========================================================================
		private void Timer_Tick(object sender, EventArgs e)
		{
			if( !ContinueScroll() )
			{
				// The timer stops itself once there is no more reason to scroll.
				m_Timer.Stop();
				return;
			}

			AdjustAutoScrollPos( m_Direction, m_iAutoScrollStep );
		}
	}
}
