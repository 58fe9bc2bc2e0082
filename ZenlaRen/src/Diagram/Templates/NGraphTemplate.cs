using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using ZenlaRen.Diagram.Format;

namespace ZenlaRen.Diagram.Templates
{
	/// <summary>This class represents the data structure that holds the properties of a <SEE cref="GraphSubTemplates">subtype</SEE> of a <CODE>NGraphTemplate</CODE> object.</summary>
	/// <remarks>This is a helper class that is used for the serialization operation.</remarks>
	public class NGraphTemplate : ZenlaRenTemplateBase
	{
		//////////////////////////////////////////
		#region Declarations

		/// <summary>The type of a graph.</summary>
		internal GraphSubTemplates m_SubStyle;

		/// <summary>The number of all nodes in a circular graph.</summary>
		internal int m_nNodeCount;

		/// <summary>The radius of the circle in a circular graph.</summary>
		internal float m_fRadius;

		/// <summary>The number of columns in a rectangular grid graph</summary>
		internal int m_nColumns;

		/// <summary>The number of rows in a rectangular grid graph.</summary>
		internal int m_nRows;

		/// <summary>The number of levels in a triangular grid graph.</summary>
		internal int m_nLevels;

		/// <summary>If this values is <CODE>true</CODE>, all shapes in a rectangular grid are connected with links.</summary>
		internal bool m_bRectConnected;

		/// <summary>If this value is true, all shapes in a triangular grid are connected with links.</summary>
		internal bool m_bTriangleConnected;

		#endregion Declarations

		//////////////////////////////////////////
		#region Constructors

		/// <summary>Initializes a new instance of the <CODE>NGraphTemplate</CODE> class.</summary>
		public NGraphTemplate ()
		{
			// Defaults: a six-node ring of radius 50, a 5 by 4 grid and a five-level triangle,
			// both grids linked. Each value passes the range checks of its property setter.
			m_SubStyle = GraphSubTemplates.Circle;
			m_nNodeCount = 6;
			m_nColumns = 5;
			m_nRows = 4;
			m_nLevels = 5;
			m_fRadius = 50;
			m_bRectConnected = true;
			m_bTriangleConnected = true;
		}

		#endregion Constructors

		//////////////////////////////////////////
		#region Properties

		/// <summary>Gets and sets the value of the SubTemplateIndex property.</summary>
		internal override int SubTemplateIndex
		{
			get { return m_nSubTemplateIndex; }
			set
			{
				m_nSubTemplateIndex = value;
				// The int is cast to GraphSubTemplates unchecked, so an index outside the enum
				// leaves m_SubStyle matching no case in Update, CreateTemplate or GetDescription.
				m_SubStyle = (GraphSubTemplates)value;
			}
		}

		/// <summary>Gets or sets the subtemplate of this template</summary>
		public GraphSubTemplates SubTemplate
		{
			get { return m_SubStyle; }
			set
			{
				m_SubStyle = value;
				// Keeps the index and the enum in step, so SubTemplateIndex and SubTemplate always
				// report the same subtype whichever one was set last.
				m_nSubTemplateIndex = (int)value;
			}
		}

		/// <summary>Gets or sets the value of the m_nNodeCount variable. This is the total number of all nodes.</summary>
		public int NodesOnTheCircumference
		{
			get { return m_nNodeCount; }
			set
			{
				// A ring needs at least three nodes. With fewer, the closing link would join the
				// first and last nodes a second time or link a node to itself.
				if (value < 3)
					throw new ArgumentOutOfRangeException("The value must be > 2.");

				m_nNodeCount = value;
			}
		}

		/// <summary>Gets or sets the radius of the circle in a circular graph.
		/// The value must be > 0.</summary>
		public float Radius
		{
			get { return m_fRadius; }
			set
			{
				if (value <= 0.0f)
					throw new ArgumentOutOfRangeException("The value must be > 0.");

				m_fRadius = value;
			}
		}

		/// <summary>Gets or sets the number of colomns in a rectangular grid graph.
		/// The value must be > 0.</summary>
		public int Columns
		{
			get { return m_nColumns; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("The value must be > 0.");

				m_nColumns = value;
			}
		}

