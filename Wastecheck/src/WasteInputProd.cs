/*
 * Provides a WinForms input panel for one waste fraction, where the user enters an annual amount
 * as volume or mass, or marks the fraction as not produced or as collected together with another
 * fraction. Mass is stored in one float field, with NaN meaning no value, and volume is always
 * derived from it. The two text boxes update each other through their TextChanged handlers.
 * UpdateConrols loads a WasteRow found by WasteKey into the controls, Apply writes them back, and
 * Validate shows or hides a warning icon whose tooltip holds the error text.
 */
using System;
using System.Windows.Forms;

namespace Wastecheck
{
  public class WasteInputProd : System.Windows.Forms.UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox grpBox;
    private System.Windows.Forms.Label lblMassUnit;
    private System.Windows.Forms.Label lblMonoAsn;
    private System.Windows.Forms.Label lblAmount;
    private System.Windows.Forms.TextBox txtVolume;
    private System.Windows.Forms.Label lblTitle2;
    private System.Windows.Forms.Label lblVolumeUnit;
    private System.Windows.Forms.TextBox txtMass;
    private System.Windows.Forms.TextBox txtAsn;
    private System.Windows.Forms.Label lblAsn;
    private System.Windows.Forms.PictureBox warningBox;
    private ToolTip toolTip1;
    private TextBox txtNonApplicable;
    private CheckBox chkCollectedWith;
    private CheckBox chkNotUsed;
    private Label label4;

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

