/*
 * Finds orthogonal link routes over a grid whose columns come from sorted X lines and whose rows
 * come from sorted Y lines. Each table cell is an NBypassGridCell holding its intersection point
 * and pass/turn flags. RebuildGrid must run after the lines are filled, because it builds the
 * cells and the BPGridLine-to-index map that GetLineIndex and GetIntersectIndex read.
 * FindBestRoute seeds an NBypassRoute and runs a depth-first search in which FindRoutes,
 * CanStepInDirection and StepInDirection call one another. Every finished route goes into
 * m_arrRoutes, which is shared across the whole search.
 */
#region Using Directives

using System;
using System.Data;
using System.Drawing;
using System.Collections;

using ZenlaRen.Geometry;

#endregion

namespace ZenlaRen.Diagram.Links
{
    /// <summary>
    /// Summary description for NBypassGrid.
    /// </summary>
    internal class NBypassGrid: DataTable
    {
        #region Data
    
        /// <summary>
        /// X lines become table columns and Y lines become rows, so a cell index's m_nX is a column
        /// and its m_nY is a row.
        /// </summary>
        internal NBypassGridLineCollection m_arrXLines;
        internal NBypassGridLineCollection m_arrYLines;
        
        /// <summary>
        /// Maps each BPGridLine value to its position in the sorted X or Y collection. It is null
        /// until the first RebuildGrid and again after ClearGrid.
        /// </summary>
        internal DataTable m_GridLineMap;
        /// <summary>
        /// Becomes true after RebuildGridLineMap and false on construction and in ClearGrid.
        /// </summary>
        internal bool m_bValidGridLineMap;
        
        /// <summary>
        /// Routes the current search has accepted. FindBestRoute clears it, so it holds results for
        /// only one search at a time.
        /// </summary>
        internal ArrayList m_arrRoutes;
        /// <summary>
        /// Style of the running search. Under Default, the search stops once the first route is
        /// accepted.
        /// </summary>
        internal HVLinkRouteStyle m_RouteStyle;
        
        #endregion
        
        #region Construction
        
        /// <summary>
        /// The table starts with no columns or rows, and no line map exists until RebuildGrid is
        /// called.
        /// </summary>
        public NBypassGrid(): base()
        {
            m_arrXLines = new NBypassGridLineCollection();
            m_arrYLines = new NBypassGridLineCollection();
            
            m_arrRoutes = new ArrayList();
            m_bValidGridLineMap = false;
        }
        
        #endregion
        
        #region Properties
        
        public NBypassGridLineCollection XLines
        {
            get
            {
                return m_arrXLines;
            }
        }
        
        public NBypassGridLineCollection YLines
        {
            get
            {
                return m_arrYLines;
            }
        }

        #endregion
        
        #region Operations
        
        /// <summary>
        /// DataTable.Clear removes rows but keeps the columns; RebuildGrid later removes both.
        /// </summary>
        public void ClearGrid()
        {
            this.Clear();
            m_arrXLines.Clear();
            m_arrYLines.Clear();
            m_GridLineMap = null;
            m_bValidGridLineMap = false;
        }
        
        /// <summary>
        /// Rebuilds the cell table from the current lines. For example, 3 X lines and 2 Y lines
        /// give columns named "0", "1" and "2", and 2 rows, for 6 cells in all, each reached as
        /// Rows[y][x].
        /// </summary>
        public void RebuildGrid()
        {
            Rows.Clear();
            Columns.Clear();

            // Sorting comes first, so column and row numbers follow line order. Any index taken
            // before lines were added or changed is stale after this call.
            m_arrXLines.Sort();
            m_arrYLines.Sort();
                        
            for (int cCol = 0; cCol < m_arrXLines.Count; cCol ++)
            {
                Columns.Add(cCol.ToString(), typeof(NBypassGridCell));
            }
            
            for (int cRow = 0; cRow < m_arrYLines.Count; cRow ++)
            {
                object[] row = new object[m_arrXLines.Count];
                    
                for (int cCol = 0; cCol < m_arrXLines.Count; cCol ++)
                {
                    object item = new NBypassGridCell(
                        m_arrXLines.GetValue(cCol),
                        m_arrYLines.GetValue(cRow));
                    
                    row.SetValue(item, cCol);
                }
                    
                Rows.Add(row);
            }
            // The map is built after sorting, so the stored indexes match the table's column and
            // row positions.
            RebuildGridLineMap();
        }
        
