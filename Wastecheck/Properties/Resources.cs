using System.Drawing;
using System.IO;

namespace Wastecheck.Properties
{
    /// <summary>
    /// Die Bilder des Programms, eingebettet als Ressourcen "Wastecheck.Resources.&lt;Name&gt;.png".
    /// </summary>
    internal class Resources
    {
        internal static Image ReportCover { get { return Load("ReportCover"); } }
        internal static Image ReportHeader { get { return Load("ReportHeader"); } }
        internal static Image ReportFooter { get { return Load("ReportFooter"); } }
        internal static Image warning { get { return Load("warning"); } }

        private static Image Load(string name)
        {
            using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("Wastecheck.Resources." + name + ".png"))
            {
                // Bitmap needs its stream while it lives, so the image is copied.
                using (Image img = Image.FromStream(s))
                    return new Bitmap(img);
            }
        }
    }
}
