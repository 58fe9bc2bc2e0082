/*
 * Tests the diagram panel as a user works with it, on the panel of the PanelHost base class: mouse
 * gestures go to the panel's mouse processor, keys to its keyboard processor, and dialogs open
 * through the library's own methods; clipboard, focus, on-screen repainting and auto-scrolling are
 * checked as well. The helpers turn gestures into event sequences, so each test reads as clicks,
 * drags and key presses. Coordinates given to the helpers are panel pixels, and the node bounds
 * asserted against them expect them to equal model coordinates here.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static Wastecheck.Tests.Dialogs;
using ZenlaRen.Diagram;
using ZenlaRen.Diagram.WinForm;
using ZenlaRen.Utility;

namespace Wastecheck.Tests
{
	/// <summary>
	/// The diagram library's window jobs, driven as a host drives them: a shown form with a
	/// ZenlaRenPanel in a scrolling panel, input through the panel's processors, the dialogs
	/// through the library's openers.
	/// </summary>
	public class ZenlaRenUITests : PanelHost
	{
		readonly NWinFormDocument m_Doc;

		public ZenlaRenUITests()
		{
			m_Doc = m_Panel.DocumentManager.WinFormDocument;
			// The pointer tool makes clicks and drags select, move and resize; tests that create
			// objects switch the tool themselves.
			m_Doc.Interactivity.ActiveOperation = InteractivityOperation.Pointer;
		}

		/// <summary>
		/// Moves to the start without a button, then presses, moves through the midpoint to the end
		/// with the left button down and releases, as a real drag does.
		/// </summary>
		void Drag(int x1, int y1, int x2, int y2)
		{
			NMouseProcessor mouse = m_Panel.MouseProcessor;
			mouse.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x1, y1, 0));
			mouse.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
			mouse.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, (x1 + x2) / 2, (y1 + y2) / 2, 0));
			mouse.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x2, y2, 0));
			mouse.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
		}

		void Click(int x, int y)
		{
			// A click is a drag of no length, so it selects without moving anything.
			Drag(x, y, x, y);
		}

		void Key(Keys keys)
		{
			// Sends key down, then key up, as one real key press does.
			m_Panel.KeyboardProcessor.OnKeyDown(new KeyEventArgs(keys));
			m_Panel.KeyboardProcessor.OnKeyUp(new KeyEventArgs(keys));
		}

		NShapeNode Shape(float x, float y)
		{
			// Every test shape is a 100 x 60 rectangle with its top left corner at the given
			// point.
			return m_Doc.Nodes.AddShape(ShapeStyle.Rectangle, new RectangleF(x, y, 100, 60));
		}

		#region Mouse

		[Fact]
		public void MouseDragOnNode_MovesItAndUndoRedoReplayIt()
		{
			NShapeNode node = Shape(100, 100);
			m_Doc.Selection.DeselectAll(VisualObjectMask.All);

			// (150, 130) lies inside the node at 100..200 by 100..160, so the click selects it;
			// the drag by (100, 50) then moves its corner to (200, 150).
			Click(150, 130);
			Assert.True(node.m_bSelected);
			Drag(150, 130, 250, 180);
			Assert.Equal(new RectangleF(200, 150, 100, 60), node.GetBounds());

			m_Doc.History.Undo();
			Assert.Equal(new RectangleF(100, 100, 100, 60), node.GetBounds());
			m_Doc.History.Redo();
			Assert.Equal(new RectangleF(200, 150, 100, 60), node.GetBounds());
		}

		[Fact]
		public void MouseDragOnGripper_ResizesNode()
		{
			NShapeNode node = Shape(100, 100);
			m_Doc.Selection.DeselectAll(VisualObjectMask.All);
			Click(150, 130);

			// the bottom right gripper sits on the middle of the band around the corner
			Drag(204, 164, 264, 204);
			// The corner (200, 160) moves by (60, 40), giving 160 x 100 with the top left corner
			// fixed.
			Assert.Equal(new RectangleF(100, 100, 160, 100), node.GetBounds());
		}

		[Fact]
		public void MouseDragOnLinkEnd_MovesThatConnectorOnly()
		{
			NLineLink link = m_Doc.Links.AddLine(new PointF(100, 100), new PointF(400, 100));
			m_Doc.Selection.DeselectAll(VisualObjectMask.All);
			// A click on the middle of the link selects it, so its end at (400, 100) can then be
			// dragged.
			Click(250, 100);

			Drag(400, 100, 400, 300);
			// Point 0 lands on (250, 200), halfway between the fixed start (100, 100) and the
			// moved end (400, 300), so only one end moved.
			Assert.Equal(new PointF(250, 200), (PointF)link.GetPoints()[0]);
		}

		[Fact]
		public void CreateTools_DrawShapeThenLinkBetweenShapes()
		{
			m_Doc.Interactivity.ActiveOperation = InteractivityOperation.CreateShapes;
			Drag(100, 100, 200, 160);
			Drag(100, 300, 200, 360);
			Assert.Equal(2, m_Doc.Nodes.Count);

			m_Doc.Interactivity.ActiveOperation = InteractivityOperation.CreateLinks;
			// The link drag runs from the first shape's center (150, 130) to the second's (150,
			// 330).
			Drag(150, 130, 150, 330);
			Assert.Single(m_Doc.Links.m_Collection);
			NNode from = (NNode)m_Doc.Nodes.m_Collection[0], to = (NNode)m_Doc.Nodes.m_Collection[1];
			Assert.Single(m_Doc.GetLinksBetweenNodes(from, to));

			// a link drawn where no node is has free ends
			Drag(400, 100, 600, 100);
			Assert.Equal(2, m_Doc.Links.m_Collection.Count);
		}

		[Fact]
		public void RubberBandOnEmptyArea_SelectsTheEnclosedNodesOnly()
		{
			NShapeNode inside = Shape(100, 100);
			NShapeNode outside = Shape(400, 100);
			m_Doc.Selection.DeselectAll(VisualObjectMask.All);

			// The band from (50, 50) to (250, 250) holds the node at 100..200 by 100..160 whole,
			// but not the one starting at x 400.
			Drag(50, 50, 250, 250);
			Assert.True(inside.m_bSelected);
			Assert.False(outside.m_bSelected);
		}

		#endregion

		#region Keyboard and text

		[Fact]
		public void Keyboard_TabSelectsArrowMovesEscapeDeselects()
		{
			NShapeNode node = Shape(100, 100);
			m_Doc.Selection.DeselectAll(VisualObjectMask.All);

			// Tab selects the only node; the arrow keys then move it without changing its size,
			// and Escape clears the selection.
			Key(Keys.Tab);
			Assert.True(node.m_bSelected);
			RectangleF before = node.GetBounds();
			Key(Keys.Right);
			Key(Keys.Down);
			RectangleF after = node.GetBounds();
			Assert.True(after.X > before.X && after.Y > before.Y);
			Assert.Equal(before.Size, after.Size);

			Key(Keys.Escape);
			Assert.False(node.m_bSelected);
		}

		[Fact]
		public void EnterEditsText_EnterAppliesEscapeCancels()
		{
			NShapeNode node = Shape(100, 100);
			m_Doc.Selection.DeselectAll(VisualObjectMask.All);
			m_Doc.Selection.Select(node, false);
			// ProcessDialogKey is protected on TextBox, so reflection sends Enter and Escape the
			// way the edit box would get them.
			MethodInfo dialogKey = typeof(TextBox).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic);

			Key(Keys.Enter);
			Assert.True(m_Panel.m_TextBox.Visible);
			m_Panel.m_TextBox.Text = "Sort";
			dialogKey.Invoke(m_Panel.m_TextBox, new object[] { Keys.Enter });
			Assert.False(m_Panel.m_TextBox.Visible);
			Assert.Equal("Sort", node.Text);

			// A second Enter opens the editor again; Escape must drop the typed text and keep
			// "Sort".
			Key(Keys.Enter);
			m_Panel.m_TextBox.Text = "dropped";
			dialogKey.Invoke(m_Panel.m_TextBox, new object[] { Keys.Escape });
			Assert.Equal("Sort", node.Text);
		}

		[Fact]
		public void ShortcutPreview_GoesToTheHostExceptDeleteWhileEditingText()
		{
			Keys seen = Keys.None;
			// The handler records the keys and returns true, and OnShortcutPreview must hand that
			// result back.
			m_Panel.KeyboardProcessor.OnPreviewCmdKey += e => { seen = e.Keys; return true; };
			Assert.True(m_Panel.KeyboardProcessor.OnShortcutPreview(Keys.Control | Keys.C));
			Assert.Equal(Keys.Control | Keys.C, seen);

			m_Doc.Selection.Select(Shape(100, 100), false);
			// With the text editor open, Delete is meant for the edit box, so the preview must
			// return false.
			Key(Keys.Enter);
			Assert.False(m_Panel.KeyboardProcessor.OnShortcutPreview(Keys.Delete));
		}

		[Fact]
		public void Clipboard_CopyPasteAddsCopiesCutRemoves()
		{
			Shape(100, 100);
			Shape(300, 100);
			m_Doc.Selection.SelectAll(VisualObjectMask.All);

			// Copying and pasting both selected shapes makes 4 nodes.
			Assert.True(m_Doc.Clipboard.Copy());
			Assert.True(m_Doc.Clipboard.CanPaste());
			Assert.True(m_Doc.Clipboard.Paste());
			Assert.Equal(4, m_Doc.Nodes.Count);

			// the pasted copies are the new selection
			Assert.True(m_Doc.Clipboard.Cut());
			Assert.Equal(2, m_Doc.Nodes.Count);
		}

		#endregion

		#region Dialogs

		[Fact]
		public void OptionsDialog_OkAppliesTheGridSettings()
		{
			Assert.False(m_Doc.m_Grid.Visible);
			// The lambda ticks the Visible box and clicks OK in the options dialog; the grid must
			// be visible afterwards.
			DialogResult result = WithDialog(m_Panel.DocumentManager.ShowOptionsDialog, dialog =>
			{
				Find<CheckBox>(dialog, "Visible").Checked = true;
				Find<Button>(dialog, "OK").PerformClick();
			});
			Assert.Equal(DialogResult.OK, result);
			Assert.True(m_Doc.m_Grid.Visible);
		}

		[Fact]
		public void Wizard_FinishBuildsTheChosenTemplateIntoThePanel()
		{
			Shape(100, 100);
			// Finishing the wizard with its preset choices must leave more than one node and at
			// least one link.
			WithDialog(m_Panel.ShowWizard, dialog => Find<Button>(dialog, "Finish").PerformClick());
			Assert.True(m_Doc.Nodes.Count > 1);
			Assert.NotEmpty(m_Doc.Links.m_Collection);
		}

		#endregion

		[Fact]
		public void TextEditClosed_ViewHasTheFocusAgain()
		{
			// Closing the text editor with true must give the focus back to the panel.
			m_Panel.ShowTextBox(Shape(100, 100));
			m_Panel.HideTextBox(true);
			Assert.True(m_Panel.Focused);
		}

		[Fact]
		public void DrawnShape_StaysOnTheScreenWhenDeselected()
		{
			m_Doc.Interactivity.ActiveOperation = InteractivityOperation.CreateShapes;
			Drag(100, 100, 200, 160);
			m_Doc.Interactivity.ActiveOperation = InteractivityOperation.Pointer;
			// a repaint still pending (a closed tooltip) goes before the partial one
			m_Panel.Invalidate(new Rectangle(0, 0, 10, 10));
			// The click on empty space at (400, 400) deselects the shape drawn from (100, 100) to
			// (200, 160).
			Click(400, 400);
			using (Bitmap shot = new Bitmap(5, 1))
			using (Graphics g = Graphics.FromImage(shot))
			{
				// Five screen pixels from x 98 straddle the shape's left edge at 100: pixel 0
				// shows the background and pixel 2 the border, so they differ while the shape is
				// on screen.
				g.CopyFromScreen(m_Panel.PointToScreen(new Point(98, 130)), Point.Empty, shot.Size);
				Assert.NotEqual(shot.GetPixel(0, 0), shot.GetPixel(2, 0));
			}
		}

		[Fact]
		public void AutoScroller_ScrollsWhileThePointerIsPastTheViewEdge()
		{
			ScrollableControl host = (ScrollableControl)m_Panel.Parent;
			Assert.Equal(0, host.AutoScrollPosition.Y);

			Rectangle view = host.RectangleToScreen(host.ClientRectangle);
			// The point lies 20 px below the view; pumping messages for 700 ms must scroll by at
			// least 80 px, seen as AutoScrollPosition.Y at or below -80, with no horizontal
			// scroll.
			m_Panel.m_AutoScroller.AutoScroll(new Point(view.Left + 100, view.Bottom + 20));
			DateTime end = DateTime.Now.AddMilliseconds(700);
			while (DateTime.Now < end)
				Application.DoEvents();
			int scrolled = host.AutoScrollPosition.Y;
			Assert.True(scrolled <= -80, "scrolled " + scrolled);
			Assert.Equal(0, host.AutoScrollPosition.X);

			// back inside the view the timer stops
			m_Panel.m_AutoScroller.AutoScroll(new Point(view.Left + 100, view.Top + 100));
			end = DateTime.Now.AddMilliseconds(300);
			while (DateTime.Now < end)
				Application.DoEvents();
			Assert.False(m_Panel.m_AutoScroller.m_Timer.Enabled);
		}
	}
}
