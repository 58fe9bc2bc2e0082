// Stand-in for the report engine's layout (Siberix.Report), written for SiberixReportProcessor:
// turns the filled template into pages of positioned text runs, rectangles, lines and images.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using Siberix.Report.Text;

namespace Siberix.Report
{
	internal enum OpKind { Text, Rect, Line, Image }

	/// <summary>One thing drawn on a page; coordinates in points from the top left corner.</summary>
	internal sealed class Op
	{
		public OpKind Kind;
		public float X, Y, W, H;        // Line: from X,Y to X+W,Y+H; Text: X,Y on the baseline
		public float LineWidth;
		public Color Color;
		public string Text;
		public Style Style;
		public byte[] Image;
	}

	internal sealed class Page
	{
		public float Width, Height;
		public readonly List<Op> Ops = new List<Op>();
	}

	/// <summary>A horizontal band of laid-out content; pages break between bands.</summary>
	internal sealed class Slice
	{
		public float Width, Height;
		public bool Spacer, Break;
		public readonly List<Op> Ops = new List<Op>();

		public void Move(float dx, float dy)
		{
			foreach (Op op in Ops)
			{
				op.X += dx;
				op.Y += dy;
			}
		}
	}

	internal enum HAlign { Left, Center, Right, Justify }
	internal enum VAlign { Top, Middle, Bottom }

	internal struct Sides
	{
		public float Top, Right, Bottom, Left;
	}

	internal sealed class Border
	{
		public Color Color;
		public float Width;
	}

	/// <summary>Attribute values: numbers in points (invariant culture), "n%", colours, side lists.</summary>
	internal static class Units
	{
		public static float Number(string s, float fallback)
		{
			float f;
			return s != null && float.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : fallback;
		}

		public static float? Number(XElement e, string name)
		{
			float f = Number((string)e.Attribute(name), float.NaN);
			return float.IsNaN(f) ? (float?)null : f;
		}

		/// <summary>"120" points or "50%" of the available width.</summary>
		public static float? Length(XElement e, string name, float available)
		{
			string s = (string)e.Attribute(name);
			if (s != null && s.Trim().EndsWith("%"))
				return available * Number(s.Trim().TrimEnd('%'), 100f) / 100f;
			return Number(e, name);
		}

		/// <summary>"#AARRGGBB", "#RRGGBB" or a colour name; null when absent or unknown.</summary>
		public static Color? Colour(string s)
		{
			if (string.IsNullOrEmpty(s))
				return null;
			s = s.Trim();
			if (s.StartsWith("#"))
			{
				uint v;
				if (!uint.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
					return null;
				if (s.Length == 7)
					v |= 0xFF000000;
				return Color.FromArgb((int)v);
			}
			Color c = Color.FromName(s);
			return c.IsKnownColor ? c : (Color?)null;
		}

		/// <summary>"a" for all sides, "v, h", or "top, right, bottom, left".</summary>
		public static Sides Sides(XElement e, string name)
		{
			string s = (string)e.Attribute(name);
			float[] v = (s ?? "0").Split(',').Select(p => Number(p, 0f)).ToArray();
			if (v.Length == 1)
				v = new[] { v[0], v[0], v[0], v[0] };
			else if (v.Length == 2)
				v = new[] { v[0], v[1], v[0], v[1] };
			else if (v.Length != 4)
				v = new float[4];
			return new Sides { Top = v[0], Right = v[1], Bottom = v[2], Left = v[3] };
		}
	}

	/// <summary>The named styles of a template; unknown or missing names give the default style.</summary>
	internal sealed class Styles
	{
		private readonly Dictionary<string, Style> m_Named = new Dictionary<string, Style>();
		public readonly Style Default;

		private Styles(XDocument doc)
		{
			foreach (XElement s in doc.Root.Elements("Styles").Elements("Style"))
			{
				Style style = Style.Read(s);
				m_Named[style.Name] = style;
			}
			Style def;
			Default = m_Named.TryGetValue("def", out def) ? def : new Style();
		}

		public static Styles Of(XDocument doc)
		{
			return new Styles(doc);
		}

