/*
 * Builds organization-chart diagrams in a document, using one of three layouts picked by the
 * sub-template. The variable-count layout reads a per-level DataTable. That table is rebuilt
 * whenever Levels is set and is edited row by row through the SetLevelNode* methods. The two
 * single-parent layouts instead create one parent with m_nCountOfNodes linked children. They then
 * either hand the nodes to a tree layout or stack them in a column, and move link bend points by
 * hand. Because setting Levels discards earlier per-level edits, Levels must be set before any
 * SetLevelNode* call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Data;

namespace ZenlaRen.Diagram.Templates
{
	using ZenlaRen.Diagram.Format;

	#region Organization Chart Template
	public class NOrganizationChartTemplate : ZenlaRenTemplateBase
	{
		// Members
		internal OrganizationChartSubTemplates m_SubStyle;
		/// <summary>
		/// One row per level in level order, with columns Level, Shapes Count, Shapes Style and
		/// Shapes Text at indexes 0 to 3; the variable layout does nothing while this is null.
		/// </summary>
		internal DataTable m_DataTable;
		internal int m_nLevels;
		/// <summary>
		/// Number of children under the single parent in both single-parent layouts; the
		/// constructor sets it to 3 and nothing in this class changes it.
		/// </summary>
		internal int m_nCountOfNodes;
		internal ParentAlign  m_ParentAlign;
		internal ParentOrigin m_ParentOrigin ;
		/// <summary>
		/// Besides choosing the side for the vertical layout's link bend, a false value makes
		/// GetHorizontalOffset return 0.
		/// </summary>
		internal bool m_bLeftLinkOrigin;
		#region Construction
		public NOrganizationChartTemplate()
		{
			m_nCountOfNodes = 3;
			m_SubStyle = OrganizationChartSubTemplates.VariablePersonsAtLevel;

			m_ParentAlign = ZenlaRen.Diagram.Format.ParentAlign.Center;
			m_ParentOrigin = ZenlaRen.Diagram.Format.ParentOrigin.Center;

			m_bLeftLinkOrigin = true;

			m_DataTable = null;
			// The Levels setter builds the DataTable with four default rows, replacing the null
			// assigned just above.
			m_nLevels = 4;
			Levels = 4;
		}
		#endregion

		#region Properties
		internal override int SubTemplateIndex
		{
			get {return m_nSubTemplateIndex;}
			set { 
				m_nSubTemplateIndex = value;
				// The int is cast to the enum without a check; an index matching no member makes
				// Update and CreateTemplate draw nothing and GetDescription return null.
				m_SubStyle = (OrganizationChartSubTemplates)value;
			}
		}
		/// <summary>
		/// Gets or sets the sub-template of the template.
		/// </summary>
		public OrganizationChartSubTemplates SubTemplate
		{
			get {return m_SubStyle;}
			set {
				m_SubStyle = value;
				m_nSubTemplateIndex = (int)value;
			}
		}
		/// <summary>
		/// Gets or sets the levels of the diagram.
		/// </summary>
		public int Levels
		{
			get { return m_nLevels;}
			set {
				// The check runs before any assignment, so a rejected value leaves the old level
				// count and table untouched.
				if (value < 1 )
				{
					throw new System.ArgumentOutOfRangeException( "The value must be > 0.");
				}
				m_nLevels = value;

				// Every set, even to the current value, builds a fresh table, so counts, styles
				// and texts stored earlier through SetLevelNode* are lost.
				m_DataTable = new DataTable("DataTable");
				DataColumn LevelColumn = new DataColumn("Level",typeof(int));
				LevelColumn.AutoIncrementSeed =1;
				LevelColumn.ReadOnly = true;

				DataColumn NodesCountColumn = new DataColumn("Shapes Count",typeof(int));
				// Each new row starts with 3 shapes, rounded rectangles and empty text until a
				// SetLevelNode* call overrides it.
				NodesCountColumn.DefaultValue = 3;

				DataColumn NodesStyleColumn = new DataColumn("Shapes Style",typeof(ShapeStyle));
				NodesStyleColumn.DefaultValue = ShapeStyle.RoundedRectangle;

				DataColumn NodesTextColumn = new DataColumn("Shapes Text",typeof(string));
				NodesTextColumn.DefaultValue = "";

				// The order of these Add calls fixes the column indexes 1, 2 and 3 that the layout
				// and the setters use.
				m_DataTable.Columns.Add(LevelColumn);
				m_DataTable.Columns.Add(NodesCountColumn);
				m_DataTable.Columns.Add(NodesStyleColumn);
				m_DataTable.Columns.Add(NodesTextColumn);

				DataRow NewRow;
				for(int i = 1; i <= m_nLevels; i++)
				{
					// Rows are added without values so the column defaults fill them; row i-1
					// stands for level i.
					NewRow = m_DataTable.NewRow();
					m_DataTable.Rows.Add(NewRow);
				}				
			}
		}
		/// <summary>
		/// Gets or sets the alignment of the parent horizontally relative to its children.
		/// </summary>
		public ParentAlign ParentAlign
		{
			get {return m_ParentAlign;}
			set {m_ParentAlign = value;}
		}
		/// <summary>
		/// Gets or sets the originof the parent vertically relative to its children.
		/// </summary>
		public ParentOrigin ParentOrigin
		{
			get {return m_ParentOrigin; }
			set {m_ParentOrigin = value;}
		}
		/// <summary>
		/// Gets or sets whether links are positioned relative to the left or right of the nodes.
		/// </summary>
		public bool LinksOnLeft
		{
			get {return m_bLeftLinkOrigin;}
			set {m_bLeftLinkOrigin = value;}
		}
		#endregion
		#region Implementation
		/// <summary>
		/// Returns the X shift for the parent in the vertical layout, chosen from ParentOrigin and
		/// ParentAlign in half-node-width steps plus the initial X, and the caller adds it to the
		/// initial X again. For example, with width 100 and initial X 20, Center/Center gives
		/// 50+20=70, Right/Right gives 150+20=170 and Left/Left gives 0.
		/// </summary>
		private float GetHorizontalOffset()
		{
			float fCurrentX = m_InitialPosition.X;
			float fOffset = 0;
			// Calc horizontal offset.
			if (m_bLeftLinkOrigin == true)
			{
				switch (m_ParentOrigin)
				{
					case ParentOrigin.Left:
						switch (m_ParentAlign)
						{
							case ParentAlign.Left		:
								// E              
								// SSSS
								fOffset = 0;
								break;
							case ParentAlign.Center	:
								//  E              
								// SSSS
								fOffset = fCurrentX;
								break;
							case ParentAlign.Right		:
								//     E              
								// SSSS
								fOffset = m_NodeSize.Width/2 + fCurrentX;
								break;
						}
						break;
					case ParentOrigin.Center:
						switch (m_ParentAlign)
						{
							case ParentAlign.Left		:
								//   E              
								// SSSS
								fOffset = fCurrentX;
								break;
							case ParentAlign.Center	:
								//     E              
								// SSSS
								fOffset = m_NodeSize.Width/2 + fCurrentX;
								break;
							case ParentAlign.Right		:
								//       E              
								// SSSS
								fOffset = m_NodeSize.Width + fCurrentX;
								break;
						}
						break;
					case ParentOrigin.Right:
						switch (m_ParentAlign)
						{
							case ParentAlign.Left		:
								//     E              
								// SSSS
								fOffset = m_NodeSize.Width/2 + fCurrentX;
								break;
							case ParentAlign.Center	:
								//       E              
								// SSSS
								fOffset = m_NodeSize.Width + fCurrentX;
								break;
							case ParentAlign.Right		:
								//           E              
								// SSSS
								fOffset = 3 * m_NodeSize.Width/2 + fCurrentX;
								break;
						}
						break;				
				
				}
			}
			else
				fOffset = 0;


			return fOffset;
		}

		/// <summary>
		/// Adds the parent and then m_nCountOfNodes children, all in the same rectangle at the
		/// initial position, with a VHV link from the parent to each child. The list keeps the
		/// parent at index 0 and the children in creation order, which both single-parent layouts
		/// rely on.
		/// </summary>
		private ArrayList CreateInitialDiagram(NDocument document)
		{
			// Create initial diagram.
			PointF Pt = m_InitialPosition;
			RectangleF DestRect = new RectangleF(Pt,m_NodeSize);

			// First create all shapes.
			NNode FirstNode = document.Nodes.AddShape(DestRect);
			ArrayList arrNodes = new ArrayList();
			arrNodes.Add(FirstNode);

			for( int i=0 ; i < m_nCountOfNodes ; i++ )
			{
				NNode CurrentNode = document.Nodes.AddShape(DestRect);
				NLink Link = document.Links.AddLine(LineLinkStyle.VHV,FirstNode,CurrentNode);
				if (m_bSelectAll == true)
				{
					// Only links are selected here; the callers select the nodes.
					document.m_Selection.Select(Link,true);	
				}
				arrNodes.Add(CurrentNode);
			}

			return arrNodes;
		}

		private void CreateVariablePersonsAtLevelOrganizationChart(NDocument document)
		{
			if (m_DataTable == null)
				return;

			ArrayList Parents = new ArrayList();
			ArrayList Children = new ArrayList();
			int MaxDim = 0;
			// The widest level sets TotalWidth, and every level is centred within it.
			foreach (DataRow Row in m_DataTable.Rows)
			{
				MaxDim = Math.Max(MaxDim,(int)Row[1]);
			}

			// For example, a widest level of 3 with node width 100 and spacing 20 gives
			// 3*100+2*20=340.
			float TotalWidth = MaxDim * m_NodeSize.Width + (MaxDim - 1) * m_Spacing.Width;

			// Do not take spacing in account in vertical dir.
			PointF CurrentPos = m_InitialPosition;

			PointF AfterParentAnchor = new PointF();
			PointF BeforeParentAnchor = new PointF();
			RectangleF DestRect = new RectangleF(CurrentPos,m_NodeSize);
			// Both anchors use the chart's horizontal centre, so every parent-child link bends
			// through the same vertical line.
			AfterParentAnchor.X = BeforeParentAnchor.X = TotalWidth/2 + m_InitialPosition.X;

			// Reads exactly m_nLevels rows, which matches the row count the Levels setter creates.
			for(int RowIdx = 1; RowIdx <= m_nLevels; RowIdx++)
			{
				DataRow Row = m_DataTable.Rows[RowIdx - 1];
				int CurrentLoopCount = (int)Row[1];
				ShapeStyle CurrentStyle = (ShapeStyle)Row[2];
				string CurrentText = (string)Row[3];
				float LevelWdith =  CurrentLoopCount * m_NodeSize.Width + (CurrentLoopCount - 1) * m_Spacing.Width;
				
				// Take spacing in account.
				CurrentPos.X = (TotalWidth - LevelWdith)/2 + m_InitialPosition.X;

				// The previous level's nodes become the parents; on the first level Children is
				// still empty, so no links are made.
				Parents.Clear();
				Parents.AddRange(Children);
				Children.Clear();
				for(int ColIdx = 1; ColIdx <= CurrentLoopCount; ColIdx++)
				{
					DestRect.Location = CurrentPos;
					// Create Node
					NShapeNode Node = document.Nodes.AddShape(CurrentStyle,DestRect);
					Node.Text = CurrentText;
					if (m_bSelectAll == true)
					{
						document.m_Selection.Select(Node,true);	
					}
					// X advances before the links are made, while Y stays the same for the whole
					// level.
					CurrentPos.X += m_NodeSize.Width + m_Spacing.Width;
					Children.Add(Node);

					// Create parent links.
					float Offset = m_Spacing.Height/3;
					// With Spacing.Height 30 and a level top at Y 200, the offset is 10, so After
					// sits at 190 and Before at 180, inside the gap above the level.
					AfterParentAnchor.Y = CurrentPos.Y - Offset;
					BeforeParentAnchor.Y = AfterParentAnchor.Y - Offset;
					// Every node is linked to every node of the level above, so 3 nodes under a
					// level of 2 get 6 links.
					foreach(NNode ParentNode in Parents)
					{
						NLineLink Link = document.Links.AddLine(LineLinkStyle.VHVHV,ParentNode,Node);
						if (m_bSelectAll == true)
						{
							document.m_Selection.Select(Link,true);	
						}
						// Bend points 2 and 3 are moved only when the link allows both; otherwise
						// the link keeps its own routing.
						if (Link.Points.CanModifyPoint(2) && Link.Points.CanModifyPoint(3))
						{
							Link.Points[3] = AfterParentAnchor;
							Link.Points[2] = BeforeParentAnchor;
						}
					}
				}
				// Each level sits one node height plus vertical spacing below the previous one.
				CurrentPos.Y += m_NodeSize.Height + m_Spacing.Height;
			}
		}

		private void CreateSingleParentHorizontalOrganizationChart(NDocument document)
		{
			// Calc initial diagram.
			ArrayList arrNodes = CreateInitialDiagram(document);

			// Layout initial diagram with Tree Layout.
			NTreeLayout Layout = new NTreeLayout();
			Layout.m_InitialPosition = m_InitialPosition;
			Layout.Spacing = m_Spacing;
			Layout.TreeType = TreeLayoutType.Simple;
			Layout.ParentAlign = m_ParentAlign;
			Layout.ParentOrigin = m_ParentOrigin;
			// Tree layout positions the parent-first list from CreateInitialDiagram using the
			// template's spacing and parent alignment.
			Layout.Apply(arrNodes,m_InitialPosition);

			// Set links aspect.
			NBatchLinkFormatter LinkFormatter = new NBatchLinkFormatter();
			NGraphLogic Logic = new NGraphLogic();
			ArrayList arrLinks = Logic.GetLinksFromNodes(arrNodes);
			// Links are collected from the laid-out nodes and restyled to VHV after the layout has
			// placed them.
			LinkFormatter.ChangeLinksStyles(arrLinks,LineLinkStyle.VHV,false);
		
			if (m_bSelectAll == true)
			{
				document.m_Selection.SelectVisualObjects(arrNodes);	
			}
		}	

		private void CreateSingleParentVerticalOrganizationChart(NDocument  document)
		{
			// Calc initial diagram.
			ArrayList arrNodes = CreateInitialDiagram(document);
			if (arrNodes.Count == 0)
				return;

			PointF Pt = m_InitialPosition;

			// The parent alone gets this shift; the children get the context offset added on top
			// of it below.
			Pt.X += GetHorizontalOffset();

			NNode tempNode;
			NNode ParentNode = (NNode)arrNodes[0];
			ParentNode.SetLocation(Pt);
			NLayoutContext Context = new NLayoutContext ();
			Context.m_ParentAlign = m_ParentAlign;
			Context.m_ParentOrigin = m_ParentOrigin;
			// Whatever offset the context returns for equal parent and child widths is added once,
			// so all children share one column X.
			float fOffset = Context.CalculateTransformChildrenOffset(m_NodeSize.Width,m_NodeSize.Width);
			Pt.X += fOffset;

			// Position child nodes.
			for (int i = 1;i<arrNodes.Count;i++)
			{
				tempNode = (NNode)arrNodes[i];
				// The first child lands one step below the parent: with height 50 and spacing 30,
				// the children sit at +80, +160 and +240.
				Pt.Y += m_NodeSize.Height + m_Spacing.Height ;
				tempNode.SetLocation(Pt);
			}

			// Format links.
			NGraphLogic Logic = new NGraphLogic();
			ArrayList arrLinks = Logic.GetLinksFromNodes(arrNodes);
			NBatchLinkFormatter LinkFormatter = new NBatchLinkFormatter();
			LinkFormatter.ChangeLinksStyles(arrLinks,LineLinkStyle.VHVH,false);

			PointF After;
			PointF Before;
			After = new PointF();
			Before = new PointF();
			// Both bend points are placed halfway through the gap under the parent, so every link
			// leaves the parent along one horizontal line.
			After.Y = Before.Y = ParentNode.m_Bounds.m_Model.RightBottom.Y + m_Spacing.Height/2;
			// Pt.X now holds the children's X, so the bend lies half a node width left of the
			// column, or half a width beyond its right edge. With width 100 and Pt.X 170, that
			// gives 120 or 320.
			Before.X = (m_bLeftLinkOrigin == true) ? Pt.X - m_NodeSize.Width/2 : Pt.X + 3 * m_NodeSize.Width/2 ;

			foreach (NLink Link in arrLinks)
			{
				// Points 1 and 2 are replaced only when both can be modified.
				if (Link.Points.CanModifyPoint(1) && Link.Points.CanModifyPoint(2))
				{
					Link.Points[1] = After;
					Link.Points[2] = Before;
				}
			}
			if (m_bSelectAll == true)
			{
				document.m_Selection.SelectVisualObjects(arrNodes);	
			}
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Sets the amount of nodes at a specified level.
		/// </summary>
		/// <param name="level">The level of the diagram.</param>
		/// <param name="count">The number of nodes.</param>
		public void SetLevelNodeCount(int level, int count)
		{
			// Levels are 1-based and bounded by the current level count; the table always exists
			// here because the constructor sets Levels.
			if (level < 1 || level > m_nLevels)
			{
				throw new System.ArgumentOutOfRangeException( "The level argument is out of range.");
			}
			if (count < 1)
			{
				throw new System.ArgumentOutOfRangeException( "The count argument must be larger or equal to 1.");
			}
			DataRow Row = m_DataTable.Rows[level-1];
			// The count lasts only until Levels is set again, which rebuilds the table.
			Row[1] = count;
		}
		/// <summary>
		/// Sets the style of nodes at a specified level.
		/// </summary>
		/// <param name="level">The level of the diagram.</param>
		/// <param name="style">The style of the nodes.</param>
		public void SetLevelNodeStyle(int level, ShapeStyle style)
		{
			if (level < 1 || level > m_nLevels)
			{
				throw new System.ArgumentOutOfRangeException( "The level argument is out of range.");
			}
			DataRow Row = m_DataTable.Rows[level-1];
			// Stored in the Shapes Style column, which the variable layout casts back to
			// ShapeStyle.
			Row[2] = style;
		}
		/// <summary>
		/// Sets the default text of the nodes of a specified level.
		/// </summary>
		/// <param name="level">The level of the diagram.</param>
		/// <param name="text">The text of the nodes.</param>
		public void SetLevelNodeText(int level, string text)
		{
			if (level < 1 || level > m_nLevels)
			{
				throw new System.ArgumentOutOfRangeException( "The argument is out of range.");
			}
			DataRow Row = m_DataTable.Rows[level-1];
			// Every node of this level gets this text when the variable layout creates it.
			Row[3] = text;
		}
		#endregion
		#region Override Methods
		internal override void Update(ZenlaRenPanel control)
		{
			switch(m_SubStyle)
			{
				// Same dispatch as CreateTemplate, but it draws into the panel's document without
				// the StartUpdate and EndUpdate calls.
				case OrganizationChartSubTemplates.VariablePersonsAtLevel	: CreateVariablePersonsAtLevelOrganizationChart(control.m_Manager.m_Document); break;
				case OrganizationChartSubTemplates.SingleParentHorizontal	: CreateSingleParentHorizontalOrganizationChart(control.m_Manager.m_Document); break;
				case OrganizationChartSubTemplates.SingleParentVertical	: CreateSingleParentVerticalOrganizationChart(control.m_Manager.m_Document); break;
			}
		}
		/// <summary>
		///  Gets the template description. 
		/// </summary>
		/// <returns>A string containing the template description.</returns>
		public override string GetDescription()
		{
			// Stays null when the sub-style matches no case.
			string Description = null;
			switch(m_SubStyle)
			{
				case OrganizationChartSubTemplates.VariablePersonsAtLevel	: 
					Description = "Organization Chart with variable count of persons at each level. Persons count, default shape and default text are controlled on a per level basis.";
					break;
				case OrganizationChartSubTemplates.SingleParentHorizontal	: 
					// The child count shown in the text comes from m_nCountOfNodes, so it matches
					// what the single-parent builders create.
					Description = "Organization Chart with a single superior and " + m_nCountOfNodes.ToString() + " horizontally ordered employees. Represents a small organization in which all employees are controlled by a single superior.";
					break;
				case OrganizationChartSubTemplates.SingleParentVertical	: 
					Description = "Organization Chart with a single superior and " + m_nCountOfNodes.ToString() + " vertically ordered employees. Represents a small organization in which all employees are controlled by a single superior.";
					break;
			}
			return Description;
		}
		/// <summary>
		/// Creates a template in a specified document.
		/// </summary>
		/// <param name="document">The document to contain the template.</param>
		public override void CreateTemplate(NDocument document)
		{
			// The chosen builder runs between StartUpdate and EndUpdate on the same document.
			StartUpdate(document);
			switch(m_SubStyle)
			{
				case OrganizationChartSubTemplates.VariablePersonsAtLevel	: CreateVariablePersonsAtLevelOrganizationChart(document); break;
				case OrganizationChartSubTemplates.SingleParentHorizontal	: CreateSingleParentHorizontalOrganizationChart(document); break;
				case OrganizationChartSubTemplates.SingleParentVertical	: CreateSingleParentVerticalOrganizationChart(document); break;
			}
			EndUpdate(document);
		}
		#endregion
	}
	#endregion
}
