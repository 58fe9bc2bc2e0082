using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.GraphicsCore;
using ZenlaRen.Graphics2D;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// Text style: font, fill, alignment to the anchor point or rectangle, offset, rotation
	/// (m_fOrientation, degrees) and an optional backplane behind the text. Drawing is done by the
	/// device's text renderer.
	/// </summary>
	[Serializable]
	public class NText : NStyleObject, ICloneable
	{
		internal Font m_Font;
		internal NFillEffect m_FillEffect;
		internal NBackplane m_Backplane;
		internal HorzAlign m_HorzAlign;
		internal VertAlign m_VertAlign;
		internal PointF m_Offset;
		public float m_fOrientation;

		public NText()
		{
			m_Font = new Font("Arial", 12);
			m_FillEffect = new NFillEffect(Color.Black);
			m_Backplane = new NBackplane();
			m_Backplane.Visible = false;
			m_HorzAlign = HorzAlign.Center;
			m_VertAlign = VertAlign.Center;
		}

		#region Properties

		[Category("Text")]
		public Font Font
		{
			get { return m_Font; }
			set { SetField(ref m_Font, value, "m_Font"); }
		}

		[Category("Text"), DefaultValue(HorzAlign.Center)]
		public HorzAlign HorzAlign
		{
			get { return m_HorzAlign; }
			set { SetField(ref m_HorzAlign, value, "m_HorzAlign"); }
		}

		[Category("Text"), DefaultValue(VertAlign.Center)]
		public VertAlign VertAlign
		{
			get { return m_VertAlign; }
			set { SetField(ref m_VertAlign, value, "m_VertAlign"); }
		}

		[Category("Text"), Description("Moves the text by this many pixels.")]
		public PointF Offset
		{
			get { return m_Offset; }
			set { SetField(ref m_Offset, value, "m_Offset"); }
		}

		[Category("Appearance"), Description("The fill of the text characters.")]
		public NFillEffect FillEffect
		{
			get { return m_FillEffect; }
			set { SetField(ref m_FillEffect, value, "m_FillEffect"); }
		}

		[Category("Appearance"), Description("The panel drawn behind the text.")]
		public NBackplane Backplane
		{
			get { return m_Backplane; }
			set { SetField(ref m_Backplane, value, "m_Backplane"); }
		}

		#endregion

		#region Rendering

		static NGraphicsDeviceGDI GdiDevice(NGraphicsDeviceBase device)
		{
			NGraphicsDeviceGDI gdi = device as NGraphicsDeviceGDI;
			if (gdi == null)
				throw new ArgumentException("Text renders on a GDI graphics device only.");
			return gdi;
		}

		/// <summary>Draws the text aligned to the point.</summary>
		public void Render2D(NGraphicsDeviceBase device, PointF point, string text)
		{
			GdiDevice(device).TextRenderer.Render(this, point, 0, text);
		}

		/// <summary>Draws the text aligned and wrapped inside the rectangle.</summary>
		public void Render2D(NGraphicsDeviceBase device, RectangleF rect, string text)
		{
			GdiDevice(device).TextRenderer.Render(this, rect, text);
		}

		/// <summary>Draws the text at the projected location (the 2D devices ignore depth).</summary>
		public void Render(NGraphicsDeviceBase device, object camera, NVector location, string text)
		{
			Render2D(device, new PointF(location.x, location.y), text);
		}

		/// <summary>Bounds of the unrotated text aligned to the point (without Offset).</summary>
		public RectangleF GetTextBounds(NGraphicsDeviceBase device, PointF point, string text)
		{
			return GdiDevice(device).TextRenderer.GetTextBounds(this, point, text);
		}

		/// <summary>Corners of the text bounds rotated by m_fOrientation around the point.</summary>
		public PointF[] GetOutlinePoints(NGraphicsDeviceBase device, PointF point, string text)
		{
			RectangleF bounds = GetTextBounds(device, point, text);
			PointF[] points = {
				new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top),
				new PointF(bounds.Right, bounds.Bottom), new PointF(bounds.Left, bounds.Bottom) };
			if (m_fOrientation != 0)
			{
				using (Matrix rotation = new Matrix())
				{
					rotation.RotateAt(m_fOrientation, point);
					rotation.TransformPoints(points);
				}
			}
			return points;
		}

		/// <summary>The area drawing the text in the rectangle touches, including its backplane.</summary>
		public RectangleF GetInvalidRect(RectangleF rect, NGraphicsDeviceBase device)
		{
			RectangleF invalid = rect;
			if (m_Backplane != null && m_Backplane.Visible)
			{
				invalid.Inflate(m_Backplane.Inflate);
				if (m_Backplane.m_Shadow != null)
					invalid = RectangleF.Union(invalid, m_Backplane.m_Shadow.GetInvalidRect(invalid, device as NGraphicsDeviceGDI));
			}
			invalid.Inflate(2, 2);
			return invalid;
		}

		#endregion

		public void InitFromText(NText source)
		{
			SetField(ref m_Font, source.m_Font, "m_Font");
			SetField(ref m_HorzAlign, source.m_HorzAlign, "m_HorzAlign");
			SetField(ref m_VertAlign, source.m_VertAlign, "m_VertAlign");
			SetField(ref m_Offset, source.m_Offset, "m_Offset");
			SetField(ref m_fOrientation, source.m_fOrientation, "m_fOrientation");
			m_FillEffect.InitFromFillEffect(source.m_FillEffect);
			m_Backplane.InitFromBackplane(source.m_Backplane);
		}

		public object Clone()
		{
			return CloneObject();
		}

		protected override void InitFrom(object source)
		{
			InitFromText((NText)source);
		}
	}
}
