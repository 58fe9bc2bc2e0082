using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.GraphicsCore;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// How a line is drawn: width in pixels, colour and pattern (dash lengths scaled by Factor).
	/// A width of 0 draws no line.
	/// </summary>
	[Serializable]
	public class NLineProperties : NStyleObject, ICloneable
	{
		internal int m_nWidth;
		internal Color m_Color;
		internal LinePattern m_Pattern;
		internal int m_nFactor;

		public NLineProperties() : this(1, Color.Black)
		{
		}

		public NLineProperties(int nWidth, Color color)
		{
			m_nWidth = nWidth;
			m_Color = color;
			m_Pattern = LinePattern.Solid;
			m_nFactor = 1;
		}

		[Category("Appearance"), DefaultValue(1), Description("The line width in pixels; 0 hides the line.")]
		public int Width
		{
			get { return m_nWidth; }
			set { SetField(ref m_nWidth, value, "m_nWidth"); }
		}

		[Category("Appearance"), Description("The line colour.")]
		public Color Color
		{
			get { return m_Color; }
			set { SetField(ref m_Color, value, "m_Color"); }
		}

		[Category("Appearance"), DefaultValue(LinePattern.Solid), Description("The line pattern.")]
		public LinePattern Pattern
		{
			get { return m_Pattern; }
			set { SetField(ref m_Pattern, value, "m_Pattern"); }
		}

		[Category("Appearance"), DefaultValue(1), Description("Stretches the pattern's dashes and gaps.")]
		public int Factor
		{
			get { return m_nFactor; }
			set { SetField(ref m_nFactor, value, "m_nFactor"); }
		}

		/// <summary>Dash and gap lengths of the pattern in line widths; null for a solid line.</summary>
		float[] GetDashPattern()
		{
			switch (m_Pattern)
			{
				case LinePattern.PS_DOT:
					return new float[] { Math.Max(1, m_nFactor), Math.Max(1, m_nFactor) };
				default:
					return null;
			}
		}

		/// <summary>Length of one repeat of the pattern in pixels; 0 for a solid line.</summary>
		public float GetPatternLength()
		{
			float[] dashes = GetDashPattern();
			if (dashes == null)
				return 0;
			float length = 0;
			foreach (float dash in dashes)
				length += dash;
			return length * Math.Max(1, m_nWidth);
		}

		/// <summary>A pen for this line, its width multiplied by fScale.</summary>
		internal Pen CreatePen(float fScale)
		{
			Pen pen = new Pen(m_Color, Math.Max(1, m_nWidth) * fScale);
			float[] dashes = GetDashPattern();
			if (dashes != null)
				pen.DashPattern = dashes;
			return pen;
		}

		public void InitFromLineProperties(NLineProperties source)
		{
			SetField(ref m_nWidth, source.m_nWidth, "m_nWidth");
			SetField(ref m_Color, source.m_Color, "m_Color");
			SetField(ref m_Pattern, source.m_Pattern, "m_Pattern");
			SetField(ref m_nFactor, source.m_nFactor, "m_nFactor");
		}

		public object Clone()
		{
			return CloneObject();
		}

		public bool ShowEditor()
		{
			return ShowEditor("Line Properties");
		}

		protected override void InitFrom(object source)
		{
			InitFromLineProperties((NLineProperties)source);
		}
	}
}
