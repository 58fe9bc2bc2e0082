using System.Collections;
using System.Drawing;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.UIControls;
using System.Data;

namespace ZenlaRen.Diagram.Links
{
	internal class NLinkGenericFirstHorizontal : NLinkGenericHV
	{
		public NLinkGenericFirstHorizontal() : base()
		{
		}

		/// <summary>
		/// Tracker index is translated to point index by adding one, because point 0 is the start
		/// point.
		/// </summary>
		internal override bool IsXMoveable(int nTrackerIndex)
		{
			DataRow		rowGeneralInfo = GetStyleGeneralInfo(m_Style);

			int			nHStepsCount = (int)rowGeneralInfo["HStepsCount"];
			int			nVStepsCount = (int)rowGeneralInfo["VStepsCount"];

			// simple changing
			if (nHStepsCount + nVStepsCount < 3)
				return false;

			// because the real index has been translated to the points array
			// we have to separate the index from that translation in order
			// to get the "CanMove" value fixed
			// the points array seams to be always ahead of the real index by one

			int					nPointIndex = nTrackerIndex+1;

			// if this is the first point
			if (nPointIndex == 1)
				return true;

			// if this is the last point
			if (nPointIndex == m_Link.m_Points.Count-2)
			{
				// if point last point is horizontal
				// and preceding point is vertical cannot move 
				// because of neighboor relations
				if (nHStepsCount == nVStepsCount)
					return false;
			}

			return true;
		}

		internal override bool IsYMoveable(int nTrackerIndex)
		{
			DataRow		rowGeneralInfo = GetStyleGeneralInfo(m_Style);

			int			nHStepsCount = (int)rowGeneralInfo["HStepsCount"];
			int			nVStepsCount = (int)rowGeneralInfo["VStepsCount"];

			// simple changing
			if (nHStepsCount + nVStepsCount < 3)
				return false;

			// because the real index has been translated to the points array
			// we have to separate the index from that translation in order
			// to get the "CanMove" value fixed
			// the points array seams to be always ahead of the real index by one

			int					nPointIndex = nTrackerIndex+1;

			// The first bend shares Y with the horizontal start segment, so only X may change.
			if (nPointIndex == 1)
				return false;

			// For the last bend, unequal counts mean its Y is bound to the end segment.
			if (nPointIndex == m_Link.m_Points.Count-2)
			{
				// if the last point is non horizontal
				// and preceding point non horizontal cannot move 
				// because of neighbour relations
				if (nHStepsCount != nVStepsCount)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Only the bend next to the moved connector is changed, keeping the adjoining segment
		/// straight.
		/// </summary>
		public override void OnConnectorChange(NConnector con)
		{
			int				nCnt = ((ArrayList)m_Link.m_Points.m_ModelPoints).Count;

			// null link
			if (nCnt == 0)
				return;

			PointF			ptNew;
			NConnector		from = m_Link.GetFromConnector();
			NConnector		to;

			// point from
			if (from == con)
			{
				ptNew  = from.GetDirectionPoint();

				// update position
				PointF ptOld = m_Link.m_Points.GetView(1);

				// The first segment is horizontal: keep the bend's X, take the connector's Y.
				ptNew = new PointF(ptOld.X, ptNew.Y);
		 
				// set adjacent position
				m_Link.m_Points.SetView(1, ptNew); 
			}
			else
			{
				to = m_Link.GetToConnector();
				ptNew  = to.GetDirectionPoint(); 

				// update position
				if (nCnt % 2 == 0) 
				{
					PointF ptOld = m_Link.m_Points.GetView(nCnt-2);
					ptNew = new PointF(ptOld.X, ptNew.Y);
				}
				else
				{
					ptNew = new PointF(ptNew.X, m_Link.m_Points.GetView(nCnt-2).Y);
				}
		 
				// set adjacent position
				m_Link.m_Points.SetView(nCnt-2, ptNew); 
			}
		}

		public override void UpdateAdjacentPoints(int nPointIndex)
		{
			PointF		pt, ptAdj;

			// point to compare
			pt = m_Link.m_Points.GetView(nPointIndex);
			// On a first-horizontal path the segment into an even point is vertical and the next
			// one horizontal; e.g. point 2 shares X with point 1 and Y with point 3.
			bool		bEven = (nPointIndex%2 == 0);

			// update previous point
			int		nPrevIndex = GetPrevPointIndex(nPointIndex);
			if (nPrevIndex != -1)
			{
				ptAdj = m_Link.m_Points.GetView(nPrevIndex);
				ptAdj = new PointF(bEven ? pt.X : ptAdj.X, (bEven ? ptAdj.Y : pt.Y));
				m_Link.m_Points.SetView(nPrevIndex, ptAdj); 
			}

			// update next point
			int		nNextIndex = GetNextPointIndex(nPointIndex);
			if (nNextIndex != -1)
			{
				ptAdj = m_Link.m_Points.GetView(nNextIndex);
				ptAdj = new PointF(bEven ? ptAdj.X : pt.X, (bEven ? pt.Y : ptAdj.Y));
				m_Link.m_Points.SetView(nNextIndex, ptAdj); 
			}
		}	
	}
}
