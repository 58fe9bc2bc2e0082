using System.Drawing;

namespace ZenlaRen.Diagram.Format
{
	/// <summary>
	/// Specifies which nodes a layout arranges.
	/// </summary>
	public enum LayoutTarget
	{
		/// <summary>All nodes of the document.</summary>
		Document,
		/// <summary>The selected nodes only.</summary>
		Selection
	}

	/// <summary>
	/// Specifies the direction in which a tree grows from its root (the wizard lists the values in this order).
	/// </summary>
	public enum LayoutOrientation
	{
		TopToBottom,
		BottomToTop,
		LeftToRight,
		RightToLeft
	}

	/// <summary>
	/// Specifies how a parent is aligned to its own origin point.
	/// </summary>
	public enum ParentAlign
	{
		Left,
		Center,
		Right
	}

	/// <summary>
	/// Specifies where a parent is placed with respect to its children.
	/// </summary>
	public enum ParentOrigin
	{
		Left,
		Center,
		Right
	}

	/// <summary>
	/// Specifies whether a parent keeps its size or grows to contain its children.
	/// </summary>
	public enum ParentSize
	{
		Default,
		ContainChildren
	}

	/// <summary>
	/// Specifies the kind of tree layout.
	/// </summary>
	public enum TreeLayoutType
	{
		Simple,
		MinCoverage,
		Containment,
		Explorer
	}

	/// <summary>
	/// Specifies what a tree layout does with the links of the arranged nodes.
	/// </summary>
	public enum LinkModifyMode
	{
		/// <summary>Links are left as they are.</summary>
		None,
		/// <summary>Links are rerouted.</summary>
		Reroute,
		/// <summary>Links get the style that suits the tree type and orientation.</summary>
		Auto,
		/// <summary>Links get the custom style.</summary>
		Custom
	}

	/// <summary>
	/// Specifies the algorithm of a force directed layout.
	/// </summary>
	public enum ForceDirectedLayoutRealization
	{
		Logarithmic,
		FR,
		GEM,
		KamadaKawai
	}

	/// <summary>
	/// Predefined combinations of tree layout type and orientation.
	/// </summary>
	public enum PredefinedTreeLayoutType
	{
		TBMinCoverage,
		BTMinCoverage,
		LRMinCoverage,
		RLMinCoverage,
		TBContainment,
		LRExplorer
	}

	/// <summary>
	/// Per-node state of the GEM layout.
	/// </summary>
	internal struct NGEMNode
	{
		internal PointF Location;
		internal PointF Imp;
		internal int Heat;
		internal int Dir;
		internal int Mass;
		internal int Mark;
	}
}
