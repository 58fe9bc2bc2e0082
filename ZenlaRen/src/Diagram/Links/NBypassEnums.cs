namespace ZenlaRen.Diagram.Links
{
	/// <summary>
	/// Named grid lines of a bypass grid; the value is the row of the grid line map, so the order
	/// follows NBypassGrid.RebuildGridLineMap.
	/// </summary>
	internal enum BPGridLine
	{
		b1FarX,
		b2FarX,
		b1FarY,
		b2FarY,
		b1NearX,
		b1NearY,
		b1CenterX,
		b1CenterY,
		b2CenterX,
		b2CenterY,
		CenterX,
		CenterY
	}

	/// <summary>
	/// The eight bypass points around a bypassed rectangle, clockwise from the top left; the value
	/// indexes NBypasser.m_arrBypassPoints.
	/// </summary>
	internal enum BPPoint
	{
		TopLeft,
		TopCenter,
		TopRight,
		RightCenter,
		RightBottom,
		BottomCenter,
		BottomLeft,
		LeftCenter
	}

	/// <summary>
	/// A side of the bypassed area.
	/// </summary>
	internal enum BPSide
	{
		Left,
		Top,
		Right,
		Bottom
	}

	/// <summary>
	/// What a bypasser goes around: a point or a rectangle.
	/// </summary>
	internal enum BPType
	{
		Point,
		Rect
	}

	/// <summary>
	/// How the bypass distance is measured: a fixed distance or a percentage of the rectangle.
	/// </summary>
	internal enum BPMode
	{
		Fixed,
		Relative
	}

	/// <summary>
	/// Direction of one step of a bypass route through the grid.
	/// </summary>
	internal enum StepDirection
	{
		None,
		Left,
		Top,
		Right,
		Bottom
	}
}
