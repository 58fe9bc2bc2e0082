using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Drawing2D;

using ZenlaRen.Utility;
using ZenlaRen.UIControls;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Standard;


namespace ZenlaRen.Diagram
{
    /// <summary>
    /// This class can be used to export diagram items into bitmaps. It uses a standalone rendering process 
    /// (not attached to any GUI) and represents the entire ZenlaRen.NET document, or a defined part of that.
    /// </summary>
    /// <remarks>
    /// <para>This class can be used to produce preview images from a source document. To use it, create a new
    /// instance with the source document, create or attach a render surface, transfer the document content
    /// and call Render.</para>
    /// <para>With this class you can control several options:
    /// <list type="bullet">
    /// <item><description> What to export (entire document, selected objects or a custom rectangle).</description></item>
    /// <item><description> Whether to use anti aliasing.</description></item>
    /// <item><description> The size of the rendering surface.</description></item>
    /// <item><description> The resolution of the rendering surface.</description></item>
    /// <item><description> Gray scale output.</description></item>
    /// <item><description> The pixel format of the resulted bitmap.</description></item>
    /// </list>
    /// </para>
    /// </remarks>
    public class NBitmapRenderer
    {
        #region Members        
        /// <summary>Represents what to draw in the bitmap.</summary>
        /// <remarks>The value must be one of:
        /// <list type="bullet">
        /// <item><description> ExportedDocumentContent.EntireDocument - then entire document (shapes, nodes and links) 
        /// will be drawed on teh bitmat surface.</description></item>
        /// <item><description> ExportedDocumentContent.SelectedObjects - drawes only the selected objects.</description></item>
        /// <item><description> ExportedDocumentContent.CustomRectangle - drawes any items wich cuts the supplied rectopgle. 
        /// This represents a clip window.</description></item>
        /// </list>
        /// 
        /// </remarks>
        internal ExportedDocumentContent m_ExportedContent;
        /// <summary>Specifies the drawing format.
        /// </summary>
        /// <remarks>This is supposed to be one of the .NET Framework's available Pixel formats. 
        /// See the System.Drawing.Imaging.PixelFormat enumeration for details.
        /// </remarks>
        internal PixelFormat m_PixelFormat;
        /// <summary>Flag indicating use of antialiasing.
        /// </summary>
        /// <remarks>Setting this properties will tell ZenlaRen.NET to use antialiasing for drawing the items.
        /// Setting this property to false will drasticaly decrease the quality of the resulted 
        /// bitmap but will increase the rendering speed.
        /// </remarks>
        internal bool m_bUseAntialiasing;
        /// <summary>Flag indicating use of gray scale.</summary>
        /// <remarks>Setting this to true will tell ZenlaRen.NET to use gray scale into the 
        /// rendered bitmap.
        /// </remarks>
        internal bool m_bGrayScale;
        /// <summary>Represents the border of the drawing sufrace for SelectedObjects.
        /// </summary>
        /// <remarks>The default value is 0, 0 as width and height.
        /// </remarks>
        internal SizeF m_SelectedObjectsInflate;
        /// <summary>Controls the area which should be visible from the entire document.
        /// </summary>
        internal RectangleF m_CustomRect;
        #endregion

        /// <summary>
        /// Holds the render surface, either made by CreateRenderSurface or passed to
        /// AttachToDocManager.
        /// </summary>
        internal NDocumentManager m_DocManager;
        /// <summary>
        /// The copy that gets drawn; rendering changes its bounds, visibility and line widths,
        /// never those of the source.
        /// </summary>
        internal NDocument m_DocTarget; // temporary nested document used as render source
        internal NDocument m_DocSource; // original document that is copied / mapped into the NDocumentManager
        /// <summary>
        /// This flag and the next one are only set here; nothing in this class reads them before
        /// rendering.
        /// </summary>
        internal bool m_bRenderSurfaceCreated;
        internal bool m_bContentTransferred;

