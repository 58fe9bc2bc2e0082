using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using ZenlaRen.Geometry;
using ZenlaRen.Standard;

namespace ZenlaRen.Graphics2D.Shapes
{
	/// <summary>
	/// Root of the shapes: fills and shadows paths with the device's active fill and shadow.
	/// </summary>
	public class NShapeBase
	{
		public RectangleF m_Rect;
		public NGraphicsDeviceGDI m_pDevice;

		public NShapeBase(NGraphicsDeviceGDI device)
		{
			m_pDevice = device;
		}

		/// <summary>Fills the path with the active fill.</summary>
		public void RenderPathFilling(GraphicsPath path, ShapeOrientation nShapeOrientation)
		{
			m_pDevice.m_ActiveBrush.FillPath(path);
		}

		/// <summary>
		/// Fills the path moved by the active shadow's offset in the shadow colour (the shadow falls
		/// down-right on the screen whatever the orientation). With bInflatePath the shadow gets a
		/// soft edge as wide as the shadow area.
		/// </summary>
		public virtual void RenderPathShadow(GraphicsPath path, ShapeOrientation nShapeOrientation, bool bInflatePath)
		{
			NShadow shadow = m_pDevice.m_ActiveShadow;
			if (shadow == null || shadow.m_nType == ZenlaRen.GraphicsCore.ShadowType.None)
				return;

			using (GraphicsPath shadowPath = (GraphicsPath)path.Clone())
			using (Matrix offset = new Matrix())
			{
				PointF delta = m_pDevice.ShadowOffset;
				offset.Translate(delta.X, delta.Y);
				shadowPath.Transform(offset);

				using (Brush brush = new SolidBrush(shadow.m_Color))
					m_pDevice.m_Graphics.FillPath(brush, shadowPath);

				float fArea = Math.Max(shadow.m_ShadowArea.Width, shadow.m_ShadowArea.Height) * m_pDevice.m_fScale2D;
				if (bInflatePath && fArea >= 1)
				{
					// rings of falling transparency around the shadow
					int nSteps = (int)Math.Min(fArea, 8);
					for (int i = 1; i <= nSteps; i++)
					{
						int alpha = shadow.m_Color.A * (nSteps - i + 1) / (2 * (nSteps + 1));
						using (Pen pen = new Pen(Color.FromArgb(alpha, shadow.m_Color), fArea * i / nSteps))
						{
							pen.LineJoin = LineJoin.Round;
							m_pDevice.m_Graphics.DrawPath(pen, shadowPath);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A shape generated for m_Rect and turned by m_Orientation around the rectangle's centre.
	/// </summary>
	public abstract class NRotatableShape : NShapeBase
	{
		public ShapeOrientation m_Orientation;

		protected NRotatableShape(NGraphicsDeviceGDI device) : base(device)
		{
		}

		/// <summary>Creates the shape's paths for the rectangle (path 0 = outline); here the rectangle itself.</summary>
		public virtual void GeneratePaths(NPathArray arrPaths, RectangleF rect)
		{
			arrPaths.Prepare(1);
			arrPaths[0].AddRectangle(rect);
		}

		static float GetAngle(ShapeOrientation orientation)
		{
			switch (orientation)
			{
				case ShapeOrientation.Deg90: return 90;
				case ShapeOrientation.Deg180: return 180;
				case ShapeOrientation.Deg270: return 270;
				default: return 0;
			}
		}

		/// <summary>Paths for m_Rect turned by m_Orientation; a quarter turn keeps the shape inside m_Rect.</summary>
		public void GetTransformedPaths(NPathArray arrPaths)
		{
			float angle = GetAngle(m_Orientation);
			RectangleF rect = m_Rect;
			PointF center = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
			if (angle == 90 || angle == 270)
				rect = new RectangleF(center.X - rect.Height / 2, center.Y - rect.Width / 2, rect.Height, rect.Width);

			GeneratePaths(arrPaths, rect);
			if (angle == 0)
				return;

			using (Matrix rotation = new Matrix())
			{
				rotation.RotateAt(angle, center);
				foreach (GraphicsPath path in arrPaths)
					path.Transform(rotation);
			}
		}

		/// <summary>Fills the outline (path 0) and draws all paths with the active line.</summary>
		public void Render(NPathArray arrPaths)
		{
			if (arrPaths.Count == 0)
				return;
			RenderPathFilling(arrPaths[0], m_Orientation);
			foreach (GraphicsPath path in arrPaths)
				m_pDevice.m_ActivePen.DrawPath(m_pDevice.m_Graphics, path);
		}

		/// <summary>Draws the shape for m_Rect with the active fill and line.</summary>
		public void Render()
		{
			NPaintInfo pi = new NPaintInfo();
			bool bDispose;
			pi.PaintBrush = m_pDevice.m_ActiveBrush.GetBrush(m_Rect, out bDispose);
			try
			{
				if (pi.PaintBrush != null)
					RenderFilling(ref pi);
			}
			finally
			{
				if (bDispose)
					pi.PaintBrush.Dispose();
			}
			if (m_pDevice.m_ActivePen.IsValid())
				RenderLines();
		}

		public void RenderShadow(NPathArray arrPaths)
		{
			if (arrPaths.Count > 0)
				RenderPathShadow(arrPaths[0], m_Orientation, true);
		}

		protected virtual void RenderFilling(ref NPaintInfo pi)
		{
			NPathArray paths = new NPathArray();
			GetTransformedPaths(paths);
			if (paths.Count > 0)
				m_pDevice.m_Graphics.FillPath(pi.PaintBrush, paths[0]);
			DisposePaths(paths);
		}

		protected virtual void RenderLines()
		{
			NPathArray paths = new NPathArray();
			GetTransformedPaths(paths);
			foreach (GraphicsPath path in paths)
				m_pDevice.m_ActivePen.DrawPath(m_pDevice.m_Graphics, path);
			DisposePaths(paths);
		}

		static void DisposePaths(NPathArray paths)
		{
			foreach (GraphicsPath path in paths)
				path.Dispose();
		}

		/// <summary>Where the line from pt to the centre of rect meets the outline path.</summary>
		public virtual PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return OutlineIntersect(pt, path, rect);
		}

		public PointF EllipseIntersect(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return OutlineIntersect(pt, path, rect);
		}

		/// <summary>
		/// The crossing of the ray from the centre through pt with the (flattened) path that lies
		/// outermost; the centre when the ray meets no outline.
		/// </summary>
		protected static PointF OutlineIntersect(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			PointF center = rect.GetCenterPoint();
			// The ray goes on past pt out of the bounds, so a direction point inside the outline
			// (the first bend of a short HV link leg) still finds the side it points to.
			RectangleF bounds = rect.RectF;
			float length = NGeometryObject.DistanceBetweenPoints(center, pt);
			if (length > 0)
			{
				float k = (bounds.Width + bounds.Height) / length + 1;
				pt = new PointF(center.X + (pt.X - center.X) * k, center.Y + (pt.Y - center.Y) * k);
			}
			NGLine ray = new NGLine(center, pt);
			PointF best = center;
			float bestDistance = float.MaxValue;

			using (GraphicsPath flat = (GraphicsPath)path.Clone())
			{
				flat.Flatten(null, 0.25f);
				if (flat.PointCount < 2)
					return center;

				PointF[] points = flat.PathPoints;
				byte[] types = flat.PathTypes;
				int figureStart = 0;
				for (int i = 0; i < points.Length; i++)
				{
					if ((types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start)
						figureStart = i;
					bool bLast = i + 1 == points.Length || (types[i + 1] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start;
					PointF next = bLast ? points[figureStart] : points[i + 1];
					if (bLast && (types[i] & (byte)PathPointType.CloseSubpath) == 0)
						continue;

					PointF crossing = ray.Intersect(new NGLine(points[i], next));
					if (crossing == PointF.Empty)
						continue;
					float distance = NGeometryObject.DistanceBetweenPoints(crossing, pt);
					if (distance < bestDistance)
					{
						bestDistance = distance;
						best = crossing;
					}
				}
			}
			return best;
		}
	}

	/// <summary>
	/// A rotatable shape whose outline is not symmetric; provides the intersection helpers its
	/// subclasses choose from.
	/// </summary>
	public abstract class NAsymmetricShape : NRotatableShape
	{
		protected NAsymmetricShape(NGraphicsDeviceGDI device) : base(device)
		{
		}

		/// <summary>Intersection with a convex outline (curved outlines are flattened first).</summary>
		public PointF ConvexIntersect(PointF pt, GraphicsPath path, NGRectangle rect, bool bCurved)
		{
			return OutlineIntersect(pt, path, rect);
		}

		/// <summary>Intersection with a concave outline: the outermost crossing towards pt.</summary>
		public PointF ConcaveIntersect(PointF pt, GraphicsPath path, NGRectangle rect, bool bCurved)
		{
			return OutlineIntersect(pt, path, rect);
		}

		/// <summary>Intersection with the bounding rectangle.</summary>
		public PointF RectangleIntersect(PointF pt, NGRectangle rect)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddRectangle(rect.RectF);
				return OutlineIntersect(pt, path, rect);
			}
		}

		public override PointF GetIntersectPoint(PointF pt, GraphicsPath path, NGRectangle rect)
		{
			return ConcaveIntersect(pt, path, rect, false);
		}

		/// <summary>Shadow without the soft edge, for outlines with straight tails the soft edge would thicken.</summary>
		public void RenderPathShadowNoLinearPath(GraphicsPath path, ShapeOrientation nShapeOrientation)
		{
			base.RenderPathShadow(path, nShapeOrientation, false);
		}
	}

	/// <summary>Star shapes: edge count outer points with inner points between them.</summary>
	internal abstract class NBaseNGram : NAsymmetricShape
	{
		protected struct NGramInfo
		{
			internal int nEdgeCount;
			internal float fStartAngle;
			internal float fInnerRX;
			internal float fInnerRY;
		}

		public NBaseNGram(NGraphicsDeviceGDI device) : base(device)
		{
		}

		protected void CreateNGramPath(GraphicsPath path, ref RectangleF rect, ref NGramInfo info)
		{
			float rx = rect.Width / 2, ry = rect.Height / 2;
			float cx = rect.X + rx, cy = rect.Y + ry;
			float step = (float)(Math.PI / info.nEdgeCount);
			PointF[] points = new PointF[2 * info.nEdgeCount];
			for (int i = 0; i < points.Length; i++)
			{
				double angle = info.fStartAngle + i * step;
				float radiusX = i % 2 == 0 ? rx : info.fInnerRX;
				float radiusY = i % 2 == 0 ? ry : info.fInnerRY;
				points[i] = new PointF(cx + (float)Math.Cos(angle) * radiusX, cy + (float)Math.Sin(angle) * radiusY);
			}
			path.AddLines(points);
			path.CloseAllFigures();
		}
	}
}
