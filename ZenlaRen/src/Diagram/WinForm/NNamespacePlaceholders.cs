// Namespaces that the diagram UI files import without using any of their types. Each needs one type to exist.

namespace ZenlaRen.Diagram.Commands
{
	/// <summary>Keeps the namespace ZenlaRen.Diagram.Commands, imported by the clipboard.</summary>
	internal sealed class NCommandsNamespace
	{
	}
}

namespace ZenlaRen.Diagram.Nodes
{
	/// <summary>Keeps the namespace ZenlaRen.Diagram.Nodes, imported by the WinForm document.</summary>
	internal sealed class NNodesNamespace
	{
	}
}

namespace ZenlaRen.Diagram.Shapes
{
	/// <summary>Keeps the namespace ZenlaRen.Diagram.Shapes, imported by the tree options page.</summary>
	internal sealed class NShapesNamespace
	{
	}
}
