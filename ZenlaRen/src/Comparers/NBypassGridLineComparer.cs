/*
 * Sorts bypass grid lines by ascending m_fValue. When two lines have the same value, role breaks
 * the tie: a B1 center line comes before a grid center line, and a grid center line comes before a
 * B2 center line. Any other equal pair, including two lines with the same role, compares as 0.
 */
using System.Collections;
using ZenlaRen.Diagram.Links;

namespace ZenlaRen.Comparers
{
	/// <summary>
	/// Defines a bypass grid line specific comparer.
	/// </summary>
	internal class NBypassGridLineComparer :IComparer
	{
	    #region IComparer Members
        public int Compare(object o1, object o2)
		{
			// Passing anything that is not an NBypassGridLine throws InvalidCastException here.
			NBypassGridLine grLine1 = (NBypassGridLine)o1;
			NBypassGridLine grLine2 = (NBypassGridLine)o2;

			if(grLine1.m_fValue > grLine2.m_fValue)
				return 1;

			if(grLine1.m_fValue < grLine2.m_fValue)
				return -1;

			else
			{
				if(grLine1.IsGridCenter())
				{
					if(grLine2.IsB1Center())
						return 1;
					if(grLine2.IsB2Center())
						return -1;
				}

				if(grLine2.IsGridCenter())
				{
					if(grLine1.IsB1Center())
						return -1;
					if(grLine1.IsB2Center())
						return 1;
				}

				if(grLine1.IsB1Center() && grLine2.IsB2Center())
					return -1;

				if(grLine1.IsB2Center() && grLine2.IsB1Center())
					return 1;
			}
			return 0;
		}
    #endregion
    }
}
