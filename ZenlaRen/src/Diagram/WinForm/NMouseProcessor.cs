using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Diagram.Interactivity;
using ZenlaRen.Geometry;
using ZenlaRen.Utility;
using ZenlaRen.History;

namespace  ZenlaRen.Diagram.WinForm
{
	/// <summary>
	/// Routes raw WinForms mouse events into hit-info updates, interactivity operations, selection
	/// changes, text box handling and context menus for one diagram panel.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NMouseProcessor : INRebindable
	{
		internal NMouseProcessor()
		{
			m_HitInfo = new NMouseHitInfo();
			m_HitInfoRequirements = new NHitInfoRequirements();
			m_ContextMenu = new ContextMenu();
		}


		public event CreateContextMenuHandler GetContextMenu;
		public event EventHandler UpdateStatusBar;



 

		[NonSerialized] internal NMouseHitInfo m_HitInfo;
		[NonSerialized] internal NHitInfoRequirements m_HitInfoRequirements;
		[NonSerialized] internal ContextMenu m_ContextMenu;
		[NonSerialized] protected NWinFormDocument m_Document;
		[NonSerialized] protected NWinFormInteractivity m_Interactivity;
		[NonSerialized] protected NWinFormSelection m_Selection;
		[NonSerialized] protected ZenlaRenPanel m_InnerControl;
		[NonSerialized] protected INRebindableParent m_Parent;

		#region INRebindable Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			// this may fail if the inner control is not an ZenlaRenPanel
			m_Parent = parent;
			// The parent must convert to an ZenlaRenPanel; the document, interactivity and
			// selection casts below all depend on that panel's manager.
			m_InnerControl = (ZenlaRenPanel) m_Parent.ConvertTo(typeof(ZenlaRenPanel));
			m_Document = (NWinFormDocument)m_InnerControl.m_Manager.m_Document;
			m_Interactivity = (NWinFormInteractivity)m_Document.m_Interactivity;
			m_Selection = (NWinFormSelection)m_Document.m_Selection;
			// Requirements are recomputed here because the interactivity and selection objects may
			// have just changed.
			UpdateHitInfoRequirements();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ClearBackpointers()
		{
			m_InnerControl = null;
			m_Document = null;
			m_Interactivity = null;
			m_Selection = null;
			m_Parent = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CreateNonSerializedObjects()
		{}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual INRebindableParent GetParent()
		{return m_Parent;}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetParent(INRebindableParent parent)
		{m_Parent = parent;}

		#endregion

		public virtual void OnMouseDown(MouseEventArgs e)
		{
			// A double click arrives as a second mouse-down with Clicks == 2, so a single-click
			// down has already been processed before it.
			if (e.Button == MouseButtons.Left && e.Clicks == 1)
			{
				UpdateHitInfo(e, RecognizedMouseEvent.LeftMouseDown);
				ProcessLeftMouseDown();
			}
			else if (e.Button == MouseButtons.Left && e.Clicks == 2)
			{
				UpdateHitInfo(e, RecognizedMouseEvent.LeftMouseDoubleClick);
				ProcessLeftMouseDoubleClick();
			}
			else if (e.Button == MouseButtons.Right)
			{
				UpdateHitInfo(e, RecognizedMouseEvent.RightMouseDown);
				ProcessRightMouseDown();
			}
		}

		public virtual void OnMouseMove(MouseEventArgs e)
		{
			UpdateHitInfo(e, RecognizedMouseEvent.MouseDrag);
			ProcessMouseDrag();
		}

		public virtual void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				UpdateHitInfo(e, RecognizedMouseEvent.LeftMouseUp);
				ProcessLeftMouseUp();
			}
			else if (e.Button == MouseButtons.Right)
			{
				UpdateHitInfo(e, RecognizedMouseEvent.RightMouseUp);
				ProcessRightMouseUp();
			}
		}

