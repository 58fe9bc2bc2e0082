/*
 * Holds shared format and text constants and tolerant converters that return a sentinel instead of
 * throwing on empty or unparsable input.
 */
using System;

namespace Wastecheck
{
    static class Util
    {
        public const string FloatFormat = "0.00";
        public const string WasteNoteUsedText = "fällt im Betrieb nicht an";

        public const float InchInMillimeter = 25.4f;

        /// <summary>
        /// Returns NaN for null, empty or unparsable text; Convert.ToSingle parses with the current
        /// culture.
        /// </summary>
        public static float ToFloat(string s) 
        {
            try
            {
                if (string.IsNullOrEmpty(s)) 
                {
                    return float.NaN;
                }

                return Convert.ToSingle(s);
            }
            catch 
            {
                return float.NaN;
            }
        }

        /// <summary>
        /// Uses int.MinValue as the "no value" result for the same cases.
        /// </summary>
        public static int ToInt(string s)
        {
            try
            {
                if (string.IsNullOrEmpty(s))
                {
                    return int.MinValue;
                }

                return Convert.ToInt32(s);
            }
            catch
            {
                return int.MinValue;
            }
        }

        /// <summary>
        /// Example: 25.4 mm at 300 dpi gives 300 pixels; 10 mm at 96 dpi gives 37.8, rounded to 38.
        /// </summary>
        public static int MillimeterToPixel(float mm, float dpi)
        {
            return (int)Math.Round((mm / Util.InchInMillimeter) * dpi);
        }
    }
}
