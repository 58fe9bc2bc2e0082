using System.Collections;

using ZenlaRen.Utility;

namespace ZenlaRen.Diagram.Format
{
	/// <summary>
	/// Restyles or reroutes many links as one undo step with refresh locked.
	/// </summary>
	internal class NBatchLinkFormatter
	{
		// Construction
		public NBatchLinkFormatter()
		{
		}


		// links style
		public void ChangeLinksStyles(ArrayList links, LineLinkStyle style, bool reroute)
		{
			// validate
			if(links.Count == 0)
			{
				return;
			}
			
			// All links are assumed to share the first link's document; an empty list returns
			// early.
			NDocument doc = ((NLink)links[0]).m_Document;

			// lock refresh
			doc.m_Manager.LockRefresh = true;

			// a history batch
			doc.m_History.StartBatch(NDocumentHistory.s_sLinksStyle);

			// change lines style
			foreach(NLineLink link in links)
			{
				// set new style
				link.Style = style;

				// reroute if needed
				if(reroute)
				{
					// Rerouting follows the style change so the new route uses the new style.
					link.Reroute();
				}
			}

			// end history batch
			doc.m_History.EndBatch();

			// unlock refresh
			doc.m_Manager.LockRefresh = false;
		}

		public void ChangeConnectorsStyles
			(
			ArrayList links,
			ConnectorStyle newFromConnectorStyle,
			ConnectorStyle newToConnectorStyle
			)
		{
			// validate
			if(links.Count == 0)
			{
				return;
			}
			
			NDocument doc = ((NLink)links[0]).m_Document;

			// lock refresh
			doc.m_Manager.LockRefresh = true;

			// a history batch
			doc.m_History.StartBatch(NDocumentHistory.s_sConnsStyle);

			// change connectors style
			NConnector fromConn, toConn;
			// Each link must have both end connectors; the from and to ends get separate styles.
			foreach(NLineLink link in links)
			{
				fromConn = link.GetFromConnector();
				fromConn.Style = newFromConnectorStyle;
				toConn = link.GetToConnector();
				toConn.Style = newToConnectorStyle;
			}

			// end history batch
			doc.m_History.EndBatch();

			// unlock refresh
			doc.m_Manager.LockRefresh = false;
		}

		public void RerouteLinks(ArrayList links)
		{
			// validate
			if(links.Count == 0)
			{
				return;
			}
			
			NDocument doc = ((NLink)links[0]).m_Document;

			// lock refresh
			doc.m_Manager.LockRefresh = true;

			// a history batch
			doc.m_History.StartBatch(NDocumentHistory.s_sRerouteLinks);

			// reroute links
			foreach(NLineLink link in links)
			{
				link.Reroute();
			}

			// end history batch
			doc.m_History.EndBatch();

			// unlock refresh
			doc.m_Manager.LockRefresh = false;
		}
	}
}
