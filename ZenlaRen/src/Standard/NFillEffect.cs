/*
 * Describes an area fill as a solid colour or a two-colour gradient, with a 0 to 100 transparency
 * and a list of image filters, and turns it into a GDI+ brush for given bounds. Every property
 * setter goes through the base SetField, which records history and calls OnChanged only when a
 * value really changes; OnChanged clears m_nFastKey. CreateBrush applies transparency to both
 * colours, swaps them for the second gradient variant, and picks a solid, linear or path gradient
 * brush.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.GraphicsCore;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// How an area is filled: a solid colour or a two-colour gradient, with transparency.
	/// </summary>
	[Serializable]
	public class NFillEffect : NStyleObject, ICloneable
	{
		internal bool m_bGradient;
		internal Color m_BeginColor;
		internal Color m_EndColor;
		internal GradientStyle m_GradientStyle;
		internal GradientVariant m_GradientVariant;
		internal int m_nTransparencyPercent;
		public NImageFiltersCollection m_ImageFiltersCollection = new NImageFiltersCollection();

		/// <summary>Key of the device's cached brush; 0 = no brush cached for the current values.</summary>
		[NonSerialized]
		public int m_nFastKey;

		public NFillEffect() : this(Color.White)
		{
		}

		public NFillEffect(Color color)
		{
			m_BeginColor = color;
			// Both colours start equal, so switching Gradient on without setting EndColor still
			// paints one colour.
			m_EndColor = color;
		}

		#region Properties

		[Category("Appearance"), Description("The fill colour (the begin colour of a gradient).")]
		public Color Color
		{
			get { return m_BeginColor; }
			// Setting Color also switches the gradient off, because it goes through SetSolidColor.
			set { SetSolidColor(value); }
		}

		[Category("Appearance"), Description("The end colour of a gradient.")]
		public Color EndColor
		{
			get { return m_EndColor; }
			set { SetField(ref m_EndColor, value, "m_EndColor"); }
		}

		[Category("Appearance"), DefaultValue(false), Description("Fill with a gradient from Color to EndColor.")]
		public bool Gradient
		{
			get { return m_bGradient; }
			set { SetField(ref m_bGradient, value, "m_bGradient"); }
		}

		[Category("Appearance"), DefaultValue(GradientStyle.Horizontal)]
		public GradientStyle GradientStyle
		{
			get { return m_GradientStyle; }
			set { SetField(ref m_GradientStyle, value, "m_GradientStyle"); }
		}

		[Category("Appearance"), DefaultValue(GradientVariant.Type1)]
		public GradientVariant GradientVariant
		{
			get { return m_GradientVariant; }
			set { SetField(ref m_GradientVariant, value, "m_GradientVariant"); }
		}

		[Category("Appearance"), DefaultValue(0), Description("Transparency from 0 (opaque) to 100 (invisible).")]
		public int TransparencyPercent
		{
			get { return m_nTransparencyPercent; }
			set { SetTransparencyPercent(value); }
		}

		#endregion

		#region Operations

		public void SetSolidColor(Color color)
		{
			SetField(ref m_bGradient, false, "m_bGradient");
			SetField(ref m_BeginColor, color, "m_BeginColor");
		}

		public void SetGradient(GradientStyle style, GradientVariant variant, Color beginColor, Color endColor)
		{
			SetField(ref m_bGradient, true, "m_bGradient");
			SetField(ref m_GradientStyle, style, "m_GradientStyle");
			SetField(ref m_GradientVariant, variant, "m_GradientVariant");
			SetField(ref m_BeginColor, beginColor, "m_BeginColor");
			SetField(ref m_EndColor, endColor, "m_EndColor");
		}

		public void SetTransparencyPercent(int nPercent)
		{
			// Out-of-range values are clamped before the comparison: 150 stores 100 and -5 stores
			// 0.
			SetField(ref m_nTransparencyPercent, Math.Max(0, Math.Min(100, nPercent)), "m_nTransparencyPercent");
		}

		public bool HasImageFilters()
		{
			return m_ImageFiltersCollection != null && m_ImageFiltersCollection.Count > 0;
		}

		public void InitFromFillEffect(NFillEffect source)
		{
			SetField(ref m_bGradient, source.m_bGradient, "m_bGradient");
			SetField(ref m_BeginColor, source.m_BeginColor, "m_BeginColor");
			SetField(ref m_EndColor, source.m_EndColor, "m_EndColor");
			SetField(ref m_GradientStyle, source.m_GradientStyle, "m_GradientStyle");
			SetField(ref m_GradientVariant, source.m_GradientVariant, "m_GradientVariant");
			SetField(ref m_nTransparencyPercent, source.m_nTransparencyPercent, "m_nTransparencyPercent");
			// A new collection is made so this fill does not share its filter list with the
			// source; the filters themselves are the same objects.
			m_ImageFiltersCollection = new NImageFiltersCollection();
			m_ImageFiltersCollection.AddRange(source.m_ImageFiltersCollection);
			// Cleared directly because the field copies above raise OnChanged only when some value
			// differed.
			m_nFastKey = 0;
		}

		public object Clone()
		{
			return CloneObject();
		}

		public bool ShowEditor()
		{
			return ShowEditor("Fill Effect");
		}

		protected override void InitFrom(object source)
		{
			InitFromFillEffect((NFillEffect)source);
		}

		protected override void OnChanged()
		{
			m_nFastKey = 0;
		}

		#endregion

		#region Painting

		Color ApplyTransparency(Color color)
		{
			// Scales the colour's own alpha by the remaining opacity with integer division: alpha
			// 255 at 40 percent gives 255 * 60 / 100 = 153, and at 100 percent it is 0.
			int alpha = color.A * (100 - m_nTransparencyPercent) / 100;
			return Color.FromArgb(alpha, color);
		}

		/// <summary>A brush painting this fill over the given bounds (the gradient spans the bounds).</summary>
		internal Brush CreateBrush(RectangleF bounds)
		{
			Color begin = ApplyTransparency(m_BeginColor);
			Color end = ApplyTransparency(m_EndColor);
			// The second variant runs the gradient the other way by swapping its end colours.
			if (m_GradientVariant == GradientVariant.Type2)
			{
				Color swap = begin;
				begin = end;
				end = swap;
			}

			// Solid fills, and empty or inverted bounds that a gradient brush cannot span, get a
			// solid brush of the begin colour, unswapped.
			if (!m_bGradient || bounds.Width <= 0 || bounds.Height <= 0)
				return new SolidBrush(ApplyTransparency(m_BeginColor));

			switch (m_GradientStyle)
			{
				case GradientStyle.Vertical:
					return new LinearGradientBrush(bounds, begin, end, LinearGradientMode.Vertical);
				// A path gradient over the bounds rectangle, with the begin colour at the centre
				// fading to the end colour at the edges.
				case GradientStyle.Cross:
				{
					GraphicsPath path = new GraphicsPath();
					path.AddRectangle(bounds);
					PathGradientBrush brush = new PathGradientBrush(path);
					brush.CenterColor = begin;
					brush.SurroundColors = new Color[] { end };
					return brush;
				}
				// Horizontal and any other style use a left-to-right linear gradient.
				default:
					return new LinearGradientBrush(bounds, begin, end, LinearGradientMode.Horizontal);
			}
		}

		#endregion
	}

	/// <summary>An image filter applied to a filled area; it may need extra room around the area.</summary>
	[Serializable]
	public abstract class NImageFilter
	{
		public abstract Size GetRequiredExtraBitmapSize();
	}

	/// <summary>The image filters of a fill effect.</summary>
	[Serializable]
	public class NImageFiltersCollection : ArrayList
	{
		/// <summary>The largest extra room any filter needs, per axis.</summary>
		public Size GetMaxRequiredExtraBitmapSize()
		{
			// Takes each axis's maximum separately, so filters needing (4, 0) and (2, 6) give (4,
			// 6); an empty collection gives 0 by 0.
			Size max = Size.Empty;
			foreach (NImageFilter filter in this)
			{
				Size size = filter.GetRequiredExtraBitmapSize();
				max = new Size(Math.Max(max.Width, size.Width), Math.Max(max.Height, size.Height));
			}
			return max;
		}
	}
}