        /// <summary>
        /// The map row is chosen by the enum's integer value. This only works while the row order
        /// in RebuildGridLineMap matches the BPGridLine values, and only after RebuildGrid has
        /// created the map.
        /// </summary>
        public int GetLineIndex(BPGridLine gLine)
        {
            return (int)m_GridLineMap.Rows[(int)gLine]["Index"];
        }
        
        public NBypassGridCellIndex GetIntersectIndex(
            BPGridLine gxLine,
            BPGridLine gyLine)
        {
            // Returns null when either line has index -1, meaning it was not found in its
            // collection. Otherwise the X line gives the column and the Y line gives the row.
            int xIntersect = -1;
            int yIntersect = -1;

            xIntersect = (int)m_GridLineMap.Rows[(int)gxLine]["Index"];
            if (xIntersect == -1)
                return null;

            yIntersect = (int)m_GridLineMap.Rows[(int)gyLine]["Index"];
            if (yIntersect == -1)
                return null;

            return new NBypassGridCellIndex(xIntersect, yIntersect);
        }
        
        /// <summary>
        /// Does no range check; CanStepInDirection keeps indexes inside the grid before looking
        /// cells up.
        /// </summary>
        public NBypassGridCell GetCellFromIndex(NBypassGridCellIndex index)
        {
            return (NBypassGridCell)this.Rows[index.m_nY][index.m_nX];
        }
        
        public PointF GetPointFromIndex(NBypassGridCellIndex index)
        {
            return ((NBypassGridCell)this.Rows[index.m_nY][index.m_nX]).m_pt;
        }
        
        /// <summary>
        /// Searches for a route from start to end with exactly nVSteps vertical and nHSteps
        /// horizontal segments. bFirstVertical fixes the axis of the first move. Under Default it
        /// returns the first route the search accepts; with any other style, or when no route is
        /// found, it returns null.
        /// </summary>
        public NBypassRoute FindBestRoute(
            NBypassGridCellIndex start,
            NBypassGridCellIndex end,
            bool bFirstVertical,
            int nVSteps,
            int nHSteps,
            HVLinkRouteStyle routeStyle)
        {
            m_RouteStyle = routeStyle;
            m_arrRoutes.Clear();
            NBypassRoute routeStart = new NBypassRoute();
            routeStart.m_StartIndex = start;
            routeStart.m_EndIndex = end;
            // The start cell may be re-entered only when the route is a loop back to itself.
            routeStart.m_bCanPassTroughStart = start.Equals(end);
            routeStart.m_CurIndex = start;
            routeStart.m_nAllowedVSteps = nVSteps;
            routeStart.m_nAllowedHSteps = nHSteps;
            // m_bFirstStep is true only on this seed route, which is what lets CanStepInDirection
            // apply the first-axis rule once.
            routeStart.m_bFirstStep = true;
            routeStart.m_bFirstStepIsVertical = bFirstVertical;
            
            // Runs the recursive search, which fills m_arrRoutes.
            FindRoutes(routeStart);
            if ( m_arrRoutes.Count == 0 )
                return null;
            else if ( m_RouteStyle == HVLinkRouteStyle.Default )
                return (NBypassRoute)m_arrRoutes[0];
            else return null;
        }
        
        /// <summary>
        /// Tries the four directions in a fixed order: Right, Top, Left, Bottom. Each allowed
        /// direction recurses into StepInDirection, so the search is depth-first, and this order
        /// decides which route is found first.
        /// </summary>
        internal void FindRoutes(NBypassRoute route)
        {
            #region Select best route
            // Once a route exists under Default, every pending branch returns at this check, which
            // unwinds the recursion quickly.
            if ( m_RouteStyle == HVLinkRouteStyle.Default && m_arrRoutes.Count != 0 )
                return;
            #endregion

            StepDirection[] arrDirs = new StepDirection[4] {
                StepDirection.Right,
                StepDirection.Top,
                StepDirection.Left,
                StepDirection.Bottom};

            StepDirection[] newArrDirs;
            newArrDirs = arrDirs;

            for (int i = 0; i < newArrDirs.Length; i ++)
            {
                if (this.CanStepInDirection(route, newArrDirs[i]))
                    StepInDirection(route, newArrDirs[i]);
            }
        }

