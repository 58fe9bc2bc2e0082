using System;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Provides data for the BeforeAttachConnector event of NDocument
	/// </summary>
	/// <seealso cref="NDocument"/>
	public class NBeforeAttachConnectorEventArgs : EventArgs
	{
		// Id of node to which connector will to be attached
		private Guid m_Id;

		// Indicates whether event can be aborted
		private bool m_bCanAbort;

		/// <summary>
		/// Creates new instance of NBeforeAttachConnectorEventArgs using specified values
		/// </summary>
		/// <param name="nodeId">id of node, which caused the event</param>
		/// <param name="canAbort">True, if event can be aborted</param>
		public NBeforeAttachConnectorEventArgs(Guid nodeId, bool canAbort) : base()
		{
			// canAbort is only reported to handlers. These args provide no way to request an
			// abort.
			m_Id = nodeId;
			m_bCanAbort = canAbort;
		}

		/// <summary>
		/// Id of node to which connector will to be attached
		/// </summary>
		public Guid NodeId
		{
			get{ return m_Id;}
		}

		/// <summary>
		/// Indicates whether event can be aborted
		/// </summary>
		public bool CanAbortEvent
		{
			get{ return m_bCanAbort;}
		}
	}
	/// <summary>
	/// Handler prototype for BeforeAttachConnector event
	/// </summary>
	public delegate void BeforeAttachConnectorEventHandler(NDocument document, 
		NBeforeAttachConnectorEventArgs args);
}
