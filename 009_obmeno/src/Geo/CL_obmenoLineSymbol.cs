/*
 * Holds the display settings of one line symbol. Every constructor ends in the ARGB one, which
 * stores code, width, layer and colour name, builds aldenorColor from the ARGB value, and sets
 * Linetype null, Symbol to the code and the picture path empty. The user-table constructor then
 * overwrites those last three. A colour name becomes ARGB through s_Farben first, then
 * Color.FromName, and black for anything not recognised.
 */
using System.Collections.Generic;
using System.Drawing;
using aldenor.GEO.aldenorTools;

namespace obmeno.Geo
{
    /// <summary>
    /// OBMENO-Liniendarstellung: Code, Breite, Layer, Farbe (Name und Wert) und Linientyp
    /// (null = durchgezogen).
    /// </summary>
    public class CL_obmenoLineSymbol
    {
        /// <summary>
        /// Farbnamen, die Color.FromName nicht kennt.
        /// </summary>
        static readonly Dictionary<string, Color> s_Farben = new Dictionary<string, Color>
        {
            { "Türkis", Color.Turquoise }, { "Tuerkis", Color.Turquoise }
        };

        public string Code { get; set; }
        public double Width { get; set; }
        public string Layername { get; set; }
        public string Colorname { get; set; }
        public CL_aldenorColor aldenorColor { get; set; }
        public string Linetype { get; set; }
        public string Symbol { get; set; }
        public string PathRelative_Pic { get; set; }

        /// <summary>
        /// Farbe aus dem Farbnamen; ein unbekannter Name ergibt Schwarz.
        /// </summary>
        public CL_obmenoLineSymbol(string csCode, double dWidth, string csLayername, string csColorname,
            CL_obmenoLineSymbolCollection _MyCollection)
            : this(csCode, dWidth, csLayername, csColorname, FarbeAusName(csColorname).ToArgb(), _MyCollection)
        {
        }

        public CL_obmenoLineSymbol(string csCode, double dWidth, string csLayername, string csColorname, int nArgb,
            CL_obmenoLineSymbolCollection _MyCollection)
        {
            Code = csCode;
            Width = dWidth;
            Layername = csLayername;
            Colorname = csColorname;
            aldenorColor = new CL_aldenorColor(Color.FromArgb(nArgb));
            Linetype = null;
            Symbol = csCode;
            PathRelative_Pic = string.Empty;
        }

        /// <summary>
        /// Symbol aus einer Benutzertabelle: csPath ist die 5. Spalte (der Linientyp, leer =
        /// durchgezogen), csPathRelPic die 6. (Bild).
        /// </summary>
        public CL_obmenoLineSymbol(string csCode, double dWidth, string csLayername, string csColorname, string csPath,
            CL_obmenoLineSymbolCollection _MyCollection, string csSymbol, string csPathRelPic)
            : this(csCode, dWidth, csLayername, csColorname, _MyCollection)
        {
            // A blank or whitespace-only fifth column gives null, the same solid line the base
            // constructor sets; any other text is kept unchanged as the line type name.
            Linetype = string.IsNullOrWhiteSpace(csPath) ? null : csPath;
            Symbol = csSymbol ?? string.Empty;
            PathRelative_Pic = csPathRelPic ?? string.Empty;
        }

        static Color FarbeAusName(string csColorname)
        {
            Color clFarbe;
            // Null or empty is answered before the lookup, because Dictionary.TryGetValue throws
            // on a null key.
            if (string.IsNullOrEmpty(csColorname)) return Color.Black;
            // The dictionary uses the default case-sensitive comparer, so "Türkis" gives Turquoise
            // while "türkis" goes on to FromName.
            if (s_Farben.TryGetValue(csColorname, out clFarbe)) return clFarbe;
            clFarbe = Color.FromName(csColorname);
            // FromName does not fail on an unknown name; it returns a colour with IsKnownColor
            // false and ARGB zero. So "Red" gives red, while "Rot" gives black.
            return clFarbe.IsKnownColor ? clFarbe : Color.Black;
        }
    }
}
