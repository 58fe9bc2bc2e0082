using System.Drawing;
using System.Drawing.Imaging;

namespace ZenlaRen.UIControls
{
	// ---------------------------------
	// NDrawHelper
	// ---------------------------------
	public sealed class NDrawHelper
	{
		private NDrawHelper()
		{
		}

		/// <summary>
		/// Draws a border of the given type along the edges of rect; rect's right and bottom are
		/// the last pixels drawn. Flat, Raised and Sunken take one pixel, Etched two and
		/// ModalFrame four (the offsets the tab control pads with).
		/// </summary>
		public static void DrawBorder( Graphics g, Rectangle rect, Border border, Pen light, Pen dark )
		{
			switch( border )
			{
				case Border.None:
					break;
				case Border.Flat:
					g.DrawRectangle( dark, rect );
					break;
				case Border.Raised:
					DrawFrame( g, rect, light, dark );
					break;
				case Border.Sunken:
					DrawFrame( g, rect, dark, light );
					break;
				case Border.Etched:
					DrawFrame( g, rect, dark, light );
					rect.Inflate( -1, -1 );
					DrawFrame( g, rect, light, dark );
					break;
				case Border.ModalFrame:
					DrawFrame( g, rect, light, dark );
					rect.Inflate( -1, -1 );
					DrawFrame( g, rect, light, dark );
					rect.Inflate( -1, -1 );
					g.DrawRectangle( SystemPens.Control, rect );
					rect.Inflate( -1, -1 );
					DrawFrame( g, rect, dark, light );
					break;
			}
		}

		// top and left edges with topLeft, bottom and right edges with bottomRight
		private static void DrawFrame( Graphics g, Rectangle rect, Pen topLeft, Pen bottomRight )
		{
			g.DrawLine( topLeft, rect.Left, rect.Bottom, rect.Left, rect.Top );
			g.DrawLine( topLeft, rect.Left, rect.Top, rect.Right, rect.Top );
			g.DrawLine( bottomRight, rect.Right, rect.Top, rect.Right, rect.Bottom );
			g.DrawLine( bottomRight, rect.Right, rect.Bottom, rect.Left, rect.Bottom );
		}

		/// <summary>
		/// A colour that names a system colour is looked up again, so it takes the value of the
		/// current theme; other colours stay as they are.
		/// </summary>
		public static void ReInitSystemColor( ref Color color )
		{
			if( color.IsSystemColor )
				color = Color.FromKnownColor( color.ToKnownColor() );
		}

		/// <summary>
		/// Colour matrix that maps each pixel to its luminance (ITU-R 601 weights), keeping alpha.
		/// </summary>
		public static ColorMatrix GetGrayScaleMatrix()
		{
			return new ColorMatrix( new float[][]
				{
					new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
					new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
					new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
					new float[] { 0, 0, 0, 1, 0 },
					new float[] { 0, 0, 0, 0, 1 }
				} );
		}
	}
}
