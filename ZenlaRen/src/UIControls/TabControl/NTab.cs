using System.Drawing;

namespace ZenlaRen.UIControls.TabControl
{
	// --------------------------------
	// NTab
	// --------------------------------
	/// <summary>
	/// The tab of one page inside the tab strip.
	/// </summary>
	internal class NTab
	{
		// ---------------
		// fields
		// ---------------
		internal NTabPage	m_TabPage;
		internal NTabStrip	m_Strip;
		internal Rectangle	m_Rect;			// bounds inside the strip, set by ArrangeTabs

		// ---------------
		// constructor
		// ---------------
		internal NTab( NTabPage page, NTabStrip strip )
		{
			m_TabPage = page;
			m_Strip = strip;
		}
	}
}
