namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Specifies the kind of document a saved state belongs to
	/// </summary>
	public enum WindowsFormsType
	{
		/// <summary>
		/// Windows Forms document
		/// </summary>
		WinForms,
		/// <summary>
		/// Web Forms document
		/// </summary>
		WebForms
	}
}
