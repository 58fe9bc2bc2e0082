using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using ZenlaRen.Utility;
using ZenlaRen.Diagram.VisualInterface;

namespace ZenlaRen.Diagram
{
    /// <summary>
    /// Exports a document, its selected objects or a rectangle of it into an image at a chosen
    /// resolution. Every export renders a fresh copy of the document through NBitmapRenderer.
    /// </summary>
    public class NImageExport : NBitmapRenderer
    {
        /// <summary>The exported (source) document.</summary>
        internal NDocument m_Document;
        internal float m_fDpiX;
        internal float m_fDpiY;

        /// <summary>Creates an exporter for the document; the resolution starts at that of the
        /// document's render surface, the custom rectangle at the document's bounds.</summary>
        public NImageExport(NDocument document) : base(document)
        {
            m_Document = document;
            NRenderSurfaceDescriptor desc = document.m_Manager.m_RenderSurfaceDescriptor;
            m_fDpiX = desc.DpiX;
            m_fDpiY = desc.DpiY;
            // The custom area starts as the document's bounds (the dialog accepts no empty size).
            m_CustomRect = document.Bounds;
        }

        public float DpiX
        {
            get { return m_fDpiX; }
            set { m_fDpiX = value; }
        }

        public float DpiY
        {
            get { return m_fDpiY; }
            set { m_fDpiY = value; }
        }

        public ExportedDocumentContent ExportedContent
        {
            get { return m_ExportedContent; }
            set { m_ExportedContent = value; }
        }

        public bool GrayScale
        {
            get { return m_bGrayScale; }
            set { m_bGrayScale = value; }
        }

        public bool UseAntialiasing
        {
            get { return m_bUseAntialiasing; }
            set { m_bUseAntialiasing = value; }
        }

        public PixelFormat PixelFormat
        {
            get { return m_PixelFormat; }
            set { m_PixelFormat = value; }
        }

        /// <summary>The exported area (document units) for ExportedDocumentContent.CustomRectangle.</summary>
        public RectangleF CustomRectangle
        {
            get { return m_CustomRect; }
            set { m_CustomRect = value; }
        }

        /// <summary>The margin around the selection for ExportedDocumentContent.SelectedObjects.</summary>
        public SizeF SelectedObjectsInflate
        {
            get { return m_SelectedObjectsInflate; }
            set { m_SelectedObjectsInflate = value; }
        }

        /// <summary>Tells whether the current settings give an image, checked on the source document.</summary>
        public bool CanExportImage()
        {
            if (m_ExportedContent == ExportedDocumentContent.EntireDocument)
                return !m_Document.Bounds.Size.IsEmpty;
            return CanRender();
        }

        /// <summary>Renders the image at the export resolution.</summary>
        /// <returns>The image, or null when the document cannot be rendered with the current settings.</returns>
        public Bitmap RenderToBitmap()
        {
            // The surface keeps the size of the document's own surface, only the resolution changes.
            NRenderSurfaceDescriptor desc = new NRenderSurfaceDescriptor(m_fDpiX, m_fDpiY, m_Document.m_Manager.m_RenderSurfaceDescriptor.Size);
            if (!CreateRenderSurface(desc) || !TransferDocumentContent())
                return null;

            m_DocTarget.m_View.UpdateTransformations();
            if (!CanRender())
                return null;

            Bitmap bmp = Render();
            bmp.SetResolution(m_fDpiX, m_fDpiY);
            return bmp;
        }

        /// <summary>Renders the image and saves it in the given format.</summary>
        /// <returns>false when there was nothing to render.</returns>
        public bool SaveToImageFile(string fileName, ImageFormat format)
        {
            Bitmap bmp = RenderToBitmap();
            if (bmp == null)
                return false;

            bmp.Save(fileName, format);
            bmp.Dispose();
            return true;
        }

        /// <summary>Renders the image and puts it on the clipboard.</summary>
        /// <returns>false when there was nothing to render.</returns>
        public bool CopyToClipboard()
        {
            Bitmap bmp = RenderToBitmap();
            if (bmp == null)
                return false;

            Clipboard.SetDataObject(bmp, true);
            return true;
        }

        /// <summary>Shows the image export dialog for this exporter.</summary>
        public DialogResult ShowDialog()
        {
            return new NImageExportForm(this).ShowDialog();
        }
    }
}
