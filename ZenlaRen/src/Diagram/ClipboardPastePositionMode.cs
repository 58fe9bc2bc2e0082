namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Indicates how the objects will be positioned on the document
	/// while pasting from the clipboard.
	/// </summary>
	public enum ClipboardPastePositionMode
	{
		/// <summary>
		/// The clipboard objects will be pasted with the same
		/// location as they was copied from (may cause some transtale). 
		/// </summary>
		TranslateAlways,
		/// <summary>
		/// The clipboard objects will be translated only if
		/// they was copied from the same docuemnt (points to backup fileds).
		/// If the copied objects don't intersect with other ones on the 
		/// drawing surface, they may be positioned into the point where 
		/// they  were taken from the copy buffer.
		/// </summary>
		TranslateInSameDocument,
		/// <summary>
		/// It doesn't matter where the objects were copied from,
		/// they will be positioned at the central point on the 
		/// drawing surface if they don't interesect with other 
		/// objects there. Some algorythms also may be applied.
		/// </summary>
		PositionInDocumentCenter
	}
}
