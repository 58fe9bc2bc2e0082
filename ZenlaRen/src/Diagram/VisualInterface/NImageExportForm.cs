/*
 * Lets the user choose how a diagram becomes an image (exported content, resolution, pixel format,
 * grayscale, antialiasing) and then copy it to the clipboard or save it to a file, with a live
 * preview. An NImageExport passed to the constructor carries these settings both ways. Load copies
 * its fields into the controls. Each later control change runs UpdateImagePreview, which writes
 * every control back, enables the buttons from CanExportImage and renders a preview bitmap.
 * m_bSuspendUpdate holds those handlers off while the controls are being filled. The file format
 * is kept in the form and used only when saving.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using ZenlaRen.Utility;
using ZenlaRen.UIControls;

namespace ZenlaRen.Diagram.VisualInterface
{
	/// <summary>
	/// Dialog for exporting the diagram as an image.
	/// </summary>
	internal class NImageExportForm : System.Windows.Forms.Form
	{
		private ZenlaRen.UIControls.NGroupBox groupBox1;
		private System.Windows.Forms.Panel panel1;
		private ZenlaRen.UIControls.NGroupBox nGroupBox1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox ExportedContentCombo;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.PictureBox PreviewPictureBox;
		private System.Windows.Forms.ComboBox PixelFormatCombo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox ImageFormatCombo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox GrayScale;
		private System.Windows.Forms.Button CopyToClipboard;
		private System.Windows.Forms.Button SaveToFile;
		private System.Windows.Forms.Button CloseButton;
		private System.Windows.Forms.Label ImageInfo;

		/// <summary>
		/// Loading reads the exporter's fields directly (m_CustomRect, m_fDpiX and so on), while
		/// writing goes through its properties (CustomRectangle, DpiX and so on).
		/// </summary>
		private NImageExport	m_ImageExport;
		private System.Windows.Forms.CheckBox UseAntialiasing;
		private System.Windows.Forms.Label DpiXLabel;
		private System.Windows.Forms.Label DpiYLabel;
		private System.Windows.Forms.Label label4;
		private NMeasurementNumericUpDown InflateY;
		private NMeasurementNumericUpDown InflateX;
		/// <summary>
		/// True from construction until the end of Load. While it is set, UpdateImagePreview
		/// neither writes to the exporter nor renders.
		/// </summary>
		private bool		m_bSuspendUpdate;
		/// <summary>
		/// Set together with m_ImageFormat by ImageFormatCombo_SelectedIndexChanged and read only
		/// by SaveToFile_Click. Both stay null until Load selects the first format.
		/// </summary>
		private string		m_sImageFileFilter;
		private ImageFormat	m_ImageFormat;
		private System.Windows.Forms.Panel SelectedObjectsPanel;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Panel CustomRectPanel;
		private System.Windows.Forms.Label label7;
		private NMeasurementNumericUpDown BeginX;
		private System.Windows.Forms.Label label8;
		private NMeasurementNumericUpDown BeginY;
		private System.Windows.Forms.Label label9;
		/// <summary>
		/// Inside this class the names Width and Height refer to these controls and hide the form's
		/// own Width and Height properties, so any code that sizes the form must use base.Width,
		/// base.Height or ClientSize.
		/// </summary>
		private NMeasurementNumericUpDown Width;
		private System.Windows.Forms.Label label10;
		private NMeasurementNumericUpDown Height;
		private System.Windows.Forms.NumericUpDown DpiX;
		private System.Windows.Forms.NumericUpDown DpiY;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.CheckBox UpdatePreviewCheck;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NImageExportForm( NImageExport imageExport )
		{
			//
			// Required for Windows Form Designer support
			//
			m_bSuspendUpdate = true;
			// The form does not create this exporter. Every preview refresh writes all of the
			// dialog's settings back into it.
			m_ImageExport    = imageExport;
			
			// InitializeComponent hooks the change handlers before it assigns the designer values,
			// so those handlers already fire here. The suspend flag set above turns them into
			// no-ops.
			InitializeComponent();

			// hide the resolution controls for documents measured in pixels
			if( m_ImageExport.m_Document.m_MeasurementUnit == MeasurementUnit.Pixel )
			{
				DpiXLabel.Visible = false;
				DpiYLabel.Visible = false;
				DpiX.Visible      = false;
				DpiY.Visible      = false;
			}

			// The combos are filled here, before Load, because UpdateFromImageExporter selects
			// entries by index and by item, and that needs the items to be present.
			NSystem.FillComboFromEnum( ExportedContentCombo, ExportedDocumentContent.EntireDocument, typeof(ExportedDocumentContent), true );

			PopulateImageFormats();
			PopulatePixelFormats();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		/// Designer layout: the settings column (panel1) docks left, the preview group fills the
		/// rest, and the three buttons are anchored to the bottom edge.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NImageExportForm));
			this.groupBox1 = new ZenlaRen.UIControls.NGroupBox();
			this.DpiYLabel = new System.Windows.Forms.Label();
			this.DpiXLabel = new System.Windows.Forms.Label();
			this.DpiY = new System.Windows.Forms.NumericUpDown();
			this.DpiX = new System.Windows.Forms.NumericUpDown();
			this.UseAntialiasing = new System.Windows.Forms.CheckBox();
			this.PixelFormatCombo = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.ImageFormatCombo = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.GrayScale = new System.Windows.Forms.CheckBox();
			this.nGroupBox1 = new ZenlaRen.UIControls.NGroupBox();
			this.CustomRectPanel = new System.Windows.Forms.Panel();
			this.label9 = new System.Windows.Forms.Label();
			this.Width = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.Height = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.BeginX = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.BeginY = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
			this.SelectedObjectsPanel = new System.Windows.Forms.Panel();
			this.label6 = new System.Windows.Forms.Label();
			this.InflateX = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.InflateY = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
			this.panel3 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.ExportedContentCombo = new System.Windows.Forms.ComboBox();
			this.CloseButton = new System.Windows.Forms.Button();
			this.CopyToClipboard = new System.Windows.Forms.Button();
			this.SaveToFile = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panel4 = new System.Windows.Forms.Panel();
			this.ImageInfo = new System.Windows.Forms.Label();
			this.PreviewPictureBox = new System.Windows.Forms.PictureBox();
			this.UpdatePreviewCheck = new System.Windows.Forms.CheckBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DpiY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DpiX)).BeginInit();
			this.nGroupBox1.SuspendLayout();
			this.CustomRectPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Width)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Height)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BeginX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BeginY)).BeginInit();
			this.SelectedObjectsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.InflateX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.InflateY)).BeginInit();
			this.panel3.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.DpiYLabel);
			this.groupBox1.Controls.Add(this.DpiXLabel);
			this.groupBox1.Controls.Add(this.DpiY);
			this.groupBox1.Controls.Add(this.DpiX);
			this.groupBox1.Controls.Add(this.UseAntialiasing);
			this.groupBox1.Controls.Add(this.PixelFormatCombo);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.ImageFormatCombo);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.GrayScale);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 100);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(323, 114);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Image Options";
			// 
			// DpiYLabel
			// 
			this.DpiYLabel.Location = new System.Drawing.Point(199, 95);
			this.DpiYLabel.Name = "DpiYLabel";
			this.DpiYLabel.Size = new System.Drawing.Size(37, 15);
			this.DpiYLabel.TabIndex = 8;
			this.DpiYLabel.Text = "Dpi Y:";
			this.DpiYLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// DpiXLabel
			// 
			this.DpiXLabel.Location = new System.Drawing.Point(199, 71);
			this.DpiXLabel.Name = "DpiXLabel";
			this.DpiXLabel.Size = new System.Drawing.Size(37, 15);
			this.DpiXLabel.TabIndex = 6;
			this.DpiXLabel.Text = "Dpi X:";
			this.DpiXLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// DpiY
			// 
			this.DpiY.Location = new System.Drawing.Point(242, 92);
			this.DpiY.Maximum = new System.Decimal(new int[] {
																 100000,
																 0,
																 0,
																 0});
			this.DpiY.Minimum = new System.Decimal(new int[] {
																 30,
																 0,
																 0,
																 0});
			this.DpiY.Name = "DpiY";
			this.DpiY.Size = new System.Drawing.Size(65, 20);
			this.DpiY.TabIndex = 9;
			this.DpiY.Value = new System.Decimal(new int[] {
															   30,
															   0,
															   0,
															   0});
			this.DpiY.ValueChanged += new System.EventHandler(this.DpiY_ValueChanged);
			this.DpiY.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DpiY_KeyUp);
			// 
			// DpiX
			// 
			this.DpiX.Location = new System.Drawing.Point(242, 68);
			this.DpiX.Maximum = new System.Decimal(new int[] {
																 100000,
																 0,
																 0,
																 0});
			this.DpiX.Minimum = new System.Decimal(new int[] {
																 30,
																 0,
																 0,
																 0});
			this.DpiX.Name = "DpiX";
			this.DpiX.Size = new System.Drawing.Size(65, 20);
			this.DpiX.TabIndex = 7;
			this.DpiX.Value = new System.Decimal(new int[] {
															   30,
															   0,
															   0,
															   0});
			this.DpiX.ValueChanged += new System.EventHandler(this.DpiX_ValueChanged);
			this.DpiX.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DpiX_KeyUp);
			// 
			// UseAntialiasing
			// 
			this.UseAntialiasing.Location = new System.Drawing.Point(8, 94);
			this.UseAntialiasing.Name = "UseAntialiasing";
			this.UseAntialiasing.Size = new System.Drawing.Size(118, 16);
			this.UseAntialiasing.TabIndex = 5;
			this.UseAntialiasing.Text = "Use Antialiasing";
			this.UseAntialiasing.CheckedChanged += new System.EventHandler(this.UseAntialiasing_CheckedChanged);
			// 
			// PixelFormatCombo
			// 
			this.PixelFormatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PixelFormatCombo.Location = new System.Drawing.Point(105, 43);
			this.PixelFormatCombo.Name = "PixelFormatCombo";
			this.PixelFormatCombo.Size = new System.Drawing.Size(202, 21);
			this.PixelFormatCombo.TabIndex = 3;
			this.PixelFormatCombo.SelectedIndexChanged += new System.EventHandler(this.PixelFormatCombo_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 45);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(95, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Bits per pixel:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ImageFormatCombo
			// 
			this.ImageFormatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ImageFormatCombo.Location = new System.Drawing.Point(105, 18);
			this.ImageFormatCombo.MaxDropDownItems = 9;
			this.ImageFormatCombo.Name = "ImageFormatCombo";
			this.ImageFormatCombo.Size = new System.Drawing.Size(202, 21);
			this.ImageFormatCombo.TabIndex = 1;
			this.ImageFormatCombo.SelectedIndexChanged += new System.EventHandler(this.ImageFormatCombo_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(95, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Format:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// GrayScale
			// 
			this.GrayScale.Location = new System.Drawing.Point(8, 70);
			this.GrayScale.Name = "GrayScale";
			this.GrayScale.Size = new System.Drawing.Size(118, 16);
			this.GrayScale.TabIndex = 4;
			this.GrayScale.Text = "Render grayscale";
			this.GrayScale.CheckedChanged += new System.EventHandler(this.GrayScale_CheckedChanged);
			// 
			// nGroupBox1
			// 
			this.nGroupBox1.Controls.Add(this.CustomRectPanel);
			this.nGroupBox1.Controls.Add(this.SelectedObjectsPanel);
			this.nGroupBox1.Controls.Add(this.panel3);
			this.nGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.nGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.nGroupBox1.Name = "nGroupBox1";
			this.nGroupBox1.Size = new System.Drawing.Size(323, 100);
			this.nGroupBox1.TabIndex = 1;
			this.nGroupBox1.TabStop = false;
			this.nGroupBox1.Text = "Exported Content Options";
			// 
			// CustomRectPanel
			// 
			this.CustomRectPanel.Controls.Add(this.label9);
			this.CustomRectPanel.Controls.Add(this.Width);
			this.CustomRectPanel.Controls.Add(this.label10);
			this.CustomRectPanel.Controls.Add(this.Height);
			this.CustomRectPanel.Controls.Add(this.label7);
			this.CustomRectPanel.Controls.Add(this.BeginX);
			this.CustomRectPanel.Controls.Add(this.label8);
			this.CustomRectPanel.Controls.Add(this.BeginY);
			this.CustomRectPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.CustomRectPanel.Location = new System.Drawing.Point(3, 104);
			this.CustomRectPanel.Name = "CustomRectPanel";
			this.CustomRectPanel.Size = new System.Drawing.Size(317, 61);
			this.CustomRectPanel.TabIndex = 3;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(183, 33);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(53, 14);
			this.label9.TabIndex = 6;
			this.label9.Text = "Height:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Width
			// 
			this.Width.Location = new System.Drawing.Point(242, 7);
			this.Width.Maximum = new System.Decimal(new int[] {
																  1316134912,
																  2328,
																  0,
																  0});
			this.Width.Minimum = new System.Decimal(new int[] {
																  1,
																  0,
																  0,
																  393216});
			this.Width.Name = "Width";
			this.Width.Size = new System.Drawing.Size(65, 20);
			this.Width.TabIndex = 5;
			this.Width.Value = new System.Decimal(new int[] {
																1,
																0,
																0,
																0});
			this.Width.ValueChanged += new System.EventHandler(this.Width_ValueChanged);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(183, 10);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(53, 14);
			this.label10.TabIndex = 4;
			this.label10.Text = "Width:";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Height
			// 
			this.Height.Location = new System.Drawing.Point(242, 30);
			this.Height.Maximum = new System.Decimal(new int[] {
																   -727379968,
																   232,
																   0,
																   0});
			this.Height.Minimum = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   327680});
			this.Height.Name = "Height";
			this.Height.Size = new System.Drawing.Size(65, 20);
			this.Height.TabIndex = 7;
			this.Height.Value = new System.Decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.Height.ValueChanged += new System.EventHandler(this.Height_ValueChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(50, 33);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(53, 14);
			this.label7.TabIndex = 2;
			this.label7.Text = "Begin Y:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// BeginX
			// 
			this.BeginX.Location = new System.Drawing.Point(105, 7);
			this.BeginX.Maximum = new System.Decimal(new int[] {
																   1000000,
																   0,
																   0,
																   0});
			this.BeginX.Minimum = new System.Decimal(new int[] {
																   1000000,
																   0,
																   0,
																   -2147483648});
			this.BeginX.Name = "BeginX";
			this.BeginX.Size = new System.Drawing.Size(65, 20);
			this.BeginX.TabIndex = 1;
			this.BeginX.ValueChanged += new System.EventHandler(this.BeginX_ValueChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(50, 10);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(53, 14);
			this.label8.TabIndex = 0;
			this.label8.Text = "Begin X:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// BeginY
			// 
			this.BeginY.Location = new System.Drawing.Point(105, 30);
			this.BeginY.Maximum = new System.Decimal(new int[] {
																   1000000,
																   0,
																   0,
																   0});
			this.BeginY.Minimum = new System.Decimal(new int[] {
																   1000000,
																   0,
																   0,
																   -2147483648});
			this.BeginY.Name = "BeginY";
			this.BeginY.Size = new System.Drawing.Size(65, 20);
			this.BeginY.TabIndex = 3;
			this.BeginY.ValueChanged += new System.EventHandler(this.BeginY_ValueChanged);
			// 
			// SelectedObjectsPanel
			// 
			this.SelectedObjectsPanel.Controls.Add(this.label6);
			this.SelectedObjectsPanel.Controls.Add(this.InflateX);
			this.SelectedObjectsPanel.Controls.Add(this.label4);
			this.SelectedObjectsPanel.Controls.Add(this.InflateY);
			this.SelectedObjectsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.SelectedObjectsPanel.Location = new System.Drawing.Point(3, 48);
			this.SelectedObjectsPanel.Name = "SelectedObjectsPanel";
			this.SelectedObjectsPanel.Size = new System.Drawing.Size(317, 56);
			this.SelectedObjectsPanel.TabIndex = 2;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(50, 33);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(53, 14);
			this.label6.TabIndex = 2;
			this.label6.Text = "Inflate Y:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// InflateX
			// 
			this.InflateX.Location = new System.Drawing.Point(105, 7);
			this.InflateX.Maximum = new System.Decimal(new int[] {
																	 1000000,
																	 0,
																	 0,
																	 0});
			this.InflateX.Name = "InflateX";
			this.InflateX.Size = new System.Drawing.Size(65, 20);
			this.InflateX.TabIndex = 1;
			this.InflateX.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.InflateX.ValueChanged += new System.EventHandler(this.InflateX_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(50, 10);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(53, 14);
			this.label4.TabIndex = 0;
			this.label4.Text = "Inflate X:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// InflateY
			// 
			this.InflateY.Location = new System.Drawing.Point(105, 30);
			this.InflateY.Maximum = new System.Decimal(new int[] {
																	 1000000,
																	 0,
																	 0,
																	 0});
			this.InflateY.Name = "InflateY";
			this.InflateY.Size = new System.Drawing.Size(65, 20);
			this.InflateY.TabIndex = 3;
			this.InflateY.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.InflateY.ValueChanged += new System.EventHandler(this.InflateY_ValueChanged);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.label3);
			this.panel3.Controls.Add(this.ExportedContentCombo);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(3, 16);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(317, 32);
			this.panel3.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 10);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(95, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "Exported Content:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ExportedContentCombo
			// 
			this.ExportedContentCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ExportedContentCombo.Location = new System.Drawing.Point(105, 8);
			this.ExportedContentCombo.Name = "ExportedContentCombo";
			this.ExportedContentCombo.Size = new System.Drawing.Size(202, 21);
			this.ExportedContentCombo.TabIndex = 1;
			this.ExportedContentCombo.SelectedIndexChanged += new System.EventHandler(this.ExportedContentCombo_SelectedIndexChanged);
			// 
			// CloseButton
			// 
			this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.Location = new System.Drawing.Point(362, 232);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(112, 23);
			this.CloseButton.TabIndex = 2;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// CopyToClipboard
			// 
			this.CopyToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.CopyToClipboard.Location = new System.Drawing.Point(8, 232);
			this.CopyToClipboard.Name = "CopyToClipboard";
			this.CopyToClipboard.Size = new System.Drawing.Size(112, 23);
			this.CopyToClipboard.TabIndex = 0;
			this.CopyToClipboard.Text = "Copy To Clipboard";
			this.CopyToClipboard.Click += new System.EventHandler(this.CopyToClipboard_Click);
			// 
			// SaveToFile
			// 
			this.SaveToFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.SaveToFile.Location = new System.Drawing.Point(128, 232);
			this.SaveToFile.Name = "SaveToFile";
			this.SaveToFile.Size = new System.Drawing.Size(112, 23);
			this.SaveToFile.TabIndex = 1;
			this.SaveToFile.Text = "Save To File...";
			this.SaveToFile.Click += new System.EventHandler(this.SaveToFile_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.nGroupBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(5, 5);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(323, 214);
			this.panel1.TabIndex = 10;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.groupBox2);
			this.panel2.Controls.Add(this.splitter1);
			this.panel2.Controls.Add(this.panel1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.DockPadding.All = 5;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(479, 224);
			this.panel2.TabIndex = 11;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.panel4);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point(333, 5);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(141, 214);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Preview";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.ImageInfo);
			this.panel4.Controls.Add(this.PreviewPictureBox);
			this.panel4.Controls.Add(this.UpdatePreviewCheck);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.DockPadding.All = 5;
			this.panel4.Location = new System.Drawing.Point(3, 16);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(135, 195);
			this.panel4.TabIndex = 1;
			// 
			// ImageInfo
			// 
			this.ImageInfo.BackColor = System.Drawing.SystemColors.Info;
			this.ImageInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ImageInfo.Location = new System.Drawing.Point(2, 158);
			this.ImageInfo.Name = "ImageInfo";
			this.ImageInfo.Size = new System.Drawing.Size(131, 30);
			this.ImageInfo.TabIndex = 0;
			// 
			// PreviewPictureBox
			// 
			this.PreviewPictureBox.BackColor = System.Drawing.SystemColors.Control;
			this.PreviewPictureBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.PreviewPictureBox.Location = new System.Drawing.Point(5, 25);
			this.PreviewPictureBox.Name = "PreviewPictureBox";
			this.PreviewPictureBox.Size = new System.Drawing.Size(125, 131);
			this.PreviewPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.PreviewPictureBox.TabIndex = 0;
			this.PreviewPictureBox.TabStop = false;
			// 
			// UpdatePreviewCheck
			// 
			this.UpdatePreviewCheck.Checked = true;
			this.UpdatePreviewCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.UpdatePreviewCheck.Dock = System.Windows.Forms.DockStyle.Top;
			this.UpdatePreviewCheck.Location = new System.Drawing.Point(5, 5);
			this.UpdatePreviewCheck.Name = "UpdatePreviewCheck";
			this.UpdatePreviewCheck.Size = new System.Drawing.Size(125, 20);
			this.UpdatePreviewCheck.TabIndex = 1;
			this.UpdatePreviewCheck.Text = "Update Preview";
			this.UpdatePreviewCheck.CheckedChanged += new System.EventHandler(this.UpdatePreviewCheck_CheckedChanged);
			// 
			// splitter1
			// 
			this.splitter1.Enabled = false;
			this.splitter1.Location = new System.Drawing.Point(328, 5);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(5, 214);
			this.splitter1.TabIndex = 11;
			this.splitter1.TabStop = false;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Title = "Save Diagram Image to File";
			// 
			// NImageExportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(479, 264);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.CloseButton);
			this.Controls.Add(this.CopyToClipboard);
			this.Controls.Add(this.SaveToFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NImageExportForm";
			this.Text = "Diagram Image Export";
			this.Load += new System.EventHandler(this.NImageExportForm_Load);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DpiY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DpiX)).EndInit();
			this.nGroupBox1.ResumeLayout(false);
			this.CustomRectPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Width)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Height)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BeginX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BeginY)).EndInit();
			this.SelectedObjectsPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.InflateX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.InflateY)).EndInit();
			this.panel3.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void NImageExportForm_Load(object sender, System.EventArgs e)
		{
			// Loading the exporter's values fires many change handlers. They stay suppressed until
			// the flag is cleared below, and then one preview is rendered.
			UpdateFromImageExporter();

			// This assignment runs ImageFormatCombo_SelectedIndexChanged, which sets m_ImageFormat
			// and m_sImageFileFilter. Save uses both, and nothing else sets them.
			ImageFormatCombo.SelectedIndex = 0;

			// BeginX, BeginY, Width, Height, InflateX, InflateY controls
			MeasurementUnit measurementUnit = m_ImageExport.m_Document.m_MeasurementUnit;
			// This still runs inside the suspended window, so any change event that the unit
			// switch raises is ignored.
			BeginX.MeasurementUnit  = measurementUnit;
			BeginY.MeasurementUnit  = measurementUnit;
			Width.MeasurementUnit   = measurementUnit;
			Height.MeasurementUnit  = measurementUnit;
			InflateX.MeasurementUnit= measurementUnit;
			InflateY.MeasurementUnit= measurementUnit;

			m_bSuspendUpdate = false;
			UpdateImagePreview();
		}

		/// <summary>
		/// Mirror of UpdateImageExporter. Each setting read here is written back there, so a new
		/// setting needs a line in both methods.
		/// </summary>
		private void UpdateFromImageExporter()
		{
			BeginX.Value  = (decimal) m_ImageExport.m_CustomRect.X;
			BeginY.Value  = (decimal) m_ImageExport.m_CustomRect.Y;
			Width.Value   = (decimal) m_ImageExport.m_CustomRect.Width;
			Height.Value  = (decimal) m_ImageExport.m_CustomRect.Height;
			InflateX.Value= (decimal) m_ImageExport.m_SelectedObjectsInflate.Width;
			InflateY.Value= (decimal) m_ImageExport.m_SelectedObjectsInflate.Height;
			// NumericUpDown throws ArgumentOutOfRangeException for values outside 30..100000. The
			// exporter's resolution must already lie in that range.
			DpiX.Value    = (decimal) m_ImageExport.m_fDpiX;
			DpiY.Value    = (decimal) m_ImageExport.m_fDpiY;
			// The enum value is used directly as the combo index, and UpdateImageExporter casts
			// the index back, so the combo's item order must follow the enum's numeric values.
			ExportedContentCombo.SelectedIndex = (int) m_ImageExport.m_ExportedContent;
			GrayScale.Checked = m_ImageExport.m_bGrayScale;
			UseAntialiasing.Checked  = m_ImageExport.m_bUseAntialiasing;
			// Selection is by value, because the combo holds boxed PixelFormat values and a boxed
			// enum compares equal to another with the same value.
			PixelFormatCombo.SelectedItem = m_ImageExport.m_PixelFormat;
		}

		/// <summary>
		/// Converts each decimal control value to float. UpdateImagePreview is its only caller, so
		/// the exporter takes on new settings only through a refresh.
		/// </summary>
		private void UpdateImageExporter()
		{
			// BeginX and BeginY give the corner, and Width and Height give the size. For example,
			// 10, 20, 100 and 50 give a rectangle spanning x 10 to 110 and y 20 to 70.
			m_ImageExport.CustomRectangle        = 
				new RectangleF( (float) BeginX.Value, (float) BeginY.Value, (float)Width.Value, (float)Height.Value );
			m_ImageExport.SelectedObjectsInflate = 
				new SizeF( (float)InflateX.Value, (float)InflateY.Value );
			// Resolution is pushed even when the DPI controls are hidden for pixel documents.
			m_ImageExport.DpiX   = (float) DpiX.Value;
			m_ImageExport.DpiY   = (float) DpiY.Value;
			m_ImageExport.ExportedContent = (ExportedDocumentContent) ExportedContentCombo.SelectedIndex;
			m_ImageExport.GrayScale       = GrayScale.Checked;
			m_ImageExport.UseAntialiasing = UseAntialiasing.Checked;
			// This needs a selected item, because SelectedItem is unboxed straight to PixelFormat.
			m_ImageExport.PixelFormat     = (PixelFormat) PixelFormatCombo.SelectedItem;
		}

		/// <summary>
		/// Every settings handler ends up here. The order is to push the settings, decide the
		/// button states, then, if the preview is on, render the bitmap, show its size and swap it
		/// into the picture box.
		/// </summary>
		private void UpdateImagePreview()
		{
			if ( m_bSuspendUpdate )
				return;

			// The exporter and the button states are refreshed even when the preview is switched
			// off. Only the rendering is skipped.
			UpdateImageExporter();
			bool bCanExport = m_ImageExport.CanExportImage();
			SaveToFile.Enabled      = bCanExport;
			CopyToClipboard.Enabled = bCanExport;
			
			if ( !UpdatePreviewCheck.Checked )
				return;

			Bitmap bmp = null;
			if ( bCanExport )
			{
				// A null result is treated below the same way as an export that is not allowed.
				bmp = m_ImageExport.RenderToBitmap();
			}

			if ( bmp != null )
			{
				// For a 300 by 200 bitmap this shows "Width: 300 pixels" and "Height: 200 pixels"
				// on two lines. Because the picture box stretches the image, its own size says
				// nothing about the output size.
				ImageInfo.Text = "Width: " + bmp.Width.ToString() + " pixels\r\nHeight: " + bmp.Height.ToString() + " pixels";
			}
			else
			{
				ImageInfo.Text = "Image not available";
				SaveToFile.Enabled      = false;
				CopyToClipboard.Enabled = false;
			}

			// The old bitmap is disposed only after the picture box has let go of it. The
			// inequality check keeps the shown bitmap alive if the exporter returns the same
			// instance again. When bmp is null, the box is cleared and the old bitmap is still
			// disposed.
			Image oldImage = PreviewPictureBox.Image;
			PreviewPictureBox.Image = bmp;
			if ( oldImage != null && oldImage != bmp )
				oldImage.Dispose();
		}

		private void CopyToClipboard_Click(object sender, System.EventArgs e)
		{
			// No settings are passed here. The exporter uses whatever UpdateImagePreview last
			// wrote into it.
			m_ImageExport.CopyToClipboard();
		}

		private void SaveToFile_Click(object sender, System.EventArgs e)
		{
			// The filter comes from the format chosen in the combo, not from any file name the
			// user types.
			saveFileDialog.Filter = m_sImageFileFilter;
			// Any result other than Cancel counts as a confirmed file name.
			if ( saveFileDialog.ShowDialog() == DialogResult.Cancel )
				return;

			// The file is written in m_ImageFormat, whatever extension the chosen name has.
			m_ImageExport.SaveToImageFile( saveFileDialog.FileName, m_ImageFormat );
		}

		/// <summary>
		/// The items are boxed PixelFormat values, so the combo shows the enum names.
		/// UpdateImageExporter unboxes the selected item and LoadFromImageExporter matches items by
		/// value.
		/// </summary>
		private void PopulatePixelFormats()
		{
			PixelFormatCombo.Items.Clear();

			// 16, 24, 32 and 48 bits per pixel formats
			PixelFormatCombo.Items.Add( PixelFormat.Format16bppRgb565 );
			PixelFormatCombo.Items.Add( PixelFormat.Format24bppRgb    );
			PixelFormatCombo.Items.Add( PixelFormat.Format32bppRgb    );
			PixelFormatCombo.Items.Add( PixelFormat.Format32bppArgb   );
			PixelFormatCombo.Items.Add( PixelFormat.Format32bppPArgb  );
			PixelFormatCombo.Items.Add( PixelFormat.Format48bppRgb    );
		}

		private void PopulateImageFormats()
		{
			// The order of these entries must match the case indices in
			// ImageFormatCombo_SelectedIndexChanged.
			ImageFormatCombo.Items.Clear();

			// Only the position of each entry is used elsewhere. The display text is free to
			// change.
			string sName = "Bmp - Windows Bitmap";
			ImageFormatCombo.Items.Add( sName );
			sName = "Emf - Enhanced Windows Metafile";
			ImageFormatCombo.Items.Add( sName );
			sName = "Exif - Exchangeable Image File";
			ImageFormatCombo.Items.Add( sName );
			sName = "Gif - Graphics Interchange Format";
			ImageFormatCombo.Items.Add( sName );
			sName = "Icon - Windows Icon Image";
			ImageFormatCombo.Items.Add( sName );
			sName = "Jpeg - Joint Photographic Experts Group";
			ImageFormatCombo.Items.Add( sName );
			sName = "Png - W3C Portable Network Graphics";
			ImageFormatCombo.Items.Add( sName );
			sName = "Tiff - Tag Image File Format";
			ImageFormatCombo.Items.Add( sName );
			sName = "Wmf - Windows Metafile";
			ImageFormatCombo.Items.Add( sName );
		}

		private void ExportedContentCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only the panel for the chosen content stays visible. Any other value leaves both
			// panels as they were.
			switch (((ExportedDocumentContent) ExportedContentCombo.SelectedIndex))
			{
				case ExportedDocumentContent.EntireDocument:
					SelectedObjectsPanel.Visible = false;
					CustomRectPanel.Visible      = false;
					break;
				case ExportedDocumentContent.SelectedObjects:
					SelectedObjectsPanel.Visible = true;
					CustomRectPanel.Visible      = false;
					break;
				case ExportedDocumentContent.CustomRectangle:
					SelectedObjectsPanel.Visible = false;
					CustomRectPanel.Visible      = true;
					break;
			}
			// The exported content itself has changed, so the preview is refreshed even when only
			// panel visibility differed.
			UpdateImagePreview();
		}

		private void UseCurrentScaling_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The format only affects saving, so this handler does not refresh the preview.
		/// </summary>
		private void ImageFormatCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// For example, index 5 selects Jpeg with a filter whose pattern part lists both *.jpg
			// and *.jpeg, separated by a semicolon, so the dialog shows both extensions. No
			// selection (-1) matches no case and keeps the previous format and filter.
			switch (ImageFormatCombo.SelectedIndex)
			{
				case 0:
					m_ImageFormat = ImageFormat.Bmp;
					m_sImageFileFilter = "Bmp Files (*.bmp)|*.bmp";
					break;
				case 1:
					m_ImageFormat = ImageFormat.Emf;
					m_sImageFileFilter = "Emf Files (*.emf)|*.emf";
					break;
				case 2:
					m_ImageFormat = ImageFormat.Exif;
					m_sImageFileFilter = "Exif Files (*.exif)|*.exif";
					break;
				case 3:
					m_ImageFormat = ImageFormat.Gif;
					m_sImageFileFilter = "Gif Files (*.gif)|*.gif";
					break;
				case 4:
					m_ImageFormat = ImageFormat.Icon;
					m_sImageFileFilter = "Icon Files (*.ico)|*.ico";
					break;
				case 5:
					m_ImageFormat = ImageFormat.Jpeg;
					m_sImageFileFilter = "Jpg Files (*.jpg; *.jpeg)|*.jpg; *.jpeg";
					break;
				case 6:
					m_ImageFormat = ImageFormat.Png;
					m_sImageFileFilter = "Png Files (*.png)|*.png";
					break;
				case 7:
					m_ImageFormat = ImageFormat.Tiff;
					m_sImageFileFilter = "Tiff Files (*.tiff)|*.tiff";
					break;
				case 8:
					m_ImageFormat = ImageFormat.Wmf;
					m_sImageFileFilter = "Wmf Files (*.wmf)|*.wmf";
					break;
			}
		}

		private void PixelFormatCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// This handler and the value handlers below all funnel into UpdateImagePreview. Which
		/// control fired therefore makes no difference, and while m_bSuspendUpdate is set they all
		/// return at once.
		/// </summary>
		private void GrayScale_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			// CloseButton also carries DialogResult.Cancel, so when the form is shown with
			// ShowDialog the click alone ends it. Close also ends a form opened with Show.
			Close();
		}

		private void UseAntialiasing_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		private void InflateX_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		private void InflateY_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		private void BeginX_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		private void BeginY_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		private void Width_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		private void Height_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		private void DpiX_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		private void DpiY_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateImagePreview();
		}

		/// <summary>
		/// Reading DpiX.Value in UpdateImageExporter commits the typed text. The preview therefore
		/// follows each keystroke instead of waiting for focus to leave the box.
		/// </summary>
		private void DpiX_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			UpdateImagePreview();
		}

		private void DpiY_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			UpdateImagePreview();
		}

		private void UpdatePreviewCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking keeps the last preview on screen. Checking again renders straight away
			// with the current settings.
			if ( UpdatePreviewCheck.Checked )
				UpdateImagePreview();
		}
	}
}
