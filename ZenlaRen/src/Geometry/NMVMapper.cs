/*
 * Converts between model coordinates and view coordinates using one scale-and-offset matrix and
 * its inverse. UpdateMapper must be called first: it stores both rectangles, computes the per-axis
 * scale and builds both matrices, and every conversion reads them.
 */
namespace ZenlaRen.Geometry
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	using ZenlaRen.Utility;

	public class NMVMapper
	{
	#region Data
		//
		// Graph coordinates to view window
		//
		internal RectangleF m_rcModel;
		internal RectangleF m_rcView;
		internal Matrix m_M2V;
		internal Matrix m_V2M;
		internal float m_fScaleX;
		internal float m_fScaleY;
		/// <summary>
		/// A one-element buffer for TransformPoints, shared by every instance.
		/// </summary>
		static PointF[] s_Point = new PointF[]{new PointF(0,0)};
	#endregion
	#region Constructors
		static NMVMapper()
		{

			s_Point[0] = new PointF(0,0);
		}

		public NMVMapper()
		{
			m_M2V = new Matrix();
			m_V2M = new Matrix();

			m_rcModel = new System.Drawing.RectangleF(0,0,0,0);
			m_rcView = new System.Drawing.RectangleF(0,0,0,0);
		}
	#endregion
	#region Methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateMapper(System.Drawing.RectangleF rcModel, System.Drawing.RectangleF rcView)
		{
			m_rcModel = new RectangleF(rcModel.Location, rcModel.Size);
			m_rcView = new RectangleF(rcView.Location, rcView.Size);

			m_M2V.Reset();
			m_V2M.Reset();

			// scaling factors
			m_fScaleX = m_rcView.Width / m_rcModel.Width;
			m_fScaleY = m_rcView.Height / m_rcModel.Height;

			// scaling+translation
			
			m_M2V.Translate(m_rcView.X, m_rcView.Y);
			m_M2V.Scale(m_fScaleX, m_fScaleY);
			m_M2V.Translate(-m_rcModel.X, -m_rcModel.Y);
			// The inverse is taken from a clone, so the forward matrix stays unchanged.
			m_V2M = m_M2V.Clone();
			m_V2M.Invert();			
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public float GetMaxScaleFactor(ZenlaRen.Utility.NMeasureUnitConverter conv,
			ZenlaRen.Utility.MeasurementUnit curMU)
		{
			float fRef = conv.GetScaleX(curMU, MeasurementUnit.Unspecified);
			float fRef_y = conv.GetScaleY(curMU, MeasurementUnit.Unspecified);
			// Divides each scale by the converter's factor for the current unit and multiplies by
			// DPI over 96, then returns the larger axis.
			float fSx = (this.m_fScaleX / fRef) * (conv.DpiX / 96f);
			float fSy = (this.m_fScaleY / fRef_y) * (conv.DpiY / 96f); 
			return Math.Max(fSx, fSy);
		}

		public PointF Model2View(PointF ptModel)
		{
			s_Point[0] = ptModel;
			m_M2V.TransformPoints(s_Point);
			return s_Point[0];
		}
		public SizeF Model2View(SizeF sizeModel)
		{
			// Sizes are only scaled; the origin offset does not apply to them.
			return new SizeF(sizeModel.Width * m_fScaleX, sizeModel.Height * m_fScaleY);
		}

		public RectangleF Model2View(RectangleF rcModel)
		{
			RectangleF rcView = new
				RectangleF(Model2View(rcModel.Location), Model2View(rcModel.Size));
			return rcView;
		}
		public float Model2ViewX(float x)
		{
			// The Y left in the buffer does not matter: the matrix has no rotation or shear, so
			// output X depends only on input X.
			s_Point[0].X = x;
			PointF pt = Model2View(s_Point[0]);
			return pt.X;
		}

		public float Model2ViewY(float y)
		{
			s_Point[0].Y = y;
			PointF pt = Model2View(s_Point[0]);
			return pt.Y;
		}

		public PointF View2Model(PointF ptView)
		{
			s_Point[0] = ptView;
			m_V2M.TransformPoints(s_Point);
			return s_Point[0];
		}

		public SizeF View2Model(SizeF sizeView)
		{
			return new SizeF(sizeView.Width / m_fScaleX, sizeView.Height / m_fScaleY);
		}

		public RectangleF View2Model(RectangleF rcView)
		{
			return new RectangleF(this.View2Model(rcView.Location), 
				View2Model(rcView.Size));
		}
		public float View2ModelX(float x)
		{
			s_Point[0].X = x;
			PointF pt = View2Model(s_Point[0]);
			return pt.X;
		}

		/// <summary>
		/// Despite the name, this converts only a Y coordinate; the leftover X in the buffer does
		/// not affect it.
		/// </summary>
		public float View2Model(float y)
		{
			s_Point[0].Y = y;
			PointF pt = View2Model(s_Point[0]);
			return pt.Y;
		}
	#endregion // methods
	}
}
