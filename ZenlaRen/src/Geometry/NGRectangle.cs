using System;
using System.Drawing;

namespace ZenlaRen.Geometry
{
	/// <summary>
	/// A rectangle object (reference type, so it can be shared and changed in place).
	/// </summary>
	[Serializable]
	public class NGRectangle
	{
		RectangleF m_Rect;

		public NGRectangle()
		{
		}

		public NGRectangle(RectangleF rect)
		{
			m_Rect = rect;
		}

		/// <summary>The rectangle spanned by two corners, in any order.</summary>
		public NGRectangle(PointF pt1, PointF pt2)
		{
			m_Rect = RectangleF.FromLTRB(Math.Min(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y),
				Math.Max(pt1.X, pt2.X), Math.Max(pt1.Y, pt2.Y));
		}

		public NGRectangle(PointF location, SizeF size)
		{
			m_Rect = new RectangleF(location, size);
		}

		public NGRectangle(float x, float y, float width, float height)
		{
			m_Rect = new RectangleF(x, y, width, height);
		}

		public static NGRectangle Empty()
		{
			return new NGRectangle(RectangleF.Empty);
		}

		public RectangleF RectF
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		public float X { get { return m_Rect.X; } set { m_Rect.X = value; } }
		public float Y { get { return m_Rect.Y; } set { m_Rect.Y = value; } }
		public float Width { get { return m_Rect.Width; } set { m_Rect.Width = value; } }
		public float Height { get { return m_Rect.Height; } set { m_Rect.Height = value; } }

		public PointF LeftTop
		{
			get { return m_Rect.Location; }
		}

		public PointF RightBottom
		{
			get { return new PointF(m_Rect.Right, m_Rect.Bottom); }
		}

		public PointF GetCenterPoint()
		{
			return new PointF(m_Rect.X + m_Rect.Width / 2, m_Rect.Y + m_Rect.Height / 2);
		}

		public void Inflate(float dx, float dy)
		{
			m_Rect.Inflate(dx, dy);
		}

		public void Translate(float dx, float dy)
		{
			m_Rect.Offset(dx, dy);
		}

		/// <summary>Grows this rectangle to contain the other one; an empty rectangle takes the other's bounds.</summary>
		public void Union(NGRectangle other)
		{
			if (other == null || other.m_Rect.IsEmpty)
				return;
			if (m_Rect.IsEmpty)
				m_Rect = other.m_Rect;
			else
				m_Rect = RectangleF.Union(m_Rect, other.m_Rect);
		}

		public bool Contains(PointF pt)
		{
			return m_Rect.Contains(pt);
		}
	}
}
