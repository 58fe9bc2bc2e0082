using System;
using System.Collections;
using System.Drawing;
using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Bridges
{
	/// <summary>
	/// The bridges of one line link, kept in one subset per link segment. After Sort the bridges
	/// of a segment follow the direction in which the segment is drawn; Merge joins bridges that
	/// overlap into one.
	/// </summary>
	internal class NBridgeCollection
	{
		internal NLineLink	m_Link;
		internal ArrayList	m_arrSubsets;

		public NBridgeCollection(NLineLink link)
		{
			m_Link = link;
			m_arrSubsets = new ArrayList();
		}

		/// <summary>
		/// Drops every bridge and makes one empty subset per segment.
		/// </summary>
		public void InitSubsets(int segmentCount)
		{
			m_arrSubsets.Clear();
			for (int i = 0; i < segmentCount; i++)
				m_arrSubsets.Add(new ArrayList());
		}

		public void AddBridge(NBridge bridge)
		{
			((ArrayList)m_arrSubsets[bridge.m_nSegment]).Add(bridge);
		}

		/// <summary>
		/// Returns the bridges of a segment, or null when the segment has none.
		/// </summary>
		public ArrayList GetBridgesForSegment(int segment)
		{
			if (segment < 0 || segment >= m_arrSubsets.Count)
				return null;

			ArrayList bridges = (ArrayList)m_arrSubsets[segment];
			return bridges.Count == 0 ? null : bridges;
		}

		public bool IsEmpty()
		{
			foreach (ArrayList bridges in m_arrSubsets)
			{
				if (bridges.Count != 0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Orders the bridges of every segment from its first point to its second, along the
		/// axis on which the segment runs farther.
		/// </summary>
		public void Sort()
		{
			for (int i = 0; i < m_arrSubsets.Count; i++)
			{
				ArrayList bridges = (ArrayList)m_arrSubsets[i];
				if (bridges.Count < 2)
					continue;

				PointF start = m_Link.m_Points.GetView(i);
				PointF end = m_Link.m_Points.GetView(i + 1);
				float dx = end.X - start.X;
				float dy = end.Y - start.Y;

				IComparer comparer;
				if (Math.Abs(dx) >= Math.Abs(dy))
					comparer = dx >= 0 ? (IComparer)new NBridgeIncreaseX() : new NBridgeDecreaseX();
				else
					comparer = dy >= 0 ? (IComparer)new NBridgeIncreaseY() : new NBridgeDecreaseY();

				bridges.Sort(comparer);
			}
		}

		/// <summary>
		/// Joins sorted bridges of a segment that overlap: the first one is stretched to the end
		/// of the second (control point 1 is where a bridge starts, control point 0 where it ends)
		/// and the second is dropped.
		/// </summary>
		public void Merge()
		{
			foreach (ArrayList bridges in m_arrSubsets)
			{
				int i = 0;
				while (i < bridges.Count - 1)
				{
					NBridge cur = (NBridge)bridges[i];
					NBridge next = (NBridge)bridges[i + 1];

					float curLength = NGeometryObject.DistanceBetweenPoints(cur.m_ControlPoints[1], cur.m_ControlPoints[0]);
					if (NGeometryObject.DistanceBetweenPoints(cur.m_ControlPoints[1], next.m_ControlPoints[1]) > curLength)
					{
						i++;
						continue;
					}

					if (NGeometryObject.DistanceBetweenPoints(cur.m_ControlPoints[1], next.m_ControlPoints[0]) > curLength)
						cur.m_ControlPoints[0] = next.m_ControlPoints[0];

					cur.m_IntersectionPoint = new PointF(
						(cur.m_ControlPoints[0].X + cur.m_ControlPoints[1].X) / 2,
						(cur.m_ControlPoints[0].Y + cur.m_ControlPoints[1].Y) / 2);
					bridges.RemoveAt(i + 1);
				}
			}
		}
	}
}
