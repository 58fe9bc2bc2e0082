namespace ZenlaRen.Diagram.Wizard
{
	/// <summary>
	/// Settings page of the wizard for the organization chart templates.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal class NPageOrganizationChartOptions : NPageOptionsBase
	{
		#region Private Members

		/// <summary>
		/// Table with one row per level of the chart
		/// </summary>
		private System.Data.DataTable m_DataTable;

		/// <summary>
		/// Number of levels currently held in the table
		/// </summary>
		private int m_CurrentLevelsCount;

		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DataGrid DataGrid;
		private System.Windows.Forms.NumericUpDown numericUpDownLevels;
		private System.Windows.Forms.NumericUpDown numericUpDownCountOfNodes;
		private System.Windows.Forms.Label labelParentAlign;
		private System.Windows.Forms.ComboBox comboBoxParentAlign;
		private System.Windows.Forms.Label labelParentOrigin;
		private System.Windows.Forms.ComboBox comboBoxParentOrigin;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageVariable;
		private System.Windows.Forms.TabPage tabPageWithParent;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabPage tabPageHorizontal;
		private System.Windows.Forms.TabPage tabPageVertical;
		private System.Windows.Forms.ComboBox comboBoxLinkOrigin;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TabControl tabControlLinkOrigin;
		private System.Windows.Forms.Label labelTotalShapes;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="form">The parent form (wizard)</param>
		public NPageOrganizationChartOptions(ZenlaRenWizardForm form):base(form)
		{
			InitializeComponent();

			m_CurrentLevelsCount = 0;
			InitializeDataTable();
			InitialOrgChart();

			ZenlaRen.Utility.NSystem.FillComboFromEnum(comboBoxParentAlign, ZenlaRen.Diagram.Format.ParentAlign.Center, typeof(ZenlaRen.Diagram.Format.ParentAlign), true);
			ZenlaRen.Utility.NSystem.FillComboFromEnum(comboBoxParentOrigin, ZenlaRen.Diagram.Format.ParentOrigin.Center, typeof(ZenlaRen.Diagram.Format.ParentOrigin), true);
			comboBoxLinkOrigin.SelectedIndex = 0;
		}
		#endregion

		/// <summary>
		/// Release the resources used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Private Methods

		/// <summary>
		/// Required method for support of designer. It does not changed by the user code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.DataGrid = new System.Windows.Forms.DataGrid();
			this.label4 = new System.Windows.Forms.Label();
			this.numericUpDownLevels = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownCountOfNodes = new System.Windows.Forms.NumericUpDown();
			this.labelParentAlign = new System.Windows.Forms.Label();
			this.comboBoxParentAlign = new System.Windows.Forms.ComboBox();
			this.labelParentOrigin = new System.Windows.Forms.Label();
			this.comboBoxParentOrigin = new System.Windows.Forms.ComboBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageVariable = new System.Windows.Forms.TabPage();
			this.tabPageWithParent = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.labelTotalShapes = new System.Windows.Forms.Label();
			this.tabPageHorizontal = new System.Windows.Forms.TabPage();
			this.tabPageVertical = new System.Windows.Forms.TabPage();
			this.comboBoxLinkOrigin = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tabControlLinkOrigin = new System.Windows.Forms.TabControl();
			((System.ComponentModel.ISupportInitialize)(this.DataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLevels)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCountOfNodes)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabPageVariable.SuspendLayout();
			this.tabPageWithParent.SuspendLayout();
			this.tabPageVertical.SuspendLayout();
			this.tabControlLinkOrigin.SuspendLayout();
			this.SuspendLayout();
			// 
			// DataGrid
			// 
			this.DataGrid.BackgroundColor = System.Drawing.Color.DarkGray;
			this.DataGrid.CaptionVisible = false;
			this.DataGrid.DataMember = "";
			this.DataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.DataGrid.Location = new System.Drawing.Point(8, 45);
			this.DataGrid.Name = "DataGrid";
			this.DataGrid.PreferredColumnWidth = 100;
			this.DataGrid.RowHeadersVisible = false;
			this.DataGrid.Size = new System.Drawing.Size(331, 225);
			this.DataGrid.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 20);
			this.label4.TabIndex = 0;
			this.label4.Text = "Levels:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// numericUpDownLevels
			// 
			this.numericUpDownLevels.Location = new System.Drawing.Point(56, 16);
			this.numericUpDownLevels.Maximum = new decimal(new int[] {
						50,
						0,
						0,
						0});
			this.numericUpDownLevels.Name = "numericUpDownLevels";
			this.numericUpDownLevels.Size = new System.Drawing.Size(64, 20);
			this.numericUpDownLevels.TabIndex = 1;
			this.numericUpDownLevels.Value = new decimal(new int[] {
						4,
						0,
						0,
						0});
			this.numericUpDownLevels.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "Children Nodes:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownCountOfNodes
			// 
			this.numericUpDownCountOfNodes.Location = new System.Drawing.Point(120, 26);
			this.numericUpDownCountOfNodes.Maximum = new decimal(new int[] {
						20,
						0,
						0,
						0});
			this.numericUpDownCountOfNodes.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.numericUpDownCountOfNodes.Name = "numericUpDownCountOfNodes";
			this.numericUpDownCountOfNodes.Size = new System.Drawing.Size(56, 20);
			this.numericUpDownCountOfNodes.TabIndex = 1;
			this.numericUpDownCountOfNodes.Value = new decimal(new int[] {
						4,
						0,
						0,
						0});
			this.numericUpDownCountOfNodes.ValueChanged += new System.EventHandler(this.numericUpDownCountOfNodes_ValueChanged);
			// 
			// labelParentAlign
			// 
			this.labelParentAlign.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.labelParentAlign.Location = new System.Drawing.Point(24, 88);
			this.labelParentAlign.Name = "labelParentAlign";
			this.labelParentAlign.Size = new System.Drawing.Size(96, 18);
			this.labelParentAlign.TabIndex = 4;
			this.labelParentAlign.Text = "Parent Align:";
			this.labelParentAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxParentAlign
			// 
			this.comboBoxParentAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxParentAlign.Location = new System.Drawing.Point(120, 87);
			this.comboBoxParentAlign.Name = "comboBoxParentAlign";
			this.comboBoxParentAlign.Size = new System.Drawing.Size(72, 21);
			this.comboBoxParentAlign.TabIndex = 5;
			this.comboBoxParentAlign.SelectedIndexChanged += new System.EventHandler(this.comboBoxParentAlign_SelectedIndexChanged);
			// 
			// labelParentOrigin
			// 
			this.labelParentOrigin.Location = new System.Drawing.Point(24, 57);
			this.labelParentOrigin.Name = "labelParentOrigin";
			this.labelParentOrigin.Size = new System.Drawing.Size(96, 18);
			this.labelParentOrigin.TabIndex = 2;
			this.labelParentOrigin.Text = "Parent Origin:";
			this.labelParentOrigin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxParentOrigin
			// 
			this.comboBoxParentOrigin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxParentOrigin.Location = new System.Drawing.Point(120, 56);
			this.comboBoxParentOrigin.Name = "comboBoxParentOrigin";
			this.comboBoxParentOrigin.Size = new System.Drawing.Size(72, 21);
			this.comboBoxParentOrigin.TabIndex = 3;
			this.comboBoxParentOrigin.SelectedIndexChanged += new System.EventHandler(this.comboBoxParentOrigin_SelectedIndexChanged);
			// 
			// tabControl1
			// 
			this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.tabControl1.Controls.Add(this.tabPageVariable);
			this.tabControl1.Controls.Add(this.tabPageWithParent);
			this.tabControl1.Location = new System.Drawing.Point(-1, -25);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(364, 304);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPageVariable
			// 
			this.tabPageVariable.Controls.Add(this.label4);
			this.tabPageVariable.Controls.Add(this.DataGrid);
			this.tabPageVariable.Controls.Add(this.numericUpDownLevels);
			this.tabPageVariable.DockPadding.Bottom = 5;
			this.tabPageVariable.DockPadding.Left = 8;
			this.tabPageVariable.DockPadding.Right = 5;
			this.tabPageVariable.DockPadding.Top = 5;
			this.tabPageVariable.Location = new System.Drawing.Point(4, 25);
			this.tabPageVariable.Name = "tabPageVariable";
			this.tabPageVariable.Size = new System.Drawing.Size(356, 275);
			this.tabPageVariable.TabIndex = 0;
			this.tabPageVariable.Text = "Variable";
			// 
			// tabPageWithParent
			// 
			this.tabPageWithParent.Controls.Add(this.comboBoxParentAlign);
			this.tabPageWithParent.Controls.Add(this.labelParentOrigin);
			this.tabPageWithParent.Controls.Add(this.comboBoxParentOrigin);
			this.tabPageWithParent.Controls.Add(this.tabControlLinkOrigin);
			this.tabPageWithParent.Controls.Add(this.label1);
			this.tabPageWithParent.Controls.Add(this.numericUpDownCountOfNodes);
			this.tabPageWithParent.Controls.Add(this.labelParentAlign);
			this.tabPageWithParent.Location = new System.Drawing.Point(4, 25);
			this.tabPageWithParent.Name = "tabPageWithParent";
			this.tabPageWithParent.Size = new System.Drawing.Size(356, 275);
			this.tabPageWithParent.TabIndex = 1;
			this.tabPageWithParent.Text = "WithParent";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 288);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Total Nodes Count:";
			// 
			// labelTotalShapes
			// 
			this.labelTotalShapes.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelTotalShapes.Location = new System.Drawing.Point(112, 288);
			this.labelTotalShapes.Name = "labelTotalShapes";
			this.labelTotalShapes.Size = new System.Drawing.Size(88, 16);
			this.labelTotalShapes.TabIndex = 2;
			this.labelTotalShapes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabPageHorizontal
			// 
			this.tabPageHorizontal.Location = new System.Drawing.Point(4, 4);
			this.tabPageHorizontal.Name = "tabPageHorizontal";
			this.tabPageHorizontal.Size = new System.Drawing.Size(268, 128);
			this.tabPageHorizontal.TabIndex = 0;
			this.tabPageHorizontal.Text = "Horizontal";
			// 
			// tabPageVertical
			// 
			this.tabPageVertical.Controls.Add(this.comboBoxLinkOrigin);
			this.tabPageVertical.Controls.Add(this.label3);
			this.tabPageVertical.Location = new System.Drawing.Point(4, 4);
			this.tabPageVertical.Name = "tabPageVertical";
			this.tabPageVertical.Size = new System.Drawing.Size(292, 128);
			this.tabPageVertical.TabIndex = 1;
			this.tabPageVertical.Text = "Vertical";
			// 
			// comboBoxLinkOrigin
			// 
			this.comboBoxLinkOrigin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLinkOrigin.Items.AddRange(new object[] {
						"Left",
						"Right"});
			this.comboBoxLinkOrigin.Location = new System.Drawing.Point(107, 8);
			this.comboBoxLinkOrigin.Name = "comboBoxLinkOrigin";
			this.comboBoxLinkOrigin.Size = new System.Drawing.Size(72, 21);
			this.comboBoxLinkOrigin.TabIndex = 1;
			this.comboBoxLinkOrigin.SelectedIndexChanged += new System.EventHandler(this.comboBoxLinkOrigin_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label3.Location = new System.Drawing.Point(22, 11);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 14);
			this.label3.TabIndex = 0;
			this.label3.Text = "Links Location:";
			// 
			// tabControlLinkOrigin
			// 
			this.tabControlLinkOrigin.Alignment = System.Windows.Forms.TabAlignment.Right;
			this.tabControlLinkOrigin.Appearance = System.Windows.Forms.TabAppearance.Buttons;
			this.tabControlLinkOrigin.Controls.Add(this.tabPageHorizontal);
			this.tabControlLinkOrigin.Controls.Add(this.tabPageVertical);
			this.tabControlLinkOrigin.ItemSize = new System.Drawing.Size(22, 63);
			this.tabControlLinkOrigin.Location = new System.Drawing.Point(8, 112);
			this.tabControlLinkOrigin.Multiline = true;
			this.tabControlLinkOrigin.Name = "tabControlLinkOrigin";
			this.tabControlLinkOrigin.SelectedIndex = 0;
			this.tabControlLinkOrigin.Size = new System.Drawing.Size(416, 136);
			this.tabControlLinkOrigin.TabIndex = 6;
			// 
			// NPageOrganizationChartOptions
			// 
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.labelTotalShapes);
			this.Controls.Add(this.label2);
			this.Name = "NPageOrganizationChartOptions";
			this.Load += new System.EventHandler(this.NPageOrganizationChartOptions_Load);
			((System.ComponentModel.ISupportInitialize)(this.DataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownLevels)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCountOfNodes)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabPageVariable.ResumeLayout(false);
			this.tabPageWithParent.ResumeLayout(false);
			this.tabPageVertical.ResumeLayout(false);
			this.tabControlLinkOrigin.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Fills the table with the default four levels
		/// </summary>
		private void InitialOrgChart()
		{
			System.Data.DataRow Row	= m_DataTable.NewRow();
			Row[0]					= 1;
			Row[1]					= 2;
			Row[2]					= ShapeStyle.RoundedRectangle;
			m_DataTable.Rows.Add(Row);

			Row						= m_DataTable.NewRow();
			Row[0]					= 2;
			Row[1]					= 1;
			Row[2]					= ShapeStyle.Ellipse;
			m_DataTable.Rows.Add(Row);

			Row						= m_DataTable.NewRow();
			Row[0]					= 3;
			Row[1]					= 2;
			Row[2]					= ShapeStyle.Rectangle;
			m_DataTable.Rows.Add(Row);

			Row						= m_DataTable.NewRow();
			Row[0]					= 4;
			Row[1]					= 3;
			Row[2]					= ShapeStyle.RoundedRectangle;
			m_DataTable.Rows.Add(Row);

			m_CurrentLevelsCount	= 4;
		}

		/// <summary>
		/// Creates the levels table and binds it to the grid
		/// </summary>
		private void InitializeDataTable()
		{
			m_DataTable = new System.Data.DataTable("DataTable");

			System.Data.DataColumn LevelColumn		= new System.Data.DataColumn("Level", typeof(int));
			LevelColumn.AutoIncrementSeed			= 1;
			LevelColumn.ReadOnly					= true;

			System.Data.DataColumn CountColumn		= new System.Data.DataColumn("Shapes Count", typeof(int));
			CountColumn.DefaultValue				= 3;

			System.Data.DataColumn StyleColumn		= new System.Data.DataColumn("Shapes Style", typeof(ShapeStyle));
			StyleColumn.DefaultValue				= ShapeStyle.Rectangle;

			System.Data.DataColumn TextColumn		= new System.Data.DataColumn("Shapes Text", typeof(string));
			TextColumn.DefaultValue					= "";

			m_DataTable.Columns.Add(LevelColumn);
			m_DataTable.Columns.Add(CountColumn);
			m_DataTable.Columns.Add(StyleColumn);
			m_DataTable.Columns.Add(TextColumn);

			System.Windows.Forms.DataGridTableStyle TableStyle	= new System.Windows.Forms.DataGridTableStyle();
			TableStyle.RowHeadersVisible			= false;
			TableStyle.PreferredColumnWidth			= 100;

			System.Windows.Forms.DataGridColumnStyle ColumnStyle = null;
			for (int iColumn = 0; iColumn < m_DataTable.Columns.Count; iColumn++)
			{
				switch (iColumn)
				{
					case 0:
						ColumnStyle					= new System.Windows.Forms.DataGridTextBoxColumn();
						ColumnStyle.HeaderText		= "Level";
						break;
					case 1:
						ColumnStyle					= new System.Windows.Forms.DataGridTextBoxColumn();
						ColumnStyle.HeaderText		= "Shapes Count";
						break;
					case 2:
						// The combo box lists the names of all shape styles
						System.Collections.ArrayList StyleNames = new System.Collections.ArrayList();
						foreach (System.Reflection.FieldInfo Field in typeof(ShapeStyle).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
						{
							StyleNames.Add(Field.Name);
						}
						ColumnStyle					= new ZenlaRen.UIControls.DataGridStyles.NDataGridComboBoxColumnStyle(StyleNames, true);
						ColumnStyle.HeaderText		= "Shapes Style";
						break;
					case 3:
						ColumnStyle					= new System.Windows.Forms.DataGridTextBoxColumn();
						ColumnStyle.HeaderText		= "Shapes Text";
						break;
				}
				ColumnStyle.MappingName				= ColumnStyle.HeaderText;
				TableStyle.GridColumnStyles.Add(ColumnStyle);
			}

			System.Data.DataView View				= new System.Data.DataView(m_DataTable);
			DataGrid.DataSource						= View;
			View.AllowNew							= false;
			View.AllowDelete						= false;

			TableStyle.DataGrid						= DataGrid;
			TableStyle.MappingName					= "DataTable";
			TableStyle.GridLineColor				= DataGrid.GridLineColor;
			TableStyle.BackColor					= DataGrid.BackColor;
			TableStyle.ForeColor					= DataGrid.ForeColor;
			TableStyle.HeaderBackColor				= DataGrid.HeaderBackColor;
			TableStyle.HeaderFont					= DataGrid.HeaderFont;
			TableStyle.HeaderForeColor				= DataGrid.HeaderForeColor;
			TableStyle.LinkColor					= DataGrid.LinkColor;
			TableStyle.SelectionBackColor			= DataGrid.SelectionBackColor;
			TableStyle.SelectionForeColor			= DataGrid.SelectionForeColor;
			DataGrid.TableStyles.Add(TableStyle);

			m_DataTable.RowChanged					+= new System.Data.DataRowChangeEventHandler(m_DataTable_RowChanged);
		}
		#endregion

		#region implementation
		/// <summary>
		/// Calculates how many shapes the chart will contain
		/// </summary>
		public int CalculateTotalShapes()
		{
			int iTotal = 0;
			int iSubIndex = ((NPageDiagramSelect)m_WizardForm.SelectTemplatePage.Controls[0]).m_iSubIndex;
			if (iSubIndex == 0)
			{
				foreach (System.Data.DataRow Row in m_DataTable.Rows)
				{
					iTotal += (int)Row[1];
				}
			}
			else
			{
				iTotal = (int)numericUpDownCountOfNodes.Value + 1;
			}
			return iTotal;
		}

		/// <summary>
		/// Passes the page settings to the organization chart template
		/// </summary>
		internal override void UpdateSettings(ZenlaRen.Diagram.Templates.ZenlaRenTemplateBase template)
		{
			if (!(template is ZenlaRen.Diagram.Templates.NOrganizationChartTemplate))
				return;

			ZenlaRen.Diagram.Templates.NOrganizationChartTemplate OrgChartTemplate = (ZenlaRen.Diagram.Templates.NOrganizationChartTemplate)template;
			OrgChartTemplate.m_nLevels			= m_CurrentLevelsCount;
			OrgChartTemplate.m_DataTable		= m_DataTable;
			OrgChartTemplate.m_nCountOfNodes	= (int)numericUpDownCountOfNodes.Value;
			OrgChartTemplate.m_ParentAlign		= (ZenlaRen.Diagram.Format.ParentAlign)comboBoxParentAlign.SelectedIndex;
			OrgChartTemplate.m_ParentOrigin		= (ZenlaRen.Diagram.Format.ParentOrigin)comboBoxParentOrigin.SelectedIndex;
			OrgChartTemplate.m_bLeftLinkOrigin	= comboBoxLinkOrigin.SelectedIndex == 0;

			labelTotalShapes.Text				= CalculateTotalShapes().ToString();
		}

		/// <summary>
		/// Shows the controls that belong to the selected sub template
		/// </summary>
		internal override void UpdateControls(int index)
		{
			if (index == 0)
			{
				tabControl1.SelectedIndex = 0;
				return;
			}

			tabControl1.SelectedIndex = 1;
			if (index == 1)
			{
				tabControlLinkOrigin.SelectedIndex = 0;
				return;
			}
			tabControlLinkOrigin.SelectedIndex = 1;
		}
		#endregion

		#region Implementation of Events
		private void NPageOrganizationChartOptions_Load(object sender, System.EventArgs e)
		{
		}

		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			while (m_CurrentLevelsCount < (int)numericUpDownLevels.Value)
			{
				System.Data.DataRow Row	= m_DataTable.NewRow();
				Row[0]					= m_CurrentLevelsCount + 1;
				Row[2]					= ShapeStyle.Rectangle;
				m_DataTable.Rows.Add(Row);
				m_CurrentLevelsCount++;
			}
			while (m_CurrentLevelsCount > (int)numericUpDownLevels.Value && m_DataTable.Rows.Count > 0)
			{
				m_DataTable.Rows.RemoveAt(m_DataTable.Rows.Count - 1);
				m_CurrentLevelsCount--;
			}
			m_CurrentLevelsCount = (int)numericUpDownLevels.Value;
			UpdateDiagram();
		}

		private void m_DataTable_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
		{
			int iCount = (int)e.Row[1];
			if (iCount < 1 || iCount > 20)
			{
				System.Windows.Forms.MessageBox.Show("Value must be between 1 and 20.", "Value out of range", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				e.Row[1] = iCount > 20 ? 20 : 1;
			}
			UpdateDiagram();
		}

		private void numericUpDownCountOfNodes_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void comboBoxParentAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void comboBoxParentOrigin_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}

		private void comboBoxLinkOrigin_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDiagram();
		}
		#endregion
	}

	/// <summary>
	/// Class that represent the page for template selection in wizard,
	/// We show a list of templates in tree for the user to select from it,
	/// and view it in the preview window.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal class NPageDiagramSelect	: NPageBase
	{
		#region Private Members

		/// <summary>
		/// NCategpryListbox that contained all the templates
		/// </summary>
		internal ZenlaRen.UIControls.ListBoxes.NCategoryListBox m_ListBox;
		
		/// <summary>
		/// The selected template
		/// </summary>
		internal ZenlaRen.Diagram.Templates.ZenlaRenTemplateBase m_DiagramTemplate;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList m_Images;
		internal int m_iSubIndex;
		private string m_sDescription;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="form">The parent form (wizard)</param>
		internal NPageDiagramSelect(ZenlaRenWizardForm form):base(form)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_sDescription = "";

			// We put all the components on this page ...

			this.DockPadding.All			= 5;
			this.Dock						= System.Windows.Forms.DockStyle.Fill;

			m_ListBox						= new ZenlaRen.UIControls.ListBoxes.NCategoryListBox();
			m_ListBox.ShowFocus				= false;
			m_ListBox.Dock					= System.Windows.Forms.DockStyle.Fill;
			m_ListBox.Parent				= this;
			m_ListBox.ImageList				= m_Images;			
			m_ListBox.SelectedValueChanged	+= new System.EventHandler(ListBoxSelectedValueChanged);

			FillListBox();
		}

		/// <summary>
		/// On Page Load
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);
			m_ListBox.SelectSubIndex(0,0);
		}
		#endregion

		/// <summary>
		/// Fill listbox with the names of supported templates 
		/// </summary>
		internal void FillListBox()
		{
			ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem FamilyTree = new ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem("Family Tree");
			m_ListBox.AddCategory( FamilyTree, "Simple Family" );
			((ZenlaRen.UIControls.ListBoxes.NListBoxItem)((System.Collections.ArrayList)(FamilyTree.SubItems))[0]).ImageIndex = (0);

			ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem Graph = new ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem("Graph");
			m_ListBox.AddCategory(Graph,					  
				"Circle",
				"Circle With Center",
				"Complete Graph",
				"Rectangular Grid",
				"Triangular Grid");
			
			ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem OrgChart = new ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem("Organization Chart");
			m_ListBox.AddCategory(OrgChart,				  
				"Variable Persons At Level",
				"Single Parent Horizontal",
				"Single Parent Vertical");
			
			ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem Tree = new ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem("Tree");
			m_ListBox.AddCategory(Tree,					  
				"Simple Tree",
				"Containment Tree",
				"Explorer Tree");
		}

		#region Implementation of Events
		/// <summary>
		/// Occures after the selection in the list Changed
		/// </summary>
		private void ListBoxSelectedValueChanged(object sender, System.EventArgs e)
		{
			ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem CategoryItem	= m_ListBox.GetExpandedCategoryItem();
			if (CategoryItem == null)
				return;

			// Are we clicked on the category and not on the sub item
			if (m_ListBox.SelectedItem == null)
				return;
			if (((ZenlaRen.UIControls.ListBoxes.NListBoxItem)m_ListBox.SelectedItem).Param == CategoryItem)
				return;

			UpdateDiagramFromPage();
		}
		#endregion

		#region implementation
		/// <summary>
		/// updates the diagram and the diagram template from page.
		/// Switches between template settings pages.
		/// </summary>
		internal override void UpdateDiagramFromPage()
		{
			ZenlaRen.UIControls.ListBoxes.NCategoryListBoxItem CategoryItem	= m_ListBox.GetExpandedCategoryItem();
			int iIndex										= m_ListBox.GetExpandedIndex();

			int iSubIndex									= m_ListBox.SelectedIndex - iIndex - 1;
			if ((CategoryItem != null)&&(iSubIndex != -1))
			{
				m_sDescription								= CategoryItem.Description;
				m_iSubIndex									= iSubIndex;
				switch(m_sDescription)
				{ 
					case "Family Tree":
						m_DiagramTemplate					= new ZenlaRen.Diagram.Templates.NFamilyTreeTemplate();
						break;
					case "Graph":
						m_DiagramTemplate					= new ZenlaRen.Diagram.Templates.NGraphTemplate();
						break;
					case "Organization Chart":
						m_DiagramTemplate					= new ZenlaRen.Diagram.Templates.NOrganizationChartTemplate();
						break;
					case "Tree":
						m_DiagramTemplate					= new ZenlaRen.Diagram.Templates.NTreeTemplate();
						break;
				} // m_sDescription

				// Remove the page from the control
				// and insert the new template settings page
				ZenlaRen.Diagram.Wizard.NPageOptionsBase	TemplateSettingsPage = (NPageOptionsBase)m_WizardForm.m_arrTemplateSettingsPages[iIndex];
				m_WizardForm.TemplateSettingsPage.Controls.Clear();
				m_WizardForm.TemplateSettingsPage.Controls.Add(TemplateSettingsPage);

				// Tell the page to update its controls. This is important if this is subitem selection
				TemplateSettingsPage.UpdateControls(m_iSubIndex);

				m_DiagramTemplate.SubTemplateIndex			= m_iSubIndex;
			}

			m_DiagramTemplate.SelectAllObjects				= !m_bPreview;

			// Update default settings page: apply preview or actually apply on the diagram
			ZenlaRen.Diagram.Wizard.NPageBase	DefaultSettingsPage		= (NPageBase)m_WizardForm.DefaultSettingsPage.Controls[0];
			DefaultSettingsPage.UpdateDiagramFromPage();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Required method for support of designer. It does not changed by the user code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NPageDiagramSelect));
			this.m_Images = new System.Windows.Forms.ImageList(this.components);
			// 
			// m_Images
			// 
			this.m_Images.ImageSize = new System.Drawing.Size(16, 16);
			this.m_Images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_Images.ImageStream")));
			this.m_Images.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// NPageDiagramSelect
			// 
			this.Name = "NPageDiagramSelect";
		}
		#endregion
	}
} // namespace ZenlaRen.Diagram.Wizard
