using System;
using ZenlaRen.Utility;

namespace ZenlaRen.Standard 
{
	/// <summary>Watermark collection: the watermarks of a control, in drawing order.</summary>
	[Serializable]
	public class NWatermarkCollection : NRebindableArrayList
	{
		public NWatermarkCollection() : base(typeof(NWatermark)) {}
	}
}
