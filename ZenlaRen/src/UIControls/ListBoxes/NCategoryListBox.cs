using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.ListBoxes
{
	// ---------------------------------
	// NCategoryListBox
	// ---------------------------------
	/// <summary>
	/// List box of categories, one of them expanded at a time: selecting a category line opens
	/// its sub-items below it and closes those of the category open before.
	/// </summary>
	[ToolboxItem(false)]
	public class NCategoryListBox : ListBox
	{
		// ---------------
		// fields
		// ---------------
		internal ArrayList				m_arrCategories;
		internal NCategoryListBoxItem	m_ExpandedItem;
		internal bool					m_bShowFocus;
		internal ImageList				m_ImageList;
		private bool					m_bUpdating;		// no selection events while lines change

		internal const int	Indent = 20;

		// ---------------
		// constructor
		// ---------------
		public NCategoryListBox()
		{
			m_arrCategories = new ArrayList();
			m_bShowFocus = true;
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.IntegralHeight = false;
			this.ItemHeight = 18;
		}

		// ---------------
		// methods
		// ---------------
		/// <summary>
		/// Adds a category line (collapsed) with one sub-item per text.
		/// </summary>
		public void AddCategory( NCategoryListBoxItem category, params string[] subItems )
		{
			category.Param = category;
			foreach( string text in subItems )
				category.m_arrSubItems.Add( new NListBoxItem( text ) );

			m_arrCategories.Add( category );
			this.Items.Add( category );
		}

		/// <summary>
		/// The open category, null when none is open.
		/// </summary>
		public NCategoryListBoxItem GetExpandedCategoryItem()
		{
			return	m_ExpandedItem;
		}

		/// <summary>
		/// The line index of the open category, -1 when none is open. The categories above it are
		/// closed, so this is also its number among the categories.
		/// </summary>
		public int GetExpandedIndex()
		{
			return	m_ExpandedItem == null ? -1 : this.Items.IndexOf( m_ExpandedItem );
		}

		/// <summary>
		/// Opens the category with the given number and selects its sub-item.
		/// </summary>
		public void SelectSubIndex( int category, int subIndex )
		{
			NCategoryListBoxItem	item = (NCategoryListBoxItem) m_arrCategories[category];
			Expand( item );
			this.SelectedIndex = this.Items.IndexOf( item ) + 1 + subIndex;
		}

		private void Expand( NCategoryListBoxItem item )
		{
			if( item == m_ExpandedItem )
				return;

			m_bUpdating = true;
			BeginUpdate();
			try
			{
				if( m_ExpandedItem != null )
				{
					int	iAt = this.Items.IndexOf( m_ExpandedItem ) + 1;
					for( int ix = 0; ix < m_ExpandedItem.m_arrSubItems.Count; ix++ )
						this.Items.RemoveAt( iAt );
				}

				m_ExpandedItem = item;
				int	iInsert = this.Items.IndexOf( item ) + 1;
				for( int ix = 0; ix < item.m_arrSubItems.Count; ix++ )
					this.Items.Insert( iInsert + ix, item.m_arrSubItems[ix] );
			}
			finally
			{
				EndUpdate();
				m_bUpdating = false;
			}
		}

		// ---------------
		// overrides
		// ---------------
		protected override void OnSelectedIndexChanged( EventArgs e )
		{
			if( m_bUpdating )
				return;

			// a selected category opens; its line stays selected
			NCategoryListBoxItem	category = this.SelectedItem as NCategoryListBoxItem;
			if( category != null && category != m_ExpandedItem )
			{
				Expand( category );
				m_bUpdating = true;
				this.SelectedIndex = this.Items.IndexOf( category );
				m_bUpdating = false;
			}
			base.OnSelectedIndexChanged( e );
		}

		protected override void OnDrawItem( DrawItemEventArgs e )
		{
			if( e.Index < 0 || e.Index >= this.Items.Count )
				return;

			Graphics				g = e.Graphics;
			NListBoxItem			item = this.Items[e.Index] as NListBoxItem;
			NCategoryListBoxItem	category = item as NCategoryListBoxItem;
			bool					bSelected = ( e.State & DrawItemState.Selected ) != 0;
			Rectangle				r = e.Bounds;

			g.FillRectangle( bSelected ? SystemBrushes.Highlight : category != null ? SystemBrushes.Control : SystemBrushes.Window, r );
			Color	textColor = bSelected ? SystemColors.HighlightText : SystemColors.ControlText;
			string	text = item == null ? this.Items[e.Index].ToString() : item.Description;

			if( category != null )
			{
				// open/closed box with a minus or plus sign
				int			iBox = 8;
				Rectangle	box = new Rectangle( r.Left + ( Indent - iBox ) / 2, r.Top + ( r.Height - iBox ) / 2, iBox, iBox );
				g.FillRectangle( SystemBrushes.Window, box );
				g.DrawRectangle( SystemPens.ControlDark, box );
				g.DrawLine( SystemPens.ControlText, box.Left + 2, box.Top + iBox / 2, box.Right - 2, box.Top + iBox / 2 );
				if( category != m_ExpandedItem )
					g.DrawLine( SystemPens.ControlText, box.Left + iBox / 2, box.Top + 2, box.Left + iBox / 2, box.Bottom - 2 );

				using( Font bold = new Font( this.Font, FontStyle.Bold ) )
					TextRenderer.DrawText( g, text, bold, new Rectangle( r.Left + Indent, r.Top, r.Width - Indent, r.Height ), textColor,
						TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine );
			}
			else
			{
				int	iLeft = r.Left + Indent;
				if( m_ImageList != null && item != null && item.ImageIndex >= 0 && item.ImageIndex < m_ImageList.Images.Count )
				{
					m_ImageList.Draw( g, iLeft, r.Top + ( r.Height - m_ImageList.ImageSize.Height ) / 2, item.ImageIndex );
					iLeft += m_ImageList.ImageSize.Width + 4;
				}
				TextRenderer.DrawText( g, text, this.Font, new Rectangle( iLeft, r.Top, r.Right - iLeft, r.Height ), textColor,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine );
			}

			if( m_bShowFocus && ( e.State & DrawItemState.Focus ) != 0 )
				ControlPaint.DrawFocusRectangle( g, r );
		}

		// ---------------
		// properties
		// ---------------
		[DefaultValue(true)]
		public bool ShowFocus
		{
			get{return m_bShowFocus;}
			set
			{
				m_bShowFocus = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Images of the sub-item lines, picked by NListBoxItem.ImageIndex; lines grow to fit them.
		/// </summary>
		[DefaultValue(null)]
		public ImageList ImageList
		{
			get{return m_ImageList;}
			set
			{
				m_ImageList = value;
				if( value != null )
					this.ItemHeight = Math.Max( 18, value.ImageSize.Height + 2 );
				Invalidate();
			}
		}
	}
}
