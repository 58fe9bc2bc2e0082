/*
 * Holds a document background as a fill effect, a frame choice and two frame objects. Only the
 * frame named by FrameType is meant to be used, but both frames are kept and copied. Clone and
 * ShowEditor both copy values into an existing background through InitFromBackground.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using ZenlaRen.GraphicsCore;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// The background of a document: a fill inside an optional standard or image frame.
	/// </summary>
	[Serializable]
	[Editor(typeof(ZenlaRen.Utility.NObjectEditor), typeof(UITypeEditor))]
	public class NBackground : ICloneable
	{
		internal NFillEffect m_FillEffect;
		internal FrameType m_FrameType;
		internal NStandardFrame m_StandardFrame;
		internal NImageFrame m_ImageFrame;

		/// <summary>
		/// Creates every part, so InitFromBackground can always fill m_FillEffect in place without
		/// a null check.
		/// </summary>
		public NBackground()
		{
			m_FillEffect = new NFillEffect();
			m_FrameType = FrameType.None;
			m_StandardFrame = new NStandardFrame();
			m_ImageFrame = new NImageFrame();
		}

		[Category("Appearance"), Description("The fill inside the frame.")]
		public NFillEffect FillEffect
		{
			get { return m_FillEffect; }
			set { m_FillEffect = value; }
		}

		[Category("Appearance"), DefaultValue(FrameType.None), Description("Which frame surrounds the background.")]
		public FrameType FrameType
		{
			get { return m_FrameType; }
			set { m_FrameType = value; }
		}

		[Category("Appearance"), Description("The frame used when FrameType is StandardFrame.")]
		public NStandardFrame StandardFrame
		{
			get { return m_StandardFrame; }
			set { m_StandardFrame = value; }
		}

		[Category("Appearance"), Description("The frame used when FrameType is ImageFrame.")]
		public NImageFrame ImageFrame
		{
			get { return m_ImageFrame; }
			set { m_ImageFrame = value; }
		}

		public object Clone()
		{
			NBackground background = new NBackground();
			background.InitFromBackground(this);
			return background;
		}

		void InitFromBackground(NBackground source)
		{
			// The fill effect keeps its own object and only takes over the source's values. The
			// frames are replaced by clones, so the two backgrounds share no frame.
			m_FillEffect.InitFromFillEffect(source.m_FillEffect);
			m_FrameType = source.m_FrameType;
			m_StandardFrame = (NStandardFrame)source.m_StandardFrame.Clone();
			m_ImageFrame = (NImageFrame)source.m_ImageFrame.Clone();
		}

		/// <summary>Edits a copy in a dialog; on OK the values are taken over.</summary>
		public bool ShowEditor()
		{
			// On OK the dialog's result is copied into this instance rather than replacing it, so
			// references held to this background stay valid. On any other result nothing changes
			// and false is returned.
			using (ZenlaRen.Utility.NObjectForm form = new ZenlaRen.Utility.NObjectForm(true))
			{
				form.Text = "Background";
				form.m_ObjectIn = this;
				if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					return false;
				InitFromBackground((NBackground)form.m_ObjectOut);
				return true;
			}
		}
	}
}
