using System;
using System.Windows.Forms;

namespace ZenlaRen.Diagram.WinForm
{
	/// <summary>
	/// A temporary text edit box used to change object's text
	/// </summary>
	internal class NTextEditBox : TextBox
	{
		#region Member Variables

		internal NVisualObject m_EditedObject;
		internal ZenlaRenPanel m_DiagramPanel;	  
		
		#endregion

		#region Constructors
		
		public NTextEditBox(ZenlaRenPanel panel)
		{
			m_DiagramPanel  = panel;

			//register and initialize it	
			this.Parent		= panel;
			Visible			= false;
			BorderStyle		= BorderStyle.None;
			Multiline		= true;
			TextAlign		= HorizontalAlignment.Center;
			AcceptsTab		= true;

			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
		#endregion
	
		#region Overridable Methods

		/// <summary>
		/// Hiding the box ends the edit session by dropping the edited object. That clearing
		/// happens whether the panel hid the box or it was hidden some other way.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (!Visible && (m_EditedObject != null))
			{
				//end the text edit mode
				m_EditedObject = null;
			}
		}

		/// <summary>
		/// Delete is claimed as an input key so it removes selected text in the box and isn't
		/// treated as deleting the shape.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			//Use 'Delete' key for deleting the selected text (not the shape)
			if (keyData == Keys.Delete)
				//cancel the input 'Delete key'
				return true;

			return base.IsInputKey(keyData);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			//Use 'Escape' key for cancling the editing
			if (keyData == Keys.Escape)
			{
				m_DiagramPanel.HideTextBox(false);
				return true;
			}

			//Use 'Enter' key for applying the text (the box does not accept returns)
			if (keyData == Keys.Enter && !AcceptsReturn)
			{
				m_DiagramPanel.HideTextBox(true);
				return true;
			}

			//Use 'Delete' key for deleting the selected text (not the shape)
			if (keyData == Keys.Delete)
				//cancel the input 'Delete key'
				return true;

			return base.ProcessDialogKey(keyData);
		}

		#endregion
		
	}
}
