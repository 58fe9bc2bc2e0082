/*
 * Holds one point in two coordinate spaces, model and view, and keeps them in step through a
 * mapper. Setting either side recomputes the other, unless updates are suspended or no mapper is
 * set.
 */
namespace ZenlaRen.Geometry
{
	using System;
	using System.Drawing;
	using System.Runtime.Serialization.Formatters.Binary;
	using ZenlaRen.Utility;

	[Serializable]
	internal class NMVPoint:  NMVBase
	{
		internal PointF m_Model;
		internal PointF m_View;

		public NMVPoint(NMVMapper mapper, MeasurementUnit unit):base(mapper, unit)
		{
		}
		
		public NMVPoint()
		{
		}

		public PointF Model
		{
			get
			{
				return m_Model;
			}
			set
			{
				// An unchanged value returns early, so no remap runs.
				if (m_Model == value)
				{
					return;
				}

				m_Model = value;
				UpdateViewFromModel();
			}
		}

		public PointF View
		{
			get
			{
				return m_View;
			}
			set
			{
				if (m_View == value)
				{
					return;
				}

				m_View = value;
				UpdateModelFromView();
			}
		}

		/// <summary>
		/// Both points shift by the given deltas with no mapper call, so they stay consistent only
		/// if info's model and view deltas correspond.
		/// </summary>
		public void Translate(NMVTranslateInfo info)
		{
			m_Model.X+= info.m_dx;
			m_Model.Y+= info.m_dy;

			m_View.X+= info.m_dxView;
			m_View.Y+= info.m_dyView;
		}


		public override void UpdateModelFromView()
		{
			if (m_bSuspendUpdate || m_Mapper == null)
			{
				return;
			}
			
			m_Model = m_Mapper.View2Model(m_View);
		}

		public override void UpdateViewFromModel()
		{
			if (m_bSuspendUpdate || m_Mapper == null)
			{
				return;
			}

			m_View = m_Mapper.Model2View(m_Model);
		}

		public override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			// Only m_Model is converted in place here; m_View is not touched by this method.
			conv.ConvertPoint(ref m_Model);
			base.OnMeasurementUnitChanged (conv);
		}
	}
}
