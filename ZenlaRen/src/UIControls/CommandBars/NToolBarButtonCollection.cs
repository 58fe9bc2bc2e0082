/*
 * Keeps the buttons of one NToolBar. Every Add or Insert goes through RegisterButton, which sets
 * the button's parent, hosts its control in the toolbar, refreshes it from its command, rearranges
 * the buttons and has an enclosing NCommandBarRow reposition its bars. Remove and RemoveAt go
 * through UnregisterButton, which undoes this and disposes the button. After any removal,
 * OnRemoveComplete hides an emptied toolbar at runtime and otherwise rearranges it.
 */
using System;

namespace ZenlaRen.UIControls.CommandBars
{
	// ---------------------------------
	// NToolBarButtonCollection
	// ---------------------------------
	[Serializable]
	public class NToolBarButtonCollection : NCollectionWithEvents
	{
		// ---------------
		// fields
		// ---------------
		[NonSerialized]
		internal NToolBar	m_ToolBar;

		// ---------------
		// constructor
		// ---------------
		public NToolBarButtonCollection( NToolBar toolBar )
		{
			// The field is NonSerialized, so it is not restored when the collection is
			// deserialized.
			m_ToolBar = toolBar;
		}

		// ---------------
		// methods
		// ---------------
		public int Add( NToolBarButton button )
		{
			int	iIndex = List.Add( button );
			RegisterButton( button );
			return	iIndex;
		}

		public void AddRange( NToolBarButton[] buttons )
		{
			foreach( NToolBarButton button in buttons )
			{
				// Each button goes through Add, so every one is registered and the toolbar is
				// rearranged once per button.
				Add( button );
			}
		}

		public void Insert( int index, NToolBarButton button )
		{
			List.Insert( index, button );
			RegisterButton( button );
		}

		// ---------------
		// indexer
		// ---------------
		public NToolBarButton this[int index]
		{
			get
			{
				return	List[index] as NToolBarButton;
			}
		}

		public void Remove( NToolBarButton button )
		{
			List.Remove( button );
			UnregisterButton( button );
		}

		public int IndexOf( NToolBarButton button )
		{
			return	List.IndexOf( button );
		}

		public bool Contains( NToolBarButton tbb )
		{
			return	List.Contains( tbb );
		}

		public new void RemoveAt( int index )
		{
			// The button is read before removal, because afterwards the index no longer points at
			// it.
			NToolBarButton	button = this[index];
			base.RemoveAt( index );
			UnregisterButton( button );
		}

		// ---------------
		// overrides
		// ---------------
		protected override void OnClear()
		{
			// Hosted controls are taken out of the toolbar before the base clear runs.
			foreach( NToolBarButton button in this )
			{
				if( button.Control != null )
				{
					m_ToolBar.Controls.Remove( button.Control );
				}
			}
			base.OnClear();
		}

		protected override void OnRemoveComplete( int index, object value )
		{
			base.OnRemoveComplete( index, value );

			if( m_ToolBar != null )
			{
				// an empty toolbar is hidden at runtime
				if( Count == 0 && !m_ToolBar.DesignTime )
				{
					m_ToolBar.Visible = false;
					// Returning here skips ArrangeButtons, because a hidden toolbar needs no
					// layout.
					return;
				}
				m_ToolBar.ArrangeButtons();
			}
		}

		// ---------------
		// helpers
		// ---------------
		public void RegisterButton( NToolBarButton button )
		{
			// Registration sets the parent first, so the later command update and layout see the
			// button as part of this toolbar.
			button.m_Parent = m_ToolBar;

			if( button.m_Control != null )
			{
				m_ToolBar.Controls.Add( button.m_Control );
			}

			if( button.Command != null )
			{
				button.UpdateFromCommand();
			}

			m_ToolBar.ArrangeButtons();

			if( m_ToolBar.Parent != null && m_ToolBar.Parent is NCommandBarRow )
			{
				(( NCommandBarRow ) m_ToolBar.Parent).RepositionBars();
			}
		}

		public void UnregisterButton( NToolBarButton button )
		{
			if( button.Control != null )
			{
				m_ToolBar.Controls.Remove( button.Control );
			}

			button.m_Parent = null;
			// A removed button is disposed here, so the object held by the caller can no longer be
			// used.
			button.Dispose();

			m_ToolBar.ArrangeButtons();

			if( m_ToolBar.Parent != null && m_ToolBar.Parent is NCommandBarRow )
			{
				(( NCommandBarRow ) m_ToolBar.Parent).RepositionBars();
			}
		}
	}
}
