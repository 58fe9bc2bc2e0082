/*
 * Holds a diagram document's grid settings, paints the grid behind the document, and snaps points
 * to grid intersections when snapping is on. Settings are stored in model units; their view-side
 * values come from the document's mapper once UpdateBackpointers binds the grid to its NDocument,
 * and OnTransformationChanged keeps them and the cached line positions current. Painting runs
 * CalculateGridPaint first, which fixes the clipped paint area, the first visible row and column,
 * and the pattern-aligned pen origins that every Draw method then reads. NGridEditor opens a grid
 * in a modal object form from a property grid.
 */
using System;
using System.Drawing;

using ZenlaRen.Geometry;
using ZenlaRen.Standard;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Utility;
using System.Collections;
using ZenlaRen.Graphics2D.Shapes;

namespace ZenlaRen.Diagram
{
    [Serializable()]
    [System.ComponentModel.Editor(typeof(NGridEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class NGrid : ICloneable, INRebindable
    {
        #region Serialized members
        internal bool m_bSnap;
        internal bool m_bVisible;
        internal GridStyle m_GridStyle;
        /// <summary>
        /// Cell size and origin are kept as model/view pairs. Unit changes convert only the model
        /// side, and the view side is refreshed through UpdateViewFromModel.
        /// </summary>
        internal NMVSize m_CellSize;
        internal bool m_bShowOrigin;
        internal NMVPoint m_Origin;
        internal NFillEffect m_HorzStripesFillEffect;
        internal NFillEffect m_VertStripesFillEffect;
        internal NLineProperties m_MajorLine;
        internal NLineProperties m_MinorLine;
        #endregion

        #region Non serialized members
        /// <summary>
        /// These per-paint and per-transformation caches are rebuilt by CalculateGridPaint and
        /// CalculateGridViewCoords. They are not serialized and are recreated in
        /// CreateNonSerializedObjects.
        /// </summary>
        [NonSerialized, NChildField]
        internal Rectangle m_rcPaint;
        [NonSerialized]
        [NChildField] internal PointF m_MajorOrigin;
        [NonSerialized]
        [NChildField] internal PointF m_MinorOrigin;
        /// <summary>
        /// m_startRowMajor indexes m_arrGridYCoords and m_startColMajor indexes m_arrGridXCoords.
        /// Each is -1 when no grid coordinates exist, which makes every line and dot drawer return
        /// at once.
        /// </summary>
        [NonSerialized]
        [NChildField] internal int m_startRowMajor;
        [NonSerialized]
        [NChildField] internal int m_startColMajor;
        /// <summary>
        /// Holds the view positions of grid lines inside the document bounds, sorted ascending. The
        /// drawers stop once a value passes the paint area.
        /// </summary>
        [NonSerialized]
        [NChildField] internal ArrayList m_arrGridXCoords;
        [NonSerialized]
        [NChildField] internal ArrayList m_arrGridYCoords;
        /// <summary>
        /// Set by UpdateBackpointers. Reset, the CellSize and Origin setters, and all painting
        /// dereference m_Document, so they need the grid to be bound first.
        /// </summary>
        [NonSerialized]
        internal INRebindableParent m_Parent;
        [NonSerialized]
        internal NDocument m_Document;
        #endregion

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public NGrid()
        {
            // m_Document stays null here, so Reset and painting cannot run until
            // UpdateBackpointers has been called.
            m_arrGridXCoords = new ArrayList();
            m_arrGridYCoords = new ArrayList();

            m_CellSize = new NMVSize();
            m_MajorOrigin = new PointF(0, 0);
            m_MinorOrigin = new PointF(0, 0);
            m_Origin = new NMVPoint();
        }

        public object Clone()
        {
            // The copy is rebound to this grid's parent, so it shares the same document and
            // mapper.
            NReflectorReplicator replicator = new NReflectorReplicator();
            NGrid grid = (NGrid)replicator.Replicate(this);
            grid.UpdateBackpointers(m_Parent);
            return grid;
        }

        
        #region INRebindable Members

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void UpdateBackpointers(INRebindableParent parent)
        {
            m_Parent = parent;
            // The parent must convert to an NDocument. Its mapper is assigned before each
            // UpdateViewFromModel because the view values are computed through it.
            m_Document = (NDocument)m_Parent.ConvertTo(typeof(NDocument));

            m_CellSize.m_Mapper = m_Document.m_Mapper;
            m_CellSize.UpdateViewFromModel();

            m_Origin.m_Mapper = m_Document.m_Mapper;
            m_Origin.UpdateViewFromModel();

            NReflectorReplicator replicator = new NReflectorReplicator();
            replicator.UpdateBackpointers(this, m_Parent);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void ClearBackpointers()
        {
            // After this the grid must be rebound before it paints again, since every drawer goes
            // through m_Document.
            m_Parent = null;
            m_Document = null;
            NReflectorReplicator replicator = new NReflectorReplicator();
            replicator.ClearBackpointers(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void CreateNonSerializedObjects()
        {
            NReflectorReplicator replicator = new NReflectorReplicator();
            replicator.CreateNonSerializedObjects(this);

            // The lists and pen origins are recreated empty. The grid coordinates stay empty until
            // CalculateGridViewCoords runs.
            m_arrGridXCoords = new ArrayList();
            m_arrGridYCoords = new ArrayList();
            m_MajorOrigin = new PointF(0, 0);
            m_MinorOrigin = new PointF(0, 0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual INRebindableParent GetParent()
        {
            return m_Parent;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetParent(INRebindableParent parent)
        {
            m_Parent = parent;
        }
        #endregion


        public PointF SnapViewPoint(PointF pt)
        {
            // With snapping off the point passes through unchanged.
            if (!m_bSnap)
                return pt;
            // Casting to int truncates toward zero, and the remainder keeps the sign of the
            // offset, so a negative remainder is rounded away from the origin separately.
            int gapX = (int)((pt.X - m_Origin.m_View.X) / m_CellSize.m_View.Width);
            int gapY = (int)((pt.Y - m_Origin.m_View.Y) / m_CellSize.m_View.Height);
            float remainderX = (pt.X - m_Origin.m_View.X) % m_CellSize.m_View.Width;
            float remainderY = (pt.Y - m_Origin.m_View.Y) % m_CellSize.m_View.Height;
            // Rounds to the nearest cell line, with ties going toward the origin. With origin 0
            // and cell width 10: x = 17 gives gap 1 and remainder 7 > 5, so 20; x = -17 gives gap
            // -1 and remainder -7 < -5, so -20; x = 15 keeps gap 1, so 10.
            if (remainderX > m_CellSize.View.Width / 2)
                gapX++;
            else if (remainderX < -m_CellSize.View.Width / 2)
                gapX--;
            if (remainderY > m_CellSize.View.Height / 2)
                gapY++;
            else if (remainderY < -m_CellSize.View.Height / 2)
                gapY--;
            PointF newPoint = new PointF(
                m_Origin.m_View.X + gapX * m_CellSize.m_View.Width,
                m_Origin.m_View.Y + gapY * m_CellSize.m_View.Height
                );
            return newPoint;
        }

        /// <summary>
        /// Uses the same rounding as SnapViewPoint, but against the model side of the origin and
        /// cell size, for points given in model units.
        /// </summary>
        public PointF SnapModelPoint(PointF pt)
        {
            if (!m_bSnap)
                return pt;
            int gapX = (int)((pt.X - m_Origin.m_Model.X) / m_CellSize.m_Model.Width);
            int gapY = (int)((pt.Y - m_Origin.m_Model.Y) / m_CellSize.m_Model.Height);
            float remainderX = (pt.X - m_Origin.m_Model.X) % m_CellSize.m_Model.Width;
            float remainderY = (pt.Y - m_Origin.m_Model.Y) % m_CellSize.m_Model.Height;
            if (remainderX > m_CellSize.Model.Width / 2)
                gapX++;
            else if (remainderX < -m_CellSize.Model.Width / 2)
                gapX--;
            if (remainderY > m_CellSize.Model.Height / 2)
                gapY++;
            else if (remainderY < -m_CellSize.Model.Height / 2)
                gapY--;
            PointF newPoint = new PointF(
                m_Origin.m_Model.X + gapX * m_CellSize.m_Model.Width,
                m_Origin.m_Model.Y + gapY * m_CellSize.m_Model.Height
                );
            return newPoint;
        }
        
        public void Reset()
        {
            m_bSnap = false;
            m_bVisible = false;
            m_GridStyle = GridStyle.MajorMinorLines;

            // The default 5-inch cell is converted into the document's measurement unit, so it
            // keeps the same physical size whatever unit the document uses.
            NMeasureUnitConverter converter = m_Document.m_Manager.m_UnitConverter;
            m_CellSize.Model = new SizeF(
                converter.ConvertX(MeasurementUnit.inch, m_Document.m_MeasurementUnit, 5),
                converter.ConvertX(MeasurementUnit.inch, m_Document.m_MeasurementUnit, 5)
                );
            
            m_bShowOrigin = false;
            m_Origin.Model = new PointF(0,0);

            // Stripe fills and line properties are replaced with new objects, so references
            // obtained earlier through the properties no longer affect the grid.
            m_VertStripesFillEffect = new NFillEffect();
            m_VertStripesFillEffect.SetSolidColor(Color.LightGreen);
            m_VertStripesFillEffect.SetTransparencyPercent(50);
            m_HorzStripesFillEffect = new NFillEffect();
            m_HorzStripesFillEffect.SetSolidColor(Color.LightBlue);
            m_HorzStripesFillEffect.SetTransparencyPercent(50);
            
            m_MajorLine = new NLineProperties();
            m_MajorLine.Color = System.Drawing.Color.Silver;
            m_MinorLine = new NLineProperties();
            m_MinorLine.Color = System.Drawing.Color.Silver;
            m_MinorLine.Pattern = LinePattern.PS_DOT;
           
            
            // Clears the cached coordinates without rebuilding them. CalculateGridPaint then sets
            // both start indices to -1, and no lines or dots are drawn until
            // CalculateGridViewCoords runs again.
            m_arrGridXCoords.Clear();
            m_arrGridYCoords.Clear();
        }


        [System.ComponentModel.Category("General")]
        [System.ComponentModel.Description("Specifies whether user input should be snapped to grid lines")]
        public bool Snap
        {
            get { return m_bSnap; }
            set { m_bSnap = value; }
        }

        [System.ComponentModel.Category("General")]
        [System.ComponentModel.Description("Determines whether the grid is visible or not")]
        public bool Visible
        {
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Defines the style of the grid")]
        public GridStyle Style
        {
            get { return m_GridStyle; }
            set { m_GridStyle = value; }
        }

        [System.ComponentModel.Editor(typeof(NSizeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Controls the cell size in model coordinates")]
        public SizeF CellSize
        {
            get { return m_CellSize.Model; }
            set
            {
                // An unchanged value returns before validation. A width or height of zero or less
                // throws and keeps the old size. A valid size is stored and the document view is
                // asked to update its transformations.
                if (m_CellSize.Model.Equals(value))
                    return;
                if (value.Width <= 0)
                    throw new Exception("Cell width must be positive and non zero");
                if (value.Height <= 0)
                    throw new Exception("Cell height must be positive and non zero");
                m_CellSize.Model = value;
                m_Document.m_View.UpdateTransformations();
            }
        }


        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Controls the appearance of the major grid lines")]
        public NLineProperties MajorLines
        {
            get { return m_MajorLine; }
            set { m_MajorLine = value; }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Controls the appearance of the minor grid lines")]
        public NLineProperties MinorLines
        {
            get { return m_MinorLine; }
            set { m_MinorLine = value; }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Controls the filling of the horizontal stripes")]
        public NFillEffect HorizontalStripes
        {
            get { return m_HorzStripesFillEffect; }
            set { m_HorzStripesFillEffect = value; }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Controls the filling of the vertical stripes")]
        public NFillEffect VerticalStripes
        {
            get { return m_VertStripesFillEffect; }
            set { m_VertStripesFillEffect = value; }
        }

        [System.ComponentModel.Category("Origin")]
        [System.ComponentModel.Description("Determines the visibility of the grid origin")]
        public bool ShowOrigin
        {
            get { return m_bShowOrigin; }
            set
            {
                if (m_bShowOrigin == value)
                    return;
                m_bShowOrigin = value;
            }
        }

            
        [System.ComponentModel.Editor(typeof(NPointEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.Category("Origin")]
        [System.ComponentModel.Description("Controls the position of the grid origin")]
        public PointF Origin
        {
            get { return m_Origin.Model; }
            set
            {
                // Unlike the CellSize setter, this rebuilds the line positions directly and then
                // raises the document's transformation change.
                if (value == m_Origin.Model)
                    return;
                m_Origin.Model = value; 
                CalculateGridViewCoords();
                m_Document.FireTransformationChange();
            }
        }


        internal void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
        {
            // Converts the stored model size and origin in place. Their view values are not
            // refreshed here; that happens in OnTransformationChanged via UpdateViewFromModel.
            conv.ConvertSize(ref m_CellSize.m_Model);
            conv.ConvertPoint(ref m_Origin.m_Model);
        }

        
        internal void OnTransformationChanged()
        {
            // Refreshes the view-side size and origin through the mapper, then rebuilds the cached
            // line positions, so all painting state matches the new transformation.
            m_CellSize.UpdateViewFromModel();
            m_Origin.UpdateViewFromModel();
            CalculateGridViewCoords();
        }

             
        internal void PaintBackground(Graphics g)
        {
            if (!m_bVisible)
                return;
            // Must run first: it sets the paint rectangle, start indices and pen origins that the
            // drawers read.
            CalculateGridPaint(g);
            switch (m_GridStyle)
            {
                case GridStyle.MajorLines:
                    DrawMajorLines(g);
                    break;
                case GridStyle.MajorDots:
                    DrawMajorDots(g);
                    break;
                case GridStyle.MajorMinorLines:
                    DrawMajorLines(g);
                    DrawMinorLines(g);
                    break;
                // Stripes are filled before the major lines so the lines stay on top of them.
                case GridStyle.Interlaced:
                    DrawHorzStripes(g);
                    DrawVertStripes (g);
                    DrawMajorLines(g);
                    break;
                case GridStyle.InterlacedHorizontally :
                    DrawHorzStripes(g);
                    DrawMajorLines(g);
                    break;
                case GridStyle.InterlacedVertically:
                    DrawVertStripes (g);
                    DrawMajorLines(g);
                    break;
            }

            if (m_bShowOrigin)
            {
                Pen pen = new Pen(Color.Blue, 3);
                pen.StartCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
                pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                // The axis arrow ends lie three quarters of a cell along +x and +y from the
                // origin, in view coordinates.
                PointF x = new PointF(m_Origin.m_View.X + m_CellSize.m_View.Width * 0.75f, m_Origin.m_View.Y);
                PointF y = new PointF(m_Origin.m_View.X, m_Origin.m_View.Y + m_CellSize.m_View.Height * 0.75f);
                // Any exception from DrawLines is ignored, so the labels are still drawn.
                try
                {
                    g.DrawLines(pen, new PointF[] { x, m_Origin.m_View, y });
                }
                catch(Exception)
                {
                }
                Font font = new Font("Arial", 8);
                SolidBrush brush = new SolidBrush(Color.Blue);
                g.DrawString("x+", font, brush, x);
                g.DrawString("y+", font, brush, y);
                // The labels show model-unit values and are stacked 13 pixels apart, starting 10
                // pixels right of and below the origin.
                g.DrawString("Origin (" + m_Origin.m_Model.X.ToString() + "," + m_Origin.m_Model.Y.ToString() + ")",
                    font, brush, new PointF(m_Origin.m_View.X + 10, m_Origin.m_View.Y + 10));
                g.DrawString("CellSize (" + m_CellSize.m_Model.Width.ToString() + "," + m_CellSize.m_Model.Height.ToString() + ")",
                    font, brush, new PointF(m_Origin.m_View.X + 10, m_Origin.m_View.Y + 23));
                g.DrawString("Units: " + m_Document.m_MeasurementUnit.ToString(), font, brush, new PointF(m_Origin.m_View.X + 10, m_Origin.m_View.Y + 36));
                brush.Dispose();
                pen.Dispose();
            }
        }

        
        internal void DrawMajorDots(Graphics g)
        {
            if (m_startColMajor == -1 || m_startRowMajor == -1)
                return;
            Brush brush = new SolidBrush(m_MajorLine.Color);
            // Each dot is a square as wide as the major line, centred on an intersection. Points
            // past the paint area's right or bottom edge are skipped, but the loops still visit
            // every remaining pair.
            float halfWidth = m_MajorLine.Width / 2;
            for(int i=m_startColMajor;i<m_arrGridXCoords.Count;i++)
            for(int j=m_startRowMajor;j<m_arrGridYCoords.Count;j++)
            {
                float xj = (float)m_arrGridXCoords[i];
                float yj = (float)m_arrGridYCoords[j];
                if (xj > m_rcPaint.Right || yj > m_rcPaint.Bottom)
                    continue;
                g.FillRectangle(brush, xj - halfWidth, yj - halfWidth, m_MajorLine.Width, m_MajorLine.Width);
            }
            brush.Dispose();
        }

  
        internal void DrawMajorLines(Graphics g)
        {
            if (m_startColMajor == -1 || m_startRowMajor == -1)
                return;
            // Major lines use line-property slot 0. Each line starts at the pattern-aligned
            // m_MajorOrigin rather than at the paint edge, so dash patterns stay in phase.
            m_Document.m_Device.ActivateLineProperties(m_MajorLine, 0);
            for(int i=m_startColMajor;i<m_arrGridXCoords.Count;i++)
            {
                float x = (float)m_arrGridXCoords[i];
                // Coordinates are sorted ascending, so the first one past the paint edge ends the
                // loop. The row loop uses return to the same effect, since nothing follows it.
                if (x > m_rcPaint.Right)
                    break;
                m_Document.m_Device.Line.Render(x, m_MajorOrigin.Y, x, m_rcPaint.Bottom);
            }
            for(int j=m_startRowMajor;j<m_arrGridYCoords.Count;j++)
            {
                float y = (float)m_arrGridYCoords[j];
                if (y > m_rcPaint.Bottom)
                    return;
                m_Document.m_Device.Line.Render(m_MajorOrigin.X, y, m_rcPaint.Right, y);
            }
        }

        
        internal void DrawMinorLines(Graphics g)
        {
            if (m_startColMajor == -1 || m_startRowMajor == -1)
                return;
            m_Document.m_Device.ActivateLineProperties(m_MinorLine, 0);
        
            // Minor lines sit halfway between major lines. With majors at 0, 20 and 40 and a cell
            // of 20 view units, they fall at 10 and 30.
            SizeF cellsize = m_CellSize.View;
            float halfWidth = (float)cellsize.Width/2;
            float halfHeight = (float)m_CellSize.View.Height/2 ;
            float x,y;
            for (int i = m_startColMajor; i < m_arrGridXCoords.Count; i++)
            {
                // Index 0 is skipped so no minor line is drawn before the first major line. Minor
                // lines outside the paint area are skipped rather than ending the loop.
                if (i == 0)
                    continue;
                x = (float)m_arrGridXCoords[i] - halfWidth;
                if (x < m_rcPaint.Left || x > m_rcPaint.Right)
                    continue;
                m_Document.m_Device.Line.Render(x, m_MinorOrigin.Y, x, m_rcPaint.Bottom);
            }
            for (int j = m_startRowMajor; j < m_arrGridYCoords.Count; j++)
            {
                if (j == 0)
                    continue;
                y = (float)m_arrGridYCoords[j] - halfHeight;
                if (y < m_rcPaint.Top || y > m_rcPaint.Bottom)
                    continue;
                m_Document.m_Device.Line.Render(m_MinorOrigin.X,y, m_rcPaint.Right, y);
            }
        }

        
        internal void DrawHorzStripes(Graphics g)
        {
            float fFrom;
            // Despite its name, the step is a whole cell height, so each stripe is one cell tall
            // and alternates with an empty cell of the same height.
            float cellhalfh = m_CellSize.View.Height;
            m_Document.m_Device.ActivateFillEffect(m_HorzStripesFillEffect);
            m_Document.m_Device.ActivateLineProperties(null, 0);
            m_Document.m_Device.ActivateLineProperties(null, 1);
            // The alternation is anchored at the origin. Going upward, origin..origin+h is filled
            // and the band above it is not. The second loop starts at origin+h with bOn false, so
            // the first band below that is empty and the next is filled. With origin 0 and h = 10,
            // the filled bands include 0..10, -20..-10 and 20..30. Both loops run one cell past
            // the paint area so partly visible bands are included.
            bool bOn = true;
            fFrom = m_Origin.m_View.Y;
            for (; fFrom >= m_rcPaint.Y - cellhalfh; fFrom -= cellhalfh)
            {
                if(bOn)
                    DrawHorzStripe(g, fFrom, fFrom + cellhalfh);
                bOn = !bOn;
            }
            bOn = false;
            fFrom = m_Origin.m_View.Y + cellhalfh;
            for (; fFrom <= m_rcPaint.Bottom + cellhalfh; fFrom += cellhalfh)
            {
                if (bOn)
                    DrawHorzStripe(g, fFrom, fFrom + cellhalfh);
                bOn = !bOn;
            }
        }

      
        internal void DrawVertStripes(Graphics g)
        {
            float fFrom;
            float cellhalfw = m_CellSize.View.Width;
            m_Document.m_Device.ActivateFillEffect(m_VertStripesFillEffect);
            m_Document.m_Device.ActivateLineProperties(null, 0);
            m_Document.m_Device.ActivateLineProperties(null, 1);
            // Uses the same origin-anchored alternation as DrawHorzStripes, along X with one cell
            // width per stripe.
            bool bOn = true;
            fFrom = m_Origin.m_View.X;
            for (; fFrom >= m_rcPaint.X - cellhalfw; fFrom -= cellhalfw)
            {
                if (bOn)
                    DrawVertStripe(g, fFrom, fFrom + cellhalfw);
                bOn = !bOn;
            }
            bOn = false;
            fFrom = m_Origin.m_View.X + cellhalfw;
            for (; fFrom <= m_rcPaint.Right + cellhalfw; fFrom += cellhalfw)
            {
                if (bOn)
                    DrawVertStripe(g, fFrom, fFrom + cellhalfw);
                bOn = !bOn;
            }
        }
        
        
        internal void DrawHorzStripe(Graphics g, float fFrom, float fTo)
        {
            // gradient fill is relative to document rect unlike other models wh/c relative to shape's boundaries

            // calibration rect is  a document rect
            RectangleF calibrationRect = m_Document.m_mvRect.View;
           
            // The calibration rectangle spans the document's width and the stripe's full,
            // unclipped height. It is taken before clipping, so the fill keeps the same extent
            // however the paint area cuts the stripe.
            calibrationRect = new RectangleF(
                calibrationRect.X, fFrom,
                m_Document.m_mvRect.View.Width, fTo - fFrom
                );
            // The drawn rectangle is clipped vertically to the paint area and runs from the major
            // pen origin to the paint area's right edge.
            if (fFrom < m_rcPaint.Top)
                fFrom = m_rcPaint.Top;
            if (fTo > m_rcPaint.Bottom)
                fTo = m_rcPaint.Bottom;
            NRectangle primitive = m_Document.m_Device.Rectangle;
            primitive.m_Rect.X = m_MajorOrigin.X;
            primitive.m_Rect.Y = fFrom;
            primitive.m_Rect.Width = m_rcPaint.Right - m_MajorOrigin.X;
            primitive.m_Rect.Height = fTo - fFrom; 

            // calibrate brush
            m_Document.m_Device.m_ActiveBrush.m_bUseCalibrationRectangle = true;
            m_Document.m_Device.m_ActiveBrush.m_rcCalibrationRectangle = calibrationRect;

            primitive.Render();

            // Calibration is switched off after rendering so later fills through the device's
            // active brush are not calibrated to this stripe.
            m_Document.m_Device.m_ActiveBrush.m_bUseCalibrationRectangle = false;
        }

        
        internal void DrawVertStripe(Graphics g, float fFrom, float fTo)
        {
            // gradient fill is relative to document rect unlike other models wh/c relative to shape's boundaries

            // calibration rect is  a document rect
            RectangleF calibrationRect = new RectangleF(
                fFrom,
                m_Document.m_mvRect.View.Y, 
                fTo - fFrom, 
                m_Document.m_mvRect.View.Height
                );
            // As in DrawHorzStripe, the full-height calibration rectangle is built before the
            // stripe is clipped horizontally to the paint area.
            if (fFrom < m_rcPaint.Left)
                fFrom = m_rcPaint.Left;
            if (fTo > m_rcPaint.Right)
                fTo = m_rcPaint.Right;
            NRectangle primitive = m_Document.m_Device.Rectangle;
            primitive.m_Rect.X = fFrom;
            primitive.m_Rect.Y = m_MajorOrigin.Y;
            primitive.m_Rect.Width = fTo - fFrom;
            primitive.m_Rect.Height = m_rcPaint.Bottom - m_MajorOrigin.Y;

            // calibrate brush
            m_Document.m_Device.m_ActiveBrush.m_bUseCalibrationRectangle = true;
            m_Document.m_Device.m_ActiveBrush.m_rcCalibrationRectangle = calibrationRect;

            primitive.Render();

            m_Document.m_Device.m_ActiveBrush.m_bUseCalibrationRectangle = false;
        }
        
       
        internal void CalculateGridPaint(Graphics g)
        {
            // The paint area is the clip bounds inflated by the wider of the two line widths plus
            // one, so lines straddling the clip edge are drawn whole. It is then intersected with
            // the document client rectangle.
            Rectangle rcDoc = Rectangle.Round(m_Document.GetClientRect());
            RectangleF rcPaint = g.ClipBounds;
            float fMax = Math.Max(m_MajorLine.Width, m_MinorLine.Width);
            fMax += 1;
            rcPaint.Inflate(fMax, fMax);
            Rectangle rcPaint2 = Rectangle.Round(rcPaint);
            m_rcPaint = Rectangle.Intersect(rcDoc, rcPaint2);

            // Each index counts the whole cells by which the paint edge lies past the first grid
            // line, clamped at 0. For example, first Y line at 100, paint top 145 and cell height
            // 20 give floor(2.25) = 2, so rows start at the third line.
            m_startRowMajor = -1;
            m_startColMajor = -1;
            if (m_arrGridXCoords.Count != 0 && m_arrGridYCoords.Count != 0)
            {
                // document starting coordinates
                m_startRowMajor = (int)Math.Floor((m_rcPaint.Y - ((float)m_arrGridYCoords[0])) / m_CellSize.View.Height);
                m_startColMajor = (int)Math.Floor((m_rcPaint.X - ((float)m_arrGridXCoords[0])) / m_CellSize.View.Width);
                if (m_startRowMajor < 0) m_startRowMajor = 0;
                if (m_startColMajor < 0) m_startColMajor = 0;
            }
            // Major and minor lines get separate pen origins because their dash patterns can
            // differ in length.
            CalculatePenOrigin(ref m_MajorOrigin, rcDoc, m_MajorLine);
            CalculatePenOrigin(ref m_MinorOrigin, rcDoc, m_MinorLine);
        }

        
        internal void CalculatePenOrigin(ref PointF ptOrigin, RectangleF rcDoc, NLineProperties lp)
        {
            // Moves the paint corner back by its offset from the document corner modulo the
            // pattern length, so dashes keep the same phase on every repaint whatever the clip.
            // For example, document X 10, paint X 47 and pattern 8 give (47 - 10) % 8 = 5, so
            // origin X is 42. A zero pattern length keeps the paint corner.
            float fLen = lp.GetPatternLength();
            ptOrigin.X = m_rcPaint.X;
            ptOrigin.Y = m_rcPaint.Y;
            if (fLen != 0)
            {
                ptOrigin.X = ptOrigin.X - (ptOrigin.X - rcDoc.X) % fLen;
                ptOrigin.Y = ptOrigin.Y - (ptOrigin.Y - rcDoc.Y) % fLen;
            }
        }


        internal void CalculateGridViewCoords()
        {
            m_arrGridXCoords.Clear();
            m_arrGridYCoords.Clear();
            // A zero cell size would keep the loops from advancing, so the lists are left empty.
            if (m_CellSize.Model.Width == 0 || m_CellSize.Model.Height == 0)
                return;

            RectangleF docRect = m_Document.Bounds;
            float modelX;
            float viewX;
            float modelY;
            float viewY;

            // First walks from the origin toward the left edge, then from one cell past the origin
            // toward the right, so the origin's line is added once. Values beyond the opposite
            // edge are skipped, which handles an origin outside the document. For example, origin
            // 0, cell 5, left -12 and right 12 add 0, -5, -10, then 5, 10.
            for (modelX = m_Origin.m_Model.X; modelX >= docRect.Left; modelX -= m_CellSize.Model.Width)
            {
                if(modelX > docRect.Right)
                    continue;
                viewX = m_Document.m_Mapper.Model2ViewX(modelX);
                viewX = (float) NSystem.Round(viewX);
                m_arrGridXCoords.Add(viewX);
            }
            for (modelX = m_Origin.m_Model.X + m_CellSize.Model.Width; modelX <= docRect.Right; modelX += m_CellSize.Model.Width)
            {
                if(modelX < docRect.Left)
                    continue;
                viewX = m_Document.m_Mapper.Model2ViewX(modelX);
                viewX = (float) NSystem.Round(viewX);
                m_arrGridXCoords.Add(viewX);
            }

            for (modelY = m_Origin.m_Model.Y; modelY >= docRect.Top; modelY -= m_CellSize.Model.Height)
            {
                if(modelY > docRect.Bottom)
                    continue;
                viewY = m_Document.m_Mapper.Model2ViewY(modelY);
                viewY = (float) NSystem.Round(viewY);
                m_arrGridYCoords.Add(viewY);
            }
            for (modelY = m_Origin.m_Model.Y + m_CellSize.Model.Height; modelY <= docRect.Bottom; modelY += m_CellSize.Model.Height)
            {
                if(modelY < docRect.Top)
                    continue;
                viewY = m_Document.m_Mapper.Model2ViewY(modelY);
                viewY = (float) NSystem.Round(viewY);
                m_arrGridYCoords.Add(viewY);
            }
            // The first loop adds values in descending order, so both lists are sorted ascending.
            // The start indices and the early exits in the drawers depend on that order.
            m_arrGridXCoords.Sort();
            m_arrGridYCoords.Sort();
        }
    }

    #region NGridEditor
    /// <summary>
    /// This property-grid editor edits a grid through a modal NObjectForm.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class NGridEditor : System.Drawing.Design.UITypeEditor
    {
        public NGridEditor() : base() {}
        
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object inObj)
        {
            NObjectForm frm = new NObjectForm(true);
            frm.Text = "Grid Editor";
            frm.m_ObjectIn = inObj;
            // Cancel returns the incoming object unchanged; otherwise the form's output object
            // replaces it.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                return inObj;
            return frm.m_ObjectOut;
        }
    }
    #endregion
}
