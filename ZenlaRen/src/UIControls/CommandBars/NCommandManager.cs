using System.Collections;

namespace ZenlaRen.UIControls.CommandBars
{
	// ---------------------------------
	// NCommandManager
	// ---------------------------------
	/// <summary>
	/// Keeps the commands of an application by their IDs.
	/// </summary>
	public class NCommandManager
	{
		internal Hashtable	m_Commands;

		public NCommandManager()
		{
			m_Commands = new Hashtable();
		}

		/// <summary>
		/// A command with the ID of one already added replaces it.
		/// </summary>
		public void Add( NCommand command )
		{
			m_Commands[command.ID] = command;
		}

		/// <summary>
		/// Returns null when no command has the ID.
		/// </summary>
		public NCommand GetCommand( int id )
		{
			return	m_Commands[id] as NCommand;
		}
	}
}
