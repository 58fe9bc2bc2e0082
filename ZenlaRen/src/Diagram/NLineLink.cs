using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ZenlaRen.Standard;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Graphics2D;
using ZenlaRen.Geometry;
using ZenlaRen.Utility;
using ZenlaRen.History;
using ZenlaRen.Diagram.Trackers;
using ZenlaRen.Diagram.Links;
using ZenlaRen.Diagram.Bridges;
using ZenlaRen.Diagram.VisualInterface;

namespace ZenlaRen.Diagram
{
	/// <summary>
	/// <b>NLineLink</b> is the visual representation of a <see cref="NLink"/> object. It supports several visual styles 
	/// as well as <see cref="NBridge">bridges</see>. The appearance of an <b>NLineLink</b> is specified as a <see cref="LineLinkStyle"/>;
	/// bridging between links and connector <see cref="NConnector.ConnectorSide">sides assignment</see> is controlled using the 
	/// <see cref="HVLinkRouteStyle"/> property. An <b>NLineLink</b> can have a <see cref="NText">text</see> assigned to it. The position 
	/// of the text is controlled through the <see cref="TextPosition"/> property.
	/// <para>The drawing style of an <b>NLineLink</b> is defined through several properties that apply 
	///  in certain way depending on the desired style. If the current style is <see cref="LineLinkStyle.Spline"/>, then the <see cref="NLinkBase.m_Points"/>
	///  collection is used to calculate each segment of the final spline. Similarly, if the current style is <see cref="LineLinkStyle.Polyline"/>
	///  then the <see cref="NLinkBase.m_Points"/> collection is used to calculate the polyline. For the two <see cref="LineLinkStyle.Bezier"/> and
	/// <see cref="LineLinkStyle.Line"/> values, the <see cref="NLinkBase.m_Points"/> is <b>calculated</b> by the underlying object and its contents
	/// are discarded after the <see cref="NLineLink"/> is created.</para>
	/// <para>An <b>NLineLink</b> can have two <b>pairs</b> of endings depending on the side of the connector that is being used. Thus, if one does not
	/// assign a specific side <b>ZenlaRen</b> will consider four different side assignments and will try to produce a link that has the shortest
	/// length. When using this option (both link and from connectors are set to <see cref="NConnector.ConnectorSide.Unspecified"/>) also consider 
	/// specifying a <see cref="NDocument.m_LinkStock"/> object for the document. This is controlled using the <see cref="NDocument.AutodetectXYSides"/>
	/// property.</para>
	/// <para>&nbsp;</para>
	/// <para class='header'>Updating the contents of an <b>NLineLink</b> </para>
	/// <para>A <see cref="NLineLink"/> will update its appearance when one of the objects it is connected to changes. Then, an update event escalates
	/// through the <see cref="NDocument"/>:</para>
	/// <para><see cref="NConnector.OnCascadeUpdate"/> --&gt; link one --&gt; <see cref="NLink.OnCascadeUpdate"/>  --&gt; 
	/// <see cref="NDocument.OnCascadeUpdate"/>  --&gt;  <see cref="NLink.OnCascadeUpdate"/>  --&gt; link two  --&gt; <see cref="NConnector.OnCascadeUpdate"/></para>
	/// <para>This event occurs on a <b>per object</b> basis. All objects that are connected together (link one, connector one, link two and connector two)
	/// are chained together as it is retrieved by <see cref="NLink.GetFromConnector"/> and <see cref="NLink.GetToConnector"/> respectively. If one of the 
	/// <see cref="NConnector"/> objects changes, the two adjacent links will be invalidated and will update their appearance accordingly. Moreover,
	/// these updates will call <see cref="NDocument.OnCascadeUpdate"/> since we do not know anything about links and their contents. However, an optimizations
	/// has been applied to the update mechanism that runs through the entire array of objects. To narrow down the batch of objects that actually need update,
	/// an <see cref="NCascadeUpdateInfo"/> object is used. This parameter prevents one object from updating more than once during a logical update.</para>
	///</summary>
	[
	TypeConverterAttribute(typeof(NLineLinkConverter)),
	DefaultProperty("Style"),
	Serializable(), 
	ClassInterface(ClassInterfaceType.AutoDual)
	]
	public class NLineLink : NLink ,INMultiPointTrackerTarget,INUserControlSupport
	{
		#region Members
		/// <summary>
		/// Contains the <see cref="LineLinkStyle"/> currently active for the target link.
		/// </summary>
		internal LineLinkStyle m_Style;
		
		/// <summary>
		/// Contains the <see cref="HVLinkRouteStyle"/> currently active for the target link.
		/// </summary>
		internal HVLinkRouteStyle m_HVLinkRouteStyle;

		/// <summary>
		/// Contains the visual color of the link.
		/// </summary>
		internal Color m_Color;

		/// <summary>
		/// Contains the <see cref="NLineProperties"/> currently active for this link.
		/// </summary>
		internal NLineProperties m_LineProps;

		/// <summary>
		/// Contains the <see cref="NShadow">shadow properties</see> currently active for this link.
		/// </summary>
		internal NShadow m_Shadow;

		/// <summary>
		/// Contains the current <see cref="GraphicsPath">rendering path</see>.
		/// </summary>
		[NonSerialized] internal GraphicsPath m_Path;

		/// <summary>
		/// Contains the current <see cref="BridgeStyle"/>.
		/// </summary>
		internal BridgeStyle m_BridgeStyle;

		/// <summary>
		/// Contains the <see cref="NMVSize">size</see> of a bridge.
		/// </summary>
		internal NMVSize m_BridgeSize;

		/// <summary>
		/// Contains the collection of <see cref="NBridge"/> instances for the current link.
		/// </summary>
		[NonSerialized] internal NBridgeCollection m_BridgeCollection;

		/// <summary>
		/// Contains the <see cref="NText"/> string. It is used only with the <see cref="NLineLink.Text"/> property.
		/// </summary>
		internal string m_sText;

