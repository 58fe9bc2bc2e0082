using System;
using ZenlaRen.History;
using ZenlaRen.Utility;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// Common part of the style objects (fill effect, line, shadow, text) that live inside a history
	/// target: the parent back pointer and the history stub holder through which property changes
	/// are recorded along the object's path in the target.
	/// </summary>
	[Serializable]
	[System.ComponentModel.Editor(typeof(NObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public abstract class NStyleObject : INRebindable
	{
		public NNestedObjectHistoryStubHolder m_HistoryStubHolder;

		[NonSerialized]
		protected INRebindableParent m_Parent;

		/// <summary>Sets the path of field names from the history target to this object.</summary>
		public void InitHistoryStub(string[] nestedObjectPath)
		{
			m_HistoryStubHolder = new NNestedObjectHistoryStubHolder();
			m_HistoryStubHolder.m_NestedObjectPath = (string[])nestedObjectPath.Clone();
		}

		/// <summary>Records the field's current value before it changes.</summary>
		protected void RecordField(string sFieldName)
		{
			if (m_HistoryStubHolder != null && m_HistoryStubHolder.IsStubValid)
				m_HistoryStubHolder.m_Stub.RecordField(sFieldName);
		}

		/// <summary>Assigns a value to a field through a setter, recording it when it differs.</summary>
		protected void SetField<T>(ref T field, T value, string sFieldName)
		{
			if (object.Equals(field, value))
				return;
			RecordField(sFieldName);
			field = value;
			OnChanged();
		}

		/// <summary>Called after a property changed.</summary>
		protected virtual void OnChanged()
		{
		}

		protected object CloneObject()
		{
			NStyleObject clone = (NStyleObject)new NReflectorReplicator().Replicate(this);
			clone.m_Parent = m_Parent;
			return clone;
		}

		#region INRebindable

		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;
			if (m_HistoryStubHolder != null && parent != null)
				m_HistoryStubHolder.RecreateStub(parent);
			new NReflectorReplicator().UpdateBackpointers(this, parent);
		}

		public virtual void ClearBackpointers()
		{
			m_Parent = null;
			if (m_HistoryStubHolder != null)
				m_HistoryStubHolder.m_Stub = null;
			new NReflectorReplicator().ClearBackpointers(this);
		}

		public virtual void CreateNonSerializedObjects()
		{
			new NReflectorReplicator().CreateNonSerializedObjects(this);
		}

		public INRebindableParent GetParent()
		{
			return m_Parent;
		}

		public void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		#endregion

		/// <summary>Shows the object in an editor dialog; on OK the edited values are copied back.</summary>
		protected bool ShowEditor(string sTitle)
		{
			using (NObjectForm form = new NObjectForm(true))
			{
				form.Text = sTitle;
				form.m_ObjectIn = this;
				if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					return false;
				InitFrom(form.m_ObjectOut);
				return true;
			}
		}

		/// <summary>Copies the values of another object of the same kind into this one.</summary>
		protected abstract void InitFrom(object source);
	}
}
