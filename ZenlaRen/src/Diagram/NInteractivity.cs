/*
 * Holds the interactivity settings of a diagram and keeps back pointers to its parent, its
 * document and the document's diagram panel. The back pointer fields are not serialized, so after
 * cloning or deserializing they stay null until UpdateBackpointers runs. Requests for an object of
 * a given type are answered by this object if it matches, and otherwise passed up the parent
 * chain.
 */
using System;
using System.Windows.Forms;
using ZenlaRen.Utility;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Summary description for NInteractivity.
	/// </summary>
	[Serializable]
	public class NInteractivity : ICloneable, INRebindable, INRebindableParent
	{
		/// <summary>
		/// Not serialized, so this stays null after deserialization until UpdateBackpointers sets
		/// it from the parent chain.
		/// </summary>
		[NonSerialized] protected NDocument m_Document = null;
		[NonSerialized] protected ZenlaRenPanel m_Control = null;
		[NonSerialized] protected INRebindableParent m_Parent;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public NInteractivity()
		{
		}


		#region INRebindable, INRebindableParent Members
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object Clone()
		{			
			NReflectorReplicator r = new NReflectorReplicator();
			// The replicator copies this object; the copy then binds to the same parent as the
			// original.
			NInteractivity my = (NInteractivity)r.Replicate(this);
			my.UpdateBackpointers(m_Parent);
			return my;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool CanConvertTo(Type parentType)
		{
			if (parentType.IsInstanceOfType(this))
				return true;
			// Delegates up the parent chain, so a parent must be set before any type that this
			// object does not match is asked for.
			if (GetParent().CanConvertTo(parentType))
				return true;

			return false;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual object ConvertTo(Type parentType)
		{
			if (parentType.IsInstanceOfType(this))
				return this;
			if (GetParent().CanConvertTo(parentType))
				return GetParent().ConvertTo(parentType);

			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;
			// The parent chain must hold an NWinFormDocument, which is cast to NDocument; m_Parent
			// is set first because this lookup and later calls rely on it.
			m_Document = (NDocument)m_Parent.ConvertTo(typeof(ZenlaRen.Diagram.WinForm.NWinFormDocument));
			m_Control = m_Document.m_Manager.m_DiagramPanel;
			NReflectorReplicator r = new NReflectorReplicator();
			// Runs after this object's own pointers are set, and passes this object as the parent
			// of the members the replicator rebinds.
			r.UpdateBackpointers(this, this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ClearBackpointers()
		{
			// Drops this object's own pointers first, then lets the replicator clear those of its
			// members.
			m_Parent = null;
			m_Document = null;
			m_Control = null;

			NReflectorReplicator r = new NReflectorReplicator();
			r.ClearBackpointers(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void CreateNonSerializedObjects()
		{
			NReflectorReplicator r = new NReflectorReplicator();
			r.CreateNonSerializedObjects(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual INRebindableParent GetParent()
		{
			return m_Parent;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}
		#endregion

		/// <summary>
		/// Reset interactivity to defaults
		/// </summary>
		public virtual void Reset()
		{
		}
	}
}
