using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZenlaRen.Utility
{
	/// <summary>
	/// Copies and rebinds object graphs through reflection.
	/// Replicate makes a deep copy the way serialization would ([NonSerialized] fields come back
	/// empty); the rebinding calls walk the object's child fields - the serialized fields and the
	/// non-serialized ones marked [NChildField] - and forward to every INRebindable found there.
	/// </summary>
	public class NReflectorReplicator
	{
		bool m_bCopyContextFields = true;

		public NReflectorReplicator()
		{
		}

		/// <summary>
		/// When false, CopyFields leaves the fields marked [NContextField] of the target as they are.
		/// </summary>
		public bool CopyContextFields
		{
			get { return m_bCopyContextFields; }
			set { m_bCopyContextFields = value; }
		}

		public object Replicate(object source)
		{
			if (source == null)
				return null;

			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return formatter.Deserialize(stream);
			}
		}

		public void UpdateBackpointers(object target, INRebindableParent parent)
		{
			foreach (INRebindable child in GetChildren(target))
				child.UpdateBackpointers(parent);
		}

		public void ClearBackpointers(object target)
		{
			foreach (INRebindable child in GetChildren(target))
				child.ClearBackpointers();
		}

		public void CreateNonSerializedObjects(object target)
		{
			foreach (INRebindable child in GetChildren(target))
				child.CreateNonSerializedObjects();
		}

		/// <summary>
		/// Assigns the serialized field values of source to target (both of the same class or
		/// source derived from target's class). Non-serialized fields of target keep their values.
		/// </summary>
		public void CopyFields(object source, object target)
		{
			if (source == null || target == null)
				return;

			Type type = target.GetType();
			if (!type.IsInstanceOfType(source))
				type = source.GetType();
			if (!type.IsInstanceOfType(target))
				throw new ArgumentException("CopyFields: source and target have unrelated types");

			foreach (FieldInfo field in GetInstanceFields(type))
			{
				if (field.IsNotSerialized || field.IsInitOnly)
					continue;
				if (!m_bCopyContextFields && field.IsDefined(typeof(ZenlaRen.History.NContextFieldAttribute), false))
					continue;
				field.SetValue(target, field.GetValue(source));
			}
		}

		/// <summary>All instance fields of the type and its base classes.</summary>
		internal static ArrayList GetInstanceFields(Type type)
		{
			ArrayList fields = new ArrayList();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					fields.Add(field);
			}
			return fields;
		}

		ArrayList GetChildren(object target)
		{
			ArrayList children = new ArrayList();
			if (target == null)
				return children;

			foreach (FieldInfo field in GetInstanceFields(target.GetType()))
			{
				if (field.IsNotSerialized && !field.IsDefined(typeof(NChildFieldAttribute), false))
					continue;

				INRebindable child = field.GetValue(target) as INRebindable;
				if (child != null && !object.ReferenceEquals(child, target))
					children.Add(child);
			}
			return children;
		}
	}
}
