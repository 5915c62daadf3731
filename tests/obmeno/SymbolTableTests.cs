/*
 * Checks the symbol tables used when measuring. Codes are loaded from a text file and saved back.
 * Point symbols and line symbols each come from a standard set plus an optional user table, with
 * user entries found first. A point lookup resolves a code or a drawing file name to a symbol
 * whose file lies under a root folder. When the code is unknown or its file is absent, the lookup
 * returns PointDefault instead of failing. StandardPoints creates empty files for the two drawings
 * the tests expect to resolve.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using obmeno.Geo;
using Xunit;

namespace Tests.obmeno
{
    public class SymbolTableTests : ObmenoTestDir
    {
        [Fact]
        public void CodeTable_LoadsSkippingCommentsBlankAndMultiFieldLines_AndSavesBack()
        {
            CL_obmenoCodeCollection clCodes = new CL_obmenoCodeCollection();
            clCodes.LoadCodeTableFromFile(Data("codes.txt"));
            // Keys stay in file order; saving keeps that order, so the appended Zaun comes last
            // after the reload.
            Assert.Equal(new[] { "Kante", "Gully", "Baum" }, clCodes.Items.Keys);

            // SetToCodeTable adds a new code at the end.
            clCodes.SetToCodeTable(new CL_obmenoCode("Zaun"));
            string csOut = Path.Combine(m_csDir, "codes.csv");
            Assert.True(clCodes.SaveCodeTableToFile(csOut));

            CL_obmenoCodeCollection clAgain = new CL_obmenoCodeCollection();
            clAgain.LoadCodeTableFromFile(csOut);
            Assert.Equal(new[] { "Kante", "Gully", "Baum", "Zaun" }, clAgain.Items.Keys);
        }

        [Fact]
        public void CodeTable_RepeatedCodeThrows_AndSaveWithoutFileIsRefused()
        {
            CL_obmenoCodeCollection clCodes = new CL_obmenoCodeCollection();
            // With no file name given and none loaded before, saving returns false.
            Assert.False(clCodes.SaveCodeTableToFile());
            clCodes.SetToCodeTable(new CL_obmenoCode("Kante"));
            // Codes are unique keys: adding Kante again throws ArgumentException instead of
            // replacing it.
            Assert.Throws<ArgumentException>(() => clCodes.SetToCodeTable(new CL_obmenoCode("Kante")));
        }

        CL_obmenoPointSymbolCollection StandardPoints()
        {
            // Empty files are enough here; only these two files exist, and every other standard
            // symbol falls back.
            Touch("SystemDrawings", "PS_gulli.vdcl");
            Touch("SystemDrawings", "PS_Default.vdcl");
            CL_obmenoPointSymbolCollection clCol = new CL_obmenoPointSymbolCollection();
            clCol.DefineStandard(m_csDir);
            return clCol;
        }

        [Fact]
        public void PointSymbols_StandardSet_LooksUpByCodeAndByFile_FallingBackToDefault()
        {
            CL_obmenoPointSymbolCollection clCol = StandardPoints();
            // The standard set holds 44 symbols even though only two of their files exist.
            Assert.Equal(44, clCol.Items.Count);

            CL_obmenoPointSymbol clGully = clCol.GetItem("Gully");
            Assert.Equal("OBMENO_PointsGully", clGully.Layername);
            // FullFilename joins the root, SystemDrawings and the symbol's file name.
            Assert.Equal(Path.Combine(m_csDir, "SystemDrawings", "PS_gulli.vdcl"), clGully.FullFilename);
            Assert.Equal("PointDefault", clCol.GetItem("RingRed").Code);       // its file is missing

            CL_obmenoPointSymbol clBySymbol;
            // GetItem_Symbol looks up by drawing file name and tells by its return value whether
            // it found one. On a miss the out value still holds PointDefault.
            Assert.True(clCol.GetItem_Symbol("PS_gulli.vdcl", out clBySymbol));
            Assert.Equal("Gully", clBySymbol.Code);
            Assert.False(clCol.GetItem_Symbol("Gully", out clBySymbol));      // a code is no file name
            Assert.Equal("PointDefault", clBySymbol.Code);
        }

        [Fact]
        public void PointSymbols_UserTable_ComesFirst_UsesItsOwnRoot_AndMissesFallBack()
        {
            CL_obmenoPointSymbolCollection clCol = StandardPoints();
            string csUserRoot = Path.Combine(m_csDir, "User");
            string csRohr = Touch("User", "CylindricalTubes", "PS_Rohr.vdcl");

            // User symbol files are resolved under the root given here, User, not under the
            // standard root.
            clCol.LoadUserSymbolTableFromFile(Data("UserPointSymbolTable.upst"), csUserRoot);

            // User entries are keyed by their button names in file order.
            Assert.Equal(new[] { "button_pkt_User00", "button_pkt_User01" }, clCol.UserSymbolTable.Items.Keys);
            Assert.Equal(0.75, clCol.UserSymbolTable.Items["button_pkt_User01"].Scale);
            // Rohr resolves to the file created above through the user table, while Gully is still
            // found in the standard set.
            Assert.Equal(csRohr, clCol.GetItem("Rohr").FullFilename);
            Assert.Equal("Gully", clCol.GetItem("Gully").Code);
            Assert.Equal("PointDefault", clCol.GetItem("Schacht").Code);      // user file missing
            // The overload without an out parameter returns PointDefault directly for an unknown
            // file name.
            Assert.Equal("PointDefault", clCol.GetItem_Symbol("PS_nix.vdcl").Code);
        }

        [Fact]
        public void PointSymbols_SavedTable_LoadsBackAsUserTable()
        {
            CL_obmenoPointSymbolCollection clCol = StandardPoints();
            string csOut = Path.Combine(m_csDir, "points.upst");
            // The standard set is written in the user-table format; an empty path is refused.
            Assert.True(clCol.SavePointTableToFile(csOut, null));
            Assert.False(clCol.SavePointTableToFile("", null));

            CL_obmenoPointSymbolCollection clOther = StandardPoints();
            clOther.LoadUserSymbolTableFromFile(csOut, m_csDir);
            Assert.Equal(28, clOther.UserSymbolTable.Items.Count);               // the loader keeps 28 rows
            // Code, scale and layer of the first 28 symbols match in order, so saving keeps both
            // order and values.
            Assert.Equal(clCol.Items.Values.Take(28).Select(s => s.Code + s.Scale + s.Layername),
                         clOther.UserSymbolTable.Items.Values.Select(s => s.Code + s.Scale + s.Layername));
            // Through the reloaded table, Gully resolves to the same full path as through the
            // standard set.
            Assert.Equal(clCol.GetItem("Gully").FullFilename, clOther.GetItem("Gully").FullFilename);
        }

        [Fact]
        public void LineSymbols_StandardSet_UserTable_AndSaveRoundTrip()
        {
            CL_obmenoLineSymbolCollection clCol = new CL_obmenoLineSymbolCollection();
            clCol.DefineStandard();
            // Thirteen standard line symbols; SolidRed is red, on OBMENO_LinesRed, with no named
            // line type.
            Assert.Equal(13, clCol.Items.Count);
            CL_obmenoLineSymbol clRed = clCol.GetItem("SolidRed");
            Assert.Equal("OBMENO_LinesRed", clRed.Layername);
            Assert.Equal(Color.Red.ToArgb(), clRed.aldenorColor.Argb);
            Assert.Null(clRed.Linetype);
            // Unknown codes fall back to LineDefault.
            Assert.Equal("LineDefault", clCol.GetItem("Unbekannt").Code);

            clCol.LoadUserSymbolTableFromFile(Data("UserLineSymbolTable.ulst"));
            CL_obmenoLineSymbol clZaun = clCol.GetItem("Zaun");
            Assert.Equal(0.25, clZaun.Width);
            Assert.Equal("DASHED", clZaun.Linetype);
            Assert.Equal(Color.Turquoise.ToArgb(), clZaun.aldenorColor.Argb);
            // A user entry without a line type gets null, like the standard symbols.
            Assert.Null(clCol.GetItem("Bordstein").Linetype);
            // Loading the user table keeps the standard codes reachable.
            Assert.Equal("SolidRed", clCol.GetItem("SolidRed").Code);
            Assert.Equal("LineDefault", clCol.GetItem("Unbekannt").Code);     // user table loaded, code unknown

            string csOut = Path.Combine(m_csDir, "lines.ulst");
            // The whole Items collection is written and comes back as the other collection's user
            // table, with the same order, code, width, layer and colour name.
            Assert.True(clCol.SaveLineTableToFile(csOut));
            CL_obmenoLineSymbolCollection clOther = new CL_obmenoLineSymbolCollection();
            clOther.LoadUserSymbolTableFromFile(csOut);
            Assert.Equal(clCol.Items.Values.Select(s => s.Code + s.Width + s.Layername + s.Colorname),
                         clOther.UserSymbolTable.Items.Values.Select(s => s.Code + s.Width + s.Layername + s.Colorname));
        }
    }
}
