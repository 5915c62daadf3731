// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Drawing;
using VectorDraw.Professional.vdCollections;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>A colour: a system colour, or an index into a palette (setting ColorIndex takes the palette colour).</summary>
    public class vdColor
    {
        private short m_ColorIndex = -1;

        public vdColor() { SystemColor = Color.White; }
        public vdColor(Color color) { SystemColor = color; }

        public vdPalette Palette { get; set; }
        public Color SystemColor { get; set; }
        public byte AlphaBlending { get; set; } = 255;

        /// <summary>Palette index, -1 when the colour is a plain system colour.</summary>
        public short ColorIndex
        {
            get { return m_ColorIndex; }
            set
            {
                m_ColorIndex = value;
                vdPalette pal = Palette ?? vdPalette.Default;
                if (value >= 0 && value < pal.Count) SystemColor = pal[value].SystemColor;
            }
        }

        public void FromSystemColor(Color color)
        {
            SystemColor = color;
            m_ColorIndex = -1;
        }

        internal vdColor Copy()
        {
            vdColor c = new vdColor(SystemColor) { Palette = Palette, AlphaBlending = AlphaBlending };
            c.m_ColorIndex = m_ColorIndex;
            return c;
        }
    }
}
