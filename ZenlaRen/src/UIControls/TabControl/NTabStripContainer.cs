using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.TabControl
{
	// --------------------------------
	// NTabStripContainer
	// --------------------------------
	/// <summary>
	/// Holds the tab strip and, at its end, the scroll and close buttons. The strip can be longer
	/// than the container; the scroll buttons move it one tab at a time.
	/// </summary>
	[ToolboxItem(false)]
	internal class NTabStripContainer : Control
	{
		// ---------------
		// fields
		// ---------------
		internal NTabStrip	m_Strip;
		internal Panel		m_ButtonsPanel;
		internal Control	m_ButtonScrollLeft;
		internal Control	m_ButtonScrollRight;
		internal Control	m_ButtonClose;
		internal Size		m_ButtonSize;
		internal bool		m_bHasArrows;
		internal bool		m_bHasClose;

		// ---------------
		// constructor
		// ---------------
		internal NTabStripContainer()
		{
			m_ButtonSize = new Size( 10, 10 );
			m_bHasArrows = true;
			m_bHasClose = false;

			m_Strip = new NTabStrip();
			m_Strip.Parent = this;

			m_ButtonsPanel = new Panel();
			m_ButtonsPanel.Parent = this;
			// the strip may run on below the buttons
			m_ButtonsPanel.BringToFront();

			m_ButtonScrollLeft = new NTabButton( TabButtonStyle.LeftScroll );
			m_ButtonScrollLeft.Click += new EventHandler( ButtonScrollLeft_Click );
			m_ButtonScrollRight = new NTabButton( TabButtonStyle.RightScroll );
			m_ButtonScrollRight.Click += new EventHandler( ButtonScrollRight_Click );
			m_ButtonClose = new NTabButton( TabButtonStyle.Close );
			m_ButtonClose.Click += new EventHandler( ButtonClose_Click );
		}

		// ---------------
		// helpers
		// ---------------
		private bool Vertical
		{
			get{return m_Strip.Vertical;}
		}

		// length of the part of the strip that shows
		internal int VisibleLength
		{
			get{return Vertical ? this.Height - m_ButtonsPanel.Height : this.Width - m_ButtonsPanel.Width;}
		}

		private int StripOffset
		{
			get{return Vertical ? -m_Strip.Top : -m_Strip.Left;}
			set{m_Strip.Location = Vertical ? new Point( 0, -value ) : new Point( -value, 0 );}
		}

		// ---------------------------------
		// puts the wanted buttons at the end and gives the rest to the strip
		// ---------------------------------
		internal void UpdateTabStripContainer()
		{
			m_ButtonsPanel.Controls.Clear();
			if( m_bHasArrows )
			{
				m_ButtonsPanel.Controls.Add( m_ButtonScrollLeft );
				m_ButtonsPanel.Controls.Add( m_ButtonScrollRight );
			}
			if( m_bHasClose )
				m_ButtonsPanel.Controls.Add( m_ButtonClose );

			int	iCount = m_ButtonsPanel.Controls.Count;
			int	iLength = iCount == 0 ? 0 : iCount * ( m_ButtonSize.Width + 2 ) + 2;
			bool	bVertical = Vertical;

			if( bVertical )
			{
				m_ButtonsPanel.Bounds = new Rectangle( 0, this.Height - iLength, this.Width, iLength );
				m_Strip.Width = this.Width;
			}
			else
			{
				m_ButtonsPanel.Bounds = new Rectangle( this.Width - iLength, 0, iLength, this.Height );
				m_Strip.Height = this.Height;
			}

			for( int ix = 0; ix < iCount; ix++ )
			{
				Control	button = m_ButtonsPanel.Controls[ix];
				int		iAt = 2 + ix * ( m_ButtonSize.Width + 2 );
				button.Size = m_ButtonSize;
				button.Location = bVertical
					? new Point( ( this.Width - m_ButtonSize.Width ) / 2, iAt )
					: new Point( iAt, ( this.Height - m_ButtonSize.Height ) / 2 );
			}

			m_Strip.ArrangeTabs();
			// a grown container may show the end of the strip with empty space after it
			StripOffset = Math.Max( 0, Math.Min( StripOffset, ( bVertical ? m_Strip.Height : m_Strip.Width ) - VisibleLength ) );
			UpdateButtonsState();
		}

		// ---------------------------------
		// enables the buttons that can do something
		// ---------------------------------
		internal void UpdateButtonsState()
		{
			int	iStripLength = Vertical ? m_Strip.Height : m_Strip.Width;

			m_ButtonScrollLeft.Enabled = StripOffset > 0;
			m_ButtonScrollRight.Enabled = iStripLength - StripOffset > VisibleLength;
			m_ButtonClose.Enabled = m_Strip.m_SelectedTab != null;
		}

		// ---------------------------------
		// scrolls the strip so that the given tab rectangle shows
		// ---------------------------------
		internal void ScrollIntoView( Rectangle rect )
		{
			int	iStart = Vertical ? rect.Top : rect.Left;
			int	iEnd = Vertical ? rect.Bottom : rect.Right;
			int	iOffset = StripOffset;

			if( iEnd - iOffset > VisibleLength )
				iOffset = iEnd - VisibleLength;
			if( iStart < iOffset )
				iOffset = iStart;

			StripOffset = Math.Max( 0, iOffset );
			UpdateButtonsState();
		}

		// ---------------
		// event handlers
		// ---------------
		private void ButtonScrollLeft_Click( object sender, EventArgs e )
		{
			// back to the start of the last tab before the current offset
			int	iOffset = 0;
			foreach( NTab tab in m_Strip.m_arrTabs )
			{
				int	iStart = Vertical ? tab.m_Rect.Top : tab.m_Rect.Left;
				if( iStart < StripOffset )
					iOffset = iStart;
			}
			StripOffset = iOffset;
			UpdateButtonsState();
		}

		private void ButtonScrollRight_Click( object sender, EventArgs e )
		{
			// on to the start of the next tab, no further than the end of the strip
			int	iMax = ( Vertical ? m_Strip.Height : m_Strip.Width ) - VisibleLength;
			foreach( NTab tab in m_Strip.m_arrTabs )
			{
				int	iStart = Vertical ? tab.m_Rect.Top : tab.m_Rect.Left;
				if( iStart > StripOffset )
				{
					StripOffset = Math.Min( iStart, iMax );
					break;
				}
			}
			UpdateButtonsState();
		}

		private void ButtonClose_Click( object sender, EventArgs e )
		{
			// closing the selected page takes it out of the tab control
			if( m_Strip.m_SelectedTab == null )
				return;
			NTabPage	page = m_Strip.m_SelectedTab.m_TabPage;
			if( page.Parent != null )
				page.Parent.Controls.Remove( page );
		}
	}

	// --------------------------------
	// NTabButton
	// --------------------------------
	/// <summary>
	/// Flat button of the tab strip that draws its scroll arrow or close cross.
	/// </summary>
	[ToolboxItem(false)]
	internal class NTabButton : Control
	{
		internal TabButtonStyle	m_Style;
		private bool			m_bPressed;

		internal NTabButton( TabButtonStyle style )
		{
			m_Style = style;
			this.SetStyle(ControlStyles.UserPaint , true);
			this.SetStyle(ControlStyles.DoubleBuffer , true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.Selectable, false);
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics	g = e.Graphics;
			Rectangle	r = new Rectangle( 0, 0, this.Width - 1, this.Height - 1 );
			g.Clear( this.BackColor );
			g.DrawRectangle( m_bPressed ? SystemPens.ControlDarkDark : SystemPens.ControlDark, r );

			Pen		pen = this.Enabled ? SystemPens.ControlText : SystemPens.GrayText;
			int		cx = r.Width / 2;
			int		cy = r.Height / 2;
			int		d = Math.Max( 1, Math.Min( r.Width, r.Height ) / 4 );

			switch( m_Style )
			{
				case TabButtonStyle.LeftScroll:
					g.FillPolygon( pen.Brush, new Point[] { new Point( cx - d, cy ), new Point( cx + d, cy - d ), new Point( cx + d, cy + d ) } );
					break;
				case TabButtonStyle.RightScroll:
					g.FillPolygon( pen.Brush, new Point[] { new Point( cx + d, cy ), new Point( cx - d, cy - d ), new Point( cx - d, cy + d ) } );
					break;
				case TabButtonStyle.Close:
					g.DrawLine( pen, cx - d, cy - d, cx + d, cy + d );
					g.DrawLine( pen, cx - d, cy + d, cx + d, cy - d );
					break;
			}
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			m_bPressed = true;
			Invalidate();
			base.OnMouseDown( e );
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			m_bPressed = false;
			Invalidate();
			base.OnMouseUp( e );
		}

		protected override void OnEnabledChanged( EventArgs e )
		{
			Invalidate();
			base.OnEnabledChanged( e );
		}
	}
}
