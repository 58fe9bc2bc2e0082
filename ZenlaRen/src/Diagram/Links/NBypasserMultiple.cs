
#if (NGRAPHICS_WITH_DISPOSE_CHECK)
using NGraphics2D;
#else
using NGraphics2DEx;
#endif

namespace ZenlaRen.Diagram.Links
{
	using System.Data;
	
	internal class NBypasserMultiple
	{
		internal NBypasser	m_b1;
		internal NBypasser	m_b2;
		internal NBypassGrid m_Grid;
		
		internal bool		m_bEqualXCenters;
		internal bool 		m_bEqualYCenters;
		
		internal DataRow	m_GeneralInfo;
		internal DataRow	m_MultipleInfo;
		
		public NBypasserMultiple()
		{
			m_b1 = new NBypasser();
			m_b2 = new NBypasser();
			m_Grid = new NBypassGrid();
		}	
		
		public NBypassGrid Grid
		{
			get { return m_Grid; }
		}
		
		public void InitBypasser(NConnector conFrom, NConnector conTo, LineLinkStyle style)
		{
			InitFromToBypassers(conFrom, conTo);
			
			m_MultipleInfo = NLinkGenericHV.GetStyleMutltipleInfo(style);
			m_GeneralInfo = NLinkGenericHV.GetStyleGeneralInfo(style);
			
			m_Grid.ClearGrid();
			
			InitGridLines();	
			m_Grid.RebuildGrid();
			
			MarkCenterPoints();
			MarkFarPoints();
			MarkNearLines();
		}
		
		public NBypassRoute FindRoute(HVLinkRouteStyle routeStyle)
		{
			NBypassGridCellIndex index1 = m_Grid.GetIntersectIndex(BPGridLine.b1CenterX, BPGridLine.b1CenterY);
			NBypassGridCellIndex index2 = m_Grid.GetIntersectIndex(BPGridLine.b2CenterX, BPGridLine.b2CenterY);
			
			int		nVStepsCount = (int)m_GeneralInfo["VStepsCount"];
			int		nHStepsCount = (int)m_GeneralInfo["HStepsCount"];
			bool	bFirstVertical = (bool)m_GeneralInfo["FirstVertical"];
			
			NBypassRoute route = m_Grid.FindBestRoute(index1, index2, bFirstVertical, nVStepsCount, nHStepsCount, routeStyle);
			
			return route;
		}
		
		internal void InitFromToBypassers(NConnector conFrom, NConnector conTo)
		{
			NNode nodeFrom = conFrom.GetNode();
			NNode nodeTo = conTo.GetNode();
			
			if (nodeFrom == null)
				m_b1.BypassPoint(conFrom.m_Location.View);
			else
				m_b1.BypassRect(nodeFrom.m_Bounds.View);
				
			if (nodeTo == null)
				m_b2.BypassPoint(conTo.m_Location.View);
			else
				m_b2.BypassRect(nodeTo.m_Bounds.View);

			m_bEqualXCenters = (m_b1.m_fXCenter == m_b2.m_fXCenter);
			m_bEqualYCenters = (m_b1.m_fYCenter == m_b2.m_fYCenter);
		}
		
		internal void InitGridLines()
		{
			m_Grid.Clear();
			
			AddBypassersCenters();
			AddBypassersFarSides();
			AddBypassersNearSides();
			
			AddGridXCenter();
			AddGridYCenter();
		}

		internal void AddBypassersCenters()
		{
			m_Grid.XLines.AddLine(m_b1.XCenter, BPGridLine.b1CenterX);
			m_Grid.XLines.AddLine(m_b2.XCenter, BPGridLine.b2CenterX);
				
			m_Grid.YLines.AddLine(m_b1.YCenter, BPGridLine.b1CenterY);
			m_Grid.YLines.AddLine(m_b2.YCenter, BPGridLine.b2CenterY);
		}
		
