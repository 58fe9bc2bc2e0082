/*
 * Button control that paints a bordered swatch of its current colour inside its face and, when
 * clicked, opens the standard colour dialog seeded with that colour, keeping the choice only on
 * OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// A button showing a colour swatch; clicking it lets the user pick another colour.
	/// </summary>
	public class NColorButton : Button
	{
		Color m_Color = Color.Black;

		public NColorButton()
		{
		}

		[Category("Appearance"), Description("The colour shown and picked by the button.")]
		public Color Color
		{
			get { return m_Color; }
			set
			{
				m_Color = value;
				// Repaints so the swatch shows the new value at once.
				Invalidate();
			}
		}

		protected override void OnClick(EventArgs e)
		{
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = m_Color;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					Color = dialog.Color;
			}
			// Runs after the dialog closes, so Click handlers already see the newly picked colour.
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle swatch = ClientRectangle;
			// A 5-pixel inset on every side; a button too small to leave any area draws no swatch.
			swatch.Inflate(-5, -5);
			if (swatch.Width <= 0 || swatch.Height <= 0)
				return;
			using (Brush brush = new SolidBrush(m_Color))
				e.Graphics.FillRectangle(brush, swatch);
			e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, swatch);
		}
	}
}
