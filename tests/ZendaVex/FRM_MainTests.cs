/*
 * Drives the ZendaVex main window end to end. Each test builds and shows FRM_Main inside
 * Ausfuehren, calls its private import and button handlers through reflection, and then checks
 * controls, the terrain model m_clDgm and the drawing document. The optional answer function
 * receives every dialog the window opens: it can work that dialog's controls and returns its
 * DialogResult. Ausfuehren hands back a list of names that the tests compare with the dialogs
 * expected to appear. Each test instance gets its own temporary folder, created in the constructor
 * and deleted with all its contents in Dispose.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using Xunit;
using static Tests.ZendaVex.Oberflaeche;
using static Tests.aldenorDGMVD.Dialoge;

namespace Tests.ZendaVex
{
    /// <summary>
    /// The program's jobs through the real main window, as Program.Main creates it.
    /// </summary>
    public class FRM_MainTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one class instance per test, so a GUID-named folder per instance keeps the
        /// output files of different tests apart.
        /// </summary>
        readonly string m_csDir = Path.Combine(Path.GetTempPath(), "ZendaVex_" + Guid.NewGuid().ToString("N"));

        public FRM_MainTests() { Directory.CreateDirectory(m_csDir); }
        public void Dispose() { Directory.Delete(m_csDir, true); }

        /// <summary>
        /// Input files are read from data/ZendaVex beside the test assembly, which makes them
        /// independent of the working directory.
        /// </summary>
        static string Daten(string csName)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(FRM_MainTests).Assembly.Location), "data", "ZendaVex", csName);
        }

        /// <summary>Creates and shows the main window, runs the job, closes the window.</summary>
        static System.Collections.Generic.List<string> MitHauptfenster(Action<global::ZendaVex.FRM_Main> job, Func<Form, DialogResult> antwort = null)
        {
            // The job runs inside Ausfuehren together with the dialog answer. Ausfuehren's list is
            // returned unchanged, so callers can assert which dialogs appeared.
            return Ausfuehren(() =>
            {
                var clMain = new global::ZendaVex.FRM_Main();
                // Normal window state and Show give the form real handles and a laid-out size
                // before the job starts. DoEvents then lets the pending load and paint messages
                // run first.
                clMain.WindowState = FormWindowState.Normal;
                clMain.Show();
                Application.DoEvents();
                // Dispose sits in finally, so a failing assertion still closes the window before
                // Ausfuehren returns.
                try { job(clMain); }
                finally { clMain.Dispose(); }
            }, antwort);
        }

        static vdDocument Zeichnung(global::ZendaVex.FRM_Main clMain)
        {
            // The document is taken from the private control field vdBaseControl1, so identity
            // checks compare against the drawing that is actually displayed.
            return Feld<VectorDraw.Professional.Control.VectorDrawBaseControl>(clMain, "vdBaseControl1").ActiveDocument;
        }

        static bool ExportFrei(global::ZendaVex.FRM_Main clMain)
        {
            // Export counts as available when the BTN_Export_dg1 button is enabled.
            return Feld<Control>(clMain, "BTN_Export_dg1").Enabled;
        }

        [Fact]
        public void Start_ShowsPanelsDisabledUntilImport_AndBindsModelToDrawing()
        {
            MitHauptfenster(clMain =>
            {
                Assert.True(clMain.Visible);
                Assert.Equal("Konverter", Feld<Label>(clMain, "LBL_Kopf").Text);
                // Before any import, twelve images must be loaded, the flag picture must be set,
                // and both the export button and the middle button panel must be off.
                Assert.Equal(12, Feld<ImageList>(clMain, "BilderListe").Images.Count);
                Assert.NotNull(Feld<PictureBox>(clMain, "PIC_Land").Image);
                Assert.False(ExportFrei(clMain));
                Assert.False(Feld<Panel>(clMain, "PNL_Buttons_Mitte").Enabled);
                // Assert.Same checks reference identity: the model must draw into exactly the
                // control's active document, not into a copy of it.
                Assert.Same(Zeichnung(clMain), clMain.m_clDgm.VDraw_Document);
            });
        }

        [Fact]
        public void ImportDxfWith3DFaces_LoadsModelShowsDrawOptionsAndEnablesExport()
        {
            var gezeigt = MitHauptfenster(clMain =>
            {
                Rufe(clMain, "Datei_Importieren", Daten("gelaende.dxf"));
                // gelaende.dxf holds two 3D faces that share their points, which is why there are
                // four distinct points rather than six.
                Assert.Equal(2, clMain.m_clDgm.Dreiecke.Count);
                Assert.Equal(4, clMain.m_clDgm.CountPoints);
                Assert.True(ExportFrei(clMain));
                Assert.True(Feld<Panel>(clMain, "PNL_Buttons_Mitte").Enabled);
                Assert.Same(Zeichnung(clMain), clMain.m_clDgm.VDraw_Document);
            });
            // The model window was opened during the import and is recorded under the name
            // Frm_melbeVik_Show.
            Assert.Contains("Frm_melbeVik_Show", gezeigt);
        }

        [Fact]
        public void ImportDxfWithoutModel_ShowsMessage_KeepsExportOff_AndLaterImportsDrawVisibly()
        {
            var gezeigt = MitHauptfenster(clMain =>
            {
                // plan.dxf contains no terrain model. A message is shown, export stays off, and
                // the binding to the displayed document must survive the failed import.
                Rufe(clMain, "Datei_Importieren", Daten("plan.dxf"));
                Assert.False(ExportFrei(clMain));
                Assert.Same(Zeichnung(clMain), clMain.m_clDgm.VDraw_Document);

                // A later import must still draw into the displayed drawing, which checks that the
                // failed import above left the binding intact.
                Rufe(clMain, "Datei_Importieren", Daten("gelaende.reb"));
                Assert.Equal(2, clMain.m_clDgm.Dreiecke.Count);
                Assert.NotEmpty(Zeichnung(clMain).ActiveLayOut.Entities.Cast<vdFigure>());
            });
            Assert.Contains("ObmenoMessageBox", gezeigt);
        }

        /// <summary>
        /// Runs once per file. The LandXML file and the REB file must both give the same
        /// two-triangle model.
        /// </summary>
        [Theory]
        [InlineData("gelaende.xml")]
        [InlineData("gelaende.reb")]
        public void ImportLandXmlAndReb_DrawModelAndEnableExport(string csDatei)
        {
            MitHauptfenster(clMain =>
            {
                Rufe(clMain, "Datei_Importieren", Daten(csDatei));
                Assert.Equal(2, clMain.m_clDgm.Dreiecke.Count);
                Assert.NotEmpty(Zeichnung(clMain).ActiveLayOut.Entities.Cast<vdFigure>());
                Assert.True(ExportFrei(clMain));
            });
        }

        [Fact]
        public void ExportDg1ThenImportDg1_GivesSameModel()
        {
            // The dg1 file is written into the per-test folder, so Dispose removes it.
            string csDg1 = Path.Combine(m_csDir, "gelaende.dg1");
            MitHauptfenster(clMain =>
            {
                Rufe(clMain, "Datei_Importieren", Daten("gelaende.reb"));
                // the tail of BTN_Export_Click for a non-dg1 import, under its file dialog
                clMain.m_clDgm.FileName_Pkt = csDg1;
                clMain.m_clDgm.SaveDgmToFile();
                Assert.True(File.Exists(csDg1));

                // Importing the saved file must rebuild the same two triangles on four points and
                // enable export again.
                Rufe(clMain, "Datei_Importieren", csDg1);
                Assert.Equal(2, clMain.m_clDgm.Dreiecke.Count);
                Assert.Equal(4, clMain.m_clDgm.CountPoints);
                Assert.True(ExportFrei(clMain));
            });
        }

        [Fact]
        public void ImportVdml_CopiesThePlanIntoTheShownDrawing()
        {
            string csVdml = Path.Combine(m_csDir, "plan.vdml");
            // The source document is built and saved outside the main window. The import must copy
            // its single line into the displayed drawing with the coordinates unchanged.
            var clQuelle = new vdDocument();
            clQuelle.New();
            var clLinie = new vdLine();
            // SetUnRegisterDocument only ties the line to the document. AddItem below places it in
            // the layout, so SaveAs writes it.
            clLinie.SetUnRegisterDocument(clQuelle);
            clLinie.setDocumentDefaults();
            clLinie.StartPoint = new gPoint(0, 0, 0);
            clLinie.EndPoint = new gPoint(5, 5, 0);
            clQuelle.ActiveLayOut.Entities.AddItem(clLinie);
            clQuelle.SaveAs(csVdml, null, "");

            MitHauptfenster(clMain =>
            {
                Rufe(clMain, "Datei_Importieren", csVdml);
                // Single fails when the line arrives twice or not at all.
                vdLine clKopie = Zeichnung(clMain).ActiveLayOut.Entities.Cast<vdFigure>().OfType<vdLine>().Single();
                Assert.Equal(5.0, clKopie.EndPoint.x, 6);
                Assert.True(ExportFrei(clMain));
            });
        }

        // An import hides the hatches, so the dialog opens with its switch off and the first click shows them.
        [Fact]
        public void LayerDialog_HidesLayerAndSwitchesHatches()
        {
            // Set by the dialog answer, which runs while BTN_Layer_Click is waiting. If it is
            // still null, the layer dialog never opened and Assert.False fails.
            bool? bSchalterBeimOeffnen = null;
            MitHauptfenster(clMain =>
            {
                Rufe(clMain, "Datei_Importieren", Daten("gelaende.dxf"));
                vdDocument clDoc = Zeichnung(clMain);
                vdLayer clLayer = clDoc.Layers.FindName("DGM");
                // A hidden hatch is added by hand, so the effect of the hatch switch can be read
                // off its visibility afterwards.
                var clSchraffur = new vdPolyhatch();
                clSchraffur.SetUnRegisterDocument(clDoc);
                clSchraffur.setDocumentDefaults();
                clSchraffur.visibility = vdFigure.VisibilityEnum.Invisible;
                clDoc.ActiveLayOut.Entities.AddItem(clSchraffur);
                Klick(clMain, "BTN_Layer_Click");
                Assert.True(clLayer.Frozen);
                Assert.False(bSchalterBeimOeffnen);
                Assert.True(Feld<bool>(clMain, "SchraffurAn"));
                Assert.Equal(vdFigure.VisibilityEnum.Visible, clSchraffur.visibility);
            }, f =>
            {
                // Every dialog other than the layer dialog is answered OK without being touched.
                if (!(f is OBMENO_VD_UserInterface.Layer)) return DialogResult.OK;
                bSchalterBeimOeffnen = ((OBMENO_VD_UserInterface.Layer)f).SchraffurAn;
                // Unchecking DGM is expected to freeze that layer after OK. The BTN_Schraffur
                // click flips the hatch switch from off to on.
                var clListe = (CheckedListBox)f.Controls.Find("LST_Layer", true)[0];
                clListe.SetItemChecked(clListe.Items.IndexOf("DGM"), false);
                ((Button)f.Controls.Find("BTN_Schraffur", true)[0]).PerformClick();
                return DialogResult.OK;
            });
        }

        [Fact]
        public void ViewButtons_RunOnLoadedDrawing_AndToggleButtonsReturnToInactive()
        {
            MitHauptfenster(clMain =>
            {
                Rufe(clMain, "Datei_Importieren", Daten("gelaende.reb"));
                // Each view handler runs once, in this order, on the loaded drawing; none of them
                // may throw. Orbit is a toggle that must end inactive, shown by the WhiteSmoke
                // colour.
                foreach (string csHandler in new[] { "BTN_Zoom_All_Click", "BTN_Zoom_In_Click", "BTN_Zoom_Out_Click", "BTN_Draufsicht_Click", "BTN_Orbit_Click" })
                    Klick(clMain, csHandler);
                Assert.Equal(Color.WhiteSmoke, Feld<Button>(clMain, "BTN_Orbit").BackColor);

                // Pan is a toggle: one click shows the active colour 255, 204, 0, and a second
                // click returns it to WhiteSmoke.
                Klick(clMain, "BTN_Pan_Click");
                Assert.Equal(Color.FromArgb(255, 204, 0), Feld<Button>(clMain, "BTN_Pan").BackColor);
                Klick(clMain, "BTN_Pan_Click");
                Assert.Equal(Color.WhiteSmoke, Feld<Button>(clMain, "BTN_Pan").BackColor);
            });
        }

        [Fact]
        public void Help_FrameClickShowsTheTextOfTheButtonBelowIt_AndPdfButtonFindsTheManual()
        {
            // These are filled in by the dialog answer while the help window is open, and checked
            // only after the main window has been disposed.
            string csText = null, csPdf = null;
            Point pZoomIn = Point.Empty, pFrame = Point.Empty;
            var gezeigt = MitHauptfenster(clMain =>
            {
                // The position of the zoom-in button is later compared with the parent of the help
                // frame, which must lie at the same X so it sits over that button.
                pZoomIn = Feld<Control>(clMain, "BTN_Zoom_In").Location;
                Klick(clMain, "BTN_Hilfe_Click");
            }, f =>
            {
                if (f is global::ZendaVex.FRM_Hilfe_PDF) csPdf = f.Controls.Find("LBL_Datei", true)[0].Text;
                if (!(f is global::ZendaVex.FRM_Hilfe)) return DialogResult.OK;
                Control clFrame = f.Controls.Find("PNL_ZoomIn_Vorne", true)[0];
                pFrame = clFrame.Parent.Location;
                // PNL_Click is called with the frame as sender, and it fills TXT_Hilfe with the
                // text for the button below that frame.
                Rufe(f, "PNL_Click", clFrame, EventArgs.Empty);
                csText = f.Controls.Find("TXT_Hilfe", true)[0].Text;
                // BTN_PDF_Click opens FRM_Hilfe_PDF, whose answer captures LBL_Datei. Both forms
                // therefore appear in the list, in this order.
                Rufe(f, "BTN_PDF_Click", f, EventArgs.Empty);
                return DialogResult.OK;
            });
            Assert.Equal(new[] { "FRM_Hilfe", "FRM_Hilfe_PDF" }, gezeigt);
            Assert.Equal("Vergrößert die Plan-Ansicht.", csText);
            Assert.Equal(pZoomIn.X, pFrame.X);
            // The label must name the manual file and not report that it was not found.
            Assert.DoesNotContain("nicht gefunden", csPdf);
            Assert.EndsWith("Handbuch.pdf", csPdf);
        }

        [Fact]
        public void FlagSwitch_ToEnglish_TranslatesTitle()
        {
            MitHauptfenster(clMain =>
            {
                // PIC_Land_Click opens the flag dialog, and the answer clicks the English flag
                // PIC_en. After that, the title and the language code must both have switched.
                Klick(clMain, "PIC_Land_Click");
                Assert.Equal("Converter", Feld<Label>(clMain, "LBL_Kopf").Text);
                Assert.Equal("en", Feld<OBMENO_Sprache.FRM_Sprache>(clMain, "Uebersetzung").Code);
            }, f =>
            {
                if (f is OBMENO_Sprache.FRM_Flaggen) Rufe(f, "PIC_Flagge_Click", f.Controls.Find("PIC_en", true)[0], EventArgs.Empty);
                return DialogResult.OK;
            });
        }

        [Fact]
        public void InfoButton_OpensChangeLog_AndEndCloses()
        {
            bool bGeschlossen = false;
            string csVersion = null;
            var gezeigt = MitHauptfenster(clMain =>
            {
                // PerformClick goes through the button's real Click event, whereas Klick calls a
                // handler directly.
                Feld<Button>(clMain, "BTN_Version").PerformClick();
                // Subscribed after the info dialog has been answered, so the flag records the
                // close caused by BTN_Ende_Click.
                clMain.FormClosed += (s, e) => bGeschlossen = true;
                Klick(clMain, "BTN_Ende_Click");
            }, f =>
            {
                // The change log is the only dialog expected here, so every form passed in is read
                // as that one.
                csVersion = f.Controls.Find("LBL_Version", true)[0].Text;
                return DialogResult.OK;
            });
            Assert.Equal(new[] { "FRM_ChangeLog" }, gezeigt);
            Assert.StartsWith("Version ", csVersion);
            Assert.True(bGeschlossen);
        }
    }
}
