/*
 * Computes eight detour points around a point or a rectangle, pushed outward by a margin that
 * NBypasserInfo holds either as fixed distances or as percentages of the rectangle's size. Callers
 * set the obstacle with BypassPoint or BypassRect, which fill m_arrBypassPoints and the cached
 * centre. The side and point getters then read those cached values, so they reflect only the most
 * recent set call. NBypasserInfo defaults to Fixed mode, with 20-unit fixed margins and 50 percent
 * relative margins.
 */
using System.Drawing;

namespace ZenlaRen.Diagram.Links
{
	internal class NBypasserInfo
	{
		/// <summary>
		/// Selects which pair of margins BypassRect uses; BypassPoint ignores it.
		/// </summary>
		public BPMode		m_Mode;
		public float		m_fFixedX;
		public float		m_fFixedY;
		/// <summary>
		/// Percent values are divided by 100 before use, so 50 means half the rectangle's width or
		/// height added on each side.
		/// </summary>
		public float		m_fPercentX;
		public float		m_fPercentY;

		public NBypasserInfo()
		{
			m_fFixedX		= 20;
			m_fFixedY		= 20;
			m_fPercentX		= 50;
			m_fPercentY		= 50;
			m_Mode			= BPMode.Fixed;
		}
	}

	internal class NBypasser
	{
		/// <summary>
		/// Replaceable through BypassInfo, but a new value takes effect only at the next
		/// BypassPoint or BypassRect call, because the points are cached.
		/// </summary>
		private NBypasserInfo	m_Info;

		internal BPType			m_Type;
		/// <summary>
		/// Eight slots indexed by the integer value of BPPoint, filled by InitBypassPoints going
		/// around from TopLeft.
		/// </summary>
		internal PointF[]		m_arrBypassPoints;
		internal RectangleF		m_rcInner;
		internal float			m_fXCenter;
		internal float			m_fYCenter;

		public NBypasser()
		{
			 m_arrBypassPoints	= new PointF[8];
			 m_Info				= new NBypasserInfo();
		}

		//========================================================================
		internal NBypasserInfo BypassInfo
		{
			get{ return m_Info; }
			set{ m_Info = value; }
		}

		internal RectangleF InnerRect
		{
			get{ return m_rcInner; }
		}
		internal float XCenter
		{
			get{ return m_fXCenter; }
		}
		internal float YCenter
		{
			get{ return m_fYCenter; }
		}

		//========================================================================
		// set paramaters
		public void BypassPoint( PointF pt )
		{
			// A point is treated as a zero-size rectangle and always gets fixed margins, since a
			// relative margin of a zero size would be zero. With the defaults, point 10,10 gives
			// corners from -10,-10 to 30,30.
			m_Type		= BPType.Point;
			m_rcInner	= new RectangleF( pt.X, pt.Y, 0, 0 );

			InitFixedBypassPoints();
		}

		public void BypassRect( RectangleF rect )
		{
			m_Type		= BPType.Rect;
			m_rcInner	= rect;

			switch( m_Info.m_Mode )
			{
				case BPMode.Fixed:		InitFixedBypassPoints();	break;
				case BPMode.Relative:	InitRelativeBypassPoints();	break;
			}
		}

		//========================================================================
		// get parameters
		public float GetFarXSide( float fXCenter )
		{
			// The far side is the edge facing away from fXCenter. For example, with an own centre
			// of 50 and fXCenter 200, the far side is the left X and the near side is the right X.
			// Equal centres take this first branch.
			if( m_fXCenter <= fXCenter )
			{
				return GetPoint(BPPoint.TopLeft).X;
			}
			else
			{
				return GetPoint(BPPoint.RightBottom).X;
			}
		}

		public float GetNearXSide( float fXCenter )
		{
			if( m_fXCenter <= fXCenter )
			{
				return GetPoint(BPPoint.RightBottom).X;
			}
			else
			{
				return GetPoint(BPPoint.TopLeft).X;
			}
		}

