using System.ComponentModel;

namespace ZenlaRen.UIControls.ListBoxes
{
	// ---------------------------------
	// NListBoxItem
	// ---------------------------------
	/// <summary>
	/// A line of NCategoryListBox: its text, the index of its image in the list box's image list
	/// (-1: none) and a value of the caller's choice.
	/// </summary>
	[ToolboxItem(false)]
	public class NListBoxItem
	{
		internal string	m_Description;
		internal int	m_iImageIndex;
		internal object	m_Param;

		public NListBoxItem( string description )
		{
			m_Description = description == null ? "" : description;
			m_iImageIndex = -1;
		}

		public string Description
		{
			get{return m_Description;}
			set{m_Description = value == null ? "" : value;}
		}

		public int ImageIndex
		{
			get{return m_iImageIndex;}
			set{m_iImageIndex = value;}
		}

		/// <summary>
		/// A category line holds its own item here; sub-item lines hold what the caller sets.
		/// </summary>
		public object Param
		{
			get{return m_Param;}
			set{m_Param = value;}
		}

		public override string ToString()
		{
			return	m_Description;
		}
	}
}
