/*
 * Hosts an image selector inside a panel and loads that selector's image panels from a stored
 * gallery of image files. NScollableImageSelector owns the selector. It sizes the selector to its
 * own width less 20 pixels and resizes the selector's height whenever the selector raises
 * LayoutChanged. Its zoom methods grow or shrink the selector's panel size in 20-pixel steps, then
 * call RearrangePanels and Invalidate. NFileImageSelector builds one panel per existing gallery
 * file on construction and can select a panel by file name, adding a panel when the name is
 * unknown. StoreGallery writes the flagged panels back through NImageGallery.WriteToRegistry.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ZenlaRen.Standard 
{
	/// <summary>
	/// Container panel whose child selector grows in height as its layout changes.
	/// </summary>
	internal class NScollableImageSelector : Panel
	{
		protected NImageSelector   m_ImageSelector; 
		////////////////////////////////////////////////////////////////////////////////
		//    Public methods
		////////////////////////////////////////////////////////////////////////////////
		public NScollableImageSelector()
		{
		}
		////////////////////////////////////////////////////////////////////////////////
		//    Public properties
		////////////////////////////////////////////////////////////////////////////////
		public NImageSelector ImageSelector
		{
			get
			{
				return m_ImageSelector;
			}
			set
			{
				// The old selector is always unhooked, but it is removed and disposed only when it
				// is replaced by a different object, so reassigning the same selector keeps it
				// alive and simply re-hooks it.
				if (m_ImageSelector != null) 
				{
					m_ImageSelector.LayoutChanged -= new EventHandler( OnLaoyoutChanged );
					if (m_ImageSelector != value)
					{
						this.Controls.Remove( m_ImageSelector );
						m_ImageSelector.Dispose();
					}
				}

				m_ImageSelector = value;

				if (m_ImageSelector != null) 
				{
					m_ImageSelector.LayoutChanged += new EventHandler( OnLaoyoutChanged );
					m_ImageSelector.Parent			= this;
					m_ImageSelector.Location		= new Point( 0, 0 );
					// The selector leaves the rightmost 20 pixels of this panel uncovered.
					m_ImageSelector.Width			= this.Width - 20;
					m_ImageSelector.Height			= this.Height;

					m_ImageSelector.Invalidate();
				}
			}
		}
		////////////////////////////////////////////////////////////////////////////////
		public bool CanZoomIn()
		{
			// With a client width of 300, zooming in is allowed while PanelSize.Width is below
			// 280, so 260 grows to 280 and then stops.
			return m_ImageSelector.PanelSize.Width < this.ClientRectangle.Width - 20;
		}
		////////////////////////////////////////////////////////////////////////////////
		public bool CanZoomOut()
		{
			// Starting from the default width of 60, one step reaches 40, after which zooming out
			// is refused.
			return m_ImageSelector.PanelSize.Width > 40;
		}
		////////////////////////////////////////////////////////////////////////////////
		public void ZoomOut()
		{
			Size szOldSize = m_ImageSelector.PanelSize;
			if ( CanZoomOut() )
			{
				// Width and height change by the same 20 pixels, so a square panel stays square.
				m_ImageSelector.PanelSize = new Size( szOldSize.Width - 20, szOldSize.Height - 20 );
				m_ImageSelector.RearrangePanels();
				m_ImageSelector.Invalidate();
			}
		}
		////////////////////////////////////////////////////////////////////////////////
		public void ZoomIn()
		{
			Size szOldSize = m_ImageSelector.PanelSize;
			if ( CanZoomIn() )
			{
				m_ImageSelector.PanelSize = new Size( szOldSize.Width + 20, szOldSize.Height + 20 );
				m_ImageSelector.RearrangePanels();
				m_ImageSelector.Invalidate();
			}
		}
		////////////////////////////////////////////////////////////////////////////////
		//    Private methods
		////////////////////////////////////////////////////////////////////////////////
		private void OnLaoyoutChanged( object sender, EventArgs e) 
		{
			// The selector's height follows its full laid-out size rather than the host's height.
			m_ImageSelector.Height = m_ImageSelector.GetSize().Height;
		}
	}

	/// <summary>
	/// Image selector whose panels come from the stored image gallery, with selection by file name.
	/// </summary>
	internal class NFileImageSelector : NImageSelector
	{
		////////////////////////////////////////////////////////////////////////////////
		//    Public methods
		////////////////////////////////////////////////////////////////////////////////
		public NFileImageSelector( Size panelSize, Size panelDistance ,LayoutStrategy layoutStrategy )
			: base( panelSize, panelDistance ,layoutStrategy)
		{
			Init();
			// Only this constructor sets m_bAcceptDeleteButton; the parameterless one leaves it at
			// its inherited value.
			m_bAcceptDeleteButton = true;
		}
		////////////////////////////////////////////////////////////////////////////////
		public NFileImageSelector()
			: base( new Size(60,60),new Size(2,2), LayoutStrategy.lsHorizontalOverflow)
		{
			Init();
		}
		////////////////////////////////////////////////////////////////////////////////
		//    Internal properties
		////////////////////////////////////////////////////////////////////////////////
		internal string SelectedImageFile
		{
			get
			{
				// A file name is returned only when a panel is selected and its file still exists;
				// a missing file, no selection, or an exception from FileInfo all yield an empty
				// string.
				NImagePanel panel = (NImagePanel)SelectedPanel;
				if( panel == null ) 
				{
					return "";
				}
				else 
				{
					try 
					{
						System.IO.FileInfo filInfo = new System.IO.FileInfo( panel.FileName );
						if( filInfo.Exists ) 
						{
							return panel.FileName;
						}
					}
					catch(System.Exception)
					{
						return "";
					}
					return "";
				}
			}
			set
			{
				// Null or empty input leaves the current selection unchanged.
				if ( value == null || value == "" )
				{
					return;
				}

				// The first panel whose FileName equals the value exactly, by ordinal string
				// comparison, is selected.
				for( int i = 0; i < m_arrPanels.Count; ++i )
				{
					NImagePanel panel = (NImagePanel)m_arrPanels[i];
					if( panel.FileName == value ) 
					{
						SelectedPanelIndex = i;
						return;
					}
				}
				// the file is not in gallery , add this file 
				AddPanel( new NImagePanel( this, 4, value, "", false ) );
				RearrangePanels();

				// The new panel was appended, so it is the last index.
				SelectedPanelIndex = m_arrPanels.Count - 1;
			}
		}
		////////////////////////////////////////////////////////////////////////////////
		internal void StoreGallery()
		{
			NImagePanel panel;

			NImageGallery gallery = new NImageGallery();
			// Clearing the entries loaded by the constructor leaves a list holding only the panels
			// marked StoreInGallery, in panel order.
			gallery.Clear();
			for( int i  = 0; i < m_arrPanels.Count; ++i ) 
			{
				panel = (NImagePanel)m_arrPanels[i];
				if( panel.StoreInGallery == true ) 
				{
					gallery.Add( new NImageGalleryItem(panel.FileName, panel.Alias));
				}
			}
			gallery.WriteToRegistry();
		}
		////////////////////////////////////////////////////////////////////////////////
		//    Protected methods
		////////////////////////////////////////////////////////////////////////////////
		protected void Init()
		{
			NImageGallery gallery = new NImageGallery();

			// Gallery items whose file no longer exists, or whose path makes FileInfo throw, are
			// skipped silently, so the panel count can be lower than gallery.Count.
			m_arrPanels.Clear();
			for( int i = 0; i < gallery.Count; ++i )
			{
				NImagePanel panel = null;
				NImageGalleryItem galleryItem = (NImageGalleryItem)gallery[i];
				try 
				{
					System.IO.FileInfo filInfo = new System.IO.FileInfo( galleryItem.FileName );
					if( filInfo.Exists ) 
					{
						panel = new NImagePanel(this, 4, galleryItem.FileName, galleryItem.Alias, true );
					}
				} 
				catch( System.Exception ) 
				{
				}

				if(panel != null) 
				{
					m_arrPanels.Add(panel);
				}
			}

			RearrangePanels();
		}
	}
}
