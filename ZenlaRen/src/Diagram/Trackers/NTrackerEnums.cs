namespace ZenlaRen.Diagram.Trackers
{
	/// <summary>
	/// What a tracker is doing at the moment
	/// </summary>
	public enum TrackerMode
	{
		Disabled,
		MoveGripper,
		Resize,
		Translate
	}

	/// <summary>
	/// The part of a tracker a hit test asks for
	/// </summary>
	public enum TrackerPart
	{
		Gripper,
		Band,
		Bound
	}

	/// <summary>
	/// The axes along which a gripper may be dragged
	/// </summary>
	public enum GripperDirection
	{
		Both,
		Horizontal,
		Vertical
	}

	/// <summary>
	/// The eight grippers of a rectangle tracker; the value is the gripper's index
	/// </summary>
	public enum RectTrackerGrippers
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
	/// Index of a cursor in NWinFormInteractivity.m_arrCustomCursors
	/// </summary>
	internal enum CustomCursor
	{
		CreateLink = 0,
		CreateShape = 1,
		Move = 2,
		Size = 3,
		CreateDiagram = 4
	}
}
