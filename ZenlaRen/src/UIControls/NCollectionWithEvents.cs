using System;
using System.Collections;

namespace ZenlaRen.UIControls
{
	// ---------------------------------
	// NCollectionWithEvents
	// ---------------------------------
	/// <summary>
	/// Collection that raises ObjectAdded after each insert, with the added object as sender.
	/// </summary>
	[Serializable]
	public class NCollectionWithEvents : CollectionBase
	{
		[field: NonSerialized]
		public event EventHandler ObjectAdded;

		protected override void OnInsertComplete( int index, object value )
		{
			base.OnInsertComplete( index, value );
			if( ObjectAdded != null )
				ObjectAdded( value, EventArgs.Empty );
		}
	}
}
