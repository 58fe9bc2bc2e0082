namespace ZenlaRen.UIControls.DataGridStyles
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Defines what date time format must be displayed.
	/// </summary>
	[ToolboxItem(false)]
	public enum DataGridDateTimeFormat
	{
		/// <summary>
		/// Displays the date time value with custom date time formatting. 
		/// Use <see cref="ZenlaRen.UIControls.DataGridStyles.DataGridDateTimeMaskedEdit.DisplayFormat">DisplayFormat</see>
		/// to specify the respective format.
		/// </summary>
		CustomDateTime,
		/// <summary>
		/// Displays the date part of the date time value with limited formattin: dd/MM/yyyy
		/// </summary>
		Date,
		/// <summary>
		/// Displays the date time value with Windows' long date time formatting. This is locale specific.
		/// </summary>
		LongDate,
		/// <summary>
		/// Displays the date time value with Windows' time formatting. This is locale specific.
		/// </summary>
		Time,
		/// <summary>
		/// Displays the date time value with Windows' date and time formatting. This is locale specific.
		/// </summary>
		DateTime,
	}
}
