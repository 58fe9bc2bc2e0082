using System;


namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Provides data for the Connector events of NDocument
	/// </summary>
	/// <seealso cref="NDocument"/>
	public class NConnectorChangeEventArgs : EventArgs
	{
		// Id of link, which caused event
		private Guid m_Id;

		/// <summary>
		/// Creates new instance of NConnectorChangeEventArgs using specified values
		/// </summary>
		/// <param name="linkId">id of link, which caused the event</param> 
		public NConnectorChangeEventArgs(Guid linkId) : base()
		{
			// The link id is fixed at construction and exposed read-only.
			m_Id = linkId;
		}
		/// <summary>
		/// Id of link, which caused event
		/// </summary>
		public Guid LinkId
		{
			get
			{ 
				return m_Id;
			}
		}
	}

	/// <summary>
	/// Handler prototype for Connector events
	/// </summary>
	public delegate void ConnectorChangeEventHandler(NDocument document, 
		NConnectorChangeEventArgs args);
}
