/*
 * Shows a modal tabbed dialog that edits one diagram document and its manager: document bounds,
 * page, grid, view, interactivity, default object properties and general settings. The constructor
 * takes the manager, picks the document's grid, view, page and interactivity objects, fills the
 * enum combos and, when a print manager can be created, lists the printer's paper sizes. The Load
 * handler copies current values into the controls and into private clones or replicas, so the
 * editors opened from buttons and the property grid change only those copies. OKButton_Click
 * writes every group back and closes; closing any other way writes nothing back. Changing the
 * measurement unit rescales every measurement field and the default-object replicas while
 * m_bEnableIntegrityControl is false, which silences the handlers that clamp sizes and toggle
 * dependent controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections;

using System.Drawing.Printing;

using ZenlaRen.Diagram;
using ZenlaRen.Diagram.WinForm;

using ZenlaRen.GraphicsCore;
using ZenlaRen.UIControls;

using ZenlaRen.Standard;

using ZenlaRen.Utility;
using ZenlaRen.Utility.Math;

namespace ZenlaRen.Diagram.VisualInterface
{
	/// <summary>
	/// Options dialog bound to a single NDocumentManager; its controls hold the edited state until
	/// OK, and the document objects are touched only by the Save methods.
	/// </summary>
	internal class ZenlaRenOptionsForm : Form
	{
        #region Data Members

        /// <summary>
        /// Live objects of the edited document, taken in the constructor; the Save methods write
        /// straight into these, so they must refer to the same document whose values the Load
        /// methods read.
        /// </summary>
        public NDocumentManager m_Manager;
        public NWinFormDocument m_Document;
        public NGrid m_Grid;
        public NView m_View;
        public NPage m_Page;
        public NWinFormInteractivity m_Interactivity;

        /// <summary>
        /// Working copies of the document's default node, link and layout properties, made by
        /// NReflectorReplicator in LoadDefaultObjects and edited through the property grid;
        /// SaveDefaultObjects copies their fields back.
        /// </summary>
        NDefaultShapeProperties m_ShapeProps;
        NDefaultLineProperties m_LineProps;
        NDefaultTreeLayoutProperties m_DefaultTreeLayoutProperties;
        NDefaultForceDirectedLayoutProperties m_DefaultForceDirectedLayoutProperties;

        // UI properties
        NBackground m_DocBackground;
        /// <summary>
        /// Clones of the page fill effect and border (and, above, the document background); the
        /// appearance buttons open editors on these clones, so edits reach the document only when
        /// SavePage or SaveDocument clones them back.
        /// </summary>
        NFillEffect m_PageFillEffect;
        NLineProperties m_PageBorder;

        // GRID
        NLineProperties m_GridMajorLines;
        /// <summary>
        /// Clones of the grid's line and stripe styles, edited by the four grid appearance buttons
        /// and cloned back into the grid by SaveGrid.
        /// </summary>
        NLineProperties m_GridMinorLines;
        NFillEffect m_GridVertStripes;
        NFillEffect m_GridHorzStripes;

        /// <summary>
        /// Unit in which every NMeasurementNumericUpDown currently shows its value; starts as the
        /// manager's unit and follows the unit combo, so all values the Save methods write are
        /// already expressed in this unit.
        /// </summary>
        MeasurementUnit m_CurrentMeasureUnit;
        /// <summary>
        /// Converter set up from this form's Graphics; used with SetConvertion plus GetScaleX when
        /// the unit changes and with the two-argument GetScaleX when a paper size is loaded.
        /// </summary>
        NMeasureUnitConverter m_MeasureUnitConvertor;
        /// <summary>
        /// When false, the ValueChanged, CheckedChanged and SelectedIndexChanged handlers that
        /// clamp sizes or enable controls return at once; cleared only while the unit change
        /// rescales values.
        /// </summary>
        bool m_bEnableIntegrityControl;

        /// <summary>
        /// Null when constructing the print manager threw; the paper size combo and its label are
        /// then hidden.
        /// </summary>
        NPrintManager m_PrintManager;
        /// <summary>
        /// PaperSize objects from the print manager, in the same order as the names placed in
        /// PaperSizeCombo.
        /// </summary>
        ArrayList m_arrPaperSizes;

        /// <summary>
        /// Created in BuildHelpInfo; its strings appear through the form's help button, which the
        /// designer code turns on.
        /// </summary>
        private System.Windows.Forms.HelpProvider m_HelpProvider;

	    #endregion Data Members

		#region Control Interface


        private System.Windows.Forms.Panel TabPanel;
        private System.Windows.Forms.Panel ControlPanel;
        private NGroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox ViewStyleCombo;
        private System.Windows.Forms.Label label8;
        private NGroupBox groupBox6;
        private System.Windows.Forms.ComboBox PageModeCombo;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private NGroupBox groupBox7;
        private NGroupBox groupBox8;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.ComboBox PageFitStrategyCombo;
        private NGroupBox groupBox5;
        private System.Windows.Forms.CheckBox DocAllowOutsideLinks;
        private System.Windows.Forms.CheckBox DocAllowOutsideNodes;
        private NGroupBox groupBox2;
        private NGroupBox groupBox3;
        private NGroupBox groupBox10;
        private System.Windows.Forms.CheckBox EnableContextMenues;
        private System.Windows.Forms.CheckBox EnableKeyboard;
        private NGroupBox groupBox11;

        private System.Windows.Forms.Label DocMinWidthLabel;
        private System.Windows.Forms.Label DocBeginYLabel;
        private System.Windows.Forms.Label DocBeginXLabel;
        private System.Windows.Forms.Label DocHeightLabel;
        private System.Windows.Forms.Label DocWidthLabel;
        private System.Windows.Forms.Label DocMinHeightLabel;
        private ZenlaRen.UIControls.TabControl.NTabControl MainTabControl;
        /// <summary>
        /// Editable combo, so the user may type any zoom percent; SaveView accepts only text that
        /// parses as an integer.
        /// </summary>
        private System.Windows.Forms.ComboBox ViewZoomFactorCombo;
        private System.Windows.Forms.CheckBox ViewShowStatusBar;
        private ZenlaRen.UIControls.TabControl.NTabPage DocumentTabPage;
        private ZenlaRen.UIControls.TabControl.NTabPage ViewTabPage;
        private ZenlaRen.UIControls.TabControl.NTabPage PageTabPage;
        private ZenlaRen.UIControls.TabControl.NTabPage InteractivityTabPage;
        private ZenlaRen.UIControls.TabControl.NTabPage DefaultObjectsTabPage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox InteractivityOperationCombo;
        private System.Windows.Forms.CheckBox EnableTextEditing;
        private System.Windows.Forms.PropertyGrid DefaultObjectPropertyGrid;
        private ZenlaRen.UIControls.TabControl.NTabPage GridTabPage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox GridStyleCombo;
        private System.Windows.Forms.Label label5;
        private NGroupBox groupBox12;
        private NGroupBox groupBox15;
        private NGroupBox groupBox16;
        private System.Windows.Forms.CheckBox GridVisible;
        private System.Windows.Forms.CheckBox GridSnap;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox DefaultObjectTypeCombo;
        private System.Windows.Forms.Panel panel1;
        private NGroupBox groupBox4;
        private System.Windows.Forms.Label DocOriginLocYLabel;
        private System.Windows.Forms.Label DocOriginLocXLabel;
        private NGroupBox groupBox17;
        private System.Windows.Forms.CheckBox GridShowOrigin;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox DocAutoSizeCombo;
        private System.Windows.Forms.CheckBox ViewShowRulers;
        /// <summary>
        /// Its nine items are fixed in the designer code, and LoadPage and SavePage map
        /// ContentAlignment values to these indexes by hand, so the item order and both switches
        /// must change together.
        /// </summary>
        private System.Windows.Forms.ComboBox PageDocumentAlignCombo;

        // Numeric
        private NMeasurementNumericUpDown GridOriginY;
        private NMeasurementNumericUpDown GridOriginX;
        private NMeasurementNumericUpDown DocBeginX;
        private NMeasurementNumericUpDown DocBeginY;
        private NMeasurementNumericUpDown DocWidth;
        private NMeasurementNumericUpDown DocHeight;
        private NMeasurementNumericUpDown DocMinWidth;
        private NMeasurementNumericUpDown DocMinHeight;
        private NMeasurementNumericUpDown GridCellWidth;
        private NMeasurementNumericUpDown GridCellHeight;
        private NMeasurementNumericUpDown LeftMargin;
        private NMeasurementNumericUpDown RightMargin;
        private NMeasurementNumericUpDown TopMargin;
        private NMeasurementNumericUpDown BottomMargin;
        private NMeasurementNumericUpDown PageWidth;
        private NMeasurementNumericUpDown PageHeight;

        private System.Windows.Forms.Button GridMajorLinesButton;
        private System.Windows.Forms.Button GridMinorLinesButton;
        private System.Windows.Forms.Button GridHorzStripesButton;
        private System.Windows.Forms.Button GridVertStripesButton;
        private NGroupBox groupBox18;
        private ZenlaRen.UIControls.TabControl.NTabPage GeneralTabPage;

        private NGroupBox groupBox9;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label18;
        private NGroupBox groupBox19;
        private System.Windows.Forms.Button PageBorderButton;
        private System.Windows.Forms.Button PageFillEffectButton;
        private System.Windows.Forms.ComboBox SettingsMeasurementUnitCombo;
        private System.Windows.Forms.CheckBox SettingsUseAntialiasing;
        private System.Windows.Forms.Label label19;
        /// <summary>
        /// Not created by InitializeComponent; the constructor builds it and adds it to groupBox9,
        /// so it exists before LoadSettings sets its color.
        /// </summary>
        private ZenlaRen.Standard.NColorButton SettingsBackColorButton;
        private ZenlaRen.UIControls.NGroupBox groupBox20;
        private System.Windows.Forms.Label label20;
        /// <summary>
        /// A plain NumericUpDown, not a measurement control, so unit changes neither relabel nor
        /// rescale the undo count.
        /// </summary>
        private System.Windows.Forms.NumericUpDown DocUndoLevels;
        private ZenlaRen.UIControls.NGroupBox groupBox21;
        private System.Windows.Forms.CheckBox EnableMultipleSelection;
        private System.Windows.Forms.CheckBox EnableSelection;
        private ZenlaRen.UIControls.NGroupBox groupBox22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox SettingsTrackersStyleCombo;
        private System.Windows.Forms.CheckBox AutoSelectConnectors;
        private NMeasurementNumericUpDown TranslateY;
        private NMeasurementNumericUpDown TranslateX;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.ComboBox PastePositionModeCombo;
        /// <summary>
        /// Filled with paper names only when the print manager exists; choosing an item loads that
        /// paper's size into the page width and height.
        /// </summary>
        private System.Windows.Forms.ComboBox PaperSizeCombo;
        private System.Windows.Forms.Label LoadPaperSizeLabel;
        private System.Windows.Forms.Button DocBackgroundButton;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds the controls, binds the dialog to the manager's document and prepares combos and
        /// printing data; values are loaded later, in the Load handler, not here.
        /// </summary>
        public ZenlaRenOptionsForm(NDocumentManager core)
		{
            // The wait cursor covers control creation and the printer query, and the saved cursor
            // is put back at the end of the constructor.
            Cursor saveCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

			InitializeComponent();
            //
            // groupBox9
            //
            groupBox9.SuspendLayout();

            // The color button is added at run time inside a SuspendLayout/ResumeLayout pair on
            // groupBox9, placed beside label19 at the position given here.
            SettingsBackColorButton = new NColorButton();
            this.SettingsBackColorButton.Location = new System.Drawing.Point(120, 48);
            this.SettingsBackColorButton.Name = "SettingsBackColorButton";
            this.SettingsBackColorButton.Size = new System.Drawing.Size(88, 23);
            this.SettingsBackColorButton.TabIndex = 3;
            this.SettingsBackColorButton.Text = "";
           
            this.groupBox9.Controls.Add(this.SettingsBackColorButton);
            groupBox9.ResumeLayout(false);

            // Every later member reads the document through m_Manager, so the manager must already
            // hold a document whose run-time type is NWinFormDocument or the cast below throws.
            m_Manager = core;
            m_Document = (NWinFormDocument)m_Manager.m_Document;

            m_Grid = m_Document.m_Grid;
            m_View = m_Document.m_View;
            m_Page = m_Document.m_Page;
            m_Interactivity = m_Document.Interactivity;

            // Overrides the designer code, which hides the property grid's toolbar and help pane.
            DefaultObjectPropertyGrid.ToolbarVisible = true;
            DefaultObjectPropertyGrid.HelpVisible = true;

            // The Graphics is needed only for InitFromGraphics and is disposed right after.
            m_MeasureUnitConvertor = new NMeasureUnitConverter();
            Graphics graph = CreateGraphics();
            m_MeasureUnitConvertor.InitFromGraphics(graph);
            graph.Dispose();

            // Handlers stay active from here on, so the SelectedIndex and Value assignments made
            // by the Load methods already run the clamping and enabling logic.
            m_bEnableIntegrityControl = true;

            //
            // Fill Combos
            //

            NSystem.FillComboFromEnum(ViewStyleCombo, null, typeof(ViewStyle), true);
            // The Load and Save methods use (int)enum as SelectedIndex and cast SelectedIndex back
            // to the enum, so each enum's values must run from zero in the order these calls list
            // them.
            NSystem.FillComboFromEnum(PageModeCombo, null, typeof(PageMode), true);
            NSystem.FillComboFromEnum(PageFitStrategyCombo, null, typeof(FitStrategy), true);
            NSystem.FillComboFromEnum(InteractivityOperationCombo, null, typeof(InteractivityOperation), true);
            NSystem.FillComboFromEnum(GridStyleCombo, null, typeof(GridStyle), true);
            NSystem.FillComboFromEnum(DocAutoSizeCombo, null, typeof(DocumentBoundsMode), true);
            NSystem.FillComboFromEnum(SettingsMeasurementUnitCombo, null, typeof(MeasurementUnit), true);
            NSystem.FillComboFromEnum(PastePositionModeCombo, null, typeof(ClipboardPastePositionMode), true);
            NSystem.FillComboFromEnum(SettingsTrackersStyleCombo, null, typeof(TrackersStyle), true);

            // Printing
            try
            {
                // Any exception while creating the print manager, for example with no usable
                // printer, is swallowed and paper-size support is turned off instead of failing
                // the dialog.
                m_PrintManager = new NPrintManager(m_Document);
            }
            catch (System.Exception)
            {
                m_PrintManager = null;
            }

            if (m_PrintManager != null)
            {
                m_arrPaperSizes = new ArrayList();
                // Paper sizes come back as PaperSize objects in the supplied list.
                m_PrintManager.EnumeratePaperSizes(m_arrPaperSizes, false);

                foreach(PaperSize item in m_arrPaperSizes)
                {
                    // Only names go into the combo; PaperSizeCombo_SelectedIndexChanged later
                    // passes the selected name string back to the print manager.
                    PaperSizeCombo.Items.Add(item.PaperName);
                }
            }
            else
            {
                // Without a print manager the combo stays empty and hidden, so its selection
                // handler cannot be reached.
                PaperSizeCombo.Visible = false;
                LoadPaperSizeLabel.Visible = false;
            }

            // Restores the cursor captured at the start of the constructor.
            Cursor.Current = saveCursor;
		}

		#endregion Control Interface


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only on an explicit Dispose are the designer components released; the base class
            // disposes the child controls in both cases.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ZenlaRenOptionsForm));
            this.MainTabControl = new ZenlaRen.UIControls.TabControl.NTabControl();
            this.DocumentTabPage = new ZenlaRen.UIControls.TabControl.NTabPage();
            this.groupBox20 = new ZenlaRen.UIControls.NGroupBox();
            this.DocUndoLevels = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.groupBox17 = new ZenlaRen.UIControls.NGroupBox();
            this.DocBackgroundButton = new System.Windows.Forms.Button();
            this.groupBox5 = new ZenlaRen.UIControls.NGroupBox();
            this.DocAllowOutsideLinks = new System.Windows.Forms.CheckBox();
            this.DocAllowOutsideNodes = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new ZenlaRen.UIControls.NGroupBox();
            this.DocMinHeight = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.DocMinWidth = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.DocMinHeightLabel = new System.Windows.Forms.Label();
            this.DocMinWidthLabel = new System.Windows.Forms.Label();
            this.groupBox3 = new ZenlaRen.UIControls.NGroupBox();
            this.DocHeight = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.DocWidth = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.DocBeginY = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.DocBeginX = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.DocAutoSizeCombo = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.DocBeginYLabel = new System.Windows.Forms.Label();
            this.DocBeginXLabel = new System.Windows.Forms.Label();
            this.DocHeightLabel = new System.Windows.Forms.Label();
            this.DocWidthLabel = new System.Windows.Forms.Label();
            this.PageTabPage = new ZenlaRen.UIControls.TabControl.NTabPage();
            this.groupBox19 = new ZenlaRen.UIControls.NGroupBox();
            this.PageBorderButton = new System.Windows.Forms.Button();
            this.PageFillEffectButton = new System.Windows.Forms.Button();
            this.groupBox18 = new ZenlaRen.UIControls.NGroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.PageDocumentAlignCombo = new System.Windows.Forms.ComboBox();
            this.PageFitStrategyCombo = new System.Windows.Forms.ComboBox();
            this.groupBox8 = new ZenlaRen.UIControls.NGroupBox();
            this.BottomMargin = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.TopMargin = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.RightMargin = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.LeftMargin = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox7 = new ZenlaRen.UIControls.NGroupBox();
            this.LoadPaperSizeLabel = new System.Windows.Forms.Label();
            this.PaperSizeCombo = new System.Windows.Forms.ComboBox();
            this.PageHeight = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.PageWidth = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.PageModeCombo = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.GridTabPage = new ZenlaRen.UIControls.TabControl.NTabPage();
            this.groupBox4 = new ZenlaRen.UIControls.NGroupBox();
            this.GridOriginY = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.GridOriginX = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.DocOriginLocYLabel = new System.Windows.Forms.Label();
            this.DocOriginLocXLabel = new System.Windows.Forms.Label();
            this.GridShowOrigin = new System.Windows.Forms.CheckBox();
            this.groupBox16 = new ZenlaRen.UIControls.NGroupBox();
            this.GridVertStripesButton = new System.Windows.Forms.Button();
            this.GridMinorLinesButton = new System.Windows.Forms.Button();
            this.GridHorzStripesButton = new System.Windows.Forms.Button();
            this.GridMajorLinesButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.GridStyleCombo = new System.Windows.Forms.ComboBox();
            this.groupBox12 = new ZenlaRen.UIControls.NGroupBox();
            this.GridCellHeight = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.GridCellWidth = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox15 = new ZenlaRen.UIControls.NGroupBox();
            this.GridVisible = new System.Windows.Forms.CheckBox();
            this.GridSnap = new System.Windows.Forms.CheckBox();
            this.ViewTabPage = new ZenlaRen.UIControls.TabControl.NTabPage();
            this.groupBox6 = new ZenlaRen.UIControls.NGroupBox();
            this.ViewShowStatusBar = new System.Windows.Forms.CheckBox();
            this.ViewShowRulers = new System.Windows.Forms.CheckBox();
            this.groupBox11 = new ZenlaRen.UIControls.NGroupBox();
            this.ViewZoomFactorCombo = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.ViewStyleCombo = new System.Windows.Forms.ComboBox();
            this.InteractivityTabPage = new ZenlaRen.UIControls.TabControl.NTabPage();
            this.groupBox22 = new ZenlaRen.UIControls.NGroupBox();
            this.PastePositionModeCombo = new System.Windows.Forms.ComboBox();
            this.label24 = new System.Windows.Forms.Label();
            this.TranslateY = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.TranslateX = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.groupBox21 = new ZenlaRen.UIControls.NGroupBox();
            this.AutoSelectConnectors = new System.Windows.Forms.CheckBox();
            this.EnableSelection = new System.Windows.Forms.CheckBox();
            this.EnableMultipleSelection = new System.Windows.Forms.CheckBox();
            this.groupBox10 = new ZenlaRen.UIControls.NGroupBox();
            this.InteractivityOperationCombo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.EnableContextMenues = new System.Windows.Forms.CheckBox();
            this.EnableKeyboard = new System.Windows.Forms.CheckBox();
            this.EnableTextEditing = new System.Windows.Forms.CheckBox();
            this.DefaultObjectsTabPage = new ZenlaRen.UIControls.TabControl.NTabPage();
            this.DefaultObjectPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.DefaultObjectTypeCombo = new System.Windows.Forms.ComboBox();
            this.GeneralTabPage = new ZenlaRen.UIControls.TabControl.NTabPage();
            this.groupBox9 = new ZenlaRen.UIControls.NGroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.SettingsMeasurementUnitCombo = new System.Windows.Forms.ComboBox();
            this.SettingsUseAntialiasing = new System.Windows.Forms.CheckBox();
            this.SettingsTrackersStyleCombo = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.TabPanel = new System.Windows.Forms.Panel();
            this.ControlPanel = new System.Windows.Forms.Panel();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.groupBox1 = new ZenlaRen.UIControls.NGroupBox();
            this.MainTabControl.SuspendLayout();
            this.DocumentTabPage.SuspendLayout();
            this.groupBox20.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DocUndoLevels)).BeginInit();
            this.groupBox17.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinWidth)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DocHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocBeginY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocBeginX)).BeginInit();
            this.PageTabPage.SuspendLayout();
            this.groupBox19.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BottomMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftMargin)).BeginInit();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageWidth)).BeginInit();
            this.GridTabPage.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridOriginY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridOriginX)).BeginInit();
            this.groupBox16.SuspendLayout();
            this.groupBox12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GridCellHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridCellWidth)).BeginInit();
            this.groupBox15.SuspendLayout();
            this.ViewTabPage.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.InteractivityTabPage.SuspendLayout();
            this.groupBox22.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TranslateY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TranslateX)).BeginInit();
            this.groupBox21.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.DefaultObjectsTabPage.SuspendLayout();
            this.panel1.SuspendLayout();
            this.GeneralTabPage.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.TabPanel.SuspendLayout();
            this.ControlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainTabControl
            // 
            this.MainTabControl.Controls.Add(this.DocumentTabPage);
            this.MainTabControl.Controls.Add(this.PageTabPage);
            this.MainTabControl.Controls.Add(this.GridTabPage);
            this.MainTabControl.Controls.Add(this.ViewTabPage);
            this.MainTabControl.Controls.Add(this.InteractivityTabPage);
            this.MainTabControl.Controls.Add(this.DefaultObjectsTabPage);
            this.MainTabControl.Controls.Add(this.GeneralTabPage);
            this.MainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainTabControl.Location = new System.Drawing.Point(0, 0);
            this.MainTabControl.Name = "MainTabControl";
            this.MainTabControl.SelectedIndex = 0;
            this.MainTabControl.SelectedTab = DocumentTabPage;
            this.MainTabControl.Size = new System.Drawing.Size(402, 391);
            this.MainTabControl.TabIndex = 0;
            // 
            // DocumentTabPage
            // 
            this.DocumentTabPage.Caption = "nTabPage1";
            this.DocumentTabPage.Controls.Add(this.groupBox20);
            this.DocumentTabPage.Controls.Add(this.groupBox17);
            this.DocumentTabPage.Controls.Add(this.groupBox5);
            this.DocumentTabPage.Controls.Add(this.groupBox2);
            this.DocumentTabPage.Controls.Add(this.groupBox3);
            this.DocumentTabPage.DockPadding.All = 3;
            this.DocumentTabPage.Name = "DocumentTabPage";
            this.DocumentTabPage.TabIndex = 0;
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.DocUndoLevels);
            this.groupBox20.Controls.Add(this.label20);
            this.groupBox20.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox20.Location = new System.Drawing.Point(3, 282);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new System.Drawing.Size(391, 49);
            this.groupBox20.TabIndex = 4;
            this.groupBox20.TabStop = false;
            this.groupBox20.Text = "History";
            // 
            // DocUndoLevels
            // 
            this.DocUndoLevels.Location = new System.Drawing.Point(97, 17);
            this.DocUndoLevels.Maximum = new System.Decimal(new int[] {
                                                                          10000000,
                                                                          0,
                                                                          0,
                                                                          0});
            this.DocUndoLevels.Minimum = new System.Decimal(new int[] {
                                                                          1,
                                                                          0,
                                                                          0,
                                                                          0});
            this.DocUndoLevels.Name = "DocUndoLevels";
            this.DocUndoLevels.Size = new System.Drawing.Size(72, 20);
            this.DocUndoLevels.TabIndex = 2;
            this.DocUndoLevels.Value = new System.Decimal(new int[] {
                                                                        1,
                                                                        0,
                                                                        0,
                                                                        0});
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(11, 21);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(79, 13);
            this.label20.TabIndex = 1;
            this.label20.Text = "Undo Levels:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.DocBackgroundButton);
            this.groupBox17.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox17.Location = new System.Drawing.Point(3, 229);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(391, 53);
            this.groupBox17.TabIndex = 3;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "Appearance";
            // 
            // DocBackgroundButton
            // 
            this.DocBackgroundButton.Location = new System.Drawing.Point(11, 23);
            this.DocBackgroundButton.Name = "DocBackgroundButton";
            this.DocBackgroundButton.Size = new System.Drawing.Size(94, 23);
            this.DocBackgroundButton.TabIndex = 0;
            this.DocBackgroundButton.Text = "Background...";
            this.DocBackgroundButton.Click += new System.EventHandler(this.DocBackgroundButton_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.DocAllowOutsideLinks);
            this.groupBox5.Controls.Add(this.DocAllowOutsideNodes);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox5.Location = new System.Drawing.Point(3, 161);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(391, 68);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Permissions";
            // 
            // DocAllowOutsideLinks
            // 
            this.DocAllowOutsideLinks.Location = new System.Drawing.Point(11, 42);
            this.DocAllowOutsideLinks.Name = "DocAllowOutsideLinks";
            this.DocAllowOutsideLinks.Size = new System.Drawing.Size(127, 16);
            this.DocAllowOutsideLinks.TabIndex = 1;
            this.DocAllowOutsideLinks.Text = "Allow outside links";
            // 
            // DocAllowOutsideNodes
            // 
            this.DocAllowOutsideNodes.Location = new System.Drawing.Point(11, 21);
            this.DocAllowOutsideNodes.Name = "DocAllowOutsideNodes";
            this.DocAllowOutsideNodes.Size = new System.Drawing.Size(135, 16);
            this.DocAllowOutsideNodes.TabIndex = 0;
            this.DocAllowOutsideNodes.Text = "Allow outside nodes";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.DocMinHeight);
            this.groupBox2.Controls.Add(this.DocMinWidth);
            this.groupBox2.Controls.Add(this.DocMinHeightLabel);
            this.groupBox2.Controls.Add(this.DocMinWidthLabel);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(3, 103);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(391, 58);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Minimal size";
            // 
            // DocMinHeight
            // 
            this.DocMinHeight.Location = new System.Drawing.Point(200, 21);
            this.DocMinHeight.Maximum = new System.Decimal(new int[] {
                                                                         10000,
                                                                         0,
                                                                         0,
                                                                         0});
            this.DocMinHeight.Minimum = new System.Decimal(new int[] {
                                                                         10000,
                                                                         0,
                                                                         0,
                                                                         -2147483648});
            this.DocMinHeight.Name = "DocMinHeight";
            this.DocMinHeight.Size = new System.Drawing.Size(72, 20);
            this.DocMinHeight.TabIndex = 5;
            this.DocMinHeight.ValueChanged += new System.EventHandler(this.DocMinHeight_ValueChanged);
            // 
            // DocMinWidth
            // 
            this.DocMinWidth.Location = new System.Drawing.Point(64, 21);
            this.DocMinWidth.Maximum = new System.Decimal(new int[] {
                                                                        10000,
                                                                        0,
                                                                        0,
                                                                        0});
            this.DocMinWidth.Minimum = new System.Decimal(new int[] {
                                                                        10000,
                                                                        0,
                                                                        0,
                                                                        -2147483648});
            this.DocMinWidth.Name = "DocMinWidth";
            this.DocMinWidth.Size = new System.Drawing.Size(72, 20);
            this.DocMinWidth.TabIndex = 4;
            this.DocMinWidth.Value = new System.Decimal(new int[] {
                                                                       1,
                                                                       0,
                                                                       0,
                                                                       0});
            this.DocMinWidth.ValueChanged += new System.EventHandler(this.DocMinWidth_ValueChanged);
            // 
            // DocMinHeightLabel
            // 
            this.DocMinHeightLabel.Location = new System.Drawing.Point(152, 25);
            this.DocMinHeightLabel.Name = "DocMinHeightLabel";
            this.DocMinHeightLabel.Size = new System.Drawing.Size(40, 13);
            this.DocMinHeightLabel.TabIndex = 2;
            this.DocMinHeightLabel.Text = "Height:";
            this.DocMinHeightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocMinWidthLabel
            // 
            this.DocMinWidthLabel.Location = new System.Drawing.Point(11, 25);
            this.DocMinWidthLabel.Name = "DocMinWidthLabel";
            this.DocMinWidthLabel.Size = new System.Drawing.Size(41, 13);
            this.DocMinWidthLabel.TabIndex = 0;
            this.DocMinWidthLabel.Text = "Width:";
            this.DocMinWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.DocHeight);
            this.groupBox3.Controls.Add(this.DocWidth);
            this.groupBox3.Controls.Add(this.DocBeginY);
            this.groupBox3.Controls.Add(this.DocBeginX);
            this.groupBox3.Controls.Add(this.DocAutoSizeCombo);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.DocBeginYLabel);
            this.groupBox3.Controls.Add(this.DocBeginXLabel);
            this.groupBox3.Controls.Add(this.DocHeightLabel);
            this.groupBox3.Controls.Add(this.DocWidthLabel);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(3, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(391, 100);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Bounds";
            // 
            // DocHeight
            // 
            this.DocHeight.Location = new System.Drawing.Point(200, 70);
            this.DocHeight.Maximum = new System.Decimal(new int[] {
                                                                       10000,
                                                                       0,
                                                                       0,
                                                                       0});
            this.DocHeight.Minimum = new System.Decimal(new int[] {
                                                                       10000,
                                                                       0,
                                                                       0,
                                                                       -2147483648});
            this.DocHeight.Name = "DocHeight";
            this.DocHeight.Size = new System.Drawing.Size(72, 20);
            this.DocHeight.TabIndex = 13;
            this.DocHeight.ValueChanged += new System.EventHandler(this.DocHeight_ValueChanged);
            // 
            // DocWidth
            // 
            this.DocWidth.Location = new System.Drawing.Point(200, 46);
            this.DocWidth.Maximum = new System.Decimal(new int[] {
                                                                     10000,
                                                                     0,
                                                                     0,
                                                                     0});
            this.DocWidth.Minimum = new System.Decimal(new int[] {
                                                                     10000,
                                                                     0,
                                                                     0,
                                                                     -2147483648});
            this.DocWidth.Name = "DocWidth";
            this.DocWidth.Size = new System.Drawing.Size(72, 20);
            this.DocWidth.TabIndex = 12;
            this.DocWidth.ValueChanged += new System.EventHandler(this.DocWidth_ValueChanged);
            // 
            // DocBeginY
            // 
            this.DocBeginY.Location = new System.Drawing.Point(64, 70);
            this.DocBeginY.Maximum = new System.Decimal(new int[] {
                                                                      10000,
                                                                      0,
                                                                      0,
                                                                      0});
            this.DocBeginY.Minimum = new System.Decimal(new int[] {
                                                                      10000,
                                                                      0,
                                                                      0,
                                                                      -2147483648});
            this.DocBeginY.Name = "DocBeginY";
            this.DocBeginY.Size = new System.Drawing.Size(72, 20);
            this.DocBeginY.TabIndex = 11;
            // 
            // DocBeginX
            // 
            this.DocBeginX.Location = new System.Drawing.Point(64, 46);
            this.DocBeginX.Maximum = new System.Decimal(new int[] {
                                                                      10000,
                                                                      0,
                                                                      0,
                                                                      0});
            this.DocBeginX.Minimum = new System.Decimal(new int[] {
                                                                      10000,
                                                                      0,
                                                                      0,
                                                                      -2147483648});
            this.DocBeginX.Name = "DocBeginX";
            this.DocBeginX.Size = new System.Drawing.Size(72, 20);
            this.DocBeginX.TabIndex = 10;
            // 
            // DocAutoSizeCombo
            // 
            this.DocAutoSizeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DocAutoSizeCombo.Location = new System.Drawing.Point(64, 21);
            this.DocAutoSizeCombo.Name = "DocAutoSizeCombo";
            this.DocAutoSizeCombo.Size = new System.Drawing.Size(208, 21);
            this.DocAutoSizeCombo.TabIndex = 9;
            this.DocAutoSizeCombo.SelectedIndexChanged += new System.EventHandler(this.DocAutoSizeCombo_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(11, 25);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Mode:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocBeginYLabel
            // 
            this.DocBeginYLabel.Location = new System.Drawing.Point(11, 74);
            this.DocBeginYLabel.Name = "DocBeginYLabel";
            this.DocBeginYLabel.Size = new System.Drawing.Size(48, 13);
            this.DocBeginYLabel.TabIndex = 2;
            this.DocBeginYLabel.Text = "Begin Y:";
            this.DocBeginYLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocBeginXLabel
            // 
            this.DocBeginXLabel.Location = new System.Drawing.Point(11, 50);
            this.DocBeginXLabel.Name = "DocBeginXLabel";
            this.DocBeginXLabel.Size = new System.Drawing.Size(48, 13);
            this.DocBeginXLabel.TabIndex = 0;
            this.DocBeginXLabel.Text = "Begin X:";
            this.DocBeginXLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocHeightLabel
            // 
            this.DocHeightLabel.Location = new System.Drawing.Point(152, 74);
            this.DocHeightLabel.Name = "DocHeightLabel";
            this.DocHeightLabel.Size = new System.Drawing.Size(40, 13);
            this.DocHeightLabel.TabIndex = 6;
            this.DocHeightLabel.Text = "Height:";
            this.DocHeightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocWidthLabel
            // 
            this.DocWidthLabel.Location = new System.Drawing.Point(152, 50);
            this.DocWidthLabel.Name = "DocWidthLabel";
            this.DocWidthLabel.Size = new System.Drawing.Size(40, 13);
            this.DocWidthLabel.TabIndex = 4;
            this.DocWidthLabel.Text = "Width:";
            this.DocWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PageTabPage
            // 
            this.PageTabPage.Caption = "nTabPage2";
            this.PageTabPage.Controls.Add(this.groupBox19);
            this.PageTabPage.Controls.Add(this.groupBox18);
            this.PageTabPage.Controls.Add(this.groupBox8);
            this.PageTabPage.Controls.Add(this.groupBox7);
            this.PageTabPage.DockPadding.All = 3;
            this.PageTabPage.Name = "PageTabPage";
            this.PageTabPage.TabIndex = 2;
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.PageBorderButton);
            this.groupBox19.Controls.Add(this.PageFillEffectButton);
            this.groupBox19.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox19.Location = new System.Drawing.Point(3, 262);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(391, 57);
            this.groupBox19.TabIndex = 4;
            this.groupBox19.TabStop = false;
            this.groupBox19.Text = "Appearance";
            // 
            // PageBorderButton
            // 
            this.PageBorderButton.Location = new System.Drawing.Point(97, 23);
            this.PageBorderButton.Name = "PageBorderButton";
            this.PageBorderButton.TabIndex = 1;
            this.PageBorderButton.Text = "Border...";
            this.PageBorderButton.Click += new System.EventHandler(this.PageBorderButton_Click);
            // 
            // PageFillEffectButton
            // 
            this.PageFillEffectButton.Location = new System.Drawing.Point(11, 23);
            this.PageFillEffectButton.Name = "PageFillEffectButton";
            this.PageFillEffectButton.TabIndex = 0;
            this.PageFillEffectButton.Text = "Fill effect...";
            this.PageFillEffectButton.Click += new System.EventHandler(this.PageFillEffectButton_Click);
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.label16);
            this.groupBox18.Controls.Add(this.label18);
            this.groupBox18.Controls.Add(this.PageDocumentAlignCombo);
            this.groupBox18.Controls.Add(this.PageFitStrategyCombo);
            this.groupBox18.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox18.Location = new System.Drawing.Point(3, 181);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(391, 81);
            this.groupBox18.TabIndex = 2;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "Document placement in page";
            // 
            // label16
            // 
            this.label16.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label16.Location = new System.Drawing.Point(11, 53);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(92, 13);
            this.label16.TabIndex = 8;
            this.label16.Text = "Document Align:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label18
            // 
            this.label18.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label18.Location = new System.Drawing.Point(11, 25);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(92, 13);
            this.label18.TabIndex = 7;
            this.label18.Text = "Fit Strategy:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PageDocumentAlignCombo
            // 
            this.PageDocumentAlignCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PageDocumentAlignCombo.Items.AddRange(new object[] {
                                                                        "BottomCenter",
                                                                        "BottomLeft",
                                                                        "BottomRight",
                                                                        "MiddleCenter",
                                                                        "MiddleLeft",
                                                                        "MiddleRight",
                                                                        "TopCenter ",
                                                                        "TopLeft ",
                                                                        "TopRight"});
            this.PageDocumentAlignCombo.Location = new System.Drawing.Point(103, 49);
            this.PageDocumentAlignCombo.Name = "PageDocumentAlignCombo";
            this.PageDocumentAlignCombo.Size = new System.Drawing.Size(169, 21);
            this.PageDocumentAlignCombo.TabIndex = 3;
            // 
            // PageFitStrategyCombo
            // 
            this.PageFitStrategyCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PageFitStrategyCombo.Location = new System.Drawing.Point(103, 21);
            this.PageFitStrategyCombo.Name = "PageFitStrategyCombo";
            this.PageFitStrategyCombo.Size = new System.Drawing.Size(169, 21);
            this.PageFitStrategyCombo.TabIndex = 1;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.BottomMargin);
            this.groupBox8.Controls.Add(this.TopMargin);
            this.groupBox8.Controls.Add(this.RightMargin);
            this.groupBox8.Controls.Add(this.LeftMargin);
            this.groupBox8.Controls.Add(this.label15);
            this.groupBox8.Controls.Add(this.label14);
            this.groupBox8.Controls.Add(this.label13);
            this.groupBox8.Controls.Add(this.label12);
            this.groupBox8.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox8.Location = new System.Drawing.Point(3, 103);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(391, 78);
            this.groupBox8.TabIndex = 1;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Margins";
            // 
            // BottomMargin
            // 
            this.BottomMargin.Location = new System.Drawing.Point(200, 46);
            this.BottomMargin.Maximum = new System.Decimal(new int[] {
                                                                         1000000,
                                                                         0,
                                                                         0,
                                                                         0});
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Size = new System.Drawing.Size(72, 20);
            this.BottomMargin.TabIndex = 15;
            this.BottomMargin.Value = new System.Decimal(new int[] {
                                                                       1,
                                                                       0,
                                                                       0,
                                                                       0});
            // 
            // TopMargin
            // 
            this.TopMargin.Location = new System.Drawing.Point(200, 21);
            this.TopMargin.Maximum = new System.Decimal(new int[] {
                                                                      1000000,
                                                                      0,
                                                                      0,
                                                                      0});
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Size = new System.Drawing.Size(72, 20);
            this.TopMargin.TabIndex = 14;
            this.TopMargin.Value = new System.Decimal(new int[] {
                                                                    1,
                                                                    0,
                                                                    0,
                                                                    0});
            // 
            // RightMargin
            // 
            this.RightMargin.Location = new System.Drawing.Point(64, 46);
            this.RightMargin.Maximum = new System.Decimal(new int[] {
                                                                        1000000,
                                                                        0,
                                                                        0,
                                                                        0});
            this.RightMargin.Name = "RightMargin";
            this.RightMargin.Size = new System.Drawing.Size(72, 20);
            this.RightMargin.TabIndex = 13;
            this.RightMargin.Value = new System.Decimal(new int[] {
                                                                      1,
                                                                      0,
                                                                      0,
                                                                      0});
            // 
            // LeftMargin
            // 
            this.LeftMargin.Location = new System.Drawing.Point(64, 21);
            this.LeftMargin.Maximum = new System.Decimal(new int[] {
                                                                       1000000,
                                                                       0,
                                                                       0,
                                                                       0});
            this.LeftMargin.Name = "LeftMargin";
            this.LeftMargin.Size = new System.Drawing.Size(72, 20);
            this.LeftMargin.TabIndex = 12;
            this.LeftMargin.Value = new System.Decimal(new int[] {
                                                                     1,
                                                                     0,
                                                                     0,
                                                                     0});
            // 
            // label15
            // 
            this.label15.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label15.Location = new System.Drawing.Point(152, 50);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(43, 13);
            this.label15.TabIndex = 10;
            this.label15.Text = "Bottom:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label14.Location = new System.Drawing.Point(152, 25);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(43, 13);
            this.label14.TabIndex = 8;
            this.label14.Text = "Top:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label13.Location = new System.Drawing.Point(11, 50);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(43, 13);
            this.label13.TabIndex = 6;
            this.label13.Text = "Right:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label12.Location = new System.Drawing.Point(11, 25);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(43, 13);
            this.label12.TabIndex = 4;
            this.label12.Text = "Left:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.LoadPaperSizeLabel);
            this.groupBox7.Controls.Add(this.PaperSizeCombo);
            this.groupBox7.Controls.Add(this.PageHeight);
            this.groupBox7.Controls.Add(this.PageWidth);
            this.groupBox7.Controls.Add(this.label9);
            this.groupBox7.Controls.Add(this.PageModeCombo);
            this.groupBox7.Controls.Add(this.label11);
            this.groupBox7.Controls.Add(this.label10);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox7.Location = new System.Drawing.Point(3, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(391, 100);
            this.groupBox7.TabIndex = 0;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Dimensions";
            // 
            // LoadPaperSizeLabel
            // 
            this.LoadPaperSizeLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LoadPaperSizeLabel.Location = new System.Drawing.Point(217, 50);
            this.LoadPaperSizeLabel.Name = "LoadPaperSizeLabel";
            this.LoadPaperSizeLabel.Size = new System.Drawing.Size(95, 13);
            this.LoadPaperSizeLabel.TabIndex = 16;
            this.LoadPaperSizeLabel.Text = "Load Paper Size:";
            this.LoadPaperSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PaperSizeCombo
            // 
            this.PaperSizeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PaperSizeCombo.Location = new System.Drawing.Point(217, 70);
            this.PaperSizeCombo.Name = "PaperSizeCombo";
            this.PaperSizeCombo.Size = new System.Drawing.Size(148, 21);
            this.PaperSizeCombo.TabIndex = 15;
            this.PaperSizeCombo.SelectedIndexChanged += new System.EventHandler(this.PaperSizeCombo_SelectedIndexChanged);
            // 
            // PageHeight
            // 
            this.PageHeight.Location = new System.Drawing.Point(64, 70);
            this.PageHeight.Maximum = new System.Decimal(new int[] {
                                                                       1000000,
                                                                       0,
                                                                       0,
                                                                       0});
            this.PageHeight.Name = "PageHeight";
            this.PageHeight.Size = new System.Drawing.Size(72, 20);
            this.PageHeight.TabIndex = 14;
            this.PageHeight.Value = new System.Decimal(new int[] {
                                                                     10,
                                                                     0,
                                                                     0,
                                                                     0});
            // 
            // PageWidth
            // 
            this.PageWidth.Location = new System.Drawing.Point(64, 46);
            this.PageWidth.Maximum = new System.Decimal(new int[] {
                                                                      1000000,
                                                                      0,
                                                                      0,
                                                                      0});
            this.PageWidth.Name = "PageWidth";
            this.PageWidth.Size = new System.Drawing.Size(72, 20);
            this.PageWidth.TabIndex = 13;
            this.PageWidth.Value = new System.Decimal(new int[] {
                                                                    10,
                                                                    0,
                                                                    0,
                                                                    0});
            // 
            // label9
            // 
            this.label9.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label9.Location = new System.Drawing.Point(11, 25);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(43, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Mode:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PageModeCombo
            // 
            this.PageModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PageModeCombo.Location = new System.Drawing.Point(64, 21);
            this.PageModeCombo.Name = "PageModeCombo";
            this.PageModeCombo.Size = new System.Drawing.Size(148, 21);
            this.PageModeCombo.TabIndex = 1;
            this.PageModeCombo.SelectedIndexChanged += new System.EventHandler(this.PageModeCombo_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label11.Location = new System.Drawing.Point(11, 50);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(43, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "Width:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label10.Location = new System.Drawing.Point(11, 74);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(43, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "Height:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GridTabPage
            // 
            this.GridTabPage.Caption = "nTabPage3";
            this.GridTabPage.Controls.Add(this.groupBox4);
            this.GridTabPage.Controls.Add(this.groupBox16);
            this.GridTabPage.Controls.Add(this.groupBox12);
            this.GridTabPage.Controls.Add(this.groupBox15);
            this.GridTabPage.DockPadding.All = 3;
            this.GridTabPage.Name = "GridTabPage";
            this.GridTabPage.TabIndex = 6;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.GridOriginY);
            this.groupBox4.Controls.Add(this.GridOriginX);
            this.groupBox4.Controls.Add(this.DocOriginLocYLabel);
            this.groupBox4.Controls.Add(this.DocOriginLocXLabel);
            this.groupBox4.Controls.Add(this.GridShowOrigin);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox4.Location = new System.Drawing.Point(3, 249);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(391, 100);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Origin";
            // 
            // GridOriginY
            // 
            this.GridOriginY.Location = new System.Drawing.Point(71, 71);
            this.GridOriginY.Maximum = new System.Decimal(new int[] {
                                                                        100000,
                                                                        0,
                                                                        0,
                                                                        0});
            this.GridOriginY.Minimum = new System.Decimal(new int[] {
                                                                        100000,
                                                                        0,
                                                                        0,
                                                                        -2147483648});
            this.GridOriginY.Name = "GridOriginY";
            this.GridOriginY.Size = new System.Drawing.Size(66, 20);
            this.GridOriginY.TabIndex = 5;
            // 
            // GridOriginX
            // 
            this.GridOriginX.Location = new System.Drawing.Point(71, 46);
            this.GridOriginX.Maximum = new System.Decimal(new int[] {
                                                                        100000,
                                                                        0,
                                                                        0,
                                                                        0});
            this.GridOriginX.Minimum = new System.Decimal(new int[] {
                                                                        100000,
                                                                        0,
                                                                        0,
                                                                        -2147483648});
            this.GridOriginX.Name = "GridOriginX";
            this.GridOriginX.Size = new System.Drawing.Size(66, 20);
            this.GridOriginX.TabIndex = 3;
            // 
            // DocOriginLocYLabel
            // 
            this.DocOriginLocYLabel.Location = new System.Drawing.Point(11, 75);
            this.DocOriginLocYLabel.Name = "DocOriginLocYLabel";
            this.DocOriginLocYLabel.Size = new System.Drawing.Size(58, 13);
            this.DocOriginLocYLabel.TabIndex = 4;
            this.DocOriginLocYLabel.Text = "Y position:";
            this.DocOriginLocYLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocOriginLocXLabel
            // 
            this.DocOriginLocXLabel.Location = new System.Drawing.Point(11, 50);
            this.DocOriginLocXLabel.Name = "DocOriginLocXLabel";
            this.DocOriginLocXLabel.Size = new System.Drawing.Size(60, 13);
            this.DocOriginLocXLabel.TabIndex = 2;
            this.DocOriginLocXLabel.Text = "X position: ";
            this.DocOriginLocXLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GridShowOrigin
            // 
            this.GridShowOrigin.Location = new System.Drawing.Point(11, 21);
            this.GridShowOrigin.Name = "GridShowOrigin";
            this.GridShowOrigin.Size = new System.Drawing.Size(104, 16);
            this.GridShowOrigin.TabIndex = 0;
            this.GridShowOrigin.Text = "Show origin";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.GridVertStripesButton);
            this.groupBox16.Controls.Add(this.GridMinorLinesButton);
            this.groupBox16.Controls.Add(this.GridHorzStripesButton);
            this.groupBox16.Controls.Add(this.GridMajorLinesButton);
            this.groupBox16.Controls.Add(this.label5);
            this.groupBox16.Controls.Add(this.GridStyleCombo);
            this.groupBox16.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox16.Location = new System.Drawing.Point(3, 143);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(391, 106);
            this.groupBox16.TabIndex = 2;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Appearance";
            // 
            // GridVertStripesButton
            // 
            this.GridVertStripesButton.Location = new System.Drawing.Point(131, 76);
            this.GridVertStripesButton.Name = "GridVertStripesButton";
            this.GridVertStripesButton.Size = new System.Drawing.Size(111, 22);
            this.GridVertStripesButton.TabIndex = 5;
            this.GridVertStripesButton.Text = "Vertical stripes...";
            this.GridVertStripesButton.Click += new System.EventHandler(this.GridVertStripesButton_Click);
            // 
            // GridMinorLinesButton
            // 
            this.GridMinorLinesButton.Location = new System.Drawing.Point(131, 48);
            this.GridMinorLinesButton.Name = "GridMinorLinesButton";
            this.GridMinorLinesButton.Size = new System.Drawing.Size(111, 22);
            this.GridMinorLinesButton.TabIndex = 3;
            this.GridMinorLinesButton.Text = "Minor lines...";
            this.GridMinorLinesButton.Click += new System.EventHandler(this.GridMinorLinesButton_Click);
            // 
            // GridHorzStripesButton
            // 
            this.GridHorzStripesButton.Location = new System.Drawing.Point(11, 76);
            this.GridHorzStripesButton.Name = "GridHorzStripesButton";
            this.GridHorzStripesButton.Size = new System.Drawing.Size(111, 22);
            this.GridHorzStripesButton.TabIndex = 4;
            this.GridHorzStripesButton.Text = "Horizontal stripes...";
            this.GridHorzStripesButton.Click += new System.EventHandler(this.GridHorzStripesButton_Click);
            // 
            // GridMajorLinesButton
            // 
            this.GridMajorLinesButton.Location = new System.Drawing.Point(11, 48);
            this.GridMajorLinesButton.Name = "GridMajorLinesButton";
            this.GridMajorLinesButton.Size = new System.Drawing.Size(111, 22);
            this.GridMajorLinesButton.TabIndex = 2;
            this.GridMajorLinesButton.Text = "Major lines...";
            this.GridMajorLinesButton.Click += new System.EventHandler(this.GridMajorLinesButton_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(11, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Style:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GridStyleCombo
            // 
            this.GridStyleCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.GridStyleCombo.Items.AddRange(new object[] {
                                                                "Major Lines",
                                                                "Major Dots",
                                                                "Major Minor Lines",
                                                                "Interlaced",
                                                                "Interlaced Horizontally",
                                                                "Interlaced Vertically"});
            this.GridStyleCombo.Location = new System.Drawing.Point(71, 21);
            this.GridStyleCombo.Name = "GridStyleCombo";
            this.GridStyleCombo.Size = new System.Drawing.Size(171, 21);
            this.GridStyleCombo.TabIndex = 1;
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.GridCellHeight);
            this.groupBox12.Controls.Add(this.GridCellWidth);
            this.groupBox12.Controls.Add(this.label1);
            this.groupBox12.Controls.Add(this.label4);
            this.groupBox12.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox12.Location = new System.Drawing.Point(3, 70);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(391, 73);
            this.groupBox12.TabIndex = 1;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Cell size";
            // 
            // GridCellHeight
            // 
            this.GridCellHeight.Location = new System.Drawing.Point(71, 45);
            this.GridCellHeight.Maximum = new System.Decimal(new int[] {
                                                                           10000,
                                                                           0,
                                                                           0,
                                                                           0});
            this.GridCellHeight.Minimum = new System.Decimal(new int[] {
                                                                           1,
                                                                           0,
                                                                           0,
                                                                           524288});
            this.GridCellHeight.Name = "GridCellHeight";
            this.GridCellHeight.Size = new System.Drawing.Size(72, 20);
            this.GridCellHeight.TabIndex = 5;
            this.GridCellHeight.Value = new System.Decimal(new int[] {
                                                                         1,
                                                                         0,
                                                                         0,
                                                                         0});
            // 
            // GridCellWidth
            // 
            this.GridCellWidth.Increment = new System.Decimal(new int[] {
                                                                            20,
                                                                            0,
                                                                            0,
                                                                            131072});
            this.GridCellWidth.Location = new System.Drawing.Point(71, 21);
            this.GridCellWidth.Maximum = new System.Decimal(new int[] {
                                                                          10000,
                                                                          0,
                                                                          0,
                                                                          0});
            this.GridCellWidth.Minimum = new System.Decimal(new int[] {
                                                                          1,
                                                                          0,
                                                                          0,
                                                                          524288});
            this.GridCellWidth.Name = "GridCellWidth";
            this.GridCellWidth.Size = new System.Drawing.Size(72, 20);
            this.GridCellWidth.TabIndex = 4;
            this.GridCellWidth.Value = new System.Decimal(new int[] {
                                                                        1,
                                                                        0,
                                                                        0,
                                                                        0});
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(11, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Width:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(11, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Height:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.GridVisible);
            this.groupBox15.Controls.Add(this.GridSnap);
            this.groupBox15.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox15.Location = new System.Drawing.Point(3, 3);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(391, 67);
            this.groupBox15.TabIndex = 0;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "General";
            // 
            // GridVisible
            // 
            this.GridVisible.Location = new System.Drawing.Point(11, 21);
            this.GridVisible.Name = "GridVisible";
            this.GridVisible.Size = new System.Drawing.Size(66, 18);
            this.GridVisible.TabIndex = 0;
            this.GridVisible.Text = "Visible";
            // 
            // GridSnap
            // 
            this.GridSnap.Location = new System.Drawing.Point(11, 41);
            this.GridSnap.Name = "GridSnap";
            this.GridSnap.Size = new System.Drawing.Size(64, 18);
            this.GridSnap.TabIndex = 1;
            this.GridSnap.Text = "Snap";
            // 
            // ViewTabPage
            // 
            this.ViewTabPage.Caption = "nTabPage4";
            this.ViewTabPage.Controls.Add(this.groupBox6);
            this.ViewTabPage.Controls.Add(this.groupBox11);
            this.ViewTabPage.DockPadding.All = 3;
            this.ViewTabPage.Name = "ViewTabPage";
            this.ViewTabPage.TabIndex = 1;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.ViewShowStatusBar);
            this.groupBox6.Controls.Add(this.ViewShowRulers);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox6.Location = new System.Drawing.Point(3, 84);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(391, 74);
            this.groupBox6.TabIndex = 1;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "View components";
            // 
            // ViewShowStatusBar
            // 
            this.ViewShowStatusBar.Location = new System.Drawing.Point(11, 47);
            this.ViewShowStatusBar.Name = "ViewShowStatusBar";
            this.ViewShowStatusBar.Size = new System.Drawing.Size(155, 17);
            this.ViewShowStatusBar.TabIndex = 2;
            this.ViewShowStatusBar.Text = "Show status bar";
            // 
            // ViewShowRulers
            // 
            this.ViewShowRulers.Location = new System.Drawing.Point(11, 22);
            this.ViewShowRulers.Name = "ViewShowRulers";
            this.ViewShowRulers.Size = new System.Drawing.Size(155, 17);
            this.ViewShowRulers.TabIndex = 0;
            this.ViewShowRulers.Text = "Show rulers";
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.ViewZoomFactorCombo);
            this.groupBox11.Controls.Add(this.label7);
            this.groupBox11.Controls.Add(this.label8);
            this.groupBox11.Controls.Add(this.ViewStyleCombo);
            this.groupBox11.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox11.Location = new System.Drawing.Point(3, 3);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(391, 81);
            this.groupBox11.TabIndex = 0;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "General";
            // 
            // ViewZoomFactorCombo
            // 
            this.ViewZoomFactorCombo.Items.AddRange(new object[] {
                                                                     "10",
                                                                     "20",
                                                                     "30",
                                                                     "40",
                                                                     "50",
                                                                     "60",
                                                                     "70",
                                                                     "80",
                                                                     "90",
                                                                     "100",
                                                                     "150",
                                                                     "200",
                                                                     "400"});
            this.ViewZoomFactorCombo.Location = new System.Drawing.Point(93, 47);
            this.ViewZoomFactorCombo.Name = "ViewZoomFactorCombo";
            this.ViewZoomFactorCombo.Size = new System.Drawing.Size(103, 21);
            this.ViewZoomFactorCombo.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(11, 51);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(79, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Zoom percent:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(11, 23);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "View style:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ViewStyleCombo
            // 
            this.ViewStyleCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ViewStyleCombo.Items.AddRange(new object[] {
                                                                "Normal",
                                                                "Page"});
            this.ViewStyleCombo.Location = new System.Drawing.Point(93, 21);
            this.ViewStyleCombo.Name = "ViewStyleCombo";
            this.ViewStyleCombo.Size = new System.Drawing.Size(103, 21);
            this.ViewStyleCombo.TabIndex = 1;
            // 
            // InteractivityTabPage
            // 
            this.InteractivityTabPage.Caption = "nTabPage5";
            this.InteractivityTabPage.Controls.Add(this.groupBox22);
            this.InteractivityTabPage.Controls.Add(this.groupBox21);
            this.InteractivityTabPage.Controls.Add(this.groupBox10);
            this.InteractivityTabPage.DockPadding.All = 3;
            this.InteractivityTabPage.Name = "InteractivityTabPage";
            this.InteractivityTabPage.TabIndex = 3;
            // 
            // groupBox22
            // 
            this.groupBox22.Controls.Add(this.PastePositionModeCombo);
            this.groupBox22.Controls.Add(this.label24);
            this.groupBox22.Controls.Add(this.TranslateY);
            this.groupBox22.Controls.Add(this.TranslateX);
            this.groupBox22.Controls.Add(this.label22);
            this.groupBox22.Controls.Add(this.label23);
            this.groupBox22.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox22.Location = new System.Drawing.Point(3, 212);
            this.groupBox22.Name = "groupBox22";
            this.groupBox22.Size = new System.Drawing.Size(391, 105);
            this.groupBox22.TabIndex = 2;
            this.groupBox22.TabStop = false;
            this.groupBox22.Text = "Clipboard";
            // 
            // PastePositionModeCombo
            // 
            this.PastePositionModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PastePositionModeCombo.Location = new System.Drawing.Point(127, 22);
            this.PastePositionModeCombo.Name = "PastePositionModeCombo";
            this.PastePositionModeCombo.Size = new System.Drawing.Size(225, 21);
            this.PastePositionModeCombo.TabIndex = 11;
            this.PastePositionModeCombo.SelectedIndexChanged += new System.EventHandler(this.PastePositionModeCombo_SelectedIndexChanged);
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(13, 25);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(110, 15);
            this.label24.TabIndex = 10;
            this.label24.Text = "Paste position mode:";
            // 
            // TranslateY
            // 
            this.TranslateY.Location = new System.Drawing.Point(127, 73);
            this.TranslateY.Maximum = new System.Decimal(new int[] {
                                                                       10000,
                                                                       0,
                                                                       0,
                                                                       0});
            this.TranslateY.Minimum = new System.Decimal(new int[] {
                                                                       1,
                                                                       0,
                                                                       0,
                                                                       524288});
            this.TranslateY.Name = "TranslateY";
            this.TranslateY.Size = new System.Drawing.Size(72, 20);
            this.TranslateY.TabIndex = 9;
            this.TranslateY.Value = new System.Decimal(new int[] {
                                                                     1,
                                                                     0,
                                                                     0,
                                                                     0});
            // 
            // TranslateX
            // 
            this.TranslateX.Increment = new System.Decimal(new int[] {
                                                                         20,
                                                                         0,
                                                                         0,
                                                                         131072});
            this.TranslateX.Location = new System.Drawing.Point(127, 48);
            this.TranslateX.Maximum = new System.Decimal(new int[] {
                                                                       10000,
                                                                       0,
                                                                       0,
                                                                       0});
            this.TranslateX.Minimum = new System.Decimal(new int[] {
                                                                       1,
                                                                       0,
                                                                       0,
                                                                       524288});
            this.TranslateX.Name = "TranslateX";
            this.TranslateX.Size = new System.Drawing.Size(72, 20);
            this.TranslateX.TabIndex = 8;
            this.TranslateX.Value = new System.Decimal(new int[] {
                                                                     1,
                                                                     0,
                                                                     0,
                                                                     0});
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(13, 51);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(110, 15);
            this.label22.TabIndex = 6;
            this.label22.Text = "Translate X:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(13, 76);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(110, 15);
            this.label23.TabIndex = 7;
            this.label23.Text = "Translate Y:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.AutoSelectConnectors);
            this.groupBox21.Controls.Add(this.EnableSelection);
            this.groupBox21.Controls.Add(this.EnableMultipleSelection);
            this.groupBox21.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox21.Location = new System.Drawing.Point(3, 123);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(391, 89);
            this.groupBox21.TabIndex = 1;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "Selection";
            // 
            // AutoSelectConnectors
            // 
            this.AutoSelectConnectors.Location = new System.Drawing.Point(12, 60);
            this.AutoSelectConnectors.Name = "AutoSelectConnectors";
            this.AutoSelectConnectors.Size = new System.Drawing.Size(151, 17);
            this.AutoSelectConnectors.TabIndex = 5;
            this.AutoSelectConnectors.Text = "Auto select connectors";
            // 
            // EnableSelection
            // 
            this.EnableSelection.Checked = true;
            this.EnableSelection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EnableSelection.Location = new System.Drawing.Point(12, 20);
            this.EnableSelection.Name = "EnableSelection";
            this.EnableSelection.Size = new System.Drawing.Size(151, 17);
            this.EnableSelection.TabIndex = 3;
            this.EnableSelection.Text = "Enable selection";
            this.EnableSelection.CheckedChanged += new System.EventHandler(this.EnableSelection_CheckedChanged);
            // 
            // EnableMultipleSelection
            // 
            this.EnableMultipleSelection.Location = new System.Drawing.Point(12, 40);
            this.EnableMultipleSelection.Name = "EnableMultipleSelection";
            this.EnableMultipleSelection.Size = new System.Drawing.Size(151, 17);
            this.EnableMultipleSelection.TabIndex = 4;
            this.EnableMultipleSelection.Text = "Enable multiple selection";
            this.EnableMultipleSelection.CheckedChanged += new System.EventHandler(this.EnableMultipleSelection_CheckedChanged);
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.InteractivityOperationCombo);
            this.groupBox10.Controls.Add(this.label3);
            this.groupBox10.Controls.Add(this.EnableContextMenues);
            this.groupBox10.Controls.Add(this.EnableKeyboard);
            this.groupBox10.Controls.Add(this.EnableTextEditing);
            this.groupBox10.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox10.Location = new System.Drawing.Point(3, 3);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(391, 120);
            this.groupBox10.TabIndex = 0;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Interactive features and tools";
            // 
            // InteractivityOperationCombo
            // 
            this.InteractivityOperationCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.InteractivityOperationCombo.Items.AddRange(new object[] {
                                                                             "None",
                                                                             "Pointer",
                                                                             "Create Shapes",
                                                                             "Create Links",
                                                                             "Create Flow Diagram"});
            this.InteractivityOperationCombo.Location = new System.Drawing.Point(83, 87);
            this.InteractivityOperationCombo.Name = "InteractivityOperationCombo";
            this.InteractivityOperationCombo.Size = new System.Drawing.Size(209, 21);
            this.InteractivityOperationCombo.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(66, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Active tool:";
            // 
            // EnableContextMenues
            // 
            this.EnableContextMenues.Location = new System.Drawing.Point(12, 19);
            this.EnableContextMenues.Name = "EnableContextMenues";
            this.EnableContextMenues.Size = new System.Drawing.Size(154, 18);
            this.EnableContextMenues.TabIndex = 0;
            this.EnableContextMenues.Text = "Enable context menues";
            // 
            // EnableKeyboard
            // 
            this.EnableKeyboard.Location = new System.Drawing.Point(12, 39);
            this.EnableKeyboard.Name = "EnableKeyboard";
            this.EnableKeyboard.Size = new System.Drawing.Size(154, 18);
            this.EnableKeyboard.TabIndex = 1;
            this.EnableKeyboard.Text = "Enable keyboard";
            // 
            // EnableTextEditing
            // 
            this.EnableTextEditing.Location = new System.Drawing.Point(12, 59);
            this.EnableTextEditing.Name = "EnableTextEditing";
            this.EnableTextEditing.Size = new System.Drawing.Size(154, 18);
            this.EnableTextEditing.TabIndex = 2;
            this.EnableTextEditing.Text = "Enable text editing";
            // 
            // DefaultObjectsTabPage
            // 
            this.DefaultObjectsTabPage.Caption = "nTabPage6";
            this.DefaultObjectsTabPage.Controls.Add(this.DefaultObjectPropertyGrid);
            this.DefaultObjectsTabPage.Controls.Add(this.panel1);
            this.DefaultObjectsTabPage.DockPadding.All = 3;
            this.DefaultObjectsTabPage.Name = "DefaultObjectsTabPage";
            this.DefaultObjectsTabPage.TabIndex = 5;
            // 
            // DefaultObjectPropertyGrid
            // 
            this.DefaultObjectPropertyGrid.CommandsVisibleIfAvailable = true;
            this.DefaultObjectPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DefaultObjectPropertyGrid.HelpVisible = false;
            this.DefaultObjectPropertyGrid.LargeButtons = false;
            this.DefaultObjectPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.DefaultObjectPropertyGrid.Location = new System.Drawing.Point(3, 48);
            this.DefaultObjectPropertyGrid.Name = "DefaultObjectPropertyGrid";
            this.DefaultObjectPropertyGrid.Size = new System.Drawing.Size(391, 313);
            this.DefaultObjectPropertyGrid.TabIndex = 0;
            this.DefaultObjectPropertyGrid.Text = "PropertyGrid";
            this.DefaultObjectPropertyGrid.ToolbarVisible = false;
            this.DefaultObjectPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.DefaultObjectPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.DefaultObjectTypeCombo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(391, 45);
            this.panel1.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(135, 14);
            this.label2.TabIndex = 0;
            this.label2.Text = "Show default settings for:";
            // 
            // DefaultObjectTypeCombo
            // 
            this.DefaultObjectTypeCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.DefaultObjectTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DefaultObjectTypeCombo.ItemHeight = 13;
            this.DefaultObjectTypeCombo.Items.AddRange(new object[] {
                                                                        "Shape Nodes",
                                                                        "Line Links",
                                                                        "Tree Layout",
                                                                        "Force-Directed Layout"});
            this.DefaultObjectTypeCombo.Location = new System.Drawing.Point(151, 15);
            this.DefaultObjectTypeCombo.Name = "DefaultObjectTypeCombo";
            this.DefaultObjectTypeCombo.Size = new System.Drawing.Size(233, 21);
            this.DefaultObjectTypeCombo.TabIndex = 1;
            this.DefaultObjectTypeCombo.SelectedIndexChanged += new System.EventHandler(this.DefaultObjectTypeCombo_SelectedIndexChanged);
            // 
            // GeneralTabPage
            // 
            this.GeneralTabPage.Caption = "nTabPage7";
            this.GeneralTabPage.Controls.Add(this.groupBox9);
            this.GeneralTabPage.DockPadding.All = 3;
            this.GeneralTabPage.Name = "GeneralTabPage";
            this.GeneralTabPage.TabIndex = 7;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.label19);
            this.groupBox9.Controls.Add(this.label17);
            this.groupBox9.Controls.Add(this.SettingsMeasurementUnitCombo);
            this.groupBox9.Controls.Add(this.SettingsUseAntialiasing);
            this.groupBox9.Controls.Add(this.SettingsTrackersStyleCombo);
            this.groupBox9.Controls.Add(this.label21);
            this.groupBox9.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox9.Location = new System.Drawing.Point(3, 3);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(391, 157);
            this.groupBox9.TabIndex = 0;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "General options";
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(12, 51);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(64, 16);
            this.label19.TabIndex = 2;
            this.label19.Text = "Back Color";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(12, 83);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(108, 14);
            this.label17.TabIndex = 0;
            this.label17.Text = "Measurement units:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SettingsMeasurementUnitCombo
            // 
            this.SettingsMeasurementUnitCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SettingsMeasurementUnitCombo.ItemHeight = 13;
            this.SettingsMeasurementUnitCombo.Location = new System.Drawing.Point(120, 80);
            this.SettingsMeasurementUnitCombo.Name = "SettingsMeasurementUnitCombo";
            this.SettingsMeasurementUnitCombo.Size = new System.Drawing.Size(120, 21);
            this.SettingsMeasurementUnitCombo.TabIndex = 0;
            this.SettingsMeasurementUnitCombo.SelectedIndexChanged += new System.EventHandler(this.SettingsMeasurementUnitCombo_SelectedIndexChanged);
            // 
            // SettingsUseAntialiasing
            // 
            this.SettingsUseAntialiasing.Location = new System.Drawing.Point(12, 19);
            this.SettingsUseAntialiasing.Name = "SettingsUseAntialiasing";
            this.SettingsUseAntialiasing.Size = new System.Drawing.Size(144, 16);
            this.SettingsUseAntialiasing.TabIndex = 1;
            this.SettingsUseAntialiasing.Text = "Use antialising";
            // 
            // SettingsTrackersStyleCombo
            // 
            this.SettingsTrackersStyleCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SettingsTrackersStyleCombo.ItemHeight = 13;
            this.SettingsTrackersStyleCombo.Location = new System.Drawing.Point(120, 112);
            this.SettingsTrackersStyleCombo.Name = "SettingsTrackersStyleCombo";
            this.SettingsTrackersStyleCombo.Size = new System.Drawing.Size(120, 21);
            this.SettingsTrackersStyleCombo.TabIndex = 1;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(12, 115);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(108, 14);
            this.label21.TabIndex = 2;
            this.label21.Text = "Trackers style:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TabPanel
            // 
            this.TabPanel.Controls.Add(this.MainTabControl);
            this.TabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabPanel.Location = new System.Drawing.Point(0, 0);
            this.TabPanel.Name = "TabPanel";
            this.TabPanel.Size = new System.Drawing.Size(402, 391);
            this.TabPanel.TabIndex = 1;
            // 
            // ControlPanel
            // 
            this.ControlPanel.Controls.Add(this.CancelButton);
            this.ControlPanel.Controls.Add(this.OKButton);
            this.ControlPanel.Controls.Add(this.groupBox1);
            this.ControlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ControlPanel.Location = new System.Drawing.Point(0, 391);
            this.ControlPanel.Name = "ControlPanel";
            this.ControlPanel.Size = new System.Drawing.Size(402, 48);
            this.ControlPanel.TabIndex = 2;
            // 
            // CancelButton
            // 
            this.CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(318, 17);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.TabIndex = 2;
            this.CancelButton.Text = "Cancel";
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(235, 17);
            this.OKButton.Name = "OKButton";
            this.OKButton.TabIndex = 1;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(-8, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(456, 8);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // ZenlaRenOptionsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(402, 439);
            this.Controls.Add(this.TabPanel);
            this.Controls.Add(this.ControlPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ZenlaRenOptionsForm";
            this.Text = "Diagram Options";
            this.Load += new System.EventHandler(this.ZenlaRenOptionsForm_Load);
            this.MainTabControl.ResumeLayout(false);
            this.DocumentTabPage.ResumeLayout(false);
            this.groupBox20.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DocUndoLevels)).EndInit();
            this.groupBox17.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DocMinHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocMinWidth)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DocHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocBeginY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocBeginX)).EndInit();
            this.PageTabPage.ResumeLayout(false);
            this.groupBox19.ResumeLayout(false);
            this.groupBox18.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BottomMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftMargin)).EndInit();
            this.groupBox7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageWidth)).EndInit();
            this.GridTabPage.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GridOriginY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridOriginX)).EndInit();
            this.groupBox16.ResumeLayout(false);
            this.groupBox12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GridCellHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridCellWidth)).EndInit();
            this.groupBox15.ResumeLayout(false);
            this.ViewTabPage.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.InteractivityTabPage.ResumeLayout(false);
            this.groupBox22.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TranslateY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TranslateX)).EndInit();
            this.groupBox21.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.DefaultObjectsTabPage.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.GeneralTabPage.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.TabPanel.ResumeLayout(false);
            this.ControlPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Load/Save

        /// <summary>
        /// Runs once when the form is first shown; replaces the designer's placeholder tab
        /// captions, then fills every control from the document through the Load methods.
        /// </summary>
        private void ZenlaRenOptionsForm_Load(object sender, System.EventArgs e)
        {
            // The designer code gives the tab pages captions nTabPage1 to nTabPage7; the real
            // captions are set here.
            this.DocumentTabPage.Caption = "Document";
            this.GridTabPage.Caption     = "Grid";
            this.GeneralTabPage.Caption  = "General";
            this.ViewTabPage.Caption     = "View";
            this.PageTabPage.Caption     = "Page";
            this.InteractivityTabPage.Caption = "Interactivity";
            this.DefaultObjectsTabPage.Caption = "Default Objects";
            
            MainTabControl.HasArrows     = false;

            // The wait cursor goes on the diagram panel, not on this form, and the saved cursor is
            // put back after loading.
            Cursor saveCursor = m_Manager.m_DiagramPanel.Cursor;
            m_Manager.m_DiagramPanel.Cursor = Cursors.WaitCursor;

            // help 
            BuildHelpInfo();

            // LoadSettings must run first: it sets m_CurrentMeasureUnit before the unit combo
            // changes, so the unit handler sees no change and skips rescaling, and it runs before
            // LoadDefaultObjects creates the replicas that handler would convert.
            LoadSettings();
            LoadDocument();
            LoadGrid();
            LoadView();
            LoadPage();
            LoadInteractivity();
            LoadDefaultObjects();

            // Tags every measurement control in the whole control tree, including those on other
            // tab pages, with the unit loaded by LoadSettings.
            UpdateNumericUpDowns(this);

            m_Manager.m_DiagramPanel.Cursor = saveCursor;
        }

        /// <summary>
        /// Attaches popup help text to most editing controls; each string is shown for its control
        /// through the HelpProvider.
        /// </summary>
        private void BuildHelpInfo()
        {
            m_HelpProvider = new HelpProvider();

            // Each SetHelpString call ties one control to its text; a control added to the dialog
            // gets help only if a matching call is added here.
            m_HelpProvider.SetHelpString(DocAutoSizeCombo, "Controls the mode in which document bounds are determined. Available are the following options:\r\n" +
                                                            "Custom - bounds are controlled manually\r\n" +
                                                            "Inflate - bounds are automatically inflated if an object is placed outside of them\r\n" +
                                                            "Exact - bounds are automatically set to fit all document objects");
            m_HelpProvider.SetHelpString(DocMinWidth, "Controls the minimal document width. This will prevent you from setting a document width smaller than this value");
            m_HelpProvider.SetHelpString(DocMinHeight, "Controls the minimal document height. This will prevent you from setting a document height smaller than this value");
            m_HelpProvider.SetHelpString(DocBeginX, "The X beginning of the document in model coordinates.");
            m_HelpProvider.SetHelpString(DocBeginY, "The Y beginning of the document in model coordinates.");
            m_HelpProvider.SetHelpString(DocWidth, "The current width of the document in model coordinates.");
            m_HelpProvider.SetHelpString(DocHeight, "The current height of the document in model coordinates.");
            m_HelpProvider.SetHelpString(DocAllowOutsideNodes, "Specifies whether a node can be placed outside the document bounds");
            m_HelpProvider.SetHelpString(DocAllowOutsideLinks, "Specifies whether a link point can be placed outside the document bounds");
            m_HelpProvider.SetHelpString(DocBackgroundButton, "Controls the fill effect and frame used as document background");
            m_HelpProvider.SetHelpString(DocUndoLevels, "Controls the the count of operations in the history undo stack");

            m_HelpProvider.SetHelpString(EnableSelection, "Enables the selection of document objects");
            m_HelpProvider.SetHelpString(EnableMultipleSelection, "Enables the multiple selection of document objects");
            m_HelpProvider.SetHelpString(AutoSelectConnectors, "Specifies whether connectors belonging to a link should be automatically selected/deselected when the user selects/deselects the link");

            m_HelpProvider.SetHelpString(GridVisible, "Controls the visibility of the Grid");
            m_HelpProvider.SetHelpString(GridSnap, "Controls whether mouse and keyboard input should be snapped to grid lines coordinates.");
            m_HelpProvider.SetHelpString(GridCellWidth, "Controls width of grid cells in model coordinates.");
            m_HelpProvider.SetHelpString(GridCellHeight, "Controls height of grid cells in model coordinates.");
            m_HelpProvider.SetHelpString(GridStyleCombo, "Controls the visualization style of the grid");
            m_HelpProvider.SetHelpString(GridShowOrigin, "Specifies whether the Grid Origin is displayed");
            m_HelpProvider.SetHelpString(GridOriginX, "Controls the X position of the Grid Origin in model coordinates");
            m_HelpProvider.SetHelpString(GridOriginY, "Controls the Y position of the Grid Origin in model coordinates");
            m_HelpProvider.SetHelpString(GridMajorLinesButton, "Controls the line properties of the major grid lines");
            m_HelpProvider.SetHelpString(GridMinorLinesButton, "Controls the line properties of the minor grid lines");
            m_HelpProvider.SetHelpString(GridHorzStripesButton, "Controls the fill effect of the horizontal grid stripes");
            m_HelpProvider.SetHelpString(GridVertStripesButton, "Controls the fill effect of the vertical grid stripes");

            m_HelpProvider.SetHelpString(ViewShowRulers, "Controls the visibility of the rulers");
            m_HelpProvider.SetHelpString(ViewShowStatusBar, "Controls the visibility of the status bar");
            m_HelpProvider.SetHelpString(ViewStyleCombo, "Controls the current mode in which the document is viewed. Note that the Page settings are only active when this mode is set to Page");
            m_HelpProvider.SetHelpString(ViewZoomFactorCombo, "Controls the current zoom percent");

            m_HelpProvider.SetHelpString(PageModeCombo, "Controls the mode of the page. Available are the following options:\r\n" +
                                                        "Normal - the page size is determined by the Page Widht and Page Height settings.\r\n" +
                                                        "Stretch To Window - the page size is synchronized with the window size. In this mode zooming and scrolling are disabled.\r\n" +
                                                        "Fit In Window - the page size is fit inside the window and the proportions are kept. The Page Widht and Page Height settings determine the page aspect.");
            m_HelpProvider.SetHelpString(PageWidth, "Specifies the width of the page");
            m_HelpProvider.SetHelpString(PageHeight, "Specifies the height of the page");
            m_HelpProvider.SetHelpString(PaperSizeCombo, "Helps you specify a paper size, which is supported by the currently installed printer.");
            m_HelpProvider.SetHelpString(PageFitStrategyCombo, "Controls the way in which the document is positioned inside the Page Margins. Available are the following options:\r\n" +
                                                               "Stretch - Stretches the document to the page margins. This may break document aspect ratio.\r\n" +
                                                               "Fit - Document is stretched to the page margins dimension, which least scales the document while the document is displayed with correct aspect ratio inside the margins.\r\n" +
                                                               "Exact - Document dimension are not modified. Document may go outside the Margins Box");
            m_HelpProvider.SetHelpString(PageDocumentAlignCombo, "Controls alignment of the document inside the page Margins Box.");
            m_HelpProvider.SetHelpString(LeftMargin, "Controls the indent from the Left page edge");
            m_HelpProvider.SetHelpString(RightMargin, "Controls the indent from the Right page edge");
            m_HelpProvider.SetHelpString(TopMargin, "Controls the indent from the Top page edge");
            m_HelpProvider.SetHelpString(BottomMargin, "Controls the indent from the Bottom page edge");
            m_HelpProvider.SetHelpString(PageFillEffectButton, "Controls the fill effect used as page background");
            m_HelpProvider.SetHelpString(PageBorderButton, "Controls the line properties applied on the page rim");

            m_HelpProvider.SetHelpString(EnableContextMenues, "Specifies whether Context Menus should appear when you Right Click inside the document or an object");
            m_HelpProvider.SetHelpString(EnableKeyboard, "Specifies whether keyboard input is accepted");
            m_HelpProvider.SetHelpString(EnableTextEditing, "Specifies whether inplace text editing is enabled (attached to Double Left Click)");
            m_HelpProvider.SetHelpString(InteractivityOperationCombo, "Controls the currently active tool");
            m_HelpProvider.SetHelpString(PastePositionModeCombo, "When pasting content in a docement the component can be configured to position it in three modes:\r\n" +
                                                                    "Translate Always - pasted content is always translated with specified amount.\r\n" +
                                                                    "Translate In Same Document - pasted content is translated with specified amount only when pasted in the same document.\r\n" +
                                                                    "Position in Document Center - pasted content is positioned in the center of the document in which it is pasted.");
            m_HelpProvider.SetHelpString(TranslateX, "Defines the X translation of pasted content");
            m_HelpProvider.SetHelpString(TranslateY, "Defines the Y translation of pasted content");

            m_HelpProvider.SetHelpString(DefaultObjectTypeCombo, "Select the type of objects for which you want to show the current default settings");

            m_HelpProvider.SetHelpString(SettingsUseAntialiasing, "Specifies whether rendered documents should use antialiasing or not");
            m_HelpProvider.SetHelpString(SettingsMeasurementUnitCombo, "Controls the measurement units used by all documents");
            m_HelpProvider.SetHelpString(SettingsTrackersStyleCombo, "Defines the style of the trackers");
        }

        /// <summary>
        /// Applies every tab to the manager and document in a fixed order and closes; the button's
        /// DialogResult is OK, so callers can tell it apart from Cancel.
        /// </summary>
        private void OKButton_Click(object sender, System.EventArgs e)
        {
            // Settings are saved first, so the manager holds the new measurement unit before
            // document, page and grid values, already rescaled in the form, are written.
            SaveSettings();
            SaveDocument();
            SaveGrid();
            SaveView();
            SavePage();
            SaveInteractivity();
            SaveDefaultObjects();

            // Cancel carries no handler, so only this path calls the Save methods.
            Close();
        }

        /// <summary>
        /// Copies document bounds, minimal size, permissions, background and undo depth into the
        /// Document tab.
        /// </summary>
        private void LoadDocument()
        {
            // This assignment fires DocAutoSizeCombo_SelectedIndexChanged, which enables or
            // disables the bounds fields for the loaded mode.
            DocAutoSizeCombo.SelectedIndex = (int)m_Document.BoundsMode;

            // Each Value setter throws if the number lies outside the control's Minimum and
            // Maximum set in the designer code. Loading the minimum first can raise DocWidth
            // through DocMinWidth_ValueChanged; DocWidth is then loaded below and clamped again,
            // so with a minimum of 100 and a width of 80 the field shows 100, which OK then saves.
            DocMinWidth.Value = (decimal)m_Document.MinSize.Width;
            DocMinHeight.Value = (decimal)m_Document.MinSize.Height;

            DocBeginX.Value = (decimal)m_Document.Bounds.X;
            DocBeginY.Value = (decimal)m_Document.Bounds.Y;
            DocWidth.Value  = (decimal)m_Document.Bounds.Width;
            DocHeight.Value = (decimal)m_Document.Bounds.Height;

            DocAllowOutsideLinks.Checked = m_Document.AllowOutsideLinks;
            DocAllowOutsideNodes.Checked = m_Document.AllowOutsideNodes;

            // The clone is what the Background button edits; the document's own background is
            // replaced only by SaveDocument.
            m_DocBackground = (NBackground)m_Document.m_Background.Clone();

            // The undo count accepts 1 to 10000000; a history value outside that range makes this
            // setter throw.
            DocUndoLevels.Value = m_Document.m_History.UndoLevels;
        }

        /// <summary>
        /// Writes the Document tab back; the bounds fields are read even when the mode combo has
        /// disabled them.
        /// </summary>
        private void SaveDocument()
        {
            // Decimal control values become floats; example: Begin X 10, Begin Y 20, width 300,
            // height 200 give the rectangle (10, 20, 300, 200).
            RectangleF rectBounds = new RectangleF((float)DocBeginX.Value,
                                                   (float)DocBeginY.Value,
                                                   (float)DocWidth.Value,
                                                   (float)DocHeight.Value);
            m_Document.Bounds = rectBounds;

            // Bounds are assigned before BoundsMode, and MinSize after both.
            m_Document.BoundsMode = (DocumentBoundsMode)DocAutoSizeCombo.SelectedIndex;

            SizeF sizeMinBounds = new SizeF((float)DocMinWidth.Value, (float)DocMinHeight.Value);
            m_Document.MinSize = sizeMinBounds;

            m_Document.AllowOutsideNodes = DocAllowOutsideNodes.Checked;
            m_Document.AllowOutsideLinks = DocAllowOutsideLinks.Checked;

            // Cloned again so the document does not share an instance with this form's working
            // copy.
            m_Document.Background = (NBackground)m_DocBackground.Clone();

            m_Document.m_History.UndoLevels = (int)DocUndoLevels.Value;
        }

        /// <summary>
        /// Copies grid visibility, snapping, cell size, style and origin into the Grid tab and
        /// clones the grid's line and stripe styles for the appearance buttons.
        /// </summary>
        private void LoadGrid()
        {
            GridVisible.Checked = m_Grid.Visible;
            GridSnap.Checked    = m_Grid.Snap;
            GridCellWidth.Value = (decimal)m_Grid.CellSize.Width;
            GridCellHeight.Value = (decimal)m_Grid.CellSize.Height;
            GridStyleCombo.SelectedIndex = (int)m_Grid.Style;

            GridShowOrigin.Checked = m_Grid.ShowOrigin;
            GridOriginX.Value = (decimal)m_Grid.Origin.X;
            GridOriginY.Value = (decimal)m_Grid.Origin.Y;

            // These clones are the objects the Major lines, Minor lines and stripe buttons edit.
            m_GridMajorLines = (NLineProperties)m_Grid.MajorLines.Clone();
            m_GridMinorLines = (NLineProperties)m_Grid.MinorLines.Clone();

            m_GridHorzStripes = (NFillEffect)m_Grid.HorizontalStripes.Clone();
            m_GridVertStripes = (NFillEffect)m_Grid.VerticalStripes.Clone();
        }

        /// <summary>
        /// Writes the Grid tab back, building the cell size and origin from the paired width/height
        /// and X/Y fields.
        /// </summary>
        private void SaveGrid()
        {
            m_Grid.Visible = GridVisible.Checked;
            m_Grid.Snap    = GridSnap.Checked;

            SizeF sizeCell = new SizeF((float)GridCellWidth.Value, (float)GridCellHeight.Value);
            m_Grid.CellSize = sizeCell;
            m_Grid.Style = (GridStyle)GridStyleCombo.SelectedIndex;

            m_Grid.ShowOrigin = GridShowOrigin.Checked;

            PointF ptOrigin = new PointF((float)GridOriginX.Value, (float)GridOriginY.Value);
            m_Grid.Origin = ptOrigin;

            // Cloning on save leaves the grid with instances separate from the form's copies.
            m_Grid.MajorLines = (NLineProperties)m_GridMajorLines.Clone();
            m_Grid.MinorLines = (NLineProperties)m_GridMinorLines.Clone();

            m_Grid.HorizontalStripes = (NFillEffect)m_GridHorzStripes.Clone();
            m_Grid.VerticalStripes = (NFillEffect)m_GridVertStripes.Clone();
        }

        /// <summary>
        /// Copies view style, zoom and the ruler and status bar switches into the View tab.
        /// </summary>
        private void LoadView()
        {
            ViewStyleCombo.SelectedIndex = (int)m_View.ViewStyle;
            // The zoom is truncated to an integer for the text box; example: 75.6 shows as "75".
            ViewZoomFactorCombo.Text = ((int)m_View.Zoom).ToString();
            ViewShowStatusBar.Checked = m_View.ShowStatusBar;

            ViewShowRulers.Checked = m_View.ShowRulers;
        }

        /// <summary>
        /// Writes the View tab back; zoom is applied only when its text parses as an integer.
        /// </summary>
        private void SaveView()
        {
            m_View.ViewStyle = (ViewStyle)ViewStyleCombo.SelectedIndex;
            int zoom;
            // Text such as "abc" or an empty box leaves the view's zoom unchanged, while any
            // integer, for example "125", is applied even if it is not in the list.
            if (int.TryParse(ViewZoomFactorCombo.Text, out zoom))
            {
                m_View.Zoom = zoom;
            }
            m_View.ShowStatusBar = ViewShowStatusBar.Checked;
            m_View.ShowRulers = ViewShowRulers.Checked;
        }

        /// <summary>
        /// Copies page mode, size, fit strategy, margins, alignment and appearance into the Page
        /// tab.
        /// </summary>
        private void LoadPage()
        {
            PageModeCombo.SelectedIndex = (int)m_Page.PageMode;
            PageWidth.Value = (decimal)m_Page.Width;
            PageHeight.Value = (decimal)m_Page.Height;

            PageFitStrategyCombo.SelectedIndex = (int)m_Page.FitStrategy;

            LeftMargin.Value = (decimal)m_Page.LeftMargin;
            RightMargin.Value = (decimal)m_Page.RightMargin;
            TopMargin.Value = (decimal)m_Page.TopMargin;
            BottomMargin.Value = (decimal)m_Page.BottomMargin;

            // Maps the alignment to its designer-list index; example: TopCenter gives 6. An
            // alignment matching no case leaves index 0, BottomCenter.
            int indxAlign = 0;
            switch(m_Page.DocumentAlignment)
            {
                case ContentAlignment.BottomCenter:
                    indxAlign = 0;
                    break;

                case ContentAlignment.BottomLeft:
                    indxAlign = 1;
                    break;

                case ContentAlignment.BottomRight:
                    indxAlign = 2;
                    break;
                
                case ContentAlignment.MiddleCenter:
                    indxAlign = 3;
                    break;

                case ContentAlignment.MiddleLeft:
                    indxAlign = 4;
                    break;

                case ContentAlignment.MiddleRight:
                    indxAlign = 5;
                    break;

                case ContentAlignment.TopCenter:
                    indxAlign = 6;
                    break;

                case ContentAlignment.TopLeft:
                    indxAlign = 7;
                    break;

                case ContentAlignment.TopRight:
                    indxAlign = 8;
                    break;
            }

            // Each index from 0 to 8 names the same alignment in this switch, in SavePage and in
            // the designer item list.
            PageDocumentAlignCombo.SelectedIndex = indxAlign;

            // Clones for the Fill effect and Border buttons; the page keeps its own objects until
            // SavePage.
            m_PageFillEffect = (NFillEffect)m_Page.FillEffect.Clone();
            m_PageBorder = (NLineProperties)m_Page.Border.Clone();
        }

        /// <summary>
        /// Writes the Page tab back to the page object, including fit strategy, margins and the
        /// alignment chosen in the combo.
        /// </summary>
        private void SavePage()
        {
            m_Page.PageMode = (PageMode)PageModeCombo.SelectedIndex;
            m_Page.Width = (float)PageWidth.Value;
            m_Page.Height = (float)PageHeight.Value;

            m_Page.FitStrategy = (FitStrategy)PageFitStrategyCombo.SelectedIndex;

            m_Page.LeftMargin = (float)LeftMargin.Value;
            m_Page.RightMargin = (float)RightMargin.Value;
            m_Page.TopMargin = (float)TopMargin.Value;
            m_Page.BottomMargin = (float)BottomMargin.Value;

            // Reverse of the LoadPage mapping; with no item selected (index -1) no case matches
            // and TopLeft is saved.
            ContentAlignment align = ContentAlignment.TopLeft;
            switch(PageDocumentAlignCombo.SelectedIndex)
            {
                case 0:
                    align = ContentAlignment.BottomCenter;
                    break;

                case 1:
                    align = ContentAlignment.BottomLeft;
                    break;

                case 2:
                    align = ContentAlignment.BottomRight;
                    break;
                
                case 3:
                    align = ContentAlignment.MiddleCenter;
                    break;

                case 4:
                    align = ContentAlignment.MiddleLeft;
                    break;

                case 5:
                    align = ContentAlignment.MiddleRight;
                    break;

                case 6:
                    align = ContentAlignment.TopCenter;
                    break;

                case 7:
                    align = ContentAlignment.TopLeft;
                    break;

                case 8:
                    align = ContentAlignment.TopRight;
                    break;
            }

            m_Page.DocumentAlignment = align;

            // Cloned again so the page holds its own instances.
            m_Page.FillEffect = (NFillEffect)m_PageFillEffect.Clone();
            m_Page.Border = (NLineProperties)m_PageBorder.Clone();
        }

        /// <summary>
        /// Loads tool and input switches from the interactivity object, selection switches from the
        /// document's selection, and paste settings from its clipboard.
        /// </summary>
        private void LoadInteractivity()
        {
            EnableContextMenues.Checked = m_Interactivity.EnableContextMenues;
            EnableKeyboard.Checked = m_Interactivity.EnableKeyboard;
            EnableTextEditing.Checked = m_Interactivity.EnableTextEditing;

            // The operation enum is used directly as the combo index, so its values must follow
            // the combo order.
            InteractivityOperationCombo.SelectedIndex = (int)m_Interactivity.ActiveOperation;

            // Setting these check boxes can fire the selection handlers, which enable or disable
            // the dependent check boxes.
            EnableSelection.Checked = m_Document.m_Selection.Enable;
            EnableMultipleSelection.Checked = m_Document.m_Selection.EnableMultipleSelection;
            AutoSelectConnectors.Checked = m_Document.m_Selection.AutoSelectConnectors;

            PastePositionModeCombo.SelectedIndex = (int)m_Document.Clipboard.PastePositionMode;
            TranslateX.Value = (decimal)m_Document.Clipboard.TranslateSize.Width;
            TranslateY.Value = (decimal)m_Document.Clipboard.TranslateSize.Height;
        }

        /// <summary>
        /// Writes the Interactivity tab back to the same three objects LoadInteractivity read.
        /// </summary>
        private void SaveInteractivity()
        {
            m_Interactivity.EnableContextMenues = EnableContextMenues.Checked;
            m_Interactivity.EnableKeyboard = EnableKeyboard.Checked;
            m_Interactivity.EnableTextEditing = EnableTextEditing.Checked;

            m_Interactivity.ActiveOperation = (InteractivityOperation)InteractivityOperationCombo.SelectedIndex;

            m_Document.m_Selection.Enable = EnableSelection.Checked;
            m_Document.m_Selection.EnableMultipleSelection = EnableMultipleSelection.Checked;
            m_Document.m_Selection.AutoSelectConnectors = AutoSelectConnectors.Checked;

            m_Document.Clipboard.PastePositionMode = (ClipboardPastePositionMode)PastePositionModeCombo.SelectedIndex;
            // The X and Y fields form one SizeF; example: 10 and 5 give a translation of 10 across
            // and 5 down.
            m_Document.Clipboard.TranslateSize = new SizeF((float)TranslateX.Value, (float)TranslateY.Value);
        }

        /// <summary>
        /// Makes independent replicas of the four default-property objects so the property grid
        /// edits copies, not the document's defaults.
        /// </summary>
        private void LoadDefaultObjects()
        {
            // One replicator produces all four replicas; each result is cast back to its declared
            // type.
            NReflectorReplicator replicator = new NReflectorReplicator();
            m_ShapeProps = (NDefaultShapeProperties)replicator.Replicate(m_Document.Nodes.DefaultShapeProps);
            m_LineProps = (NDefaultLineProperties)replicator.Replicate(m_Document.Links.DefaultLineProps);
            m_DefaultTreeLayoutProperties = (NDefaultTreeLayoutProperties)replicator.Replicate(m_Document.DefaultTreeLayoutProperties);
            m_DefaultForceDirectedLayoutProperties = (NDefaultForceDirectedLayoutProperties)replicator.Replicate(m_Document.DefaultForceDirectedLayoutProperties);

            // Selecting index 0 fires DefaultObjectTypeCombo_SelectedIndexChanged, which puts the
            // shape replica into the property grid, so the replicas must exist before this line.
            DefaultObjectTypeCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// Copies the edited replicas' fields into the document's existing default objects instead
        /// of replacing them.
        /// </summary>
        private void SaveDefaultObjects()
        {
            NReflectorReplicator replicator = new NReflectorReplicator();

            // CopyFields writes into the object the document already holds, so other references to
            // it see the new values.
            replicator.CopyFields(m_ShapeProps, m_Document.Nodes.DefaultShapeProps);
            // UpdateBackpointers is called with the document after each copy into the node and
            // link defaults; the two layout defaults get no such call.
            m_Document.Nodes.UpdateBackpointers(m_Document);

            replicator.CopyFields(m_LineProps, m_Document.Links.DefaultLineProps);
            m_Document.Links.UpdateBackpointers(m_Document);

            // The layout replicas are copied into the document's fields
            // m_DefaultTreeLayoutProperties and m_DefaultForceDirectedLayoutProperties.
            replicator.CopyFields(m_DefaultTreeLayoutProperties, m_Document.m_DefaultTreeLayoutProperties);
            replicator.CopyFields(m_DefaultForceDirectedLayoutProperties, m_Document.m_DefaultForceDirectedLayoutProperties);
        }

        /// <summary>
        /// Loads antialiasing, measurement unit, back color and trackers style from the manager's
        /// settings.
        /// </summary>
        private void LoadSettings()
        {
            SettingsUseAntialiasing.Checked = m_Manager.m_Settings.m_bUseAntialiasing;

            // Set before the combo so the unit handler fired by the next line finds no change and
            // returns without rescaling.
            m_CurrentMeasureUnit = m_Manager.m_Settings.m_MeasurementUnit;
            SettingsMeasurementUnitCombo.SelectedIndex = (int)m_Manager.m_Settings.m_MeasurementUnit;

            // Works only because the constructor created SettingsBackColorButton.
            SettingsBackColorButton.Color = m_Manager.m_Settings.BackColor;

            SettingsTrackersStyleCombo.SelectedIndex = (int)m_Manager.m_Settings.m_TrackersStyle;
        }

        /// <summary>
        /// Writes the General tab back to the manager's settings; OKButton_Click calls it before
        /// the other Save methods.
        /// </summary>
        private void SaveSettings()
        {
            m_Manager.m_Settings.m_bUseAntialiasing = SettingsUseAntialiasing.Checked;

            // The combo index is cast straight to MeasurementUnit, relying on the enum-filled
            // order.
            m_Manager.m_Settings.MeasurementUnit = (MeasurementUnit)SettingsMeasurementUnitCombo.SelectedIndex;
            m_Manager.m_Settings.BackColor = SettingsBackColorButton.Color;

            m_Manager.m_Settings.TrackersStyle = (TrackersStyle)SettingsTrackersStyleCombo.SelectedIndex;
        }

        #endregion Load/Save

        /// <summary>
        /// Walks the control tree depth first and sets every NMeasurementNumericUpDown to
        /// m_CurrentMeasureUnit.
        /// </summary>
        private void UpdateNumericUpDowns(Control parent)
        {
            foreach(Control ctrl in parent.Controls)
            {
                // A measurement control is updated but not searched further; any other control is
                // searched only if it has children.
                if(ctrl is NMeasurementNumericUpDown)
                {
                    ((NMeasurementNumericUpDown)(ctrl)).MeasurementUnit = m_CurrentMeasureUnit;
                }
                else if (ctrl.Controls.Count > 0)
                {
                    // Recursion reaches controls inside panels, tab pages and group boxes at any
                    // depth.
                    UpdateNumericUpDowns(ctrl);
                }
            }
        }

        /// <summary>
        /// Keeps the document width at least its minimum when the minimum is raised; example:
        /// minimum set to 200 with width 150 moves the width to 200.
        /// </summary>
        private void DocMinWidth_ValueChanged(object sender, System.EventArgs e)
        {
            if(!m_bEnableIntegrityControl) return;

            // Lowering the minimum leaves the width unchanged.
            if(DocWidth.Value < DocMinWidth.Value)
            {
                DocWidth.Value = DocMinWidth.Value;
            }
        }

        private void DocMinHeight_ValueChanged(object sender, System.EventArgs e)
        {
            if(!m_bEnableIntegrityControl) return;

            if(DocHeight.Value < DocMinHeight.Value)
            {
                DocHeight.Value = DocMinHeight.Value;
            }
        }

        /// <summary>
        /// Enables the four bounds fields unless the selected mode is index 2 of the
        /// DocumentBoundsMode list, in which case all four are disabled.
        /// </summary>
        private void DocAutoSizeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(!m_bEnableIntegrityControl) return;

            // Index -1 (no selection) counts as enabled.
            bool bEnabled = (DocAutoSizeCombo.SelectedIndex != 2);
            DocBeginX.Enabled = bEnabled;
            DocBeginY.Enabled = bEnabled;
            DocWidth.Enabled  = bEnabled;
            DocHeight.Enabled = bEnabled;
        }

        /// <summary>
        /// Stops the user from setting a width below the minimum.
        /// </summary>
        private void DocWidth_ValueChanged(object sender, System.EventArgs e)
        {
            if(!m_bEnableIntegrityControl) return;

            // Setting Value here fires this handler again; the second pass finds width equal to
            // the minimum and stops.
            if(DocWidth.Value < DocMinWidth.Value)
            {
                DocWidth.Value = DocMinWidth.Value;
            }
        }

        /// <summary>
        /// Same rule as the width handler: a height below DocMinHeight is pushed up to it.
        /// </summary>
        private void DocHeight_ValueChanged(object sender, System.EventArgs e)
        {
            if(!m_bEnableIntegrityControl) return;

            if(DocHeight.Value < DocMinHeight.Value)
            {
                DocHeight.Value = DocMinHeight.Value;
            }
        }


        /// <summary>
        /// Multiple selection can be switched only while selection is enabled, and auto-selecting
        /// connectors only while both are on.
        /// </summary>
        private void EnableSelection_CheckedChanged(object sender, System.EventArgs e)
        {
            if(!m_bEnableIntegrityControl) return;

            bool bEnabled = EnableSelection.Checked;
            EnableMultipleSelection.Enabled = bEnabled;
            // Example: selection on and multiple selection off disables AutoSelectConnectors;
            // turning selection off disables both dependents, whatever their checked state.
            AutoSelectConnectors.Enabled = bEnabled && EnableMultipleSelection.Checked;
        }

        /// <summary>
        /// Re-evaluates the connector option when multiple selection changes, using the same rule
        /// as EnableSelection_CheckedChanged.
        /// </summary>
        private void EnableMultipleSelection_CheckedChanged(object sender, System.EventArgs e)
        {
            if(!m_bEnableIntegrityControl) return;

            bool bEnabled = EnableSelection.Checked;
            AutoSelectConnectors.Enabled = bEnabled && EnableMultipleSelection.Checked;
        }
        
        /// <summary>
        /// Disables the page width and height fields when the mode at index 1 of the PageMode list
        /// is chosen; other modes leave them editable.
        /// </summary>
        private void PageModeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(!m_bEnableIntegrityControl) return;

            // SavePage still writes the disabled width and height back to the page.
            bool bEnabled = (PageModeCombo.SelectedIndex != 1);
            PageWidth.Enabled = bEnabled;
            PageHeight.Enabled = bEnabled;
        }

        /// <summary>
        /// Disables the translation fields when the paste mode at index 2 of the
        /// ClipboardPastePositionMode list is chosen.
        /// </summary>
        private void PastePositionModeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(!m_bEnableIntegrityControl) return;

            // Index -1 and every other mode keep the translation fields enabled.
            bool bEnabled = (PastePositionModeCombo.SelectedIndex != 2);
            TranslateX.Enabled = bEnabled;
            TranslateY.Enabled = bEnabled;
        }

        /// <summary>
        /// Opens the editor on the form's clone, not on the grid's own major lines; the change
        /// reaches the grid in SaveGrid.
        /// </summary>
        private void GridMajorLinesButton_Click(object sender, System.EventArgs e)
        {
            m_GridMajorLines.ShowEditor();
        }

        private void GridMinorLinesButton_Click(object sender, System.EventArgs e)
        {
            m_GridMinorLines.ShowEditor();
        }

        private void GridHorzStripesButton_Click(object sender, System.EventArgs e)
        {
            m_GridHorzStripes.ShowEditor();
        }

        private void GridVertStripesButton_Click(object sender, System.EventArgs e)
        {
            m_GridVertStripes.ShowEditor();
        }

        /// <summary>
        /// Shows one of the four default-property replicas in the property grid, in the order of
        /// the designer items: shape nodes, line links, tree layout, force-directed layout.
        /// </summary>
        private void DefaultObjectTypeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch(DefaultObjectTypeCombo.SelectedIndex)
            {
                case 0:
                    DefaultObjectPropertyGrid.SelectedObject = m_ShapeProps;
                    break;

                case 1:
                    DefaultObjectPropertyGrid.SelectedObject = m_LineProps;
                    break;

                case 2:
                    DefaultObjectPropertyGrid.SelectedObject = m_DefaultTreeLayoutProperties;
                    break;

                case 3:
                    DefaultObjectPropertyGrid.SelectedObject = m_DefaultForceDirectedLayoutProperties;
                    break;
            }
        }

        /// <summary>
        /// Edits the page fill clone; SavePage applies it.
        /// </summary>
        private void PageFillEffectButton_Click(object sender, System.EventArgs e)
        {
            m_PageFillEffect.ShowEditor();
        }

        /// <summary>
        /// Edits the page border clone; SavePage applies it.
        /// </summary>
        private void PageBorderButton_Click(object sender, System.EventArgs e)
        {
            m_PageBorder.ShowEditor();
        }

        /// <summary>
        /// Converts every measurement in the dialog from the old unit to the newly selected one, so
        /// the same physical sizes are kept when the user switches units.
        /// </summary>
        private void SettingsMeasurementUnitCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Also returns when LoadSettings sets the combo, since m_CurrentMeasureUnit was set
            // just before.
            if((int)m_CurrentMeasureUnit == SettingsMeasurementUnitCombo.SelectedIndex)
            {
                return;
            }

            // Disabled so the clamp handlers do not act on half-converted values; example: with a
            // factor of 96, a minimum width of 2 becomes 192 first, and the width handler would
            // otherwise push a width of 5 up to 192 before the width itself is scaled.
            m_bEnableIntegrityControl = false;

            // convert all document measures

            MeasurementUnit newMeasureUnit = (MeasurementUnit)SettingsMeasurementUnitCombo.SelectedIndex;

            // The converter is set for old-to-new before m_CurrentMeasureUnit changes, and the
            // same setting is later passed to the default-object replicas.
            m_MeasureUnitConvertor.SetConvertion(m_CurrentMeasureUnit, newMeasureUnit);
            m_CurrentMeasureUnit = newMeasureUnit;
            // The controls are switched to the new unit before their numbers are rescaled.
            UpdateNumericUpDowns(this);

            // Each field below becomes its old value times the factor; example: with a factor of
            // 10 a width of 3 becomes 30. A result beyond a control's Maximum, such as a DocWidth
            // above 10000, makes the Value setter throw.
            float shrinkX = m_MeasureUnitConvertor.GetScaleX();
            float shrinkY = m_MeasureUnitConvertor.GetScaleX();

            // Values pass through float on the way back to decimal, so digits past float precision
            // can be lost.
            DocMinWidth.Value   = (decimal) ((float)DocMinWidth.Value * shrinkX);
            DocMinHeight.Value  = (decimal) ((float)DocMinHeight.Value * shrinkY);

            DocBeginX.Value     = (decimal) ((float)DocBeginX.Value * shrinkX);
            DocBeginY.Value     = (decimal) ((float)DocBeginY.Value * shrinkY);
            DocWidth.Value      = (decimal) ((float)DocWidth.Value * shrinkX);
            DocHeight.Value     = (decimal) ((float)DocHeight.Value * shrinkY);

            PageWidth.Value     = (decimal) ((float)PageWidth.Value * shrinkX);
            PageHeight.Value    = (decimal) ((float)PageHeight.Value * shrinkY);

            LeftMargin.Value    = (decimal) ((float)LeftMargin.Value * shrinkX);
            RightMargin.Value   = (decimal) ((float)RightMargin.Value * shrinkY);
            TopMargin.Value     = (decimal) ((float)TopMargin.Value * shrinkX);
            BottomMargin.Value  = (decimal) ((float)BottomMargin.Value * shrinkY);

            GridCellWidth.Value  = (decimal) ((float)GridCellWidth.Value * shrinkX);
            GridCellHeight.Value = (decimal) ((float)GridCellHeight.Value * shrinkY);
            GridOriginX.Value    = (decimal) ((float)GridOriginX.Value * shrinkX);
            GridOriginY.Value    = (decimal) ((float)GridOriginY.Value * shrinkY);

            TranslateX.Value    = (decimal) ((float)TranslateX.Value * shrinkX);
            TranslateY.Value    = (decimal) ((float)TranslateY.Value * shrinkY);

            // Each replica converts its own values with the prepared converter and is then tagged
            // with the new unit.
            m_ShapeProps.OnMeasurementUnitChanged(m_MeasureUnitConvertor);
            m_ShapeProps.m_MeasurementUnit = newMeasureUnit;

            m_LineProps.OnMeasurementUnitChanged(m_MeasureUnitConvertor);
            m_LineProps.m_MeasurementUnit = newMeasureUnit;

            // The connectors inside the line defaults get only the new unit tag here.
            m_LineProps.m_FromConnector.m_MeasurementUnit = newMeasureUnit;
            m_LineProps.m_ToConnector.m_MeasurementUnit = newMeasureUnit;

            m_DefaultForceDirectedLayoutProperties.OnMeasurementUnitChanged(m_MeasureUnitConvertor);
            m_DefaultForceDirectedLayoutProperties.m_MeasurementUnit = newMeasureUnit;

            m_DefaultTreeLayoutProperties.OnMeasurementUnitChanged(m_MeasureUnitConvertor);
            m_DefaultTreeLayoutProperties.m_MeasurementUnit = newMeasureUnit;

            // Refresh makes the grid show the converted values of whichever replica is selected.
            DefaultObjectPropertyGrid.Refresh();

            // Handlers are active again once all fields hold values in the same unit.
            m_bEnableIntegrityControl = true;
        }

        /// <summary>
        /// Only reachable when the print manager exists, since otherwise the combo has no items and
        /// is hidden.
        /// </summary>
        private void PaperSizeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The paper is chosen by name; PaperWidth and PaperHeight are then read in the unit of
            // the print manager's document.
            m_PrintManager.PaperSize = (string)PaperSizeCombo.SelectedItem;
            MeasurementUnit unit = m_PrintManager.m_Document.m_MeasurementUnit;
            // Factor from the document's unit to the dialog's current unit.
            float scaleX = m_MeasureUnitConvertor.GetScaleX(unit, m_CurrentMeasureUnit);
            float scaleY = m_MeasureUnitConvertor.GetScaleX(unit, m_CurrentMeasureUnit);
            // Example: a paper width of 850 with a factor of 0.1 sets PageWidth to 85; results
            // must stay within the page fields' range of 0 to 1000000.
            PageWidth.Value  = (decimal)(m_PrintManager.PaperWidth * scaleX);
            PageHeight.Value = (decimal)(m_PrintManager.PaperHeight * scaleY);
        }

        /// <summary>
        /// Edits the document background clone; SaveDocument applies it.
        /// </summary>
        private void DocBackgroundButton_Click(object sender, System.EventArgs e)
        {
            m_DocBackground.ShowEditor();
        }
    }
}
