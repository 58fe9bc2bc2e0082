/*
 * Renders a chart control to a bitmap of a given physical size, or saves it as a JPEG file. The
 * control's state is serialized into a memory stream, rewound and loaded into a new control. Its
 * 2D objects are scaled by three and its line series get triple line width before it is drawn into
 * a bitmap whose pixel size comes from millimetres and the builder's DPI.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Nevron.NChart;

namespace Wastecheck
{
    /// <summary>
    /// ChartImageBuilder.
    /// </summary>
    internal class ChartImageBuilder
	{
        /// <summary>
        /// Wert für DPI nach Aufruf von Standardkonstruktor.
        /// </summary>
        private float m_Dpi = 300;

        /// <summary>
		/// Initialisiert das ImageBuilder-Objekt.
		/// </summary>
		public ChartImageBuilder()
		{
		}

        /// <summary>
        /// Konstruktor mit beliebigen DPI.
        /// </summary>
        /// <param name="dpi"></param>
        public ChartImageBuilder(float dpi)
        {
            m_Dpi = dpi;
        }

		/// <summary>
		/// A height of zero or less is taken from the control's aspect ratio. For example, a width
		/// of 100 mm on an 800x400 control gives a height of 50 mm.
		/// </summary>
		internal Image BuildImage(NChartControl ctl, float widthMM, float heightMM)
		{
            // automatisch die Werte für die Höhe setzen, wenn kein Wert gegeben wurde
            if (heightMM <= 0)
                heightMM = widthMM * (float)ctl.Height / (float)ctl.Width;

            Image bitmap;

            using (MemoryStream stream = new MemoryStream())
            {
                ctl.State.SaveToStream(stream);
                // Saving leaves the position at the end of the stream, so without this rewind the
                // load would begin past the saved data.
                stream.Position = 0L;
                bitmap = this.BuildImage(stream, widthMM, heightMM);
            }

            return bitmap;
        }

		internal Image BuildImage(MemoryStream stream, float widthMM, float heightMM)
		{
			// Millimetres become pixels at the builder's DPI, which is 300 unless the other
			// constructor set it.
			int width = Util.MillimeterToPixel(widthMM, m_Dpi);
			int height = Util.MillimeterToPixel(heightMM, m_Dpi);

			Bitmap bitmap = new Bitmap(width, height);
			NChartControl ctl1 = CreateChartControl(stream, width, height);

			ctl1.ImageExport.RenderToBitmap((Bitmap)bitmap);

			return bitmap;
		}
		

		internal void ExportImage(Nevron.NChart.NChartControl ctl, String fileName)
		{
            ctl.ImageExport.SaveToImageFile(fileName, PixelFormat.Format24bppRgb, ImageFormat.Jpeg, 100, false);
        }

		private NChartControl CreateChartControl(Stream stream, float widthMM, float heightMM)
		{
			NChartControl chartControl = new NChartControl("00000000-0000-0000-0000-000000000000");

			chartControl.State.LoadFromStream(stream);

			chartControl.Settings.Scale2DObjects = 3;

			// Verdreifachung der Linienstärke
			foreach (NSeriesBase series in (System.Collections.ArrayList)chartControl.Charts[chartControl.Charts.ActiveChart].Series)
			{
				// Only line series in the active chart are widened; all other series types keep
				// their border width.
				if (series as NLineSeries != null)
				{
					((NLineSeries)series).LineBorder.Width = ((NLineSeries)series).LineBorder.Width * 3;
				}
			}

			return chartControl;
		}
    }
}
