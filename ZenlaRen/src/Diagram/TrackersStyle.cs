namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Specifies how selection trackers are painted
	/// </summary>
	public enum TrackersStyle
	{
		/// <summary>
		/// Green grippers and a dashed green outline
		/// </summary>
		SlimGreen,
		/// <summary>
		/// White grippers on a hatched band
		/// </summary>
		HatchedWhite
	}
}
