/*
 * Hit-testing for point sets: a closed polygon tests point containment by the even-odd rule, and
 * both the polygon and the open polyline test rectangle overlap by passing each of their segments
 * to SegmentHitsRectangle, which intersects it with the rectangle's four edges as NGLine segments.
 */
using System;
using System.Drawing;

namespace ZenlaRen.Geometry
{
	/// <summary>Static helpers on points.</summary>
	public class NGeometryObject
	{
		public static float DistanceBetweenPoints(PointF pt1, PointF pt2)
		{
			float dx = pt2.X - pt1.X;
			float dy = pt2.Y - pt1.Y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// For (1,5) and (4,2) the extremes give left 1, top 2, width 3, height 3; null or empty
		/// input gives an empty rectangle.
		/// </summary>
		public static NGRectangle GetBoundsFromPoints(PointF[] points)
		{
			if (points == null || points.Length == 0)
				return NGRectangle.Empty();

			float left = points[0].X, top = points[0].Y, right = left, bottom = top;
			foreach (PointF pt in points)
			{
				left = Math.Min(left, pt.X);
				top = Math.Min(top, pt.Y);
				right = Math.Max(right, pt.X);
				bottom = Math.Max(bottom, pt.Y);
			}
			return new NGRectangle(RectangleF.FromLTRB(left, top, right, bottom));
		}

		public static void TranslatePoints(PointF[] points, float dx, float dy)
		{
			if (points == null)
				return;
			for (int i = 0; i < points.Length; i++)
				points[i] = new PointF(points[i].X + dx, points[i].Y + dy);
		}

		/// <summary>True when the segment touches the rectangle (an end inside or an edge crossed).</summary>
		internal static bool SegmentHitsRectangle(PointF pt1, PointF pt2, RectangleF rect)
		{
			// A segment with an end inside needs no edge test; this also covers a segment lying
			// wholly inside the rectangle, which crosses no edge.
			if (rect.Contains(pt1) || rect.Contains(pt2))
				return true;

			NGLine segment = new NGLine(pt1, pt2);
			PointF[] corners = { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
								   new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) };
			for (int i = 0; i < 4; i++)
			{
				NGLine edge = new NGLine(corners[i], corners[(i + 1) % 4]);
				if (segment.Intersect(edge) != PointF.Empty)
					return true;
			}
			return false;
		}
	}

	/// <summary>A closed polygon.</summary>
	public class NGPolygon
	{
		protected PointF[] m_Points;

		public NGPolygon(PointF[] points)
		{
			m_Points = points;
		}

		/// <summary>Even-odd point-in-polygon test.</summary>
		public bool Contains(PointF pt)
		{
			bool bInside = false;
			int count = m_Points.Length;
			// j trails i by one, starting at the last point, so each edge including the closing
			// one is visited once.
			for (int i = 0, j = count - 1; i < count; j = i++)
			{
				PointF a = m_Points[i], b = m_Points[j];
				// Only edges that straddle the horizontal through pt count, which also keeps b.Y -
				// a.Y nonzero in the division; the crossing x is compared with pt.X to count
				// crossings to its right.
				if ((a.Y > pt.Y) != (b.Y > pt.Y) &&
					pt.X < (b.X - a.X) * (pt.Y - a.Y) / (b.Y - a.Y) + a.X)
					bInside = !bInside;
			}
			return bInside;
		}

		/// <summary>True when the polygon and the rectangle overlap.</summary>
		public bool HitTest(NGRectangle rect)
		{
			if (m_Points.Length == 0)
				return false;
			RectangleF r = rect.RectF;
			// A rectangle wholly inside the polygon crosses no edge, so one of its corners is
			// tested first.
			if (Contains(new PointF(r.X, r.Y)))
				return true;
			int count = m_Points.Length;
			for (int i = 0; i < count; i++)
			{
				if (NGeometryObject.SegmentHitsRectangle(m_Points[i], m_Points[(i + 1) % count], r))
					return true;
			}
			return false;
		}
	}

	/// <summary>An open chain of segments.</summary>
	public class NGPolyline
	{
		protected PointF[] m_Points;

		public NGPolyline(PointF[] points)
		{
			m_Points = points;
		}

		/// <summary>True when any segment (or the single point) touches the rectangle.</summary>
		public bool HitTest(NGRectangle rect)
		{
			RectangleF r = rect.RectF;
			if (m_Points.Length == 1)
				return r.Contains(m_Points[0]);
			for (int i = 0; i + 1 < m_Points.Length; i++)
			{
				if (NGeometryObject.SegmentHitsRectangle(m_Points[i], m_Points[i + 1], r))
					return true;
			}
			return false;
		}
	}
}
