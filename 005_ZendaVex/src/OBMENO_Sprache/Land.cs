using System.Drawing;
using System.IO;

namespace OBMENO_Sprache
{
    /// <summary>
    /// Ein Land mit seinem Code, seinem Namen und seiner Flagge
    /// </summary>
    public class Land
    {
        /// <summary>
        /// Ländercode, zugleich Spalte der Texttabelle (z.B. "de")
        /// </summary>
        public string Code { get; private set; }

        /// <summary>
        /// Name des Landes in seiner eigenen Sprache
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Flagge in 64 Pixel
        /// </summary>
        public Image Bild_64 { get; private set; }

        internal Land(string csCode, string csName)
        {
            Code = csCode;
            Name = csName;
            string csBild = Path.Combine(FRM_Sprache.DatenPfad, "Flaggen", csCode + ".png");
            Bild_64 = File.Exists(csBild) ? Image.FromFile(csBild) : new Bitmap(64, 64);
        }
    }
}
