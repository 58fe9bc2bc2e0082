using System;
using System.Drawing;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Provides data for the BeforeBoundsChange event of NDocument
	/// </summary>
	/// <seealso cref="NDocument"/>
	public class NBeforeBoundsChangeEventArgs : EventArgs
	{
		// Id of node, which bounds will be changed
		private Guid m_Id;

		// New processed bounds
		private RectangleF m_NewBounds;

		// New processed radius
		private float m_NewRadius;

		// Indicates whether event can be aborted
		private bool m_bCanAbort;

		/// <summary>
		/// Creates new instance of NBeforeBoundsChangeEventArgs using specified values
		/// </summary>
		/// <param name="nodeId">id of node, which caused the event</param>
		/// <param name="bounds">new bounds to be chaged</param>
		/// <param name="radius">new radius to be chaged</param>
		/// <param name="canAbort">True, if event can be aborted</param>
		public NBeforeBoundsChangeEventArgs
			( Guid nodeId, RectangleF bounds, float radius, bool canAbort) : base()
		{
			// These hold the proposed bounds and radius, not the current ones. All values are
			// read-only to handlers.
			m_Id = nodeId;
			m_NewBounds = bounds;
			m_NewRadius = radius;
			m_bCanAbort = canAbort;
		}

		/// <summary>
		/// Id of node, which bounds will be changed
		/// </summary>
		public Guid NodeId
		{
			get
			{ 
				return m_Id;
			}
		}

		/// <summary>
		/// New processed bounds
		/// </summary>
		public RectangleF NewBounds
		{
			get
			{ 
				return m_NewBounds;
			}
		}

		/// <summary>
		/// New processed radius
		/// </summary>
		public float NewRadius
		{
			get
			{ 
				return m_NewRadius;
			}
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
	/// Handler prototype for BeforeBoundsChange event
	/// </summary>
	public delegate void BeforeBoundsChangeEventHandler(NDocument document, 
		NBeforeBoundsChangeEventArgs args);
}
