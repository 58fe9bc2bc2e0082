using System.Windows.Forms;

namespace ZenlaRen.Diagram.WinForm
{
	/// <summary>
	/// Direction of a move or of an automatic scroll
	/// </summary>
	internal enum MoveDirection
	{
		None,
		Top,
		Bottom,
		Left,
		Right,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	/// <summary>
	/// Handles a command key before the diagram does; true means the key was handled.
	/// </summary>
	public delegate bool KeyPreviewHandler(KeyPreviewEventArgs e);

	/// <summary>
	/// Returns the context menu for the object under the mouse (null for the empty area), or null for no menu.
	/// </summary>
	public delegate ContextMenu CreateContextMenuHandler(NVisualObject hitObject);
}
