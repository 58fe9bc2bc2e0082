// Namespaces that the connector files import without using any of their types. Each needs one type to exist.

namespace ZenlaRen.Diagram.Anchors
{
	/// <summary>Keeps the namespace ZenlaRen.Diagram.Anchors, imported by the arrow connector.</summary>
	internal sealed class NAnchorsNamespace
	{
	}
}

namespace ZenlaRen.Diagram.Devices
{
	/// <summary>Keeps the namespace ZenlaRen.Diagram.Devices, imported by the arrow connector.</summary>
	internal sealed class NDevicesNamespace
	{
	}
}

namespace ZenlaRen.Diagram.Drawing
{
	/// <summary>Keeps the namespace ZenlaRen.Diagram.Drawing, imported by the many-optional connector.</summary>
	internal sealed class NDrawingNamespace
	{
	}
}

namespace ZenlaRen.Diagram.State
{
	/// <summary>Keeps the namespace ZenlaRen.Diagram.State, imported by the many-optional connector.</summary>
	internal sealed class NStateNamespace
	{
	}
}
