using System;

namespace ZenlaRen.Utility
{
	/// <summary>
	/// Units in which document coordinates are measured. Values are contiguous from 0 because the
	/// options form uses the combo index as the unit; second spellings are aliases of equal value.
	/// </summary>
	[Serializable]
	public enum MeasurementUnit
	{
		/// <summary>Device pixel at the converter's resolution</summary>
		Pixel = 0,
		Pixels = Pixel,
		/// <summary>1/72 inch</summary>
		Point = 1,
		PostScript = Point,
		Inch = 2,
		Inches = Inch,
		inch = Inch,
		Millimeter = 3,
		Millimeters = Millimeter,
		Metric = Millimeter,
		Centimeter = 4,
		/// <summary>Printer units (1/100 inch); the converter scales it like an inch, the callers apply the 100</summary>
		HundredsOfAnInch = 5,
		/// <summary>1/1440 inch</summary>
		Twip = 6,
		/// <summary>1/96 inch, a screen pixel independent of the device resolution</summary>
		Display = 7,
		/// <summary>The diagram's internal unit, sized like Display</summary>
		DiagramUnit = 8,
		/// <summary>Reference unit: device pixel</summary>
		Unspecified = 9
	}
}