        /// <summary>Creates a new exporter instance.
        /// </summary>
        /// <param name="docSource">Represents the orignal document that is used for rendering.</param>
        /// <remarks>
        /// <para>This constructor will use initial parameters.
        /// The defaults are as following:
        /// <list type="bullet">
        /// <item><description> m_bUseAntialiasing :{true}</description></item>
        /// <item><description> m_bGrayScale : {false}</description></item>
        /// <item><description> m_SelectedObjectsInflate  :{0, 0}</description></item>
        /// <item><description> m_CustomRect  :{0, 0, 0, 0}</description></item>
        /// <item><description> m_ExportedContent  :{ExportedDocumentContent.EntireDocument}</description></item>
        /// <item><description> m_PixelFormat  :{PixelFormat.Format24bppRgb}</description></item>
        /// </list>
        /// </para>
        /// </remarks>
        public NBitmapRenderer(NDocument docSource)
        {
            // Every setting below can be changed through the fields before Render is called.
            m_DocSource = docSource;
            m_ExportedContent = ExportedDocumentContent.EntireDocument;
            m_PixelFormat = PixelFormat.Format24bppRgb;
            m_bUseAntialiasing = true;
            m_bGrayScale = false;
            m_SelectedObjectsInflate = new SizeF(0, 0);
            m_CustomRect = new RectangleF(0, 0, 0, 0);
            m_bRenderSurfaceCreated = false;
        }
        /// <summary>Creates an internally used rendering surface with a new NDocumentManager.
        /// </summary>
        /// <param name="surfaceDesc">Represents the descriptor of the drawing sufrace.</param>
        /// <returns>True if creation is successful, false otherwise.</returns>
        /// <remarks>
        /// This will create a new NDocumentManager with the supplied rendering surface. 
        /// To copy the source document to the render entity, use the TransferDocumentContent method.
        /// </remarks>
        public bool CreateRenderSurface(NRenderSurfaceDescriptor surfaceDesc)
        {
            // Any content transferred earlier belongs to the previous manager, so it must be
            // transferred again.
            m_bContentTransferred = false;
            try
            {
                m_DocManager = new NDocumentManager();
                m_DocManager.RenderSurfaceDescriptor = surfaceDesc;
                // A null parent makes this a standalone manager that is not tied to any control.
                m_DocManager.UpdateBackpointers(null);
                // The manager is reset before the measurement unit is set, so the reset cannot
                // overwrite the unit.
                m_DocManager.Reset();

                // set document measurement units using the internal document set up
                m_DocManager.Settings.MeasurementUnit = m_DocSource.m_MeasurementUnit;

                // The target is picked up only after Reset, so it refers to the manager's current
                // document.
                m_DocTarget = m_DocManager.m_Document;
            }
            catch (Exception)
            {
                // On failure m_DocManager may be left partly set up and m_DocTarget may still
                // point at an older document.
                m_bRenderSurfaceCreated = false;
                return false;
            }

            m_bRenderSurfaceCreated = true;
            return true;
        }
        /// <summary>Attach to a existing document manager as a drawing surface.
        /// </summary>
        /// <param name="docManager">Represents a NDocumentManager wich will be used as a target.</param>
        /// <param name="surfaceDesc">Represents the descriptor of the drawing sufrace.</param>
        /// <returns>True if attach is successful, false otherwise.</returns>
        /// <remarks>
        /// This will attach a the exporter to an existing NDocumentManager.
        /// </remarks>
        public bool AttachToDocManager(NDocumentManager docManager, NRenderSurfaceDescriptor surfaceDesc)
        {
            // Attaching never fails here; the caller must pass a manager that is not null.
            m_bRenderSurfaceCreated = true;
            m_DocManager = docManager;
            m_DocManager.Settings.MeasurementUnit = m_DocSource.m_MeasurementUnit;
            m_DocManager.RenderSurfaceDescriptor = surfaceDesc;
            // With an attached manager, the target is its WinForm document instead of m_Document.
            m_DocTarget = m_DocManager.WinFormDocument;

            return true;
        }
        /// <summary>Updates the target document settings to the source document data.</summary>
        /// <remarks>This will synchronize certain properties between to documents.</remarks>
        public void SynchronizeDocumentMapping()
        {
            // Rendering the selected objects or a custom rectangle overwrites the target bounds,
            // so call this again to get back the full document extent.
            m_DocTarget.Bounds = m_DocSource.Bounds;
            m_DocTarget.Page.Width = m_DocSource.Page.Width;
            m_DocTarget.Page.Height = m_DocSource.Page.Height;
            m_DocTarget.View.ViewStyle = m_DocSource.View.ViewStyle;
            m_DocTarget.Page.PageMode = m_DocSource.Page.PageMode;
        }
        /// <summary>Transfers the source document to the target render surface.</summary>
        /// <returns>true if transfer is successful. false otherwise.</returns>
        /// <remarks>
        /// <para>Every time you change the source document you have to update the drawing surface 
        /// by calling this method.
        /// </para>
        /// <para>Transfering is made through a memory stream. It won't copy the reference of the source components.
        /// </para>
        /// </remarks>
        public bool TransferDocumentContent()
        {
            // Stays false if saving or loading throws, so a failed transfer is visible from this
            // flag.
            m_bContentTransferred = false;
            try
            {
                // Serializing and deserializing gives the target its own objects, so later changes
                // to the target do not affect the source.
                MemoryStream stm = new MemoryStream();
                m_DocSource.State.SaveToStream(stm);
                // The stream is rewound, otherwise loading would start reading at the end of the
                // data just written.
                stm.Seek(0, SeekOrigin.Begin);
                m_DocTarget.State.LoadFromStream(stm);

                // extra settings
                m_DocTarget.m_View.ViewStyle = ViewStyle.Normal;
                m_DocTarget.m_BridgesEnabled = m_DocSource.m_BridgesEnabled;
                // History is suspended so that render-time changes to the target, such as
                // visibility and line widths, are not recorded as undoable actions.
                m_DocTarget.History.Suspend = true;
                // A zero minimum size lets the target bounds shrink to a small selection or custom
                // rectangle.
                m_DocTarget.MinSize = new SizeF(0, 0);
            }
            catch (Exception) { return false; }

            m_bContentTransferred = true;
            return true;
        }

