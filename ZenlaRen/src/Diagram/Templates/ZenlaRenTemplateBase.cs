using System;
using System.Drawing;

namespace ZenlaRen.Diagram.Templates
{
	/// <summary>
	/// Base of the diagram templates: holds the node size, spacing and start position shared by
	/// every template and brackets the generation of a template in one undo step.
	/// </summary>
	public abstract class ZenlaRenTemplateBase
	{
		internal SizeF m_NodeSize;
		internal SizeF m_Spacing;
		internal PointF m_InitialPosition;
		internal bool m_bSelectAll;
		internal int m_nSubTemplateIndex;
		internal bool m_bClearCurruntDiagram;

		protected ZenlaRenTemplateBase()
		{
			m_NodeSize = new SizeF( 20, 18 );
			m_Spacing = new SizeF( 10, 10 );
			m_InitialPosition = new PointF( 10, 10 );
			m_bSelectAll = false;
			m_nSubTemplateIndex = 0;
			m_bClearCurruntDiagram = false;
		}

		/// <summary>
		/// Gets/sets whether the created objects are selected.
		/// </summary>
		public bool SelectAllObjects
		{
			get{ return m_bSelectAll; }
			set{ m_bSelectAll = value; }
		}

		internal abstract int SubTemplateIndex { get; set; }

		/// <summary>
		/// Creates the template in the panel's document (the wizard calls it between StartUpdate and EndUpdate).
		/// </summary>
		internal abstract void Update( ZenlaRenPanel control );

		/// <summary>
		/// Returns the description of the template.
		/// </summary>
		public abstract string GetDescription();

		/// <summary>
		/// Creates the template in the given document.
		/// </summary>
		public abstract void CreateTemplate( NDocument document );

		/// <summary>
		/// Starts the generation: clears the diagram when asked to, locks the refresh and opens
		/// one history batch for all created objects.
		/// </summary>
		public void StartUpdate( NDocument document )
		{
			if( m_bClearCurruntDiagram )
				document.Clear();

			document.m_Manager.LockRefresh = true;
			document.m_History.StartBatch( NDocumentHistory.s_sCreateTemplate );
		}

		/// <summary>
		/// Closes the history batch, unlocks and refreshes the view.
		/// </summary>
		public void EndUpdate( NDocument document )
		{
			document.m_History.EndBatch();
			document.m_Manager.LockRefresh = false;
			document.m_Manager.Refresh();
		}

		/// <summary>
		/// Panel form used by the wizard. A preview (no selection of the created objects) is
		/// rebuilt from an empty document every time.
		/// </summary>
		internal void StartUpdate( ZenlaRenPanel control )
		{
			NDocument document = control.m_Manager.m_Document;
			if( !m_bSelectAll && !m_bClearCurruntDiagram )
				document.Clear();

			StartUpdate( document );
		}

		internal void EndUpdate( ZenlaRenPanel control )
		{
			EndUpdate( control.m_Manager.m_Document );
		}
	}
}
