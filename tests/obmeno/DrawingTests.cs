/*
 * Exercises the drawing helpers against in-memory VectorDraw documents. Layer states are captured
 * from one document, written to XML, read back and applied to a second document. Hatch visibility
 * is switched across a whole document. Point files in .koo form are loaded as block inserts. The
 * .koo tests first write symbol drawings into the SystemDrawings folder through SymbolFile, then
 * build a standard point-symbol collection rooted at the test folder through Symbols, so the
 * loader can find the files it inserts. Each test gets its own temporary folder, which Dispose
 * deletes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using obmeno.Geo;
using obmeno.VD_Tools;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using Xunit;

namespace Tests.obmeno
{
    public class DrawingTests : ObmenoTestDir
    {
        [Fact]
        public void LayerSettings_CaptureSerializeDeserialize_AndSetDrawingCreatesOnlySpecialLayers()
        {
            // A new document already holds layer 0, so two added layers give three captured
            // states, with 0 first in table order.
            vdDocument clDoc = new vdDocument();
            clDoc.Layers.Add("GeoPunkte").Lock = true;
            clDoc.Layers.Add("Alt").Frozen = true;

            CL_gV_LayerSettings clSettings = new CL_gV_LayerSettings(clDoc);
            Assert.Equal(new[] { "0", "GeoPunkte", "Alt" }, clSettings.Select(s => s.LayerName));
            string csFile = Path.Combine(m_csDir, "layers.xml");
            clSettings.Serialize(csFile);
            // XmlSerializer names the root of a serialized list ArrayOf plus the element type
            // name, so this shows the file holds a list of CL_gV_LayerState entries.
            Assert.Equal("ArrayOfCL_gV_LayerState", XDocument.Load(csFile).Root.Name.LocalName);

            CL_gV_LayerSettings clRead = new CL_gV_LayerSettings();
            Assert.True(clRead.Deserialize(csFile));
            // A missing file is reported by returning false rather than by throwing.
            Assert.False(clRead.Deserialize(Path.Combine(m_csDir, "fehlt.xml")));
            Assert.Equal(3, clRead.Count);

            vdDocument clOther = new vdDocument();
            // Only layers matching the Geo* wildcard are applied: GeoPunkte is created locked and
            // Alt is not created. The last assert shows SetDrawing also removes the unmatched Alt
            // from the settings list, while 0 stays.
            clRead.SetDrawing(clOther, new List<string> { "Geo*" });

            Assert.True(clOther.Layers.FindName("GeoPunkte").Lock);
            Assert.Null(clOther.Layers.FindName("Alt"));
            Assert.Equal(new[] { "0", "GeoPunkte" }, clRead.Select(s => s.LayerName));
        }

        [Fact]
        public void SetVisibilityOfAllHatches_SwitchesEveryHatchAndNothingElse()
        {
            // Two hatches, one on the default layer and one on a user layer, plus a line, show
            // that the switch ignores layers and touches hatch figures only.
            vdDocument clDoc = new vdDocument();
            clDoc.Layers.Add("Flaechen");
            vdPolyhatch clHatch1 = new vdPolyhatch(), clHatch2 = new vdPolyhatch();
            clDoc.Model.Entities.AddItem(clHatch1);
            clHatch2.Layer = clDoc.Layers.FindName("Flaechen");
            clDoc.Model.Entities.AddItem(clHatch2);
            vdLine clLine = new vdLine(clDoc, new gPoint(0, 0, 0), new gPoint(1, 1, 0));
            clDoc.Model.Entities.AddItem(clLine);

            CL_obmenoVDRAW.SetVisibilityOfAllHatches(clDoc, false);
            Assert.Equal(vdFigure.VisibilityEnum.Invisible, clHatch1.visibility);
            Assert.Equal(vdFigure.VisibilityEnum.Invisible, clHatch2.visibility);
            Assert.Equal(vdFigure.VisibilityEnum.Visible, clLine.visibility);

            // Switching back sets hatches to Visible again.
            CL_obmenoVDRAW.SetVisibilityOfAllHatches(clDoc, true);
            Assert.Equal(vdFigure.VisibilityEnum.Visible, clHatch2.visibility);
        }

        /// <summary>A symbol drawing (one line) saved in the stand-in's .vdcl form.</summary>
        string SymbolFile(string csName)
        {
            // Symbol drawings must lie in SystemDrawings under the root later passed to
            // DefineStandard, which is where lookups resolve them by file name.
            string csFile = Path.Combine(m_csDir, "SystemDrawings", csName);
            Directory.CreateDirectory(Path.GetDirectoryName(csFile));
            vdDocument clSym = new vdDocument();
            // A single line from -1 to 1 on X gives the block some geometry to insert.
            clSym.Model.Entities.AddItem(new vdLine(clSym, new gPoint(-1, 0, 0), new gPoint(1, 0, 0)));
            clSym.SaveAs(csFile, null, null);
            return csFile;
        }

        /// <summary>
        /// Built fresh on each call, so every load sees the standard set rooted at this test's
        /// folder.
        /// </summary>
        CL_obmenoPointSymbolCollection Symbols()
        {
            CL_obmenoPointSymbolCollection clCol = new CL_obmenoPointSymbolCollection();
            clCol.DefineStandard(m_csDir);
            return clCol;
        }

        [Fact]
        public void LoadKooFileIntoDrawing_InsertsOneBlockPerLine()
        {
            // points.koo puts two points on the gully symbol and one on the default symbol, so
            // both drawing files are written first.
            SymbolFile("PS_gulli.vdcl");
            SymbolFile("PS_Default.vdcl");
            vdDocument clDoc = new vdDocument();

            // The third argument false reads a decimal point; the German test passes true for a
            // decimal comma.
            Assert.Equal(obmenoResult.Success, CL_obmenoVDRAW.LoadKooFileIntoDrawing(clDoc, Data("points.koo"), false, Symbols()));

            List<vdInsert> clInserts = clDoc.Model.Entities.OfType<vdInsert>().ToList();
            Assert.Equal(3, clInserts.Count);
            // Each insert lands on the layer of its symbol, in the order of the file's lines.
            Assert.Equal(new[] { "OBMENO_PointsGully", "OBMENO_PointsGully", "OBMENO_PointsDefault" }, clInserts.Select(i => i.Layer.Name));
            Assert.Equal(5432110.25, clInserts[1].InsertionPoint.y, 6);
        }

        [Fact]
        public void LoadKooFileIntoDrawing_GermanDecimalComma()
        {
            SymbolFile("PS_gulli.vdcl");
            string csKoo = Path.Combine(m_csDir, "de.koo");
            // One line with fields separated by semicolons and numbers written with decimal
            // commas; 3456790,5 must come back as 3456790.5.
            File.WriteAllText(csKoo, "7;3456790,5;5432110,25;246,1;Gully\n");
            vdDocument clDoc = new vdDocument();

            Assert.Equal(obmenoResult.Success, CL_obmenoVDRAW.LoadKooFileIntoDrawing(clDoc, csKoo, true, Symbols()));
            Assert.Equal(3456790.5, clDoc.Model.Entities.OfType<vdInsert>().Single().InsertionPoint.x, 6);
        }

        /// <summary>
        /// Each case starts with one good line, and exactly one insert is left, so the loader keeps
        /// what it inserted before the failing line and stops there. It reports ErrorFileFormat for
        /// a line with too few fields or a non-numeric coordinate, and PointSymbolNotFound for a
        /// code whose symbol has no drawing file here.
        /// </summary>
        [Theory]
        [InlineData("1001 1.0 2.0 3.0 Gully\nkaputt 1.0\n1003 1.0 2.0 3.0 Gully\n", obmenoResult.ErrorFileFormat, 1)]
        [InlineData("1001 1.0 2.0 3.0 Gully\n1002 1.0 zwei 3.0 Gully\n", obmenoResult.ErrorFileFormat, 1)]
        [InlineData("1001 1.0 2.0 3.0 Gully\n1002 1.0 2.0 3.0 RingRed\n", obmenoResult.PointSymbolNotFound, 1)]
        public void LoadKooFileIntoDrawing_StopsAtBadLineOrMissingSymbol(string csText, obmenoResult eExpected, int nInserted)
        {
            SymbolFile("PS_gulli.vdcl");
            string csKoo = Path.Combine(m_csDir, "bad.koo");
            File.WriteAllText(csKoo, csText);
            vdDocument clDoc = new vdDocument();

            Assert.Equal(eExpected, CL_obmenoVDRAW.LoadKooFileIntoDrawing(clDoc, csKoo, false, Symbols()));
            Assert.Equal(nInserted, clDoc.Model.Entities.OfType<vdInsert>().Count());
        }

        [Fact]
        public void LoadKooFileIntoDrawing_MissingFileAndEmptyTable()
        {
            // A missing .koo file gives FileNotFound.
            Assert.Equal(obmenoResult.FileNotFound,
                CL_obmenoVDRAW.LoadKooFileIntoDrawing(new vdDocument(), Path.Combine(m_csDir, "fehlt.koo"), false, Symbols()));
            // An empty symbol collection, never given DefineStandard, makes the loader return
            // SymbolTableEmpty even for a valid file.
            Assert.Equal(obmenoResult.SymbolTableEmpty,
                CL_obmenoVDRAW.LoadKooFileIntoDrawing(new vdDocument(), Data("points.koo"), false, new CL_obmenoPointSymbolCollection()));
        }
    }
}
