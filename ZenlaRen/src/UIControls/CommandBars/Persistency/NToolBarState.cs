/*
 * Snapshot of a toolbar for saving. It copies the button size, text, visibility and
 * default-toolbar flag from an NToolBar. It also wraps each of the toolbar's buttons in an
 * NToolBarButtonState, kept in m_arrButtons in the same order as m_Buttons.
 */
using System;
using System.Collections;
using System.Drawing;


namespace ZenlaRen.UIControls.CommandBars.Persistency
{
	// -------------------
	// ToolBarState
	// -------------------
	[Serializable()]
	internal class NToolBarState
	{	
		// array to contain a set of button states
		internal ArrayList m_arrButtons;
		internal Size		m_ButtonSize;
		internal string		m_Text;
		internal bool		m_bVisible;
		internal bool		m_bDefaultToolBar;
		
		internal NToolBarState(NToolBar tb)
		{							
			m_arrButtons = new ArrayList();
			
			m_ButtonSize = tb.m_ButtonSize;
			m_Text = tb.m_Text;
			m_bVisible = tb.Visible;
			m_bDefaultToolBar = tb.m_bDefaultToolBar;

			NToolBarButtonState bs;

			foreach(NToolBarButton btnInfo in tb.m_Buttons)
			{
				bs = new NToolBarButtonState(btnInfo);
				m_arrButtons.Add(bs);
			}
		}
	}
}
