/*
 * Drives the library's Windows Forms controls directly, without showing them: the tab control and
 * its pages, toolbars and their buttons, the command bar's rows and saved state, a pen popup item,
 * a numeric up-down with measurement units, a category list box and a data grid combo-box column.
 * Two nested subclasses reach protected members, so that typing into the up-down and opening and
 * committing a grid cell editor can be done from a test. The state test writes into a
 * MemoryStream, clears the bar and reads the stream back, so the order save, clear, rewind, load
 * matters.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZenlaRen.UIControls;
using ZenlaRen.UIControls.CommandBars;
using ZenlaRen.UIControls.DataGridStyles;
using ZenlaRen.UIControls.ListBoxes;
using ZenlaRen.UIControls.TabControl;
using ZenlaRen.Utility;

namespace Wastecheck.Tests
{
	public class ZenlaRenUIControlsTests
	{
		/// <summary>
		/// Builds a 300 x 200 tab control with one page per caption, added in order through
		/// Controls, so a page's index equals its caption's position.
		/// </summary>
		static NTabControl TabControlWith(params string[] captions)
		{
			NTabControl control = new NTabControl();
			control.Size = new Size(300, 200);
			foreach (string caption in captions)
			{
				NTabPage page = new NTabPage();
				page.Caption = caption;
				control.Controls.Add(page);
			}
			return control;
		}

		[Fact]
		public void TabControl_SwitchesSelectedPageAndShowsOnlyIt()
		{
			NTabControl control = TabControlWith("Document", "Page", "Grid");
			int changes = 0;
			// The counter checks that SelectedTabChanged fires once per real change of page.
			control.SelectedTabChanged += delegate { changes++; };

			// the first page added is selected
			Assert.Equal(0, control.SelectedIndex);

			control.SelectedIndex = 2;
			NTabPage grid = control.SelectedTab;
			Assert.Equal("Grid", grid.Caption);
			Assert.Equal(1, changes);
			// Only the selected page may be visible; the loop skips any control that is not a
			// page.
			foreach (Control c in control.Controls)
				if (c is NTabPage)
					Assert.Equal(c == grid, c.Visible);

			// out of range: nothing changes
			control.SelectedIndex = 3;
			Assert.Equal(2, control.SelectedIndex);

			// a page of another control has no tab here
			control.SelectedTab = new NTabPage();
			Assert.Same(grid, control.SelectedTab);
		}

		[Fact]
		public void TabControl_RemovingSelectedPagePassesSelectionOn()
		{
			NTabControl control = TabControlWith("A", "B");
			control.SelectedIndex = 1;
			// Removing the selected second page must move the selection to the remaining page A
			// and show it.
			control.Controls.Remove(control.SelectedTab);
			Assert.Equal("A", control.SelectedTab.Caption);
			Assert.True(control.SelectedTab.Visible);
		}

		[Fact]
		public void TabControl_AcceptsOnlyPages()
		{
			NTabControl control = TabControlWith("A");
			// Controls.Add must take a Button without throwing, but the tab control must not keep
			// it.
			control.Controls.Add(new Button());
			Assert.DoesNotContain(control.Controls.Cast<Control>(), c => c is Button);
		}

		/// <summary>
		/// Builds a toolbar whose Text is the name GetToolBar later looks up, with one button per
		/// style, in order.
		/// </summary>
		static NToolBar ToolBar(string name, params NToolBarButtonStyle[] styles)
		{
			NToolBar bar = new NToolBar();
			bar.Text = name;
			foreach (NToolBarButtonStyle style in styles)
			{
				NToolBarButton button = new NToolBarButton();
				button.Style = style;
				bar.Buttons.Add(button);
			}
			return bar;
		}

		[Fact]
		public void ToolBar_ArrangesButtonsAfterEachOtherAndFitsThem()
		{
			NToolBar bar = ToolBar("Standard", NToolBarButtonStyle.Push, NToolBarButtonStyle.Separator, NToolBarButtonStyle.DropDown);
			Rectangle push = bar.Buttons[0].Rectangle, sep = bar.Buttons[1].Rectangle, drop = bar.Buttons[2].Rectangle;

			// Buttons touch: each starts where the previous one ends. A separator is narrower and
			// a drop-down button wider than a push button, and the bar reaches past the last
			// button's right edge.
			Assert.Equal(push.Right, sep.Left);
			Assert.Equal(sep.Right, drop.Left);
			Assert.True(sep.Width < push.Width && drop.Width > push.Width);
			Assert.True(bar.Width > drop.Right && bar.Height >= push.Height);

			// removing a button closes the gap
			bar.Buttons.RemoveAt(1);
			// After the separator is removed, the drop-down button, now at index 1, starts at the
			// push button's right edge.
			Assert.Equal(push.Right, bar.Buttons[1].Rectangle.Left);
		}

		[Fact]
		public void ToolBarButton_ClickRunsCommandOrToggles()
		{
			NToolBar bar = ToolBar("Edit", NToolBarButtonStyle.Toggle, NToolBarButtonStyle.Push);
			// A toggle button without a command flips Pushed when clicked.
			bar.Buttons[0].PerformClick();
			Assert.True(bar.Buttons[0].Pushed);

			// A Check command: clicking its button raises Click once, checks the command and shows
			// the button pushed, and the button takes the command's text.
			NCommand command = new NCommand(7, "Grid", NCommandType.Check);
			int runs = 0;
			command.Click += delegate { runs++; };
			bar.Buttons[1].Command = command;
			bar.Buttons[1].PerformClick();
			Assert.Equal(1, runs);
			Assert.True(command.Checked && bar.Buttons[1].Pushed);
			Assert.Equal("Grid", bar.Buttons[1].Text);

			// The command is assigned again after being disabled; clicking then must not raise
			// Click, so runs stays 1.
			command.Enabled = false;
			bar.Buttons[1].Command = command;
			bar.Buttons[1].PerformClick();
			Assert.Equal(1, runs);
		}

		[Fact]
		public void CommandBar_SavesStateAndLoadsItBack()
		{
			NCommandBar bar = new NCommandBar();
			// -1 starts a new row and 0 joins the first row: Standard and Format share one row and
			// View gets another, which is why two row controls come back after loading.
			bar.AddToolBar(ToolBar("Standard", NToolBarButtonStyle.Push, NToolBarButtonStyle.Separator), -1);
			bar.AddToolBar(ToolBar("Format", NToolBarButtonStyle.Toggle), 0);
			bar.AddToolBar(ToolBar("View", NToolBarButtonStyle.DropDown), -1);
			// The hidden View toolbar, the Bottom dock and the button's command are the state that
			// must survive the round trip.
			bar.GetToolBar("View").Visible = false;
			bar.Dock = DockStyle.Bottom;
			NCommandManager manager = new NCommandManager();
			NCommand open = new NCommand(3, "Open", NCommandType.Method);
			manager.Add(open);
			// The manager is attached before saving; after loading, the button must hold the same
			// NCommand instance from it.
			bar.CommandManager = manager;
			bar.GetToolBar("Standard").Buttons[0].Command = open;

			MemoryStream stream = new MemoryStream();
			Assert.True(bar.SaveState(stream));

			// Clearing the toolbars and changing Dock make sure the later values can only come
			// from the stream.
			bar.ClearToolBars();
			bar.Dock = DockStyle.Top;
			Assert.Null(bar.GetToolBar("Standard"));

			// Writing left the stream's position at its end, so it is rewound before loading.
			stream.Position = 0;
			Assert.True(bar.LoadState(stream));

			Assert.Equal(DockStyle.Bottom, bar.Dock);
			Assert.Equal(2, bar.Controls.Count);
			NToolBar standard = bar.GetToolBar("Standard"), format = bar.GetToolBar("Format");
			Assert.Same(standard.Parent, format.Parent);
			Assert.Equal(NToolBarButtonStyle.Separator, standard.Buttons[1].Style);
			Assert.Same(open, standard.Buttons[0].Command);
			Assert.Equal("Open", standard.Buttons[0].Text);
			Assert.Equal(NToolBarButtonStyle.Toggle, format.Buttons[0].Style);
			Assert.False(bar.GetToolBar("View").Visible);
			Assert.True(standard.Visible);
			// height of the visible row only
			Assert.Equal(standard.Parent.Height, bar.Height);
		}

		[Fact]
		public void CommandBar_RemoveToolBarDropsEmptyRow_AndForeignStateIsRefused()
		{
			NCommandBar bar = new NCommandBar();
			bar.AddToolBar(ToolBar("Standard", NToolBarButtonStyle.Push), -1);
			bar.AddToolBar(ToolBar("View", NToolBarButtonStyle.Push), -1);
			// Removing the same name a second time returns false; the View row, left empty, is
			// dropped, so one row remains.
			Assert.True(bar.RemoveToolBar("View"));
			Assert.False(bar.RemoveToolBar("View"));
			Assert.Single(bar.Controls.Cast<Control>());

			MemoryStream stream = new MemoryStream();
			// A serialized empty Hashtable is valid binary data but not a saved bar state;
			// LoadState must throw SerializationException and keep the Standard toolbar.
			new BinaryFormatter().Serialize(stream, new Hashtable());
			stream.Position = 0;
			Assert.Throws<SerializationException>(() => bar.LoadState(stream));
			Assert.NotNull(bar.GetToolBar("Standard"));
		}

		[Fact]
		public void PenPopupItem_DrawsItsDashStyleAcrossTheItem()
		{
			NPopupMenu menu = new NPopupMenu();
			NPenPopupItem item = new NPenPopupItem();
			item.Param = System.Drawing.Drawing2D.DashStyle.Dash;
			menu.AddItem(item);
			// The item is 8 check-mark widths wide and one menu row plus 2 pixels high.
			Assert.Equal(new Size(8 * SystemInformation.MenuCheckSize.Width, SystemInformation.MenuHeight + 2), item.Bounds.Size);

			using (Bitmap bmp = new Bitmap(menu.Width, menu.Height))
			{
				menu.DrawToBitmap(bmp, new Rectangle(0, 0, menu.Width, menu.Height));
				// Scans the item's middle row from 12 px past the check column to 12 px before its
				// right edge; a dashed pen must leave both dark pixels (ink) and light ones (gaps)
				// there.
				int y = item.Bounds.Top + item.Bounds.Height / 2, ink = 0, gaps = 0;
				for (int x = SystemInformation.MenuCheckSize.Width + 12; x < item.Bounds.Right - 12; x++)
				{
					if (bmp.GetPixel(x, y).GetBrightness() < 0.5f) ink++; else gaps++;
				}
				Assert.True(ink > 0 && gaps > 0);
			}
		}

		/// <summary>
		/// Puts text into the inner TextBox and raises a key-up event so the control reads it, as
		/// after typing; Keys.D0 only serves to raise the event.
		/// </summary>
		class TypingUpDown : NMeasurementNumericUpDown
		{
			public void Type(string text)
			{
				// as typed into the edit box
				Controls.OfType<TextBox>().First().Text = text;
				OnKeyUp(new KeyEventArgs(Keys.D0));
			}
		}

		[Fact]
		public void MeasurementUpDown_ShowsUnitAndReadsTypedValue()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// The invariant culture fixes the decimal point to "." for "12.00 cm" and "3.5 cm";
			// the caller's culture comes back in finally, even when an assertion fails.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				TypingUpDown upDown = new TypingUpDown();
				upDown.Value = 12;
				Assert.Equal("12 px", upDown.Text);

				// Switching to centimeters sets two decimals and a 0.1 step, and the value 12 is
				// kept, now shown in centimeters.
				upDown.MeasurementUnit = MeasurementUnit.Centimeter;
				Assert.Equal(2, upDown.DecimalPlaces);
				Assert.Equal(0.1M, upDown.Increment);
				Assert.Equal("12.00 cm", upDown.Text);

				upDown.Type("3.5 cm");
				Assert.Equal(3.5M, upDown.Value);
				// out of range or unreadable: the value stays
				upDown.Type("20000 cm");
				upDown.Type("abc");
				Assert.Equal(3.5M, upDown.Value);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void CategoryListBox_OpensOneCategoryAtATime()
		{
			NCategoryListBox list = new NCategoryListBox();
			NCategoryListBoxItem family = new NCategoryListBoxItem("Family Tree");
			NCategoryListBoxItem graph = new NCategoryListBoxItem("Graph");
			// Family Tree gets one subitem and Graph three.
			list.AddCategory(family, "Simple Family");
			list.AddCategory(graph, "Circle", "Grid", "Star");
			int changes = 0;
			list.SelectedValueChanged += delegate { changes++; };

			// Category 1 (Graph), subitem 2 (Star): the list then shows 2 categories plus Graph's
			// 3 subitems, 5 items in all.
			list.SelectSubIndex(1, 2);
			Assert.Same(graph, list.GetExpandedCategoryItem());
			Assert.Equal(1, list.GetExpandedIndex());
			Assert.Equal("Star", ((NListBoxItem)list.SelectedItem).Description);
			Assert.Equal(5, list.Items.Count);
			Assert.True(changes > 0);

			// selecting the other category closes the first and opens it
			list.SelectedIndex = 0;
			Assert.Same(family, list.GetExpandedCategoryItem());
			Assert.Same(family, ((NListBoxItem)list.SelectedItem).Param);
			// With Family Tree open there are 2 categories plus its 1 subitem, so 3 items, with
			// the subitem right after its category at index 1.
			Assert.Equal(3, list.Items.Count);
			Assert.Equal("Simple Family", list.Items[1].ToString());
		}

		/// <summary>
		/// Reaches the protected Edit and Commit of the combo-box column; after Edit, the editing
		/// combo box is found among the grid's child controls.
		/// </summary>
		class EditingColumn : NDataGridComboBoxColumnStyle
		{
			public EditingColumn(ArrayList items) : base(items, true) { }
			/// <summary>Opens the editor on row 0 and gives its combo box.</summary>
			public ComboBox Open(DataGrid grid, CurrencyManager source)
			{
				Edit(source, 0, new Rectangle(0, 0, 100, 20), false, null, true);
				return grid.Controls.OfType<ComboBox>().First();
			}
			public bool Commit(CurrencyManager source)
			{
				return Commit(source, 0);
			}
		}

		[Fact]
		public void ComboBoxColumn_OpensOnTheCellsNameAndCommitsChosenNameAsEnumValue()
		{
			DataTable table = new DataTable("T");
			table.Columns.Add("Day", typeof(DayOfWeek));
			table.Rows.Add(DayOfWeek.Monday);

			DataGrid grid = new DataGrid();
			grid.BindingContext = new BindingContext();
			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = "T";
			// The combo lists the enum names, while the column holds DayOfWeek values.
			EditingColumn column = new EditingColumn(new ArrayList(Enum.GetNames(typeof(DayOfWeek))));
			column.MappingName = "Day";
			style.GridColumnStyles.Add(column);
			grid.TableStyles.Add(style);
			grid.DataSource = table;

			CurrencyManager source = (CurrencyManager)grid.BindingContext[table];
			ComboBox combo = column.Open(grid, source);
			// The cell's Monday value opens as its name; choosing "Friday" must store the enum
			// value, compared as its integer 5.
			Assert.Equal("Monday", combo.SelectedItem);
			combo.SelectedItem = "Friday";
			Assert.True(column.Commit(source));
			Assert.Equal((int)DayOfWeek.Friday, Convert.ToInt32(table.Rows[0]["Day"]));
		}
	}
}
