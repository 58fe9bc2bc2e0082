namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Specifies how the document is viewed
	/// </summary>
	public enum ViewStyle
	{
		/// <summary>
		/// The document bounds only
		/// </summary>
		Normal,
		/// <summary>
		/// The document on its printed page
		/// </summary>
		Page
	}
}
