using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ZenlaRen.Utility
{
	/// <summary>
	/// Base of the editor pages that NObjectForm can show instead of its property grid.
	/// The page edits the object given to SetObject and hands it back from GetObject.
	/// </summary>
	public class NUserControlBase : UserControl
	{
		protected object m_Object;

		public NUserControlBase()
		{
		}

		public virtual void SetObject(object obj)
		{
			m_Object = obj;
		}

		public virtual object GetObject()
		{
			return m_Object;
		}
	}

	/// <summary>
	/// Implemented by objects that bring their own editor page.
	/// </summary>
	public interface INUserControlSupport
	{
		NUserControlBase GetUserControl();
	}

	/// <summary>
	/// Modal editor dialog for any object: a property grid (or a user control page) with OK and
	/// Cancel. The object given in m_ObjectIn is edited as a copy when the form was created with
	/// bEditCopy; on OK the edited object is in m_ObjectOut.
	/// </summary>
	public class NObjectForm : Form
	{
		public object m_ObjectIn;
		public object m_ObjectOut;

		bool m_bEditCopy;
		NUserControlBase m_UserControl;
		PropertyGrid m_PropertyGrid;
		Panel m_ContentPanel;
		Button m_OkButton;
		Button m_CancelButton;

		public NObjectForm(bool bEditCopy)
		{
			m_bEditCopy = bEditCopy;

			Text = "Properties";
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 440);

			m_ContentPanel = new Panel();
			m_ContentPanel.Dock = DockStyle.Fill;

			Panel buttonPanel = new Panel();
			buttonPanel.Dock = DockStyle.Bottom;
			// as wide as the form, so the right-anchored buttons start where they are placed
			buttonPanel.Size = new Size(ClientSize.Width, 36);

			m_OkButton = new Button();
			m_OkButton.Text = "OK";
			m_OkButton.DialogResult = DialogResult.OK;
			m_OkButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			m_OkButton.Location = new Point(ClientSize.Width - 170, 6);

			m_CancelButton = new Button();
			m_CancelButton.Text = "Cancel";
			m_CancelButton.DialogResult = DialogResult.Cancel;
			m_CancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			m_CancelButton.Location = new Point(ClientSize.Width - 85, 6);

			buttonPanel.Controls.Add(m_OkButton);
			buttonPanel.Controls.Add(m_CancelButton);

			Controls.Add(m_ContentPanel);
			Controls.Add(buttonPanel);

			AcceptButton = m_OkButton;
			CancelButton = m_CancelButton;
		}

		/// <summary>Shows the given page instead of the property grid.</summary>
		public void SetUserControl(NUserControlBase userControl)
		{
			m_UserControl = userControl;
		}

		/// <summary>The object the dialog works on: a copy of m_ObjectIn when editing a copy.</summary>
		internal static object MakeEditCopy(object obj)
		{
			if (obj == null)
				return null;

			object copy;
			ICloneable cloneable = obj as ICloneable;
			if (cloneable != null)
				copy = cloneable.Clone();
			else if (obj.GetType().IsSerializable)
				copy = new NReflectorReplicator().Replicate(obj);
			else
				return obj;

			// like a loaded object, the copy rebuilds its non-serialized parts
			if (copy is INRebindable)
				((INRebindable)copy).CreateNonSerializedObjects();
			return copy;
		}

		protected override void OnLoad(EventArgs e)
		{
			object edited = m_bEditCopy ? MakeEditCopy(m_ObjectIn) : m_ObjectIn;
			m_ObjectOut = edited;

			if (m_UserControl == null && edited is INUserControlSupport)
				m_UserControl = ((INUserControlSupport)edited).GetUserControl();

			m_ContentPanel.Controls.Clear();
			if (m_UserControl != null)
			{
				m_UserControl.Dock = DockStyle.Fill;
				m_UserControl.SetObject(edited);
				m_ContentPanel.Controls.Add(m_UserControl);
			}
			else
			{
				m_PropertyGrid = new PropertyGrid();
				m_PropertyGrid.Dock = DockStyle.Fill;
				m_PropertyGrid.SelectedObject = edited;
				m_ContentPanel.Controls.Add(m_PropertyGrid);
			}

			base.OnLoad(e);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK && m_UserControl != null)
				m_ObjectOut = m_UserControl.GetObject();
			base.OnClosing(e);
		}
	}

	/// <summary>
	/// Property grid editor that opens an NObjectForm on the value and returns the edited copy.
	/// </summary>
	public class NObjectEditor : UITypeEditor
	{
		public NObjectEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (NObjectForm form = new NObjectForm(true))
			{
				form.m_ObjectIn = value;
				if (form.ShowDialog() != DialogResult.OK)
					return value;
				return form.m_ObjectOut;
			}
		}
	}
}
