namespace ZenlaRen.UIControls.DataGridStyles
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Data grid column whose cells are edited with a combo box of the given items. Committed
	/// text is converted to the column's data type (enum columns by member name).
	/// </summary>
	[ToolboxItem(false)]
	public class NDataGridComboBoxColumnStyle : DataGridColumnStyle
	{
		internal ComboBox	m_ComboBox;
		internal bool		m_bInEdit;

		/// <summary>
		/// With dropDownList true the cell takes only one of the items; otherwise any text can be
		/// typed.
		/// </summary>
		public NDataGridComboBoxColumnStyle(ArrayList items, bool dropDownList)
		{
			m_ComboBox = new ComboBox();
			m_ComboBox.Visible = false;
			m_ComboBox.DropDownStyle = dropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			m_ComboBox.Items.AddRange(items.ToArray());
			m_ComboBox.SelectedIndexChanged += new EventHandler(ComboBox_Changed);
			m_ComboBox.TextChanged += new EventHandler(ComboBox_Changed);
		}

		private void ComboBox_Changed(object sender, EventArgs e)
		{
			// tells the grid that the row is being edited
			if (m_bInEdit)
				ColumnStartedEditing(m_ComboBox);
		}

		private string GetText(object value)
		{
			// under Mono an enum column gives its values back as Int32: shown by member name
			if (value is int && PropertyDescriptor != null && PropertyDescriptor.PropertyType.IsEnum)
				value = Enum.ToObject(PropertyDescriptor.PropertyType, value);
			return (value == null || value is DBNull) ? NullText : value.ToString();
		}

		private object ParseValue(string text)
		{
			Type type = PropertyDescriptor == null ? null : PropertyDescriptor.PropertyType;
			if (text.Length == 0 || text == NullText)
				return DBNull.Value;
			if (type == null || type == typeof(string))
				return text;
			if (type.IsEnum)
				return Enum.Parse(type, text);
			return Convert.ChangeType(text, type);
		}

		private void HideComboBox()
		{
			if (m_ComboBox.Focused && DataGridTableStyle != null && DataGridTableStyle.DataGrid != null)
				DataGridTableStyle.DataGrid.Focus();
			m_ComboBox.Visible = false;
			m_bInEdit = false;
		}

		protected override void Abort(int rowNum)
		{
			HideComboBox();
			Invalidate();
		}

		/// <summary>
		/// Writes the combo box's text to the row; text the column type cannot take is refused
		/// (false) and the edit is dropped.
		/// </summary>
		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			if (!m_bInEdit)
				return true;

			try
			{
				SetColumnValueAtRow(dataSource, rowNum, ParseValue(m_ComboBox.Text));
			}
			catch (Exception)
			{
				Abort(rowNum);
				return false;
			}
			HideComboBox();
			Invalidate();
			return true;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
			string text = GetText(GetColumnValueAtRow(source, rowNum));
			if (m_ComboBox.DropDownStyle == ComboBoxStyle.DropDownList)
				m_ComboBox.SelectedIndex = m_ComboBox.Items.IndexOf(text);
			else
				m_ComboBox.Text = text;

			if (cellIsVisible && !readOnly && !ReadOnly)
			{
				m_ComboBox.Bounds = bounds;
				m_ComboBox.Visible = true;
				m_ComboBox.Focus();
				m_bInEdit = true;
			}
		}

		protected override void ConcedeFocus()
		{
			m_ComboBox.Visible = false;
		}

		protected override void SetDataGridInColumn(DataGrid value)
		{
			base.SetDataGridInColumn(value);
			if (m_ComboBox.Parent != null)
				m_ComboBox.Parent.Controls.Remove(m_ComboBox);
			if (value != null)
				value.Controls.Add(m_ComboBox);
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			Size size = TextRenderer.MeasureText(g, GetText(value), m_ComboBox.Font);
			// room for the drop-down button
			return new Size(size.Width + SystemInformation.VerticalScrollBarWidth + 4, Math.Max(size.Height + 4, m_ComboBox.PreferredHeight));
		}

		protected override int GetMinimumHeight()
		{
			return m_ComboBox.PreferredHeight;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return m_ComboBox.PreferredHeight;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, SystemBrushes.Window, SystemBrushes.WindowText, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			g.FillRectangle(backBrush, bounds);

			StringFormat format = new StringFormat();
			format.Alignment = alignToRight ? StringAlignment.Far : StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.FormatFlags |= StringFormatFlags.NoWrap;
			Font font = DataGridTableStyle != null && DataGridTableStyle.DataGrid != null ? DataGridTableStyle.DataGrid.Font : m_ComboBox.Font;

			g.DrawString(GetText(GetColumnValueAtRow(source, rowNum)), font, foreBrush, bounds, format);
			format.Dispose();
		}
	}
}
