/*
 * Keeps an orthogonal link's bend points axis-aligned, with the first segment vertical, using step
 * counts read from the style's general row. The move checks tell trackers which axes a point may
 * be dragged along. OnConnectorChange realigns the point beside a moved end connector.
 * UpdateAdjacentPoints drags both neighbours of an edited point.
 */
using System.Data;
using System.Drawing;
using ZenlaRen.Geometry;
using System.Drawing.Drawing2D;
using ZenlaRen.Standard;

namespace ZenlaRen.Diagram.Links
{
  internal class NLinkGenericFirstVertical: NLinkGenericHV
  {
    public NLinkGenericFirstVertical()
      : base()
    {
    }
    
    /// <summary>
    /// Tracker index n controls point n+1, so tracker 0 drives point 1. Links with fewer than three
    /// steps in total have no free trackers.
    /// </summary>
    internal override bool IsXMoveable(int nTrackerIndex)
    {
      DataRow styleGeneral = GetStyleGeneralInfo(this.m_Style);
      int HStepsCount = (int) styleGeneral["HStepsCount"];
      int VStepsCount = (int) styleGeneral["VStepsCount"];
      
      if (HStepsCount + VStepsCount < 3)
        return false;

      int idx = nTrackerIndex + 1;
      if (idx == 1)
        return false;

      // The point before the last is pinned in X when the step counts differ; IsYMoveable pins it
      // in Y when they match.
      if ((idx == m_Link.m_Points.Count - 2) && (HStepsCount != VStepsCount))
        return false;      

      return true;
    }

    internal override bool IsYMoveable(int nTrackerIndex)
    {
      DataRow styleGeneral = GetStyleGeneralInfo(this.m_Style);
      int HStepsCount = (int) styleGeneral["HStepsCount"];
      int VStepsCount = (int) styleGeneral["VStepsCount"];
      
      if (HStepsCount + VStepsCount < 3)
        return false;

      int idx = nTrackerIndex+1;
      if (idx == 1)
        return true;

      if ((idx == m_Link.m_Points.Count - 2) && (HStepsCount == VStepsCount))
        return false;  

      return true;
    }

    public override void OnConnectorChange(NConnector con)
    {
      int nSize = m_Link.m_Points.m_ModelPoints.Count;
      if (nSize == 0)
        return;

      if (m_Link.GetFromConnector() == con)
      {
        NConnector fromCon = m_Link.GetFromConnector();
        PointF pt = fromCon.GetDirectionPoint();
        PointF g = new PointF(pt.X, m_Link.m_Points.GetView(1).Y);
        m_Link.m_Points.SetView(1, g);     
      }
      else
      {
        NConnector toCon = m_Link.GetToConnector();
        PointF pt = toCon.GetDirectionPoint();
        PointF g;
        // The axis taken from the end connector depends on parity: with 4 points, point 2 takes
        // the connector's X; with 5 points, point 3 takes its Y.
        if ((nSize % 2) == 0)
          g = new PointF(pt.X, m_Link.m_Points.GetView(nSize - 2).Y);
        else
          g = new PointF(m_Link.m_Points.GetView(nSize - 2).X, pt.Y);
        m_Link.m_Points.SetView(nSize - 2, g);                
      }
    }

    public override void UpdateAdjacentPoints(int nPointIndex)
    {
      PointF g;
      PointF pt = m_Link.m_Points.GetView(nPointIndex);
      // Odd points share X with the previous point and Y with the next one; even points do the
      // reverse. Moving point 1 to (50, 20) sets point 0's X to 50 and point 2's Y to 20.
      bool flag1 = (nPointIndex % 2) == 1;

      int index = GetPrevPointIndex(nPointIndex);
      if (index != -1)
      {        
        g = m_Link.m_Points.GetView(index);
        g = new PointF(flag1 ? pt.X : g.X, flag1 ? g.Y : pt.Y);
        m_Link.m_Points.SetView(index, g);
      }

      index = GetNextPointIndex(nPointIndex);
      if (index != -1)
      {
        g = m_Link.m_Points.GetView(index);
        g = new PointF(flag1 ? g.X : pt.X, flag1 ? pt.Y : g.Y);

        m_Link.m_Points.SetView(index, g);
      }
    }

  }
}
