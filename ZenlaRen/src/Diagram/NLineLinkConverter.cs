namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Lists the properties of a line link in the property grid, as NShapeNodeConverter does for
	/// shape nodes
	/// </summary>
	internal class NLineLinkConverter : NShapeNodeConverter
	{
	}
}
