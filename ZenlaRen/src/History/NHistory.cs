using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;

using ZenlaRen.Utility;

namespace ZenlaRen.History
{
	/// <summary>
	/// Undo/redo log. Changes are recorded before they are made, as snapshots of the target's
	/// field, nested field or whole state, grouped in named batches. Undo puts the snapshots back
	/// (keeping the values they replace for redo) and tells the target what changed. Targets are
	/// found again by type and GUID through the GUID pool when one is set.
	/// </summary>
	public class NHistory
	{
		const int DefaultUndoLevels = 100;

		ArrayList m_UndoStack = new ArrayList();
		ArrayList m_RedoStack = new ArrayList();
		NHistoryBatch m_CurrentBatch;
		int m_nBatchLevel;
		int m_nUndoLevels = DefaultUndoLevels;
		bool m_bSuspend;
		bool m_bInternalSuspend;
		bool m_bApplying;
		INHistoryGUIDPool m_GUIDPool;

		public NHistory()
		{
		}

		#region Properties

		/// <summary>While true nothing is recorded (set by users of the history).</summary>
		public bool Suspend
		{
			get { return m_bSuspend; }
			set { m_bSuspend = value; }
		}

		/// <summary>While true nothing is recorded (set by the library around internal updates).</summary>
		public bool InternalSuspend
		{
			get { return m_bInternalSuspend; }
			set { m_bInternalSuspend = value; }
		}

		/// <summary>How many batches can be undone; older ones are dropped.</summary>
		public int UndoLevels
		{
			get { return m_nUndoLevels; }
			set
			{
				m_nUndoLevels = Math.Max(1, value);
				TrimUndoStack();
			}
		}

		public void SetGUIDPool(INHistoryGUIDPool pool)
		{
			m_GUIDPool = pool;
		}

		bool IsRecording
		{
			get { return !m_bSuspend && !m_bInternalSuspend && !m_bApplying; }
		}

		#endregion

		#region Batches

		public void StartBatch(string sName)
		{
			if (m_nBatchLevel == 0)
				m_CurrentBatch = new NHistoryBatch(sName);
			m_nBatchLevel++;
		}

		public void StartSingleTargetBatch(INHistoryTarget target, string sName)
		{
			StartBatch(sName);
		}

		public void EndBatch()
		{
			if (m_nBatchLevel == 0)
				return;
			m_nBatchLevel--;
			if (m_nBatchLevel > 0)
				return;

			NHistoryBatch batch = m_CurrentBatch;
			m_CurrentBatch = null;
			if (batch.m_Records.Count > 0)
				PushUndo(batch);
		}

		/// <summary>Puts back everything recorded in the open batch and drops it.</summary>
		public void RollbackBatch()
		{
			if (m_nBatchLevel == 0)
				return;
			NHistoryBatch batch = m_CurrentBatch;
			m_CurrentBatch = null;
			m_nBatchLevel = 0;
			Apply(batch, true);
		}

		#endregion

		#region Recording

		public void RecordFieldChange(INHistoryTarget target, string sFieldName)
		{
			RecordPropertyChange(target, sFieldName, FieldCategoryMask.All);
		}

		public void RecordPropertyChange(INHistoryTarget target, string sFieldName, FieldCategoryMask change)
		{
			Record(new NFieldRecord(target, m_GUIDPool, null, sFieldName, change));
		}

		public void RecordStateChange(INHistoryTarget target)
		{
			Record(new NStateRecord(target, m_GUIDPool));
		}

		internal void RecordPropertyChange(INHistoryTarget target, INHistoryGUIDPool pool, string sFieldName, FieldCategoryMask change)
		{
			Record(new NFieldRecord(target, pool != null ? pool : m_GUIDPool, null, sFieldName, change));
		}

		internal void RecordNestedFieldChange(INHistoryTarget target, string[] nestedObjectPath, string sFieldName)
		{
			Record(new NFieldRecord(target, m_GUIDPool, nestedObjectPath, sFieldName, FieldCategoryMask.All));
		}

		/// <summary>Records a change of a kind defined outside the history (for example a collection add).</summary>
		internal void RecordChange(NHistoryRecord record)
		{
			Record(record);
		}

