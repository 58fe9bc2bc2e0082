using System;
using System.Windows.Forms;


namespace ZenlaRen.UIControls.CommandBars.Persistency
{
	// -------------------
	// ToolBarButtonState
	// -------------------
	/// <summary>
	/// Snapshot of a tool bar button: its style and, when it runs a command, the command's ID and
	/// shortcut (ID -1: no command).
	/// </summary>
	[Serializable()]
	internal class NToolBarButtonState
	{
		internal NToolBarButtonStyle	m_Style;
		internal int					m_iCommandID;
		internal Shortcut				m_Shortcut;

		internal NToolBarButtonState(NToolBarButton button)
		{
			m_Style = button.m_Style;
			m_iCommandID = -1;
			m_Shortcut = Shortcut.None;

			if(button.m_Command != null)
			{
				m_iCommandID = button.m_Command.ID;
				m_Shortcut = button.m_Command.Shortcut;
			}
		}
	}
}
