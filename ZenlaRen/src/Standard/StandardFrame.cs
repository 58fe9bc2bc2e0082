using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;
using ZenlaRen.GraphicsCore;

namespace ZenlaRen.Standard
{
	/// <summary>
	/// This enumeration defines the predefined types of a standard frame.
	/// </summary>
	/// 
	public enum PredefinedStandardFrame
	{
		None,
		SingleFixed,
		Sunken,
		Raised,
		SunkenRaised,
		RaisedSunken
	};


	/// <summary>
	/// This class defines a particular type of user frame. 
	/// It can be used on all NGallery and ZenlaRen charts.
	/// </summary>
	/// <remarks>
	///	Use this class to create user-defined frame bars that can be assign to gallery items.
	/// The user-defined frames, contrary to image frames, can have variable thickness.
	///	The style of the frame may be selected with the FrameBevelStyle enum. For best results
	///	use appropriate colors for the dark and bright sides.
	///	<p><b>Example (C#):</b><pre>
	///	NImageGalleryItem m_Legend1 = new NImageGalleryItem();
	///	NStandardFrame frame = new NStandardFrame();
	///	
	///	frame.BevelWidth = 2;
	///	frame.Border.Color = Color.Black;
	///	frame.Border.Width = 1;
	///	frame.BevelDistance = 2;
	///	frame.InnerDark = Color.Yellow;
	///	frame.InnerLight = Color.White;
	///	frame.InnerStyle = FrameBevelStyle.Sunken;
	///	frame.OuterDark = Color.MediumBlue;
	///	frame.OuterLight = Color.Purple;
	///	frame.OuterStyle = FrameBevelStyle.Raised;
	///	frame.BevelDistanceColor = Color.Green;
	///	
	///	m_Legend1.Frame = frame;
	///	.
	///	.
	///	myModuleGallery.AddItem(m_Legend1);
	///	</pre></p>
	/// <p><b>Example (VB.NET):</b><pre>
	///	Dim m_Legend1 As New NImageGalleryItem
	///	
	///	Dim frame As New NStandardFrame
	///	
	///	frame.BevelWidth = 2
	///	frame.Border.Color = Color.Black
	///	frame.Border.Width = 1
	///	frame.BevelDistance = 2
	///	frame.InnerDark = Color.Yellow
	///	frame.InnerLight = Color.White
	///	frame.InnerStyle = FrameBevelStyle.Sunken
	///	frame.OuterDark = Color.MediumBlue
	///	frame.OuterLight = Color.Purple
	///	frame.OuterStyle = FrameBevelStyle.Raised
	///	frame.BevelDistanceColor = Color.Green
	///	
	///	m_Legend1.Frame = frame
	///	.
	///	.
	///	.
	///	myModuleGallery.AddItem(m_Legend1)
	///	</pre></p>
	/// </remarks>
	/// <seealso cref="NImageFrame"/>
	/// <seealso cref="NGallery"/>
	/// <see cref="NImageGalleryItem"/>
	/// <image name="StandardFrame.gif"/>
	[Serializable]
	[Editor(typeof(Utility.NObjectEditor), typeof(UITypeEditor))]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class NStandardFrame : NStandardFrameBase, Utility.INUserControlSupport
	{
		/// <summary>
		/// Constructs a new object.
		/// </summary>
		public NStandardFrame()
		{
			// The border is the only field set here; bevel styles, widths and colors keep whatever
			// the base or field initializers give them.
			m_Border = new NLineProperties();

		}

		#region INUserControlSupport members
		/// <since>5.3.1</since>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Utility.NUserControlBase GetUserControl()
		{ 
			// A fresh control is built on every call, so callers own it and nothing is shared
			// between editors.
			return new NImageAndStandardFramePropertiesUC();
		}
		#endregion


		#region Properties
		/// <summary>
		/// The outer style of the NStandardFrame
		/// </summary>
		/// <remarks>
		///		The outer style of the frame may be selected with the FrameBevelStyle enum. For best results
		///		use appropriate colors for the dark and bright sides.
		///		<p><b>Example (C#):</b><pre>
		///		NImageGalleryItem m_Legend1 = new NImageGalleryItem();
		///		NStandardFrame frame = new NStandardFrame();
		///		
		///		frame.BevelWidth = 2;
		///		frame.Border.Color = Color.Black;
		///		frame.Border.Width = 1;
		///		frame.BevelDistance = 2;
		///		frame.InnerDark = Color.Yellow;
		///		frame.InnerLight = Color.White;
		///		frame.InnerStyle = FrameBevelStyle.Sunken;
		///		frame.OuterDark = Color.MediumBlue;
		///		frame.OuterLight = Color.Purple;
		///		frame.OuterStyle = FrameBevelStyle.Raised;
		///		frame.BevelDistanceColor = Color.Green;
		///		
		///		m_Legend1.Frame = frame;
		///		.
		///		.
		///		myModuleGallery.AddItem(m_Legend1);
		///		</pre></p>
		///		<p><b>Example (VB.NET):</b><pre>
		///		Dim m_Legend1 As New NImageGalleryItem
		///		
		///		Dim frame As New NStandardFrame
		///		
		///		frame.BevelWidth = 2
		///		frame.Border.Color = Color.Black
		///		frame.Border.Width = 1
		///		frame.BevelDistance = 2
		///		frame.InnerDark = Color.Yellow
		///		frame.InnerLight = Color.White
		///		frame.InnerStyle = FrameBevelStyle.Sunken
		///		frame.OuterDark = Color.MediumBlue
		///		frame.OuterLight = Color.Purple
		///		frame.OuterStyle = FrameBevelStyle.Raised
		///		frame.BevelDistanceColor = Color.Green
		///		
		///		m_Legend1.Frame = frame
		///		.
		///		.
		///		.
		///		myModuleGallery.AddItem(m_Legend1)
		///		</pre></p>
		/// </remarks>
		[Category("Appearance"), Description("Controls the outer style of the frame."), DefaultValue(FrameBevelStyle.None)]
		public FrameBevelStyle OuterStyle
		{
			get { return m_nOuterStyle; }
			set{ m_nOuterStyle = value; }
		}

		/// <summary>
		/// The inner style of the NStandardFrame
		/// </summary>
		/// <remarks>
		///		The inner style of the frame may be selected with the FrameBevelStyle enum. For best results
		///		use appropriate colors for the dark and bright sides.
		///		<p><b>Example (C#):</b><pre>
		///		NImageGalleryItem m_Legend1 = new NImageGalleryItem();
		///		NStandardFrame frame = new NStandardFrame();
		///		
		///		frame.BevelWidth = 2;
		///		frame.Border.Color = Color.Black;
		///		frame.Border.Width = 1;
		///		frame.BevelDistance = 2;
		///		frame.InnerDark = Color.Yellow;
		///		frame.InnerLight = Color.White;
		///		frame.InnerStyle = FrameBevelStyle.Sunken;
		///		frame.OuterDark = Color.MediumBlue;
		///		frame.OuterLight = Color.Purple;
		///		frame.OuterStyle = FrameBevelStyle.Raised;
		///		frame.BevelDistanceColor = Color.Green;
		///		
		///		m_Legend1.Frame = frame;
		///		.
		///		.
		///		myModuleGallery.AddItem(m_Legend1);
		///		</pre></p>
		///		<p><b>Example (VB.NET):</b><pre>
		///		Dim m_Legend1 As New NImageGalleryItem
		///		
		///		Dim frame As New NStandardFrame
		///		
		///		frame.BevelWidth = 2
		///		frame.Border.Color = Color.Black
		///		frame.Border.Width = 1
		///		frame.BevelDistance = 2
		///		frame.InnerDark = Color.Yellow
		///		frame.InnerLight = Color.White
		///		frame.InnerStyle = FrameBevelStyle.Sunken
		///		frame.OuterDark = Color.MediumBlue
		///		frame.OuterLight = Color.Purple
		///		frame.OuterStyle = FrameBevelStyle.Raised
		///		frame.BevelDistanceColor = Color.Green
		///		
		///		m_Legend1.Frame = frame
		///		.
		///		.
		///		.
		///		myModuleGallery.AddItem(m_Legend1)
		///		</pre></p>
		/// </remarks>
		[Category("Appearance"), Description("Controls the inner style of the frame."), DefaultValue(FrameBevelStyle.None)]
		public FrameBevelStyle InnerStyle
		{
			get { return m_nInnerStyle; }
			set { m_nInnerStyle = value; }
		}

		/// <summary>
		/// The width of the bevels.
		/// </summary>
		[Category("Size"), Description("Controls the width of the inner and the outer bevels."), DefaultValue(1)]
		public int BevelWidth
		{
			get { return m_nBevelWidth; }
			set{ m_nBevelWidth = value; }
		}
	
		/// <summary>
		/// The distance between the two bevels.
		/// </summary>
		[Category("Size"), Description("Controls the distance between the inner and the outer bevel."), DefaultValue(0)]
		public int BevelDistance
		{
			get { return m_nBevelDistance; }
			set{ m_nBevelDistance = value; }
		}

		/// <summary>
		/// The color of the light inner bevel side.
		/// </summary>
		[Category("Appearance"), Description("The color of the light inner bevel side."), DefaultValue(typeof(Color), "Control")]
		public Color InnerLight
		{
			get{ return m_InnerLight; }
			set{ m_InnerLight = value; }
		}

		/// <summary>
		/// The color of the dark inner bevel side.
		/// </summary>
		[Category("Appearance"), Description("The color of the dark inner bevel side."), DefaultValue(typeof(Color), "ControlDarkDark")]
		public Color InnerDark
		{
			get{ return m_InnerDark; }
			set{ m_InnerDark = value; }
		}

		/// <summary>
		/// The color of the light outer bevel side.
		/// </summary>
		[Category("Appearance"), Description("The color of the light outer bevel side."), DefaultValue(typeof(Color), "ControlLightLight")]
		public Color OuterLight
		{
			get{ return m_OuterLight; }
			set{ m_OuterLight = value; }
		}

		/// <summary>
		/// The color of the dark outer bevel side.
		/// </summary>
		[Category("Appearance"), Description("The color of the dark outer bevel side."), DefaultValue(typeof(Color), "ControlDark")]
		public Color OuterDark
		{
			get{ return m_OuterDark; }
			set{ m_OuterDark = value; }
		}
	
		/// <summary>
		/// The color of the distance between the two bevels.
		/// </summary>
		[Category("Appearance"), Description("The color used to fill the gap between the inner and the outer bevel."), DefaultValue(typeof(Color), "ControlDark")]
		public Color BevelDistanceColor
		{
			get{ return m_BevelDistanceColor; }
			set{ m_BevelDistanceColor = value; }
		}

		/// <summary>
		/// The line style used to draw the border of the frame bar.
		/// </summary>
		[Category("Appearance"), Description("Controls the line properties applied on the border of the frame.")]
		public NLineProperties Border
		{
			// The stored border is cast back on every read, so assigning a different line type
			// through the base field would make this getter throw.
			get{ return (NLineProperties)m_Border; }
			set{ m_Border = value; }
		}
		#endregion

		#region ICloneable members
		/// <since>3.1.0.1</since>
		public override Object Clone()
		{
			// The copy is rebuilt through InitFromFrameProperties, so only what that method copies
			// reaches the clone; a subclass gets a plain NStandardFrame back.
			NStandardFrame p = new NStandardFrame();
			p.InitFromFrameProperties(this);
			return p;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// A shortcut to initialize the current object with one of the predefined standard frame styles.
		/// </summary>
		/// <param name="style">A predefined standard frame style.</param>
		public void SetPredefinedFrameStyle(PredefinedStandardFrame style)
		{
			// Each preset overwrites only the fields it names; colors are never touched, and None
			// and SingleFixed leave bevel width and distance as they were.
			switch(style)
			{
				case PredefinedStandardFrame.None:
				{
					m_nOuterStyle = FrameBevelStyle.None;
					m_nInnerStyle = FrameBevelStyle.None;
					
					// A zero border width is how None hides the border line; the border color is
					// left unchanged.
					m_Border.m_nWidth = 0;
					
					break;
				}

				case PredefinedStandardFrame.SingleFixed:
				{
					m_nOuterStyle = FrameBevelStyle.None;
					m_nInnerStyle = FrameBevelStyle.None;
					
					m_Border.m_nWidth = 1;
					// SingleFixed is the only preset that sets a border color, so a frame switched
					// from SingleFixed to another preset keeps black on its hidden border.
					m_Border.m_Color = Color.Black;
					
					break;
				}

				case PredefinedStandardFrame.Sunken:
				{
					m_nOuterStyle = FrameBevelStyle.Sunken;
					m_nInnerStyle = FrameBevelStyle.Sunken;
					
					m_Border.m_nWidth = 0;
					
					m_nBevelWidth = 1;
					m_nBevelDistance = 0;
					
					break;
				}
				
				case PredefinedStandardFrame.Raised:
				{
					m_nOuterStyle = FrameBevelStyle.Raised;
					m_nInnerStyle = FrameBevelStyle.Raised;
					
					m_Border.m_nWidth = 0;
					
					m_nBevelWidth = 1;
					m_nBevelDistance = 0;
					
					break;
				}

				case PredefinedStandardFrame.SunkenRaised:
				{
					m_nOuterStyle = FrameBevelStyle.Sunken;
					m_nInnerStyle = FrameBevelStyle.Raised;
					
					m_Border.m_nWidth = 0;
					
					// The combined presets use width 2, one more than the single-style presets, so
					// each of the two bevels in a sunken/raised pair stays visible.
					m_nBevelWidth = 2;
					m_nBevelDistance = 0;
					
					break;
				}

				case PredefinedStandardFrame.RaisedSunken:
				{
					m_nOuterStyle = FrameBevelStyle.Raised;
					m_nInnerStyle = FrameBevelStyle.Sunken;
					
					m_Border.m_nWidth = 0;
					
					m_nBevelWidth = 2;
					m_nBevelDistance = 0;
					
					break;
				}
			}
		}		

		/// <summary>
		/// Shows a modal dialog that allow the user to change the properties of the NStandardFrame
		/// </summary>
		/// <returns><i>true</i> if the user chooses OK; otherwise, <i>false</i>.</returns>
		/// <remarks>
		/// Use this method to show a dialog that allow the user to change the properties of
		/// the NStandardFrame derived object..
		/// The dialog starts at its default position.
		/// Please note that this function does not support sub-classes of NStandardFrame.
		/// </remarks>
		public bool ShowEditor()
		{
			// The location is ignored by Windows Forms when the start position is
			// WindowsDefaultLocation, so the zero point has no effect here.
			return ShowEditor(FormStartPosition.WindowsDefaultLocation, new Point(0, 0));
		}

		/// <summary>
		/// Shows a modal dialog that allow the user to change the properties of the given NStandardFrame
		/// </summary>
		/// <returns><i>true</i> if the user chooses OK; otherwise, <i>false</i>.</returns>
		/// <param name="startPosition">One of the <see cref="FormStartPosition"/> values.</param>
		/// <param name="location">The location of the top-left corner of the form.</param>
		/// <remarks>
		/// Use this method to show a dialog that allow the user to change the properties of
		/// the NStandardFrame derived object.
		/// Please note that this function does not support sub-classes of NStandardFrame.
		/// </remarks>
		/// <since>3.1.0.1</since>
		public bool ShowEditor(FormStartPosition startPosition, Point location)
		{
			Utility.NObjectForm frmEditor = new Utility.NObjectForm(true);

			// The dialog edits a copy made through Clone, so cancelling leaves this frame as it
			// was.
			frmEditor.m_ObjectIn = Clone();

			frmEditor.StartPosition = startPosition;
			frmEditor.Location = location;

			// Only Cancel is treated as a refusal; any other dialog result applies the edited
			// values.
			if (frmEditor.ShowDialog() == DialogResult.Cancel)
				return false;

			// The output is cast to NStandardFrame, which is why subclasses of this frame are not
			// supported by the editor.
			InitFromFrameProperties((NStandardFrame)frmEditor.m_ObjectOut);

			return true;
		}
		#endregion
	}
}