        /// <summary>
        /// Checks whether the route may move one cell in dir. It rejects a move that breaks a
        /// no-turn cell or the first-step axis, leaves the grid, re-enters the start, hits a
        /// blocked cell, or revisits a cell already on the route.
        /// </summary>
        internal bool CanStepInDirection(NBypassRoute route, StepDirection dir)
        {
            int nNewX = route.m_CurIndex.m_nX;
            int nNewY = route.m_CurIndex.m_nY;

            // At a cell with CanChangeDir false, only the last direction may continue. A route
            // with no steps has last direction None, so such a cell rejects every direction.
            if (GetCellFromIndex(route.m_CurIndex).CanChangeDir == false)
            {
                if (route.GetLastDir() != dir)
                    return false;
            }

            switch (dir)
            {
                case StepDirection.Left:
                {
                    // A first step that must be vertical rules out Left and Right. The Top and
                    // Bottom cases below rule out a horizontal first step in the same way.
                    if (route.m_bFirstStep == true &&
                        route.m_bFirstStepIsVertical == true)
                        return false;

                    // Bounds checks stop the index from leaving 0..Count-1 on either axis.
                    if (route.m_CurIndex.m_nX == 0)
                        return false;
                    
                    --nNewX;
                    break;
                }
                case StepDirection.Top:
                {
                    if (route.m_bFirstStep == true &&
                        route.m_bFirstStepIsVertical == false)
                        return false;

                    if (route.m_CurIndex.m_nY == 0)
                        return false;
                    
                    --nNewY;
                    break;
                }
                case StepDirection.Right:
                {
                    if (route.m_bFirstStep == true &&
                        route.m_bFirstStepIsVertical == true)
                        return false;

                    if (route.m_CurIndex.m_nX == this.m_arrXLines.Count - 1)
                        return false;
                    
                    ++nNewX;
                    break;
                }
                case StepDirection.Bottom:
                {
                    if (route.m_bFirstStep == true &&
                        route.m_bFirstStepIsVertical == false)
                        return false;

                    if (route.m_CurIndex.m_nY == this.m_arrYLines.Count - 1)
                        return false;
                    
                    ++nNewY;
                    break;
                }
            }
        
            NBypassGridCellIndex newIndex = new NBypassGridCellIndex(nNewX, nNewY);

            // Re-entering the start is allowed only when start and end are the same cell.
            if ( route.m_StartIndex.Equals(newIndex) &&
                ( route.m_bCanPassTroughStart == false ) )
                return false;
            
            if (GetCellFromIndex(newIndex).CanPass == false)
                    return false;

            // Each cell can appear on a route at most once. This keeps every branch finite, with
            // depth no greater than the number of cells.
            if ( route.FindIndex(newIndex) != -1 )
                return false;
            
            return true;
        }

