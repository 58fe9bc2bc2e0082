/*
 * This wizard page edits settings shared by diagram templates: the text and style of nodes, the
 * styles of the from and to connectors, node size, spacing between nodes, and whether to clear the
 * current diagram. The constructor fills the style combos from enums and converts pixel defaults
 * into the wizard's current unit. Every edit calls UpdateDiagram. Outside preview, it only writes
 * the settings into the selected template. In preview, UpdateDiagramFromPage also writes them and
 * then asks the template settings page to update the diagram. UpdateSettings writes text and
 * styles into the document defaults of m_Control and writes sizes into the template.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Utility;
using ZenlaRen.UIControls;
using ZenlaRen.Diagram.Templates;

namespace ZenlaRen.Diagram.Wizard
{
	internal class NPageCommonSettings : NPageOptionsBase
	{
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private NGroupBox groupBox1;
		private System.Windows.Forms.ComboBox comboBoxToConnectorStyle;
		private System.Windows.Forms.ComboBox comboBoxFromConnectorStyle;
		private System.Windows.Forms.Label label7;
		private NGroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxShapesText;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxShapesStyle;
		internal NMeasurementNumericUpDown numericUpDownWidth;
		internal NMeasurementNumericUpDown numericUpDownHeight;
		internal NMeasurementNumericUpDown numericUpDownHorizontal;
		internal NMeasurementNumericUpDown numericUpDownVertical;
		private NGroupBox shapesSizeGroupBox;
		private System.Windows.Forms.CheckBox checkBoxClear;
		private System.Windows.Forms.Label label8;
		private System.ComponentModel.Container components = null;

		public NPageCommonSettings(ZenlaRenWizardForm form)
			: base(form)
		{
			// Controls must exist before they are filled. The change handlers are attached inside
			// InitializeComponent, so filling the combos and setting values afterwards can already
			// reach UpdateDiagram.
			InitializeComponent();
			NSystem.FillComboFromEnum( comboBoxShapesStyle, ShapeStyle.RoundedRectangle, typeof(ShapeStyle), true );
			NSystem.FillComboFromEnum( comboBoxFromConnectorStyle, ConnectorStyle.Circle, typeof(ConnectorStyle), true );
			NSystem.FillComboFromEnum( comboBoxToConnectorStyle, ConnectorStyle.Arrow, typeof(ConnectorStyle), true );

			InitNumericUpDownControls();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			label6 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			numericUpDownHorizontal = new NMeasurementNumericUpDown();
			numericUpDownVertical = new NMeasurementNumericUpDown();
			groupBox1 = new NGroupBox();
			groupBox2 = new NGroupBox();
			label8 = new System.Windows.Forms.Label();
			comboBoxToConnectorStyle = new System.Windows.Forms.ComboBox();
			comboBoxFromConnectorStyle = new System.Windows.Forms.ComboBox();
			label7 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			textBoxShapesText = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			comboBoxShapesStyle = new System.Windows.Forms.ComboBox();
			numericUpDownWidth = new NMeasurementNumericUpDown();
			numericUpDownHeight = new NMeasurementNumericUpDown();
			shapesSizeGroupBox = new NGroupBox();
			checkBoxClear = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(numericUpDownHorizontal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numericUpDownVertical)).BeginInit();
			groupBox1.SuspendLayout();
			groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(numericUpDownWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(numericUpDownHeight)).BeginInit();
			shapesSizeGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// label6
			// 
			label6.Location = new System.Drawing.Point(0, 26);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(64, 17);
			label6.TabIndex = 0;
			label6.Text = "Horizontal:";
			label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			label5.Location = new System.Drawing.Point(160, 26);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(48, 17);
			label5.TabIndex = 2;
			label5.Text = "Vertical:";
			label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownHorizontal
			// 
			numericUpDownHorizontal.Location = new System.Drawing.Point(67, 24);
			numericUpDownHorizontal.Maximum = new System.Decimal(new int[] {
																			   10000,
																			   0,
																			   0,
																			   0});
			numericUpDownHorizontal.Name = "numericUpDownHorizontal";
			numericUpDownHorizontal.Size = new System.Drawing.Size(80, 20);
			numericUpDownHorizontal.TabIndex = 1;
			numericUpDownHorizontal.Value = new System.Decimal(new int[] {
																			 10,
																			 0,
																			 0,
																			 0});
			numericUpDownHorizontal.ValueChanged += new System.EventHandler(numericUpDownHorizontal_ValueChanged_1);
			// 
			// numericUpDownVertical
			// 
			numericUpDownVertical.Location = new System.Drawing.Point(211, 24);
			numericUpDownVertical.Maximum = new System.Decimal(new int[] {
																			 10000,
																			 0,
																			 0,
																			 0});
			numericUpDownVertical.Name = "numericUpDownVertical";
			numericUpDownVertical.Size = new System.Drawing.Size(80, 20);
			numericUpDownVertical.TabIndex = 3;
			numericUpDownVertical.Value = new System.Decimal(new int[] {
																		   10,
																		   0,
																		   0,
																		   0});
			numericUpDownVertical.ValueChanged += new System.EventHandler(numericUpDownVertical_ValueChanged_1);
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																			   numericUpDownHorizontal,
																			   numericUpDownVertical});
			groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			groupBox1.Location = new System.Drawing.Point(2, 57);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(360, 55);
			groupBox1.TabIndex = 1;
			groupBox1.TabStop = false;
			groupBox1.Text = "Distance between nodes";
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(label8);
			groupBox2.Controls.Add(comboBoxToConnectorStyle);
			groupBox2.Controls.Add(comboBoxFromConnectorStyle);
			groupBox2.Controls.Add(label7);
			groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
			groupBox2.Location = new System.Drawing.Point(2, 2);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new System.Drawing.Size(360, 55);
			groupBox2.TabIndex = 0;
			groupBox2.TabStop = false;
			groupBox2.Text = "Connectors styles";
			// 
			// label8
			// 
			label8.Location = new System.Drawing.Point(182, 26);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(24, 17);
			label8.TabIndex = 2;
			label8.Text = "To:";
			label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxToConnectorStyle
			// 
			comboBoxToConnectorStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxToConnectorStyle.ItemHeight = 13;
			comboBoxToConnectorStyle.Location = new System.Drawing.Point(211, 24);
			comboBoxToConnectorStyle.Name = "comboBoxToConnectorStyle";
			comboBoxToConnectorStyle.Size = new System.Drawing.Size(104, 21);
			comboBoxToConnectorStyle.TabIndex = 3;
			comboBoxToConnectorStyle.SelectedIndexChanged += new System.EventHandler(comboBoxToConnectorStyle_SelectedIndexChanged);
			// 
			// comboBoxFromConnectorStyle
			// 
			comboBoxFromConnectorStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxFromConnectorStyle.ItemHeight = 13;
			comboBoxFromConnectorStyle.Location = new System.Drawing.Point(67, 24);
			comboBoxFromConnectorStyle.Name = "comboBoxFromConnectorStyle";
			comboBoxFromConnectorStyle.Size = new System.Drawing.Size(104, 21);
			comboBoxFromConnectorStyle.TabIndex = 1;
			comboBoxFromConnectorStyle.SelectedIndexChanged += new System.EventHandler(comboBoxFromConnectorStyle_SelectedIndexChanged);
			// 
			// label7
			// 
			label7.Location = new System.Drawing.Point(30, 26);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(34, 17);
			label7.TabIndex = 0;
			label7.Text = "From:";
			label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			label3.Location = new System.Drawing.Point(168, 24);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(40, 20);
			label3.TabIndex = 2;
			label3.Text = "Height:";
			label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			label4.Location = new System.Drawing.Point(24, 26);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(40, 17);
			label4.TabIndex = 0;
			label4.Text = "Width:";
			label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(24, 79);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(40, 17);
			label1.TabIndex = 6;
			label1.Text = "Text:";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxShapesText
			// 
			textBoxShapesText.Location = new System.Drawing.Point(67, 79);
			textBoxShapesText.Multiline = true;
			textBoxShapesText.Name = "textBoxShapesText";
			textBoxShapesText.Size = new System.Drawing.Size(245, 86);
			textBoxShapesText.TabIndex = 7;
			textBoxShapesText.Text = "";
			textBoxShapesText.TextChanged += new System.EventHandler(textBoxShapesText_TextChanged);
			// 
			// label2
			// 
			label2.Location = new System.Drawing.Point(24, 53);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(40, 17);
			label2.TabIndex = 4;
			label2.Text = "Style:";
			label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxShapesStyle
			// 
			comboBoxShapesStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxShapesStyle.ItemHeight = 13;
			comboBoxShapesStyle.Location = new System.Drawing.Point(67, 51);
			comboBoxShapesStyle.Name = "comboBoxShapesStyle";
			comboBoxShapesStyle.Size = new System.Drawing.Size(224, 21);
			comboBoxShapesStyle.TabIndex = 5;
			comboBoxShapesStyle.SelectedIndexChanged += new System.EventHandler(comboBoxShapesStyle_SelectedIndexChanged);
			// 
			// numericUpDownWidth
			// 
			numericUpDownWidth.Location = new System.Drawing.Point(67, 24);
			numericUpDownWidth.Maximum = new System.Decimal(new int[] {
																		  10000,
																		  0,
																		  0,
																		  0});
			numericUpDownWidth.Minimum = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  65536});
			numericUpDownWidth.Name = "numericUpDownWidth";
			numericUpDownWidth.Size = new System.Drawing.Size(80, 20);
			numericUpDownWidth.TabIndex = 1;
			numericUpDownWidth.Value = new System.Decimal(new int[] {
																		20,
																		0,
																		0,
																		0});
			numericUpDownWidth.ValueChanged += new System.EventHandler(numericUpDownWidth_ValueChanged_1);
			// 
			// numericUpDownHeight
			// 
			numericUpDownHeight.Location = new System.Drawing.Point(211, 24);
			numericUpDownHeight.Maximum = new System.Decimal(new int[] {
																		   10000,
																		   0,
																		   0,
																		   0});
			numericUpDownHeight.Minimum = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   65536});
			numericUpDownHeight.Name = "numericUpDownHeight";
			numericUpDownHeight.Size = new System.Drawing.Size(80, 20);
			numericUpDownHeight.TabIndex = 3;
			numericUpDownHeight.Value = new System.Decimal(new int[] {
																		 18,
																		 0,
																		 0,
																		 0});
			numericUpDownHeight.ValueChanged += new System.EventHandler(numericUpDownHeight_ValueChanged_1);
			// 
			// shapesSizeGroupBox
			// 
			shapesSizeGroupBox.Controls.Add(label3);
			shapesSizeGroupBox.Controls.Add(label4);
			shapesSizeGroupBox.Controls.Add(label1);
			shapesSizeGroupBox.Controls.Add(textBoxShapesText);
			shapesSizeGroupBox.Controls.Add(label2);
			shapesSizeGroupBox.Controls.Add(comboBoxShapesStyle);
			shapesSizeGroupBox.Controls.Add(numericUpDownWidth);
			shapesSizeGroupBox.Controls.Add(numericUpDownHeight);
			shapesSizeGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			shapesSizeGroupBox.Location = new System.Drawing.Point(2, 112);
			shapesSizeGroupBox.Name = "shapesSizeGroupBox";
			shapesSizeGroupBox.Size = new System.Drawing.Size(360, 171);
			shapesSizeGroupBox.TabIndex = 2;
			shapesSizeGroupBox.TabStop = false;
			shapesSizeGroupBox.Text = "Nodes";
			// 
			// checkBoxClear
			// 
			checkBoxClear.Location = new System.Drawing.Point(7, 288);
			checkBoxClear.Name = "checkBoxClear";
			checkBoxClear.Size = new System.Drawing.Size(152, 16);
			checkBoxClear.TabIndex = 3;
			checkBoxClear.Text = "Clear current diagram";
			// 
			// NPageCommonSettings
			// 
            Controls.Add(shapesSizeGroupBox);
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            Controls.Add(checkBoxClear);
            DockPadding.All = 2;
            Name = "NPageCommonSettings";
            Size = new System.Drawing.Size(364, 309);
			this.Load += new System.EventHandler(NPageCommonSettings_Load);
			((System.ComponentModel.ISupportInitialize)(numericUpDownHorizontal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numericUpDownVertical)).EndInit();
			groupBox1.ResumeLayout(false);
			groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(numericUpDownWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(numericUpDownHeight)).EndInit();
			shapesSizeGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The node size defaults to 20 by 18 pixels and both spacings to 10 pixels. Widths and
		/// horizontal values are converted on X, heights and vertical values on Y. Each box is
		/// given the wizard's unit, the same unit its value is converted into.
		/// </summary>
		public void InitNumericUpDownControls()
		{
			numericUpDownHeight.MeasurementUnit = m_WizardForm.m_curMeasurementUnit;
			numericUpDownWidth.MeasurementUnit = m_WizardForm.m_curMeasurementUnit;

			numericUpDownHorizontal.MeasurementUnit = m_WizardForm.m_curMeasurementUnit;
			numericUpDownVertical.MeasurementUnit = m_WizardForm.m_curMeasurementUnit;

			// The converter belongs to the wizard's m_RealControl, not to the preview control in
			// m_Control.
			NMeasureUnitConverter conv = m_WizardForm.m_RealControl.m_Manager.m_UnitConverter;

			// Width and Height settings
			numericUpDownWidth.Value = (decimal) conv.ConvertX(MeasurementUnit.Pixel, m_WizardForm.m_curMeasurementUnit, 20.0F);
			numericUpDownHeight.Value = (decimal) conv.ConvertY(MeasurementUnit.Pixel, m_WizardForm.m_curMeasurementUnit, 18.0F);

			// Horizontal and Vertiacal spacing
			numericUpDownHorizontal.Value = (decimal) conv.ConvertX(MeasurementUnit.Pixel, m_WizardForm.m_curMeasurementUnit, 10.0F);
			numericUpDownVertical.Value = (decimal) conv.ConvertY(MeasurementUnit.Pixel, m_WizardForm.m_curMeasurementUnit, 10.0F);
		}

		internal override void UpdateDiagramFromPage()
		{
			// Returns without changes when the template selection page is missing or no diagram
			// control has been set.
			if(m_WizardForm.SelectTemplatePage == null)
				return; // WZ_STEP_TEMPLATE page must be loaded
			if(m_Control == null)
				return;

			// The template is read from the first child control of the selection page, which is
			// cast to NPageDiagramSelect.
			ZenlaRenTemplateBase Template = ((NPageDiagramSelect)m_WizardForm.SelectTemplatePage.Controls[0]).m_DiagramTemplate;
			UpdateSettings(Template);

			((NPageBase)m_WizardForm.TemplateSettingsPage.Controls[0]).UpdateDiagramFromPage();
		}

		/// <summary>
		/// Style combos are cast straight from SelectedIndex to the enum, so each item's position
		/// in a combo must match its enum value.
		/// </summary>
		internal override void UpdateSettings(ZenlaRenTemplateBase template)
		{
			// Shapes
			NDocument doc = m_Control.m_Manager.m_Document;

			doc.Nodes.DefaultShapeProps.Text = textBoxShapesText.Text;
			doc.Nodes.DefaultShapeProps.Style = 
				(ShapeStyle)comboBoxShapesStyle.SelectedIndex;

			// Connectors
			doc.Links.DefaultLineProps.FromConnector.Style = 
				(ConnectorStyle)comboBoxFromConnectorStyle.SelectedIndex;
			doc.Links.DefaultLineProps.ToConnector.Style = 
				(ConnectorStyle)comboBoxToConnectorStyle.SelectedIndex;

			// Diagram settings
			template.m_NodeSize.Width = (float) numericUpDownWidth.Value;
			template.m_NodeSize.Height = (float) numericUpDownHeight.Value;

			template.m_Spacing.Width = (float) numericUpDownHorizontal.Value;
			template.m_Spacing.Height = (float) numericUpDownVertical.Value;

			template.m_bClearCurruntDiagram = checkBoxClear.Checked;
		}

		/// <summary>
		/// Outside preview, only the template is updated and no other page is asked to redraw.
		/// </summary>
		internal override void UpdateDiagram()
		{
			if(!m_bPreview)
			{
				ZenlaRenTemplateBase template = ((NPageDiagramSelect)m_WizardForm.SelectTemplatePage.Controls[0]).m_DiagramTemplate;
				UpdateSettings(template);
				return;
			}
			UpdateDiagramFromPage();
		}

		private void NPageCommonSettings_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Every control on the page calls UpdateDiagram, so each edit re-applies all the settings
		/// at once.
		/// </summary>
		private void comboBoxShapesStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void comboBoxFromConnectorStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void comboBoxToConnectorStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void numericUpDownHorizontal_ValueChanged_1(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void numericUpDownVertical_ValueChanged_1(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

        private void numericUpDownWidth_ValueChanged_1(object sender, EventArgs e)
        {
            UpdateDiagram();
        }
        private void numericUpDownHeight_ValueChanged_1(object sender, EventArgs e)
        {
            UpdateDiagram();
        }
        /// <summary>
        /// Each change to the text, down to a single keystroke, re-applies the settings.
        /// </summary>
        private void textBoxShapesText_TextChanged(object sender, EventArgs e)
        {
            UpdateDiagram();
        }
	}
}
