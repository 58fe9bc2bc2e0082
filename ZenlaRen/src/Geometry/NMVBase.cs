/*
 * Holds the state shared by objects whose derived classes keep two forms in step through
 * UpdateModelFromView and UpdateViewFromModel: a mapper reference, an update suspension flag and
 * the current measurement unit. A unit change sets up the supplied converter, runs the virtual
 * OnMeasurementUnitChanged hook and then puts the converter's earlier setting back.
 */
namespace ZenlaRen.Geometry
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    using ZenlaRen.Utility;

    #endregion

    /// \addtogroup GeometryNavigator
    /// @{

    /// <exclude/>
    [Serializable]
    internal abstract class NMVBase : ICloneable
    {
        #region c'tors

        public NMVBase()
        {
            m_Mapper = null;
            m_bSuspendUpdate = false;
            m_MeasurementUnit = MeasurementUnit.PostScript;
        }

        public NMVBase(NMVMapper mapper, MeasurementUnit unit)
        {
            this.m_Mapper = mapper;
            this.m_bSuspendUpdate = false;
            m_MeasurementUnit = unit;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The replicator copies this object, then the copy's mapper is set to the same instance as
        /// the source's, so clones share one mapper.
        /// </summary>
        public Object Clone()
        {
            NReflectorReplicator replicator = new NReflectorReplicator();
            NMVBase result = (NMVBase)replicator.Replicate(this);
            result.m_Mapper = this.m_Mapper;

            return result;
        }
        #endregion

        #region Operations

        public bool SuspendUpdate
        {
            get { return m_bSuspendUpdate; }
            set { m_bSuspendUpdate = value; }
        }

        public abstract void UpdateModelFromView();

        public abstract void UpdateViewFromModel();

        public void UpdateMeasurementUnit(MeasurementUnit newMU, ZenlaRen.Utility.NMeasureUnitConverter conv)
        {
            if (newMU == m_MeasurementUnit)
            {
                return;
            }
            // An unchanged unit returns early; otherwise the converter's setting is saved with
            // StoreConvertion and restored with RestoreConvertion around the hook.
            conv.StoreConvertion();
            conv.SetConvertion(this.m_MeasurementUnit, newMU);
            this.OnMeasurementUnitChanged(conv);
            conv.RestoreConvertion();
        }

        public virtual void OnMeasurementUnitChanged(ZenlaRen.Utility.NMeasureUnitConverter conv)
        {
            // The converter's target unit becomes this object's current unit.
            m_MeasurementUnit = conv.MeasureTo;
        }

        #endregion

        #region Data Members

        internal bool m_bSuspendUpdate;
        internal MeasurementUnit m_MeasurementUnit;
        [NonSerialized]
        internal NMVMapper m_Mapper;

        #endregion
    }
    /// @}
}
