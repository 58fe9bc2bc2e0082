// Stand-in for the report engine's placeholder targets (groups, sites, canvases, images), written for SiberixReportProcessor.
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Siberix.Report
{
	/// <summary>A Group element of the template; an injector fills it with layout XML or an image.</summary>
	public interface IGroup
	{
		/// <summary>Appends an image below the group's content.</summary>
		IImage AddImage(Siberix.Graphics.Image image);

		/// <summary>Reads a layout fragment (one root element) and appends it to the group.</summary>
		void Load(Stream stream);
	}

	/// <summary>A Site element: a fixed area where images sit at given positions.</summary>
	public interface ISite
	{
		/// <summary>Places an image with its top left corner at x, y (points) inside the site.</summary>
		IImage AddImage(Siberix.Graphics.Image image, float x, float y);
	}

	/// <summary>A Canvas element: an area kept free for whatever the callback draws.</summary>
	public interface ICanvas
	{
	}

	/// <summary>An image placed in the report.</summary>
	public interface IImage
	{
		DirectWidth Width { set; }
		DirectHeight Height { set; }
		Spacings Spacings { get; }
	}

	/// <summary>A width in points.</summary>
	public class DirectWidth
	{
		public DirectWidth(float value) { Value = value; }
		internal float Value { get; private set; }
	}

	/// <summary>A height in points.</summary>
	public class DirectHeight
	{
		public DirectHeight(float value) { Value = value; }
		internal float Value { get; private set; }
	}

	/// <summary>The free space around an element (points).</summary>
	public class Spacings
	{
		private readonly XElement m_Element;
		internal Spacings(XElement element) { m_Element = element; }

		/// <summary>Sets the same spacing on all four sides.</summary>
		public float All
		{
			set { m_Element.SetAttributeValue("Spacings", value.ToString(CultureInfo.InvariantCulture)); }
		}
	}

	/// <summary>
	/// Group, Site and Canvas placeholders: what the callback adds goes into the template's own XML,
	/// so a saved template keeps it.
	/// </summary>
	internal sealed class AreaNode : IGroup, ISite, ICanvas
	{
		private readonly XElement m_Element;
		internal AreaNode(XElement element) { m_Element = element; }

		public IImage AddImage(Siberix.Graphics.Image image)
		{
			XElement e = new XElement("Image", new XAttribute("Data", Convert.ToBase64String(image.Data)));
			m_Element.Add(e);
			return new ImageNode(e);
		}

		public IImage AddImage(Siberix.Graphics.Image image, float x, float y)
		{
			ImageNode node = (ImageNode)AddImage(image);
			node.Element.SetAttributeValue("X", x.ToString(CultureInfo.InvariantCulture));
			node.Element.SetAttributeValue("Y", y.ToString(CultureInfo.InvariantCulture));
			return node;
		}

		public void Load(Stream stream)
		{
			m_Element.Add(XElement.Load(stream));
		}
	}

	internal sealed class ImageNode : IImage
	{
		internal readonly XElement Element;
		internal ImageNode(XElement element) { Element = element; }

		public DirectWidth Width
		{
			set { Element.SetAttributeValue("Width", value.Value.ToString(CultureInfo.InvariantCulture)); }
		}

		public DirectHeight Height
		{
			set { Element.SetAttributeValue("Height", value.Value.ToString(CultureInfo.InvariantCulture)); }
		}

		public Spacings Spacings
		{
			get { return new Spacings(Element); }
		}
	}
}
