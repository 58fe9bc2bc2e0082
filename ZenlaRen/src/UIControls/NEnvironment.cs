using System.Globalization;

using ZenlaRen.Utility;

namespace ZenlaRen.UIControls
{
	// ---------------------------------
	// NEnvironment
	// ---------------------------------
	public sealed class NEnvironment
	{
		private NEnvironment()
		{
		}

		/// <summary>
		/// The value with the given number of decimals followed by the unit's two-letter suffix,
		/// e.g. "12 px" or "2.50 cm". NMeasurementNumericUpDown reads the number back by cutting
		/// the text before the suffix's first letter, so every unit has a two-letter suffix.
		/// </summary>
		public static string FormatValue( float value, MeasurementUnit unit, short decimals )
		{
			string	sValue = value.ToString( "F" + decimals.ToString( CultureInfo.InvariantCulture ), CultureInfo.CurrentCulture );
			return	sValue + " " + GetUnitSuffix( unit );
		}

		private static string GetUnitSuffix( MeasurementUnit unit )
		{
			switch( unit )
			{
				case MeasurementUnit.Pixel:
					return	"px";
				case MeasurementUnit.Point:
					return	"pt";
				case MeasurementUnit.Inch:
					return	"in";
				case MeasurementUnit.Millimeter:
					return	"mm";
				case MeasurementUnit.Centimeter:
					return	"cm";
				case MeasurementUnit.Twip:
					return	"tw";
				case MeasurementUnit.HundredsOfAnInch:
					return	"hi";
				case MeasurementUnit.DiagramUnit:
					return	"du";
				default:
					// Display and Unspecified are screen and device pixels
					return	"px";
			}
		}
	}
}
