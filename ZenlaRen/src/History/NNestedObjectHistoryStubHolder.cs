using System;
using System.ComponentModel;

using ZenlaRen.Utility;

namespace ZenlaRen.History
{
	/// <summary>
	/// Provides a placeholder for serialisation of a <see cref="NNestedObjectHistoryStub"/>.
	/// </summary>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NNestedObjectHistoryStubHolder : ICloneable
	{
		#region Public data members =======================================

		/// <summary>
		/// Segment path locating the nested object; this is the only state that survives
		/// serialisation, so the stub can be rebuilt from it.
		/// </summary>
		public string[] m_NestedObjectPath;

		/// <summary>
		/// Not serialised, so it is null after deserialisation until RecreateStub runs.
		/// </summary>
		[NonSerialized]
		public NNestedObjectHistoryStub m_Stub;

		#endregion Public data members

		#region Public constructors =======================================

		/// <summary>
		/// Initializes a new instance of the <see cref="NNestedObjectHistoryStubHolder"/> class.
		/// </summary>
		public NNestedObjectHistoryStubHolder() {
			m_NestedObjectPath = null;
			m_Stub = null;
		}

		#endregion Public constructors

		public object Clone() {
			NNestedObjectHistoryStubHolder holder = new NNestedObjectHistoryStubHolder();
			// The copy gets its own array, so changing one path never alters the other; the stub
			// is not copied and stays null.
			holder.m_NestedObjectPath = (m_NestedObjectPath == null) ? null : (string[]) m_NestedObjectPath.Clone();

			return holder;
		}

		#region Public properties =========================================

		/// <summary>
		/// Gets a value indicating whether <see cref="m_NestedObjectPath"/> is valid. Call this before
		/// you call <see cref="RecreateStub"/>.
		/// </summary>
		public bool IsNestedObjectPathValid
		{
			get {
				if (m_NestedObjectPath == null) {
					return false;
				}

				// An empty path names no nested object, so it counts as invalid like null.
				if (m_NestedObjectPath.Length == 0) {
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="m_Stub"/> is valid.
		/// </summary>
		public bool IsStubValid
		{
			get {
				return (m_Stub != null);
			}
		}

		#endregion Public properties

		#region Public methods ============================================

		/// <summary>
		/// Recreates <see cref="m_Stub"/> using <see cref="m_NestedObjectPath"/> and <paramref name="parent"/>.
		/// Call this when deserialisation is complete. 
		/// </summary>
		public void RecreateStub(INRebindableParent parent) {
			// Recreate NestedObjectHistoryStub.
			if (parent.CanConvertTo(typeof (NHistory))  && this.IsNestedObjectPathValid) {
				// Conversion was checked above, so this cast is expected to succeed.
				NHistory generator = (NHistory) parent.ConvertTo(typeof (NHistory));
				this.m_Stub = new NNestedObjectHistoryStub(this.m_NestedObjectPath);
				this.m_Stub.BindToHistoryTarget(generator, parent as INHistoryTarget);
			}
			else {
				// Clearing the stub keeps IsStubValid false when the parent has no history or the
				// path is unusable.
				this.m_Stub = null;
			}
		}

		#endregion Public methods
	}
}
