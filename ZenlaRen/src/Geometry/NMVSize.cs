/*
 * Keeps one size in two coordinate spaces, model and view, linked through the mapper. Setting
 * either property stores it and recomputes the other with the mapper's conversion. No recompute
 * happens while the inherited suspend flag is set or no mapper is attached.
 */
using System;
using System.Drawing;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Standard;

namespace ZenlaRen.Geometry
{
    [Serializable()]
    internal class NMVSize:NMVBase
    {
        internal SizeF m_Model;
        internal SizeF m_View;
        public NMVSize(NMVMapper mapper, MeasurementUnit unit)
            : base(mapper,unit)
        { }

        public NMVSize()
        { }

        public SizeF Model
        {
            get 
            { 
                return this.m_Model; 
            }
            set
            {
                // Assigning an equal size returns early, so no mapper conversion runs.
                if (m_Model == value)
                    return;
                m_Model = value;
                this.UpdateViewFromModel();
            }
        }

        public SizeF View
        {
            get { return this.m_View; }
            set
            {
                if (m_View == value)
                    return;
                m_View = value;
                this.UpdateModelFromView();
            }
        }

        public override void UpdateModelFromView()
        {
            if (this.m_bSuspendUpdate || this.m_Mapper == null)
                return;
            // Writing the field rather than the View property keeps the conversion from calling
            // back into UpdateViewFromModel.
            this.m_Model = this.m_Mapper.View2Model(this.m_View);
        }

        public override void UpdateViewFromModel()
        {
            if (this.m_bSuspendUpdate || this.m_Mapper == null)
                return;
            this.m_View = this.m_Mapper.Model2View(this.m_Model);
        }

        public override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
        {
            // The model size is converted in place before the base handler runs; this method does
            // not recompute the view itself.
            conv.ConvertSize(ref this.m_Model);
            base.OnMeasurementUnitChanged(conv);
        }
    }
}
