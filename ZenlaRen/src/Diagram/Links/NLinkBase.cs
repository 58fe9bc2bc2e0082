/*
 * Supplies the default geometry, painting and bridge logic for a line link by working on the
 * owning NLineLink held in m_Link: its view points, path, bridge collection and document. Reroute
 * rebuilds the point list from the link's connectors through GetInitialPointCount and
 * GetInitialPoint. RecreatePath turns those points into the GraphicsPath and then calls
 * RecreateBridges, which finds crossings with the link's own segments and with later links in the
 * z-order. Paint walks the points and their bridges to emit polylines, while virtual hooks let
 * derived styles supply more points and tracking rules. Static helpers draw a style preview from a
 * unit grid scaled into a rectangle, and every instance reuses one set of static NGLine buffers.
 */
namespace ZenlaRen.Diagram.Links
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using ZenlaRen.Diagram;
    using ZenlaRen.Diagram.Bridges;
    using ZenlaRen.Geometry;
    using ZenlaRen.Geometry.Events;
    using ZenlaRen.Utility;
    using ZenlaRen.GraphicsCore;
    using ZenlaRen.Graphics2D;

    #endregion

    /// <summary>
    /// Base class for custom links
    /// </summary>
    /// \addtogroup DiagramComposition
    /// @{

    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class NLinkBase
    {
        #region c'tors

        /// <summary>
        /// m_Link starts null and has to be assigned before Path, Points, Reroute, Paint or any
        /// bridge method is used, since they all read the owning link; the base style is Line.
        /// </summary>
        public NLinkBase()
        {
            m_Link = null;
            m_Style = LineLinkStyle.Line;
        }

        /// <summary>
        /// The segment buffers are allocated once for the whole type; m_TempLine stays null because
        /// it only holds a reference while buffers are being swapped.
        /// </summary>
        static NLinkBase()
        {
            m_LineSegment = new NGLine();
            m_TempLine = null;
            m_PrevSegment = new NGLine();
            m_CurSegment = new NGLine();
            m_NextSegment = new NGLine();
            m_PrevSegment1 = new NGLine();
            m_CurSegment1 = new NGLine();
            m_NextSegment1 = new NGLine();
            m_fArea = 1.1f;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads and replaces the owning link's GraphicsPath object directly.
        /// </summary>
        public GraphicsPath Path
        {
            get { return m_Link.m_Path; }
            set { m_Link.m_Path = value; }
        }

        internal NMVPointCollection Points
        {
            get { return m_Link.m_Points; }
        }
        #endregion

        #region Operations

        #region High Level Graphic Primitives Optimized

        /// <summary>
        /// Converts the accumulated points to an array, then draws them as one polyline on the
        /// Appearance pass or as a shadow with the link's line properties on the Shadow pass; any
        /// other pass draws nothing.
        /// </summary>
        private void RenderLines(RenderPass pass, ZenlaRen.Graphics2D.ZenlaRenGraphicsDeviceGDI device, ArrayList arrPoints)
        {
            PointF[] points = (PointF[])arrPoints.ToArray(typeof(PointF));

            switch (pass)
            {
                case RenderPass.Appearance:
                    {
                        device.PathLine.Render(points);
                        break;
                    }

                case RenderPass.Shadow:
                    {
                        device.PathLine.RenderShadow(points, m_Link.LineProps);
                        break;
                    }

                default:
                    break;
            } // switch
        }

        /// <summary>
        /// Recreates the path.
        /// </summary>
        public virtual void RecreatePath()
        {
            // The path is reset first so repeated calls do not append, and an empty point list
            // leaves an empty path; bridges are rebuilt afterwards because they are computed from
            // the current view points.
            m_Link.m_Path.Reset();

            if (m_Link.m_Points.Count != 0)
            {
                m_Link.m_Path.AddLines((PointF[])m_Link.m_Points.m_ViewPoints.ToArray(typeof(PointF)));
            }
            RecreateBridges();
        }

        /// <summary>
        /// Reroutes this instance.
        /// </summary>
        public virtual void Reroute()
        {
            // Points are cleared before the connector check, so a link with a missing connector
            // ends up with no points and Paint then draws nothing.
            m_Link.m_Points.Clear();

            //get the nodes for this link
            NConnector fromCon = m_Link.GetFromConnector();
            NConnector toCon = m_Link.GetToConnector();

            if ((fromCon == null) || (toCon == null))
            {
                return;
            }

            // A reflexive link starts and ends on the same node, so nTo stays null and the
            // recurrent point generator is used instead.
            bool bRecurentLink = m_Link.IsReflexive();

            //set the initial points
            int count = GetInitialPointCount(bRecurentLink);

            NNode nFrom = null;
            NNode nTo = null;

            nFrom = fromCon.GetNode();
            if (!bRecurentLink)
            {
                nTo = toCon.GetNode();
            }

            //set the points
            for (int i = 0; i < count; i++)
            {
                // Indices run from 0 to count-1; both generators map index 0 to the from connector
                // point and count-1 to the to connector point.
                if (bRecurentLink)
                {
                    m_Link.m_Points.AddView(GetRecurrentInitialPoint(i, nFrom));
                }
                else
                {
                    m_Link.m_Points.AddView(GetInitialPoint(i, nFrom, nTo));
                }
            }
        }

        /// <summary>
        /// Paints the specified link.
        /// </summary>
        public virtual void Paint(RenderPass pass, ZenlaRen.Graphics2D.ZenlaRenGraphicsDeviceGDI device)
        {
            // Fewer than two points give no segment to draw.
            if (m_Link.m_Points.Count < 2)
            {
                return;
            }

            // Only the Appearance pass requires a valid active pen; the Shadow pass goes on
            // without that check.
            if (pass == RenderPass.Appearance)
            {
                if (!device.m_ActivePen.IsValid())
                {
                    return;
                }
            }

            ArrayList renderPoints = new ArrayList();

            int nPointCount = m_Link.m_Points.Count;
            NBridgeCollection bridges = m_Link.m_BridgeCollection;

            // With the Break style each bridge splits the line into separate polylines; otherwise
            // each bridge's own points are spliced into one continuous polyline.
            bool bBreakBridges = m_Link.m_BridgeStyle == BridgeStyle.Break;
            PointF prevPoint;
            PointF curPoint;
            ArrayList intersectionPoints = null;
            NBridge bridge = null;

            // Each iteration handles segment i-1 from prevPoint to curPoint. A vertex is added as
            // prevPoint at the start of its outgoing segment, so the final vertex has to be added
            // explicitly on the last iteration.
            prevPoint = (PointF)m_Link.m_Points.m_ViewPoints[0];
            for (int i = 1; i < nPointCount; i++)
            {
                curPoint = (PointF)m_Link.m_Points.m_ViewPoints[i];
                if (bBreakBridges)
                {
                    // m_LineSegment is refreshed only in Break mode, because only that mode tests
                    // bridge control points against the current segment.
                    m_LineSegment.RecalcParams(prevPoint, curPoint);
                }

                intersectionPoints = bridges.GetBridgesForSegment(i - 1);
                renderPoints.Add(prevPoint);
                if (intersectionPoints != null)
                {
                    for (int j = 0; j < intersectionPoints.Count; j++)
                    {
                        bridge = (NBridge)intersectionPoints[j];
                        if (!bBreakBridges)
                        {
                            renderPoints.AddRange(bridge.GetPoints(m_Link));
                        }
                        else
                        {
                            // Break mode closes the current run at control point 1 and starts the
                            // next run at control point 0, so the span between them is left
                            // undrawn; each point is added only if it lies on the segment.
                            // Example: two points A and B with one bridge draw A..cp1 here and
                            // cp0..B after the loop.
                            if (m_LineSegment.Contains(bridge.m_ControlPoints[1]))
                            {
                                renderPoints.Add(bridge.m_ControlPoints[1]);
                            }
                            // A run holding a single point is cleared without being drawn.
                            if (renderPoints.Count > 1)
                            {
                                RenderLines(pass, device, renderPoints);
                            }
                            renderPoints.Clear();
                            if (m_LineSegment.Contains(bridge.m_ControlPoints[0]))
                            {
                                renderPoints.Add(bridge.m_ControlPoints[0]);
                            }
                        }
                    }
                }
                // next, end of link should be included too
                if (i == nPointCount - 1)
                {
                    renderPoints.Add(curPoint);
                }
                prevPoint = curPoint;
            }

            // Flushes the last open run, which ends with the link's final point.
            if (renderPoints.Count > 1)
            {
                RenderLines(pass, device, renderPoints);
            }
        }

        /// <summary>
        /// Gets the direcion point for a given connector..
        /// </summary>
        /// <param name="id">The Id for the connector</param>
        /// <returns>the directional point</returns>
        /// <remarks>the connectors here follow the direction of the path</remarks>
        public virtual PointF GetDirectionalPoint(Guid id)
        {
            // Returns the direction point of the connector at the opposite end: an id matching the
            // from connector selects the to connector, and any other id, including one matching
            // neither end, selects the from connector.
            Guid idOther;
            if (id == m_Link.m_ConnectorFromId)
            {
                idOther = m_Link.m_ConnectorToId;
            }
            else
            {
                idOther = m_Link.m_ConnectorFromId;
            }
            NConnector connectorOther = m_Link.m_Document.GetConnectorFromID(idOther);
            return connectorOther.GetDirectionPoint();
        }

        public virtual void Translate(NMVTranslateInfo info)
        {
        }

        #endregion

        #region Event Callbacks

        /// <summary>
        /// Called when a connector is changed.
        /// </summary>
        public virtual void OnConnectorChange(NConnector con)
        {
        }

        #endregion

        /// <summary>
        /// Gets the initial point count.
        /// </summary>
        public virtual int GetInitialPointCount(bool bRecurentLink)
        {
            // The base count is 2 for reflexive links too, so the loop points in
            // GetRecurrentInitialPoint are reached only when a derived class returns a larger
            // count.
            return 2;
        }

        /// <summary>
        /// Gets the default initial points.
        /// </summary>
        /// <returns>an initial point for the link</returns>
        public virtual PointF GetInitialPoint(int index, NNode nodeFrom, NNode nodeTo)
        {
            // Index 0 and the last index map to the connector points; in this class any
            // intermediate index yields (0, 0).
            if (index == 0)
            {
                return GetFromPoint();
            }
            if (index == (GetInitialPointCount(false) - 1))
            {
                return GetToPoint();
            }
            return new PointF(0, 0);
        }

        /// <summary>
        /// Gets the default initial points.
        /// </summary>
        /// <returns>an initial recurrent point for the link</returns>
        public virtual PointF GetRecurrentInitialPoint(int index, NNode node)
        {
            if (index == 0)
            {
                return GetFromPoint();
            }
            if (index == (GetInitialPointCount(true) - 1))
            {
                return GetToPoint();
            }
            // Intermediate points form a loop above the node from its view bounds. Example: bounds
            // X=10, Y=20, W=40, H=30 give index 1 at (90, 5) and index 2 at (30, -10), so a count
            // of 4 routes from, (90, 5), (30, -10), to.
            RectangleF r = node.m_Bounds.View;
            switch (index)
            {
                case 1:
                    return new PointF(r.X + r.Width * 2, r.Y - r.Height / 2);
                case 2:
                    return new PointF(r.X + r.Width / 2, r.Y - r.Height);
                default:
                    return new PointF(0, 0);
            }
        }

        /// <summary>
        /// The base class reports convertibility only to its own style.
        /// </summary>
        public virtual bool CanConvertTo(LineLinkStyle style)
        {
            if (m_Style == style)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reroute only reaches this and GetToPoint after checking that both connectors are
        /// non-null.
        /// </summary>
        internal PointF GetFromPoint()
        {
            return m_Link.GetFromConnector().GetConnectorPoint();
        }

        internal PointF GetToPoint()
        {
            return m_Link.GetToConnector().GetConnectorPoint();
        }

        #region Bridges

        /// <summary>
        /// Finds crossings between non-adjacent segments of this link; segment i is compared only
        /// with segments i+2 onward, since neighbours share a vertex. At least four points, so
        /// three segments, are needed. Example with five points: segments 0 to 3, so i=0 checks 2
        /// and 3, i=1 checks 3, and i=2 returns.
        /// </summary>
        internal bool CreateSelfBridges()
        {
            int pointCount = m_Link.m_Points.Count;
            if (pointCount <= 3)
            {
                return false;
            }

            bool bResult = false;

            PointF start = (PointF)m_Link.m_Points.m_ViewPoints[0];
            PointF end = (PointF)m_Link.m_Points.m_ViewPoints[1];
            m_NextSegment.RecalcParams(start, end);

            // Each pass rotates the three buffers so m_CurSegment becomes segment i, m_PrevSegment
            // keeps segment i-1 and m_NextSegment is refilled with segment i+1, reusing objects
            // instead of allocating.
            for (int i = 0; i < pointCount - 2; i++)
            {
                m_TempLine = m_PrevSegment;
                m_PrevSegment = m_CurSegment;
                m_CurSegment = m_NextSegment;
                m_NextSegment = m_TempLine;

                if (i < (pointCount - 3))
                {
                    start = (PointF)m_Link.m_Points.m_ViewPoints[i + 1];
                    // next segment
                    end = (PointF)m_Link.m_Points.m_ViewPoints[i + 2];
                    m_NextSegment.RecalcParams(start, end);
                }
                // cur line is self intersecting with next2 and higher lines
                // but not with next line, because this is usual "Z" shape

                if (i > (pointCount - 4))
                {
                    // At i = pointCount-3 no segment two positions ahead exists, so the search
                    // ends here.
                    return bResult;
                }

                // end still holds point i+2 at this point, so this builds segment i+2 as the first
                // candidate for the inner loop.
                start = end;
                end = (PointF)m_Link.m_Points.m_ViewPoints[i + 3];
                m_NextSegment1.RecalcParams(start, end);

                // The inner loop rotates the second buffer set the same way, making m_CurSegment1
                // segment j and m_NextSegment1 segment j+1.
                for (int j = i + 2; j < pointCount - 1; j++)
                {
                    m_TempLine = m_PrevSegment1;
                    m_PrevSegment1 = m_CurSegment1;
                    m_CurSegment1 = m_NextSegment1;
                    m_NextSegment1 = m_TempLine;

                    if (j < (pointCount - 2))
                    {
                        start = (PointF)m_Link.m_Points.m_ViewPoints[j + 1];
                        // next  segment
                        end = (PointF)m_Link.m_Points.m_ViewPoints[j + 2];
                        m_NextSegment1.RecalcParams(start, end);
                    }

                    // The four guards skip a pair when an end point of one segment lies on the
                    // other segment's straight line within m_fArea and the neighbour at that end
                    // is parallel to the other segment. The index checks keep a guard from reading
                    // a previous or next buffer that was not filled for the first or last segment.
                    if (i != 0)
                    {
                        if (m_CurSegment1.StraightLineContains(m_CurSegment.Point1, m_fArea) &&
                            m_CurSegment1.ParallelTo(m_PrevSegment))
                        {
                            continue;
                        }
                    }
                    if (i != (pointCount - 2))
                    {
                        if (m_CurSegment1.StraightLineContains(m_CurSegment.Point2, m_fArea) &&
                            m_CurSegment1.ParallelTo(m_NextSegment))
                        {
                            continue;
                        }
                    }

                    if (j != (i + 2))
                    {
                        if (m_CurSegment.StraightLineContains(m_CurSegment1.Point1, m_fArea) &&
                            m_CurSegment.ParallelTo(m_PrevSegment1))
                        {
                            continue;
                        }
                    }
                    if (j != (pointCount - 2))
                    {
                        if (m_CurSegment.StraightLineContains(m_CurSegment1.Point2, m_fArea) &&
                            m_CurSegment.ParallelTo(m_NextSegment1))
                        {
                            continue;
                        }
                    }

                    // The bridge is recorded against segment i of this link.
                    CreateBridgeForSegments(m_CurSegment, m_CurSegment1, i);
                    bResult = true;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Only links after this one in the document z-order are tested, so a pair of links is
        /// examined from the lower-indexed link only. Spline and Bezier links are skipped, and
        /// bounding boxes must overlap before any segment test. Example: with five entries and this
        /// link at index 2, entries 3 and 4 are tested; a link at index 4 tests none.
        /// </summary>
        internal bool CreateBridgesWithLinks()
        {
            if (m_Link.m_Points.Count < 2)
            {
                return false;
            }

            int currentLinkZOrderIndex = m_Link.m_Document.m_ZOrder.Count - 1;

            if (m_Link.m_nZOrder == currentLinkZOrderIndex)
            {
                return false;
            }

            bool bResult = false;
            NLineLink links;
            for (int i = m_Link.m_nZOrder + 1; i <= currentLinkZOrderIndex; i++)
            {
                if (m_Link.m_Document.m_ZOrder.GetByIndex(i) is NLineLink)
                {
                    links = (NLineLink)m_Link.m_Document.m_ZOrder.GetByIndex(i);
                    if (links.m_Style != LineLinkStyle.Spline &&
                        links.m_Style != LineLinkStyle.Bezier &&
                        links.m_Bounds.m_View.RectF.IntersectsWith(m_Link.m_Bounds.m_View.RectF))
                    {
                        if (CreateBridgesWithLink(links))
                        {
                            bResult = true;
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Compares every segment of this link with every segment of the other link, using the same
        /// buffer rotation and end-point guards as CreateSelfBridges. Adjacent indices are included
        /// because the segments belong to different links, and bridges are stored against this
        /// link's segment index i.
        /// </summary>
        internal bool CreateBridgesWithLink(NLink link)
        {
            bool bResult = false;

            PointF start = m_Link.m_Points.GetView(0);
            PointF end = m_Link.m_Points.GetView(1);
            m_NextSegment.RecalcParams(start, end);

            int linkCount = m_Link.m_Points.Count;
            int line1Count = link.m_Points.Count;
            for (int i = 0; i < linkCount - 1; i++)
            {
                m_TempLine = m_PrevSegment;
                m_PrevSegment = m_CurSegment;
                m_CurSegment = m_NextSegment;
                m_NextSegment = m_TempLine;

                if (i < (linkCount - 2))
                {
                    start = m_Link.m_Points.GetView(i + 1);
                    end = m_Link.m_Points.GetView(i + 2);
                    m_NextSegment.RecalcParams(start, end);
                }

                // The second buffer set restarts from the other link's first segment for each
                // segment of this link.
                start = link.m_Points.GetView(0);
                end = link.m_Points.GetView(1);
                m_NextSegment1.RecalcParams(start, end);

                for (int j = 0; j < line1Count - 1; j++)
                {
                    m_TempLine = m_PrevSegment1;
                    m_PrevSegment1 = m_CurSegment1;
                    m_CurSegment1 = m_NextSegment1;
                    m_NextSegment1 = m_TempLine;

                    if (j < (line1Count - 2))
                    {
                        start = link.m_Points.GetView(j + 1);
                        // next  segment
                        end = link.m_Points.GetView(j + 2);
                        m_NextSegment1.RecalcParams(start, end);
                    }
                    if (i != 0)
                    {
                        if (m_CurSegment1.StraightLineContains(m_CurSegment.Point1, m_fArea) &&
                            m_CurSegment1.ParallelTo(m_PrevSegment))
                        {
                            continue;
                        }
                    }
                    if (i != (linkCount - 2))
                    {
                        if (m_CurSegment1.StraightLineContains(m_CurSegment.Point2, m_fArea) &&
                            m_CurSegment1.ParallelTo(m_NextSegment))
                        {
                            continue;
                        }
                    }
                    if (j != 0)
                    {
                        if (m_CurSegment.StraightLineContains(m_CurSegment1.Point1, m_fArea) &&
                            m_CurSegment.ParallelTo(m_PrevSegment1))
                        {
                            continue;
                        }
                    }
                    if (j != (line1Count - 2))
                    {
                        if (m_CurSegment.StraightLineContains(m_CurSegment1.Point2, m_fArea) &&
                            m_CurSegment.ParallelTo(m_NextSegment1))
                        {
                            continue;
                        }
                    }

                    if (CreateBridgeForSegments(m_CurSegment, m_CurSegment1, i))
                    {
                        bResult = true;
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Intersect returns PointF.Empty when the segments do not meet; otherwise a bridge using
        /// the link's view bridge size is placed on segment1 at the crossing and added to the
        /// collection.
        /// </summary>
        internal bool CreateBridgeForSegments(NGLine segment1, NGLine segment2, int segmentIndex)
        {
            PointF intersection = segment1.Intersect(segment2);
            if (intersection == PointF.Empty)
            {
                return false;
            }
            NBridge bridge = new NBridge(segment1, intersection, segmentIndex, m_Link.m_BridgeSize.m_View);
            m_Link.m_BridgeCollection.AddBridge(bridge);
            return true;
        }

        /// <summary>
        /// Returns true when bridges were present before or new ones were found, which tells
        /// callers that the bridge layout may have changed.
        /// </summary>
        internal bool RecreateBridges()
        {
            bool bWasBridges = !m_Link.m_BridgeCollection.IsEmpty();
            // One subset per segment, matching the segment index used by Paint and
            // CreateBridgeForSegments.
            m_Link.m_BridgeCollection.InitSubsets(m_Link.m_Points.Count - 1);
            // No search runs when the link's bridge style is None or the document has bridges
            // disabled.
            if (m_Link.m_BridgeStyle == BridgeStyle.None || !m_Link.m_Document.m_BridgesEnabled)
            {
                return bWasBridges;
            }
            // Both searches run whatever the first one returns, so self and link bridges are
            // gathered together.
            bool bSelfResult = CreateSelfBridges();
            bool bLinkResult = CreateBridgesWithLinks();
            // Sorting and merging below happen only when at least one search added a bridge.
            if ((!bSelfResult) &&
                (!bLinkResult))
            {
                return bWasBridges;
            }
            // sort + merge
            m_Link.m_BridgeCollection.Sort();
            m_Link.m_BridgeCollection.Merge();
            return true;
        }

        #endregion

        #region Tracking

        internal virtual bool OnStartTracking(int index, PointF pt)
        {
            return false;
        }

        internal virtual bool OnEndTracking(int index, PointF pt)
        {
            return false;
        }

        /// <summary>
        /// Negative X is flagged TooNarrow and negative Y TooShort, and the point is accepted only
        /// when neither flag is set. Example: (-5, 3) gives TooNarrow and false.
        /// </summary>
        internal virtual bool CanAcceptLocation(int nIndexOfGripper, PointF pt, ref RectangleChangeMask wrongDimensions)
        {
            wrongDimensions = RectangleChangeMask.None;
            if (pt.X < 0)
            {
                wrongDimensions |= RectangleChangeMask.TooNarrow;
            }
            if (pt.Y < 0)
            {
                wrongDimensions |= RectangleChangeMask.TooShort;
            }
            return wrongDimensions == RectangleChangeMask.None;
        }

        /// <summary>
        /// Clamps only the axes that are both negative and flagged, so (-5, 3) with TooNarrow
        /// becomes (0, 3).
        /// </summary>
        internal virtual void CorrectLocation(int nIndexOfGripper, ref PointF pt, RectangleChangeMask wrongDimensions)
        {
            if (pt.X < 0 && (wrongDimensions & RectangleChangeMask.TooNarrow) != 0)
            {
                pt.X = 0;
            }
            if (pt.Y < 0 && (wrongDimensions & RectangleChangeMask.TooShort) != 0)
            {
                pt.Y = 0;
            }
        }

        internal virtual bool IsXMoveable(int nIndexOfGripper)
        {
            return true;
        }

        internal virtual bool IsYMoveable(int nIndexOfGripper)
        {
            return true;
        }

        internal virtual void SetLocation(int nIndexOfGripper, PointF pt)
        {
        }

        /// <summary>
        /// The base class returns a new empty list.
        /// </summary>
        internal virtual ArrayList GetPoints()
        {
            return new ArrayList();
        }

        internal virtual bool IsBasePoint(int nIndexOfGripper)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Paint the preview of the link
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="r">preview rectangle</param>
        /// <param name="style">style of the preview</param>
        /// <param name="device">The default device.</param>
        public static void PreviewPaint(Graphics g, RectangleF r, LineLinkStyle style, ZenlaRen.Graphics2D.ZenlaRenGraphicsDeviceGDI device)
        {
            // Default theme pen
            Pen pDefault;

            // The device's primary pen is cloned so the cap changes below leave the device pen
            // untouched; without a device a ControlText pen is used, and either pen is disposed at
            // the end.
            if (device != null)
            {
                pDefault = (Pen)device.m_ActivePen.PrimaryPen.Clone();
            }
            else
            {
                // Backup in case of activeDevice was null
                pDefault = new Pen(SystemColors.ControlText);
            }

            pDefault.EndCap = LineCap.ArrowAnchor;
            pDefault.StartCap = LineCap.SquareAnchor;
            // Antialiasing is turned on for the preview and set to Default afterwards, not back to
            // the graphics object's earlier mode.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            PointF[] gridPoints = GeneratePreviewPoints(style);

            for (int i = 0; i < gridPoints.Length; i++)
            {
                // Grid points are in unit coordinates and are scaled into r. Example: r = (10, 10,
                // 100, 50) maps (0.25, 0.5) to (35, 35).
                gridPoints[i].X = r.X + gridPoints[i].X * r.Width;
                gridPoints[i].Y = r.Y + gridPoints[i].Y * r.Height;
            }
            // Styles not listed here draw nothing.
            switch (style)
            {
                case LineLinkStyle.Line:
                case LineLinkStyle.VH:
                case LineLinkStyle.HV:
                case LineLinkStyle.VHV:
                case LineLinkStyle.HVH:
                case LineLinkStyle.VHVH:
                case LineLinkStyle.HVHV:
                case LineLinkStyle.VHVHV:
                case LineLinkStyle.HVHVH:
                case LineLinkStyle.VHVHVH:
                case LineLinkStyle.HVHVHV:
                case LineLinkStyle.VHVHVHV:
                case LineLinkStyle.HVHVHVH:
                case LineLinkStyle.VHVHVHVH:
                case LineLinkStyle.HVHVHVHV:
                    g.DrawLines(pDefault, gridPoints);
                    break;
                case LineLinkStyle.Bezier:
                    // GeneratePreviewPoints returns exactly four points for Bezier, which
                    // DrawBezier requires.
                    g.DrawBezier(pDefault, gridPoints[0], gridPoints[1], gridPoints[2], gridPoints[3]);
                    break;
                case LineLinkStyle.Spline:
                    g.DrawCurve(pDefault, gridPoints);
                    break;
                case LineLinkStyle.Polyline:
                    g.DrawLines(pDefault, gridPoints);
                    // Polyline adds a 4 by 4 square centred in r.
                    g.DrawRectangle(pDefault, r.Left + (r.Width - 4f) / 2f, r.Top + (r.Height - 4f) / 2f, 4, 4);
                    break;
            }
            pDefault.Dispose();
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
        }

        /// <summary>
        /// points[x, y] holds (x/4, y/4), so the first index is the column and the second the row;
        /// in the numbered grid, points[x, y] is cell y*5+x. Example: VH runs from (0, 0.25) down
        /// to (0, 0.75), then right to (1, 0.75). Unlisted styles yield an empty array.
        /// </summary>
        internal static PointF[] GeneratePreviewPoints(LineLinkStyle style)
        {
            ArrayList result = new ArrayList();

            // 0  1  2  3  4
            // 5  6  7  8  9
            // 10 11 12 13 14
            // 15 16 17 18 19
            // 20 21 22 23 24

            PointF[,] points = GenerateGridPoints();

            switch (style)
            {
                case LineLinkStyle.Line:
                case LineLinkStyle.Polyline:
                    result.AddRange(new PointF[] { points[0, 2], points[4, 2] });
                    break;
                case LineLinkStyle.Bezier:
                    result.AddRange(new PointF[] { points[0, 0], points[1, 4], points[3, 0], points[4, 4] });
                    break;
                case LineLinkStyle.Spline:
                    result.AddRange(new PointF[] { points[0, 0], points[2, 4], points[4, 0] });
                    break;
                case LineLinkStyle.VH:
                    result.AddRange(new PointF[] { points[0, 1], points[0, 3], points[4, 3] });
                    break;
                case LineLinkStyle.HV:
                    result.AddRange(new PointF[] { points[0, 1], points[4, 1], points[4, 4] });
                    break;
                case LineLinkStyle.VHV:
                    result.AddRange(new PointF[] { points[0, 0], points[0, 2], points[4, 2], points[4, 4] });
                    break;
                case LineLinkStyle.HVH:
                    result.AddRange(new PointF[] { points[0, 0], points[2, 0], points[2, 4], points[4, 4] });
                    break;
                case LineLinkStyle.VHVH:
                    result.AddRange(new PointF[] { points[0, 0], points[0, 2], points[2, 2], points[2, 4], points[4, 4] });
                    break;
                case LineLinkStyle.HVHV:
                    result.AddRange(new PointF[] { points[0, 0], points[2, 0], points[2, 2], points[4, 2], points[4, 4] });
                    break;
                case LineLinkStyle.VHVHV:
                    result.AddRange(new PointF[] { points[0, 2], points[0, 0], points[2, 0], points[2, 4], points[4, 4], points[4, 2] });
                    break;
                case LineLinkStyle.HVHVH:
                    result.AddRange(new PointF[] { points[2, 0], points[0, 0], points[0, 2], points[4, 2], points[4, 4], points[2, 4] });
                    break;
                case LineLinkStyle.VHVHVH:
                    result.AddRange(new PointF[] { points[1, 1], points[1, 0], points[0, 0], points[0, 2], points[4, 2], points[4, 4], points[3, 4] });
                    break;
                case LineLinkStyle.HVHVHV:
                    result.AddRange(new PointF[] { points[1, 1], points[0, 1], points[0, 0], points[2, 0], points[2, 4], points[4, 4], points[4, 3] });
                    break;
                case LineLinkStyle.VHVHVHV: // 8
                    result.AddRange(new PointF[] { points[1, 1], points[1, 0], points[0, 0], points[0, 2], points[4, 2], points[4, 4], points[3, 4], points[3, 3] });
                    break;
                case LineLinkStyle.HVHVHVH:
                    result.AddRange(new PointF[] { points[1, 1], points[0, 1], points[0, 0], points[2, 0], points[2, 4], points[4, 4], points[4, 3], points[3, 3] });
                    break;
                case LineLinkStyle.VHVHVHVH:
                    result.AddRange(new PointF[] { points[1, 1], points[1, 2], points[0, 2], points[0, 0], points[2, 0], points[2, 4], points[4, 4], points[4, 3], points[3, 3] });
                    break;
                case LineLinkStyle.HVHVHVHV:
                    result.AddRange(new PointF[] { points[1, 1], points[2, 1], points[2, 0], points[0, 0], points[0, 2], points[4, 2], points[4, 4], points[3, 4], points[3, 3] });
                    break;
            }
            return (PointF[])result.ToArray(typeof(PointF));
        }

        /// <summary>
        /// Builds a 5 by 5 grid spanning 0 to 1 in steps of 0.25 on both axes.
        /// </summary>
        internal static PointF[,] GenerateGridPoints()
        {
            PointF[,] result = new PointF[5, 5];
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    result[i, j] = new PointF(i * .25f, j * .25f);
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// CanConvertTo compares requested styles against this value.
        /// </summary>
        internal LineLinkStyle m_Style;
        /// <summary>
        /// Owning link whose points, path, bridges and document the instance methods read and
        /// change.
        /// </summary>
        internal NLineLink m_Link;

        #region Int variables

        /// <summary>
        /// Passed as the second argument to StraightLineContains in every bridge guard.
        /// </summary>
        private static readonly float m_fArea;

        #endregion

        #region Temporary vars

        private static NGLine m_TempLine;

        private static NGLine m_LineSegment;

        /// <summary>
        /// Previous, current and next buffers for the outer run of segments in the bridge searches,
        /// with the set ending in 1 serving the inner run; being static, they are overwritten by
        /// every instance and every call.
        /// </summary>
        private static NGLine m_PrevSegment;
        private static NGLine m_CurSegment;
        private static NGLine m_NextSegment;
        private static NGLine m_PrevSegment1;
        private static NGLine m_CurSegment1;
        private static NGLine m_NextSegment1;
        #endregion
    }

    /// @}
}
