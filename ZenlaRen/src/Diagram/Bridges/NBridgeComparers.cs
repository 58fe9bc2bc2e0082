/*
 * Four comparers for the non-generic IComparer, each ordering NBridge objects by one coordinate of
 * m_IntersectionPoint, ascending or descending on X or on Y. Each casts both arguments to NBridge,
 * so a sort with any other element type throws InvalidCastException.
 */
using System.Collections;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using ZenlaRen.Utility;
using ZenlaRen.History;
using ZenlaRen.Standard;
using ZenlaRen.Geometry;
using ZenlaRen.Graphics2D;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram.Bridges
{
	/*****************************  NBridgeIncreaseX  ****************************/
	internal class NBridgeIncreaseX : IComparer
	{
		/// <summary/>
		public int Compare(object x, object y)
		{
			// Ascending X: the bridge with the smaller X goes first; for example, X values 5 and 9
			// give -1.
			if (((NBridge)x).m_IntersectionPoint.X < ((NBridge)y).m_IntersectionPoint.X)
				return -1 ;

			if (((NBridge)x).m_IntersectionPoint.X > ((NBridge)y).m_IntersectionPoint.X)
				return 1 ;

			// Equal coordinates give 0, so the other coordinate never breaks a tie.
			return 0 ;
		}
	}
	/*****************************  NBridgeDecreaseX  ****************************/
	internal class NBridgeDecreaseX : IComparer
	{
		/// <summary/>
		public int Compare(object x, object y)
		{
			// The tests are the reverse of NBridgeIncreaseX: the larger X goes first, so 9 against
			// 5 gives -1.
			if (((NBridge)x).m_IntersectionPoint.X > ((NBridge)y).m_IntersectionPoint.X)
				return -1 ;

			if (((NBridge)x).m_IntersectionPoint.X < ((NBridge)y).m_IntersectionPoint.X)
				return 1 ;

			return 0 ;
		}
	}

	/*****************************  NBridgeIncreaseY  ****************************/
	internal class NBridgeIncreaseY : IComparer
	{
		/// <summary/>
		public int Compare(object x, object y)
		{
			// Ascending Y, the same as NBridgeIncreaseX but reading the Y coordinate.
			if (((NBridge)x).m_IntersectionPoint.Y < ((NBridge)y).m_IntersectionPoint.Y)
				return -1 ;

			if (((NBridge)x).m_IntersectionPoint.Y > ((NBridge)y).m_IntersectionPoint.Y)
				return 1 ;

			return 0 ;
		}
	}
	/*****************************  NBridgeDecreaseY  ****************************/
	internal class NBridgeDecreaseY : IComparer
	{
		/// <summary/>
		public int Compare(object x, object y)
		{
			// Descending Y: the larger Y goes first. Equal Y values return 0.
			if (((NBridge)x).m_IntersectionPoint.Y > ((NBridge)y).m_IntersectionPoint.Y)
				return -1 ;

			if (((NBridge)x).m_IntersectionPoint.Y < ((NBridge)y).m_IntersectionPoint.Y)
				return 1 ;

			return 0 ;
		}
	}
}
