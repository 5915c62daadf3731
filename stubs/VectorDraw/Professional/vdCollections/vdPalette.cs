// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Drawing;
using VectorDraw.Professional.vdObjects;

namespace VectorDraw.Professional.vdCollections
{
    /// <summary>An indexed colour table (256 entries) and the background colour.</summary>
    public class vdPalette
    {
        internal static readonly vdPalette Default = new vdPalette();

        private readonly vdColor[] m_Colors = new vdColor[256];

        public vdPalette()
        {
            Color[] basic = { Color.Black, Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.White, Color.Gray, Color.LightGray };
            for (int i = 0; i < m_Colors.Length; i++)
            {
                Color c;
                if (i < basic.Length) c = basic[i];
                else if (i >= 250) { int g = 51 * (i - 250); c = Color.FromArgb(g, g, g); }
                else
                {
                    // a plain hue wheel for the rest of the table
                    double h = ((i - 10) / 10) * 15.0, v = ((i % 10) < 5) ? 1.0 : 0.6;
                    c = FromHue(h, v);
                }
                m_Colors[i] = new vdColor(c) { Palette = this };
                m_Colors[i].ColorIndex = (short)i;
            }
        }

        public Color Background { get; set; } = Color.White;
        public int Count { get { return m_Colors.Length; } }
        public vdColor this[int i] { get { return m_Colors[i]; } set { m_Colors[i] = value; } }

        private static Color FromHue(double h, double v)
        {
            double x = 1 - System.Math.Abs((h / 60.0) % 2 - 1);
            double r = 0, g = 0, b = 0;
            if (h < 60) { r = 1; g = x; } else if (h < 120) { r = x; g = 1; } else if (h < 180) { g = 1; b = x; }
            else if (h < 240) { g = x; b = 1; } else if (h < 300) { r = x; b = 1; } else { r = 1; b = x; }
            return Color.FromArgb((int)(r * v * 255), (int)(g * v * 255), (int)(b * v * 255));
        }
    }
}
