using System;
using System.Collections;
using System.Windows.Forms;


namespace ZenlaRen.UIControls.CommandBars.Persistency
{
	// -------------------
	// CommandBarRowState
	// -------------------
	/// <summary>
	/// Snapshot of a command bar row: its layout and one state per tool bar, in row order.
	/// </summary>
	[Serializable()]
	internal class NCommandBarRowState
	{
		internal RowLayout	m_Layout;
		internal ArrayList	m_arrToolBars;

		internal NCommandBarRowState(NCommandBarRow row)
		{
			m_Layout = row.m_Layout;
			m_arrToolBars = new ArrayList();

			foreach(Control c in row.Controls)
			{
				NToolBar	tb = c as NToolBar;
				if(tb != null)
					m_arrToolBars.Add(new NToolBarState(tb));
			}
		}
	}
}
