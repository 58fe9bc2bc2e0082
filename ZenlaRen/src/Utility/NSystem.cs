using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ZenlaRen.Utility
{
	/// <summary>
	/// Small shared helpers: angle conversion, rounding to whole pixels and enum combo boxes.
	/// </summary>
	public sealed class NSystem
	{
		NSystem()
		{
		}

		/// <summary>
		/// Registers the folder of the installed assembly under the toolbox key of the given
		/// version (HKEY_CURRENT_USER\Software\ZenlaRen\&lt;version&gt;\Toolbox).
		/// </summary>
		public static void CreateToolboxRegistryKey(string versionName, string assemblyFolder)
		{
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\ZenlaRen\" + versionName + @"\Toolbox"))
				key.SetValue("AssemblyFolder", assemblyFolder);
		}

		/// <summary>Removes the keys CreateToolboxRegistryKey wrote for the version.</summary>
		public static void RemoveRegistryKeyForAssembly(string versionName)
		{
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\ZenlaRen\" + versionName, false);
		}

		public static float Rad2Degree(float fRadians)
		{
			return (float)(fRadians * 180.0 / System.Math.PI);
		}

		public static double Round(float value)
		{
			return System.Math.Round(value, MidpointRounding.AwayFromZero);
		}

		/// <summary>Rounds the corners of the rectangle to whole pixels, in place, and returns it.</summary>
		public static RectangleF RoundRectangle(ref RectangleF rect)
		{
			float left = (float)Round(rect.Left);
			float top = (float)Round(rect.Top);
			float right = (float)Round(rect.Right);
			float bottom = (float)Round(rect.Bottom);
			rect = RectangleF.FromLTRB(left, top, right, bottom);
			return rect;
		}

		/// <summary>
		/// Fills the combo with one entry per enum value (the first declared name of each value, in
		/// value order, so the item index equals the value for enums numbered from 0) and selects
		/// the given value; with bClear the old items are removed first.
		/// </summary>
		public static void FillComboFromEnum(ComboBox combo, object selected, Type enumType, bool bClear)
		{
			if (bClear)
				combo.Items.Clear();

			SortedList names = new SortedList();
			foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				long value = Convert.ToInt64(field.GetValue(null));
				if (!names.ContainsKey(value))
					names.Add(value, field.Name);
			}

			int selectIndex = -1;
			foreach (DictionaryEntry entry in names)
			{
				int index = combo.Items.Add(entry.Value);
				if (selected != null && Convert.ToInt64(selected) == (long)entry.Key)
					selectIndex = index;
			}

			if (selectIndex != -1)
				combo.SelectedIndex = selectIndex;
		}
	}
}
