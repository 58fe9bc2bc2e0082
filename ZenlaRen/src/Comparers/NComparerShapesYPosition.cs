using System.Collections;
using ZenlaRen.Diagram;

namespace ZenlaRen.Comparers
{
	/// <summary>
	/// Defines an IComparator for the NodeOrganizer algorithm.
	/// </summary>
	internal class NComparerShapesYPosition : IComparer
	{

		#region IComparer Members

		/// <summary>
		/// Orders nodes by top edge, then by left edge. Equal positions return 0.
		/// </summary>
		public int Compare(object x, object y)
		{
			System.Drawing.RectangleF rect1 = ((NNode)x).GetBounds();
			System.Drawing.RectangleF rect2 = ((NNode)y).GetBounds();
			
			if (rect1.Y > rect2.Y)
				return 1;

			if (rect1.Y < rect2.Y)
				return -1;

			if (rect1.Y == rect2.Y)
			{
				if (rect1.X < rect2.X)
					return -1;
				if (rect1.X > rect2.X)
					return 1;
			}
			return 0;
		}

		#endregion
	}
}