		/// <summary>Gets or sets the number of rows in a rectangular grid graph.
		/// The value must be > 0.</summary>
		public int Rows
		{
			get { return m_nRows; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("The value must be > 0.");

				m_nRows = value;
			}
		}

		/// <summary>Gets or sets the number of levels in a triangular grid graph.
		/// The value must be positive.</summary>
		public int Levels
		{
			get { return m_nLevels; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("The value must be > 0.");

				m_nLevels = value;
			}
		}

		#endregion Properties

		//////////////////////////////////////////
		#region Methods

		/// <summary>Creates a circular graph with the <CODE>this.NodesOnTheCircumference</CODE> nodes on the circumference.
		/// Returns an <CODE>ArrayList</CODE> containing the newly created NNode objects.</summary>
		private ArrayList CreateInitialCircleDiagram (NDocument document, int count)
		{
			ArrayList graphShapes = new ArrayList ();
			float turn;
			// Angular step in degrees between neighbours. For example, six nodes give 60 degrees,
			// placing the nodes at 0, 60, 120 and so on up to 300.
			float angle = 360.0f / count;

			for (int i = 0; i < count; i++)
			{
				turn = i * angle;
				// Math.Cos and Math.Sin take radians, so the angle is converted first. For
				// example, 60 degrees becomes about 1.047 radians.
				turn *= (float)(Math.PI / 180.0);
				float x = m_fRadius * (float)Math.Cos (turn);
				float y = m_fRadius * (float)Math.Sin (turn);

				PointF ptLocation = new PointF (x, y);
				// The computed point becomes the top-left corner of the node's bounds rather than
				// its centre, so the ring of nodes sits offset toward positive x and y.
				RectangleF newBounds = new RectangleF (ptLocation, m_NodeSize);
				NNode newShape = document.Nodes.AddShape (newBounds);
				graphShapes.Add (newShape);
			}

			return graphShapes;
		}

		/// <summary>Creates a circular graph with the <CODE>this.NodesOnTheCircumference</CODE> nodes on the circumference.</summary>
		private void CreateCircle (NDocument document)
		{
			ArrayList graphShapes = CreateInitialCircleDiagram (document, m_nNodeCount);
			NNode prev;
			NNode next;
			NLink link;
			// Reads index 0 without a check, which holds because the NodesOnTheCircumference
			// setter keeps the count at three or more.
			NNode first = prev = (NNode) graphShapes[0];

			// Connect the shapes with links
			for (int i = 1; i < graphShapes.Count; i++)
			{
				next = (NNode) graphShapes[i];
				link = document.Links.AddLine (LineLinkStyle.Polyline, prev, next);

				if (m_bSelectAll == true)
					document.m_Selection.Select (link, true);

				prev = next;
			}

			// Closes the ring by linking the last node back to the first. With six nodes this
			// makes six links.
			link = document.Links.AddLine (LineLinkStyle.Polyline, first, prev);

			if (m_bSelectAll == true)
				document.m_Selection.Select (link, true);

			ZenlaRen.Diagram.Format.NForceDirectedBase format = new ZenlaRen.Diagram.Format.NForceDirectedBase ();
			// ArrangeRegion takes y by reference and may move it; the local copy keeps
			// m_InitialPosition from changing.
			float y = m_InitialPosition.Y;
			format.m_InitialPosition = m_InitialPosition;
			format.m_DocumentSize = document.m_Bounds.Size;
			// The computed ring only seeds the positions. The force-directed arrangement then
			// moves the nodes, starting from m_InitialPosition.
			format.ArrangeRegion (graphShapes, m_InitialPosition, ref y);

			if (m_bSelectAll == true)
				document.m_Selection.SelectVisualObjects (graphShapes);
		}


