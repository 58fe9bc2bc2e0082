// Stand-in for the report engine's text types (Siberix.Report.Text), written for SiberixReportProcessor.
using System.Drawing;
using System.Xml.Linq;

namespace Siberix.Report.Text
{
	/// <summary>
	/// Text in the template (a Text or Block element) that an injector fills.
	/// </summary>
	public interface IText
	{
		/// <summary>Appends the string at the end of the text; line breaks stay line breaks.</summary>
		void AddContent(string content);
	}

	/// <summary>
	/// A named character style from the template's Styles section:
	/// &lt;Style Name="def" Font="DejaVu Sans" Size="10" Bold="true" Italic="false" Color="#FF000000" /&gt;.
	/// </summary>
	public class Style
	{
		internal string Name = "";
		internal string Font = "DejaVu Sans";
		internal float Size = 10f;
		internal bool Bold;
		internal bool Italic;
		internal Color Color = Color.Black;

		internal static Style Read(XElement e)
		{
			Style s = new Style();
			s.Name = (string)e.Attribute("Name") ?? "";
			s.Font = (string)e.Attribute("Font") ?? s.Font;
			s.Size = Units.Number((string)e.Attribute("Size"), s.Size);
			s.Bold = (bool?)e.Attribute("Bold") ?? false;
			s.Italic = (bool?)e.Attribute("Italic") ?? false;
			s.Color = Units.Colour((string)e.Attribute("Color")) ?? s.Color;
			return s;
		}
	}

	/// <summary>
	/// Link target of an injected text. The templates name none, so the engine passes null.
	/// </summary>
	public class Hyperlink
	{
	}

	internal sealed class TextNode : IText
	{
		private readonly XElement m_Element;
		internal TextNode(XElement element) { m_Element = element; }
		public void AddContent(string content) { m_Element.Add(new XText(content)); }
	}
}
