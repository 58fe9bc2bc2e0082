using System;
using System.Reflection;

namespace ZenlaRen.History
{
	/// <summary>
	/// Makes recorded field changes for one target: UpdateField records the old value, sets the
	/// new one on the target's field and tells the target.
	/// </summary>
	public class NHistoryTargetStub
	{
		protected NHistory m_History;
		protected INHistoryGUIDPool m_GUIDPool;
		protected INHistoryTarget m_Target;

		public NHistoryTargetStub(NHistory history, INHistoryGUIDPool guidPool, INHistoryTarget target)
		{
			m_History = history;
			m_GUIDPool = guidPool;
			m_Target = target;
		}

		/// <summary>Returns false (and changes nothing) when the new value equals the old one.</summary>
		public virtual bool UpdateField(object oldValue, object newValue, string fieldName, FieldCategoryMask change)
		{
			if (object.Equals(oldValue, newValue))
				return false;

			if (m_History != null)
				m_History.RecordPropertyChange(m_Target, m_GUIDPool, fieldName, change);

			FieldInfo field = NFieldRecord.FindField(m_Target.GetType(), fieldName);
			field.SetValue(m_Target, newValue);
			m_Target.OnFieldChange(fieldName, change);
			return true;
		}
	}

	/// <summary>
	/// Records changes of the fields of an object nested in a history target, found from the
	/// target along m_NestedObjectPath.
	/// </summary>
	public class NNestedObjectHistoryStub
	{
		public NHistory m_History;
		public INHistoryTarget m_Target;
		public string[] m_NestedObjectPath;

		public NNestedObjectHistoryStub(string[] nestedObjectPath)
		{
			m_NestedObjectPath = nestedObjectPath;
		}

		public void BindToHistoryTarget(NHistory history, INHistoryTarget target)
		{
			m_History = history;
			m_Target = target;
		}

		/// <summary>Call before the field changes.</summary>
		public void RecordField(string fieldName)
		{
			if (m_History != null && m_Target != null)
				m_History.RecordNestedFieldChange(m_Target, m_NestedObjectPath, fieldName);
		}
	}
}
