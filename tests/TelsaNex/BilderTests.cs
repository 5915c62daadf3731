/*
 * Checks that Bilder builds its picture list from files next to the running program. A single
 * group template is recoloured into one entry per symbol colour, and user symbols without a
 * picture of their own fall back to a placeholder. Each test creates its files under
 * Application.StartupPath, and the second test also switches the working directory. Everything is
 * removed in finally, and the SystemDrawings folder is deleted only when the test created it, so a
 * folder that already existed is kept.
 */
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
            // Read before CreateDirectory, so the cleanup knows whether the whole SystemDrawings
            // tree belongs to this test.
            bool bCreated = !Directory.Exists(csFolder);
            string csTemplate = Path.Combine(csFolder, "PS_Ring.png");
            Directory.CreateDirectory(csFolder);
            using (Bitmap clTemplate = new Bitmap(4, 4))
            {
                // A new Bitmap starts fully transparent, so only this one pixel is opaque. The
                // assertions expect this pixel to turn red and the untouched corner at (0,0) to
                // keep alpha 0.
                clTemplate.SetPixel(1, 1, Color.Black);
                clTemplate.Save(csTemplate, System.Drawing.Imaging.ImageFormat.Png);
            }
            try
            {
                // The constructor reads the template folder. The result is keyed first by group,
                // which is the template's file name without its extension, and then by symbol
                // name.
                Dictionary<string, Dictionary<string, Bilddaten>> clListe = new Bilder().BilderListe;

                Assert.Equal(new[] { "PS_Ring" }, clListe.Keys);
                // One template yields nine colour variants. The entry button_pkt_Ring02 is the red
                // one, and its BildSpeichern records the group it came from.
                Assert.Equal(9, clListe["PS_Ring"].Count);
                Bilddaten clRed = clListe["PS_Ring"]["button_pkt_Ring02"];
                Assert.Equal("Red", clRed.FarbName);
                Assert.Equal("PS_Ring", clRed.BildSpeichern.Gruppe);
                Bitmap clBild = (Bitmap)clRed.Bild;
                Assert.Equal(Color.Red.ToArgb(), clBild.GetPixel(1, 1).ToArgb());
                // Alpha 0 at (0,0) shows that only the drawn pixel was recoloured and the
                // background stayed transparent.
                Assert.Equal(0, clBild.GetPixel(0, 0).A);
            }
            finally
            {
                File.Delete(csTemplate);
                if (bCreated) Directory.Delete(Path.Combine(Application.StartupPath, "SystemDrawings"), true);
            }
        }

        // User symbols without a picture of their own get the placeholder from the program's folder, whatever the
        // working directory is; the user table is found under C:\obmeno-pilot-data, a folder in the working directory.
        [Fact]
        public void BilderListe_UserSymbolsWithoutPicture_GetThePlaceholderOfTheProgramFolder()
        {
            string csFolder = Path.Combine(Application.StartupPath, "SystemDrawings", "Bilder");
            bool bCreated = !Directory.Exists(csFolder);
            string csPlaceholder = Path.Combine(Application.StartupPath, "BildFehlt.png");
            string csOldCwd = Directory.GetCurrentDirectory();
            string csCwd = Path.Combine(Path.GetTempPath(), "telsanex_" + System.Guid.NewGuid().ToString("N"));
            string csUser = Path.Combine(csCwd, "C:\\obmeno-pilot-data\\UserSymbols");
            Directory.CreateDirectory(csFolder);
            Directory.CreateDirectory(csUser);
            // The user table comes from the data folder beside the test assembly, so its source
            // does not depend on the working directory, which is changed below.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(BilderTests).Assembly.Location), "data", "obmeno", "UserPointSymbolTable.upst"), Path.Combine(csUser, "UserPointSymbolTable.upst"));
            // A 3 by 3 blank image, so a picture width of 3 identifies the placeholder in the
            // assertion.
            using (Bitmap clBlank = new Bitmap(3, 3))
                clBlank.Save(csPlaceholder, System.Drawing.Imaging.ImageFormat.Png);
            // The directory is switched only after every path above is built as an absolute path.
            // The finally block switches back before deleting the temporary folder, because that
            // folder cannot be deleted while it is still the current directory.
            Directory.SetCurrentDirectory(csCwd);
            try
            {
                Dictionary<string, Bilddaten> clEigene = new Bilder().BilderListe["***eigene***"];

                // The copied table is expected to give exactly these two user symbols, in this key
                // order.
                Assert.Equal(new[] { "button_pkt_User00", "button_pkt_User01" }, clEigene.Keys);
                Assert.Equal(3, clEigene["button_pkt_User01"].Bild.Width);
            }
            finally
            {
                Directory.SetCurrentDirectory(csOldCwd);
                Directory.Delete(csCwd, true);
                File.Delete(csPlaceholder);
                if (bCreated) Directory.Delete(Path.Combine(Application.StartupPath, "SystemDrawings"), true);
            }
        }
    }
}
