/*
 * Collects requests to rebuild line-link bridges, keyed by link z-order, and serves them in one
 * pass. Callers mark what changed with UpdateTotal, UpdateBefore, UpdateAfter or UpdateRange.
 * RecreateBridges then walks the document's links and rebuilds the bridges of each line link that
 * any pending request covers. When a link's bridges change, its dirty rectangle is queued for
 * repaint, and afterwards all requests are cleared. UpdateBackpointers must have set the document
 * before RecreateBridges runs with a request pending.
 */
using System;
using System.ComponentModel;
using System.Collections;
using ZenlaRen.Utility;
using System.Runtime.CompilerServices;
using ZenlaRen.Diagram.Links;
using ZenlaRen.GraphicsCore;

namespace ZenlaRen.Diagram.Bridges
{
	internal class NBridgeController : INRebindable
	{
		[NonSerializedAttribute()]
		internal bool				m_bTotalValid;
		[NonSerializedAttribute()]
		internal bool				m_bBeforeValid;
		[NonSerializedAttribute()]
		internal int				m_nBeforeIndex;
		[NonSerializedAttribute()]
		internal bool				m_bAfterValid;
		[NonSerializedAttribute()]
		internal int				m_nAfterIndex;
		[NonSerializedAttribute()]
		internal bool				m_bRangeValid;
		/// <summary>
		/// m_arrFrom and m_arrTo are parallel lists, where entry i of each bounds one inclusive
		/// z-order range added by UpdateRange.
		/// </summary>
		[NonSerializedAttribute()]
		internal ArrayList			m_arrFrom;
		[NonSerializedAttribute()]
		internal ArrayList			m_arrTo;

		[NonSerializedAttribute()]
		internal INRebindableParent m_Parent;	// weak references support

		// cache frequently used object - the emerging doc
		[NonSerializedAttribute()]
		internal NDocument		m_Document;

		public NBridgeController()
		{
			m_arrFrom = new ArrayList();
			m_arrTo = new ArrayList();

			// initialize
			ResetUpdates();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;

			// document reference - frequently used
			m_Document = (NDocument)m_Parent.ConvertTo(typeof(NDocument));
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void ClearBackpointers()
		{
			m_Parent = null;

			// broken link to the parent's doc - will have real ones after next table
			m_Document = null;
		}

		/// <summary>
		/// Rebuilds the two range lists, which are marked non-serialized, so UpdateRange and
		/// ResetUpdates have lists to work on.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void CreateNonSerializedObjects()
		{
			m_arrFrom = new ArrayList();
			m_arrTo = new ArrayList();
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual INRebindableParent GetParent()
		{
			return m_Parent;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public virtual void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		public void RecreateBridges()
		{
			// nothing to do
			if (!m_bTotalValid && !m_bBeforeValid && !m_bAfterValid && !m_bRangeValid)
				return;

			bool			bIsValid = false;
			int				nIndex;
			NLineLink		pLink;

			// total
			foreach (NLink link in m_Document.m_arrLinks)
			{
				if (link is NLineLink)
				{
					// validation
					bIsValid = false;

					// The checks form an else-if chain, so one covering request is enough. For
					// example, with before index 3 and range 10..12, links with z-order up to 3 or
					// from 10 to 12 qualify.
					if (m_bTotalValid)
						bIsValid = true;
					else
					if (m_bBeforeValid && link.m_nZOrder <= m_nBeforeIndex)
						bIsValid = true;
					else
					if (m_bAfterValid && link.m_nZOrder >= m_nAfterIndex)
						bIsValid = true;
					else
					if (m_bRangeValid)
					{
						for (nIndex=0; nIndex<m_arrFrom.Count; nIndex++)
						{
							if ((link.m_nZOrder >= (int)m_arrFrom[nIndex]) && 
								(link.m_nZOrder <= (int)m_arrTo[nIndex]))
							{
								bIsValid = true;
								break;
							}
						}
					}

					// invalidated link
					if (bIsValid)
					{
						pLink = (NLineLink)link;

						// recreate bridges
						// returns true if bridges have been modified
						if (pLink.RecreateBridges())
						{
							// create inclusive dirty rect
							pLink.RecreateDirtyRect();

							// invalidate
							m_Document.m_Manager.AccumulateInvalidRect(link.m_DirtyRect);
						}
					}
				}
			}

			// Clearing here means each request is served by a single pass.
			ResetUpdates();
		}

		public void UpdateTotal()
		{
			m_bTotalValid = true;
		}

		/// <summary>
		/// A pending total update already covers every link. Otherwise repeated calls keep the
		/// largest index, so UpdateBefore(3) then UpdateBefore(7) marks every link with z-order up
		/// to 7.
		/// </summary>
		public void UpdateBefore(int nZIndex)
		{
			if (m_bTotalValid)
				return;

			if (m_bBeforeValid)
			{
				m_nBeforeIndex = Math.Max(nZIndex, m_nBeforeIndex);
			}
			else
			{
				m_nBeforeIndex = nZIndex;
				m_bBeforeValid = true;
			}
		}

		/// <summary>
		/// Mirrors UpdateBefore but keeps the smallest index, so UpdateAfter(5) then UpdateAfter(2)
		/// marks z-order 2 and above.
		/// </summary>
		public void UpdateAfter(int nZIndex)
		{
			if (m_bTotalValid)
				return;

			if (m_bAfterValid)
			{
				m_nAfterIndex = Math.Min(nZIndex, m_nAfterIndex);
			}
			else
			{
				m_nAfterIndex = nZIndex;
				m_bAfterValid = true;
			}
		}

		/// <summary>
		/// Ranges are kept as given, duplicates included, and are ignored once a total update is
		/// pending.
		/// </summary>
		public void UpdateRange(int nFrom, int nTo)
		{
			if (m_bTotalValid)
				return;

			m_arrFrom.Add(nFrom);
			m_arrTo.Add(nTo);
			
			m_bRangeValid = true;
		}

		/// <summary>
		/// RecreateBridges reads the -1 indices only while their flag is set.
		/// </summary>
		internal void ResetUpdates()
		{
			m_bTotalValid = false;

			m_bBeforeValid = false;
			m_nBeforeIndex = -1;

			m_bAfterValid = false;
			m_nAfterIndex = -1;

			m_bRangeValid = false;

			m_arrFrom.Clear();
			m_arrTo.Clear();
		}
	}
}
