/*
 * Edits the company master data held in row 0 of the document's MasterData table: name, address,
 * site, sector, main activity, contact details and size figures. UpdateControls fills the controls
 * from a document and Apply writes them back, with blank optional fields stored as DBNull.
 * Validate runs one check per field and marks each failed field with the error provider; each
 * field's Validating event runs the same check when focus leaves it. The constructor reads
 * Program.Document and Program.Parameter, so both must be loaded before the page is created.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Wastecheck
{
	/// <summary>
	/// Overrides the Title, Apply, UpdateControls and Validate members of PageBase; the shown code
	/// holds no field values apart from what is in the controls.
	/// </summary>
	public class Page2: PageBase
	{
		/// <summary>
		/// Created in InitializeComponent as the owner of err and toolTip1, so disposing it in
		/// Dispose also releases those two components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblBranch;
		private System.Windows.Forms.TextBox txtBranch;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.TextBox txtAddress;
		private System.Windows.Forms.Label lblSector;
		private System.Windows.Forms.ComboBox cboSector;
		private System.Windows.Forms.Label lblContact;
		private System.Windows.Forms.TextBox txtContact;
		private System.Windows.Forms.Label lblEmpCount;
		private System.Windows.Forms.TextBox txtEmpCount;
		private System.Windows.Forms.TextBox txtCustCount;
		private System.Windows.Forms.Label lblCustCount;
		private System.Windows.Forms.TextBox txtOutput;
		private System.Windows.Forms.Label lblOutput;
		private System.Windows.Forms.TextBox txtPerson;
		private System.Windows.Forms.Label lblPerson;
		/// <summary>
		/// Shows an icon next to any control whose Validate method produced a non-empty message;
		/// the message text is taken straight from the Validator output or the fixed German texts
		/// below.
		/// </summary>
		private System.Windows.Forms.ErrorProvider err;
		private System.Windows.Forms.GroupBox pnl;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// The small "1)" marker beside the company label carries the same tooltip as lblName; the
		/// two "2)" markers do the same for the customer count and output labels.
		/// </summary>
		private System.Windows.Forms.Label lblNameFn;
		private System.Windows.Forms.Label lblBranchAddress;
		private System.Windows.Forms.TextBox txtBranchAddress;
		private System.Windows.Forms.TextBox txtMainActivity;
		private System.Windows.Forms.Label lblMainActivity;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblCustCountFn;

		private DocumentData.MasterDataDataTable m_data;
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is null only if InitializeComponent has not run, so the check keeps
			// Dispose from throwing in that case.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Vom Windows Form-Designer generierter Code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblBranch = new System.Windows.Forms.Label();
			this.txtBranch = new System.Windows.Forms.TextBox();
			this.lblAddress = new System.Windows.Forms.Label();
			this.txtAddress = new System.Windows.Forms.TextBox();
			this.lblSector = new System.Windows.Forms.Label();
			this.cboSector = new System.Windows.Forms.ComboBox();
			this.lblContact = new System.Windows.Forms.Label();
			this.txtContact = new System.Windows.Forms.TextBox();
			this.lblEmpCount = new System.Windows.Forms.Label();
			this.txtEmpCount = new System.Windows.Forms.TextBox();
			this.txtCustCount = new System.Windows.Forms.TextBox();
			this.lblCustCount = new System.Windows.Forms.Label();
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.lblOutput = new System.Windows.Forms.Label();
			this.txtPerson = new System.Windows.Forms.TextBox();
			this.lblPerson = new System.Windows.Forms.Label();
			this.err = new System.Windows.Forms.ErrorProvider(this.components);
			this.pnl = new System.Windows.Forms.GroupBox();
			this.lblCustCountFn = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtMainActivity = new System.Windows.Forms.TextBox();
			this.lblMainActivity = new System.Windows.Forms.Label();
			this.lblBranchAddress = new System.Windows.Forms.Label();
			this.txtBranchAddress = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lblNameFn = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.err)).BeginInit();
			this.pnl.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(15, 17);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(74, 13);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Unternehmen:";
			this.toolTip1.SetToolTip(this.lblName, "Rechtsperson d.h. auch für den Bereich der Abfallwirtschaft verantwortlich („Abfa" +
					"llbesitzer“)");
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(172, 14);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(341, 20);
			this.txtName.TabIndex = 2;
			this.txtName.Validating += new  System.ComponentModel.CancelEventHandler(this.txtName_Validating);
			// 
			// lblBranch
			// 
			this.lblBranch.AutoSize = true;
			this.lblBranch.Location = new System.Drawing.Point(15, 91);
			this.lblBranch.Name = "lblBranch";
			this.lblBranch.Size = new System.Drawing.Size(50, 13);
			this.lblBranch.TabIndex = 5;
			this.lblBranch.Text = "Standort:";
			// 
			// txtBranch
			// 
			this.txtBranch.BackColor = System.Drawing.SystemColors.Info;
			this.txtBranch.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtBranch.Location = new System.Drawing.Point(172, 88);
			this.txtBranch.Name = "txtBranch";
			this.txtBranch.Size = new System.Drawing.Size(341, 20);
			this.txtBranch.TabIndex = 6;
			this.txtBranch.Validating += new  System.ComponentModel.CancelEventHandler(this.txtBranch_Validating);
			// 
			// lblAddress
			// 
			this.lblAddress.AutoSize = true;
			this.lblAddress.Location = new System.Drawing.Point(15, 43);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new System.Drawing.Size(140, 13);
			this.lblAddress.TabIndex = 3;
			this.lblAddress.Text = "Adresse des Unternehmens:";
			// 
			// txtAddress
			// 
			this.txtAddress.Location = new System.Drawing.Point(172, 40);
			this.txtAddress.Multiline = true;
			this.txtAddress.Name = "txtAddress";
			this.txtAddress.Size = new System.Drawing.Size(341, 42);
			this.txtAddress.TabIndex = 4;
			this.txtAddress.Validating += new  System.ComponentModel.CancelEventHandler(this.txtAddress_Validating);
			// 
			// lblSector
			// 
			this.lblSector.AutoSize = true;
			this.lblSector.Location = new System.Drawing.Point(15, 165);
			this.lblSector.Name = "lblSector";
			this.lblSector.Size = new System.Drawing.Size(112, 13);
			this.lblSector.TabIndex = 9;
			this.lblSector.Text = "Branche/NACE Code:";
			// 
			// cboSector
			// 
			this.cboSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSector.FormattingEnabled = true;
			this.cboSector.Location = new System.Drawing.Point(172, 162);
			this.cboSector.Name = "cboSector";
			this.cboSector.Size = new System.Drawing.Size(341, 21);
			this.cboSector.TabIndex = 10;
			this.cboSector.Validating += new  System.ComponentModel.CancelEventHandler(this.cboSector_Validating);
			// 
			// lblContact
			// 
			this.lblContact.AutoSize = true;
			this.lblContact.Location = new System.Drawing.Point(15, 244);
			this.lblContact.Name = "lblContact";
			this.lblContact.Size = new System.Drawing.Size(81, 13);
			this.lblContact.TabIndex = 15;
			this.lblContact.Text = "Tel. und E-Mail:";
			// 
			// txtContact
			// 
			this.txtContact.Location = new System.Drawing.Point(172, 241);
			this.txtContact.Name = "txtContact";
			this.txtContact.Size = new System.Drawing.Size(341, 20);
			this.txtContact.TabIndex = 16;
			this.txtContact.Validating += new  System.ComponentModel.CancelEventHandler(this.txtContact_Validating);
			// 
			// lblEmpCount
			// 
			this.lblEmpCount.AutoSize = true;
			this.lblEmpCount.Location = new System.Drawing.Point(15, 270);
			this.lblEmpCount.Name = "lblEmpCount";
			this.lblEmpCount.Size = new System.Drawing.Size(112, 13);
			this.lblEmpCount.TabIndex = 17;
			this.lblEmpCount.Text = "Anzahl der Mitarbeiter:";
			// 
			// txtEmpCount
			// 
			this.txtEmpCount.AcceptsReturn = true;
			this.txtEmpCount.Location = new System.Drawing.Point(172, 267);
			this.txtEmpCount.Name = "txtEmpCount";
			this.txtEmpCount.Size = new System.Drawing.Size(94, 20);
			this.txtEmpCount.TabIndex = 18;
			this.txtEmpCount.Validating += new  System.ComponentModel.CancelEventHandler(this.txtEmpCount_Validating);
			// 
			// txtCustCount
			// 
			this.txtCustCount.AcceptsReturn = true;
			this.txtCustCount.BackColor = System.Drawing.SystemColors.Info;
			this.txtCustCount.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtCustCount.Location = new System.Drawing.Point(172, 293);
			this.txtCustCount.Name = "txtCustCount";
			this.txtCustCount.Size = new System.Drawing.Size(94, 20);
			this.txtCustCount.TabIndex = 22;
			this.txtCustCount.Validating += new  System.ComponentModel.CancelEventHandler(this.txtCustCount_Validating);
			// 
			// lblCustCount
			// 
			this.lblCustCount.AutoSize = true;
			this.lblCustCount.Location = new System.Drawing.Point(15, 296);
			this.lblCustCount.Name = "lblCustCount";
			this.lblCustCount.Size = new System.Drawing.Size(124, 13);
			this.lblCustCount.TabIndex = 20;
			this.lblCustCount.Text = "Anzahl der Kunden/Tag:";
			this.toolTip1.SetToolTip(this.lblCustCount, "Damit soll die Größenordnung der Geschäftstätigkeit dargestellt werden!");
			// 
			// txtOutput
			// 
			this.txtOutput.AcceptsReturn = true;
			this.txtOutput.BackColor = System.Drawing.SystemColors.Info;
			this.txtOutput.ForeColor = System.Drawing.SystemColors.InfoText;
			this.txtOutput.Location = new System.Drawing.Point(172, 319);
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.Size = new System.Drawing.Size(94, 20);
			this.txtOutput.TabIndex = 25;
			this.txtOutput.Validating += new  System.ComponentModel.CancelEventHandler(this.txtOutput_Validating);
			// 
			// lblOutput
			// 
			this.lblOutput.AutoSize = true;
			this.lblOutput.Location = new System.Drawing.Point(15, 322);
			this.lblOutput.Name = "lblOutput";
			this.lblOutput.Size = new System.Drawing.Size(84, 13);
			this.lblOutput.TabIndex = 23;
			this.lblOutput.Text = "Produktion [t/a]:";
			this.toolTip1.SetToolTip(this.lblOutput, "Damit soll die Größenordnung der Geschäftstätigkeit dargestellt werden!");
			// 
			// txtPerson
			// 
			this.txtPerson.Location = new System.Drawing.Point(172, 215);
			this.txtPerson.Name = "txtPerson";
			this.txtPerson.Size = new System.Drawing.Size(341, 20);
			this.txtPerson.TabIndex = 14;
			this.txtPerson.Validating += new  System.ComponentModel.CancelEventHandler(this.txtPerson_Validating);
			// 
			// lblPerson
			// 
			this.lblPerson.AutoSize = true;
			this.lblPerson.Location = new System.Drawing.Point(15, 218);
			this.lblPerson.Name = "lblPerson";
			this.lblPerson.Size = new System.Drawing.Size(87, 13);
			this.lblPerson.TabIndex = 13;
			this.lblPerson.Text = "Ansprechperson:";
			// 
			// err
			// 
			this.err.ContainerControl = this;
			// 
			// pnl
			// 
			this.pnl.BackColor = System.Drawing.Color.White;
			this.pnl.Controls.Add(this.lblCustCountFn);
			this.pnl.Controls.Add(this.label5);
			this.pnl.Controls.Add(this.label2);
			this.pnl.Controls.Add(this.txtMainActivity);
			this.pnl.Controls.Add(this.lblMainActivity);
			this.pnl.Controls.Add(this.lblBranchAddress);
			this.pnl.Controls.Add(this.txtBranchAddress);
			this.pnl.Controls.Add(this.label3);
			this.pnl.Controls.Add(this.lblNameFn);
			this.pnl.Controls.Add(this.txtName);
			this.pnl.Controls.Add(this.txtPerson);
			this.pnl.Controls.Add(this.txtContact);
			this.pnl.Controls.Add(this.lblName);
			this.pnl.Controls.Add(this.lblContact);
			this.pnl.Controls.Add(this.lblPerson);
			this.pnl.Controls.Add(this.lblEmpCount);
			this.pnl.Controls.Add(this.lblBranch);
			this.pnl.Controls.Add(this.cboSector);
			this.pnl.Controls.Add(this.txtOutput);
			this.pnl.Controls.Add(this.txtEmpCount);
			this.pnl.Controls.Add(this.txtBranch);
			this.pnl.Controls.Add(this.lblSector);
			this.pnl.Controls.Add(this.lblOutput);
			this.pnl.Controls.Add(this.lblCustCount);
			this.pnl.Controls.Add(this.lblAddress);
			this.pnl.Controls.Add(this.txtAddress);
			this.pnl.Controls.Add(this.txtCustCount);
			this.pnl.Location = new System.Drawing.Point(120, 41);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(529, 353);
			this.pnl.TabIndex = 1;
			this.pnl.TabStop = false;
			// 
			// lblCustCountFn
			// 
			this.lblCustCountFn.AutoSize = true;
			this.lblCustCountFn.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCustCountFn.Location = new System.Drawing.Point(136, 291);
			this.lblCustCountFn.Name = "lblCustCountFn";
			this.lblCustCountFn.Size = new System.Drawing.Size(13, 12);
			this.lblCustCountFn.TabIndex = 21;
			this.lblCustCountFn.Text = "2)";
			this.toolTip1.SetToolTip(this.lblCustCountFn, "Damit soll die Größenordnung der Geschäftstätigkeit dargestellt werden!");
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(272, 322);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(70, 13);
			this.label5.TabIndex = 26;
			this.label5.Text = "(am Standort)";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(272, 270);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(70, 13);
			this.label2.TabIndex = 19;
			this.label2.Text = "(am Standort)";
			// 
			// txtMainActivity
			// 
			this.txtMainActivity.Location = new System.Drawing.Point(172, 189);
			this.txtMainActivity.Name = "txtMainActivity";
			this.txtMainActivity.Size = new System.Drawing.Size(341, 20);
			this.txtMainActivity.TabIndex = 12;
			this.txtMainActivity.Validating += new  System.ComponentModel.CancelEventHandler(this.txtMainActivity_Validating);
			// 
			// lblMainActivity
			// 
			this.lblMainActivity.AutoSize = true;
			this.lblMainActivity.Location = new System.Drawing.Point(15, 192);
			this.lblMainActivity.Name = "lblMainActivity";
			this.lblMainActivity.Size = new System.Drawing.Size(148, 13);
			this.lblMainActivity.TabIndex = 11;
			this.lblMainActivity.Text = "Haupttätigkeiten am Standort:";
			// 
			// lblBranchAddress
			// 
			this.lblBranchAddress.AutoSize = true;
			this.lblBranchAddress.Location = new System.Drawing.Point(15, 117);
			this.lblBranchAddress.Name = "lblBranchAddress";
			this.lblBranchAddress.Size = new System.Drawing.Size(116, 13);
			this.lblBranchAddress.TabIndex = 7;
			this.lblBranchAddress.Text = "Adresse des Standorts:";
			// 
			// txtBranchAddress
			// 
			this.txtBranchAddress.BackColor = System.Drawing.SystemColors.Info;
			this.txtBranchAddress.Location = new System.Drawing.Point(172, 114);
			this.txtBranchAddress.Multiline = true;
			this.txtBranchAddress.Name = "txtBranchAddress";
			this.txtBranchAddress.Size = new System.Drawing.Size(341, 42);
			this.txtBranchAddress.TabIndex = 8;
			this.txtBranchAddress.Validating += new  System.ComponentModel.CancelEventHandler(this.txtBranchAddress_Validating);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(96, 317);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(13, 12);
			this.label3.TabIndex = 24;
			this.label3.Text = "2)";
			this.toolTip1.SetToolTip(this.label3, "Damit soll die Größenordnung der Geschäftstätigkeit dargestellt werden!");
			// 
			// lblNameFn
			// 
			this.lblNameFn.AutoSize = true;
			this.lblNameFn.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNameFn.Location = new System.Drawing.Point(84, 13);
			this.lblNameFn.Name = "lblNameFn";
			this.lblNameFn.Size = new System.Drawing.Size(13, 12);
			this.lblNameFn.TabIndex = 1;
			this.lblNameFn.Text = "1)";
			this.toolTip1.SetToolTip(this.lblNameFn, "Rechtsperson d.h. auch für den Bereich der Abfallwirtschaft verantwortlich („Abfa" +
					"llbesitzer“)");
			// 
			// Page2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pnl);
			this.Name = "Page2";
			this.Size = new System.Drawing.Size(764, 446);
			this.Resize += new  System.EventHandler(this.Page2_Resize);
			((System.ComponentModel.ISupportInitialize)(this.err)).EndInit();
			this.pnl.ResumeLayout(false);
			this.pnl.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		public Page2()
		{
			// Must come before PopulateSectorCombo, because cboSector is only created inside
			// InitializeComponent.
			InitializeComponent();			
			// m_data is kept only for the column MaxLength values used by the validators. Apply
			// and UpdateControls work on the document passed to them.
			m_data = Program.Document.MasterData;
			PopulateSectorCombo();
		}

		private void PopulateSectorCombo()
		{
			// Clearing first means a repeated call rebuilds the list instead of appending
			// duplicate names.
			cboSector.Items.Clear();
			// Select(null, "Name") returns all sector rows sorted by Name, so the list is
			// alphabetical. Only the names are added, so Sector is stored as the name text.
			foreach (System.Data.DataRow r in Program.Parameter.Sector.Select(null, "Name"))
			{
				// The cast holds because the typed Sector table only contains SectorRow objects.
				ParameterData.SectorRow sRow = (ParameterData.SectorRow)r;
				cboSector.Items.Add(sRow.Name);
			}
		}

		public override string Title
		{
			get
			{
				return "Stammdaten";
			}
		}
		
		/// <summary>
		/// Required text fields are written untrimmed, while site and site address are trimmed.
		/// EmpCount has no null branch here, unlike CustCount and Output, so it is stored exactly
		/// as Util.ToInt returns it.
		/// </summary>
		public override void Apply(DocumentData doc)
		{
			doc.MasterData[0].Name = txtName.Text;
			doc.MasterData[0].Address = txtAddress.Text;
			// A blank or whitespace-only site is stored as DBNull, not as an empty string, so
			// UpdateControls reads it back through IsBranchNull as an empty box.
			if (txtBranch.Text.Trim().Length > 0)
				doc.MasterData[0].Branch = txtBranch.Text.Trim();
			else
				doc.MasterData[0].SetBranchNull();

			if (txtBranchAddress.Text.Trim().Length > 0)
				doc.MasterData[0].BranchAddress = txtBranchAddress.Text.Trim();
			else
				doc.MasterData[0].SetBranchAddressNull();

			// With DropDownList style the text can only be empty or one of the sector names loaded
			// in PopulateSectorCombo.
			doc.MasterData[0].Sector = cboSector.Text;
			doc.MasterData[0].MainActivity = txtMainActivity.Text;
			doc.MasterData[0].Person = txtPerson.Text;
			doc.MasterData[0].Contact = txtContact.Text;
			doc.MasterData[0].EmpCount = Util.ToInt(txtEmpCount.Text);
			int iCustCount = Util.ToInt(txtCustCount.Text);
			// The code treats int.MinValue from Util.ToInt as "no value" and stores DBNull for the
			// optional customer count instead of the number.
			if (iCustCount == int.MinValue)
				doc.MasterData[0].SetCustCountNull();
			else
				doc.MasterData[0].CustCount = iCustCount;

			float fOutput = Util.ToFloat(txtOutput.Text);
			// NaN from Util.ToFloat likewise means "no value". NaN never compares equal to itself,
			// so float.IsNaN is needed rather than ==.
			if (float.IsNaN(fOutput))
				doc.MasterData[0].SetOutputNull();
			else
				doc.MasterData[0].Output = fOutput;
		}
		
		/// <summary>
		/// Reverses Apply: DBNull columns come back as empty boxes, so a page filled and then
		/// applied again without edits writes the same nulls back.
		/// </summary>
		public override void UpdateControls(DocumentData doc)
		{
			// Expects MasterData to hold at least one row. Row 0 is the only row this page reads
			// or writes.
			DocumentData.MasterDataRow mRow = doc.MasterData[0];
			txtName.Text = mRow.Name;
			txtAddress.Text = mRow.Address;
			// Typed DataSet getters throw on DBNull columns, so each nullable column is checked
			// with its Is...Null method before reading.
			txtBranch.Text = (mRow.IsBranchNull()) ? string.Empty : mRow.Branch;
			txtBranchAddress.Text = (mRow.IsBranchAddressNull()) ? string.Empty : mRow.BranchAddress;
			// On a DropDownList combo, setting Text selects the list item whose text matches the
			// stored sector name.
			cboSector.Text = mRow.Sector;
			txtMainActivity.Text = (mRow.IsMainActivityNull()) ? string.Empty : mRow.MainActivity;
			txtPerson.Text = mRow.Person;
			txtContact.Text = mRow.Contact;
			// EmpCount is read without an IsEmpCountNull check, so this page requires the column
			// to hold a value.
			txtEmpCount.Text = mRow.EmpCount.ToString();
			txtCustCount.Text = (mRow.IsCustCountNull()) ? string.Empty : mRow.CustCount.ToString();
			// The "0.00" format always shows two decimals in the current culture, e.g. 12.5 shows
			// as "12.50".
			txtOutput.Text = (mRow.IsOutputNull()) ? string.Empty : mRow.Output.ToString("0.00");
		}
		
		/// <summary>
		/// Returns true only when all eleven checks pass. They run left to right, so the markers
		/// are updated in that order.
		/// </summary>
		public override bool Validate()
		{
			// Uses the non-short-circuit & so every check runs and every faulty field gets its
			// error marker at once. With && the first failure would hide the markers on the
			// remaining fields.
			return ValidateName()
				& ValidateBranch()
				& ValidateAddress()
				& ValidateBranchAddress()
				& ValidateSector()
				& ValidateMainActivity()
				& ValidatePerson()
				& ValidateContact()
				& ValidateEmpCount()
				& ValidateCustCount()
				& ValidateOutput();
		}
		
		/// <summary>
		/// Name, address, sector, main activity, contact person and contact info share this
		/// pattern: a fixed message for empty text, otherwise a length check against the matching
		/// column.
		/// </summary>
		private bool ValidateName()
		{
			string sError;
			// Empty text gets its own message. Non-empty text is then checked for 1 up to the
			// column MaxLength, so the value fits the MasterData column.
			if (txtName.Text.Length <= 0)
			{
				sError = "Der Name des Unternehmens muss eingegeben werden!";
			}
			else
			{
				// CheckStringInput reports a failure by setting sError to a non-empty string. The
				// return value below relies on that, not on any return value of the call.
				Validator.CheckStringInput(txtName.Text, 1, m_data.NameColumn.MaxLength, out sError);
			}
			// A null or empty sError clears the marker, so a corrected field loses its error icon.
			err.SetError(txtName, sError);
			return (string.IsNullOrEmpty(sError));
		}
		
		private bool ValidateAddress()
		{
			string sError;
			if (txtAddress.Text.Length <= 0)
			{
				sError = "Es muss eine Adresse eingegeben werden!";
			}
			else
			{
				Validator.CheckStringInput(txtAddress.Text, 1, m_data.AddressColumn.MaxLength, out sError);
			}
			err.SetError(txtAddress, sError);
			return (string.IsNullOrEmpty(sError));
		}

		private bool ValidateBranch()
		{
			string sError;
			// A minimum of 0 lets the site stay empty. Only the column MaxLength applies.
			Validator.CheckStringInput(txtBranch.Text, 0, m_data.BranchColumn.MaxLength, out sError);
			err.SetError(txtBranch, sError);
			return (string.IsNullOrEmpty(sError));
		}
		
		private bool ValidateBranchAddress()
		{
			string sError;
			// Same optional rule as the site: empty text is accepted, and only text longer than
			// the column allows is rejected.
			Validator.CheckStringInput(txtBranchAddress.Text, 0, m_data.BranchAddressColumn.MaxLength, out sError);
			err.SetError(txtBranchAddress, sError);
			return (string.IsNullOrEmpty(sError));
		}

		private bool ValidateSector()
		{
			string sError;
			// Because the combo is a DropDownList, the text is empty only while no sector is
			// selected.
			if (cboSector.Text.Length <= 0)
			{
				sError = "Es muss eine Branche eingegeben werden!";
			}
			else
			{
				Validator.CheckStringInput(cboSector.Text, 1, m_data.SectorColumn.MaxLength, out sError);
			}
			err.SetError(cboSector, sError);
			return (string.IsNullOrEmpty(sError));
		}

		private bool ValidateMainActivity()
		{
			string sError;
			if (txtMainActivity.Text.Length <= 0)
			{
				sError = "Es muss eine Haupttätigkeit eingegeben werden!";
			}
			else
			{
				Validator.CheckStringInput(txtMainActivity.Text, 1, m_data.MainActivityColumn.MaxLength, out sError);
			}
			err.SetError(txtMainActivity, sError);
			return (string.IsNullOrEmpty(sError));
		}
		
		private bool ValidatePerson()
		{
			string sError;
			if (txtPerson.Text.Length <= 0)
			{
				sError = "Der Name einer Kontaktperson muss eingegeben werden!";
			}
			else
			{
				Validator.CheckStringInput(txtPerson.Text, 1, m_data.PersonColumn.MaxLength, out sError);
			}
			err.SetError(txtPerson, sError);
			return (string.IsNullOrEmpty(sError));
		}
		
		private bool ValidateContact()
		{
			string sError;
			if (txtContact.Text.Length <= 0)
			{
				sError = "Kontaktinformationen (E-Mail, Telefonnummer, ..) müssen eingegeben werden!";
			}
			else
			{
				Validator.CheckStringInput(txtContact.Text, 1, m_data.ContactColumn.MaxLength, out sError);
			}
			err.SetError(txtContact, sError);
			return (string.IsNullOrEmpty(sError));
		}

		private bool ValidateEmpCount()
		{
			string sError;
			// Unlike the customer count, blank text is not skipped here. It goes straight to
			// CheckIntInput with the range 0 to 1000000.
			Validator.CheckIntInput(txtEmpCount.Text, 0, 1000000, out sError);
			err.SetError(txtEmpCount, sError);
			return (string.IsNullOrEmpty(sError));
		}
		
		private bool ValidateCustCount()
		{
			string sError;
			// The customer count is optional. Blank or whitespace text passes and clears the
			// marker; otherwise it must be a whole number from 0 to 1000000.
			if (txtCustCount.Text.Trim().Length > 0)
			{
				// Only non-blank text reaches the range check. For example, "" passes without a
				// message, while "abc" goes to CheckIntInput and gets its error.
				Validator.CheckIntInput(txtCustCount.Text, 0, 1000000, out sError);
			}
			else
			{
				sError = null;
			}
			err.SetError(txtCustCount, sError);
			return (string.IsNullOrEmpty(sError));
		}

		private bool ValidateOutput()
		{
			string sError;
			if (txtOutput.Text.Trim().Length > 0)
			{
				// Same optional pattern as the customer count but with a decimal range of 0 to
				// 1000000. A blank value is later stored as DBNull by Apply through the NaN result
				// of Util.ToFloat.
				Validator.CheckFloatInput(txtOutput.Text, 0, 1000000, out sError);
			}
			else
			{
				sError = null;
			}
			err.SetError(txtOutput, sError);
			return (string.IsNullOrEmpty(sError));
		}
		
		/// <summary>
		/// The Validating handlers never set e.Cancel, so focus can leave a field with bad input.
		/// The error marker is only shown.
		/// </summary>
		private void txtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateName();
		}
		
		private void txtAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateAddress();
		}
		
		private void txtBranch_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateBranch();
		}

		private void txtBranchAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateBranchAddress();
		}

		private void cboSector_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{			
			ValidateSector();
		}
		
		private void txtMainActivity_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateMainActivity();
		}
		
		private void txtPerson_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{			
			ValidatePerson();
		}
		
		private void txtContact_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{			
			ValidateContact();
		}
		
		private void txtEmpCount_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateEmpCount();
		}
		
		private void txtCustCount_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateCustCount();
		}

		private void txtOutput_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateOutput();
		}
		
		private void Page2_Resize(object sender, System.EventArgs e)
		{
			// Centres the group box horizontally on resize. The vertical position stays at the
			// designer value.
			pnl.Left = (this.Width - pnl.Width) / 2;
		}

	}
}