		public virtual void ProcessLeftMouseDown()
		{
			// do we need to hide the textbox ?
			if (m_InnerControl.m_TextBox.Visible)
			{m_InnerControl.HideTextBox(true);}

			// check if we want to start a trivial operation that doesn't have to do with dragging
			// or if we want to start an operation on the hit object's specific tracker
			bool bTrivialOpStarted = m_Interactivity.UpdateCurrentOperation(m_HitInfo);
			// Selection is updated between the two UpdateCurrentOperation calls, so a newly
			// selected object's tracker can be found on the second hit test.
			m_Selection.UpdateSelection(m_HitInfo);
			if(bTrivialOpStarted == false)
			{
				// Hit info is rebuilt from the same event args because the selection change may
				// have put a different tracker on top.
				UpdateHitInfo(m_HitInfo.m_MouseEventArgs, RecognizedMouseEvent.LeftMouseDown); // update information again to get the possibly updated top tracker
				m_Interactivity.UpdateCurrentOperation(m_HitInfo); // try to start a real interacrtivity operation
			}

			// Runs whether or not the second lookup found an operation, so it must cope with the
			// operation chosen by either call.
			m_Interactivity.StartCurrentOperation(m_HitInfo);

			m_InnerControl.SmartRefresh();
		}

		public virtual void ProcessLeftMouseDoubleClick()
		{
			// Any running operation is ended before the text box opens, so a drag never stays
			// active under the editor.
			if (m_Interactivity.EndCurrentOperation(m_HitInfo))
			{
				m_InnerControl.SmartRefresh();
			}

			if(m_HitInfo.m_HitObject != null)
			{
				m_InnerControl.ShowTextBox(m_HitInfo.m_HitObject); 
			}
		}

		public virtual void ProcessLeftMouseUp()
		{
			if (m_Interactivity.EndCurrentOperation(m_HitInfo))
			{
				m_InnerControl.SmartRefresh();
			}
		}

		public virtual void ProcessMouseDrag()
		{
			// Exceptions during a drag are swallowed, so a failing operation leaves the cursor and
			// drawing as they were instead of stopping mouse-move handling.
			try
			{
				UpdateCursor();
			
				// if there is no current operation, we just quit updating
				// otherwise we process the drag

				bool bRepaint = false;
				if (m_Interactivity.m_CurrentOperation != null)
				{
					bRepaint = m_Interactivity.m_CurrentOperation.Drag(m_HitInfo);

					// if the process still has a current operation, we also update the status bar to reflect
					// the changes made by the drag
					if (m_Interactivity.m_CurrentOperation is NMoveResizeInteractivityOperation 
						 && UpdateStatusBar != null)
					{
						// The hit node is passed as sender and may be null when the pointer is not
						// over a node.
						UpdateStatusBar(m_HitInfo.m_HitNode, new EventArgs());
					}
				}

				if (bRepaint)
				{
					m_InnerControl.SmartRefresh();
				}
			}
			catch(Exception)
			{
			}
		}

		public virtual void ProcessRightMouseDown()
		{
			// do we need to hide the textbox ?
			if (m_InnerControl.m_TextBox.Visible)
			{m_InnerControl.HideTextBox(true);}
		}

		public virtual void ProcessRightMouseUp()
		{	
			try
			{
				// Ends any operation first so a right click never leaves a drag half done before
				// the menu opens.
				m_Interactivity.EndCurrentOperation(m_HitInfo);

				// get hitobject and check selection has it
				bool bHit = (m_HitInfo.m_HitObject != null);
				bool bIsSelected = (bHit && m_HitInfo.m_HitObject.m_bSelected);
				// Right-clicking an unselected object selects it, so the context menu acts on what
				// was clicked; an already selected object keeps the current multi-selection.
				if(bHit && !bIsSelected)
				{
					m_Selection.UpdateSelection(m_HitInfo);
					m_InnerControl.SmartRefresh();
				}

				// The selection update above still happens when context menus are disabled.
				if (m_Interactivity.m_bEnableContextMenues == false)
				{return;}

				ContextMenu cMenu = null;
				// ask the parent for a user specified context menu

				if (GetContextMenu != null)
				{cMenu = GetContextMenu(m_HitInfo.m_HitObject);}

				//////////// Show  menu only if we get one back from user ////////////////

				if ( cMenu != null )
				{
					// The menu is shown at the unsnapped mouse point, rounded to whole pixels.
					cMenu.Show( m_InnerControl, Point.Round(m_HitInfo.m_ptMouse) );
				}
			}
			catch(Exception)
			{
			}
		}


		/// <summary>
		/// Calculates the hit info requirements based on all interactors and trackers.
		/// Has to be recalculated every time type of tracker or interactivity
		/// changes.
		/// </summary>
		internal void UpdateHitInfoRequirements()
		{
			// Reset first because both contributors only add flags through the ref argument.
			m_HitInfoRequirements.Reset();
		
			m_Interactivity.UpdateHitInfoRequirements(ref m_HitInfoRequirements);
			m_Selection.UpdateHitInfoRequiremetns(ref m_HitInfoRequirements);
		}