		void Record(NHistoryRecord record)
		{
			if (!IsRecording || record.m_Target == null)
				return;

			record.Snapshot();
			if (m_CurrentBatch != null)
			{
				// An object added in this batch comes and goes whole with its add record; changes
				// made while it is set up are not recorded, since undoing them would reach an object
				// that is half taken apart.
				if (!record.AddsTarget && m_CurrentBatch.HasAdded(record.m_Target))
					return;
				m_CurrentBatch.m_Records.Add(record);
				return;
			}

			NHistoryBatch batch = new NHistoryBatch("");
			batch.m_Records.Add(record);
			PushUndo(batch);
		}

		void PushUndo(NHistoryBatch batch)
		{
			m_UndoStack.Add(batch);
			m_RedoStack.Clear();
			TrimUndoStack();
		}

		void TrimUndoStack()
		{
			while (m_UndoStack.Count > m_nUndoLevels)
				m_UndoStack.RemoveAt(0);
		}

		#endregion

		#region Undo / redo

		public virtual void Undo()
		{
			if (m_UndoStack.Count == 0)
				return;
			NHistoryBatch batch = (NHistoryBatch)m_UndoStack[m_UndoStack.Count - 1];
			m_UndoStack.RemoveAt(m_UndoStack.Count - 1);
			Apply(batch, true);
			m_RedoStack.Add(batch);
		}

		public virtual void Redo()
		{
			if (m_RedoStack.Count == 0)
				return;
			NHistoryBatch batch = (NHistoryBatch)m_RedoStack[m_RedoStack.Count - 1];
			m_RedoStack.RemoveAt(m_RedoStack.Count - 1);
			Apply(batch, false);
			m_UndoStack.Add(batch);
		}

		/// <summary>Drops all recorded batches.</summary>
		public void Clear()
		{
			m_UndoStack.Clear();
			m_RedoStack.Clear();
			m_CurrentBatch = null;
			m_nBatchLevel = 0;
		}

		/// <summary>Drops all batches and returns to recording with the default undo depth.</summary>
		public void Reset()
		{
			Clear();
			m_bSuspend = false;
			m_bInternalSuspend = false;
			m_nUndoLevels = DefaultUndoLevels;
		}

		void Apply(NHistoryBatch batch, bool bBackwards)
		{
			m_bApplying = true;
			try
			{
				int count = batch.m_Records.Count;
				for (int i = 0; i < count; i++)
				{
					NHistoryRecord record = (NHistoryRecord)batch.m_Records[bBackwards ? count - 1 - i : i];
					record.Swap();
				}
			}
			finally
			{
				m_bApplying = false;
			}
		}

		#endregion

		#region Value copies

		/// <summary>A copy of a value that later changes to the original cannot reach.</summary>
		internal static object CopyValue(object value)
		{
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value.GetType().IsSerializable)
				return new NReflectorReplicator().Replicate(value);
			return value;
		}

		/// <summary>
		/// Writes the serialized state of source into target, in place where both hold an object of
		/// the same plain serializable class, so the non-serialized links of target's objects
		/// (mappers, parents) survive.
		/// </summary>
		internal static void CopyInPlace(object source, object target, Hashtable visited)
		{
			if (visited.ContainsKey(target))
				return;
			visited[target] = true;

			foreach (FieldInfo field in NReflectorReplicator.GetInstanceFields(target.GetType()))
			{
				if (field.IsNotSerialized || field.IsInitOnly)
					continue;
				object sourceValue = field.GetValue(source);
				object targetValue = field.GetValue(target);
				if (CanCopyInPlace(sourceValue, targetValue))
					CopyInPlace(sourceValue, targetValue, visited);
				else
					field.SetValue(target, sourceValue);
			}
		}

		internal static bool CanCopyInPlace(object sourceValue, object targetValue)
		{
			if (sourceValue == null || targetValue == null)
				return false;
			Type type = targetValue.GetType();
			return type == sourceValue.GetType() && type.IsClass && type.IsSerializable
				&& !type.IsArray && type != typeof(string)
				&& !typeof(ISerializable).IsAssignableFrom(type)
				&& !typeof(Delegate).IsAssignableFrom(type);
		}

