namespace ZenlaRen.UIControls.PanelBar
{
	using System.ComponentModel;

	/// <summary>
	/// Defines the overall item state
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ItemState
	{
		/// <summary>
		/// The item is in normal state
		/// </summary>
		Normal,
		/// <summary>
		/// The item is in selected state
		/// </summary>
		Selected,
		/// <summary>
		/// The item is in track state
		/// </summary>
		Track,
		/// <summary>
		/// The item is in track and selected state
		/// </summary>
		TrackSelected,
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum LayoutStrategy
	{
		/// <summary>
		/// The members are named values only; what each layout does is decided by the code that
		/// reads them.
		/// </summary>
		HorizontalOverflow,
		HorizontalMaxCol,
		Vertical
	}
}
