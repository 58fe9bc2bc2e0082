using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenlaRen.Graphics2D
{
	/// <summary>
	/// Rotation of a shape: Unrotated, or one of the ShapeRotation steps (value = rotation + 1).
	/// </summary>
	public enum ShapeOrientation
	{
		Unrotated,
		Deg0,
		Deg90,
		Deg180,
		Deg270
	}

	/// <summary>What a shape's filling is painted with.</summary>
	public struct NPaintInfo
	{
		public Brush PaintBrush;
	}

	/// <summary>
	/// The paths of a shape: path 0 is the outline, further paths are inner lines.
	/// </summary>
	public class NPathArray : IEnumerable
	{
		ArrayList m_Paths = new ArrayList();

		public NPathArray()
		{
		}

		public int Count
		{
			get { return m_Paths.Count; }
		}

		public GraphicsPath this[int index]
		{
			get { return (GraphicsPath)m_Paths[index]; }
		}

		/// <summary>Makes the array hold exactly nCount empty paths.</summary>
		public void Prepare(int nCount)
		{
			while (m_Paths.Count > nCount)
			{
				((GraphicsPath)m_Paths[m_Paths.Count - 1]).Dispose();
				m_Paths.RemoveAt(m_Paths.Count - 1);
			}
			foreach (GraphicsPath path in m_Paths)
				path.Reset();
			while (m_Paths.Count < nCount)
				m_Paths.Add(new GraphicsPath());
		}

		/// <summary>Rounds every point of every path to whole pixels.</summary>
		public void RoundPathPoints()
		{
			for (int i = 0; i < m_Paths.Count; i++)
			{
				GraphicsPath path = (GraphicsPath)m_Paths[i];
				if (path.PointCount == 0)
					continue;
				PointF[] points = path.PathPoints;
				byte[] types = path.PathTypes;
				for (int j = 0; j < points.Length; j++)
					points[j] = new PointF((float)Math.Round(points[j].X), (float)Math.Round(points[j].Y));
				m_Paths[i] = new GraphicsPath(points, types, path.FillMode);
				path.Dispose();
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_Paths.GetEnumerator();
		}
	}
}
