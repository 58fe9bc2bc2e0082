using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.CommandBars
{
	// ---------------------------------
	// NToolBarButton
	// ---------------------------------
	/// <summary>
	/// A button of an NToolBar: push, toggle or drop-down button, separator, or a place for a
	/// hosted control. The tool bar gives it its rectangle and draws it.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class NToolBarButton : Component
	{
		// ---------------
		// events
		// ---------------
		public event EventHandler Click;

		// ---------------
		// fields
		// ---------------
		internal NToolBar				m_Parent;
		internal NToolBarButtonStyle	m_Style;
		internal NCommand				m_Command;
		internal Control				m_Control;
		internal string					m_Text;
		internal bool					m_bEnabled;
		internal bool					m_bPushed;
		internal Rectangle				m_Rect;

		internal const int	SeparatorWidth = 6;
		internal const int	DropDownArrowWidth = 10;

		// ---------------
		// constructor
		// ---------------
		public NToolBarButton()
		{
			m_Style = NToolBarButtonStyle.Push;
			m_Text = "";
			m_bEnabled = true;
		}

		// ---------------
		// methods
		// ---------------
		/// <summary>
		/// Takes text, enabled and checked state from the command.
		/// </summary>
		internal void UpdateFromCommand()
		{
			if( m_Command == null )
				return;

			m_Text = m_Command.Text == null ? "" : m_Command.Text;
			m_bEnabled = m_Command.Enabled;
			if( m_Command.CommandType != NCommandType.Method )
				m_bPushed = m_Command.Checked;

			if( m_Parent != null )
				m_Parent.ArrangeButtons();
		}

		/// <summary>
		/// What a click on the button does: runs its command or flips a toggle button, then
		/// raises Click.
		/// </summary>
		public void PerformClick()
		{
			if( !m_bEnabled || m_Style == NToolBarButtonStyle.Separator || m_Style == NToolBarButtonStyle.Control )
				return;

			if( m_Command != null )
			{
				m_Command.Execute();
				UpdateFromCommand();
			}
			else if( m_Style == NToolBarButtonStyle.Toggle )
				m_bPushed = !m_bPushed;

			if( m_Parent != null )
				m_Parent.Invalidate();
			if( Click != null )
				Click( this, EventArgs.Empty );
		}

		/// <summary>
		/// Size the button takes in a bar with the given button size.
		/// </summary>
		internal Size GetSize( Size buttonSize, bool vertical )
		{
			switch( m_Style )
			{
				case NToolBarButtonStyle.Separator:
					return	vertical ? new Size( buttonSize.Width, SeparatorWidth ) : new Size( SeparatorWidth, buttonSize.Height );
				case NToolBarButtonStyle.Control:
					return	m_Control == null ? Size.Empty : m_Control.Size;
			}

			int	iWidth = buttonSize.Width;
			if( m_Text.Length > 0 )
				iWidth = Math.Max( iWidth, TextRenderer.MeasureText( m_Text, SystemInformation.MenuFont ).Width + 8 );
			if( m_Style == NToolBarButtonStyle.DropDown )
				iWidth += DropDownArrowWidth;
			return	new Size( iWidth, buttonSize.Height );
		}

		internal void DrawButton( Graphics g )
		{
			Rectangle	r = m_Rect;
			if( r.Width <= 0 || r.Height <= 0 )
				return;

			switch( m_Style )
			{
				case NToolBarButtonStyle.Control:
					// the hosted control draws itself
					break;
				case NToolBarButtonStyle.Separator:
					if( r.Width <= r.Height )
					{
						int	x = r.Left + r.Width / 2;
						g.DrawLine( SystemPens.ControlDark, x - 1, r.Top + 2, x - 1, r.Bottom - 3 );
						g.DrawLine( SystemPens.ControlLightLight, x, r.Top + 2, x, r.Bottom - 3 );
					}
					else
					{
						int	y = r.Top + r.Height / 2;
						g.DrawLine( SystemPens.ControlDark, r.Left + 2, y - 1, r.Right - 3, y - 1 );
						g.DrawLine( SystemPens.ControlLightLight, r.Left + 2, y, r.Right - 3, y );
					}
					break;
				default:
					bool	bHot = m_Parent != null && m_Parent.m_HotButton == this;
					bool	bPressed = m_bPushed || ( m_Parent != null && m_Parent.m_PressedButton == this && bHot );

					if( m_bPushed )
						g.FillRectangle( SystemBrushes.ControlLightLight, r );
					if( bPressed && m_bEnabled )
						ControlPaint.DrawBorder3D( g, r, Border3DStyle.SunkenOuter );
					else if( bHot && m_bEnabled )
						ControlPaint.DrawBorder3D( g, r, Border3DStyle.RaisedInner );

					Rectangle	rText = r;
					if( m_Style == NToolBarButtonStyle.DropDown )
					{
						rText.Width -= DropDownArrowWidth;
						int	cx = rText.Right + DropDownArrowWidth / 2;
						int	cy = r.Top + r.Height / 2;
						g.FillPolygon( m_bEnabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
							new Point[] { new Point( cx - 3, cy - 1 ), new Point( cx + 3, cy - 1 ), new Point( cx, cy + 2 ) } );
					}
					TextRenderer.DrawText( g, m_Text, SystemInformation.MenuFont, rText,
						m_bEnabled ? SystemColors.ControlText : SystemColors.GrayText,
						TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine );
					break;
			}

			// the button picked in the designer gets a dotted frame
			if( m_Parent != null && m_Parent.m_SelectedButton == this )
				ControlPaint.DrawFocusRectangle( g, r );
		}

		// ---------------
		// properties
		// ---------------
		[DefaultValue(NToolBarButtonStyle.Push)]
		public NToolBarButtonStyle Style
		{
			get{return m_Style;}
			set
			{
				m_Style = value;
				if( m_Parent != null )
					m_Parent.ArrangeButtons();
			}
		}

		[DefaultValue("")]
		public string Text
		{
			get{return m_Text;}
			set
			{
				m_Text = value == null ? "" : value;
				if( m_Parent != null )
					m_Parent.ArrangeButtons();
			}
		}

		[Browsable(false)]
		public bool Pushed
		{
			get{return m_bPushed;}
		}

		[DefaultValue(null)]
		public NCommand Command
		{
			get{return m_Command;}
			set
			{
				m_Command = value;
				UpdateFromCommand();
			}
		}

		/// <summary>
		/// The control hosted by a button of style Control; it becomes a child of the tool bar.
		/// </summary>
		[DefaultValue(null)]
		public Control Control
		{
			get{return m_Control;}
			set
			{
				if( m_Parent != null && m_Control != null )
					m_Parent.Controls.Remove( m_Control );
				m_Control = value;
				if( m_Parent != null )
				{
					if( m_Control != null )
						m_Parent.Controls.Add( m_Control );
					m_Parent.ArrangeButtons();
				}
			}
		}

		/// <summary>
		/// The button's bounds in tool bar client coordinates.
		/// </summary>
		[Browsable(false)]
		public Rectangle Rectangle
		{
			get{return m_Rect;}
		}
	}
}
