/*
 * Owner-drawn menu item: with OwnerDraw set, Windows Forms asks it to measure and paint itself.
 * The text "-" turns it into a flat separator line instead of a text line. Param holds any object
 * the caller attaches.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.Menus
{
	// ---------------------------------
	// NOwnerDrawMenuItem
	// ---------------------------------
	/// <summary>
	/// Menu item that draws itself in the library's flat style ("-" is a separator) and carries
	/// the object it stands for in Param.
	/// </summary>
	[ToolboxItem(false)]
	public class NOwnerDrawMenuItem : MenuItem
	{
		private object	m_Param;

		public NOwnerDrawMenuItem( string text ) : base( text )
		{
			this.OwnerDraw = true;
		}

		public object Param
		{
			get{return m_Param;}
			set{m_Param = value;}
		}

		protected override void OnMeasureItem( MeasureItemEventArgs e )
		{
			base.OnMeasureItem( e );
			// A separator gets a fixed height of 8 pixels and keeps the width from the base
			// measurement.
			if( this.Text == "-" )
			{
				e.ItemHeight = 8;
				return;
			}
			Size	text = TextRenderer.MeasureText( this.Text, SystemInformation.MenuFont );
			// The width is the check column, 10 pixels, the text, then 10 pixels: a 13-pixel check
			// and 60-pixel text give 93.
			e.ItemWidth = SystemInformation.MenuCheckSize.Width + 10 + text.Width + 10;
			e.ItemHeight = System.Math.Max( SystemInformation.MenuHeight, text.Height + 4 );
		}

		protected override void OnDrawItem( DrawItemEventArgs e )
		{
			base.OnDrawItem( e );
			Graphics	g = e.Graphics;
			Rectangle	r = e.Bounds;
			bool		bSelected = ( e.State & DrawItemState.Selected ) != 0;

			g.FillRectangle( bSelected ? SystemBrushes.Highlight : SystemBrushes.Menu, r );
			if( this.Text == "-" )
			{
				// A dark line with a light line right under it, at mid-height, gives the etched
				// separator.
				int	y = r.Top + r.Height / 2;
				g.DrawLine( SystemPens.ControlDark, r.Left + 2, y, r.Right - 2, y );
				g.DrawLine( SystemPens.ControlLightLight, r.Left + 2, y + 1, r.Right - 2, y + 1 );
				return;
			}

			int		iCheck = SystemInformation.MenuCheckSize.Width;
			if( this.Checked )
				ControlPaint.DrawMenuGlyph( g, new Rectangle( r.Left + 3, r.Top + ( r.Height - iCheck ) / 2, iCheck, iCheck ), MenuGlyph.Checkmark );

			// The text starts after the check column plus 10 pixels, the same offset OnMeasureItem
			// reserved.
			Rectangle	rText = new Rectangle( r.Left + iCheck + 10, r.Top, r.Width - iCheck - 10, r.Height );
			// A disabled item stays gray even while highlighted.
			Color		color = !this.Enabled ? SystemColors.GrayText : bSelected ? SystemColors.HighlightText : SystemColors.MenuText;
			TextRenderer.DrawText( g, this.Text, SystemInformation.MenuFont, rText, color,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine );
		}
	}
}
