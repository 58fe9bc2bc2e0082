using System;
using System.Collections;
using System.Windows.Forms;


namespace ZenlaRen.UIControls.CommandBars.Persistency
{
	// -------------------
	// CommandBarState
	// -------------------
	/// <summary>
	/// Snapshot of a command bar: its dock style and one state per row, in row order.
	/// </summary>
	[Serializable()]
	public class NCommandBarState
	{
		internal DockStyle	m_DockStyle;
		internal ArrayList	m_arrRows;

		internal NCommandBarState(NCommandBar bar)
		{
			m_DockStyle = bar.Dock;
			m_arrRows = new ArrayList();

			foreach(Control c in bar.Controls)
			{
				NCommandBarRow	row = c as NCommandBarRow;
				if(row != null)
					m_arrRows.Add(new NCommandBarRowState(row));
			}
		}
	}
}
