using System;
using System.ComponentModel;

using ZenlaRen.History;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram
{
    /// <summary>
    /// This class represents the ZenlaRen.NET document history. It manages history elements (commands)
    /// and refreshes the owning document manager after undo and redo.
    /// </summary>
    public class NDocumentHistory : NHistory, INRebindable
    {
        #region NonSerialized

        #region INRebindable
        //Non serialized members
        [NonSerialized]
        internal INRebindableParent m_Parent;
        [NonSerialized]
        internal NDocumentManager m_Manager;        
        /// <summary>
        /// API method, may be used by the ZenlaRen.NET developing framework. This won't
        /// be serialized since we have to reconstruct the references.
        /// </summary>
        /// <remarks>
        /// Usually this class will be serialized at once. Because of that
        /// we need this method by developing framework to restore the references.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void UpdateBackpointers(INRebindableParent parent)
        {
            // The parent is stored before the cast so GetParent returns it even if the conversion
            // below throws.
            m_Parent = parent;
            // Undo and Redo call Refresh on this manager, so they fail until this has run with a
            // parent that converts to an NDocumentManager.
            m_Manager = (NDocumentManager)m_Parent.ConvertTo(typeof(NDocumentManager));
        }       
        /// <summary>
        /// API method, may be used by the ZenlaRen.NET developing framework. This won't
        /// be serialized since we have to reconstruct the references.
        /// </summary>
        /// <remarks>
        /// Usually this class will be serialized at once. Because of that
        /// we need this method by developing framework to restore the references.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ClearBackpointers()
        {
            // After this, Undo and Redo cannot refresh the diagram until UpdateBackpointers is
            // called again.
            m_Parent = null;
            m_Manager = null;
        }
        /// <summary>
        /// No non-serialized objects need rebuilding here; the back references are restored only by
        /// UpdateBackpointers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void CreateNonSerializedObjects()
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual INRebindableParent GetParent()
        {
            // The field already holds an INRebindableParent, so this cast never fails.
            return (INRebindableParent)m_Parent;
        }
        /// <summary>
        /// Only the parent is replaced here; the manager reference keeps its old value until
        /// UpdateBackpointers runs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetParent(INRebindableParent parent)
        {
            // m_Manager is not recomputed, so it can keep pointing at the previous parent's
            // manager.
            m_Parent = parent;
        }        
        #endregion

        #endregion

        #region History edit context names
        
        /// <summary>Context name for EditLink action.</summary>
        public static string s_sEditLink = "Edit Link";
        /// <summary>Context name for ChangeLinkStyle action.</summary>
        public static string s_sLinkStyle = "Link Style change";
        /// <summary>Context name for AttachLinkToConnectors edit action.</summary>
        public static string s_sAttachLink = "Attach Link To Connectors";
        /// <summary>Context name for ChangeLinksLooks action.</summary>
        public static string s_sLinksStyle = "Links Styles change";
        /// <summary>Context name for ChangeConnectorsLooks action.</summary>
        public static string s_sConnsStyle = "Connectors Styles change";
        /// <summary>Context name for RerouteLinks action.</summary>
        public static string s_sRerouteLinks = "Reroute Links";
        /// <summary>Context name for ChangeNodesSize action.</summary>
        public static string s_sNodesSize = "Nodes Size change";
        /// <summary>Context name for ChangeShapesLooks action.</summary>
        public static string s_sShapesStyle = "Shapes Style change";
        /// <summary>Context name for CreateTemplate action.</summary>
        public static string s_sCreateTemplate = "Create Template";
        /// <summary>Context name for InsertEntity action.</summary>
        public static string s_sInsertEntity = "Insert Entity";
        /// <summary>Context name for ChangeInteractiveAppearance action.</summary>
        public static string s_sInteractiveAppearance = "Interactive Appearance change";
        /// <summary>Context name for SymmetricalLayout action.</summary>
        public static string s_sSymmetricalLayout = "Symmetrical Layout";
        /// <summary>Context name for TreeLayout action.</summary>
        public static string s_sTreeLayout = "Tree Layout";
        /// <summary>Context name for AlignToGrid action.</summary>
        public static string s_sAlignToGrid = "Align to Grid";
        /// <summary>Context name for AlignLefts action.</summary>
        public static string s_sAlignLefts = "Align Lefts";
        /// <summary>Context name for AlignRights action.</summary>
        public static string s_sAlignRights = "Align Rights";
        /// <summary>Context name for AlignTops action.</summary>
        public static string s_sAlignTops = "Align Tops";
        /// <summary>Context name for AlignBottoms action.</summary>
        public static string s_sAlignBottoms = "Align Bottoms";
        /// <summary>Context name for AlignCenters action.</summary>
        public static string s_sAlignCenters = "Align Centers";
        /// <summary>Context name for AlignMiddles action.</summary>
        public static string s_sAlignMiddles = "Align Middles";
        /// <summary>Context name for SizeToGrid action.</summary>
        public static string s_sSizeToGrid = "Size to Grid";
        /// <summary>Context name for MakeSameWidth action.</summary>
        public static string s_sMakeSameWidth = "Make Same Width";
        /// <summary>Context name for MakeSameHeight action.</summary>
        public static string s_sMakeSameHeight = "Make Same Height";
        /// <summary>Context name for MakeSameSize action.</summary>
        public static string s_sMakeSameSize = "Make Same Size";
        /// <summary>Context name for MakeHorizontalSpacingEqual action.</summary>
        public static string s_sHorizontalSpacingEqual = "Make Horizontal Spacing Equal";
        /// <summary>Context name for IncreaseHorizontalSpacing action.</summary>
        public static string s_sIncreaseHorizontalSpacing = "Increase Horizontal Spacing";
        /// <summary>Context name for DecreaseHorizontalSpacing action.</summary>
        public static string s_sDecreaseHorizontalSpacing = "Decrease Horizontal Spacing";
        /// <summary>Context name for RemoveHorizontalSpacing action.</summary>
        public static string s_sRemoveHorizontalSpacing = "Remove Horizontal Spacing";
        /// <summary>Context name for MakeVerticalSpacingEqual action.</summary>
        public static string s_sVerticalSpacingEqual = "Make Vertical Spacing Equal";
        /// <summary>Context name for IncreaseVerticalSpacing action.</summary>
        public static string s_sIncreaseVerticalSpacing = "Increase Vertical Spacing";
        /// <summary>Context name for DecreaseVerticalSpacing action.</summary>
        public static string s_sDecreaseVerticalSpacing = "Decrease Vertical Spacing";
        /// <summary>Context name for RemoveVerticalSpacing action.</summary>
        public static string s_sRemoveVerticalSpacing = "Remove Vertical Spacing";            
        /// <summary>Context name for CenterHorizontally action.</summary>
        public static string s_sCenterHorizontally = "Center Horizontally";            
        /// <summary>Context name for CenterVertically action.</summary>
        public static string s_sCenterVertically = "Center Vertically";            
        /// <summary>Context name for DeleteSelectedObjects action.</summary>
        public static string s_sDeleteSelectedObjects = "Delete Selected Objects";
        /// <summary>Context name for TranslateNodes action.</summary>
        public static string s_sTranslateNodes = "Translate Nodes";
        /// <summary>Context name for EditNode action.</summary>
        public static string s_sEditNode = "Edit Node";
        /// <summary>Context name for MoveConnector action.</summary>
        public static string s_sMoveConnector = "Move Connector";
        /// <summary>Context name for ChangeLinkPoint action.</summary>
        public static string s_sLinkPoint = "Link Point change";
        /// <summary>Context name for AttachConnectorToNode action.</summary>
        public static string s_sAttachConnector = "Attach Connector To Node";
        /// <summary>Context name for DetachConnectorFromNode action.</summary>
        public static string s_sDetachConnector = "Detach Connector from Node";
        /// <summary>Context name for ApplyVisualObjectProperties action.</summary>
        public static string s_sVisualObjectProperties = "Apply Visual Object properties" ;
        /// <summary>Context name for ApplyConnectorProperties action.</summary>
        public static string s_sConnectorProperties = "Apply Connector properties"; 
        /// <summary>Context name for ApplyLinkProperties action.</summary>
        public static string s_sLinkProperties = "Apply Link properties";
        /// <summary>Context name for ApplyLineProperties action.</summary>
        public static string s_sLineProperties = "Apply Line properties";
        /// <summary>Context name for ApplyNodeProperties action.</summary>
        public static string s_sNodeProperties = "Apply Node properties";
        /// <summary>Context name for ApplyShapeProperties action.</summary>
        public static string s_sShapeProperties = "Apply Shape properties";
        /// <summary>Context name for RerouteLink action.</summary>
        public static string s_sRerouteLink = "Reroute Link";
        /// <summary>Context name for ReverseLink action.</summary>
        public static string s_sReverseLink = "Reverse Link";
        /// <summary>Context name for ResizeShape action.</summary>
        public static string s_sResizeShape = "Resize Shape";
        /// <summary>Context name for SendToBack action.</summary>
        public static string s_sSendToBack = "Send To Back";        
        /// <summary>Context name for BringToFront action.</summary>
        public static string s_sBringToFront = "Bring To Front";         
        /// <summary>Context name for InsertObjectAtFront action.</summary>
        public static string s_sInsertObjectAtFront = "Insert Object at Front";  
        /// <summary>Context name for RemoveObjectOrder action.</summary>
        public static string s_sRemoveObjectFromZOrder = "Remove Object from ZOrder";       
        /// <summary>Context name for SetObjectOrder action.</summary>
        public static string s_sSetObjectZOrder = "Set Object ZOrder";       
        /// <summary>Context name for AddItem operation.</summary>
        public static string s_sAddItem = "Add Item";
        /// <summary>Context name for AddConnector operation.</summary>
        public static string s_sAddConnector = "Add Connector";
        /// <summary>Context name for AddNode operation.</summary>
        public static string s_sAddNode = "Add Node";
        /// <summary>Context name for AddShape operation.</summary>
        public static string s_sAddShape = "Add Shape";
        /// <summary>Context name for AddLink operation.</summary>
        public static string s_sAddLink = "Add Link";
        /// <summary>Context name for AddConnectedLink operation.</summary>
        public static string s_sAddConnectedLink = "Add Connected Link";
        /// <summary>Context name for AddRecurrentLink operation.</summary>
        public static string s_sAddRecurrentLink = "Add Recurrent Link";
        /// <summary>Context name for AddDisconnectedLink operation.</summary>
        public static string s_sAddDisconnectedLink = "Add Disconnected Link";
        /// <summary>Context name for AddFlowLink operation.</summary>
        public static string s_sAddFlowLink = "Add Flow Link";
        /// <summary>Context name for RemoveNode operation.</summary>  
        public static string s_sRemoveNode = "Remove Node";
        /// <summary>Context name for RemoveConnector operation.</summary>
        public static string s_sRemoveConnector = "Remove Connector";
        /// <summary>Context name for DeleteLink operation.</summary>
        public static string s_sDeleteLink = "Delete Link";

        #endregion

        /// <summary>
        /// Both back references start as null; UpdateBackpointers has to run before Undo or Redo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public NDocumentHistory()
        {
        }

        /// <summary>
        /// Restores the previous state and then redraws the owning document manager.
        /// </summary>
        public override void Undo()
        {
            // The base history changes the state first so that the refresh below draws the
            // restored state.
            base.Undo();
            // Throws if the back references were never set or have been cleared.
            m_Manager.Refresh();
        }
        /// <summary>
        /// Reapplies the next undone action and then redraws the owning document manager, just like
        /// Undo.
        /// </summary>
        public override void Redo()
        {
            base.Redo();
            // Without this refresh, the view would keep showing the state from before the redo.
            m_Manager.Refresh();
        }

    }
}
