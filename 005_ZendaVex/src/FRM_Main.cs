/*
 * Runs a WinForms converter that loads terrain models and drawings into a VectorDraw view and
 * saves them in another format. The Load handler binds the visible document and builds the aldenor
 * DGM objects (m_clDgmApp, m_clDgm) on it; every import and export goes through them afterwards.
 * Imports reset the visible document, dispatch on the file extension, and use the hidden second
 * control as a scratch document for DXF model detection and plan copies. The fields ImportIstDG1,
 * letztesVerzeichniss and letzterDateiname carry what the last import set up into the export
 * handler. The view buttons only act on m_vdDocument and enable after the first import.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using aldenor;
using obmeno;
using VectorDraw.Professional.vdObjects;

namespace ZendaVex
{
    public partial class FRM_Main : Form
    {
        /// <summary>
        /// Visible drawing; null until FRM_Main_Load or Datei_Importieren assigns
        /// vdBaseControl1.ActiveDocument, so every view button assumes a load has already run.
        /// </summary>
        private vdDocument m_vdDocument = null;
        /// <summary>
        /// Terrain-model engine bound to one document at a time; Import_DgmFromDxf retargets it
        /// briefly, so any new code using it must leave VDraw_Document on m_vdDocument.
        /// </summary>
        internal aldenor.DGM_VD.CL_melbeVik_VDRAW m_clDgm;
        internal aldenor.DGM.CL_melbeVik_App m_clDgmApp;
        /// <summary>
        /// Scratch document of the hidden second control, reused by DXF detection and Import_Plan
        /// and emptied after a plan copy.
        /// </summary>
        internal vdDocument m_vdDocument_2;
        /// <summary>
        /// The two button colors double as toggle state: Orbit and Pan compare their BackColor
        /// against FarbeButtonInaktiv to decide whether a click starts or cancels.
        /// </summary>
        private Color FarbeButtonAktiv = Color.FromArgb(255, 204, 0);
        private Color FarbeButtonInaktiv = Color.WhiteSmoke;
        /// <summary>
        /// Picks which entities CopyDocument takes: All skips only invisible figures, Visible also
        /// skips figures on frozen layers.
        /// </summary>
        private enum eSelection
        {
            All = 1,
            Visible = 2,
        };
        /// <summary>
        /// Folder and name of the last imported file; the export dialog starts there and proposes
        /// the same base name.
        /// </summary>
        private string letztesVerzeichniss = "";
        private string letzterDateiname = "";
        /// <summary>
        /// True only after a successful .dg1 import; it switches export between writing a model
        /// (.dg1) and converting a loaded .dg1 to dxf, reb or LandXML.
        /// </summary>
        private bool ImportIstDG1 = false;
        /// <summary>
        /// Mirrors hatch visibility; Datei_Importieren hides all hatches and clears it, and the
        /// layer dialog reads and writes it back.
        /// </summary>
        private bool SchraffurAn = true;
        private OBMENO_Sprache.FRM_Sprache Uebersetzung = new OBMENO_Sprache.FRM_Sprache();

        public FRM_Main()
        {
            InitializeComponent();
            SpracheUmschalten();
        }

        #region Datei Import
        /// <summary>
        /// Clears ImportIstDG1 first and sets it only after Datei_Importieren returns, so a
        /// cancelled dialog or an empty file name leaves the flag false.
        /// </summary>
        private void BTN_Import_Click(object sender, EventArgs e)
        {
            ImportIstDG1 = false;
            OBMENO_Explorer_WPF.Transfer dlg = new OBMENO_Explorer_WPF.Transfer();
            new System.Windows.Interop.WindowInteropHelper(dlg).Owner = this.Handle;
            dlg.LoadSave = OBMENO_Explorer_WPF.DialogType.Load;
            dlg.InitialDirectory = "C:\\obmeno-pilot-data";
            dlg.Title = Uebersetzung.UebersetzeText("TXT_04", "Datei laden");
            dlg.Filter = "Dateien (*.dxf, *.xml, *.reb, *.vdml, *.vdcl, *.dg1)|*.dxf; *.xml; *.reb; *.vdml; *.vdcl; *.dg1" +
                         "|dxf-Dateien (*.dxf)|*.dxf" +
                         "|LandXML-Dateien (*.xml)|*.xml" +
                         "|REB-Dateien (*.reb)|*.reb" +
                         "|VectorDraw-Dateien (*.vdml)|*.vdml" +
                         "|VectorDraw(compressed)-Dateien (*.vdcl)|*.vdcl" +
                         "|Digitales Geländemodell (*.dg1)|*.dg1" +
                         "|Alle Dateien (*.*)|*.*";
            if (dlg.ShowDialog() == true)
            {
                if (!String.IsNullOrEmpty(dlg.FileComplete))
                {
                    letztesVerzeichniss = dlg.FilePath;
                    letzterDateiname = dlg.FileName;
                    Datei_Importieren(dlg.FileComplete);
                    // The extension is compared case-insensitively, so ".DG1" also counts.
                    ImportIstDG1 = dlg.FileExtension.ToLower().Equals(".dg1");
                }
            }
        }

        /// <summary>
        /// Starts from a new, white, redrawn document, then loads by lowercase extension; after the
        /// switch it rebinds m_vdDocument, hides hatches, zooms to extents and unlocks the button
        /// panels. Export stays enabled unless the .dxf or .xml branch found no model; the .dg1,
        /// plan and REB branches never set DGM_NichtGefunden.
        /// </summary>
        private void Datei_Importieren(string DateiKomplett)
        {
            bool DGM_NichtGefunden = false;
            vdBaseControl1.ActiveDocument.New();
            vdBaseControl1.ActiveDocument.Palette.Background = Color.White;
            vdBaseControl1.ActiveDocument.Redraw(true);
            switch (System.IO.Path.GetExtension(DateiKomplett).ToLower())
            {
                case ".dxf":
                    // The DXF is opened here for display and opened again in the hidden control by
                    // Import_DgmFromDxf for model detection.
                    vdBaseControl1.ActiveDocument.Open(DateiKomplett);
                    vdBaseControl1.ActiveDocument.Palette.Background = Color.White;
                    if (!Import_DgmFromDxf(DateiKomplett))
                    {
                        MeldungAnzeigen(Uebersetzung.UebersetzeText("TXT_01", "Datei beinhaltet kein DGM !"));
                        DGM_NichtGefunden = true;
                    }
                    break;

                case ".xml":
                    // LandXML is imported through m_clDgm, so the model check afterwards reads the
                    // document that import wrote into.
                    m_clDgm.Import_LandXML_Dialog(DateiKomplett, false);
                    if (!DGMGefunden())
                    {
                        MeldungAnzeigen(Uebersetzung.UebersetzeText("TXT_01", "Datei beinhaltet kein DGM !"));
                        DGM_NichtGefunden = true;
                    }

                    break;

                case ".vdcl":
                case ".vdml":
                    // Plan formats are not searched for a model; they are copied over from the
                    // scratch document.
                    Import_Plan(DateiKomplett);
                    break;

                case ".dg1":
                    m_clDgm.LoadIntoDrawing(DateiKomplett);
                    break;

                // Any extension not listed above, including .reb, goes to the REB import.
                default:
                    m_clDgm.Import_REB_Dialog(DateiKomplett, false);
                    break;
            }

            m_vdDocument = vdBaseControl1.ActiveDocument;
            m_vdDocument.EnableAutoFocus = true;
            m_vdDocument.ShowUCSAxis = false;
            // Hatches start hidden after each import, and SchraffurAn is set to match so the layer
            // dialog shows the right state.
            obmeno.VD_Tools.CL_obmenoVDRAW.SetVisibilityOfAllHatches(m_vdDocument, false);
            SchraffurAn = false;
            vdBaseControl1.ActiveDocument.ShowUCSAxis = false;
            // Clears the command prompt before zooming to extents.
            m_vdDocument.CommandAction.Prompt(null);
            m_vdDocument.CommandAction.Zoom("E", 0, 0);
            m_vdDocument.Redraw(true);
            PNL_Buttons_Mitte.Enabled = true;
            PNL_Buttons_Rechts.Enabled = true;
            BTN_Export_dg1.Enabled = !DGM_NichtGefunden;
        }

        /// <summary>
        /// Opens the same DXF a second time in the hidden second control and points m_clDgm at that
        /// copy to look for a terrain model. m_clDgm is then switched back to the visible document, so
        /// that DrawDialog and every later import draw there.
        /// </summary>
        private bool Import_DgmFromDxf(string csFilename)
        {
            vdBaseControl2.Visible = true;
            vdBaseControl2.ActiveDocument.Open(csFilename);
            vdBaseControl2.ActiveDocument.Palette.Background = Color.White;
            m_vdDocument_2 = vdBaseControl2.ActiveDocument;
            m_clDgm.VDraw_Document = m_vdDocument_2;
            bool bRetVal = DGMGefunden();
            m_clDgm.VDraw_Document = m_vdDocument;
            if (bRetVal == true)
            {
                m_clDgm.DrawDialog();
            }

            // The second control is hidden again whether or not a model was found, so it only
            // shows while detection runs.
            vdBaseControl2.Visible = false;
            return bRetVal;
        }

        /// <summary>
        /// Tries the polyface loader first and falls back to 3D faces only if that fails; the
        /// result is true if either one loaded a model from the default data path.
        /// </summary>
        private bool DGMGefunden()
        {
            bool bRetVal = true;
            bRetVal = m_clDgm.Load_PolyfacesEX(m_clDgmApp.DefaultDataPath);
            if (!bRetVal)
            {
                bRetVal = m_clDgm.Load_3DFacesEX(m_clDgmApp.DefaultDataPath);
            }

            return bRetVal;
        }

        /// <summary>
        /// Opens the plan in the scratch document, merges all visible entities into the visible
        /// document, then resets the scratch document with New() so the next use starts empty.
        /// </summary>
        private void Import_Plan(string DateiKomplett)
        {
            vdDocument vdDocTmpSource = m_vdDocument_2;
            vdDocument vdDocTmpDest = m_vdDocument;
            vdDocTmpSource.Open(DateiKomplett);
            CopyDocument(vdDocTmpSource, vdDocTmpDest, eSelection.All);
            m_vdDocument_2.New();
        }

        /// <summary>
        /// Zooms the source to extents, then reuses a selection named "tmpCopy", emptied first so
        /// entries from an earlier copy are not merged again. Figures marked Invisible are always
        /// skipped; in Visible mode those on frozen layers are skipped too.
        /// </summary>
        private void CopyDocument(vdDocument vdDocumentFrom, vdDocument vdDocumentTo, eSelection l_eSelection)
        {
            vdDocumentFrom.CommandAction.Zoom("E", 0, 0);
            VectorDraw.Professional.vdCollections.vdSelection l_vdSelection = vdDocumentFrom.Selections.Add("tmpCopy");
            l_vdSelection.RemoveAll();
            foreach (VectorDraw.Professional.vdPrimaries.vdFigure m_vdFigure in vdDocumentFrom.ActiveLayOut.Entities)
            {
                if (m_vdFigure.visibility == VectorDraw.Professional.vdPrimaries.vdFigure.VisibilityEnum.Invisible) continue;
                if (l_eSelection == eSelection.Visible && m_vdFigure.Layer.Frozen) continue;
                l_vdSelection.AddItem(m_vdFigure, false, VectorDraw.Professional.vdCollections.vdSelection.AddItemCheck.Nochecking);
            }

            // Undo recording is switched off around the merge and restored with PopEnable, so the
            // merge is not recorded as an undo step.
            vdDocumentTo.UndoHistory.PushEnable(false);
            vdDocumentTo.MergeSelection(l_vdSelection);
            vdDocumentTo.UndoHistory.PopEnable();
        }
        #endregion

        #region DateiExport
        /// <summary>
        /// After a .dg1 import the user first picks dxf, reb or LandXML in FRM_Export, and
        /// cancelling there aborts; otherwise the target is fixed to dg1. The proposed name keeps
        /// the import's base name, so "plan.dxf" becomes "plan.dg1".
        /// </summary>
        private void BTN_Export_Click(object sender, EventArgs e)
        {
            string Extension = "dg1";
            if (ImportIstDG1)
            {
                FRM_Export _FRM_Export = new FRM_Export(Uebersetzung);
                if (_FRM_Export.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                Extension = _FRM_Export.ExportFormat;
            }

            OBMENO_Explorer_WPF.Transfer dlg = new OBMENO_Explorer_WPF.Transfer();
            new System.Windows.Interop.WindowInteropHelper(dlg).Owner = this.Handle;
            dlg.LoadSave = OBMENO_Explorer_WPF.DialogType.Save;
            dlg.Title = Uebersetzung.UebersetzeText("TXT_05", "Datei speichern");
            dlg.OverwritePrompt = true;
            dlg.AddExtension = true;
            dlg.DefaultExt = Extension;
            dlg.InitialDirectory = letztesVerzeichniss;
            dlg.FileName = System.IO.Path.GetFileNameWithoutExtension(letzterDateiname) + "." + Extension;

            // The chosen extension is checked against the allowed formats, and on a mismatch a
            // message is shown and nothing is written.
            if (dlg.ShowDialog() != true) return;
            if (!ImportIstDG1)
            {
                if (!dlg.FileExtension.Equals(".dg1"))
                {
                    MeldungAnzeigen(Uebersetzung.UebersetzeText("TXT_02", "Datei kann nur als  'dg1'  gespeichert werden.\r\nDatei wurde nicht gespeichert"));
                    return;
                }
            }
            else
            {
                if (".dxf;.reb;.xml".IndexOf(dlg.FileExtension) == -1)
                {
                    MeldungAnzeigen(Uebersetzung.UebersetzeText("TXT_03", "Datei kann nur als  'dxf' / 'reb' / Land-XML  gespeichert werden.\r\nDatei wurde nicht gespeichert"));
                    return;
                }
            }

            string sDateinamenVerzeichniss = dlg.FileComplete;
            if (ImportIstDG1)
            {
                switch (dlg.FileExtension)
                {
                    case ".dxf":
                        // DXF export saves the whole visible document, while REB and LandXML are
                        // written from the model held by m_clDgm.
                        m_vdDocument.SaveAs(sDateinamenVerzeichniss, null, "DXF2010");
                        break;

                    case ".reb":
                        m_clDgm.ExportToREBfile(sDateinamenVerzeichniss);
                        break;

                    case ".xml":
                        m_clDgm.ExportToLandXML(sDateinamenVerzeichniss);
                        break;
                }
            }
            else
            {
                // Sets the target path on the engine before SaveDgmToFile, which writes the model
                // found during import.
                m_clDgm.FileName_Pkt = sDateinamenVerzeichniss;
                m_clDgm.SaveDgmToFile();
            }
        }
        #endregion

        #region Buttons
        private void BTN_Layer_Click(object sender, EventArgs e)
        {
            // The layer dialog edits m_vdDocument directly; only the hatch toggle is shown, and
            // its final state is copied back into SchraffurAn after the dialog closes.
            OBMENO_VD_UserInterface.Layer _OBMENO_VD_UserInterface_Layer = new OBMENO_VD_UserInterface.Layer(m_vdDocument, Uebersetzung.aktuellesLand.Code);
            _OBMENO_VD_UserInterface_Layer.ButtonGruppenAnzeigen = false;
            _OBMENO_VD_UserInterface_Layer.ButtonLayerAnlegenAnzeigen = false;
            _OBMENO_VD_UserInterface_Layer.ButtonLayerUmbenennenAnzeigen = false;
            _OBMENO_VD_UserInterface_Layer.ButtonSchraffurAnzeigen = true;
            _OBMENO_VD_UserInterface_Layer.SchraffurAn = SchraffurAn;
            _OBMENO_VD_UserInterface_Layer.ShowDialog();
            SchraffurAn = _OBMENO_VD_UserInterface_Layer.SchraffurAn;
            _OBMENO_VD_UserInterface_Layer.Dispose();
        }

        private void BTN_Draufsicht_Click(object sender, EventArgs e)
        {
            m_vdDocument.CommandAction.View3D("VTop");
        }

        /// <summary>
        /// When inactive, the button shows the active color only for the View3D("VROT") call, then
        /// focus returns to the view, the command is cancelled and the color reset; any other color
        /// just cancels and resets.
        /// </summary>
        private void BTN_Orbit_Click(object sender, EventArgs e)
        {
            if (BTN_Orbit.BackColor.Equals(FarbeButtonInaktiv))
            {
                BTN_Orbit.BackColor = FarbeButtonAktiv;
                m_vdDocument.CommandAction.View3D("VROT");
                this.vdBaseControl1.Focus();
                m_vdDocument.CommandAction.Cancel1();
                BTN_Orbit.BackColor = FarbeButtonInaktiv;
            }
            else
            {
                this.vdBaseControl1.Focus();
                m_vdDocument.CommandAction.Cancel1();
                BTN_Orbit.BackColor = FarbeButtonInaktiv;
            }
        }

        private void BTN_Zoom_All_Click(object sender, EventArgs e)
        {
            m_vdDocument.CommandAction.Zoom("E", 0, 0);
        }

        private void BTN_Zoom_In_Click(object sender, EventArgs e)
        {
            // Zoom in and out use scale factors 1.25 and 0.75, which are not reciprocal: one step
            // in then one out gives 1.25 × 0.75 = 0.9375 of the start scale.
            m_vdDocument.CommandAction.Zoom("S", 1.25, 0);
        }

        private void BTN_Zoom_Out_Click(object sender, EventArgs e)
        {
            m_vdDocument.CommandAction.Zoom("S", 0.75, 0);
        }

        /// <summary>
        /// A first click marks the button active and starts an interactive pan; a click while
        /// active focuses the view, cancels the running command and restores the inactive color.
        /// </summary>
        private void BTN_Pan_Click(object sender, EventArgs e)
        {
            if (BTN_Pan.BackColor.Equals(FarbeButtonInaktiv))
            {
                BTN_Pan.BackColor = FarbeButtonAktiv;
                m_vdDocument.ActionUtility.getUserPan();
            }
            else
            {
                this.vdBaseControl1.Focus();
                m_vdDocument.CommandAction.Cancel1();
                BTN_Pan.BackColor = FarbeButtonInaktiv;
            }
        }

        private void BTN_Info_Click(object sender, EventArgs e)
        {
            OBMENO_ChangeLog.FRM_ChangeLog _OBMENO_ChangeLog = new OBMENO_ChangeLog.FRM_ChangeLog();
            _OBMENO_ChangeLog.ShowDialog();
        }

        private void BTN_Hilfe_Click(object sender, EventArgs e)
        {
            FRM_Hilfe _FRM_Hilfe = new FRM_Hilfe(Uebersetzung);
            _FRM_Hilfe.ShowDialog();
        }

        private void BTN_Ende_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Eigene Methoden
        /// <summary>
        /// Builds the DGM application object, points its help file at melbeVik.chm in the app path,
        /// and routes its messages to VD_Message. The "OBMENO-CAD Default Data" environment is
        /// created, added and serialized to an .enx file beside the user ini only when IndexOf
        /// finds none; either way it becomes current before m_clDgm is bound to the given document.
        /// </summary>
        private void Init_DGM(vdDocument l_vdDocument)
        {
            m_clDgmApp = new aldenor.DGM.CL_melbeVik_App();

            m_clDgmApp.m_bALDENOR_DEBUG = true;
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            m_clDgmApp.AppFileName = executingAssembly.Location;

            aldenor.DGM.CL_melbeVik_App.HelpFile = System.IO.Path.Combine(m_clDgmApp.AppPath, "melbeVik.chm");
            m_clDgmApp.m_AppMsgFkt = new aldenor.DGM.melbeVik_App_Msg_Delegate(VD_Message);
            m_clDgmApp.Load_Ini_LastUsed();

            aldenor.DGM.CL_melbeVik_EnvItem env = new aldenor.DGM.CL_melbeVik_EnvItem();
            env.Name = "OBMENO-CAD Default Data";

            int id = m_clDgmApp.Enviroment.IndexOf(env);
            if (id < 0)
            {
                env.CreatePath();
                id = m_clDgmApp.Enviroment.Add(env);
                string csEnvFile = System.IO.Path.ChangeExtension(m_clDgmApp.UserIniAppFileName, ".enx");
                m_clDgmApp.Enviroment.Serialize(csEnvFile);
            }

            m_clDgmApp.Enviroment.SetAktuell(id);
            m_clDgm = new aldenor.DGM_VD.CL_melbeVik_VDRAW(m_clDgmApp, l_vdDocument);
        }

        /// <summary>
        /// Shows the engine's message in the VectorDraw command prompt, then resets the prompt with
        /// null.
        /// </summary>
        public void VD_Message(string csMsg)
        {
            m_vdDocument.CommandAction.Prompt(csMsg);
            m_vdDocument.CommandAction.Prompt(null);
        }

        /// <summary>
        /// Shows a single-button info box at a fixed origin and 720 × 560 size, modal to the
        /// caller.
        /// </summary>
        private void MeldungAnzeigen(string Meldungstext)
        {
            using (OBMENOMessageBoxen.ObmenoMessageBox _ObmenoMessageBox = new OBMENOMessageBoxen.ObmenoMessageBox(
                        OBMENOMessageBoxen.MsgTitle.OBMENOInfo, OBMENOMessageBoxen.ButLayout.Type_1Btn,
                        Meldungstext, new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560)))
            {
                _ObmenoMessageBox.ShowDialog();
                _ObmenoMessageBox.Dispose();
            }
        }

        /// <summary>
        /// Reads the first 2048 bytes of the calling assembly's file. Per the PE format, the 32-bit
        /// value at offset 60 locates the PE header, and the timestamp sits 8 bytes past it: if
        /// offset 60 reads 128, the seconds are read at 136. These count from the Unix epoch and
        /// are shifted by the hour part of the local UTC offset.
        /// </summary>
        private System.DateTime RetrieveLinkerTimestamp()
        {
            string filePath = System.Reflection.Assembly.GetCallingAssembly().Location;
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;
            byte[] b = new byte[2048];
            System.IO.Stream s = null;

            try
            {
                s = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                s.Read(b, 0, 2048);
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }

            int i = System.BitConverter.ToInt32(b, c_PeHeaderOffset);
            int secondsSince1970 = System.BitConverter.ToInt32(b, i + c_LinkerTimestampOffset);
            System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(secondsSince1970);
            dt = dt.AddHours(System.TimeZone.CurrentTimeZone.GetUtcOffset(dt).Hours);
            return dt;
        }
        #endregion

        #region Methoden von Visual Studio
        /// <summary>
        /// m_vdDocument must be set before Init_DGM, which binds m_clDgm to it; the second
        /// control's document is marked unmodified and hidden, ready for later use as scratch
        /// space.
        /// </summary>
        private void FRM_Main_Load(object sender, EventArgs e)
        {
            m_vdDocument = vdBaseControl1.ActiveDocument;
            m_vdDocument.EnableAutoFocus = true;
            m_vdDocument.Palette.Background = Color.White;
            vdBaseControl1.ActiveDocument.ShowUCSAxis = false;
            m_vdDocument.ShowUCSAxis = false;
            Init_DGM(m_vdDocument);

            m_vdDocument_2 = vdBaseControl2.ActiveDocument;
            m_vdDocument_2.Palette.Background = Color.White;
            m_vdDocument_2.IsModified = false;
            vdBaseControl2.Visible = false;

            SpracheUmschalten();
        }

        /// <summary>
        /// The flag dialog opens at the flag's position; the translation object is replaced and the
        /// UI re-translated only when the chosen country code differs from the current one.
        /// </summary>
        private void PIC_Land_Click(object sender, EventArgs e)
        {
            OBMENO_Sprache.FRM_Flaggen _FRM_Flaggen = new OBMENO_Sprache.FRM_Flaggen(Uebersetzung, true, PIC_Land.Location, OBMENO_Sprache.FRM_Flaggen.Bildformate.Bild_64);
            _FRM_Flaggen.ShowDialog();
            if (!_FRM_Flaggen.neueLaendereinstellung.Code.Equals(Uebersetzung.aktuellesLand.Code))
            {
                Uebersetzung = _FRM_Flaggen.neueLaendereinstellung;
                SpracheUmschalten();
            }

            _FRM_Flaggen.Dispose();
        }

        /// <summary>
        /// Runs in the constructor and again on Load, so the flag image and header label are set
        /// before and after the form appears.
        /// </summary>
        private void SpracheUmschalten()
        {
            PIC_Land.Image = Uebersetzung.aktuellesLand.Bild_64;   //Länderflage laden

            Uebersetzung.UebersetzeObjekt(LBL_Kopf);
        }
        #endregion
    }
}
