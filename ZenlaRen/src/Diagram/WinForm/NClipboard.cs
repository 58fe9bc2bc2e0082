/*
 * Moves a document's selection to and from the Windows Forms clipboard under a format registered
 * once per type. Copy and Cut store a NDocumentEntityCloner built from the selection. Paste reads
 * it back, computes an offset from PastePositionMode, restores it into the document, and then
 * refills the clipboard. The document link is not serialized and must be set by UpdateBackpointers
 * before Reset, Cut, Copy, Paste or CanCopy, since they all dereference m_Document.
 */
namespace ZenlaRen.Diagram.WinForm
{
    #region Namespace reference

    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;              
    using System.ComponentModel.Design;

    using ZenlaRen.Utility;
    using ZenlaRen.GraphicsCore;
    using ZenlaRen.Diagram.Commands;
    
    #endregion
	/// <summary>
	/// Summary description for NClipboards.
	/// </summary>
    [Serializable]
	[Editor(typeof(NClipboardEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class NClipboard : ICloneable, INRebindable
	{
        #region Private data                

        /// <summary>
        /// Not serialized; UpdateBackpointers derives it from the parent.
        /// </summary>
        [NonSerialized]
        internal NWinFormDocument m_Document;
			
		[NonSerialized]
		internal INRebindableParent m_Parent;
		
		internal ClipboardPastePositionMode m_PastePositionMode;
		/// <summary>
		/// Paste offset in the document's measurement unit, kept in step by
		/// OnMeasurementUnitChanged.
		/// </summary>
		internal SizeF m_TranslateSize;							
        #endregion

        #region Clipboard format

		static bool s_bFormatDefined;
		static DataFormats.Format s_Format;

		/// <summary>
		/// DataFormats.GetFormat registers the name with the system if it is not already known. The
		/// same Format object then serves both SetData and GetDataPresent.
		/// </summary>
		static NClipboard()
		{
			// register clipboard format in system
			if (s_bFormatDefined) return;
			s_Format = DataFormats.GetFormat("ZenlaRen.Diagram.Entity.1");
			s_bFormatDefined = true;
		}
		
        #endregion

        #region NClipboard construction/destruction        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public NClipboard()
        {
            // A new instance has a zero offset, so pastes are not shifted until Reset or
            // TranslateSize sets one.
            m_PastePositionMode = ClipboardPastePositionMode.TranslateInSameDocument;
            m_TranslateSize = new SizeF(0,0);
        }
        #endregion

        #region INRebindable Members
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public object Clone()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			// Copies this object by reflection, then rebinds the copy to the same parent so its
			// document link is recomputed.
			NClipboard clone = (NClipboard) replicator.Replicate(this);
			clone.UpdateBackpointers(m_Parent);	
			return clone;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;
			// The cast throws InvalidCastException if the parent converts to some other type.
			m_Document = (NWinFormDocument) m_Parent.ConvertTo(typeof(NWinFormDocument));					
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ClearBackpointers()
		{
			m_Parent = null;
			m_Document = null;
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
			// Only the parent changes here; m_Document keeps its old value until
			// UpdateBackpointers runs.
			m_Parent = parent;
		}
        #endregion

        #region External operations

        /// <summary>
        /// Clipboard paste position mode
        /// </summary>
        [Category("General")]
        [Description ("Defines the way in which pasted content coordinates are modified")]
        public ClipboardPastePositionMode PastePositionMode
        {
            get { return m_PastePositionMode; }
            set {m_PastePositionMode = value;}
        }

        /// <summary>
        /// Defines clipboard paste translation size
        /// </summary>
        [Category("General")]
        [Editor(typeof(NSizeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description ("Defines the translation size")]
        public SizeF TranslateSize
        {
            get { return m_TranslateSize; }
            set { m_TranslateSize = value; }
        } 

        /// <summary>
        /// Resets the clipboard paste settings to their defaults
        /// </summary>
        public void Reset()
        {
            m_PastePositionMode = ClipboardPastePositionMode.TranslateInSameDocument;
            NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter;
            // Five inches in each axis, converted to the document unit. For example, a document
            // measured in inches gets 5 by 5.
            m_TranslateSize = new SizeF(
                conv.ConvertX(MeasurementUnit.Inch, m_Document.m_MeasurementUnit, 5f),
                conv.ConvertY(MeasurementUnit.Inch, m_Document.m_MeasurementUnit, 5f));
        }

        /// <summary>
        /// Cuts selection into clipboard
        /// </summary>
        public bool Cut()
        {
            bool bResult = StoreEntityInClipboard();
            if (bResult)
            {
                // Deletion happens only after a successful store, so a failed store leaves the
                // selection in place.
                m_Document.m_Selection.DeleteObjects();
                m_Document.m_Manager.Refresh();
            }
            return bResult;
        }

        /// <summary>
        /// Copies current selection into the clipboard 
        /// </summary>
        public bool Copy()
        {            
            bool bResult = StoreEntityInClipboard();            
            if (bResult) m_Document.m_Manager.Refresh();
            return bResult;
        }

        /// <summary>
        /// Pastes clipboard contents accordingly 
        /// </summary>
        public bool Paste()
        {            
            try
            {
                NDocumentEntityCloner entity = RestoreEntityFromClipboard();
                if (entity == null) return false;

                // Stays zero when the mode matches no case below, or when TranslateInSameDocument
                // sees a different source document.
                SizeF translate = new SizeF(0,0);

                // determine translation of the objects depending on the PastePositionMode property
                switch(m_PastePositionMode)
                {
                    case ClipboardPastePositionMode.TranslateAlways:
                        translate = m_TranslateSize;
                        break;
                    case ClipboardPastePositionMode.TranslateInSameDocument:
                        // Offsets only when the entity was copied from this same document. A paste
                        // into another document keeps the original coordinates.
                        if (entity.m_SourceDocUID == m_Document.m_UID) translate = m_TranslateSize;
                        break;
                    case ClipboardPastePositionMode.PositionInDocumentCenter:
                        RectangleF orgbounds = entity.GetBounds();
                        // Moves the entity's centre onto the document's centre. Example: document
                        // Left 0 and Right 200 give a centre of 100, entity Left 10 and Right 30
                        // give 20, so the width offset is 80.
                        translate.Width = (m_Document.Bounds.Left + m_Document.Bounds.Right)/2 - (orgbounds.Left + orgbounds.Right)/2;
                        translate.Height = (m_Document.Bounds.Top + m_Document.Bounds.Bottom)/2 - (orgbounds.Top + orgbounds.Bottom)/2;
                        break;
                }

                // restore the document in own tempotary document, add it, and re-copy it back to clipboard
                entity.RestoreEntity(m_Document, translate);
                // Refills the clipboard from the document's current selection after the restore.
                StoreEntityInClipboard();

                // enforce bounds mode if document is bounds mode
                m_Document.EnforceBoundsMode();
            }
            catch (Exception)
            {
                // Any exception from reading, restoring or re-storing yields false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true of the clipboard can paste (has suitable data)
        /// </summary>
        public bool CanPaste()
        {

            IDataObject iData = Clipboard.GetDataObject();
            if (iData == null) return false;

            // Determines if the data is in a format that you can use.
            if (!iData.GetDataPresent(s_Format.Name)) return false;
            // Checks only that the format is present; whether the data can be read is found only
            // when Paste runs.
            return true;
        }

        /// <summary>
        /// Returns true if the clipboard can copy (something is currently selected)
        /// </summary>
        public bool CanCopy()
        {
            // Counts only selected objects that match the Label or Link mask.
            if (m_Document.m_Selection.GetSelected(VisualObjectMask.Label | VisualObjectMask.Link).Count == 0) return false;
            return true;
        }
        #endregion

        #region Internal operations

        /// <summary>
        /// Stores specified entity in a clipboard
        /// </summary>
        internal bool StoreEntityInClipboard()
        {            
            try
            {
                NDocumentEntityCloner entity = new NDocumentEntityCloner();
                // A false result from StoreSelectionEntity returns before the clipboard is
                // touched.
                if (!entity.StoreSelectionEntity(m_Document)) return false;
            
                DataObject iData = new DataObject();
                iData.SetData(s_Format.Name, entity);
                // SetDataObject without the copy flag does not keep the data on the clipboard
                // after the application exits.
                Clipboard.SetDataObject(iData);
            }
            catch (Exception)
            {
                // Clipboard or serialization exceptions are reported as false.
                return false;
            }
            return true;
        }
        
        internal NDocumentEntityCloner RestoreEntityFromClipboard()
        {
            // Assign the clipboard object to an IDataObject.
            IDataObject iData = Clipboard.GetDataObject();
            if (iData == null) return null;

            // Determines if the data is in a format that you can use.
            if (!iData.GetDataPresent(s_Format.Name)) return null;
            
            object raw_data = iData.GetData(s_Format.Name);
            if (raw_data == null) return null;
            // This cast throws if the stored object is of another type; Paste catches that, but
            // other callers must handle it.
            NDocumentEntityCloner entity = (NDocumentEntityCloner) raw_data;
            if (entity == null) return null;

            return entity;
        }

        internal void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
        {
            // Converts the offset in place into the new measurement unit.
            conv.ConvertSize(ref m_TranslateSize);
        }
        #endregion
    }

    #region Clipboard editors
    
    [EditorBrowsable(EditorBrowsableState.Never)]
	internal class NClipboardEditor : System.Drawing.Design.UITypeEditor
	{
		public NClipboardEditor() : base ()
		{
		}
        
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {return System.Drawing.Design.UITypeEditorEditStyle.Modal;}
        /// <summary>
        /// Shows the clipboard settings in a modal form. Cancel keeps the incoming object; any
        /// other result returns the edited copy.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object inObj)
		{			            
            NObjectForm of = new NObjectForm(true);
            of.Text = "Clipboard Editor";
			of.m_ObjectIn = inObj;
			if ( of.ShowDialog() == DialogResult.Cancel) return inObj;
			return of.m_ObjectOut;
		}			
	}
    #endregion

}
