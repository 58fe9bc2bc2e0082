/*
 * Finds a route for a link that leaves a node and comes back to it. InitBypasser takes the style's
 * two info rows, bypasses the node's view bounds and fills the shared grid with center lines plus
 * one line for each side the style enables. FindRoute then searches that grid and reads the
 * general row, so it must be called after InitBypasser.
 */
using System.Data;

namespace ZenlaRen.Diagram.Links
{
	internal class NBypasserRecurrent
	{
		internal NBypasser m_Bypasser;
		internal NBypassGrid m_Grid;

		internal DataRow m_GeneralInfo;
		internal DataRow m_RecurrentInfo;

		public NBypasserRecurrent()
		{
			m_Bypasser = new NBypasser();
			m_Grid = new NBypassGrid();
		}

		public NBypassGrid Grid
		{
			get { return m_Grid; }
		}

		public void InitBypasser(NNode node, LineLinkStyle style)
		{
			//set the information from the selected style
			m_RecurrentInfo = NLinkGenericHV.GetStyleRecurrentInfo(style);
			m_GeneralInfo = NLinkGenericHV.GetStyleGeneralInfo(style);

			m_Bypasser.BypassRect(node.m_Bounds.View);
		
			// Clearing drops lines from any earlier call; the two center lines are always added
			// because FindRoute looks up their intersection.
			this.m_Grid.ClearGrid();
			this.m_Grid.XLines.AddLine(this.m_Bypasser.XCenter, BPGridLine.b1CenterX);
			this.m_Grid.YLines.AddLine(this.m_Bypasser.YCenter, BPGridLine.b1CenterY);
			
			float fVal;

			if ( (bool)m_RecurrentInfo["left"] )
			{
				fVal = this.m_Bypasser.GetSide(BPSide.Left);
				this.m_Grid.XLines.AddLine(fVal, BPGridLine.b1FarX);
			}

			if ( (bool)m_RecurrentInfo["top"] )
			{
				fVal = this.m_Bypasser.GetSide(BPSide.Top);
				this.m_Grid.YLines.AddLine(fVal, BPGridLine.b1FarY);
			}
			
			if ( (bool)m_RecurrentInfo["right"] )
			{
				fVal = this.m_Bypasser.GetSide(BPSide.Right);
				this.m_Grid.XLines.AddLine(fVal, BPGridLine.b1NearX);
			}
			
			if ( (bool)m_RecurrentInfo["bottom"] )
			{
				fVal = this.m_Bypasser.GetSide(BPSide.Bottom);
				this.m_Grid.YLines.AddLine(fVal, BPGridLine.b1NearY);
			}

			// The grid is rebuilt once, after every line is in place, so the cells reflect the
			// final set of lines.
			this.m_Grid.RebuildGrid();
		}

		public NBypassRoute FindRoute(HVLinkRouteStyle routeStyle)
		{
			NBypassGridCellIndex unitIni = m_Grid.GetIntersectIndex(BPGridLine.b1CenterX, BPGridLine.b1CenterY);
			// Start and end are the same center cell, so the route returns to where it began.
			NBypassGridCellIndex unitFin = m_Grid.GetIntersectIndex(BPGridLine.b1CenterX, BPGridLine.b1CenterY);

			int VStepsCount = (int)m_GeneralInfo["VStepsCount"];
			int HStepsCount = (int)m_GeneralInfo["HStepsCount"];
			bool bFirstVertical = (bool)m_GeneralInfo["FirstVertical"];

			NBypassRoute route = m_Grid.FindBestRoute(unitIni, unitFin, bFirstVertical,
														VStepsCount, HStepsCount, routeStyle);

			return route;
		}
	}
}
