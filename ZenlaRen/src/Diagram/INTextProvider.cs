using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Provides text editing support for objects with text
	/// </summary>
	internal interface INTextProvider
	{
		/// <summary>
		/// Text shown in the edit box
		/// </summary>
		string BoxText
		{
			get;
			set;
		}

		/// <summary>
		/// Applies the object's text properties to the edit box
		/// </summary>
		/// <param name="textBox">edit box to set up</param>
		void ApplyTextBoxProps(TextBox textBox);

		/// <summary>
		/// Indicates whether the object resizes to fit its text
		/// </summary>
		bool AutoResize
		{
			get;
		}

		/// <summary>
		/// Calculates the bounds of the specified text
		/// </summary>
		/// <param name="text">text to measure</param>
		/// <returns>bounds of the text</returns>
		RectangleF GetTextBounds(string text);
	}
}
