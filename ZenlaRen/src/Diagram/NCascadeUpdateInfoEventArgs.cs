using System;
using System.ComponentModel;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Provides data for cascade updates
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]

	internal class NCascadeUpdateInfoEventArgs : EventArgs
	{
		//determines if "private recurcive call" is to be made 
		//while attempt to update externally is failed
		private bool			m_Internal;
		
		/// <summary>
		/// The flag is fixed at creation and is exposed as RecursiveCall.
		/// </summary>
		public NCascadeUpdateInfoEventArgs(bool bInternal) : base()
		{
			m_Internal = bInternal;
		}
		internal bool RecursiveCall
		{
			get
			{
				return m_Internal;
			}
		}
	}
}
