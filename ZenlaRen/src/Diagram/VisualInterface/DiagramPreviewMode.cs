namespace ZenlaRen.Diagram.VisualInterface
{
	/// <summary>
	/// Specifies what the preview control shows
	/// </summary>
	public enum DiagramPreviewMode
	{
		/// <summary>
		/// A shape node
		/// </summary>
		ShapeNode,
		/// <summary>
		/// A line link
		/// </summary>
		LineLink
	}
}