		public Style Named(string name, Style inherited)
		{
			Style s;
			if (name == null)
				return inherited;
			return m_Named.TryGetValue(name, out s) ? s : Default;
		}

		/// <summary>The style of the nearest element (this or above) that names one.</summary>
		public Style For(XElement e)
		{
			XElement named = e.AncestorsAndSelf().FirstOrDefault(a => a.Attribute("Style") != null);
			return named == null ? Default : Named((string)named.Attribute("Style"), Default);
		}
	}

	/// <summary>Finds the TrueType files (DejaVu on Linux) for PDFsharp and the XPS writer.</summary>
	internal sealed class FontFiles : IFontResolver
	{
		private static readonly string[] Dirs = { "/usr/share/fonts/truetype/dejavu", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) };

		public static string Find(string family, bool bold, bool italic)
		{
			string name = (family ?? "").Replace(" ", "");
			string[] suffixes = bold && italic ? new[] { "-BoldOblique", "-BoldItalic", "bi" } : bold ? new[] { "-Bold", "bd" }
				: italic ? new[] { "-Oblique", "-Italic", "i" } : new[] { "" };
			foreach (string dir in Dirs.Where(d => !string.IsNullOrEmpty(d)))
				foreach (string suffix in suffixes)
				{
					string path = Path.Combine(dir, name + suffix + ".ttf");
					if (File.Exists(path))
						return path;
				}
			return name == "DejaVuSans" ? null : Find("DejaVu Sans", bold, italic);
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			string path = Find(familyName, isBold, isItalic);
			return path == null ? null : new FontResolverInfo(path);
		}

		public byte[] GetFont(string faceName)
		{
			return File.ReadAllBytes(faceName);
		}
	}

	/// <summary>
	/// Lays out the sections of a template. Blocks become slices; a section's slices are
	/// stacked onto pages between header and footer.
	/// </summary>
	internal sealed class Layout
	{
		public readonly List<Page> Pages = new List<Page>();

		private readonly Styles m_Styles;
		private readonly XGraphics m_Measure;
		private readonly Dictionary<Style, XFont> m_Fonts = new Dictionary<Style, XFont>();
		private float m_MaxHeight;

		static Layout()
		{
			if (GlobalFontSettings.FontResolver == null)
				GlobalFontSettings.FontResolver = new FontFiles();
		}

		public Layout(XDocument doc)
		{
			m_Styles = Styles.Of(doc);
			m_Measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
			foreach (XElement section in doc.Root.Elements("Section"))
				LayoutSection(section);
		}

		public XFont Font(Style s)
		{
			XFont f;
			if (!m_Fonts.TryGetValue(s, out f))
			{
				XFontStyleEx fs = (s.Bold ? XFontStyleEx.Bold : 0) | (s.Italic ? XFontStyleEx.Italic : 0);
				m_Fonts[s] = f = new XFont(s.Font, s.Size, fs);
			}
			return f;
		}

		private void LayoutSection(XElement section)
		{
			float pw = Units.Number(section, "Width") ?? 595.28f;
			float ph = Units.Number(section, "Height") ?? 841.89f;
			Sides m = Units.Sides(section, "Margins");
			m_MaxHeight = ph;
			Slice header = Fixed(section.Element("Header"), pw);
			Slice footer = Fixed(section.Element("Footer"), pw);
			float top = Math.Max(m.Top, header.Height);
			float bottom = ph - Math.Max(m.Bottom, footer.Height);
			footer.Move(0, ph - footer.Height);
			m_MaxHeight = bottom - top;

			float width = pw - m.Left - m.Right;
			List<Slice> body = new List<Slice>();
			foreach (XElement e in section.Elements().Where(e => e.Name.LocalName != "Header" && e.Name.LocalName != "Footer"))
				body.AddRange(Aligned(e, width, m_Styles.Default, HAlign.Left));

			Page page = null;
			float y = top;
			bool empty = true;
			foreach (Slice s in body)
			{
				if (page == null || (s.Break && !empty) || (y + s.Height > bottom && !empty))
				{
					page = new Page { Width = pw, Height = ph };
					page.Ops.AddRange(header.Ops);
					page.Ops.AddRange(footer.Ops);
					Pages.Add(page);
					y = top;
					empty = true;
				}
				if (s.Break || (s.Spacer && empty))
					continue;
				s.Move(m.Left, y);
				page.Ops.AddRange(s.Ops);
				y += s.Height;
				empty = false;
			}
		}