		internal void AddBypassersFarSides()
		{
			float  fSide = 0;
			if ((bool)m_MultipleInfo["b1 far X"])
			{
				if (m_bEqualXCenters)
					fSide = m_b1.GetSide(BPSide.Left);
				else
					fSide = m_b1.GetFarXSide(m_b2.XCenter);
				
				m_Grid.XLines.AddLine(fSide, BPGridLine.b1FarX);
			}
			
			if ((bool)m_MultipleInfo["b1 far Y"])
			{
				if (m_bEqualYCenters)
					fSide = m_b1.GetSide(BPSide.Top);
				else	
					fSide = m_b1.GetFarYSide(m_b2.YCenter);
					
				m_Grid.YLines.AddLine(fSide, BPGridLine.b1FarY);
			}
		
			if ((bool)m_MultipleInfo["b2 far X"])
			{
				if (m_bEqualXCenters)
					fSide = m_b2.GetSide(BPSide.Right);
				else
					fSide = m_b2.GetFarXSide(m_b1.XCenter);
				
				m_Grid.XLines.AddLine(fSide, BPGridLine.b2FarX);
			}
			
			if ((bool)m_MultipleInfo["b2 far Y"])
			{
				if (m_bEqualYCenters)
					fSide = m_b2.GetSide(BPSide.Bottom);
				else	
					fSide = m_b2.GetFarYSide(m_b1.YCenter);

				m_Grid.YLines.AddLine(fSide, BPGridLine.b2FarY);
			}
		}

		internal void AddBypassersNearSides()
		{
			float  fSide = 0;
			if ((bool)m_MultipleInfo["b1 near X"])
			{
				if (m_bEqualXCenters)
					fSide = m_b1.GetSide(BPSide.Right);
				else	
					fSide = m_b1.GetNearXSide(m_b2.XCenter);
				
				m_Grid.XLines.AddLine(fSide, BPGridLine.b1NearX);
			}
			
			if ((bool)m_MultipleInfo["b1 near Y"])
			{
				if (m_bEqualYCenters)
					fSide = m_b1.GetSide(BPSide.Bottom);
				else
					fSide = m_b1.GetNearYSide(m_b2.YCenter);
					
				m_Grid.YLines.AddLine(fSide, BPGridLine.b1NearY);
			}
		}	

		internal void AddGridXCenter()
		{
			if (!(bool)m_MultipleInfo["CenterX"])
				return;
				
			float  fCenter = 0;
			if (m_b1.InnerRect.Left < m_b2.InnerRect.Left &&
				m_b1.InnerRect.Right < m_b2.InnerRect.Left)
				{
					fCenter = (m_b1.InnerRect.Right + m_b2.InnerRect.Left)/2;
				}
			else if (m_b1.InnerRect.Left > m_b2.InnerRect.Right &&
				m_b1.InnerRect.Right > m_b2.InnerRect.Right)
				{
					fCenter = (m_b1.InnerRect.Left + m_b2.InnerRect.Right)/2;
				}
			else
				fCenter = (m_b1.m_fXCenter + m_b2.m_fXCenter)/2;
				
			m_Grid.XLines.AddLine(fCenter, BPGridLine.CenterX);
		}
	
		internal void AddGridYCenter()
		{
			if (!(bool)m_MultipleInfo["CenterY"])
				return;
			
			float  fCenter = 0;
			if (m_b1.InnerRect.Top < m_b2.InnerRect.Top &&
				m_b1.InnerRect.Bottom < m_b2.InnerRect.Top)
				{
					fCenter = (m_b1.InnerRect.Bottom + m_b2.InnerRect.Top)/2;
				}
			else if (m_b1.InnerRect.Top > m_b2.InnerRect.Bottom &&
				m_b1.InnerRect.Bottom > m_b2.InnerRect.Bottom)
				{
					fCenter = (m_b1.InnerRect.Top + m_b2.InnerRect.Bottom)/2;
				}
			else	
				fCenter = (m_b1.m_fYCenter + m_b2.m_fYCenter)/2;
				
			m_Grid.YLines.AddLine(fCenter, BPGridLine.CenterY);
		}

		internal void MarkFarPoints()
		{
			NBypassGridCellIndex index = new NBypassGridCellIndex(0, 0);
			
			int		nVStepsCount = (int)m_GeneralInfo["VStepsCount"];
			int		nHStepsCount = (int)m_GeneralInfo["HStepsCount"];
			int		nStepCount = nHStepsCount + nVStepsCount;
			
			if ((bool)m_MultipleInfo["b1 far X"])
			{
				index = m_Grid.GetIntersectIndex(BPGridLine.b1FarX, BPGridLine.b2CenterY);
				MarkFarPoint(index, nStepCount);

				if ((bool)m_MultipleInfo["b2 far Y"])
				{
					index = m_Grid.GetIntersectIndex(BPGridLine.b1FarX, BPGridLine.b2FarY);
					MarkFarPoint(index, nStepCount);
				}
			}
			
			if ((bool)m_MultipleInfo["b1 far Y"])
			{
				index = m_Grid.GetIntersectIndex(BPGridLine.b2CenterX, BPGridLine.b1FarY);
				MarkFarPoint(index, nStepCount);	
			
				if ((bool)m_MultipleInfo["b2 far X"])
				{
					index = m_Grid.GetIntersectIndex(BPGridLine.b2FarX, BPGridLine.b1FarY);
					MarkFarPoint(index, nStepCount);
				}
			}
			
			if ((bool)m_MultipleInfo["b2 far X"])
			{
				index = m_Grid.GetIntersectIndex(BPGridLine.b2FarX, BPGridLine.b1CenterY);
				MarkFarPoint(index, nStepCount);
			}
			
			if ((bool)m_MultipleInfo["b2 far Y"])
			{
				index = m_Grid.GetIntersectIndex(BPGridLine.b1CenterX, BPGridLine.b2FarY);
				MarkFarPoint(index, nStepCount);
			}
		}

