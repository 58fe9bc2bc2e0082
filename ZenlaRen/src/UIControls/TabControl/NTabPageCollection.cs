namespace ZenlaRen.UIControls.TabControl
{
	// --------------------------------
	// NTabPageCollection
	// --------------------------------
	/// <summary>
	/// The pages of a tab control; the tabs of its strip link each page to its tab.
	/// </summary>
	public class NTabPageCollection
	{
		// ---------------
		// fields
		// ---------------
		internal NTabControl	m_TabControl;

		// ---------------
		// constructor
		// ---------------
		public NTabPageCollection( NTabControl control )
		{
			m_TabControl = control;
		}

		// ---------------
		// methods
		// ---------------
		internal NTab GetTabFromPage( NTabPage page )
		{
			foreach( NTab tab in m_TabControl.m_TabStrip.m_Strip.m_arrTabs )
			{
				if( tab.m_TabPage == page )
					return	tab;
			}
			return	null;
		}
	}
}