		/// <summary>Header and footer: one band across the whole page width.</summary>
		private Slice Fixed(XElement e, float width)
		{
			return e == null ? new Slice() : Stack(Aligned(e, width, m_Styles.Default, HAlign.Left));
		}

		private static Slice Stack(IEnumerable<Slice> slices)
		{
			Slice one = new Slice();
			foreach (Slice s in slices)
			{
				s.Move(0, one.Height);
				one.Ops.AddRange(s.Ops);
				one.Height += s.Height;
				one.Width = Math.Max(one.Width, s.Width);
			}
			return one;
		}

		/// <summary>The slices of a child block, each moved to its place by the container's alignment.</summary>
		private List<Slice> Aligned(XElement e, float width, Style style, HAlign align)
		{
			List<Slice> slices = Block(e, width, style, align);
			foreach (Slice s in slices)
				if (align == HAlign.Center || align == HAlign.Right)
					s.Move(Math.Max(0, (width - s.Width) / (align == HAlign.Center ? 2 : 1)), 0);
			return slices;
		}

		private List<Slice> Content(XElement e, float width, Style style, HAlign align)
		{
			List<Slice> slices = new List<Slice>();
			foreach (XElement child in e.Elements())
				slices.AddRange(Aligned(child, width, style, align));
			return slices;
		}

		private List<Slice> Block(XElement e, float width, Style style, HAlign align)
		{
			Sides sp = Units.Sides(e, "Spacings");
			float inner = width - sp.Left - sp.Right;
			List<Slice> slices;
			switch (e.Name.LocalName)
			{
				case "Group":
				case "Header":
				case "Footer":
					slices = Group(e, inner, style, align);
					break;
				case "Text":
					slices = TextBlock(e, inner, style, align);
					break;
				case "Grid":
					slices = Grid(e, inner, style);
					break;
				case "Image":
					slices = new List<Slice> { ImageBlock(e, inner) };
					break;
				case "Site":
				case "Canvas":
					slices = new List<Slice> { Site(e, inner) };
					break;
				case "PageBreak":
					return new List<Slice> { new Slice { Break = true } };
				default:
					return new List<Slice>();
			}
			foreach (Slice s in slices)
			{
				s.Move(sp.Left, 0);
				s.Width += sp.Left + sp.Right;
			}
			if (sp.Top > 0)
				slices.Insert(0, new Slice { Height = sp.Top, Spacer = true });
			if (sp.Bottom > 0)
				slices.Add(new Slice { Height = sp.Bottom, Spacer = true });
			return slices;
		}

		private static HAlign Horizontal(XElement e, HAlign inherited)
		{
			string s = ((string)e.Attribute("Alignment") ?? "").Split(',')[0].Trim();
			HAlign a;
			return s.Length > 0 && Enum.TryParse(s, true, out a) ? a : inherited;
		}

		private static VAlign Vertical(XElement e)
		{
			string[] parts = ((string)e.Attribute("Alignment") ?? "").Split(',');
			VAlign a;
			return parts.Length > 1 && Enum.TryParse(parts[1].Trim(), true, out a) ? a : VAlign.Top;
		}