        /// <summary>This method updates the drawing surface descriptor. This will change the surface resolution.</summary>
        public void ChangeSurfaceResolution(float fDpiX, float fDpiY)
        {
            // Only the DPI changes; the current surface size is kept.
            NRenderSurfaceDescriptor rDesc = m_DocManager.RenderSurfaceDescriptor;
            m_DocManager.RenderSurfaceDescriptor = new NRenderSurfaceDescriptor(fDpiX, fDpiY, rDesc.Size);
            // The view transformations must be recomputed, or the target would keep mapping with
            // the old resolution.
            m_DocTarget.m_View.UpdateTransformations();
        }
        /// <summary>This method updates the drawing surface descriptor. This will resize the surface.</summary>
        public void ChangeSurfaceSize(SizeF size)
        {
            NRenderSurfaceDescriptor rDesc = m_DocManager.RenderSurfaceDescriptor;
            m_DocManager.RenderSurfaceDescriptor = new NRenderSurfaceDescriptor(rDesc.DpiX, rDesc.DpiY, size);
            m_DocTarget.m_View.UpdateTransformations();
        }

        /// <summary>Determs If a rendering process can be run. For instance, if the document bounds are empty 
        /// then no rendering will be made, or if we do not select any item and we have configured 
        /// to draw the selected objects only.
        /// </summary>
        /// <returns>true if a rendering is possible, false otherwise.</returns>
        public bool CanRender()
        {
            switch (m_ExportedContent)
            {
                case ExportedDocumentContent.EntireDocument:
                    // The entire document is checked on the target, so call
                    // TransferDocumentContent first.
                    return !m_DocTarget.Bounds.Size.IsEmpty;
                case ExportedDocumentContent.SelectedObjects:
                     // Selection is read from the source document, because the selection is not
                     // expected in the transferred copy.
                     return (m_DocSource.Selection.GetSelected(VisualObjectMask.All).Count != 0);
                case ExportedDocumentContent.CustomRectangle:
                    // A negative width or height still passes this check.
                    return ((m_CustomRect.Width != 0) && (m_CustomRect.Height != 0));
                default:
                    return false;
            }
        }

        /// <summary>Renders the source objects on the target rendering surface.
        /// </summary>
        /// <returns>Returns a bitmap with the orignal document drawn into it.</returns>
        /// <remarks>
        /// <para>Depending on the rendering settings the result will be either a rendering of the entire 
        /// document or the selected nodes or a certain rectangle.
        /// You have to specify the rendering surface in order to this to work.</para>
        /// <para>This methods will not verify for overflow.
        /// </para>
        /// </remarks>        
        public Bitmap Render()
        {
            // With an unknown content value bmp stays null and ApplyFilters throws when gray scale
            // is on.
            Bitmap bmp = null;

            switch (m_ExportedContent)
            {
                case ExportedDocumentContent.EntireDocument:
                    bmp = RenderEntireDocument();
                    break;
                case ExportedDocumentContent.SelectedObjects:
                    bmp = RenderSelectedObjects();
                    break;
                case ExportedDocumentContent.CustomRectangle:
                    bmp = RenderCustomRectangle();
                    break;
            }

            // When gray scale is off, this returns the same bitmap; otherwise it returns a new
            // one.
            Bitmap bmpFiltered = ApplyFilters(bmp);

            return bmpFiltered;
        }


