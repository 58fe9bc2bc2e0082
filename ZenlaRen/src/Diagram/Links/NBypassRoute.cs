/*
 * Holds the state of one partial or finished path in the bypass-grid search. This includes the
 * cells visited with the direction of each step, horizontal and vertical segment counts against
 * exact targets, and the first-step axis rule. NBypassGrid clones a route at every step, so
 * branches never share lists. Afterwards the route can measure its length from grid line values or
 * emit its turn points.
 */
#region Using Directives

using System;
using System.Collections;

using ZenlaRen.Geometry;

#endregion

namespace ZenlaRen.Diagram.Links
{
    /// <summary>
    /// Summary description for NBypassRoute.
    /// </summary>
    internal class NBypassRoute: ICloneable
    {
        #region Data

        /// <summary>
        /// Made counts record direction runs, not cells. Allowed counts are exact targets that
        /// StepInDirection compares with ==.
        /// </summary>
        public int m_nMadeVSteps;
        public int m_nMadeHSteps;
        public int m_nAllowedVSteps;
        public int m_nAllowedHSteps;
        /// <summary>
        /// True only on the seed route, where it forces the first move onto the axis chosen by
        /// m_bFirstStepIsVertical.
        /// </summary>
        public bool m_bFirstStep;
        public bool m_bFirstStepIsVertical;
        
        public bool m_bCanPassTroughStart;
		
		/// <summary>
		/// These two lists are parallel. Entry i is the cell reached by step i and that step's
		/// direction. The start cell is not in m_arrIndexes.
		/// </summary>
		public ArrayList m_arrIndexes;		
		public ArrayList m_arrDirs;
		
		public NBypassGridCellIndex m_CurIndex;
		public NBypassGridCellIndex m_StartIndex;
		public NBypassGridCellIndex m_EndIndex;

		#endregion
		
		#region Construction
		
        public NBypassRoute()
        {
            m_arrIndexes = new ArrayList();
            m_arrDirs = new ArrayList();
            
            m_nMadeVSteps = 0;
            m_nMadeHSteps = 0;
            m_nAllowedVSteps = 0;
            m_nAllowedHSteps = 0;
            
            m_bFirstStep = false;
            m_bFirstStepIsVertical = false;
            
            // (-1, -1) marks a cell that has not been assigned yet.
            m_CurIndex = new NBypassGridCellIndex(-1, -1);
            m_StartIndex = new NBypassGridCellIndex(-1, -1);
            m_EndIndex = new NBypassGridCellIndex(-1, -1);
            
            m_bCanPassTroughStart = false;
        }
        
        #endregion
        
        #region Operations
        
        /// <summary>
        /// Returns None for a route with no steps. StepInDirection treats None as a change of axis,
        /// so the first step always starts a segment.
        /// </summary>
        public StepDirection GetLastDir()
        {
            if (m_arrDirs.Count == 0)
                return StepDirection.None;

            return (StepDirection)m_arrDirs[m_arrDirs.Count-1];
        }
        
        public StepDirection GetFirstDir()
        {
            if (m_arrDirs.Count == 0)
                return StepDirection.None;

            return (StepDirection)m_arrDirs[0];
        }

