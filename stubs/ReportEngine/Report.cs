// Stand-in for the report engine (Siberix.Report.Report), written for SiberixReportProcessor:
// loads an XML template, fills its placeholders through an ICallback, lays out the pages and
// publishes them as PDF (PDFsharp) or XPS.
//
// Template:
//   <Report>
//     <Styles><Style Name="def" Font="DejaVu Sans" Size="10" Bold="false" Italic="false" Color="Black" /></Styles>
//     <Section Margins="top, right, bottom, left" Width="595.3" Height="841.9">   (points; A4 by default)
//       <Header>blocks</Header> <Footer>blocks</Footer>   (full page width, on every page of the section)
//       blocks
//     </Section>
//   </Report>
// Blocks: Group, Text (with inline Block), Grid (Column, Row, Cell), Image, Site, Canvas, PageBreak.
// Placeholders: Injector="name" on Text/Block (text injector), Group, Site and Canvas;
// <Merge Name="name" /> inside a text (merge code); <Image Path="file" /> (path resolved by the callback).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Siberix.Report
{
	public enum FileFormat
	{
		PDF,
		XPS
	}

	/// <summary>Document properties written into the published file.</summary>
	public class DocumentInfo
	{
		public string Author;
		public string Company;
		public string Comments;
		public string Copyright;
		public DateTime Created;
		public string Creator;
		public string Title;
	}

	/// <summary>Asked by Generate for the content of each placeholder.</summary>
	public interface ICallback
	{
		string ResolvePath(string path);
		string OnMergeCode(string name);
		void OnInjector(string name, Siberix.Report.Text.IText text, Siberix.Report.Text.Style style, Siberix.Report.Text.Hyperlink hyperlink);
		void OnInjector(string name, IGroup group);
		void OnInjector(string name, ISite site);
		void OnInjector(string name, ICanvas canvas);
	}

	public class Report
	{
		private XDocument m_Template;
		private readonly DocumentInfo m_Info = new DocumentInfo();

		public DocumentInfo Info
		{
			get { return m_Info; }
		}

		public ICallback Callback { get; set; }

		public void Load(Stream stream)
		{
			m_Template = XDocument.Load(stream);
		}

		/// <summary>
		/// Walks the template in document order and lets the callback fill every placeholder.
		/// A filled placeholder loses its Injector attribute, so the saved template shows the result.
		/// </summary>
		public void Generate()
		{
			Walk(Template.Root, Styles.Of(Template));
		}

		public void Save(Stream stream)
		{
			Template.Save(stream);
		}

		public void Publish(Stream stream, FileFormat format)
		{
			Layout layout = new Layout(Template);
			if (format == FileFormat.PDF)
				PdfOutput.Write(layout, m_Info, stream);
			else
				XpsOutput.Write(layout, m_Info, stream);
		}

		private XDocument Template
		{
			get
			{
				if (m_Template == null)
					throw new InvalidOperationException("No report template loaded.");
				return m_Template;
			}
		}

		private void Walk(XElement e, Styles styles)
		{
			ICallback cb = Callback;
			string name = (string)e.Attribute("Injector");
			if (cb != null && name != null)
			{
				e.Attribute("Injector").Remove();
				switch (e.Name.LocalName)
				{
					case "Text":
					case "Block":
						cb.OnInjector(name, new Siberix.Report.Text.TextNode(e), styles.For(e), null);
						break;
					case "Group":
						cb.OnInjector(name, (IGroup)new AreaNode(e));
						break;
					case "Site":
						cb.OnInjector(name, (ISite)new AreaNode(e));
						break;
					case "Canvas":
						cb.OnInjector(name, (ICanvas)new AreaNode(e));
						break;
				}
			}
			if (cb != null && e.Name.LocalName == "Merge")
			{
				e.ReplaceWith(new XText(cb.OnMergeCode((string)e.Attribute("Name")) ?? ""));
				return;
			}
			string path = (string)e.Attribute("Path");
			if (e.Name.LocalName == "Image" && path != null)
			{
				if (cb != null)
					path = cb.ResolvePath(path);
				e.SetAttributeValue("Data", Convert.ToBase64String(File.ReadAllBytes(path)));
				e.Attribute("Path").Remove();
			}
			// Children are listed after the injector ran, so loaded fragments are walked too.
			foreach (XElement child in e.Elements().ToList())
				Walk(child, styles);
		}
	}
}
