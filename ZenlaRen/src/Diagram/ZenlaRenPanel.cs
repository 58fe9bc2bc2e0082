using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZenlaRen.Utility;
using ZenlaRen.Geometry;
using ZenlaRen.Diagram.WinForm;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// The diagram view control. It owns a document manager with a WinForms document, paints the
	/// document and passes mouse and keyboard input to the mouse and keyboard processors.
	/// Host it in a System.Windows.Forms.Panel with AutoScroll: the panel grows to the size of the
	/// document view, and the outer panel scrolls it.
	/// </summary>
	[ToolboxItem(true)]
	public class ZenlaRenPanel : UserControl, INRebindableParent
	{
		#region Data

		internal NDocumentManager m_Manager;
		internal NAutoScroller m_AutoScroller;
		internal NMouseProcessor m_MouseProcessor;
		internal NKeyboardProcessor m_KeyboardProcessor;
		internal NTextEditBox m_TextBox;
		internal NSmartPaint m_SmartPaint;
		internal bool m_bLockRefresh;

		// the document parts the processors were bound to; a reloaded document makes new ones
		internal NInteractivity m_BoundInteractivity;
		internal NDocument m_BoundDocument;
		// the parent whose resizing changes the render surface
		internal Control m_ResizeParent;

		#endregion

		#region Construction

		public ZenlaRenPanel()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.Selectable, true);

			m_SmartPaint = new NSmartPaint();
			m_bLockRefresh = false;

			// the document is made and reset first without a panel, then the panel is attached,
			// so that nothing reaches for the processors before they are bound
			m_Manager = new NDocumentManager();
			m_Manager.UpdateBackpointers(null);
			m_Manager.Reset();

			m_AutoScroller = new NAutoScroller(this);
			m_MouseProcessor = new NMouseProcessor();
			m_KeyboardProcessor = new NKeyboardProcessor();
			m_TextBox = new NTextEditBox(this);
			m_TextBox.TextChanged += new EventHandler(OnTextBoxTextChanged);

			m_Manager.UpdateBackpointers(this);
			m_Manager.AfterActiveDocumentChange += new EventHandler(OnAfterActiveDocumentChange);
			BindProcessors();
			BackColor = m_Manager.m_Settings.BackColor;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the document manager that holds the document shown by this panel.
		/// </summary>
		[Browsable(false)]
		public NDocumentManager DocumentManager
		{
			get { return m_Manager; }
		}

		/// <summary>
		/// Gets the mouse processor (GetContextMenu and UpdateStatusBar events).
		/// </summary>
		[Browsable(false)]
		public NMouseProcessor MouseProcessor
		{
			get { return m_MouseProcessor; }
		}

		/// <summary>
		/// Gets the keyboard processor (OnPreviewCmdKey and ArrowKeyDown events).
		/// </summary>
		[Browsable(false)]
		public NKeyboardProcessor KeyboardProcessor
		{
			get { return m_KeyboardProcessor; }
		}

		/// <summary>
		/// While set, Refresh and SmartRefresh do nothing; clearing it repaints the whole view.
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
				if (!m_bLockRefresh)
					Refresh();
			}
		}

		#endregion

		#region INRebindableParent

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool CanConvertTo(Type parentType)
		{
			// the panel is the top of the chain: it never asks its manager back
			return parentType.IsInstanceOfType(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ConvertTo(Type parentType)
		{
			return parentType.IsInstanceOfType(this) ? this : null;
		}

		#endregion

		#region Refresh

		/// <summary>
		/// Adds a view rectangle to the area the next SmartRefresh repaints.
		/// </summary>
		public void AccumulateInvalidRect(NGRectangle rect)
		{
			m_SmartPaint.Accumulate(rect);
		}

		/// <summary>
		/// Repaints the accumulated area only: the objects and trackers in it are marked dirty and
		/// painted in smart mode.
		/// </summary>
		public void SmartRefresh()
		{
			if (m_bLockRefresh || m_SmartPaint.m_InvalidRect == null)
				return;

			NGRectangle rect = m_SmartPaint.m_InvalidRect;
			m_SmartPaint.m_InvalidRect = null;
			if (!IsHandleCreated)
				return;

			Rectangle rcInvalid = Rectangle.Ceiling(rect.RectF);
			rcInvalid.Inflate(1, 1);

			// pending full repaints go first, so that the smart pass covers only this area
			// (they clean all objects, so the area's objects are marked dirty after them)
			Update();
			m_Manager.m_Document.MakeDirtyByRect(rect);
			m_SmartPaint.m_bSmart = true;
			Invalidate(rcInvalid);
			Update();
			m_SmartPaint.m_bSmart = false;
		}

		/// <summary>
		/// Repaints the whole view unless the refresh is locked.
		/// </summary>
		public override void Refresh()
		{
			if (m_bLockRefresh)
				return;

			m_SmartPaint.m_InvalidRect = null;
			UpdateExtent();
			base.Refresh();
		}

		/// <summary>
		/// Shows the template wizard; Finish builds the chosen template into this panel's document.
		/// </summary>
		public DialogResult ShowWizard()
		{
			return new ZenlaRen.Diagram.Wizard.ZenlaRenWizardForm(this).ShowDialog();
		}

		#endregion

		#region Text editing

		/// <summary>
		/// Opens the in-place text box over the text of an object.
		/// </summary>
		public void ShowTextBox(NVisualObject obj)
		{
			NWinFormDocument doc = (NWinFormDocument)m_Manager.m_Document;
			if (obj == null || !doc.Interactivity.m_bEnableTextEditing)
				return;

			INTextProvider provider = obj;
			RectangleF bounds = provider.GetTextBounds(provider.BoxText);
			// objects without text support have no text bounds
			if (bounds.IsEmpty && !provider.AutoResize)
				return;

			if (m_TextBox.Visible)
				HideTextBox(true);

			m_TextBox.m_EditedObject = obj;
			provider.ApplyTextBoxProps(m_TextBox);
			m_TextBox.Text = provider.BoxText;
			FitTextBox(provider);
			m_TextBox.Visible = true;
			m_TextBox.BringToFront();
			m_TextBox.Focus();
			m_TextBox.SelectAll();
		}

		/// <summary>
		/// Closes the text box; applyText writes the edited text back to the object, otherwise
		/// the edit is cancelled.
		/// </summary>
		public void HideTextBox(bool applyText)
		{
			if (!m_TextBox.Visible)
				return;

			NVisualObject obj = m_TextBox.m_EditedObject;
			string text = m_TextBox.Text;
			// hiding ends the edit session (the box drops the edited object)
			m_TextBox.Visible = false;
			// Mono's container focuses its active control again, even hidden; removing the box clears it
			Controls.Remove(m_TextBox);
			Controls.Add(m_TextBox);
			Focus();

			if (applyText && obj != null && text != ((INTextProvider)obj).BoxText)
				((INTextProvider)obj).BoxText = text;

			Refresh();
		}

		internal void OnTextBoxTextChanged(object sender, EventArgs e)
		{
			NVisualObject obj = m_TextBox.m_EditedObject;
			if (obj != null && m_TextBox.Visible && ((INTextProvider)obj).AutoResize)
				FitTextBox(obj);
		}

		internal void FitTextBox(INTextProvider provider)
		{
			if (!provider.AutoResize)
				return;

			Rectangle rc = Rectangle.Round(provider.GetTextBounds(m_TextBox.Text));
			// room for the caret and at least one character
			rc.Width = Math.Max(rc.Width, m_TextBox.Font.Height) + 4;
			rc.Height = Math.Max(rc.Height, m_TextBox.Font.Height) + 2;
			m_TextBox.Bounds = rc;
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			NDocument doc = m_Manager.m_Document;
			if (doc == null)
				return;

			Graphics g = e.Graphics;
			if (m_Manager.m_Settings.m_bUseAntialiasing)
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			doc.BeforePaint();
			doc.PaintBackground(g);
			doc.Paint(g, m_SmartPaint.m_bSmart);
			doc.AfterPaint();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			UpdateRenderSurface();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (IsHandleCreated)
				UpdateRenderSurface();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (m_AutoScroller != null)
				m_AutoScroller.m_Panel = Parent as Panel;
			if (m_ResizeParent != null)
				m_ResizeParent.Resize -= new EventHandler(OnParentResize);
			m_ResizeParent = Parent;
			if (m_ResizeParent != null)
				m_ResizeParent.Resize += new EventHandler(OnParentResize);
		}

		internal void OnParentResize(object sender, EventArgs e)
		{
			if (IsHandleCreated)
				UpdateRenderSurface();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_AutoScroller.m_Timer.Dispose();
				if (m_ResizeParent != null)
					m_ResizeParent.Resize -= new EventHandler(OnParentResize);
				m_ResizeParent = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The render surface is the visible area: the panel itself when docked, otherwise the
		/// client area of the scrolling parent. A changed surface updates the transformations.
		/// </summary>
		internal void UpdateRenderSurface()
		{
			Size size = (Dock == DockStyle.None && Parent != null) ? Parent.ClientSize : ClientSize;
			if (size.Width <= 0 || size.Height <= 0)
				return;

			float dpiX, dpiY;
			using (Graphics g = CreateGraphics())
			{
				dpiX = g.DpiX;
				dpiY = g.DpiY;
			}

			NRenderSurfaceDescriptor desc = m_Manager.m_RenderSurfaceDescriptor;
			if (desc.DpiX == dpiX && desc.DpiY == dpiY && desc.Size == (SizeF)size)
				return;

			m_Manager.RenderSurfaceDescriptor = new NRenderSurfaceDescriptor(dpiX, dpiY, size);
			m_Manager.m_Document.m_View.UpdateTransformations();
			Refresh();
		}

		/// <summary>
		/// A panel that is not docked takes the size of the document view (at least the visible
		/// area), so that the outer panel can scroll it.
		/// </summary>
		internal void UpdateExtent()
		{
			NDocument doc = m_Manager.m_Document;
			if (Dock != DockStyle.None || Parent == null || doc == null)
				return;

			RectangleF rc = doc.m_mvRect.m_View.RectF;
			if (doc.m_View.m_ViewStyle == ViewStyle.Page)
				rc = RectangleF.Union(rc, doc.m_Page.m_mvRect.m_View.RectF);

			Size size = new Size(Math.Max((int)Math.Ceiling(rc.Right) + 1, Parent.ClientSize.Width),
				Math.Max((int)Math.Ceiling(rc.Bottom) + 1, Parent.ClientSize.Height));
			if (Size != size)
				Size = size;
		}

		#endregion

		#region Input

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!m_TextBox.Visible)
				Focus();
			BindProcessors();
			m_MouseProcessor.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			BindProcessors();
			m_MouseProcessor.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			BindProcessors();
			m_MouseProcessor.OnMouseUp(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			BindProcessors();
			if (m_KeyboardProcessor.OnShortcutPreview(keyData))
				return true;
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (IsKeyboardEnabled())
				m_KeyboardProcessor.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			if (IsKeyboardEnabled())
				m_KeyboardProcessor.OnKeyUp(e);
		}

		/// <summary>
		/// Tab, the arrows and the scroll keys are handled by the keyboard processor, not by the
		/// form's focus navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Tab:
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.Prior:
				case Keys.Next:
				case Keys.Home:
				case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		internal void OnAfterActiveDocumentChange(object sender, EventArgs e)
		{
			BindProcessors();
		}

		internal bool IsKeyboardEnabled()
		{
			BindProcessors();
			return ((NWinFormDocument)m_Manager.m_Document).Interactivity.m_bEnableKeyboard;
		}

		/// <summary>
		/// Binds the processors to the current document; loading a document creates a new
		/// interactivity and selection, after which they are bound again.
		/// </summary>
		internal void BindProcessors()
		{
			NDocument doc = m_Manager.m_Document;
			if (doc == m_BoundDocument && doc.m_Interactivity == m_BoundInteractivity)
				return;

			m_BoundDocument = doc;
			m_BoundInteractivity = doc.m_Interactivity;
			m_MouseProcessor.UpdateBackpointers(this);
			m_KeyboardProcessor.UpdateBackpointers(this);
			m_AutoScroller.m_Document = doc;
		}

		#endregion
	}

	/// <summary>
	/// The area waiting for a smart repaint. While m_nSuspendAccumulation is above zero, nothing
	/// is added to it.
	/// </summary>
	internal class NSmartPaint
	{
		internal int m_nSuspendAccumulation;
		internal NGRectangle m_InvalidRect;
		internal bool m_bSmart;

		internal void Accumulate(NGRectangle rect)
		{
			if (m_nSuspendAccumulation > 0 || rect == null || rect.RectF.IsEmpty)
				return;

			if (m_InvalidRect == null)
				m_InvalidRect = new NGRectangle(rect.RectF);
			else
				m_InvalidRect.Union(rect);
		}
	}
}
