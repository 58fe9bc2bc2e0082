/*
 * Two wizard option pages turn control values into template settings, one for a tree template and
 * one for a graph template. Each page pushes its values into a template of the matching type
 * through UpdateSettings and ignores templates of any other type, while its change handlers call
 * UpdateDiagram. The tree page keeps its node count under a cap: its two spin-box handlers roll
 * values back, and they share a one-shot flag so that the rollback does not re-enter them. The
 * graph page stacks circle, triangle and rectangle settings on tabs. It chooses the tab with
 * UpdateControls, and it picks the node-count formula from the sub-template index held by the
 * diagram-select page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZenlaRen.Diagram;
using ZenlaRen.Diagram.Shapes;
using ZenlaRen.Diagram.Format;
using ZenlaRen.Diagram.Templates;

namespace ZenlaRen.Diagram.Wizard
{
	#region NPageTreeOptions

	/// <summary>
	/// Options page for tree templates: levels, branch items per node, layout orientation and link
	/// text.
	/// </summary>
	[ToolboxItem(false)]
	internal class NPageTreeOptions : NPageOptionsBase
	{
		#region Member Variables

		/// <summary>
		/// Set just before each programmatic rollback and cleared by the handler that the rollback
		/// raises. Both spin-box handlers read and write it.
		/// </summary>
		private bool m_bReturn;
		/// <summary>
		/// Last computed node count, which is the value shown in labelTotalShapes.
		/// </summary>
		private int m_TotalShapeCount;
		// cap of the tree's node count: as many nodes as the largest grid the graph page allows (20 x 20)
		internal int m_MaxShapeCount = 20 * 20;
		
		#endregion

		#region UI Class Members
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown numericUpDownLevels;
		private System.Windows.Forms.NumericUpDown numericUpDownBranchItems;
		private System.Windows.Forms.TextBox textBoxTextProps;
		private System.Windows.Forms.Label labelTotalShapes;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboBoxOrientation;
		#endregion
		
		#region Constructors
		public NPageTreeOptions(ZenlaRenWizardForm form)
			:base(form) 
		{
			// Must start false, or the first real ValueChanged would be swallowed as if it were a
			// rollback.
			m_bReturn = false;

			// The designer starts Levels at 2 and Branch Items at 1, and the assignments below
			// replace those values.
			InitializeComponent();

			// Branch Items is set before Levels. Both handlers already compute the total with the
			// cap, so each intermediate pair must stay within the maximum.
			numericUpDownBranchItems.Value = 2;
			numericUpDownLevels.Value = 3;
			// The label is filled directly because the starting values may not raise ValueChanged,
			// and the page would then show no total.
			m_TotalShapeCount = NTreeTemplate.CalculateTotalShapesCount((int)numericUpDownLevels.Value, (int)numericUpDownBranchItems.Value);
			labelTotalShapes.Text = m_TotalShapeCount.ToString();
			// Index 0 is "Top To Bottom", the first item, which UpdateSettings casts to the first
			// LayoutOrientation value.
			comboBoxOrientation.SelectedIndex = 0;


		}
		#endregion
		
		#region Methods

		/// <summary>
		/// Disposes the components container if one exists, then lets the base class release the
		/// page and its child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.numericUpDownLevels = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownBranchItems = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxTextProps = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxOrientation = new System.Windows.Forms.ComboBox();
			this.labelTotalShapes = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLevels)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownBranchItems)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(29, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Levels:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(-3, 47);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Branch Items:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownLevels
			// 
			this.numericUpDownLevels.Location = new System.Drawing.Point(80, 16);
			this.numericUpDownLevels.Maximum = new System.Decimal(new int[] {
																							20,
																							0,
																							0,
																							0});
			this.numericUpDownLevels.Minimum = new System.Decimal(new int[] {
																							2,
																							0,
																							0,
																							0});
			this.numericUpDownLevels.Name = "numericUpDownLevels";
			this.numericUpDownLevels.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownLevels.TabIndex = 1;
			this.numericUpDownLevels.Value = new System.Decimal(new int[] {
																						  2,
																						  0,
																						  0,
																						  0});
			this.numericUpDownLevels.ValueChanged += new System.EventHandler(this.numericUpDownLevels_ValueChanged);
			// 
			// numericUpDownBranchItems
			// 
			this.numericUpDownBranchItems.Location = new System.Drawing.Point(80, 45);
			this.numericUpDownBranchItems.Maximum = new System.Decimal(new int[] {
																								 20,
																								 0,
																								 0,
																								 0});
			this.numericUpDownBranchItems.Minimum = new System.Decimal(new int[] {
																								 1,
																								 0,
																								 0,
																								 0});
			this.numericUpDownBranchItems.Name = "numericUpDownBranchItems";
			this.numericUpDownBranchItems.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownBranchItems.TabIndex = 3;
			this.numericUpDownBranchItems.Value = new System.Decimal(new int[] {
																							   1,
																							   0,
																							   0,
																							   0});
			this.numericUpDownBranchItems.ValueChanged += new System.EventHandler(this.numericUpDownBranchItems_ValueChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(13, 104);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(64, 16);
			this.label6.TabIndex = 6;
			this.label6.Text = "Links Text:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxTextProps
			// 
			this.textBoxTextProps.Location = new System.Drawing.Point(80, 104);
			this.textBoxTextProps.Multiline = true;
			this.textBoxTextProps.Name = "textBoxTextProps";
			this.textBoxTextProps.Size = new System.Drawing.Size(184, 80);
			this.textBoxTextProps.TabIndex = 7;
			this.textBoxTextProps.Text = "";
			this.textBoxTextProps.TextChanged += new System.EventHandler(this.textBoxTextProps_TextChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(5, 76);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Orientation:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxOrientation
			// 
			this.comboBoxOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxOrientation.Items.AddRange(new object[] {
																			 "Top To Bottom",
																			 "Bottom To Top",
																			 "Left  To Right",
																			 "Right To Left"});
			this.comboBoxOrientation.Location = new System.Drawing.Point(80, 74);
			this.comboBoxOrientation.Name = "comboBoxOrientation";
			this.comboBoxOrientation.Size = new System.Drawing.Size(112, 21);
			this.comboBoxOrientation.TabIndex = 5;
			this.comboBoxOrientation.SelectedIndexChanged += new System.EventHandler(this.comboBoxOrientation_SelectedIndexChanged);
			// 
			// labelTotalShapes
			// 
			this.labelTotalShapes.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelTotalShapes.Location = new System.Drawing.Point(112, 288);
			this.labelTotalShapes.Name = "labelTotalShapes";
			this.labelTotalShapes.Size = new System.Drawing.Size(88, 16);
			this.labelTotalShapes.TabIndex = 9;
			this.labelTotalShapes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 288);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 16);
			this.label4.TabIndex = 8;
			this.label4.Text = "Total Nodes Count:";
			// 
			// NPageTreeOptions
			// 
			this.Controls.Add(this.labelTotalShapes);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.comboBoxOrientation);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxTextProps);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.numericUpDownBranchItems);
			this.Controls.Add(this.numericUpDownLevels);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "NPageTreeOptions";
			this.Load += new System.EventHandler(this.NPageTreeOptions_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLevels)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownBranchItems)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies the page's current values into a tree template.
		/// </summary>
		internal override void UpdateSettings(ZenlaRenTemplateBase template) 
		{
			// Templates of other types are ignored, so this page writes only tree settings.
			if(!(template is NTreeTemplate))
			{
				return;
			}

			NTreeTemplate Template = (NTreeTemplate)template;

			// These values are already within the node cap, because the ValueChanged handlers roll
			// back any pair that exceeds it.
			Template.m_nLevels = (int)numericUpDownLevels.Value;
			Template.m_nBranchItems = (int)numericUpDownBranchItems.Value;
			// Combo items are listed in the same order as the LayoutOrientation values, and the
			// cast depends on that order.
			Template.m_LayoutOrientation 	= (LayoutOrientation)comboBoxOrientation.SelectedIndex;
			Template.m_sLinkText			= textBoxTextProps.Text;
		}
		#endregion

		#region Private Methods

		private void NPageTreeOptions_Load(object sender, EventArgs e)
		{
			
		}

		/// <summary>
		/// Recomputes the node count after Levels changes and enforces the cap by lowering Levels,
		/// not Branch Items.
		/// </summary>
		private void numericUpDownLevels_ValueChanged(object sender, System.EventArgs e)
		{
			// Re-entry guard: a ValueChanged raised by the rollback below is swallowed once, and
			// the flag is cleared so the next real change is handled.
			if (m_bReturn)
			{
				m_bReturn = false;
				return;
			}

			m_TotalShapeCount = NTreeTemplate.CalculateTotalShapesCount((int)numericUpDownLevels.Value, (int)numericUpDownBranchItems.Value);
			// Past the cap, roll Levels back one step at a time until the count fits. Each
			// assignment raises this handler again, which the flag set first turns into a no-op.
			// The label and diagram then show the reduced count.
			while (m_TotalShapeCount > m_MaxShapeCount)
			{
				m_bReturn = true;
				numericUpDownLevels.Value--;
				m_TotalShapeCount = NTreeTemplate.CalculateTotalShapesCount((int)numericUpDownLevels.Value, (int)numericUpDownBranchItems.Value);
			}
			
			// Updated only after the loop, so the label never shows a count that is over the cap.
			labelTotalShapes.Text = m_TotalShapeCount.ToString();
			// Runs once for each user change, after the count is final; the swallowed re-entries
			// never reach it.
			UpdateDiagram();
		}

		/// <summary>
		/// Recomputes the node count after Branch Items changes and enforces the cap by lowering
		/// Branch Items, leaving Levels as it is.
		/// </summary>
		private void numericUpDownBranchItems_ValueChanged(object sender, System.EventArgs e)
		{
			// Same one-shot guard as the Levels handler, so the rollback assignment below doesn't
			// recompute or recurse.
			if (m_bReturn)
			{
				m_bReturn = false;
				return;
			}

			m_TotalShapeCount = NTreeTemplate.CalculateTotalShapesCount((int)numericUpDownLevels.Value, (int)numericUpDownBranchItems.Value);
			// Past the cap, roll Branch Items back one step at a time until the count fits. The
			// flag must be set before each assignment, because the assignment fires this handler
			// again synchronously.
			while (m_TotalShapeCount > m_MaxShapeCount)
			{
				m_bReturn = true;
				numericUpDownBranchItems.Value--;
				m_TotalShapeCount = NTreeTemplate.CalculateTotalShapesCount((int)numericUpDownLevels.Value, (int)numericUpDownBranchItems.Value);
			}
			
			
			// Shows the count that remains after any rollback.
			labelTotalShapes.Text = m_TotalShapeCount.ToString();
			UpdateDiagram();
		}

		private void numericUpDownHorizontal_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void numericUpDownVertical_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void comboBoxLinkStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void comboBoxOrientation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		/// <summary>
		/// TextChanged fires on every edit, so the preview refreshes character by character.
		/// </summary>
		private void textBoxTextProps_TextChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}	

		#endregion
	}
	#endregion

	/// <summary>
	/// Options page for graph templates. The tab control sits 24 pixels above the page, so its tab
	/// buttons are mostly out of view and the tab is chosen in code by UpdateControls.
	/// </summary>
	[ToolboxItem(false)]
	internal class NPageGraphOptions : NPageOptionsBase
	{
		#region UI Class Members
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label labelNodesCount;
		private System.Windows.Forms.NumericUpDown numericUpDownNodesCount;
		private System.Windows.Forms.Label labelApproximate;
		private System.Windows.Forms.NumericUpDown numericUpDownColumns;
		private System.Windows.Forms.Label labelColumns;
		private System.Windows.Forms.Label labelTotalShapes;
		private System.Windows.Forms.Label label7;
		
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageCircle;
		private System.Windows.Forms.TabPage tabPageRectangle;
		private System.Windows.Forms.TabPage tabPageTriangle;
		private System.Windows.Forms.Label labelLevels;
		private System.Windows.Forms.NumericUpDown numericUpDownLevels;
		private System.Windows.Forms.NumericUpDown numericUpDownRows;
		private System.Windows.Forms.Label labelRows;
		private System.Windows.Forms.CheckBox checkBoxRectConnected;
		private System.Windows.Forms.CheckBox checkBoxTriangleConnected;
		private ZenlaRen.UIControls.NMeasurementNumericUpDown numericUpDownApproximate;
		#endregion
		
		#region Constructors
		/// <summary>
		/// InitNumericUpDownControls must run after InitializeComponent, because it overwrites the
		/// designer's radius of 50 with the converted value.
		/// </summary>
		public NPageGraphOptions(ZenlaRenWizardForm form)
			:base(form) 
		{
			InitializeComponent();
			InitNumericUpDownControls();
		}
		#endregion
		#region Methods
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.labelNodesCount = new System.Windows.Forms.Label();
			this.numericUpDownNodesCount = new System.Windows.Forms.NumericUpDown();
			this.labelApproximate = new System.Windows.Forms.Label();
			this.numericUpDownColumns = new System.Windows.Forms.NumericUpDown();
			this.labelColumns = new System.Windows.Forms.Label();
			this.labelTotalShapes = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageCircle = new System.Windows.Forms.TabPage();
			this.numericUpDownApproximate = new ZenlaRen.UIControls.NMeasurementNumericUpDown();
			this.tabPageTriangle = new System.Windows.Forms.TabPage();
			this.checkBoxTriangleConnected = new System.Windows.Forms.CheckBox();
			this.labelLevels = new System.Windows.Forms.Label();
			this.numericUpDownLevels = new System.Windows.Forms.NumericUpDown();
			this.tabPageRectangle = new System.Windows.Forms.TabPage();
			this.checkBoxRectConnected = new System.Windows.Forms.CheckBox();
			this.numericUpDownRows = new System.Windows.Forms.NumericUpDown();
			this.labelRows = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNodesCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownColumns)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabPageCircle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownApproximate)).BeginInit();
			this.tabPageTriangle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLevels)).BeginInit();
			this.tabPageRectangle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).BeginInit();
			this.SuspendLayout();
			// 
			// labelNodesCount
			// 
			this.labelNodesCount.Location = new System.Drawing.Point(8, 18);
			this.labelNodesCount.Name = "labelNodesCount";
			this.labelNodesCount.Size = new System.Drawing.Size(152, 16);
			this.labelNodesCount.TabIndex = 0;
			this.labelNodesCount.Text = "Nodes on the Circumference:";
			this.labelNodesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownNodesCount
			// 
			this.numericUpDownNodesCount.Location = new System.Drawing.Point(160, 16);
			this.numericUpDownNodesCount.Maximum = new System.Decimal(new int[] {
																							20,
																							0,
																							0,
																							0});
			this.numericUpDownNodesCount.Minimum = new System.Decimal(new int[] {
																							3,
																							0,
																							0,
																							0});
			this.numericUpDownNodesCount.Name = "numericUpDownNodesCount";
			this.numericUpDownNodesCount.Size = new System.Drawing.Size(72, 20);
			this.numericUpDownNodesCount.TabIndex = 1;
			this.numericUpDownNodesCount.Value = new System.Decimal(new int[] {
																						   6,
																						   0,
																						   0,
																						   0});
			this.numericUpDownNodesCount.ValueChanged += new System.EventHandler(this.numericUpDownNodesCount_ValueChanged);
			// 
			// labelApproximate
			// 
			this.labelApproximate.Location = new System.Drawing.Point(96, 45);
			this.labelApproximate.Name = "labelApproximate";
			this.labelApproximate.Size = new System.Drawing.Size(56, 16);
			this.labelApproximate.TabIndex = 2;
			this.labelApproximate.Text = "Radius:";
			this.labelApproximate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownColumns
			// 
			this.numericUpDownColumns.Location = new System.Drawing.Point(72, 16);
			this.numericUpDownColumns.Maximum = new System.Decimal(new int[] {
																						 20,
																						 0,
																						 0,
																						 0});
			this.numericUpDownColumns.Minimum = new System.Decimal(new int[] {
																						 1,
																						 0,
																						 0,
																						 0});
			this.numericUpDownColumns.Name = "numericUpDownColumns";
			this.numericUpDownColumns.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownColumns.TabIndex = 1;
			this.numericUpDownColumns.Value = new System.Decimal(new int[] {
																					   5,
																					   0,
																					   0,
																					   0});
			this.numericUpDownColumns.ValueChanged += new System.EventHandler(this.numericUpDownColumns_ValueChanged);
			// 
			// labelColumns
			// 
			this.labelColumns.Location = new System.Drawing.Point(8, 16);
			this.labelColumns.Name = "labelColumns";
			this.labelColumns.Size = new System.Drawing.Size(56, 20);
			this.labelColumns.TabIndex = 0;
			this.labelColumns.Text = "&Columns:";
			this.labelColumns.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelTotalShapes
			// 
			this.labelTotalShapes.Location = new System.Drawing.Point(112, 288);
			this.labelTotalShapes.Name = "labelTotalShapes";
			this.labelTotalShapes.Size = new System.Drawing.Size(88, 16);
			this.labelTotalShapes.TabIndex = 25;
			this.labelTotalShapes.Tag = "";
			this.labelTotalShapes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 288);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 16);
			this.label7.TabIndex = 24;
			this.label7.Text = "Total Nodes Count:";
			// 
			// tabControl1
			// 
			this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.tabControl1.Controls.Add(this.tabPageCircle);
			this.tabControl1.Controls.Add(this.tabPageTriangle);
			this.tabControl1.Controls.Add(this.tabPageRectangle);
			this.tabControl1.Location = new System.Drawing.Point(0, -24);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(368, 304);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPageCircle
			// 
			this.tabPageCircle.Controls.Add(this.numericUpDownApproximate);
			this.tabPageCircle.Controls.Add(this.numericUpDownNodesCount);
			this.tabPageCircle.Controls.Add(this.labelNodesCount);
			this.tabPageCircle.Controls.Add(this.labelApproximate);
			this.tabPageCircle.Location = new System.Drawing.Point(4, 25);
			this.tabPageCircle.Name = "tabPageCircle";
			this.tabPageCircle.Size = new System.Drawing.Size(360, 275);
			this.tabPageCircle.TabIndex = 0;
			this.tabPageCircle.Text = "Circle";
			// 
			// numericUpDownApproximate
			// 
			this.numericUpDownApproximate.Location = new System.Drawing.Point(160, 43);
			this.numericUpDownApproximate.Maximum = new System.Decimal(new int[] {
																							 10000,
																							 0,
																							 0,
																							 0});
			this.numericUpDownApproximate.Name = "numericUpDownApproximate";
			this.numericUpDownApproximate.Size = new System.Drawing.Size(72, 20);
			this.numericUpDownApproximate.TabIndex = 4;
			this.numericUpDownApproximate.Value = new System.Decimal(new int[] {
																						   50,
																						   0,
																						   0,
																						   0});
			this.numericUpDownApproximate.ValueChanged += new System.EventHandler(this.numericUpDownApproximate_ValueChanged);
			// 
			// tabPageTriangle
			// 
			this.tabPageTriangle.Controls.Add(this.checkBoxTriangleConnected);
			this.tabPageTriangle.Controls.Add(this.labelLevels);
			this.tabPageTriangle.Controls.Add(this.numericUpDownLevels);
			this.tabPageTriangle.Location = new System.Drawing.Point(4, 25);
			this.tabPageTriangle.Name = "tabPageTriangle";
			this.tabPageTriangle.Size = new System.Drawing.Size(360, 275);
			this.tabPageTriangle.TabIndex = 2;
			this.tabPageTriangle.Text = "Triangle";
			// 
			// checkBoxTriangleConnected
			// 
			this.checkBoxTriangleConnected.Checked = true;
			this.checkBoxTriangleConnected.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxTriangleConnected.Location = new System.Drawing.Point(8, 72);
			this.checkBoxTriangleConnected.Name = "checkBoxTriangleConnected";
			this.checkBoxTriangleConnected.Size = new System.Drawing.Size(112, 20);
			this.checkBoxTriangleConnected.TabIndex = 30;
			this.checkBoxTriangleConnected.Text = "&Connect Nodes";
			this.checkBoxTriangleConnected.CheckedChanged += new System.EventHandler(this.checkBoxTriangleConnected_CheckedChanged);
			// 
			// labelLevels
			// 
			this.labelLevels.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.labelLevels.Location = new System.Drawing.Point(8, 16);
			this.labelLevels.Name = "labelLevels";
			this.labelLevels.Size = new System.Drawing.Size(40, 20);
			this.labelLevels.TabIndex = 28;
			this.labelLevels.Text = "&Levels:";
			this.labelLevels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownLevels
			// 
			this.numericUpDownLevels.Location = new System.Drawing.Point(56, 16);
			this.numericUpDownLevels.Maximum = new System.Decimal(new int[] {
																						20,
																						0,
																						0,
																						0});
			this.numericUpDownLevels.Minimum = new System.Decimal(new int[] {
																						1,
																						0,
																						0,
																						0});
			this.numericUpDownLevels.Name = "numericUpDownLevels";
			this.numericUpDownLevels.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownLevels.TabIndex = 29;
			this.numericUpDownLevels.Value = new System.Decimal(new int[] {
																					  5,
																					  0,
																					  0,
																					  0});
			this.numericUpDownLevels.ValueChanged += new System.EventHandler(this.numericUpDownLevels_ValueChanged_1);
			// 
			// tabPageRectangle
			// 
			this.tabPageRectangle.Controls.Add(this.checkBoxRectConnected);
			this.tabPageRectangle.Controls.Add(this.numericUpDownRows);
			this.tabPageRectangle.Controls.Add(this.labelRows);
			this.tabPageRectangle.Controls.Add(this.numericUpDownColumns);
			this.tabPageRectangle.Controls.Add(this.labelColumns);
			this.tabPageRectangle.Location = new System.Drawing.Point(4, 25);
			this.tabPageRectangle.Name = "tabPageRectangle";
			this.tabPageRectangle.Size = new System.Drawing.Size(360, 275);
			this.tabPageRectangle.TabIndex = 1;
			this.tabPageRectangle.Text = "Rectangle";
			// 
			// checkBoxRectConnected
			// 
			this.checkBoxRectConnected.Checked = true;
			this.checkBoxRectConnected.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxRectConnected.Location = new System.Drawing.Point(16, 96);
			this.checkBoxRectConnected.Name = "checkBoxRectConnected";
			this.checkBoxRectConnected.Size = new System.Drawing.Size(112, 20);
			this.checkBoxRectConnected.TabIndex = 4;
			this.checkBoxRectConnected.Text = "C&onnect Nodes";
			this.checkBoxRectConnected.CheckedChanged += new System.EventHandler(this.checkBoxRectConnected_CheckedChanged);
			// 
			// numericUpDownRows
			// 
			this.numericUpDownRows.Location = new System.Drawing.Point(72, 48);
			this.numericUpDownRows.Maximum = new System.Decimal(new int[] {
																						 20,
																						 0,
																						 0,
																						 0});
			this.numericUpDownRows.Minimum = new System.Decimal(new int[] {
																						 1,
																						 0,
																						 0,
																						 0});
			this.numericUpDownRows.Name = "numericUpDownRows";
			this.numericUpDownRows.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownRows.TabIndex = 3;
			this.numericUpDownRows.Value = new System.Decimal(new int[] {
																					4,
																					0,
																					0,
																					0});
			this.numericUpDownRows.ValueChanged += new System.EventHandler(this.numericUpDownRows_ValueChanged_1);
			// 
			// labelRows
			// 
			this.labelRows.Location = new System.Drawing.Point(24, 48);
			this.labelRows.Name = "labelRows";
			this.labelRows.Size = new System.Drawing.Size(40, 20);
			this.labelRows.TabIndex = 2;
			this.labelRows.Text = "&Rows:";
			this.labelRows.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// NPageGraphOptions
			// 
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.labelTotalShapes);
			this.Controls.Add(this.label7);
			this.Name = "NPageGraphOptions";
			this.Load += new System.EventHandler(this.NPageGraphOptions_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNodesCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownColumns)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabPageCircle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownApproximate)).EndInit();
			this.tabPageTriangle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLevels)).EndInit();
			this.tabPageRectangle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Initial measurement unit
		
		public void InitNumericUpDownControls()
		{
			// The unit goes on the radius box before the value, so the box shows the converted
			// radius in that unit.
			numericUpDownApproximate.MeasurementUnit = m_WizardForm.m_curMeasurementUnit;
				
			ZenlaRen.Utility.NMeasureUnitConverter converter = 
				m_WizardForm.m_RealControl.m_Manager.m_UnitConverter;
 
			// The shared converter is switched to the diagram-to-current-unit pair only for this
			// calculation. Each store must be matched by a restore, or other users of the
			// manager's converter see the wrong conversion.
			converter.StoreConvertion();
			converter.SetConvertion(ZenlaRen.Utility.MeasurementUnit.DiagramUnit, m_WizardForm.m_curMeasurementUnit);
 
			float x, y, z, t;
			// Scale factors from diagram units to the current unit along each axis, read while the
			// temporary conversion is active.
			x = converter.GetScaleX();
			y = converter.GetScaleY();
			z = x * x + y * y;
			// Root mean square of the X and Y scales gives one factor for a radius that isn't tied
			// to either axis. Example: scales 1 and 2 give sqrt((1+4)/2) ≈ 1.58, so a radius of 50
			// becomes about 79.
			t = (float)Math.Sqrt((double)(z / 2.0f));
 
			// The default radius is 50 diagram units, shown in the wizard's current measurement
			// unit.
			numericUpDownApproximate.Value = (decimal)(50.0f * t);

			converter.RestoreConvertion();
		}
		#endregion
		/// <summary>
		/// Reads the sub-template index again on each call, so the result follows whichever
		/// template is currently selected.
		/// </summary>
		private int CalculateTotalShapes()
		{
			// Assumes the first child of the template-select page is an NPageDiagramSelect;
			// otherwise the cast throws.
			NPageDiagramSelect m_PageDiagramSelect = (NPageDiagramSelect)m_WizardForm.SelectTemplatePage.Controls[0];
			
			int m_TotalShapes = 0;
			int index = m_PageDiagramSelect.m_iSubIndex;
			// The sub-template index chooses the formula. 3 gives a rows × columns grid, 1 gives
			// the circumference nodes plus one, 4 gives a triangle with 1+2+…+L nodes, and any
			// other index gives the circumference nodes alone.
			if(index==3)
				m_TotalShapes = (int)numericUpDownColumns.Value * (int)numericUpDownRows.Value;
			else if (index == 1)
				m_TotalShapes = (int)numericUpDownNodesCount.Value + 1;
			else if (index == 4)
			{
				int L = (int)numericUpDownLevels.Value;
				// Triangular number. For example, L = 5 gives 6*5/2 = 15 nodes.
				m_TotalShapes = (1+L)*L/2;
			}
			else
				m_TotalShapes = (int)numericUpDownNodesCount.Value;

			return m_TotalShapes;
		}

		// Translate the settings on the page to the parameters for creating the graph
		internal override void UpdateSettings(ZenlaRenTemplateBase template) 
		{ 
			// Returning early for other template types also skips the total-label refresh at the
			// end.
			if(!(template is NGraphTemplate))
			{
				return;
			}

			NGraphTemplate Template = (NGraphTemplate)template;


			// Values from every tab are copied, whichever tab is showing; the template receives
			// all of them.
			Template.m_nNodeCount 	= (int)numericUpDownNodesCount.Value;
			Template.m_fRadius 		= (float)numericUpDownApproximate.Value;
			Template.m_nRows 		= (int)numericUpDownRows.Value;
			Template.m_nColumns 	= (int)numericUpDownColumns.Value;
			Template.m_nLevels		= (int)numericUpDownLevels.Value;
			Template.m_bRectConnected = checkBoxRectConnected.Checked;
			Template.m_bTriangleConnected = checkBoxTriangleConnected.Checked;

			// The total label is refreshed only here, when settings are pushed to the template,
			// and not in the value-changed handlers.
			labelTotalShapes.Text = CalculateTotalShapes().ToString();
		}
		/// <summary>
		/// Switching tabs here raises no handler on this page, so this call does not refresh the
		/// diagram.
		/// </summary>
		internal override void UpdateControls(int index)
		{
			// Tab order is Circle, Triangle, Rectangle, so grid sub-template 3 maps to tab 2,
			// triangle 4 maps to tab 1, and every other index maps to the circle tab.
			if(index == 3)
				tabControl1.SelectedIndex = 2;
			else if (index == 4)
				tabControl1.SelectedIndex = 1;			
			else
				tabControl1.SelectedIndex = 0;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Graph handlers only refresh the diagram and apply no cap, because each spin box's range
		/// bounds the count: at most 20 × 20 = 400 grid nodes, 21 circle nodes, or 210 triangle
		/// nodes at 20 levels.
		/// </summary>
		private void numericUpDownNodesCount_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}


		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void numericUpDownColumns_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void numericUpDownLevels_ValueChanged_1(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}
		private void numericUpDownRows_ValueChanged_1(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void NPageGraphOptions_Load(object sender, System.EventArgs e)
		{
		
		}

		private void checkBoxRectConnected_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void checkBoxTriangleConnected_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		/// <summary>
		/// The radius is held in the wizard's current unit, so this fires both for user edits and
		/// when InitNumericUpDownControls sets the converted default.
		/// </summary>
		private void numericUpDownApproximate_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}
		#endregion
	}
}
