/*
 * Dialog that edits the settings of an NPrintManager and shows a rendered preview of the page. The
 * constructor builds the controls, then LoadFromManager copies the manager's values into them.
 * After that, every control change goes through OnSettingChanged to SaveToManager, which writes
 * all values back and renders the preview again. A change of printer reloads the whole dialog
 * instead. When the manager rejects a setting, the dialog shows a warning and restores the
 * manager's values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZenlaRen.Utility;

namespace ZenlaRen.Diagram.VisualInterface
{
	/// <summary>
	/// The print dialog of NPrintManager: printer, paper, margins and fitting on the right, the
	/// page as it will be printed on the left. Every change is written to the print manager and
	/// the preview is rendered again.
	/// </summary>
	internal class NPrintPreviewForm : Form
	{
		#region Data

		internal NPrintManager m_PrintManager;
		/// <summary>
		/// Set while LoadFromManager fills the controls, so the change events this raises are
		/// ignored instead of writing half-loaded values back.
		/// </summary>
		private bool m_bUpdating;

		private PictureBox m_Preview;
		private ComboBox m_PrinterCombo;
		private ComboBox m_PaperSizeCombo;
		private ComboBox m_PaperSourceCombo;
		private ComboBox m_FitStrategyCombo;
		private ComboBox m_AlignmentCombo;
		private NumericUpDown m_CopiesUpDown;
		private NumericUpDown m_LeftMarginUpDown;
		private NumericUpDown m_RightMarginUpDown;
		private NumericUpDown m_TopMarginUpDown;
		private NumericUpDown m_BottomMarginUpDown;
		private CheckBox m_LandscapeCheck;
		private CheckBox m_GrayScaleCheck;
		private CheckBox m_AntialiasingCheck;
		private Button m_PrintButton;
		private Button m_CloseButton;

		#endregion

		#region Construction

		public NPrintPreviewForm(NPrintManager printManager)
		{
			m_PrintManager = printManager;
			InitializeComponent();
			LoadFromManager();
		}

		private void InitializeComponent()
		{
			SuspendLayout();

			m_Preview = new PictureBox();
			m_Preview.Location = new Point(8, 8);
			m_Preview.Size = new Size(352, 420);
			m_Preview.BorderStyle = BorderStyle.FixedSingle;
			m_Preview.BackColor = SystemColors.AppWorkspace;
			m_Preview.SizeMode = PictureBoxSizeMode.CenterImage;
			Controls.Add(m_Preview);

			int y = 8;
			m_PrinterCombo = AddCombo("Printer:", ref y);
			m_PaperSizeCombo = AddCombo("Paper size:", ref y);
			m_PaperSourceCombo = AddCombo("Paper source:", ref y);
			m_CopiesUpDown = AddUpDown("Copies:", 0, 1, 999, ref y);
			m_LandscapeCheck = AddCheck("Landscape", ref y);
			m_LeftMarginUpDown = AddUpDown("Left margin:", 2, 0, 10000, ref y);
			m_RightMarginUpDown = AddUpDown("Right margin:", 2, 0, 10000, ref y);
			m_TopMarginUpDown = AddUpDown("Top margin:", 2, 0, 10000, ref y);
			m_BottomMarginUpDown = AddUpDown("Bottom margin:", 2, 0, 10000, ref y);
			m_FitStrategyCombo = AddCombo("Fit strategy:", ref y);
			m_AlignmentCombo = AddCombo("Alignment:", ref y);
			m_GrayScaleCheck = AddCheck("Gray scale", ref y);
			m_AntialiasingCheck = AddCheck("Use antialiasing", ref y);

			m_PrintButton = new Button();
			m_PrintButton.Text = "Print";
			m_PrintButton.Location = new Point(460, 404);
			m_PrintButton.Size = new Size(80, 24);
			m_PrintButton.Click += new EventHandler(OnPrint);
			Controls.Add(m_PrintButton);

			m_CloseButton = new Button();
			m_CloseButton.Text = "Close";
			m_CloseButton.Location = new Point(548, 404);
			m_CloseButton.Size = new Size(80, 24);
			m_CloseButton.DialogResult = DialogResult.Cancel;
			Controls.Add(m_CloseButton);

			CancelButton = m_CloseButton;
			ClientSize = new Size(636, 436);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Print Preview";

			ResumeLayout(false);
		}

		private void AddLabel(string text, int y)
		{
			Label label = new Label();
			label.Text = text;
			label.Location = new Point(372, y + 3);
			label.Size = new Size(92, 18);
			Controls.Add(label);
		}

		/// <summary>
		/// DropDownList allows only listed items, so SelectedItem is always one of the strings
		/// added by LoadFromManager or null. The ref y moves each helper's control one row down.
		/// </summary>
		private ComboBox AddCombo(string text, ref int y)
		{
			AddLabel(text, y);
			ComboBox combo = new ComboBox();
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Location = new Point(468, y);
			combo.Size = new Size(160, 21);
			combo.SelectedIndexChanged += new EventHandler(OnSettingChanged);
			Controls.Add(combo);
			y += 28;
			return combo;
		}

		/// <summary>
		/// Margins take two decimals in 0..10000; copies take whole numbers in 1..999.
		/// </summary>
		private NumericUpDown AddUpDown(string text, int decimals, decimal min, decimal max, ref int y)
		{
			AddLabel(text, y);
			NumericUpDown upDown = new NumericUpDown();
			upDown.DecimalPlaces = decimals;
			upDown.Minimum = min;
			upDown.Maximum = max;
			upDown.Location = new Point(468, y);
			upDown.Size = new Size(80, 20);
			upDown.ValueChanged += new EventHandler(OnSettingChanged);
			Controls.Add(upDown);
			y += 28;
			return upDown;
		}

		private CheckBox AddCheck(string text, ref int y)
		{
			CheckBox check = new CheckBox();
			check.Text = text;
			check.Location = new Point(468, y);
			check.Size = new Size(160, 20);
			check.CheckedChanged += new EventHandler(OnSettingChanged);
			Controls.Add(check);
			y += 26;
			return check;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Shows the manager's settings; the paper lists are those of the selected printer.
		/// </summary>
		internal void LoadFromManager()
		{
			m_bUpdating = true;
			try
			{
				m_PrinterCombo.Items.Clear();
				foreach (string printer in m_PrintManager.m_arrInstalledPrinters)
					m_PrinterCombo.Items.Add(printer);
				m_PrinterCombo.SelectedItem = m_PrintManager.PrinterName;

				m_PaperSizeCombo.Items.Clear();
				foreach (System.Drawing.Printing.PaperSize paperSize in m_PrintManager.m_arrPaperSizes)
					m_PaperSizeCombo.Items.Add(paperSize.PaperName);
				m_PaperSizeCombo.SelectedItem = m_PrintManager.PaperSize;

				m_PaperSourceCombo.Items.Clear();
				foreach (System.Drawing.Printing.PaperSource paperSource in m_PrintManager.m_arrPaperSources)
					m_PaperSourceCombo.Items.Add(paperSource.SourceName);
				m_PaperSourceCombo.SelectedItem = m_PrintManager.PaperSource;

				// NumericUpDown.Value throws outside Minimum..Maximum, so the manager's value is
				// clamped first; a Copies of 0, for example, shows as 1.
				m_CopiesUpDown.Value = Math.Max(m_CopiesUpDown.Minimum, Math.Min(m_CopiesUpDown.Maximum, m_PrintManager.Copies));
				m_LandscapeCheck.Checked = m_PrintManager.Landscape;
				SetMargin(m_LeftMarginUpDown, m_PrintManager.LeftMargin);
				SetMargin(m_RightMarginUpDown, m_PrintManager.RightMargin);
				SetMargin(m_TopMarginUpDown, m_PrintManager.TopMargin);
				SetMargin(m_BottomMarginUpDown, m_PrintManager.BottomMargin);

				NSystem.FillComboFromEnum(m_FitStrategyCombo, m_PrintManager.FitStrategy, typeof(FitStrategy), true);
				NSystem.FillComboFromEnum(m_AlignmentCombo, m_PrintManager.DocumentAlignment, typeof(ContentAlignment), true);
				m_GrayScaleCheck.Checked = m_PrintManager.GrayScale;
				m_AntialiasingCheck.Checked = m_PrintManager.UseAntialiasing;
			}
			finally
			{
				m_bUpdating = false;
			}
			// Rendered once, after the guard is off, rather than once for each control filled.
			UpdatePreview();
		}

		/// <summary>
		/// Writes the dialog to the manager. A new printer brings its own paper lists and
		/// defaults, which are shown again.
		/// </summary>
		internal void SaveToManager()
		{
			// A new printer returns right after the reload, so no other control is written in this
			// call; LoadFromManager shows what the manager holds for that printer.
			string printer = m_PrinterCombo.SelectedItem as string;
			if (printer != null && printer != m_PrintManager.PrinterName)
			{
				m_PrintManager.PrinterName = printer;
				LoadFromManager();
				return;
			}

			// With nothing selected, the manager keeps its current paper size or source.
			if (m_PaperSizeCombo.SelectedItem != null)
				m_PrintManager.PaperSize = (string)m_PaperSizeCombo.SelectedItem;
			if (m_PaperSourceCombo.SelectedItem != null)
				m_PrintManager.PaperSource = (string)m_PaperSourceCombo.SelectedItem;

			// The cast cannot overflow because the up-down stops at 999.
			m_PrintManager.Copies = (short)m_CopiesUpDown.Value;
			m_PrintManager.Landscape = m_LandscapeCheck.Checked;
			m_PrintManager.LeftMargin = (float)m_LeftMarginUpDown.Value;
			m_PrintManager.RightMargin = (float)m_RightMarginUpDown.Value;
			m_PrintManager.TopMargin = (float)m_TopMarginUpDown.Value;
			m_PrintManager.BottomMargin = (float)m_BottomMarginUpDown.Value;
			// The fit strategy is taken by position, so the combo's order must match the enum's
			// values; the alignment is parsed from the item text instead.
			m_PrintManager.FitStrategy = (FitStrategy)m_FitStrategyCombo.SelectedIndex;
			if (m_AlignmentCombo.SelectedItem != null)
				m_PrintManager.DocumentAlignment = (ContentAlignment)Enum.Parse(typeof(ContentAlignment), (string)m_AlignmentCombo.SelectedItem);
			m_PrintManager.GrayScale = m_GrayScaleCheck.Checked;
			m_PrintManager.UseAntialiasing = m_AntialiasingCheck.Checked;
			UpdatePreview();
		}

		internal void UpdatePreview()
		{
			// The old bitmap is released only after the PictureBox has a new image or null, and it
			// is released even when rendering fails.
			Image old = m_Preview.Image;
			try
			{
				m_Preview.Image = m_PrintManager.RenderPreviewBitmap(m_Preview);
			}
			catch (Exception)
			{
				// settings the printer cannot show leave the preview empty
				m_Preview.Image = null;
			}
			if (old != null)
				old.Dispose();
		}

		private void SetMargin(NumericUpDown upDown, float value)
		{
			// Same clamping as for copies: a margin of -5 shows as 0 and one of 12345 as 10000.
			upDown.Value = Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, (decimal)value));
		}

		private void OnSettingChanged(object sender, EventArgs e)
		{
			if (m_bUpdating)
				return;

			try
			{
				SaveToManager();
			}
			catch (Exception ex)
			{
				// LoadFromManager then puts every control back to what the manager holds, under
				// the guard, so this handler does not run again.
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				LoadFromManager();
			}
		}

		private void OnPrint(object sender, EventArgs e)
		{
			// The dialog closes with OK only when printing succeeds; otherwise it stays open so
			// the settings can be changed.
			if (m_PrintManager.Print())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
			else
				MessageBox.Show(this, "The diagram could not be printed with these settings.", Text,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		protected override void Dispose(bool disposing)
		{
			// The form disposes the last preview bitmap, which no other code releases.
			if (disposing && m_Preview.Image != null)
				m_Preview.Image.Dispose();
			base.Dispose(disposing);
		}

		#endregion
	}
}
