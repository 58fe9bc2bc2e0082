/*
 * Gives a property grid a modal editor for a value: EditValue shows an NObjectForm seeded with the
 * incoming object and returns either that same object or the form's output object.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Design;
using System.Windows.Forms;

using ZenlaRen.Geometry;
using ZenlaRen.History;
using ZenlaRen.Utility;
using ZenlaRen.Diagram.Interactivity;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class NDocumentEditor : System.Drawing.Design.UITypeEditor
	{
		public NDocumentEditor()
		{}

		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object inObj)
		{
			NObjectForm f = new NObjectForm(true);
			f.Text = "Document Editor";

			f.m_ObjectIn = inObj;

			// Only a Cancel result keeps the original value; any other dialog result returns
			// m_ObjectOut instead.
			if (f.ShowDialog() == DialogResult.Cancel)
			{
				return inObj;
			}

			return f.m_ObjectOut;
		}
	}
}
