/*
 * Event-argument carriers for visual object actions, bounds changes, connector attachment and
 * node, connector and link collection changes. It also holds a serializable visual object list and
 * a modal editor for collections. The Before* bounds and attach arguments and the action arguments
 * derive from CancelEventArgs, so a handler can set Cancel. The After* and change arguments are
 * plain EventArgs. Every reference field starts as null, and every bounds field starts as an empty
 * RectangleF.
 */
namespace ZenlaRen.Diagram
{
    #region Using directives

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;

    using ZenlaRen.Utility;
    using ZenlaRen.Geometry;
    using ZenlaRen.Diagram.Trackers;
    using ZenlaRen.Graphics2D;
    #endregion

    #region

    public class NVisualObjectEventArgs : System.EventArgs
    {
        /// <summary>
        /// Object the event concerns; null until the raiser assigns it.
        /// </summary>
        public NVisualObject VisualObject;
        public NVisualObjectEventArgs()
        {
            VisualObject = null;
        }
    }
    /// <summary>
    /// Cancellable. Its VisualObject is left at the default null by the empty constructor.
    /// </summary>
    public class NVisualObjectActionEventArgs : CancelEventArgs
    {
        public NVisualObject VisualObject;
        public NVisualObjectActionEventArgs()
        {
        }
    }

    #endregion

    #region

    /// <summary>
    /// NBeforeBoundsChangeEventArgs class. Encapsulates an event-arguments used to cancel the event.
    /// </summary>
    public class NBeforeBoundsChangeEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Proposed bounds; a handler sees them before they are applied.
        /// </summary>
        public RectangleF Bounds; // bounds we plan to set to
        public NBeforeBoundsChangeEventArgs()
        {
            Bounds = new RectangleF();
        }
    }

    /// <summary>
    /// NAfterBoundsChangeEventArgs class. Encapuslates an event-arguments object reported by an event of an object change.
    /// </summary>
    public class NAfterBoundsChangeEventArgs : System.EventArgs
    {
        /// <summary>
        /// Bounds after the change has been applied.
        /// </summary>
        public RectangleF Bounds; // new bounds
        public NAfterBoundsChangeEventArgs()
        {
            Bounds = new RectangleF();
        }
    }
    #endregion
    #region

    /// <summary>
    /// NBeforeAttachConnectorEventArgs class. Encapsulates an event-argument used to cancel the event.
    /// </summary>
    public class NBeforeAttachConnectorEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Connector and node that are about to be attached; both are null until set.
        /// </summary>
        public NConnector Connector;
        public NNode Node;
        public NBeforeAttachConnectorEventArgs()
        {
            Connector = null;
            Node = null;
        }
    }

    /// <summary>
    /// NAfterAttachConnectorEventArgs class. Encapsulates an event-argument reported after a connector has been attached.
    /// </summary>
    public class NAfterAttachConnectorEventArgs : EventArgs
    {
        /// <summary>
        /// Connector and node after attachment.
        /// </summary>
        public NConnector Connector;
        public NNode Node;
        public NAfterAttachConnectorEventArgs()
        {
            Connector = null;
            Node = null;
        }
    }
    #endregion

    #region

    //NNodeCollection events
    public class NNodeChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Node added to or removed from a node collection.
        /// </summary>
        public NNode Node;
        public NNodeChangeEventArgs()
        {
            Node = null;
        }
    }

    //NConnectorCollection events
    public class NConnectorChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Connector affected by a connector collection change.
        /// </summary>
        public NConnector Connector;
        public NConnectorChangeEventArgs()
        {
            Connector = null;
        }
    }

    //NLinkCollection events
    public class NLineLinkChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Link affected by a link collection change.
        /// </summary>
        public NLineLink Link;
        public NLineLinkChangeEventArgs()
        {
            Link = null;
        }
    }
    #endregion

    #region Visual object array list
    [Serializable]
    internal class NVisualObjectArrayList : NRebindableArrayList
    {
        /// <summary>
        /// Gives the base list a display name and restricts it to the NVisualObject element type.
        /// </summary>
        public NVisualObjectArrayList() : base("Visual Objects", typeof(NVisualObject)) { }
    }
    #endregion

    #region Visual object collection editor
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class NVisualObjectCollectionEditor : System.Drawing.Design.UITypeEditor
    {
        public NVisualObjectCollectionEditor()
            : base()
        {
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return System.Drawing.Design.UITypeEditorEditStyle.Modal; }
        /// <summary>
        /// Titles the form by collection type. Any other value keeps the form's default title.
        /// Cancel returns the incoming object unchanged, and any other result returns the form's
        /// output object.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object inObj)
        {

            NObjectForm of = new NObjectForm(true);
            if (inObj is NNodeCollection) of.Text = "Node Collection Settings";
            else if (inObj is NLinkCollection) of.Text = "Link Collection Settings";

            of.m_ObjectIn = inObj;
            if (of.ShowDialog() == DialogResult.Cancel) return inObj;
            return of.m_ObjectOut;
        }
    }
    #endregion
}
