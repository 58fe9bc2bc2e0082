// Stand-in for the report engine's publishers (Siberix.Report), written for SiberixReportProcessor:
// draws the laid-out pages into a PDF (PDFsharp) or an XPS package.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Siberix.Report
{
	/// <summary>
	/// Publishes a Layout as PDF or XPS and writes the result to the given stream. PdfOutput adds
	/// one PDFsharp page per layout page, sized in points, and draws its text, rectangle, line and
	/// image operations in order. Each image array is decoded only once, and because byte-array
	/// keys compare by reference, the same array instance is what gets reused. XpsOutput builds a
	/// package in memory with a document sequence, one fixed document and one fixed page per layout
	/// page, scaling points by 96/72; a 595.3-point A4 width, for example, becomes 793.73. Fonts
	/// and images are stored once as package parts and linked to each page that uses them by a
	/// required-resource relationship. The buffer is copied out only after the package is disposed,
	/// so the stream receives the finished package.
	/// </summary>
	internal static class PdfOutput
	{
		public static void Write(Layout layout, DocumentInfo info, Stream stream)
		{
			PdfDocument doc = new PdfDocument();
			doc.Info.Title = info.Title ?? "";
			doc.Info.Author = info.Author ?? "";
			doc.Info.Subject = info.Comments ?? "";
			doc.Info.Creator = info.Creator ?? "";
			if (info.Created != default(DateTime))
				doc.Info.CreationDate = info.Created;
			doc.Info.Elements.SetString("/Company", info.Company ?? "");
			doc.Info.Elements.SetString("/Copyright", info.Copyright ?? "");

			Dictionary<byte[], XImage> images = new Dictionary<byte[], XImage>();
			foreach (Page page in layout.Pages)
			{
				PdfPage p = doc.AddPage();
				p.Width = XUnit.FromPoint(page.Width);
				p.Height = XUnit.FromPoint(page.Height);
				using (XGraphics g = XGraphics.FromPdfPage(p))
				{
					foreach (Op op in page.Ops)
					{
						XColor c = XColor.FromArgb(op.Color.ToArgb());
						switch (op.Kind)
						{
							case OpKind.Text:
								g.DrawString(op.Text, layout.Font(op.Style), new XSolidBrush(c), op.X, op.Y);
								break;
							case OpKind.Rect:
								g.DrawRectangle(new XSolidBrush(c), op.X, op.Y, op.W, op.H);
								break;
							case OpKind.Line:
								g.DrawLine(new XPen(c, op.LineWidth), op.X, op.Y, op.X + op.W, op.Y + op.H);
								break;
							case OpKind.Image:
								XImage img;
								if (!images.TryGetValue(op.Image, out img))
									images[op.Image] = img = XImage.FromStream(new MemoryStream(op.Image));
								g.DrawImage(img, op.X, op.Y, op.W, op.H);
								break;
						}
					}
				}
			}
			doc.Save(stream, false);
		}
	}

	/// <summary>
	/// An XPS package: FixedDocumentSequence, one FixedDocument, one FixedPage per page, with the
	/// fonts and images as resources. XPS measures in 1/96 inch.
	/// </summary>
	internal static class XpsOutput
	{
		private const string Ns = "http://schemas.microsoft.com/xps/2005/06";
		private const string RequiredResource = Ns + "/required-resource";
		private const float K = 96f / 72f;

		public static void Write(Layout layout, DocumentInfo info, Stream stream)
		{
			MemoryStream buffer = new MemoryStream();
			using (Package pkg = Package.Open(buffer, FileMode.Create, FileAccess.ReadWrite))
			{
				pkg.PackageProperties.Title = info.Title;
				pkg.PackageProperties.Creator = info.Author;
				pkg.PackageProperties.Description = info.Comments;
				pkg.PackageProperties.Category = info.Company;
				pkg.PackageProperties.Subject = info.Copyright;
				if (info.Created != default(DateTime))
					pkg.PackageProperties.Created = info.Created;

				Part(pkg, "/FixedDocumentSequence.fdseq", "application/vnd.ms-package.xps-fixeddocumentsequence+xml",
					"<FixedDocumentSequence xmlns=\"" + Ns + "\"><DocumentReference Source=\"/Documents/1/FixedDocument.fdoc\" /></FixedDocumentSequence>");
				pkg.CreateRelationship(new Uri("/FixedDocumentSequence.fdseq", UriKind.Relative), TargetMode.Internal, Ns + "/fixedrepresentation");

				StringBuilder fdoc = new StringBuilder("<FixedDocument xmlns=\"" + Ns + "\">");
				Dictionary<string, Uri> fonts = new Dictionary<string, Uri>();
				Dictionary<byte[], Uri> images = new Dictionary<byte[], Uri>();
				for (int i = 0; i < layout.Pages.Count; i++)
				{
					Page page = layout.Pages[i];
					string name = "/Documents/1/Pages/" + (i + 1) + ".fpage";
					fdoc.AppendFormat("<PageContent Source=\"{0}\" />", name);
					StringBuilder xml = new StringBuilder();
					xml.AppendFormat(CultureInfo.InvariantCulture, "<FixedPage xmlns=\"{0}\" xml:lang=\"de-DE\" Width=\"{1:0.##}\" Height=\"{2:0.##}\">", Ns, page.Width * K, page.Height * K);
					HashSet<Uri> used = new HashSet<Uri>();
					foreach (Op op in page.Ops)
						xml.Append(Element(pkg, op, fonts, images, used));
					xml.Append("</FixedPage>");
					PackagePart part = Part(pkg, name, "application/vnd.ms-package.xps-fixedpage+xml", xml.ToString());
					foreach (Uri uri in used)
						part.CreateRelationship(uri, TargetMode.Internal, RequiredResource);
				}
				fdoc.Append("</FixedDocument>");
				Part(pkg, "/Documents/1/FixedDocument.fdoc", "application/vnd.ms-package.xps-fixeddocument+xml", fdoc.ToString());
			}
			buffer.WriteTo(stream);
		}

		private static PackagePart Part(Package pkg, string name, string contentType, string xml)
		{
			PackagePart part = pkg.CreatePart(new Uri(name, UriKind.Relative), contentType, CompressionOption.Normal);
			byte[] bytes = Encoding.UTF8.GetBytes(xml);
			using (Stream s = part.GetStream())
				s.Write(bytes, 0, bytes.Length);
			return part;
		}

		private static Uri Resource(Package pkg, string name, string contentType, byte[] data)
		{
			Uri uri = new Uri(name, UriKind.Relative);
			PackagePart part = pkg.CreatePart(uri, contentType, CompressionOption.Normal);
			using (Stream s = part.GetStream())
				s.Write(data, 0, data.Length);
			return uri;
		}

		private static string Element(Package pkg, Op op, Dictionary<string, Uri> fonts, Dictionary<byte[], Uri> images, HashSet<Uri> used)
		{
			string colour = string.Format("#{0:X8}", op.Color.ToArgb());
			float x = op.X * K, y = op.Y * K, w = op.W * K, h = op.H * K;
			switch (op.Kind)
			{
				case OpKind.Text:
					string file = FontFiles.Find(op.Style.Font, op.Style.Bold, op.Style.Italic);
					Uri font;
					if (!fonts.TryGetValue(file, out font))
						fonts[file] = font = Resource(pkg, "/Resources/Fonts/" + Path.GetFileName(file), "application/vnd.ms-opentype", File.ReadAllBytes(file));
					used.Add(font);
					string text = op.Text.StartsWith("{") ? "{}" + op.Text : op.Text;
					return string.Format(CultureInfo.InvariantCulture, "<Glyphs OriginX=\"{0:0.##}\" OriginY=\"{1:0.##}\" FontRenderingEmSize=\"{2:0.##}\" FontUri=\"{3}\" UnicodeString=\"{4}\" Fill=\"{5}\" />",
						x, y, op.Style.Size * K, font, SecurityElement.Escape(text), colour);
				case OpKind.Rect:
					return string.Format(CultureInfo.InvariantCulture, "<Path Data=\"M {0:0.##},{1:0.##} H {2:0.##} V {3:0.##} H {0:0.##} Z\" Fill=\"{4}\" />", x, y, x + w, y + h, colour);
				case OpKind.Line:
					return string.Format(CultureInfo.InvariantCulture, "<Path Data=\"M {0:0.##},{1:0.##} L {2:0.##},{3:0.##}\" Stroke=\"{4}\" StrokeThickness=\"{5:0.##}\" />", x, y, x + w, y + h, colour, op.LineWidth * K);
				default:
					Uri image;
					bool png = op.Image.Length > 3 && op.Image[1] == 'P' && op.Image[2] == 'N' && op.Image[3] == 'G';
					if (!images.TryGetValue(op.Image, out image))
						images[op.Image] = image = Resource(pkg, "/Resources/Images/" + (images.Count + 1) + (png ? ".png" : ".jpg"), png ? "image/png" : "image/jpeg", op.Image);
					used.Add(image);
					float vw, vh;
					using (System.Drawing.Image img = System.Drawing.Image.FromStream(new MemoryStream(op.Image)))
					{
						vw = img.Width * 96f / (img.HorizontalResolution > 0 ? img.HorizontalResolution : 96f);
						vh = img.Height * 96f / (img.VerticalResolution > 0 ? img.VerticalResolution : 96f);
					}
					return string.Format(CultureInfo.InvariantCulture, "<Path Data=\"M {0:0.##},{1:0.##} H {2:0.##} V {3:0.##} H {0:0.##} Z\"><Path.Fill><ImageBrush ImageSource=\"{4}\" Viewbox=\"0,0,{5:0.##},{6:0.##}\" ViewboxUnits=\"Absolute\" Viewport=\"{0:0.##},{1:0.##},{7:0.##},{8:0.##}\" ViewportUnits=\"Absolute\" /></Path.Fill></Path>",
						x, y, x + w, y + h, image, vw, vh, w, h);
			}
		}
	}
}
