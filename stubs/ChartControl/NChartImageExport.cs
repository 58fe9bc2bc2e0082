// Stand-in for the chart control used by Wastecheck: rendering a control's chart into images.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Nevron.NChart
{
    /// <summary>
    /// Renders a control's chart without its window (also for a control never shown, on any thread).
    /// </summary>
    public class NChartImageExport
    {
        private readonly NChartControl m_Control;

        internal NChartImageExport(NChartControl control)
        {
            m_Control = control;
        }

        /// <summary>Paints the chart over the whole bitmap.</summary>
        public void RenderToBitmap(Bitmap bitmap)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
                NChartRenderer.Render(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height), m_Control);
        }

        /// <summary>
        /// Writes the chart at the control's size; quality (0..100) applies to JPEG files.
        /// The program passes false for the last argument; the stand-in gives it no meaning.
        /// </summary>
        public void SaveToImageFile(string fileName, PixelFormat pixelFormat, ImageFormat imageFormat, int quality, bool unused)
        {
            using (Bitmap bitmap = new Bitmap(m_Control.Width, m_Control.Height, pixelFormat))
            {
                RenderToBitmap(bitmap);
                ImageCodecInfo codec = null;
                if (imageFormat.Guid == ImageFormat.Jpeg.Guid)
                {
                    foreach (ImageCodecInfo info in ImageCodecInfo.GetImageEncoders())
                    {
                        if (info.FormatID == imageFormat.Guid)
                            codec = info;
                    }
                }
                if (codec != null)
                {
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                        bitmap.Save(fileName, codec, parameters);
                    }
                }
                else
                {
                    bitmap.Save(fileName, imageFormat);
                }
            }
        }
    }
}
