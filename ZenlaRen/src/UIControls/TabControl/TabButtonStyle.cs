namespace ZenlaRen.UIControls.TabControl
{
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Defines button style for the buttons on the tabs.
	/// </summary>
	internal enum TabButtonStyle 
	{ 
		/// <summary>
		/// These names identify the scroll and close buttons drawn on a tab.
		/// </summary>
		LeftScroll,
		RightScroll,
		Close,
	}
	
}
