using System;

namespace ZenlaRen.Utility
{
	/// <summary>
	/// An object that keeps non-serialized back pointers to its parent; after a copy or a load the
	/// pointers are rebuilt with UpdateBackpointers.
	/// </summary>
	public interface INRebindable
	{
		void UpdateBackpointers(INRebindableParent parent);
		void ClearBackpointers();
		void CreateNonSerializedObjects();
		INRebindableParent GetParent();
		void SetParent(INRebindableParent parent);
	}

	/// <summary>
	/// A parent in the rebinding chain: answers for its own type or asks up the chain.
	/// </summary>
	public interface INRebindableParent
	{
		bool CanConvertTo(Type parentType);
		object ConvertTo(Type parentType);
	}

	/// <summary>
	/// Notified by a rebindable list when its content changes.
	/// </summary>
	public interface INArrayListCallback
	{
		void OnChange();
	}

	/// <summary>
	/// Marks a non-serialized field that still belongs to the object (not a back pointer), so the
	/// replicator visits it when rebinding.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class NChildFieldAttribute : Attribute
	{
	}
}
