// Namespaces that files import without using any of their types. Each needs one type to exist.

namespace ZenlaRen.Utility.Math
{
	/// <summary>Keeps the namespace ZenlaRen.Utility.Math, imported by the options form.</summary>
	internal sealed class NMathNamespace
	{
	}
}

namespace ZenlaRen.IO
{
	/// <summary>Keeps the namespace ZenlaRen.IO, imported by the default property classes.</summary>
	internal sealed class NIONamespace
	{
	}
}

namespace ZenlaRen.Standard.XML
{
	/// <summary>Keeps the namespace ZenlaRen.Standard.XML, imported by the print manager.</summary>
	internal sealed class NXMLNamespace
	{
	}
}

namespace ZenlaRen.Graphics2D.WinForm
{
	/// <summary>Keeps the namespace ZenlaRen.Graphics2D.WinForm, imported by the WinForm interactivity.</summary>
	internal sealed class NWinFormNamespace
	{
	}
}

namespace ZenlaRen.Graphics2D.GDIPlus
{
	/// <summary>Keeps the namespace ZenlaRen.Graphics2D.GDIPlus, imported by the print manager.</summary>
	internal sealed class NGDIPlusNamespace
	{
	}
}

namespace ZenlaRen.Graphics2D.GDIPlus.Conversions
{
	/// <summary>Keeps the namespace ZenlaRen.Graphics2D.GDIPlus.Conversions, imported by the print manager.</summary>
	internal sealed class NConversionsNamespace
	{
	}
}

namespace NGraphics2DEx
{
	/// <summary>Keeps the namespace NGraphics2DEx, imported by the multiple-bypass router.</summary>
	internal sealed class NGraphics2DExNamespace
	{
	}
}
