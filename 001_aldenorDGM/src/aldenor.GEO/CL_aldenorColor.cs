/*
 * Wraps a System.Drawing color so that XML serialization stores it as one ARGB integer through
 * Argb, while SysColor itself is ignored.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace aldenor.GEO.aldenorTools
{
    /// <summary>Farbe; in XML als ARGB-Wert gespeichert.</summary>
    public class CL_aldenorColor
    {
        [XmlIgnore]
        public Color SysColor = Color.Black;

        public CL_aldenorColor()
        {
        }

        public CL_aldenorColor(Color c)
        {
            SysColor = c;
        }

        /// <summary>ARGB-Wert der Farbe (Serialisierungsform).</summary>
        public int Argb
        {
            get { return SysColor.ToArgb(); }
            set { SysColor = Color.FromArgb(value); }
        }

        /// <summary>Alphakanal (0..255).</summary>
        [XmlIgnore]
        public int Alpha
        {
            get { return SysColor.A; }
            // Keeps the RGB channels and replaces only alpha; a value outside 0..255 throws.
            set { SysColor = Color.FromArgb(value, SysColor); }
        }
    }
}
