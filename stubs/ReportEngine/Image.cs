// Stand-in for the report engine's image type (Siberix.Graphics.Image), written for SiberixReportProcessor.
using System.IO;

namespace Siberix.Graphics
{
	/// <summary>
	/// JPEG or PNG bytes to place in a report.
	/// </summary>
	public class Image
	{
		/// <summary>
		/// Takes the whole stream from offset 0, wherever its position stands (callers write
		/// into a MemoryStream and hand it over without rewinding).
		/// </summary>
		public Image(Stream stream)
		{
			MemoryStream ms = stream as MemoryStream;
			if (ms == null)
			{
				ms = new MemoryStream();
				if (stream.CanSeek)
					stream.Position = 0;
				stream.CopyTo(ms);
			}
			Data = ms.ToArray();
		}

		internal byte[] Data { get; private set; }
	}
}
