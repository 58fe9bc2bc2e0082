using System;
using System.Collections;
using ZenlaRen.Geometry;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Copies of nodes and links (each link with its two connectors) kept by NDocumentEntityCloner
	/// to be inserted into a document.
	/// </summary>
	[Serializable]
	public class NDocumentEntityItemMap
	{
		internal ArrayList m_Items;

		public NDocumentEntityItemMap()
		{
			m_Items = new ArrayList();
		}

		public bool IsEmpty()
		{
			return m_Items.Count == 0;
		}

		public void Clear()
		{
			m_Items.Clear();
		}

		public void AddNode(NNode node)
		{
			m_Items.Add(new NDocumentEntityItem(node, null, null));
		}

		public void AddLink(NLink link)
		{
			m_Items.Add(new NDocumentEntityItem(link, link.GetFromConnector(), link.GetToConnector()));
		}

		/// <summary>
		/// Gives the copies new ids and points their references at each other: a connector stays
		/// on its node only if that node was copied too, and a node keeps only copied connectors.
		/// </summary>
		public void UpdateEntityGuids()
		{
			Hashtable newIds = new Hashtable();
			foreach (NDocumentEntityItem item in m_Items)
			{
				NewId(item.m_Object, newIds);
				NewId(item.m_FromConnector, newIds);
				NewId(item.m_ToConnector, newIds);
			}
			foreach (NDocumentEntityItem item in m_Items)
			{
				if (item.m_Object is NNode)
				{
					NNode node = (NNode)item.m_Object;
					ArrayList ids = new ArrayList();
					foreach (Guid id in node.m_ConnectorIds)
					{
						if (newIds.ContainsKey(id))
							ids.Add(newIds[id]);
					}
					node.m_ConnectorIds = ids;
				}
				else
				{
					NLink link = (NLink)item.m_Object;
					link.m_ConnectorFromId = item.m_FromConnector.m_UID;
					link.m_ConnectorToId = item.m_ToConnector.m_UID;
					foreach (NConnector connector in new NConnector[] { item.m_FromConnector, item.m_ToConnector })
					{
						connector.m_LinkId = link.m_UID;
						if (newIds.ContainsKey(connector.m_NodeId))
							connector.m_NodeId = (Guid)newIds[connector.m_NodeId];
						else
						{
							connector.m_NodeId = Guid.Empty;
							connector.m_Mode = ConnectorMode.Disconnected;
						}
					}
				}
			}
		}

		/// <summary>
		/// The copied nodes and links by their z-order in the source document.
		/// </summary>
		public SortedList GetZOrderList()
		{
			SortedList list = new SortedList();
			foreach (NDocumentEntityItem item in m_Items)
				list[item.m_nZOrder] = item.m_Object;
			return list;
		}

		/// <summary>
		/// The copied nodes and links.
		/// </summary>
		public ArrayList GetEntityObjects()
		{
			ArrayList objects = new ArrayList();
			foreach (NDocumentEntityItem item in m_Items)
				objects.Add(item.m_Object);
			return objects;
		}

		static void NewId(NVisualObject obj, Hashtable newIds)
		{
			if (obj == null)
				return;
			Guid id = Guid.NewGuid();
			newIds[obj.m_UID] = id;
			obj.m_UID = id;
		}
	}

	/// <summary>
	/// A copy of a node, or of a link with its connectors, and its z-order in the source document.
	/// </summary>
	[Serializable]
	public class NDocumentEntityItem
	{
		internal NVisualObject m_Object;
		internal NConnector m_FromConnector;
		internal NConnector m_ToConnector;
		internal int m_nZOrder;

		internal NDocumentEntityItem(NZOrderVisualObject obj, NConnector from, NConnector to)
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			m_Object = (NVisualObject)replicator.Replicate(obj);
			m_nZOrder = obj.m_nZOrder;
			if (from != null)
				m_FromConnector = (NConnector)replicator.Replicate(from);
			if (to != null)
				m_ToConnector = (NConnector)replicator.Replicate(to);
		}

		/// <summary>
		/// Adds the stored node to the node collection.
		/// </summary>
		public void RestoreObject(NNodeCollection nodes)
		{
			nodes.StartAddObject(m_Object, NDocumentHistory.s_sInsertEntity);
			nodes.EndAddObject(m_Object);
		}

		/// <summary>
		/// Adds the stored link with its connectors; all three are in the document before any of
		/// them is updated.
		/// </summary>
		public void RestoreObject(NLinkCollection links)
		{
			NConnectorCollection connectors = links.m_Document.m_arrConnectors;
			connectors.StartAddObject(m_FromConnector, NDocumentHistory.s_sInsertEntity);
			connectors.StartAddObject(m_ToConnector, NDocumentHistory.s_sInsertEntity);
			links.StartAddObject(m_Object, NDocumentHistory.s_sInsertEntity);
			connectors.EndAddObject(m_FromConnector);
			connectors.EndAddObject(m_ToConnector);
			links.EndAddObject(m_Object);
		}

		/// <summary>
		/// Moves the inserted object (a link with its connectors).
		/// </summary>
		public void Translate(NMVTranslateInfo tinfo)
		{
			m_Object.Translate(tinfo);
			m_Object.RegeneratePaths();
			if (m_FromConnector != null)
			{
				m_FromConnector.Translate(tinfo);
				m_ToConnector.Translate(tinfo);
			}
		}
	}
}
