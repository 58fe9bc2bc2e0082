using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.Diagram.Wizard
{
	/// <summary>
	/// Base for wizard pages; a page keeps the diagram panel it edits and whether it is showing a
	/// preview.
	/// </summary>
	internal class NPageBase : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		internal ZenlaRenWizardForm m_WizardForm;
		internal ZenlaRenPanel m_Control;
		internal bool m_bPreview;

		public NPageBase()
		{
			InitializeComponent();
			m_bPreview = true;
			m_Control = null;
		}

		public NPageBase(ZenlaRenWizardForm form)
		{
			m_WizardForm = form;
			InitializeComponent();
			m_bPreview = true;
			m_Control = null;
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
            Name = "NUCPageWizardBase";
            Size = new System.Drawing.Size(364, 336);
		}
		#endregion

		/// <summary>
		/// Until this is called the panel is null and the page acts as a preview.
		/// </summary>
		internal virtual void SetDiagramControl(ZenlaRenPanel control, bool bPreview)
		{
			m_Control = control;
			m_bPreview = bPreview;
		}

		/// <summary>
		/// Pages that push their values into the diagram override this; the base does nothing.
		/// </summary>
		internal virtual void UpdateDiagramFromPage()
		{
		}
	}
}
