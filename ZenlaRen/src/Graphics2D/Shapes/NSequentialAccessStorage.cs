/*
 * Outlines a shape as a single path: an elliptical arc inside the bounds, plus a line down the
 * right edge to the bottom-right corner. The shadow uses the base class's non-linear-path
 * renderer.
 */
namespace ZenlaRen.Graphics2D.Shapes
{
    #region Using directives

    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.ComponentModel.Design;

    using ZenlaRen.Utility;
    using ZenlaRen.Graphics2D;
       
    #endregion
	
	/// <summary>
	/// Summary description for NSequentialAccessStorage.
	/// </summary>
	internal class NSequentialAccessStorage : NAsymmetricShape
	{
		public NSequentialAccessStorage(NGraphicsDeviceGDI device)
            : base(device)
		{
		}

        public override void GeneratePaths(NPathArray arrPaths, RectangleF rect)
        {
            arrPaths.Prepare(1);
            // The path array is prepared before this check, so a zero-width or zero-height
            // rectangle leaves one empty path.
            if (rect.Width == 0 || rect.Height == 0) return;
            
            float bottomBackBottom = rect.Y + 0.85355f*rect.Height;
            // Positive sides keep Atan2 between 0 and 90 degrees, so the sweep lies between 270
            // and 360. For a square, Atan2 gives 45 and the sweep is 315.
            float sweepAngle = 270 + NSystem.Rad2Degree((float)Math.Atan2(rect.Height,rect.Width));

            GraphicsPath path = arrPaths[0];
            // Starts at 90 degrees, which is the bottom of the ellipse in the clockwise, y-down
            // angle convention of GDI+.
            path.AddArc(rect, 90, sweepAngle);            
            // The tail runs from the right edge at 0.85355 of the height to the bottom-right
            // corner, and CloseAllFigures joins it back to the start.
            path.AddLine(rect.Right, bottomBackBottom, rect.Right, rect.Bottom);            
            path.CloseAllFigures();
        }

        public override void RenderPathShadow(GraphicsPath path, ShapeOrientation nShapeOrientation, bool bInflatePath)
        {
            RenderPathShadowNoLinearPath(path, nShapeOrientation);
        }
    }
}
