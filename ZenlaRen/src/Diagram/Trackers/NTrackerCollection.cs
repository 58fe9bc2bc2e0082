/*
 * Groups trackers in a list that also holds back pointers to its document, manager and view. These
 * pointers are not serialized: UpdateBackpointers resolves them through the parent and
 * ClearBackpointers drops them. Subclasses override the create and delete hooks. DestroyTrackers
 * detaches and invalidates every tracker before it empties the list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Printing;

namespace ZenlaRen.Diagram.Trackers 
{
	using ZenlaRen.Diagram.WinForm;
	using ZenlaRen.Utility;
		
	/// <summary>
	/// Used internaly to group together trackers.
	/// </summary>
	internal class NTrackerCollection : ArrayList, INRebindable
	{
		#region  Variables Declarations	

		// backpointers
		[NonSerialized]internal	NWinFormDocument	m_Document;
		/// <summary>
		/// These back pointers are not serialized and must be restored through UpdateBackpointers
		/// before tracker management uses them.
		/// </summary>
		[NonSerialized]internal	NDocumentManager	m_Manager;
		[NonSerialized]internal	NView				m_View;
		[NonSerialized]internal INRebindableParent	m_Parent;
		
		#endregion
		
		#region Constructors

		public			NTrackerCollection():base()
		{
			
		}

		#endregion
	
		#region INRebindable Implementation

		[EditorBrowsable(EditorBrowsableState.Never)]
		public	virtual void	UpdateBackpointers(INRebindableParent	parent)
		{
			m_Parent = parent;
			// The parent returns the matching owner object for each requested type, and the result
			// is cast to the concrete class.
			m_Document = (NWinFormDocument)m_Parent.ConvertTo(typeof(NDocument));
			m_Manager = (NDocumentManager)m_Parent.ConvertTo(typeof(NDocumentManager));
			// The view comes from the document, so the document must be resolved on the line
			// before.
			m_View = m_Document.m_View;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public	virtual void	ClearBackpointers()
		{
			m_Parent = null;
			m_Document = null;
			m_View = null;
			// After this call, any method that uses m_Manager, such as DestroyTrackers, needs
			// UpdateBackpointers again.
			m_Manager = null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public	virtual void	CreateNonSerializedObjects()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public	virtual INRebindableParent	GetParent()
		{
			return m_Parent;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public	virtual void				SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}	
		
		#endregion
		
		#region Tracker Management

		/// <summary>
		/// Both hooks do nothing here; subclasses decide which trackers are obsolete or missing.
		/// </summary>
		public	virtual void	DeleteObsoleteTrackers()
		{
		}
		public	virtual void	CreateMissingTrackers()
		{
		}
		public	virtual void	DestroyTrackers()
		{
			System.Collections.IEnumerator it = this.GetEnumerator();
			NTrackerBase tracker;

			while(it.MoveNext())
			{
				tracker = (NTrackerBase)it.Current;
				// Each tracker's bounds are invalidated and its target is unlinked, so no object
				// keeps pointing at a removed tracker.
				m_Manager.AccumulateInvalidRect(tracker.GetTrackerBounds());
				tracker.m_Target.SetTracker(null);
			}
			// The list is cleared only after the loop, because changing an ArrayList while
			// enumerating it makes the enumerator throw.
			this.Clear();
		}
		
		#endregion
	}
}
