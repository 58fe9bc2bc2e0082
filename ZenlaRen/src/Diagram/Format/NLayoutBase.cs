/*
 * Holds shared settings and helpers for layout managers that place groups of nodes left to right
 * in rows. ArrangeRegion measures a group with GetNodesBounds, moves all its nodes to the current
 * origin, or to the start of a new row when the group would pass m_DocumentSize.Width, and returns
 * the origin for the next group. The caller passes maxHeight by reference between calls, so it
 * carries the bottom of the rows placed so far. GetConnectedNodes flattens the regions from
 * NGraphLogic into one list. Both Apply methods are virtual and empty here.
 */
using ZenlaRen.Diagram.WinForm;
using System.Collections;
using System.Windows.Forms;
using ZenlaRen.Diagram;
using ZenlaRen.Geometry;
using System.ComponentModel;
using ZenlaRen.History;
using ZenlaRen.Utility;
using System.Drawing;

namespace ZenlaRen.Diagram.Format
{
    /// <summary>
    /// Provides a base class for layout managers.
    /// </summary>
    public class NLayoutBase
    {
        /// <summary>
        /// Initialize a Layout Base object.
        /// </summary>
        public NLayoutBase()
        {
            // Defaults: first group at (5,5), with 10 units between groups horizontally and
            // between rows.
            m_InitialPosition = new PointF(5.0f,5.0f);
            m_Spacing = new SizeF(10.0f,10.0f);
        }

        public SizeF Spacing
        {
            get { return m_Spacing;}
            set { m_Spacing = value;}
        }

        public PointF InitialPosition
        {
            get { return m_InitialPosition;}
            set { m_InitialPosition = value;}
        }

        internal NGRectangle GetNodesBounds(ArrayList nodes)
        {
            // Sentinels start inverted so the first node sets both corners; with an empty list the
            // rectangle is built from these unchanged extremes.
            PointF ptMax = new PointF(float.MinValue, float.MinValue);
            PointF ptMin = new PointF(float.MaxValue, float.MaxValue);
            NGRectangle bounds;
            
            foreach(NNode node in nodes)
            {
                bounds = node.m_Bounds.m_Model;
                ptMax.X = System.Math.Max(ptMax.X,bounds.RightBottom.X);
                ptMax.Y = System.Math.Max(ptMax.Y,bounds.RightBottom.Y);
                ptMin.X = System.Math.Min(ptMin.X,bounds.RectF.X);
                ptMin.Y = System.Math.Min(ptMin.Y,bounds.RectF.Y);
            }

            NGRectangle region = new NGRectangle(ptMin,ptMax);
            return region;
        }

        internal PointF ArrangeRegion(ArrayList region, PointF origin, ref float maxHeight)
        {
            NGRectangle bounds = GetNodesBounds(region);
            
            // newX is where the next group would start if this one were placed at origin; it must
            // be below the document width for the group to stay in the current row.
            float newX = origin.X + bounds.RectF.Width + m_Spacing.Width;
            PointF newOrigin = new PointF();
            SizeF shift = new SizeF();

            // E.g. origin (5,5), group at (40,30) sized 50x20, spacing 10, width 200: newX=65,
            // shift=(-35,-25), next origin (65,5), maxHeight at least 5+20+10=35. With
            // m_DocumentSize left at zero width and a non-negative newX, every group takes the
            // wrap branch.
            if(newX < m_DocumentSize.Width)
            {
                shift.Width = origin.X - bounds.RectF.X;
                shift.Height = origin.Y - bounds.RectF.Y;
                newOrigin.X = origin.X + bounds.RectF.Width + m_Spacing.Width;
                newOrigin.Y = origin.Y;
                maxHeight = System.Math.Max(maxHeight,origin.Y+bounds.RectF.Height+m_Spacing.Height);
            }
            else
            {
                // Wrap: the group goes to InitialPosition.X at the current maxHeight, and
                // maxHeight becomes that row's bottom plus vertical spacing.
                shift.Width = m_InitialPosition.X - bounds.RectF.X;
                shift.Height = maxHeight - bounds.RectF.Y;
                newOrigin.X = m_InitialPosition.X + bounds.RectF.Width + m_Spacing.Width;
                newOrigin.Y = maxHeight;
                maxHeight = newOrigin.Y + bounds.RectF.Height + m_Spacing.Height;
            }

            // The same shift is applied to every node, so the group keeps its internal
            // arrangement.
            foreach(NNode node in region)
            {
                node.Translate(shift);
            }

            return newOrigin;
        }

        internal ArrayList GetConnectedNodes(ArrayList nodes)
        {
            // Nodes of one connected region stay adjacent in the result, in the order
            // GetConnectedRegions returns them.
            ArrayList regions = new ArrayList();
            NGraphLogic logic = new NGraphLogic();
            ArrayList components = logic.GetConnectedRegions(nodes);
            
            foreach (ArrayList list in components)
            {
                regions.AddRange(list);
            }

            return regions;
        }
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Apply(NDocument document, LayoutTarget target)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void Apply(ArrayList nodes, PointF origin)
        {
        }

        internal SizeF m_Spacing;
        internal PointF m_InitialPosition;
        /// <summary>
        /// Width limit read by ArrangeRegion; nothing shown here assigns it.
        /// </summary>
        internal SizeF m_DocumentSize;
    }
}
