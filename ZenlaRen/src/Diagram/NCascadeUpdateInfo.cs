using System.ComponentModel;

namespace ZenlaRen.Diagram
{
	// NCascadeUpdateInfo - info shared with all cascade updates functions
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct NCascadeUpdateInfo
	{
		// initiator visual object
		internal NVisualObject m_Initiator;

		// last visual object
		internal NVisualObject m_LastObject;

		// stored last visual object
		internal NVisualObject m_StoredLastObject;

		internal NCascadeUpdateInfo(NVisualObject initator)
		{
			m_Initiator = initator;
			// The initiator starts as the last object too.
			m_LastObject = initator;
			m_StoredLastObject = null;
		}

		// store last visual object
		internal void StoreLastObject()
		{
			m_StoredLastObject = m_LastObject;
		}

		// restore last visual object
		internal void RestoreLastObject()
		{
			m_LastObject = m_StoredLastObject;
		}
	}
}
