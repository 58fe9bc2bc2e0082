using System;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Selects kinds of visual objects in queries (combine with |)
	/// </summary>
	/// <remarks>All is a bit of its own, not Node|Link|Connector: the mask tests of NVisualObject
	/// check it separately, and only Node, Link and Connector count as single kinds.</remarks>
	[Flags]
	public enum VisualObjectMask
	{
		/// <summary>
		/// No objects
		/// </summary>
		None = 0,
		/// <summary>
		/// Nodes
		/// </summary>
		Node = 1,
		/// <summary>
		/// Links
		/// </summary>
		Link = 2,
		/// <summary>
		/// Connectors
		/// </summary>
		Connector = 4,
		/// <summary>
		/// Labels
		/// </summary>
		Label = 8,
		/// <summary>
		/// Objects of every kind
		/// </summary>
		All = 16
	}
}