		/// <summary>Creates a circular graph with the <CODE>this.NodesOnTheCircumference</CODE> nodes on the circumference
		/// and a central node that is connected to all other nodes.</summary>
		private void CreateCircleWithCenter (NDocument document)
		{
			ArrayList graphShapes = CreateInitialCircleDiagram (document, m_nNodeCount);
			NNode prev;
			NNode next;
			NLink link;
			NNode first = prev = (NNode) graphShapes[0];

			// Connect the shapes with links
			for (int i = 1; i < graphShapes.Count; i++)
			{
				next = (NNode) graphShapes[i];
				link = document.Links.AddLine (LineLinkStyle.Polyline, prev, next);

				if (m_bSelectAll == true)
					document.m_Selection.Select (link, true);

				prev = next;
			}

			link = document.Links.AddLine (LineLinkStyle.Polyline, first, prev);

			if (m_bSelectAll == true)
				document.m_Selection.Select (link, true);

			// Create the "central" shape
			PointF ptLocation = new PointF (0, 0);
			RectangleF newBounds = new RectangleF (ptLocation, m_NodeSize);
			// The hub is placed at the origin, the centre of the ring, and is added after the ring
			// links. This way the ring loop never touches it.
			NNode centerShape = document.Nodes.AddShape (newBounds);

			// Connect all the shapes to the "central" shape
			foreach (NNode shape in graphShapes)
			{
				link = document.Links.AddLine (LineLinkStyle.Polyline, centerShape, shape);

				if (m_bSelectAll == true)
					document.m_Selection.Select (link, true);
			}

			// The hub joins the list only after the spoke loop; adding it earlier would make the
			// loop link the hub to itself.
			graphShapes.Add (centerShape);

			if (m_bSelectAll == true)
				document.m_Selection.SelectVisualObjects (graphShapes);

			// Format the nodes so that they don't cross each other
			{
				ZenlaRen.Diagram.Format.NForceDirectedBase format = new ZenlaRen.Diagram.Format.NForceDirectedBase ();
				float y = m_InitialPosition.Y;
				format.m_InitialPosition = m_InitialPosition;
				format.m_DocumentSize = document.m_Bounds.Size;
				format.ArrangeRegion (graphShapes, m_InitialPosition, ref y);
			}
		}


		/// <summary>Creates a circular graph with the <CODE>this.NodesOnTheCircumference</CODE> nodes on the circumference
		/// and connects each node with all others.</summary>
		private void CreateCompleteGraph (NDocument document)
		{
			ArrayList graphShapes = CreateInitialCircleDiagram (document, m_nNodeCount);

			int Count = graphShapes.Count;
			NNode shape1;
			NNode shape2;
			NLink link;

			// The j > i loop links each unordered pair once, giving n(n-1)/2 links. For example,
			// six nodes give 15 links.
			for (int i = 0; i < Count - 1; i++)
			{
				shape1 = (NNode) graphShapes[i];

				for (int j = i + 1; j < Count; j++)
				{
					shape2 = (NNode) graphShapes[j];

					link = document.Links.AddLine (LineLinkStyle.Polyline, shape1, shape2);

					if (m_bSelectAll == true)
						document.m_Selection.Select (link, true);
				}
			}

			ZenlaRen.Diagram.Format.NForceDirectedBase format = new ZenlaRen.Diagram.Format.NForceDirectedBase ();
			float y = m_InitialPosition.Y;
			format.m_InitialPosition = m_InitialPosition;
			format.m_DocumentSize = document.m_Bounds.Size;
			format.ArrangeRegion (graphShapes, m_InitialPosition, ref y);

			if (m_bSelectAll == true)
				document.m_Selection.SelectVisualObjects (graphShapes);
		}