        internal Bitmap RenderEntireDocument()
        {
            Bitmap bmp = null;
            SizeF viewSize;

            // One pixel is added on each side so that the rounded right and bottom edges are not
            // cut off; for example, a 99.6 by 49.4 view becomes 101 by 50.
            Rectangle rect = Rectangle.Round(m_DocTarget.m_mvRect.m_View.RectF);
            rect.Width += 1;
            rect.Height += 1;            
            // Any view style other than Normal or Page leaves bmp null, and Graphics.FromImage
            // then throws.
            switch (m_DocTarget.m_View.m_ViewStyle)
            {
                case ViewStyle.Normal:
                    bmp = new Bitmap(rect.Width, rect.Height, m_PixelFormat);
                    break;
                case ViewStyle.Page:
                    // Page view uses the surface size in pixels instead of the view rectangle.
                    viewSize = m_DocManager.m_RenderSurfaceDescriptor.Size;
                    bmp = new Bitmap((int)viewSize.Width, (int)viewSize.Height, m_PixelFormat);
                    break;
            }

            Graphics g = Graphics.FromImage(bmp);
            // A Format24bppRgb bitmap has no alpha channel, so this clear gives transparency only
            // with an alpha pixel format.
            if (m_DocTarget.m_View.m_ViewStyle == ViewStyle.Page)
            {
                // in page view start from a transparent surface
                g.Clear(Color.FromArgb(0x00, 0xFF, 0xFF, 0xFF));
            }
            // before rendering we need to set up the graphics properties
            PrepareGraphics(g);
            // now render everything in the huge bitmap
            m_DocTarget.BeforePaint();
            // The background is painted before the items so that it stays behind them.
            m_DocTarget.PaintBackground(g);
            m_DocTarget.Paint(g, false);
            m_DocTarget.AfterPaint();
            // everything went fine so return the bitmap
            g.Dispose();

            return bmp;
        }
        internal Bitmap RenderSelectedObjects()
        {
            // The selection rectangle comes from the source, so the target has to share its
            // coordinates for the picture to line up.
            RectangleF docRect = m_DocSource.Selection.GetSelectedRect(VisualObjectMask.All);
            // Inflate adds the margin on every side, so each dimension grows by twice the given
            // value.
            docRect.Inflate(m_SelectedObjectsInflate);
            // Changing the bounds here moves the target's view before the bitmap size is read
            // below.
            m_DocTarget.Bounds = docRect;

            ArrayList sel;
            sel = m_DocSource.Selection.GetSelected(VisualObjectMask.All);
            ArrayList lAllObjects;
            lAllObjects = m_DocTarget.GetObjects(VisualObjectMask.All);
            // Objects are matched by UID, because the target holds copies and not the source
            // objects themselves.
            foreach (NVisualObject nSrcObject in lAllObjects)
            {
                bool bSelected = false;
                foreach (NVisualObject nTestObject in sel)
                {
                    // The inner loop makes this O(n·m) in object count times selection count.
                    if (nTestObject.m_UID == nSrcObject.m_UID )
                    {
                        bSelected = true;
                        break;
                    }
                }
                // Hiding objects changes the target for good, so a later full-document render
                // needs a new transfer first.
                nSrcObject.Visible = bSelected;
            }

            Rectangle rect = Rectangle.Round(m_DocTarget.m_mvRect.m_View.RectF);
            rect.Width += 1;
            rect.Height += 1;
            Bitmap bmp = new Bitmap(rect.Width, rect.Height, m_PixelFormat);

            Graphics g = Graphics.FromImage(bmp);
            // Only smoothing is set here; unlike PrepareGraphics, line widths are not rescaled for
            // this output.
            g.SmoothingMode = m_bUseAntialiasing ? SmoothingMode.AntiAlias : SmoothingMode.Default;

            m_DocTarget.BeforePaint();
            m_DocTarget.PaintBackground(g);
            m_DocTarget.Paint(g, false);
            m_DocTarget.AfterPaint();
            g.Dispose();

            return bmp;
        }
        internal Bitmap RenderCustomRectangle()
        {
            // Shrinking the bounds to the rectangle makes the view cover just that area; items
            // outside it are clipped.
            m_DocTarget.Bounds = m_CustomRect;
            Rectangle rect = Rectangle.Round(m_DocTarget.m_mvRect.m_View.RectF);
            rect.Width += 1;
            rect.Height += 1;

            Bitmap bmp = new Bitmap(rect.Width, rect.Height, m_PixelFormat);
            Graphics g = Graphics.FromImage(bmp);

            g.SmoothingMode = m_bUseAntialiasing ? SmoothingMode.AntiAlias : SmoothingMode.Default;

            m_DocTarget.BeforePaint();
            m_DocTarget.PaintBackground(g);
            m_DocTarget.Paint(g, false);
            m_DocTarget.AfterPaint();
            g.Dispose();

            return bmp;
        }

