/*
 * Holds the settings for one layout pass and maps geometry between a top-to-bottom working frame
 * and the chosen orientation. The two vertical orientations pass rectangles, sizes and points
 * through unchanged. The other orientations swap width with height and X with Y, so layout code
 * can work as if it ran top to bottom. The offset helpers turn the parent alignment and origin
 * settings into shifts along the cross axis, one for a parent and one for its row of children.
 */
using System.Drawing;
using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Format
{
	internal class NLayoutContext
	{
		// layout settings
		internal LayoutOrientation m_Orientation;
		internal ParentOrigin m_ParentOrigin;
		internal ParentAlign m_ParentAlign;
		internal ParentSize m_ParentSize;
		internal bool m_bIsMinCoverage;

		// Construction
		public NLayoutContext()
		{
			// init defaults
			m_Orientation = LayoutOrientation.TopToBottom;
			m_ParentOrigin = ParentOrigin.Center;
			m_ParentAlign = ParentAlign.Center;
			m_ParentSize = ParentSize.Default;
			m_bIsMinCoverage = true;
		}

		//----------------------------------------------------------------------

		// GetTransformRect - rect transformation based on orientation
		public NGRectangle GetTransformRect(NGRectangle rect)
		{
			switch(m_Orientation)
			{
				case LayoutOrientation.TopToBottom:
				case LayoutOrientation.BottomToTop:
				{
					return rect;
				}
			}

			// Only orientations other than the two vertical ones reach here. The location is kept
			// as is while width and height trade places, so a 30 by 10 rectangle at (5, 8) becomes
			// 10 by 30 at (5, 8).
			NGRectangle rectTransformed = new NGRectangle();
			rectTransformed.RectF = new RectangleF(rect.RectF.Location, SizeF.Empty);
			rectTransformed.Width = rect.RectF.Height;
			rectTransformed.Height = rect.RectF.Width;

			return rectTransformed;
		}

		//----------------------------------------------------------------------

		// GetTransformSize - size transformation based on orientation
		public SizeF GetTransformSize(SizeF size)
		{
			switch(m_Orientation)
			{
				case LayoutOrientation.TopToBottom:
				case LayoutOrientation.BottomToTop:
				{
					return size;
				}
			}

			SizeF transformSize = new SizeF();
			transformSize.Width = size.Height;
			transformSize.Height = size.Width;

			return transformSize;
		}

		//----------------------------------------------------------------------

		// GetTransformPoint - point transformation based on orientation
		public PointF GetTransformPoint(PointF pt)
		{
			switch(m_Orientation)
			{
				case LayoutOrientation.TopToBottom:
				case LayoutOrientation.BottomToTop:
				{
					return pt;
				}
			}

			// The axes swap, so (3, 7) comes back as (7, 3), and applying the transform twice
			// restores the original point.
			return new PointF(pt.Y, pt.X);
		}

		//----------------------------------------------------------------------

		// GetTransformHeight - calculate height for reversed orientations
		public float GetTransformHeight(float topHeight, float YSpacing, float totalHeight)
		{
			switch(m_Orientation)
			{
				// The two reversed orientations place the value past the full extent: topHeight
				// 10, YSpacing 5 and totalHeight 100 give 115. The forward orientations return
				// topHeight untouched.
				case LayoutOrientation.BottomToTop:
				case LayoutOrientation.RightToLeft:
				{
					return totalHeight + YSpacing + topHeight;
				}
			}

			return topHeight;
		}

		//----------------------------------------------------------------------

		// IsVertical
		public bool IsVertical()
		{
			if(m_Orientation == LayoutOrientation.TopToBottom ||
				m_Orientation == LayoutOrientation.BottomToTop)
			{
				return true;
			}

			return false;
		}

		//----------------------------------------------------------------------

		// IsLeftToRightOrTopToButtom
		public bool IsLeftToRightOrTopToButtom()
		{
			// True for the two forward directions, the ones for which GetTransformHeight returns
			// topHeight unchanged.
			if(m_Orientation == LayoutOrientation.LeftToRight ||
				m_Orientation == LayoutOrientation.TopToBottom)
			{
				return true;
			}

			return false;
		}

		//----------------------------------------------------------------------

		// CalculateTransformParentOffset
		public float CalculateTransformParentOffset(float accumOffset, float boundsWidth,
													float childrenWidth, SizeF spacing)
		{
			float parentAlignOffset = 0, parentOriginOffset = 0;

			// Alignment shifts by half the bounds width. Center, or any value other than Left and
			// Right, leaves the shift at 0.
			switch(m_ParentAlign)
			{
				case ParentAlign.Left:
				{
					parentAlignOffset = -boundsWidth/2;
					break;
				}
				case ParentAlign.Right:
				{
					parentAlignOffset = boundsWidth/2;
					break;
				}
			}

			// With boundsWidth 40, childrenWidth 100 and spacing.Width 10, Left gives -30, Center
			// gives 30 and Right gives 90. That value is added to accumOffset together with the
			// alignment shift.
			switch(m_ParentOrigin)
			{
				case ParentOrigin.Left:
				{
					parentOriginOffset = -boundsWidth/2 - spacing.Width;
					break;
				}
				case ParentOrigin.Center:
				{
					parentOriginOffset = (childrenWidth - boundsWidth)/2;
					break;
				}
				case ParentOrigin.Right:
				{
					parentOriginOffset = childrenWidth - boundsWidth/2 + spacing.Width;
					break;
				}
			}

			return accumOffset + parentAlignOffset + parentOriginOffset;
		}

		//----------------------------------------------------------------------

		// CalculateTransformChildrenOffset
		public float CalculateTransformChildrenOffset(float boundsWidth, float childrenWidth)
		{
			// The alignment shifts carry the opposite sign to those in
			// CalculateTransformParentOffset, and neither spacing nor an accumulated offset enters
			// this result.
			float parentAlignOffset = 0, parentOriginOffset = 0;

			switch(m_ParentAlign)
			{
				case ParentAlign.Left:
				{
					parentAlignOffset = boundsWidth/2;
					break;
				}
				case ParentAlign.Right:
				{
					parentAlignOffset = -boundsWidth/2;
					break;
				}
			}

			// With boundsWidth 40 and childrenWidth 100, Left gives 20, Center gives -30 and Right
			// gives -80. Under Center alignment and Center origin, -30 is the exact negative of
			// the parent's 30 from the other method.
			switch(m_ParentOrigin)
			{
				case ParentOrigin.Left:
				{
					parentOriginOffset = boundsWidth/2;
					break;
				}
				case ParentOrigin.Center:
				{
					parentOriginOffset = (boundsWidth - childrenWidth)/2;
					break;
				}
				case ParentOrigin.Right:
				{
					parentOriginOffset = boundsWidth/2 - childrenWidth;
					break;
				}
			}

			return parentAlignOffset + parentOriginOffset;
		}
	}
}
