/*
 * Builds a form holding a ZenlaRenPanel inside a scrolling host panel. It fills the document with
 * three shapes and two links and adds a toolbar. The toolbar either switches the interactivity
 * operation or opens the options, image export, wizard and print preview dialogs. Edit shortcuts
 * go through OnShortcut, which the panel's keyboard processor calls before its own handling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Diagram;
using ZenlaRen.Diagram.WinForm;

// A window with a diagram view: tools to choose, keys for edit commands, buttons for the library's dialogs.
static class Program
{
	/// <summary>
	/// Static so that the toolbar lambdas and OnShortcut reach the panel without captured locals.
	/// </summary>
	static ZenlaRenPanel s_Panel;

	[STAThread]
	static void Main()
	{
		Application.EnableVisualStyles();
		Form form = new Form { Text = "ZenlaRen example", ClientSize = new Size(900, 640) };

		// the view sits in a scrolling panel: it grows with the document and the outer panel scrolls it
		Panel host = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
		s_Panel = new ZenlaRenPanel();
		host.Controls.Add(s_Panel);

		s_Panel.DocumentManager.Settings.MeasurementUnit = ZenlaRen.Utility.MeasurementUnit.Pixel;
		NWinFormDocument doc = s_Panel.DocumentManager.WinFormDocument;
		// RectangleF takes x, y, width and height. Shape a spans 60 to 180 across and shape b
		// spans 320 to 440, both on the row from 60 to 120. Shape c spans 190 to 310 and sits
		// below them, from 220 to 300.
		NShapeNode a = doc.Nodes.AddShape(ShapeStyle.Rectangle, new RectangleF(60, 60, 120, 60));
		NShapeNode b = doc.Nodes.AddShape(ShapeStyle.Ellipse, new RectangleF(320, 60, 120, 60));
		NShapeNode c = doc.Nodes.AddShape(ShapeStyle.Diamond, new RectangleF(190, 220, 120, 80));
		a.Text = "Input"; b.Text = "Output"; c.Text = "Sort";
		doc.Links.AddLine(a, c);
		doc.Links.AddLine(c, b);
		doc.Interactivity.ActiveOperation = InteractivityOperation.Pointer;

		ToolStrip tools = new ToolStrip();
		AddTool(tools, "Pointer", InteractivityOperation.Pointer);
		AddTool(tools, "Shapes", InteractivityOperation.CreateShapes);
		AddTool(tools, "Links", InteractivityOperation.CreateLinks);
		AddTool(tools, "Flow", InteractivityOperation.CreateFlow);
		tools.Items.Add(new ToolStripSeparator());
		tools.Items.Add("Options", null, (s, e) => s_Panel.DocumentManager.ShowOptionsDialog());
		tools.Items.Add("Export image", null, (s, e) => new NImageExport(s_Panel.DocumentManager.Document).ShowDialog());
		tools.Items.Add("Wizard", null, (s, e) => s_Panel.ShowWizard());
		tools.Items.Add("Print preview", null, (s, e) => new NPrintManager(s_Panel.DocumentManager.Document).ShowDialog());

		// edit commands are the host's keys: the keyboard processor offers each shortcut first
		s_Panel.KeyboardProcessor.OnPreviewCmdKey += OnShortcut;

		form.Controls.Add(host);
		// Controls added later dock first, so the toolbar takes the top edge and the host fills
		// what is left below it.
		form.Controls.Add(tools);
		Application.Run(form);
	}

	static void AddTool(ToolStrip tools, string text, InteractivityOperation operation)
	{
		// Each button's lambda captures its own operation argument, so every tool selects its own
		// mode.
		tools.Items.Add(text, null, (s, e) => s_Panel.DocumentManager.WinFormDocument.Interactivity.ActiveOperation = operation);
	}

	static bool OnShortcut(KeyPreviewEventArgs e)
	{
		NWinFormDocument doc = s_Panel.DocumentManager.WinFormDocument;
		// e.Keys carries the modifiers as well, so only exact combinations match; Ctrl+Shift+Z,
		// for example, falls to default.
		switch (e.Keys)
		{
			case Keys.Delete: doc.Selection.DeleteObjects(); break;
			case Keys.Control | Keys.X: doc.Clipboard.Cut(); break;
			case Keys.Control | Keys.C: doc.Clipboard.Copy(); break;
			case Keys.Control | Keys.V: doc.Clipboard.Paste(); break;
			case Keys.Control | Keys.Z: doc.History.Undo(); break;
			case Keys.Control | Keys.Y: doc.History.Redo(); break;
			default: return false;
		}
		// Runs only after a command has run, so the panel repaints the changed document; any
		// unmatched key returns false before reaching it.
		s_Panel.Refresh();
		return true;
	}
}
