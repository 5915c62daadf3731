// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Drawing;
using System.Windows.Forms;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;

namespace VectorDraw.Professional.Dialogs
{
    /// <summary>A plain colour dialog on a vdColor: OK takes the chosen colour into it.</summary>
    public class frmColor : Form
    {
        public frmColor(vdColor color)
        {
            Text = "Color";
            Width = 260; Height = 120;
            StartPosition = FormStartPosition.CenterParent;
            Button pick = new Button { Text = "...", Left = 10, Top = 10, Width = 60 };
            Button ok = new Button { Text = "OK", Left = 90, Top = 10, Width = 60, DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", Left = 160, Top = 10, Width = 70, DialogResult = DialogResult.Cancel };
            Panel sample = new Panel { Left = 10, Top = 45, Width = 220, Height = 20, BackColor = color.SystemColor };
            pick.Click += (s, e) =>
            {
                using (ColorDialog dlg = new ColorDialog { Color = sample.BackColor })
                    if (dlg.ShowDialog(this) == DialogResult.OK) sample.BackColor = dlg.Color;
            };
            ok.Click += (s, e) =>
            {
                // a colour on a palette keeps a palette index: its own when unchanged, else the nearest entry's
                if (color.Palette == null) color.FromSystemColor(sample.BackColor);
                else if (sample.BackColor.ToArgb() != color.SystemColor.ToArgb() || color.ColorIndex < 0) color.ColorIndex = Nearest(color.Palette, sample.BackColor);
            };
            Controls.AddRange(new System.Windows.Forms.Control[] { pick, ok, cancel, sample });
            AcceptButton = ok; CancelButton = cancel;
        }

        private static short Nearest(vdPalette palette, Color c)
        {
            short best = 0;
            int bestDistance = int.MaxValue;
            for (short i = 0; i < palette.Count; i++)
            {
                Color p = palette[i].SystemColor;
                int d = (p.R - c.R) * (p.R - c.R) + (p.G - c.G) * (p.G - c.G) + (p.B - c.B) * (p.B - c.B);
                if (d < bestDistance) { bestDistance = d; best = i; }
            }
            return best;
        }
    }
}
