/*
 * Lets a property grid edit a value in a modal dialog. The dialog receives the current object, and
 * the edited object comes back only if the user does not cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using ZenlaRen.Diagram;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Graphics2D;
using ZenlaRen.Standard;
using ZenlaRen.UIControls;

namespace ZenlaRen.Diagram 
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class NViewEditor : UITypeEditor
	{
		#region Constructors

		public	NViewEditor()
		{
		}

		#endregion
	
		#region Overrides

		public	override UITypeEditorEditStyle		GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		public	override object						EditValue(ITypeDescriptorContext context, 
														  IServiceProvider provider, 
														  object inObj)
		{
			NObjectForm objForm = new NObjectForm(true);
			objForm.Text = "View Editor";	
			
			objForm.m_ObjectIn = inObj;
			// Cancel returns the object that was passed in, so the property stays as it was.
			if(objForm.ShowDialog() == DialogResult.Cancel)
				return inObj;
					
			// Any other dialog result returns the dialog's output object as the new value.
			return objForm.m_ObjectOut;
		}
		#endregion
	}
}