		#endregion
	}

	class NHistoryBatch
	{
		internal string m_sName;
		internal ArrayList m_Records = new ArrayList();

		internal NHistoryBatch(string sName)
		{
			m_sName = sName;
		}

		internal bool HasAdded(INHistoryTarget target)
		{
			foreach (NHistoryRecord record in m_Records)
			{
				if (record.AddsTarget && record.m_Target == target)
					return true;
			}
			return false;
		}
	}

	/// <summary>One recorded change: a snapshot of the target's data that Swap exchanges with the current data.</summary>
	abstract class NHistoryRecord
	{
		internal INHistoryTarget m_Target;
		internal Type m_TargetType;
		internal Guid m_TargetId;
		internal INHistoryGUIDPool m_Pool;
		protected object m_Snapshot;

		protected NHistoryRecord(INHistoryTarget target, INHistoryGUIDPool pool)
		{
			m_Target = target;
			m_Pool = pool;
			if (target != null)
			{
				m_TargetType = target.GetType();
				m_TargetId = target.GetGUID();
			}
		}

		internal void Snapshot()
		{
			m_Snapshot = Capture(m_Target);
		}

		/// <summary>True for a record that brings its target into the document.</summary>
		internal virtual bool AddsTarget
		{
			get { return false; }
		}

		/// <summary>Restores the snapshot and keeps the data it replaced for the opposite direction.</summary>
		internal void Swap()
		{
			INHistoryTarget target = ResolveTarget();
			object current = Capture(target);
			Restore(target, m_Snapshot);
			m_Snapshot = current;
		}

		INHistoryTarget ResolveTarget()
		{
			if (m_Pool != null)
			{
				INHistoryTarget resolved = m_Pool.ResolveTarget(m_TargetType, m_TargetId);
				if (resolved != null)
					return resolved;
			}
			return m_Target;
		}

		protected abstract object Capture(INHistoryTarget target);
		protected abstract void Restore(INHistoryTarget target, object snapshot);
	}

	/// <summary>A field of the target, or of an object nested in it along a path of field names.</summary>
	class NFieldRecord : NHistoryRecord
	{
		string[] m_NestedObjectPath;
		string m_sFieldName;
		FieldCategoryMask m_Change;

		internal NFieldRecord(INHistoryTarget target, INHistoryGUIDPool pool, string[] nestedObjectPath, string sFieldName, FieldCategoryMask change)
			: base(target, pool)
		{
			m_NestedObjectPath = nestedObjectPath;
			m_sFieldName = sFieldName;
			m_Change = change;
		}

		object GetOwner(INHistoryTarget target)
		{
			object owner = target;
			if (m_NestedObjectPath != null)
			{
				foreach (string sName in m_NestedObjectPath)
				{
					if (sName == null)
						continue;
					owner = FindField(owner.GetType(), sName).GetValue(owner);
				}
			}
			return owner;
		}

		internal static FieldInfo FindField(Type type, string sName)
		{
			foreach (FieldInfo field in NReflectorReplicator.GetInstanceFields(type))
			{
				if (field.Name == sName)
					return field;
			}
			throw new MissingFieldException(type.FullName, sName);
		}

		protected override object Capture(INHistoryTarget target)
		{
			object owner = GetOwner(target);
			return NHistory.CopyValue(FindField(owner.GetType(), m_sFieldName).GetValue(owner));
		}

		protected override void Restore(INHistoryTarget target, object snapshot)
		{
			object owner = GetOwner(target);
			FieldInfo field = FindField(owner.GetType(), m_sFieldName);
			object current = field.GetValue(owner);
			if (NHistory.CanCopyInPlace(snapshot, current))
				NHistory.CopyInPlace(snapshot, current, new Hashtable());
			else
				field.SetValue(owner, snapshot);

			if (m_NestedObjectPath != null)
				target.OnNestedFieldChange(m_sFieldName, m_NestedObjectPath);
			else
				target.OnFieldChange(m_sFieldName, m_Change);
		}
	}

	/// <summary>The whole serialized state of the target.</summary>
	class NStateRecord : NHistoryRecord
	{
		internal NStateRecord(INHistoryTarget target, INHistoryGUIDPool pool)
			: base(target, pool)
		{
		}

		protected override object Capture(INHistoryTarget target)
		{
			return new NReflectorReplicator().Replicate(target);
		}

		protected override void Restore(INHistoryTarget target, object snapshot)
		{
			NHistory.CopyInPlace(snapshot, target, new Hashtable());
			target.OnStateChange();
		}
	}
}
