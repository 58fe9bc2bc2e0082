using System.Drawing;
using System.Windows.Forms.Design;

using ZenlaRen.UIControls.TabControl;

namespace ZenlaRen.UIControls.Designers
{
	// ---------------------------------------------------------------
	// NTabControlDesigner
	// ---------------------------------------------------------------
	/// <summary>
	/// Designer of NTabControl: the pages are designed in place, and clicks on the tab strip
	/// reach the control so that another page can be picked at design time.
	/// </summary>
	internal class NTabControlDesigner : ParentControlDesigner
	{
		protected override bool GetHitTest( Point point )
		{
			NTabControl	control = this.Control as NTabControl;
			if( control == null || control.m_TabStrip == null )
				return false;

			// the point arrives in screen coordinates
			return control.m_TabStrip.Bounds.Contains( control.PointToClient( point ) );
		}
	}
}
