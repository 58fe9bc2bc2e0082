using System;
using System.Collections;
using System.ComponentModel;
using ZenlaRen.Utility;
using ZenlaRen.History;
using ZenlaRen.Diagram.Trackers;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// <para>Base of the node, link and connector collections of a document.</para>
	/// </summary>
	/// <remarks>
	/// The objects are bound to the collection, which leads them up to the document. Adding and
	/// deleting runs in a named history batch that StartAddObject/StartDeleteObject open and
	/// EndAddObject/EndDeleteObject close; undo takes the add or delete back.
	/// </remarks>
	[Serializable]
	[Editor(typeof(NVisualObjectCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public abstract class NVisualObjectCollection : INRebindable, INRebindableParent, INHistoryTargetCollection, IEnumerable
	{
		internal ArrayList m_Collection;
		internal Guid m_UID;

		[NonSerialized] internal NTrackerCollection m_Trackers;
		[NonSerialized] internal NDocument m_Document;
		[NonSerialized] internal INRebindableParent m_Parent;

		// deletes in progress (StartDeleteObject without EndDeleteObject) and the objects they end
		[ThreadStatic] static int s_nDeleteLevel;
		[ThreadStatic] static ArrayList s_PendingDeletes;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public NVisualObjectCollection()
		{
			m_Collection = new ArrayList();
			m_UID = Guid.NewGuid();
		}

		internal NVisualObjectCollection(NTrackerCollection trackers) : this()
		{
			m_Trackers = trackers;
		}

		#region INRebindable, INRebindableParent members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;
			m_Document = (NDocument)m_Parent.ConvertTo(typeof(NDocument));
			// Default properties and other child fields belong to the document, the objects to
			// this collection.
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.UpdateBackpointers(this, m_Parent);
			foreach (NVisualObject obj in m_Collection)
				obj.UpdateBackpointers(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ClearBackpointers()
		{
			foreach (NVisualObject obj in m_Collection)
				obj.ClearBackpointers();
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.ClearBackpointers(this);
			m_Parent = null;
			m_Document = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CreateNonSerializedObjects()
		{
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CreateNonSerializedObjects(this);
			foreach (NVisualObject obj in m_Collection)
				obj.CreateNonSerializedObjects();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual INRebindableParent GetParent() { return m_Parent; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetParent(INRebindableParent parent) { m_Parent = parent; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool CanConvertTo(Type parentType)
		{
			if (parentType.IsInstanceOfType(this)) return true;
			return m_Parent != null && m_Parent.CanConvertTo(parentType);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ConvertTo(Type parentType)
		{
			if (parentType.IsInstanceOfType(this)) return this;
			if (m_Parent != null) return m_Parent.ConvertTo(parentType);
			return null;
		}

		#endregion

		#region INHistoryTargetCollection members

		/// <summary>
		/// Removes the object at the index, as history does when it takes an add back.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void DeleteTarget(int index)
		{
			NVisualObject obj = (NVisualObject)m_Collection[index];
			obj.OnBeforeDelete();
			RemoveObject(obj);
		}

		/// <summary>
		/// Puts an object back at the index, as history does when it takes a delete back. The
		/// object is still bound and keeps its paths.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void InsertTarget(int index, NVisualObject obj)
		{
			m_Collection.Insert(Math.Min(index, m_Collection.Count), obj);
			obj.m_bDirty = true;
			if (obj is NZOrderVisualObject)
				m_Document.m_ZOrder.RebuildZOrder();
			m_Document.m_Manager.AccumulateInvalidRect(obj.m_DirtyRect);
			m_Document.FireAfterAddObject(obj);
		}

		#endregion

		#region public members

		[Browsable(false)]
		public int Count
		{
			get { return m_Collection.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_Collection.GetEnumerator();
		}

		public NVisualObject GetFromID(Guid id)
		{
			foreach (NVisualObject obj in m_Collection)
			{
				if (obj.m_UID == id)
					return obj;
			}
			return null;
		}

		/// <summary>
		/// Removes every object without recording history (the document clears its history too).
		/// </summary>
		public virtual void Clear()
		{
			foreach (NVisualObject obj in m_Collection)
			{
				if (m_Document != null && m_Document.m_Manager != null)
					m_Document.m_Manager.AccumulateInvalidRect(obj.m_DirtyRect);
				obj.SetTracker(null);
			}
			m_Collection.Clear();
		}

		#endregion

		#region internal members

		internal virtual void Reset()
		{
			Clear();
		}

		/// <summary>
		/// Binds the new object to the document, opens the history batch of the add and puts the
		/// object in the collection, so it is found by its id while it is set up.
		/// </summary>
		internal void StartAddObject(NVisualObject obj, string sHistoryName)
		{
			obj.UpdateBackpointers(this);
			// Paths and implementations exist from here on, so properties can be set before the add
			// ends.
			obj.CreateNonSerializedObjects();
			m_Document.m_History.StartBatch(sHistoryName);
			m_Document.m_History.RecordChange(new NCollectionChangeRecord(this, obj, m_Collection.Count));
			m_Collection.Add(obj);
		}

		/// <summary>
		/// Finishes the add (z-order, selection, event) and closes the history batch.
		/// </summary>
		internal void EndAddObject(NVisualObject obj)
		{
			obj.OnAfterAdd();
			m_Document.FireAfterAddObject(obj);
			m_Document.m_History.EndBatch();
		}

		/// <summary>
		/// Opens the history batch of the delete and takes the object out of the selection.
		/// </summary>
		internal void StartDeleteObject(NVisualObject obj, string sHistoryName)
		{
			s_nDeleteLevel++;
			m_Document.m_History.StartBatch(sHistoryName);
			obj.OnBeforeDelete();
		}

		/// <summary>
		/// Takes the object out of the collection and closes the history batch. Objects deleted
		/// within another delete (the connectors of a link) go out with it, after every change made
		/// to them; so undo puts all of them back before it takes those changes back.
		/// </summary>
		internal void EndDeleteObject(NVisualObject obj)
		{
			if (s_PendingDeletes == null)
				s_PendingDeletes = new ArrayList();
			s_PendingDeletes.Add(new object[] { this, obj });
			if (--s_nDeleteLevel <= 0)
			{
				s_nDeleteLevel = 0;
				object[] pending = s_PendingDeletes.ToArray();
				s_PendingDeletes.Clear();
				foreach (object[] item in pending)
				{
					NVisualObjectCollection collection = (NVisualObjectCollection)item[0];
					NVisualObject deleted = (NVisualObject)item[1];
					int index = collection.m_Collection.IndexOf(deleted);
					if (index < 0)
						continue;
					m_Document.m_History.RecordChange(new NCollectionChangeRecord(collection, deleted, index));
					collection.RemoveObject(deleted);
				}
			}
			m_Document.m_History.EndBatch();
		}

		void RemoveObject(NVisualObject obj)
		{
			m_Document.m_Manager.AccumulateInvalidRect(obj.m_DirtyRect);
			obj.SetTracker(null);
			m_Collection.Remove(obj);
			if (obj is NZOrderVisualObject)
				m_Document.m_ZOrder.RebuildZOrder();
			m_Document.FireAfterDeleteObject(obj);
		}

		#endregion
	}

	/// <summary>
	/// History record of an object added to or deleted from a collection: the snapshot tells
	/// whether the object is in the collection, and restoring it puts the object back at its
	/// index or takes it out.
	/// </summary>
	class NCollectionChangeRecord : NHistoryRecord
	{
		NVisualObjectCollection m_Collection;
		Guid m_CollectionId;
		int m_nIndex;

		internal NCollectionChangeRecord(NVisualObjectCollection collection, NVisualObject obj, int index)
			: base(obj, collection.m_Document)
		{
			m_Collection = collection;
			m_CollectionId = collection.m_UID;
			m_nIndex = index;
		}

		NVisualObjectCollection GetCollection()
		{
			// After a load the document holds new collections with the same ids.
			NVisualObjectCollection collection = null;
			if (m_Pool != null)
				collection = m_Pool.ResolveCollection(m_Collection.GetType(), m_CollectionId) as NVisualObjectCollection;
			return collection != null ? collection : m_Collection;
		}

		protected override object Capture(INHistoryTarget target)
		{
			return GetCollection().m_Collection.Contains(target);
		}

		internal override bool AddsTarget
		{
			// Recorded before the object joins the collection: the snapshot says "absent".
			get { return m_Snapshot != null && !(bool)m_Snapshot; }
		}

		protected override void Restore(INHistoryTarget target, object snapshot)
		{
			NVisualObjectCollection collection = GetCollection();
			int index = collection.m_Collection.IndexOf(target);
			if ((bool)snapshot && index < 0)
				collection.InsertTarget(m_nIndex, (NVisualObject)target);
			else if (!(bool)snapshot && index >= 0)
				collection.DeleteTarget(index);
		}
	}
}
