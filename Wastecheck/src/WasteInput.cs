/*
 * Edits the Waste row whose key is WasteKey: UpdateConrols copies the row into the controls, Apply
 * writes them back, and Validate shows a warning icon with the message as tooltip. The amount is
 * held once in m_Mass in t/a; the mass and volume boxes are kept in step through the factor 0.2,
 * and inTextChanged stops each box's update from feeding back into the other. The not-arising and
 * collected-with checkboxes exclude each other, encode the NonApplicable text, and disable the
 * amount inputs and reset the mass when either is checked.
 */
using System;
using System.Windows.Forms;

namespace Wastecheck
{
  /// <summary>
  /// Eingabe einer getrennt gesammelten haushaltsähnlichen Abfallfraktion: Sammelsystem,
  /// zentrale Sammelstelle, Behältervolumen und Menge (Geschwister von WasteInputProd).
  /// </summary>
  public class WasteInput : System.Windows.Forms.UserControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox grpBox;
    private System.Windows.Forms.Label lblTitleInfo;
    private System.Windows.Forms.CheckBox chkSeperateSys;
    private System.Windows.Forms.CheckBox chkCollectIsle;
    private System.Windows.Forms.Label lblBoxVolume;
    private System.Windows.Forms.TextBox txtBoxVolume;
    private System.Windows.Forms.Label lblBoxVolumeUnit;
    private System.Windows.Forms.Label lblAmount;
    private System.Windows.Forms.TextBox txtVolume;
    private System.Windows.Forms.Label lblVolumeUnit;
    private System.Windows.Forms.TextBox txtMass;
    private System.Windows.Forms.Label lblMassUnit;
    private System.Windows.Forms.CheckBox chkNotUsed;
    private System.Windows.Forms.CheckBox chkCollectedWith;
    private System.Windows.Forms.TextBox txtNonApplicable;
    private System.Windows.Forms.Label lblCollectedWith;
    private System.Windows.Forms.PictureBox warningBox;
    private System.Windows.Forms.ToolTip toolTip1;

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

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.grpBox = new System.Windows.Forms.GroupBox();
      this.lblTitleInfo = new System.Windows.Forms.Label();
      this.chkSeperateSys = new System.Windows.Forms.CheckBox();
      this.chkCollectIsle = new System.Windows.Forms.CheckBox();
      this.lblBoxVolume = new System.Windows.Forms.Label();
      this.txtBoxVolume = new System.Windows.Forms.TextBox();
      this.lblBoxVolumeUnit = new System.Windows.Forms.Label();
      this.lblAmount = new System.Windows.Forms.Label();
      this.txtVolume = new System.Windows.Forms.TextBox();
      this.lblVolumeUnit = new System.Windows.Forms.Label();
      this.txtMass = new System.Windows.Forms.TextBox();
      this.lblMassUnit = new System.Windows.Forms.Label();
      this.chkNotUsed = new System.Windows.Forms.CheckBox();
      this.chkCollectedWith = new System.Windows.Forms.CheckBox();
      this.txtNonApplicable = new System.Windows.Forms.TextBox();
      this.lblCollectedWith = new System.Windows.Forms.Label();
      this.warningBox = new System.Windows.Forms.PictureBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.grpBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.warningBox)).BeginInit();
      this.SuspendLayout();
      System.Drawing.Font small = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      // 
      // grpBox
      // 
      this.grpBox.BackColor = System.Drawing.SystemColors.Window;
      this.grpBox.Controls.AddRange(new System.Windows.Forms.Control[] {
        this.warningBox, this.lblTitleInfo, this.chkSeperateSys, this.chkCollectIsle, this.lblBoxVolume, this.txtBoxVolume,
        this.lblBoxVolumeUnit, this.lblAmount, this.txtVolume, this.lblVolumeUnit, this.txtMass, this.lblMassUnit,
        this.chkNotUsed, this.chkCollectedWith, this.txtNonApplicable, this.lblCollectedWith });
      this.grpBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.grpBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
      this.grpBox.Location = new System.Drawing.Point(0, 0);
      this.grpBox.Name = "grpBox";
      this.grpBox.Size = new System.Drawing.Size(248, 208);
      this.grpBox.TabIndex = 0;
      this.grpBox.TabStop = false;
      this.grpBox.Text = "Title";
      // 
      // lblTitleInfo
      // 
      this.lblTitleInfo.Font = small;
      this.lblTitleInfo.Location = new System.Drawing.Point(6, 17);
      this.lblTitleInfo.Name = "lblTitleInfo";
      this.lblTitleInfo.Size = new System.Drawing.Size(200, 28);
      this.lblTitleInfo.Text = "TitleInfo";
      // 
      // chkSeperateSys
      // 
      this.chkSeperateSys.AutoSize = true;
      this.chkSeperateSys.Font = small;
      this.chkSeperateSys.Location = new System.Drawing.Point(9, 45);
      this.chkSeperateSys.Name = "chkSeperateSys";
      this.chkSeperateSys.TabIndex = 1;
      this.chkSeperateSys.Text = "eigenes Sammelsystem";
      // 
      // chkCollectIsle
      // 
      this.chkCollectIsle.AutoSize = true;
      this.chkCollectIsle.Font = small;
      this.chkCollectIsle.Location = new System.Drawing.Point(9, 63);
      this.chkCollectIsle.Name = "chkCollectIsle";
      this.chkCollectIsle.TabIndex = 2;
      this.chkCollectIsle.Text = "CollectIsle";
      // 
      // lblBoxVolume, txtBoxVolume, lblBoxVolumeUnit
      // 
      this.lblBoxVolume.AutoSize = true;
      this.lblBoxVolume.Font = small;
      this.lblBoxVolume.Location = new System.Drawing.Point(6, 87);
      this.lblBoxVolume.Text = "Behälter:";
      this.txtBoxVolume.Font = small;
      this.txtBoxVolume.Location = new System.Drawing.Point(68, 84);
      this.txtBoxVolume.Name = "txtBoxVolume";
      this.txtBoxVolume.Size = new System.Drawing.Size(82, 20);
      this.txtBoxVolume.TabIndex = 3;
      this.txtBoxVolume.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txtBoxVolume.Validating += new System.ComponentModel.CancelEventHandler(this.ctl_Validating);
      this.lblBoxVolumeUnit.AutoSize = true;
      this.lblBoxVolumeUnit.Font = small;
      this.lblBoxVolumeUnit.Location = new System.Drawing.Point(155, 87);
      this.lblBoxVolumeUnit.Text = "Liter";
      // 
      // lblAmount, txtVolume, lblVolumeUnit, txtMass, lblMassUnit
      // 
      this.lblAmount.AutoSize = true;
      this.lblAmount.Font = small;
      this.lblAmount.Location = new System.Drawing.Point(6, 109);
      this.lblAmount.Text = "in Summe:";
      this.txtVolume.Font = small;
      this.txtVolume.Location = new System.Drawing.Point(68, 106);
      this.txtVolume.Name = "txtVolume";
      this.txtVolume.Size = new System.Drawing.Size(82, 20);
      this.txtVolume.TabIndex = 4;
      this.txtVolume.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txtVolume.TextChanged += new System.EventHandler(this.txtVolume_TextChanged);
      this.txtVolume.Validating += new System.ComponentModel.CancelEventHandler(this.ctl_Validating);
      this.lblVolumeUnit.AutoSize = true;
      this.lblVolumeUnit.Font = small;
      this.lblVolumeUnit.Location = new System.Drawing.Point(155, 109);
      this.lblVolumeUnit.Text = "m³/a";
      this.txtMass.Font = small;
      this.txtMass.Location = new System.Drawing.Point(68, 128);
      this.txtMass.Name = "txtMass";
      this.txtMass.Size = new System.Drawing.Size(82, 20);
      this.txtMass.TabIndex = 5;
      this.txtMass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txtMass.TextChanged += new System.EventHandler(this.txtMass_TextChanged);
      this.txtMass.Validating += new System.ComponentModel.CancelEventHandler(this.ctl_Validating);
      this.lblMassUnit.AutoSize = true;
      this.lblMassUnit.Font = small;
      this.lblMassUnit.Location = new System.Drawing.Point(155, 131);
      this.lblMassUnit.Text = "t/a";
      // 
      // chkNotUsed, chkCollectedWith, txtNonApplicable, lblCollectedWith
      // 
      this.chkNotUsed.AutoSize = true;
      this.chkNotUsed.Font = small;
      this.chkNotUsed.Location = new System.Drawing.Point(9, 150);
      this.chkNotUsed.Name = "chkNotUsed";
      this.chkNotUsed.TabIndex = 6;
      this.chkNotUsed.Text = Util.WasteNoteUsedText;
      this.chkNotUsed.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
      this.chkCollectedWith.AutoSize = true;
      this.chkCollectedWith.Font = small;
      this.chkCollectedWith.Location = new System.Drawing.Point(9, 170);
      this.chkCollectedWith.Name = "chkCollectedWith";
      this.chkCollectedWith.TabIndex = 7;
      this.chkCollectedWith.Text = "wird mit";
      this.chkCollectedWith.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
      this.txtNonApplicable.Font = small;
      this.txtNonApplicable.Location = new System.Drawing.Point(72, 168);
      this.txtNonApplicable.Name = "txtNonApplicable";
      this.txtNonApplicable.Size = new System.Drawing.Size(72, 20);
      this.txtNonApplicable.TabIndex = 8;
      this.txtNonApplicable.TextChanged += new System.EventHandler(this.txtNonApplicable_TextChanged);
      this.lblCollectedWith.AutoSize = true;
      this.lblCollectedWith.Font = small;
      this.lblCollectedWith.Location = new System.Drawing.Point(147, 171);
      this.lblCollectedWith.Text = "mitgesammelt";
      // 
      // warningBox
      // 
      this.warningBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.warningBox.Image = global::Wastecheck.Properties.Resources.warning;
      this.warningBox.Location = new System.Drawing.Point(214, 18);
      this.warningBox.Name = "warningBox";
      this.warningBox.Size = new System.Drawing.Size(24, 24);
      this.warningBox.TabStop = false;
      this.warningBox.Visible = false;
      // 
      // toolTip1
      // 
      this.toolTip1.AutoPopDelay = 30000;
      this.toolTip1.InitialDelay = 500;
      this.toolTip1.ReshowDelay = 100;
      // 
      // WasteInput
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.grpBox);
      this.Name = "WasteInput";
      this.Size = new System.Drawing.Size(248, 208);
      this.grpBox.ResumeLayout(false);
      this.grpBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.warningBox)).EndInit();
      this.ResumeLayout(false);
    }

    public WasteInput() {
      InitializeComponent();
      // With both checkboxes clear this enables the inputs and sets the mass to 0, so a new
      // control shows 0 rather than empty boxes.
      UpdateControlState();
    }

    public string Title {
      get { return grpBox.Text;  }
      set { grpBox.Text = value; }
    }

    public string TitleInfo {
      get { return lblTitleInfo.Text;  }
      set { lblTitleInfo.Text = value; }
    }

    public string CollectIsleText {
      get { return chkCollectIsle.Text;  }
      set { chkCollectIsle.Text = value; }
    }

    public bool SeperateSystemChecked {
      get { return chkSeperateSys.Checked;  }
      set { chkSeperateSys.Checked = value; }
    }

    private string m_WasteKey = string.Empty;
    public string WasteKey {
      get { return m_WasteKey;  }
      set { m_WasteKey = value; }
    }

    private float m_Mass = float.NaN;
    public float Mass {
      get { return m_Mass; }
      set {
        m_Mass = value;
        UpdateMass();
      }
    }

    /// <summary>
    /// Volume is derived from the mass with the density of WasteInputProd (0.2 t/m³).
    /// </summary>
    public float Volume {
      // Example: 2 t/a gives 10 m³/a, and setting 10 m³/a stores 2 t/a; NaN stays NaN.
      get { return m_Mass / 0.2f;  }
      set {
        m_Mass = value * 0.2f;
        UpdateMass();
      }
    }

    public void UpdateConrols(DocumentData doc) {
      DocumentData.WasteRow row = doc.Waste.FindByWasteKey(m_WasteKey);
      if (row != null) {
        // The texts come first: toggling the checkboxes resets the amount.
        NonApplicableText        = row.NonApplicable;
        SeperateSystemChecked    = row.SeperateSys;
        chkCollectIsle.Checked   = row.CollectIsle;
        // A negative stored BoxVolume, such as the -1 default, is shown as an empty box.
        txtBoxVolume.Text        = row.BoxVolume < 0 ? string.Empty : row.BoxVolume.ToString();
        // For a non-applicable row the stored mass is ignored and both amount boxes stay empty.
        Mass                     = row.IsApplicable() ? row.Mass : float.NaN;
      } else {
        NonApplicableText        = string.Empty;
        SeperateSystemChecked    = false;
        chkCollectIsle.Checked   = false;
        txtBoxVolume.Text        = string.Empty;
        Mass                     = float.NaN;
      }
    }

    /// <summary>
    /// Does nothing when the document has no row for WasteKey; NonApplicable is written first so
    /// that IsApplicable below sees the new state.
    /// </summary>
    public void Apply(DocumentData doc) {
      DocumentData.WasteRow row = doc.Waste.FindByWasteKey(m_WasteKey);
      if (row != null) {
        row.NonApplicable = NonApplicableText;
        bool applicable   = row.IsApplicable();
        row.SeperateSys   = applicable && chkSeperateSys.Checked;
        row.CollectIsle   = applicable && chkCollectIsle.Checked;
        int box           = Util.ToInt(txtBoxVolume.Text);
        // A box value that Util.ToInt does not return above 0, or any non-applicable row, is
        // stored as -1; e.g. "0" gives -1.
        row.BoxVolume     = applicable && box > 0 ? box : -1;
        // A non-applicable row, whose mass UpdateControlState set to NaN, is saved with Mass 0.
        row.Mass          = float.IsNaN(Mass) ? 0.0f : Mass;
      }
    }

    /// <summary>
    /// The not-arising state is stored as the checkbox's own label text, the collected-with state
    /// as the free text; e.g. "Papier" in the box is stored as "Papier".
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
        chkNotUsed.Checked = value == chkNotUsed.Text;
        chkCollectedWith.Checked = !string.IsNullOrEmpty(value) && value != chkNotUsed.Text;
        // The text is set only after both checkboxes, because each checkbox change runs
        // UpdateControlState, which clears the box while collected-with is unchecked; any
        // non-empty value other than the label selects collected-with.
        if (chkCollectedWith.Checked)
          txtNonApplicable.Text = value;
      }
    }

    public bool Validate() {
      string msg = null;
      // The two blocks exclude each other, so at most one message is set: amounts are checked only
      // when neither checkbox is ticked.
      if (chkCollectedWith.Checked && txtNonApplicable.Text.Trim().Length < 1)  {
        msg = "Es muss angegeben werden mit welcher Fraktion diese Fraktion mitgesammelt wird!";
      }
      if (!chkNotUsed.Checked && !chkCollectedWith.Checked) {
        int box = Util.ToInt(txtBoxVolume.Text);
        if (float.IsNaN(m_Mass)) {
          // The label text "in Summe:" is trimmed to "in Summe" for the message.
          msg = string.Format("Für '{0}' muss ein Wert eingegeben werden!", lblAmount.Text.TrimEnd(':'));
        } else if (m_Mass <= 0.0f) {
          msg = string.Format("Für '{0}' muss ein Wert > 0 eingegeben werden!", lblAmount.Text.TrimEnd(':'));
        } else if (txtBoxVolume.Text.Trim().Length > 0 && box <= 0) {
          msg = "Das Behältervolumen muss eine ganze Zahl > 0 sein!";
        }
      }

      warningBox.Visible = msg != null;
      toolTip1.SetToolTip(warningBox, msg ?? string.Empty);
      return msg == null;
    }

    #region event handling

    /// <summary>
    /// e.Cancel is never set, so focus may leave a box with an error; only the warning icon reports
    /// it.
    /// </summary>
    private void ctl_Validating(object sender, System.ComponentModel.CancelEventArgs e)  {
      Validate();
    }

    private void UpdateMass()  {
      // The flag keeps the TextChanged handlers from parsing the formatted text back into m_Mass,
      // which would replace it by its rounded value and rewrite the other box.
      inTextChanged = true;
      txtMass.Text   = float.IsNaN(m_Mass) ? string.Empty : Mass.ToString(Util.FloatFormat);
      txtVolume.Text = float.IsNaN(m_Mass) ? string.Empty : Volume.ToString(Util.FloatFormat);
      inTextChanged = false;
    }

    private void UpdateControlState()  {
      bool applicable = !chkNotUsed.Checked && !chkCollectedWith.Checked;
      txtNonApplicable.Enabled = chkCollectedWith.Checked;
      if (!txtNonApplicable.Enabled)
        txtNonApplicable.Text = string.Empty;
      foreach (Control c in new Control[] { chkSeperateSys, chkCollectIsle, txtBoxVolume, txtVolume, txtMass })
        c.Enabled = applicable;
      // Every checkbox change thus resets the amount: 0 when the fraction arises, NaN when it does
      // not.
      Mass = applicable ? 0f : float.NaN;
    }

    private bool inTextChanged = false;

    private void txtVolume_TextChanged(object sender, System.EventArgs e) {
      if (inTextChanged)
        return;
      // Typing a volume updates m_Mass and only the mass box; e.g. 10 becomes 2 t/a.
      m_Mass = Util.ToFloat(txtVolume.Text) * 0.2f;
      inTextChanged = true;
      txtMass.Text = float.IsNaN(m_Mass) ? string.Empty : Mass.ToString(Util.FloatFormat);
      inTextChanged = false;
    }

    private void txtMass_TextChanged(object sender, System.EventArgs e) {
      if (inTextChanged)
        return;
      m_Mass = Util.ToFloat(txtMass.Text);
      inTextChanged = true;
      txtVolume.Text = float.IsNaN(m_Mass) ? string.Empty : Volume.ToString(Util.FloatFormat);
      inTextChanged = false;
    }

    private void chk_CheckedChanged(object sender, EventArgs e) {
      CheckBox other = sender == chkNotUsed ? chkCollectedWith : chkNotUsed;
      // Unchecking the other box raises this handler again for it, which finds it unchecked and
      // only refreshes state and validation.
      if ((sender as CheckBox).Checked)
        other.Checked = false;
      UpdateControlState();
      Validate();
    }

    private void txtNonApplicable_TextChanged(object sender, EventArgs e) {
      Validate();
    }

    #endregion
  }
}
