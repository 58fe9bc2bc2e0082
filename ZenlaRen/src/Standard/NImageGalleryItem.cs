/*
 * A gallery item that also keeps an image file name and stores it in its registry string, ahead of
 * the base item's string and separated from it by a semicolon.
 */
using System;

namespace ZenlaRen.Standard
{
	internal class NImageGalleryItem : NGalleryItem
	{
		public NImageGalleryItem()
		{
		}

		public NImageGalleryItem(string sFileName, string sAlias) : base(sAlias)
		{
			m_sFileName = sFileName;
		}

		public string FileName { get{ return m_sFileName; } set{ m_sFileName = value; } }


		/// <since>3.1.1.12</since>
		internal override string SaveToRegistryString()
		{
			return m_sFileName + ";" + base.SaveToRegistryString();
		}

		/// <since>3.1.1.12</since>
		internal override bool LoadFromRegistryString(string sRegistryString)
		{
			// Example: "a.png;rest" sets the name to "a.png" and passes "rest" to the base loader;
			// without a semicolon the load fails and the name is unchanged.
			int nIndex = sRegistryString.IndexOf(";");

			if (nIndex == -1)
				return false;

			m_sFileName = sRegistryString.Substring(0, nIndex);
			return base.LoadFromRegistryString(sRegistryString.Substring(nIndex+1));
		}

		protected string m_sFileName;
	}
}
