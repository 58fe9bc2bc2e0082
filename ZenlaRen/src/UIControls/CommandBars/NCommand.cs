using System;
using System.Windows.Forms;

namespace ZenlaRen.UIControls.CommandBars
{
	// ---------------------------------
	// NCommand
	// ---------------------------------
	/// <summary>
	/// An action that tool bar buttons show and run. The ID is what a saved command bar state
	/// keeps, so a manager can hand the same command back when the state is loaded.
	/// </summary>
	public class NCommand
	{
		// ---------------
		// events
		// ---------------
		public event EventHandler Click;

		// ---------------
		// fields
		// ---------------
		internal int			m_iID;
		internal string			m_Text;
		internal Shortcut		m_Shortcut;
		internal NCommandType	m_Type;
		internal bool			m_bEnabled;
		internal bool			m_bChecked;

		// ---------------
		// constructor
		// ---------------
		public NCommand( int id, string text, NCommandType type )
		{
			m_iID = id;
			m_Text = text;
			m_Type = type;
			m_Shortcut = Shortcut.None;
			m_bEnabled = true;
		}

		// ---------------
		// methods
		// ---------------
		/// <summary>
		/// Runs the command: a Check command flips its checked state, a Radio command becomes
		/// checked, then Click is raised. A disabled command does nothing.
		/// </summary>
		public void Execute()
		{
			if( !m_bEnabled )
				return;

			if( m_Type == NCommandType.Check )
				m_bChecked = !m_bChecked;
			else if( m_Type == NCommandType.Radio )
				m_bChecked = true;

			if( Click != null )
				Click( this, EventArgs.Empty );
		}

		// ---------------
		// properties
		// ---------------
		public int ID
		{
			get{return m_iID;}
		}

		public string Text
		{
			get{return m_Text;}
			set{m_Text = value;}
		}

		public Shortcut Shortcut
		{
			get{return m_Shortcut;}
			set{m_Shortcut = value;}
		}

		public NCommandType CommandType
		{
			get{return m_Type;}
		}

		public bool Enabled
		{
			get{return m_bEnabled;}
			set{m_bEnabled = value;}
		}

		public bool Checked
		{
			get{return m_bChecked;}
			set{m_bChecked = value;}
		}
	}
}
