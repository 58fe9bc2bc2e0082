using System.Collections;
using ZenlaRen.Diagram;

namespace ZenlaRen.Comparers
{
	/// <summary>
	/// Defines an IComparator for the NodeOrganizer algorithm
	/// </summary>
	internal class NComparerShapesXPosition : IComparer
	{

		#region IComparer Members

		/// <summary>
		/// Orders nodes by left edge, then by top edge.
		/// </summary>
		public int Compare(object x, object y)
		{
			System.Drawing.RectangleF rect1 = ((NNode)x).GetBounds();
			System.Drawing.RectangleF rect2 = ((NNode)y).GetBounds();
			
			if (rect1.X > rect2.X)
				return 1;

			if (rect1.X < rect2.X)
				return -1;

			// At equal X, equal Y falls through and returns 0, so Compare(a, a) is 0. For NaN
			// coordinates every test fails and 0 is returned.
			if (rect1.X == rect2.X)
			{
				if (rect1.Y < rect2.Y)
					return -1;
				else if (rect1.Y > rect2.Y)
					return 1;
			}
			return 0;
		}

		#endregion
	}
}
