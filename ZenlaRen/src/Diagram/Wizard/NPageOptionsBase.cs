/*
 * Base wizard page for option pages. It fetches the template chosen on the template-selection page
 * and lets a derived page write its settings into it through UpdateSettings. It then redraws the
 * control between StartUpdate and EndUpdate. UpdateDiagram picks a settings-only pass or a full
 * refresh depending on preview mode.
 */
using System.Windows.Forms;
using System.ComponentModel;
using ZenlaRen.Diagram.Templates;
using ZenlaRen.Diagram;

namespace ZenlaRen.Diagram.Wizard
{
    /// <summary>
    /// Summary description for NPageOptionsBase.
    /// </summary>
	internal class NPageOptionsBase : NPageBase
	{
		/// <summary>
		/// Reassigned on each UpdateDiagramFromPage call that finds a selection page.
		/// </summary>
		internal ZenlaRenTemplateBase m_DiagramTemplate;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components = null;
		public	NPageOptionsBase():base()
		{
			InitializeComponent();
		}
		public	NPageOptionsBase(ZenlaRenWizardForm form):base(form)
		{
			InitializeComponent();
		}
        /// <summary> 
        /// Clean up any resources being used.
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

        internal override void UpdateDiagramFromPage()
        {
            if (m_WizardForm.SelectTemplatePage == null)
                return;
            // Casts the selection page's first child control to NPageDiagramSelect; any other
            // control type there makes the cast throw.
            m_DiagramTemplate = (ZenlaRenTemplateBase)((NPageDiagramSelect)(m_WizardForm.SelectTemplatePage).Controls[0]).m_DiagramTemplate;
            UpdateSettings(m_DiagramTemplate);
            m_DiagramTemplate.StartUpdate(m_Control);
            m_DiagramTemplate.Update(m_Control);
            // The description is read after Update but before EndUpdate, and only in preview mode.
            if (m_bPreview)
                m_WizardForm.m_DescriptionLabel.Text = m_DiagramTemplate.GetDescription();
            m_DiagramTemplate.EndUpdate(m_Control);
        }

        internal virtual void UpdateControls(int index)
        {
        }

        /// <summary>
        /// Hook for derived pages; the base version writes nothing.
        /// </summary>
        internal virtual void UpdateSettings(ZenlaRenTemplateBase template)
        {
        }

        internal virtual void UpdateDiagram()
        {
            // Outside preview, settings go only to the stored template and the control is not
            // redrawn.
            if (!m_bPreview)
                UpdateSettings(m_DiagramTemplate);
            else UpdateDiagramFromPage();
        }
		#region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			// 
			// NPageOptionsBase
			// 
			this.Name = "NUCOptionsBase";
			this.Size = new System.Drawing.Size(364, 336);

		}
		#endregion
	}
}
