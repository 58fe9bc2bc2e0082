namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Specifies the communication type between drawing surface and user
	/// </summary>
	
	public enum InteractivityOperation
	{
		/// <summary>
		/// No operations
		/// </summary>
		None,
		/// <summary>
		/// Selector operation
		/// </summary>
		Selector,
		/// <summary>
		/// Pointer operation
		/// </summary>
		Pointer,
		/// <summary>
		/// Create shapes operation
		/// </summary>
		CreateShapes,
		/// <summary>
		/// Create links operation
		/// </summary>
		CreateLinks,
		/// <summary>
		/// Create flowdiagram operation
		/// </summary>
		CreateFlowDiagram,
		/// <summary>
		/// Create flow operation
		/// </summary>
		CreateFlow
	}
}
