using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Drawing.Printing;
using ZenlaRen.Geometry;
using ZenlaRen.Utility;
using ZenlaRen.GraphicsCore;
using ZenlaRen.Standard;
using ZenlaRen.Graphics2D;
using ZenlaRen.History;
using ZenlaRen.UIControls;
using ZenlaRen.UIControls.Rulers;
using ZenlaRen.Diagram.Format;

namespace ZenlaRen.Diagram
{
    /// <summary>
    /// Document is the top-level container for model data in the framework. Managed by <see cref="NDocumentManager"/>.
    /// </summary>
    /// <remarks>
    /// <para>Document is the top-level container of model data. The document combines all the diagram entities in one place 
    /// and provides fast access to the entities using a set of collections and Z-ordering lists.</para>
    /// <para>You hardly ever create a document manually - always use the Add method of the <see cref="NDocumentCollection"/> collection or the
    /// <see cref="NDocumentManager.AddDocumentToManager"/> method. NDocument is managed by the <see cref="NDocumentManager"/> and can only be manipuated
    /// through a document manager - you must use the document manager proper methods and interfaces to modifly the document
    /// (e.g. document layouts).</para>
    /// <para>The document has three collections associated with it: the <see cref="NNodeCollection"/> that aggregates all the nodes, the 
    /// <see cref="NLinkCollection"/> that aggregates all the links, and the <see cref="NConnectorCollection"/> that aggregates all the connectors. 
    /// The three collections are held on the heap and have a unique ID assigned to them by the framework after construction. This is to reassure 
    /// that serialized/deserialized documents maintain their identity properly across disk access.</para>
    /// <para>The document also has three attributes associated with it: the <see cref="View"/> that represents the user aspects of presentation 
    /// of model data, the <see cref="Grid"/> that represents user aspects of placing constraints on user input, and the <see cref="Page"/> which
    /// represents user printing/paging aspects. This hierarchy is based on the same principle as the three main ZenlaRen entities (nodes, links and connectors).</para>
    /// <para>The document also defines a default graph layout properties (tree layout and force directed layout), a collection of history events and 
    /// snapshots, private selection, transformation model and presentation settings.</para>
    /// <para>By default, all nodes added to the document are dimensioned in inches, to change change the <see cref="NDocumentSettings.m_MeasurementUnit"/> 
    /// property at design time or <see cref="NDocument.MeasurementUnit"/> at run-time.</para>
    /// </remarks>    
    [Serializable]
    [Editor(typeof(NDocumentEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public partial class NDocument: ICloneable,
								  IDisposable,
								  ISerializable,
								  INRebindable,
								  INRebindableParent,
								  INHistoryGUIDPool, 
                                  INHistoryTarget
	{
		#region Constructors

        [EditorBrowsable( EditorBrowsableState.Never )]
        public NDocument()
        {
            m_UID = Guid.NewGuid();
            m_bPaintClippedDocBorder = true;
            m_MeasurementUnit = MeasurementUnit.Millimeter;
            m_DefaultTreeLayoutProperties = new NDefaultTreeLayoutProperties();
            m_DefaultForceDirectedLayoutProperties = new NDefaultForceDirectedLayoutProperties();
            m_Selection = new NSelection();
            m_Page = new NPage();
            m_View = new NView();
            m_History = new NDocumentHistory();
            m_History.SetGUIDPool(this);
            m_Grid = new NGrid();
            m_bAllowOutsideNodes = false;
            m_bAllowOutsideLinks = true;
            m_BoundsMode = DocumentBoundsMode.Custom;
            m_Bounds = new RectangleF( 0, 0, 210, 297 );
            m_MinSize = new SizeF( 10, 10 );
            m_Background = new NBackground();
            m_Background.ImageFrame.BackgroundColor = Color.White;
            m_Device = new ZenlaRenGraphicsDeviceGDI();
            m_Device.InitPrimitives();
            m_MeasurementBitmap = new Bitmap( 1, 1 );
            m_MeasurementGraphics = Graphics.FromImage( m_MeasurementBitmap );
            m_Mapper = new NMVMapper();
            m_mvRect = new NMVRectangle();
            m_ZOrder = new NZOrderController();
            if ( m_bCreateDemoLabel )
                CreateDemoLabel();
            m_sVersion = null;
        }

		#endregion



		#region Public Properties

        /// <summary>
        /// Controls the frame of the document background.
        /// </summary>
        [Category("Appearance")]
        [Description("Controls the frame of the document background")]
        public NBackground Background
        {
            get
            {
                return m_Background;
            }
            set
            {
                m_Background = value;
            }
        }
             
        /// <summary>
        /// Controls the mode in which document bounds are determined. 
        /// </summary>
        [DefaultValue( DocumentBoundsMode.Custom )]
        [Description("Controls the mode in which document bounds are determined")]
        [Category("Model Space")]
        public DocumentBoundsMode BoundsMode
        {
            get
            {
                return m_BoundsMode;
            }
            set
            {
                if ( value == m_BoundsMode ) return;
                m_BoundsMode = value;
                EnforceBoundsMode();
            }
        }

        /// <summary>
        /// Gives you access to the document bounds. 
        /// </summary>
        [Editor(typeof(NRectangleEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Model Space")]
        [Description("Gives you access to the document bounds")]
        public RectangleF Bounds
        {
            get
            {
                return m_Bounds;
            }
            set
            {
                if ( m_Bounds.Equals( value ) ) return;
                if ( value.Width < m_MinSize.Width )
                    value.Width = m_MinSize.Width;
                if ( value.Height < m_MinSize.Height )
                    value.Height = m_MinSize.Height;
                if ( FireBeforeBoundsChange( value ) == false ) return;
                m_Bounds = value;
                m_View.UpdateTransformations();                
                FireAfterBoundsChange( value );                
            }
        }
        
        /// <summary>
        /// Defines the minimal document bounds size.
        /// </summary>
        [Editor(typeof(NSizeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Model Space")]
        [Description("Defines the minimal document bounds size")]
        public SizeF MinSize
        {
            get
            {
                return m_MinSize;
            }
            set
            {
                if ( m_MinSize.Equals( value ) ) return;
                RectangleF rc = new RectangleF( m_Bounds.Location, m_Bounds.Size );
                bool b = false;
                if ( value.Width > m_Bounds.Width )
                {
                    rc.X = m_Bounds.X - (value.Width - m_Bounds.Width)/2;
                    rc.Width = value.Width;
                    b = true;
                }
                if ( value.Height > m_Bounds.Height )
                {
                    rc.Y = m_Bounds.Y - (value.Height - m_Bounds.Height)/2;
                    rc.Height = value.Height;
                    b = true;
                }
                if ( b )
                    Bounds = rc;
                m_MinSize = value;
            }            
        }

        private bool ShouldSerializeMinSize()
        {
            return m_MinSize.Width != 10 || m_MinSize.Height != 10;
        }
        
      
        /// <summary>
        /// Specifies the measurement unit associated with the document.
        /// </summary>
        [Category("Model Space")]
        [Description("Specifies the measurement unit associated with the document")]
        public MeasurementUnit MeasurementUnit
        {
            get
            {
                return m_MeasurementUnit;
            }
        }

        /// <summary>
        /// Specifies whether the user can place nodes outside the document bounds.
        /// </summary>
        /// <remarks>
        /// <para>When the property value is set to true, the user can place nodes 
        /// outside the document bounds, move nodes beyond the document boundaries, 
        /// and resize them across the document bounds. Explicit (design-time) and 
        /// implicit (run-time) programming methods apply.</para>
        /// </remarks>
        [DefaultValue( false )]
        [Description("Specifies whether the user can place nodes outside the document bounds")]
        [Category("Permissions")]
        public bool AllowOutsideNodes 
        {
            get
            {
                return m_bAllowOutsideNodes;
            }
            set
            {
                m_bAllowOutsideNodes = value;
            }
        }

        /// <summary>
        /// Specifies whether the user can place link points outside the document bounds.
        /// </summary>
        /// <remarks>
        /// <para>When the property value is set to true, the user can place link points 
        /// outside the document bounds, move them beyond the document boundaries, 
        /// and place them across the document bounds. Explicit (design-time) and 
        /// implicit (run-time) programming methods apply.</para>
        /// </remarks>
        [Description("Specifies whether the user can place link points outside the document bounds")]
        [Category("Permissions")]
        [DefaultValue( true )]
        public bool AllowOutsideLinks
        {
            get
            {
                return m_bAllowOutsideLinks;
            }
            set
            {
                m_bAllowOutsideLinks = value;
            }
        }

        /// <summary>
        /// Gives you access to the default settings of the predefined tree layout.
        /// </summary>
        [Description("Gives you access to the default settings of the predefined tree layout")]
        [Category("Layout")]
        public NDefaultTreeLayoutProperties DefaultTreeLayoutProperties
        {
            get
            {
                return m_DefaultTreeLayoutProperties;
            }
            set
            {
                m_DefaultTreeLayoutProperties = value;
                m_DefaultTreeLayoutProperties.UpdateBackpointers( this );
            }
        }
        
        /// <summary>
        /// Gives you access to the default settings of the force-directed layout.
        /// </summary>
        [Category("Layout")]
        [Description("Gives you access to the default settings of the force-directed layout")]
        public NDefaultForceDirectedLayoutProperties DefaultForceDirectedLayoutProperties 
        {
            get
            {
                return m_DefaultForceDirectedLayoutProperties;
            }
            set
            {
                m_DefaultForceDirectedLayoutProperties = value;
                m_DefaultForceDirectedLayoutProperties.UpdateBackpointers( this );
            }
        }

        /// <summary>
        /// Gives you access to the collection of nodes.
        /// </summary>
        [Description("Gives you access to the collection of nodes")]
        [Category("Entity Objects")]
        public NNodeCollection Nodes 
        { 
            get
            {
                return m_arrNodes;
            }
            set
            {
                m_arrNodes = value;            
                m_arrNodes.UpdateBackpointers( this );
            }
        }

        /// <summary>
        /// Gives you access to the collection of links.
        /// </summary>
        [Category("Entity Objects")]
        [Description("Gives you access to the collection of links")]
        public NLinkCollection Links
        {
            get
            {
                return m_arrLinks;
            }
            set
            {
                m_arrLinks = value;            
                m_arrLinks.UpdateBackpointers( this );
            }
        }

        /// <summary>
        /// Gives you access to the collection of connectors.
        /// </summary>
        [Description("Gives you access to the collection of connectors")]
        [Browsable( false )]
        [Category("Entity Objects")]
        public NConnectorCollection Connectors
        {
            get
            {
                return m_arrConnectors;
            }
            set
            {
                m_arrConnectors = value;            
                m_arrConnectors.UpdateBackpointers( this );
            }
        }
        
        /// <summary>
        /// Gives you access to the document history.
        /// </summary>
        [Category("Attribuites")]
        [Browsable( false )]
        [Description("Gives you access to the document history")]
        public NDocumentHistory History 
        {
            get
            {
                return m_History;
            } 
        }
        
        /// <summary>
        /// Gives you access to the document view.
        /// </summary>
        /// <value>The <see cref="NView"/> object of the document that presents
        /// user aspect of the document.</value>
        [Category("Attribuites")]
        [Description("Gives you access to the document view")]
        public NView View 
        {
            get
            {
                return m_View;
            }
            set
            {
                m_View = value;
                m_View.UpdateBackpointers( this );
            }
        }

        /// <summary>
        /// Controls the page on which the document is printed. 
        /// </summary>
        [Description("Controls the page on which the document is printed")]
        [Category("Attribuites")]
        public NPage Page 
        {
            get
            {
                return m_Page;
            } 
            set
            {
                m_Page = value;
                m_Page.UpdateBackpointers( this );
            }
        }

        
        /// <summary>
        /// Gives you access to the document grid. 
        /// </summary>
        /// <value>The <see cref="NGrid"/> object of the document determines how
        /// visual objects in the document can be moved.</value>
        [Category("Attribuites")]
        [Description("Gives you access to the document grid")]
        public NGrid Grid 
        {
            get
            {
                return m_Grid;
            } 
            set
            {
                m_Grid = value;
                m_Grid.UpdateBackpointers( this );
            }
        }
        
        /// <summary>
        /// Gives you access to the basic selection features available in all document types. 
        /// </summary>
        /// <remarks>
        /// <para>The selection can contain a "primary" node/link/connector. The primary object is := to the last object that the user 
        /// explicitly requested to be selected or the last node that accepted a connection in an attach operation. It is represented
        /// as many selection object(s) - i.e., tracker handles by default hover over the entire selection, restricted to the primary node
        /// if the selection has one.</para>
        /// </remarks>
        [Category("Attribuites")]
        [Description("Gives you access to the basic selection features available in all document types")]
        public NSelection Selection 
        {
            get
            {
                return m_Selection;
            } 
            set
            {
                m_Selection = value;
                m_Selection.UpdateBackpointers( this );
            }
        }

        /// <summary>
        /// Gives you access to the state of the document heap objects.
        /// </summary>
        [Browsable( false )]
        public NDocumentState State
        {
            get
            {
                return m_State;
            }
        }

        /// <summary>
        /// Gives you access to the model to view mapper of the document. 
        /// </summary>
        /// <value>The <see cref="NMVMapper"/> object of the document
        /// that is calculated against the current model and view size.</value>
        [Browsable( false )]
        public NMVMapper Mapper
        {
            get
            {
                return m_Mapper;
            } 
        }

        /// <summary>
        /// Z-order depth of the document. Equal to the total number of objects on all individual z-order lists.
        /// </summary>
        [Browsable( false )]
        public int ZOrderDepth
        {
            get
            {
                return m_ZOrder.Count;
            }
        }


		/// <summary>
		/// Gives you access to the ZenlaRen version that created the document, useful for versioning purposes.
		/// </summary>
        [Browsable( false )]
		public string Version 
        {
            get 
            { 
                return this.m_sVersion; 
            }
            set
            {
                this.m_sVersion = value;
            }
        }



		#endregion



		#region Public Methods

        /// <summary>
        /// Clamps a point to document boundaries, according to an offset from the document boundaries.
        /// </summary>
        /// <param name="pt">The point to be tested against the clamping rectangle. The container
        /// is assumed to be in model coordinates.</param>
        /// <param name="offset">The offset from the document boundaries.</param>
        /// <returns>A clamped version of the input point.</returns>
        /// <remarks>
        /// Use the returned point to drag a link point or other visual object that you want the user to  
        /// constrain in the designated 'green' area of a document. Make sure the document allows
        /// outside objects (AllowOutsideLinks, AllowOutsideNodes properties). 
        /// <para>The clamper would 'move' the clampee toward the direction of the clamping
        /// rectangle's boundaries by exactly the distance that the clampee crosses these
        /// boundaries and return the new constrained clampee position.</para>
        /// </remarks>
        public PointF ClampPoint( PointF pt, SizeF offset )
        {
            if ( offset.Width > m_Bounds.Width/2 )
                throw new ArgumentException("Offset width larger than semi document width", "offset");
            if ( offset.Height > m_Bounds.Height/2 )
                throw new ArgumentException("Offset height larger than semi document height", "offset");
            RectangleF rc = m_Bounds;
            rc.Inflate( -offset.Width, -offset.Height );
            if ( rc.Contains( pt ) )
                return pt;
            if ( pt.X < rc.Left )
                pt.X = rc.Left;
            else if ( pt.X > rc.Right )
                pt.X = rc.Right;
            if ( pt.Y < rc.Top )
                pt.Y = rc.Top;
            else if ( pt.Y > rc.Bottom )
                pt.Y = rc.Bottom;
            return pt;
        }

        /// <summary>
        /// Clamps a rectangle to document boundaries, according to an offset from the document boundaries.
        /// </summary>
        /// <param name="rect">The rectangle to be tested against the clamping rectangle. The container
        /// is assumed to be in model coordinates.</param>
        /// <param name="offset">The offset from the document boundaries.</param>
        /// <returns>A clamped version of the input rectangle.</returns>
        /// <remarks>
        /// <para>Use the returned rectangle to resize a node that you want the user to constrain
        /// in the designated 'green' area of a document.</para>
        /// <para>The clamper would 'move' the clampee toward the direction of the clamping
        /// rectangle's boundaries by exactly the distance that the clampee crosses these
        /// boundaries and return the new constrained client rectangle position.</para>
        /// </remarks>
        public RectangleF ClampRect( RectangleF rect, SizeF offset )
        {
            if ( offset.Width > m_Bounds.Width/2 )
                throw new ArgumentException("Offset width larger than semi document width", "offset");
            if ( offset.Height > m_Bounds.Height/2 )
                throw new ArgumentException("Offset height larger than semi document height", "offset");
            RectangleF rcClampee = new RectangleF( rect.Location, rect.Size );
            RectangleF rcClamper = new RectangleF( m_Bounds.Location, m_Bounds.Size );
            rcClamper.Inflate( -offset.Width, -offset.Height );
            if ( rcClampee.Left < rcClamper.Left )
            {
                rcClampee.Width = rect.Right - rcClamper.Left;
                rcClampee.Location = new PointF( rcClamper.Left, rect.Top );
            }
            if ( rcClampee.Top < rcClamper.Top )
            {
                rcClampee.Height = rect.Bottom - rcClamper.Top;
                rcClampee.Location = new PointF( rcClampee.Left, rcClamper.Top );
            }
            if ( rcClampee.Right > rcClamper.Right )
                rcClampee.Width = rcClamper.Right - rcClampee.Left;
            if ( rcClampee.Bottom > rcClamper.Bottom )
                rcClampee.Height = rcClamper.Bottom - rcClampee.Top;
            return rcClampee;
        }

        /// <summary>
        /// Gets the bounding rectangle of the document's client area, in the current coordinate system.
        /// </summary>
        /// <returns>The document client area rectangle in document model coordinates.
        /// It is in the range 0.0, 0.0 -> infinity, infinity - inclusive.</returns>
        /// <remarks>
        /// <para>The client area is equivalent to that of a standard ActiveX or Windows Form.
        /// This would be the control client area in that case. The RectangleF rect starts at
        /// 0.0, 0.0 and the width and height of the rectangle represent the width and height
        /// of the document.</para>
        /// </remarks>
        public RectangleF GetClientRect()
        {
            NMVRectangle rc = m_mvRect;
            return rc.m_View.RectF;
        }

		/// <summary>
		/// Inflate the document bounds rectangle so that it includes all objects (nodes, links, connectors).
		/// </summary>
		/// <param name="mask">Visual objects types whose bounding rectangles should be included in the new document bounds.</param>
        /// <param name="includeGridOrigin">Set to true to ensure that the document origin, defined on the document grid, is included in the new document bounds.</param>
        /// <returns>True, if empty document bounds were inflated with objects bounds, false, if the document didn't have any 
        /// nodes/links/connectors to start with and the inflate was therefore a no-op.</returns>
		/// <remarks>
		/// <para>This method modifies the document bounds to just fit all visual objects in it. This is done by
		/// inflating the document bounds and including document objects (nodes, links, connectors) when their bounding rectangles
        /// aren't contained completely. Any object's bounding rectangle that is not included propely in the current document bounds
        /// will be simply included in the new document bounds.</para>
        /// <para>It is possible to have the document's inflate mode set to <see cref="DocumentBoundsMode.Inflate"/> which will dynamically
        /// invoke title method from the document framework. Nonetheless, you might still want the ability to perform an inflate on-demand from time to time.</para>
		/// </remarks>
		public bool InflateFitObjects( VisualObjectMask mask, bool includeGridOrigin )
		{
            RectangleF bounds = this.GetObjectsBounds(mask);
			if ( bounds.IsEmpty )
				return false;
            RectangleF boundsAdd = RectangleF.Union(this.m_Bounds, bounds);
            if ( includeGridOrigin )
                boundsAdd = RectangleF.Union(boundsAdd, new RectangleF( this.m_Grid.m_Origin.m_Model, new SizeF(0,0)));

            this.Bounds = boundsAdd;
            return true;
		}

        /// <summary>
        /// Resize the document so that it just contains the objects on it.
        /// </summary>
        /// <param name="mask">Visual objects types whose bounding rectangles are included in the new document bounds.</param>
        /// <param name="includeGridOrigin">Set to true to ensure that the document origin, defined on the document grid, is included in the new document bounds.</param>
        /// <returns>True, if document bounds were dynamically resized to fit it's objects. False if the document had no objects to resize to.</returns>
        /// <remarks>
        /// <para>Unlike <see cref="InflateFitObjects" /> and <see cref="DocumentBoundsMode.Inflate"/> which only modify the document size to 
        /// include the objects in it, the ExactFit algorithms and related DocumentBoundsMode always resize the document to just fit all its objects in 
        /// them. The bounds may shrink or grow as a result of using one of the this functions and/or the ExactFit-related DocumentBoundsMode.</para>
        /// <para>When using this function, it is the responsability of the caller to adjust the parameters to make sure the resize algorithm produces
        /// the desired effect. For example, setting the <see cref="NNodeCollection.Margin"/> to zero, setting the <see cref="NNodeCollection.BoundingRectMode"/>
        /// to <see cref="BoundingRectMode.Tight"/>, and setting includeGridOrigin to true, in combination wil produce the tightest fit possible.</para>
        /// <para>It is possible to have the document's inflate mode set to <see cref="DocumentBoundsMode.Exact"/> which will dynamically
        /// invoke title method from the document framework. Nonetheless, you might still want the ability to perform an exact-fit on-demand from time to time.</para>
        /// </remarks>
        public bool ExactFitObjects( VisualObjectMask mask, bool includeGridOrigin )
        {
            RectangleF bounds = this.GetObjectsBounds(mask);
            if ( bounds.IsEmpty )
                return false;

            if ( bounds.Width < this.m_MinSize.Width )
                bounds.Width = this.m_MinSize.Width;
            if ( bounds.Height < this.m_MinSize.Height )
                bounds.Height = this.m_MinSize.Height;
            if ( includeGridOrigin )
                bounds = RectangleF.Union(bounds, new RectangleF( this.m_Grid.m_Origin.m_Model, new SizeF(0,0)));
            this.Bounds = bounds;
            return true;
        }

        /// <summary>
        /// Applies the current bounds mode to the document bounds and refreshes the manager when the bounds change.
        /// </summary>
        public virtual void EnforceBoundsMode()
        {
            if ( m_BoundsMode == DocumentBoundsMode.Custom ) return;
            RectangleF rcOld = m_Bounds;
            switch ( m_BoundsMode )
            {
                case DocumentBoundsMode.Exact:
                    ExactFitObjects( VisualObjectMask.All, true );
                    break;
                case DocumentBoundsMode.Inflate:
                    InflateFitObjects( VisualObjectMask.All, true );
                    break;
            }
            if ( rcOld.Equals( m_Bounds ) ) return;
            m_Manager.Refresh();
        }


        /// <summary>
        /// Resets the document to its default state.
        /// </summary>
        public virtual void Reset()
        {
            Clear();
            m_bPaintClippedDocBorder = true;
            m_MeasurementUnit = m_Manager.m_Settings.m_MeasurementUnit;
            m_Grid.Reset();
            m_View.Reset();
            m_Page.Reset();
            m_History.Reset();
            m_Selection.Reset();            
            m_Interactivity.Reset();
            m_arrNodes.Reset();
            m_arrLinks.Reset();
            m_arrConnectors.Reset();
            m_DefaultForceDirectedLayoutProperties.Reset();
            m_DefaultTreeLayoutProperties.Reset();
            NMeasureUnitConverter conv = m_Manager.m_UnitConverter;
            m_MinSize = new SizeF( conv.ConvertX( MeasurementUnit.Inch, m_MeasurementUnit, 0.5f ),
                                   conv.ConvertX( MeasurementUnit.Inch, m_MeasurementUnit, 0.5f ) );
            m_Bounds = new RectangleF( 0, 0, 
                    conv.ConvertX( MeasurementUnit.Inch, m_MeasurementUnit, 7 ),
                    conv.ConvertX( MeasurementUnit.Inch, m_MeasurementUnit, 9 ) );
            m_bAllowOutsideNodes = false;
            m_bAllowOutsideLinks = true;
            m_BoundsMode = DocumentBoundsMode.Custom;
            m_Background = new NBackground();
            m_View.UpdateTransformations();
        }
        
        /// <summary>
        /// Removes all nodes, links, connectors, z-order lists, and resets record/historu and private selection.
        /// The members that are not cleared with this method are: measurement unit, grid, view, page, settings. 
        /// </summary>
        public virtual void Clear()
        {
            m_Selection.DeselectAll(VisualObjectMask.All);
            m_arrLinks.Clear();
            m_arrNodes.Clear();
            m_arrConnectors.Clear();
            m_ZOrder.Clear();
            m_History.Clear();
        }

		/// <summary>
		/// Gets an array of visual objects from the document by types.
		/// </summary>
		/// <param name="mask">A combination of visual object types (<see cref="VisualObjectMask"/>).</param>
		/// <returns>An array of visual objects that match the mask.</returns>
        public ArrayList GetObjects( VisualObjectMask mask )
        {
            if ( mask == VisualObjectMask.None ) return null;
            if ( mask == VisualObjectMask.Node ) return m_arrNodes.m_Collection;
            if ( mask == VisualObjectMask.Link ) return m_arrLinks.m_Collection;
            if ( mask == VisualObjectMask.Connector ) return m_arrConnectors.m_Collection;
            ArrayList arr = new ArrayList();
            if ( NVisualObject.MaskIncludesConnectors( mask ) ) arr.AddRange(m_arrConnectors.m_Collection);
            if ( NVisualObject.MaskIncludesLinks( mask ) ) arr.AddRange(m_arrLinks.m_Collection);
            if ( NVisualObject.MaskIncludesNodes( mask ) ) arr.AddRange(m_arrNodes.m_Collection);
            return arr;
        }

        /// <summary>
        /// Gets a bounding rectangle that encloses a set of objects on the document specified by a visual object mask.
        /// </summary>
        /// <param name="mask">The visual objects types that are considered for the bounding rectangle calculations.</param>
        /// <returns>A bounding rectangle that fits exactly to the given objects.</returns>
        public RectangleF GetObjectsBounds( VisualObjectMask mask )
        {
            if ( mask == VisualObjectMask.None )
                return RectangleF.Empty;
            ArrayList arr = GetObjects( mask );
            if ( arr == null )
                return RectangleF.Empty;
            
            RectangleF rectBounding;
            RectangleF rect = RectangleF.Empty;
            foreach ( NVisualObject obj in arr )
            {
                rectBounding = obj.Bounds;
                if ( rectBounding.IsEmpty == false ) 
                {                    
                    if ( rect.IsEmpty ) 
                        rect = rectBounding;
                    else
                        rect = RectangleF.Union( rect, rectBounding );
                }
            }
            return rect;
        }
        
        
        /// <summary>
        /// Gets a list of the visual objects, in z-order, whose boundings determine whether they intersect or 
        /// enclose a given rectangle and whose type matches that specified by a given mask.
        /// </summary>
        /// <param name="rect">The container rectangle - in model coordinates.</param>
        /// <param name="mask">A combination of the visual objects that should be included in the 
        /// returned array list.</param>
        /// <returns>An array of visual objects of the given type mask that intersect or enclose the given rectangle.</returns>
        /// <remarks>
        /// <para>GetObjectsFromRect is usually called from the paint routine to determine what all objects (if any)
        /// are in the rectangle of invalidation, subject to selection and smart dirty restrictions.</para>
        /// </remarks>
        public ArrayList GetFromRect( RectangleF rect, VisualObjectMask mask )
        {
            return m_ZOrder.GetFromRect( rect, mask );
        }

        /// <summary>
        /// Gets the top-most visual object, in z-order, not including those  that are non-selectable, that contains a given point within its boundaries and
        /// whose type matches that specified by the input mask.
        /// </summary>
        /// <param name="pt">The point to hover-test - in model coordinates.</param>
        /// <param name="mask">The mask of visual object types to query against.</param>
        /// <param name="skipNonSelectable">Specifies whether non-selectable objects should be excluded from the query.</param>
        /// <returns>The first object from the list that matches the given criteria. Returns null when no object could be found.</returns>
        public NVisualObject GetFirstFromPoint( PointF pt, VisualObjectMask mask, bool skipNonSelectable )
        {
            return m_ZOrder.GetFirstFromPoint( pt, mask, skipNonSelectable );
        }

        /// <summary>
        /// Gets a link from the document based on the specified id.
        /// </summary>
        /// <param name="id">The id of the requested link.</param>
        /// <returns>The link whose id matches the requested id; null when not found.</returns>
        public NLink GetLinkFromID( Guid id )
        {
            NVisualObject obj = m_arrLinks.GetFromID( id );
            if ( obj == null ) return null;
            return (NLink)obj;
        }

        /// <summary>
        /// Gets a node from the document based on the specified id.
        /// </summary>
        /// <param name="id">The id of the requested node.</param>
        /// <returns>The node whose id matches the requested id; null when not found.</returns>
        public NNode GetNodeFromID( Guid id )
        {
            NVisualObject obj = m_arrNodes.GetFromID( id );
            if ( obj == null ) return null;
            return (NNode)obj;        
        }

        /// <summary>
        /// Gets a connector from the document based on the specified id.
        /// </summary>
        /// <param name="id">The id of the requested connector.</param>
        /// <returns>The connector whose id matches the requested id; null when not found.</returns>
        public NConnector GetConnectorFromID( Guid id )
        {
            NVisualObject obj = m_arrConnectors.GetFromID( id );
            if ( obj == null ) return null;
            return (NConnector)obj;
        }

        /// <summary>
        /// Gets a list of links between two nodes. The nodes should belong to the document.
        /// </summary>
        /// <param name="node1">The start node.</param>
        /// <param name="node2">The end node.</param>
        /// <returns>A list of links between the node1 and node2.</returns>
        public ArrayList GetLinksBetweenNodes( NNode node1, NNode node2 )
        {
            bool isSameNode = ( node1 == node2 );
            ArrayList arrLinks = new ArrayList();
            ArrayList arr1 = node1.GetConnectors();
            if ( isSameNode )
            {
                for ( int i = 0; i < arr1.Count; i++ )
                {
                    NConnector con1 = (NConnector)arr1[i];
                    for ( int j = i + 1; j < arr1.Count; j++ )
                    {
                        NConnector con2 = (NConnector)arr1[j];
                        if ( con1.m_LinkId == con2.m_LinkId )
                        {
                            NLink link = GetLinkFromID( con2.m_LinkId );
                            arrLinks.Add( link );
                        }                    
                    }
                }                    
                return arrLinks;
            }
            ArrayList arr2 = node2.GetConnectors();
            foreach ( NConnector con1 in arr1 )
            {
                foreach ( NConnector con2 in arr2 )
                {
                    if ( con1.m_LinkId == con2.m_LinkId )
                    {
                        NLink link = GetLinkFromID( con2.m_LinkId );
                        arrLinks.Add( link );
                    }
                }
            }
            return arrLinks;
        }
        
        /// <summary>
        /// Apply predefined tree layout to the document.
        /// </summary>
        /// <param name="treeType">A value from the enumeration of all predefined tree layout types.</param>
        public void ApplyTreeLayout( PredefinedTreeLayoutType treeType )
        {
            NTreeLayout layout = new NTreeLayout();
            layout.m_InitialPosition = m_DefaultTreeLayoutProperties.m_InitialPosition;
            layout.m_Spacing = m_DefaultTreeLayoutProperties.m_Spacing;
            layout.m_LinkModifyMode = m_DefaultTreeLayoutProperties.m_LinkModifyMode;
            layout.m_CustomLineStyle = m_DefaultTreeLayoutProperties.m_CustomLineStyle;

            switch ( treeType )
            {
                case PredefinedTreeLayoutType.TBMinCoverage:
                    layout.TreeType = TreeLayoutType.MinCoverage;
                    layout.Orientation = LayoutOrientation.TopToBottom;
                    break;
                case PredefinedTreeLayoutType.BTMinCoverage:
                    layout.TreeType = TreeLayoutType.MinCoverage;
                    layout.Orientation = LayoutOrientation.BottomToTop;
                    break;
                case PredefinedTreeLayoutType.LRMinCoverage:
                    layout.TreeType = TreeLayoutType.MinCoverage;
                    layout.Orientation = LayoutOrientation.LeftToRight;
                    break;
                case PredefinedTreeLayoutType.RLMinCoverage:
                    layout.TreeType = TreeLayoutType.MinCoverage;
                    layout.Orientation = LayoutOrientation.RightToLeft;
                    break;
                case PredefinedTreeLayoutType.TBContainment:
                    layout.TreeType = TreeLayoutType.Containment;
                    layout.Orientation = LayoutOrientation.TopToBottom;
                    break;
                case PredefinedTreeLayoutType.LRExplorer:
                    layout.TreeType = TreeLayoutType.Explorer;
                    layout.Orientation = LayoutOrientation.LeftToRight;
                    break;
                default:
                    throw new Exception("New predefined tree type.");                    
            }
            NNode pPrimaryNode = (NNode)m_Selection.GetLastSelected( VisualObjectMask.Node );
            LayoutTarget layoutTarget;
            if ( pPrimaryNode == null )
                layoutTarget = LayoutTarget.Document;
            else
                layoutTarget = LayoutTarget.Selection;
            layout.Apply( this, layoutTarget);
        }

        /// <summary>
        /// Apply predefined force directed layout to the document.
        /// </summary>
        /// <param name="realization">A value from the enumeration of all predefined layout realizations.</param>
        public void ApplyForceDirectedLayout( ForceDirectedLayoutRealization realization )
        {
            NForceDirectedBase layout = null;
            switch ( realization )
            {
                case ForceDirectedLayoutRealization.Logarithmic:
                    layout = new NLogarithmicForceDirectedLayout();
                    break;
                case ForceDirectedLayoutRealization.FR:
                    layout = new NFRForceDirectedLayout();
                    break;
                case ForceDirectedLayoutRealization.GEM:
                    layout = new NGEMForceDirectedLayout();
                    break;
                case ForceDirectedLayoutRealization.KamadaKawai:
                    layout = new NKamadaKawaiForceDirectedLayout();
                    break;
                default:
                    layout = new NForceDirectedBase();
                    break;
            }
            layout.m_InitialPosition = m_DefaultForceDirectedLayoutProperties.m_InitialPosition;
            layout.m_Spacing = m_DefaultForceDirectedLayoutProperties.m_Spacing;
            layout.SpringLength = m_DefaultForceDirectedLayoutProperties.m_fSpringLength;

            NNode pPrimaryNode = (NNode)m_Selection.GetLastSelected( VisualObjectMask.Node );
            LayoutTarget layoutTarget;
            if ( pPrimaryNode == null )
                layoutTarget = LayoutTarget.Document;
            else
                layoutTarget = LayoutTarget.Selection;
            layout.Apply( this, layoutTarget);
        }
        #endregion        




		#region INRebindable Methods

        [EditorBrowsable( EditorBrowsableState.Never )]
        public object Clone()
        {
            NReflectorReplicator replicator = new NReflectorReplicator();
            NDocument newObject = (NDocument)replicator.Replicate( this );
            newObject.UpdateBackpointers( m_Parent );
            return newObject;
        }        
    	
        [EditorBrowsable( EditorBrowsableState.Never )]
        public NDocument( SerializationInfo info, StreamingContext context )
        {
        }
                
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            MemoryStream stream = new MemoryStream();
            m_State.SaveToStream( stream );
            info.AddValue( "size", (long)stream.Length);
            info.AddValue( "stream", stream);
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void Dispose()
        {
            m_MeasurementBitmap.Dispose();
            m_MeasurementGraphics.Dispose();
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual bool CanConvertTo( Type parentType )
        {
            if ( parentType.IsInstanceOfType(this) )
                return true;
            if ( GetParent().CanConvertTo( parentType ) )
                return true;
            if (parentType== typeof(NHistory))
                return true;
            return false;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual object ConvertTo( Type parentType )
        { 
            if ( parentType.IsInstanceOfType(this) )
                return this;
            if ( GetParent().CanConvertTo( parentType ) )
                return GetParent().ConvertTo( parentType );
            if (parentType== typeof(NHistory))
                return this.m_History;
            return null;
        }
        
        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void UpdateBackpointers( INRebindableParent parent )
        {
            m_Parent = parent;
            m_Manager = (NDocumentManager)m_Parent.ConvertTo( typeof(NDocumentManager) );
            NReflectorReplicator replicator = new NReflectorReplicator();
            replicator.UpdateBackpointers( this, this );
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void ClearBackpointers()
        {
            m_Parent = null;
            m_Manager = null;
            NReflectorReplicator replicator = new NReflectorReplicator();
            replicator.ClearBackpointers( this );
            return;
        }
        
        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void CreateNonSerializedObjects()
        {
            m_Device = new ZenlaRenGraphicsDeviceGDI();
            m_Device.InitPrimitives();
            m_Mapper = new NMVMapper();
            m_ZOrder = new NZOrderController();            
            m_mvRect = new NMVRectangle();
            m_History = new NDocumentHistory();
            m_History.SetGUIDPool(this);
            NReflectorReplicator replicator = new NReflectorReplicator();
            replicator.CreateNonSerializedObjects( this );
        }
        
        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual INRebindableParent GetParent()
        {
            return m_Parent;
        }
        
        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void SetParent( INRebindableParent parent )
        {
            m_Parent = parent;
        }
        
		#endregion



		#region INHistoryGUIDPool Methods

        [EditorBrowsable( EditorBrowsableState.Never )]
        public INHistoryTarget ResolveTarget( Type type, Guid id )
        {
            if ( type == typeof(NShapeNode) )
                return this.GetNodeFromID(id);
            if ( type == typeof(NLineLink) )
                return this.GetLinkFromID(id);
            if ( type == typeof(NConnector) )
                return this.GetConnectorFromID(id);
            if ( type == typeof(NZOrderController) )
                return m_ZOrder;
            if ( type.IsInstanceOfType(this) )
                return this;
            return null;
        }

		#endregion


        #region INHistoryTarget Methods

        [EditorBrowsable( EditorBrowsableState.Never )]
        public INHistoryTargetCollection ResolveCollection( Type type, Guid id )
        {
            if ( id == m_arrNodes.m_UID )
                return m_arrNodes;
            else if ( id == m_arrLinks.m_UID )
                return m_arrLinks;
            else if ( id == m_arrConnectors.m_UID )
                return m_arrConnectors;
            else
                return null;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void OnFieldChange( string fieldName, FieldCategoryMask change )
        {
        }
      
        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void OnNestedFieldChange( string fieldName, string[] nestedObjectPath )
        {
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void OnStateChange()
        {
            this.m_ZOrder.RebuildZOrder();

            // Recreate private stuff.
            foreach ( NVisualObject currObject in GetObjects( VisualObjectMask.All ) )
                currObject.CreateNonSerializedObjects();

            // Regenerate paths.
            foreach ( NNode currObject in this.m_arrNodes )
                currObject.RegeneratePaths();

            // Regenerate the LineLinks.
            foreach ( NLink currObject in this.m_arrLinks )
                currObject.StartCascadeUpdate();

            // Recreate bridges if required.
            m_arrLinks.m_BridgeController.UpdateTotal();
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void OnNestedStateChange( string[] nestedObjectPath )
        {
        }
        
		#endregion


		
		#region INHistoryDispatch Methods

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual Guid GetGUID()
        {
            return this.m_UID;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void OnAfterAdd()
        {
            // do nothing - specified in derived code.
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public virtual void OnBeforeDelete()
        {
            // do nothing - specified in derived code.
        }

		#endregion
		


		#region Internal Methods
        
        internal virtual void OnTransformationChanged()
        {
            this.SetMeasurementDevice();
            this.m_Device.Scale2DObjects = m_Mapper.GetMaxScaleFactor( m_Manager.m_UnitConverter, m_MeasurementUnit);
            this.RestoreDevice();

            this.m_Grid.OnTransformationChanged();
            foreach ( NNode currNode in this.m_arrNodes )
                currNode.OnTransformationChanged();
            foreach ( NLink currLink in this.m_arrLinks )
                currLink.OnTransformationChanged();
            foreach ( NConnector currConnector in this.m_arrConnectors )
                currConnector.OnTransformationChanged();

            foreach ( NNode currNode in this.m_arrNodes )
                currNode.RegeneratePaths();
            foreach ( NConnector currConnector in this.m_arrConnectors )
                currConnector.RegeneratePaths();

            foreach ( NLink currLink in this.m_arrLinks )
                currLink.StartCascadeUpdate();
        }

		internal virtual void UpdateMeasurementUnit( NMeasureUnitConverter conv )
		{
			conv.StoreConvertion();
			conv.SetConvertion( this.m_MeasurementUnit, this.m_Manager.m_Settings.m_MeasurementUnit );
			this.m_MeasurementUnit = this.m_Manager.m_Settings.m_MeasurementUnit;
			conv.ConvertSize( ref this.m_MinSize );
			conv.ConvertRect( ref this.m_Bounds );
			this.m_arrLinks.m_DefaultLineProps.OnMeasurementUnitChanged( conv );
			this.m_arrNodes.m_DefaultShapeProps.OnMeasurementUnitChanged( conv );
            this.m_DefaultForceDirectedLayoutProperties.OnMeasurementUnitChanged( conv );
            this.m_DefaultTreeLayoutProperties.OnMeasurementUnitChanged( conv );
			this.m_Grid.OnMeasurementUnitChanged( conv );
			this.m_Page.OnMeasurementUnitChanged( conv );
			foreach ( NNode currNode in this.m_arrNodes )
				currNode.OnMeasurementUnitChanged( conv );
			foreach ( NLink currLink in this.m_arrLinks )
				currLink.OnMeasurementUnitChanged( conv );
			foreach ( NConnector currConnector in this.m_arrConnectors )
				currConnector.OnMeasurementUnitChanged( conv );
			this.View.UpdateTransformations();
			conv.RestoreConvertion();
		}

		/// <summary>
        /// Updates the document bounds from ruler manipulations.
        /// </summary>
        /// <param name="e">Derived information about the ruler event.</param>
		/// <remarks>
		/// <para>The effective document bounds are updated to include all objects so that a user that resets the document
		/// does not lose any part of the graphic.</para>
		/// </remarks>
        internal virtual void UpdateFromRulers( RulerEventArgs e )
        {
            RectangleF rectNew;
            RectangleF rectClient = this.GetClientRect();
            switch ( e.RulerChange )
            {
                case RulerChange.RangeMaxPosition:
                    rectNew = new RectangleF(rectClient.X, rectClient.Y, e.CurrentPosition, rectClient.Height);
                    break;
                case RulerChange.RangeMinPosition:
                    rectNew = new RectangleF(rectClient.X, rectClient.Y, rectClient.Width, e.CurrentPosition );
                    break;
                default:
                    return;
            }

            rectNew = this.m_Mapper.View2Model(rectNew);
            RectangleF rect = this.GetObjectsBounds(VisualObjectMask.Link | VisualObjectMask.Node);
            if (!rect.IsEmpty)
            {
                PointF newMax = new PointF(Math.Max(Math.Max(rectNew.Right, rect.Right), 0), Math.Max(Math.Max(rectNew.Bottom, rect.Bottom), 0));
                rectNew = new RectangleF(rectNew.X, rectNew.Y, (newMax.X - rectNew.X), (newMax.Y - rectNew.Y));
            }
            this.Bounds = rectNew;
        }


		#endregion



        #region Public Variables

        // Demo Label support.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool m_bCreateDemoLabel = false;
        
        #endregion 


        #region Protected Variables
        
        private EventHandler m_TransformationChanged;
        private EventHandler m_UpdateViewComponents;
        private BeforeBoundsChangeEventHandler m_BeforeBoundsChange;
        private AfterBoundsChangeEventHandler m_AfterBoundsChange;
        private VisualObjectEventHandler m_AfterAddObject;
        private VisualObjectEventHandler m_AfterDeleteObject;
        private BeforeAttachConnectorEventHandler m_BeforeAttachConnector;
        private AfterAttachConnectorEventHandler m_AfterAttachConnector;
        private NodeChangeEventHandler m_StartTranslateNode;
        private NodeChangeEventHandler m_DragTranslateNode;
        private NodeChangeEventHandler m_EndTranslateNode;
        private NodeChangeEventHandler m_StartResizeNode;
        private NodeChangeEventHandler m_DragResizeNode;
        private NodeChangeEventHandler m_EndResizeNode;
        private BeforeAttachConnectorEventHandler m_BeforeDetachConnector;
        private AfterAttachConnectorEventHandler m_AfterDetachConnector;
        private ConnectorChangeEventHandler m_StartTrackingConnector;
        private ConnectorChangeEventHandler m_TrackingConnector;
        private ConnectorChangeEventHandler m_EndTrackingConnector;		        
        private LineLinkChangeEventHandler m_LineLinkUpdated;

        internal NNodeCollection m_arrNodes;
        internal NLinkCollection m_arrLinks;
        internal NConnectorCollection m_arrConnectors;
        internal bool m_bAllowOutsideNodes;
        internal bool m_bAllowOutsideLinks;
        internal MeasurementUnit m_MeasurementUnit;
        internal DocumentBoundsMode m_BoundsMode;        
        internal RectangleF m_Bounds;
        internal SizeF m_MinSize;
        internal NPage m_Page;
        internal NView m_View;
        internal NGrid m_Grid;
        internal Guid m_UID;
        internal bool m_bPaintClippedDocBorder;
        internal NBackground m_Background;
        internal NSelection m_Selection;
        internal NInteractivity m_Interactivity;
        internal NDefaultTreeLayoutProperties m_DefaultTreeLayoutProperties;
        internal NDefaultForceDirectedLayoutProperties m_DefaultForceDirectedLayoutProperties;
		internal string m_sVersion;

		[NonSerialized][NChildField]
		internal bool m_bCanPaint;
		[NonSerialized][NChildField]
		internal NMVRectangle m_mvRect;
        [NonSerialized][NChildField]
		internal ZenlaRenGraphicsDeviceGDI m_Device;
        [NonSerialized][NChildField]
		internal Graphics m_MeasurementGraphics;
        [NonSerialized][NChildField]
		internal Graphics m_TempGraphics;
        [NonSerialized][NChildField]
		internal Bitmap m_MeasurementBitmap;
        [NonSerialized][NChildField]
		internal NMVMapper m_Mapper;
        [NonSerialized][NChildField]
        internal NZOrderController m_ZOrder;
        [NonSerialized][NChildField]
        internal NDocumentHistory m_History;
        [NonSerialized][NChildField]
        internal NDocumentState m_State;
        [NonSerialized]
        internal INRebindableParent m_Parent;
        [NonSerialized]
        internal NDocumentManager m_Manager;



        // Demo Label support.
        [NonSerialized]
        internal NText m_DemoTextProps;
        [NonSerialized]
        internal string m_sDemoText;
        [NonSerialized]
        internal int m_nDemoPosition;


        #endregion



        #region Public Events

        /// <summary>
        /// Fired when the model to view transformation is changed.
        /// </summary>
        public event EventHandler TransformationChanged
        {
            add
            {
                EventHandler curr = m_TransformationChanged;
                EventHandler comp;
                do
                {
                    comp = curr;
                    EventHandler newVal = (EventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_TransformationChanged, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                EventHandler curr = m_TransformationChanged;
                EventHandler comp;
                do
                {
                    comp = curr;
                    EventHandler newVal = (EventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_TransformationChanged, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when the view and some related components should be updated.
        /// </summary>
        /// <remarks>
        /// This event is used by the Drawing2D implementation of the framework to dictate to the view that its
        /// adapter should be updated from the new ruler, grid and view parameters.
        /// </remarks>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public event EventHandler UpdateViewComponents
        {
            add
            {
                EventHandler curr = m_UpdateViewComponents;
                EventHandler comp;
                do
                {
                    comp = curr;
                    EventHandler newVal = (EventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_UpdateViewComponents, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                EventHandler curr = m_UpdateViewComponents;
                EventHandler comp;
                do
                {
                    comp = curr;
                    EventHandler newVal = (EventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_UpdateViewComponents, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when the document bounds are about to be changed.
        /// </summary>
        public event BeforeBoundsChangeEventHandler BeforeBoundsChange
        {
            add
            {
                BeforeBoundsChangeEventHandler curr = m_BeforeBoundsChange;
                BeforeBoundsChangeEventHandler comp;
                do
                {
                    comp = curr;
                    BeforeBoundsChangeEventHandler newVal = (BeforeBoundsChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_BeforeBoundsChange, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                BeforeBoundsChangeEventHandler curr = m_BeforeBoundsChange;
                BeforeBoundsChangeEventHandler comp;
                do
                {
                    comp = curr;
                    BeforeBoundsChangeEventHandler newVal = (BeforeBoundsChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_BeforeBoundsChange, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when the document bounds have changed.
        /// </summary>
        public event AfterBoundsChangeEventHandler AfterBoundsChange
        {
            add
            {
                AfterBoundsChangeEventHandler curr = m_AfterBoundsChange;
                AfterBoundsChangeEventHandler comp;
                do
                {
                    comp = curr;
                    AfterBoundsChangeEventHandler newVal = (AfterBoundsChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterBoundsChange, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                AfterBoundsChangeEventHandler curr = m_AfterBoundsChange;
                AfterBoundsChangeEventHandler comp;
                do
                {
                    comp = curr;
                    AfterBoundsChangeEventHandler newVal = (AfterBoundsChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterBoundsChange, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired after an object had been aded to the document.
        /// </summary>
        public event VisualObjectEventHandler AfterAddObject
        {
            add
            {
                VisualObjectEventHandler curr = m_AfterAddObject;
                VisualObjectEventHandler comp;
                do
                {
                    comp = curr;
                    VisualObjectEventHandler newVal = (VisualObjectEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterAddObject, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                VisualObjectEventHandler curr = m_AfterAddObject;
                VisualObjectEventHandler comp;
                do
                {
                    comp = curr;
                    VisualObjectEventHandler newVal = (VisualObjectEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterAddObject, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired after an object has been removed from the document.
        /// </summary>
        public event VisualObjectEventHandler AfterDeleteObject
        {
            add
            {
                VisualObjectEventHandler curr = m_AfterDeleteObject;
                VisualObjectEventHandler comp;
                do
                {
                    comp = curr;
                    VisualObjectEventHandler newVal = (VisualObjectEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterDeleteObject, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                VisualObjectEventHandler curr = m_AfterDeleteObject;
                VisualObjectEventHandler comp;
                do
                {
                    comp = curr;
                    VisualObjectEventHandler newVal = (VisualObjectEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterDeleteObject, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a connector is about to be attached to a node.
        /// </summary>
        public event BeforeAttachConnectorEventHandler BeforeAttachConnector
        {
            add
            {
                BeforeAttachConnectorEventHandler curr = m_BeforeAttachConnector;
                BeforeAttachConnectorEventHandler comp;
                do
                {
                    comp = curr;
                    BeforeAttachConnectorEventHandler newVal = (BeforeAttachConnectorEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_BeforeAttachConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                BeforeAttachConnectorEventHandler curr = m_BeforeAttachConnector;
                BeforeAttachConnectorEventHandler comp;
                do
                {
                    comp = curr;
                    BeforeAttachConnectorEventHandler newVal = (BeforeAttachConnectorEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_BeforeAttachConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a connector has been attached to a node.
        /// </summary>
        public event AfterAttachConnectorEventHandler AfterAttachConnector
        {
            add
            {
                AfterAttachConnectorEventHandler curr = m_AfterAttachConnector;
                AfterAttachConnectorEventHandler comp;
                do
                {
                    comp = curr;
                    AfterAttachConnectorEventHandler newVal = (AfterAttachConnectorEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterAttachConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                AfterAttachConnectorEventHandler curr = m_AfterAttachConnector;
                AfterAttachConnectorEventHandler comp;
                do
                {
                    comp = curr;
                    AfterAttachConnectorEventHandler newVal = (AfterAttachConnectorEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterAttachConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a node is about to be translated.
        /// </summary>
        public event NodeChangeEventHandler StartTranslateNode
        {
            add
            {
                NodeChangeEventHandler curr = m_StartTranslateNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_StartTranslateNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                NodeChangeEventHandler curr = m_StartTranslateNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_StartTranslateNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a node is being translated.
        /// </summary>
        public event NodeChangeEventHandler DragTranslateNode
        {
            add
            {
                NodeChangeEventHandler curr = m_DragTranslateNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_DragTranslateNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                NodeChangeEventHandler curr = m_DragTranslateNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_DragTranslateNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a node has been translated.
        /// </summary>
        public event NodeChangeEventHandler EndTranslateNode
        {
            add
            {
                NodeChangeEventHandler curr = m_EndTranslateNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_EndTranslateNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                NodeChangeEventHandler curr = m_EndTranslateNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_EndTranslateNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a node is about to be resized.
        /// </summary>
        public event NodeChangeEventHandler StartResizeNode
        {
            add
            {
                NodeChangeEventHandler curr = m_StartResizeNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_StartResizeNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                NodeChangeEventHandler curr = m_StartResizeNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_StartResizeNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a node is being resized.
        /// </summary>
        public event NodeChangeEventHandler DragResizeNode
        {
            add
            {
                NodeChangeEventHandler curr = m_DragResizeNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_DragResizeNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                NodeChangeEventHandler curr = m_DragResizeNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_DragResizeNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a node has been resized.
        /// </summary>
        public event NodeChangeEventHandler EndResizeNode
        {
            add
            {
                NodeChangeEventHandler curr = m_EndResizeNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_EndResizeNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                NodeChangeEventHandler curr = m_EndResizeNode;
                NodeChangeEventHandler comp;
                do
                {
                    comp = curr;
                    NodeChangeEventHandler newVal = (NodeChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_EndResizeNode, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a connector is about to be detached.
        /// </summary>
        public event BeforeAttachConnectorEventHandler BeforeDetachConnector
        {
            add
            {
                BeforeAttachConnectorEventHandler curr = m_BeforeDetachConnector;
                BeforeAttachConnectorEventHandler comp;
                do
                {
                    comp = curr;
                    BeforeAttachConnectorEventHandler newVal = (BeforeAttachConnectorEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_BeforeDetachConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                BeforeAttachConnectorEventHandler curr = m_BeforeDetachConnector;
                BeforeAttachConnectorEventHandler comp;
                do
                {
                    comp = curr;
                    BeforeAttachConnectorEventHandler newVal = (BeforeAttachConnectorEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_BeforeDetachConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a connector has been detached.
        /// </summary>
        public event AfterAttachConnectorEventHandler AfterDetachConnector
        {
            add
            {
                AfterAttachConnectorEventHandler curr = m_AfterDetachConnector;
                AfterAttachConnectorEventHandler comp;
                do
                {
                    comp = curr;
                    AfterAttachConnectorEventHandler newVal = (AfterAttachConnectorEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterDetachConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                AfterAttachConnectorEventHandler curr = m_AfterDetachConnector;
                AfterAttachConnectorEventHandler comp;
                do
                {
                    comp = curr;
                    AfterAttachConnectorEventHandler newVal = (AfterAttachConnectorEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_AfterDetachConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a connector is about to be tracked.
        /// </summary>
        public event ConnectorChangeEventHandler StartTrackingConnector
        {
            add
            {
                ConnectorChangeEventHandler curr = m_StartTrackingConnector;
                ConnectorChangeEventHandler comp;
                do
                {
                    comp = curr;
                    ConnectorChangeEventHandler newVal = (ConnectorChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_StartTrackingConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                ConnectorChangeEventHandler curr = m_StartTrackingConnector;
                ConnectorChangeEventHandler comp;
                do
                {
                    comp = curr;
                    ConnectorChangeEventHandler newVal = (ConnectorChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_StartTrackingConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a connector is being tracked.
        /// </summary>
        public event ConnectorChangeEventHandler TrackingConnector
        {
            add
            {
                ConnectorChangeEventHandler curr = m_TrackingConnector;
                ConnectorChangeEventHandler comp;
                do
                {
                    comp = curr;
                    ConnectorChangeEventHandler newVal = (ConnectorChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_TrackingConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                ConnectorChangeEventHandler curr = m_TrackingConnector;
                ConnectorChangeEventHandler comp;
                do
                {
                    comp = curr;
                    ConnectorChangeEventHandler newVal = (ConnectorChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_TrackingConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when a connector has been tracked.
        /// </summary>
        public event ConnectorChangeEventHandler EndTrackingConnector
        {
            add
            {
                ConnectorChangeEventHandler curr = m_EndTrackingConnector;
                ConnectorChangeEventHandler comp;
                do
                {
                    comp = curr;
                    ConnectorChangeEventHandler newVal = (ConnectorChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_EndTrackingConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                ConnectorChangeEventHandler curr = m_EndTrackingConnector;
                ConnectorChangeEventHandler comp;
                do
                {
                    comp = curr;
                    ConnectorChangeEventHandler newVal = (ConnectorChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_EndTrackingConnector, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }

        /// <summary>
        /// Fired when the line points of a line link are updated.
        /// </summary>
        public event LineLinkChangeEventHandler LineLinkUpdated
        {
            add
            {
                LineLinkChangeEventHandler curr = m_LineLinkUpdated;
                LineLinkChangeEventHandler comp;
                do
                {
                    comp = curr;
                    LineLinkChangeEventHandler newVal = (LineLinkChangeEventHandler) Delegate.Combine( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_LineLinkUpdated, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
            remove
            {
                LineLinkChangeEventHandler curr = m_LineLinkUpdated;
                LineLinkChangeEventHandler comp;
                do
                {
                    comp = curr;
                    LineLinkChangeEventHandler newVal = (LineLinkChangeEventHandler) Delegate.Remove( comp, value );
                    curr = System.Threading.Interlocked.CompareExchange( ref m_LineLinkUpdated, newVal, comp);
                }
                while ( (object) curr != (object) comp );
            }
        }


        #endregion



        #region Internal Methods

        internal virtual void UpdateDocumentContext()
        {
            this.UpdateMeasurementUnit( m_Manager.m_UnitConverter );
            if ( m_UpdateViewComponents != null )
                m_UpdateViewComponents( this, null );
            this.m_ZOrder.RebuildZOrder();
            this.m_arrLinks.m_BridgeController.UpdateTotal();
            m_Manager.Refresh();
        }
        
	    internal void CreateDemoLabel()
        {
            m_DemoTextProps = new NText();
            Random rand = new Random();
            m_nDemoPosition = rand.Next(5);
            switch ( m_nDemoPosition )
            {
                case 0:
                    m_DemoTextProps.HorzAlign = HorzAlign.Middle;
                    m_DemoTextProps.VertAlign = VertAlign.Middle;
                    break;
                case 1:
                    m_DemoTextProps.HorzAlign = HorzAlign.Near;
                    m_DemoTextProps.VertAlign = VertAlign.Near;
                    break;
                case 2:
                    m_DemoTextProps.HorzAlign = HorzAlign.Far;
                    m_DemoTextProps.VertAlign = VertAlign.Near;
                    break;
                case 3:
                    m_DemoTextProps.HorzAlign = HorzAlign.Near;
                    m_DemoTextProps.VertAlign = VertAlign.Far;
                    break;
                case 4:
                    m_DemoTextProps.HorzAlign = HorzAlign.Far;
                    m_DemoTextProps.VertAlign = VertAlign.Far;
                    break;
                default:
                    m_DemoTextProps.HorzAlign = HorzAlign.Middle;
                    m_DemoTextProps.VertAlign = VertAlign.Middle;
                    break;
            }
            m_DemoTextProps.FillEffect.SetSolidColor(Color.FromArgb(128, 0, 0, 0));
            m_DemoTextProps.Font = new Font("Arial", 9, FontStyle.Bold );
            m_DemoTextProps.Backplane.Visible = false;
            m_sDemoText = NScrambleManager.UnScramble( @"Й╗");
        }

        internal void FireTransformationChange()
        {
            OnTransformationChanged();
            if ( m_TransformationChanged != null )
                m_TransformationChanged( this, null );
        }

        internal void FireUpdateViewComponents()
        {
            if ( m_UpdateViewComponents != null )
                m_UpdateViewComponents( this, null );
        }

        internal void FireAfterAddObject( NVisualObject obj )
        {
            if ( m_AfterAddObject != null )
            {
                NVisualObjectEventArgs args = new NVisualObjectEventArgs();
                args.VisualObject = obj;
                m_AfterAddObject( this, args );
            }
        }

        internal void FireAfterDeleteObject( NVisualObject obj )
        {
            if ( m_AfterDeleteObject != null )
            {
                NVisualObjectEventArgs args = new NVisualObjectEventArgs();
                args.VisualObject = obj;
                m_AfterDeleteObject( this, args );
            }
        }

        internal bool FireBeforeBoundsChange( RectangleF rc )
        {
            if ( m_BeforeBoundsChange == null )
                return true;
            NBeforeBoundsChangeEventArgs args = new NBeforeBoundsChangeEventArgs();
            args.Bounds = rc;
            m_BeforeBoundsChange( this, args );
            return !args.Cancel;
        }

        internal void FireAfterBoundsChange( RectangleF rc )
        {
            if ( m_AfterBoundsChange == null )
                return;
            NAfterBoundsChangeEventArgs args = new NAfterBoundsChangeEventArgs();
            args.Bounds = rc;
            m_AfterBoundsChange( this, args );
        }

        internal bool FireBeforeAttachConnector( NConnector con, NNode node )
        {
            if ( m_BeforeAttachConnector == null )
                return true;
            NBeforeAttachConnectorEventArgs args = new NBeforeAttachConnectorEventArgs();
            args.Connector = con;
            args.Node = node;
            m_BeforeAttachConnector( this, args );
            return !args.Cancel;            
        }

        internal void FireAfterAttachConnector( NConnector con, NNode node )
        {
            if ( m_AfterAttachConnector == null )
                return;
            NAfterAttachConnectorEventArgs args = new NAfterAttachConnectorEventArgs();
            args.Connector = con;
            args.Node = node;
            m_AfterAttachConnector( this, args );
        }

        internal void FireStartTranslateNode( NNode node )
        {
            if ( m_StartTranslateNode == null )
                return;
            NNodeChangeEventArgs args = new NNodeChangeEventArgs();
            args.Node = node;
            m_StartTranslateNode( this, args );
        }

        internal void FireDragTranslateNode( NNode node )
        {
            if ( m_DragTranslateNode == null )
                return;
            NNodeChangeEventArgs args = new NNodeChangeEventArgs();
            args.Node = node;
            m_DragTranslateNode( this, args );
        }

        internal void FireEndTranslateNode( NNode node )
        {
            if ( m_EndTranslateNode == null )
                return;
            NNodeChangeEventArgs args = new NNodeChangeEventArgs();
            args.Node = node;
            m_EndTranslateNode( this, args );
        }
        
        internal void FireStartResizeNode( NNode node )
        {
            if ( m_StartResizeNode == null )
                return;
            NNodeChangeEventArgs args = new NNodeChangeEventArgs();
            args.Node = node;
            m_StartResizeNode( this, args );
        }

        internal void FireDragResizeNode( NNode node )
        {
            if ( m_DragResizeNode == null )
                return;
            NNodeChangeEventArgs args = new NNodeChangeEventArgs();
            args.Node = node;
            m_DragResizeNode( this, args );
        }

        internal void FireEndResizeNode( NNode node )
        {
            if ( m_EndResizeNode == null )
                return;
            NNodeChangeEventArgs args = new NNodeChangeEventArgs();
            args.Node = node;
            m_EndResizeNode( this, args );
        }
        
        internal bool FireBeforeDetachConnector( NConnector con, NNode node )
        {
            if ( m_BeforeDetachConnector == null )
                return true;
            NBeforeAttachConnectorEventArgs args = new NBeforeAttachConnectorEventArgs();
            args.Connector = con;
            args.Node = node;
            m_BeforeDetachConnector( this, args );
            return !args.Cancel;            
        }

        internal void FireAfterDetachConnector( NConnector con, NNode node )
        {
            if ( m_AfterDetachConnector == null )
                return;
            NAfterAttachConnectorEventArgs args = new NAfterAttachConnectorEventArgs();
            args.Connector = con;
            args.Node = node;
            m_AfterDetachConnector( this, args );
        }

        internal void FireStartTrackingConnector( NConnector con )
        {
            if ( m_StartTrackingConnector == null )
                return;
            NConnectorChangeEventArgs args = new NConnectorChangeEventArgs();
            args.Connector = con;
            m_StartTrackingConnector( this, args );
        }

        internal void FireTrackingConnector( NConnector con )
        {
            if ( m_TrackingConnector == null )
                return;
            NConnectorChangeEventArgs args = new NConnectorChangeEventArgs();
            args.Connector = con;
            m_TrackingConnector( this, args );
        }
        
        internal void FireEndTrackingConnector( NConnector con )
        {
            if ( m_EndTrackingConnector == null )
                return;
            NConnectorChangeEventArgs args = new NConnectorChangeEventArgs();
            args.Connector = con;
            m_EndTrackingConnector( this, args );
        }

        internal void FireLineLinkUpdated( NLineLink link )
        {
            if ( m_LineLinkUpdated == null )
                return;
            NLineLinkChangeEventArgs args = new NLineLinkChangeEventArgs();
            args.Link = link;
            m_LineLinkUpdated( this, args );
        }
                
		internal virtual void Paint( Graphics g, bool bSmartPaint )
		{
            // do nothing, specified in derived classes only.
		}
        
        internal virtual void BeforePaint()
		{
			this.m_arrLinks.m_BridgeController.RecreateBridges();
		}

		internal virtual void PaintBackground( Graphics g )
		{
            this.m_Device.SetGraphics(g);
            if ( this.m_View.m_ViewStyle == ViewStyle.Page )
                if ( this.m_Page.m_bCanPaint == true )
                    this.m_Page.PaintBackground(g);
            if ( m_bCanPaint == false ) return;
            this.ClipWithMargins( g, m_bPaintClippedDocBorder );
            Rectangle rectEx = Rectangle.Round( m_mvRect.View );
            rectEx.Width++;
            rectEx.Height++;

            NFrame pFrame = null;
            switch ( this.m_Background.m_FrameType )
            {
                case FrameType.StandardFrame:
                    pFrame = this.m_Background.m_StandardFrame;
                    break;
                case FrameType.ImageFrame:
                    pFrame = this.m_Background.m_ImageFrame;
                    break;
            }
            this.m_Device.BackgroundRenderer.RenderBackgroundRect( this.m_Background.m_FillEffect, pFrame, rectEx );
            this.m_Grid.PaintBackground( g );	   	
		}

		internal virtual void AfterPaint()
		{
            Rectangle rectEx = Rectangle.Round( m_mvRect.View );
            rectEx.Width++;
            rectEx.Height++;
            switch ( this.m_Background.m_FrameType )
            {
                case FrameType.StandardFrame:
                    this.m_Device.BackgroundRenderer.RenderFrameForegroundRect( this.m_Background.m_StandardFrame, rectEx );
                    break;
                case FrameType.ImageFrame:
                    this.m_Device.BackgroundRenderer.RenderFrameForegroundRect( this.m_Background.m_ImageFrame, rectEx );
                    break;
            }

            // Demo Label support.
            if ( m_DemoTextProps != null )
            {
                PointF pt;
                switch ( m_nDemoPosition )
                {
                    case 0:
                        pt = new PointF( rectEx.Left + rectEx.Width/2, rectEx.Top + rectEx.Height/2 );
                        break;
                    case 1:
                        pt = new PointF( rectEx.Left + 10, rectEx.Top + 10 );
                        break;
                    case 2:
                        pt = new PointF( rectEx.Right - 10, rectEx.Top + 10 );
                        break;
                    case 3:
                        pt = new PointF( rectEx.Left + 10, rectEx.Bottom - 10 );
                        break;
                    case 4:
                        pt = new PointF( rectEx.Right - 10, rectEx.Bottom - 10 );
                        break;
                    default:
                        pt = new PointF( rectEx.Left + rectEx.Width/2, rectEx.Top + rectEx.Height/2 );
                        break;
                }
                this.m_Device.TextRenderer.Render( this.m_DemoTextProps, pt, 0, this.m_sDemoText );
            }
		}
        
		internal virtual void Translate( NMVTranslateInfo info )
		{
			foreach ( NNode currNode in this.m_arrNodes )
				currNode.Translate( info );
			foreach ( NLink currLink in this.m_arrLinks )
				currLink.Translate( info );
			foreach ( NConnector currConnector in this.m_arrConnectors )
				currConnector.Translate( info );
		}
        		
		internal virtual void MakeDirtyByRect( NGRectangle rect )
		{
			;
		}

		internal virtual VisualObjectMask GetInsideObjectsMask()
		{
            if ( this.m_bAllowOutsideNodes == false && this.m_bAllowOutsideLinks == false )
                return VisualObjectMask.Link | VisualObjectMask.Node;
            if ( this.m_bAllowOutsideNodes == false )
                return VisualObjectMask.Node;
            if ( this.m_bAllowOutsideLinks == false )
				return VisualObjectMask.Link;
			return VisualObjectMask.None;
		}

        internal void SetMeasurementDevice()
		{
			this.m_TempGraphics = m_Device.m_Graphics;
			NRenderSurfaceDescriptor desc = this.m_Manager.m_RenderSurfaceDescriptor;
			bool bMustUpdate = false;
			if ( this.m_MeasurementGraphics != null )
				bMustUpdate = ( this.m_MeasurementGraphics.DpiX != desc.DpiX
							|| this.m_MeasurementGraphics.DpiY != desc.DpiY );
			else
				bMustUpdate = true;
			
			if ( bMustUpdate )
            {
				if ( this.m_MeasurementGraphics != null ) this.m_MeasurementGraphics.Dispose();
                if ( this.m_MeasurementBitmap == null )
                    this.m_MeasurementBitmap = new Bitmap( 1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
                m_MeasurementBitmap.SetResolution( desc.DpiX, desc.DpiY );
                this.m_MeasurementGraphics = Graphics.FromImage( this.m_MeasurementBitmap );
            }
			this.m_Device.m_Graphics = this.m_MeasurementGraphics;
		}

		internal void RestoreDevice()
		{
			this.m_Device.m_Graphics = this.m_TempGraphics;
        }

        internal virtual void ClipWithMargins( Graphics g, bool bPaintDocBorder )
        {
            if ( this.m_View.m_ViewStyle != ViewStyle.Page ) return;
            if ( this.m_Page.m_FitStrategy != FitStrategy.Exact ) return;
            RectangleF rectClip = m_Page.m_mvMarginsRect.m_View.RectF;
            RectangleF rectDoc = m_mvRect.m_View.RectF;
            rectDoc.Width -= 1;
            rectDoc.Height -= 1;
            if ( rectClip.Contains( rectDoc ) ) return;
            if ( bPaintDocBorder )
            {
                Pen p = new Pen( Color.Red, 1 );
                p.DashStyle = DashStyle.Dash;
                g.DrawRectangle( p, Rectangle.Round( rectDoc ) );
                p.Dispose();
            }
            g.SetClip( rectClip );
        }

        internal bool HasDisconnectedLink()
        {
            foreach ( NConnector currConnector in this.m_arrConnectors )
                if ( currConnector.m_Mode == ConnectorMode.Disconnected )
                    return true;

            return false;
        }

        internal virtual bool HitTest( PointF ptView )
        {
            PointF pt = this.m_Mapper.View2Model( ptView );
            return this.m_Bounds.Contains( pt );
        }
        
        internal void UpdateMappersAndDevices()
		{
			m_bCanPaint = (m_mvRect.m_View.RectF.Width > 0 && m_mvRect.m_View.RectF.Height > 0 );

			if ( m_bCanPaint == false )
				return;

			this.m_Mapper.UpdateMapper( this.m_mvRect.m_Model.RectF, this.m_mvRect.m_View.RectF );
		}
		
		#endregion        
	}
}