		/// <summary>
		/// Contains the current <see cref="NText"/> properties.
		/// </summary>
		internal NText m_TextProps;

		/// <summary>
		/// Contains the <see cref="LineTextPosition"/> for drawing the text.
		/// </summary>
		internal LineTextPosition m_TextPosition;

		/// <summary>
		/// Controls the text synchronization state according to the target segments orientation.
		/// </summary>
		internal bool m_bSynchronizeTextOrientation;

		/// <summary>
		/// Controls the visual state of the text flipping.
		/// </summary>
		internal bool m_bAllowTextFlip;

		/// <summary>
		/// Contains the target text offset.
		/// </summary>
		internal float m_fTextOffset;

		/// <summary>
		/// Contains the <see cref="NMVPoint">view/model</see> text start point.
		/// </summary>
		[NonSerialized] NMVPoint m_TextOrigin;

		/// <summary>
		/// Contains the <see cref="NMVRectangle">view/model</see> bounding rectangle of the text.
		/// </summary>
		[NonSerialized] NMVRectangle m_TextRectangle;

		/// <summary>
		/// Contains an array of PointF structures which represent the vertices of the rectangle 
		/// that bounds the current text.
		/// </summary>
		[NonSerialized] PointF[] m_OutlineTextPoints;

		/// <summary>
		/// Contains the link trail manager.
		/// </summary>
		[NonSerialized] internal NLinkBase m_LinkImpl;

		static readonly float s_fFlatness;
		static readonly float s_fOutlineArea;
		static readonly SizeF m_MinTextBoxSize;
		#endregion
		#region Construction
		/// <summary>
		/// Creates an instance of this class and initializes the default link style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NLineLink()
			: base()
		{
			m_Style = LineLinkStyle.Line;
			
			m_Color = Color.Black;
			m_Path = new GraphicsPath();

			m_HVLinkRouteStyle = HVLinkRouteStyle.Default;

			m_BridgeCollection = new NBridgeCollection(this);
			m_BridgeStyle = BridgeStyle.Arc;
			m_BridgeSize = new NMVSize();
			m_BridgeSize.Model = new SizeF(0,0);
			
			m_sText = "";
			m_TextPosition = LineTextPosition.MiddleSegment;
			m_TextOrigin = new NMVPoint();
			m_bSynchronizeTextOrientation = false;
			m_bAllowTextFlip = false;
			m_fTextOffset = 0;
			m_TextRectangle = new NMVRectangle();
			m_OutlineTextPoints = new PointF[4];
			
			m_TextProps = new NText(); 
			m_TextProps.InitHistoryStub(new string[]{"m_TextProps"});

			m_LineProps = new NLineProperties();
			m_LineProps.InitHistoryStub(new string[]{"m_LineProps"});

			m_Shadow = new NShadow();
			m_Shadow.InitHistoryStub(new string[]{"m_Shadow"});
		}

