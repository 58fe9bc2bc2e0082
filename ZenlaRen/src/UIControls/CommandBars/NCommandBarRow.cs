using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.CommandBars
{
	// ---------------------------------
	// NCommandBarRow
	// ---------------------------------
	/// <summary>
	/// One row of a command bar: its tool bars side by side, the row as high as its highest
	/// visible tool bar (in a vertical row: stacked and as wide as the widest). The visible rows
	/// stand below each other in the order of the bar's controls, as wide as the bar.
	/// </summary>
	[ToolboxItem(false)]
	public class NCommandBarRow : Control
	{
		// ---------------
		// fields
		// ---------------
		internal RowLayout	m_Layout;
		private Control		m_Owner;			// parent whose layout stacks the rows

		// ---------------
		// constructor
		// ---------------
		public NCommandBarRow()
		{
			m_Layout = RowLayout.Horizontal;
			this.Height = 0;
		}

		// ---------------
		// methods
		// ---------------
		internal bool HasVisibleToolBars()
		{
			foreach( Control c in this.Controls )
			{
				if( c.Visible )
					return	true;
			}
			return	false;
		}

		/// <summary>
		/// Puts the visible tool bars one after the other and fits the row to them; the command
		/// bar then takes the new row height.
		/// </summary>
		internal void RepositionBars()
		{
			int	iPos = 0;
			int	iThickness = 0;

			foreach( Control c in this.Controls )
			{
				if( !c.Visible )
					continue;

				if( m_Layout == RowLayout.Vertical )
				{
					c.Location = new System.Drawing.Point( 0, iPos );
					iPos += c.Height;
					iThickness = Math.Max( iThickness, c.Width );
				}
				else
				{
					c.Location = new System.Drawing.Point( iPos, 0 );
					iPos += c.Width;
					iThickness = Math.Max( iThickness, c.Height );
				}
			}

			if( m_Layout == RowLayout.Vertical )
				this.Height = iPos;
			else
				this.Height = iThickness;

			NCommandBar	bar = this.Parent as NCommandBar;
			if( bar != null )
				bar.UpdateHeight();
		}

		private static void StackRows( Control owner )
		{
			int	iTop = 0;
			foreach( Control c in owner.Controls )
			{
				if( c is NCommandBarRow && c.Visible )
				{
					c.SetBounds( 0, iTop, owner.ClientSize.Width, c.Height );
					iTop += c.Height;
				}
			}
		}

		private static void Owner_Layout( object sender, LayoutEventArgs e )
		{
			StackRows( (Control) sender );
		}

		// ---------------
		// overrides
		// ---------------
		protected override void OnParentChanged( EventArgs e )
		{
			if( m_Owner != null )
				m_Owner.Layout -= new LayoutEventHandler( Owner_Layout );
			m_Owner = this.Parent;
			if( m_Owner != null )
			{
				m_Owner.Layout += new LayoutEventHandler( Owner_Layout );
				StackRows( m_Owner );
			}
			base.OnParentChanged( e );
		}

		protected override void OnControlAdded( ControlEventArgs e )
		{
			base.OnControlAdded( e );
			RepositionBars();
		}

		protected override void OnControlRemoved( ControlEventArgs e )
		{
			base.OnControlRemoved( e );
			RepositionBars();
		}

		protected override void OnVisibleChanged( EventArgs e )
		{
			base.OnVisibleChanged( e );
			// hidden rows take no height in the bar
			NCommandBar	bar = this.Parent as NCommandBar;
			if( bar != null )
				bar.UpdateHeight();
		}
	}
}
