/*
 * Implements the diagram's align, resize, spacing and centering commands, each working on the
 * nodes currently selected in an NDocument. Most commands treat the last selected node as the
 * fixed reference: they read its model bounds, then move or resize every selected node through
 * SetLocation, SetSize, Bounds or Translate. Every command that changes nodes wraps those changes
 * between StartBatch and EndBatch on the document history, then calls EnforceBoundsMode. Spacing
 * commands copy the selection and sort it by X or Y with a comparer. They then walk outward from
 * the reference node, and the increase and decrease variants use gaps that
 * CalculateDistancesBetweenSortedNodes measures once, before anything moves.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using ZenlaRen.Geometry;
using ZenlaRen.Comparers;

namespace ZenlaRen.Diagram.Format
{
	//
	// Formats layout of node
	//
	public class NLayoutFormatter: NLayoutBase
	{
		// Ctor
		public NLayoutFormatter()
		{
		}

		/// <summary>
		/// Returns one SizeF per adjacent pair in sortedNodes, so n nodes give n-1 entries, and
		/// entry k is the gap between node k and node k+1. Width is the next node's left edge minus
		/// this node's right edge, and Height is the next node's top minus this node's bottom; a
		/// negative value means the two overlap on that axis. Example: a right edge at 100 and a
		/// next left edge at 110 give Width 10. Index 0 is read unconditionally, so the list must
		/// hold at least one node.
		/// </summary>
		private ArrayList CalculateDistancesBetweenSortedNodes(ArrayList sortedNodes)
		{
			ArrayList distances = new ArrayList();

			NNode secondNode, firstNode = (NNode)sortedNodes[0];

			for(int i=1; i<sortedNodes.Count; i++)
			{
				secondNode = (NNode)sortedNodes[i];
				float distX = secondNode.m_Bounds.Model.X - firstNode.m_Bounds.Model.Right;
				float distY = secondNode.m_Bounds.Model.Y - firstNode.m_Bounds.Model.Bottom;
				SizeF diff = new SizeF(distX, distY);
				distances.Add(diff);
				// Advance the pair so that each gap is measured between neighbours rather than
				// from the first node.
				firstNode = secondNode;
			}

			return distances;
		}

		//
		// Align to grid
		//
		public void AlignToGrid(NDocument document)
		{
			ArrayList selected = document.m_Selection.GetSelected(VisualObjectMask.Node);

			// The history batch carries this command's label and encloses all the per-node moves
			// below.
			document.m_History.StartBatch(NDocumentHistory.s_sAlignToGrid);
			NGrid grid = document.Grid;
			// Snap is forced on while points are snapped and restored afterwards, so the user's
			// own snap setting is unchanged when the command ends.
			bool saveSnap = grid.Snap;
			grid.Snap = true;

			foreach(NNode node in selected)
			{
				// Only the top-left corner is snapped and the size is kept, so right and bottom
				// edges can still fall off the grid.
				PointF modelPoint = node.m_Bounds.m_Model.LeftTop;
				modelPoint = grid.SnapModelPoint(modelPoint);
				node.SetLocation(modelPoint);
			}

			grid.Snap = saveSnap;
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Align lefts
		//
		public void AlignLefts(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			// The last selected node is the reference, and its position is read before any node
			// moves. Because it is also in the selection, it is set to its own X and stays in
			// place.
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);

			// With fewer than two nodes there is nothing to align against, so the command returns
			// before any history batch is opened.
			if(selectedNodes.Count < 2)
			{
				return;
			}

			float xPos = lastNode.m_Bounds.Model.X;

			document.m_History.StartBatch(NDocumentHistory.s_sAlignLefts);
			foreach(NNode node in selectedNodes)
			{
				float yPos = node.m_Bounds.Model.Y;
				PointF pointModel = new PointF(xPos, yPos);
				// Only X changes; each node keeps its own Y.
				node.SetLocation(pointModel);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Align rights
		//
		public void AlignRights(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);

			if(selectedNodes.Count < 2)
			{
				return;
			}

			// Each node is placed so that its right edge lands on the reference node's right edge.
			float xPosRight = lastNode.m_Bounds.Model.Right;

			document.m_History.StartBatch(NDocumentHistory.s_sAlignRights);
			foreach(NNode node in selectedNodes)
			{
				float yPos = node.m_Bounds.Model.Y;
				float nodeWidth = node.m_Bounds.Model.Width;
				// Left position is the target right edge minus the node's own width; for example,
				// a target of 300 and a width of 80 give X 220.
				PointF pointModel = new PointF(xPosRight - nodeWidth, yPos);
				node.SetLocation(pointModel);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Align tops
		//
		public void AlignTops(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);

			if(selectedNodes.Count < 2)
			{
				return;
			}

			// Each node keeps its X and takes the reference node's top.
			float yPos = lastNode.m_Bounds.Model.Y;

			document.m_History.StartBatch(NDocumentHistory.s_sAlignTops);
			foreach(NNode node in selectedNodes)
			{
				float xPos = node.m_Bounds.Model.X;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Align bottoms
		//
		public void AlignBottoms(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);

			if(selectedNodes.Count < 2)
			{
				return;
			}

			// Each node is placed so that its bottom edge lands on the reference node's bottom
			// edge.
			float yPosBottom = lastNode.m_Bounds.Model.Bottom;

			document.m_History.StartBatch(NDocumentHistory.s_sAlignBottoms);
			foreach(NNode node in selectedNodes)
			{
				float xPos = node.m_Bounds.Model.X;
				float nodeHeight = node.m_Bounds.Model.Height;
				// Top equals the target bottom minus the node's own height; for example, a bottom
				// of 200 and a height of 50 give Y 150.
				PointF pointModel = new PointF(xPos, yPosBottom - nodeHeight);
				node.SetLocation(pointModel);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Align centers
		//
		public void AlignCenters(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);

			if(selectedNodes.Count < 2)
			{
				return;
			}

			// The reference node's left edge and width define the common horizontal center.
			float modelX = lastNode.m_Bounds.Model.X;
			float modelWidth = lastNode.m_Bounds.Model.Width;

			document.m_History.StartBatch(NDocumentHistory.s_sAlignCenters);
			foreach(NNode node in selectedNodes)
			{
				float yPos = node.m_Bounds.Model.Y;
				float nodeWidth = node.m_Bounds.Model.Width;
				// Offset from the reference left edge that centers this node. Example: reference X
				// 50 and width 100 with a node width of 40 give an offset of 30, so X becomes 80
				// and both centers sit at 100. A wider node gets a negative offset.
				float xPos = (modelWidth - nodeWidth) / 2;
				PointF pointModel = new PointF(modelX + xPos, yPos);
				node.SetLocation(pointModel);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Align middles
		//
		public void AlignMiddles(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			float modelY = lastNode.m_Bounds.Model.Y;
			// The reference node's top and height define the common vertical middle.
			float modelHeight = lastNode.m_Bounds.Model.Height;

			document.m_History.StartBatch(NDocumentHistory.s_sAlignMiddles);
			foreach(NNode node in selectedNodes)
			{
				float xPos = node.m_Bounds.Model.X;
				float nodeHeight = node.m_Bounds.Model.Height;
				// Same centering rule as AlignCenters, applied vertically: reference Y 10 and
				// height 60 with a node height of 20 give Y 30.
				float yPos = (modelHeight - nodeHeight) / 2;
				PointF pointModel = new PointF(xPos, modelY + yPos);
				node.SetLocation(pointModel);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Size to grid
		//
		public void SizeToGrid(NDocument document)
		{
			// No count check here, so a single selected node is also snapped and resized.
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);

			document.m_History.StartBatch(NDocumentHistory.s_sSizeToGrid);
			NGrid grid = document.Grid;
			bool saveSnap = grid.Snap;
			grid.Snap = true;

			PointF pointTL, pointBR;
			foreach(NNode node in selectedNodes)
			{
				pointTL = node.m_Bounds.Model.Location;
				// Both corners are snapped independently, so both the position and the size follow
				// the grid.
				pointBR = node.m_Bounds.m_Model.RightBottom;

				// Align to grid
				pointTL = grid.SnapModelPoint(pointTL);
				pointBR = grid.SnapModelPoint(pointBR);

				// At least one grid cell wide/high
				if(pointBR.X - pointTL.X < grid.CellSize.Width)
				{
					// Snapping can collapse a small node to zero width; for example, with a cell
					// of 10, corners at 20 and 24 both snap to 20, so the right edge is pushed to
					// 30.
					pointBR.X = pointTL.X + grid.CellSize.Width;
				}
				if(pointBR.Y - pointTL.Y < grid.CellSize.Height)
				{
					pointBR.Y = pointTL.Y + grid.CellSize.Height;
				}

				// Bounds are rebuilt from the two corners and assigned in a single step instead of
				// through separate location and size calls.
				NGRectangle newBounds = new NGRectangle(pointTL, pointBR);
				node.Bounds = newBounds.RectF;
			}

			grid.Snap = saveSnap;
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}		

		//
		// Make same width
		//
		public void MakeSameWidth(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			// Width comes from the reference node, read before any resize.
			float newWidth = lastNode.m_Bounds.m_Model.RectF.Width;
			document.m_History.StartBatch(NDocumentHistory.s_sMakeSameWidth);
			foreach(NNode node in selectedNodes)
			{
				float nodeHeight = node.m_Bounds.m_Model.RectF.Height;
				SizeF newSize = new SizeF(newWidth, nodeHeight);
				// Each node keeps its own height and takes the shared width.
				node.SetSize(newSize);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Make same height
		//
		public void MakeSameHeight(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			float newHeight = lastNode.m_Bounds.m_Model.RectF.Height;
			document.m_History.StartBatch(NDocumentHistory.s_sMakeSameHeight);
			foreach(NNode node in selectedNodes)
			{
				// Each node keeps its own width and takes the shared height.
				float nodeWidth = node.m_Bounds.m_Model.RectF.Width;
				SizeF newSize = new SizeF(nodeWidth, newHeight);
				node.SetSize(newSize);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Make same size
		//
		public void MakeSameSize(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			// Get last node size
			float newHeight = lastNode.m_Bounds.m_Model.RectF.Height;
			float newWidth = lastNode.m_Bounds.m_Model.RectF.Width;
			SizeF newSize = new SizeF(newWidth, newHeight);

			// Resize
			document.m_History.StartBatch(NDocumentHistory.s_sMakeSameSize);
			foreach(NNode node in selectedNodes)
			{
				// Every selected node, the reference included, takes the reference node's width
				// and height.
				node.SetSize(newSize);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Make horizontal spacing equal
		//
		public void MakeHorizontalSpacingEqual(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			// At least three nodes are needed so that there is a middle node to redistribute; the
			// first and last nodes bound the range.
			if(selectedNodes.Count < 3)
			{
				return;
			}

			ArrayList sortedNodes = new ArrayList();
			sortedNodes.AddRange(selectedNodes);
			NComparerShapesXPosition sortComparer = new NComparerShapesXPosition();
			// The selection is sorted by X on a copy, so the selection list itself keeps its own
			// order.
			sortedNodes.Sort(sortComparer);

			NNode firstNode = (NNode)sortedNodes[0];
			NNode lastNode = (NNode)sortedNodes[sortedNodes.Count-1];

			// space between nodes
			float fullDist = lastNode.m_Bounds.Model.X - firstNode.m_Bounds.Model.Right;
			float intermedWidth = 0.0f;
			for(int i=1; i<sortedNodes.Count-1; i++)
			{
				NNode node = (NNode)sortedNodes[i];
				intermedWidth += node.m_Bounds.Model.Width;
			}

			float dist = 0.0f;
			// Example: with first right at 100, last left at 300 and middle widths 40 and 60,
			// fullDist is 200 and intermedWidth is 100. The 100 left over is split over 3 gaps,
			// about 33.3 each. If the middle nodes do not fit, dist stays 0 and the nodes are
			// placed edge to edge.
			if(fullDist > intermedWidth)
			{
				int distillances = sortedNodes.Count-1;
				dist = (fullDist - intermedWidth) / distillances;
			}

			NNode prevNode = firstNode;
			document.m_History.StartBatch(NDocumentHistory.s_sHorizontalSpacingEqual);
			for(int i=1; i<sortedNodes.Count; i++)
			{
				NNode node = (NNode)sortedNodes[i];

				float yPos = node.m_Bounds.Model.Y;
				// Each node is placed after the previous node's right edge, read after that node
				// moved, so the gaps chain from the first node. The last node also moves, landing
				// near its old X when the middle nodes fit.
				float xPos = prevNode.m_Bounds.Model.Right + dist;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevNode = node;
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Increase horizontal spacing
		//
		public void IncreaseHorizontalSpacing(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			ArrayList sortedNodes = new ArrayList();
			sortedNodes.AddRange(selectedNodes);
			NComparerShapesXPosition sortComparer = new NComparerShapesXPosition();
			sortedNodes.Sort(sortComparer);

			// margin
			float margin;
			// The step per gap is one grid cell when snapping is on and 1 model unit otherwise.
			if(document.Grid.Snap)
			{
				margin = document.Grid.CellSize.Width;
			}
			else
			{
				margin = 1.0f;
			}

			// Index of the last selected
			int selectedIndex = sortedNodes.IndexOf(lastNode);

			// Distances between nodes
			ArrayList distances = CalculateDistancesBetweenSortedNodes(sortedNodes);

			float prevLastX = lastNode.m_Bounds.Model.Right;
			document.m_History.StartBatch(NDocumentHistory.s_sIncreaseHorizontalSpacing);
			// Nodes to the right of the reference use distances[i-1], the gap just before node i
			// in sorted order.
			for(int i=selectedIndex+1; i<sortedNodes.Count; i++)
			{
				NNode node = (NNode)sortedNodes[i];
				SizeF prevDist = (SizeF)distances[i-1];
				float distWidth = prevDist.Width;

				// Example: reference right 100, original gap 10 and margin 1 give X 111. prevLastX
				// then takes this node's right edge after the move, so shifts build up along the
				// row.
				float xPosLT = prevLastX + margin + distWidth;
				float yPos = node.m_Bounds.Model.Y;
				PointF pointModel = new PointF(xPosLT, yPos);
				node.SetLocation(pointModel);
				prevLastX = node.m_Bounds.Model.Right;
			}

			// Nodes to the left are laid out right to left from the reference node's left edge,
			// and each uses distances[i], the gap just after it.
			prevLastX = lastNode.m_Bounds.Model.X;
			for(int i=selectedIndex-1; i>=0; i--)
			{
				NNode node = (NNode)sortedNodes[i];
				SizeF prevDist = (SizeF)distances[i];
				float distWidth = prevDist.Width;

				// Left edge is the right-hand neighbour's left minus this node's width, the margin
				// and the original gap; for example, 200 - 40 - 1 - 10 gives 149.
				float xPos = prevLastX - node.m_Bounds.Model.Width - margin - distWidth;
				float yPos = node.m_Bounds.Model.Y;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastX = node.m_Bounds.Model.X;
			}

			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Decrease horizontal spacing
		//
		public void DecreaseHorizontalSpacing(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			ArrayList sortedNodes = new ArrayList();
			sortedNodes.AddRange(selectedNodes);
			NComparerShapesXPosition sortComparer = new NComparerShapesXPosition();
			sortedNodes.Sort(sortComparer);

			// margin
			float margin;
			if(document.Grid.Snap)
			{
				margin = document.Grid.CellSize.Width;
			}
			else
			{
				margin = 1.0f;
			}

			// Index of the last selected
			int selectedIndex = sortedNodes.IndexOf(lastNode);

			// Distances between nodes
			ArrayList distances = CalculateDistancesBetweenSortedNodes(sortedNodes);

			float prevLastX = lastNode.m_Bounds.Model.Right;
			document.m_History.StartBatch(NDocumentHistory.s_sDecreaseHorizontalSpacing);
			for(int i=selectedIndex+1; i<sortedNodes.Count; i++)
			{
				NNode node = (NNode)sortedNodes[i];
				SizeF prevDist = (SizeF)distances[i-1];
				float distWidth = prevDist.Width;

				// Mirror of the increase step: each gap shrinks by the margin, for example 100 - 1
				// + 10 gives 109.
				float xPos = prevLastX - margin + distWidth;
				// The clamp keeps nodes to the right of the reference from being placed left of
				// the reference node's left edge once gaps turn negative.
				xPos = Math.Max(lastNode.m_Bounds.Model.X, xPos);
				float yPos = node.m_Bounds.Model.Y;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastX = node.m_Bounds.Model.Right;
			}

			prevLastX = lastNode.m_Bounds.Model.X;
			for(int i=selectedIndex-1; i>=0; i--)
			{
				NNode node = (NNode)sortedNodes[i];
				SizeF prevDist = (SizeF)distances[i];
				float distWidth = prevDist.Width;

				// Left-side counterpart: right-hand neighbour's left minus width, plus margin,
				// minus gap.
				float xPos = prevLastX - node.m_Bounds.Model.Width + margin - distWidth;
				// The clamp keeps nodes to the left of the reference from being placed right of
				// the reference node's left edge.
				xPos = Math.Min(lastNode.m_Bounds.Model.X, xPos);
				float yPos = node.m_Bounds.Model.Y;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastX = node.m_Bounds.Model.X;
			}

			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Remove horizontal spacing
		//
		public void RemoveHorizontalSpacing(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			ArrayList sortedNodes = new ArrayList();
			sortedNodes.AddRange(selectedNodes);
			NComparerShapesXPosition sortComparer = new NComparerShapesXPosition();
			sortedNodes.Sort(sortComparer);

			// Index of the last selected
			int selectedIndex = sortedNodes.IndexOf(lastNode);

			// No margin or stored gaps are used here: each node to the right starts exactly at its
			// left neighbour's right edge, so the nodes abut.
			float prevLastX = lastNode.m_Bounds.Model.Right;
			document.m_History.StartBatch(NDocumentHistory.s_sRemoveHorizontalSpacing);
			for(int i=selectedIndex+1; i<sortedNodes.Count; i++)
			{
				NNode node = (NNode)sortedNodes[i];
				float xPos = prevLastX;
				float yPos = node.m_Bounds.Model.Y;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastX = node.m_Bounds.Model.Right;
			}

			prevLastX = lastNode.m_Bounds.Model.X;
			for(int i=selectedIndex-1; i>=0; i--)
			{
				NNode node = (NNode)sortedNodes[i];
				// To the left, each node's right edge is placed on its right-hand neighbour's left
				// edge.
				float xPos = prevLastX - node.m_Bounds.Model.Width;
				float yPos = node.m_Bounds.Model.Y;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastX = node.m_Bounds.Model.X;
			}

			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Make vertical spacing equal
		//
		public void MakeVerticalSpacingEqual(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			// Vertical counterpart of MakeHorizontalSpacingEqual: the nodes are sorted by Y, and
			// tops, bottoms and heights are used in place of lefts, rights and widths.
			if(selectedNodes.Count < 3)
			{
				return;
			}

			ArrayList sortedNodes = new ArrayList();
			sortedNodes.AddRange(selectedNodes);
			NComparerShapesYPosition sortComparer = new NComparerShapesYPosition();
			sortedNodes.Sort(sortComparer);

			NNode firstNode = (NNode)sortedNodes[0];
			NNode lastNode = (NNode)sortedNodes[sortedNodes.Count-1];

			// space between nodes
			float fullDist = lastNode.m_Bounds.Model.Y - firstNode.m_Bounds.Model.Bottom;
			float intermedWidth = 0.0f;
			for(int i=1; i<sortedNodes.Count-1; i++)
			{
				NNode node = (NNode)sortedNodes[i];
				intermedWidth += node.m_Bounds.Model.Height;
			}

			float dist = 0.0f;
			// Heights are summed into intermedWidth here; if the middle nodes do not fit in the
			// span, dist stays 0 and the nodes stack edge to edge.
			if(fullDist > intermedWidth)
			{
				int distillances = sortedNodes.Count-1;
				dist = (fullDist - intermedWidth) / distillances;
			}

			NNode prevNode = firstNode;
			document.m_History.StartBatch(NDocumentHistory.s_sVerticalSpacingEqual);
			for(int i=1; i<sortedNodes.Count; i++)
			{
				NNode node = (NNode)sortedNodes[i];

				float xPos = node.m_Bounds.Model.X;
				float yPos = prevNode.m_Bounds.Model.Bottom + dist;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevNode = node;
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Increase vertical spacing
		//
		public void IncreaseVerticalSpacing(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			ArrayList sortedNodes = new ArrayList();
			sortedNodes.AddRange(selectedNodes);
			NComparerShapesYPosition sortComparer = new NComparerShapesYPosition();
			sortedNodes.Sort(sortComparer);

			// margin
			float margin;
			// The vertical step is one grid cell height when snapping is on and 1 model unit
			// otherwise.
			if(document.Grid.Snap)
			{
				margin = document.Grid.CellSize.Height;
			}
			else
			{
				margin = 1.0f;
			}

			// Index of the last selected
			int selectedIndex = sortedNodes.IndexOf(lastNode);

			// Distances between nodes
			ArrayList distances = CalculateDistancesBetweenSortedNodes(sortedNodes);

			float prevLastY = lastNode.m_Bounds.Model.Bottom;
			document.m_History.StartBatch(NDocumentHistory.s_sIncreaseVerticalSpacing);
			for(int i=selectedIndex+1; i<sortedNodes.Count; i++)
			{
				NNode node = (NNode)sortedNodes[i];
				// Height of the stored gap is used here because the nodes are sorted by Y;
				// distances[i-1] is the gap above node i.
				SizeF prevDist = (SizeF)distances[i-1];
				float distHeight = prevDist.Height;

				float yPosLT = prevLastY + margin + distHeight;
				float xPos = node.m_Bounds.Model.X;
				PointF pointModel = new PointF(xPos, yPosLT);
				node.SetLocation(pointModel);
				prevLastY = node.m_Bounds.Model.Bottom;
			}

			prevLastY = lastNode.m_Bounds.Model.Y;
			for(int i=selectedIndex-1; i>=0; i--)
			{
				NNode node = (NNode)sortedNodes[i];
				// Above the reference, distances[i] is the gap below node i.
				SizeF prevDist = (SizeF)distances[i];
				float distHeight = prevDist.Height;

				float yPos = prevLastY - node.m_Bounds.Model.Height - margin - distHeight;
				float xPos = node.m_Bounds.Model.X;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastY = node.m_Bounds.Model.Y;
			}

			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Decrease vertical spacing
		//
		public void DecreaseVerticalSpacing(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			ArrayList sortedNodes = new ArrayList();
			sortedNodes.AddRange(selectedNodes);
			NComparerShapesYPosition sortComparer = new NComparerShapesYPosition();
			sortedNodes.Sort(sortComparer);

			// margin
			float margin;
			if(document.Grid.Snap)
			{
				margin = document.Grid.CellSize.Height;
			}
			else
			{
				margin = 1.0f;
			}

			// Index of the last selected
			int selectedIndex = sortedNodes.IndexOf(lastNode);

			// Distances between nodes
			ArrayList distances = CalculateDistancesBetweenSortedNodes(sortedNodes);

			float prevLastY = lastNode.m_Bounds.Model.Bottom;
			document.m_History.StartBatch(NDocumentHistory.s_sDecreaseVerticalSpacing);
			for(int i=selectedIndex+1; i<sortedNodes.Count; i++)
			{
				NNode node = (NNode)sortedNodes[i];
				SizeF prevDist = (SizeF)distances[i-1];
				float distHeight = prevDist.Height;

				float yPos = prevLastY - margin + distHeight;
				// Nodes below the reference are never placed above the reference node's top.
				yPos = Math.Max(lastNode.m_Bounds.Model.Y, yPos);
				float xPos = node.m_Bounds.Model.X;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastY = node.m_Bounds.Model.Bottom;
			}

			prevLastY = lastNode.m_Bounds.Model.Y;
			for(int i=selectedIndex-1; i>=0; i--)
			{
				NNode node = (NNode)sortedNodes[i];
				SizeF prevDist = (SizeF)distances[i];
				float distHeight = prevDist.Height;

				float yPos = prevLastY - node.m_Bounds.Model.Height + margin - distHeight;
				// Nodes above the reference are never placed below the reference node's top.
				yPos = Math.Min(lastNode.m_Bounds.Model.Y, yPos);
				float xPos = node.m_Bounds.Model.X;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastY = node.m_Bounds.Model.Y;
			}

			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Remove vertical spacing
		//
		public void RemoveVerticalSpacing(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);
			NNode lastNode = (NNode)document.m_Selection.GetLastSelected(VisualObjectMask.Node);
			if(selectedNodes.Count < 2)
			{
				return;
			}

			ArrayList sortedNodes = new ArrayList();
			sortedNodes.AddRange(selectedNodes);
			NComparerShapesYPosition sortComparer = new NComparerShapesYPosition();
			sortedNodes.Sort(sortComparer);

			// Index of the last selected
			int selectedIndex = sortedNodes.IndexOf(lastNode);

			float prevLastY = lastNode.m_Bounds.Model.Bottom;
			document.m_History.StartBatch(NDocumentHistory.s_sRemoveVerticalSpacing);
			for(int i=selectedIndex+1; i<sortedNodes.Count; i++)
			{
				NNode node = (NNode)sortedNodes[i];
				// Each node below the reference starts at the bottom of the node above it, so the
				// nodes stack with no gaps.
				float yPos = prevLastY;
				float xPos = node.m_Bounds.Model.X;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastY = node.m_Bounds.Model.Bottom;
			}

			prevLastY = lastNode.m_Bounds.Model.Y;
			for(int i=selectedIndex-1; i>=0; i--)
			{
				NNode node = (NNode)sortedNodes[i];
				// Each node above the reference ends where the node below it begins.
				float yPos = prevLastY - node.m_Bounds.Model.Height;
				float xPos = node.m_Bounds.Model.X;
				PointF pointModel = new PointF(xPos, yPos);
				node.SetLocation(pointModel);
				prevLastY = node.m_Bounds.Model.Y;
			}

			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Center horizontally
		//
		public void CenterHorizontally(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);

			// Centering uses the document's bounds width and moves the selection as one block, so
			// the nodes keep their positions relative to each other.
			float documentWidth = document.Bounds.Width;
			document.m_History.StartBatch(NDocumentHistory.s_sCenterHorizontally);
			NGRectangle rectSelection = GetNodesBounds(selectedNodes);
			SizeF sizeTranslate = new SizeF();
			// Example: document width 1000 and a selection 200 wide at X 100 give a target X of
			// 400, so every node is translated by 300. Height stays 0, so there is no vertical
			// move.
			float documentHorCenter = (documentWidth - rectSelection.RectF.Width)/2;
			sizeTranslate.Width = documentHorCenter - rectSelection.RectF.X;
			foreach(NNode node in selectedNodes)
			{
				node.Translate(sizeTranslate);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}

		//
		// Center vertically
		//
		public void CenterVertically(NDocument document)
		{
			ArrayList selectedNodes = document.m_Selection.GetSelected(VisualObjectMask.Node);

			float documentHeight = document.Bounds.Height;
			document.m_History.StartBatch(NDocumentHistory.s_sCenterVertically);
			NGRectangle rectSelection = GetNodesBounds(selectedNodes);
			SizeF sizeTranslate = new SizeF();
			float documentVerCenter = (documentHeight - rectSelection.RectF.Height)/2;
			// Same rule on the vertical axis; Width stays 0, so nodes move only up or down.
			sizeTranslate.Height = documentVerCenter - rectSelection.RectF.Y;
			foreach(NNode node in selectedNodes)
			{
				node.Translate(sizeTranslate);
			}
			document.m_History.EndBatch();
			document.EnforceBoundsMode();
		}
	}
}
