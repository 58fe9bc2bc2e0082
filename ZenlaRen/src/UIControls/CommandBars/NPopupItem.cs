using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.CommandBars
{
	// ---------------------------------
	// NPopupItem
	// ---------------------------------
	/// <summary>
	/// An owner-drawn line of an NPopupMenu: a check column followed by the item's text. Derived
	/// items draw other samples by overriding MeasureItem and DrawItem.
	/// </summary>
	[ToolboxItem(false)]
	public class NPopupItem
	{
		// ---------------
		// fields
		// ---------------
		protected internal Rectangle	m_Bounds;	// in popup client coordinates
		protected internal NPopupMenu	m_Parent;
		internal string					m_Text;
		internal bool					m_bChecked;
		internal object					m_Param;

		// ---------------
		// constructor
		// ---------------
		public NPopupItem()
		{
			m_Text = "";
		}

		// ---------------
		// drawing
		// ---------------
		internal void Measure( Graphics g )
		{
			MeasureItem( g );
		}

		internal void Draw( Graphics g )
		{
			DrawItem( g );
		}

		/// <summary>
		/// Sets the size of m_Bounds; the popup places the item.
		/// </summary>
		protected virtual void MeasureItem( Graphics g )
		{
			int	iCheckSize = SystemInformation.MenuCheckSize.Width;
			Size	text = TextRenderer.MeasureText( g, m_Text, SystemInformation.MenuFont );
			m_Bounds.Size = new Size( iCheckSize + 10 + text.Width + 10, Math.Max( SystemInformation.MenuHeight, text.Height + 4 ) );
		}

		protected virtual void DrawItem( Graphics g )
		{
			bool	bSelected = this == m_Parent.SelectedItem;
			using( Brush back = new SolidBrush( bSelected ? SystemColors.Highlight : Parent.BackColor ) )
				g.FillRectangle( back, m_Bounds );

			Rectangle	rText = m_Bounds;
			int			iLeft = SystemInformation.MenuCheckSize.Width + 10;
			rText.X += iLeft;
			rText.Width -= iLeft;
			TextRenderer.DrawText( g, m_Text, SystemInformation.MenuFont, rText,
				bSelected ? SystemColors.HighlightText : SystemColors.MenuText,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine );

			DrawGlyph( g );
		}

		/// <summary>
		/// Draws the check mark of a checked item in the check column.
		/// </summary>
		protected virtual void DrawGlyph( Graphics g )
		{
			if( !m_bChecked )
				return;

			Size		check = SystemInformation.MenuCheckSize;
			Rectangle	r = new Rectangle( m_Bounds.Left + 3, m_Bounds.Top + ( m_Bounds.Height - check.Height ) / 2, check.Width, check.Height );
			ControlPaint.DrawMenuGlyph( g, r, MenuGlyph.Checkmark );
		}

		// ---------------
		// properties
		// ---------------
		public Rectangle Bounds
		{
			get{return m_Bounds;}
		}

		public Control Parent
		{
			get{return m_Parent;}
		}

		public string Text
		{
			get{return m_Text;}
			set{m_Text = value == null ? "" : value;}
		}

		public bool Checked
		{
			get{return m_bChecked;}
			set{m_bChecked = value;}
		}

		/// <summary>
		/// The value the item stands for (a pen item: its DashStyle).
		/// </summary>
		public object Param
		{
			get{return m_Param;}
			set{m_Param = value;}
		}
	}

	// ---------------------------------
	// NPopupMenu
	// ---------------------------------
	/// <summary>
	/// Stacks popup items, marks the one under the mouse as selected and reports the clicked one.
	/// </summary>
	[ToolboxItem(false)]
	public class NPopupMenu : Control
	{
		public event EventHandler ItemClick;

		internal ArrayList		m_arrItems;
		internal NPopupItem		m_SelectedItem;

		public NPopupMenu()
		{
			this.SetStyle(ControlStyles.UserPaint , true);
			this.SetStyle(ControlStyles.DoubleBuffer , true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.BackColor = SystemColors.Menu;
			m_arrItems = new ArrayList();
		}

		/// <summary>
		/// Adds the item below the others; all items take the width of the widest.
		/// </summary>
		public void AddItem( NPopupItem item )
		{
			item.m_Parent = this;
			m_arrItems.Add( item );

			int	iWidth = 0;
			int	iTop = 1;
			using( Bitmap bmp = new Bitmap( 1, 1 ) )
			using( Graphics g = Graphics.FromImage( bmp ) )
			{
				foreach( NPopupItem it in m_arrItems )
				{
					it.Measure( g );
					it.m_Bounds.Location = new Point( 1, iTop );
					iTop += it.m_Bounds.Height;
					iWidth = Math.Max( iWidth, it.m_Bounds.Width );
				}
			}
			foreach( NPopupItem it in m_arrItems )
				it.m_Bounds.Width = iWidth;

			this.Size = new Size( iWidth + 2, iTop + 1 );
			Invalidate();
		}

		public NPopupItem SelectedItem
		{
			get{return m_SelectedItem;}
		}

		private NPopupItem HitTest( Point pt )
		{
			foreach( NPopupItem item in m_arrItems )
			{
				if( item.m_Bounds.Contains( pt ) )
					return	item;
			}
			return	null;
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			e.Graphics.Clear( this.BackColor );
			foreach( NPopupItem item in m_arrItems )
				item.Draw( e.Graphics );
			e.Graphics.DrawRectangle( SystemPens.ControlDark, 0, 0, this.Width - 1, this.Height - 1 );
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			NPopupItem	item = HitTest( new Point( e.X, e.Y ) );
			if( item != m_SelectedItem )
			{
				m_SelectedItem = item;
				Invalidate();
			}
		}

		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			m_SelectedItem = null;
			Invalidate();
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );
			NPopupItem	item = HitTest( new Point( e.X, e.Y ) );
			if( item != null && ItemClick != null )
				ItemClick( item, EventArgs.Empty );
		}
	}
}
