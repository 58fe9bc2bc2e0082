/*
 * Data types for a grid used in link routing: cell indices, cells with pass and turn flags, and
 * tagged grid-line coordinates kept in a sortable list. NBypassGridLineCollection holds lines of
 * various BPGridLine kinds, sorts them with a dedicated comparer, and lets callers find where a
 * kind sits and read its coordinate value.
 */
using System;
using System.Drawing;
using System.Collections;
using ZenlaRen.Diagram;
using ZenlaRen.Diagram.WinForm;
using ZenlaRen.Diagram.Links;

namespace ZenlaRen.Diagram.Links
{
    internal class NBypassGridCellIndex:ICloneable
    {
        public int m_nX;
        public int m_nY;

        public NBypassGridCellIndex(int x, int y):base()
        {
            m_nX = x;
            m_nY = y;
        }
        /// <summary>
        /// Compares both coordinates, but only when called with an NBypassGridCellIndex;
        /// object.Equals is not overridden, so ArrayList lookups and hashing still compare
        /// references.
        /// </summary>
        public bool Equals(NBypassGridCellIndex index)
        {
            return (m_nX == index.m_nX && m_nY == index.m_nY);
        }
        public object Clone()
        {
            return new NBypassGridCellIndex(m_nX, m_nY);
        }
    }
    
    internal class NBypassGridCell
	{
		public PointF m_pt;
        public bool m_bCanPass;
        public bool m_bCanChangeDir;
		/// <summary>
		/// A new cell allows passing and changing direction by default.
		/// </summary>
		public NBypassGridCell(float x, float y):base()
		{
			m_pt = new PointF(x,y);
            m_bCanPass = true;
            m_bCanChangeDir = true;
		}

        public bool CanPass
        {
            get
            {
                return m_bCanPass;
            }
            set
            {
                m_bCanPass = value;
            }
        }
        public bool CanChangeDir
        {
            get
            {
                return m_bCanChangeDir;
            }
            set
            {
                m_bCanChangeDir = value;
            }
        }
	}

    internal class NBypassGridLine
    {
        public float m_fValue;
        public BPGridLine m_GridLine;

        public NBypassGridLine(float fValue, BPGridLine gridLine):base()
        {
            m_fValue = fValue;
            m_GridLine = gridLine;
        }
        /// <summary>
        /// True for either axis of the CenterX and CenterY kinds; the b1 and b2 checks below work
        /// the same way for their own kinds.
        /// </summary>
        public bool IsGridCenter()
        {
            return (m_GridLine == BPGridLine.CenterX || m_GridLine == BPGridLine.CenterY);
        }
        public bool IsB1Center()
        {
            return (m_GridLine == BPGridLine.b1CenterX || m_GridLine == BPGridLine.b1CenterY);
        }
        public bool IsB2Center()
        {
            return (m_GridLine == BPGridLine.b2CenterX || m_GridLine == BPGridLine.b2CenterY);
        }
    }
    internal class NBypassGridLineCollection: ArrayList
    {
        public NBypassGridLineCollection():base()
        {
        }
        public void AddLine(float fValue, BPGridLine gridLine)
        {
            this.Add(new NBypassGridLine(fValue, gridLine));
        }
        /// <summary>
        /// Replaces the parameterless ArrayList sort, so a plain Sort() orders lines by
        /// NBypassGridLineComparer; the other Sort overloads are unaffected.
        /// </summary>
        public override void Sort()
        {
            Comparers.NBypassGridLineComparer comparer = new Comparers.NBypassGridLineComparer();
            base.Sort(comparer);
        }
        /// <summary>
        /// Linear search that returns the first line of that kind, or -1 if there is none; passing
        /// that -1 on to GetValue makes the ArrayList indexer throw.
        /// </summary>
        public int FindIndex(BPGridLine gridLine)
        {
            int index = -1;
            for (int i = 0; i < Count; i ++)
            {
                if (((NBypassGridLine)this[i]).m_GridLine == gridLine)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        public float GetValue(int index)
        {
            return ((NBypassGridLine)this[index]).m_fValue;
        }
    }
}
