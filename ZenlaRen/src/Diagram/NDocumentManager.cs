using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZenlaRen.Utility;
using ZenlaRen.Geometry;
using ZenlaRen.Diagram.WinForm;
using ZenlaRen.Diagram.Trackers;
using ZenlaRen.Diagram.VisualInterface;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Owns the document of a diagram together with the settings, the unit converter and the
	/// description of the surface it is rendered on, and passes refresh requests to the diagram
	/// panel when there is one.
	/// </summary>
	/// <remarks>
	/// Bound with UpdateBackpointers to the panel that hosts it, or to null for a manager that
	/// renders without a control; Reset then prepares the document for use.
	/// </remarks>
	public class NDocumentManager : INRebindable, INRebindableParent, INTrackerController
	{
		internal NDocument m_Document;
		internal NSettings m_Settings;
		internal NMeasureUnitConverter m_UnitConverter;
		internal NRenderSurfaceDescriptor m_RenderSurfaceDescriptor;
		internal ZenlaRenPanel m_DiagramPanel;
		internal INRebindableParent m_Parent;
		internal bool m_bLockRefresh;

		/// <summary>Fired before the document content is replaced (a load).</summary>
		public event EventHandler BeforeActiveDocumentChange;
		/// <summary>Fired after the document content was replaced and bound.</summary>
		public event EventHandler AfterActiveDocumentChange;

		public NDocumentManager()
		{
			m_UnitConverter = new NMeasureUnitConverter();
			m_RenderSurfaceDescriptor = new NRenderSurfaceDescriptor(m_UnitConverter.DpiX, m_UnitConverter.DpiY, SizeF.Empty);
			m_Settings = new NSettings();
			m_Document = new NWinFormDocument();
		}

		#region properties

		/// <summary>
		/// The resolution and size of the surface the document is rendered on; the unit converter
		/// takes its resolution.
		/// </summary>
		[Browsable(false)]
		public NRenderSurfaceDescriptor RenderSurfaceDescriptor
		{
			get { return m_RenderSurfaceDescriptor; }
			set
			{
				m_RenderSurfaceDescriptor = value;
				m_UnitConverter.DpiX = value.DpiX;
				m_UnitConverter.DpiY = value.DpiY;
			}
		}

		public NSettings Settings
		{
			get { return m_Settings; }
		}

		[Browsable(false)]
		public NDocument Document
		{
			get { return m_Document; }
		}

		[Browsable(false)]
		public NWinFormDocument WinFormDocument
		{
			get { return (NWinFormDocument)m_Document; }
		}

		/// <summary>
		/// While true the panel is not refreshed; unlocking refreshes it once.
		/// </summary>
		[Browsable(false)]
		public bool LockRefresh
		{
			get { return m_bLockRefresh; }
			set
			{
				if (m_bLockRefresh == value)
					return;
				m_bLockRefresh = value;
				if (m_DiagramPanel != null)
					m_DiagramPanel.LockRefresh = value;
				if (!value)
					Refresh();
			}
		}

		#endregion

		#region INRebindable, INRebindableParent members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;
			m_DiagramPanel = null;
			if (m_Parent != null && m_Parent.CanConvertTo(typeof(ZenlaRenPanel)))
				m_DiagramPanel = (ZenlaRenPanel)m_Parent.ConvertTo(typeof(ZenlaRenPanel));
			m_Settings.UpdateBackpointers(this);
			m_Document.UpdateBackpointers(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ClearBackpointers()
		{
			m_Document.ClearBackpointers();
			m_Settings.ClearBackpointers();
			m_DiagramPanel = null;
			m_Parent = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CreateNonSerializedObjects()
		{
			m_Document.CreateNonSerializedObjects();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public INRebindableParent GetParent() { return m_Parent; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetParent(INRebindableParent parent) { m_Parent = parent; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool CanConvertTo(Type parentType)
		{
			if (parentType.IsInstanceOfType(this)) return true;
			return m_Parent != null && m_Parent.CanConvertTo(parentType);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ConvertTo(Type parentType)
		{
			if (parentType.IsInstanceOfType(this)) return this;
			if (m_Parent != null) return m_Parent.ConvertTo(parentType);
			return null;
		}

		#endregion

		#region public methods

		/// <summary>
		/// Resets the settings and then the document, which takes the measurement unit of the
		/// settings.
		/// </summary>
		public void Reset()
		{
			m_Settings.Reset();
			m_Document.Reset();
			Refresh();
		}

		/// <summary>
		/// Repaints the panel (nothing without one).
		/// </summary>
		public void Refresh()
		{
			if (m_DiagramPanel != null && !m_bLockRefresh)
				m_DiagramPanel.Refresh();
		}

		/// <summary>
		/// Repaints the invalid parts of the panel.
		/// </summary>
		public void SmartRefresh()
		{
			if (m_DiagramPanel != null && !m_bLockRefresh)
				m_DiagramPanel.SmartRefresh();
		}

		public void AccumulateInvalidRect(RectangleF rect)
		{
			if (m_DiagramPanel != null)
				m_DiagramPanel.AccumulateInvalidRect(new NGRectangle(rect));
		}

		public void AccumulateInvalidRect(NGRectangle rect)
		{
			if (m_DiagramPanel != null)
				m_DiagramPanel.AccumulateInvalidRect(rect);
		}

		/// <summary>
		/// The trackers are drawn in the style of the settings.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TrackersStyle GetTrackerStyle()
		{
			return m_Settings.m_TrackersStyle;
		}

		/// <summary>
		/// Closes the text box of the panel without applying its text.
		/// </summary>
		public void HideTextBox()
		{
			if (m_DiagramPanel != null)
				m_DiagramPanel.HideTextBox(false);
		}

		/// <summary>
		/// Shows the options dialog for the settings and the document; OK applies the changes
		/// and repaints the view.
		/// </summary>
		public DialogResult ShowOptionsDialog()
		{
			DialogResult result = new ZenlaRenOptionsForm(this).ShowDialog();
			if (result == DialogResult.OK)
				Refresh();
			return result;
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Converts the document to the measurement unit of the settings.
		/// </summary>
		internal void UpdateDocumentsMeasurementUnit()
		{
			m_Document.UpdateMeasurementUnit(m_UnitConverter);
			Refresh();
		}

		internal void FireBeforeActiveDocumentChange()
		{
			// The text box edits an object of the content that is about to go.
			HideTextBox();
			if (BeforeActiveDocumentChange != null)
				BeforeActiveDocumentChange(this, EventArgs.Empty);
		}

		internal void FireAfterActiveDocumentChange()
		{
			if (AfterActiveDocumentChange != null)
				AfterActiveDocumentChange(this, EventArgs.Empty);
		}

		#endregion
	}
}