    #region Vom Komponenten-Designer generierter Code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.grpBox = new System.Windows.Forms.GroupBox();
      this.txtNonApplicable = new System.Windows.Forms.TextBox();
      this.chkCollectedWith = new System.Windows.Forms.CheckBox();
      this.chkNotUsed = new System.Windows.Forms.CheckBox();
      this.label4 = new System.Windows.Forms.Label();
      this.warningBox = new System.Windows.Forms.PictureBox();
      this.lblMonoAsn = new System.Windows.Forms.Label();
      this.lblAsn = new System.Windows.Forms.Label();
      this.txtAsn = new System.Windows.Forms.TextBox();
      this.lblMassUnit = new System.Windows.Forms.Label();
      this.lblAmount = new System.Windows.Forms.Label();
      this.txtVolume = new System.Windows.Forms.TextBox();
      this.lblTitle2 = new System.Windows.Forms.Label();
      this.lblVolumeUnit = new System.Windows.Forms.Label();
      this.txtMass = new System.Windows.Forms.TextBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.grpBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.warningBox)).BeginInit();
      this.SuspendLayout();
      // 
      // grpBox
      // 
      this.grpBox.BackColor = System.Drawing.SystemColors.Window;
      this.grpBox.Controls.Add(this.txtNonApplicable);
      this.grpBox.Controls.Add(this.chkCollectedWith);
      this.grpBox.Controls.Add(this.chkNotUsed);
      this.grpBox.Controls.Add(this.label4);
      this.grpBox.Controls.Add(this.warningBox);
      this.grpBox.Controls.Add(this.lblMonoAsn);
      this.grpBox.Controls.Add(this.lblAsn);
      this.grpBox.Controls.Add(this.txtAsn);
      this.grpBox.Controls.Add(this.lblMassUnit);
      this.grpBox.Controls.Add(this.lblAmount);
      this.grpBox.Controls.Add(this.txtVolume);
      this.grpBox.Controls.Add(this.lblTitle2);
      this.grpBox.Controls.Add(this.lblVolumeUnit);
      this.grpBox.Controls.Add(this.txtMass);
      this.grpBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.grpBox.ForeColor = System.Drawing.SystemColors.WindowText;
      this.grpBox.Location = new System.Drawing.Point(0, 0);
      this.grpBox.Name = "grpBox";
      this.grpBox.Size = new System.Drawing.Size(248, 210);
      this.grpBox.TabIndex = 0;
      this.grpBox.TabStop = false;
      this.grpBox.Text = "Title1";
      this.grpBox.Validating += new System.ComponentModel.CancelEventHandler(this.ctl_Validating);
      // 
      // txtNonApplicable
      // 
      this.txtNonApplicable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtNonApplicable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.txtNonApplicable.Location = new System.Drawing.Point(66, 178);
      this.txtNonApplicable.Name = "txtNonApplicable";
      this.txtNonApplicable.Size = new System.Drawing.Size(107, 20);
      this.txtNonApplicable.TabIndex = 11;
      this.txtNonApplicable.TextChanged += new System.EventHandler(this.txtNonApplicable_TextChanged);
      this.txtNonApplicable.Validating += new System.ComponentModel.CancelEventHandler(this.ctl_Validating);
      // 
      // chkCollectedWith
      // 
      this.chkCollectedWith.AutoSize = true;
      this.chkCollectedWith.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.chkCollectedWith.Location = new System.Drawing.Point(9, 180);
      this.chkCollectedWith.Name = "chkCollectedWith";
      this.chkCollectedWith.Size = new System.Drawing.Size(61, 17);
      this.chkCollectedWith.TabIndex = 10;
      this.chkCollectedWith.Text = "wird mit";
      this.chkCollectedWith.UseVisualStyleBackColor = true;
      this.chkCollectedWith.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
      // 
      // chkNotUsed
      // 
      this.chkNotUsed.AutoSize = true;
      this.chkNotUsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.chkNotUsed.Location = new System.Drawing.Point(9, 159);
      this.chkNotUsed.Name = "chkNotUsed";
      this.chkNotUsed.Size = new System.Drawing.Size(132, 17);
      this.chkNotUsed.TabIndex = 9;
      this.chkNotUsed.Text = "fällt im Betrieb nicht an";
      this.chkNotUsed.UseVisualStyleBackColor = true;
      this.chkNotUsed.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.label4.Location = new System.Drawing.Point(175, 181);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(70, 13);
      this.label4.TabIndex = 12;
      this.label4.Text = "mitgesammelt";
      this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // warningBox
      // 
      this.warningBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.warningBox.Image = global::Wastecheck.Properties.Resources.warning;
      this.warningBox.Location = new System.Drawing.Point(214, 18);
      this.warningBox.Name = "warningBox";
      this.warningBox.Size = new System.Drawing.Size(24, 24);
      this.warningBox.TabIndex = 29;
      this.warningBox.TabStop = false;
      this.warningBox.Visible = false;
      // 
      // lblMonoAsn
      // 
      this.lblMonoAsn.AutoSize = true;
      this.lblMonoAsn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.lblMonoAsn.Location = new System.Drawing.Point(49, 34);
      this.lblMonoAsn.Name = "lblMonoAsn";
      this.lblMonoAsn.Size = new System.Drawing.Size(147, 13);
      this.lblMonoAsn.TabIndex = 1;
      this.lblMonoAsn.Text = "(Monofraktion mit eigener SN)";
      // 
      // lblAsn
      // 
      this.lblAsn.AutoSize = true;
      this.lblAsn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.lblAsn.Location = new System.Drawing.Point(6, 105);
      this.lblAsn.Name = "lblAsn";
      this.lblAsn.Size = new System.Drawing.Size(25, 13);
      this.lblAsn.TabIndex = 7;
      this.lblAsn.Text = "SN:";
      // 
      // txtAsn
      // 
      this.txtAsn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.txtAsn.Location = new System.Drawing.Point(68, 102);
      this.txtAsn.Multiline = true;
      this.txtAsn.Name = "txtAsn";
      this.txtAsn.Size = new System.Drawing.Size(172, 51);
      this.txtAsn.TabIndex = 8;
      // 
      // lblMassUnit
      // 
      this.lblMassUnit.AutoSize = true;
      this.lblMassUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.lblMassUnit.Location = new System.Drawing.Point(155, 79);
      this.lblMassUnit.Name = "lblMassUnit";
      this.lblMassUnit.Size = new System.Drawing.Size(21, 13);
      this.lblMassUnit.TabIndex = 6;
      this.lblMassUnit.Text = "t/a";
      // 
      // lblAmount
      // 
      this.lblAmount.AutoSize = true;
      this.lblAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.lblAmount.Location = new System.Drawing.Point(6, 55);
      this.lblAmount.Name = "lblAmount";
      this.lblAmount.Size = new System.Drawing.Size(56, 13);
      this.lblAmount.TabIndex = 2;
      this.lblAmount.Text = "in Summe:";
      // 
      // txtVolume
      // 
      this.txtVolume.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.txtVolume.Location = new System.Drawing.Point(68, 52);
      this.txtVolume.Name = "txtVolume";
      this.txtVolume.Size = new System.Drawing.Size(82, 20);
      this.txtVolume.TabIndex = 3;
      this.txtVolume.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txtVolume.TextChanged += new System.EventHandler(this.txtVolume_TextChanged);
      this.txtVolume.Validating += new System.ComponentModel.CancelEventHandler(this.ctl_Validating);
      // 
      // lblTitle2
      // 
      this.lblTitle2.AutoSize = true;
      this.lblTitle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
      this.lblTitle2.Location = new System.Drawing.Point(6, 16);
      this.lblTitle2.Name = "lblTitle2";
      this.lblTitle2.Size = new System.Drawing.Size(43, 15);
      this.lblTitle2.TabIndex = 0;
      this.lblTitle2.Text = "Title2";
      // 
      // lblVolumeUnit
      // 
      this.lblVolumeUnit.AutoSize = true;
      this.lblVolumeUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.lblVolumeUnit.Location = new System.Drawing.Point(155, 55);
      this.lblVolumeUnit.Name = "lblVolumeUnit";
      this.lblVolumeUnit.Size = new System.Drawing.Size(29, 13);
      this.lblVolumeUnit.TabIndex = 4;
      this.lblVolumeUnit.Text = "m³/a";
      // 
      // txtMass
      // 
      this.txtMass.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.txtMass.Location = new System.Drawing.Point(68, 76);
      this.txtMass.Name = "txtMass";
      this.txtMass.Size = new System.Drawing.Size(82, 20);
      this.txtMass.TabIndex = 5;
      this.txtMass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txtMass.TextChanged += new System.EventHandler(this.txtMass_TextChanged);
      this.txtMass.Validating += new System.ComponentModel.CancelEventHandler(this.ctl_Validating);
      // 
      // toolTip1
      // 
      this.toolTip1.AutoPopDelay = 30000;
      this.toolTip1.InitialDelay = 500;
      this.toolTip1.ReshowDelay = 100;
      // 
      // WasteInputProd
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.grpBox);
      this.Name = "WasteInputProd";
      this.Size = new System.Drawing.Size(248, 210);
      this.grpBox.ResumeLayout(false);
      this.grpBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.warningBox)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    public string Title1 {
      get { return grpBox.Text;  }
      set { grpBox.Text = value; }
    }

    public string Title2 {
      get { return lblTitle2.Text;  }
      set { lblTitle2.Text = value; }
    }

    /// <summary>
    /// Holds the only stored amount, and NaN means empty. Volume is derived as mass divided by 0.2,
    /// so a volume of 10 gives a mass of 2.00.
    /// </summary>
    private float m_Mass = float.NaN;
    public float Volume {
      get { return m_Mass / 0.2f;  }
      set { m_Mass = value * 0.2f; 
            UpdateMass();
          }
    }

    public float Mass {
      get           { return m_Mass; }
      set {
        m_Mass = value;
        UpdateMass();
      }
    }

    private string m_WasteKey = string.Empty;
    public string WasteKey {
      get { return m_WasteKey;  }
      set { m_WasteKey = value; }
    }

    public void UpdateConrols(DocumentData doc) {
      // NonApplicableText is set before Mass because changing the check boxes runs
      // UpdateControlState, which resets Mass to NaN or 0. Setting Mass afterwards keeps the row's
      // value.
      DocumentData.WasteRow row = doc.Waste.FindByWasteKey(m_WasteKey);
      if (row != null) {
        NonApplicableText = row.SeperateSys ? string.Empty : row.NonApplicable; 
        Mass              = row.Mass;
        txtAsn.Text       = row.ASN;
      } else {
        NonApplicableText = string.Empty;
        Mass              = Single.NaN;
        txtAsn.Text       = string.Empty;
        txtNonApplicable.Text = string.Empty;
      }
    }

    public void Apply(DocumentData doc) {
      DocumentData.WasteRow row = doc.Waste.FindByWasteKey(m_WasteKey);
      if (row != null) {
        // An empty amount (NaN) is stored as 0. SeperateSys is then derived, and it is true only
        // when neither check box supplied a text.
        row.Mass      = float.IsNaN(Mass) ? 0.0f : Mass;
        row.ASN       = txtAsn.Text;
        row.NonApplicable      = NonApplicableText;
        row.SeperateSys        = row.NonApplicable.Length < 1;
      }
    }

    /// <summary>
    /// When "not used" is checked, the getter returns that check box's own caption, and the setter
    /// recognises exactly that caption again. That caption therefore works as the stored marker
    /// value, so changing it changes how saved rows are read back.
    /// </summary>
    private string NonApplicableText {
      get {
        if (chkNotUsed.Checked)
          return chkNotUsed.Text;
        if (chkCollectedWith.Checked)
          return txtNonApplicable.Text;
        return string.Empty;
      }
      set {      
        if (value == chkNotUsed.Text) {
          chkNotUsed.Checked = true;
          chkCollectedWith.Checked = false;
        } else if (!string.IsNullOrEmpty(value)) {
          // The box is checked before the text is written because checking runs
          // UpdateControlState. That method clears txtNonApplicable while it is disabled, which
          // would wipe text written earlier.
          chkCollectedWith.Checked = true;
          txtNonApplicable.Text = value;
          chkNotUsed.Checked = false;
        } else {
          chkNotUsed.Checked = false;
          chkCollectedWith.Checked = false;
        }
      }
    }

    public WasteInputProd() {
      InitializeComponent();
      chkNotUsed.Text = "fällt im Betrieb nicht an";
      UpdateControlState();
    }

    private void UpdateMass()  {
      if (float.IsNaN(m_Mass)) {
        txtMass.Text = string.Empty;
        txtVolume.Text = string.Empty;
        return;
      }  
      // Both boxes are written while inTextChanged is false. Each TextChanged handler reparses its
      // own box and rewrites the other, so the shown values are rounded to two decimals.
      txtMass.Text   = Mass.ToString("0.00");
      txtVolume.Text = Volume.ToString("0.00");
    }

    public bool Validate() {
      string msg = null;
      // msg stays null when the input is valid. The amount checks run only when neither check box
      // is set, and a NaN amount gets a different message from an amount that is zero or negative.
      if (chkCollectedWith.Checked && txtNonApplicable.Text.Trim().Length < 1)  {
        msg = "Es muss angegeben werden mit welcher Fraktion diese Fraktion mitgesammelt wird!";
      }
      if (!chkNotUsed.Checked && !chkCollectedWith.Checked) {
        if (float.IsNaN(m_Mass)) {
          msg = string.Format("Für '{0}' muss ein Wert eingegeben werden!", lblAmount.Text.TrimEnd(':'));
        } else if (m_Mass <= 0.0f) {
          msg = string.Format("Für '{0}' muss ein Wert > 0 eingegeben werden!", lblAmount.Text.TrimEnd(':'));
        }
      } 

      if (string.IsNullOrEmpty(msg)) {
        warningBox.Visible = false;
        toolTip1.SetToolTip(warningBox, string.Empty);
      } else {
        warningBox.Visible = true;
        toolTip1.SetToolTip(warningBox, msg);
      }
      // Returns true only when no message was set. The warning icon is shown or hidden to match.
      return msg == null;
    }
  
    #region event handling

    private void ctl_Validating(object sender, System.ComponentModel.CancelEventArgs e)  {
      Validate();
    }

    private void UpdateControlState()  {
      txtNonApplicable.Enabled = chkCollectedWith.Checked;
      if (!txtNonApplicable.Enabled) {
        txtNonApplicable.Text = string.Empty;
      }
      // Marking the fraction as not used or collected with another clears the amount to NaN and
      // locks the amount fields. Unmarking it sets the amount to 0, so the boxes show 0.00 instead
      // of staying empty.
      if (chkNotUsed.Checked || chkCollectedWith.Checked) {
        Mass = Single.NaN;
        txtMass.Enabled = false;
        txtVolume.Enabled = false;
        txtAsn.Enabled = false;
      } else {
        Mass = 0;
        txtMass.Enabled = true;
        txtVolume.Enabled = true;
        txtAsn.Enabled = true;
      }
    }

    /// <summary>
    /// Parses with float.TryParse using the current culture. Unparsable or empty text yields NaN,
    /// which the handlers show as an empty counterpart box.
    /// </summary>
    private float ConvertToFloat(string s) {
      float val;
      if (float.TryParse(s, out val)) {
        return val;
      } else {
        return float.NaN;
      }
    }
    /// <summary>
    /// Set while one amount box writes the other, so the second TextChanged handler returns at once
    /// instead of reparsing and writing back.
    /// </summary>
    private bool inTextChanged = false;

    private void txtVolume_TextChanged(object sender, System.EventArgs e)     {
      if (inTextChanged) {
        return;
      }    
      m_Mass = ConvertToFloat(txtVolume.Text) * 0.2f;

      inTextChanged = true;
      txtMass.Text = float.IsNaN(Mass) ? string.Empty : Mass.ToString("0.00");
      inTextChanged = false;
    }

    private void txtMass_TextChanged(object sender, System.EventArgs e) {
      if (inTextChanged) {
        return;
      }    
      m_Mass = ConvertToFloat(txtMass.Text);
      inTextChanged = true;
      txtVolume.Text = float.IsNaN(Volume) ? string.Empty : Volume.ToString("0.00");
      inTextChanged = false;
    }
    /// <summary>
    /// The check boxes exclude each other. Unchecking the other box raises this handler again for
    /// that box, so UpdateControlState and Validate can run twice for one click.
    /// </summary>
    private void chk_CheckedChanged(object sender, EventArgs e) {
      if (sender == chkCollectedWith) {
        if (chkCollectedWith.Checked) {
          chkNotUsed.Checked = false;
        }
      } else if (sender == chkNotUsed) {
        if (chkNotUsed.Checked) {
          chkCollectedWith.Checked = false;
        }
      }
      UpdateControlState();
      Validate();
    }

    private void txtNonApplicable_TextChanged(object sender, EventArgs e) {
      Validate();
    }
    
    #endregion
  }
}
