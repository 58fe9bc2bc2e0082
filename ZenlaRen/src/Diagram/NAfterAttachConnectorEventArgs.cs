using System;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Provides data for the AfterAttachConnector event of NDocument
	/// </summary>
	/// <seealso cref="NDocument"/>
	public class NAfterAttachConnectorEventArgs : EventArgs
	{
		// Id of node to which connector was attached
		private Guid m_Id;

		/// <summary>
		/// Creates new instance of NAfterAttachConnectorEventArgs using specified values
		/// </summary>
		/// <param name="nodeId">id of node, which caused the event</param> 
		public NAfterAttachConnectorEventArgs(Guid nodeId) : base()
		{
			// The node id is fixed at construction; handlers can read it but not change it.
			m_Id = nodeId;
		}
		/// <summary>
		/// Id of node to which connector was attached
		/// </summary>
		public Guid NodeId
		{
			get{ return m_Id;}
		}
	}

	/// <summary>
	/// Handler prototype for AfterAttachConnector event
	/// </summary>
	public delegate void AfterAttachConnectorEventHandler(NDocument document, 
		NAfterAttachConnectorEventArgs args);
}
