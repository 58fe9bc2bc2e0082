using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.CommandBars
{
	// ---------------------------------
	// NToolBar
	// ---------------------------------
	/// <summary>
	/// A tool bar inside a command bar row: a gripper followed by its buttons, laid out along the
	/// row (left to right, or top to bottom in a vertical row). The bar sizes itself to its buttons.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(ZenlaRen.UIControls.Designers.NToolBarDesigner))]
	public class NToolBar : Control
	{
		// ---------------
		// fields
		// ---------------
		internal NToolBarButtonCollection	m_Buttons;
		internal Size						m_ButtonSize;
		internal string						m_Text;
		internal bool						m_bDefaultToolBar;

		internal NToolBarButton				m_HotButton;		// button under the mouse
		internal NToolBarButton				m_PressedButton;	// button the mouse went down on
		internal NToolBarButton				m_SelectedButton;	// button selected in the designer

		internal const int	GripperSize = 7;
		internal const int	BarMargin = 2;

		// ---------------
		// constructor
		// ---------------
		public NToolBar()
		{
			this.SetStyle(ControlStyles.UserPaint , true);
			this.SetStyle(ControlStyles.DoubleBuffer , true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			m_ButtonSize = new Size( 23, 22 );
			m_Text = "";
			m_Buttons = new NToolBarButtonCollection( this );
			ArrangeButtons();
		}

		// ---------------
		// methods
		// ---------------
		internal bool Vertical
		{
			get
			{
				NCommandBarRow	row = this.Parent as NCommandBarRow;
				return	row != null && row.m_Layout == RowLayout.Vertical;
			}
		}

		internal bool DesignTime
		{
			get{return this.Site != null && this.Site.DesignMode;}
		}

		/// <summary>
		/// Gives each button its rectangle (hosted controls are moved there) and sizes the bar.
		/// </summary>
		internal void ArrangeButtons()
		{
			bool	bVertical = Vertical;
			int		iPos = GripperSize + BarMargin;
			int		iThickness = bVertical ? m_ButtonSize.Width : m_ButtonSize.Height;

			foreach( NToolBarButton button in m_Buttons )
			{
				Size	size = button.GetSize( m_ButtonSize, bVertical );
				button.m_Rect = bVertical
					? new Rectangle( BarMargin, iPos, size.Width, size.Height )
					: new Rectangle( iPos, BarMargin, size.Width, size.Height );
				if( button.m_Control != null && button.m_Style == NToolBarButtonStyle.Control )
					button.m_Control.Bounds = button.m_Rect;

				iPos += bVertical ? size.Height : size.Width;
				iThickness = Math.Max( iThickness, bVertical ? size.Width : size.Height );
			}

			iPos += BarMargin;
			iThickness += 2 * BarMargin;
			this.Size = bVertical ? new Size( iThickness, iPos ) : new Size( iPos, iThickness );
			Invalidate();
		}

		/// <summary>
		/// Looks up which button the designer has selected and repaints.
		/// </summary>
		internal void SelectedButtonChanged()
		{
			m_SelectedButton = null;
			foreach( NToolBarButton button in m_Buttons )
			{
				ISelectionService	service = button.Site == null ? null : (ISelectionService) button.Site.GetService( typeof(ISelectionService) );
				if( service != null && service.GetComponentSelected( button ) )
				{
					m_SelectedButton = button;
					break;
				}
			}
			Invalidate();
		}

		private NToolBarButton HitTest( Point pt )
		{
			foreach( NToolBarButton button in m_Buttons )
			{
				if( button.Rectangle.Contains( pt ) )
					return	button;
			}
			return	null;
		}

		public override string ToString()
		{
			return	m_Text;
		}

		// ---------------
		// overrides
		// ---------------
		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics	g = e.Graphics;
			g.Clear( this.BackColor );

			// gripper: two etched lines across the bar
			for( int ix = 0; ix < 2; ix++ )
			{
				int	iAt = 2 + ix * 3;
				if( Vertical )
				{
					g.DrawLine( SystemPens.ControlLightLight, BarMargin, iAt, this.Width - BarMargin - 1, iAt );
					g.DrawLine( SystemPens.ControlDark, BarMargin, iAt + 1, this.Width - BarMargin - 1, iAt + 1 );
				}
				else
				{
					g.DrawLine( SystemPens.ControlLightLight, iAt, BarMargin, iAt, this.Height - BarMargin - 1 );
					g.DrawLine( SystemPens.ControlDark, iAt + 1, BarMargin, iAt + 1, this.Height - BarMargin - 1 );
				}
			}

			foreach( NToolBarButton button in m_Buttons )
				button.DrawButton( g );
		}

		protected override void OnParentChanged( EventArgs e )
		{
			base.OnParentChanged( e );
			// the row decides the direction
			ArrangeButtons();
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );
			NToolBarButton	button = HitTest( new Point( e.X, e.Y ) );
			if( button != m_HotButton )
			{
				m_HotButton = button;
				Invalidate();
			}
		}

		protected override void OnMouseLeave( EventArgs e )
		{
			base.OnMouseLeave( e );
			m_HotButton = null;
			Invalidate();
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );
			if( e.Button != MouseButtons.Left )
				return;
			m_PressedButton = HitTest( new Point( e.X, e.Y ) );
			m_HotButton = m_PressedButton;
			Invalidate();
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			base.OnMouseUp( e );
			NToolBarButton	pressed = m_PressedButton;
			m_PressedButton = null;
			Invalidate();

			// a click is a press and a release on the same button
			if( pressed != null && pressed == HitTest( new Point( e.X, e.Y ) ) )
				pressed.PerformClick();
		}

		// ---------------
		// properties
		// ---------------
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public NToolBarButtonCollection Buttons
		{
			get{return m_Buttons;}
		}

		/// <summary>
		/// The tool bar's name; the command bar finds tool bars by it and lists it in its menu.
		/// </summary>
		public override string Text
		{
			get{return m_Text;}
			set
			{
				m_Text = value == null ? "" : value;
				base.Text = m_Text;
			}
		}
	}
}
