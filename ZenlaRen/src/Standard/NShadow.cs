/*
 * Describes a drop shadow by colour, offset and soft-edge size, with setters that record history
 * through the base class, and computes the device area that the shadow of a rectangle covers. A
 * new shadow is a 60-alpha black with offset 4 and edge 3, but its type is None, so it stays off
 * until the type is changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using ZenlaRen.GraphicsCore;
using ZenlaRen.Graphics2D;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// A drop shadow: a copy of the shape in the shadow colour, moved by Offset and softened over
	/// ShadowArea. Type None switches it off.
	/// </summary>
	[Serializable]
	public class NShadow : NStyleObject, ICloneable
	{
		internal Color m_Color;
		internal SizeF m_ShadowArea;
		internal PointF m_Offset;
		internal ShadowType m_nType;

		public NShadow()
		{
			m_Color = Color.FromArgb(60, 0, 0, 0);
			m_ShadowArea = new SizeF(3, 3);
			m_Offset = new PointF(4, 4);
			m_nType = ShadowType.None;
		}

		[Category("Appearance"), DefaultValue(ShadowType.None)]
		public ShadowType Type
		{
			get { return m_nType; }
			set { SetField(ref m_nType, value, "m_nType"); }
		}

		[Category("Appearance")]
		public Color Color
		{
			get { return m_Color; }
			set { SetField(ref m_Color, value, "m_Color"); }
		}

		[Category("Appearance"), Description("Distance of the shadow from the shape, in pixels.")]
		public PointF Offset
		{
			get { return m_Offset; }
			set { SetField(ref m_Offset, value, "m_Offset"); }
		}

		[Category("Appearance"), Description("Width of the soft shadow edge, in pixels.")]
		public SizeF ShadowArea
		{
			get { return m_ShadowArea; }
			set { SetField(ref m_ShadowArea, value, "m_ShadowArea"); }
		}

		public void InitFromShadow(NShadow source)
		{
			SetField(ref m_Color, source.m_Color, "m_Color");
			SetField(ref m_ShadowArea, source.m_ShadowArea, "m_ShadowArea");
			SetField(ref m_Offset, source.m_Offset, "m_Offset");
			SetField(ref m_nType, source.m_nType, "m_nType");
		}

		/// <summary>The area the shadow of the given rectangle covers on the device.</summary>
		public RectangleF GetInvalidRect(RectangleF rect, NGraphicsDeviceGDI device)
		{
			// With no shadow nothing needs repainting, so the result is empty.
			if (m_nType == ShadowType.None)
				return RectangleF.Empty;
			// Offset and edge scale with the device's 2D scale; without a device they are used as
			// plain pixels.
			float scale = device != null ? device.m_fScale2D : 1;
			RectangleF shadow = rect;
			shadow.Offset(m_Offset.X * scale, m_Offset.Y * scale);
			// Grows each side by the edge plus one pixel: rect (10, 10, 100, 50) with offset 4 and
			// edge 3 at scale 1 becomes (10, 10, 108, 58).
			shadow.Inflate(m_ShadowArea.Width * scale + 1, m_ShadowArea.Height * scale + 1);
			return shadow;
		}

		public object Clone()
		{
			return CloneObject();
		}

		protected override void InitFrom(object source)
		{
			InitFromShadow((NShadow)source);
		}
	}
}
