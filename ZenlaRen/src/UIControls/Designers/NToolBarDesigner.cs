/*
 * Design-time support for NToolBar. Initialize subscribes to the button collection's ObjectAdded
 * event and to the designer's selection and component-added and component-removing events; Dispose
 * drops the designer service handlers again. The designer hides layout-related properties, blocks
 * resizing, exposes the buttons as associated components, lets mouse input over a button reach the
 * control, and paints the buttons over the adornments. Every edit it makes to Buttons is wrapped
 * in OnComponentChanging and OnComponentChanged so the designer records the change.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using ZenlaRen.UIControls.CommandBars;

namespace ZenlaRen.UIControls.Designers
{
	// ---------------------------------------------------------------
	// NToolBarDesigner
	// ---------------------------------------------------------------
	internal class NToolBarDesigner : ControlDesigner
	{
		// --------------
		// fields
		// --------------
		internal NToolBar m_ToolBar;

		// --------------
		// constructor
		// --------------
		public NToolBarDesigner( )
		{
		}
		
		// --------------
		// initialize
		// --------------
		public override void Initialize( IComponent component )
		{
			base.Initialize(component);

			m_ToolBar = ( NToolBar ) component;
			// The handler treats the sender as the added button, not as the collection.
			m_ToolBar.Buttons.ObjectAdded += new EventHandler( Buttons_ObjectAdded );

			// to track some changes and to make sure to always have
			// up to date information available regarding demarcation lines.
			ISelectionService	service = (ISelectionService) GetService(typeof(ISelectionService));
			// Both services are used without a null check, so the designer expects a design
			// surface that provides them.
			IComponentChangeService cService = (IComponentChangeService) GetService(typeof(IComponentChangeService));
			service.SelectionChanged += new EventHandler(OnSelectionChanged);
			cService.ComponentAdded += new ComponentEventHandler(OnComponentAdded);
			cService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
		}			

		protected override void PreFilterProperties(IDictionary props)
		{
			// Removed entries no longer appear in the property grid for the toolbar.
			props.Remove( "Dock" );		
			props.Remove( "Anchor" );		
			props.Remove( "BackColor" );
			props.Remove( "Anchor" );
			props.Remove( "ContextMenu" );		
			
			base.PreFilterProperties (props);
		}
	
		#region Designer Overrides

		#region ControlDesigner Overrides

		public override ICollection AssociatedComponents
		{
			get
			{
				// Returning the buttons makes the designer treat them as part of the toolbar, for
				// example when it is copied.
				if (m_ToolBar.Buttons != null)
				{
					return	m_ToolBar.Buttons;
				}
				return	base.AssociatedComponents;
			}
		}

		#endregion	// ControlDesigner Overrides

		#region Adding custom menu items

		public override DesignerVerbCollection Verbs 
		{
			get 
			{
				DesignerVerbCollection colVerbs = new DesignerVerbCollection();
				// The verb appears in the toolbar's designer menu and runs OnAddButton.
				colVerbs.Add( new DesignerVerb( "&Add Button", new EventHandler( OnAddButton ) ) );
				return	colVerbs;
			}
		}
		#endregion	// Adding custom menu items

		#region Selection Adjustments
		public override SelectionRules SelectionRules  
		{
			get 
			{
				SelectionRules rules = base.SelectionRules;
				// Clearing the four sizeable flags removes every resize handle while leaving the
				// other base rules in place.
				rules =  rules & ~(System.Windows.Forms.Design.SelectionRules.LeftSizeable  | System.Windows.Forms.Design.SelectionRules.TopSizeable 
								 | System.Windows.Forms.Design.SelectionRules.RightSizeable | System.Windows.Forms.Design.SelectionRules.BottomSizeable);
				return	rules;
			}
		}
		#endregion	// Selection Adjustments

		#region Painting and Hit Adjustments
		protected override bool GetHitTest( Point point )
		{			
			// Returning true passes the mouse message to the toolbar itself instead of the
			// designer, so only clicks over a button reach the control.
			if(m_ToolBar != null && !m_ToolBar.Disposing)
			{
				foreach( NToolBarButton button in m_ToolBar.Buttons)
				{
					// The designer supplies the point in screen coordinates, so it is converted to
					// client coordinates before it is compared with button.Rectangle.
					if(button.Rectangle.Contains( m_ToolBar.PointToClient(point))) {
						return true;
					}				
				}
			}
			return false;
		}
		protected override void OnPaintAdornments( PaintEventArgs pe )
		{
			base.OnPaintAdornments( pe);
			if(m_ToolBar != null)
			{
				foreach( NToolBarButton button in m_ToolBar.Buttons)
				{
					// Buttons are drawn again after the base adornments, so they stay visible on
					// top of them.
					button.DrawButton(pe.Graphics);
				}
			}
		}
		#endregion	// Painting and Hit Adjustments

		#endregion	// Designer Overrides

		#region Event Handlers

		protected override void Dispose(bool disposing)
		{
			ISelectionService	service = (ISelectionService) GetService(typeof(ISelectionService));
		
			IComponentChangeService cService = (IComponentChangeService) GetService(typeof(IComponentChangeService));
			service.SelectionChanged -= new EventHandler(OnSelectionChanged);
			cService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
			cService.ComponentAdded -= new ComponentEventHandler(OnComponentAdded);

			base.Dispose(disposing);	
		}


		private void Buttons_ObjectAdded(object sender, EventArgs e)
		{
			// A sender that is not an NToolBarButton becomes null here, and the next line would
			// throw.
			NToolBarButton	button =sender as NToolBarButton;
			button.m_Parent = m_ToolBar;
			m_ToolBar.ArrangeButtons();
		}


		private void OnSelectionChanged(object sender, EventArgs e)
		{
			if(m_ToolBar != null && !m_ToolBar.Disposing)
			{
				// Runs on every selection change on the design surface, not only on changes to
				// this toolbar.
				m_ToolBar.SelectedButtonChanged();
			}
		}
		
		private void OnComponentAdded(object sender, System.ComponentModel.Design.ComponentEventArgs e)
		{
			IComponentChangeService cService = ( IComponentChangeService) GetService( typeof(IComponentChangeService));
			IDesignerHost dService = (IDesignerHost) GetService(typeof(IDesignerHost));
	

			// ComponentAdded fires for every component on the surface, and only buttons lead to
			// any work here.
			if( e.Component is NToolBarButton)
			{
				NToolBarButton	button = ( NToolBarButton)e.Component;
				
				// register the button
				button.m_Parent = m_ToolBar;

				// Layout is redone only for a button already in this toolbar's collection,
				// bracketed by change notifications.
				if(m_ToolBar.Buttons.Contains( button ) )
				{
					cService.OnComponentChanging( m_ToolBar, null );
					m_ToolBar.ArrangeButtons();
					cService.OnComponentChanged( m_ToolBar, null, null, null );
				}
			}

		}

		private void OnComponentRemoving(object sender, System.ComponentModel.Design.ComponentEventArgs e)
		{		
			IComponentChangeService cService = ( IComponentChangeService) GetService( typeof(IComponentChangeService));
			
			if( e.Component is NToolBarButton )
			{
				NToolBarButton button = ( NToolBarButton)e.Component;
				
				// Buttons.Remove unregisters and disposes the button; the early return skips the
				// toolbar check below.
				if(m_ToolBar.Buttons.Contains( button ) )
				{
					cService.OnComponentChanging( m_ToolBar, null );
					m_ToolBar.Buttons.Remove( button );
					m_ToolBar.ArrangeButtons();
					cService.OnComponentChanged( m_ToolBar, null, null, null );
					return;
				}
			}

			// Only removing this designer's own toolbar clears its buttons.
			if( e.Component == m_ToolBar )
			{
				if(m_ToolBar.Buttons != null && m_ToolBar.Buttons.Count > 0)
				{
					// the user want to remove THIS toolbar
					// we also want to get rid off our buttons
					IDesignerHost 	dHost = (IDesignerHost)GetService(typeof( IDesignerHost ) );
					NToolBarButton button;

					// The loop walks backwards so that removing index ix does not shift the
					// indices still to be visited; for three buttons it removes 2, 1, then 0.
					for(int ix=m_ToolBar.Buttons.Count-1;ix>=0;ix--)
					{
						button = ( NToolBarButton ) m_ToolBar.Buttons[ix];

						cService.OnComponentChanging( m_ToolBar, null );
						m_ToolBar.Buttons.Remove( button );
						// DestroyComponent takes the button out of the designer's container after
						// it has left the collection.
						dHost.DestroyComponent( button );
						cService.OnComponentChanged( m_ToolBar, null, null, null );
					}
				}				
			}
		}

		private void OnAddButton(object sender, EventArgs e)
		{
			// The transaction groups creating the component and adding it to Buttons into a single
			// undoable "Add Button" step, ended by Commit.
			IDesignerHost	dService = (IDesignerHost) GetService(typeof(IDesignerHost));
			DesignerTransaction	trans;
			NToolBarButton	button;
			IComponentChangeService cService = (IComponentChangeService) GetService(typeof(IComponentChangeService));
			
			// create the transaction
			trans = dService.CreateTransaction( "Add Button" );

			// create component
			button = (NToolBarButton ) dService.CreateComponent( typeof( NToolBarButton ) );
			// The change notifications around Add let the designer record the changed Buttons
			// collection.
			cService.OnComponentChanging( m_ToolBar, null );
			m_ToolBar.Buttons.Add( button );
			cService.OnComponentChanged( m_ToolBar, null, null, null );
			
			trans.Commit();
		}
		#endregion	// Event Handlers

	}
}
