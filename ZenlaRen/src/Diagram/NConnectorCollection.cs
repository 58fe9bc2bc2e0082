using System;
using System.ComponentModel;
using ZenlaRen.Geometry;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// <para>A collection that contains the connectors of the links.</para>
	/// </summary>
	[Serializable]
	public class NConnectorCollection : NVisualObjectCollection
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NConnectorCollection()
		{
		}

		internal NConnectorCollection(NTrackerCollection trackers) : base(trackers)
		{
		}

		public NConnector this[int index]
		{
			get {return (NConnector)m_Collection[index];}
		}

		/// <summary>
		/// Adds a new, disconnected connector.
		/// </summary>
		public NConnector Add()
		{
			NConnector connector = new NConnector();
			StartAddObject(connector, NDocumentHistory.s_sAddConnector);
			EndAddObject(connector);
			return connector;
		}

		/// <summary>
		/// Adds a copy of the template connector, moved by tinfo when given. The copy has its own
		/// id and is attached to nothing.
		/// </summary>
		public NConnector AddFromTemplate(NConnector template, NMVTranslateInfo tinfo)
		{
			NConnector connector = (NConnector)template.Clone();
			connector.GenerateNewUID();
			connector.OnAfterEntityClone();
			connector.CreateNonSerializedObjects();
			StartAddObject(connector, NDocumentHistory.s_sAddConnector);
			if (tinfo != null)
				connector.Translate(tinfo);
			EndAddObject(connector);
			return connector;
		}

		/// <summary>
		/// Removes the connector, detaching it from its node first.
		/// </summary>
		public bool Remove(NConnector connector)
		{
			if (connector == null || !m_Collection.Contains(connector))
				return false;

			StartDeleteObject(connector, NDocumentHistory.s_sRemoveConnector);
			connector.DetachFromNode();
			EndDeleteObject(connector);
			return true;
		}

		public int IndexOf(NConnector connector)
		{
			return m_Collection.IndexOf(connector);
		}
	}
}
