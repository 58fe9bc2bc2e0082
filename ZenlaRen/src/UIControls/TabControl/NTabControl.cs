/*
 * Tab control that paints a border around a strip of tabs (an NTabStripContainer holding the
 * NTabStrip) and its NTabPage children. Adding an NTabPage creates a matching NTab in the strip's
 * list, and removing the page removes that tab; any other control except the strip container is
 * taken out again. Init sets the dock padding so pages sit inside the border and beside the strip,
 * and UpdateTabStrip positions the strip along the chosen side. Both run again on load, on resize
 * and when the border, alignment or tab height change. Selection changes in the strip are
 * re-raised as SelectedTabChanged, and most properties pass through to fields of the strip
 * container or the strip.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;


namespace ZenlaRen.UIControls.TabControl
{
	// --------------------------------
	// NTabControl
	// --------------------------------
	[ToolboxItem(false)]
	[DefaultProperty("TabPages")]
	[Designer(typeof(ZenlaRen.UIControls.Designers.NTabControlDesigner))]
	public class NTabControl : UserControl
	{
		#region Events
		// ---------------
		// events
		// ---------------
		private EventHandler m_EventSelectedTabChanged;

		// ---------------
		// event handling
		// ---------------
		public event EventHandler SelectedTabChanged
		{
			// Lock-free add: the new delegate is built from a snapshot, and CompareExchange stores
			// it only if the field still holds that snapshot. Otherwise the loop retries with the
			// newer value, so concurrent subscriptions are not lost.
			add
			{
				EventHandler prevHandler;
				EventHandler curHandler = m_EventSelectedTabChanged;

				do
				{
					prevHandler = curHandler;
					EventHandler newHandler = ( EventHandler ) System.Delegate.Combine( prevHandler, value );
					curHandler = Interlocked.CompareExchange( ref m_EventSelectedTabChanged, newHandler, prevHandler );
				} while ( curHandler != prevHandler ); 				
			}
			// The same retry loop as add, using Delegate.Remove.
			remove
			{
				EventHandler prevHandler;
				EventHandler curHandler = m_EventSelectedTabChanged;

				do
				{
					prevHandler = curHandler;
					EventHandler newHandler = ( EventHandler ) System.Delegate.Remove( prevHandler, value );
					curHandler = Interlocked.CompareExchange( ref m_EventSelectedTabChanged, newHandler, prevHandler );
				} while ( curHandler != prevHandler ); 				
			}
		}
		#endregion Events
		
		#region Attributes

		// ---------------
		// fields
		// ---------------
		internal Border		m_Border;					// border type
		internal Color		m_LightBorder;				// light border color
		internal Color		m_DarkBorder;				// dark border color
		/// <summary>
		/// The pens are kept in step with the two border colors and are disposed in Dispose.
		/// </summary>
		internal Pen		m_LightPen;
		internal Pen		m_DarkPen;
		/// <summary>
		/// Thickness of the strip across its length: its height for Top and Bottom alignment, and
		/// its width for Left and Right.
		/// </summary>
		internal int		m_iTabHeight;				// height of tab strip
		/// <summary>
		/// Set by the Border setter and used by Init and UpdateTabStrip to keep the strip and pages
		/// inside the border.
		/// </summary>
		internal int		m_iBorderOffset;			// number of pixels of border
		internal TabAlign	m_Layout;					// alignment of tabs
		internal NTabStripContainer	m_TabStrip;			// tab strip holder
		internal NTabPageCollection	m_arrTabPages;		// array of tab pages

		#endregion

		#region Constructor and Destructor

		// ---------------
		// constructor
		// ---------------
		public NTabControl()
		{			
			// User painting, double buffering and painting only in WM_PAINT reduce flicker, and
			// ResizeRedraw repaints the whole control on every resize.
			this.SetStyle(ControlStyles.UserPaint , true);
			this.SetStyle(ControlStyles.DoubleBuffer , true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.ResizeRedraw = true;

			m_iTabHeight = 20;
			m_iBorderOffset = 1;
			m_Layout = TabAlign.Top;
			
			m_TabStrip = new NTabStripContainer();
			// Setting Parent adds the container to Controls, which passes through the
			// NTabStripContainer branch of OnControlAdded.
			m_TabStrip.Parent = this;
			m_TabStrip.m_Strip.SelectedTabChanged += new EventHandler(TabStrip_SelectedTabChanged);

			Init();

			m_arrTabPages = new NTabPageCollection( this );

			m_LightBorder = SystemColors.ControlLightLight;
			m_DarkBorder = SystemColors.ControlDark;
			m_LightPen = new Pen( m_LightBorder );
			m_DarkPen = new Pen( m_DarkBorder );

			// Assigned through the property, which sets the border offset and reruns Init whenever
			// the value differs from the current field.
			Border = Border.Flat;
		}

		// ---------------
		// destructor
		// ---------------
		protected override void Dispose( bool disposing)
		{
			m_LightPen.Dispose();
			m_DarkPen.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Overrides

		protected override void OnLoad( EventArgs e)
		{
			// Init runs again at load so padding and strip placement reflect properties set after
			// construction.
			Init();		
			base.OnLoad (e);
		}

		protected override void OnResize( EventArgs e)
		{
			UpdateTabStrip();			
			base.OnResize (e);
		}

		// add a tab, when a page is added
		protected override void OnControlAdded( ControlEventArgs e)
		{
			// Each page gets its own NTab, appended in the order pages are added. Controls that
			// are neither pages nor the strip container are removed again right away.
			if(e.Control is NTabPage)
			{
				NTabPage	page = e.Control as NTabPage;
				NTab	tab = new NTab( page, m_TabStrip.m_Strip );

				m_TabStrip.m_Strip.m_arrTabs.Add( tab ); 
				base.OnControlAdded (e);
			}
			else if(e.Control is NTabStripContainer)
			{
				base.OnControlAdded (e);
			}
			else					
				this.Controls.Remove( e.Control );			
		}

		// remove the tab if necessary
		protected override void OnControlRemoved( ControlEventArgs e)
		{			
			base.OnControlRemoved( e );
			if(e.Control is NTabPage	)
			{
				NTabPage	page = e.Control as NTabPage;
				NTab		tab = m_arrTabPages.GetTabFromPage( page );

				m_TabStrip.m_Strip.m_arrTabs.Remove( tab );
			}
		}

		protected override void OnPaint( PaintEventArgs e)
		{			
			// Width-1 and Height-1 keep the right and bottom border lines inside the client area.
			Rectangle rIn = new Rectangle(0,0,this.Width-1,this.Height-1);
			NDrawHelper.DrawBorder(e.Graphics,rIn,m_Border,m_LightPen,m_DarkPen);
		}

		/// <summary>
		/// After the base handling, the pens pick up the border colors that were updated in place.
		/// </summary>
		protected override void OnSystemColorsChanged( EventArgs e)
		{
			base.OnSystemColorsChanged (e);

			NDrawHelper.ReInitSystemColor( ref m_LightBorder);
			NDrawHelper.ReInitSystemColor( ref m_DarkBorder);

			m_LightPen.Color = m_LightBorder;
			m_DarkPen.Color = m_DarkBorder;
		}

		protected virtual void OnSelectedTabChanged()
		{			
			// The event is raised with this control as sender, whichever strip tab caused it.
			if( m_EventSelectedTabChanged != null)
				m_EventSelectedTabChanged(this, new EventArgs() );
		}
		#endregion

		#region Event Handlers
		
		// ---------------------------------		
		// when selection inside strip, notification of tabcontrol
		// ---------------------------------
		private void TabStrip_SelectedTabChanged(object sender, EventArgs e)
		{			
			OnSelectedTabChanged();
		}

		#endregion

		#region Helpers

		// ---------------------------------
		// updates the tabstrip
		// ---------------------------------
		internal void Init()
		{
			// set the padding
			this.DockPadding.All= m_iBorderOffset+1;
			
			// All sides get offset+1, then the strip's side gets tab height + 4 + offset. With
			// offset 1 and height 20 at Top, padding is 2 on every side except Top 25 and Right 3;
			// Right alignment sets Right to 25 without the extra 1.
			switch(m_Layout)
			{
				case TabAlign.Top:
					this.DockPadding.Top = m_iTabHeight+4+m_iBorderOffset;
					this.DockPadding.Right += 1;
					m_TabStrip.Height = m_iTabHeight;					
					break;
				case TabAlign.Bottom:
					this.DockPadding.Bottom = m_iTabHeight+4+m_iBorderOffset;
					this.DockPadding.Right += 1;
					m_TabStrip.Height = m_iTabHeight;					
					break;
				case TabAlign.Left:
					this.DockPadding.Left = m_iTabHeight+4+m_iBorderOffset;
					this.DockPadding.Right += 1;
					m_TabStrip.Width = m_iTabHeight;
					break;
				case TabAlign.Right:
					this.DockPadding.Right = m_iTabHeight+4+m_iBorderOffset;
					m_TabStrip.Width = m_iTabHeight;
					break;
			}			
			// The inner strip is placed at the container's origin, and the container itself is
			// positioned by UpdateTabStrip.
			m_TabStrip.m_Strip.Location = new Point(0,0);
			UpdateTabStrip();
		}

		// ---------------------------------
		// updates the tabstrip
		// ---------------------------------
		internal void UpdateTabStrip()
		{
			// update the tabstrip, if necessary
			switch(m_Layout)
			{
				case TabAlign.Top:
					// Top: with width 300 and offset 1 the strip sits at (1,1) and is 298 wide.
					// Bottom puts it at y = Height - 20 - 1 for a 20-pixel strip.
					m_TabStrip.Location = new Point(m_iBorderOffset,m_iBorderOffset);
					m_TabStrip.Width = this.Width-2*m_iBorderOffset;
					break;
				case TabAlign.Bottom:
					m_TabStrip.Location = new Point(m_iBorderOffset,
						this.Height - m_iTabHeight - m_iBorderOffset);
					m_TabStrip.Width = this.Width - 2*m_iBorderOffset-1;
					break;
				case TabAlign.Left:
					m_TabStrip.Location = new Point(m_iBorderOffset,m_iBorderOffset);
					m_TabStrip.Height = this.Height - 2*m_iBorderOffset-1;
					break;
				case TabAlign.Right:
					// With width 300, tab height 20 and offset 1, the strip starts at x = 278.
					m_TabStrip.Location = new Point(this.Width - m_iTabHeight-m_iBorderOffset-1,m_iBorderOffset);
					m_TabStrip.Height = this.Height - 2*m_iBorderOffset-1;					
					break;
			}
			// After the container is placed, it lays out its own contents.
			m_TabStrip.UpdateTabStripContainer();
		}

		// ---------------------------------
		// needed since property is not available to test the design mode through there
		// ---------------------------------
		internal bool GetDesignMode()
		{
			// DesignMode is protected, so other classes in the assembly read it through this
			// method.
			return this.DesignMode;
		}

		#endregion

		#region Properties

		// ---------------------------------		
		// gets/sets border type
		// ---------------------------------
		[DefaultValue(Border.Flat)]
		public Border Border
		{
			get{return m_Border;}
			set
			{
				if(m_Border == value)
					return;
				
				// set border,
				m_Border = value;
				// The offset is 1 pixel for Flat, Raised and Sunken, 2 for Etched, 4 for
				// ModalFrame and 0 for None. Init then recomputes padding and strip placement from
				// it.
				switch( m_Border)
				{
					case Border.Flat:
					case Border.Raised:
					case Border.Sunken:
						m_iBorderOffset = 1;
						break;
					case Border.Etched:
						m_iBorderOffset = 2;
						break;
					case Border.ModalFrame:
						m_iBorderOffset = 4;
						break;
					case Border.None:
						m_iBorderOffset = 0;
						break;
				}				
				Init();
				Refresh();
			}
		}

		// ---------------------------------		
		// gets/sets the light border color
		// ---------------------------------
		public Color LightBorder
		{
			get{return m_LightBorder;}
			set
			{
				m_LightBorder = value;
				m_LightPen.Color = value;		
				Refresh();
			}
		}

		// ---------------------------------		
		// need to declare this to enable/disable the reset option for this property	
		// ---------------------------------
		private bool ShouldSerializeLightBorder()
		{
			// Following the ShouldSerialize convention, the designer writes the color and offers
			// Reset only when it differs from the system default.
			return (m_LightBorder!=SystemColors.ControlLightLight);
		}

		// ---------------------------------		
		// gets/sets the dark border color
		// ---------------------------------
		public Color DarkBorder
		{
			get{return m_DarkBorder;}
			set
			{
				m_DarkBorder = value;
				m_DarkPen.Color = value;
				Refresh();
			}
		}

		// ---------------------------------
		// need to declare this to enable/disable the reset option for this property
		// ---------------------------------
		private bool ShouldSerializeDarkBorder()
		{
			return (m_DarkBorder != SystemColors.ControlDark);
		}

		// ---------------------------------		
		// gets the tabpages collection
		// ---------------------------------
		public NTabPageCollection TabPages
		{
			get{return m_arrTabPages;}
		}

		// ---------------------------------		
		// gets/sets alignment of tabs
		// ---------------------------------
		[DefaultValue(TabAlign.Top)]
		public TabAlign TabAlign		
		{
			get{return m_Layout;}
			set
			{
				if(m_Layout ==value)
					return;

				m_Layout = value;
				Init();
				
				// Tabs are arranged and repainted only once the control has been created; before
				// that, Init alone updates padding.
				if(Created)
				{
					m_TabStrip.m_Strip.ArrangeTabs();
					m_TabStrip.UpdateButtonsState();
					Refresh();
				}
			}
		}

		// ---------------------------------		
		// gets/sets wether scroll buttons should be shown
		// ---------------------------------
		[DefaultValue(true)]
		public bool HasArrows
		{
			get{return m_TabStrip.m_bHasArrows;}
			set{
				if(value == m_TabStrip.m_bHasArrows)
					return;
				
				m_TabStrip.m_bHasArrows = value;
				// Turning arrows off removes both scroll buttons from the panel, while turning
				// them on only sets the flag before UpdateTabStripContainer runs.
				if(!value)
				{
					m_TabStrip.m_ButtonsPanel.Controls.Remove( m_TabStrip.m_ButtonScrollLeft );
					m_TabStrip.m_ButtonsPanel.Controls.Remove( m_TabStrip.m_ButtonScrollRight );
				}
				m_TabStrip.UpdateTabStripContainer();				
			}
		}

		// ---------------------------------		
		// gets/sets wether closebutton should be shown
		// ---------------------------------
		[DefaultValue(false)]
		public bool HasClose
		{
			get{return m_TabStrip.m_bHasClose;}
			set
			{
				if(value == m_TabStrip.m_bHasClose)
					return;
				
				m_TabStrip.m_bHasClose = value;
				if(!value)
					m_TabStrip.m_ButtonsPanel.Controls.Remove( m_TabStrip.m_ButtonClose );
				m_TabStrip.UpdateTabStripContainer();
			}
		}
			
		// ---------------------------------		
		// gets/sets the initial tab color
		// ---------------------------------
		public Color TabColor
		{
			get{return m_TabStrip.m_Strip.m_TabColor;}
			set
			{
				if(m_TabStrip.m_Strip.m_TabColor == value )
					return;

				m_TabStrip.m_Strip.m_TabColor = value;
				m_TabStrip.m_Strip.Refresh();
			}
		}

		// ---------------------------------
		// need to declare this to enable/disable the reset option for this property
		// ---------------------------------
		private bool ShouldSerializeTabColor()
		{
			return (m_TabStrip.m_Strip.m_TabColor != SystemColors.Control);
		}

		// ---------------------------------		
		// gets/sets the height of tab strip
		// ---------------------------------
		[DefaultValue(20)]
		public int TabHeight
		{
			get{return m_iTabHeight;}
			set
			{
				// Values outside 20 to 100 are ignored without error. A height of 30 gives 20x20
				// strip buttons.
				if( value < 20 || value> 100 || value==m_iTabHeight)
					return;

				m_iTabHeight = value;
				m_TabStrip.m_ButtonSize = new Size(value - 10, value - 10);

				Init();

				m_TabStrip.Refresh();
				// Tabs are rearranged only when there are any.
				if(m_TabStrip.m_Strip.m_arrTabs.Count>0)
					m_TabStrip.m_Strip.ArrangeTabs();
			}
		}

		// ---------------------------------		
		// gets /sets wether tooltips should be shown for tabs
		// ---------------------------------
		[DefaultValue(true)]
		public bool ShowToolTips
		{
			get{return m_TabStrip.m_Strip.m_bShowToolTips;}
			set {m_TabStrip.m_Strip.m_bShowToolTips = value;}
		}

		// ---------------------------------		
		// gets/sets the imagelist to use in tab control
		// ---------------------------------
		[DefaultValue(null)]
		public System.Windows.Forms.ImageList ImageList
		{
			get{return m_TabStrip.m_Strip.m_ImageList;}			
			set
			{
				// system will do the validation..
				m_TabStrip.m_Strip.m_ImageList = value;
				// Tabs are arranged again so their layout takes the new image list into account.
				m_TabStrip.m_Strip.ArrangeTabs();
			}
		}

		// ---------------------------------		
		// get the selected tab		
		// ---------------------------------
		[Browsable(false)]
		public NTabPage SelectedTab
		{
			// This returns null when no tab is selected.
			get{return m_TabStrip.m_Strip.m_SelectedTab == null ? null : m_TabStrip.m_Strip.m_SelectedTab.m_TabPage;}
			set
			{
				NTab	tab = m_arrTabPages.GetTabFromPage(value);
				// A page that has no tab in this control is ignored, leaving the selection
				// unchanged.
				if(tab!= null)
					m_TabStrip.m_Strip.SetSelected( tab );
			}
		}

		// ---------------------------------		
		// gets/sets the index of the selected tab
		// ---------------------------------
		[Browsable(false)]
		public int SelectedIndex
		{
			get
			{
				// Gives -1 when no tab is selected.
				return m_TabStrip.m_Strip.m_arrTabs.IndexOf( m_TabStrip.m_Strip.m_SelectedTab);
			}
			// An index outside 0 to Count-1 is ignored; with 3 tabs, the value 3 changes nothing.
			set
			{
				// check
				if(value< 0 || value > m_TabStrip.m_Strip.m_arrTabs.Count-1)
					return;

				NTab	tab = m_TabStrip.m_Strip.m_arrTabs[ value ];
				m_TabStrip.m_Strip.SetSelected( tab );
			}
		}

		public bool AllowTabReorder
		{
			get { return m_TabStrip.m_Strip.m_bAllowTabReorder; }
			set { m_TabStrip.m_Strip.m_bAllowTabReorder = value; }
		}

		#endregion
	}
}
