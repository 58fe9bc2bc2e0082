/*
 * Holds one connector end shape, which a subclass builds in a small model space and which is then
 * mapped into view coordinates. A subclass fills m_Path or m_arrLinePoints in
 * CreatePathsInModelView. RecreatePath calls that method and moves the geometry and the link
 * connection point with one matrix built from location, angle and size. GeneratePreviewPaths
 * applies only location and size. GetBounds and Transform work on whatever geometry is present,
 * and GetConnector picks the subclass for a ConnectorStyle.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using ZenlaRen.Graphics2D;

namespace ZenlaRen.Diagram.Connectors 
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NConnectorBase
	{
		#region Variables Declaration

		// paths
		public	float				m_fAngle;
		/// <summary>
		/// These are the target size in view units; RecreatePath divides them by the model
		/// rectangle's size to get the scale factors.
		/// </summary>
		public	float				m_fWidth;
		public	float				m_fHeight;
		/// <summary>
		/// This is the view position that the model rotation point is mapped onto.
		/// </summary>
		public	PointF				m_ptLocation;
		/// <summary>
		/// May be null; every base-class member that uses it checks for null first.
		/// </summary>
		public	GraphicsPath		m_Path;
		/// <summary>
		/// GetBounds reads these as consecutive pairs of segment end points; RecreatePath and
		/// Transform overwrite them in place.
		/// </summary>
		public	PointF[]			m_arrLinePoints;

		// model view coords
		internal			RectangleF	m_ModelViewRect;
		/// <summary>
		/// Model point where a link attaches; RecreatePath maps it into m_ptLinkConnection.
		/// </summary>
		internal			PointF		m_ptModelViewLinkConnection;
		/// <summary>
		/// Model point used as the pivot: RecreatePath shifts it to the origin before scaling and
		/// rotating, so it lands on m_ptLocation.
		/// </summary>
		internal			PointF		m_ptModelViewRotationPoint;

		//view coords
		internal			PointF		m_ptLinkConnection;
		#endregion

		#region Constructors
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NConnectorBase()
		{
			m_ptLinkConnection					= new PointF(0,0);
			m_ptModelViewLinkConnection			= new PointF(1,0);
			m_ptModelViewRotationPoint			= new PointF(-1,0);

			// The default model space is the square from -1 to 1, so the link point sits at the
			// middle of its right edge and the pivot at the middle of its left edge.
			m_ModelViewRect							= new RectangleF(-1,-1,2,2);
		}
		
		#endregion
	
		#region Path Creation Methods

		public	virtual void	RecreatePath()
		{
			// Matrix calls prepend by default, so points pass through the steps in reverse of the
			// order written: shift by minus the pivot, scale, rotate, then translate to
			// m_ptLocation.
			Matrix matrix = new Matrix();
			CreatePathsInModelView();

			matrix.Translate(m_ptLocation.X, m_ptLocation.Y);
			
			// rotate the path
			float angle = (float)(m_fAngle * 180f / Math.PI);
			// m_fAngle is in radians, while Matrix.Rotate takes degrees.
			matrix.Rotate(angle);

			// scale the path
			float scaleX	= m_fWidth/m_ModelViewRect.Width;
			float scaleY	= m_fHeight/m_ModelViewRect.Height;
			matrix.Scale(scaleX, scaleY);
			
			// above process moves origo to position specified in ModelViewRotationPoint
			// so to compensate for that we have to translate back to origo
			matrix.Translate(-m_ptModelViewRotationPoint.X, -m_ptModelViewRotationPoint.Y);
					
			if(m_Path != null)
				m_Path.Transform(matrix);

			if(m_arrLinePoints != null)
				matrix.TransformPoints(m_arrLinePoints);

			// the LinkConnection Transformation
			PointF[] points = {new PointF(m_ptModelViewLinkConnection.X,m_ptModelViewLinkConnection.Y)};
			// Example: default model rectangle, width 10, height 6, angle 0 and location (100,50)
			// give a scale of (5,3). The link point (1,0) becomes (2,0), then (10,0), then
			// (110,50).
			matrix.TransformPoints(points);
			m_ptLinkConnection = points[0];

			matrix.Dispose();
		}
		public	virtual void	CreatePathsInModelView()
		{
		}
		/// <summary>
		/// Returns the union of the path bounds and one box per line segment, or an empty rectangle
		/// when both are null.
		/// </summary>
		internal		RectangleF	GetBounds()
		{
			RectangleF rect = new RectangleF();
			if(m_Path != null)
				rect = m_Path.GetBounds();

			if(m_arrLinePoints != null)
			{
				// Integer halving drops a trailing unpaired point.
				int iCount = m_arrLinePoints.GetLength(0)/2;
				int iCounter = 0, index = 0;
				for(; iCounter < iCount; iCounter++)
				{
					PointF pt1 = m_arrLinePoints[index];
					PointF pt2 = m_arrLinePoints[index + 1];
					RectangleF lineRect = new RectangleF(Math.Min(pt1.X, pt2.X), 
						Math.Min(pt1.Y, pt2.Y), 
						Math.Abs(pt1.X - pt2.X), 
						Math.Abs(pt1.Y - pt2.Y));

					// With no path, the first segment's box seeds the result, so the empty start
					// rectangle at the origin is not merged in. Example: points
					// (0,0),(4,2),(1,5),(3,1) give boxes (0,0,4,2) and (1,1,2,4), whose union is
					// (0,0,4,5).
					if(iCounter == 0 && m_Path == null)
						rect = lineRect;
					else
						rect = RectangleF.Union(rect, lineRect);

					index += 2;
				}
			}
			return rect;
		}
		/// <summary>
		/// Applies another matrix to geometry that is already built; it leaves m_ptLinkConnection
		/// unchanged.
		/// </summary>
		internal		void		Transform(Matrix matrix)
		{
			if(m_Path != null)
				m_Path.Transform(matrix);

			if(m_arrLinePoints != null)
				matrix.TransformPoints(m_arrLinePoints);
		}

		/// <summary>
		/// Uses only translation and scale, with no rotation or pivot shift, and leaves the link
		/// point as it is. For a circle of width and height 20, the ellipse (-1,-1,2,2) becomes a
		/// 20-wide circle centred on m_ptLocation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public	void			GeneratePreviewPaths()
		{
			CreatePathsInModelView();
			
			Matrix matrix = new Matrix();
			matrix.Translate(m_ptLocation.X, m_ptLocation.Y);

			// scale the path
			float scaleX	= m_fWidth/m_ModelViewRect.Width;
			float scaleY	= m_fHeight/m_ModelViewRect.Height;
			matrix.Scale(scaleX, scaleY);
			
			this.Transform(matrix);
			matrix.Dispose();
		}
		
		#endregion
	
		#region Connector Creation

		/// <summary>
		/// Returns a new instance on each call; a style with no case gives null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NConnectorBase GetConnector(ConnectorStyle style)
		{
			switch(style)
			{
				case ConnectorStyle.Arrow:return new NArrowConnector();
				case ConnectorStyle.Circle:return new NCircleConnector();
				case ConnectorStyle.ClosedFork:return new NClosedForkConnector();
				case ConnectorStyle.DoubleArrow:return new NDoubleArrowConnector();
				case ConnectorStyle.Fork:return new NForkConnector();
				case ConnectorStyle.Losangle:return new NLosangeConnector();
				case ConnectorStyle.Many:return new NManyConnector();
				case ConnectorStyle.ManyOptional:return new NManyOptionalConnector();
				case ConnectorStyle.One:return new NOneConnector();
				case ConnectorStyle.OneOptional:return new NOneOptionalConnector();
				case ConnectorStyle.OneOrMany:return new NOneOrManyConnector();
				case ConnectorStyle.OpenedArrow:return new NOpenedArrowConnector();
				case ConnectorStyle.QuillArrow:return new NQuillArrowConnector();
				case ConnectorStyle.SunkenArrow:return new NSunkenArrowConnector();
			}
			
			return null;
		}
		
		#endregion
	}
}
