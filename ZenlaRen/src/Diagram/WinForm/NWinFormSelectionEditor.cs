using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ZenlaRen.Diagram.WinForm
{
	/// <summary>
	/// Intended for internal use, do NOT use.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]	
	class NWinFormSelectionEditor : UITypeEditor
	{
		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public NWinFormSelectionEditor() : base()
		{ }
		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		/// <summary>
		/// Intended for internal use, do NOT use.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, 
											IServiceProvider provider,
											object inObj)
		{
			ZenlaRen.Utility.NObjectForm frm = new ZenlaRen.Utility.NObjectForm(true);
			frm.Text = "Selection Editor";
			frm.m_ObjectIn = inObj;
			// Cancelling keeps the original value, so the property grid sees no change.
			if ( frm.ShowDialog() == DialogResult.Cancel ) 
			{
				return inObj;
			}

			// On any result other than Cancel, the object the form produced replaces the value.
			return frm.m_ObjectOut;
		}
	}
}
