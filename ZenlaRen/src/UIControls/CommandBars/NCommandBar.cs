/*
 * Hosts toolbars inside row controls stacked on a bar docked to the top or bottom, and keeps a
 * flat list of the toolbars alongside that control tree. The bar's height is recomputed from its
 * visible rows whenever a row is added or removed, or the bar is resized. The context menu is
 * rebuilt on each popup, listing the toolbars sorted by text so their visibility can be toggled.
 * Saving serializes an NCommandBarState snapshot, and loading deserializes one through StateBinder
 * and rebuilds everything in ResolveState, which gets button commands back by ID from
 * CommandManager, so the manager should be set before loading.
 */
namespace ZenlaRen.UIControls.CommandBars
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.IO;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;

	using ZenlaRen.UIControls.Menus;
	using ZenlaRen.UIControls.CommandBars.Persistency;

	/// <summary>
	/// A base class for command bars that host rows of toolbars.
	/// </summary>
	[ToolboxItem(false)]
	public class NCommandBar : System.Windows.Forms.Control
	{
		#region Constructor

		public NCommandBar()
		{
			// default is top dock
			this.Dock = DockStyle.Top;
			
			// User painting with double buffering, all done in WM_PAINT, draws each frame
			// off-screen before showing it.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			
			m_arrToolBars = new ArrayList();
			
			m_bAllowCustomize = true;
		
			// The menu starts empty; ContextMenu_Popup fills it each time it opens.
			m_ToolBarsMenu = new ContextMenu();
			ContextMenu = m_ToolBarsMenu;
			ContextMenu.Popup +=new EventHandler(ContextMenu_Popup);
		}

		#endregion

		#region Public Events
		
		public virtual void ShowEditor()
		{}

		#endregion

		#region Public Methods

		public void AddToolBar(NToolBar toolbar, int rowIndex)
		{
			// A null toolbar is ignored and nothing is added.
			if (toolbar == null)
			{
				return;
			}

			this.SuspendLayout();
			
			// The handler hides a row once its last visible toolbar is hidden, and shows the row
			// again when a toolbar appears.
			toolbar.VisibleChanged += new EventHandler(ToolBarVisibleChanged);

			m_arrToolBars.Add (toolbar);

			NCommandBarRow row;
			// Every child is a row, because OnControlAdded rejects anything else. With two rows,
			// rowIndex 1 joins the second row, while rowIndex 2 or -1 appends a third row.
			if (rowIndex >= 0 && rowIndex < this.Controls.Count)
			{
				row = this.Controls[rowIndex] as NCommandBarRow;
				row.Controls.Add(toolbar);
			}
			else
			{
				row = new NCommandBarRow();
				row.Controls.Add(toolbar);
				this.Controls.Add (row);
			}
			this.ResumeLayout();
		}
		
		/// <summary>
		/// Removes the toolbar with the provided name.
		/// </summary>
		public bool RemoveToolBar(string name)
		{
			// Only the first toolbar whose text matches is removed; unsubscribing with a new
			// delegate works because delegates compare equal by target and method.
			NToolBar toolbar = GetToolBar(name);
			if (toolbar != null)
			{
				toolbar.VisibleChanged -= new EventHandler(ToolBarVisibleChanged);
				m_arrToolBars.Remove (toolbar);
				NCommandBarRow row = toolbar.Parent as NCommandBarRow;
				row.Controls.Remove (toolbar);
				// An emptied row is removed so that OnControlRemoved shrinks the bar's height.
				if (row.Controls.Count == 0)
				{
					this.Controls.Remove (row);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Retrieves the toolbar with the provided name.
		/// </summary>
		public NToolBar GetToolBar(string name)
		{
			foreach (NToolBar t in m_arrToolBars)
			{
				// The comparison is exact and case-sensitive; the first match in the order the
				// toolbars were added wins.
				if (t.Text == name)
				{
					return t;
				}
			}

			return null;
		}

		/// <summary>
		/// Removes all toolbars from the bar.
		/// </summary>
		public void ClearToolBars()
		{
			// Rows are removed first, then each toolbar's own child controls are cleared, and
			// finally the list.
			this.Controls.Clear();
			foreach (NToolBar t in m_arrToolBars)
			{
				t.Controls.Clear();
			}
			m_arrToolBars.Clear();
		}
		
		/// <summary>
		/// Saves the current state of the command bar to a file.
		/// </summary>
		public virtual bool SaveState(string filePath)
		{
			Stream stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
			if (stream == null)
			{
				return false;
			}
			
			BinaryFormatter formatter = new BinaryFormatter ();
			// The snapshot of the current rows, toolbars and buttons is built by the
			// NCommandBarState constructor.
			NCommandBarState state = new NCommandBarState(this);

			formatter.Serialize (stream, state);
			
			stream.Close();
			return true;
		}

		/// <summary>
		/// Saves the current state of the command bar to a stream.
		/// </summary>
		public virtual bool SaveState(Stream stream)
		{
			if (stream == null)
			{
				return false;
			}
			
			BinaryFormatter formatter = new BinaryFormatter ();
			NCommandBarState state = new NCommandBarState(this);

			// The stream stays open and positioned after the written data; the caller owns it.
			formatter.Serialize (stream, state);
			
			return true;
		}
		
		/// <summary>
		/// Loads a state to the command bar from a file.
		/// </summary>
		public virtual bool LoadState(string filePath)
		{
			// A missing file returns false instead of throwing.
			if (!File.Exists(filePath))
			{
				return false;
			}
			
			Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read,FileShare.None);
			if (stream == null)
			{
				return false;
			}

			BinaryFormatter formatter = new BinaryFormatter ();
			// The binder rejects any type outside its allowed set, so an unexpected type aborts
			// deserialization with an exception.
			formatter.Binder = new StateBinder();
			NCommandBarState state;
			// The finally block closes the file even when deserialization throws; the exception
			// still reaches the caller.
			try
			{
				state = (NCommandBarState) formatter.Deserialize (stream);
			}
			finally
			{
				stream.Close();
			}
			if (state == null)
			{
				return false;
			}
			
			this.ResolveState (state);

			return true;
		}

		/// <summary>
		/// Loads a state to the command bar from a stream.
		/// </summary>
		public virtual bool LoadState(Stream stream)
		{
			if (stream == null)
			{
				return false;
			}

			BinaryFormatter formatter = new BinaryFormatter ();
			formatter.Binder = new StateBinder();
			// Exceptions from the binder or from the cast propagate, and the caller's stream is
			// left open.
			NCommandBarState state = (NCommandBarState) formatter.Deserialize (stream);
			if (state == null)
			{
				return false;
			}

			this.ResolveState (state);

			return true;
		}


		/// <summary>
		/// Resolves a given state to this command bar.
		/// </summary>
		/// <param name="state"></param>
		protected virtual void ResolveState(NCommandBarState state)
		{
			// All existing rows and toolbars are discarded before the saved layout is rebuilt from
			// scratch.
			this.SuspendLayout();

			this.Controls.Clear();
			foreach (NToolBar t in m_arrToolBars)
			{
				t.Controls.Clear();
			}
			m_arrToolBars.Clear();

			// The Dock setter ignores values other than Top and Bottom, so the current dock is
			// kept in that case.
			this.Dock = state.m_DockStyle;
			foreach (NCommandBarRowState r in state.m_arrRows)
			{
				NCommandBarRow row = new NCommandBarRow ();
				
				row.m_Layout = r.m_Layout;
				
				foreach (NToolBarState t in r.m_arrToolBars)
				{
					NToolBar toolbar = new NToolBar();
					toolbar.m_ButtonSize = t.m_ButtonSize;
					toolbar.m_Text = t.m_Text;
					toolbar.VisibleChanged += new EventHandler(ToolBarVisibleChanged);
					toolbar.m_bDefaultToolBar = t.m_bDefaultToolBar;
					
					foreach (NToolBarButtonState b in t.m_arrButtons)
					{
						NToolBarButton button = new NToolBarButton();
						button.m_Style = b.m_Style;
						toolbar.Buttons.Add (button);

						// A button is bound to a command only when a manager is set and the saved
						// ID is not -1; otherwise it keeps just its style.
						if (m_Manager != null && b.m_iCommandID != -1)
						{
							NCommand command = m_Manager.GetCommand(b.m_iCommandID);
							// A saved shortcut is written onto the command itself, so it applies
							// everywhere that command is used.
							if (b.m_Shortcut != null)
							{
								command.Shortcut = b.m_Shortcut;
							}
							button.m_Command = command;
							button.UpdateFromCommand ();
						}
					}

					row.Controls.Add(toolbar);
					m_arrToolBars.Add (toolbar);
					// Visibility is set only after the toolbar is inside its row, so
					// ToolBarVisibleChanged finds a parent and can show or hide that row.
					toolbar.Visible = t.m_bVisible;
				}
				this.Controls.Add (row);
			}
			this.InitContextMenu();

			this.ResumeLayout();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the command bars height to be equal to all its rows heights.
		/// </summary>
		internal void UpdateHeight()
		{
			// The height starts at 5 and the visible row heights are added; the 5 is taken back
			// off when any visible row added height. For example, rows of 26 and 26 give 57, then
			// 52; with no visible rows the height stays 5.
			int height = 5;
			
			// The flag stops OnResize, raised by setting Height, from re-entering this method.
			m_bUpdatingRows = true;

			foreach (Control c in this.Controls)
			{
				if (c.Visible)
				{
					height += c.Height;
				}
			}

			if (height > 5)
			{
				height -= 5;
			}
			this.Height = height;
			
			m_bUpdatingRows = false;
		}

		protected virtual void InitContextMenu()
		{
			// prepend menu items for all toolbars
			NOwnerDrawMenuItem item;

			EventHandler onclick = new EventHandler(ContextMenuItemClicked);
			
			// Items and texts are kept in parallel so that Array.Sort, keyed on the texts, orders
			// the menu items alphabetically by toolbar text.
			ArrayList items = new ArrayList();
			ArrayList texts = new ArrayList();
			foreach (NToolBar t in m_arrToolBars)
			{
				item = new NOwnerDrawMenuItem (t.ToString());
				if (t.Visible) 
				{
					item.Checked = true;
				}
				// Param carries the toolbar so the click handler knows which one to toggle.
				item.Param = t;
				items.Add (item);
				texts.Add (t.ToString());
			}
			MenuItem[] arrItems = new MenuItem[items.Count];
			for (int i = 0; i < arrItems.Length; ++i)
			{
				arrItems[i] = (MenuItem) items[i];
			}
			String[] sortTexts = new string[texts.Count];
			for (int i = 0; i < sortTexts.Length; ++i)
			{
				sortTexts[i] = (string) texts[i];
			}
			Array.Sort (sortTexts, arrItems);
			
			foreach (MenuItem t in arrItems)
			{
				ContextMenu.MenuItems.Add (t);
			}
			
			// add a seperator and the customize menu
			item = new NOwnerDrawMenuItem ("-");
			ContextMenu.MenuItems.Add (item);
			
			item = new NOwnerDrawMenuItem ("Customize...");
			ContextMenu.MenuItems.Add (item);
			
			// The loop casts every item to NOwnerDrawMenuItem, so the menu must contain only that
			// type. Every item except the separator gets the click handler.
			foreach (NOwnerDrawMenuItem menuItem in ContextMenu.MenuItems)
			{
				if (menuItem.Text != "-")
				{
					menuItem.Click += onclick;
				}
			}
		}

		#endregion
		
		#region Overrided Methods

		protected override void OnResize(EventArgs e)
		{
			if (!m_bUpdatingRows)
			{
				this.UpdateHeight();
			}
			base.OnResize (e);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Only rows are kept; any other control is removed at once, which raises
			// OnControlRemoved. The base method, and with it the ControlAdded event, runs for rows
			// only.
			if (e.Control is NCommandBarRow)
			{
				this.UpdateHeight();
				base.OnControlAdded (e);
			}
			else
			{
				this.Controls.Remove (e.Control);
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			this.UpdateHeight();
			base.OnControlRemoved (e);			
		}
		#endregion
		
		#region Event Handlers
		
		private void ContextMenuItemClicked(object sender, EventArgs e)
		{
			NOwnerDrawMenuItem item = sender as NOwnerDrawMenuItem;
			
			// Toolbar items toggle visibility and the check mark follows. The row is made visible
			// first so that a toolbar in a hidden row actually shows.
			if (item.Text != "Customize...")
			{
				NToolBar t = item.Param as NToolBar;
				if (!t.Parent.Visible)
				{
					t.Parent.Visible = true;
				}
				t.Visible = !t.Visible;
				item.Checked = t.Visible;
			}
			else if (item.Text == "Customize...")
			{
				// ShowEditor does nothing in this class; derived bars override it.
				ShowEditor();
			}
		}
		
		private void ContextMenu_Popup(object sender, EventArgs e)
		{
			// Rebuilding on every popup keeps the check marks in step with current visibility;
			// while customizing is disallowed the menu stays empty.
			ContextMenu.MenuItems.Clear();
			
			if (!m_bAllowCustomize)
			{
				return;
			}
			InitContextMenu();
		}
		
		void ToolBarVisibleChanged(object sender, System.EventArgs e)
		{
			NToolBar toolbar = sender as NToolBar;
			
			// A toolbar that is not yet in a row is ignored.
			if (toolbar.Parent == null) 
			{
				return;
			}
			
			if (toolbar.Visible)
			{
				// Showing a toolbar shows its row and re-lays the bars; hiding one hides the row
				// only when no toolbar in it remains visible.
				toolbar.Parent.Visible = true;
				((NCommandBarRow) toolbar.Parent).RepositionBars();
			}
			else
			{
				NCommandBarRow row = toolbar.Parent as NCommandBarRow;
				if (!row.HasVisibleToolBars())
				{
					row.Visible = false;
				}
			}
		}
		
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the DockStyle for the control. Currently supported dock styles are 
		/// DockStyle.Top and DockStyle.Bottom.
		/// </summary>
		[Category("Nevron NCommandBar")]
		[Description("Gets or sets the DockStyle for the control. Currently supported dock styles are DockStyle.Top and DockStyle.Bottom.")]
		[DefaultValue(DockStyle.Top)]
		new public DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				// Other values, such as Fill, are ignored without error.
				if (value == DockStyle.Bottom || value == DockStyle.Top)
				{
					base.Dock = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value whether run-time customizing of the command bar is allowed.
		/// </summary>
		[Category("Nevron NCommandBar")]
		[Description("Gets or sets a value whether run-time customizing of the command bar is allowed.")]
		[DefaultValue(true)]
		public bool AllowCustomize
		{
			get
			{
				return m_bAllowCustomize;
			}
			set
			{
				m_bAllowCustomize = value;
			}
		}

		/// <summary>
		/// Gets or sets the manager whose commands the buttons of a loaded state get back by ID.
		/// </summary>
		public NCommandManager CommandManager
		{
			get
			{
				return m_Manager;
			}
			set
			{
				m_Manager = value;
			}
		}

		/// <summary>
		/// Returns the live list rather than a copy; changing it directly bypasses the row
		/// bookkeeping and the visibility handlers.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ArrayList ToolBars
		{
			get
			{
				return m_arrToolBars;
			}
		}

		#endregion

		#region Nested Types

		/// <summary>
		/// Restricts the types that may be read from a saved command bar state.
		/// </summary>
		private sealed class StateBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// The type is resolved from its assembly-qualified name; an unresolved or
				// disallowed type throws, which aborts the load.
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type == null || !IsAllowed(type))
				{
					throw new SerializationException("Unexpected type in command bar state: " + typeName);
				}
				return type;
			}

			/// <summary>
			/// Arrays are judged by their element type. Any type from this assembly is allowed, as
			/// are primitives, enums, string, ArrayList and value types, with generic value types
			/// needing allowed type arguments. For example, int[] passes, while a Hashtable is
			/// rejected because it is a reference type from another assembly.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				if (type.IsArray)
				{
					return IsAllowed(type.GetElementType());
				}

				if (type.Assembly == typeof(NCommandBar).Assembly)
				{
					return true;
				}

				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(ArrayList))
				{
					return true;
				}

				if (type.IsValueType)
				{
					if (type.IsGenericType)
					{
						foreach (Type argument in type.GetGenericArguments())
						{
							if (!IsAllowed(argument))
							{
								return false;
							}
						}
					}
					return true;
				}

				return false;
			}
		}

		#endregion

		#region Fields

		[NonSerialized]
		internal ContextMenu		m_ToolBarsMenu;

		protected bool						m_bAllowCustomize;

		protected ArrayList					m_arrToolBars;

		[NonSerialized]
		internal NCommandManager			m_Manager;

		/// <summary>
		/// Set only while UpdateHeight runs, to suppress recursive height updates from OnResize.
		/// </summary>
		[NonSerialized]
		internal bool						m_bUpdatingRows;

		#endregion

	}
}
