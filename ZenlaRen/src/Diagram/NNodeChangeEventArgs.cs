using System;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Provides data for the DocumentContentChange event of NDocument
	/// </summary>
	/// <seealso cref="NDocument"/>
	public class NNodeChangeEventArgs : EventArgs
	{
		// Id of node, which caused event
		private Guid m_Id;

		// Change type
		private ObjectAppearanceChange m_Type;

		// Index of node within node's collection
		private int m_IndexOfNode;

		/// <summary>
		/// Creates new instance of NNodeChangeEventArgs using specified values
		/// </summary>
		/// <param name="id">id of node, which caused the event</param> 
		/// <param name="type">type of node content change </param> 
		public NNodeChangeEventArgs(Guid id, ObjectAppearanceChange type) : base()
		{
			// NodeIndex is not set here and stays 0 until assigned internally.
			m_Id = id;
			m_Type = type;
		}

		/// <summary>
		/// Id of node, which caused event
		/// </summary>
		public Guid Id
		{
			get
			{ 
				return m_Id;
			}
		}

		/// <summary>
		/// Type of node content change 
		/// </summary>
		public ObjectAppearanceChange Type
		{
			get{ return m_Type;}
		}

		#region "internal mmeber delcaration"

		/// <summary>
		/// Index of node within node's collection
		/// </summary>
		internal int NodeIndex
		{
			get
			{
				return m_IndexOfNode;
				
			}
			set
			{ 
				m_IndexOfNode = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// Handler prototype for DocumentContentChange event
	/// </summary>
	public delegate void NodeChangeEventHandler(NDocument document, 
		NNodeChangeEventArgs args);
}
