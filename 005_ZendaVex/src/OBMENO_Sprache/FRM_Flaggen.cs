using System;
using System.Drawing;
using System.Windows.Forms;

namespace OBMENO_Sprache
{
    /// <summary>
    /// Auswahl des Landes über seine Flagge
    /// </summary>
    public class FRM_Flaggen : Form
    {
        /// <summary>
        /// Größe der angezeigten Flaggen
        /// </summary>
        public enum Bildformate
        {
            Bild_64 = 64
        }

        /// <summary>
        /// Übersetzung des gewählten Landes; ohne Auswahl die bisherige
        /// </summary>
        public FRM_Sprache neueLaendereinstellung;

        /// <summary>
        /// Zeigt die Flaggen aller Länder der Texttabelle
        /// </summary>
        /// <param name="Uebersetzung">aktuelle Übersetzung</param>
        /// <param name="bAnPositionAnzeigen">true: der Dialog erscheint an der Position, sonst in Bildschirmmitte</param>
        /// <param name="Position">Position des Dialogs</param>
        /// <param name="Bildformat">Größe der Flaggen</param>
        public FRM_Flaggen(FRM_Sprache Uebersetzung, bool bAnPositionAnzeigen, Point Position, Bildformate Bildformat)
        {
            neueLaendereinstellung = Uebersetzung;
            int nGroesse = (int)Bildformat;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            Text = Uebersetzung.aktuellesLand.Name;
            StartPosition = bAnPositionAnzeigen ? FormStartPosition.Manual : FormStartPosition.CenterScreen;
            Location = Position;
            FlowLayoutPanel PNL_Flaggen = new FlowLayoutPanel { Dock = DockStyle.Fill, Name = "PNL_Flaggen" };
            foreach (Land land in FRM_Sprache.Laender())
            {
                PictureBox PIC_Flagge = new PictureBox
                {
                    Name = "PIC_" + land.Code,
                    Tag = land.Code,
                    Image = land.Bild_64,
                    Size = new Size(nGroesse, nGroesse),
                    SizeMode = PictureBoxSizeMode.Zoom,
                    BorderStyle = land.Code == Uebersetzung.Code ? BorderStyle.Fixed3D : BorderStyle.FixedSingle,
                    Cursor = Cursors.Hand
                };
                PIC_Flagge.Click += PIC_Flagge_Click;
                Label LBL_Land = new Label { Text = land.Name, AutoSize = false, Size = new Size(nGroesse, 20), TextAlign = ContentAlignment.TopCenter };
                FlowLayoutPanel PNL_Land = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
                PNL_Land.Controls.Add(PIC_Flagge);
                PNL_Land.Controls.Add(LBL_Land);
                PNL_Flaggen.Controls.Add(PNL_Land);
            }

            Controls.Add(PNL_Flaggen);
            ClientSize = new Size(Math.Max(1, PNL_Flaggen.Controls.Count) * (nGroesse + 12), nGroesse + 36);
        }

        private void PIC_Flagge_Click(object sender, EventArgs e)
        {
            string csCode = (string)((Control)sender).Tag;
            if (csCode != neueLaendereinstellung.Code) neueLaendereinstellung = new FRM_Sprache(csCode);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
