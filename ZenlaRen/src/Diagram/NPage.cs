/*
 * Holds a diagram page's size, margins, fill and border in the document's measurement unit and
 * maps them to view pixels for the current zoom and page mode. UpdateZoomFactor sets the view's
 * zoom from the page mode. UpdateMappingRectangles reads that zoom, places the page on the render
 * surface, and derives the margins rectangle and the document's view rectangle from the page
 * rectangle. UpdateMappersAndDevices then rebuilds the model-to-view mapper. Layout setters write
 * a field and call the view's UpdateTransformations, so m_Document must be bound through
 * UpdateBackpointers first. NPageEditor edits a page through a modal object form.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;
using ZenlaRen.Standard;
using ZenlaRen.Utility;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;
using ZenlaRen.UIControls;
using ZenlaRen.UIControls.Rulers;

namespace ZenlaRen.Diagram
{
  [Editor(typeof(NPageEditor), typeof(UITypeEditor))]
  [Serializable]
  public class NPage : ICloneable, ZenlaRen.Utility.INRebindable 
  {
    #region Fields section

    /// <summary>
    /// Page size and margins, in the document's measurement unit; Reset converts its millimetre
    /// defaults into that unit.
    /// </summary>
    internal float              m_fWidth;
    internal float              m_fHeight;
    internal float              m_fLeftMargin;
    internal float              m_fRightMargin;
    internal float              m_fTopMargin;
    internal float              m_fBottomMargin;
    /// <summary>
    /// Chooses how the zoom and the page's view rectangle are derived; see UpdateZoomFactor and
    /// UpdateMappingRectangles.
    /// </summary>
    internal PageMode           m_PageMode;
    
    /// <summary>
    /// How the document is sized within the margins rectangle and where it is placed there; see
    /// CalculateDocumentClientRect.
    /// </summary>
    internal FitStrategy        m_FitStrategy;
    internal ContentAlignment   m_DocumentAlignment;
    internal NFillEffect        m_FillEffect;
    internal NLineProperties    m_Border;  

    #endregion
    #region Not serialized members

    /// <summary>
    /// True only when the page's view rectangle has positive width and height, as set by
    /// UpdateMappersAndDevices.
    /// </summary>
    [NonSerialized]
    [NChildField]
    internal bool               m_bCanPaint;
    /// <summary>
    /// Page rectangle. Its model side is (0, 0, width, height) in document units, except in
    /// StretchToWindow; its view side is in render-surface pixels.
    /// </summary>
    [NonSerialized]
    [NChildField]
    internal NMVRectangle       m_mvRect;
    /// <summary>
    /// The page rectangle inset by the four margins, kept in both model units and view pixels.
    /// </summary>
    [NonSerialized]
    [NChildField]
    internal NMVRectangle       m_mvMarginsRect;    
    /// <summary>
    /// Maps between m_mvRect's model and view rectangles; UpdateFromRulers uses it to turn ruler
    /// pixels into margins.
    /// </summary>
    [NonSerialized]
    [NChildField]
    internal NMVMapper          m_Mapper;

  /// <summary>
  /// Must be set before any setter, Reset or layout helper runs, since they all dereference
  /// m_Document.
  /// </summary>
  [NonSerialized] internal NDocument	             m_Document;
  [NonSerialized] internal ZenlaRen.Utility.INRebindableParent m_Parent;

    #endregion

    #region Construction/Initialization

    /// <summary>
    /// Starts with zero size and margins until Reset or the Width and Height setters supply real
    /// values. The transient rectangles are built here and again, with the same settings, in
    /// CreateNonSerializedObjects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public NPage()
    {
      m_PageMode = PageMode.Normal;  
      m_fWidth  = 0;
      m_fHeight = 0;
      m_fLeftMargin   = 0;
      m_fRightMargin  = 0;
      m_fTopMargin    = 0;
      m_fBottomMargin = 0;
      m_FitStrategy = FitStrategy.Stretch;
      m_DocumentAlignment = ContentAlignment.TopLeft;
      m_FillEffect = new NFillEffect();
      m_FillEffect.SetSolidColor(Color.White);
      m_Border = new NLineProperties(1, Color.Black);

      // Transient
      m_Mapper = new NMVMapper();
      m_mvRect = new NMVRectangle();
      m_mvRect.SuspendUpdate = true;
      m_mvMarginsRect = new NMVRectangle();
      m_mvMarginsRect.SuspendUpdate = true;
    }

    #endregion
    #region Misc

    /// <summary>
    /// Deep-copies the page through the replicator, then binds the copy to this page's parent.
    /// m_Parent must be set, because UpdateBackpointers calls ConvertTo on it.
    /// </summary>
    public object Clone()
    {
      NReflectorReplicator replicator = new NReflectorReplicator();
      NPage newPage = (NPage) replicator.Replicate(this);
      newPage.UpdateBackpointers(m_Parent);
      return newPage;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void UpdateBackpointers(ZenlaRen.Utility.INRebindableParent parent)
    {
      m_Parent = parent;
      // The document comes from the parent through ConvertTo; the cast throws if the result is
      // some other non-null type.
      m_Document = (NDocument)m_Parent.ConvertTo(typeof(NDocument));
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void ClearBackpointers()
    {
      m_Parent   = null;
      m_Document = null;
    }

    /// <summary>
    /// Rebuilds the [NonSerialized] members, which serialization does not restore, the same way the
    /// constructor builds them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void CreateNonSerializedObjects()
    {
      // transient data members
      m_Mapper = new NMVMapper();
      m_mvRect = new NMVRectangle();
      m_mvRect.SuspendUpdate = true;
      m_mvMarginsRect = new NMVRectangle();
      m_mvMarginsRect.SuspendUpdate = true;

      NReflectorReplicator replicator = new NReflectorReplicator();
      replicator.CreateNonSerializedObjects(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual ZenlaRen.Utility.INRebindableParent GetParent()
    {
      return m_Parent;
    }

    [EditorBrowsable(EditorBrowsableState.Never)] 
    public virtual void SetParent(ZenlaRen.Utility.INRebindableParent parent)
    {
      m_Parent = parent;
    }
    
    #endregion
	#region Public Properties

    /// <summary>
    /// FillEffect and Border store the value as given and do not call UpdateTransformations.
    /// </summary>
    [Category("Appearance")]
    [Description("Controls the fill effect of the page background")]
    public ZenlaRen.Standard.NFillEffect FillEffect
    {
      get
      {
        return m_FillEffect;
      }
      set
      {
        m_FillEffect = value;
      }
    }

    [Category("Appearance")]
    [Description("Controls the border of the page background")]
    public ZenlaRen.Standard.NLineProperties Border
    {
      get
      {
        return m_Border;
      }
      set
      {
        m_Border = value;
      }
    }

    [Category("Document Placement")]
    [Description("Defines the strategy used to fit the document inside the page margins")]
    public FitStrategy FitStrategy
    {
      get
      {
        return m_FitStrategy;
      }
      set
      {
        // Each layout setter returns early on an unchanged value, so UpdateTransformations runs
        // only on a real change.
        if (m_FitStrategy == value)
          return;

        m_FitStrategy = value;
        m_Document.m_View.UpdateTransformations();
      }
    }

    [Category("Document Placement")]
    [Description("Defines the aligment of the document relative to the page margins")]
    public ContentAlignment DocumentAlignment
    {
      get
      {
        return m_DocumentAlignment;
      }
      set
      {
        if (m_DocumentAlignment == value)
          return;

        m_DocumentAlignment = value;
        m_Document.m_View.UpdateTransformations();
      }
    }

    [Category("Dimensions")]
    [Description("Height of the page")]
    public PageMode PageMode
    {
      get
      {
        return m_PageMode;
      }
      set
      {
        if (m_PageMode == value)
          return;

        m_PageMode = value;
        m_Document.m_View.UpdateTransformations();
      }
    }

    [Category("Dimensions")]
    [Description("Width of the page")]
    public float Width
    {
      get
      {
        return m_fWidth;
      }
      set
      {
        if (m_fWidth == value)
          return;

        // A zero or negative size is dropped without error, and the old value stays.
        if (value <= 0)
          return;
        
        m_fWidth = value;
        m_Document.m_View.UpdateTransformations();
      }
    }
    [Category("Dimensions")]
    [Description("Height of the page")]
    public float Height
    {
      get
      {
        return m_fHeight;
      }
      set
      {
        if (m_fHeight == value)
          return;

        if (value <= 0)
          return;
        
        m_fHeight = value;
        m_Document.m_View.UpdateTransformations();
      }
    }

    [Category("Margins")]
    [Description("Left document margin")]
    public float LeftMargin 
    {
      get
      {
        return m_fLeftMargin;
      }
      set
      {
        if (m_fLeftMargin == value)
          return;
        // Margins change only while the view is in page style; otherwise the assignment is
        // dropped.
        if (m_Document.m_View.m_ViewStyle != ViewStyle.Page)
          return;

        // Negative margins are clamped to 0 before the size check below.
        if (value < 0) 
          value = 0;

        float backupLeft = this.m_fLeftMargin;
        m_fLeftMargin = value;     
      
        // The new value is tested against the current page view rectangle and rolled back if the
        // margins area would get a negative width. For example, an 800 px page with zoom and unit
        // scale 1 and a right margin of 100 rejects a left margin of 750, since 800 - 850 = -50.
        if (CalculateMarginsClientRect().Width < 0)
          m_fLeftMargin = backupLeft;

        // UpdateTransformations runs even when the value was rolled back.
        m_Document.m_View.UpdateTransformations();
      }
    }

    [Category("Margins")]
    [Description("Right document margin")]
    public float RightMargin 
    {
      get
      {
        return m_fRightMargin;
      }
      set
      {
        if (m_fRightMargin == value)
          return;
        // Same rules as LeftMargin: page style only, clamped at 0, and reverted if the margins
        // width goes negative.
        if (m_Document.m_View.m_ViewStyle != ViewStyle.Page)
          return;

        if (value < 0) 
          value = 0;

        float backupRight= this.m_fRightMargin;
        m_fRightMargin = value;  
      
        if (CalculateMarginsClientRect().Width < 0)
          m_fRightMargin = backupRight;
        m_Document.m_View.UpdateTransformations();
      }
    }

    [Category("Margins")]
    [Description("Top document margin")]
    public float TopMargin 
    {
      get
      {
        return m_fTopMargin;
      }
      set
      {
        if (m_fTopMargin == value)
          return;
        if (m_Document.m_View.m_ViewStyle != ViewStyle.Page)
          return;

        if (value < 0) 
          value = 0;

        float backupTop = this.m_fTopMargin;
        m_fTopMargin = value;    
      
        // Top and bottom margins are checked against the margins area's height instead of its
        // width.
        if (CalculateMarginsClientRect().Height < 0)
          m_fTopMargin = backupTop;

        m_Document.m_View.UpdateTransformations();
      }
    }

    [Category("Margins")]
    [Description("Bottom document margin")]
    public float BottomMargin 
    {
      get
      {
        return m_fBottomMargin;
      }
      set
      {
        if (m_fBottomMargin == value)
          return;
        if (m_Document.m_View.m_ViewStyle != ViewStyle.Page)
          return;

        if (value < 0) 
          value = 0;

        float backupRight = this.m_fBottomMargin;
        m_fBottomMargin = value;               
      
        if (CalculateMarginsClientRect().Height < 0)
          m_fBottomMargin = backupRight;

        m_Document.m_View.UpdateTransformations();
      }
    }

    /// <summary>
    /// The mapper is refreshed only while the page's view rectangle is non-empty.
    /// </summary>
    [Browsable(false)]
    public NMVMapper Mapper
    {
      get
      {
        return m_Mapper;
      }
    }
    #endregion  
	#region Misc

    /// <summary>
    /// Restores A4 defaults, 210 by 297 mm with 10 mm margins, converted to the document's unit.
    /// The fields are assigned directly, so setter checks and UpdateTransformations are bypassed.
    /// </summary>
    public void Reset()
    {
      NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter;
      this.m_fLeftMargin   = conv.ConvertX(MeasurementUnit.Millimeter, m_Document.m_MeasurementUnit, 10);
      this.m_fRightMargin  = conv.ConvertX(MeasurementUnit.Millimeter, m_Document.m_MeasurementUnit, 10);
      this.m_fTopMargin    = conv.ConvertX(MeasurementUnit.Millimeter, m_Document.m_MeasurementUnit, 10);
      this.m_fBottomMargin = conv.ConvertX(MeasurementUnit.Millimeter, m_Document.m_MeasurementUnit, 10);
      this.m_fWidth        = conv.ConvertX(MeasurementUnit.Millimeter, m_Document.m_MeasurementUnit, 210);
      this.m_fHeight       = conv.ConvertX(MeasurementUnit.Millimeter, m_Document.m_MeasurementUnit, 297);
      this.m_FitStrategy   = FitStrategy.Stretch;
      this.m_PageMode      = PageMode.Normal;
      this.m_DocumentAlignment = ContentAlignment.TopLeft;
    }

    /// <summary>
    /// Sizes the page to a paper kind from the print manager's list. Custom is rejected up front,
    /// and a kind missing from the list throws.
    /// </summary>
    public void LoadPaperSize(PaperKind kind)
    {
      if (kind == PaperKind.Custom)
        throw new ArgumentException("The specified paper kind cannot be custom");

      NPrintManager printMgr = new NPrintManager(m_Document);

      bool bFoundPaperInfo = false;
      PaperSize size = null;
      // Linear search. size ends as the last entry examined, so only the found flag tells whether
      // a match exists.
      for (int i = 0; i < printMgr.m_arrPaperSizes.Count; i++) 
      {
        size = (PaperSize) printMgr.m_arrPaperSizes[i];
        if (size.Kind == kind)
        {
          bFoundPaperInfo = true;
          break;
        }
      }

      if (!bFoundPaperInfo)
        throw new Exception("The specified paper kind is not supported by the default printer");

      // Selecting the paper by name makes PaperWidth and PaperHeight describe it. They go through
      // the setters, so non-positive values are ignored and each assignment triggers
      // UpdateTransformations.
      printMgr.PaperSize = size.PaperName;
      this.Width  = printMgr.PaperWidth;
      this.Height = printMgr.PaperHeight;
    }

    /// <summary>
    /// Page rectangle in view pixels, as last computed by UpdateMappingRectangles.
    /// </summary>
    public System.Drawing.RectangleF GetClientRect()
    {
      return m_mvRect.m_View.RectF;
    }

    /// <summary>
    /// Margins rectangle in view pixels, as last computed by UpdateMappingRectangles.
    /// </summary>
    public System.Drawing.RectangleF GetMarginsClientRect()
    {
      return m_mvMarginsRect.m_View.RectF;
    }
    #endregion     
	#region Painting

    /// <summary>
    /// Pixel offset of the gray page shadow; FitInWindow layout also reserves room for it.
    /// </summary>
    static internal readonly int s_PageShadowOffet = 5;

    #endregion
	#region Helpers
    /// <summary>
    /// Computes the document's view rectangle inside the margins view rectangle: the fit strategy
    /// sets its size, and the alignment sets its location. NoStrategy returns the margins rectangle
    /// unchanged.
    /// </summary>
    internal System.Drawing.RectangleF CalculateDocumentClientRect()
    {
      if (this.m_FitStrategy == FitStrategy.NoStrategy)
        return m_mvMarginsRect.m_View.RectF;
  
      System.Drawing.RectangleF rect1 = this.m_mvMarginsRect.m_View.RectF;
      System.Drawing.RectangleF rect2 = new RectangleF(0, 0, 0, 0);

      switch (m_FitStrategy)
      {
        // Exact uses the document bounds times the zoom, and also times the unit-to-pixel scale
        // except in FitInWindow, whose zoom already maps units to pixels.
        case FitStrategy.Exact:
          float unitScaleX = 0, unitScaleY = 0;          
          m_Document.m_Manager.m_UnitConverter.GetScalingToPixels(
            this.m_Document.m_MeasurementUnit, ref unitScaleX, ref unitScaleY);
          float scale = m_Document.m_View.m_fZoomFactor;
          switch (this.m_PageMode)
          {
            case PageMode.FitInWindow:
              rect2.Width  = this.m_Document.Bounds.Width  * scale;
              rect2.Height = this.m_Document.Bounds.Height * scale;
              break;

            case PageMode.Normal:
            case PageMode.StretchToWindow:
              rect2.Width  = this.m_Document.Bounds.Width * scale * unitScaleX;
              rect2.Height = this.m_Document.Bounds.Height * scale * unitScaleY;
              break;
          }
          break;

        // Fit scales uniformly by the smaller ratio. A 400x300 margins area and 200x100 bounds
        // give min(2, 3) = 2, so the result is 400x200.
        case FitStrategy.Fit:
          float val = Math.Min(rect1.Width / m_Document.Bounds.Width, 
            rect1.Height / m_Document.Bounds.Height);
          rect2.Width  = val * m_Document.Bounds.Width;
          rect2.Height = val * m_Document.Bounds.Height;
          break;
      }

      // Candidate offsets for center, right and bottom alignment; a document larger than the
      // margins area gets offsets to the left of it or above it. In the Fit example with
      // MiddleCenter, centry = Y + 150 - 100 = Y + 50.
      float centrx = (rect1.X + rect1.Width / 2) - rect2.Width  / 2;
      float centry = (rect1.Y + rect1.Height / 2) - rect2.Height / 2;
      float bottomy = rect1.Bottom - rect2.Height;
      float rightx = rect1.Right - rect2.Width;

      switch (this.m_DocumentAlignment)
      {
        case ContentAlignment.BottomCenter:
          rect2.Location = new System.Drawing.PointF(centrx, bottomy);
          break;

        case ContentAlignment.BottomLeft:
          rect2.Location = new System.Drawing.PointF(rect1.Left, bottomy);
          break;

        case ContentAlignment.BottomRight:
          rect2.Location = new System.Drawing.PointF(rightx, bottomy);
          break;

        case ContentAlignment.MiddleCenter:
          rect2.Location = new System.Drawing.PointF(centrx, centry);
          break;

        case ContentAlignment.MiddleLeft:
          rect2.Location = new System.Drawing.PointF(rect1.Left, centry);
          break;

        case ContentAlignment.MiddleRight:
          rect2.Location = new System.Drawing.PointF(rightx, centry);
          break;

        case ContentAlignment.TopCenter:
          rect2.Location = new System.Drawing.PointF(centrx, rect1.Y);
          break;

        case ContentAlignment.TopLeft:
          rect2.Location = new System.Drawing.PointF(rect1.Left, rect1.Y);
          break;

        case ContentAlignment.TopRight:
          rect2.Location = new System.Drawing.PointF(rightx, rect1.Y);
          break;
      }
      return rect2;
    }

    /// <summary>
    /// Insets the page's view rectangle by the margins converted to pixels as margin x zoom x unit
    /// scale. For example, a left margin of 10 units at zoom 1.5 and 4 px per unit moves the left
    /// edge 60 px inward.
    /// </summary>
    internal System.Drawing.RectangleF CalculateMarginsClientRect()
    {
      float scaleUnitX = 0, scaleUnitY = 0;
      switch (this.m_PageMode)
      {
        case PageMode.Normal:
        case PageMode.StretchToWindow:
          m_Document.m_Manager.m_UnitConverter.GetScalingToPixels(
            m_Document.m_MeasurementUnit, ref scaleUnitX, ref scaleUnitY);
          break;

        // FitInWindow's zoom factor is already in pixels per document unit, so the unit scale is
        // 1.
        case PageMode.FitInWindow:
          scaleUnitX = 1.0f;
          scaleUnitY = 1.0f;
          break;
      }

      float scale = m_Document.m_View.m_fZoomFactor;
      // Reads the current page view rectangle, so m_mvRect must be laid out before this runs, as
      // UpdateMappingRectangles does.
      System.Drawing.RectangleF rect = m_mvRect.m_View.RectF;
      return new RectangleF(rect.X + m_fLeftMargin * scale * scaleUnitX, 
                            rect.Y + m_fTopMargin  * scale * scaleUnitY,
                            rect.Width  - (m_fLeftMargin + m_fRightMargin) * scale * scaleUnitX, 
                            rect.Height - (m_fTopMargin + m_fBottomMargin) * scale * scaleUnitY);
    }
 
    /// <summary>
    /// Draws the page background in view pixels: a gray shadow offset down and right, then the fill
    /// and border through the document's device. The shadow is drawn first so the page covers all
    /// of it except the offset edge. It is skipped in StretchToWindow, where the page fills the
    /// surface.
    /// </summary>
    internal void PaintBackground(System.Drawing.Graphics g)
    {
      Rectangle clientRect = Rectangle.Round(m_mvRect.m_View.RectF);
      if (m_PageMode != PageMode.StretchToWindow)
      {
        Rectangle shadowRect = new Rectangle(clientRect.Location, clientRect.Size);
        shadowRect.Offset(s_PageShadowOffet, s_PageShadowOffet);
        SolidBrush brush = new SolidBrush(Color.Gray);
        g.FillRectangle(brush, shadowRect);
        brush.Dispose();
      }

      ZenlaRenGraphicsDeviceGDI device = m_Document.m_Device;

      device.ActivateFillEffect(m_FillEffect);
      device.ActivateLineProperties(m_Border, 0);
      device.Rectangle.m_Rect = clientRect;
      device.Rectangle.Render();
    }
    #endregion
    #region Update Mapping and Backing Stores

    /// <summary>
    /// Sets the view's zoom factor from the page mode. Normal uses the zoom percent, so 150 gives
    /// 1.5. StretchToWindow uses 1. FitInWindow uses the smaller surface-to-page ratio: an 800x600
    /// surface and a 210x297 page give min(3.81, 2.02) = 2.02 pixels per unit.
    /// </summary>
    internal void UpdateZoomFactor() 
    {
      switch (this.m_PageMode)
      {
        case PageMode.Normal:
          this.m_Document.m_View.m_fZoomFactor = 
            m_Document.m_View.m_fZoomPercent / 100.0f;
          break;

        case PageMode.StretchToWindow:
          this.m_Document.m_View.m_fZoomFactor = 1;
          break;

        case PageMode.FitInWindow:
          SizeF renderSize = m_Document.m_Manager.m_RenderSurfaceDescriptor.Size;
          this.m_Document.m_View.m_fZoomFactor = 
            Math.Min(renderSize.Width/this.m_fWidth,renderSize.Height/this.m_fHeight);
          break;
      }
    }

    /// <summary>
    /// Lays out the page rectangle for the current mode, then the margins rectangle in model units
    /// and pixels, and last the document's view rectangle. The order matters because each step
    /// reads the result of the one before it.
    /// </summary>
    internal void UpdateMappingRectangles()
    {
      SizeF renderSize = m_Document.m_Manager.m_RenderSurfaceDescriptor.Size;

      float uScaleX = 0;
      float uScaleY = 0;
      m_Document.m_Manager.m_UnitConverter.GetScalingToPixels(m_Document.m_MeasurementUnit, 
        ref uScaleX, ref uScaleY);

      switch (this.m_PageMode)
      {
        case PageMode.Normal:
          float scale = m_Document.m_View.m_fZoomFactor;
          SizeF clnSize = new SizeF(m_fWidth * scale * uScaleX, m_fHeight * scale * uScaleY);
          // Centers the page on the surface, clamped at 0 so that an oversized page starts at the
          // top-left corner. A 600 px page on a 1000 px surface gets a left edge of 200.
          float lftx = Math.Max(renderSize.Width  / 2 - clnSize.Width  / 2 , 0);
          float topy = Math.Max(renderSize.Height / 2 - clnSize.Height / 2 , 0);
          m_mvRect.m_Model = new NGRectangle(0, 0, m_fWidth, m_fHeight);
          m_mvRect.m_View.RectF = new RectangleF(lftx, topy, clnSize.Width, clnSize.Height);
          break; 

        // StretchToWindow fills the whole surface, so the page model is derived from the surface
        // size rather than from m_fWidth and m_fHeight.
        case PageMode.StretchToWindow:
          m_mvRect.m_Model = new NGRectangle(0, 0, renderSize.Width / uScaleX, renderSize.Height / uScaleX);
          m_mvRect.m_View.RectF = new RectangleF(0, 0, renderSize.Width, renderSize.Height);
          break; 

        // FitInWindow scales the page to fit, centers it together with the shadow offset, and
        // shrinks the view by that offset to leave room for the shadow.
        case PageMode.FitInWindow:
          float finalScale  = Math.Min(renderSize.Width / m_fWidth, renderSize.Height / m_fHeight);
          float fixWidth  = m_fWidth  * finalScale;
          float fixHeight = m_fHeight * finalScale;
          float fixx = Math.Max(renderSize.Width/2  - (fixWidth + s_PageShadowOffet)/2, 0);
          float fixy = Math.Max(renderSize.Height/2 - (fixHeight + s_PageShadowOffet)/2, 0);
          m_mvRect.m_Model = new NGRectangle(0, 0, m_fWidth, m_fHeight);
          m_mvRect.m_View.RectF = new RectangleF(fixx, fixy, fixWidth - s_PageShadowOffet, fixHeight - s_PageShadowOffet);
          break;         
      }

      // Margins rectangle in model units: the page model inset by the raw margin values.
      m_mvMarginsRect.m_Model.RectF = new RectangleF(m_mvRect.m_Model.RectF.X + m_fLeftMargin,
                                                     m_mvRect.m_Model.RectF.Y + m_fTopMargin,
                                                     m_mvRect.m_Model.RectF.Width - (m_fLeftMargin + m_fRightMargin),
                                                     m_mvRect.m_Model.RectF.Height - (m_fTopMargin + m_fBottomMargin));
      m_mvMarginsRect.m_View.RectF = CalculateMarginsClientRect();
      m_Document.m_mvRect.m_View.RectF = CalculateDocumentClientRect();
    }

    /// <summary>
    /// Rebuilds the mapper from the page's model and view rectangles only when the view is
    /// non-empty; otherwise the previous mapping stays and m_bCanPaint is false.
    /// </summary>
    internal void UpdateMappersAndDevices()
    {	
      m_bCanPaint = m_mvRect.m_View.RectF.Width > 0 && m_mvRect.m_View.RectF.Height > 0;
      if (m_bCanPaint)
        m_Mapper.UpdateMapper(m_mvRect.m_Model.RectF, m_mvRect.m_View.RectF);
    }
    #endregion
    #region Event Handlers

    /// <summary>
    /// Rescales the size and margins by the converter's scale so the page keeps its physical size
    /// in the new unit; a factor of 0.1 turns 210 into 21. The fields change directly, with no
    /// UpdateTransformations call.
    /// </summary>
    internal void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
    {
      float scaleX = conv.GetScaleX();
      float scaleY = conv.GetScaleX();

      this.m_fWidth        = this.m_fWidth        * scaleX;
      this.m_fHeight       = this.m_fHeight       * scaleY;
      this.m_fLeftMargin   = this.m_fLeftMargin   * scaleX;
      this.m_fRightMargin  = this.m_fRightMargin  * scaleX;
      this.m_fTopMargin    = this.m_fTopMargin    * scaleY;
      this.m_fBottomMargin = this.m_fBottomMargin * scaleY;
    }
    
    /// <summary>
    /// Turns a ruler drag into a margin. The dragged edge of the margins view rectangle moves to
    /// the ruler's pixel position while the opposite edge stays put. The rectangle is then mapped
    /// to model units, and the margin becomes the gap between that edge and the page model's edge.
    /// </summary>
    internal void UpdateFromRulers(RulerEventArgs e)
    {
      m_Document.m_View.m_nStopUpdateTransformations++;

      System.Drawing.RectangleF r = 
        new RectangleF(m_mvMarginsRect.m_View.RectF.Location, m_mvMarginsRect.m_View.RectF.Size);
      float pos = (float) e.CurrentPosition;
      switch (e.RulerChange)
      {
        // Dragging the left edge to 120 on a rectangle at X 100 with width 500 keeps the right
        // edge at 600, giving width 480 at X 120.
        case RulerChange.Left:
          r.Width = r.Right - pos;
          r.Location = new System.Drawing.PointF(pos, r.Y);
          break;
        case RulerChange.Right:
          r.Width = pos - r.Left;
          break;
        case RulerChange.Top:
          r.Height = r.Bottom - pos;
          r.Location = new System.Drawing.PointF(r.X, pos);
          break;
        case RulerChange.Bottom:
          r.Height = pos - r.Y;
          break;
        case RulerChange.Origin:
          break;
      }

      RectangleF modelRect = m_mvRect.m_Model.RectF;
      RectangleF transformed = m_Mapper.View2Model(r);
      switch (e.RulerChange)
      {
        case RulerChange.Left:
          // The margin goes through the setters, so the page-style check, clamping to 0 and the
          // negative-size rollback all apply.
          this.LeftMargin   = transformed.Left   - modelRect.Left;
          break;
        case RulerChange.Right:
          this.RightMargin  = modelRect.Right  - transformed.Right;
          break;
        case RulerChange.Top:
          this.TopMargin    = transformed.Top    - modelRect.Top;
          break;
        case RulerChange.Bottom:
          this.BottomMargin = modelRect.Bottom - transformed.Bottom;
          break;
        case RulerChange.Origin:
          break;
      }
      m_Document.m_View.m_nStopUpdateTransformations--;
    }
    
    #endregion 
  }

  /// <summary>
  /// Modal editor for NPage properties.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal class NPageEditor : UITypeEditor 
  {
    public NPageEditor()
    {
    }

    public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object inObj)
    {
      NObjectForm formEditor = new NObjectForm(true);
      formEditor.Text = "Page Editor";
      formEditor.m_ObjectIn = inObj;
      // Cancel returns the incoming object unchanged; otherwise the form's output object replaces
      // it.
      if (formEditor.ShowDialog() == DialogResult.Cancel)
        return inObj;
      return formEditor.m_ObjectOut;
    }    
  }
}
