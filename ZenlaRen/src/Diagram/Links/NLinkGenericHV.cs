/*
 * Routes links as alternating horizontal and vertical segments and lets the user drag their bend
 * points. Reroute asks a grid bypasser for a route: the recurrent bypasser for a reflexive link in
 * a reflexive style, the multiple bypasser otherwise. It stores the from point, the bend points
 * and the to point in the link's point list. A drag runs SetLocation, then CascadeUpdateLocation,
 * then GeneratePointDelta, which zeroes blocked axes through IsXMoveable and IsYMoveable, and
 * finally UpdateAdjacentPoints, which subclasses override to realign neighbours. Three static
 * tables, built once, hold per-style step counts and grid flags.
 */
using System;
using System.Collections;
using System.Drawing;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using System.Data;

namespace ZenlaRen.Diagram.Links
{
	internal class NLinkGenericHV : NLinkBase
	{
		/// <summary>
		/// Both bypassers stay on the instance so TestPaint can show the grid of the last route.
		/// </summary>
		internal NBypasserMultiple		m_MultiBypasser;
		internal NBypasserRecurrent		m_RecurrentBypasser;

		/// <summary>
		/// Rows of these tables are fetched by position, (int)style - 4, so each table's rows must
		/// be added in the style enum's order; a style with value 4 reads row 0.
		/// </summary>
		internal static DataTable		s_GeneralInfoTable;
		internal static DataTable		s_MultipleGridInfoTable;
		internal static DataTable		s_RecurrentGridInfoTable;

		// logic objects
		public NLinkGenericHV() : base()
		{
			m_MultiBypasser = new NBypasserMultiple();
			m_RecurrentBypasser = new NBypasserRecurrent();
		}

		/// <summary>
		/// Runs before the class is first used, so the style lookups find filled tables.
		/// </summary>
		static NLinkGenericHV()
		{
			CreateGeneralInfoTable();
			CreateMiltipleGridInfoTable();
			CreateRecurrentGridInfoTable();
		}

		/// <summary>
		/// The base version leaves neighbours unchanged. CascadeUpdateLocation calls it after
		/// moving a point, so an override can keep the segments horizontal or vertical.
		/// </summary>
		public virtual void UpdateAdjacentPoints(int nPointIndex)
		{
			// empty
		}
		
		/// <summary>
		/// With more than two points, the direction at a connector comes from its neighbouring bend
		/// point. That is index 1 for the from connector and Count-2 for any other id, so with 5
		/// points these are 1 and 3. Shorter lists defer to the base.
		/// </summary>
		public override PointF GetDirectionalPoint(Guid id)
		{
			int				nCnt = m_Link.m_Points.Count;
			if (nCnt <= 2)
				return base.GetDirectionalPoint(id);

			if (id == m_Link.m_ConnectorFromId)
				return m_Link.m_Points.GetView(1);

			return m_Link.m_Points.GetView(nCnt - 2);
		}

		public override void Reroute()
		{
			// null points collection
			m_Link.m_Points.Clear();

			// The point list was emptied above, so both outcomes below rebuild it from scratch.
			NBypassRoute		Route = null;
			NBypassGrid			BypasserGrid = null;

			// reflexive second step - reroute using recurrent bypasser
			// if style is hv or vh
			if (m_Link.IsReflexive() && NLineLink.IsReflexiveStyle(m_Style))
			{
				m_RecurrentBypasser.InitBypasser(m_Link.GetFromConnector().GetNode(), m_Style);
				Route = m_RecurrentBypasser.FindRoute(m_Link.m_HVLinkRouteStyle);
				BypasserGrid = m_RecurrentBypasser.Grid;
			}
			else
			{
				m_MultiBypasser.InitBypasser(m_Link.GetFromConnector(), m_Link.GetToConnector(), m_Style);
				Route = m_MultiBypasser.FindRoute(m_Link.m_HVLinkRouteStyle);
				BypasserGrid = m_MultiBypasser.Grid;
			}

			// Without a route the link falls back to three points through the midpoint: from (0,0)
			// to (10,20) gives (5,10) as the single bend point.
			if (Route == null)
			{
				PointF		from = GetFromPoint();
				PointF		to = GetToPoint();
				
				m_Link.m_Points.AddView(from);
				m_Link.m_Points.AddView(new PointF((from.X+to.X)/2, (from.Y+to.Y)/2));
				m_Link.m_Points.AddView(to);

				return;
			}
			
			// first point is always fromPoint
			m_Link.m_Points.AddView(GetFromPoint());

			// extract points
			Route.ExtractPoints(m_Link.m_Points, BypasserGrid);

			// last point in collection is always the clipped toPoint
			m_Link.m_Points.AddView(GetToPoint());
		}

