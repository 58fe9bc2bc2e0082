using System;
using System.Drawing;

using ZenlaRen.Standard;
using ZenlaRen.Utility;

namespace ZenlaRen.GraphicsCore
{
	/// <summary>
	/// State of a backplane: a filled, optionally framed and shadowed panel drawn behind an
	/// element. The rendering is done by the device's backplane renderer.
	/// </summary>
	[Serializable]
	public abstract class NBackplaneBase : INRebindable
	{
		internal NFillEffect m_FillEffect;
		internal NShadow m_Shadow;
		internal NStandardFrameBase m_StandardFrame;
		internal NImageFrameBase m_ImageFrame;
		internal FrameType m_FrameType;
		internal bool m_bVisible;
		internal BackplaneStyle m_nStyle;
		internal int m_nEdgePercent;
		internal SizeF m_Inflate;

		public abstract void UpdateBackpointers(INRebindableParent parent);
		public abstract void ClearBackpointers();
		public abstract void CreateNonSerializedObjects();
		public abstract INRebindableParent GetParent();
		public abstract void SetParent(INRebindableParent parent);
	}

	/// <summary>
	/// A drawing surface the standard elements (labels, watermarks, text) render to.
	/// </summary>
	public abstract class NGraphicsDeviceBase
	{
		protected NInteractivity m_EventSinkInteractivity;
		protected int m_nEventSinkID;

		/// <summary>Size of the surface in pixels.</summary>
		public abstract Size CameraSurfaceDimensions { get; }

		public abstract ZenlaRen.Graphics2D.NBackplaneRenderer BackplaneRenderer { get; }

		/// <summary>The interactivity and id that the next drawn element belongs to.</summary>
		public virtual void SetEventSink(NInteractivity interactivity, int nID)
		{
			m_EventSinkInteractivity = interactivity;
			m_nEventSinkID = nID;
		}

		/// <summary>
		/// The natural size of the fill effect's image. The fill effects here paint colours and
		/// gradients only, which have no size of their own.
		/// </summary>
		public virtual SizeF GetImageBestSize(NFillEffect fillEffect)
		{
			return SizeF.Empty;
		}
	}
}
