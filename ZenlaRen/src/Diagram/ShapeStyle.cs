/*
 * Names the shapes a shape node can draw, listed alphabetically. With no explicit values they are
 * numbered from zero in this order, Card being 0 and TriangleRectangle 37, so inserting a member
 * renumbers every one after it.
 */
namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Specifies the shape drawn by a shape node (see ZenlaRenGraphicsDeviceGDI.GetShapeFromStyle)
	/// </summary>
	public enum ShapeStyle
	{
		Card,
		Collate,
		Data,
		Delay,
		Diamond,
		Display,
		Document,
		Ellipse,
		Extract,
		Hexagon,
		Hexagram,
		InternalStorage,
		MagneticDisk,
		ManInput,
		ManOperation,
		Merge,
		MultiDocument,
		Octagon,
		Octagram,
		OffPageConnection,
		Or,
		Pentagon,
		PredefinedProcess,
		ProcessIso9000,
		PunchedTape,
		Rectangle,
		RoundedRectangle,
		SequentialAccessStorage,
		SimpleArrow,
		Sort,
		Star,
		StoredData,
		SumJunction,
		SunkenArrow,
		Termination,
		Transport,
		Triangle,
		TriangleRectangle
	}
}
