using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaRen.Diagram.WinForm;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram.Interactivity
{
    //Overlay on control for drawing things not part of document - supports double buffered drawing
    // Instances of subclasses must be immutable, so that we can share them
    // among multiple documents
    /// <summary>
    /// Implements a GUI interactivity (mouse input). Usually, you create tools from this class.
    /// Inherit from it if you have a tool that is drawn as an overlay
    /// on a control and which affects the document at the end of the interaction.
    /// Inherit from NWinFormInteractivity if your tool works directly on the document as the user moves the mouse.
    /// Implement Activate if your tool cannot be activated by a simple left button click.
    /// Implement Paint if you have to draw temporary stuff on the screen.
    /// You can change mouse hit info requirements if you override the virtual method calls.
    /// Instances of subclasses must be immutable, so that we can share them among multiple documents.
    /// </summary>
    internal class NInteractivityOperation : INRebindable
    {
        #region Construction/Destruction

        /// <summary>
        /// Starts inactive and activatable by a left click; both hit infos exist from construction
        /// so Start and Drag can fill them in place without null checks.
        /// </summary>
        public NInteractivityOperation()
        {
            m_Interactivity = null;
            m_bActive = false;
            m_bCanActivate = true;
            m_StartHit = new NMouseHitInfo();
            m_CurHit = new NMouseHitInfo();
        }
        #endregion

        #region INRebindable overloads
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void UpdateBackpointers(INRebindableParent parent)
        {
            m_Parent = parent;
            // The parent must be able to convert to a NWinFormDocument, since the cast result is
            // dereferenced right away; a parent that returns null here throws on the next line.
            m_Document = (ZenlaRen.Diagram.WinForm.NWinFormDocument)m_Parent.ConvertTo(typeof(ZenlaRen.Diagram.WinForm.NWinFormDocument));
            m_InnerControl = m_Document.m_Manager.m_DiagramPanel;
            m_Interactivity = m_Document.Interactivity;
            m_History = m_Document.m_History;

            // The reflector rebinds any rebindable members of subclasses, so fields added in a
            // subclass get the same parent without extra code.
            NReflectorReplicator reflector = new NReflectorReplicator();
            reflector.UpdateBackpointers(this, m_Parent);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ClearBackpointers()
        {
            // m_Interactivity is not cleared here, so it keeps the old document's interactivity
            // until the next UpdateBackpointers.
            m_Parent = null;
            m_Document = null;
            m_InnerControl = null;
            m_History = null;

            NReflectorReplicator reflector = new NReflectorReplicator();
            reflector.ClearBackpointers(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void CreateNonSerializedObjects()
        { 
            NReflectorReplicator reflector = new NReflectorReplicator();
            reflector.CreateNonSerializedObjects(this);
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

        #region Implementation
        //Updates what the mouse hit to return - see NMouseHitInfo
        public virtual void UpdateActivationRequirements( ref NHitInfoRequirements request)
        {
            //request done in the NInteractivity class - m_GlobalRequest
        }        
        //When the tool is active, UpdateActiveRequirements is called to implement document provided snapping, etc
        public virtual void UpdateActiveRequirements( ref NHitInfoRequirements request)
        {
            //provide snapping type hit tests
            //request done in the NInteractivity class - m_GlobalRequest | NHitInfoRequirements.Snapping
        }
        //Implement this function to activate the tool using something else than
            //left button click, override Activation requirements and m_bCanActivate to activate
        public virtual bool CanActivate( NMouseHitInfo state)
        {
            return m_bCanActivate;
        }
        //Implement this if you need visual feedback while you drag - must be fast
        public virtual void Paint(RenderPass pass, Graphics g)
        {
        }
        /// Implement this if you want to undo things on an Esc key while dragging
        /// Processing of keyboard events must be consistent among tools
        public virtual bool Start( NMouseHitInfo state)
        {
            // Both hit infos start from the same state, so a drag that never moves sees a zero
            // offset between origin and current point.
            m_bActive = true;
            m_StartHit.InitFromInfo(state);
            m_CurHit.InitFromInfo(state);
            return true;
        }
        //Implement this to process mouse move, it will be called only to active interactivity object
        public virtual bool Drag( NMouseHitInfo state)
        {
            m_CurHit.InitFromInfo(state);
            // Uses the screen mouse position rather than the hit info, so autoscroll keeps working
            // when the pointer leaves the control.
            m_InnerControl.m_AutoScroller.AutoScroll(Control.MousePosition);
            return true;
        }
        //When the event ends
        public virtual bool End ( NMouseHitInfo state)
        {
            m_bActive = false;
            // Resetting the autoscroller on End keeps a finished drag from scrolling the panel any
            // further.
            m_InnerControl.m_AutoScroller.Reset();
            return true;
        }
        //To rollback return invalidate all areas so that the control redraws itself.
        public virtual bool Rollback()
        {
            // Rollback only clears the active flag; unlike End it does not reset the autoscroller.
            m_bActive = false;
            return true;
        }
        //We'll process wmessage while in this mode - the latest on top will be
        //called first. To stop processing return false, otherwise return true without
        //setting cursor to let base classes do the job
        //UpdateActivationRequirements must be implemented to allow call of this function
        public virtual bool GetCursor( /*IN OUT*/ ref Cursor cursor)
        {
            // While active, returning false stops cursor processing without setting a cursor.
            if( m_bActive)
                return false;
            cursor = Cursors.SizeAll;
            return true;
        }
        //This is called when a new hittest has been performed to allow objects
        //to add trackers - RequiresTrackers flag must be returned by UpdateActiveRequirements
        public virtual bool RequiresTrackers()
        {
            return false;
        }
        //To obtain nice names keep a collection around or something - for the simplest status bar, drawing and named styles
        public virtual string GetName()
        {
            return "";
        }

        public virtual void ProcessSingleSelect(NMouseHitInfo info)
        {
            // Requires UpdateBackpointers to have run, since m_Document is null before it and
            // after ClearBackpointers.
            m_Document.Selection.DefaultSingleSelect(info);
        }

        internal Pen GetTrackingPen()
        {
            // A new pen is created on every call and the caller owns it, so it must be disposed
            // after drawing.
            Pen pen = new Pen(SystemColors.ControlDark, 1.0f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            return pen;
        }
        #endregion

        [NonSerialized]
        protected NMouseHitInfo m_StartHit; //the object hit by a previous mouse down, i.e. the drag origin
        [NonSerialized]
        protected NMouseHitInfo m_CurHit; //hit testing result based on latest mouse pointer location
        [NonSerialized]
        protected NWinFormDocument m_Document; //document reference
        [NonSerialized]
        protected NDocumentHistory m_History;
        [NonSerialized]
        protected ZenlaRenPanel m_InnerControl; //for double buffered drawing
        [NonSerialized]
        protected NWinFormInteractivity m_Interactivity; //non-document gui interactivity
        [NonSerialized]
        protected INRebindableParent m_Parent = null;

        //If the tool wants to change cursor while it is active
        [NonSerialized]
        internal Cursor m_Cursor = null; //if set to non-null, the tool will change cursor while active
        internal bool m_bActive;
        internal bool m_bCanActivate; //can the tool be activated by left mouse button click?
    }
}