        internal Bitmap ApplyFilters(Bitmap bmp)
        {
            // Without gray scale the same bitmap is returned, so the caller owns just one image.
            if (!m_bGrayScale)
            {
                return bmp;
            }

            // The filtered copy always uses the default 32bpp ARGB format, whatever m_PixelFormat
            // is.
            Bitmap bmpFiltered = new Bitmap(bmp.Width, bmp.Height);
            Graphics g = Graphics.FromImage(bmpFiltered);
            ImageAttributes attr = new ImageAttributes();
            attr.SetColorMatrix(NDrawHelper.GetGrayScaleMatrix());
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            Point[] destPoints;

            Point ulPoint = new Point(0, 0);
            // The three points give the upper-left, upper-right and lower-left corners, which map
            // the image one to one with no scaling.
            Point urPoint = new Point(rect.Width, 0);
            Point llPoint = new Point(0, rect.Height);
            destPoints = new Point[] { ulPoint, urPoint, llPoint};

            // The original bitmap is neither disposed nor returned, so it is left for the garbage
            // collector.
            g.DrawImage(bmp, destPoints,
                rect, GraphicsUnit.Pixel, attr);

            g.Dispose();

            return bmpFiltered;
        }
        /// <summary>Used to prepare the rendering surface with proper properties before drawing.
        /// </summary>
        internal void PrepareGraphics(Graphics g)
        {
            // Line widths are scaled before drawing so that strokes keep their size relative to
            // the output scale.
            UpdateLineWidth();

            if (m_bUseAntialiasing)
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // Both branches use PixelOffsetMode.None; only the smoothing differs.
                g.PixelOffsetMode = PixelOffsetMode.None;
            }
            else
            {
                g.SmoothingMode = SmoothingMode.None;
                g.PixelOffsetMode = PixelOffsetMode.None;
            }
        }
        internal void UpdateLineWidth()
        {
            // The device already multiplies widths by the target's 2D scale (zoom and resolution),
            // so the widths stay those of the source.
            UpdateLineWidth(1);
        }
        internal void UpdateLineWidth(float factor)
        {
            // Change the line width of all Links
            foreach (NLink nLink in m_DocTarget.Links)
            {
                if (nLink is NLineLink)
                {
                    NLineLink nLineLink = (NLineLink)nLink;
                    // The source link is looked up by UID, so the target must come from a transfer
                    // of this same source, or the lookup may miss.
                    NLineLink nSrcLink = (NLineLink)m_DocSource.Links.GetFromID(nLineLink.UID);
                    // Widths are always computed from the source width, so repeated calls do not
                    // add up; zero widths stay zero.
                    if (nSrcLink.LineProps.Width > 0)
                        nLineLink.LineProps.Width = Math.Max((int)(nSrcLink.LineProps.Width * factor), 1);
                    // Adjust border of the port
                    NLineProperties portLines = nLineLink.TextProperties.Backplane.StandardFrame.Border;
                    // The port border is scaled from the source port border, so repeated calls
                    // do not add up.
                    NLineProperties srcPortLines = nSrcLink.TextProperties.Backplane.StandardFrame.Border;
                    if (srcPortLines.Width > 0)
                        portLines.Width = Math.Max((int)(srcPortLines.Width * factor), 1);
                }
            }

            // Change the line width of the Nodes
            foreach (NNode nNode in m_DocTarget.Nodes)
            {
                if (nNode is NShapeNode)
                {
                    NShapeNode nShapeNode = (NShapeNode)nNode;
                    // A target node with no matching source node gives null here and throws on the
                    // next line.
                    NShapeNode nSrcNode = (NShapeNode)m_DocSource.Nodes.GetFromID(nShapeNode.UID);
                    if (nSrcNode.Border.Width > 0)
                    {
                        // The result is truncated and kept at least 1; for example, width 3 with
                        // factor 0.3 gives 1.
                        nShapeNode.Border.Width = Math.Max((int)(nSrcNode.Border.Width * factor), 1);
                        if (nShapeNode.Border.Pattern != LinePattern.Solid)
                        {
                            // The dash factor is scaled from the source value, so it does not
                            // build up over calls.
                            nShapeNode.Border.Factor = (int)(nSrcNode.Border.Factor * factor);
                        }
                    }
                }

            }
        }
    }
}
