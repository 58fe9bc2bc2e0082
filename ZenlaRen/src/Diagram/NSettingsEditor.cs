/*
 * Opens a modal dialog from the property grid. EditValue shows an NObjectForm with OK/Cancel
 * buttons over the incoming value and returns the form's output object, or the untouched input
 * when the dialog is cancelled.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class NSettingsEditor : UITypeEditor 
	{
		public NSettingsEditor()
		{
		}

		// required override #1
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			return UITypeEditorEditStyle.Modal;
		}

		// required override #2
		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider,object inObj) 
		{
			NObjectForm frmEditor = new NObjectForm(true);
			frmEditor.Text = "Settings Editor";
			frmEditor.m_ObjectIn = inObj;

			DialogResult res = frmEditor.ShowDialog();
			// On Cancel the grid gets back the same instance, so it sees no change.
			if (res == DialogResult.Cancel)
				return inObj;
			else
				return frmEditor.m_ObjectOut;
		}
	}
}