		/// <summary>Creates n rectangular grid with m columns and p rows.</summary>
		private void CreateRectangularGrid (NDocument document)
		{
			PointF ptLocation = m_InitialPosition;
			RectangleF newBounds = new RectangleF (ptLocation, m_NodeSize);
			ArrayList previousColumn = new ArrayList ();
			ArrayList actualColumn = new ArrayList ();
			NNode prevShape = null;

			// The outer loop steps Y and the inner loop steps X. So on screen m_nColumns counts
			// lines of nodes and m_nRows counts nodes within each line.
			for (int column = 0; column < m_nColumns; column++)
			{
				for (int row = 0; row < m_nRows; row++)
				{
					NNode actualShape = document.Nodes.AddShape (newBounds);
					actualColumn.Add (actualShape);

					if (m_bRectConnected == true)
					{
						// Links each node to the one before it in the same column; the first row
						// has no predecessor.
						if (row != 0)
						{
							NLink newLink = document.Links.AddLine (LineLinkStyle.Polyline, prevShape, actualShape);

							if (m_bSelectAll == true)
								document.m_Selection.Select (newLink, true);
						}

						if (column != 0)
						{
							// previousColumn holds the finished column from the last pass, so
							// index row is the neighbour at the same position.
							NNode arrShape = (NNode) previousColumn[row];
							NLink newLink = document.Links.AddLine (LineLinkStyle.Polyline, arrShape, actualShape);

							if (m_bSelectAll == true)
								document.m_Selection.Select (newLink, true);
						}
					}

					if (m_bSelectAll == true)
						document.m_Selection.Select (actualShape, true);

					ptLocation.X += m_NodeSize.Width + m_Spacing.Width;
					newBounds = new RectangleF (ptLocation, m_NodeSize);
					prevShape = actualShape;
				}

				// Resets X and advances Y once per column, so each new column starts one node
				// height plus spacing lower.
				ptLocation.X = m_InitialPosition.X;
				ptLocation.Y += m_NodeSize.Height + m_Spacing.Height;
				newBounds = new RectangleF (ptLocation, m_NodeSize);

				// Copies the column before clearing it so the next pass can still find its
				// neighbours.
				previousColumn.Clear ();
				previousColumn.AddRange (actualColumn);
				actualColumn.Clear ();
			}
		}


		/// <summary>Creates a triangular graph with n leveles.</summary>
		private void CreateTriangularGrid (NDocument document)
		{
			ArrayList graphShapes = new ArrayList ();
			// The grid is built around the origin, unlike the rectangular grid; the arrangement
			// below is what places it at m_InitialPosition.
			PointF ptLocation = new PointF (0, 0);
			RectangleF boundsLocation = new RectangleF (ptLocation, m_NodeSize);
			ArrayList previousRow = new ArrayList ();
			ArrayList actualRow = new ArrayList ();
			NNode prevShape = null;

			for (int row = 0; row < m_nLevels; row++)
			{
				// Row r holds r + 1 nodes, so L levels produce L(L+1)/2 nodes. For example, five
				// levels give 15.
				for (int column = 0; column < row + 1; column++)
				{
					NNode actualShape = document.Nodes.AddShape (boundsLocation);
					actualRow.Add (actualShape);

					if (m_bSelectAll == true)
						document.m_Selection.Select (actualShape, true);

					graphShapes.Add (actualShape);

					ptLocation.X += m_NodeSize.Width + m_Spacing.Width;
					boundsLocation = new RectangleF (ptLocation, m_NodeSize);

					if (column != 0)
					{
						if (m_bTriangleConnected == true)
						{
							NLink newLink = document.Links.AddLine (LineLinkStyle.Polyline, prevShape, actualShape);

							if (m_bSelectAll == true)
								document.m_Selection.Select (newLink, true);
						}
					}

					prevShape = actualShape;
				}

				if (m_bTriangleConnected == true)
				{
					// Each node of the row above gets links to the two nodes below it, at the same
					// index and the next one. With row = 0 there is no row above, so nothing is
					// linked.
					for (int column = 0; column < row; column++)
					{
						NNode prevShapeInRow = (NNode) previousRow[column];
						NNode arrShape1 = (NNode) actualRow[column];
						NNode arrShape2 = (NNode) actualRow[column + 1];
						NLink newLink = document.Links.AddLine (LineLinkStyle.Polyline, prevShapeInRow, arrShape1);

						if (m_bSelectAll == true)
							document.m_Selection.Select (newLink, true);

						newLink = document.Links.AddLine (LineLinkStyle.Polyline, prevShapeInRow, arrShape2);

						if (m_bSelectAll == true)
							document.m_Selection.Select (newLink, true);
					}
				}

				// Each new row starts half a node and half a spacing further left than the last,
				// centring the wider row under the narrower one. For example, row 1 starts at
				// -(w/2 + s/2).
				ptLocation.X = -(row + 1) * (m_NodeSize.Width / 2 + m_Spacing.Width / 2);
				ptLocation.Y += m_NodeSize.Height + m_Spacing.Height;
				boundsLocation = new RectangleF (ptLocation, m_NodeSize);
				previousRow.Clear ();
				previousRow.AddRange (actualRow);
				actualRow.Clear ();
			}

			// Format the nodes so that they don't cross each other
			ZenlaRen.Diagram.Format.NForceDirectedBase format = new ZenlaRen.Diagram.Format.NForceDirectedBase ();
			// Starts the arrangement at y = 0 instead of m_InitialPosition.Y, and leaves
			// format.m_InitialPosition unset, unlike the circle builders.
			float y = 0;
			format.m_DocumentSize = document.m_Bounds.Size;
			format.ArrangeRegion (graphShapes, m_InitialPosition, ref y);
		}


