/*
 * Holds the diagram's line links and builds each one in two phases. A StartAdd helper creates the
 * NLineLink, opens a history add through StartAddObject, creates two connectors in the document
 * and attaches the link to them. The public AddLine overloads then apply the default line
 * properties while cascading updates are suspended. EndAddLineLink records the state change,
 * closes the add and refreshes bridges from the link's z-order. Removal wraps the link and both of
 * its connectors in a StartDeleteObject/EndDeleteObject pair. The bridge controller is rebuilt
 * rather than serialized.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters;
using ZenlaRen.Utility;
using ZenlaRen.Geometry;
using ZenlaRen.Diagram.Bridges;
using ZenlaRen.History;


namespace ZenlaRen.Diagram
{
	/// <summary>
	/// <para>A collection that contains line links.</para>
	/// </summary>
	[Serializable]
	public class NLinkCollection : NVisualObjectCollection
	{
		/// <summary>
		/// Not serialized, so CreateNonSerializedObjects has to rebuild it after deserialization
		/// before DeleteTarget, Remove or EndAddLineLink use it.
		/// </summary>
		[NonSerialized] [NChildField] internal NBridgeController m_BridgeController;	
		/// <summary>
		/// Template applied to links created by the AddLine overloads and AddReflexiveLine;
		/// AddLineFromTemplate keeps the template's own settings and does not use it.
		/// </summary>
		internal NDefaultLineProperties m_DefaultLineProps;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public NLinkCollection()
		{
			m_DefaultLineProps = new NDefaultLineProperties();
			m_BridgeController = new NBridgeController();
		}

		internal NLinkCollection(ZenlaRen.Diagram.Trackers.NTrackerCollection trackers) : base(trackers)
		{
			m_DefaultLineProps = new NDefaultLineProperties();
			m_BridgeController = new NBridgeController();
		}

		#region INRebindable members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateNonSerializedObjects()
		{
			m_BridgeController = new NBridgeController();
			base.CreateNonSerializedObjects();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void DeleteTarget(int index)
		{
			// Only line links affect bridges, and the z-order is read while the item is still in
			// the collection, before the base deletes it.
			if (this.m_Collection[index] is NLineLink)
			{
				m_BridgeController.UpdateAfter(((NLineLink)this.m_Collection[index]).m_nZOrder);
			}
			base.DeleteTarget(index);
		}

		#endregion

		#region exposed properties, indexers, etc

		[Description("Defines the default line link properties for all newly created line links")] 
		[Category("Default Settings")]
		public NDefaultLineProperties DefaultLineProps
		{
			get {return m_DefaultLineProps;}
			set
			{
				// The setter also rebinds the new object to this collection's parent, so assigning
				// null throws on that call.
				m_DefaultLineProps = value;
				m_DefaultLineProps.UpdateBackpointers(m_Parent);
			}
		}

		#endregion

		#region public methods

		// simplest version
		public NLineLink AddLine(LineLinkStyle style, NNode nodeFrom, NNode nodeTo)
		{
			// Each AddLine overload follows this pattern: the Start call has already opened the
			// history add and attached connectors, so EndAddLineLink must follow on the same link.
			NLineLink link = StartAddConnectedLineLink(nodeFrom, nodeTo);
			// Defaults and style are set while cascading updates are suspended, and the cascade is
			// started explicitly once they are all in place.
			link.SuspendCascadeUpdate(true);
			m_DefaultLineProps.Apply(link); 
			// Set after Apply, so the passed style overrides whatever style the defaults carry.
			link.Style = style;
			link.SuspendCascadeUpdate(false);
			link.StartCascadeUpdate();
			EndAddLineLink(link);
			return link;
		}

		// simplest version
		public NLineLink AddLine(NNode nodeFrom, NNode nodeTo)
		{
			NLineLink link = StartAddConnectedLineLink(nodeFrom, nodeTo);
			link.SuspendCascadeUpdate(true);
			m_DefaultLineProps.Apply(link); 
			link.SuspendCascadeUpdate(false);
			link.StartCascadeUpdate();
			EndAddLineLink(link);
			return link;
		}

		public NLineLink AddLine(LineLinkStyle style, PointF ptFrom, PointF ptTo)
		{
			// Both ends are free points, with no node attachment.
			NLineLink link = StartAddDisconnectedLineLink(ptFrom, ptTo);
			link.SuspendCascadeUpdate(true);
			m_DefaultLineProps.Apply(link); 
			link.Style = style;
			link.SuspendCascadeUpdate(false);
			link.StartCascadeUpdate();
			EndAddLineLink(link);
			return link;
		}

		public NLineLink AddLine(PointF ptFrom, PointF ptTo)
		{
			NLineLink link = StartAddDisconnectedLineLink(ptFrom, ptTo);
			link.SuspendCascadeUpdate(true);
			m_DefaultLineProps.Apply(link); 
			link.SuspendCascadeUpdate(false);
			link.StartCascadeUpdate();
			EndAddLineLink(link);
			return link;
		}

		public NLineLink AddLine(LineLinkStyle style, NNode nodeFrom, NNode nodeTo, PointF ptFrom, PointF ptTo)
		{
			// Either node may be null; that end then uses its point, as StartAddFlowLink decides.
			NLineLink link = StartAddFlowLink(nodeFrom, nodeTo, ptFrom, ptTo);
			link.SuspendCascadeUpdate(true);
			m_DefaultLineProps.Apply(link); 
			link.Style = style;
			link.SuspendCascadeUpdate(false);
			link.StartCascadeUpdate();
			EndAddLineLink(link);
			return link;
		}

		public NLineLink AddLine(NNode nodeFrom, NNode nodeTo, PointF ptFrom, PointF ptTo)
		{
			NLineLink link = StartAddFlowLink(nodeFrom, nodeTo, ptFrom, ptTo);
			link.SuspendCascadeUpdate(true);
			m_DefaultLineProps.Apply(link); 
			link.SuspendCascadeUpdate(false);
			link.StartCascadeUpdate();
			EndAddLineLink(link);
			return link;
		}

		public NLineLink AddLineFromTemplate(NLineLink  template, NMVTranslateInfo tinfo)
		{
			// copy the template.
		 	NLineLink linklink = (NLineLink)template.Clone();

			// update uid
			linklink.m_UID = Guid.NewGuid();

			linklink.OnAfterEntityClone();

			// reset non serialized returned object
			linklink.CreateNonSerializedObjects();

			// translate the clone
			if (tinfo != null)
			{linklink.Translate(tinfo);}

			// add connectors and attach them
			NConnector cFrom = m_Document.m_arrConnectors.AddFromTemplate(template.GetFromConnector(), tinfo);
			NConnector cTo = m_Document.m_arrConnectors.AddFromTemplate(template.GetToConnector(), tinfo);
			linklink.AttachToConnectors(cFrom, cTo);

			// finish up the method in base which does the history changes
			this.StartAddObject(linklink, NDocumentHistory.s_sAddFlowLink);
			linklink.SuspendCascadeUpdate(true);

			linklink.SuspendCascadeUpdate(false);
			linklink.StartCascadeUpdate();

			EndAddLineLink(linklink);

			return linklink;
		}

		public NLineLink AddReflexiveLine(NNode node)
		{
			// Both ends attach to the same node.
			NLineLink link = StartAddReflexiveLineLink(node);
			link.SuspendCascadeUpdate(true);
			m_DefaultLineProps.Apply(link); 
			link.SuspendCascadeUpdate(false);
			link.StartCascadeUpdate();
			EndAddLineLink(link);
			return link;
		}

		public bool Remove(NLink link)
		{
			// A link not in this collection returns false and leaves the document untouched.
			if (this.m_Collection.Contains(link) == false)
			{return false;}

			// must hide the text box
			m_Document.m_Manager.HideTextBox();

			StartDeleteObject(link, NDocumentHistory.s_sDeleteLink);
            // Both connectors are removed between StartDeleteObject and EndDeleteObject, together
            // with the link.
            m_Document.m_arrConnectors.Remove(link.GetFromConnector());
			m_Document.m_arrConnectors.Remove(link.GetToConnector());
			EndDeleteObject(link);
			// Uses the z-order the link held, read after it has left the collection.
			m_BridgeController.UpdateAfter(link.m_nZOrder);

			return true;
		}

		public NLink this[int index]
		{
			get {return (NLink)this.m_Collection[index];}
			// The setter writes straight into storage, skipping the history, connector and bridge
			// steps that AddLine and Remove perform.
			set {this.m_Collection[index] = value;}
		}

		public int IndexOf(NLink link)
		{return this.m_Collection.IndexOf(link);}
	
		#endregion

		#region internal methods

		// cascade the reset calls 
		internal override void Reset()
		{
			base.Reset();
			// Cascades the reset to the default line properties after the base state.
			m_DefaultLineProps.Reset();
		}

		internal NLineLink StartAddReflexiveLineLink(NNode node)
		{
			// check node
			if (node == null)
			{
				throw new ArgumentException("Target node cannot be null", "node");
			}

			// create link
			NLineLink link = new NLineLink();

			// front-end
			StartAddObject(link, NDocumentHistory.s_sAddRecurrentLink);

			// add connectors and attach them
			NConnector cFrom = m_Document.Connectors.Add();
			// If the connector cannot attach, it is placed at the node's bounds center; bounds (0,
			// 0, 100, 40) give (50, 20).
			if (!cFrom.AttachToNode(node))
			{cFrom.Location = new NGRectangle(node.Bounds).GetCenterPoint();}
			NConnector cTo = m_Document.Connectors.Add();
			if (!cTo.AttachToNode(node))
			{cTo.Location = new NGRectangle(node.Bounds).GetCenterPoint();}
			link.AttachToConnectors(cFrom, cTo);

			return link;
		}

		internal NLineLink StartAddConnectedLineLink(NNode nodeFrom, NNode nodeTo)
		{	
			// check nodes
			if (nodeFrom == null)
			{
				throw new ArgumentException("From node cannot be null", "nodeFrom");
			}
			if (nodeTo == null)
			{
				throw new ArgumentException("To node cannot be null", "nodeTo");
			}

			// create link
			NLineLink link = new NLineLink();

			// set link options
			StartAddObject(link, NDocumentHistory.s_sAddConnectedLink);

			// add connectors and attach them
			NConnector cFrom = m_Document.Connectors.Add();
			// Both connectors are created before either is attached, unlike the reflexive helper.
			NConnector cTo = m_Document.Connectors.Add();
			if (!cFrom.AttachToNode(nodeFrom))
			{cFrom.Location = new NGRectangle(nodeFrom.Bounds).GetCenterPoint();}
			if (!cTo.AttachToNode(nodeTo))
			{cTo.Location = new NGRectangle(nodeTo.Bounds).GetCenterPoint();}

			link.AttachToConnectors(cFrom, cTo);
			
			return link;
		}

		internal NLineLink StartAddDisconnectedLineLink(PointF ptFrom, PointF ptTo)
		{		
			// create link
			NLineLink link = new NLineLink();

			// front-end
			StartAddObject(link, NDocumentHistory.s_sAddDisconnectedLink);

			// add connectors and attach them
			NConnector cFrom = m_Document.Connectors.Add();
			cFrom.Location = ptFrom;
			NConnector cTo = m_Document.Connectors.Add();
			cTo.Location = ptTo;

			link.AttachToConnectors(cFrom, cTo);

			return link;
		}

		internal NLineLink StartAddFlowLink(NNode nodeFrom, NNode nodeTo, PointF ptFrom, PointF ptTo)
		{		
			// create link
			NLineLink link = new NLineLink();

			// front-end
			StartAddObject(link, NDocumentHistory.s_sAddFlowLink);

			// add connectors and attach them
			NConnector cFrom = m_Document.Connectors.Add();
			NConnector cTo = m_Document.Connectors.Add();


			// node takes precedence over points
			if (nodeFrom != null)
			{
				if (!cFrom.AttachToNode(nodeFrom))
				{cFrom.Location = new NGRectangle(nodeFrom.Bounds).GetCenterPoint();}
			}
			else
			{cFrom.Location = ptFrom;}

			if (nodeTo != null)
			{
				if (!cTo.AttachToNode(nodeTo))
				{cTo.Location = new NGRectangle(nodeTo.Bounds).GetCenterPoint();}
			}
			else
			{cTo.Location = ptTo;}

			link.AttachToConnectors(cFrom, cTo);

			return link;
		}

		internal void EndAddLineLink(NLineLink link)
		{
			// The state change is recorded before EndAddObject closes the add, and bridges are
			// refreshed last from the link's z-order.
			m_Document.m_History.RecordStateChange(link);
			EndAddObject(link);
			m_BridgeController.UpdateAfter(link.m_nZOrder);		
		}

		#endregion
	}
}