		public float GetFarYSide( float fYCenter )
		{
			if( m_fYCenter <= fYCenter )
			{
				return GetPoint(BPPoint.TopLeft).Y;
			}
			else
			{
				return GetPoint(BPPoint.RightBottom).Y;
			}
		}

		public float GetNearYSide( float fYCenter )
		{
			if( m_fYCenter <= fYCenter )
			{
				return GetPoint(BPPoint.RightBottom).Y;
			}
			else
			{
				return GetPoint(BPPoint.TopLeft).Y;
			}
		}

		public float GetSide( BPSide side )
		{
			switch( side )
			{
				case BPSide.Left	:	return GetPoint(BPPoint.TopLeft).X;
				case BPSide.Top		:	return GetPoint(BPPoint.TopLeft).Y;
				case BPSide.Right	:	return GetPoint(BPPoint.RightBottom).X;
				case BPSide.Bottom	:	return GetPoint(BPPoint.RightBottom).Y;
			}

			// Any BPSide value other than the four handled yields 0.
			return 0;
		}

		internal PointF GetPoint(BPPoint point)
		{
			// The enum is cast straight to an index, so each BPPoint value must lie in 0..7.
			return m_arrBypassPoints[ (int)point ];
		}

		internal void SetPoint(BPPoint point, PointF pt)
		{
			m_arrBypassPoints[ (int)point ]	= pt;
		}

		//========================================================================
		internal void InitFixedBypassPoints()
		{
			// With the default 20 margins, a rect at X 0 with width 100 gives left -20, right 120
			// and centre 50.
			float fLeft		= m_rcInner.Left - m_Info.m_fFixedX;
			float fRight	= m_rcInner.Right + m_Info.m_fFixedX;
			float fTop		= m_rcInner.Top  - m_Info.m_fFixedY;
			float fBottom	= m_rcInner.Bottom + m_Info.m_fFixedY;
			float fXCenter	= m_rcInner.X + m_rcInner.Width / 2;
			float fYCenter	= m_rcInner.Y + m_rcInner.Height / 2;

			InitBypassPoints( fLeft, fRight, fTop, fBottom, fXCenter, fYCenter );
		}

		internal void InitRelativeBypassPoints()
		{
			// The margin scales with the rect: width 100 at 50 percent gives fDx 50, so left is
			// Left - 50 and right is Right + 50.
			float fDx		= m_Info.m_fPercentX / 100 * m_rcInner.Width;
			float fDy		= m_Info.m_fPercentY / 100 * m_rcInner.Height;
			float fLeft		= m_rcInner.Left - fDx;
			float fRight	= m_rcInner.Right + fDx;
			float fTop		= m_rcInner.Top - fDy;
			float fBottom	= m_rcInner.Bottom + fDy;
			float fXCenter	= m_rcInner.X + m_rcInner.Width / 2;
			float fYCenter	= m_rcInner.Y + m_rcInner.Height / 2;

			InitBypassPoints( fLeft, fRight, fTop, fBottom, fXCenter, fYCenter );
		}

		internal void InitBypassPoints( float left, float right, float top, float bottom, float xcenter, float ycenter )
		{
			SetPoint( BPPoint.TopLeft,			new PointF( left, top ) );
			SetPoint( BPPoint.TopCenter,		new PointF( xcenter, top ) );
			SetPoint( BPPoint.TopRight,			new PointF( right, top ) );
			SetPoint( BPPoint.RightCenter,		new PointF( right, ycenter ) );
			SetPoint( BPPoint.RightBottom,		new PointF( right, bottom ) );
			SetPoint( BPPoint.BottomCenter,		new PointF( xcenter, bottom ) );
			SetPoint( BPPoint.BottomLeft,		new PointF( left, bottom ) );
			SetPoint( BPPoint.LeftCenter,		new PointF( left, ycenter ) );

			// These cached centres are what the near and far side getters compare against.
			m_fXCenter	= xcenter;
			m_fYCenter	= ycenter;
		}
	}
}