		/// <summary>
		/// A group stacks its children. Without background, borders or height it stays open and
		/// its children may run over a page break; otherwise it is one band.
		/// </summary>
		private List<Slice> Group(XElement e, float width, Style style, HAlign align)
		{
			Sides pd = Units.Sides(e, "Paddings");
			float w = Math.Min(width, Units.Length(e, "Width", width) ?? width);
			float? height = Units.Number(e, "Height");
			Color? bg = Units.Colour((string)e.Attribute("Background.Color"));
			Border[] borders = Borders(e);
			style = m_Styles.Named((string)e.Attribute("Style"), style);

			List<Slice> kids = Content(e, w - pd.Left - pd.Right, style, Horizontal(e, align));
			foreach (Slice s in kids)
				s.Move(pd.Left, 0);
			if (bg == null && borders == null && height == null)
			{
				if (pd.Top > 0)
					kids.Insert(0, new Slice { Height = pd.Top, Spacer = true });
				if (pd.Bottom > 0)
					kids.Add(new Slice { Height = pd.Bottom, Spacer = true });
				foreach (Slice s in kids)
					s.Width = w;
				return kids;
			}
			Slice one = Stack(kids);
			one.Move(0, pd.Top);
			one.Width = w;
			one.Height = Math.Max(height ?? 0, one.Height + pd.Top + pd.Bottom);
			Frame(one, 0, w, bg, borders, true, true);
			return new List<Slice> { one };
		}

		/// <summary>Background under the band's content and borders over it.</summary>
		private static void Frame(Slice s, float x, float w, Color? bg, Border[] borders, bool top, bool bottom)
		{
			if (bg != null)
				s.Ops.Insert(0, new Op { Kind = OpKind.Rect, X = x, Y = 0, W = w, H = s.Height, Color = bg.Value });
			if (borders == null)
				return;
			Line(s, borders[0], x, 0, 0, s.Height);
			Line(s, borders[1], x + w, 0, 0, s.Height);
			if (top)
				Line(s, borders[2], x, 0, w, 0);
			if (bottom)
				Line(s, borders[3], x, s.Height, w, 0);
		}

		private static void Line(Slice s, Border b, float x, float y, float dx, float dy)
		{
			if (b != null && b.Width > 0)
				s.Ops.Add(new Op { Kind = OpKind.Line, X = x, Y = y, W = dx, H = dy, LineWidth = b.Width, Color = b.Color });
		}

		/// <summary>
		/// &lt;Borders&gt; with attributes Left|Right|Top|Bottom="Colour, width" or child elements
		/// &lt;Left Color=".." Width=".." /&gt;; null when the element has none.
		/// </summary>
		private static Border[] Borders(XElement e)
		{
			XElement b = e.Element("Borders");
			if (b == null)
				return null;
			string[] names = { "Left", "Right", "Top", "Bottom" };
			Border[] result = new Border[4];
			for (int i = 0; i < 4; i++)
			{
				string a = (string)b.Attribute(names[i]);
				XElement c = b.Element(names[i]);
				if (a != null)
				{
					string[] parts = a.Split(',');
					result[i] = new Border { Color = Units.Colour(parts[0]) ?? Color.Black, Width = parts.Length > 1 ? Units.Number(parts[1], 1f) : 1f };
				}
				else if (c != null)
					result[i] = new Border { Color = Units.Colour((string)c.Attribute("Color")) ?? Color.Black, Width = Units.Number(c, "Width") ?? 1f };
			}
			return result;
		}

		private sealed class Piece
		{
			public string Text;
			public Style Style;
			public bool SpaceBefore, Break;
			public float X, Width;
		}

		/// <summary>
		/// A paragraph: words of the text and its inline Blocks, wrapped at spaces; a line break in
		/// the text starts a new line. One band per line.
		/// </summary>
		private List<Slice> TextBlock(XElement e, float width, Style style, HAlign align)
		{
			style = m_Styles.Named((string)e.Attribute("Style"), style);
			align = Horizontal(e, align);
			List<Piece> pieces = new List<Piece>();
			bool space = false;
			Collect(e, style, pieces, ref space);
			pieces.Add(new Piece { Break = true });

			List<Slice> lines = new List<Slice>();
			List<Piece> line = new List<Piece>();
			float x = 0;
			foreach (Piece p in pieces)
			{
				float gap = line.Count > 0 && p.SpaceBefore ? (float)m_Measure.MeasureString(" ", Font(p.Style)).Width : 0;
				if (!p.Break)
					p.Width = (float)m_Measure.MeasureString(p.Text, Font(p.Style)).Width;
				if (p.Break || (gap > 0 && x + gap + p.Width > width))
				{
					lines.Add(TextLine(line, x, width, align, style, !p.Break));
					line = new List<Piece>();
					x = 0;
					gap = 0;
					if (p.Break)
						continue;
				}
				p.X = x + gap;
				x = p.X + p.Width;
				line.Add(p);
			}
			return lines;
		}

