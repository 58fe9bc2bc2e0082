/*
 * Adapts the generic report interfaces to the Siberix report library. A template is loaded and
 * generated into one Siberix report, and the fields of ReportInfo are copied into it each time it
 * is published. The result is written as PDF or XPS, or as the report definition itself. A nested
 * adapter turns Siberix callback calls into IReportCallback calls: text placeholders become
 * strings, "Xml." names become loaded content, and names of the form name(width,height) become
 * scaled images. Only the Callback setter attaches that adapter to the report.
 */
using System;
using System.IO;
using System.Globalization;
using System.Drawing.Imaging;
using Siberix.Report;
using Siberix.Report.Text;
using Siberix.Graphics;

namespace Obrotro.Reporting
{
	/// <summary>
	/// The Siberix report processor.
	/// </summary>
	public sealed class SiberixReportProcessor:IReportProcessor
	{
		/// <summary>
		/// Siberix report created in the constructor and reused by every build and publish call on
		/// this instance.
		/// </summary>
		Siberix.Report.Report m_Report;
		/// <summary>
		/// Metadata returned by Info; callers fill its fields, and Publish copies them into
		/// m_Report.Info.
		/// </summary>
		ReportInfo m_ReportInfo;
		/// <summary>
		/// Wraps an IReportCallback for Siberix; the explicit ICallback members are the entry
		/// points and the rest are helpers they share.
		/// </summary>
		private class SiberixCallback:Siberix.Report.ICallback
		{
			public SiberixCallback(IReportCallback reportCallback)
			{
				m_reportCallback = reportCallback;
			}
			/// <summary>
			/// Parses a name plus an optional width and height in millimetres, asks the callback
			/// for the image and adds it to the group as JPEG data. A width or height that is not
			/// given stays -1 and is passed to OnGetImage as -1. Only positive values are applied
			/// as sizes, so "Logo(30)" gets a width of about 85.04 pt and no explicit height.
			/// </summary>
			void OnInsertImage(String imgName, IGroup group)
			{
				String[] arguments = GetArguments(imgName);
				if (arguments == null || arguments.Length < 1)
					return;
				String name = arguments[0].Trim();

				float width = -1;
				float height = -1;

				// A number that cannot be parsed, or that overflows float, makes the image be
				// skipped silently instead of throwing.
				try
				{
					if (arguments.Length > 1)
						width = System.Convert.ToSingle(arguments[1], CultureInfo.InvariantCulture);
					if (arguments.Length > 2)
						height = System.Convert.ToSingle(arguments[2], CultureInfo.InvariantCulture);
				}
				catch (FormatException) { return; }
				catch (OverflowException) { return; }

				System.Drawing.Image image = m_reportCallback.OnGetImage(name, width, height);
				if (image == null) return;
				MemoryStream ms = new MemoryStream();
				image.Save(ms, ImageFormat.Jpeg);
				Siberix.Graphics.Image bmp = new Siberix.Graphics.Image(ms);
				IImage img = group.AddImage(bmp);

				if (width > 0) img.Width = new DirectWidth(MillimeterToPt(width));
				if (height > 0) img.Height = new DirectHeight(MillimeterToPt(height));
				img.Spacings.All = 0;
			}
			/// <summary>
			/// Same parsing as the group overload, but the image is encoded as PNG and added to the
			/// site at offset 0,0.
			/// </summary>
			void OnInsertImage(String imgName, ISite site)
			{
				String[] arguments = GetArguments(imgName);
				if (arguments == null || arguments.Length < 1)
					return;
				String name = arguments[0].Trim();

				float width = -1;
				float height = -1;

				try
				{
					if (arguments.Length > 1)
						width = System.Convert.ToSingle(arguments[1], CultureInfo.InvariantCulture);
					if (arguments.Length > 2)
						height = System.Convert.ToSingle(arguments[2], CultureInfo.InvariantCulture);
				}
				catch (FormatException) { return; }
				catch (OverflowException) { return; }

				System.Drawing.Image image = m_reportCallback.OnGetImage(name, width, height);
				if (image == null) return;
				MemoryStream ms = new MemoryStream();
				image.Save(ms, ImageFormat.Png);
				Siberix.Graphics.Image bmp = new Siberix.Graphics.Image(ms);
				IImage img = site.AddImage(bmp, 0, 0);

				if (width > 0) img.Width = new DirectWidth(MillimeterToPt(width));
				if (height > 0) img.Height = new DirectHeight(MillimeterToPt(height));
				img.Spacings.All = 0;
			}
			/// <summary>
			/// 2.8346457 is 72/25.4, the number of points per millimetre; 10 mm gives about 28.35
			/// pt.
			/// </summary>
			private float MillimeterToPt(float mm)
			{
				return ((float)2.8346457) * mm;
			}
			private String[] GetArguments(String s)
			{
				// Returns the name before the first "(" and the text up to the next ")", split on commas;
				// "Logo(30,20)" gives "Logo", "30", "20". Empty parentheses or a missing ")" give
				// null.
				int begin = s.IndexOf('(');
				if (begin < 0 || begin >= s.Length-1)
					return null;
				begin++;

				int end = s.IndexOf(')', begin);
				if (end <= begin) return null;

				String args = s.Substring(begin, end-begin); // Split away the "(" and ")".

				// The name is joined back in front of the arguments so that index 0 is the name:
				// "Logo(30,20)" becomes "Logo,30,20" before the split.
				return (s.Substring(0, begin-1) + "," + args).Split(new char[]{','});
			}
			String OnInsertText(String name)
			{
				return m_reportCallback.OnGetText(name);
			}
			/// <summary>
			/// Paths are handed back unchanged.
			/// </summary>
			String Siberix.Report.ICallback.ResolvePath(String path)
			{
				return path;
			}
			/// <summary>
			/// Without a wrapped callback, merge codes resolve to null.
			/// </summary>
			String Siberix.Report.ICallback.OnMergeCode(String name)
			{
				if (m_reportCallback == null)
					return null;
				return OnInsertText(name);
			}
			/// <summary>
			/// Appends the callback's text; a null name, a missing callback, or null or empty text
			/// adds nothing.
			/// </summary>
			void Siberix.Report.ICallback.OnInjector(String name, Siberix.Report.Text.IText text, Siberix.Report.Text.Style style, Siberix.Report.Text.Hyperlink hyperlink)
			{
				if (m_reportCallback == null)
					return;
				if (name == null)
					return;
				String s = OnInsertText(name);
				if (!String.IsNullOrEmpty(s))
					text.AddContent(s);
			}
			/// <summary>
			/// Names starting with "Xml." are fetched through OnGetText, and the result is loaded
			/// into the group from its UTF-8 bytes; any other name is parsed as an image
			/// placeholder.
			/// </summary>
			void Siberix.Report.ICallback.OnInjector(String name, Siberix.Report.IGroup group)
			{
				if(name.StartsWith("Xml."))
				{
					String xml = OnInsertText(name);
					if(!String.IsNullOrEmpty(xml))
						group.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)));
				}
				else
					OnInsertImage (name, group);
			}
			void Siberix.Report.ICallback.OnInjector(String name, Siberix.Report.ISite site)
			{
				OnInsertImage(name, site);
			}
			/// <summary>
			/// Canvas injections are ignored.
			/// </summary>
			void Siberix.Report.ICallback.OnInjector(String name, Siberix.Report.ICanvas canvas)
			{
			}
			private IReportCallback m_reportCallback;
		}
		private IReportCallback m_Callback;
		/// <summary>
		/// Constructor. Initializes all needed subsystems.
		/// </summary>
		public SiberixReportProcessor()
		{
			m_Report = new Siberix.Report.Report();
			m_ReportInfo = new ReportInfo();
		}

		/// <summary>
		/// Maps only PDF and XPS. Publish handles XREP before this call, and any other format
		/// throws ReportFormatNotSupportedException.
		/// </summary>
		private Siberix.Report.FileFormat GetFileFormat(ReportFormat format)
		{
			switch (format)
			{
				case ReportFormat.PDF:
					return Siberix.Report.FileFormat.PDF;
				case ReportFormat.XPS:
					return Siberix.Report.FileFormat.XPS;
				default:
					throw new ReportFormatNotSupportedException(format);
			}
		}

		/// <summary>
		/// Loads a report definition from a file.
		/// </summary>
		/// <param name="fileName"></param>
		public void BuildFromTemplate(String fileName)
		{
			// The file is opened with read sharing and closed once the stream overload returns.
			using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				BuildFromTemplate(fs);
			}
		}

		public void BuildFromTemplate(Stream template)
		{
			m_Report.Load(template);
			// Load and Generate run together, so whatever callback the Callback setter has
			// attached to m_Report at this point is the one in effect during generation.
			m_Report.Generate();
		}

		/// <summary>
		/// Publishes the report to a file. 
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="format">Report format.</param>
		public void Publish(String fileName, ReportFormat format)
		{
			// FileMode.Create replaces an existing file, and the file is created even if the
			// format later turns out to be unsupported.
			using (FileStream fs = new FileStream(fileName, FileMode.Create))
			{
				Publish(fs, format);
			}
		}
		/// <summary>
		/// Publishes the report to a stream.
		/// </summary>
		/// <param name="stream">The output stream.</param>
		/// <param name="format">Report format.</param>
		public void Publish(Stream stream, ReportFormat format)
		{
			// Metadata is copied on every publish, so edits to Info made after building still
			// reach the output.
			m_Report.Info.Author = m_ReportInfo.Author;
			m_Report.Info.Company = m_ReportInfo.Company;
			m_Report.Info.Comments = m_ReportInfo.Comments;
			m_Report.Info.Copyright = m_ReportInfo.Copyright;
			m_Report.Info.Created = m_ReportInfo.CreationDate;
			m_Report.Info.Creator = m_ReportInfo.Creator;
			m_Report.Info.Title = m_ReportInfo.Title;

			// XREP saves the report definition instead of rendering it, so it never reaches
			// GetFileFormat.
			if (format == ReportFormat.XREP)
			{
				m_Report.Save(stream);
				return;
			}

			Siberix.Report.FileFormat ff = GetFileFormat(format);

			m_Report.Publish(stream, ff);
		}

		/// <summary>
		/// This callback is used while assembling a report to retrieve data which otherwise would not be
		/// accessible.
		/// </summary>
		public IReportCallback Callback
		{
			get
			{
				return m_Callback;
			}
			set
			{
				// Each non-null assignment builds a fresh adapter around the new callback;
				// assigning null detaches it from m_Report.
				m_Callback = value;
				if (m_Callback != null)
				{
					SiberixCallback callback = new SiberixCallback(m_Callback);
					m_Report.Callback = callback;
				}
				else
					m_Report.Callback = null;
			}
		}

		/// <summary>
		/// Report information.
		/// </summary>
		public ReportInfo Info
		{
			get
			{
				return m_ReportInfo;
			}
		}

		/// <summary>
		/// Inquires whether a specific report format is supported by
		/// this report processor.
		/// </summary>
		/// <param name="format">The requested format.</param>
		/// <returns>True if the format is supported, otherwise false.</returns>
		public bool IsReportFormatSupported(ReportFormat format)
		{
			// Matches what Publish accepts: PDF and XPS are rendered and XREP is saved.
			switch(format)
			{
				case ReportFormat.PDF:
				case ReportFormat.XREP:
				case ReportFormat.XPS:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Retrieves the default report format.
		/// </summary>
		public ReportFormat DefaultFormat
		{
			get
			{
				return ReportFormat.PDF;
			}
		}
	}
}
