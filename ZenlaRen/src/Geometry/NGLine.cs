using System;
using System.Drawing;

namespace ZenlaRen.Geometry
{
	/// <summary>
	/// A line segment with its cached line equation a*x + b*y + c = 0 (a, b normalised).
	/// </summary>
	public class NGLine
	{
		PointF m_Point1;
		PointF m_Point2;
		float m_fA;
		float m_fB;
		float m_fC;

		public NGLine()
		{
		}

		public NGLine(PointF pt1, PointF pt2)
		{
			RecalcParams(pt1, pt2);
		}

		public PointF Point1
		{
			get { return m_Point1; }
		}

		public PointF Point2
		{
			get { return m_Point2; }
		}

		public void RecalcParams(PointF pt1, PointF pt2)
		{
			m_Point1 = pt1;
			m_Point2 = pt2;
			float a = pt2.Y - pt1.Y;
			float b = pt1.X - pt2.X;
			float length = (float)Math.Sqrt(a * a + b * b);
			if (length == 0)
			{
				m_fA = m_fB = m_fC = 0;
				return;
			}
			m_fA = a / length;
			m_fB = b / length;
			m_fC = -(m_fA * pt1.X + m_fB * pt1.Y);
		}

		/// <summary>Distance of the point from the infinite line (from Point1 for a zero-length segment).</summary>
		float DistanceFromLine(PointF pt)
		{
			if (m_fA == 0 && m_fB == 0)
				return NGeometryObject.DistanceBetweenPoints(pt, m_Point1);
			return Math.Abs(m_fA * pt.X + m_fB * pt.Y + m_fC);
		}

		public bool Contains(PointF pt)
		{
			return Contains(pt, 1);
		}

		/// <summary>True when the point lies on the segment within the tolerance.</summary>
		public bool Contains(PointF pt, int nTolerance)
		{
			if (DistanceFromLine(pt) > nTolerance)
				return false;
			RectangleF bounds = RectangleF.FromLTRB(Math.Min(m_Point1.X, m_Point2.X), Math.Min(m_Point1.Y, m_Point2.Y),
				Math.Max(m_Point1.X, m_Point2.X), Math.Max(m_Point1.Y, m_Point2.Y));
			bounds.Inflate(nTolerance, nTolerance);
			return bounds.Contains(pt);
		}

		/// <summary>True when the point lies on the infinite line within the tolerance.</summary>
		public bool StraightLineContains(PointF pt, float fTolerance)
		{
			return DistanceFromLine(pt) <= fTolerance;
		}

		public bool ParallelTo(NGLine line)
		{
			return Math.Abs(m_fA * line.m_fB - m_fB * line.m_fA) < 1e-4f;
		}

		/// <summary>The crossing point of the two segments; PointF.Empty when they do not cross.</summary>
		public PointF Intersect(NGLine line)
		{
			float dx1 = m_Point2.X - m_Point1.X, dy1 = m_Point2.Y - m_Point1.Y;
			float dx2 = line.m_Point2.X - line.m_Point1.X, dy2 = line.m_Point2.Y - line.m_Point1.Y;
			float denominator = dx1 * dy2 - dy1 * dx2;
			if (Math.Abs(denominator) < 1e-6f)
				return PointF.Empty;

			float ex = line.m_Point1.X - m_Point1.X, ey = line.m_Point1.Y - m_Point1.Y;
			float t = (ex * dy2 - ey * dx2) / denominator;
			float u = (ex * dy1 - ey * dx1) / denominator;
			if (t < 0 || t > 1 || u < 0 || u > 1)
				return PointF.Empty;

			return new PointF(m_Point1.X + t * dx1, m_Point1.Y + t * dy1);
		}
	}
}
