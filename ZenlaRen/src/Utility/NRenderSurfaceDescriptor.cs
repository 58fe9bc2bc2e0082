using System.Drawing;
using System.ComponentModel;

namespace ZenlaRen.Utility
{
    /// <summary>
    /// Description of render surface - dpi and size
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct NRenderSurfaceDescriptor
    {
        /// <summary>Resolution of x axis of render surface</summary>
        public float DpiX;

        /// <summary>Resolution of y axis of render surface</summary>
        public float DpiY;

        /// <summary>Size of render surface in points</summary>
        public SizeF Size;

        /// <summary>Constructor</summary>
        /// <param name="fDpiX">
        /// Resolution of x axis of render surface</param>
        /// <param name="fDpiY">
        /// Resolution of y axis of render surface</param>
        /// <param name="size">Size of render surface in points</param>
        public NRenderSurfaceDescriptor(float fDpiX, float fDpiY, SizeF size)
        {
            // Fields are assigned as given with no validation; zero or negative dpi and empty
            // sizes are stored unchanged.
            this.DpiX = fDpiX;
            this.DpiY = fDpiY;
            this.Size = size;
        }

        /// <summary>
        /// Compares this render surface with another render surface described by Graphics class
        /// </summary>
        /// <param name="g">Graphics, which  render surface to compare 
        /// with current render surface</param>
        /// <returns>True is render surfaces are compatibles</returns>
        public bool CompareWithGraphics(Graphics g)
        {
            // Only resolution is compared; Size is ignored, so surfaces of different size but
            // equal dpi count as compatible. Exact float equality is used, so 96 and 96.0001
            // differ.
            return this.DpiX == g.DpiX && this.DpiY == g.DpiY;
        }
    }
}