		private void Collect(XElement e, Style style, List<Piece> pieces, ref bool space)
		{
			foreach (XNode node in e.Nodes())
			{
				XElement child = node as XElement;
				if (child != null)
				{
					if (child.Name.LocalName == "Block")
						Collect(child, m_Styles.Named((string)child.Attribute("Style"), style), pieces, ref space);
					continue;
				}
				XText text = node as XText;
				if (text == null)
					continue;
				string s = text.Value.Replace("\r\n", "\n").Replace('\r', '\n');
				int i = 0;
				while (i < s.Length)
				{
					if (s[i] == '\n')
					{
						pieces.Add(new Piece { Break = true });
						space = false;
						i++;
					}
					else if (char.IsWhiteSpace(s[i]))
					{
						space = true;
						i++;
					}
					else
					{
						int start = i;
						while (i < s.Length && !char.IsWhiteSpace(s[i]))
							i++;
						pieces.Add(new Piece { Text = s.Substring(start, i - start), Style = style, SpaceBefore = space });
						space = false;
					}
				}
			}
		}

		private Slice TextLine(List<Piece> line, float used, float width, HAlign align, Style style, bool wrapped)
		{
			Slice s = new Slice { Width = width };
			float ascent = 0;
			foreach (Style st in line.Select(p => p.Style).DefaultIfEmpty(style))
			{
				XFont f = Font(st);
				ascent = Math.Max(ascent, (float)(f.Metrics.Ascent * st.Size / f.Metrics.UnitsPerEm));
				s.Height = Math.Max(s.Height, (float)f.GetHeight());
			}
			float offset = align == HAlign.Center ? (width - used) / 2 : align == HAlign.Right ? width - used : 0;
			int gaps = line.Count(p => p.SpaceBefore) - (line.Count > 0 && line[0].SpaceBefore ? 1 : 0);
			float stretch = align == HAlign.Justify && wrapped && gaps > 0 ? (width - used) / gaps : 0;
			int seen = 0;
			for (int i = 0; i < line.Count; i++)
			{
				Piece p = line[i];
				if (i > 0 && p.SpaceBefore)
					seen++;
				s.Ops.Add(new Op { Kind = OpKind.Text, X = offset + p.X + seen * stretch, Y = ascent, W = p.Width, Text = p.Text, Style = p.Style, Color = p.Style.Color });
			}
			return s;
		}

