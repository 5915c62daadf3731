/*
 * Exercises the file formats of CL_melbeVik on the small models from DgmTestHilfe: REB written in
 * fixed columns and read back, LandXML and TIN round trips, the volume REB output with its result
 * list and PDF, dg1 save and load, and the saved environment list. Each round trip writes to a
 * temporary folder and reads the file into a new CL_melbeVik with its own CL_melbeVik_App, so
 * nothing carries over in memory. The final tests check that every listed reader and writer
 * rejects an empty file name, and that broken or missing inputs yield distinct result codes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using aldenor.DGM;
using aldenor.GEO;
using Xunit;

namespace Tests.aldenorDGM
{
    /// <summary>File jobs of CL_melbeVik: REB, LandXML, TIN, volume calculation with PDF, dg1.</summary>
    public class DgmDateienTests
    {
        [Fact]
        public void RebExport_SchreibtPunkteUndDreieckeInFestenSpalten()
        {
            string csFile = Path.Combine(DgmTestHilfe.TempDir(), "hang.da45");
            Assert.Equal(DGM_Result.OK, DgmTestHilfe.Quadrat().eExportToREBfile(csFile));
            // Lines are compared as text, so field widths and padding are part of the expected
            // format. Point 3 of Quadrat, at X 1010, Y 2010 and Z 107.5, appears as 1010000,
            // 2010000 and 107500 thousandths.
            string[] vcs = File.ReadAllLines(csFile);
            Assert.Equal("00 REB-Export REB 22.013 DGM hang", vcs[0]);
            // record 45: number in columns 3-9, X/Y/Z in thousandths, 10 columns each from column 11
            Assert.Equal("45      3    1010000   2010000    107500", vcs[3]);
            Assert.Equal("58     10          2         1         3         4", vcs[6]);
            // The file holds seven lines: the header, four point records in vcs[1] to vcs[4], and
            // two triangle records, the second of which is vcs[6].
            Assert.Equal(7, vcs.Length);
        }

        [Fact]
        public void RebImport_LiestDenExportZurueck()
        {
            string csFile = Path.Combine(DgmTestHilfe.TempDir(), "hang.da45");
            DgmTestHilfe.Quadrat().eExportToREBfile(csFile);
            CL_melbeVik dgm = new CL_melbeVik(new CL_melbeVik_App());
            // Reading back the file just written must restore point numbers as text and turn the
            // thousandths back into metres: 107500 becomes 107.5.
            Assert.Equal(DGM_Result.OK, dgm.eLoad_REB(csFile));
            Assert.Equal(4, dgm.Punkte.Count);
            Assert.Equal("3", dgm.Punkte[2].PunktNr);
            Assert.Equal(107.5, dgm.Punkte[2].Koordinaten.Z, 9);
            // Triangle corners are zero-based positions in Punkte, so triangle 2 uses the first,
            // third and fourth points.
            Assert.Equal(new[] { 0, 2, 3 }, new[] { dgm.Dreiecke[1].m_lIndPkt1, dgm.Dreiecke[1].m_lIndPkt2, dgm.Dreiecke[1].m_lIndPkt3 });
        }

        [Fact]
        public void RebImport_RandlinieWirdAussenrand()
        {
            CL_melbeVik dgm = new CL_melbeVik(new CL_melbeVik_App());
            // hang.reb also contains a boundary line, which becomes the outer edge Rand.
            Assert.Equal(DGM_Result.OK, dgm.eLoad_REB(DgmTestHilfe.Data("hang.reb")));
            Assert.Equal(2, dgm.Dreiecke.Count);
            Assert.NotNull(dgm.Rand);
            Assert.True(dgm.Rand.Closed);
            // A closed ring of point indices repeats its first index at the end.
            Assert.Equal(new[] { 0, 1, 2, 3, 0 }, dgm.Rand.ToArray());
        }

        [Fact]
        public void LandXml_ExportUndImport_GleichePunkteUndFlaechen()
        {
            CultureInfo ciAlt = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as decimal separator. The round trip therefore checks that the
            // XML is written and read independently of the thread culture, which finally restores.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string csFile = Path.Combine(DgmTestHilfe.TempDir(), "hang.xml");
                CL_melbeVik dgm = DgmTestHilfe.Quadrat();
                // A fractional X of 1010.125 must survive the trip to nine decimals.
                dgm.Punkte[1].Koordinaten.X = 1010.125;
                Assert.True(dgm.ExportToLandXML(csFile));
                CL_melbeVik clNeu = new CL_melbeVik(new CL_melbeVik_App());
                Assert.Equal(DGM_Result.OK, clNeu.eLoad_LandXML(csFile, 0));
                Assert.Equal(4, clNeu.Punkte.Count);
                for (int i = 0; i < 4; i++)
                {
                    Assert.Equal(dgm.Punkte[i].Koordinaten.X, clNeu.Punkte[i].Koordinaten.X, 9);
                    Assert.Equal(dgm.Punkte[i].Koordinaten.Y, clNeu.Punkte[i].Koordinaten.Y, 9);
                    Assert.Equal(dgm.Punkte[i].Koordinaten.Z, clNeu.Punkte[i].Koordinaten.Z, 9);
                }
                Assert.Equal(2, clNeu.Dreiecke.Count);
                for (int j = 0; j < 2; j++)
                    Assert.Equal(new[] { dgm.Dreiecke[j].m_lIndPkt1, dgm.Dreiecke[j].m_lIndPkt2, dgm.Dreiecke[j].m_lIndPkt3 },
                                 new[] { clNeu.Dreiecke[j].m_lIndPkt1, clNeu.Dreiecke[j].m_lIndPkt2, clNeu.Dreiecke[j].m_lIndPkt3 });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = ciAlt;
            }
        }

        [Fact]
        public void Tin_ExportUndImport_MitGeloeschtemDreieckUndAusgeschlossenemPunkt()
        {
            string csFile = Path.Combine(DgmTestHilfe.TempDir(), "hang.koo");
            CL_melbeVik dgm = DgmTestHilfe.Quadrat();
            dgm.FileName_Pkt = csFile;
            // Point 4 is excluded, and a third triangle is added and then marked deleted. The file
            // must count only two triangles, and the excluded flag must come back on load.
            dgm.Punkte[3].Beruecksichtigen = false;
            dgm.AddDreieck(1, 2, 3);
            dgm.Dreiecke[2].m_lIndPkt1 = -1;  // deleted triangles keep -1 and are not written
            Assert.Equal(DGM_Result.OK, dgm.ExportToTINfile(csFile));
            Assert.Contains("TRI 2", File.ReadAllLines(csFile));

            CL_melbeVik clNeu = new CL_melbeVik(new CL_melbeVik_App());
            Assert.Equal(DGM_Result.OK, clNeu.eLoad_TIN_File(csFile));
            Assert.Equal(4, clNeu.Punkte.Count);
            Assert.False(clNeu.Punkte[3].Beruecksichtigen);
            Assert.True(clNeu.Punkte[2].Beruecksichtigen);
            Assert.Equal(2, clNeu.Dreiecke.Count);
            Assert.Equal(107.5, clNeu.Punkte[2].Koordinaten.Z, 6);
            // After loading, FileName_Pkt holds only the file name, without its folder.
            Assert.Equal("hang.koo", clNeu.FileName_Pkt);
        }

        [Fact]
        public void Massenberechnung_RebDateiErgebnislisteUndPdf()
        {
            string csDir = DgmTestHilfe.TempDir();
            CL_melbeVik dgm = DgmTestHilfe.Quadrat();
            // Two identical models stand for the upper and the lower surface. Their file names
            // give the horizon names oben and unten used in the result list.
            dgm.FileName_Pkt = Path.Combine(csDir, "oben.dg1");
            CL_melbeVik dgm1 = DgmTestHilfe.Quadrat();
            dgm1.FileName_Pkt = Path.Combine(csDir, "unten.koo");

            string csReb = Path.Combine(csDir, "masse.reb");
            // Returns an open writer that the boundary line call and the DG3 call both append to.
            StreamWriter w = dgm.StartExportToREBfile_Massenberechnung(csReb);
            PolyLine3D clLinie = new PolyLine3D();
            // The boundary closes by repeating its first point: 1000/2000, 1010/2000, 1010/2010
            // and back to 1000/2000.
            foreach (double[] p in new[] { new[] { 1000.0, 2000.0 }, new[] { 1010.0, 2000.0 }, new[] { 1010.0, 2010.0 }, new[] { 1000.0, 2000.0 } })
                clLinie.Add(new Point3D(p[0], p[1], 0));
            Assert.True(dgm.ExportToREBfile_Abrechnungslinie(w, clLinie));
            Assert.True(dgm.ExportToREBfile_Massenberechnung_DG3(w));
            string[] vcs = File.ReadAllLines(csReb);
            Assert.StartsWith("00 REB-Export REB 22.114 DGM Massenberechnung masse", vcs[0]);
            Assert.Equal(3, vcs.Count(l => l.StartsWith("30")));
            Assert.Equal("49   A     1      AL1     AL2     AL3", vcs.Single(l => l.StartsWith("49")));
            Assert.Equal("45     13    1010000   2010000    107500", vcs.First(l => l.StartsWith("45     13")));
            // The same point 3 appears as 13 and as 23, with different heights, so the points of
            // each horizon get numbers of their own.
            Assert.Equal("45     23    1010000   2010000    109500", vcs.First(l => l.StartsWith("45     23")));
            // every triangle record keeps the 10-column fields: third point number in columns 43-50
            string[] v58 = vcs.Where(l => l.StartsWith("58")).ToArray();
            Assert.Equal(4, v58.Length);
            Assert.All(v58, l => Assert.Equal(50, l.Length));
            // Substring(42, 8) is zero-based, so it covers columns 43 to 50; it holds the
            // right-aligned point number 24.
            Assert.Equal("      24", v58[3].Substring(42, 8));

            string csListe = Path.Combine(csDir, "masse.lst");
            // The writer is closed at once because only the header lines are checked. The lower
            // horizon unten comes first with 10, then the upper horizon oben with 20.
            dgm.StartExportToREB_MassenberechnungResultListing(csListe, dgm1).Close();
            string[] vcsListe = File.ReadAllLines(csListe);
            Assert.Equal("1. Horizont                   unten    10", vcsListe[1]);
            Assert.Equal("2. Horizont                    oben    20", vcsListe[2]);

            string csPdf = Path.Combine(csDir, "masse.pdf");
            // A null first argument is accepted here. The figures go into a PDF that must start
            // with the %PDF- signature and contain a single page.
            dgm.ExportREB_ResultPDF(null, "Projekt", "unten", "oben", csPdf, 120.5, 30.25, 80, 20, 81, 21, 82, 22);
            Assert.StartsWith("%PDF-", File.ReadAllText(csPdf));
            using (PdfSharp.Pdf.PdfDocument clPdf = PdfSharp.Pdf.IO.PdfReader.Open(csPdf, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                Assert.Equal(1, clPdf.PageCount);
        }

        [Fact]
        public void Dg1_SpeichernUndLaden()
        {
            string csDir = DgmTestHilfe.TempDir();
            CL_melbeVik dgm = DgmTestHilfe.Quadrat();
            // The outer boundary runs through points 1 to 4, and a break line goes from 2 to 4,
            // both given as point numbers. After loading they return as zero-based indices: 0, 1,
            // 2, 3, 0 and 1, 3.
            dgm.LadeRandPolygoneVektor(new[] { "1", "2", "3", "4" }.ToList(), false);
            dgm.LadeBruchkantenVektor(new[] { "2", "4" }.ToList(), false);
            dgm.Punkte[3].Beruecksichtigen = false;
            // the name as the user typed it, upper case extension included (file names are case sensitive here)
            dgm.FileName_Pkt = Path.Combine(csDir, "hang.DG1");
            Assert.Equal(DGM_Result.OK, dgm.SaveDgmToFile());
            Assert.True(File.Exists(Path.Combine(csDir, "hang.DG1")));

            // the header is read the way the .dg3 reader of the drawing part reads it
            using (BinaryReader r = new BinaryReader(File.OpenRead(dgm.FileName_Dg1)))
            {
                // The header starts with 18 characters: a G, the DgmDGXversion text, and a
                // three-digit number at positions 11 to 13, which must be 5.
                string csVersion = new string(r.ReadChars(18));
                Assert.Equal('G', csVersion[0]);
                Assert.Contains(CL_melbeVik.DgmDGXversion, csVersion);
                Assert.Equal(5, int.Parse(csVersion.Substring(11, 3)));
            }

            CL_melbeVik clNeu = new CL_melbeVik(new CL_melbeVik_App());
            clNeu.FileName_Pkt = Path.Combine(csDir, "hang.DG1");
            Assert.True(clNeu.LoadKomplett(false));
            // After loading, FileName_Pkt switches to the .koo name beside the dg1, and BaseName
            // is that name without its folder or extension.
            Assert.Equal(Path.Combine(csDir, "hang.koo"), clNeu.FileName_Pkt);
            Assert.Equal("hang", clNeu.BaseName);
            Assert.Equal(4, clNeu.Punkte.Count);
            Assert.Equal("4", clNeu.Punkte[3].PunktNr);
            Assert.False(clNeu.Punkte[3].Beruecksichtigen);
            Assert.Equal(dgm.Punkte[2].Attribut, clNeu.Punkte[2].Attribut);
            Assert.Equal(2, clNeu.Dreiecke.Count);
            Assert.Equal(new[] { 0, 1, 2, 3, 0 }, clNeu.Rand.ToArray());
            Assert.Equal(E_melbeVik_Poly.BRUCHKANTE, clNeu.Bruchkanten[0].PolyType);
            Assert.Equal(new[] { 1, 3 }, clNeu.Bruchkanten[0].ToArray());
            Assert.True(clNeu.MitAussenrand && clNeu.MitBruchkanten);
            Assert.Equal(1010.0, clNeu.R_max);
        }

        [Fact]
        public void Umgebung_WirdGespeichertGefundenUndAktuell()
        {
            string csDir = DgmTestHilfe.TempDir();
            CL_melbeVik_App clApp = new CL_melbeVik_App();
            CL_melbeVik_EnvItem env = new CL_melbeVik_EnvItem { Name = "Default Data", Path = csDir };
            // IndexOf is negative for an item not yet in the list, and Add returns the new item's
            // index, which is 0 for the first item.
            Assert.True(clApp.Enviroment.IndexOf(env) < 0);
            Assert.Equal(0, clApp.Enviroment.Add(env));
            string csEnx = Path.Combine(csDir, "user.enx");
            clApp.Enviroment.Serialize(csEnx);

            CL_melbeVik_App clApp2 = new CL_melbeVik_App();
            Assert.True(clApp2.Enviroment.Deserialize(csEnx));
            // Names match regardless of case, so default data finds the saved entry Default Data.
            int id = clApp2.Enviroment.IndexOf(new CL_melbeVik_EnvItem { Name = "default data" });
            Assert.Equal(0, id);
            clApp2.Enviroment.SetAktuell(id);
            Assert.Equal(csDir, clApp2.DefaultDataPath);
            // SetAktuell makes the entry's folder the DefaultDataPath. m_IO_CultureInfo formats
            // 4512.5 with a point as decimal separator and no group separator.
            Assert.Equal("4512.5", string.Format(clApp2.m_IO_CultureInfo, "{0}", 4512.5));
        }

        /// <summary>
        /// Each row pairs a job name with a call on a model and a file name. The name is reused as
        /// the assertion message, so a failing row can be told apart from the others.
        /// </summary>
        public static TheoryData<string, Func<CL_melbeVik, string, DGM_Result>> Aufrufe = new TheoryData<string, Func<CL_melbeVik, string, DGM_Result>>
        {
            { "REB-Export", (d, f) => d.eExportToREBfile(f) },
            { "LandXML-Export", (d, f) => d.eExportToLandXML(f) },
            { "TIN-Export", (d, f) => d.ExportToTINfile(f) },
            { "LandXML-Import", (d, f) => d.eLoad_LandXML(f, 0) },
            { "TIN-Import", (d, f) => d.eLoad_TIN_File(f) },
            { "REB-Import", (d, f) => d.eLoad_REB(f) },
            { "dg1", (d, f) => { d.FileName_Pkt = f; return d.SaveDgmToFile(); } },
        };

        [Theory]
        [MemberData(nameof(Aufrufe))]
        public void LeererDateiname_WirdAbgewiesen(string csJob, Func<CL_melbeVik, string, DGM_Result> fkt)
        {
            // Assert.True with a message is used here so the job name appears in the failure
            // output.
            Assert.True(fkt(DgmTestHilfe.Quadrat(), "") == DGM_Result.ERR_Filename_NullOrEmpty, csJob);
        }

        [Fact]
        public void Import_Fehlerfaelle()
        {
            string csDir = DgmTestHilfe.TempDir();
            CL_melbeVik dgm = new CL_melbeVik(new CL_melbeVik_App());
            // The codes tell the causes apart: a file that is not REB gives ERR_ReadingFile and a
            // missing REB file gives ERR_OpeningInputFile, while a missing TIN file gives
            // ERR_ReadingFile.
            Assert.Equal(DGM_Result.ERR_ReadingFile, dgm.eLoad_REB(DgmTestHilfe.Data("kein_reb.xml")));
            Assert.Equal(DGM_Result.ERR_LessThan3Points, new CL_melbeVik(new CL_melbeVik_App()).eLoad_REB(DgmTestHilfe.Data("zwei_punkte.reb")));
            Assert.Equal(DGM_Result.ERR_OpeningInputFile, new CL_melbeVik(new CL_melbeVik_App()).eLoad_REB(Path.Combine(csDir, "fehlt.reb")));
            Assert.Equal(DGM_Result.ERR_ReadingFile, new CL_melbeVik(new CL_melbeVik_App()).eLoad_TIN_File(Path.Combine(csDir, "fehlt.koo")));

            string csTin = Path.Combine(csDir, "zwei.koo");
            // A complete TIN with only two vertices, so reading gets as far as the point-count
            // check.
            File.WriteAllLines(csTin, new[] { "TIN", "BEGT", "TNAM zwei", "VERT 2", "0 0 0", "1 0 0", "ENDT" });
            Assert.Equal(DGM_Result.ERR_LessThan3Points, new CL_melbeVik(new CL_melbeVik_App()).eLoad_TIN_File(csTin));

            CL_melbeVik clDg1 = new CL_melbeVik(new CL_melbeVik_App());
            clDg1.FileName_Pkt = Path.Combine(csDir, "fehlt.dg1");
            // A missing dg1 is reported by LoadKomplett returning false.
            Assert.False(clDg1.LoadKomplett(false));
        }
    }
}
