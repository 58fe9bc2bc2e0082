/*
 * Turns keyboard input on the diagram panel into document actions. Tab cycles node selection,
 * plain arrows move the selection, Ctrl+arrows resize a node, Shift+arrows and page keys scroll
 * the outer panel, Enter opens in-place text editing, and Escape clears the selection.
 * UpdateBackpointers must run before any handler, because the handlers use the inner control and
 * the document it sets without null checks. Subscribers can see preview keys through
 * OnPreviewCmdKey and are told of each arrow key press through ArrowKeyDown.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ZenlaRen.Utility;

#endregion

using Trackers_RectTrackerGrippers = ZenlaRen.Diagram.Trackers.RectTrackerGrippers;

namespace ZenlaRen.Diagram.WinForm
{
    /// <summary>
    /// Summary description for NKeyboardProcessor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NKeyboardProcessor: INRebindable
    {
        #region Data
        
        /// <summary>
        /// Back-references skipped during serialization. UpdateBackpointers restores them and
        /// ClearBackpointers sets them to null.
        /// </summary>
        [NonSerialized]
        internal ZenlaRenPanel m_InnerControl = null;
        [NonSerialized]
		internal NWinFormDocument m_Document = null;
        [NonSerialized]
		internal INRebindableParent m_Parent = null;
                        		
        /// <summary>
        /// Backing delegates for the two events, combined and removed through the explicit add and
        /// remove accessors.
        /// </summary>
        private KeyPreviewHandler m_OnPreviewCmdKey = null;
        private EventHandler m_OnArrowKeyDown = null;
		
		#endregion
		
		#region Construction
		
        public NKeyboardProcessor()
        {
        }
        
        #endregion

        #region Properties
        
        /// <summary>
        /// Defines the event handler used to process
        /// the PreviewCmdKey message.
        /// </summary>
        public event KeyPreviewHandler OnPreviewCmdKey
        {
            add
            {
                m_OnPreviewCmdKey += value;
            }
            remove
            {
                m_OnPreviewCmdKey -= value;
            }
        }
        
        public event EventHandler ArrowKeyDown
        {
            add
            {
                m_OnArrowKeyDown += value;
            }
            remove
            {
                m_OnArrowKeyDown -= value;
            }
        }                
        #endregion
        
        /// <summary>
        /// The method called when the inner diagram
        /// control receives the PreviewCmdKey message.
        /// </summary>
        public virtual bool OnShortcutPreview(Keys keyData)
        {
            // While the in-place text box is shown, Delete returns false and subscribers are not
            // asked. Otherwise the result comes from the delegate call, which for several
            // subscribers is the last one's return value.
            if (keyData == Keys.Delete &&
                m_InnerControl.m_TextBox.Visible == true)
                return false;
                
            if (m_OnPreviewCmdKey != null)
                return (m_OnPreviewCmdKey(new KeyPreviewEventArgs(keyData)));
            return false;
        }
        
        /// <summary>
        /// The method called when the inner diagram
        /// control receives the KeyDown message.
        /// </summary>
        public virtual void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Tab:
                    // Ctrl+Tab adds the next node to the selection; plain Tab replaces the
                    // selection with it.
                    SelectObjects(e.Modifiers == Keys.Control);
                    break;

                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    // Modifiers are compared exactly, so Ctrl+Shift+arrow falls through to a plain
                    // move. ArrowKeyDown fires after every arrow key, whichever branch ran.
                    if (e.Modifiers == Keys.Control)
                        ProcessCtrlArrows(e.KeyCode);
                    else if (e.Modifiers == Keys.Shift)
                        ProcessShiftArrows(e.KeyCode);
                    else
                        ProcessArrows(e.KeyCode);

                    if (m_OnArrowKeyDown != null)
                        m_OnArrowKeyDown(this, new EventArgs());
                    break;

                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                    // Page keys work only with no modifier or Ctrl alone. Ctrl switches scrolling
                    // from vertical to horizontal.
                    if (e.Modifiers != Keys.None && e.Modifiers != Keys.Control)
                        break;

                    Scroll(e.KeyCode, e.Modifiers == Keys.Control);
                    break;
                case Keys.Return:
                    ProcessEnterKey();
                    break;
                case Keys.Escape:
                    ProcessEscapeKey();
                    break;
            }
        }

        /// <summary>
        /// The method called when the inner diagram
        /// control receives the KeyPress message.
        /// </summary>
        public virtual void OnKeyPress(KeyEventArgs e)
        {
        }

        /// <summary>
        /// The method called when the inner diagram
        /// control receives the KeyUp event.
        /// </summary>
        public virtual void OnKeyUp(KeyEventArgs e)
        {
            // On release of a plain arrow key, the auto scroller started by the arrow handlers is
            // reset.
            if (e.Modifiers != Keys.None)
                return;
                
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    m_InnerControl.m_AutoScroller.Reset();
                    break;
            }
        }

        #region Internal
        /// <summary>
        /// Selects the next selectable node in Z order after the last selected one, or the first
        /// one if nothing is selected. Does nothing when the document has no nodes. If there is no
        /// next node, single-select mode still deselects the previous node and selects nothing.
        /// </summary>
        internal void SelectObjects(bool multiSelect)
        {
            if (m_Document.m_arrNodes.Count == 0)
                return;

            NNode lastSelected = (NNode)m_Document.m_Selection.GetLastSelected(VisualObjectMask.Node);
            NNode nodeToSelect = null;

            if (lastSelected == null)
                nodeToSelect = m_Document.m_ZOrder.GetFirstSelectableNode();
            else
                nodeToSelect = m_Document.m_ZOrder.GetNextSelectableNode(lastSelected.ZOrder);
                
            if (multiSelect == false && lastSelected != null)
                m_Document.Selection.Deselect(lastSelected);

            // select an object
            if (nodeToSelect != null)
            {
                m_Document.Selection.Deselect(nodeToSelect);
                m_Document.Selection.Select(nodeToSelect, multiSelect);
            }
            
            // show or update the tracker
            m_Document.m_Manager.SmartRefresh();
        }

        /// <summary>
        /// If both a node and a link are selected, ShowTextBox is called twice and the link's text
        /// box is requested last.
        /// </summary>
        internal void ProcessEnterKey()
        {
            NVisualObject visObj = m_Document.m_Selection.GetLastSelected(VisualObjectMask.Node);
            if (visObj != null)
                m_InnerControl.ShowTextBox(visObj);
                
            visObj = m_Document.m_Selection.GetLastSelected(VisualObjectMask.Link);
            if (visObj != null)
                m_InnerControl.ShowTextBox(visObj);
        }
        
        internal void ProcessEscapeKey()
        {
            // Escape clears the selection only when no interactive operation is in progress.
            if (m_Document.Interactivity.m_CurrentOperation == null)
            {
                m_Document.m_Selection.DeselectAll(VisualObjectMask.All);
                m_Document.m_Manager.Refresh();
            }
        }
        
        /// <summary>
        /// Moves the trackers of the last selected node, or the last selected link if no node is
        /// selected, by one unit, or by one grid cell when snapping is on. For example, with a 10
        /// by 10 cell, Left from (50, 20) targets (40, 20) and scrolls by 10.
        /// </summary>
        internal void ProcessArrows(Keys arrow)
        {
            NVisualObject visObject = null;
            visObject = m_Document.m_Selection.GetLastSelected(VisualObjectMask.Node);
            
            if (visObject == null)
                visObject = m_Document.m_Selection.GetLastSelected(VisualObjectMask.Link);
            
            if (visObject == null)
                return;                 
            
            if (visObject.m_Tracker == null)
                return;
                
            NGrid grid = m_Document.Grid;
            NAutoScroller autoscroller = m_InnerControl.m_AutoScroller;
            
            bool bUseGrid = grid.Snap;            
            PointF pt = visObject.m_Bounds.View.Location;
            
            // determine direction of movement
            MoveDirection moveDir = MoveDirection.None;
            int nStep = 0;
            
            // StartTranslation takes the object's current location; Translate and EndTranslation
            // take the shifted point afterwards, in that order.
            m_Document.m_arrNodeTrackers.StartTranslation(pt);
            
            // declare variables
            float x = pt.X;
            float y = pt.Y;
            float stepX = 1;
            float stepY = 1;
            
            // normalize steps if grid is used
            if (bUseGrid == true)
            {
                SizeF szStep = grid.m_CellSize.View;
                stepX = szStep.Width;
                stepY = grid.m_CellSize.View.Height;
            }
            
            switch (arrow)
            {
                case Keys.Left:
                    x -= stepX;
                    moveDir = MoveDirection.Left;
                    // The int cast drops any fraction, so a 7.5 cell width gives an auto-scroll
                    // step of 7.
                    nStep = (int)stepX;
                    break;
                    
                case Keys.Right:
                    x += stepX;
                    moveDir = MoveDirection.Right;
                    nStep = (int)stepX;
                    break;
                    
                case Keys.Down:
                    y += stepY;
                    moveDir = MoveDirection.Bottom;
                    nStep = (int)stepY;
                    break;
                    
                case Keys.Up:
                    y -= stepY;
                    moveDir = MoveDirection.Top;
                    nStep = (int)stepY;
                    break;
            }
            PointF newPoint = new PointF(x, y);
            
            // move objects
            m_Document.m_arrNodeTrackers.Translate(newPoint);
            m_Document.m_arrNodeTrackers.EndTranslation(newPoint);
            
            // process scrolling
            autoscroller.AutoScroll(moveDir, Rectangle.Round(visObject.m_Bounds.View), nStep);

            // Only nodes raise the end-translate notification.
            if (visObject is NNode)
                m_Document.FireEndTranslateNode((NNode)visObject);
            
            m_InnerControl.DocumentManager.Refresh();
        }
        
        /// <summary>
        /// Resizes the last selected node by one unit, or one grid cell when snapping is on. Left
        /// and Up shrink width and height, and Right and Down grow them. For example, a 100 by 60
        /// node with a 10 cell becomes 90 by 60 on Left.
        /// </summary>
        internal void ProcessCtrlArrows(Keys arrow)
        {
            NNode visObject = (NNode)m_Document.m_Selection.GetLastSelected(VisualObjectMask.Node);
            if (visObject == null)
                return;         
            
            if (visObject.m_Tracker == null)
                return;
            
            NGrid grid = m_Document.Grid;
            NAutoScroller autoscroller = m_InnerControl.m_AutoScroller;
            
            // determine direction of movement
            MoveDirection moveDir = MoveDirection.None;
            int nStep = 0;
                
            bool bUseGrid = grid.Snap;            
            
            // declare variables
            float stepX = 1;
            float stepY = 1;
            
            // normalize steps if grid is used
            if (bUseGrid)
            {
                SizeF szStep = grid.m_CellSize.View;
                stepX = szStep.Width;
                stepY = grid.m_CellSize.View.Height;
            }
            
            Trackers_RectTrackerGrippers grip = Trackers_RectTrackerGrippers.RightCenter;            
            RectangleF r = visObject.m_Bounds.View;            
            switch (arrow)
            {
                case Keys.Left:
                    r.Width -= stepX;
                    moveDir = MoveDirection.Left;
                    nStep = (int)stepX;
                    grip = Trackers_RectTrackerGrippers.RightCenter;
                    break;
                    
                case Keys.Right:
                    r.Width += stepX;
                    moveDir = MoveDirection.Right;
                    nStep = (int)stepX;
                    grip = Trackers_RectTrackerGrippers.RightCenter;
                    break;
                    
                case Keys.Down:
                    r.Height += stepY;
                    moveDir = MoveDirection.Bottom;
                    nStep = (int)stepY;
                    grip = Trackers_RectTrackerGrippers.BottomCenter;
                    break;
                    
                case Keys.Up:
                    r.Height -= stepY;
                    moveDir = MoveDirection.Top;
                    nStep = (int)stepY;
                    grip = Trackers_RectTrackerGrippers.BottomCenter;
                    break;
            }
            
            // resize objects
            visObject.SetBounds(r, grip);
            
            // process scrolling
            autoscroller.AutoScroll(moveDir, Rectangle.Round(visObject.m_Tracker.GetTrackerBounds()), nStep);
            
            m_Document.FireEndResizeNode(visObject);

            m_InnerControl.Refresh();            
        }
        
        /// <summary>
        /// Scrolls the outer panel by 10 pixels. In WinForms, reading AutoScrollPosition gives
        /// negative offsets while setting it expects positive ones, which is why the value is made
        /// absolute first. The inner control's parent must be a Panel.
        /// </summary>
        internal void ProcessShiftArrows(Keys arrow)
        {
            Panel outerPanel = m_InnerControl.Parent as Panel;

            Point p = outerPanel.AutoScrollPosition;
            p = new Point(Math.Abs(p.X), Math.Abs(p.Y));
            
            switch (arrow)
            {
                case Keys.Right:
                    p.X += 10;
                    break;
                case Keys.Left:
                    p.X -= 10;
                    break;
                case Keys.Down:
                    p.Y += 10;
                    break;
                case Keys.Up:
                    p.Y -= 10;
                    break;
            }
            outerPanel.AutoScrollPosition = p;
        }

        /// <summary>
        /// Works in the negative coordinates the getter returns, then makes them absolute for the
        /// setter. For example, with Y at -300 and a panel height of 200, Next gives -500 and so
        /// 500, while Prior gives -100 and so 100; from -100, Prior would give 100, which is
        /// clamped to 0. Home sets 0, End uses the inner control's size plus the margin, and ctrl
        /// picks the X axis instead.
        /// </summary>
        internal Point GenerateScrollPosition(Keys keys, bool ctrl)
        {
            Panel outerPanel = m_InnerControl.Parent as Panel;
            int x, y;

            x = outerPanel.AutoScrollPosition.X;
            y = outerPanel.AutoScrollPosition.Y;

            switch (keys)
            {
                case Keys.Home:
                    if (ctrl == true)
                        x = 0;
                    else
                        y = 0;
                    break;
                case Keys.End:
                    if (ctrl == true)
                        x = m_InnerControl.Width + outerPanel.AutoScrollMargin.Width;
                    else
                        y = m_InnerControl.Height + outerPanel.AutoScrollMargin.Height;
                    break;
                case Keys.Next:
                    if (ctrl == true)
                        x -= outerPanel.Width;
                    else
                        y -= outerPanel.Height;
                    break;
                case Keys.Prior:
                    if (ctrl == true)
                    {
                        x += outerPanel.Width;
                        x = Math.Min(0, x);
                    }
                    else
                    {
                        y += outerPanel.Height;
                        y = Math.Min(0, y);
                    }
                    break;
            }
            return new Point(Math.Abs(x), Math.Abs(y));
        }
        
        internal void Scroll(Keys keys, bool ctrl)
        {
            Point p = GenerateScrollPosition(keys, ctrl);
            Panel outerPanel = m_InnerControl.Parent as Panel;
            outerPanel.AutoScrollPosition = p;
        }

        #endregion

        #region INRebindable interface
        
        /// <summary>
        /// The order matters: the parent yields the inner control, and the control's manager yields
        /// the document.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void UpdateBackpointers(INRebindableParent parent)
        {
            m_Parent			= parent;
            m_InnerControl		= (ZenlaRenPanel)m_Parent.ConvertTo(typeof(ZenlaRenPanel));
            m_Document			= (NWinFormDocument)m_InnerControl.m_Manager.m_Document;

			NReflectorReplicator reflector = new NReflectorReplicator();	   
			
			reflector.UpdateBackpointers(this, m_Parent);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ClearBackpointers()
        {
            m_InnerControl		= null;
            m_Document			= null;
			m_Parent			= null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void CreateNonSerializedObjects()
        {
        } 
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual INRebindableParent GetParent()
        {
            return m_Parent;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetParent(INRebindableParent parent)
        {
            m_Parent = parent;
        }
#endregion
        
    }

    /// <summary>
    /// The KeyPreviewEventArgs class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class KeyPreviewEventArgs: System.EventArgs
    {
        /// <summary>
        /// Key data passed to OnPreviewCmdKey subscribers.
        /// </summary>
        private Keys m_Keys;
        public KeyPreviewEventArgs(Keys keys)
        {
            m_Keys = keys;
        }
        
        public Keys Keys
        {
            get
            {
                return m_Keys;
            }
        }
    }
}
