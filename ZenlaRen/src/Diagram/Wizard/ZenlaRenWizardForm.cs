using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using ZenlaRen.Utility;
using ZenlaRen.Diagram.WinForm;

namespace ZenlaRen.Diagram.Wizard
{
	/// <summary>
	/// The template wizard: step 1 chooses a template, step 2 sets its options, step 3 the common
	/// shape settings. Every change is shown in a preview panel; Finish builds the template into
	/// the target panel's document.
	/// </summary>
	internal class ZenlaRenWizardForm : Form
	{
		#region Data

		/// <summary>
		/// The step containers; each holds its page as Controls[0]. SelectTemplatePage stays null
		/// until the selection page is in it, so that the other pages do not update before.
		/// </summary>
		internal Panel SelectTemplatePage;
		internal Panel TemplateSettingsPage;
		internal Panel DefaultSettingsPage;

		/// <summary>
		/// Template settings pages in the category order of the selection page.
		/// </summary>
		internal ArrayList m_arrTemplateSettingsPages;

		internal Label m_DescriptionLabel;
		internal ZenlaRenPanel m_RealControl;
		internal MeasurementUnit m_curMeasurementUnit;
		internal ZenlaRenPanel m_PreviewControl;
		internal int m_nStep;

		private Panel m_PreviewHost;
		private Label m_StepLabel;
		private Button m_BackButton;
		private Button m_NextButton;
		private Button m_FinishButton;
		private Button m_CancelButton;
		private bool m_bFittingPreview;

		private static readonly string[] s_arrStepNames = new string[] {
			"Step 1 of 3: select a template",
			"Step 2 of 3: template settings",
			"Step 3 of 3: shapes and connectors" };

		#endregion

		#region Construction

		internal ZenlaRenWizardForm(ZenlaRenPanel control)
		{
			// the pages read the target panel and the unit while they are built
			m_RealControl = control;
			m_curMeasurementUnit = control.m_Manager.m_Document.m_MeasurementUnit;

			InitializeComponent();
			InitPreview();

			DefaultSettingsPage.Controls.Add(CreatePage(new NPageCommonSettings(this)));

			m_arrTemplateSettingsPages = new ArrayList();
			m_arrTemplateSettingsPages.Add(CreatePage(new NPageFamilyTreeOptions(this)));
			m_arrTemplateSettingsPages.Add(CreatePage(new NPageGraphOptions(this)));
			m_arrTemplateSettingsPages.Add(CreatePage(new NPageOrganizationChartOptions(this)));
			m_arrTemplateSettingsPages.Add(CreatePage(new NPageTreeOptions(this)));
			TemplateSettingsPage.Controls.Add((Control)m_arrTemplateSettingsPages[0]);

			// the selection page comes last: loading it selects the first template and runs the
			// whole update chain through the other two containers
			Panel selectPage = CreateContainer();
			selectPage.Controls.Add(new NPageDiagramSelect(this));
			Controls.Add(selectPage);
			SelectTemplatePage = selectPage;

			foreach (NPageBase page in GetPages())
				page.SetDiagramControl(m_PreviewControl, true);

			ShowStep(0);
		}