		internal void UpdateHitInfo( MouseEventArgs e, RecognizedMouseEvent mouseevent)
		{
			// get the hitinfo requirements for this mouse event
			HitInfoRequirements hireqs = m_HitInfoRequirements.GetRequirementsForEvent(mouseevent);

			// reset the hitinfo and set the mouse point
			m_HitInfo.Reset();
			
			m_HitInfo.m_ptMouse = new PointF(e.X, e.Y);
			// Both the raw and the grid-snapped point are kept; hit tests below use the raw point.
			m_HitInfo.m_ptSnappedMouse = m_Document.m_Grid.SnapViewPoint(m_HitInfo.m_ptMouse);

			m_HitInfo.m_MouseEventArgs = e;

			// if we have to update the tracker info ...
			m_HitInfo.m_HitTracker = null;
			if((hireqs & HitInfoRequirements.Tracker) != 0)
			{
				m_HitInfo.m_HitTracker = m_Document.m_ZOrder.GetFirstTrackerFromPoint(m_HitInfo.m_ptMouse, VisualObjectMask.All);
			}

			// if we have to update the hit object info ...
			bool bObjectFound = false;
			if((hireqs & HitInfoRequirements.Object) != 0)
			{
				// A general object hit fills exactly one typed field by its runtime type, and the
				// per-type lookups below are then skipped even if requested.
				m_HitInfo.m_HitObject = m_Document.m_ZOrder.GetFirstFromPoint(m_HitInfo.m_ptMouse, VisualObjectMask.All, false);
				bObjectFound = true;
				if(m_HitInfo.m_HitObject is NConnector)
				{m_HitInfo.m_HitConnector = (NConnector)m_HitInfo.m_HitObject;}
				else if(m_HitInfo.m_HitObject is NLink)
				{m_HitInfo.m_HitLink = (NLink)m_HitInfo.m_HitObject;}
				else if(m_HitInfo.m_HitObject is NNode)
				{m_HitInfo.m_HitNode = (NNode)m_HitInfo.m_HitObject;}
			}
			// The casts rely on the z-order lookup returning only objects of the masked type or
			// null.
			if((hireqs & HitInfoRequirements.Connector) != 0 && bObjectFound == false)
			{m_HitInfo.m_HitConnector = (NConnector)m_Document.m_ZOrder.GetFirstFromPoint(m_HitInfo.m_ptMouse, VisualObjectMask.Connector, false);}

			if((hireqs & HitInfoRequirements.Link) != 0 && bObjectFound == false)
			{m_HitInfo.m_HitLink = (NLink)m_Document.m_ZOrder.GetFirstFromPoint(m_HitInfo.m_ptMouse, VisualObjectMask.Link, false);}

			if((hireqs & HitInfoRequirements.Node) != 0 && bObjectFound == false)
			{m_HitInfo.m_HitNode  = (NNode)m_Document.m_ZOrder.GetFirstFromPoint(m_HitInfo.m_ptMouse, VisualObjectMask.Node, false);}
		}

		internal void UpdateCursor()
		{
			// use the current operation to update the cursor
			Cursor cursor = Cursors.Arrow;
			// Priority: a running operation sets the cursor, then a tracker under the pointer,
			// then the interactivity default.
			if( m_Interactivity.m_CurrentOperation != null)
			{
				m_Interactivity.m_CurrentOperation.GetCursor(ref cursor);
				m_InnerControl.Cursor = cursor;
			}
			else if ( m_HitInfo.m_HitTracker != null)
			{
				m_HitInfo.m_HitTracker.GetCursor(ref cursor, m_HitInfo.m_ptMouse);
				m_InnerControl.Cursor = cursor;
			}
			else
			{
				m_Interactivity.GetCursor(ref cursor);
				m_InnerControl.Cursor = cursor;
			}
		}

		// This method will repair artefacts left by intensive dragging
		internal void UpdateAfterReversiblePaint()
		{
			Rectangle r;
			foreach (NNode node in m_Document.m_Selection.GetSelected(VisualObjectMask.Node))
			{
				r = Rectangle.Ceiling(node.m_Bounds.View);
				m_InnerControl.RectangleToScreen(r);
			}
		}

	}

}
