/*
 * A design-time editor that opens a modal object form hosting the image and standard frame
 * properties control and returns the edited object, or the original one when the user cancels.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// This class contains the implementation of the custom image and standard type editor.
	/// </summary>
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NImageAndStandardFrameTypeEditor : UITypeEditor
	{
		public NImageAndStandardFrameTypeEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object inObj)
		{
			Utility.NObjectForm frmEditDialog = new Utility.NObjectForm(true);

			frmEditDialog.SetUserControl(new NImageAndStandardFramePropertiesUC());

			frmEditDialog.m_ObjectIn = inObj;

			DialogResult dlgResult = frmEditDialog.ShowDialog();

			frmEditDialog.Dispose();

			// Cancel gives back the incoming object untouched; any other result returns whatever
			// the form left in m_ObjectOut.
			if (dlgResult == DialogResult.Cancel)
				return inObj;

			return frmEditDialog.m_ObjectOut;
		}

	}
}
