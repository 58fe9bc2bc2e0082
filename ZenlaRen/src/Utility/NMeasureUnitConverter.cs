using System;
using System.Collections;
using System.Drawing;

namespace ZenlaRen.Utility
{
	/// <summary>
	/// Converts values between measurement units: value_in_to = value_in_from * scale. Pixel sizes
	/// follow the resolution taken from a Graphics (96 dpi until initialised). A current from/to pair
	/// set with SetConvertion drives ConvertPoint/Size/Rect and GetScaleX/Y(); StoreConvertion and
	/// RestoreConvertion save and bring back that pair (nested calls stack).
	/// </summary>
	public class NMeasureUnitConverter
	{
		float m_fDpiX = 96f;
		float m_fDpiY = 96f;
		MeasurementUnit m_MeasureFrom = MeasurementUnit.Pixel;
		MeasurementUnit m_MeasureTo = MeasurementUnit.Pixel;
		Stack m_StoredConvertions = new Stack();

		public NMeasureUnitConverter()
		{
		}

		public void InitFromGraphics(Graphics g)
		{
			m_fDpiX = g.DpiX;
			m_fDpiY = g.DpiY;
		}

		public float DpiX
		{
			get { return m_fDpiX; }
			set { m_fDpiX = value; }
		}

		public float DpiY
		{
			get { return m_fDpiY; }
			set { m_fDpiY = value; }
		}

		public MeasurementUnit MeasureTo
		{
			get { return m_MeasureTo; }
		}

		public void SetConvertion(MeasurementUnit from, MeasurementUnit to)
		{
			m_MeasureFrom = from;
			m_MeasureTo = to;
		}

		public void StoreConvertion()
		{
			m_StoredConvertions.Push(new MeasurementUnit[] { m_MeasureFrom, m_MeasureTo });
		}

		public void RestoreConvertion()
		{
			if (m_StoredConvertions.Count == 0)
				return;
			MeasurementUnit[] pair = (MeasurementUnit[])m_StoredConvertions.Pop();
			m_MeasureFrom = pair[0];
			m_MeasureTo = pair[1];
		}

		/// <summary>Size of one unit in inches along an axis with the given resolution.</summary>
		static float UnitInInches(MeasurementUnit unit, float dpi)
		{
			switch (unit)
			{
				case MeasurementUnit.Point: return 1f / 72f;
				case MeasurementUnit.Inch: return 1f;
				case MeasurementUnit.Millimeter: return 1f / 25.4f;
				case MeasurementUnit.Centimeter: return 1f / 2.54f;
				// Callers scale printer hundredths by 100 themselves (PaperWidth, margins, print page), so the scale is that of an inch
				case MeasurementUnit.HundredsOfAnInch: return 1f;
				case MeasurementUnit.Twip: return 1f / 1440f;
				case MeasurementUnit.Display:
				case MeasurementUnit.DiagramUnit: return 1f / 96f;
				default: return 1f / dpi;	// Pixel, Unspecified
			}
		}

		public float GetScaleX(MeasurementUnit from, MeasurementUnit to)
		{
			return UnitInInches(from, m_fDpiX) / UnitInInches(to, m_fDpiX);
		}

		public float GetScaleY(MeasurementUnit from, MeasurementUnit to)
		{
			return UnitInInches(from, m_fDpiY) / UnitInInches(to, m_fDpiY);
		}

		public float GetScaleX()
		{
			return GetScaleX(m_MeasureFrom, m_MeasureTo);
		}

		public float GetScaleY()
		{
			return GetScaleY(m_MeasureFrom, m_MeasureTo);
		}

		/// <summary>Pixels per unit on each axis.</summary>
		public void GetScalingToPixels(MeasurementUnit unit, ref float fScaleX, ref float fScaleY)
		{
			fScaleX = GetScaleX(unit, MeasurementUnit.Pixel);
			fScaleY = GetScaleY(unit, MeasurementUnit.Pixel);
		}

		public float ConvertX(MeasurementUnit from, MeasurementUnit to, float value)
		{
			return value * GetScaleX(from, to);
		}

		public float ConvertY(MeasurementUnit from, MeasurementUnit to, float value)
		{
			return value * GetScaleY(from, to);
		}

		public void ConvertPoint(ref PointF pt)
		{
			pt = new PointF(pt.X * GetScaleX(), pt.Y * GetScaleY());
		}

		public void ConvertSize(ref SizeF size)
		{
			size = new SizeF(size.Width * GetScaleX(), size.Height * GetScaleY());
		}

		public void ConvertRect(ref RectangleF rect)
		{
			float sx = GetScaleX();
			float sy = GetScaleY();
			rect = new RectangleF(rect.X * sx, rect.Y * sy, rect.Width * sx, rect.Height * sy);
		}
	}
}
