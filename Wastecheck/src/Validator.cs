/*
 * Three input checks for text length, integer and decimal entries; each sets error to null, then
 * to the message of the first failing rule, and returns whether error stayed null.
 */
using System;
using System.Globalization;

namespace Wastecheck
{
    /// <summary>
    /// Eingabeprüfungen der Oberfläche. Jede Prüfung liefert in error null, wenn die Eingabe
    /// gültig ist, sonst eine Fehlermeldung.
    /// </summary>
    internal static class Validator
    {
        /// <summary>
        /// Prüft die Länge eines Textes; maxLen -1 bedeutet keine Obergrenze.
        /// </summary>
        public static bool CheckStringInput(string text, int minLen, int maxLen, out string error)
        {
            // Null counts as length 0, so it passes only when minLen is 0; with minLen 1 and
            // maxLen 100, "" fails the lower bound.
            int len = text == null ? 0 : text.Length;
            error = null;
            if (len < minLen)
                error = string.Format("Es müssen mindestens {0} Zeichen eingegeben werden!", minLen);
            else if (maxLen >= 0 && len > maxLen)
                error = string.Format("Es dürfen höchstens {0} Zeichen eingegeben werden!", maxLen);
            return error == null;
        }

        public static bool CheckIntInput(string text, int min, int max, out string error)
        {
            int value;
            error = null;
            // Parses in the current culture; a number outside the int range fails parsing and gets
            // the whole-number message, not the range one. Bounds are inclusive: min 1, max 10
            // accepts "10".
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
                error = "Es muss eine ganze Zahl eingegeben werden!";
            else if (value < min || value > max)
                error = string.Format("Der Wert muss zwischen {0} und {1} liegen!", min, max);
            return error == null;
        }

        public static bool CheckFloatInput(string text, float min, float max, out string error)
        {
            float value;
            error = null;
            // With a culture using '.' for thousands and ',' for decimals, "1.234,5" parses as
            // 1234.5.
            if (!float.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value))
                error = "Es muss eine Zahl eingegeben werden!";
            else if (value < min || value > max)
                error = string.Format("Der Wert muss zwischen {0} und {1} liegen!", min, max);
            return error == null;
        }
    }
}
