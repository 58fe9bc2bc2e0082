using System;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Provides data for the AfterBoundsChange event of NDocument
	/// </summary>
	/// <seealso cref="NDocument"/>
	public class NAfterBoundsChangeEventArgs : EventArgs
	{
		// Id of node, which bounds just been changed
		private Guid m_Id;

		/// <summary>
		/// Creates new instance of NAfterBoundsChangeEventArgs using specified values
		/// </summary>
		/// <param name="nodeId">id of node, which caused the event</param>
		public NAfterBoundsChangeEventArgs(Guid nodeId) : base()
		{
			// The node id is fixed at construction, and the args carry no old or new bounds.
			m_Id = nodeId;
		}
		/// <summary>
		/// Id of node, which bounds just been changed
		/// </summary>
		public Guid NodeId
		{
			get{ return m_Id;}
		}
	}

	/// <summary>
	/// Handler prototype for AfterBoundsChange event
	/// </summary>
	public delegate void AfterBoundsChangeEventHandler(NDocument document, 
		NAfterBoundsChangeEventArgs args);
}
