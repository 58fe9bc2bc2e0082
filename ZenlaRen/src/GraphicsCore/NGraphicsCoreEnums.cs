using System;
using System.Runtime.InteropServices;

namespace ZenlaRen.GraphicsCore
{
	public enum ShadowType
	{
		None,
		/// <summary>Shadow offset down and to the right</summary>
		DownRight
	}

	/// <summary>Which frame surrounds a backplane or background.</summary>
	public enum FrameType
	{
		None,
		StandardFrame,
		ftStandard = StandardFrame,
		ImageFrame
	}

	public enum LinePattern
	{
		Solid,
		/// <summary>Dotted line (one unit on, one off)</summary>
		PS_DOT
	}

	/// <summary>Line pattern names used by the renderer (same values as LinePattern).</summary>
	public sealed class NDashStyle
	{
		NDashStyle()
		{
		}

		public const LinePattern Solid = LinePattern.Solid;
	}

	/// <summary>Horizontal text alignment; the second and third spellings are aliases.</summary>
	public enum HorzAlign
	{
		Left,
		Center,
		Right,
		Near = Left,
		Middle = Center,
		Far = Right,
		haCenter = Center,
		haRight = Right
	}

	/// <summary>Vertical text alignment; the second and third spellings are aliases.</summary>
	public enum VertAlign
	{
		Top,
		Center,
		Bottom,
		Near = Top,
		Middle = Center,
		Far = Bottom,
		vaCenter = Center,
		vaBottom = Bottom
	}

	public enum GradientStyle
	{
		Horizontal,
		Vertical,
		/// <summary>From the begin colour at the centre to the end colour at the edges</summary>
		Cross
	}

	public enum GradientVariant
	{
		/// <summary>Begin colour first</summary>
		Type1,
		/// <summary>End colour first</summary>
		Type2
	}

	/// <summary>Kind of element an interactivity event belongs to.</summary>
	public enum ChartElement
	{
		None,
		Label,
		ceWatermark
	}

	/// <summary>The element an event refers to, with its index path.</summary>
	public struct NObjectDescription
	{
		public object m_Object;
		public ChartElement m_nChartElement;
		public int[] m_arrIndices;
	}

	/// <summary>Implemented by elements that answer interactivity events.</summary>
	public interface INInteractivityCallback
	{
		string GetEventDescription(int nID);
		ChartElement GetChartElement();
		void GetObjectDescription(int nID, ref NObjectDescription objectDescription);
	}

	/// <summary>Interactivity settings of a rendered element, handed to the device before drawing.</summary>
	[Serializable]
	public class NInteractivity
	{
		public NInteractivity()
		{
		}
	}

	/// <summary>A point in 3D; x before y before z in memory.</summary>
	[StructLayout(LayoutKind.Sequential), Serializable]
	public struct NVector
	{
		public float x;
		public float y;
		public float z;
	}
}
