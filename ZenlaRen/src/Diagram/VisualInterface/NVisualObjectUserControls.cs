using System;
using System.Windows.Forms;

using ZenlaRen.Utility;

namespace ZenlaRen.Diagram.VisualInterface
{
	/// <summary>
	/// Editor page of a visual object: a preview of the edited object above its property grid.
	/// The preview is rebuilt after every property change.
	/// </summary>
	internal abstract class NPreviewUserControl : NUserControlBase
	{
		internal ZenlaRenPreview m_Preview;
		internal PropertyGrid m_PropertyGrid;

		public NPreviewUserControl()
		{
			m_PropertyGrid = new PropertyGrid();
			m_PropertyGrid.Dock = DockStyle.Fill;
			m_PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(OnPropertyValueChanged);

			m_Preview = new ZenlaRenPreview();
			m_Preview.Dock = DockStyle.Top;
			m_Preview.Height = 120;

			Controls.Add(m_PropertyGrid);
			Controls.Add(m_Preview);
		}

		public override void SetObject(object obj)
		{
			base.SetObject(obj);
			m_PropertyGrid.SelectedObject = obj;
			UpdatePreview();
		}

		void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			UpdatePreview();
		}

		internal abstract void UpdatePreview();
	}

	/// <summary>
	/// Editor page of a shape node.
	/// </summary>
	internal class NShapeNodeUserControl : NPreviewUserControl
	{
		internal override void UpdatePreview()
		{
			m_Preview.StartShapePreview((NShapeNode)m_Object);
		}
	}

	/// <summary>
	/// Editor page of a line link.
	/// </summary>
	internal class NLineLinkUserControl : NPreviewUserControl
	{
		internal override void UpdatePreview()
		{
			m_Preview.StartLinkPreview((NLineLink)m_Object);
		}
	}
}