		private void InitializeComponent()
		{
			SuspendLayout();

			TemplateSettingsPage = CreateContainer();
			DefaultSettingsPage = CreateContainer();

			m_StepLabel = new Label();
			m_StepLabel.Location = new Point(8, 8);
			m_StepLabel.Size = new Size(364, 20);
			m_StepLabel.Font = new Font(Font, FontStyle.Bold);

			m_PreviewHost = new Panel();
			m_PreviewHost.BorderStyle = BorderStyle.FixedSingle;
			m_PreviewHost.Location = new Point(384, 32);
			m_PreviewHost.Size = new Size(336, 276);

			m_DescriptionLabel = new Label();
			m_DescriptionLabel.Location = new Point(384, 316);
			m_DescriptionLabel.Size = new Size(336, 52);

			m_BackButton = CreateButton("< Back", 376, new EventHandler(OnBack));
			m_NextButton = CreateButton("Next >", 460, new EventHandler(OnNext));
			m_FinishButton = CreateButton("Finish", 552, new EventHandler(OnFinish));
			m_CancelButton = CreateButton("Cancel", 636, null);
			m_CancelButton.DialogResult = DialogResult.Cancel;

			AcceptButton = m_FinishButton;
			CancelButton = m_CancelButton;
			ClientSize = new Size(728, 412);
			Controls.AddRange(new Control[] { TemplateSettingsPage, DefaultSettingsPage, m_StepLabel,
				m_PreviewHost, m_DescriptionLabel, m_BackButton, m_NextButton, m_FinishButton, m_CancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Diagram Wizard";

			ResumeLayout(false);
		}

		/// <summary>
		/// The preview shows the whole diagram fitted into its window and takes no input.
		/// </summary>
		private void InitPreview()
		{
			m_PreviewControl = new ZenlaRenPanel();
			m_PreviewControl.Dock = DockStyle.Fill;
			m_PreviewHost.Controls.Add(m_PreviewControl);

			NDocumentManager manager = m_PreviewControl.DocumentManager;
			manager.Settings.MeasurementUnit = m_RealControl.m_Manager.m_Settings.m_MeasurementUnit;

			NWinFormDocument doc = manager.WinFormDocument;
			doc.m_View.ViewStyle = ViewStyle.Page;
			doc.m_Page.FitStrategy = FitStrategy.Fit;
			doc.m_Page.PageMode = PageMode.StretchToWindow;
			doc.BoundsMode = DocumentBoundsMode.Exact;
			doc.m_Selection.Enable = false;

			NWinFormInteractivity interactivity = doc.Interactivity;
			interactivity.EnableContextMenues = false;
			interactivity.EnableKeyboard = false;
			interactivity.EnableTextEditing = false;
			interactivity.ActiveOperation = InteractivityOperation.None;

			m_PreviewControl.Invalidated += new InvalidateEventHandler(OnPreviewInvalidated);
		}

		private Panel CreateContainer()
		{
			Panel container = new Panel();
			container.Location = new Point(8, 32);
			container.Size = new Size(364, 336);
			return container;
		}

		private Control CreatePage(NPageBase page)
		{
			page.Dock = DockStyle.Fill;
			return page;
		}

		private Button CreateButton(string text, int x, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Location = new Point(x, 378);
			button.Size = new Size(80, 24);
			if (click != null)
				button.Click += click;
			return button;
		}

		#endregion

		#region Steps

		internal ArrayList GetPages()
		{
			ArrayList pages = new ArrayList();
			pages.Add(SelectTemplatePage.Controls[0]);
			pages.Add(DefaultSettingsPage.Controls[0]);
			pages.AddRange(m_arrTemplateSettingsPages);
			return pages;
		}

		internal void ShowStep(int step)
		{
			m_nStep = step;
			SelectTemplatePage.Visible = (step == 0);
			TemplateSettingsPage.Visible = (step == 1);
			DefaultSettingsPage.Visible = (step == 2);

			m_StepLabel.Text = s_arrStepNames[step];
			m_BackButton.Enabled = (step > 0);
			m_NextButton.Enabled = (step < s_arrStepNames.Length - 1);
		}

		private void OnBack(object sender, EventArgs e)
		{
			if (m_nStep > 0)
				ShowStep(m_nStep - 1);
		}

		private void OnNext(object sender, EventArgs e)
		{
			if (m_nStep < s_arrStepNames.Length - 1)
				ShowStep(m_nStep + 1);
		}

		/// <summary>
		/// The pages switch to the target panel and build the chosen template into it; the
		/// created objects end up selected.
		/// </summary>
		private void OnFinish(object sender, EventArgs e)
		{
			foreach (NPageBase page in GetPages())
				page.SetDiagramControl(m_RealControl, false);

			((NPageDiagramSelect)SelectTemplatePage.Controls[0]).UpdateDiagramFromPage();

			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Each repaint of the preview first fits the document bounds to the objects, so the
		/// whole diagram is shown.
		/// </summary>
		private void OnPreviewInvalidated(object sender, InvalidateEventArgs e)
		{
			if (m_bFittingPreview)
				return;

			m_bFittingPreview = true;
			try
			{
				m_PreviewControl.DocumentManager.Document.EnforceBoundsMode();
			}
			finally
			{
				m_bFittingPreview = false;
			}
		}

		#endregion
	}
}
