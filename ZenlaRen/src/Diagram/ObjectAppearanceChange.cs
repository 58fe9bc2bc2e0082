namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Specifies types of node appearance change
	/// </summary>
	public enum ObjectAppearanceChange
	{
		/// <summary>
		/// No changes
		/// </summary>
		None,

		/// <summary>
		/// Changes in node border
		/// </summary>
		Border,

		/// <summary>
		/// Changes in node fill effect
		/// </summary>
		FillEffect,

		/// <summary>
		/// Changes in node appearance
		/// </summary>
		Appearance
	}
}
