using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

using ZenlaRen.Diagram.Links;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Specifies the style of objects' connectors
	/// </summary>
	public enum ConnectorStyle
	{
		/// <summary>
		/// No connector
		/// </summary>
		None,

		/// <summary>
		/// Arrow
		/// </summary>
		Arrow,
		/// <summary>
		/// Circle
		/// </summary>
		Circle,
		/// <summary>
		/// Closed fork
		/// </summary>
		ClosedFork,
		/// <summary>
		/// Double arrow
		/// </summary>
		DoubleArrow,
		Fork,
		/// <summary>
		/// Losangle
		/// </summary>
		Losangle,
		/// <summary>
		/// Open the many
		/// </summary>
		Many,
		ManyOptional,
		One,
		OneOptional,
		OneOrMany,
		/// <summary>
		/// Arrow open
		/// </summary>
		OpenedArrow,
		/// <summary>
		/// Arrow of "plume"
		/// </summary>
		QuillArrow,
		/// <summary>
		/// Arrow closed
		/// </summary>
		SunkenArrow
	}

	#region Line links
	/// <summary>
	/// Specifies the style of link lines 
	/// </summary>
	public enum LineLinkStyle
	{
		/// <summary>
		/// Line
		/// </summary>
		Line,
		/// <summary>
		/// Bezier-line
		/// </summary>
		Bezier,
		/// <summary>
		/// Spline
		/// </summary>
		Spline,
		/// <summary>
		/// Polyline
		/// </summary>
		Polyline,
		/// <summary>
		/// Line, consisting of two lines, placed vertically and one - horizontal
		/// </summary>
		VH,
		/// <summary>
		/// Line, consisting of two lines, placed horizontally and one - vertical
		/// </summary>
		HV,
		/// <summary>
		/// HV1 line type
		/// </summary>
		VHV,
		/// <summary>
		/// HV2 line type
		/// </summary>
		HVH,


		VHVH,
		HVHV,
		VHVHV,
		HVHVH,		
		VHVHVH,
		HVHVHV,
		VHVHVHV,
		HVHVHVH,	
		VHVHVHVH,
		HVHVHVHV
	}


	/// <summary>
	/// Specifies the area where the arrow of the link is directed
	/// </summary>
	public enum LineTextPosition
	{
		FirstSegment,
		MiddleSegment,
		LastSegment,
		OffsetStart,
		OffsetEnd
	}
	#endregion


	[Serializable]
	[StructLayout(LayoutKind.Sequential)]
	internal struct NConnectorPoint
	{
		public Guid m_Id;
		public Guid m_ObjectFromId;
		
		public float m_Angle;
	}

	/*
	*  internal class structures
	*/
	internal enum HitInfoRequirements
	{
		/// <summary>
		/// The values are powers of two so that requirements can be combined as bit flags.
		/// </summary>
		None = 0,
		Node = 1,
		Link = 2,
		Connector = 4,
		Object = 8,
		Tracker = 16
	}

	internal enum PaintStyle
	{
		Normal,
		Reversible
	}

	internal enum HVLinkRouteStyle
	{
		Default
	}

	internal enum ConnectorMode
	{
		Connected,
		Disconnected
	}

	/// <summary>
	/// Specifies the rotation style of object
	/// </summary>
	public enum ShapeRotation
	{
		/// <summary>
		/// 0 degree rotation
		/// </summary>
		Deg0,
		/// <summary>
		/// 90 degree rotation
		/// </summary>
		Deg90,
		/// <summary>
		/// 180 degree rotation
		/// </summary>
		Deg180,
		/// <summary>
		/// 270 degree rotation
		/// </summary>
		Deg270
	}

	/// <summary>
	/// Specifies the rendering passes for the links and nodes
	/// </summary>
	[global::System.ComponentModel.EditorBrowsableAttribute(
		 global::System.ComponentModel.EditorBrowsableState.Never)]
	public enum RenderPass
	{
		/// <summary>
		/// Appearance
		/// </summary>
		Appearance,
		/// <summary>
		/// Shade
		/// </summary>
		Shadow
	}

	/// <summary>
	/// Defines styles of gripper symbols
	/// </summary>
	[global::System.ComponentModel.EditorBrowsableAttribute(
		 global::System.ComponentModel.EditorBrowsableState.Never)] 
	public enum GripperStyle
	{
		/// <summary>
		/// Rectangular gripper
		/// </summary>
		Rectangle,	
		/// <summary>
		/// Diamond gripper
		/// </summary>
		Diamond,
		/// <summary>
		/// Plus-like gripper
		/// </summary>
		RectanglePlus
	}

	/// <summary>
	/// Specifies rendering calculation modes
	/// </summary>
	internal enum ImageRenderMode
	{
		Normal,		// used for onPaint
		Preview,	// used to generate PreiewImage
		Print		// used with macro printing DocumentPrint
	}


	/// <summary>
	/// Specifies drawing scheme 
	/// </summary>
	public enum GridStyle
	{
		/// <summary>
		/// Major lines
		/// </summary>
		MajorLines,
		/// <summary>
		/// Major dots
		/// </summary>
		MajorDots,
		/// <summary>
		/// Major-minor lines
		/// </summary>
		MajorMinorLines,
		
		/// <summary>
		/// Interlaced lines, weave
		/// </summary>
		Interlaced,
		/// <summary>
		/// Interlaced lines, weave, horizontal direction
		/// </summary>
		InterlacedHorizontally,
		/// <summary>
		/// Interlaced lines, weave, vertical direction
		/// </summary>
		InterlacedVertically
	}

	/// <summary>
	/// Specifies the area of the diagram, visible in the 
	/// control window
	/// </summary>
	public enum FitStrategy
	{
		Stretch,
		Fit,
		Exact,
		NoStrategy = Stretch
	}

	/// <summary>
	/// Specifies the exported area of the diagrám
	/// </summary>
	public enum ExportedDocumentContent
	{
		/// <summary>
		/// Export whole diagram, excluding empty spaces
		/// </summary>
		EntireDocument,
		/// <summary>
		/// Export selected object only
		/// </summary>
		SelectedObjects,
		/// <summary>
		/// Export area, defined by rectangle
		/// </summary>
		CustomRectangle,
		/// <summary>
		/// Same as EntireDocument
		/// </summary>
		Everything = EntireDocument
	}

	/// <summary>
	/// Специфицирует поия документа.
	/// </summary>
	public enum PageMode
	{
		/// <summary>
		/// Отображать серверной части поля
		/// </summary>
		Normal,
		/// <summary>
		/// в кадр (растягивать на общую площадь контрола)
		/// </summary>
		StretchToWindow,
		/// <summary>
		/// в кадр (больший размер или ширина)
		/// </summary>
		FitInWindow
	}

	/// <summary>
	/// Специфицирует процедуру вычисления размеров диаграммы со вспомогательными объектами
	/// </summary>
	public enum DocumentBoundsMode
	{
		/// <summary>
		/// Используется заданное пользователем.
		/// </summary>
		Custom,
		/// <summary>
		/// Ширина контрола + небольшое вылезание бок.
		/// </summary>
		Inflate,
		/// <summary>
		/// Точные размеры, включая вылезание 
		/// объектов за границы основной сетки.
		/// </summary>
		Exact
	}
}
