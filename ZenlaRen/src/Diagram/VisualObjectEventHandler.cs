namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Handler prototype for the visual object events of NDocument and NSelection
	/// </summary>
	public delegate void VisualObjectEventHandler(NDocument document, NVisualObjectEventArgs args);

	// Handler prototypes for the document events whose argument classes are in NVisualObjectEventArgs.cs
	public delegate void BeforeBoundsChangeEventHandler(NDocument document, NBeforeBoundsChangeEventArgs args);
	public delegate void AfterBoundsChangeEventHandler(NDocument document, NAfterBoundsChangeEventArgs args);
	public delegate void BeforeAttachConnectorEventHandler(NDocument document, NBeforeAttachConnectorEventArgs args);
	public delegate void AfterAttachConnectorEventHandler(NDocument document, NAfterAttachConnectorEventArgs args);
	public delegate void NodeChangeEventHandler(NDocument document, NNodeChangeEventArgs args);
	public delegate void ConnectorChangeEventHandler(NDocument document, NConnectorChangeEventArgs args);
	public delegate void LineLinkChangeEventHandler(NDocument document, NLineLinkChangeEventArgs args);
}
