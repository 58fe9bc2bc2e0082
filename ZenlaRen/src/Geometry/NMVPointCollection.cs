/*
 * Keeps each point in model and view coordinates in two parallel lists of equal length with
 * matching indexes; every add, insert, remove, clear and reverse touches both lists to keep that
 * pairing. Adding or inserting maps the new point through the base mapper when mapping is allowed,
 * else copies it unchanged, while SetModel and SetView leave the other side as it was until
 * UpdateModelFromView or UpdateViewFromModel remaps every point.
 */
using System;
using System.Collections;
using System.Drawing;
using ZenlaRen.Utility;

namespace ZenlaRen.Geometry
{
	/// <summary>
	/// A list of points kept in model and view coordinates, index for index. Changing one side maps
	/// the point to the other side through the mapper; without a mapper (or while suspended) the
	/// other side gets the same point until the next update.
	/// </summary>
	[Serializable]
	internal class NMVPointCollection : NMVBase
	{
		internal ArrayList m_ModelPoints;
		internal ArrayList m_ViewPoints;

		public NMVPointCollection()
		{
			m_ModelPoints = new ArrayList();
			m_ViewPoints = new ArrayList();
		}

		public int Count
		{
			get { return m_ModelPoints.Count; }
		}

		bool CanMap
		{
			get { return !m_bSuspendUpdate && m_Mapper != null; }
		}

		PointF ToView(PointF ptModel)
		{
			return CanMap ? m_Mapper.Model2View(ptModel) : ptModel;
		}

		PointF ToModel(PointF ptView)
		{
			return CanMap ? m_Mapper.View2Model(ptView) : ptView;
		}

		public void AddModel(PointF pt)
		{
			m_ModelPoints.Add(pt);
			m_ViewPoints.Add(ToView(pt));
		}

		public void AddView(PointF pt)
		{
			m_ViewPoints.Add(pt);
			m_ModelPoints.Add(ToModel(pt));
		}

		public void InsertModel(int index, PointF pt)
		{
			m_ModelPoints.Insert(index, pt);
			m_ViewPoints.Insert(index, ToView(pt));
		}

		public void InsertView(int index, PointF pt)
		{
			m_ViewPoints.Insert(index, pt);
			m_ModelPoints.Insert(index, ToModel(pt));
		}

		/// <summary>
		/// Unlike AddModel, this leaves the view point unchanged when mapping is off.
		/// </summary>
		public void SetModel(int index, PointF pt)
		{
			m_ModelPoints[index] = pt;
			if (CanMap)
				m_ViewPoints[index] = m_Mapper.Model2View(pt);
		}

		public void SetView(int index, PointF pt)
		{
			m_ViewPoints[index] = pt;
			if (CanMap)
				m_ModelPoints[index] = m_Mapper.View2Model(pt);
		}

		public PointF GetView(int index)
		{
			return (PointF)m_ViewPoints[index];
		}

		public void RemoveAt(int index)
		{
			m_ModelPoints.RemoveAt(index);
			m_ViewPoints.RemoveAt(index);
		}

		public void Clear()
		{
			m_ModelPoints.Clear();
			m_ViewPoints.Clear();
		}

		public void Reverse()
		{
			m_ModelPoints.Reverse();
			m_ViewPoints.Reverse();
		}

		/// <summary>
		/// Moves both sides by their own deltas without the mapper, so the caller supplies matching
		/// model and view offsets.
		/// </summary>
		public void Translate(NMVTranslateInfo info)
		{
			for (int i = 0; i < m_ModelPoints.Count; i++)
			{
				PointF model = (PointF)m_ModelPoints[i];
				m_ModelPoints[i] = new PointF(model.X + info.m_dx, model.Y + info.m_dy);
				PointF view = (PointF)m_ViewPoints[i];
				m_ViewPoints[i] = new PointF(view.X + info.m_dxView, view.Y + info.m_dyView);
			}
		}

		/// <summary>
		/// Does nothing when mapping is off; otherwise rebuilds every model point from its view
		/// point, so both lists must have equal length.
		/// </summary>
		public override void UpdateModelFromView()
		{
			if (!CanMap)
				return;
			for (int i = 0; i < m_ViewPoints.Count; i++)
				m_ModelPoints[i] = m_Mapper.View2Model((PointF)m_ViewPoints[i]);
		}

		public override void UpdateViewFromModel()
		{
			if (!CanMap)
				return;
			for (int i = 0; i < m_ModelPoints.Count; i++)
				m_ViewPoints[i] = m_Mapper.Model2View((PointF)m_ModelPoints[i]);
		}

		public override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			// Points are boxed in the ArrayList, so each is copied out, converted through ref and
			// stored back; only model points are converted here.
			for (int i = 0; i < m_ModelPoints.Count; i++)
			{
				PointF pt = (PointF)m_ModelPoints[i];
				conv.ConvertPoint(ref pt);
				m_ModelPoints[i] = pt;
			}
			base.OnMeasurementUnitChanged(conv);
		}
	}
}