		/// <summary>
		/// Initializes the optimization parameters and the minimal text box size.
		/// </summary>
		static NLineLink()
		{
			// These are the curve flattening tolerance for rectangle hit tests and the minimum hit
			// outline width.
			s_fFlatness = 5;
			s_fOutlineArea = 5;
			// The smallest size, in view units, for the text editing box.
			m_MinTextBoxSize = new SizeF(70, 40);
		}
		#endregion
		#region Wrappers
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateBackpointers(INRebindableParent parent)
		{
			base.UpdateBackpointers (parent);
			m_BridgeSize.m_Mapper =	m_Document.m_Mapper;
			m_BridgeSize.UpdateViewFromModel();

			// Text origin and rectangle are non-serialized, so they may be null here after
			// deserialization and are created before the mapper is attached.
			if(m_TextOrigin == null)		// WE REALLY NEED THIS UNTIL WE CORRECT THE DESERIALIZATION PROCESS
				m_TextOrigin = new NMVPoint();

			m_TextOrigin.m_Mapper = m_Document.m_Mapper;
			m_TextOrigin.UpdateViewFromModel();

			if(m_TextRectangle == null)	// WE REALLY NEED THIS UNTIL WE CORRECT THE DESERIALIZATION PROCESS
				m_TextRectangle = new NMVRectangle();
			
			m_TextRectangle.m_Mapper =	m_Document.m_Mapper;
			m_TextRectangle.UpdateViewFromModel();
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateNonSerializedObjects()
		{
			m_Path = new GraphicsPath();
			if(m_TextOrigin == null)		// WE REALLY NEED THIS UNTIL WE CORRECT THE DESERIALIZATION PROCESS
				m_TextOrigin = new NMVPoint();
			if(m_TextRectangle == null)	// WE REALLY NEED THIS UNTIL WE CORRECT THE DESERIALIZATION PROCESS
				m_TextRectangle = new NMVRectangle();
			// Non-serialized state is rebuilt before the base call, with the implementation
			// matching the restored style.
			m_OutlineTextPoints = new PointF[4];
			m_BridgeCollection = new NBridgeCollection(this);
			m_LinkImpl = ZenlaRenGraphicsDeviceGDI.CreateLinkImpl(m_Style);
			m_LinkImpl.m_Link = this;

			base.CreateNonSerializedObjects ();
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnStartTracking(int index, PointF pt)
		{}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnTracking(bool bFirst, int index, PointF pt)
		{	
			if(bFirst)
			{
				// Only the first tracking step records history, so a whole drag undoes as one
				// change.
				m_Document.m_History.StartSingleTargetBatch(this, NDocumentHistory.s_sLinkPoint);
				m_Document.m_History.RecordFieldChange(this,"m_Points");
				m_Document.m_History.EndBatch();
				m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect);
				m_LinkImpl.OnStartTracking(index, pt);
				OnAfterFieldChange(FieldCategoryMask.Geometry);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnEndTracking(int index, PointF pt)
		{
			m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect);
			
			m_LinkImpl.OnEndTracking(index, pt);	
			OnAfterFieldChange(FieldCategoryMask.Geometry);
		}		

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsXMoveable(int index)
		{
			return m_LinkImpl.IsXMoveable(index);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsYMoveable(int index)
		{	
			return m_LinkImpl.IsYMoveable(index);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ArrayList GetPoints()
		{
			return m_LinkImpl.GetPoints();
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetLocation(int index,PointF pt)
		{
			// When outside links are disallowed, the point is clamped in model space and converted
			// back, so a dragged point cannot leave the document.
			if(!m_Document.m_bAllowOutsideLinks)
			{
				PointF ptModel = m_Document.m_Mapper.View2Model(pt);
				ptModel = m_Document.ClampPoint(ptModel,new SizeF(0,0));
				pt = m_Document.m_Mapper.Model2View(ptModel);
			}
			m_LinkImpl.SetLocation(index,pt);
			OnAfterFieldChange(FieldCategoryMask.Geometry);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsBasePoint(int index)
		{
			return m_LinkImpl.IsBasePoint(index);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnCascadeUpdate(NCascadeUpdateInfo updateInfo)
		{
			if(m_bSuspendCascadeUpdate)
				return;

			CascadeUpdate(updateInfo);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CascadeUpdate(NCascadeUpdateInfo updateInfo)
		{
			if(m_bSuspendCascadeUpdate)
				return;

			// The caller stored here is put back at the end, so nested cascades see the right
			// originator once this link has finished propagating.
			updateInfo.StoreLastObject();		// store the (possible) calling object so we can later restore it
						
			NConnector cFrom = GetFromConnector();
			NConnector cTo	 = GetToConnector();
			
			// A link missing either connector is left untouched, and the stored caller is not
			// restored on this early return.
			if(cFrom == null || cTo == null)
				return;
			
			m_LinkImpl.OnConnectorChange(cTo);
			m_LinkImpl.OnConnectorChange(cFrom);

			// m_LastObject is set before each connector call because the first connector's cascade
			// may overwrite it before the second call.
			updateInfo.m_LastObject = this;	// tell objects that propagates now, who initiated thus, WE
			cFrom.OnCascadeUpdate(updateInfo);
			
			updateInfo.m_LastObject = this;
			cTo.OnCascadeUpdate(updateInfo);						
							
			// The dirty rectangle is invalidated both before and after the path is rebuilt so the
			// old and new extents are both repainted.
			m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect);
			// Endpoints are pinned to the connector points only when points exist; an empty
			// collection would make Count-1 equal -1.
			if(m_Points.Count!=0)
			{
				m_Points.SetView(0,GetFromConnector().GetConnectorPoint());
				m_Points.SetView(m_Points.Count-1,GetToConnector().GetConnectorPoint());
			}
			RecreatePath();
			
			m_bDirty = true;
			m_Document.m_arrLinks.m_BridgeController.UpdateBefore(m_nZOrder);
			m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect);
					
			if(GetTracker() != null)
				GetTracker().UpdateFromTarget();

			updateInfo.RestoreLastObject();	// call origin stored earlier, restore its reference
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnFieldChange(string fieldName, FieldCategoryMask change)
		{
			// A bridge size change refreshes its units and view value before the bridges are
			// updated.
			if(fieldName ==  "m_BridgeSize")
			{
				m_BridgeSize.UpdateMeasurementUnit(m_Document.m_MeasurementUnit, m_Document.m_Manager.m_UnitConverter);
				m_BridgeSize.UpdateViewFromModel();
				// The bridges are updated here because they depend on the bridge size.
				m_Document.m_arrLinks.m_BridgeController.UpdateBefore(m_nZOrder);
			}
			else if(fieldName == "m_Points")
				m_Document.m_arrLinks.m_BridgeController.UpdateBefore(m_nZOrder);

			base.OnFieldChange (fieldName, change);
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnStateChange()
		{
			NMeasureUnitConverter con = m_Document.m_Manager.m_UnitConverter;
			m_BridgeSize.UpdateMeasurementUnit(m_Document.m_MeasurementUnit, con);
			m_BridgeSize.UpdateViewFromModel();

			// Bridges are updated after the base state change so they see the restored state.
			base.OnStateChange ();

			m_Document.m_arrLinks.m_BridgeController.UpdateBefore(m_nZOrder);	
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void OnNestedStateChange(string[] nestedObjectPath)
		{
			RecreateDirtyRect();
			base.OnNestedStateChange (nestedObjectPath);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual NUserControlBase GetUserControl()
		{
			return new NLineLinkUserControl();	
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), 
		Browsable(false)]
		public override string BoxText
		{
			get        { return m_sText; }
			set        { Text = value;   }
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ApplyTextBoxProps(TextBox textBox)
		{
			textBox.AutoSize = true;
			
			RectangleF rect  = GetTextBounds(m_sText);
			textBox.Bounds   = Rectangle.Round(rect);

			// The font size is scaled by the view scale factor so the edit box matches the zoomed
			// rendering.
			float size = m_TextProps.Font.Size * m_Document.m_Mapper.GetMaxScaleFactor(m_Document.m_Manager.m_UnitConverter,
				m_Document.m_MeasurementUnit);


			textBox.Font     = new Font(m_TextProps.Font.Name, size, m_TextProps.Font.Style);
			
			switch(m_TextProps.HorzAlign)
			{
				case HorzAlign.Center: textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center; break;
				case HorzAlign.Left:   textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;   break;
				case HorzAlign.Right:  textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;  break;
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never), 
		Browsable(false)]
		public override bool AutoResize
		{
			get	{ return true; }
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override RectangleF GetTextBounds(string text)
		{
			m_Document.SetMeasurementDevice();
			RectangleF rect = m_TextProps.GetTextBounds(m_Document.m_Device, m_TextOrigin.m_View, text);
			m_Document.RestoreDevice();
			
			float textModelSizeInPoints = m_TextProps.Font.SizeInPoints;
			float scaleFactor = m_Document.m_Mapper.GetMaxScaleFactor(m_Document.m_Manager.m_UnitConverter,
			                               m_Document.m_MeasurementUnit);
			
			textModelSizeInPoints = textModelSizeInPoints * scaleFactor;
			rect.Offset(m_TextProps.Offset);
			// The inflation grows with the scaled font size and shrinks as the font grows, so
			// large fonts get relatively less padding. At 10 points the modifier is about 20, so a
			// 100-wide rectangle gains 10 + 5 on each side.
			float modifier = (float)Math.Pow(textModelSizeInPoints, 1.3);
			
			float offsetX = textModelSizeInPoints + (rect.Width / modifier);
			float offsetY = textModelSizeInPoints + (rect.Height / modifier);
			rect.Inflate(offsetX, offsetY);

			// A rectangle below the minimum size is widened or heightened about its centre, so the
			// edit box stays usable for short or empty text.
			if(rect.Width < m_MinTextBoxSize.Width)
			{
				rect.X -= (m_MinTextBoxSize.Width - rect.Width) / 2;
				rect.Width = m_MinTextBoxSize.Width;
			}
			if(rect.Height < m_MinTextBoxSize.Height)
			{
				rect.Y -= (m_MinTextBoxSize.Height - rect.Height) / 2;
				rect.Height = m_MinTextBoxSize.Height;
			}
			
			return rect;
		}
		#endregion
		#region Properies
		/// <summary>
		/// Gets or sets the visual style of the link.
		/// </summary>
        [Description("Determines the style of the link")]
        [Category("Appearance")]
        [DefaultValue(LineLinkStyle.Polyline)]
		public LineLinkStyle Style
		{
			set
			{
				if(m_Style == value)
					return;

				m_Document.m_History.StartBatch(NDocumentHistory.s_sLinkStyle);
				// Points are recorded with the style change because switching styles can reroute
				// the link.
				m_Document.m_History.RecordPropertyChange(this, "m_Points", FieldCategoryMask.Geometry);
				m_HistoryStub.UpdateField(m_Style, value, "m_Style", FieldCategoryMask.Geometry);
				m_Document.m_History.EndBatch();
			}
			get	
			{ 
				return m_Style;
			}
		}
		#region Line Properties
		/// <summary>
		/// Gets or sets the line properties of the link.
		/// </summary>
        [Category("Appearance")]
        [Description("Determines the style of the link")]
		public NLineProperties LineProps
		{
			set	{ m_HistoryStub.UpdateLineProps(m_LineProps, value, "m_LineProps"); }
			get { return m_LineProps;	}
		}
		#endregion
		#region Shadow
		/// <summary>
		/// Gets or sets the shadow properties of this link.
		/// </summary>
		/// <seealso cref="NShadow"/>
		/// <seealso cref="NShadowEditor"/>
        [Description("Determines the style of the link")]
        [Category("Appearance")]
		public NShadow Shadow
		{
			set	{ m_HistoryStub.UpdateShadow(m_Shadow, value, "m_Shadow"); }

			get	{ return m_Shadow; }
		}
		#endregion
		#region Bridge
		/// <summary>
		/// Controls the size of every bridge drawn for a <b>NLineLink</b> object.
		/// </summary>
		/// <seealso cref="NLineLink"/>
		/// <seealso cref="NSizeEditor"/>
		[Category("Bridges"),
		Editor(typeof(NSizeEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Description("Controls the size of the bridges")]
		public SizeF BridgeSize
		{
			set
			{
				// Setting the current bridge size again does nothing and adds no history entry.
				if(m_BridgeSize.m_Model ==value)
					return;
				
				m_Document.m_Manager.AccumulateInvalidRect(m_DirtyRect);
				NMVSize view = new NMVSize(m_Document.m_Mapper, m_Document.m_MeasurementUnit);
				view.Model = value;
				m_HistoryStub.UpdateField(m_BridgeSize, view, "m_BridgeSize",
					FieldCategoryMask.Geometry);
			}
			get
			{
				return m_BridgeSize.m_Model;
			}
		}

		/// <summary>
		/// Controls the style of every bridge drawn for a <b>NLineLink</b> object.
		/// </summary>
		/// <seealso cref="NLineLink"/>
        [DefaultValue(BridgeStyle.Arc)]
        [Category("Bridges"),
		Description("Controls the style of the bridges")]
		public BridgeStyle BridgeStyle
		{
			set
			{
				if(m_BridgeStyle ==value)
					return;
				m_HistoryStub.UpdateField(m_BridgeStyle, value, "m_BridgeStyle",
					FieldCategoryMask.Geometry);
			}
			get
			{
				return m_BridgeStyle;
			}
		}
		#endregion
		#region Text Properties
		/// <summary>
		/// Controls the text displayed by the link.
		/// </summary>
        [Category("Text"),
		Description("Controls the text displayed by the link")]
		[Browsable (false)]
		public string Text
		{
			set
			{
				if(value == m_sText)
					return;

				m_HistoryStub.UpdateField(m_sText, value, "m_sText", FieldCategoryMask.Geometry);
			}
			get
			{
				return m_sText;
			}
		}
		
		/// <summary>
		/// Contains the position of the text to be drawn for this link.
		/// </summary>
		/// <seealso cref="LineTextPosition"/>
        [DefaultValue(LineTextPosition.MiddleSegment)]
        [Category("Text"),
		Description("The position of the text for the link.")]
		public LineTextPosition TextPosition
		{
			set
			{
				if(value == m_TextPosition)
					return;

				m_HistoryStub.UpdateField(m_TextPosition, value, "m_TextPosition", FieldCategoryMask.Geometry);
			}
			get
			{
				return m_TextPosition;
			}
		}

		/// <summary>
		/// Contains the offset at which text is to be drawn for relative text positioning. 
		/// </summary>
		/// <seealso cref="LineTextPosition"/>
        [Category("Text"),
        DefaultValue(0.0f),
		Description("The offset of the text when using relative positioning from start or end of the link.")]
		public float TextOffset
		{
			set
			{
				if(value == m_fTextOffset)
					return;

				m_HistoryStub.UpdateField(m_fTextOffset, value, "m_fTextOffset", FieldCategoryMask.Geometry);
			}
			get
			{
				return m_fTextOffset;
			}
		}

		/// <summary>
		/// Controls the properties of the text displayed by this link.
		/// </summary>
		/// <seealso cref="NLineLink"/>
		/// <seealso cref="NText"/>
		/// <seealso cref="NFontEditor"/>
		[Description("Controls the text properties of the text displayed by this link."),
        Category("Text")]
		public NText TextProperties
		{
			set
			{
				m_HistoryStub.UpdateTextProps(m_TextProps, value, "m_TextProps");
			}
			get
			{
				return m_TextProps;
			}
		}

		/// <summary>
		/// Specifies whether the orientation of the text should follow the orientation of the line segment
		/// it is currently attached to.
		/// </summary>
        [Description("Specifies whether the orientation of the text should follow the orientation of the line segment it is currently attached to."),
        DefaultValue(false)]
        [Category("Text")]
        public bool SynchronizeTextOrientation
		{
			set				
			{
				if(m_bSynchronizeTextOrientation == value)
					return;
				m_HistoryStub.UpdateField(m_bSynchronizeTextOrientation, value, "m_bSynchronizeTextOrientation", FieldCategoryMask.Geometry);
			}

			get
			{
				return m_bSynchronizeTextOrientation;
			}
		}

		/// <summary>
		/// Specify whether the text orientation should flip if the current text 
		/// orientation generates text, which is oriented downwards.
		/// </summary>
        [Description("Specify whether the text orientation should flip if the current text orientation generates text, which is oriented downwards."),
        DefaultValue(false)]
        [Category("Text")]
        public bool AllowTextFlip
		{
			set				
			{
				if(m_bAllowTextFlip == value)
					return;
				m_HistoryStub.UpdateField(m_bAllowTextFlip, value, "m_bAllowTextFlip", FieldCategoryMask.Geometry);
			}

			get
			{
				return m_bAllowTextFlip;
			}
		}
		#endregion
		#region Accessors
		/// <exclude/>
		public PointF TextOrigin
		{
			get {
				return m_TextOrigin.Model;
			}
		}
		#endregion
		#endregion
		#region Utility Functions
		void RecreateTextProperties()
		{
			// The text origin and the updated event are handled even when the text is empty; only
			// the outline and rectangle are skipped.
			float fAngle = SetTextOrigin();
			m_Document.FireLineLinkUpdated(this);

			if(m_sText == "")
				return;
		
			if(m_bSynchronizeTextOrientation)
			{
				// The segment angle comes in radians from Atan2 and is converted to degrees before
				// it is stored as the text orientation.
				fAngle = (float)(fAngle*180/Math.PI);
				if(m_bAllowTextFlip)
				{
					float fAbsAngle = Math.Abs(fAngle);
					// With flipping allowed, the angle snaps to 0 when the segment is closer to
					// horizontal (under 45 or over 135 degrees) and to 90 otherwise, so text is
					// never drawn at a slant.
					if(	fAbsAngle < 45 || fAbsAngle > 135 )
						fAngle = 0;
					else
						fAngle = 90;
				}
				m_TextProps.m_fOrientation = fAngle;
			}

			m_Document.SetMeasurementDevice();
			m_OutlineTextPoints=m_TextProps.GetOutlinePoints(m_Document.m_Device, m_TextOrigin.m_View, m_sText);
			m_TextRectangle.View = NGeometryObject.GetBoundsFromPoints(m_OutlineTextPoints).RectF;
			m_Document.RestoreDevice();
		}

		float SetTextOrigin()
		{
			if(m_TextPosition == LineTextPosition.OffsetEnd)
				return SetTextOriginByOffsetEnd();
			else if(m_TextPosition == LineTextPosition.OffsetStart)
				return SetTextOriginByOffsetStart();
			else
				return SetTextOriginBySegment();
		}

		float SetTextOriginBySegment()
		{
			int index = 0;
			
			switch(m_TextPosition)
			{
				case LineTextPosition.LastSegment:   index = m_Points.Count - 2;
					  break;
				// MiddleSegment picks the middle segment index: 6 points give 5 segments and index
				// (6-2)/2 = 2, the third segment.
				case LineTextPosition.MiddleSegment: index = (m_Points.Count - 2) / 2;
					  break;
				case LineTextPosition.FirstSegment:	 index = 0;
					  break;
			}
		
			PointF ptFrom = (PointF)m_Points.m_ModelPoints[index];
			PointF ptTo   = (PointF)m_Points.m_ModelPoints[index+1];
			
			// The first and last segments measure from the connector direction points instead of
			// the stored endpoints, so text sits along the visible route.
			if(index == 0)
				ptFrom = m_Document.m_Mapper.View2Model(GetFromConnector().GetDirectionPoint());
			if(index +2 == m_Points.Count)
				ptTo = m_Document.m_Mapper.View2Model(GetToConnector().GetDirectionPoint());

			m_TextOrigin.Model = new PointF((ptFrom.X+ptTo.X)/2,(ptFrom.Y+ptTo.Y)/2);
			return (float)Math.Atan2((double)(ptTo.Y - ptFrom.Y), (double)(ptTo.X - ptFrom.X));
		}

		float SetTextOriginByOffsetStart()
		{
			PointF ptFrom = Point.Empty;
			PointF ptTo   = Point.Empty;
			float fOffset = m_fTextOffset;
	
			float fSegmentLength = 0;
			float fLength = 0;
			float fDiff = 0;
			
			// The walk adds up segment lengths from the start until the offset falls inside a
			// segment. With segments of 10 and 20 and an offset of 15, it stops in the second
			// segment with fDiff = 20 - (30 - 15) = 5.
			for(int i = 0; i < m_Points.m_ModelPoints.Count - 1; i++)
			{
				if(i == 0)
					ptFrom = m_Document.m_Mapper.View2Model(GetFromConnector().GetDirectionPoint());
				else
					ptFrom = (PointF)m_Points.m_ModelPoints[i];
			
				if(i +2 == m_Points.m_ModelPoints.Count)
					ptTo = m_Document.m_Mapper.View2Model(GetToConnector().GetDirectionPoint());
				else
					ptTo = ptTo = (PointF)m_Points.m_ModelPoints[i+1];

				fSegmentLength = NGeometryObject.DistanceBetweenPoints(ptFrom, ptTo);
				fLength += fSegmentLength;
			
				if(fOffset < fLength)
				{
					fDiff = fSegmentLength - (fLength - fOffset); 
					break;
				}
			}
			
			// An offset at or beyond the total length places the text at the end of the last
			// segment.
			if(fOffset >= fLength)
				fDiff = fSegmentLength;
			
			float fAngle = 0;
			fAngle = (float)Math.Atan2((double)(ptTo.Y - ptFrom.Y), (double)(ptTo.X - ptFrom.X));
			m_TextOrigin.Model = new PointF(
				ptFrom.X + fDiff*(float)Math.Cos(fAngle), 
				ptFrom.Y + fDiff*(float)Math.Sin(fAngle));
			
			return fAngle;
		}

		float SetTextOriginByOffsetEnd()
		{
			PointF ptFrom = Point.Empty;
			PointF ptTo   = Point.Empty;
			float fOffset = m_fTextOffset;
	
			float fSegmentLength = 0;
			float fLength = 0;
			float fDiff = 0;
			// This mirrors the start-offset walk but runs from the last point backwards, so the
			// offset is measured from the end of the link.
			for(int i = m_Points.m_ModelPoints.Count - 1; i > 0; i--)
			{
				if(i == m_Points.m_ModelPoints.Count - 1)
					ptTo = m_Document.m_Mapper.View2Model(GetToConnector().GetDirectionPoint());
				else
					ptTo = (PointF)m_Points.m_ModelPoints[i];

				if(i - 1 == 0)
					ptFrom = m_Document.m_Mapper.View2Model(GetFromConnector().GetDirectionPoint());
				else
					ptFrom = ptFrom = (PointF)m_Points.m_ModelPoints[i-1];

				fSegmentLength = NGeometryObject.DistanceBetweenPoints(ptTo, ptFrom);
				fLength += fSegmentLength;
						
				if(fOffset < fLength)
				{
					fDiff = fSegmentLength - (fLength - fOffset); 
					break;
				}
			}
			
			if(fOffset >= fLength)
				fDiff = fSegmentLength;
			
			float fAngle = 0;
			// The angle points from the end toward the start, so cos/sin move the origin back
			// along the link from ptTo.
			fAngle = (float)Math.Atan2((double)(ptFrom.Y - ptTo.Y), (double)(ptFrom.X - ptTo.X));
			m_TextOrigin.Model = new PointF(
				ptTo.X + fDiff*(float)Math.Cos(fAngle), 
				ptTo.Y + fDiff*(float)Math.Sin(fAngle));
			
			return fAngle;
		}

		bool ShouldSerializeBridgeSize()
		{
			// A bridge size of 3 by 1.5 counts as the default and is not serialized.
			return !((m_BridgeSize.m_Model.Width == 3) && (m_BridgeSize.m_Model.Height == 1.5f));
		}
		#endregion
		#region Implementation Functions
		/// <exclude/>
		override internal PointF GetDirectionalPoint(Guid id)
		{
			return m_LinkImpl.GetDirectionalPoint(id);
		}

		/// <exclude/>
		override internal void Paint(RenderPass pass, bool bSmartPaint)
		{
			if (!m_bVisible)
				return;

			// Connectors are painted before the smart-paint check, so they still draw when the
			// link itself is clean.
			GetFromConnector().Paint(pass, bSmartPaint);
			GetToConnector().Paint(pass, bSmartPaint);
			
			if ((bSmartPaint) && (!m_bDirty))
				return;

			switch (pass)
			{
				case RenderPass.Appearance:
					if (m_LinkImpl != null)
					{
						ActivateInteractiveAppearance(null, m_LineProps);
						m_LinkImpl.Paint(pass, m_Document.m_Device);
					}
					// Text is rendered only when the link has points and non-empty text.
					if ((m_Points.Count != 0) && (m_sText.Length != 0))
					{
						m_TextProps.Render2D(m_Document.m_Device, m_TextOrigin.m_View, m_sText);
					}
					break;
				case RenderPass.Shadow:
					if ((m_LinkImpl != null) && (m_Shadow.Type != ShadowType.None))
					{
						m_Document.m_Device.ActivateShadowPen(m_Shadow);
						m_LinkImpl.Paint(pass, m_Document.m_Device);
					}
					break;
			}
		}

		/// <exclude/>
		internal virtual void RecreatePath()
		{
			m_LinkImpl.RecreatePath();

			// Text is placed after the implementation rebuilds the path, since the text origin
			// reads the current points.
			RecreateTextProperties();
			m_Bounds.View = m_Path.GetBounds();

			RecreateDirtyRect();
		}

		/// <exclude/>
		internal void RecreateDirtyRect()
		{
			m_DirtyRect = m_Bounds.m_View.RectF;
			
			if ((m_sText.Length != 0) && !m_TextRectangle.m_View.RectF.IsEmpty)
			{
				RectangleF r = m_TextRectangle.m_View.RectF;
				r = m_TextProps.GetInvalidRect(r, m_Document.m_Device);
				m_DirtyRect = RectangleF.Union(m_DirtyRect, r);
			}
			
			// The dirty rectangle is inflated by the larger bridge dimension so bridges drawn over
			// crossings are repainted.
			float maxsize = Math.Max(m_BridgeSize.m_View.Width, m_BridgeSize.m_View.Height);
			m_DirtyRect.Inflate(maxsize, maxsize);
			if (m_Shadow.Type != ShadowType.None)
				m_DirtyRect = RectangleF.Union(m_DirtyRect, m_Shadow.GetInvalidRect(m_Bounds.m_View.RectF, m_Document.m_Device));
			// Half the pen width is added because strokes reach half their width beyond the path
			// bounds.
			float shift = m_LineProps.Width / 2;
			m_DirtyRect.Inflate(shift, shift);
		}


		/// <exclude/>
		internal override void RegeneratePaths()
		{
			bool bConvert = false;

			if (m_LinkImpl != null)
			{
				// The conversion check runs on the old implementation before it is replaced; when
				// it cannot convert to the new style, the new one reroutes from scratch. A new link
				// has no points yet, so there is nothing to convert and it is routed first.
				bConvert = m_LinkImpl.CanConvertTo(m_Style) && m_Points.Count != 0;
			}

			m_LinkImpl = ZenlaRenGraphicsDeviceGDI.CreateLinkImpl(m_Style);
			m_LinkImpl.m_Link = this;

			if (!bConvert)
			{
				m_LinkImpl.Reroute();
			}

			RecreatePath();
		}

		/// <exclude/>
		internal override void OnTransformationChanged()
		{
			base.OnTransformationChanged ();
			m_BridgeSize.UpdateViewFromModel();
			m_TextOrigin.UpdateViewFromModel();
			m_TextRectangle.UpdateViewFromModel();
		}

		/// <exclude/>
		internal override void OnMeasurementUnitChanged(NMeasureUnitConverter conv)
		{
			base.OnMeasurementUnitChanged (conv);
			m_BridgeSize.OnMeasurementUnitChanged (conv);
			m_TextOrigin.OnMeasurementUnitChanged (conv);
			m_TextRectangle.OnMeasurementUnitChanged (conv);
		}

		/// <exclude/>
		internal override void Translate(NMVTranslateInfo info)
		{	
			base.Translate (info);
			
			// text translates too
			m_TextOrigin.Translate(info);

			// translate the bounding path
			m_Path.Transform(info.m_matrixView);

			m_TextRectangle.Translate(info);
			// Outline text points are translated directly so hit testing matches the moved text
			// without a rebuild.
			NGeometryObject.TranslatePoints(m_OutlineTextPoints, info.m_dxView, info.m_dyView);

			// translate the link points
			m_LinkImpl.Translate(info);

			// Moving a link changes its crossings, so bridges are updated and the link is marked
			// dirty.
			m_Document.m_arrLinks.m_BridgeController.UpdateBefore(m_nZOrder);	
			m_bDirty = true;
			m_Document.FireLineLinkUpdated(this);
		}
		#endregion
		#region INModelObject Implementation
		/// <summary>
		/// Asks the target document controller to reroute the target link.
		/// </summary>
		public void Reroute()
		{
			m_Document.m_History.StartSingleTargetBatch(this, NDocumentHistory.s_sRerouteLink);
			m_Document.m_History.RecordFieldChange(this, "m_Points");
			m_Document.m_History.EndBatch();
			
			m_LinkImpl.Reroute();
			StartCascadeUpdate();
		}

		/// <summary>
		/// Gets the total length of the link.
		/// </summary>
		/// <returns>The total length of the link in model coordinates.</returns>
		public float GetLineLength()
		{
			float fLength = 0;
			// Link length is measured the same way as text offsets, from connector direction
			// points at both ends.
			for (int i = 0; i < m_Points.m_ModelPoints.Count - 1; i++)
			{
				PointF ptFrom, ptTo;
				if (i == 0)
					ptFrom = m_Document.m_Mapper.View2Model(GetFromConnector().GetDirectionPoint());
				else
					ptFrom = (PointF)m_Points.m_ModelPoints[i];
			
				if (i + 2 == m_Points.m_ModelPoints.Count)
					ptTo = m_Document.m_Mapper.View2Model(GetToConnector().GetDirectionPoint());
				else
					ptTo = ptTo = (PointF)m_Points.m_ModelPoints[i+1];

				fLength += NGeometryObject.DistanceBetweenPoints(ptFrom, ptTo);
			}
			return fLength;
		}

		/// <exclude/>
		public override bool HitTest(PointF pt)
		{
			// The hit outline is at least s_fOutlineArea wide, so thin lines stay easy to click.
			float fArea = s_fOutlineArea > m_LineProps.Width ? 
				s_fOutlineArea :
				m_LineProps.Width;
			
			Pen outlinePen = new Pen(Color.Black, fArea);		
			
			bool bHitTest = m_Path.IsOutlineVisible(pt, outlinePen);

			outlinePen.Dispose();

			if(bHitTest)
				return true;
		
			// if not, maybe it hit the text
			if(m_sText.Length == 0)
				return false;
					
			NGPolygon polygon = new NGPolygon(m_OutlineTextPoints);
			return polygon.Contains(pt); 
		}

		/// <exclude/>
		public override bool HitTest(RectangleF rect)
		{
			// A rectangle test on a link without points never hits.
			if (m_Points.Count == 0)
				return false;

			// The path is cloned before flattening so the rendering path keeps its curves;
			// flattening turns curves into segments for the polyline test.
			GraphicsPath path = (GraphicsPath)m_Path.Clone() ;
			path.Flatten(null,s_fFlatness);   
			NGPolyline polyLine = new NGPolyline(path.PathPoints);

			if(polyLine.HitTest(new NGRectangle(rect)))
				return true;

			return false;
		}

		/// <exclude/>
		public override bool ShowEditor()
		{
			NObjectForm frmLinkEditor = new NObjectForm(true);
			frmLinkEditor.m_ObjectIn = this;
			
			// The link and both connectors are recorded before the dialog opens, so cancelling
			// rolls all three back together.
			m_Document.m_History.StartBatch(NDocumentHistory.s_sEditLink);
			m_Document.m_History.RecordStateChange(this);
			m_Document.m_History.RecordStateChange(GetFromConnector());
			m_Document.m_History.RecordStateChange(GetToConnector());

			if (frmLinkEditor.ShowDialog() == DialogResult.Cancel)
			{
				m_Document.m_History.RollbackBatch();
				return false;
			}

			m_Document.m_History.EndBatch();

			NLineLink copyLine = (NLineLink)frmLinkEditor.m_ObjectOut;
			NReflectorReplicator replicator = new NReflectorReplicator();
			replicator.CopyContextFields = false;
			// Edited values are copied from the dialog's copy onto this link and its connectors,
			// then each one is notified so the geometry updates.
			replicator.CopyFields(copyLine, this);
			replicator.CopyFields(copyLine.GetFromConnector(), this.GetFromConnector());
			replicator.CopyFields(copyLine.GetToConnector(), this.GetToConnector());

			GetFromConnector().OnAfterFieldChange(FieldCategoryMask.Geometry);
			GetToConnector().OnAfterFieldChange(FieldCategoryMask.Geometry);
			OnAfterFieldChange(FieldCategoryMask.Geometry);
			m_Document.m_Manager.Refresh();
			return true;
		}

		/// <exclude/>
		public override void SendToBack()
		{
			// Bridges are updated with the z-order from before the move, so the controller sees
			// where the link currently sits.
			m_Document.m_arrLinks.m_BridgeController.UpdateAfter(m_nZOrder);
			base.SendToBack();
		}

		/// <exclude/>
		public override void BringToFront()
		{
			m_Document.m_arrLinks.m_BridgeController.UpdateBefore(m_nZOrder);
			base.BringToFront();
		}

		/// <exclude/>
		public override void Reverse()
		{
			// Only HV-family routes with an odd point count get special handling; every other
			// style or an even point count falls back to the base reversal.
			if(!(m_LinkImpl is NLinkGenericHV) || m_Points.Count % 2 == 0)
			{
				base.Reverse();
				return;
			}

			// Points and style are both recorded in one batch so a single undo restores the
			// original direction and orientation together.
			m_Document.m_History.StartSingleTargetBatch(this, NDocumentHistory.s_sReverseLink);
			m_Document.m_History.RecordFieldChange(this, "m_Points");
			m_Document.m_History.RecordFieldChange(this, "m_Style");

			// Connectors are swapped and points reversed before the style flips, so the new
			// implementation is created over the already reversed geometry.
			SwapConnectors();
			m_Points.Reverse();

			// HVH is the fallback when the current style has no mirrored counterpart in the switch
			// below, so any unlisted HV style becomes HVH after reversal.
			LineLinkStyle style = LineLinkStyle.HVH;

			switch(m_Style)
			{
				case LineLinkStyle.HV:		style = LineLinkStyle.VH;	   break;
				case LineLinkStyle.VH:		style = LineLinkStyle.HV;      break;
				case LineLinkStyle.HVHV:	style = LineLinkStyle.VHVH;    break;
				case LineLinkStyle.VHVH:	style = LineLinkStyle.HVHV;    break;
				case LineLinkStyle.HVHVHV:	style = LineLinkStyle.VHVHVH;  break;
				case LineLinkStyle.VHVHVH:	style = LineLinkStyle.HVHVHV;  break;
				case LineLinkStyle.HVHVHVHV:   style = LineLinkStyle.VHVHVHVH;   break;
				case LineLinkStyle.VHVHVHVH:   style = LineLinkStyle.HVHVHVHV;	 break;
			}
			
			m_Style = style;
			// The implementation is rebuilt after the style change because the old one was created
			// for the previous orientation.
			m_LinkImpl = ZenlaRenGraphicsDeviceGDI.CreateLinkImpl(style);
			m_LinkImpl.m_Link = this;

			m_Document.m_History.EndBatch();
			
			StartCascadeUpdate();
			m_Document.m_Manager.SmartRefresh();
		}
		#endregion
		#region INLink Implementation
		/// <exclude/>
		[Category("Z Order")]
		[Description("Controls the object Z index.")]
		public override int ZOrder
		{
			set
			{
				// The value is clamped to the valid z-order range before it is compared, so an
				// out-of-range request that clamps to the current index does nothing.
				if(value < 0)
					value = 0;
				if(value >= m_Document.m_ZOrder.Count)
					value = m_Document.m_ZOrder.Count - 1;
				
				if(value == m_nZOrder)
					return;

				// Moving down updates the bridges before this index; moving up updates those after
				// it.
				if(value < m_nZOrder)
					m_Document.m_arrLinks.m_BridgeController.UpdateBefore(m_nZOrder);
				else
					m_Document.m_arrLinks.m_BridgeController.UpdateAfter(m_nZOrder);

				m_Document.m_ZOrder.SetObjectZOrder(this, value);
				OnAfterFieldChange(FieldCategoryMask.ZOrder);
			}
			get
			{
				return m_nZOrder;
			}
		}

		/// <exclude/>
		internal bool RecreateBridges()
		{
			return m_LinkImpl.RecreateBridges();
		}

		/// <exclude/>
		internal static bool IsReflexiveStyle(LineLinkStyle style)
		{
			switch(style)
			{
				case LineLinkStyle.Bezier:
				case LineLinkStyle.Spline:
				case LineLinkStyle.Polyline:
				case LineLinkStyle.VHVH:
				case LineLinkStyle.HVHV:
				case LineLinkStyle.VHVHV:
				case LineLinkStyle.HVHVH:
				case LineLinkStyle.VHVHVH:
				case LineLinkStyle.HVHVHV:
					return true;
				default:
					return false;
			}
		}
		#endregion
	}
}
