/*
 * Keeps every element it stores through Add, Insert or the indexer pointed at this list as its
 * parent, and reports each Add, Insert, Remove, RemoveAt, Clear and indexer set to the list's own
 * parent when that parent implements INArrayListCallback. The list is also a link in the parent
 * chain: type lookups that the list cannot answer itself go on to m_Parent.
 */
using System;
using System.Collections;

namespace ZenlaRen.Utility
{
	/// <summary>
	/// An array list whose elements are bound to the list as their parent. The element type is
	/// kept for editors. A parent that implements INArrayListCallback is told about every change.
	/// </summary>
	[Serializable]
	public class NRebindableArrayList : ArrayList, INRebindable, INRebindableParent
	{
		protected string m_sName;
		protected Type m_ElementType;

		/// <summary>
		/// Comes back null after deserialization, so OnChange reports nothing and ConvertTo stops
		/// at this list until UpdateBackpointers or SetParent sets it again.
		/// </summary>
		[NonSerialized]
		protected INRebindableParent m_Parent;

		/// <summary>
		/// The name defaults to the element type's name, so new NRebindableArrayList(typeof(NTab))
		/// gets the name "NTab".
		/// </summary>
		public NRebindableArrayList(Type elementType)
			: this(elementType.Name, elementType)
		{
		}

		public NRebindableArrayList(string name, Type elementType)
		{
			m_sName = name;
			m_ElementType = elementType;
		}

		public string Name
		{
			get { return m_sName; }
		}

		public Type ElementType
		{
			get { return m_ElementType; }
		}

		#region Changes

		public override int Add(object value)
		{
			int index = base.Add(value);
			BindElement(value);
			OnChange();
			return index;
		}

		public override void Insert(int index, object value)
		{
			base.Insert(index, value);
			BindElement(value);
			OnChange();
		}

		/// <summary>
		/// Only the binding side is handled on insertion: Remove, RemoveAt and Clear leave the
		/// removed elements' parent pointers as they were.
		/// </summary>
		public override void Remove(object obj)
		{
			base.Remove(obj);
			OnChange();
		}

		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);
			OnChange();
		}

		public override void Clear()
		{
			base.Clear();
			OnChange();
		}

		public override object this[int index]
		{
			get { return base[index]; }
			// The new element is bound to this list; the element it replaces is not unbound.
			set
			{
				base[index] = value;
				BindElement(value);
				OnChange();
			}
		}

		void BindElement(object value)
		{
			INRebindable element = value as INRebindable;
			if (element != null)
				element.UpdateBackpointers(this);
		}

		void OnChange()
		{
			INArrayListCallback callback = m_Parent as INArrayListCallback;
			if (callback != null)
				callback.OnChange();
		}

		#endregion

		#region INRebindable

		/// <summary>
		/// Elements are bound to this list, not to the given parent, so the chain runs element,
		/// list, parent.
		/// </summary>
		public virtual void UpdateBackpointers(INRebindableParent parent)
		{
			m_Parent = parent;
			foreach (object element in this)
				BindElement(element);
		}

		public virtual void ClearBackpointers()
		{
			m_Parent = null;
			foreach (object element in this)
			{
				INRebindable rebindable = element as INRebindable;
				if (rebindable != null)
					rebindable.ClearBackpointers();
			}
		}

		public virtual void CreateNonSerializedObjects()
		{
			foreach (object element in this)
			{
				INRebindable rebindable = element as INRebindable;
				if (rebindable != null)
					rebindable.CreateNonSerializedObjects();
			}
		}

		public virtual INRebindableParent GetParent()
		{
			return m_Parent;
		}

		public virtual void SetParent(INRebindableParent parent)
		{
			m_Parent = parent;
		}

		#endregion

		#region INRebindableParent

		public virtual bool CanConvertTo(Type parentType)
		{
			if (parentType.IsInstanceOfType(this))
				return true;
			return m_Parent != null && m_Parent.CanConvertTo(parentType);
		}

		/// <summary>
		/// Asked for its own type, the list answers with itself. Asked for another type, it hands
		/// the question to m_Parent, and so on up the chain. With no parent, or with no link that
		/// can answer, the result is null.
		/// </summary>
		public virtual object ConvertTo(Type parentType)
		{
			if (parentType.IsInstanceOfType(this))
				return this;
			if (m_Parent != null && m_Parent.CanConvertTo(parentType))
				return m_Parent.ConvertTo(parentType);
			return null;
		}

		#endregion
	}
}