		// return points array - only bend points
		internal override ArrayList GetPoints()
		{
			// Clone gives a shallow copy, so dropping the two end points leaves the link's own
			// list intact. The list is expected to hold at least its two end points.
			ArrayList	points = (ArrayList)((ArrayList)m_Link.m_Points.m_ViewPoints).Clone();

			points.RemoveAt(0);
			points.RemoveAt(points.Count - 1);

			return points;
		}

		/// <summary>
		/// Tracker indices skip the from point, so tracker 0 moves point 1, the first bend point.
		/// </summary>
		internal override void SetLocation(int nTrackerIndex, PointF pt)
		{
			// tracker is ahead of the points array by one
			int				nPointIndex=nTrackerIndex+1;

			CascadeUpdateLocation(nPointIndex, pt);
		}

		/// <summary>
		/// Both neighbour helpers return -1 past either end of the list, so callers can skip the
		/// missing neighbour.
		/// </summary>
		internal int GetPrevPointIndex(int nPointIndex)
		{
			if (nPointIndex-1 < 0)
				return -1;

			return nPointIndex-1;
		}

		internal int GetNextPointIndex(int nPointIndex)
		{
			if (nPointIndex+1 >= m_Link.m_Points.Count)
				return -1;

			return nPointIndex+1;
		}

		// return size by which the line is moved to new position
		internal SizeF GeneratePointDelta(int nPointIndex, PointF pt)
		{
			PointF		ptOld = m_Link.m_Points.GetView(nPointIndex);
			SizeF		Delta = new SizeF(pt.X-ptOld.X, pt.Y-ptOld.Y);

			// The moveability checks take tracker indices, hence nPointIndex - 1. A blocked axis
			// keeps its old coordinate.
			if (!IsXMoveable(nPointIndex - 1))
				Delta.Width = 0;
			if (!IsYMoveable(nPointIndex - 1))
				Delta.Height = 0;

			return Delta;
		}

		internal void CascadeUpdateLocation(int nPointIndex, PointF pt)
		{
			SizeF		Delta = new SizeF(0,0);

			// change position
			Delta = GeneratePointDelta(nPointIndex, pt);
			PointF		ptOld = m_Link.m_Points.GetView(nPointIndex);

			// The filtered delta is applied, not pt itself: old (10,10) and target (15,30) with X
			// blocked give delta (0,20) and new point (10,30).
			ptOld = new PointF(ptOld.X + Delta.Width, ptOld.Y + Delta.Height);
			m_Link.m_Points.SetView(nPointIndex, ptOld); 

			// update adjacent points
			UpdateAdjacentPoints(nPointIndex);					
		}

		// create static tables

