/*
 * Builds a two-generation family diagram in a document. CreateFamily places two parent nodes
 * joined by a link on one row, then a row of children each linked from both parents, and selects
 * everything it made when SelectAllObjects is set. CreateTemplate wraps this in
 * StartUpdate/EndUpdate so the whole family is one history batch; Update leaves that bracketing to
 * its caller.
 */
using System;
using System.Drawing;
using System.Collections;

namespace ZenlaRen.Diagram.Templates
{
	/// <summary>
	/// Simple family: two parents joined by a link on the first row and their children on the
	/// row below, each child linked from both parents.
	/// </summary>
	public class NFamilyTreeTemplate : ZenlaRenTemplateBase
	{
		internal int m_nChildrenCount;

		public NFamilyTreeTemplate()
		{
			m_nChildrenCount = 2;
		}

		internal override int SubTemplateIndex
		{
			get{ return m_nSubTemplateIndex; }
			set{ m_nSubTemplateIndex = value; }
		}

		private void CreateFamily( NDocument document )
		{
			ArrayList arrObjects = new ArrayList();

			// Both rows are centered on the wider one.
			float parentsWidth = 2 * m_NodeSize.Width + m_Spacing.Width;
			// Max(count - 1, 0) keeps zero children from getting a negative gap. With the defaults
			// (node 20 wide, spacing 10) and 3 children, childrenWidth = 80 and parentsWidth = 50,
			// so the parents start 15 to the right of the children.
			float childrenWidth = m_nChildrenCount * m_NodeSize.Width + Math.Max( m_nChildrenCount - 1, 0 ) * m_Spacing.Width;
			float width = Math.Max( parentsWidth, childrenWidth );

			PointF pt = new PointF( m_InitialPosition.X + (width - parentsWidth) / 2, m_InitialPosition.Y );
			NShapeNode father = document.Nodes.AddShape( new RectangleF( pt, m_NodeSize ) );
			pt.X += m_NodeSize.Width + m_Spacing.Width;
			NShapeNode mother = document.Nodes.AddShape( new RectangleF( pt, m_NodeSize ) );
			arrObjects.Add( father );
			arrObjects.Add( mother );

			NLineLink link = document.Links.AddLine( LineLinkStyle.Line, father, mother );
			arrObjects.Add( link );

			// The children row sits one node height and two spacings below the parents; with the
			// defaults Y = 10 + 18 + 20 = 48.
			pt = new PointF( m_InitialPosition.X + (width - childrenWidth) / 2, m_InitialPosition.Y + m_NodeSize.Height + 2 * m_Spacing.Height );
			for( int i = 0; i < m_nChildrenCount; i++ )
			{
				NShapeNode child = document.Nodes.AddShape( new RectangleF( pt, m_NodeSize ) );
				arrObjects.Add( child );
				arrObjects.Add( document.Links.AddLine( LineLinkStyle.VHV, father, child ) );
				arrObjects.Add( document.Links.AddLine( LineLinkStyle.VHV, mother, child ) );
				pt.X += m_NodeSize.Width + m_Spacing.Width;
			}

			if( m_bSelectAll )
				document.m_Selection.SelectVisualObjects( arrObjects );
		}

		internal override void Update( ZenlaRenPanel control )
		{
			CreateFamily( control.m_Manager.m_Document );
		}

		public override string GetDescription()
		{
			return "Simple family with two parents and " + m_nChildrenCount.ToString() + " children.";
		}

		public override void CreateTemplate( NDocument document )
		{
			StartUpdate( document );
			CreateFamily( document );
			EndUpdate( document );
		}
	}
}
