/*
 * Two editor pieces: a user control that docks a property grid on whatever object it is given, and
 * a modal dialog for a label collection. The dialog's caller sets m_CollectionIn before showing
 * it. On load the dialog picks the collection to edit and mirrors its labels' texts in a list box.
 * The list's selected index stays tied both to the grid and to the same position in the collection
 * as labels are added, removed or edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZenlaRen.Utility;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// Editor page for standard and image frames: a property grid on the edited frame.
	/// </summary>
	public class NImageAndStandardFramePropertiesUC : NUserControlBase
	{
		PropertyGrid m_PropertyGrid;

		public NImageAndStandardFramePropertiesUC()
		{
			m_PropertyGrid = new PropertyGrid();
			m_PropertyGrid.Dock = DockStyle.Fill;
			Controls.Add(m_PropertyGrid);
		}

		public override void SetObject(object obj)
		{
			base.SetObject(obj);
			m_PropertyGrid.SelectedObject = obj;
		}
	}

	/// <summary>
	/// Dialog editing a label collection: the list of labels with Add and Remove, and the
	/// selected label's properties. It works on a copy; on OK the copy is in m_CollectionOut.
	/// </summary>
	public class NLabelCollectionForm : Form
	{
		public NLabelCollection m_CollectionIn;
		public object m_CollectionOut;

		bool m_bEditCopy;
		NLabelCollection m_Edited;
		ListBox m_List;
		PropertyGrid m_Grid;

		public NLabelCollectionForm(bool bEditCopy)
		{
			m_bEditCopy = bEditCopy;
			Text = "Labels";
			ClientSize = new Size(520, 360);
			ShowInTaskbar = false;

			m_List = new ListBox();
			m_List.Location = new Point(8, 8);
			m_List.Size = new Size(180, 280);
			m_List.SelectedIndexChanged += new EventHandler(OnSelectedLabelChanged);

			m_Grid = new PropertyGrid();
			m_Grid.Location = new Point(196, 8);
			m_Grid.Size = new Size(316, 310);
			m_Grid.PropertyValueChanged += new PropertyValueChangedEventHandler(OnPropertyValueChanged);

			Button add = new Button();
			add.Text = "Add";
			add.Location = new Point(8, 294);
			add.Click += new EventHandler(OnAdd);

			Button remove = new Button();
			remove.Text = "Remove";
			remove.Location = new Point(92, 294);
			remove.Click += new EventHandler(OnRemove);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(356, 326);

			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Location = new Point(437, 326);

			Controls.AddRange(new Control[] { m_List, m_Grid, add, remove, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		protected override void OnLoad(EventArgs e)
		{
			// With bEditCopy a replica is edited, so Cancel leaves the input untouched; otherwise
			// edits go straight into m_CollectionIn. A null input yields a fresh empty collection
			// either way.
			m_Edited = m_bEditCopy && m_CollectionIn != null
				? (NLabelCollection)new NReflectorReplicator().Replicate(m_CollectionIn)
				: m_CollectionIn;
			if (m_Edited == null)
				m_Edited = new NLabelCollection();
			// The edited collection gets the input's parent as its back pointer, or null when
			// there was no input.
			m_Edited.UpdateBackpointers(m_CollectionIn != null ? m_CollectionIn.GetParent() : null);
			// Assigned on load whatever the dialog result turns out to be, so callers tell OK from
			// Cancel by the ShowDialog return value.
			m_CollectionOut = m_Edited;
			FillList();
			base.OnLoad(e);
		}

		void FillList()
		{
			m_List.Items.Clear();
			foreach (NLabel label in m_Edited)
				m_List.Items.Add(label.Text);
			// Selecting the last row raises SelectedIndexChanged, which puts that label in the
			// grid. For example, after Remove on the first of three labels, the list refills with
			// two and the second is selected.
			if (m_List.Items.Count > 0)
				m_List.SelectedIndex = m_List.Items.Count - 1;
			else
				m_Grid.SelectedObject = null;
		}

		void OnSelectedLabelChanged(object sender, EventArgs e)
		{
			m_Grid.SelectedObject = m_List.SelectedIndex >= 0 ? m_Edited[m_List.SelectedIndex] : null;
		}

		void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			int index = m_List.SelectedIndex;
			// List rows and collection entries share indexes, so the edited label's new text
			// replaces its row in place.
			if (index >= 0)
				m_List.Items[index] = m_Edited[index].Text;
		}

		void OnAdd(object sender, EventArgs e)
		{
			m_Edited.Add(new NLabel("Label"));
			FillList();
		}

		void OnRemove(object sender, EventArgs e)
		{
			if (m_List.SelectedIndex < 0)
				return;
			m_Edited.RemoveAt(m_List.SelectedIndex);
			FillList();
		}
	}
}
