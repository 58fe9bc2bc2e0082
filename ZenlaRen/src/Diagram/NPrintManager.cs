namespace ZenlaRen.Diagram{
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Collections;
using ZenlaRen.Diagram;
using ZenlaRen.History;
using ZenlaRen.Diagram.VisualInterface;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Graphics2D;
using ZenlaRen.Graphics2D.GDIPlus;
using ZenlaRen.Graphics2D.GDIPlus.Conversions;
using ZenlaRen.Standard.XML;


/// <summary>
///	NPrintManager properties define printing behaviour for NDocument object.
/// </summary>
public class NPrintManager
{
	//members
	internal string m_sPrinterName;
	internal string m_sPaperSize;
	internal string m_sPaperSource;

	internal short m_nCopies;
	internal bool  m_bLandscape;
	internal bool  m_bGrayScale;
	internal bool m_bUseAntialiasing;

	internal float m_fLeftMargin;
	internal float m_fRightMargin;
	internal float m_fTopMargin;
	internal float m_fBottomMargin;

	internal FitStrategy          m_FitStrategy;
	internal ContentAlignment     m_DocumentAlignment;
	internal NDocument            m_Document;
	internal NBitmapRenderer      m_Renderer;
	internal NMeasureUnitConverter m_Converter;
	// The printed page's bitmap: Mono's printer graphics read it only when the page ends, after
	// OnPrintPage returns, so it must not be collected before.
	internal Bitmap               m_PrintBitmap;

	internal ArrayList            m_arrInstalledPrinters;
	internal ArrayList            m_arrPaperSources;
	internal ArrayList            m_arrPaperSizes;

	private static string s_CustomPaperSize = "Custom";

	//constructors
	/// <summary>
	/// Creates instance of NPrintManager class associated with specified document.
	/// </summary>
	/// <param name="document">Document that owns current instance of NPrintManager</param>
	public NPrintManager(NDocument document)
	{
          // The previous cursor is restored at the end; printer enumeration and default loading
          // can be slow.
          Cursor csrCursor = Cursor.Current;
          Cursor.Current = Cursors.WaitCursor;
	
		m_Document = document;

		m_Converter = new NMeasureUnitConverter();

		m_Renderer = new NBitmapRenderer(m_Document);
          m_Renderer.m_ExportedContent = ExportedDocumentContent.EntireDocument;
          m_Renderer.m_PixelFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
	
		m_arrInstalledPrinters = new ArrayList();
		m_arrPaperSources      = new ArrayList();
		m_arrPaperSizes        = new ArrayList();

		EnumerateInstalledPrinters(m_arrInstalledPrinters);

		LoadDefaultSettings();

		m_FitStrategy = FitStrategy.Fit;
		m_DocumentAlignment = ContentAlignment.TopLeft;

          Cursor.Current = csrCursor;
	}//NPrintManager();

	
	//properties
	/// <summary>
	/// Name of the printer to use for printing diagram
	/// </summary>
	public string PrinterName
	{
		get
		{
			return m_sPrinterName;
		}
		set
		{
			if(m_sPrinterName == value)
				return;
		
			//check if value is valid
			int index = m_arrInstalledPrinters.IndexOf(value);
			if(index == -1)
				throw new Exception("This is not a valid printer name");

			// The name is stored before the lists are rebuilt, because the enumeration methods
			// read m_sPrinterName.
			m_sPrinterName = value;
			// The converter is reinitialised from the new printer's measurement graphics so later
			// unit conversions use that printer's resolution.
			UpdateMeasureUnitConverter();
			EnumeratePaperSizes(m_arrPaperSizes,true);
			EnumeratePaperSources(m_arrPaperSources);
			// Printer defaults are loaded after the paper lists are rebuilt, because the PaperSize
			// and PaperSource setters validate against those lists.
			LoadPrinterDefaultSettings(m_sPrinterName);
		}
	}//PrinterName{}

	/// <summary>
	/// Paper source to use while printing diagram
	/// </summary>
	public string PaperSource
	{
		get
		{
			return m_sPaperSource;
		}
		set
		{
			if(m_sPaperSource == value)
				return;

			//check if value is valid
			int index = GetPaperSourceIndex(value);
			if(index == -1)
				throw new Exception("This is not a valid paper source for the current printer");

			m_sPaperSource = value;
		}
	}//PaperSource{}

	/// <summary>
	/// Paper size to use while printing diagram
	/// </summary>
	public string PaperSize
	{
		get
		{
			return m_sPaperSize;
		}
		set
		{
			if(m_sPaperSize == value)
				return;

			//check if value is valid
			int index = GetPaperSizeIndex(value);
			if(index == -1)
				throw new Exception("This is not a valid paper size for the current printer");

			m_sPaperSize = value;
		}
	}//PaperSize{}

	/// <summary>
	/// Paper width
	/// </summary>
	public float PaperWidth
	{
		get
		{
			// An unknown paper name gives index -1, and indexing the list with it throws.
			int index = GetPaperSizeIndex(m_sPaperSize);
			
			//get paper size in hundred of inch
			System.Drawing.Printing.PaperSize paperSize = (System.Drawing.Printing.PaperSize)m_arrPaperSizes[index];

			//convert selected paper size to current document measument units
			float fScaleX   = m_Converter.GetScaleX(MeasurementUnit.HundredsOfAnInch, m_Document.m_MeasurementUnit);

			// Paper sizes are stored in hundredths of an inch; dividing by 100 after scaling gives
			// document units, e.g. width 850 with a scale of 1 per inch gives 8.5.
			return (paperSize.Width * fScaleX)/100;
		}//get
		
		set
		{
			float fWidth  = value;
			// The other dimension is read back from the current paper so that only width changes;
			// both are then converted together and matched to a paper size.
			float fHeight = PaperHeight;
			
			GetSizeInHundredsOfInch(ref fWidth,ref fHeight);

			UpdatePaperSize(fWidth,fHeight);
		}//set
	}//PaperWidth{}

	/// <summary>
	/// Paper height
	/// </summary>
	public float PaperHeight
	{
		get
		{
			int index = GetPaperSizeIndex(m_sPaperSize);
			
			//get paper size in hundred of inch
			System.Drawing.Printing.PaperSize paperSize = (System.Drawing.Printing.PaperSize)m_arrPaperSizes[index];
			
			//convert selected paper size to current document measument units
			float fScaleY   = m_Converter.GetScaleY(MeasurementUnit.HundredsOfAnInch, m_Document.m_MeasurementUnit);

			return (paperSize.Height * fScaleY)/100;
		}//get
		
		set
		{
			// Width is kept from the current paper so that only height changes.
			float fWidth  = PaperWidth;
			float fHeight = value;
			
			GetSizeInHundredsOfInch(ref fWidth,ref fHeight);

			UpdatePaperSize(fWidth,fHeight);
		}//set
	}//PaperHeight{}


	public short Copies
	{
		get
		{
			return m_nCopies;
		}
		set
		{
			if(m_nCopies == value)
				return;

			m_nCopies = value;
		}
	}//Copies{}

	/// <summary>
	/// Indicates whether paper orientation is Landscape.
	/// </summary>
	public bool Landscape
	{
		get
		{
			return m_bLandscape;
		}
		set
		{
			if(m_bLandscape == value)
				return;

			m_bLandscape = value;
		}
	}//Landscape{}

	/// <summary>
	/// Indicates whether the diagram is rendered in gray scale
	/// </summary>
	public bool GrayScale
	{
		get
		{
			return m_bGrayScale;
		}
		set
		{
			if(m_bGrayScale == value)
				return;
			
			m_bGrayScale = value;
		}
	}//GrayScale{}

	/// <summary>
	/// Indicates whether antialiasing is used when drawing lines and primitive outlines
	/// </summary>
	public bool UseAntialiasing
	{
		get
		{
			return m_bUseAntialiasing;
		}
		set
		{
			if(m_bUseAntialiasing == value)
				return;

			m_bUseAntialiasing = value;
		}
	}//UseAntialiasing{}

	/// <summary>
	/// Left margin
	/// </summary>
	public float LeftMargin
	{
		get
		{
			return m_fLeftMargin;
		}
		set
		{
			if(m_fLeftMargin == value)
				return;

			m_fLeftMargin = value;
		}		
	}//LeftMargin{}

	/// <summary>
	/// Right margin
	/// </summary>
	public float RightMargin
	{
		get
		{
			return m_fRightMargin;
		}
		set
		{
			if(m_fRightMargin == value)
				return;

			m_fRightMargin = value;
		}		
	}//RightMargin{}

	/// <summary>
	/// Top margin
	/// </summary>
	public float TopMargin
	{
		get
		{
			return m_fTopMargin;
		}
		set
		{
			if(m_fTopMargin == value)
				return;

			m_fTopMargin = value;
		}		
	}//TopMargin{}

	/// <summary>
	/// Bottom margin
	/// </summary>
	public float BottomMargin
	{
		get
		{
			return m_fBottomMargin;
		}
		set
		{
			if(m_fBottomMargin == value)
				return;

			m_fBottomMargin = value;
		}		
	}//BottomMargin{}

	/// <summary>
	/// Indicates fit strategy to apply when page is shrinked
	/// </summary>
	public FitStrategy FitStrategy
	{
		get
		{
			return m_FitStrategy;
		}
		set
		{
			if(m_FitStrategy == value)
				return;

			m_FitStrategy = value;
		}
	}//FitStrategy{}

	/// <summary>
	/// Defines alignment for document when page size is larger than document border size
	/// </summary>
	public ContentAlignment DocumentAlignment
	{
		get
		{
			return m_DocumentAlignment;
		}
		set
		{
			if(m_DocumentAlignment == value)
				return;

			m_DocumentAlignment = value;
		}

	}//DocumentAlignment{}

	//methods
	/// <summary>
	/// Fills list with names of printers installed in the system
	/// </summary>
	/// <param name="installedPrinters">Lits of installed printers</param>
	public void EnumerateInstalledPrinters(ArrayList installedPrinters)
	{
		installedPrinters.Clear();

		foreach(string printerName in PrinterSettings.InstalledPrinters)
		{
			installedPrinters.Add(printerName);
		}
	}//EnumerateInstalledPrinters()


	/// <summary>
	/// Fills list with names of paper sizes supported by printer
	/// </summary>
	/// <param name="paperSizes">List of supported paper sizes</param>
	/// <param name="includeCustomSize">If true adds paper size that matches to diagram document size to list</param>
	public void EnumeratePaperSizes(ArrayList paperSizes, bool includeCustomSize)
	{
		if(m_sPrinterName.Length==0)
			throw new Exception("PrinterName not specified");

		paperSizes.Clear();

		PrintDocument printDocument = new PrintDocument();
		printDocument.PrinterSettings.PrinterName = m_sPrinterName;
		
		foreach(System.Drawing.Printing.PaperSize paperSize in printDocument.PrinterSettings.PaperSizes)
		{
			paperSizes.Add(paperSize);		
		}//foreach

		if(includeCustomSize)
		{
			float fWidth  = m_Document.m_Page.m_fWidth;
			float fHeight = m_Document.m_Page.m_fHeight;

			GetSizeInHundredsOfInch(ref fWidth,ref fHeight);

			// The custom entry matches the document page size, truncated to whole hundredths of an
			// inch.
			System.Drawing.Printing.PaperSize customPaperSize = new System.Drawing.Printing.PaperSize(s_CustomPaperSize,(int)fWidth,(int)fHeight);

			paperSizes.Add(customPaperSize);			
		}//if
	}//EnumeratePaperSizes()


	/// <summary>
	/// Fills list with names of paper sources supported by printer
	/// </summary>
	/// <param name="paperSources">List of supported paper sources</param>
	public void EnumeratePaperSources(ArrayList paperSources)
	{
		if(m_sPrinterName.Length==0)
			throw new Exception("PrinterName not specified");

		PrintDocument printDocument = new PrintDocument();

		paperSources.Clear();

		printDocument.PrinterSettings.PrinterName = m_sPrinterName;
		foreach(PaperSource paperSource in printDocument.PrinterSettings.PaperSources)
		{
			paperSources.Add(paperSource);		
		}//foreach
	}//EnumeratePaperSources()
	
	/// <summary>
	/// Loads default print settings from operating system
	/// </summary>
	public void LoadDefaultSettings()
	{		
		PrintDocument printDocument = new PrintDocument();

		// Setting PrinterName runs the full printer setup, so the paper lists are filled before
		// PaperSize and PaperSource are validated below.
		PrinterName = printDocument.DefaultPageSettings.PrinterSettings.PrinterName;
		PaperSize   = printDocument.DefaultPageSettings.PaperSize.PaperName; 
		PaperSource = printDocument.DefaultPageSettings.PaperSource.SourceName;
		Landscape   = printDocument.DefaultPageSettings.Landscape;
		GrayScale   = !printDocument.DefaultPageSettings.Color;
		
		float fScaleX = m_Converter.GetScaleX(MeasurementUnit.HundredsOfAnInch, m_Document.m_MeasurementUnit);
		float fScaleY = m_Converter.GetScaleY(MeasurementUnit.HundredsOfAnInch, m_Document.m_MeasurementUnit);

		System.Drawing.Printing.Margins printingMargins = printDocument.DefaultPageSettings.Margins;
		// Margins arrive in hundredths of an inch; they are written to the fields directly and
		// kept in document units from here on.
		m_fLeftMargin   = (printingMargins.Left * fScaleX)/100;
		m_fRightMargin  = (printingMargins.Right * fScaleX)/100;
		m_fTopMargin    = (printingMargins.Top * fScaleY)/100;
		m_fBottomMargin = (printingMargins.Bottom * fScaleY)/100;

		Copies = printDocument.DefaultPageSettings.PrinterSettings.Copies;
	}//LoadDefaultSettings()


	void LoadPrinterDefaultSettings(string sPrinterName)
	{		
		PrintDocument printDocument = new PrintDocument();

		printDocument.PrinterSettings.PrinterName = sPrinterName;

		// Setting these properties validates them against the lists just rebuilt for this printer;
		// a default name missing from them throws.
		PaperSize   = printDocument.PrinterSettings.DefaultPageSettings.PaperSize.PaperName; 
		PaperSource = printDocument.PrinterSettings.DefaultPageSettings.PaperSource.SourceName;
		Landscape   = printDocument.PrinterSettings.DefaultPageSettings.Landscape;
		GrayScale   = !(printDocument.PrinterSettings.DefaultPageSettings.Color);
		
		float fScaleX = m_Converter.GetScaleX(MeasurementUnit.HundredsOfAnInch, m_Document.m_MeasurementUnit);
		float fScaleY = m_Converter.GetScaleY(MeasurementUnit.HundredsOfAnInch, m_Document.m_MeasurementUnit);

		System.Drawing.Printing.Margins printingMargins = printDocument.PrinterSettings.DefaultPageSettings.Margins;
		m_fLeftMargin   = (printingMargins.Left * fScaleX)/100;
		m_fRightMargin  = (printingMargins.Right * fScaleX)/100;
		m_fTopMargin    = (printingMargins.Top * fScaleY)/100;
		m_fBottomMargin = (printingMargins.Bottom * fScaleY)/100;

		Copies = printDocument.PrinterSettings.Copies;
	}//LoadPrinterDefaultSettings()




	/// <summary>
	/// Initializes print settings with the ones defined by current document page
	/// </summary>
	public void LoadFromPage()
	{
		NPage page = m_Document.m_Page;

		m_fLeftMargin	= page.m_fLeftMargin;
		m_fRightMargin  = page.m_fRightMargin;
		m_fTopMargin	= page.m_fTopMargin;
		m_fBottomMargin = page.m_fBottomMargin;

		m_FitStrategy = page.m_FitStrategy;
		m_DocumentAlignment = page.m_DocumentAlignment;

		// Width is applied first, so the height setter reads the paper chosen by this step;
		// page.Width and page.Height must be in document units.
		PaperWidth  = page.Width;
		PaperHeight = page.Height;
	}//LoadFromPage()

	
	/// <summary>
	/// Saves current print settings as document print settings
	/// </summary>
	public void SaveToPage()
	{
		NPage page = m_Document.m_Page;

		page.m_fLeftMargin  = m_fLeftMargin;
		page.m_fRightMargin = m_fRightMargin;
		page.m_fTopMargin   = m_fTopMargin;
		page.m_fBottomMargin = m_fBottomMargin;

		page.m_FitStrategy = m_FitStrategy; 
		page.m_DocumentAlignment = m_DocumentAlignment;


		//set page size
		page.m_fWidth = PaperWidth;
		page.m_fHeight = PaperHeight;

		// Only a page view shows the page size and margins, so transformations and a redraw are
		// needed just in that style.
		if(m_Document.m_View.m_ViewStyle == ViewStyle.Page)
		{
			m_Document.m_View.UpdateTransformations();

			m_Document.m_Manager.Refresh();
		}//if
	}//SaveToPage()


	/// <summary>
	/// Prints the diagram using the current print settings
	/// </summary>
	public bool Print()
	{
		PrintDocument printDocument = GetPrintDocument();
		
		if(printDocument == null)
			return false;

		// An uninstalled or inaccessible printer is reported as failure rather than attempting the
		// print.
		if(!printDocument.PrinterSettings.IsValid)
			return false;

		try
		{
			//Associate the event-handling method with the document's PrintPage event
			printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(OnPrintPage);

						
			//print current page
			printDocument.Print();

		}
		catch(Exception)
		{
			return false;
		}
		finally
		{		
			// The handler is removed in finally so that each call leaves the event as it found it,
			// even when printing throws.
			printDocument.PrintPage -= new System.Drawing.Printing.PrintPageEventHandler(OnPrintPage);
		}
		
		return true;
	}//Print()

	/// <summary>
	/// Shows standard ZenlaRen dialog allowing user to preview & modify print settings
	/// </summary>
	public void ShowDialog()
    {
		NPrintPreviewForm printPreviewForm = new NPrintPreviewForm(this);
		printPreviewForm.ShowDialog();
    }//ShowDialog()


	//internal methods
	internal int GetPaperSizeIndex(string sPaperSize)
	{
		int index = -1;
		
		for(int i = 0; i < m_arrPaperSizes.Count; i++)
		{
			System.Drawing.Printing.PaperSize paperSize = (System.Drawing.Printing.PaperSize)m_arrPaperSizes[i];
			if(paperSize.PaperName == sPaperSize)
			{
				index = i;
				break;
			}
		}//for(int i = 0; i < m_PaperSizes.Count; i++)
		
		return index;
	}//GetPaperSizeIndex()

	internal int GetPaperSourceIndex(string sPaperSource)
	{
		int index = -1;
		
		for(int i = 0; i < m_arrPaperSources.Count; i++)
		{
			PaperSource paperSource = (PaperSource)m_arrPaperSources[i];
			if(paperSource.SourceName == sPaperSource)
			{
				index = i;
				break;
			}
		}//for(int i = 0; i < m_arrPaperSources.Count; i++)
		
		return index;
	}//GetPaperSourceIndex()


	//Note: fWidth and fHeight are in hundreds of inch
	internal int GetNearestPaperSize(float fWidth,float fHeight,float fDeltaX, float fDeltaY)
	{
		bool bIsFirst = true;
		
		float fWidthDelta  = 0;	
		float fHeightDelta = 0;	
		
		int index = -1;
		
		for(int i = 0; i < m_arrPaperSizes.Count; i++)
		{
			System.Drawing.Printing.PaperSize paperSize = (System.Drawing.Printing.PaperSize)m_arrPaperSizes[i];
			
			float fCurWidthDelta  = Math.Abs(fWidth - paperSize.Width);
			float fCurHeightDelta = Math.Abs(fHeight - paperSize.Height);

			// Sizes outside the tolerance on either axis are skipped, so the result is -1 when no
			// listed size is close enough.
			if(fCurWidthDelta > fDeltaX || fCurHeightDelta > fDeltaY)
				continue;

			if(bIsFirst)
			{
				fWidthDelta  = fCurWidthDelta;
				fHeightDelta = fCurHeightDelta;

				index = i;

				bIsFirst = false;
			}
			else if((fWidthDelta + fHeightDelta) > (fCurWidthDelta + fCurHeightDelta))
			{
				fWidthDelta  = fCurWidthDelta;
				fHeightDelta = fCurHeightDelta;

				index = i;
			}//if

		   
		}//for(int i = 0; i < m_PaperSizes.Count; i++)
		
 
		return index;
	}//GetNearestPaperSize()

	
	/// <summary>
	/// Converts a size given in document measurement units into hundredths of an inch, the unit
	/// System.Drawing.Printing uses for paper sizes and margins.
	/// </summary>
	internal void GetSizeInHundredsOfInch(ref float fWidth,ref float fHeight)
	{
		float fScaleX = m_Converter.GetScaleX(m_Document.m_MeasurementUnit, MeasurementUnit.HundredsOfAnInch);
		float fScaleY = m_Converter.GetScaleY(m_Document.m_MeasurementUnit, MeasurementUnit.HundredsOfAnInch);

		// The converter scale is per unit of the target, so multiplying by 100 turns inches into
		// hundredths; e.g. 8.5 inches with scale 1 gives 850.
		fWidth  = fWidth  * fScaleX * 100;
		fHeight = fHeight * fScaleY * 100;
	}//GetSizeInHundredsOfInch()


	//get PrintDocument that matches current print settings
	internal PrintDocument GetPrintDocument()
	{
		// Each check returns null instead of throwing, so Print can report failure through its
		// bool result.
		if(m_sPrinterName.Length == 0)
			return null;

		//check if paper size sname is valid
		int paperSizeIndex = GetPaperSizeIndex(m_sPaperSize);
		if(paperSizeIndex == -1)
			return null;

		//check if paper source name is valid
		int paperSourceIndex = GetPaperSourceIndex(m_sPaperSource);
		if(paperSourceIndex == -1)
			return null;

		PrintDocument printDocument = new PrintDocument();
		
		try
		{
			printDocument.PrinterSettings.PrinterName = m_sPrinterName;
			printDocument.PrinterSettings.Copies = m_nCopies;

			printDocument.DefaultPageSettings.Landscape = m_bLandscape;
			
			printDocument.DefaultPageSettings.PaperSize = (System.Drawing.Printing.PaperSize)m_arrPaperSizes[paperSizeIndex];
			printDocument.DefaultPageSettings.PaperSource = (PaperSource)m_arrPaperSources[paperSourceIndex];
			
			//since margins are stored and edited in document measurement units,
			//they have to be converted to hundred of inches
			NMeasureUnitConverter converter = new NMeasureUnitConverter();
			// A converter built from this printer's measurement graphics is used, so margins match
			// the printer's resolution.
			InitFromPrinter(converter, printDocument);

			//convert
			MeasurementUnit documentMeasurementUnit = m_Document.m_MeasurementUnit;
			MeasurementUnit hundredsOfAnInch        = MeasurementUnit.HundredsOfAnInch;
					
			float fScaleX = converter.GetScaleX(documentMeasurementUnit, hundredsOfAnInch);
			float fScaleY = converter.GetScaleY(documentMeasurementUnit, hundredsOfAnInch);

			// Left and right use the horizontal scale, top and bottom the vertical one; the cast
			// to int truncates to whole hundredths of an inch.
			float x = fScaleX * m_fLeftMargin   * 100;
			float y = fScaleX * m_fRightMargin  * 100;
			float w = fScaleY * m_fTopMargin    * 100;
			float z = fScaleY * m_fBottomMargin * 100;

			printDocument.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins((int)x,(int)y,(int)w,(int)z);
		}
		catch(Exception)
		{
			return null;
		}

		return printDocument;
	}//GetPrintDocument()

	internal void UpdateMeasureUnitConverter()
	{
		PrintDocument printDocument = new PrintDocument();
		printDocument.PrinterSettings.PrinterName = m_sPrinterName;
			
		InitFromPrinter(m_Converter, printDocument);
	}//UpdateMeasureUnitConverter()

	/// <summary>
	/// Takes the printer's DPI from its measurement graphics; where the runtime has none (Mono),
	/// from the printer's resolution.
	/// </summary>
	static void InitFromPrinter(NMeasureUnitConverter converter, PrintDocument printDocument)
	{
		Graphics graph;
		try
		{
			graph = printDocument.PrinterSettings.CreateMeasurementGraphics();
		}
		catch(NotImplementedException)
		{
			PrinterResolution resolution = printDocument.DefaultPageSettings.PrinterResolution;
			converter.DpiX = resolution.X > 0 ? resolution.X : 100;
			converter.DpiY = resolution.Y > 0 ? resolution.Y : 100;
			return;
		}
		converter.InitFromGraphics(graph);
		graph.Dispose();
	}

	internal void UpdatePaperSize(float fWidth, float fHeight)
	{
		// Tolerance is half a hundredth of an inch on each axis, so a size converted from document
		// units matches a listed paper only when it rounds to it; any wider gap selects the custom
		// entry.
		int index = GetNearestPaperSize(fWidth,fHeight,0.5f,0.5f);
		
		if(index != -1)
		{
			System.Drawing.Printing.PaperSize paperSize = (System.Drawing.Printing.PaperSize)m_arrPaperSizes[index];
			m_sPaperSize = paperSize.PaperName;
		}
		else
		{
			m_sPaperSize = s_CustomPaperSize;

			//there is no appropriate page size
			//modify custom page size
			System.Drawing.Printing.PaperSize customPaperSize = (System.Drawing.Printing.PaperSize)m_arrPaperSizes[m_arrPaperSizes.Count - 1];
			// Adding 0.5 before the int cast rounds to the nearest hundredth of an inch, e.g.
			// 826.7 becomes 827 rather than being truncated to 826.
			customPaperSize.Width  = (int)(fWidth + 0.5f);
			customPaperSize.Height = (int)(fHeight + 0.5f);
		}//if		
	}//UpdatePaperSize

	//it should be called when printer setting or document page have changed
	public Bitmap RenderPreviewBitmap(Control control)
    {
		// The control's DPI and size define the preview surface, so the preview must be rendered
		// again after the control is resized.
		Graphics graphics = control.CreateGraphics();

		//check if render surface was created
		if(m_Renderer.m_bRenderSurfaceCreated)
		{
			//update resoltuion
			m_Renderer.ChangeSurfaceResolution(graphics.DpiX,graphics.DpiY);
			
			//update size
			m_Renderer.ChangeSurfaceSize(control.Size);
		}
		else
		{
			//create render surface
			m_Renderer.CreateRenderSurface(new NRenderSurfaceDescriptor(graphics.DpiX, graphics.DpiY, control.Size));
		}//if
		
		graphics.Dispose();

		//following stuff must be done when page or its settings are changed
		if(!m_Renderer.m_bContentTransferred)
		{
			m_Renderer.TransferDocumentContent();
		}//if

		SetCommonRendererSettings();

		m_Renderer.m_DocTarget.m_bPaintClippedDocBorder = true;

		NPage documentPage = m_Renderer.m_DocTarget.m_Page;
		documentPage.LeftMargin = m_fLeftMargin;
		documentPage.RightMargin = m_fRightMargin;
		documentPage.TopMargin = m_fTopMargin;
		documentPage.BottomMargin = m_fBottomMargin;

		// In landscape the paper's width and height are swapped so the preview shows the page in
		// its printed orientation.
		if(m_bLandscape)
		{
          	documentPage.Width = PaperHeight;
			documentPage.Height = PaperWidth;
		}
		else
		{
			documentPage.Width = PaperWidth;
			documentPage.Height = PaperHeight;
		}//if

		documentPage.PageMode = PageMode.FitInWindow;

        m_Renderer.m_DocTarget.m_View.UpdateTransformations();

        return m_Renderer.Render();
	}//RenderPreviewBitmap()

	internal Bitmap RenderPrintBitmap(NRenderSurfaceDescriptor rs)
	{
		//check if render surface was created
		if(m_Renderer.m_bRenderSurfaceCreated)
          {
			//update resoltuion
			m_Renderer.ChangeSurfaceResolution(rs.DpiX,rs.DpiY);
			
			//update size
			m_Renderer.ChangeSurfaceSize(rs.Size);
		}
		else
		{
			//create render surface
			m_Renderer.CreateRenderSurface(rs);
		}//if
		
		//following stuff must be done when page or its settings are changed
		m_Renderer.TransferDocumentContent();
		
		SetCommonRendererSettings();

		m_Renderer.m_DocTarget.m_bPaintClippedDocBorder = false;

		NPage documentPage = m_Renderer.m_DocTarget.m_Page;
		documentPage.LeftMargin = 0;
		documentPage.RightMargin = 0;
		documentPage.TopMargin = 0;
		documentPage.BottomMargin = 0;
		// A white border follows the common settings that set it to black, so no frame appears on
		// the printed page.
		documentPage.Border.Color = Color.White;
	
		// The bitmap is stretched to fill the printable area, since the printer's margins already
		// position it on the paper.
		documentPage.PageMode = PageMode.StretchToWindow;

		m_Renderer.m_DocTarget.m_View.UpdateTransformations();

		return m_Renderer.Render();

	}//RenderPrintBitmap()

	/// <summary>
	/// Shared by preview and print; the caller sets the margins, page mode and border visibility
	/// afterwards.
	/// </summary>
	internal void SetCommonRendererSettings()
	{
		//settings of m_Renderer object

		//document specific
		m_Renderer.m_bUseAntialiasing = m_bUseAntialiasing;
		m_Renderer.m_bGrayScale       = m_bGrayScale;

		//check if document content was trasfered
		if(!m_Renderer.m_bContentTransferred)
		{
			m_Renderer.TransferDocumentContent();
		}//if


		//common
		m_Renderer.m_DocTarget.m_View.ViewStyle = ViewStyle.Page;

		NPage documentPage = m_Renderer.m_DocTarget.m_Page;
		documentPage.FillEffect.SetSolidColor(Color.White);
		documentPage.FillEffect.SetTransparencyPercent(0);
 		documentPage.Border.Color   = Color.Black;
		documentPage.Border.Width   = 1;
		documentPage.Border.Pattern = ZenlaRen.GraphicsCore.LinePattern.Solid;
		documentPage.Border.Factor  = 1;
	
		documentPage.FitStrategy = m_FitStrategy;
		documentPage.DocumentAlignment = m_DocumentAlignment;

	}//SetCommonRendererSettings()

	void OnPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
	{
		// Pixel units with scale 1 make the margin rectangle below and the bitmap size use printer
		// device pixels.
		e.Graphics.PageUnit = GraphicsUnit.Pixel;
		e.Graphics.PageScale = 1;
	
		NMeasureUnitConverter converter = new NMeasureUnitConverter();
		converter.InitFromGraphics(e.Graphics);

		float fScaleX = converter.GetScaleX(MeasurementUnit.HundredsOfAnInch, MeasurementUnit.Pixel);
		float fScaleY = converter.GetScaleY(MeasurementUnit.HundredsOfAnInch, MeasurementUnit.Pixel);

		// MarginBounds are in hundredths of an inch; dividing by 100 after scaling gives pixels,
		// e.g. X 100 at 600 dpi gives 600.
		RectangleF marginBoundsF = new RectangleF(e.MarginBounds.X*fScaleX/100, 
			                                      e.MarginBounds.Y*fScaleY/100, 
												  e.MarginBounds.Width*fScaleX/100, 
												  e.MarginBounds.Height*fScaleY/100);

		// Clipping to the visible area keeps the bitmap within the printable region of the paper.
		// (Mono's print graphics report an empty clip; the margin rectangle then stands as it is.)
		RectangleF clipF = e.Graphics.VisibleClipBounds;
		RectangleF outBoundsF = clipF.IsEmpty ? marginBoundsF : RectangleF.Intersect(marginBoundsF,clipF);

		NRenderSurfaceDescriptor surface = new NRenderSurfaceDescriptor(e.Graphics.DpiX, e.Graphics.DpiY, outBoundsF.Size);

		Bitmap printBitmap = m_PrintBitmap = RenderPrintBitmap(surface);
		
		if(printBitmap != null)
		{
			//paint diagram
			e.Graphics.DrawImage(printBitmap,outBoundsF);
		}//if

		// The whole diagram is fitted onto one page, so printing always stops after the first
		// page.
		e.HasMorePages = false;
	}//OnPrintPage()
	
}//NPrintManager

}//namespace
