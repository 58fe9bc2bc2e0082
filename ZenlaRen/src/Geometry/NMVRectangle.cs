/*
 * Holds one rectangle in model and view coordinates as two NGRectangle objects; the Model and View
 * setters store the new value and remap the other side through the base mapper, which does nothing
 * while updates are suspended or no mapper is set.
 */
using System;
using System.Drawing;
using ZenlaRen.Utility;

namespace ZenlaRen.Geometry
{
	/// <summary>
	/// A rectangle kept in model and view coordinates; setting one side maps the other through the
	/// mapper (unless updates are suspended or no mapper is set).
	/// </summary>
	[Serializable]
	internal class NMVRectangle : NMVBase
	{
		internal NGRectangle m_Model;
		internal NGRectangle m_View;

		public NMVRectangle()
		{
			m_Model = new NGRectangle();
			m_View = new NGRectangle();
		}

		public NMVRectangle(NMVMapper mapper, MeasurementUnit unit) : base(mapper, unit)
		{
			m_Model = new NGRectangle();
			m_View = new NGRectangle();
		}

		public RectangleF Model
		{
			get { return m_Model.RectF; }
			set
			{
				// An unchanged value returns early and skips the remapping.
				if (m_Model.RectF == value)
					return;
				m_Model.RectF = value;
				UpdateViewFromModel();
			}
		}

		public RectangleF View
		{
			get { return m_View.RectF; }
			set
			{
				if (m_View.RectF == value)
					return;
				m_View.RectF = value;
				UpdateModelFromView();
			}
		}

		public void Translate(NMVTranslateInfo info)
		{
			m_Model.Translate(info.m_dx, info.m_dy);
			m_View.Translate(info.m_dxView, info.m_dyView);
		}

		public override void UpdateModelFromView()
		{
			if (m_bSuspendUpdate || m_Mapper == null)
				return;
			// Assigns a new NGRectangle, so a reference taken earlier to m_Model keeps the old
			// bounds.
			m_Model = new NGRectangle(m_Mapper.View2Model(m_View.RectF));
		}

		public override void UpdateViewFromModel()
		{
			if (m_bSuspendUpdate || m_Mapper == null)
				return;
			m_View = new NGRectangle(m_Mapper.Model2View(m_Model.RectF));
		}

		public override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			// Only the model side is converted here.
			RectangleF rect = m_Model.RectF;
			conv.ConvertRect(ref rect);
			m_Model = new NGRectangle(rect);
			base.OnMeasurementUnitChanged(conv);
		}
	}
}