		internal static void CreateGeneralInfoTable()
		{
			// FirstVertical is true for the styles whose name starts with V. HStepsCount and
			// VStepsCount count the steps in each direction; for example, VHV has 1 horizontal and
			// 2 vertical.
			s_GeneralInfoTable = new DataTable("General Info Table");

			s_GeneralInfoTable.Columns.Add("LineLinkStyle", typeof(LineLinkStyle));
			s_GeneralInfoTable.Columns.Add("FirstVertical", typeof(bool));
			s_GeneralInfoTable.Columns.Add("HStepsCount", typeof(int));
			s_GeneralInfoTable.Columns.Add("VStepsCount", typeof(int));

			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.VH,		true,	1,	1});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.HV,		false,	1,	1});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.VHV,		true,	1,	2});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.HVH,		false,	2,	1});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVH,	true,	2,	2});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHV,	false,	2,	2});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHV,	true,	2,	3});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVH,	false,	3,	2});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHVH,	true,	3,	3});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVHV,	false,	3,	3});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHVHV,	true,	3,	4});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVHVH,	false,	4,	3});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHVHVH,true,	4,	4});
			s_GeneralInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVHVHV,false,	4,	4});
		}

		internal static void CreateMiltipleGridInfoTable()
		{
			// Each row holds one bool per named column for a style, read by position through
			// GetStyleMutltipleInfo.
			s_MultipleGridInfoTable = new DataTable("Multiple Info Table");

			s_MultipleGridInfoTable.Columns.Add("LineLinkStyle",	typeof(LineLinkStyle));
			s_MultipleGridInfoTable.Columns.Add("b1 far X",		typeof(bool));
			s_MultipleGridInfoTable.Columns.Add("b1 far Y",		typeof(bool));
			s_MultipleGridInfoTable.Columns.Add("b2 far X",		typeof(bool));
			s_MultipleGridInfoTable.Columns.Add("b2 far Y",		typeof(bool));
			s_MultipleGridInfoTable.Columns.Add("b1 near X",		typeof(bool));
			s_MultipleGridInfoTable.Columns.Add("b1 near Y",		typeof(bool));
			s_MultipleGridInfoTable.Columns.Add("CenterX",		typeof(bool));
			s_MultipleGridInfoTable.Columns.Add("CenterY",		typeof(bool));

			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VH,		false,	false,	false,	false,	false,	false,	false,		false});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HV,		false,	false,	false,	false,	false,	false,	false,		false});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHV,		false,	false,	false,	false,	false,	false,	false,		true});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVH,		false,	false,	false,	false,	false,	false,	true,		false});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVH,	false,	false,	false,	false,	false,	false,	true,		true});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHV,	false,	false,	false,	false,	false,	false,	true,		true});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHV,	false,	true,		false,	true,		false,	false,	true,		false});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVH,	true,		false,	true,		false,	false,	false,	false,		true});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHVH,	true,		true,		true,		false,	false,	false,	false,		true});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVHV,	true,		true,		false,	true,		false,	false,	true,		false});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHVHV,true,		true,		true,		true,		false,	false,	false,		true});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVHVH,true,		true,		true,		true,		false,	false,	true,		false});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHVHVH,true,		true,		true,		true,		false,	true,		true,		false});
			s_MultipleGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVHVHV,true,		true,		true,		true,		true,		false,	false,		true});
		}

		internal static void CreateRecurrentGridInfoTable()
		{
			// Side flags per style, read through GetStyleRecurrentInfo. The four shortest and the
			// four longest styles have every flag false.
			s_RecurrentGridInfoTable = new DataTable("Recurrent Info Table");

			s_RecurrentGridInfoTable.Columns.Add("LineLinkStyle",	typeof(LineLinkStyle));
			s_RecurrentGridInfoTable.Columns.Add("left",			typeof(bool));
			s_RecurrentGridInfoTable.Columns.Add("top",			typeof(bool));
			s_RecurrentGridInfoTable.Columns.Add("right",			typeof(bool));
			s_RecurrentGridInfoTable.Columns.Add("bottom",		typeof(bool));

			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VH,			false,	false,	false,	false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HV,			false,	false,	false,	false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHV,		false,	false,	false,	false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVH,		false,	false,	false,	false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVH,		false,	true,		true,		false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHV,		false,	true,		true,		false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHV,	false,	true,		true,		true});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVH,	true,		true,		true,		false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHVH,	true,		true,		true,		true});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVHV,	true,		true,		true,		true});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHVHV,false,	false,	false,	false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVHVH,false,	false,	false,	false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.HVHVHVHV,false,	false,	false,	false});
			s_RecurrentGridInfoTable.Rows.Add(new object[] {LineLinkStyle.VHVHVHVH,false,	false,	false,	false});
		}

		internal static DataRow GetStyleGeneralInfo(LineLinkStyle style)
		{
			// There is no range check: a style whose value minus 4 falls outside the row range
			// makes the Rows indexer throw.
			return s_GeneralInfoTable.Rows[(int)style - 4];
		}

		internal static DataRow GetStyleMutltipleInfo(LineLinkStyle style)
		{
			return s_MultipleGridInfoTable.Rows[(int)style - 4];
		}

		internal static DataRow GetStyleRecurrentInfo(LineLinkStyle style)
		{
			return s_RecurrentGridInfoTable.Rows[(int)style - 4];
		}

		// Link test, debug code
		// paint bypass grid
		internal void TestPaint(Graphics g)
		{
			// paint grid
			NBypassGrid		BypasserGrid = null;

			// reflexive second step - reroute using recurrent bypasser
			// if style is hv or vh
			if (m_Link.IsReflexive() && NLineLink.IsReflexiveStyle(m_Style))
			{
				BypasserGrid = m_RecurrentBypasser.Grid;
			}
			else
			{
				BypasserGrid = m_MultiBypasser.Grid;
			}

			// Drawing needs at least two lines on each axis, because each grid line spans from the
			// first to the last line of the other axis.
			if (BypasserGrid.XLines.Count <= 1 || BypasserGrid.YLines.Count <= 1)
				return;

			// Red marks cells that cannot be passed, green marks cells where the route cannot
			// turn, and blue is the link's path. A cell matching both gets both squares, with
			// green drawn last.
			Pen			gridPen = new Pen(Color.Gray, 1);
			Pen			emptyPen = new Pen(Color.Red, 1);
			Pen			singlePen = new Pen(Color.Green, 1);
			Pen			routePen = new Pen(Color.Blue, 2);

			// vertical lines
			foreach (NBypassGridLine line in BypasserGrid.XLines)
				g.DrawLine(gridPen, line.m_fValue, BypasserGrid.YLines.GetValue(0), 
					line.m_fValue, BypasserGrid.YLines.GetValue(BypasserGrid.YLines.Count-1));	

			// horizontal lines
			foreach (NBypassGridLine line in BypasserGrid.YLines)
				g.DrawLine(gridPen, BypasserGrid.XLines.GetValue(0), line.m_fValue, 
					BypasserGrid.XLines.GetValue(BypasserGrid.XLines.Count-1), line.m_fValue);	
		
			NBypassGridCell			cell;

			// cells
			for (int i=0; i<BypasserGrid.XLines.Count;i++)
			{
				for (int j=0; j<BypasserGrid.YLines.Count;j++)
				{
					// Each marker is a 4 by 4 square centred on the cell's point m_pt.
					cell = BypasserGrid.GetCellFromIndex(new NBypassGridCellIndex(i, j));

					if (!cell.CanPass)
					{
						g.DrawRectangle(emptyPen, 
										cell.m_pt.X-2, cell.m_pt.Y-2, 4, 4);
					}

					if (!cell.CanChangeDir)
					{
						g.DrawRectangle(singlePen, 
										cell.m_pt.X-2, cell.m_pt.Y-2, 4, 4);
					}
				}
			}

			// lines
			g.DrawPath(routePen, m_Link.m_Path);

			// The four pens exist only for this call and are disposed once drawing ends.
			gridPen.Dispose();
			emptyPen.Dispose();
			singlePen.Dispose();
			routePen.Dispose();
		}	// Link Test
	}
}
