/*
 * ArrayList of the NTab objects shown by one NTabStrip. Add and Remove lay the strip out again
 * while it has a parent, and Remove only refreshes the strip once the last tab is gone. SetIndex
 * moves a tab by removing and reinserting it, with m_bUpdateParent cleared so the removal does not
 * trigger a layout.
 */
using System.Windows.Forms;
using System.Collections;

namespace ZenlaRen.UIControls.TabControl
{
	// ---------------------------------
	// TabCollection
	// ---------------------------------
	internal class NTabCollection:ArrayList
	{

		// ---------------
		// fields
		// ---------------
		internal NTabStrip		m_TabStrip;
		internal bool			m_bUpdateParent;


		// ---------------
		// constructor
		// ---------------
		internal NTabCollection(NTabStrip strip)
		{
			m_TabStrip = strip;		
			m_bUpdateParent = true;
		}

		// ---------------
		// indexer
		// ---------------
		public new NTab this[int index]
		{
			get
			{
				return  base[index] as NTab;
			}
		}
		
		// ---------------
		// methods
		// ---------------
		public int Add( NTab tab)
		{
			// This Add hides the ArrayList one, so a call made through an ArrayList reference
			// skips the layout.
			int	iIndex = base.Add( tab);
			if(m_TabStrip.Parent != null)
				m_TabStrip.ArrangeTabs();
			return	iIndex;
		}

		public void Remove( NTab tab)
		{
			base.Remove( tab );

			// SetIndex clears m_bUpdateParent so no layout runs between the remove and the insert.
			if(!m_bUpdateParent)
				return;
			
			if(Count == 0)			
				m_TabStrip.Refresh();			
			else
			{
				
				if(m_TabStrip.Parent != null)
					m_TabStrip.ArrangeTabs();
			}
		}

		// ---------------
		// helpers
		// ---------------
		internal void SetIndex( NTab tab, int newIndex)
		{
			if( tab == null)
				return;
			
			int	iIndex = IndexOf( tab );
			if(iIndex == -1)
				return;

			m_bUpdateParent = false;
			Remove(tab);
			// newIndex is applied after the removal: moving A to 2 in [A,B,C] gives [B,C,A]. The
			// inherited Insert does no layout of its own.
			Insert( newIndex, tab);
			m_bUpdateParent = true;
		}
	}
}
