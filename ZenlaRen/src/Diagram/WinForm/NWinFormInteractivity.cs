/*
 * Drives mouse interaction for a Windows Forms diagram control by turning the ActiveOperation code
 * into an ordered list of operation objects. When the mouse processor asks, UpdateCurrentOperation
 * ends the running operation and makes current the first one whose CanActivate accepts the hit
 * info. StartCurrentOperation and EndCurrentOperation then forward to that operation. The
 * operation list, the current operation and the cursors are not serialized;
 * CreateNonSerializedObjects rebuilds them. The hit info requirements gathered here tell the mouse
 * processor which hit tests each mouse event needs, and a separate editor class edits the whole
 * object through a modal form.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using ZenlaRen.Utility;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;
using ZenlaRen.Graphics2D.WinForm;
using ZenlaRen.Diagram.Interactivity;

namespace ZenlaRen.Diagram.WinForm
{
	// FormInteractivity
	[Serializable]
	[Editor(typeof(NWinFormInteractivityEditor), typeof(UITypeEditor))]
	public class NWinFormInteractivity : NInteractivity, INArrayListCallback
	{
		// custom cursors
		[NonSerialized]
		internal ArrayList m_arrCustomCursors;

		// interactivity operations
		[NonSerialized]
		internal NInteractivityOperationCollection m_arrOperations;

		// current operation
		[NonSerialized]
		internal NInteractivityOperation m_CurrentOperation;

		// Construction
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NWinFormInteractivity()
		{
			// init operations
			m_arrOperations = new NInteractivityOperationCollection();

			// init custom cursors
			InitCursors();
		}

		// features
		[Category("Features")]
		[Description("Enables - disables the context menues displayed on right mouse click")]
		[DefaultValue(true)]
		public bool EnableContextMenues
		{
			get
			{
				return m_bEnableContextMenues;
			}
			set
			{
				m_bEnableContextMenues = value;
				// Context menus add a right-button-up requirement in UpdateHitInfoRequirements, so
				// the mouse processor recomputes its requests on every change. The null check
				// covers an instance not yet attached to a control.
				if(m_Control != null)
				{
					m_Control.m_MouseProcessor.UpdateHitInfoRequirements();
				}
			}
		}
		internal bool m_bEnableContextMenues;

		[Category("Features")]
		[Description("Enables - disables the ablity to edit the document with the keyboard")]
		[DefaultValue(true)]
		public bool EnableKeyboard
		{
			get
			{
				return m_bEnableKeyboard;
			}
			set
			{
				m_bEnableKeyboard = value;
				if(m_Control != null)
				{
					m_Control.m_MouseProcessor.UpdateHitInfoRequirements();
				}
			}
		}
		internal bool m_bEnableKeyboard;

		[Category("Features")]
		[Description("Enables - disables inplace text editing on left mouse button double click")]
		[DefaultValue(true)]
		public bool EnableTextEditing
		{
			get
			{
				return m_bEnableTextEditing;
			}
			set
			{
				m_bEnableTextEditing = value;
			}
		}
		internal bool m_bEnableTextEditing;

		[Description("Controls the current active operation")]
		[Category("General")]
		[DefaultValue(InteractivityOperation.None)]
		public InteractivityOperation ActiveOperation
		{
			get
			{
				return m_ActiveOperation;
			}
			set
			{
				// store operation
				m_ActiveOperation = value;

				// clear operations
				m_arrOperations.Clear();
				// Changing the code rebuilds the list from scratch and clears the current
				// operation.
				m_CurrentOperation = null;

				// add an operation instance corresponding to the specified code
				switch(m_ActiveOperation)
				{
					// List order is priority order, because UpdateCurrentOperation takes the first
					// operation that can activate. Under Pointer, move or resize is tried before
					// selection; under CreateLinks, a connected link is tried before a
					// disconnected one.
					case InteractivityOperation.Selector:
					{
						m_arrOperations.Add(new NSelectorInteractivityOperation());
						break;
					}
					case InteractivityOperation.CreateShapes:
					{
						m_arrOperations.Add(new NCreateShapeInteractivityOperation());
						break;
					}
					case InteractivityOperation.CreateLinks:
					{
						m_arrOperations.Add(new NCreateConnectedLinkInteractivityOperation());
						m_arrOperations.Add(new NCreateDisconnectedLinkInteractivityOperation());
						break;
					}
					case InteractivityOperation.CreateFlow:
					{
						m_arrOperations.Add(new NCreateFlowInteractivityOperation());
						break;
					}
					case InteractivityOperation.CreateFlowDiagram:
					{
						m_arrOperations.Add(new NCreateShapeInteractivityOperation());
						m_arrOperations.Add(new NCreateConnectedLinkInteractivityOperation());
						break;
					}
					case InteractivityOperation.Pointer:
					{
						m_arrOperations.Add(new NMoveResizeInteractivityOperation());
						m_arrOperations.Add(new NSelectorInteractivityOperation());
						break;
					}
					// None, and any code not listed, leaves the list empty, so no operation can
					// become current.
					default:
					{
						break;
					}
				}

				// notify the hitinfo requirements
				if(m_Control != null)
				{
					m_Control.m_MouseProcessor.UpdateHitInfoRequirements();
				}
			}
		}
		internal InteractivityOperation m_ActiveOperation;

		
		// IsOperationActive
		public bool IsOperationActive
		{
			get
			{
				// True from the moment UpdateCurrentOperation picks an operation until
				// EndCurrentOperation clears it, whether or not Start has been called.
				return (m_CurrentOperation != null);
			}
		}


		// UpdateBackpointers
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateBackpointers(INRebindableParent parent)
		{
			base.UpdateBackpointers (parent);

			if(m_arrOperations != null)
			{
				// update array list of operations
				m_arrOperations.UpdateBackpointers(this);
			}
		}
		
		// CreateNonSerializedObjects
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateNonSerializedObjects()
		{
			// init operations
			m_arrOperations = new NInteractivityOperationCollection();
			// This leaves the list empty whatever m_ActiveOperation holds; the ActiveOperation
			// setter is what fills it.
			m_CurrentOperation = null;

			// init custom cursors
			InitCursors();

			base.CreateNonSerializedObjects();
		}

		// Reset
		public override void Reset()
		{
			// reset interactive operations
			m_CurrentOperation = null;
			// The field is written directly, bypassing the setter, so the list is cleared by hand
			// on the next line.
			m_ActiveOperation = InteractivityOperation.None;
			m_arrOperations.Clear();

			// interactivity options
			m_bEnableContextMenues = true;
			m_bEnableKeyboard = true;
			m_bEnableTextEditing = true;

			// update hit info requirements if the
			// diagram panel is available
			if(m_Document.m_Manager.m_DiagramPanel != null)
			{
				// Reset reaches the mouse processor through the document's diagram panel, not
				// through m_Control.
				m_Document.m_Manager.m_DiagramPanel.m_MouseProcessor.UpdateHitInfoRequirements();
			}
		}

		// InitCursors
		internal void InitCursors()
		{
			// GetCursor reads these cursors by position (0 for link and flow creation, 1 for shape
			// creation, 4 for flow diagram creation), so adding or reordering entries shifts those
			// indices.
			m_arrCustomCursors = new ArrayList();

			Assembly asm = Assembly.GetAssembly(this.GetType());
			Cursor cursor;
			Stream stream;

			// cursor 0
			stream = asm.GetManifestResourceStream("ZenlaRen.Diagram.Cursors.CreateLink.cur");
			cursor = new Cursor(stream);
			m_arrCustomCursors.Add(cursor);

			// cursor 1
			stream = asm.GetManifestResourceStream("ZenlaRen.Diagram.Cursors.CreateShape.cur");
			cursor = new Cursor(stream);
			m_arrCustomCursors.Add(cursor);

			// cursor 2
			stream = asm.GetManifestResourceStream("ZenlaRen.Diagram.Cursors.Move.cur");
			cursor = new Cursor(stream);
			m_arrCustomCursors.Add(cursor);

			// cursor 3
			stream = asm.GetManifestResourceStream("ZenlaRen.Diagram.Cursors.MoveHover.cur");
			cursor = new Cursor(stream);
			m_arrCustomCursors.Add(cursor);

			// cursor 4
			stream = asm.GetManifestResourceStream("ZenlaRen.Diagram.Cursors.CreateDiagram.cur");
			cursor = new Cursor(stream);
			m_arrCustomCursors.Add(cursor);
		}

		// UpdateCurrentOperation
		internal bool UpdateCurrentOperation(NMouseHitInfo info)
		{
			// first end current operation
			EndCurrentOperation(info);

			// Set the first valid operation as current.
			// Change WinForm hit info requirements if a new operation is set.
			foreach(NInteractivityOperation op in m_arrOperations)
			{
				// The first match wins. The running operation has already been ended, so at most
				// one operation is current at a time.
				if(op.CanActivate(info))
				{
					m_CurrentOperation = op;
					// This method and EndCurrentOperation use m_Control without a null check, so
					// both require the interactivity to be attached to a control.
					m_Control.m_MouseProcessor.UpdateHitInfoRequirements();
					return true;
				}
			}

			// no operation can be activated
			m_CurrentOperation = null;
			// When nothing accepts the hit info, no operation is current and StartCurrentOperation
			// returns false.
			return false;
		}

		// StartCurrentOperation
		internal bool StartCurrentOperation(NMouseHitInfo info)
		{
			// no current operation
			if(m_CurrentOperation == null)
			{
				return false;
			}

			// start operation
			return m_CurrentOperation.Start(info);
		}

		// EndCurrentOperation
		internal bool EndCurrentOperation(NMouseHitInfo info)
		{
			// no current operation
			if(m_CurrentOperation == null)
			{
				return false;
			}

			// end operation
			bool result = m_CurrentOperation.End(info);

			// clear current operation
			m_CurrentOperation = null;
			// The current operation is cleared even when End returns false. Requirements are then
			// recomputed without that operation's active ones.
			m_Control.m_MouseProcessor.UpdateHitInfoRequirements();

			return result;
		}

		// RequiresTrackers
		internal bool RequiresTrackers()
		{
			// True if any operation in the list needs trackers, whether or not it is current.
			bool requiresTrackers = false;

			foreach(NInteractivityOperation op in m_arrOperations)
			{
				if(op.RequiresTrackers())
				{
					requiresTrackers = true;
					break;
				}
			}

			return requiresTrackers;
		}

		// PaintOperations
		internal void PaintOperations(Graphics g)
		{
			// Every operation in the list paints, not just the current one.
			foreach(NInteractivityOperation op in m_arrOperations)
			{
				op.Paint(RenderPass.Appearance, g);
			}
		}

		// GetCursor
		internal bool GetCursor(ref Cursor cursor)
		{
			// base cursor
			switch(m_ActiveOperation)
			{
				case InteractivityOperation.CreateLinks:
				{
					// Only the creation modes set a base cursor; for Selector, Pointer and None
					// the caller's cursor stays as passed. Because cursor is passed by reference,
					// the caller's variable can change even when false is returned.
					cursor = (Cursor)m_arrCustomCursors[0];
					break;
				}
				case InteractivityOperation.CreateFlow:
				{
					cursor = (Cursor)m_arrCustomCursors[0];
					break;
				}
				case InteractivityOperation.CreateShapes:
				{
					cursor = (Cursor)m_arrCustomCursors[1];
					break;
				}
				case InteractivityOperation.CreateFlowDiagram:
				{
					cursor = (Cursor)m_arrCustomCursors[4];
					break;
				}
			}

			// ask interactivity operations for mouse cursor
			foreach(NInteractivityOperation op in m_arrOperations)
			{
				// The first operation that supplies a cursor overrides the base cursor and ends
				// the search.
				if(op.GetCursor(ref cursor))
				{
					return true;
				}
			}

			// no cursor
			return false;
		}

		// UpdateHitInfoRequirements
		internal void UpdateHitInfoRequirements(ref NHitInfoRequirements request)
		{
			// iterate operations
			foreach(NInteractivityOperation op in m_arrOperations)
			{
				// update activation requirements
				op.UpdateActivationRequirements(ref request);
			}

			// Flags are only OR'ed into the caller's request here and never cleared, so whatever
			// the request already holds is kept.
			if(m_CurrentOperation != null)
			{
				// update active requirements for current operation
				m_CurrentOperation.UpdateActiveRequirements(ref request);
			}
			else
			{
				// default requirements
				request.m_MouseDragRequirements |= HitInfoRequirements.Tracker;
				// With no operation running, drags ask for both tracker and object hits.
				request.m_MouseDragRequirements |= HitInfoRequirements.Object;
			}

			// context menues
			if(m_bEnableContextMenues)
			{
				request.m_RightMouseUpRequirements |= HitInfoRequirements.Object;
			}

			// inplace text editing
			if(m_bEnableTextEditing)
			{
				request.m_LeftMouseDoubleClickRequirements |= HitInfoRequirements.Object;
			}
		}

		// OnChange
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void OnChange()
		{
			if(m_Control != null)
			{
				// refresh hit info requirements
				m_Control.m_MouseProcessor.UpdateHitInfoRequirements();

				// refresh selection handles
				m_Control.m_Manager.m_Document.m_Selection.UpdateSlaveObjects(); 

				// refresh visible graphics
				m_Control.SmartRefresh();
			}
		}
	}

	// NWinFormInteractivityEditor
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class NWinFormInteractivityEditor : UITypeEditor 
	{
		public NWinFormInteractivityEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal makes the property grid offer a button that opens the dialog built in
			// EditValue.
			return UITypeEditorEditStyle.Modal; 
		}

		public override object EditValue
			(
			ITypeDescriptorContext context,
			IServiceProvider provider,
			object inObj
			)
		{
			NObjectForm form = new NObjectForm(true);
			form.Text = "Interactivity Editor";
			form.m_ObjectIn = inObj;
			// Cancel returns the incoming object unchanged; otherwise the form's m_ObjectOut
			// becomes the new value.
			if(form.ShowDialog() == DialogResult.Cancel)
			{
				return inObj;
			}

			return form.m_ObjectOut;
		}
	}
}
