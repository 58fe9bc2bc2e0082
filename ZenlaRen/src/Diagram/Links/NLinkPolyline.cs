using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Cryptography;

using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Links
{
	//-------- Polyline ----------

	internal class NLinkPolyline : NLinkBase
	{
		/// <summary>
		/// Tracker list rebuilt by GetPoints: midpoints at even indices, real intermediate points
		/// at odd indices; endpoints are not included.
		/// </summary>
		internal ArrayList		m_arrTrackerPoints;

		public	NLinkPolyline() 
		{
			m_arrTrackerPoints = new ArrayList();
		}

		public override PointF GetDirectionalPoint(Guid id)
		{
            int count = m_Link.m_Points.Count;

			// With bends, direction at each end comes from the adjacent bend (index 1 or count-2),
			// not the far endpoint.
			if (count > 2)
			{
				if (id == m_Link.m_ConnectorFromId)
                    return m_Link.m_Points.GetView(1);
				else
                    return m_Link.m_Points.GetView(count-2);
			}
			return base.GetDirectionalPoint(id);
		}

		public override bool CanConvertTo(LineLinkStyle style)
		{
			if (base.CanConvertTo(style)) 
				return true;
			
			switch(style)
			{
				case LineLinkStyle.Spline:		return true;
			}

			return false;
		}

		public override int GetInitialPointCount(bool bRecurentLink)
		{
			// A link back to the same element starts with two bends so it can loop out and return.
			if (bRecurentLink)
				return 4;
			else	
				return 2;	
		}

		//-------------------------------
		//		Polyline custom tracking
		//-------------------------------

		internal override bool OnStartTracking(int nTrackerIndex, PointF pt)
		{
            // insert a new point when moving an intermediate (insertion) point
			if (nTrackerIndex%2 == 0)
			{
                // Even tracker 2k is the midpoint between link points k and k+1, so the new point
                // goes in at k+1. Example: tracker 2 inserts at index 2.
                int idx = nTrackerIndex/2 + 1;
				m_Link.m_Points.InsertView(idx, pt);	
				return true;
			}
			return false;
		}

		internal override void SetLocation(int nTrackerIndex, PointF pt)
		{
            // Odd tracker 2k-1 maps to link point k (tracker 1 is point 1); even trackers map to
            // the point just inserted by OnStartTracking.
            int idx = nTrackerIndex/2 + 1;
            m_Link.m_Points.SetView(idx, pt);	
		}

		internal override bool OnEndTracking(int nTrackerIndex, PointF pt)
		{
            // determine whether moved point is on line between its neighbors
            // if so, delete it
            int iCurPointIdx = nTrackerIndex / 2 + 1;
            // Needs a point on each side, which holds because trackers never map to the first or
            // last link point.
            PointF ptPrev = m_Link.m_Points.GetView(iCurPointIdx-1);
            PointF ptNext = m_Link.m_Points.GetView(iCurPointIdx+1);
			
			NGLine	line = new NGLine(ptPrev, ptNext);
			
			// A bend within 10 units of the straight line through its neighbours is dropped, so
			// straightening a segment removes the bend.
			if (line.Contains(pt, 10))
                m_Link.m_Points.RemoveAt(iCurPointIdx);

			return true;
		}

        internal override ArrayList	GetPoints()
        {
            // handle the insertion points

            // clear out any old tracker points
            m_arrTrackerPoints.Clear();

            int iLinkPointCount = m_Link.m_Points.Count;

            // start from the 1st point
            PointF ptPrev = m_Link.m_Points.GetView(0);

            // add the rest; an intermediate point between each point
            PointF pt, mid = new PointF();

            // For n link points this yields 2n-3 trackers: n-1 midpoints and n-2 intermediate
            // points. Example: 3 points give midpoint, point 1, midpoint.
            for (int i = 1; i < iLinkPointCount; i++)
            {
                // compute middle point whose motion results in adding a point
                pt = m_Link.m_Points.GetView(i);

                mid.X = (pt.X + ptPrev.X) / 2f;
                mid.Y = (pt.Y + ptPrev.Y) / 2f;

                // PointF is a struct, so Add boxes the current value and reusing mid across
                // iterations is fine.
                m_arrTrackerPoints.Add(mid);
                if (i != iLinkPointCount-1)
                    m_arrTrackerPoints.Add(pt);

                ptPrev = pt;
            }

            return m_arrTrackerPoints;
        }

        internal override bool IsBasePoint(int nIndexOfGripoper)
        {
            // skip the extra points you see
            return nIndexOfGripoper % 2 != 0;
        }
    }
}
