// Namespaces that NPrintManager.cs and Links/NBypasserMultiple.cs import but that hold nothing
// the code uses; declared empty so the using directives resolve.
namespace ZenlaRen.Graphics2D.GDIPlus { }
namespace ZenlaRen.Graphics2D.GDIPlus.Conversions { }
namespace ZenlaRen.Standard.XML { }
namespace NGraphics2DEx { }
