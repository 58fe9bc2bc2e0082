/*
 * Positions diagram nodes as trees and then restyles their links. BuildLevelMap groups a tree's
 * nodes by depth, breadth first. CorrectYCoordinates places each depth as one row, and
 * CorrectXCoordinates works bottom up, packing each child subtree to the right of the siblings
 * placed before it and then aligning the parent over its children. All geometry passes through
 * m_LayoutContext, which maps between a layout space and model coordinates, and m_Spacing is
 * converted into that space for the length of each layout. The public Apply lays out every
 * connected region of the document, each of which must be a tree, or only the tree under the
 * selected root, inside one undo batch with screen refresh locked.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using ZenlaRen.Diagram;
using ZenlaRen.Geometry;

namespace ZenlaRen.Diagram.Format
{
	/// <summary>
	/// Implements trees layout engine algorithm.
	/// Input parameters: tree type, tree root node, spacing between tree nodes.
	/// </summary>
	public class NTreeLayout : NLayoutBase
	{
		/// <summary>
		/// Holds the orientation and the parent align, origin, size and min-coverage settings, and
		/// performs the transforms between layout space and model space; the properties below read
		/// and write it directly.
		/// </summary>
		private NLayoutContext m_LayoutContext;

		/// <summary>
		/// Link style chosen by the Orientation setter; it is applied to links only when
		/// m_LinkModifyMode is Auto.
		/// </summary>
		private LineLinkStyle m_LineStyle;

		internal TreeLayoutType m_TreeLayoutType;
		internal LinkModifyMode m_LinkModifyMode;
		/// <summary>
		/// Link style applied to links only when m_LinkModifyMode is Custom.
		/// </summary>
		internal LineLinkStyle m_CustomLineStyle;

		#region Constructor

		public NTreeLayout()
		{
			m_LayoutContext = new NLayoutContext();
			// Goes through the property rather than the field, so the MinCoverage preset is
			// written into the context before the other fields are set.
			this.TreeType = TreeLayoutType.MinCoverage;
			m_LineStyle = LineLinkStyle.Polyline;
			m_CustomLineStyle = LineLinkStyle.Polyline;
			m_LinkModifyMode = LinkModifyMode.Auto;
		}

		#endregion

		#region Tree Type Related Properties

		public TreeLayoutType TreeType
		{
			get
			{
				return m_TreeLayoutType;
			}
			set
			{
				m_TreeLayoutType = value;
				// Each listed preset writes all four context settings; any other value keeps the
				// previous settings and only changes m_TreeLayoutType.
				switch(m_TreeLayoutType)
				{
						
					case TreeLayoutType.Simple:
						m_LayoutContext.m_ParentAlign = ParentAlign.Center;
						m_LayoutContext.m_ParentOrigin = ParentOrigin.Center;
						m_LayoutContext.m_ParentSize = ParentSize.Default;
						m_LayoutContext.m_bIsMinCoverage = false;
						break;
					case TreeLayoutType.MinCoverage:
						m_LayoutContext.m_ParentAlign = ParentAlign.Center;
						m_LayoutContext.m_ParentOrigin = ParentOrigin.Center;
						m_LayoutContext.m_ParentSize = ParentSize.Default;
						m_LayoutContext.m_bIsMinCoverage = true;
						break;
					case TreeLayoutType.Containment:
						m_LayoutContext.m_ParentAlign = ParentAlign.Center;
						m_LayoutContext.m_ParentOrigin = ParentOrigin.Center;
						m_LayoutContext.m_ParentSize = ParentSize.ContainChildren;
						m_LayoutContext.m_bIsMinCoverage = false;
						break;
					case TreeLayoutType.Explorer:
						m_LayoutContext.m_ParentAlign = ParentAlign.Left;
						m_LayoutContext.m_ParentOrigin = ParentOrigin.Left;
						m_LayoutContext.m_ParentSize = ParentSize.Default;
						m_LayoutContext.m_bIsMinCoverage = false;
						break;
				}
				// Reassigning the current orientation reruns style selection, because the chosen
				// style depends on whether the type is Explorer.
				this.Orientation = m_LayoutContext.m_Orientation;
			}
		}

		public LayoutOrientation Orientation
		{
			get
			{
				return m_LayoutContext.m_Orientation;
			}
			set
			{
				m_LayoutContext.m_Orientation = value;
				#region Select Styles
				// Explorer gets right-angle links, HV for vertical orientations and VH for
				// horizontal ones; every other type gets Polyline in both branches. For example,
				// Explorer with LeftToRight gives VH.
				if( m_TreeLayoutType == TreeLayoutType.Explorer)
					switch (m_LayoutContext.m_Orientation)
					{
						case LayoutOrientation.TopToBottom:
						case LayoutOrientation.BottomToTop:
							m_LineStyle = LineLinkStyle.HV;
							break;
						case LayoutOrientation.LeftToRight:
						case LayoutOrientation.RightToLeft:
							m_LineStyle = LineLinkStyle.VH;
							break;
					}
				else
					switch (m_LayoutContext.m_Orientation)
					{
						case LayoutOrientation.TopToBottom:
						case LayoutOrientation.BottomToTop:
							m_LineStyle = LineLinkStyle.Polyline;
							break;
						case LayoutOrientation.LeftToRight:
						case LayoutOrientation.RightToLeft:
							m_LineStyle = LineLinkStyle.Polyline;
							break;
					}
				#endregion
			}
		}

		/// <summary>
		/// This and the next three properties override single settings of the TreeType preset;
		/// setting TreeType again overwrites them.
		/// </summary>
		public ParentOrigin ParentOrigin 
		{ 
			get
			{
				return m_LayoutContext.m_ParentOrigin;
			}
			set
			{
				m_LayoutContext.m_ParentOrigin = value;
			}
		}

		public ParentAlign ParentAlign 
		{ 
			get
			{
				return m_LayoutContext.m_ParentAlign;
			}
			set
			{
				m_LayoutContext.m_ParentAlign = value;
			}
		}

		public ParentSize ParentSize 
		{ 
			get
			{
				return m_LayoutContext.m_ParentSize;
			}
			set
			{
				m_LayoutContext.m_ParentSize = value;
			}
		}

		public bool IsWithMinCoverage 
		{ 
			get
			{
				return m_LayoutContext.m_bIsMinCoverage;
			}
			set
			{
				m_LayoutContext.m_bIsMinCoverage = value;
			}
		}

		public LinkModifyMode LinkModifyMode 
		{
			get
			{
				return m_LinkModifyMode;
			}
			set
			{
				m_LinkModifyMode = value;
			}
		}

		public LineLinkStyle CustomLinkStyle 
		{
			get
			{
				return m_CustomLineStyle;
			}
			set
			{
				m_CustomLineStyle = value;
			}

		}
		#endregion

		/// <summary>
		/// Corrects nodes Y-coordinates.
		/// </summary>
		/// <param name="levelMap">Nodes per level map.</param>
		/// <param name="arrMaxHeightOfLevel">Max element height in each level map.</param>
		/// <param name="totalHeight">Tree total height.</param>
		/// <returns></returns>
		private int CorrectYCoordinates(ArrayList levelMap, 
			ArrayList arrMaxHeightOfLevel, float totalHeight, float topHeight)
		{
			// The starting row position comes from the context. Rows then step forward for
			// left-to-right or top-to-bottom orientations and backward otherwise.
			float fRowY = m_LayoutContext.GetTransformHeight(topHeight, m_Spacing.Height, totalHeight);
			int nYStepModifier = m_LayoutContext.IsLeftToRightOrTopToButtom()? 1 : -1;

			for (int nLevel = 0; nLevel < levelMap.Count; nLevel++)
			{
				ArrayList arrLevelNodes = (ArrayList) levelMap[nLevel];
				float fMaxHeightOfLevel = (float)arrMaxHeightOfLevel[nLevel];

				// When stepping backward, the row moves before its nodes are placed so the row
				// still extends forward from fRowY. With heights 40 and 20, spacing 10 and start
				// S, the rows land at S-50 and S-80.
				if (nYStepModifier == -1)
					fRowY += nYStepModifier * (fMaxHeightOfLevel + m_Spacing.Height);

				foreach (NNode node in arrLevelNodes)
				{
					NGRectangle transformRect = m_LayoutContext.GetTransformRect(node.m_Bounds.m_Model);
					// Centers the node inside its row: a row 40 high and a node 20 high give an
					// offset of 10.
					float fRowDif = (fMaxHeightOfLevel - transformRect.RectF.Height) / 2;
					// Keeps the current X; the horizontal position is assigned afterwards by
					// CorrectXCoordinates.
					float fColX = node.m_Bounds.Model.X;
					float fColY = fRowY + fRowDif;

					PointF locationPoint = new PointF(fColX, fColY);
					node.SetLocation(locationPoint);
				}
				// When stepping forward, the row advances after placement. With heights 40 and 20,
				// spacing 10 and start 0, the rows land at 0 and 50.
				if (nYStepModifier == 1)
					fRowY += nYStepModifier * (fMaxHeightOfLevel + m_Spacing.Height);
			}

			// The level count is used by the caller to size the per-level offset arrays.
			return levelMap.Count;
		}

		/// <summary>
		/// Builds the level map.
		/// </summary>
		/// <param name="rootNode">Tree root node.</param>
		/// <param name="arrMaxHeightOfLevel">Max height of level out map.</param>
		/// <param name="totalHeight">Ouput total tree height.</param>
		/// <returns></returns>
		private ArrayList BuildLevelMap(NNode rootNode, 
			ref ArrayList arrMaxHeightOfLevel, ref float totalHeight)
		{
			ArrayList arrLevelMap = new ArrayList();
			ArrayList arrCurLevel = new ArrayList();
			ArrayList arrSubLevel = new ArrayList();

			arrCurLevel.Add(rootNode);
			// Starting at minus one spacing makes the total equal the sum of the row heights plus
			// the gaps between rows only. With heights 40 and 20 and spacing 10, the total is -10
			// + 50 + 30 = 70.
			totalHeight = - m_Spacing.Height;

			do
			{
				// arrSubLevel is reused, so it is emptied before collecting the next depth.
				arrSubLevel.Clear();
				float fMaxHeightOfLevel = 0;
				foreach (NNode node in arrCurLevel)
				{
					ArrayList arrChildren = node.GetChildNodes();
					arrSubLevel.AddRange(arrChildren);
					NGRectangle transformRect = m_LayoutContext.GetTransformRect(node.m_Bounds.m_Model);
					float fNodeHeight = transformRect.RectF.Height;
					fMaxHeightOfLevel = Math.Max(fMaxHeightOfLevel, fNodeHeight);
				}
				totalHeight += fMaxHeightOfLevel + m_Spacing.Height;
				arrMaxHeightOfLevel.Add(fMaxHeightOfLevel);

				// The list object itself is stored, so a new list is created below instead of
				// clearing this one, which would empty the stored level.
				arrLevelMap.Add(arrCurLevel);

				arrCurLevel = new ArrayList();
				arrCurLevel.AddRange(arrSubLevel);
			}
			while (arrSubLevel.Count != 0);

			// The loop ends after the first depth whose nodes have no children, so the last entry
			// is the deepest level. A node reachable twice would be listed twice; only trees reach
			// this point.
			return arrLevelMap;
		}

		/// <summary>
		/// Corrects nodes X-coordinates.
		/// </summary>
		/// <param name="rootNode">Tree root node.</param>
		/// <param name="nLevel">Tree root node level.</param>
		/// <param name="nTotalLevels">Tree total level count.</param>
		/// <param name="arrLevelOffsets">Tree total level offsets.</param>
		private void CorrectXCoordinates(NNode rootNode, int nLevel, int nTotalLevels, 
			ArrayList arrLevelOffsets)
		{
			// The node first goes to layout X 0 and keeps its layout Y from CorrectYCoordinates. A
			// leaf returns here, so every subtree is built up from zero.
			RectangleF rcBounds = m_LayoutContext.GetTransformRect(rootNode.m_Bounds.m_Model).RectF;
			PointF fNodePosition = m_LayoutContext.GetTransformPoint(
				new PointF(0, rcBounds.Y));
			rootNode.SetLocation(fNodePosition);

			ArrayList arrChildren = rootNode.GetChildNodes();
			if (arrChildren.Count == 0)
				return;

			// Right edges per level of the child subtrees placed so far under this node; every
			// node gets its own array.
			ArrayList arrCurrentOffsets = GetLevelOffsetMap(nTotalLevels);
			// first correct children coordinates
			foreach (NNode node in arrChildren)
			{
				// Each child subtree is laid out against empty offsets, then shifted right just
				// enough to clear its earlier siblings at every level they share.
				ArrayList arrChildOffsets = GetLevelOffsetMap(nTotalLevels);
				CorrectXCoordinates(node, nLevel + 1, nTotalLevels, arrChildOffsets);
				// move children subtrees by correct space
				// correct space is subtree width
				float fMaxOffsetOfNodeAndSuccessors = GetMaxOffsetFromCurrentOffsetLevels(node, nLevel + 1, arrCurrentOffsets);
				SizeF transformOffset = m_LayoutContext.GetTransformSize(
					new SizeF(fMaxOffsetOfNodeAndSuccessors, 0));

				node.TranslateWithSuccessors(transformOffset);
				UpdateLevelOffsets(node, nLevel + 1, arrCurrentOffsets);
			}

			// second correct current node coordinates relative to children
			float fMaxOffset = (float) arrLevelOffsets[nLevel];
			fNodePosition = m_LayoutContext.GetTransformPoint(((NNode)arrChildren[0]).m_Bounds.Model.Location);

			float fFirstChildRight = 0;
			float fChildrenWidth = 0;

			GetChildrenWidthAndOffset(arrChildren, ref fChildrenWidth, ref fFirstChildRight);

			// After this line the value also includes the left edge of the leftmost child.
			fMaxOffset += fFirstChildRight;
			float fChildrenOffset = 0;
			AlignParent(rootNode, rcBounds, fChildrenWidth, fMaxOffset, ref fChildrenOffset);

			// fChildrenOffset stays 0 unless the parent is wider than its children.
			SizeF transformChildrenOffset = new SizeF( - fChildrenOffset, 0);
			transformChildrenOffset = m_LayoutContext.GetTransformSize(transformChildrenOffset);
			rootNode.Translate(transformChildrenOffset);

			// Shifts the whole subtree clear of the caller's offsets. Removing one spacing cancels
			// the spacing that GetMaxOffsetFromCurrentOffsetLevels adds, and the initial X is then
			// added. For the top call, with a leftmost node at 0, spacing 10 and initial X 50, the
			// shift is 0 - 0 + 10 - 10 + 50 = 50.
			float fMaxSubTreeOffset = GetMaxOffsetFromCurrentOffsetLevels(rootNode, nLevel, arrLevelOffsets);
			transformChildrenOffset = m_LayoutContext.GetTransformSize(                                      
				new SizeF(fMaxSubTreeOffset - m_Spacing.Width + m_InitialPosition.X, 0));

			rootNode.TranslateWithSuccessors(transformChildrenOffset);
			UpdateLevelOffsets(rootNode, nLevel, arrLevelOffsets);
		}

		/// <summary>
		/// The arguments receive the span from the leftmost left edge to the rightmost right edge,
		/// and that leftmost left edge. With an empty list the results would come from the float
		/// limits, so callers pass only non-empty child lists.
		/// </summary>
		private void GetChildrenWidthAndOffset(ArrayList arrNodes, ref float fChildrenWidth, ref float fFirstChildLeft)
		{
			float minX = float.MaxValue;
			float maxX = float.MinValue;

			foreach (NNode node in arrNodes)
			{
				PointF nodeLocationPoint = m_LayoutContext.GetTransformPoint(node.m_Bounds.Model.Location);
				PointF nodeRbPoint = m_LayoutContext.GetTransformPoint(node.m_Bounds.m_Model.RightBottom);
				if (nodeLocationPoint.X < minX)
					minX = nodeLocationPoint.X;
				if (nodeRbPoint.X > maxX)
					maxX = nodeRbPoint.X;
			}
			fChildrenWidth = maxX - minX;
			fFirstChildLeft = minX;
		}

		private void AlignParent(NNode rootNode, RectangleF rcBounds, float fChildrenWidth, float fAccumOffset, 
			ref float fChildrenOffset)
		{
			PointF fNodePosition;

			// A parent wider than its children is placed at the accumulated offset, and the
			// context supplies a shift for the children. Otherwise the context computes the parent
			// position from the children's width.
			if (rcBounds.Width > fChildrenWidth)
			{
				PointF backPos = new PointF(fAccumOffset, rcBounds.Y);
				fNodePosition = m_LayoutContext.GetTransformPoint(backPos);
				rootNode.SetLocation(fNodePosition);
				fChildrenOffset = m_LayoutContext.CalculateTransformChildrenOffset(rcBounds.Width, fChildrenWidth);
			}
			else
			{
				float fNewAccumOffset = m_LayoutContext.CalculateTransformParentOffset(
						fAccumOffset, rcBounds.Width, 
						fChildrenWidth, m_Spacing);
				PointF backPos = new PointF(fNewAccumOffset, rcBounds.Y);
				fNodePosition = m_LayoutContext.GetTransformPoint(backPos);
				rootNode.SetLocation(fNodePosition);
			}
		}

		/// <summary>
		/// Raises each level's offset to the rightmost right edge that the subtree has at that
		/// level, walking the subtree breadth first from nStartLevel.
		/// </summary>
		private void UpdateLevelOffsets(NNode rootNode, int nStartLevel, 
			ArrayList arrLevelOffsets)
		{
			ArrayList arrCurLevel = new ArrayList();
			ArrayList arrSubLevel = new ArrayList();

			arrCurLevel.Add(rootNode);

			int nCurrentLevel = nStartLevel;
			while (arrCurLevel.Count != 0)
			{
				foreach (NNode node in arrCurLevel)
				{
					PointF backRightBottomPoint = m_LayoutContext.GetTransformPoint(node.m_Bounds.m_Model.RightBottom);
					float fNodeOffset = backRightBottomPoint.X; 
					if ((float)arrLevelOffsets[nCurrentLevel] < fNodeOffset)
						arrLevelOffsets[nCurrentLevel] = fNodeOffset;
					arrSubLevel.AddRange(node.GetChildNodes());
				}

				arrCurLevel.Clear();
				arrCurLevel.AddRange(arrSubLevel);
				arrSubLevel.Clear();
				nCurrentLevel++;

			}

			// Without min coverage, every level from nStartLevel takes the single largest edge, so
			// a later subtree cannot tuck under an earlier one. For example, [100, 250] becomes
			// [250, 250].
			if (!m_LayoutContext.m_bIsMinCoverage)
			{
				float fMax = 0;
				for (int i = nStartLevel; i < arrLevelOffsets.Count; i++)
					if (fMax < (float)arrLevelOffsets[i])
						fMax = (float)arrLevelOffsets[i];
				for (int i = nStartLevel; i < arrLevelOffsets.Count; i++)
					arrLevelOffsets[i] = fMax;
			}
		}

		/// <summary>
		/// Returns the rightward shift that makes every node of the subtree start at least one
		/// spacing past its level's offset. Level offset 120, node left 30 and spacing 10 need 100.
		/// The result starts at 0, so it is never negative.
		/// </summary>
		private float GetMaxOffsetFromCurrentOffsetLevels(NNode rootNode, 
			int nLevel, ArrayList arrLevelOffsets)
		{
			float fMaxOffset = 0;
			float fOffset;
			ArrayList arrCurLevel = new ArrayList();
			ArrayList arrSubLevel = new ArrayList();

			arrCurLevel.Add(rootNode);

			while (arrCurLevel.Count != 0)
			{
				foreach (NNode node in arrCurLevel)
				{
					PointF backLocationPos = m_LayoutContext.GetTransformPoint(node.m_Bounds.Model.Location);
					float fNodeOffset = backLocationPos.X; 
					fOffset = ((float)arrLevelOffsets[nLevel] - fNodeOffset + m_Spacing.Width);
					if (fMaxOffset < fOffset)
						fMaxOffset = fOffset;

					arrSubLevel.AddRange(node.GetChildNodes());
				}

				arrCurLevel.Clear();
				arrCurLevel.AddRange(arrSubLevel);
				arrSubLevel.Clear();
				nLevel++;
			}

			return fMaxOffset;
		}

		/// <summary>
		/// Calculates the roots children width.
		/// </summary>
		/// <param name="arrLevelOffsets">Offsets at each tree level.</param>
		/// <returns></returns>
		private float CalculateChildrenWidth(ArrayList arrLevelOffsets)
		{
			float fChildrenWidth = 0;
			for (int i = 0; i < arrLevelOffsets.Count; i++)
				if (fChildrenWidth < (float)arrLevelOffsets[i])
					fChildrenWidth = (float)arrLevelOffsets[i];

			return fChildrenWidth;
		}
		
		/// <summary>
		/// Gets the level offset map.
		/// </summary>
		/// <param name="nLevelCount">Total levels number.</param>
		private ArrayList GetLevelOffsetMap(int nLevelCount)
		{
			ArrayList arrOffsets = new ArrayList();
			for (int i = 0; i < nLevelCount; i++)
				arrOffsets.Add((float)0);

			return arrOffsets;
		}

		/// <summary>
		/// Corrects nodes width in selection by children selected width.
		/// </summary>
		/// <param name="levelMap">Nodes per level map.</param>
		private void CorrectNodesWidth(ArrayList levelMap)
		{
			// Works bottom up from the second-deepest level, so children are already widened
			// before a parent sums them.
			for (int nLevel = levelMap.Count - 2; nLevel >= 0; nLevel--)
			{
				ArrayList arrLevel = (ArrayList) levelMap[nLevel];
				foreach (NNode node in arrLevel)
				{
					// Starting at minus one spacing counts only the gaps between children.
					// Children 30 and 50 wide with spacing 10 give -10 + 40 + 60 = 90. A node
					// without children keeps its sentinel value and is skipped.
					float fChildrenWidth = - m_Spacing.Width;
					ArrayList arrChildren = node.GetChildNodes();
					foreach (NNode child in arrChildren)
					{
						NGRectangle transformRect = m_LayoutContext.GetTransformRect(child.m_Bounds.m_Model);
						fChildrenWidth += transformRect.RectF.Width + m_Spacing.Width;
					}
					if (fChildrenWidth != - m_Spacing.Width)
					{
						RectangleF overallRect = node.Bounds;
						// The summed layout width goes to the model Width for vertical
						// orientations and to the Height otherwise.
						if (m_LayoutContext.IsVertical())
							overallRect.Width = fChildrenWidth;
						else
							overallRect.Height = fChildrenWidth;
						node.Bounds = overallRect;
					}
				}
			}
		}

		#region connected graphs related

		/// <summary>
		/// Determines whether a specified connected region is a tree.
		/// </summary>
		/// <param name="arrNodes">Connected nodes to check as tree.</param>
		/// <returns>Tree root or null if a specified connected region is not a tree.</returns>
		private NNode IsRegionTree(ArrayList arrNodes)
		{
			// Returns the single node with no incoming links. It returns null when any node has
			// more than one incoming link, when two nodes have none, or when every node has
			// exactly one.
			NNode wouldBeRoot = null;

			foreach (NNode node in arrNodes)
			{
				int nodeParentCount = node.GetIncomingLinksCount();
				if (nodeParentCount > 1)
					return null;
				if (nodeParentCount == 0 && wouldBeRoot != null)
					return null;
				if (nodeParentCount == 1)
					continue;
				wouldBeRoot = node;
			}

			return wouldBeRoot;
		}

		/// <summary>
		/// Determines whether a specified node is root of a tree structure.
		/// </summary>
		/// <param name="root">Node that should be checked is root.</param>
		/// <returns>True if a node is root, otherwise false.</returns>
		private bool IsNodeRootOfTree(NNode root)
		{
			// Walks the descendants breadth first. It fails if the root is reached again or if any
			// descendant has more than one incoming link. The root's own incoming links are not
			// checked.
			ArrayList arrChildren = root.GetChildNodes();
			ArrayList arrSubLevel = new ArrayList();
			arrSubLevel.AddRange(arrChildren);

			while (arrSubLevel.Count != 0)
			{
				arrChildren.Clear();
				arrChildren.AddRange(arrSubLevel);
				arrSubLevel.Clear();

				foreach (NNode node in arrChildren)
				{
					int nodeParentCount = node.GetIncomingLinksCount();
					arrSubLevel.AddRange(node.GetChildNodes());
					if (arrSubLevel.Contains(root))
						return false;
					if (nodeParentCount > 1)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Gets the roots for the specified nodes.
		/// </summary>
		/// <param name="nodes">List of nodes.</param>
		/// <param name="regions">Output connected nodes.</param>
		/// <returns>Input nodes roots.</returns>
		private ArrayList GetRootNodes(ArrayList nodes, out ArrayList regions)
		{
			ArrayList arrRoots = new ArrayList();

			NGraphLogic gl = new NGraphLogic();
			// Roots are added in region order, so Apply can pair arrRoots[i] with regions[i]. A
			// single region that is not a tree makes the whole result null.
			regions = gl.GetConnectedRegions(nodes);

			foreach ( ArrayList region in regions )
			{
				NNode wouldBeRoot = IsRegionTree(region);
				if (wouldBeRoot == null)
					return null;

				arrRoots.Add(wouldBeRoot);
			}
			return arrRoots;
		}

		#endregion

		/// <summary>
		/// Organizes specified tree to a set of lines.
		/// </summary>
		/// <param name="node">Tree root node.</param>
		private void TreeLayoutByRootNode(NNode node)
		{

			// You have select tree root node to perform tree layout
			SizeF oldSpacing = m_Spacing;
			// The helpers read m_Spacing, so it is converted into layout space for the whole run
			// and restored at the end.
			m_Spacing = m_LayoutContext.GetTransformSize(m_Spacing);
			ArrayList arrMaxHeightOfLevel = new ArrayList();
			float totalHeight = 0;
			ArrayList levelMap = BuildLevelMap(node, ref arrMaxHeightOfLevel, ref totalHeight);

			// Contain-children mode widens the parents before any positioning, so the row and
			// column passes see the widened bounds.
			if (m_LayoutContext.m_ParentSize == ParentSize.ContainChildren)
				CorrectNodesWidth(levelMap);

			//correct Y-Coordinates
			int nLevelCount = CorrectYCoordinates(levelMap, arrMaxHeightOfLevel, totalHeight, m_InitialPosition.Y);

			// calculate each level element starting offset
			// parents have to be ajusted according to their successors offsets
			ArrayList arrCurrentOffsets = GetLevelOffsetMap(nLevelCount);
			CorrectXCoordinates(node, 0, nLevelCount, arrCurrentOffsets);

			m_Spacing = oldSpacing;
		}
		
		/// <summary>
		/// Organizes tree structures inside connected layout region.
		/// </summary>
		/// <param name="node">Tree structure roots.</param>
		/// <param name="connectedRegion">Connected region that contains tree structures.</param>
		/// <param name="origin">Origin coordinates.</param>
		/// <param name="maxHeight">Maximal height.</param>
		/// <returns>Tree structure width.</returns>
		private PointF TreeLayoutByRootNode(NNode node, ArrayList connectedRegion, PointF origin, ref float maxHeight)
		{
			// ArrangeRegion then places the laid-out region relative to origin and updates
			// maxHeight. The returned point becomes the origin for the next region in Apply.
			TreeLayoutByRootNode(node);

			return ArrangeRegion(connectedRegion, origin, ref maxHeight);
		}

		/// <summary>
		/// Applies tree layout to the selected tree root node.
		/// </summary>
		/// <param name="document">Document to get selection from.</param>
		private void TreeLayoutToSelection(NDocument document)
		{

			// Only the last selected node is used as the root; nothing is changed and no batch is
			// started when the checks below fail.
			NNode selectedRoot = (NNode) document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if (selectedRoot == null)
			{
				MessageBox.Show("You have to select a node first.", "No selected node", 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}						

			if (!IsNodeRootOfTree(selectedRoot))
			{
				MessageBox.Show("The selected node is not the root of a tree structure.", "Node is not tree root", 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// Combine the changes into a single batch that can be undone/redone together
			document.m_History.StartBatch(NDocumentHistory.s_sTreeLayout);				

			// Set node location after layout
			PointF backRectF = selectedRoot.m_Bounds.m_Model.RectF.Location;
			// The layout moves the tree to the initial position. The tree is then translated back
			// by the difference so the selected root keeps its previous location.
			TreeLayoutByRootNode(selectedRoot);
			PointF curRectF = selectedRoot.m_Bounds.m_Model.RectF.Location;
			float fTransformOffsetX = backRectF.X - curRectF.X;
			float fTransformOffsetY = backRectF.Y - curRectF.Y;
			SizeF transformOffset = new SizeF(fTransformOffsetX, fTransformOffsetY);
			selectedRoot.TranslateWithSuccessors(transformOffset);
			
			// Only links among the root's successors are restyled.
			ArrayList nodes = selectedRoot.GetSuccessors();
			NGraphLogic gl = new NGraphLogic();
			ArrayList links = gl.GetLinksFromNodes(nodes);
			NBatchLinkFormatter formatter = new NBatchLinkFormatter();

			// Select styles for links
			switch (m_LinkModifyMode)
			{
				case LinkModifyMode.Reroute:
					formatter.RerouteLinks(links);
					break;
				case LinkModifyMode.Auto:
					formatter.ChangeLinksStyles(links, m_LineStyle, true);
					break;
				case LinkModifyMode.Custom:
					formatter.ChangeLinksStyles(links, m_CustomLineStyle, true);
					break;
				case LinkModifyMode.None:
					break;
			}

			document.m_History.EndBatch();
		}

		/// <summary>
		/// Applies tree layout to specified nodes.
		/// </summary>
		/// <param name="nodes">List of diagram nodes.</param>
		/// <param name="origin">Origin point location.</param>
		internal override void Apply(ArrayList nodes, PointF origin)
		{
			// check if empty target
			if (nodes.Count == 0)
				return;

			#region Check validity of nodes

			ArrayList arrRegions;
			// Validation runs before the batch starts, so invalid input leaves no history entry.
			ArrayList arrRoots = this.GetRootNodes(nodes, out arrRegions);
			if (arrRoots == null)
			{
				MessageBox.Show("Each connected part of the graph must be a tree.", "All connected regions must be trees", 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			#endregion
		
			PointF fNodePosition = origin;

			// Get max height of all regions
			// Sum x offsets of regions
			float fMaxHeight = origin.Y;

			NNode aNode = (NNode) nodes[0];
			// The document is taken from the first node, which the empty check above guarantees
			// exists.
			NDocument document = aNode.m_Document;

			// Combine the changes into a single batch that can be undone/redone together
			document.m_History.StartBatch(NDocumentHistory.s_sTreeLayout);				

			for (int i = 0; i < arrRoots.Count; i++)
			{
				NNode node = (NNode) arrRoots[i];
				fNodePosition = this.TreeLayoutByRootNode(node, (ArrayList) arrRegions[i], fNodePosition, ref fMaxHeight);
			}
			NGraphLogic gl = new NGraphLogic();
			ArrayList links = gl.GetLinksFromNodes(nodes);
			NBatchLinkFormatter formatter = new NBatchLinkFormatter();

			// Select styles for links
			switch (m_LinkModifyMode)
			{
				case LinkModifyMode.Reroute:
					formatter.RerouteLinks(links);
					break;
				case LinkModifyMode.Auto:
					formatter.ChangeLinksStyles(links, m_LineStyle, true);
					break;
				case LinkModifyMode.Custom:
					formatter.ChangeLinksStyles(links, m_CustomLineStyle, true);
					break;
				case LinkModifyMode.None:
					break;
			}

			document.m_History.EndBatch();
		}

		/// <summary>
		/// Applies tree layout to corresponding target.
		/// </summary>
		/// <param name="document">Document to get select from.</param>
		/// <param name="target">Tree layout target.</param>
		public override void Apply(NDocument document, LayoutTarget target)
		{
			Cursor wasCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor; // switch to hourglass
			try
			{
			// Disable screen updating
			document.m_Manager.LockRefresh = true;

			// Stored for the base layout code before either target runs.
			m_DocumentSize = document.Bounds.Size;
			switch (target)
			{
				case LayoutTarget.Document:
					ArrayList arrObjs = document.GetObjects(VisualObjectMask.Node);
					// The whole document starts from the configured initial position rather than
					// from any existing location.
					Apply(arrObjs, m_InitialPosition);
					break;
				case LayoutTarget.Selection:
					TreeLayoutToSelection(document);
					break;
				default:
					break;
			}
			// Runs only after a successful layout; on an exception the catch clears the whole undo
			// history and shows the message instead.
			document.EnforceBoundsMode();
			}
			catch (Exception e)
			{
				// Remove all changes
				document.m_History.Clear();
				System.Windows.Forms.MessageBox.Show( e.Message );
			}
			finally
			{
			// Enable screen updating
			document.m_Manager.LockRefresh = false;
			Cursor.Current = wasCursor;
			}
		}
	}
}
