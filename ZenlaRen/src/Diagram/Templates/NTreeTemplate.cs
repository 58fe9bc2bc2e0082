/*
 * Generates a whole tree diagram in a document: a root node plus successive levels of identical
 * shapes, each level holding branch-count times as many nodes as the one above, joined parent to
 * child by line links. One of three tree layouts then positions the nodes according to the chosen
 * sub template and orientation. CreateTemplate wraps generation in StartUpdate and EndUpdate,
 * while Update generates straight into a panel's document without them.
 */
using System;
using System.Drawing;
using System.Collections;
using ZenlaRen.Geometry;
using ZenlaRen.Utility;
using ZenlaRen.UIControls;
using ZenlaRen.Diagram;
using ZenlaRen.Diagram.Format;
using ZenlaRen.Standard;

namespace ZenlaRen.Diagram.Templates
{
	/// <summary>
	/// <dFilter>NTreeTemplate</dFilter></summary>
	public class NTreeTemplate : ZenlaRenTemplateBase
	{
		/// <summary>
		/// The sub template and its integer index are kept in step by both the SubTemplateIndex and
		/// SubTemplate setters.
		/// </summary>
		internal TreeSubTemplates m_SubStyle;
		internal LayoutOrientation m_LayoutOrientation;
		/// <summary>
		/// Level and branch counts default to 3 and 2, which gives seven nodes; the public setters
		/// reject values below 1.
		/// </summary>
		internal int m_nLevels;
		internal int m_nBranchItems;
		internal string m_sLinkText;

		private LineLinkStyle m_LinkStyle;

		public NTreeTemplate()
		{
			m_SubStyle = TreeSubTemplates.SimpleTree;
			m_LayoutOrientation = LayoutOrientation.TopToBottom;
			m_nBranchItems = 2;
			m_nLevels = 3;
			m_sLinkText = "";

			m_LinkStyle = LineLinkStyle.Polyline;
		}
		internal override int SubTemplateIndex
		{
			get{ return m_nSubTemplateIndex; }
			// Casts the index straight to the enum; a value matching no TreeSubTemplates member is
			// stored as is and makes Update and CreateTemplate create nothing.
			set
			{
				m_nSubTemplateIndex = value;
				m_SubStyle = (TreeSubTemplates)value;
			}
		}
		/// <summary>
		/// <dFilter>NTreeTemplate.SubTemplate</dFilter>
		/// <dSummary>
		/// Gets/sets the sub template.</dSummary></summary>
		public TreeSubTemplates SubTemplate
		{
			get{ return m_SubStyle; }
			set
			{
				m_SubStyle = value;
				m_nSubTemplateIndex = (int)value;
			}
		}
		/// <summary>
		/// <dFilter>NTreeTemplate.NBranchItems</dFilter>
		/// <dSummary>
		/// Gets/set the number of branch items</dSummary></summary>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Argument is out of range.</exception>
		public int BranchItems
		{
			get{ return m_nBranchItems; }
			set
			{
				if( value < 1 )
					throw( new System.ArgumentOutOfRangeException( "The value must be > 0." ) );
				
				m_nBranchItems = value;
			}
		}
		/// <summary>
		/// <dFilter>NTreeTemplate.NLevels</dFilter>
		/// <dSummary>
		/// Gets/set the number of levels.</dSummary></summary>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Argument is out of range.</exception>
		public int Levels
		{
			get{ return m_nLevels; }
			set
			{
				if( value < 1 )
					throw( new System.ArgumentOutOfRangeException( "The value must be > 0." ) );
				
				m_nLevels = value;
			}
		}

		/// <summary>
		/// <dFilter>NTreeTemplate.m_sLinkText</dFilter>
		/// <dSummary>
		/// Gets/sets the text for every link in this template.</dSummary></summary>
		public string LinkText
		{
			get{ return m_sLinkText; }
			set{ m_sLinkText = value; }
		}

