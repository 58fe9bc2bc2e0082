/*
 * Tests SiberixReportProcessor on inline templates. Each Injector placeholder is answered through
 * an IReportCallback while the template is built. The result is then published as PDF and read
 * back with PdfPig, which checks the title, the words and the number of images. Build removes the
 * callback after building, so publishing can rely only on what the build stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Obrotro.Reporting;
using UglyToad.PdfPig;
using Xunit;

namespace Wastecheck.Tests
{
	public class ReportProcessorTests
	{
		/// <summary>
		/// Covers a text in a style, a block inside running text, an XML table answered as a grid,
		/// and an image placeholder with a size.
		/// </summary>
		private const string Template = @"<Report>
  <Styles><Style Name=""def"" Size=""10"" /><Style Name=""Bold"" Size=""10"" Bold=""true"" /></Styles>
  <Section Margins=""50, 50, 50, 50"">
    <Text Style=""Bold"" Injector=""Info.Title"" />
    <Text>Firma: <Block Style=""Bold"" Injector=""MasterData.Name"" /></Text>
    <Group Injector=""Xml.Table"" />
    <Group Injector=""Logo(30,20)"" />
  </Section>
</Report>";

		/// <summary>
		/// Logs each image request as "name width height" and answers with a blank 40×20 bitmap, so
		/// a test can compare the requested sizes.
		/// </summary>
		private class Callback : IReportCallback
		{
			public readonly List<string> Images = new List<string>();

			public Image OnGetImage(string name, float width, float height)
			{
				Images.Add(string.Format("{0} {1} {2}", name, width, height));
				return new Bitmap(40, 20);
			}

			public string OnGetText(string name)
			{
				// Xml.Table gets grid markup with a spanning header row. Every other name gets
				// "Wert von" plus the name, which can then be found in the PDF.
				if (name == "Xml.Table")
					return "<Grid><Column Width=\"50%\" /><Column /><Row><Cell ColSpan=\"2\"><Text>Kopf</Text></Cell></Row>"
						+ "<Row><Cell><Text>Glas</Text></Cell><Cell><Text>~ 1,50 t</Text></Cell></Row></Grid>";
				return "Wert von " + name;
			}

			public DataTable OnGetTableContent(string name) { return null; }
		}

		private static SiberixReportProcessor Build(string template, IReportCallback callback)
		{
			SiberixReportProcessor p = new SiberixReportProcessor();
			p.Info.Title = "Abfallcheck";
			p.Callback = callback;
			p.BuildFromTemplate(new MemoryStream(Encoding.UTF8.GetBytes(template)));
			// Without a callback, a later Publish cannot ask for anything more.
			p.Callback = null;
			return p;
		}

		private static string PdfText(SiberixReportProcessor p, out int images)
		{
			MemoryStream ms = new MemoryStream();
			p.Publish(ms, ReportFormat.PDF);
			using (PdfDocument doc = PdfDocument.Open(ms.ToArray()))
			{
				Assert.Equal("Abfallcheck", doc.Information.Title);
				// Counts the images on all pages; the template holds one logo, so the test expects
				// 1.
				images = doc.GetPages().Sum(pg => pg.GetImages().Count());
				return string.Join(" ", doc.GetPages().SelectMany(pg => pg.GetWords()).Select(w => w.Text));
			}
		}

		[Fact]
		public void TemplateFilledThroughCallback_PdfHoldsTheAnswers()
		{
			int images;
			string text = PdfText(Build(Template, new Callback()), out images);

			Assert.Contains("Wert von Info.Title", text);
			Assert.Contains("Firma: Wert von MasterData.Name", text);
			Assert.Contains("Kopf Glas ~ 1,50 t", text);
			Assert.Equal(1, images);
		}

		/// <summary>
		/// The size is passed on in millimetres. With "Logo(30)" the missing height is expected as
		/// -1, and a bare name, empty brackets or a non-numeric size make no request at all.
		/// </summary>
		[Theory]
		[InlineData("Logo(30,20)", "Logo 30 20")]
		[InlineData("Logo(30)", "Logo 30 -1")]
		[InlineData("Logo", null)]
		[InlineData("Logo()", null)]
		[InlineData("Logo(x,20)", null)]
		public void ImagePlaceholder_NameAndSizeInMillimetres(string placeholder, string expected)
		{
			Callback cb = new Callback();
			Build("<Report><Section><Group Injector=\"" + placeholder + "\" /></Section></Report>", cb);

			Assert.Equal(expected == null ? new string[0] : new[] { expected }, cb.Images);
		}

		[Fact]
		public void Publish_UnsupportedFormat_Throws()
		{
			SiberixReportProcessor p = Build(Template, new Callback());

			Assert.Throws<ReportFormatNotSupportedException>(() => p.Publish(new MemoryStream(), ReportFormat.DOCX));
		}

		[Fact]
		public void Xrep_LoadsAgainAndPublishesTheSame()
		{
			// The XREP output is loaded again as a template with no callback, so it must already
			// hold the filled texts and the image. Both PDFs must then match in words and in image
			// count.
			SiberixReportProcessor first = Build(Template, new Callback());
			MemoryStream xrep = new MemoryStream();
			first.Publish(xrep, ReportFormat.XREP);

			SiberixReportProcessor second = Build(Encoding.UTF8.GetString(xrep.ToArray()), null);

			int images1, images2;
			Assert.Equal(PdfText(first, out images1), PdfText(second, out images2));
			Assert.Equal(images1, images2);
		}
	}
}
