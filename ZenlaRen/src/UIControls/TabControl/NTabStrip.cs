/*
 * Tab strip that sits in an NTabStripContainer inside an NTabControl. ArrangeTabs lays the tabs
 * end to end, each as long as its caption plus 12 pixels. It makes the strip at least as long as
 * the container's visible part, repairs the selection and refreshes the container's scroll
 * buttons. SetSelected shows the selected tab's page, hides the others, scrolls the tab into view,
 * repaints and raises SelectedTabChanged. Pressing the mouse selects a tab and starts a drag,
 * moving it may reorder tabs and update the tooltip, and releasing it ends the drag. The tab
 * rectangles are stale until ArrangeTabs runs again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.TabControl
{
	// --------------------------------
	// NTabStrip
	// --------------------------------
	/// <summary>
	/// Draws the tabs of a tab control side by side, selects a page when its tab is clicked and
	/// shows only the selected page. The strip is as long as its tabs; its container scrolls it.
	/// </summary>
	[ToolboxItem(false)]
	internal class NTabStrip : Control
	{
		// ---------------
		// events
		// ---------------
		public event EventHandler SelectedTabChanged;

		// ---------------
		// fields
		// ---------------
		internal NTabCollection	m_arrTabs;
		/// <summary>
		/// Null when no tab is selected; ArrangeTabs clears it once the tab is no longer in
		/// m_arrTabs.
		/// </summary>
		internal NTab			m_SelectedTab;
		internal Color			m_TabColor;
		internal bool			m_bShowToolTips;
		internal ImageList		m_ImageList;
		internal bool			m_bAllowTabReorder;

		private ToolTip			m_ToolTip;
		/// <summary>
		/// This is the tab the tooltip text was last set for, so SetToolTip runs only when the
		/// pointer moves onto another tab or off the tabs.
		/// </summary>
		private NTab			m_ToolTipTab;
		/// <summary>
		/// This is the tab pressed with the left button, kept until any button is released.
		/// </summary>
		private NTab			m_DragTab;

		// ---------------
		// constructor
		// ---------------
		internal NTabStrip()
		{
			this.SetStyle(ControlStyles.UserPaint , true);
			this.SetStyle(ControlStyles.DoubleBuffer , true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);

			m_arrTabs = new NTabCollection( this );
			m_TabColor = SystemColors.Control;
			m_bShowToolTips = true;
			m_ToolTip = new ToolTip();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				m_ToolTip.Dispose();
			base.Dispose( disposing );
		}

		// ---------------
		// helpers
		// ---------------
		internal NTabControl TabControl
		{
			// The strip's parent is the container, whose parent is the tab control, so the control
			// is two levels up; the result is null while the strip is not placed that way.
			get{return Parent == null ? null : Parent.Parent as NTabControl;}
		}

		internal bool Vertical
		{
			get
			{
				NTabControl	control = TabControl;
				return control != null && ( control.m_Layout == TabAlign.Left || control.m_Layout == TabAlign.Right );
			}
		}

		// ---------------------------------
		// selects a tab, shows its page and hides the others
		// ---------------------------------
		internal void SetSelected( NTab tab )
		{
			// Picking the current tab again does nothing, so there is no repaint and no event.
			if( tab == m_SelectedTab )
				return;

			m_SelectedTab = tab;
			// The pages are switched before the event fires, so its handlers already see the new
			// page visible.
			UpdatePages();
			ScrollIntoView( tab );
			Refresh();

			if( SelectedTabChanged != null )
				SelectedTabChanged( this, EventArgs.Empty );
		}

		private void UpdatePages()
		{
			foreach( NTab tab in m_arrTabs )
				tab.m_TabPage.Visible = tab == m_SelectedTab;
		}

		// ---------------------------------
		// computes the tab rectangles from the captions and sizes the strip to hold them
		// ---------------------------------
		internal void ArrangeTabs()
		{
			bool	bVertical = Vertical;
			int		iThickness = bVertical ? this.Width : this.Height;
			int		iPos = 0;

			foreach( NTab tab in m_arrTabs )
			{
				// For example, captions 40 and 55 pixels wide give tabs at 0–52 and 52–119, so the
				// tabs end at 119.
				int	iLength = TextRenderer.MeasureText( tab.m_TabPage.Caption, this.Font ).Width + 12;

				tab.m_Rect = bVertical ? new Rectangle( 0, iPos, iThickness, iLength ) : new Rectangle( iPos, 0, iLength, iThickness );
				iPos += iLength;
			}

			// never shorter than the visible part of the container
			NTabStripContainer	container = this.Parent as NTabStripContainer;
			// With no container the strip is exactly as long as its tabs.
			int	iVisible = container == null ? 0 : container.VisibleLength;
			if( bVertical )
				this.Height = Math.Max( iPos, iVisible );
			else
				this.Width = Math.Max( iPos, iVisible );

			// a removed selected tab passes the selection to the first tab
			if( m_SelectedTab != null && !m_arrTabs.Contains( m_SelectedTab ) )
				m_SelectedTab = null;
			// SetSelected calls UpdatePages itself; the other branch runs it directly so that tabs
			// added since still get the right page visibility.
			if( m_SelectedTab == null && m_arrTabs.Count > 0 )
				SetSelected( m_arrTabs[0] );
			else
				UpdatePages();

			// The scroll buttons depend on the strip length just set.
			if( container != null )
				container.UpdateButtonsState();
			Invalidate();
		}

		private void ScrollIntoView( NTab tab )
		{
			NTabStripContainer	container = this.Parent as NTabStripContainer;
			if( tab != null && container != null )
				container.ScrollIntoView( tab.m_Rect );
		}

		private NTab HitTest( Point pt )
		{
			foreach( NTab tab in m_arrTabs )
			{
				if( tab.m_Rect.Contains( pt ) )
					return	tab;
			}
			return	null;
		}

		// ---------------
		// overrides
		// ---------------
		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics	g = e.Graphics;
			bool		bVertical = Vertical;
			NTabControl	control = TabControl;
			TabAlign	align = control == null ? TabAlign.Top : control.m_Layout;
			Pen			light = control == null ? SystemPens.ControlLightLight : control.m_LightPen;
			Pen			dark = control == null ? SystemPens.ControlDark : control.m_DarkPen;

			g.Clear( this.BackColor );

			// The caption is centred in its tab and cut with an ellipsis; in Left and Right
			// layouts the text runs vertically.
			StringFormat	format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			if( bVertical )
				format.FormatFlags |= StringFormatFlags.DirectionVertical;

			foreach( NTab tab in m_arrTabs )
			{
				bool		bSelected = tab == m_SelectedTab;
				Rectangle	r = tab.m_Rect;

				// the selected tab is two pixels taller and joins its page
				if( !bSelected )
				{
					// Unselected tabs lose 2 pixels on the side away from the page.
					switch( align )
					{
						case TabAlign.Top:		r.Y += 2; r.Height -= 2; break;
						case TabAlign.Bottom:	r.Height -= 2; break;
						case TabAlign.Left:		r.X += 2; r.Width -= 2; break;
						case TabAlign.Right:	r.Width -= 2; break;
					}
				}

				using( Brush brush = new SolidBrush( bSelected ? tab.m_TabPage.BackColor : m_TabColor ) )
					g.FillRectangle( brush, r );

				// After this shrink, Right and Bottom are the last pixels inside the fill.
				r.Width -= 1;
				r.Height -= 1;
				// The edge that faces the page is left undrawn, so the tab opens into its page.
				switch( align )
				{
					case TabAlign.Top:
						g.DrawLine( light, r.Left, r.Bottom, r.Left, r.Top );
						g.DrawLine( light, r.Left, r.Top, r.Right, r.Top );
						g.DrawLine( dark, r.Right, r.Top, r.Right, r.Bottom );
						break;
					case TabAlign.Bottom:
						g.DrawLine( light, r.Left, r.Top, r.Left, r.Bottom );
						g.DrawLine( dark, r.Left, r.Bottom, r.Right, r.Bottom );
						g.DrawLine( dark, r.Right, r.Bottom, r.Right, r.Top );
						break;
					case TabAlign.Left:
						g.DrawLine( light, r.Right, r.Top, r.Left, r.Top );
						g.DrawLine( light, r.Left, r.Top, r.Left, r.Bottom );
						g.DrawLine( dark, r.Left, r.Bottom, r.Right, r.Bottom );
						break;
					case TabAlign.Right:
						g.DrawLine( light, r.Left, r.Top, r.Right, r.Top );
						g.DrawLine( dark, r.Right, r.Top, r.Right, r.Bottom );
						g.DrawLine( dark, r.Right, r.Bottom, r.Left, r.Bottom );
						break;
				}

				using( Brush textBrush = new SolidBrush( this.ForeColor ) )
					g.DrawString( tab.m_TabPage.Caption, this.Font, textBrush, r, format );
			}
			format.Dispose();
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );
			if( e.Button != MouseButtons.Left )
				return;

			NTab	tab = HitTest( new Point( e.X, e.Y ) );
			if( tab != null )
			{
				SetSelected( tab );
				m_DragTab = tab;
			}
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			NTab	tab = HitTest( new Point( e.X, e.Y ) );

			// dragging a tab over another one moves it to that place
			if( m_bAllowTabReorder && m_DragTab != null && tab != null && tab != m_DragTab && e.Button == MouseButtons.Left )
			{
				// The dragged tab takes the index of the tab under the pointer, and the rectangles
				// are rebuilt at once so the next move is tested against the new order.
				m_arrTabs.SetIndex( m_DragTab, m_arrTabs.IndexOf( tab ) );
				ArrangeTabs();
			}

			if( m_bShowToolTips && tab != m_ToolTipTab )
			{
				m_ToolTipTab = tab;
				// Off the tabs the tooltip text is cleared.
				m_ToolTip.SetToolTip( this, tab == null ? null : tab.m_TabPage.Caption );
			}
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );
			m_DragTab = null;
		}
	}
}