		public LayoutOrientation Orientation
		{
			get{ return m_LayoutOrientation; }
			set{ m_LayoutOrientation = value; }
		}
		/// <summary>
		/// Creates every node on the same rectangle at (10,10) and links each to its parent,
		/// leaving positions to a layout; returns the nodes in creation order, root first, level by
		/// level.
		/// </summary>
		private ArrayList CreateInitialTree( NDocument document )
		{
			ArrayList arrObjects = new ArrayList();
			ArrayList arrParent = new ArrayList();
			ArrayList arrCurrent = new ArrayList();

			PointF pt = new PointF( 10, 10 );

			RectangleF rect = new RectangleF( pt, m_NodeSize );
			NShapeNode node = document.Nodes.AddShape( rect );

			arrObjects.Add( node );
			arrParent.Add( node );

			NLineLink link;

			// Level i holds branchItems^(i-1) nodes; arrParent is copied into arrCurrent and then
			// refilled with this level, so arrCurrent holds the previous level while children are
			// made. With Levels 1 the loop never runs and only the root exists.
			for( int i = 2; i <= m_nLevels; i++ )
			{
				int nTotal = (int)Math.Pow( m_nBranchItems, i-1 );
				
				arrCurrent.Clear();

				arrCurrent.AddRange( arrParent );

				arrParent.Clear();

				for( int j = 1; j <= nTotal; j++ )
				{
					// Integer division groups children by parent: with 3 branch items, children
					// j=1..3 take parent 0 and j=4..6 take parent 1.
					NNode parent = (NNode)arrCurrent[(j-1)/m_nBranchItems];

					node = document.Nodes.AddShape( rect );

					arrObjects.Add( node );

					link = document.Links.AddLine( m_LinkStyle, parent, node );
					link.Text = m_sLinkText;
					
					// When selecting all, each link is selected as it is made and the nodes are
					// selected together in one call at the end.
					if( m_bSelectAll )
						document.m_Selection.Select( link, true );

					arrParent.Add( node );
				}
			}	
			
			if( m_bSelectAll )
				document.m_Selection.SelectVisualObjects( arrObjects );
			
			return arrObjects;
		}
		/// <summary>
		/// The three builders differ only in the TreeLayoutType given to the layout, which places
		/// the nodes from m_InitialPosition using m_Spacing.
		/// </summary>
		private void CreateSimpleTreeChart( NDocument document )
		{
			ArrayList arrObjects = CreateInitialTree( document );

			NTreeLayout layout = new NTreeLayout();

			layout.Spacing = m_Spacing;
			layout.m_InitialPosition = m_InitialPosition;
			layout.TreeType = TreeLayoutType.Simple;
			layout.Orientation = m_LayoutOrientation;
			layout.Apply( arrObjects, m_InitialPosition );
		}
		private void CreateContainmentTree( NDocument document )
		{
			ArrayList arrObjects = CreateInitialTree( document );

			NTreeLayout layout = new NTreeLayout();

			layout.Spacing = m_Spacing;
			layout.m_InitialPosition = m_InitialPosition;
			layout.TreeType = TreeLayoutType.Containment;
			layout.Orientation = m_LayoutOrientation;
			layout.Apply( arrObjects, m_InitialPosition );
		}

		private void CreateExplorerTree( NDocument document )
		{
			ArrayList arrObjects = CreateInitialTree( document );

			NTreeLayout layout = new NTreeLayout();

			layout.Spacing = m_Spacing;
			layout.m_InitialPosition = m_InitialPosition;
			layout.TreeType = TreeLayoutType.Explorer;
			layout.Orientation = m_LayoutOrientation;
			layout.Apply( arrObjects, m_InitialPosition );
		}
		/// <summary>
		/// A sub template outside the three cases falls to default and adds nothing to the
		/// document.
		/// </summary>
		internal override void Update( ZenlaRenPanel control )
		{
			switch( m_SubStyle )
			{
			case TreeSubTemplates.SimpleTree:
				CreateSimpleTreeChart( control.m_Manager.m_Document );
				break;
			case TreeSubTemplates.ContainmentTree:
				CreateContainmentTree( control.m_Manager.m_Document );
				break;
			case TreeSubTemplates.ExplorerTree:
				CreateExplorerTree( control.m_Manager.m_Document );
				break;
			default:
				break;
			}
		}
		/// <summary>
		/// <dFilter>NTreeTemplate.GetDescription</dFilter>
		/// <dSummary>
		/// Return the description of this template</dSummary></summary>
		public override string GetDescription()
		{
			// Stays null when the sub template matches none of the three cases.
			string s = null;

			TreeSubTemplates sub = m_SubStyle;

			switch( sub )
			{
			case TreeSubTemplates.SimpleTree:
				s = "Simple tree with " + m_nLevels.ToString() + " levels and " + 
					m_nBranchItems.ToString() + " child nodes for each branch.";
				break;
			case TreeSubTemplates.ContainmentTree:
				s = "Containment tree with " + m_nLevels.ToString() + " levels and " + 
					m_nBranchItems.ToString() + " child nodes for each branch. Every branch spans to contain all descendants.";
				break;
			case TreeSubTemplates.ExplorerTree:
				s = "Explorer tree with " + m_nLevels.ToString() + " levels and " + 
					m_nBranchItems.ToString() + " items for each branch.";
				break;
			}

			return s;
		}
		/// <summary>
		/// <dFilter>NTreeTemplate.CreateTemplate</dFilter>
		/// <dSummary>
		/// Create tree chart in the given document.</dSummary></summary>
		/// <param name="document">
		/// A NDocument argument.</param>
		public override void CreateTemplate( NDocument document )
		{
			StartUpdate( document );

			switch( m_SubStyle )
			{
			case TreeSubTemplates.SimpleTree:
				CreateSimpleTreeChart( document );
				break;
			case TreeSubTemplates.ContainmentTree:
				CreateContainmentTree( document );
				break;
			case TreeSubTemplates.ExplorerTree:
				CreateExplorerTree( document );
				break;
			}

			EndUpdate( document );
		}
		/// <summary>
		/// Sums the level sizes as a geometric series: levels 3 with branch 2 gives 1+2+4=7, levels
		/// 2 with branch 3 gives 1+3=4, matching the node count CreateInitialTree makes for the
		/// same values.
		/// </summary>
		internal static int CalculateTotalShapesCount( int levels, int branchItems )
		{
			int n = 0;
			for( int i = 1; i <= levels; i++ )
			{
				int nTotalOnBranch = (int)Math.Pow( branchItems, i-1 );

				n += nTotalOnBranch;
			}

			return n;
		}
	}
}