		internal void MarkCenterPoints()
		{
			NBypassGridCellIndex	index = new NBypassGridCellIndex(0, 0);
			
			int		nVStepsCount = (int)m_GeneralInfo["VStepsCount"];
			int		nHStepsCount = (int)m_GeneralInfo["HStepsCount"];
			int		nStepCount = nHStepsCount + nVStepsCount;
			
			if (nStepCount < 3)
				return;
			
			index = m_Grid.GetIntersectIndex(BPGridLine.b1CenterX, BPGridLine.b2CenterY);
			MarkCenterPoint(index, nStepCount);
	
			index = m_Grid.GetIntersectIndex(BPGridLine.b2CenterX, BPGridLine.b1CenterY);
			MarkCenterPoint(index, nStepCount);
		}
		
		internal void MarkNearLines()
		{
			NBypassGridCellIndex	index = new NBypassGridCellIndex(0, 0);
			
			int		nVStepsCount = (int)m_GeneralInfo["VStepsCount"];
			int		nHStepsCount = (int)m_GeneralInfo["HStepsCount"];
			
			if ((bool)m_MultipleInfo["b1 near X"])
			{
				MarkNoDirChangeYLine(BPGridLine.b2FarY, 
					new BPGridLine[] { BPGridLine.b1CenterX, BPGridLine.b1NearX });
				MarkNoDirChangeXLine(BPGridLine.b1FarX, 
					new BPGridLine[] { BPGridLine.b1CenterY, BPGridLine.b1FarY });
			}
		
			if ((bool)m_MultipleInfo["b1 near Y"])
			{
				MarkNoDirChangeXLine(BPGridLine.b2FarX, 
					new BPGridLine[] { BPGridLine.b1CenterY, BPGridLine.b1NearY });
				MarkNoDirChangeYLine(BPGridLine.b1FarY, 
					new BPGridLine[] { BPGridLine.b1CenterX, BPGridLine.b1FarX });
			}
		}

		internal void MarkFarPoint(NBypassGridCellIndex index, int nStepCount)
		{
			if (nStepCount < 8)
				m_Grid.GetCellFromIndex(index).CanPass = false;
			else
				m_Grid.GetCellFromIndex(index).CanChangeDir = false;
		}

		internal void MarkCenterPoint(NBypassGridCellIndex index, int nStepCount)
		{
			if (nStepCount < 8)
				m_Grid.GetCellFromIndex(index).CanPass = false;
			else
				m_Grid.GetCellFromIndex(index).CanChangeDir = false;
		}

		internal void MarkNoDirChangeXLine(BPGridLine xline, BPGridLine[] missedYLines)
		{
			NBypassGridCellIndex	ind;
			bool	bMark;
			
			foreach (NBypassGridLine yline in m_Grid.YLines)
			{
				bMark = true;
				foreach (BPGridLine missed in missedYLines)
				{
					if (yline.m_GridLine == missed)
					{
						bMark = false;
						break;
					}
				}
				
				if (bMark)
				{
					ind = m_Grid.GetIntersectIndex(xline, yline.m_GridLine);
					m_Grid.GetCellFromIndex(ind).CanChangeDir = false;
				}
			}
		}
		
		internal void MarkNoDirChangeYLine(BPGridLine yline, BPGridLine[] missedXLines)
		{
			NBypassGridCellIndex	ind;
			bool	bMark;
			
			foreach (NBypassGridLine xline in m_Grid.XLines)
			{
				bMark = true;
				foreach (BPGridLine missed in missedXLines)
				{
					if (xline.m_GridLine == missed)
					{
						bMark = false;
						break;
					}
				}
				
				if (bMark)
				{
					ind = m_Grid.GetIntersectIndex(xline.m_GridLine, yline);
					m_Grid.GetCellFromIndex(ind).CanChangeDir = false;
				}
			}
		}
	}
}