        /// <summary>
        /// Makes one step on a copy of the route and updates its segment counts. A horizontal step
        /// adds to the H count only when the previous direction was not horizontal, and vertical
        /// steps work the same way. For example, Right, Right, Top, Left gives H=2 and V=1, and the
        /// first step always counts because the last direction is None.
        /// </summary>
        internal void StepInDirection(NBypassRoute route, StepDirection dir)
        {
            int nNewX = route.m_CurIndex.m_nX;
            int nNewY = route.m_CurIndex.m_nY;
            
            int nHSteps = route.m_nMadeHSteps;
            int nVSteps = route.m_nMadeVSteps;
            
            StepDirection DirLast = route.GetLastDir();
            
            switch (dir)
            {
                case StepDirection.Left:
                {
                    switch (DirLast)
                    {
                        case StepDirection.Left: break;
                        case StepDirection.Right: break;
                        default: ++nHSteps; break;
                    }
                    --nNewX;
                    break;
                }
                case StepDirection.Top:
                {
                    switch (DirLast)
                    {
                        case StepDirection.Top: break;
                        case StepDirection.Bottom: break;
                        default: ++nVSteps; break;
                    }
                    --nNewY;
                    break;
                }
                case StepDirection.Right:
                {
                    switch (DirLast)
                    {
                        case StepDirection.Left: break;
                        case StepDirection.Right: break;
                        default: ++nHSteps; break;
                    }    
                    ++nNewX;
                    break;
                }
                case StepDirection.Bottom:
                {
                    switch (DirLast)
                    {
                        case StepDirection.Top: break;
                        case StepDirection.Bottom: break;
                        default: ++nVSteps; break;
                    }    
                    ++nNewY;
                    break;
                }
            }
            
            // Each branch works on its own clone, so sibling directions tried later in FindRoutes
            // still see the unchanged route.
            NBypassRoute routeNew = (NBypassRoute)route.Clone();
            routeNew.m_bFirstStep = false;
            routeNew.m_nMadeHSteps = nHSteps;
            routeNew.m_nMadeVSteps = nVSteps;
            routeNew.m_arrDirs.Add(dir);
            routeNew.m_arrIndexes.Add(new NBypassGridCellIndex(nNewX, nNewY));
            routeNew.m_CurIndex = new NBypassGridCellIndex(nNewX, nNewY);

            // A route is accepted only when it reaches the end cell with both segment counts
            // exactly equal to the allowed ones. If it reaches the end with other counts, the
            // branch keeps searching past the end cell.
            if ( (routeNew.m_EndIndex.Equals(routeNew.m_CurIndex) ) &&
                (( routeNew.m_nMadeHSteps == routeNew.m_nAllowedHSteps ) &&
                (routeNew.m_nMadeVSteps == routeNew.m_nAllowedVSteps )) )
            {
                m_arrRoutes.Add(route.Clone());
                return;
            }
            
            // check steps limit
            if (route.m_nMadeHSteps > route.m_nAllowedHSteps ||
                route.m_nMadeVSteps > route.m_nAllowedVSteps)
                return;
            
            // Continues depth-first from the new cell.
            FindRoutes(routeNew);
        }
        
        /// <summary>
        /// Builds a twelve-row map. Each row holds a BPGridLine, whether it was looked up among the
        /// Y lines, and its index from FindIndex in that collection. Far lines exist for b1 and b2,
        /// near lines only for b1, and center lines for b1, b2 and the grid itself.
        /// </summary>
        internal void RebuildGridLineMap()
        {
            m_GridLineMap = new DataTable("GridLineMap");
            m_GridLineMap.Columns.Add("BPGridLine", typeof(BPGridLine));
            // Lookups in this class read only the Index column. YLine records which collection the
            // index refers to.
            m_GridLineMap.Columns.Add("YLine", typeof(bool));
            m_GridLineMap.Columns.Add("Index", typeof(int));

            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b1FarX,
                                                   false,
                                                   this.XLines.FindIndex(BPGridLine.b1FarX)});

            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b2FarX,
                                                   false,
                                                   this.XLines.FindIndex(BPGridLine.b2FarX)});                     
                
            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b1FarY,
                                                   true,
                                                   this.YLines.FindIndex(BPGridLine.b1FarY)});

            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b2FarY,
                                                   true,
                                                   this.YLines.FindIndex(BPGridLine.b2FarY)});

            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b1NearX,
                                                   false,
                                                   this.XLines.FindIndex(BPGridLine.b1NearX)});
                                                                         
            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b1NearY,
                                                   true,
                                                   this.YLines.FindIndex(BPGridLine.b1NearY)});

            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b1CenterX,
                                                   false,
                                                   this.XLines.FindIndex(BPGridLine.b1CenterX)});
                                                                         
            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b1CenterY,
                                                   true,
                                                   this.YLines.FindIndex(BPGridLine.b1CenterY)});

            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b2CenterX,
                                                   false,
                                                   this.XLines.FindIndex(BPGridLine.b2CenterX)});
                                                                         
            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.b2CenterY,
                                                   true,
                                                   this.YLines.FindIndex(BPGridLine.b2CenterY)});
                                                                         
            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.CenterX,
                                                   false,
                                                   this.XLines.FindIndex(BPGridLine.CenterX)});
                                                                         
            m_GridLineMap.Rows.Add(new object[]{
                                                   BPGridLine.CenterY,
                                                   true,
                                                   this.YLines.FindIndex(BPGridLine.CenterY)});
                                                                         
            m_bValidGridLineMap = true;
        }

        #endregion
    }
}
