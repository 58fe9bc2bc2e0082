using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaRen.UIControls
{
	/// <summary>
	/// Group box of the library's option pages; it keeps the standard group box look.
	/// </summary>
	[ToolboxItem(false)]
	public class NGroupBox : GroupBox
	{
		public NGroupBox()
		{
		}
	}
}
