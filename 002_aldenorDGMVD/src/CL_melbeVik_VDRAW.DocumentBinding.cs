using aldenor.DGM;
using aldenor.GEO;
using aldenor.VDRAW;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace aldenor.DGM_VD
{
    /// <summary>
    /// Bindung des DGM an die Zeichnung: Dokument, Layer, XData-Kennungen, Polyface-Netz,
    /// Übernahme aus der Zeichnung und die Import-Dialoge.
    /// </summary>
    public partial class CL_melbeVik_VDRAW : CL_melbeVik
    {
        // Kennungen der DGM-Elemente, als zweite XProperty (Name = m_csApplicationName) gespeichert.
        public const int DGM_XDKZ_3DFLAECHE = 1;
        public const int DGM_XDKZ_BRK = 2;
        public const int DGM_XDKZ_IRND = 3;
        public const int DGM_XDKZ_RND = 4;
        public const int DGM_XDKZ_PUNKT = 5;
        public const int DGM_XDKZ_MAS_FL = 6;

        // XData-Applikationsname aller DGM-Elemente.
        public static string m_csApplicationName = "melbeVik_DGM";

        internal vdDocument m_clVdDocument = null;
        internal string m_csCurrentLayerDGM = string.Empty;
        private string m_csCurrentLayerBrk = string.Empty;
        private string m_csCurrentLayerRnd = string.Empty;
        private string m_csCurrentLayerPkt = string.Empty;
        // Zähler für die Namen der Test-Layer des dynamischen DGM.
        internal int nCountLayer = 0;

        public CL_melbeVik_VDRAW(CL_melbeVik_App clApp, vdDocument clVdDocument)
            : base(clApp)
        {
            m_clVdDocument = clVdDocument;
        }

        public vdDocument VDraw_Document
        {
            get { return m_clVdDocument; }
            set { m_clVdDocument = value; }
        }

        #region Layer

        // Die Layer tragen den Namen des DGM; ohne Namen (z.B. nach Übernahme aus der Zeichnung) "DGM".
        private string LayerPrefix
        {
            get { return string.IsNullOrEmpty(BaseName) ? "DGM" : BaseName; }
        }

        public string LayerDgm { get { return LayerPrefix + "_Netz"; } }
        public string LayerBrk { get { return LayerPrefix + "_Bruchkanten"; } }
        public string LayerRnd { get { return LayerPrefix + "_Rand"; } }
        public string LayerPkt { get { return LayerPrefix + "_Punkte"; } }

        public string CurrentLayerBrk { get { return m_csCurrentLayerBrk; } set { m_csCurrentLayerBrk = value; } }
        public string CurrentLayerRnd { get { return m_csCurrentLayerRnd; } set { m_csCurrentLayerRnd = value; } }
        public string CurrentLayerPkt { get { return m_csCurrentLayerPkt; } set { m_csCurrentLayerPkt = value; } }

        public bool LayerBrk_Exists { get { return m_clVdDocument.Layers.FindName(LayerBrk) != null; } }
        public bool LayerRnd_Exists { get { return m_clVdDocument.Layers.FindName(LayerRnd) != null; } }
        public bool LayerPkt_Exists { get { return m_clVdDocument.Layers.FindName(LayerPkt) != null; } }

        #endregion

        #region XData

        /// <summary>
        /// Kennzeichnet eine Figur als Element dieses DGM: [0] = (Applikationsname, DGM-Name),
        /// [1] = (Applikationsname, Kennung).
        /// </summary>
        public void Add_XData_Standard(vdFigure clFigure, int nKennung)
        {
            new CL_aldenorXData(m_csApplicationName, BaseName, nKennung).Add_Standard(clFigure);
        }

        public static bool IstDGM(vdXProperties clProps)
        {
            return clProps != null && clProps.Count >= 2 &&
                clProps[0].Name == m_csApplicationName && clProps[1].Name == m_csApplicationName;
        }

        public static bool IstDGM_Element(vdFigure clFigure)
        {
            return clFigure != null && IstDGM(clFigure.XProperties);
        }

        public static bool IstDGM_Element(vdXProperties clProps, string csDgmName)
        {
            return IstDGM(clProps) && string.Equals(clProps[0].PropValue as string, csDgmName);
        }

        // Kennung (DGM_XDKZ_*) eines DGM-Elements, -1 wenn keine.
        private static int Kennung(vdXProperties clProps)
        {
            if (!IstDGM(clProps) || !(clProps[1].PropValue is int)) return -1;
            return (int)clProps[1].PropValue;
        }

        #endregion

        /// <summary>
        /// Löscht die Elemente dieses DGM aus der Zeichnung, je Gruppe nur wenn das zugehörige
        /// m_bDelLayer*-Flag der Applikation gesetzt ist (Netz, Bruchkanten, Rand, Punkte).
        /// </summary>
        public void DropDgmInDwg()
        {
            vdSelection clSel = SelectAllEntitiesInDrawing(m_clVdDocument, BaseName);
            if (clSel == null) return;

            for (int i = 0; i < clSel.Count; i++)
            {
                vdFigure clFig = clSel[i];
                if (clFig.Deleted) continue;

                bool bDelete;
                switch (Kennung(clFig.XProperties))
                {
                    case DGM_XDKZ_3DFLAECHE: bDelete = Application.m_bDelLayerNetz; break;
                    case DGM_XDKZ_BRK: bDelete = Application.m_bDelLayerBrk; break;
                    case DGM_XDKZ_IRND:
                    case DGM_XDKZ_RND: bDelete = Application.m_bDelLayerRnd; break;
                    case DGM_XDKZ_PUNKT: bDelete = Application.m_bDelLayerPkt; break;
                    default: bDelete = false; break;
                }
                if (bDelete) clFig.Deleted = true;
            }

            clSel.RemoveAll();
            m_clVdDocument.Selections.RemoveItem(clSel);
        }

        #region Polyface-Netz

        public void DrawAsPNetz()
        {
            m_csCurrentLayerDGM = LayerDgm;
            DrawAsPNetz(Application.m_nDgmColorIndex, LayerDgm);
        }

        /// <summary>
        /// Zeichnet das Netz als Polyface auf den Layer, je Dreieck eine Fläche. Ohne Farbe nach
        /// Höhe ist es ein Polyface in nColorIndex; mit Farbe nach Höhe (oder nach
        /// Attributdifferenz) je Palettenfarbe der mittleren Flächenhöhe ein Polyface.
        /// </summary>
        public void DrawAsPNetz(int nColorIndex, string csLayer)
        {
            aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(csLayer, m_clVdDocument);

            // je Farbe ein Polyface und die Vertex-Nummer (1-basiert, 0 = noch nicht darin) je Punkt
            Dictionary<int, vdPolyface> clNetz = new Dictionary<int, vdPolyface>();
            Dictionary<int, int[]> clVertexNr = new Dictionary<int, int[]>();

            for (int i = 0; i < Dreiecke.Count; i++)
            {
                int[] anPkt = new int[] { Dreiecke[i].m_lIndPkt1, Dreiecke[i].m_lIndPkt2, Dreiecke[i].m_lIndPkt3 };
                if (anPkt[0] < 0 || anPkt[0] >= Punkte.Count || anPkt[1] < 0 || anPkt[1] >= Punkte.Count ||
                    anPkt[2] < 0 || anPkt[2] >= Punkte.Count) continue;

                int nFaceColor = nColorIndex;
                if (Application.m_bShowMitFarbe)
                {
                    double dZ = (FarbWert(anPkt[0]) + FarbWert(anPkt[1]) + FarbWert(anPkt[2])) / 3.0;
                    nFaceColor = aldenor.VDRAW.CL_aldenorVDRAW.ColorArgbToIndex(m_clVdDocument,
                        Application.ColorScales.GetColor(dZ).ToArgb());
                }

                vdPolyface clFace;
                if (!clNetz.TryGetValue(nFaceColor, out clFace))
                {
                    clFace = new vdPolyface();
                    clFace.SetUnRegisterDocument(m_clVdDocument);
                    clFace.setDocumentDefaults();
                    clFace.Layer = m_clVdDocument.Layers.FindName(csLayer);
                    clFace.PenColor.ColorIndex = (short)nFaceColor;
                    if (Application.m_sDgmAlphaBlending != 255)
                    {
                        clFace.PenColor.AlphaBlending = Application.m_sDgmAlphaBlending;
                        clFace.TransparencyMethod = vdFigure.TransparencyMethodEnum.Alpha;
                    }
                    clNetz.Add(nFaceColor, clFace);
                    clVertexNr.Add(nFaceColor, new int[Punkte.Count]);
                }

                int[] anVertexNr = clVertexNr[nFaceColor];
                foreach (int nPkt in anPkt)
                {
                    if (anVertexNr[nPkt] == 0)
                    {
                        aldenor.GEO.Point3D P = KoordWcs(nPkt);
                        clFace.VertexList.Add(new gPoint(P.X, P.Y, P.Z));
                        anVertexNr[nPkt] = clFace.VertexList.Count;
                    }
                    clFace.FaceList.Add(anVertexNr[nPkt]);
                }
                // Der vierte Vertex wiederholt den dritten (Dreieck).
                clFace.FaceList.Add(anVertexNr[anPkt[2]]);
            }

            foreach (vdPolyface clFace in clNetz.Values)
            {
                Add_XData_Standard(clFace, DGM_XDKZ_3DFLAECHE);
                m_clVdDocument.ActiveLayOut.Entities.AddItem(clFace);
            }
        }

        // Höhe eines Punktes für die Einfärbung, bei Attributdifferenz Attribut minus Höhe.
        private double FarbWert(int nIndex)
        {
            double dZ = KoordWcs(nIndex).Z;
            return Application.m_bShowDeltaAttribut ? Punkte[nIndex].Attribut - dZ : dZ;
        }

        /// <summary>
        /// Übernimmt das DGM aus den Polyfaces eines Layers (Gegenstück zu DrawAsPNetz). Der Layer
        /// wird nur erfragt, wenn Polyfaces auf mehreren Layern liegen; Ecken näher als 0.01 an
        /// einem vorhandenen Punkt werden zu diesem Punkt. Ohne Polyfaces wird false geliefert.
        /// </summary>
        public bool Load_PolyfacesEX(string csAktEnvPath)
        {
            vdSelection sel = m_clVdDocument.Selections.Add("Polyfaces");

            vdFilterObject FilterObj = new vdFilterObject();
            FilterObj.Types.AddItem("vdPolyface");
            sel.FilterSelect(FilterObj);

            try
            {
                Clear();

                List<string> names = new List<string>();
                for (int i = 0; i < sel.Count; i++)
                {
                    vdPolyface pf = (vdPolyface)sel[i];
                    if (pf.FaceList.Count >= 4 && !names.Contains(pf.Layer.Name)) names.Add(pf.Layer.Name);
                }
                if (names.Count == 0) return false;

                string csLayer;
                if (names.Count > 1)
                {
                    FRM_melbeVik_Import_3DFaces clFrmLayer = new FRM_melbeVik_Import_3DFaces(this, csAktEnvPath, names);
                    if (clFrmLayer.ShowDialog() != DialogResult.OK) return false;
                    csLayer = clFrmLayer.SelectedLayer;
                }
                else csLayer = names[0];

                int nIndexPunkt = -1;
                int[] iVertexPunkt = new int[3];

                for (int i = 0; i < sel.Count; i++)
                {
                    vdPolyface pf = (vdPolyface)sel[i];
                    if (pf.Layer.Name != csLayer) continue;

                    for (int f = 0; f + 3 < pf.FaceList.Count; f += 4)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            // Negative Indizes markieren unsichtbare Kanten, der Vertex ist derselbe.
                            gPoint v = pf.VertexList[Math.Abs(pf.FaceList[f + j]) - 1];
                            aldenor.GEO.Point3D clPoint = new aldenor.GEO.Point3D(v.x, v.y, v.z);

                            if (!Punkte.PunktExistiert(clPoint, 0.01, ref nIndexPunkt))
                                Punkte.AddNewPunkt(clPoint, null, out nIndexPunkt);
                            iVertexPunkt[j] = nIndexPunkt;
                        }
                        AddDreieck(iVertexPunkt[0], iVertexPunkt[1], iVertexPunkt[2]);
                    }
                }
            }
            finally { m_clVdDocument.Selections.RemoveItem(sel); }
            return true;
        }

        #endregion

        #region Dynamisches DGM

        // Puffer der Spurpunkte links/Mitte/rechts und Zustand: 0 = Anfang suchen, 1 = Ende suchen,
        // 2 = Sequenz m_nDynDGM_Start..m_nDynDGM_End einfügen.
        internal bool IsDynDGM = false;
        internal List<aldenor.GEO.Point3D> m_vclDynDGM_Pkt_Li = null;
        internal List<aldenor.GEO.Point3D> m_vclDynDGM_Pkt_Mi = null;
        internal List<aldenor.GEO.Point3D> m_vclDynDGM_Pkt_Re = null;
        internal int m_nDynDGM_Start = -1;
        internal int m_nDynDGM_End = -1;
        internal int m_nDynDGM_Status = 0;
        internal int m_nDynDGM_CountPoints = 0;
        // Gesamtrichtung der Sequenz (gon) von der Mitte des Anfangs zur Mitte des letzten Punktes.
        internal double m_dDynDGM_GlobalDirection = 0;
        // Letzter Querschnitt (Li, Mi, Re) einer regulär beendeten Sequenz, wie gemessen (null: keiner);
        // mit ihm beginnt die nächste Sequenz, damit aufeinanderfolgende Sequenzen anschließen.
        internal aldenor.GEO.Point3D[] m_vclDynDGM_Anschluss = null;
        // Eine Sequenz wird spätestens nach so vielen Punkten eingefügt.
        internal const int DynDGM_MaxPunkteSequenz = 10;

        /// <summary>
        /// Beginnt das dynamische DGM mit leerem Puffer; mit bNeu ohne die bisherigen Daten, mit
        /// bRedrawDGM wird das vorhandene DGM gleich gezeichnet.
        /// </summary>
        internal void DynDGM_Init(bool bRedrawDGM, bool bColored, bool bNeu)
        {
            if (bNeu) Clear();
            IsDynDGM = true;
            m_vclDynDGM_Pkt_Li = new List<aldenor.GEO.Point3D>();
            m_vclDynDGM_Pkt_Mi = new List<aldenor.GEO.Point3D>();
            m_vclDynDGM_Pkt_Re = new List<aldenor.GEO.Point3D>();
            m_nDynDGM_Start = -1;
            m_nDynDGM_End = -1;
            m_nDynDGM_Status = 0;
            m_nDynDGM_CountPoints = 0;
            m_dDynDGM_GlobalDirection = 0;
            if (bRedrawDGM && Dreiecke.Count > 0) DynDGM_Draw(bColored);
        }

        /// <summary>Die Sequenz beginnt mit dem ersten gepufferten Punkt; danach wird ihr Ende gesucht.</summary>
        internal bool DynDGM_FindStartOfSequence_V2()
        {
            if (m_vclDynDGM_Pkt_Mi.Count == 0) return false;
            m_nDynDGM_Start = 0;
            m_nDynDGM_End = -1;
            m_nDynDGM_Status = 1;
            return true;
        }

        /// <summary>
        /// Die Sequenz endet am letzten Punkt, wenn dessen Schritt mehr als 100 gon von der
        /// Gesamtrichtung abweicht (Umkehr) oder wenn sie DynDGM_MaxPunkteSequenz Schritte hat;
        /// dann wird sie eingefügt (Zustand 2). Mit bDrawTempPkt wird der Querschnitt des letzten
        /// Punktes vorläufig gezeigt.
        /// </summary>
        internal bool DynDGM_FindEndOfSequence_V2(bool bDrawTempPkt)
        {
            int nLast = m_vclDynDGM_Pkt_Mi.Count - 1;
            if (m_nDynDGM_Start < 0 || nLast < m_nDynDGM_Start) return false;

            if (bDrawTempPkt)
            {
                GrDraw_Line(m_vclDynDGM_Pkt_Li[nLast], m_vclDynDGM_Pkt_Mi[nLast], 1);
                GrDraw_Line(m_vclDynDGM_Pkt_Mi[nLast], m_vclDynDGM_Pkt_Re[nLast], 1);
            }
            if (nLast == m_nDynDGM_Start) return true;

            if (nLast - m_nDynDGM_Start >= 2)
            {
                double dRiWkl = m_vclDynDGM_Pkt_Mi[nLast - 1].Richtungswinkel(m_vclDynDGM_Pkt_Mi[nLast]);
                if (aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dRiWkl) > 100.0 ||
                    nLast - m_nDynDGM_Start >= DynDGM_MaxPunkteSequenz)
                {
                    m_nDynDGM_End = nLast;
                    m_nDynDGM_Status = 2;
                    return true;
                }
            }
            m_dDynDGM_GlobalDirection = m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start].Richtungswinkel(m_vclDynDGM_Pkt_Mi[nLast]);
            return true;
        }

        #endregion

        #region Import

        /// <summary>
        /// Lädt eine Oberfläche (Surface) einer LandXML-Datei und zeigt sie mit dem
        /// Darstellungsdialog. Bei mehreren Oberflächen wird gefragt, welche. Mit bSpeichern wird
        /// das DGM zusätzlich als .dg1 neben der Datei gespeichert.
        /// </summary>
        public void Import_LandXML_Dialog(string csFileName, bool bSpeichern)
        {
            int nIndexSurface = 0;
            bool bOk = false;
            try
            {
                XmlDocument clXmlDoc = new XmlDocument();
                clXmlDoc.XmlResolver = null;
                clXmlDoc.Load(csFileName);
                XmlNodeList clSurfaces = clXmlDoc.GetElementsByTagName("Surface");

                List<string> names = new List<string>();
                for (int i = 0; i < clSurfaces.Count; i++)
                {
                    XmlAttribute clName = clSurfaces[i].Attributes["name"];
                    names.Add(string.Format("{0}: {1}", i + 1, clName != null ? clName.Value : "Surface"));
                }

                if (names.Count > 1)
                {
                    FRM_melbeVik_Import_3DFaces clFrm = new FRM_melbeVik_Import_3DFaces(this, Application.DefaultDataPath, names);
                    clFrm.Text = "melbeVik - LandXML-Oberfläche wählen";
                    if (clFrm.ShowDialog() != DialogResult.OK) return;
                    nIndexSurface = names.IndexOf(clFrm.SelectedLayer);
                }

                if (names.Count > 0)
                {
                    Clear();
                    bOk = Load_LandXML(csFileName, nIndexSurface);
                }
            }
            catch (Exception)
            {
                bOk = false;
            }

            if (!bOk)
            {
                m_clVdDocument.Prompt("\r\n" + csFileName + ": kein DGM (LandXML) gefunden.");
                m_clVdDocument.Prompt(null);
                return;
            }

            // Das DGM heißt wie die Datei (ohne Endung), .dg1 und .koo liegen daneben.
            FileName_Pkt = Path.ChangeExtension(csFileName, null);
            if (bSpeichern) SaveDgmToFile();
            DrawDialog();
        }

        /// <summary>
        /// Lädt ein DGM aus einer REB-Datei (DA45: Punkte 45, Dreiecke 58) und zeigt es mit dem
        /// Darstellungsdialog. Eine Datei, die kein DGM im REB-Format enthält, wird nur gemeldet.
        /// </summary>
        public void Import_REB_Dialog(string csFileName, bool bSpeichern)
        {
            bool bOk;
            Clear();
            try
            {
                bOk = Load_REB(csFileName);
            }
            catch (Exception)
            {
                bOk = false;
            }

            if (!bOk)
            {
                m_clVdDocument.Prompt("\r\n" + csFileName + ": kein DGM (REB) gefunden.");
                m_clVdDocument.Prompt(null);
                return;
            }

            // Das DGM heißt wie die Datei (ohne Endung), .dg1 und .koo liegen daneben.
            FileName_Pkt = Path.ChangeExtension(csFileName, null);
            if (bSpeichern) SaveDgmToFile();
            DrawDialog();
        }

        #endregion

        /// <summary>
        /// Sucht das Punktsymbol (Dateiname aus csPktSymbol) im DGM-ENV-Verzeichnis
        /// (DefaultDataPath) und im Verzeichnis der Anwendung.
        /// </summary>
        public static bool CheckFilePunktsymbol(CL_melbeVik_App clApp, string csPktSymbol, out string csPath)
        {
            csPath = csPktSymbol;
            if (string.IsNullOrEmpty(csPktSymbol)) return false;

            // Windows-Pfade tragen '\' als Trenner, der unter Linux kein Trenner ist.
            string csName = csPktSymbol.Substring(csPktSymbol.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            foreach (string csDir in new string[] { clApp.DefaultDataPath, clApp.AppPath })
            {
                if (string.IsNullOrEmpty(csDir)) continue;
                string csFile = Path.Combine(csDir, csName);
                if (File.Exists(csFile))
                {
                    csPath = csFile;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Fragt die Eingabedatei des DGM ab und setzt FileName_Pkt.</summary>
        public bool QueryDateinameForInput(string csTitle, string csInitialDir)
        {
            using (OpenFileDialog clDlg = new OpenFileDialog())
            {
                clDlg.Title = csTitle;
                clDlg.InitialDirectory = csInitialDir;
                clDlg.Filter = "DGM-Dateien (*.dg1;*.koo)|*.dg1;*.koo|Alle Dateien (*.*)|*.*";
                if (clDlg.ShowDialog() != DialogResult.OK) return false;
                FileName_Pkt = clDlg.FileName;
                return true;
            }
        }
    }
}