        /// <summary>
        /// Sums, for each consecutive pair of recorded cells, the difference between their grid
        /// line values along the axis of the step that reached the later cell. For example, X line
        /// values 0, 40 and 100 with a Right step from x index 1 to 2 add 60.
        /// </summary>
        public float GetLength(NBypassGrid grid)
        {
            float flen = 0;
            for (int i = 1; i < m_arrIndexes.Count; i ++)
            {   
                NBypassGridCellIndex index1 = (NBypassGridCellIndex)m_arrIndexes[i];
                NBypassGridCellIndex index2 = (NBypassGridCellIndex)m_arrIndexes[i-1];
                
                float fw = ((NBypassGridLine)grid.m_arrXLines[index1.m_nX]).m_fValue -
                    ((NBypassGridLine)grid.m_arrXLines[index2.m_nX]).m_fValue;
                float fh = ((NBypassGridLine)grid.m_arrYLines[index1.m_nY]).m_fValue -
                    ((NBypassGridLine)grid.m_arrYLines[index2.m_nY]).m_fValue;
                    
                fw = Math.Abs(fw);
                fh = Math.Abs(fh);
                
                StepDirection CurDir = (StepDirection)m_arrDirs[i];
                switch (CurDir)
                {
                    case StepDirection.Left:
                    case StepDirection.Right:
                        flen += fw;
                        break;
                        
                    case StepDirection.Top:
                    case StepDirection.Bottom:
                        flen += fh;
                        break;
                }
            }
            return flen;
        }
        
		/// <summary>
		/// Linear search using Equals; returns the position in m_arrIndexes, or -1 if the cell is
		/// absent.
		/// </summary>
		public int FindIndex(NBypassGridCellIndex index)
		{
		    for (int i = 0; i < m_arrIndexes.Count; i ++)
		    {
		        NBypassGridCellIndex ci = (NBypassGridCellIndex)m_arrIndexes[i];
		        if (ci.Equals(index) == true)
		            return i;
		    }
		    return -1;
		}
		
        #region ICloneable Members
		
		/// <summary>
		/// Clone points on path
		/// </summary>
		public object Clone()
		{
		    // Deep copy: the lists and every index are new objects, so changes to the clone never
		    // reach the original branch.
		    NBypassRoute route = new NBypassRoute();
		    route.m_nMadeVSteps = this.m_nMadeVSteps;
		    route.m_nMadeHSteps = this.m_nMadeHSteps;
		    route.m_nAllowedVSteps = this.m_nAllowedVSteps;
		    route.m_nAllowedHSteps = this.m_nAllowedHSteps;
		    
		    route.m_bFirstStep = this.m_bFirstStep;
		    route.m_bFirstStepIsVertical = this.m_bFirstStepIsVertical;
		    route.m_bCanPassTroughStart = this.m_bCanPassTroughStart;

		    foreach (NBypassGridCellIndex index in this.m_arrIndexes)
		    {
		        route.m_arrIndexes.Add(index.Clone());
		    }
		    
		    foreach (StepDirection dir in this.m_arrDirs)
		    {
		        route.m_arrDirs.Add(dir);
		    }
		    
		    route.m_CurIndex = (NBypassGridCellIndex)this.m_CurIndex.Clone();
		    route.m_StartIndex = (NBypassGridCellIndex)this.m_StartIndex.Clone();
		    route.m_EndIndex = (NBypassGridCellIndex)this.m_EndIndex.Clone();
		    return route;
		}
		
		/// <summary>
		/// Appends only turn points and the last cell. Cell i is added when the step into it
		/// differs from the step out of it. For example, Right, Right, Top, Top adds cell 1 and
		/// then cell 3. An empty route adds nothing.
		/// </summary>
		public void ExtractPoints(NMVPointCollection arrPoints, NBypassGrid grid)
		{
		    if (this.m_arrIndexes.Count == 0)
		        return;

		    for (int i = 0; i < m_arrIndexes.Count - 1; i ++)
		    {
		        NBypassGridCellIndex index = (NBypassGridCellIndex)m_arrIndexes[i];
		        StepDirection dirCur = (StepDirection)m_arrDirs[i];
		        StepDirection dirNext = (StepDirection)m_arrDirs[i+1];
		        if (dirCur != dirNext)
		            arrPoints.AddView(grid.GetPointFromIndex(index));
		    }
		    NBypassGridCellIndex indexLast = (NBypassGridCellIndex)m_arrIndexes[m_arrIndexes.Count-1];
		    arrPoints.AddView(grid.GetPointFromIndex(indexLast));
		}
		
		#endregion
		#endregion
    }
}
