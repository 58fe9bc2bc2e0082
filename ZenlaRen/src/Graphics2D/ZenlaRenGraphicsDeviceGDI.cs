/*
 * Extends the GDI graphics device with a set of flowchart shape primitives and with factories for
 * link ends and link lines. InitPrimitives builds one instance of each shape and binds it to this
 * device. GetShapeFromStyle then returns those shared instances, so every call for the same style
 * gets the same object, and a setting changed on it, such as the round ratio, affects all later
 * drawing through this device. Before InitPrimitives runs, every shape field is null. The
 * connector and link factories are static and return a new object on each call.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using ZenlaRen.Diagram;
using ZenlaRen.Graphics2D.Shapes;
using ZenlaRen.Diagram.Connectors;
using ZenlaRen.Utility;
using ZenlaRen.Diagram.Links;

namespace ZenlaRen.Graphics2D
{
	/// <summary>
	/// ZenlaRenGraphicsDeviceGDI
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ZenlaRenGraphicsDeviceGDI : NGraphicsDeviceGDI
	{
		#region Shape styles

		/// <summary>
		/// Each field is null until InitPrimitives runs and then holds the single instance that
		/// GetShapeFromStyle hands out for its style.
		/// </summary>
		internal NShapeBase			ShapeBase;
		internal NCard				Card;
		internal NCollate			Collate;
		internal NData				Data;
		internal NDelay				Delay;
		internal NDisplay			Display;
		/// <summary>
		/// Fully qualified because ZenlaRen.Diagram is also imported and has its own NDocument.
		/// </summary>
		internal ZenlaRen.Graphics2D.Shapes.NDocument	Document;		
		internal NHexagon			Hexagon;
		internal NHexagram			Hexagram;
		internal NInternalStorage	InternalStorage;
		internal NMagneticDisc		MagneticDisc;
		internal NManInput			ManInput;
		internal NManOperation		ManOperation;
		internal NMultiDocument		MultiDocument;
		internal NOctagon			Octagon;
		internal NOctagram			Octagram;
		internal NOffPageConnection	OffPageConnection;
		internal NOr				Or;
		internal NPentagon			Pentagon;
		internal NPredefinedProcess	PredefinedProcess;
		internal NProcessIso9000	ProcessIso9000;
		internal NPunchedTape		PunchedTape;		
		internal NRoundedRectangle	RoundRect;
		internal NSequentialAccessStorage	SequentialAccessStorage;
		internal NSimpleArrow		SimpleArrow;
		internal NSort				Sort;
		internal NStoredData		StoredData;
		internal NSumJunction		SumJunction;
		internal NSunkenArrow		SunkenArrow;
		internal NTermination		Termination;
		internal NTransport			Transport;		
		internal NTriangleRectangle	TriangleRectangle;
		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ZenlaRenGraphicsDeviceGDI()
		{
		}
		
		/// <summary>
		/// InitPrimitives override.
		/// </summary>
		/// <returns> None</returns>
		public override void InitPrimitives()
		{
			// The base primitives are set up first, then each shape below is created with this
			// device as its owner.
			base.InitPrimitives();

			ShapeBase		= new NShapeBase(this);
			Card			= new NCard(this);
			Collate			= new NCollate(this);
			Data			= new NData(this);
			Delay			= new NDelay(this);
			Display			= new NDisplay(this);
			Document		= new ZenlaRen.Graphics2D.Shapes.NDocument(this);			
			Hexagon			= new NHexagon(this);
			Hexagram		= new NHexagram(this);
			InternalStorage	= new NInternalStorage(this);
			MagneticDisc	= new NMagneticDisc(this);
			ManInput		= new NManInput(this);
			ManOperation	= new NManOperation(this);
			MultiDocument	= new NMultiDocument(this);
			Octagon			= new NOctagon(this);
			Octagram		= new NOctagram(this);
			OffPageConnection = new NOffPageConnection(this);
			Or				= new NOr(this);
			Pentagon		= new NPentagon(this);
			PredefinedProcess = new NPredefinedProcess(this);
			ProcessIso9000	= new NProcessIso9000(this);
			PunchedTape		= new NPunchedTape(this);			
			RoundRect		= new NRoundedRectangle(this);
			SequentialAccessStorage	= new NSequentialAccessStorage(this);
			SimpleArrow		= new NSimpleArrow(this);
			Sort			= new NSort(this);
			StoredData		= new NStoredData(this);
			SumJunction		= new NSumJunction(this);
			SunkenArrow		= new NSunkenArrow(this);
			Termination		= new NTermination(this);
			Transport		= new NTransport(this);			
			TriangleRectangle = new NTriangleRectangle(this);
		}

		/// <summary>
		/// Returns a shared, cached instance rather than a new one, so a caller must not treat the
		/// result as its own copy.
		/// </summary>
		public NRotatableShape GetShapeFromStyle(ShapeStyle style)
		{
			switch (style)
			{
				case ShapeStyle.Card:				return Card;
				case ShapeStyle.Collate:			return Collate;
				case ShapeStyle.Data:				return Data;
				case ShapeStyle.Delay:				return Delay;
				// Diamond, Ellipse, Triangle, InvertedTriangle, Rectangle and Pentagram are not
				// declared in this class and come from the base device.
				case ShapeStyle.Diamond:			return Diamond;
				case ShapeStyle.Display:			return Display;
				case ShapeStyle.Document:		    return Document;
				case ShapeStyle.Ellipse:			return Ellipse;
				// Extract and Triangle both return the one Triangle instance.
				case ShapeStyle.Extract:			return Triangle;
				case ShapeStyle.Hexagon:			return Hexagon;
				case ShapeStyle.Hexagram:			return Hexagram;
				case ShapeStyle.InternalStorage:	return InternalStorage;
				case ShapeStyle.MagneticDisk:		return MagneticDisc;
				case ShapeStyle.ManInput:			return ManInput;
				case ShapeStyle.ManOperation:		return ManOperation;
				case ShapeStyle.Merge:				return InvertedTriangle;
				case ShapeStyle.MultiDocument:		return MultiDocument;
				case ShapeStyle.Octagon:			return Octagon;
				case ShapeStyle.Octagram:			return Octagram;
				case ShapeStyle.OffPageConnection:	return OffPageConnection;
				case ShapeStyle.Or:					return Or;
				case ShapeStyle.Pentagon:			return Pentagon;
                case ShapeStyle.ProcessIso9000:		return ProcessIso9000;
				case ShapeStyle.PunchedTape:		return PunchedTape;
				case ShapeStyle.Rectangle:			return Rectangle;
				case ShapeStyle.RoundedRectangle:	return RoundRect;
				case ShapeStyle.SequentialAccessStorage: return SequentialAccessStorage;
				case ShapeStyle.SimpleArrow:		return SimpleArrow;
				case ShapeStyle.Sort:				return Sort;
				// Star is drawn with the Pentagram instance.
				case ShapeStyle.Star:				return Pentagram;
				case ShapeStyle.StoredData:			return StoredData;
				case ShapeStyle.SumJunction:		return SumJunction;
				case ShapeStyle.SunkenArrow:		return SunkenArrow;
				case ShapeStyle.Termination:		return Termination;
				case ShapeStyle.Transport:			return Transport;
				case ShapeStyle.Triangle:			return Triangle;
				case ShapeStyle.TriangleRectangle:	return TriangleRectangle;
				case ShapeStyle.PredefinedProcess:	return PredefinedProcess;
			}
			// A style not listed above, or any style before InitPrimitives has run, gives null, so
			// callers must check the result.
			return null;
		}

		/// <summary>
		/// Sets the round ratio for the round rectangle, if it is used.<br/>
		/// Returns the actual round ratio of the round rectangle.
		/// </summary>
		/// <param name="fRatio">New round ratio</param>
		public float SetRoundRectRatio(float fRatio)
		{
			// Returns the ratio in place before the call, so a caller can restore it later: with
			// 0.2 stored, calling with 0.5 returns 0.2 and leaves 0.5 on the shared instance.
			float fValue = RoundRect.m_fRoundRatio;
			RoundRect.m_fRoundRatio = fRatio;
			return fValue;
		}

		/// <summary>
		/// Create the specified NConnectorBase from the stype.
		/// </summary>
		/// <returns>The created NConnectorBase.</returns>
		internal static NConnectorBase CreateConnectorImpl(ConnectorStyle style)
		{
			// Builds a new connector on each call, so no two link ends share one; a style with no
			// case here gives null.
			switch (style)
			{
				case ConnectorStyle.Arrow:
					return new NArrowConnector();

				case ConnectorStyle.Circle:
					return new NCircleConnector();

				case ConnectorStyle.ClosedFork:
					return new NClosedForkConnector();

				case ConnectorStyle.DoubleArrow:
					return new NDoubleArrowConnector();

				case ConnectorStyle.Fork:
					return new NForkConnector();

				case ConnectorStyle.Losangle:
					return new NLosangeConnector();

				case ConnectorStyle.Many:
					return new NManyConnector();

				case ConnectorStyle.ManyOptional:
					return new NManyOptionalConnector();

				case ConnectorStyle.One:
					return new NOneConnector();

				case ConnectorStyle.OneOptional:
					return new NOneOptionalConnector();

				case ConnectorStyle.OneOrMany:
					return new NOneOrManyConnector();

				case ConnectorStyle.OpenedArrow:
					return new NOpenedArrowConnector();

				case ConnectorStyle.QuillArrow:
					return new NQuillArrowConnector();

				case ConnectorStyle.SunkenArrow:
					return new NSunkenArrowConnector();
			}

			return null;
		}

		/// <summary>
		/// Create the specified NLine from the stype.
		/// </summary>
		/// <returns>The created NLine.</returns>
		internal static ZenlaRen.Diagram.Links.NLinkBase CreateLinkImpl(LineLinkStyle style)
		{
			ZenlaRen.Diagram.Links.NLinkBase line = null;
		
			switch (style)
			{
				case LineLinkStyle.Line:
					line = new NLinkSimpleLine();
					break;
		
				case LineLinkStyle.Bezier:
					line = new NLinkBezier();
					break;
		
				case LineLinkStyle.Spline:
					line = new NLinkSpline();
					break;

				case LineLinkStyle.Polyline:
					line = new NLinkPolyline();
					break;

				// Every style that starts horizontally uses the same class; the number of segments
				// is told apart only by the m_Style value set after the switch.
				case LineLinkStyle.HV:
	        	case LineLinkStyle.HVH:
	        	case LineLinkStyle.HVHV:
	        	case LineLinkStyle.HVHVH:
	        	case LineLinkStyle.HVHVHV:
	        	case LineLinkStyle.HVHVHVH:
	        	case LineLinkStyle.HVHVHVHV:
					line = new NLinkGenericFirstHorizontal();
		        break;

				// Every style that starts vertically likewise shares one class and is told apart
				// by m_Style.
				case LineLinkStyle.VH:
	        	case LineLinkStyle.VHV:
	        	case LineLinkStyle.VHVH:
	        	case LineLinkStyle.VHVHV:
	        	case LineLinkStyle.VHVHVH:
	        	case LineLinkStyle.VHVHVHV:
	        	case LineLinkStyle.VHVHVHVH:
					line = new NLinkGenericFirstVertical();
		        break;
			}
			// A style with no case leaves line null, so this assignment throws
			// NullReferenceException rather than returning null as CreateConnectorImpl does.
			line.m_Style = style;

			return line;
		
		}
	}
}
