namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Mouse events recognized by mouse input manager
	/// </summary>
	internal enum RecognizedMouseEvent
	{
		/// <summary>
		/// Left Mouse buttons pressed
		/// </summary>
		LeftMouseDown,
		/// <summary>
		/// Left Mouse button double-click
		/// </summary>
		LeftMouseDoubleClick,
		/// <summary>
		/// Left Mouse button released
		/// </summary>
		LeftMouseUp,
		/// <summary>
		/// Right Mouse button pressed
		/// </summary>
		RightMouseDown,
		/// <summary>
		/// Right Mouse button released
		/// </summary>
		RightMouseUp,
		/// <summary>
		/// Right Mouse button is pressed and mouse moves
		/// </summary>
		MouseDrag
	}
}
