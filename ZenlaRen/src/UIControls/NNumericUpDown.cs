using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaRen.UIControls
{
	/// <summary>
	/// Base of the library's numeric up-downs; derived classes format the edit text.
	/// </summary>
	[ToolboxItem(false)]
	public class NNumericUpDown : NumericUpDown
	{
		public NNumericUpDown()
		{
		}
	}
}