		/// <summary>Updates the Diagram saved in the <CODE>ZenlaRenPanel</CODE> with the information saved in the
		/// current <CODE>NGraphTemplate</CODE> object.</summary>
		internal override void Update (ZenlaRenPanel control)
		{
			switch (m_SubStyle)
			{
				case GraphSubTemplates.Circle:
					CreateCircle (control.m_Manager.m_Document); break;

				case GraphSubTemplates.CircleWithCenter:
					CreateCircleWithCenter (control.m_Manager.m_Document); break;

				case GraphSubTemplates.CompleteGraph:
					CreateCompleteGraph (control.m_Manager.m_Document); break;

				case GraphSubTemplates.RectangularGrid:
					CreateRectangularGrid (control.m_Manager.m_Document); break;

				case GraphSubTemplates.TriangularGrid:
					CreateTriangularGrid (control.m_Manager.m_Document); break;
			}
		}

		/// <summary>Returns a string giving some information about the current graph.</summary>
		public override string GetDescription ()
		{
			string s = null;
			GraphSubTemplates subType = m_SubStyle;

			switch (subType)
			{
				case GraphSubTemplates.Circle:
					s = "A circular graph without a center node and " + m_nNodeCount.ToString () +
						" nodes on the circumference.";
					break;

				case GraphSubTemplates.CircleWithCenter:
					s = "A circular graph with a center node and " + m_nNodeCount.ToString () +
						" nodes on the circumference.";
					break;

				case GraphSubTemplates.CompleteGraph:
					s = "A circular graph without a center node and " + m_nNodeCount.ToString () +
						" nodes on the circumference. Each node is connected with the all others.";
					break;

				case GraphSubTemplates.RectangularGrid:
					s = "Rectangular grid graph with " + m_nColumns.ToString () + " columns and " +
						m_nRows.ToString () + " rows.";

					if (m_bRectConnected == true)
						s += " Each cell is connected with the horizontally and vertically adjacent cells.";
					break;

				case GraphSubTemplates.TriangularGrid:
					s = "Triangular grid graph with " + m_nLevels.ToString () + " levels.";

					if (m_bTriangleConnected == true)
						s += " Each cell has two child cells and is connected with them " +
							"as well as with the adjacent cells from the same level.";
					break;

				default:
					s = "Write some description!!!";
					break;
			}

			return (s);
		}


		/// <summary>Creates all links and shapes to form the graph specified by the current NGraphTemplate object.</summary>
		/// <remarks>Useful for use in another project.</remarks>
		public override void CreateTemplate (NDocument document)
		{
			// StartUpdate and EndUpdate bracket every subtype's build, and an unmatched subtype
			// still passes through both with nothing added.
			StartUpdate (document);

			switch (m_SubStyle)
			{
				case GraphSubTemplates.Circle:
					CreateCircle (document); break;

				case GraphSubTemplates.CircleWithCenter:
					CreateCircleWithCenter (document); break;

				case GraphSubTemplates.CompleteGraph:
					CreateCompleteGraph (document); break;

				case GraphSubTemplates.RectangularGrid:
					CreateRectangularGrid (document); break;

				case GraphSubTemplates.TriangularGrid:
					CreateTriangularGrid (document); break;
			}

			EndUpdate (document);
		}

		#endregion Methods
	}
}
