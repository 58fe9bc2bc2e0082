/*
 * Paints a color panel whose fill switches between a checked and an unchecked color by selection
 * state, set just before the base class paints.
 */
using System.Drawing;

namespace ZenlaRen.Standard
{
	internal class NStateColorPanel : NColorPanel
	{
		/// <summary>
		/// The base panel starts with the checked color.
		/// </summary>
		public NStateColorPanel(NImageSelector imageSelector, Color colorChecked, Color colorUnchecked, int nDistanceFromBorder  )
		: base(imageSelector,colorChecked,nDistanceFromBorder)
		{
			m_ColorChecked = colorChecked;
			m_ColorUnchecked = colorUnchecked;
		}

		Color m_ColorChecked;
		Color m_ColorUnchecked;

		#region Overrides 
		public override void OnPanelPaintContents(System.Drawing.Graphics graphics)
		{					
			// Both psTrackSelected and psSelected count as checked, and every other state uses the
			// unchecked color.
			if (PanelState == PanelState.psTrackSelected || PanelState == PanelState.psSelected)
				m_Color = m_ColorChecked;
			else
				m_Color = m_ColorUnchecked;
			base.OnPanelPaintContents (graphics);
		}
		#endregion
	}
}
