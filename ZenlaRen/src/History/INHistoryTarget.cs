using System;

namespace ZenlaRen.History
{
	/// <summary>
	/// Categories of a field change, handed to the target after the field was set or restored.
	/// </summary>
	[Flags]
	public enum FieldCategoryMask
	{
		/// <summary>Look only (visibility, hover, z-order): nothing to rebuild</summary>
		AppearanceChange = 1,
		Behaviour = 2,
		Bounds = 4,
		Constraints = 8,
		Geometry = 16,
		Locks = 32,
		Movement = 64,
		ZOrder = 128,
		/// <summary>Changes after which paths and layout must be rebuilt</summary>
		LayoutChange = Bounds | Geometry | Movement,
		/// <summary>Look that moves or reshapes the object (connector style, location, size; tracked bounds and points)</summary>
		Appearance = AppearanceChange | LayoutChange,
		All = Appearance | Behaviour | Bounds | Constraints | Geometry | Locks | Movement | ZOrder
	}

	/// <summary>
	/// An object whose changes the history records. It is found again by its GUID, and told
	/// about every change the history makes to it.
	/// </summary>
	public interface INHistoryTarget
	{
		Guid GetGUID();
		void OnFieldChange(string fieldName, FieldCategoryMask change);
		void OnNestedFieldChange(string fieldName, string[] nestedObjectPath);
		void OnStateChange();
		void OnNestedStateChange(string[] nestedObjectPath);
		void OnAfterAdd();
		void OnBeforeDelete();
	}

	/// <summary>
	/// A collection of history targets, found through the pool by its GUID.
	/// </summary>
	public interface INHistoryTargetCollection
	{
	}

	/// <summary>
	/// Finds the current instance of a recorded target, so records survive objects being
	/// replaced (for example after a load or a copy).
	/// </summary>
	public interface INHistoryGUIDPool
	{
		INHistoryTarget ResolveTarget(Type type, Guid id);
		INHistoryTargetCollection ResolveCollection(Type type, Guid id);
	}

	/// <summary>
	/// Marks a field that belongs to the object's place in its document rather than to its
	/// settings; NReflectorReplicator.CopyFields skips it when CopyContextFields is false.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class NContextFieldAttribute : Attribute
	{
	}
}
