/*
 * A grid control of owner-drawn panels, plus a registry-backed image gallery. Panels are added to
 * the selector's list and placed by RearrangePanels, which runs on every resize, into rows sized
 * by Columns; hit tests use those stored bounds. Mouse movement sets the tracked index and
 * mouse-down the selected index. Each panel asks its owner for its state when painting a frame
 * around contents drawn by its subclass. The gallery reads and writes its items as numbered string
 * values under one current-user registry key.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// A control showing panels (thumbnails, colours) in a grid. The mouse tracks and selects a
	/// panel; when m_bAcceptDeleteButton is set the Delete key removes the selected panel.
	/// </summary>
	public class NImageSelector : Control
	{
		protected ArrayList m_arrPanels = new ArrayList();
		protected bool m_bAcceptDeleteButton;

		Size m_PanelSize;
		Size m_PanelDistance;
		LayoutStrategy m_LayoutStrategy;
		int m_nSelectedIndex = -1;
		int m_nTrackIndex = -1;

		public event EventHandler LayoutChanged;

		public NImageSelector(Size panelSize, Size panelDistance, LayoutStrategy layoutStrategy)
		{
			m_PanelSize = panelSize;
			m_PanelDistance = panelDistance;
			m_LayoutStrategy = layoutStrategy;
			// Selectable lets the control take focus, which OnMouseDown requests so that Delete
			// reaches OnKeyDown.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
		}

		public Size PanelSize
		{
			get { return m_PanelSize; }
			set { m_PanelSize = value; }
		}

		public object SelectedPanel
		{
			get { return m_nSelectedIndex >= 0 && m_nSelectedIndex < m_arrPanels.Count ? m_arrPanels[m_nSelectedIndex] : null; }
		}

		public int SelectedPanelIndex
		{
			get { return m_nSelectedIndex; }
			set
			{
				// Out-of-range values, including -1, clear the selection.
				m_nSelectedIndex = value >= 0 && value < m_arrPanels.Count ? value : -1;
				Invalidate();
			}
		}

		public void AddPanel(NSelectorPanel panel)
		{
			// The panel gets its bounds only when RearrangePanels next runs; until then its
			// rectangle is empty and no point hits it.
			m_arrPanels.Add(panel);
		}

		/// <summary>Panels per row for the current width and strategy.</summary>
		int Columns
		{
			get
			{
				if (m_LayoutStrategy == LayoutStrategy.lsVertical)
					return 1;
				// Example: width 200, panels 40 wide and 8 apart give step 48 and (200 - 8) / 48 =
				// 4 columns; at least one column is returned even when the control is narrower
				// than a panel.
				int step = m_PanelSize.Width + m_PanelDistance.Width;
				return Math.Max(1, (Width - m_PanelDistance.Width) / Math.Max(1, step));
			}
		}

		/// <summary>The size needed to show all panels at the current width.</summary>
		public Size GetSize()
		{
			int columns = Columns;
			// Rounds up: 10 panels in 4 columns need (10 + 3) / 4 = 3 rows, and the width is 8 + 4
			// * 48 = 200 with the sizes above.
			int rows = (m_arrPanels.Count + columns - 1) / columns;
			return new Size(m_PanelDistance.Width + columns * (m_PanelSize.Width + m_PanelDistance.Width),
				m_PanelDistance.Height + rows * (m_PanelSize.Height + m_PanelDistance.Height));
		}

		/// <summary>Places the panels in rows and reports the new layout.</summary>
		public void RearrangePanels()
		{
			int columns = Columns;
			for (int i = 0; i < m_arrPanels.Count; i++)
			{
				// Row-major placement with a gap before every panel: index 5 in 4 columns lands in
				// column 1, row 1, at x = 8 + 48 = 56.
				int x = m_PanelDistance.Width + (i % columns) * (m_PanelSize.Width + m_PanelDistance.Width);
				int y = m_PanelDistance.Height + (i / columns) * (m_PanelSize.Height + m_PanelDistance.Height);
				((NSelectorPanel)m_arrPanels[i]).m_Bounds = new Rectangle(new Point(x, y), m_PanelSize);
			}
			if (LayoutChanged != null)
				LayoutChanged(this, EventArgs.Empty);
		}

		internal PanelState GetPanelState(NSelectorPanel panel)
		{
			int index = m_arrPanels.IndexOf(panel);
			// Comparing with -1 keeps a panel that is not in the list from matching an empty
			// selection or track.
			bool bSelected = index == m_nSelectedIndex && index != -1;
			bool bTrack = index == m_nTrackIndex && index != -1;
			if (bSelected)
				return bTrack ? PanelState.psTrackSelected : PanelState.psSelected;
			return bTrack ? PanelState.psTrack : PanelState.psNormal;
		}

		int HitTest(Point pt)
		{
			for (int i = 0; i < m_arrPanels.Count; i++)
			{
				// First match wins; a point in a gap between panels returns -1.
				if (((NSelectorPanel)m_arrPanels[i]).m_Bounds.Contains(pt))
					return i;
			}
			return -1;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			RearrangePanels();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int index = HitTest(new Point(e.X, e.Y));
			if (index != m_nTrackIndex)
			{
				m_nTrackIndex = index;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			m_nTrackIndex = -1;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			int index = HitTest(new Point(e.X, e.Y));
			if (index != -1)
				SelectedPanelIndex = index;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (m_bAcceptDeleteButton && e.KeyCode == Keys.Delete && SelectedPanel != null)
			{
				m_arrPanels.RemoveAt(m_nSelectedIndex);
				m_nSelectedIndex = -1;
				RearrangePanels();
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (NSelectorPanel panel in m_arrPanels)
				panel.Paint(e.Graphics);
		}
	}

	/// <summary>One panel of an image selector: a state frame around contents drawn by the subclass.</summary>
	public abstract class NSelectorPanel
	{
		protected NImageSelector m_Owner;
		protected int m_nDistanceFromBorder;
		internal Rectangle m_Bounds;

		protected NSelectorPanel(NImageSelector owner, int nDistanceFromBorder)
		{
			m_Owner = owner;
			m_nDistanceFromBorder = nDistanceFromBorder;
		}

		public PanelState PanelState
		{
			get { return m_Owner.GetPanelState(this); }
		}

		/// <summary>The area inside the border distance.</summary>
		protected Rectangle ContentRectangle
		{
			get
			{
				Rectangle content = m_Bounds;
				content.Inflate(-m_nDistanceFromBorder, -m_nDistanceFromBorder);
				return content;
			}
		}

		internal void Paint(Graphics g)
		{
			// Contents are drawn first so the state frame sits on top of them.
			OnPanelPaintContents(g);
			PanelState state = PanelState;
			if (state == PanelState.psNormal)
				return;
			// Hover alone uses the hot-track colour; selected panels use the highlight colour,
			// with a thicker 3-pixel pen when also hovered.
			Color frame = state == PanelState.psTrack ? SystemColors.HotTrack : SystemColors.Highlight;
			using (Pen pen = new Pen(frame, state == PanelState.psTrackSelected ? 3 : 2))
				g.DrawRectangle(pen, m_Bounds.X + 1, m_Bounds.Y + 1, m_Bounds.Width - 2, m_Bounds.Height - 2);
		}

		public abstract void OnPanelPaintContents(Graphics graphics);
	}

	/// <summary>A panel showing a colour.</summary>
	public class NColorPanel : NSelectorPanel
	{
		protected Color m_Color;

		public NColorPanel(NImageSelector owner, Color color, int nDistanceFromBorder)
			: base(owner, nDistanceFromBorder)
		{
			m_Color = color;
		}

		public override void OnPanelPaintContents(Graphics graphics)
		{
			using (Brush brush = new SolidBrush(m_Color))
				graphics.FillRectangle(brush, ContentRectangle);
		}
	}

	/// <summary>A panel showing the thumbnail of an image file.</summary>
	public class NImagePanel : NSelectorPanel
	{
		string m_sFileName;
		string m_sAlias;
		bool m_bStoreInGallery;
		Image m_Thumbnail;
		bool m_bLoadFailed;

		public NImagePanel(NImageSelector owner, int nBorder, string sFileName, string sAlias, bool bStoreInGallery)
			: base(owner, nBorder)
		{
			m_sFileName = sFileName;
			m_sAlias = sAlias;
			m_bStoreInGallery = bStoreInGallery;
		}

		public string FileName { get { return m_sFileName; } }
		public string Alias { get { return m_sAlias; } }
		public bool StoreInGallery { get { return m_bStoreInGallery; } }

		public override void OnPanelPaintContents(Graphics graphics)
		{
			Rectangle content = ContentRectangle;
			// The thumbnail is built on first paint and kept; a failed load is remembered so the
			// file is not tried again on every repaint.
			if (m_Thumbnail == null && !m_bLoadFailed)
			{
				try
				{
					// The file image is disposed right after a scaled copy is made, so only the
					// small thumbnail stays in memory.
					using (Image image = Image.FromFile(m_sFileName))
						m_Thumbnail = new Bitmap(image, FitSize(image.Size, content.Size));
				}
				catch (Exception)
				{
					m_bLoadFailed = true;
				}
			}

			if (m_Thumbnail != null)
			{
				// Centred in the content area: an 80 by 40 thumbnail in an 80 by 80 area is drawn
				// 20 pixels down.
				graphics.DrawImage(m_Thumbnail, content.X + (content.Width - m_Thumbnail.Width) / 2,
					content.Y + (content.Height - m_Thumbnail.Height) / 2, m_Thumbnail.Width, m_Thumbnail.Height);
			}
			else
			{
				graphics.DrawRectangle(SystemPens.GrayText, content);
			}
		}

		static Size FitSize(Size size, Size box)
		{
			if (size.Width <= 0 || size.Height <= 0 || box.Width <= 0 || box.Height <= 0)
				return new Size(1, 1);
			// Keeps the aspect ratio with the smaller scale: 400 by 200 into 80 by 80 scales by
			// min(0.2, 0.4) = 0.2, giving 80 by 40, with each side at least 1.
			float scale = Math.Min((float)box.Width / size.Width, (float)box.Height / size.Height);
			return new Size(Math.Max(1, (int)(size.Width * scale)), Math.Max(1, (int)(size.Height * scale)));
		}
	}

	/// <summary>An entry of a gallery, saved as a string in the registry.</summary>
	internal class NGalleryItem
	{
		protected string m_sAlias = "";

		public NGalleryItem()
		{
		}

		public NGalleryItem(string sAlias)
		{
			m_sAlias = sAlias;
		}

		public string Alias { get { return m_sAlias; } set { m_sAlias = value; } }

		internal virtual string SaveToRegistryString()
		{
			return m_sAlias;
		}

		internal virtual bool LoadFromRegistryString(string sRegistryString)
		{
			// Any string is accepted as the alias, so this base load never fails.
			m_sAlias = sRegistryString;
			return true;
		}
	}

	/// <summary>
	/// The user's image gallery, kept in the registry under the current user's key. A new
	/// gallery loads the saved items.
	/// </summary>
	internal class NImageGallery
	{
		const string RegistryKeyName = @"Software\ZenlaRen\ImageGallery";

		ArrayList m_Items = new ArrayList();

		public NImageGallery()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKeyName))
			{
				if (key == null)
					return;
				// Values are read as Count and then Item0 to Item(Count-1); missing or non-string
				// values, and ones the item rejects, are skipped.
				int count = (int)key.GetValue("Count", 0);
				for (int i = 0; i < count; i++)
				{
					NImageGalleryItem item = new NImageGalleryItem();
					string value = key.GetValue("Item" + i) as string;
					if (value != null && item.LoadFromRegistryString(value))
						Add(item);
				}
			}
		}

		public int Count { get { return m_Items.Count; } }
		public object this[int index] { get { return m_Items[index]; } }
		public void Add(NGalleryItem item) { m_Items.Add(item); }
		public void Clear() { m_Items.Clear(); }

		public void WriteToRegistry()
		{
			// The whole key is deleted first so that numbered values left from a longer earlier
			// list do not survive; false means a missing key is not an error.
			Registry.CurrentUser.DeleteSubKeyTree(RegistryKeyName, false);
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKeyName))
			{
				key.SetValue("Count", Count);
				for (int i = 0; i < Count; i++)
					key.SetValue("Item" + i, ((NGalleryItem)this[i]).SaveToRegistryString());
			}
		}
	}
}
