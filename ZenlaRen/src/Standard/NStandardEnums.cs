using System;

namespace ZenlaRen.Standard
{
	public enum BackplaneStyle
	{
		bsRectangle,
		/// <summary>Rectangle with rounded corners, EdgePercent of the shorter side</summary>
		bsSmoothEdge,
		/// <summary>Rectangle with cut-off corners, EdgePercent of the shorter side</summary>
		bsCutEdge
	}

	public enum FrameBevelStyle
	{
		None,
		Sunken,
		Raised
	}

	public enum ImageFrameType
	{
		Round,
		EmbedRound,
		EmbossRound,
		StandardRectangularFrame,
		OuterRound,
		OpenLeft,
		OpenRight
	}

	public enum PredefinedImageFrame
	{
		Common,
		Embed,
		Emboss,
		Rounded,
		RoundedBorder,
		Rectangular,
		Thin,
		Thick,
		OuterRounded,
		OpenLeft,
		OpenRight
	}

	/// <summary>Display state of a selector panel.</summary>
	public enum PanelState
	{
		psNormal,
		psTrack,
		psSelected,
		psTrackSelected
	}

	/// <summary>How an image selector arranges its panels.</summary>
	public enum LayoutStrategy
	{
		/// <summary>Rows as wide as the selector; more rows when needed</summary>
		lsHorizontalOverflow,
		/// <summary>One column</summary>
		lsVertical
	}

	/// <summary>The running application of the library (placeholder for imports).</summary>
	public class NApplication
	{
	}

	/// <summary>Errors raised by the library.</summary>
	[Serializable]
	public class NException : Exception
	{
		public NException()
		{
		}

		public NException(string message) : base(message)
		{
		}
	}
}
