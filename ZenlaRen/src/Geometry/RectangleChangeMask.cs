using System;

namespace ZenlaRen.Geometry.Events
{
	/// <summary>Which dimensions of a changed rectangle are not acceptable.</summary>
	[Flags]
	public enum RectangleChangeMask
	{
		None = 0,
		TooNarrow = 1,
		TooShort = 2
	}
}
