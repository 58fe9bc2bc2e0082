/*
 * Holds the settings for one image frame: its type, corner and tube sizes, edge rounding percents,
 * bevel light and shadow colors, border and drop shadow, all kept in fields inherited from
 * NImageFrameBase. The constructor seeds those fields from the same constants the DefaultValue
 * attributes name, so a property grid sees a new frame as unchanged. SetPredefinedFrameStyle first
 * writes a shared base of shadow, tube and corner values and then a per-style set on top.
 * ShowEditor gives a clone to a modal NObjectForm and copies the edited object back through
 * InitFromFrameProperties unless the dialog returns Cancel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Runtime.InteropServices;

using ZenlaRen.Utility;
using ZenlaRen.Graphics2D;
using ZenlaRen.GraphicsCore;


namespace ZenlaRen.Standard
{
	#region NImageFrame

	/// <summary>
	/// The Editor attribute makes NObjectEditor the UITypeEditor a property grid opens for values
	/// of this type, and AutoDual exposes the members to COM through a dual interface.
	/// </summary>
	[Serializable]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Editor( typeof(NObjectEditor), typeof(UITypeEditor) )]
	public class NImageFrame : NImageFrameBase, INUserControlSupport
	{
		/// <summary>
		/// Each default constant feeds both the constructor and a DefaultValue attribute, so
		/// changing one keeps the two in step.
		/// </summary>
		private const float defaultTopCornersHeight = 30;
		private const float defaultLeftCornersWidth = 30;
		private const float defaultRightCornersWidth = 30;
		private const float defaultBottomCornersHeight = 30;

		/// <summary>
		/// Top and bottom tubes default to 20 and the side tubes to 15.
		/// </summary>
		private const float defaultLeftTubeSize = 15;
		private const float defaultTopTubeSize = 20;
		private const float defaultRightTubeSize = 15;
		private const float defaultBottomTubeSize = 20;

		/// <summary>
		/// Both rounding percents start at 50; every preset in SetPredefinedFrameStyle lowers them,
		/// for example to 25 and 15.
		/// </summary>
		private const float defaultOuterEdgePercent = 50;
		private const float defaultInnerEdgePercent = 50;

		private const int defaultLightEffectSize = 5;
		private const ImageFrameType defaultType = ImageFrameType.Round;

		/// <summary>
		/// Fills every inherited field that the properties below expose, so a new frame never
		/// returns null from Border, Shadow or FillEffect.
		/// </summary>
		public NImageFrame()
		{
			this.m_nType = defaultType;
			this.m_nLightEffectSize = defaultLightEffectSize;

			this.m_fTopCornersHeight = defaultTopCornersHeight;
			this.m_fLeftCornersWidth = defaultLeftCornersWidth;
			this.m_fRightCornersWidth = defaultRightCornersWidth;
			this.m_fBottomCornersHeight = defaultBottomCornersHeight;

			this.m_fLeftTubeSize = defaultLeftTubeSize;
			this.m_fTopTubeSize = defaultTopTubeSize;
			this.m_fRightTubeSize = defaultRightTubeSize;
			this.m_fBottomTubeSize = defaultBottomTubeSize;

			this.m_fOuterEdgePercent = defaultOuterEdgePercent;
			this.m_fInnerEdgePercent = defaultInnerEdgePercent;

			// These colors have no constant, so they must be kept equal by hand to the
			// DefaultValue strings on LightColor and ShadowColor: alpha 125 white and alpha 125
			// black.
			this.m_LightColor = Color.FromArgb( 125, 255, 255, 255 );
			this.m_ShadowColor = Color.FromArgb( 125, 0, 0, 0 );
			// Matches the "Control" DefaultValue on BackgroundColor.
			this.m_BackgroundColor = Color.FromKnownColor( KnownColor.Control );
			
			// The drop shadow has its color, a 7 by 7 area and a 7,7 offset set here, but its type
			// starts as None.
			this.m_Shadow = new NShadow();
			this.m_Shadow.m_Color = Color.FromArgb( 32, 0, 0, 0 );
			this.m_Shadow.m_ShadowArea = new SizeF( 7, 7 );
			this.m_Shadow.m_Offset = new PointF( 7, 7 );
			this.m_Shadow.m_nType = global::ZenlaRen.GraphicsCore.ShadowType.None;
			this.m_FillEffect = new NFillEffect();
			// Besides the main border, a dark (Gray) and a light (LightGray) line are created; no
			// property in this class exposes those two.
			this.m_Border = new NLineProperties();
			this.m_BorderDark = new NLineProperties();
			this.m_BorderDark.m_Color = Color.Gray;
			this.m_BorderLight = new NLineProperties();
			this.m_BorderLight.m_Color = Color.LightGray;
		}

		/// <summary>
		/// Hidden from IntelliSense; each call builds a new properties control, which the caller
		/// then owns.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NUserControlBase GetUserControl() { return new NImageAndStandardFramePropertiesUC(); }

		/// <summary>
		/// The Type of the image frame.
		/// </summary>
		[Category("Appearance")]
		[Description("The type of the image frame.")]
		[DefaultValue(defaultType)]
		new public ImageFrameType Type
		{
			// Hides the base member of the same name; the setter stores any enum value unchecked.
			get { return m_nType; }
			set { m_nType = value; }
		}


		/// <summary>
		/// The BackgroundColor of the frame.
		/// </summary>
		[Category("Appearance")]
		[Description("The background color of the frame.")]
		[DefaultValue(typeof(System.Drawing.Color), "Control")]
		new public Color BackgroundColor
		{
			get { return m_BackgroundColor; }
			set { m_BackgroundColor = value; }
		}

		/// <summary>
		/// The FillEffect applied on the frame.
		/// </summary>
		[Category("Appearance")]
		[Description("The fill effect applied on the frame.")]
		new public NFillEffect FillEffect
		{
			// The inherited field is cast on every read, so any object of another type stored in
			// it through the base class would make this getter throw InvalidCastException.
			get { return (NFillEffect)m_FillEffect; }
			// The setter stores the reference as given, null included; nothing is copied.
			set { this.m_FillEffect = value; }
		}

		/// <summary>
		/// Border properties
		/// </summary>
		[Category("Appearance")]
		[Description("Controls the border of the image frame.")]
		new public NLineProperties Border
		{
			get { return (NLineProperties)this.m_Border; }
			set { this.m_Border = value; }
		}

		/// <summary>
		/// Shadow properties
		/// </summary>
		[Category("Appearance")]
		[Description("Controls the shadow of the image frame.")]
		new public NShadow Shadow
		{
			get { return (NShadow)this.m_Shadow; }
			set { this.m_Shadow = value; }
		}


		/// <summary>
		/// LightEffectSize of the bevel effect, in pixel
		/// </summary>
		[Category("Bevel Effect")]
		[Description("Controls the size of the light bevel.")]
		[DefaultValue(defaultLightEffectSize)]
		public int LightEffectSize
		{
			// Stored without range checks; the presets use values from 0 to 6.
			get { return m_nLightEffectSize; }
			set { this.m_nLightEffectSize = value; }
		}

		/// <summary>
		/// Light color of the bevel effect
		/// </summary>
		[Category("Bevel Effect")]
		[Description("The light color of the bevel effect applied on the frame.")]
		[DefaultValue(typeof(System.Drawing.Color), "125, 255, 255, 255")]
		public Color LightColor
		{
			get { return m_LightColor; }
			set { m_LightColor = value; }
		}

		/// <summary>
		/// Shadow of the bevel effect
		/// </summary>
		[Category("Bevel Effect")]
		[Description("The shadow color of the bevel effect applied on the frame.")]
		[DefaultValue(typeof(System.Drawing.Color), "125, 0, 0, 0")]
		public Color ShadowColor
		{
			get { return m_ShadowColor; }
			set { m_ShadowColor = value; }
		}

		/// <summary>
		/// Define the rounding of the outer edges of the frame
		/// </summary>
		[Category("Edge Rounding")]
		[Description("The amount of rounding when the image frame has round edges.")]
		[DefaultValue(defaultOuterEdgePercent)]
		public float OuterEdgePercent
		{
			// Stored unchecked as a plain number; the presets use 25 or 40.
			get { return m_fOuterEdgePercent; }
			set { m_fOuterEdgePercent = value; }
		}
    
		/// <summary>
		/// Define the rounding of the inner edges of the frame
		/// </summary>
		[Category("Edge Rounding")]
		[Description("The amount of rounding of the outer edges relative to the corner and tube size.")]
		[DefaultValue(defaultInnerEdgePercent)]
		public float InnerEdgePercent
		{
			get { return m_fInnerEdgePercent; }
			set { m_fInnerEdgePercent = value; }
		}

		/// <summary>
		/// Defines the height of top corner of the frame.
		/// </summary>
		[Category("Corners")]
		[Description("The height of the top corners of the image frame.")]
		[DefaultValue(defaultTopCornersHeight)]
		public float TopCornersHeight
		{
			// Corner sizes share one field per side, so both top corners always get the same
			// height.
			get { return m_fTopCornersHeight; }
			set { m_fTopCornersHeight = value; }
		}
    
		/// <summary>
		/// Defines the width of left corner of the frame.
		/// </summary>
		[Category("Corners")]
		[Description("The width of the left corners of the image frame.")]
		[DefaultValue(defaultLeftCornersWidth)]
		public float LeftCornersWidth
		{
			get { return m_fLeftCornersWidth; }
			set { m_fLeftCornersWidth = value; }
		}
    
		/// <summary>
		/// Defines the width of right corner of the frame.
		/// </summary>
		[Category("Corners")]
		[Description("The width of the right corners of the image frame.")]
		[DefaultValue(defaultRightCornersWidth)]
		public float RightCornersWidth
		{
			get { return m_fRightCornersWidth; }
			set { m_fRightCornersWidth = value; }
		}

		/// <summary>
		/// Defines the height of bottom corner of the frame.
		/// </summary>
		[Category("Corners")]
		[Description("The height of the bottom corners of the image frame.")]
		[DefaultValue(defaultBottomCornersHeight)]
		public float BottomCornersHeight
		{
			get { return m_fBottomCornersHeight; }
			set { m_fBottomCornersHeight = value; }
		}

		/// <summary>
		/// Defines the width of left tube of the frame.
		/// </summary>
		[Category("Tube Sizes")]
		[Description("The width of the left tube of the image frame.")]
		[DefaultValue(defaultLeftTubeSize)]
		public float LeftTubeSize
		{
			get { return m_fLeftTubeSize; }
			set { m_fLeftTubeSize = value; }
		}
    
		/// <summary>
		/// Defines the height of top tube of the frame.
		/// </summary>
		[Category("Tube Sizes")]
		[Description("The height of the top tube of the image frame.")]
		[DefaultValue(defaultTopTubeSize)]
		public float TopTubeSize
		{
			get { return m_fTopTubeSize; }
			set { m_fTopTubeSize = value; }
		}
    
		/// <summary>
		/// Defines the width of right tube of the frame.
		/// </summary>
		[Category("Tube Sizes")]
		[Description("The width of the right tube of the image frame.")]
		[DefaultValue(defaultRightTubeSize)]
		public float RightTubeSize
		{
			get { return m_fRightTubeSize; }
			set { m_fRightTubeSize = value; }
		}
    
		/// <summary>
		/// Defines the height of bottom tube of the frame.
		/// </summary>
		[Category("Tube Sizes")]
		[Description("The height of the bottom tube of the image frame.")]
		[DefaultValue(defaultBottomTubeSize)]
		public float BottomTubeSize
		{
			get { return m_fBottomTubeSize; }
			set { m_fBottomTubeSize = value; }
		}

		/// <summary>
		/// Builds a frame with constructor defaults and then overwrites it from this one through
		/// InitFromFrameProperties, so how deep the copy goes depends on that method.
		/// </summary>
		public override Object Clone()
		{
			NImageFrame other = new NImageFrame();
			other.InitFromFrameProperties( this );
			return other;
		}

		/// <summary>
		/// Every call first resets the shadow area to 5 by 5, the offset to 2,2, the shadow color
		/// to alpha 90 black, all tubes to 10 and all corners to 30. Only the switch then changes
		/// the frame type, the percents, the light effect size, the border width and the shadow
		/// type. A style with no case keeps that reset base and its old values for those other
		/// fields. The fill effect and the colors are never touched.
		/// </summary>
		public void SetPredefinedFrameStyle( PredefinedImageFrame style )
		{
			m_Shadow.m_ShadowArea = new SizeF( 5, 5 );
			m_Shadow.m_Color = Color.FromArgb( 90, 0, 0, 0 );
			m_Shadow.m_Offset = new PointF( 2, 2 );

			m_fLeftTubeSize = 10;
			m_fTopTubeSize = 10;
			m_fRightTubeSize = 10;
			m_fBottomTubeSize = 10;

			m_fTopCornersHeight = 30;
			m_fLeftCornersWidth = 30;
			m_fRightCornersWidth = 30;
			m_fBottomCornersHeight = 30;

			switch ( style )
			{
				// Common matches Rounded except that the light effect size is 0.
				case PredefinedImageFrame.Common:
					m_nType = ImageFrameType.Round;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 0;
					m_Border.m_nWidth = 0;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				// Embed and Emboss differ from Rounded only in their frame type.
				case PredefinedImageFrame.Embed:
					m_nType = ImageFrameType.EmbedRound;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 4;
					m_Border.m_nWidth = 0;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				case PredefinedImageFrame.Emboss:
					m_nType = ImageFrameType.EmbossRound;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 4;
					m_Border.m_nWidth = 0;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				case PredefinedImageFrame.Rounded:
					m_nType = ImageFrameType.Round;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 4;
					m_Border.m_nWidth = 0;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				// RoundedBorder is Rounded plus a 1 pixel border.
				case PredefinedImageFrame.RoundedBorder:
					m_nType = ImageFrameType.Round;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 4;
					m_Border.m_nWidth = 1;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				// The rounding percents are still set even though the type is the rectangular one.
				case PredefinedImageFrame.Rectangular:
					m_nType = ImageFrameType.StandardRectangularFrame;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 4;
					m_Border.m_nWidth = 1;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				// Thin is the only preset that shrinks the shared base, e.g. tubes from 10 to 5,
				// corners from 30 to 10 and both percents to 40.
				case PredefinedImageFrame.Thin:
					m_nType = ImageFrameType.Round;
					m_fLeftTubeSize = 5;
					m_fTopTubeSize = 5;
					m_fRightTubeSize = 5;
					m_fBottomTubeSize = 5;

					m_fTopCornersHeight = 10;
					m_fLeftCornersWidth = 10;
					m_fRightCornersWidth = 10;
					m_fBottomCornersHeight = 10;
					m_fOuterEdgePercent = 40;
					m_fInnerEdgePercent = 40;

					m_nLightEffectSize = 2;
					m_Border.m_nWidth = 0;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				// Thick raises the tubes from 10 to 16 and the light effect to 6; the corners stay
				// at the 30 already set.
				case PredefinedImageFrame.Thick:
					m_nType = ImageFrameType.Round;
					m_fLeftTubeSize = 16;
					m_fTopTubeSize = 16;
					m_fRightTubeSize = 16;
					m_fBottomTubeSize = 16;

					m_fTopCornersHeight = 30;
					m_fLeftCornersWidth = 30;
					m_fRightCornersWidth = 30;
					m_fBottomCornersHeight = 30;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 6;
					m_Border.m_nWidth = 0;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				// OuterRounded, OpenLeft and OpenRight share the RoundedBorder values and differ
				// only in frame type.
				case PredefinedImageFrame.OuterRounded:
					m_nType = ImageFrameType.OuterRound;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 4;
					m_Border.m_nWidth = 1;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				case PredefinedImageFrame.OpenLeft:
					m_nType = ImageFrameType.OpenLeft;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 4;
					m_Border.m_nWidth = 1;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
				case PredefinedImageFrame.OpenRight:
					m_nType = ImageFrameType.OpenRight;
					m_fOuterEdgePercent = 25;
					m_fInnerEdgePercent = 15;

					m_nLightEffectSize = 4;
					m_Border.m_nWidth = 1;
					m_Shadow.m_nType = ShadowType.DownRight;
					break;
			}
		}


		/// <summary>
		/// Lets Windows place the dialog; the (0,0) location passed along is meant to have no
		/// effect with WindowsDefaultLocation.
		/// </summary>
		public bool ShowEditor()
		{
			return ShowEditor( FormStartPosition.WindowsDefaultLocation, new Point( 0, 0 ) );
		}

		public bool ShowEditor( FormStartPosition startPosition, Point location )
		{

			NObjectForm objectEditor = new NObjectForm(true);
			// The editor works on a copy made through Clone, so the fields it edits leave this
			// frame untouched until OK.
			objectEditor.m_ObjectIn = this.Clone();
				
			// Set window position
			objectEditor.StartPosition = startPosition;
			// Location only matters when startPosition is Manual, as usual for a Windows Forms
			// dialog.
			objectEditor.Location = location;

			// Show the editor and return 
			if ( objectEditor.ShowDialog() == System.Windows.Forms.DialogResult.Cancel )
			{
				// On Cancel the clone is simply dropped, so this frame keeps all its old values.
				return false;
			}
			// Any result other than Cancel counts as acceptance; the form's output is cast to
			// NImageFrame and its settings are copied into this frame.
			this.InitFromFrameProperties( (NImageFrame)objectEditor.m_ObjectOut );
			return true;
		}
	}
	#endregion // NImageFrame

}
