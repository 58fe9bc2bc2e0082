/*
 * Holds default settings for nodes: whether the node can be moved and resized on each axis,
 * whether child nodes follow a translation, and a default size. Each setting has a matching apply
 * flag that decides whether Apply copies it onto a node. Reset restores the values. ApplyAll and
 * ApplyNone first call the base class, then set all six flags of this level. Apply writes only the
 * flagged values, inside a history batch. The size is kept in this object's own measurement unit
 * and converted to the document's unit when it is applied and when the unit changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ZenlaRen.GraphicsCore;
using ZenlaRen.History;
using ZenlaRen.IO;
using ZenlaRen.Utility;
namespace ZenlaRen.Diagram
{

	/// <summary>
	/// Defines default properties for node instances
	/// </summary>
	[Serializable]
	public abstract class NDefaultNodeProperties : NDefaultVisualObjectProperties
	{
        #region Internal Data
        internal bool  m_bXMoveable;
		internal bool  m_bYMoveable;
		internal bool  m_bXSizeable;
		internal bool  m_bYSizeable;
		internal bool  m_bTranslateChildNodes;

		/// <summary>
		/// This is stored in m_MeasurementUnit, not in the document's unit. Apply converts it
		/// before use, and OnMeasurementUnitChanged rescales it.
		/// </summary>
		internal SizeF m_Size;

		/// <summary>
		/// Each apply flag gates the matching value in Apply. When a flag is false, the node keeps
		/// its current value.
		/// </summary>
		internal bool  m_bApplyXMoveable;
		internal bool  m_bApplyYMoveable;
		internal bool  m_bApplyXSizeable;
		internal bool  m_bApplyYSizeable;
		internal bool  m_bApplyTranslateChildNodes;
		internal bool  m_bApplySize;
        #endregion

        #region Construction / Finalization
        [EditorBrowsable(EditorBrowsableState.Never)]
        public NDefaultNodeProperties()
        { }

        public NDefaultNodeProperties(NDocument doc) : base(doc)
        { }
        #endregion

        #region Visual Interface
        [DefaultValue(true), Category("Properties"),
         Description("Specifies whether the user can move the node horizontally")]
        public bool XMoveable
		{
			get{return m_bXMoveable;}
			set{m_bXMoveable = value;}
		}

		[DefaultValue(true), Category("Properties"),
         Description("Specifies whether the user can move the node vertically")]
		public bool YMoveable
		{
			get{return m_bYMoveable;}
			set{m_bYMoveable = value;}
		}

		[DefaultValue(true), Category("Properties"),
         Description("Specifies whether the user can change the width of the node")]
		public bool XSizeable
		{
			get{return m_bXSizeable;}
			set{m_bXSizeable = value;}
		}

		[DefaultValue(true), Category("Properties"),
         Description("Specifies whether the user can change the height of the node")]
		public bool YSizeable
		{
			get{return m_bYSizeable;}
			set{m_bYSizeable = value;}
		}

		[DefaultValue(false), Category("Properties"),
         Description("Specifies whether child nodes should be translated when this node is translated through visual interface")]
		public bool TranslateChildNodes
		{
			get{return m_bTranslateChildNodes;}
			set{m_bTranslateChildNodes = value;}
		}

		[Editor(typeof(NSizeEditor), typeof(System.Drawing.Design.UITypeEditor)), 
        Description("Default node width"), Category("Properties")]
		public SizeF Size
		{
			get{return m_Size;}
			set{m_Size = value;}
		}

        /// <summary>
        /// Following the designer's ShouldSerialize convention, Size is written only when either
        /// dimension differs from 10. Reset, however, sets 10 inches converted into
        /// m_MeasurementUnit.
        /// </summary>
        private bool ShouldSerializeSize()
        {
            return m_Size.Width != 10.0f || m_Size.Height != 10.0f;
        }

		#endregion

		#region UIE Interface
		[Category("Apply flags"), Description("Specifies whether the XMoveable property should be applied"),
         DefaultValue(true)]
		public bool ApplyXMoveable
		{
			get{return m_bApplyXMoveable;}
			set{m_bApplyXMoveable = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the YMoveable property should be applied"),
         DefaultValue(true)]
		public bool ApplyYMoveable
		{
			get{return m_bApplyYMoveable;}
			set{m_bApplyYMoveable = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the XSizeable property should be applied"),
         DefaultValue(true)]
		public bool ApplyXSizeable
		{
			get{return m_bApplyXSizeable;}
			set{m_bApplyXSizeable = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the YSizeable property should be applied"),
         DefaultValue(true)]
		public bool ApplyYSizeable
		{
			get{return m_bApplyYSizeable;}
			set{m_bApplyYSizeable = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the Size property should be applied"),
         DefaultValue(true)]
		public bool ApplySize
		{
			get{return m_bApplySize;}
			set{m_bApplySize = value;}
		}

		[Category("Apply flags"), Description("Specifies whether the TranslateChildNodes property should be applied"),
         DefaultValue(true)]
		public bool ApplyTranslateChildNodes
		{
			get{return m_bApplyTranslateChildNodes;}
			set{m_bApplyTranslateChildNodes = value;}
		}
		#endregion
        
        #region ICloneable Members
        public object Clone()
        {
            NReflectorReplicator replicator = new NReflectorReplicator();

            return (NDefaultNodeProperties)replicator.Replicate(this);
        }
        #endregion

        #region NDefaultNodeProperties Overrides
        public override void Reset()
        {
            base.Reset ();

            // Moving and resizing default to allowed on both axes, matching the DefaultValue
            // attributes. Child translation defaults to off.
            m_bXMoveable = true;
            m_bYMoveable = true;
            m_bXSizeable = true;
            m_bYSizeable = true;
            m_bTranslateChildNodes = false;
            
            // The default size is 10 inches per side, expressed in this object's unit. ConvertX
            // and ConvertY are called separately, so each axis gets its own conversion.
            NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter;
            m_Size = new SizeF(conv.ConvertX(MeasurementUnit.Inch, m_MeasurementUnit, 10),
									conv.ConvertY(MeasurementUnit.Inch, m_MeasurementUnit, 10));
        }

		public override void Apply (NVisualObject visualObject)
		{
            // Objects that are not NNode are skipped without error and without opening a history
            // batch.
            if(!(visualObject is NNode))
                return;

            // The batch opens before base.Apply, so the base class's changes and this level's
            // changes are recorded together. EndBatch at the end of the method closes it.
            m_Document.m_History.StartSingleTargetBatch(visualObject, NDocumentHistory.s_sNodeProperties);

            base.Apply (visualObject);

            NNode node = visualObject as NNode;

            if(m_bApplyXMoveable)
                node.XMoveable = m_bXMoveable;
            if(m_bApplyYMoveable)
                node.YMoveable = m_bYMoveable;
            if(m_bApplyXSizeable)
                node.XSizeable = m_bXSizeable;
            if(m_bApplyYSizeable)
                node.YSizeable = m_bYSizeable;
            if(m_bApplyTranslateChildNodes)
                node.TranslateChildNodes = m_bTranslateChildNodes;

            if(m_bApplySize)
            {
                NMeasureUnitConverter conv = m_Document.m_Manager.m_UnitConverter;
                // Each axis is converted from m_MeasurementUnit into the document's unit, so the
                // applied size is in document units.
                SizeF sz = new SizeF(conv.ConvertX(m_MeasurementUnit, m_Document.m_MeasurementUnit, m_Size.Width),
                                            conv.ConvertY(m_MeasurementUnit, m_Document.m_MeasurementUnit, m_Size.Height));

                // Only the size changes; the node keeps its current Location.
                node.Bounds = new RectangleF(node.Bounds.Location, sz);
            }

            // This closes the batch opened above.
            m_Document.m_History.EndBatch();
		}

		/// <summary>
		/// The base class sets its flags first, then this level turns on all six of its own. The
		/// shape subclass continues the same chain.
		/// </summary>
		public override void ApplyAll ()
		{
            base.ApplyAll();

            m_bApplySize = true;
            m_bApplyXMoveable = true;
            m_bApplyYMoveable = true;
            m_bApplyXSizeable = true;
            m_bApplyYSizeable = true;
            m_bApplyTranslateChildNodes = true;
        }

		/// <summary>
		/// This mirrors ApplyAll: the base class clears its flags, then all six flags here are
		/// cleared.
		/// </summary>
		public override void ApplyNone ()
		{
            base.ApplyNone();

            m_bApplySize = false;
            m_bApplyXMoveable = false;
            m_bApplyYMoveable = false;
            m_bApplyXSizeable = false;
            m_bApplyYSizeable = false;
            m_bApplyTranslateChildNodes = false;
		}
        #endregion

        #region Serializable Children Overrides
        /// <summary>
        /// Rescales the stored size for a unit change. When there is a document, the scale runs
        /// from m_MeasurementUnit to the document's unit; otherwise the converter's own scale is
        /// used. The size is rescaled before base.OnMeasurementUnitChanged runs, so
        /// m_MeasurementUnit still has its value from entry.
        /// </summary>
        internal override void OnMeasurementUnitChanged (NMeasureUnitConverter conv)
        {
            if(m_Document != null)
            {
                m_Size.Width *= conv.GetScaleX(m_MeasurementUnit, m_Document.m_MeasurementUnit);
                m_Size.Height *= conv.GetScaleY(m_MeasurementUnit, m_Document.m_MeasurementUnit);
            }
            else
            {
                m_Size.Width *= conv.GetScaleX();
                m_Size.Height *= conv.GetScaleY();
            }

            base.OnMeasurementUnitChanged (conv);
        }
        #endregion
	}
}
