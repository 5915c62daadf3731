using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TelsaNex;
using Xunit;

namespace Tests.TelsaNex
{
    public class BilderTests
    {
        [Fact]
        public void BilderListe_RecoloursTheGroupTemplateForEverySymbolColour()
        {
            // Bilder reads its templates from <StartupPath>/SystemDrawings/Bilder, the runner's folder.
            string csFolder = Path.Combine(Application.StartupPath, "SystemDrawings", "Bilder");
            // Recorded before CreateDirectory, so the cleanup removes the SystemDrawings tree only
            // when this test made it; otherwise only the template file goes.
            bool bCreated = !Directory.Exists(csFolder);
            string csTemplate = Path.Combine(csFolder, "PS_Ring.png");
            Directory.CreateDirectory(csFolder);
            using (Bitmap clTemplate = new Bitmap(4, 4))
            {
                // A 4×4 bitmap starts fully transparent, so one black pixel shows which pixels get
                // recoloured and which must keep alpha 0.
                clTemplate.SetPixel(1, 1, Color.Black);
                clTemplate.Save(csTemplate, System.Drawing.Imaging.ImageFormat.Png);
            }
            try
            {
                Dictionary<string, Dictionary<string, Bilddaten>> clListe = new Bilder().BilderListe;

                Assert.Equal(new[] { "PS_Ring" }, clListe.Keys);
                // One entry per symbol colour, all made from the single PS_Ring template.
                Assert.Equal(9, clListe["PS_Ring"].Count);
                Bilddaten clRed = clListe["PS_Ring"]["button_pkt_Ring02"];
                Assert.Equal("Red", clRed.FarbName);
                Assert.Equal("PS_Ring", clRed.BildSpeichern.Gruppe);
                Bitmap clBild = (Bitmap)clRed.Bild;
                Assert.Equal(Color.Red.ToArgb(), clBild.GetPixel(1, 1).ToArgb());
                Assert.Equal(0, clBild.GetPixel(0, 0).A);
            }
            finally
            {
                File.Delete(csTemplate);
                if (bCreated) Directory.Delete(Path.Combine(Application.StartupPath, "SystemDrawings"), true);
            }
        }
    }
}
