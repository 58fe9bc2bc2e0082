using System.Collections;
using ZenlaRen.Geometry;
using System;

namespace ZenlaRen.Diagram.Format
{
	/// <summary>
	/// Graph helpers for connected regions, links and their nodes.
	/// </summary>
	public class NGraphLogic
	{
		public NGraphLogic()
		{
		}

		/// <summary>
		/// Gets all connected region in a given set.
		/// </summary>
		/// <param name="nodes"> Set from which to get
		///					the connected regions.
		///</param>
		/// <returns> A List of connected regions. 
		////Each connected region is a list of connected
		/// nodes.
		///</returns>
		public ArrayList GetConnectedRegions(ArrayList nodes)
		{
			// A working copy is used so the caller's list is not modified.
			ArrayList arrWholeNodes = new ArrayList();
			arrWholeNodes.AddRange(nodes);

			ArrayList arrTempNodes;
			ArrayList arrConnectedRegions = new ArrayList();

			// Each pass takes the first remaining node and removes its whole region. Regions come
			// from GetConnectedRegion, so a region may hold nodes that are not in the input list.
			while (arrWholeNodes.Count != 0)
			{
				NNode pNode = (NNode) arrWholeNodes[0];

				arrTempNodes = pNode.GetConnectedRegion();

				arrConnectedRegions.Add(arrTempNodes);

				foreach (NNode n in arrTempNodes)
				{
					if (arrWholeNodes.Contains(n))
					{
						arrWholeNodes.Remove(n);
					}
				}
			}

			return arrConnectedRegions;
		}

		/// <summary>
		/// Get a list of the targets of originated by the
		/// specified links collection.
		/// </summary>
		/// <param name="links">List of the ending links.</param>
		/// <returns>An List matrice that contains all links
		/// destinations nodes</returns>
		public ArrayList GetLinksDestinationNodes(ArrayList links)
		{
			ArrayList arrNodes = new ArrayList();

			foreach (NLink pLink in links)
			{
				// Links whose target connector has no node are skipped. A node reached by several
				// links appears once per link.
				NNode pNode = pLink.GetToConnector().GetNode();
				if (pNode != null)
				{
					arrNodes.Add(pNode);
				}
			}

			return arrNodes;
		}

		/// <summary>
		/// Get a list of the sources of ending into the
		/// specified links collection.
		/// </summary>
		/// <param name="links">List of the starting links.</param>
		/// <returns>An List matrice that contains all links
		/// origin nodes</returns>
		public ArrayList GetLinksOriginNodes(ArrayList links)
		{
			ArrayList arrNodes = new ArrayList();

			foreach (NLink pLink in links)
			{
				// Links whose source connector has no node are skipped. A node reached by several
				// links appears once per link.
				NNode pNode = pLink.GetFromConnector().GetNode();
				if (pNode != null)
				{
					arrNodes.Add(pNode);
				}
			}

			return arrNodes;
		}

		/// <summary>
		/// Returns the links coming from a given nodes
		/// collections.<br/>
		/// Duplicates are not allowed.
		/// </summary>
		/// <param name="nodes">Nodes from which to retrieve the
		///links.</param>
		/// <returns>An List matrice that contains all links
		/// coming from the originnal matrice.</returns>
		public ArrayList GetLinksFromNodes(ArrayList nodes)
		{
			ArrayList arrLinks = new ArrayList();
			ArrayList arrTempLinks;
			
			foreach (NNode pNode in nodes)
			{
				arrTempLinks = pNode.GetLinks();

				foreach (NLink pLink in arrTempLinks)
				{
					// Contains is a linear scan, so de-duplication is quadratic in the number of
					// links. The first occurrence keeps its position.
					if (!arrLinks.Contains(pLink))
					{
						arrLinks.Add(pLink);
					}
				}
			}

			return arrLinks;
		}
	}
}
