namespace ZenlaRen.UIControls.Rulers
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Tells which ruler marker moved and where it now stands (in view coordinates).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RulerEventArgs : EventArgs
	{
		private RulerChange	m_RulerChange;
		private float		m_fCurrentPosition;

		public RulerEventArgs( RulerChange change, float currentPosition )
		{
			m_RulerChange = change;
			m_fCurrentPosition = currentPosition;
		}

		public RulerChange RulerChange
		{
			get{return m_RulerChange;}
		}

		public float CurrentPosition
		{
			get{return m_fCurrentPosition;}
		}
	}
}
