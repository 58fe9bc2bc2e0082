/*
 * Draws a popup menu entry that shows a sample line in place of text, dashed in the style held in
 * Param. The entry measures eight check-mark widths wide and two pixels taller than the system
 * menu height. Drawing first erases the outline in the parent's back color and outlines the entry
 * in the highlight color while it is the selected item. It then draws a 2-pixel line through the
 * middle, followed by the glyph.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.CommandBars
{
	[ToolboxItem(false)]
	[EditorBrowsable( EditorBrowsableState.Never)]
	public class NPenPopupItem : NPopupItem
	{
		public NPenPopupItem()
		{
		}

		protected override void MeasureItem( Graphics g)
		{
			int	iCheckSize = SystemInformation.MenuCheckSize.Width;
			int	iHeight = SystemInformation.MenuHeight + 2;
			m_Bounds.Size = new Size( 8 * iCheckSize, iHeight );
		}
		protected override void DrawItem( Graphics g)
		{
			bool	bSelected = this == m_Parent.SelectedItem;
			// With a 16-pixel check mark the line starts at x = 26 and ends 10 pixels short of the
			// item width.
			int	iLeft = SystemInformation.MenuCheckSize.Width + 10;
			
			Rectangle	rcBound = new Rectangle( iLeft, m_Bounds.Top, 
				m_Bounds.Width-iLeft-10, m_Bounds.Height );

			Pen pen = new Pen( SystemColors.WindowText,2);
			pen.DashStyle = (DashStyle) Param;
			
			Rectangle rBound = this.Bounds;
			rBound.Width -= 1;
			rBound.Height -= 1;		// make sure it's drawn in our space
			g.DrawRectangle(new Pen( Parent.BackColor ),rBound);

			if(bSelected)
			{
				pen.Color = SystemColors.Highlight;
				g.DrawRectangle(SystemPens.Highlight,rBound);
			}

			// Draw line
			g.DrawLine( pen, rcBound.Left, rcBound.Top+rcBound.Height/2,rcBound.Right,rcBound.Top+rcBound.Height/2);

			// We don't draw an image, we draw a check!
			DrawGlyph( g);
		}
	}
}
