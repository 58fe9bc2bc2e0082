using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.TabControl
{
	// --------------------------------
	// NTabPage
	// --------------------------------
	/// <summary>
	/// A page of NTabControl; it fills the control's client area below the tab strip and its
	/// Caption is the text of its tab.
	/// </summary>
	[ToolboxItem(false)]
	public class NTabPage : Panel
	{
		// ---------------
		// fields
		// ---------------
		internal string		m_Caption;

		// ---------------
		// constructor
		// ---------------
		public NTabPage()
		{
			m_Caption = "";
			this.Dock = DockStyle.Fill;
		}

		// ---------------------------------		
		// gets/sets the text of the tab
		// ---------------------------------
		[DefaultValue("")]
		public string Caption
		{
			get{return m_Caption;}
			set
			{
				m_Caption = value == null ? "" : value;

				// the tab widths follow the captions
				NTabControl	control = this.Parent as NTabControl;
				if(control != null)
					control.m_TabStrip.m_Strip.ArrangeTabs();
			}
		}
	}
}
