/*
 * Supplies N-gon shapes with a helper that adds a closed polygon inscribed in the ellipse of a
 * bounding rectangle to a GraphicsPath. NGonInfo carries the number of vertices and the angle of
 * the first one.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenlaRen.Graphics2D.Shapes
{
    /// <summary>
    /// Used for N-gonic shapes
    /// </summary>
    internal class NBaseNGon : NAsymmetricShape
    {
        protected struct NGonInfo
        {
            internal int nEdgeCount;
            /// <summary>
            /// Radians, since it feeds Math.Cos and Math.Sin directly.
            /// </summary>
            internal float fStartAngle;
        };
        
        #region Construction
        public NBaseNGon(ZenlaRen.Graphics2D.NGraphicsDeviceGDI device)
            : base(device)
        {
        }
        #endregion

        #region Implementation
        protected void CreateNGonPath(GraphicsPath path, ref RectangleF rect, ref NGonInfo info)
        {
            float fRayon1 = rect.Width / 2.0f;
            float fRayon2 = rect.Height / 2.0f;
            float fCenterX = rect.X + fRayon1;
            float fCenterY = rect.Y + fRayon2;
            /* Calculate points */
            float fEpsilon = (float)((2.0 * System.Math.PI) / info.nEdgeCount);
            float fGamma;
            PointF[] points = new PointF[info.nEdgeCount];
            for (int i = 0; i < info.nEdgeCount; i++) {
                fGamma = info.fStartAngle + i * fEpsilon;
                points[i].X = fCenterX + (float)System.Math.Cos(fGamma) * fRayon1;
                points[i].Y = fCenterY + (float)System.Math.Sin(fGamma) * fRayon2;
            }
            path.AddLines(points);
            // Joins the last vertex to the first; it also closes any open figure already in the
            // passed path.
            path.CloseAllFigures();
        }
        #endregion
    }
}