		/// <summary>
		/// Columns take Width in points or percent (the rest is shared by columns without one);
		/// each row is one band, its cells span ColSpan columns.
		/// </summary>
		private List<Slice> Grid(XElement e, float width, Style style)
		{
			style = m_Styles.Named((string)e.Attribute("Style"), style);
			List<XElement> rows = e.Elements("Row").ToList();
			List<float?> cols = e.Elements("Column").Select(c => Units.Length(c, "Width", width)).ToList();
			int count = rows.Select(r => r.Elements("Cell").Sum(c => (int?)c.Attribute("ColSpan") ?? 1)).DefaultIfEmpty(0).Max();
			while (cols.Count < count)
				cols.Add(null);
			float rest = Math.Max(0, width - cols.Sum(c => c ?? 0)) / Math.Max(1, cols.Count(c => c == null));
			float[] widths = cols.Select(c => c ?? rest).ToArray();
			float gw = widths.Sum();
			Border[] borders = Borders(e);

			List<Slice> result = new List<Slice>();
			for (int r = 0; r < rows.Count; r++)
			{
				Slice row = new Slice { Width = gw };
				row.Height = Units.Number(rows[r], "Height") ?? 0;
				List<Tuple<XElement, float, float, Slice>> cells = new List<Tuple<XElement, float, float, Slice>>();
				int col = 0;
				float x = 0;
				foreach (XElement cell in rows[r].Elements("Cell"))
				{
					int span = Math.Max(1, (int?)cell.Attribute("ColSpan") ?? 1);
					float cw = widths.Skip(col).Take(span).Sum();
					Sides pd = Units.Sides(cell, "Paddings");
					Slice content = Stack(Content(cell, cw - pd.Left - pd.Right, m_Styles.Named((string)cell.Attribute("Style"), style), Horizontal(cell, HAlign.Left)));
					row.Height = Math.Max(row.Height, content.Height + pd.Top + pd.Bottom);
					cells.Add(Tuple.Create(cell, x, cw, content));
					col += span;
					x += cw;
				}
				List<Op> inside = new List<Op>();
				List<Op> lines = new List<Op>();
				foreach (var c in cells)
				{
					Sides pd = Units.Sides(c.Item1, "Paddings");
					float free = row.Height - pd.Top - pd.Bottom - c.Item4.Height;
					VAlign v = Vertical(c.Item1);
					c.Item4.Move(c.Item2 + pd.Left, pd.Top + (v == VAlign.Middle ? free / 2 : v == VAlign.Bottom ? free : 0));
					inside.AddRange(c.Item4.Ops);
					Slice frame = new Slice { Height = row.Height };
					Frame(frame, c.Item2, c.Item3, Units.Colour((string)c.Item1.Attribute("Background.Color")), Borders(c.Item1), true, true);
					row.Ops.AddRange(frame.Ops.Where(o => o.Kind == OpKind.Rect));
					lines.AddRange(frame.Ops.Where(o => o.Kind == OpKind.Line));
				}
				row.Ops.AddRange(inside);
				row.Ops.AddRange(lines);
				Frame(row, 0, gw, null, borders, r == 0, r == rows.Count - 1);
				result.Add(row);
			}
			return result;
		}

		/// <summary>
		/// An image sized by Width/Height in points (one of them keeps the aspect ratio; none gives
		/// its natural size), shrunk to fit the available width and page height.
		/// </summary>
		private Slice ImageBlock(XElement e, float width)
		{
			Op op = ImageOp(e);
			if (op.W > width)
			{
				op.H *= width / op.W;
				op.W = width;
			}
			if (op.H > m_MaxHeight)
			{
				op.W *= m_MaxHeight / op.H;
				op.H = m_MaxHeight;
			}
			Slice s = new Slice { Width = op.W, Height = op.H };
			s.Ops.Add(op);
			return s;
		}

		private static Op ImageOp(XElement e)
		{
			byte[] data = Convert.FromBase64String((string)e.Attribute("Data") ?? "");
			float nw, nh;
			using (System.Drawing.Image img = System.Drawing.Image.FromStream(new MemoryStream(data)))
			{
				nw = img.Width * 72f / (img.HorizontalResolution > 0 ? img.HorizontalResolution : 96f);
				nh = img.Height * 72f / (img.VerticalResolution > 0 ? img.VerticalResolution : 96f);
			}
			float? w = Units.Number(e, "Width");
			float? h = Units.Number(e, "Height");
			if (w != null && h == null)
				h = w * nh / nw;
			else if (h != null && w == null)
				w = h * nw / nh;
			return new Op { Kind = OpKind.Image, Image = data, X = Units.Number(e, "X") ?? 0, Y = Units.Number(e, "Y") ?? 0, W = w ?? nw, H = h ?? nh };
		}

		/// <summary>A fixed area (Width, Height) holding images at their X, Y.</summary>
		private Slice Site(XElement e, float width)
		{
			Slice s = new Slice { Width = Math.Min(width, Units.Length(e, "Width", width) ?? width) };
			float bottom = 0;
			foreach (XElement img in e.Elements("Image"))
			{
				Op op = ImageOp(img);
				s.Ops.Add(op);
				bottom = Math.Max(bottom, op.Y + op.H);
			}
			s.Height = Units.Number(e, "Height") ?? bottom;
			return s;
		}
	}
}
