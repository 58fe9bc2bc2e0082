/*
 * Models one bridge on a line link at the point where one of its segments crosses another line.
 * The constructor stores the crossing point, the segment index and the segment's angle. It also
 * places two control points along the segment, each half the given width from the crossing.
 * GetPoints builds the bridge outline from this state, using the link's bridge style and bridge
 * size. Translate shifts every stored point, so a moved link keeps its bridges without recomputing
 * them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenlaRen.Diagram.Links;
using ZenlaRen.Graphics2D;
using ZenlaRen.Geometry;
using ZenlaRen.GraphicsCore;

namespace ZenlaRen.Diagram.Bridges
{
    /// <summary>
    /// Describes a line link bridge.
    /// </summary>
    internal class NBridge
    {
        #region Internal Data
        internal PointF     m_IntersectionPoint;
        internal PointF[]   m_ControlPoints;
        internal int        m_nSegment;
        internal float      m_fAngle;
        #endregion

		#region Construction / Finalization
		public NBridge(NGLine lineSegment, PointF intersectPoint, int segment, SizeF size)
		{
			m_nSegment = segment;
			m_IntersectionPoint = intersectPoint;
			// The angle is in radians, in the range -π to π, and points from Point2 toward Point1.
			// For example, Point1 (10,0) and Point2 (0,0) give Atan2(0, 10) = 0.
			m_fAngle = (float)Math.Atan2(lineSegment.Point1.Y - lineSegment.Point2.Y,
				(lineSegment.Point1.X - lineSegment.Point2.X));

			// These are half the bridge width projected onto each axis. With angle 0 and width 8,
			// fDx is 4 and fDy is 0. Control point 1 then sits 4 toward Point1 and control point 0
			// sits 4 toward Point2.
			float fDx = (float)(Math.Cos(m_fAngle) * size.Width / 2);
			float fDy = (float)(Math.Sin(m_fAngle) * size.Width / 2);
			m_ControlPoints = new PointF[2];

			m_ControlPoints[0].X = intersectPoint.X - fDx;
			m_ControlPoints[0].Y = intersectPoint.Y - fDy;
			m_ControlPoints[1].X = intersectPoint.X + fDx;
			m_ControlPoints[1].Y = intersectPoint.Y + fDy;
		}
		#endregion

        #region Methods
        /// <summary>
        /// Returns the intersection points taking into account the bridge style.
        /// </summary>
        public PointF[] GetPoints(NLineLink link)
		{
			PointF[] points = null;
			// The result is true strictly between -90° and 90°. It flips the perpendicular offsets
			// below so that a horizontal segment bulges toward negative Y whichever way it runs.
			// At angle 0 the offset angle is -π/2, and at angle π it is 3π/2; both give (0,
			// -height).
			bool	 bFACHorizVert = m_fAngle > -Math.PI/2 && m_fAngle < Math.PI/2;

			switch(link.m_BridgeStyle)
			{
				case BridgeStyle.Arc: 
					float fXLength = link.m_BridgeSize.m_View.Width / 2;
					float fYLength = link.m_BridgeSize.m_View.Height;

					// The sample count grows with the larger of half-width and height. Example:
					// width 20 and height 6 give a max of 10. Then (int)(0.3f*10) = 3, so
					// nPointNum = 8, which makes 9 points spaced π/8 apart.
					int nPointNum = 2 + 2*(int)(0.3f*Math.Max(fXLength, fYLength));
					int nTotalPoints = nPointNum + 1;
					points = new PointF[nTotalPoints];

					float fDAngle = (float)(Math.PI / nPointNum);
					float fAngle = 0;

					float fCosRot = (float)Math.Cos(m_fAngle);
					float fSinRot = (float)Math.Sin(m_fAngle);

					// Negating the height keeps the arc on the same side as the Roof and
					// SemiRectangle offsets. At angle 0 with the sizes above, the points run from
					// (x+10, y) through (x, y-6) to (x-10, y).
					if(bFACHorizVert)
						fYLength = -fYLength;

					for(int i = 0; i < nTotalPoints; i++)
					{
						float fPX = (float)(Math.Cos(fAngle) * fXLength);
						float fPY = (float)(Math.Sin(fAngle) * fYLength);

						// Each half-ellipse point is rotated by the segment angle and then moved
						// to the crossing point.
						points[i].X = m_IntersectionPoint.X + (fPX * fCosRot - fPY * fSinRot);
						points[i].Y = m_IntersectionPoint.Y + (fPX * fSinRot + fPY * fCosRot);
						// There are nPointNum + 1 points, so the last one lands at about π and the
						// arc ends on the far side of the crossing.
						fAngle += fDAngle;
					}
					break;

				case BridgeStyle.Roof:
					points = new PointF[3];
					// The Roof runs from control point 1 to the apex to control point 0. Arc also
					// starts on the control-point-1 side, since its first point is +fXLength along
					// the segment.
					points[0] = m_ControlPoints[1];
					
					float fBAngle = m_fAngle + (float)(bFACHorizVert 
						? -Math.PI/2 
						: Math.PI/2);

					// The apex sits one bridge height from the crossing, perpendicular to the
					// segment.
					points[1].X = (float)(m_IntersectionPoint.X + 
						(Math.Cos(fBAngle) * link.m_BridgeSize.m_View.Height));

					points[1].Y = (float)(m_IntersectionPoint.Y + 
						(Math.Sin(fBAngle) * link.m_BridgeSize.m_View.Height));

					points[2] = m_ControlPoints[0];
					break;

				case BridgeStyle.SemiRectangle:
					float fBAngle2 = m_fAngle + (float)(bFACHorizVert 
						? -Math.PI/2 
						: Math.PI/2);
					// These give a perpendicular offset of one bridge height. Adding it to both
					// control points produces the two raised corners; with angle 0 and height 5
					// the offset is about (0, -5).
					float fBeta0 = (float)(Math.Cos(fBAngle2) *
						link.m_BridgeSize.m_View.Height);
					float fBeta1 = (float)(Math.Sin(fBAngle2) *
						link.m_BridgeSize.m_View.Height);
					points = new PointF[4];

					points[0] = m_ControlPoints[1];
					points[1].X = m_ControlPoints[1].X + fBeta0;
					points[1].Y = m_ControlPoints[1].Y + fBeta1;
					points[2].X = m_ControlPoints[0].X + fBeta0;
					points[2].Y = m_ControlPoints[0].Y + fBeta1;
					points[3] = m_ControlPoints[0];
					break;

				// None and Break build no outline, so points stays null. Any style without a case
				// also returns null.
				case BridgeStyle.None:
					break;
				case BridgeStyle.Break:
					break;
			}
			return points;
		}

		/// <summary>
		/// The control points and the intersection point that Arc and Roof use all move by the
		/// same offset.
		/// </summary>
		public void Translate(float dx, float dy)
		{
			// The angle is left as it is, because a shift does not change the segment's direction.
			// The control points are replaced element by element within the existing array.
			m_IntersectionPoint = new PointF(m_IntersectionPoint.X + dx, m_IntersectionPoint.Y + dy);
			m_ControlPoints[0] = new PointF(m_ControlPoints[0].X + dx, m_ControlPoints[0].Y + dy);
			m_ControlPoints[1] = new PointF(m_ControlPoints[1].X + dx, m_ControlPoints[1].Y + dy);
		}

		#endregion
	}
}
