/*
 * Declares the delegate signature for ruler events: a sender and RulerEventArgs.
 */
namespace ZenlaRen.UIControls.Rulers
{
	using System.ComponentModel;

	#region RulerEventHandler

	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void RulerEventHandler (object sender, RulerEventArgs e);

	#endregion
}
