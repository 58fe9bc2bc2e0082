using System.Collections;
using System.ComponentModel;

namespace ZenlaRen.UIControls.ListBoxes
{
	// ---------------------------------
	// NCategoryListBoxItem
	// ---------------------------------
	/// <summary>
	/// A category line of NCategoryListBox; its sub-items (NListBoxItem) show below it while it
	/// is expanded.
	/// </summary>
	[ToolboxItem(false)]
	public class NCategoryListBoxItem : NListBoxItem
	{
		internal ArrayList	m_arrSubItems;

		public NCategoryListBoxItem( string description ) : base( description )
		{
			m_arrSubItems = new ArrayList();
		}

		public IList SubItems
		{
			get{return m_arrSubItems;}
		}
	}
}
