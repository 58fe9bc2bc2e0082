/*
 * Shared driver for force-directed layouts. It picks nodes from the whole document or the
 * selection, splits them into connected regions, runs the virtual SymmetricalLayout on each region
 * in pixel coordinates, writes the results back as node locations and sets the links involved to
 * polyline style. Apply(NDocument, LayoutTarget) must run first because it stores the document's
 * measurement unit and unit converter, which the region methods use to convert positions to pixels
 * and back. The spring length is kept twice: SpringLength in document units and LocalSpringLength
 * rescaled to pixels before each layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace ZenlaRen.Diagram.Format
{
    public class NForceDirectedBase:NLayoutBase
    {
        internal int m_nNodesCount;
        /// <summary>
        /// Upper bound on the iteration loop of derived layouts.
        /// </summary>
        internal float m_nMaxIteration;
        /// <summary>
        /// True: regions start from random points near the origin; false: from the nodes' current
        /// locations.
        /// </summary>
        internal bool m_bUseRandomLocations;
        internal Random m_Random;
        /// <summary>
        /// Side length of the square in which random start points are drawn.
        /// </summary>
        internal static readonly float s_fRange = 100;
        private ZenlaRen.Utility.MeasurementUnit m_MeasurementUnit;
        private ZenlaRen.Utility.NMeasureUnitConverter m_Convertor;

        internal float m_fSpringLength;
        /// <summary>
        /// Pixel spring length read by derived layouts; LayoutToConnectedRegions and
        /// LayoutToConnectedRegion overwrite it from the global value on each run.
        /// </summary>
        internal virtual float LocalSpringLength
        {
            get
            {
            return m_fSpringLength;
            }
            set
            {
            m_fSpringLength = value;
            }
        }

        /// <summary>
        /// Spring length in the document's measurement unit, as set through SpringLength.
        /// </summary>
        private float m_fGlobalSpringLength;

        public NForceDirectedBase():base()
        {
            m_nMaxIteration = 500;
            m_fGlobalSpringLength = 50;
            m_fSpringLength = 50;
            m_Random = new Random();
            m_bUseRandomLocations = true;
            m_MeasurementUnit = ZenlaRen.Utility.MeasurementUnit.Twip;
        }
        /// <summary>
        /// Setting this also sets the local length, but only until the next layout rescales it by
        /// the unit conversion.
        /// </summary>
        public float SpringLength
        {
            get
            {
                return m_fGlobalSpringLength;
            }
            set
            {
                m_fGlobalSpringLength = value;
                LocalSpringLength = value;
            }
        }
        public bool UseRandomLocations
        {
            get
            {
                return m_bUseRandomLocations;
            }
            set
            {
                m_bUseRandomLocations = value;
            }
        }

        /// <summary>
        /// Draws count points with integer coordinates; Random.Next excludes its upper bound, so
        /// with origin (10.7, 20) and range 100, x runs from 10 to 109 and y from 20 to 119.
        /// </summary>
        private ArrayList GetRandomPosition(int count, PointF origin, float range)
        {
            ArrayList positions = new ArrayList();
            for (int index = 0; index < count; index ++)
            {
                float x = m_Random.Next((int)origin.X,(int)origin.X + (int)range);
                float y = m_Random.Next((int)origin.Y,(int)origin.Y + (int)range);
                positions.Add(new PointF(x, y));
            }
            return positions;
        }
        private ArrayList GetPositions(ArrayList nodes)
        {
            ArrayList positions = new ArrayList();
            NNode node;
            PointF pt;
            for (int index = 0; index < nodes.Count; index ++)
            {
                node = (NNode)nodes[index];
                // Model location, in document units; the caller converts it to pixels.
                pt = node.m_Bounds.Model.Location;
                positions.Add(pt);
            }
            return positions;
        }
        /// <summary>
        /// points must be parallel to nodes, index for index, with at least as many entries.
        /// </summary>
        private void SetNewLocations(ArrayList nodes, ArrayList points)
        {
            NNode node;
            PointF pt;
            for (int index = 0; index < nodes.Count; index ++)
            {
                node = (NNode)nodes[index];
                pt = (PointF)points[index];
                node.SetLocation(pt);

            }
        }
        /// <summary>
        /// Scales every point in place; PointF is a value type, so each scaled copy has to be
        /// written back into the list.
        /// </summary>
        private void ConvertPosition(ArrayList points, ZenlaRen.Utility.NMeasureUnitConverter convertor)
        {
            float xscale = convertor.GetScaleX();
            float yscale = convertor.GetScaleY();
            PointF pt;
            for (int index = 0; index < points.Count; index ++)
            {
                pt = (PointF)points[index];
                points[index] = new PointF(pt.X * xscale, pt.Y * yscale);
            }
        }
        /// <summary>
        /// Lays out every node inside one history batch starting from m_InitialPosition; an empty
        /// document leaves the history untouched.
        /// </summary>
        private void LayoutToDocument(NDocument document)
        {
            ArrayList nodes = document.Nodes.m_Collection;
            if (nodes.Count == 0)
            {
                return;
            }
            document.m_History.StartBatch(NDocumentHistory.s_sSymmetricalLayout);
            Apply(nodes, m_InitialPosition);
            document.m_History.EndBatch();
        }
        /// <summary>
        /// Lays out each connected region of the selection starting from the top-left of that
        /// region's own current bounds, rather than from one shared origin, all inside one history
        /// batch. An empty selection only shows a message.
        /// </summary>
        private void LayoutToSelection(NDocument document)
        {
            ArrayList nodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
            if (nodes.Count == 0)
            {
                MessageBox.Show("You have to select some nodes first.", "No selected node", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            NGraphLogic logic = new NGraphLogic();
            ArrayList regions = logic.GetConnectedRegions(nodes);

            ZenlaRen.Geometry.NGRectangle rect;
            PointF origin = PointF.Empty;

            document.m_History.StartBatch(NDocumentHistory.s_sSymmetricalLayout);

            foreach (ArrayList connectedRegion in regions)
            {
                rect = GetNodesBounds(connectedRegion);
                origin = rect.RectF.Location;
                m_DocumentSize = new SizeF(float.MaxValue, float.MaxValue);
                LayoutToConnectedRegion(connectedRegion, origin);
            }
            // set link styles to polyline
            ArrayList nds = GetConnectedNodes(nodes);
            ArrayList links = logic.GetLinksFromNodes(nds);
            NBatchLinkFormatter formatter = new NBatchLinkFormatter();
            formatter.ChangeLinksStyles(links, LineLinkStyle.Polyline, true);
            document.m_History.EndBatch();
            
        }
        /// <summary>
        /// Converter state is saved before the loop and restored after it because the loop switches
        /// the conversion direction back and forth. Each region is laid out in pixels, converted
        /// back, applied to its nodes, and ArrangeRegion then returns the origin for the next
        /// region and updates left.
        /// </summary>
        private void LayoutToConnectedRegions(ArrayList regions, PointF origin)
        {
            PointF top = origin;
            float left = 0;

            m_Convertor.StoreConvertion();
            m_Convertor.SetConvertion(m_MeasurementUnit, ZenlaRen.Utility.MeasurementUnit.Pixel);
            float xscale = m_Convertor.GetScaleX();
            float yscale = m_Convertor.GetScaleY();
            // The root mean square of the two axis scales turns the document-unit spring length
            // into pixels; scales 3 and 4 give √12.5 ≈ 3.54, so a length of 50 becomes about 177.
            float avgscale = (float)Math.Sqrt((xscale*xscale+yscale*yscale)/2);
            LocalSpringLength = m_fGlobalSpringLength * avgscale;

            ArrayList positions;
            foreach (ArrayList connectedRegion in regions)
            {
                if (m_bUseRandomLocations)
                {
                    positions = GetRandomPosition(connectedRegion.Count, top, s_fRange);
                }
                else
                {
                    positions = GetPositions(connectedRegion);
                    // Must be set again on every pass, since the code below leaves the converter
                    // set from pixels back to document units.
                    m_Convertor.SetConvertion(m_MeasurementUnit, ZenlaRen.Utility.MeasurementUnit.Pixel);
                    ConvertPosition(positions, m_Convertor);
                }
                SymmetricalLayout(connectedRegion, positions);

                // restore orignal settings 
                m_Convertor.SetConvertion(ZenlaRen.Utility.MeasurementUnit.Pixel, m_MeasurementUnit);
                ConvertPosition(positions,m_Convertor);

                SetNewLocations(connectedRegion, positions);
                top = ArrangeRegion(connectedRegion, top, ref left);
            }
            m_Convertor.RestoreConvertion();
        }
        /// <summary>
        /// Single-region form used for the selection; unlike the loop version it neither stores nor
        /// restores the converter state, so the converter stays set from pixels to document units
        /// afterwards.
        /// </summary>
        private void LayoutToConnectedRegion(ArrayList connectedRegion, PointF origin)
        {
            PointF top = origin;
            float left = origin.Y;

            m_Convertor.SetConvertion(m_MeasurementUnit, ZenlaRen.Utility.MeasurementUnit.Pixel);
            float xscale = m_Convertor.GetScaleX();
            float yscale = m_Convertor.GetScaleY();
            float avgscale = (float)Math.Sqrt((xscale*xscale+yscale*yscale)/2);
            LocalSpringLength = m_fGlobalSpringLength * avgscale;

            ArrayList positions;
            if (m_bUseRandomLocations)
            {
                positions = GetRandomPosition(connectedRegion.Count, top, s_fRange);
            }
            else
            {
                positions = GetPositions(connectedRegion);
                ConvertPosition(positions, m_Convertor);
            }
            SymmetricalLayout(connectedRegion, positions);

            // restore orignal settings 
            m_Convertor.SetConvertion(ZenlaRen.Utility.MeasurementUnit.Pixel, m_MeasurementUnit);
            ConvertPosition(positions,m_Convertor);

            SetNewLocations(connectedRegion, positions);
            top = ArrangeRegion(connectedRegion, top, ref left);
        }
        
        internal static float VectorLen (PointF v)
		{
			return (float)Math.Sqrt(v.X*v.X+v.Y*v.Y);
		}
        internal static float VectorLen (float x, float y)
        {
            return (float)Math.Sqrt(x * x + y * y);
        }

        #region virtual functions
        /// <summary>
        /// The base does nothing and leaves positions unchanged, so nodes are just moved to their
        /// start positions after the round trip through pixel units.
        /// </summary>
        internal virtual void SymmetricalLayout(ArrayList connectedRegion, ArrayList positions)
        {
        }
        #endregion

        /// <summary>
        /// Lays out the given nodes from origin without opening its own history batch; it relies on
        /// m_Convertor having been set by the public Apply.
        /// </summary>
        internal override void Apply(System.Collections.ArrayList nodes, System.Drawing.PointF origin)
        {
            if (nodes.Count == 0)
            {
                return;
            }
            NGraphLogic logic = new NGraphLogic();
            ArrayList regions = logic.GetConnectedRegions(nodes);

            LayoutToConnectedRegions(regions, origin);

            // set link styles to polyline
            ArrayList clonedLinks = logic.GetLinksFromNodes(nodes);
            NBatchLinkFormatter formatter = new NBatchLinkFormatter();
            formatter.ChangeLinksStyles(clonedLinks, LineLinkStyle.Polyline, true);
        }
        /// <summary>
        /// Shows the wait cursor and locks refresh while laying out. Any exception clears the whole
        /// undo history and is shown as a message, and the finally block always unlocks refresh and
        /// restores the cursor.
        /// </summary>
        public override void Apply(NDocument document, LayoutTarget target)
        {
            Cursor prev = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            m_MeasurementUnit = document.MeasurementUnit;
            m_Convertor = document.m_Manager.m_UnitConverter;
            try
            {
                document.m_Manager.LockRefresh = true;
                m_DocumentSize = document.Bounds.Size;
                switch(target)
                {
                    case LayoutTarget.Document:
                        LayoutToDocument(document);
                        break;
                    case LayoutTarget.Selection:
                        LayoutToSelection(document);
                        break;
                }
                document.EnforceBoundsMode();
            }
            catch (Exception ex)
            {
                document.m_History.Clear();
                MessageBox.Show(ex.Message);
            }
            finally
            {
                document.m_Manager.LockRefresh = false;
                Cursor.Current = prev;
            }
        }
    }
}
