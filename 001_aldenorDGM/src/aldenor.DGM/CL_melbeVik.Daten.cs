using System;
using System.Collections.Generic;
using System.IO;
using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// CL_melbeVik, Datenteil: Punkte, Dreiecke (mit Kantentopologie an den Punkten), Bruchkanten und Ränder,
    /// BKS, Dateinamen und Fehlerdatei.
    /// </summary>
    public partial class CL_melbeVik
    {
        /// <summary>Kennung im Versionstext der .dg1/.dg3-Dateien; die Versionsnummer steht ab Zeichen 11.</summary>
        public const string DgmDGXversion = "DGXversion";

        protected internal CL_melbeVik_App m_clApp;
        protected internal CL_melbeVik_PunktListe m_clPunkte = new CL_melbeVik_PunktListe();
        protected internal List<CL_melbeVik_TRIANG> m_clDreieck = new List<CL_melbeVik_TRIANG>();
        protected internal List<CL_melbeVik_POLYGON> m_clBrks = new List<CL_melbeVik_POLYGON>();
        protected internal CL_melbeVik_POLYGON m_clRand;

        private CL_melbeVik_UCS m_clUCS = new CL_melbeVik_UCS();
        private string m_csBaseFile = string.Empty;     // Pfad ohne Endung
        private string m_csEndung = string.Empty;       // zuletzt gesetzte Endung (Schreibweise bleibt erhalten)
        private StreamWriter m_clErrorWriter;

        public CL_melbeVik(CL_melbeVik_App clApp)
        {
            m_clApp = clApp;
            MitDatencheck = true;
        }

        #region Eigenschaften

        public CL_melbeVik_App Application
        {
            get { return m_clApp; }
        }

        public CL_melbeVik_PunktListe Punkte
        {
            get { return m_clPunkte; }
        }

        public List<CL_melbeVik_TRIANG> Dreiecke
        {
            get { return m_clDreieck; }
        }

        public List<CL_melbeVik_POLYGON> Bruchkanten
        {
            get { return m_clBrks; }
        }

        public CL_melbeVik_POLYGON Rand
        {
            get { return m_clRand; }
        }

        public CL_melbeVik_UCS UCS
        {
            get { return m_clUCS; }
        }

        /// <summary>true: die Punktkoordinaten liegen im BKS (UCS)</summary>
        public bool ImBksTrianguliert { get; set; }

        /// <summary>Bruchkanten / Innenränder / Außenrand bei der Triangulation verwenden</summary>
        public bool MitBruchkanten { get; set; }
        public bool MitInnenrand { get; set; }
        public bool MitAussenrand { get; set; }
        /// <summary>Datencheck (doppelte Punktnummern und Lagen) vor der Triangulation</summary>
        public bool MitDatencheck { get; set; }
        /// <summary>die Punkte tragen ein Attribut (2. Horizont)</summary>
        public bool MitAttributen { get; set; }

        public int CountPoints
        {
            get { return m_clPunkte.Count; }
        }

        public double R_min { get { return m_clPunkte.m_dX_min; } }
        public double R_max { get { return m_clPunkte.m_dX_max; } }
        public double H_min { get { return m_clPunkte.m_dY_min; } }
        public double H_max { get { return m_clPunkte.m_dY_max; } }
        public double Z_min { get { return m_clPunkte.m_dZ_min; } }
        public double Z_max { get { return m_clPunkte.m_dZ_max; } }
        public double Attribute_max { get { return m_clPunkte.m_dAttr_max; } }

        #endregion

        #region Dateinamen

        /// <summary>Punktdatei (.koo); gespeichert wird der Pfad ohne die Endungen .koo/.dg1/.dg3</summary>
        public string FileName_Pkt
        {
            get { return DateiName(".koo"); }
            set
            {
                string cs = value ?? string.Empty;
                string csExt = Path.GetExtension(cs);
                string csLow = csExt.ToLowerInvariant();
                m_csEndung = string.Empty;
                if (csLow == ".koo" || csLow == ".dg1" || csLow == ".dg3")
                {
                    cs = cs.Substring(0, cs.Length - csExt.Length);
                    m_csEndung = csExt;
                }
                m_csBaseFile = cs;
            }
        }

        public string FileName_Dg1
        {
            get { return DateiName(".dg1"); }
        }

        public string FileName_Dg3
        {
            get { return DateiName(".dg3"); }
        }

        // Pfad mit Endung; eine gesetzte Endung behält ihre Schreibweise (z.B. ".DG1")
        private string DateiName(string csEndung)
        {
            if (string.IsNullOrEmpty(m_csBaseFile)) return string.Empty;
            return m_csBaseFile + (string.Equals(m_csEndung, csEndung, StringComparison.OrdinalIgnoreCase) ? m_csEndung : csEndung);
        }

        /// <summary>Name ohne Pfad und Endung</summary>
        public string BaseName
        {
            get { return Path.GetFileName(m_csBaseFile); }
        }

        #endregion

        #region Container

        /// <summary>leert das Modell (Punkte, Dreiecke, Bruchkanten, Ränder)</summary>
        public void Clear()
        {
            m_clPunkte.Clear();
            m_clDreieck.Clear();
            m_clBrks.Clear();
            m_clRand = null;
            ImBksTrianguliert = false;
            MitBruchkanten = MitInnenrand = MitAussenrand = MitAttributen = false;
            m_clUCS = new CL_melbeVik_UCS();
        }

        /// <summary>Weltkoordinaten des Punktes i (immer ein neues Objekt)</summary>
        public Point3D KoordWcs(int i)
        {
            Point3D p = m_clPunkte[i].Koordinaten;
            return ImBksTrianguliert ? m_clUCS.ToWcs(p) : new Point3D(p);
        }

        /// <summary>fügt ein Dreieck aus drei Punktindizes an und trägt es in die Kanten ein</summary>
        /// <returns>Index des Dreiecks, -1 bei ungültigen Indizes</returns>
        public int AddDreieck(int i1, int i2, int i3)
        {
            int n = m_clPunkte.Count;
            if (i1 < 0 || i2 < 0 || i3 < 0 || i1 >= n || i2 >= n || i3 >= n || i1 == i2 || i2 == i3 || i1 == i3) return -1;
            return NeuesDreieck(i1, i2, i3).m_nIndex;
        }

        internal CL_melbeVik_TRIANG NeuesDreieck(int i1, int i2, int i3)
        {
            CL_melbeVik_TRIANG clTri = new CL_melbeVik_TRIANG(i1, i2, i3);
            clTri.m_nIndex = m_clDreieck.Count;
            m_clDreieck.Add(clTri);
            KantenEintragen(clTri);
            return clTri;
        }

        /// <summary>Kante a-b am Punkt a suchen (oder null)</summary>
        internal CL_melbeVik_Kante FindKante(int a, int b)
        {
            List<CL_melbeVik_Kante> vcl = m_clPunkte[a].Kanten;
            for (int j = 0; j < vcl.Count; j++) if (vcl[j].IndexPkt2 == b) return vcl[j];
            return null;
        }

        private void KanteEintragen(int a, int b, CL_melbeVik_TRIANG clTri)
        {
            CL_melbeVik_Kante k = FindKante(a, b);
            if (k == null)
            {
                k = new CL_melbeVik_Kante(b);
                m_clPunkte[a].Kanten.Add(k);
            }
            k.AddTriang(clTri);
        }

        private void KanteAustragen(int a, int b, CL_melbeVik_TRIANG clTri)
        {
            CL_melbeVik_Kante k = FindKante(a, b);
            if (k == null) return;
            k.RemoveTriang(clTri);
            if (k.CountTriang == 0) m_clPunkte[a].Kanten.Remove(k);
        }

        /// <summary>trägt das Dreieck an seinen drei Kanten ein (jede Kante steht an beiden Endpunkten)</summary>
        internal void KantenEintragen(CL_melbeVik_TRIANG t)
        {
            t.m_bEbeneOk = false;
            for (int i = 0; i < 3; i++)
            {
                int a = t.Ecke(i), b = t.Ecke((i + 1) % 3);
                KanteEintragen(a, b, t);
                KanteEintragen(b, a, t);
            }
        }

        internal void KantenAustragen(CL_melbeVik_TRIANG t)
        {
            for (int i = 0; i < 3; i++)
            {
                int a = t.Ecke(i), b = t.Ecke((i + 1) % 3);
                KanteAustragen(a, b, t);
                KanteAustragen(b, a, t);
            }
        }

        /// <summary>Dreieck löschen: aus den Kanten austragen und als gelöscht (-1) markieren</summary>
        internal void DreieckLoeschen(CL_melbeVik_TRIANG t)
        {
            if (t.Geloescht) return;
            KantenAustragen(t);
            t.m_lIndPkt1 = t.m_lIndPkt2 = t.m_lIndPkt3 = -1;
        }

        /// <summary>Dreieck neu belegen (Topologie wird nachgeführt)</summary>
        internal void DreieckSetzen(CL_melbeVik_TRIANG t, int i1, int i2, int i3)
        {
            if (!t.Geloescht) KantenAustragen(t);
            t.m_lIndPkt1 = i1;
            t.m_lIndPkt2 = i2;
            t.m_lIndPkt3 = i3;
            KantenEintragen(t);
        }

        /// <summary>gelöschte Dreiecke aus der Liste entfernen und neu nummerieren</summary>
        internal void DreieckeKomprimieren()
        {
            m_clDreieck.RemoveAll(t => t.Geloescht);
            for (int i = 0; i < m_clDreieck.Count; i++) m_clDreieck[i].m_nIndex = i;
        }

        #endregion

        #region Meldungen

        /// <summary>öffnet die Fehlerdatei (Modellname.err, sonst melbeVik.err im Datenverzeichnis)</summary>
        public void OpenErrorDatei(string csAktCmdName)
        {
            CloseErrorDatei(null);
            string csFile = !string.IsNullOrEmpty(m_csBaseFile) ? m_csBaseFile + ".err"
                : Path.Combine((m_clApp != null) ? m_clApp.DefaultDataPath : Path.GetTempPath(), "melbeVik.err");
            try
            {
                m_clErrorWriter = new StreamWriter(csFile, false);
                m_clErrorWriter.WriteLine("{0} {1:dd.MM.yyyy HH:mm:ss}", csAktCmdName, DateTime.Now);
            }
            catch (Exception)
            {
                m_clErrorWriter = null;
            }
        }

        public void CloseErrorDatei(string csAktCmdName)
        {
            if (m_clErrorWriter == null) return;
            if (csAktCmdName != null) m_clErrorWriter.WriteLine("{0} Ende", csAktCmdName);
            m_clErrorWriter.Close();
            m_clErrorWriter = null;
        }

        /// <summary>Meldung mit Befehlsname ({0} im Text, sonst vorangestellt)</summary>
        public void PrintMessage(string csMsg, string csAktCmdName)
        {
            if (csMsg == null) return;
            PrintMessage(csMsg.Contains("{0}") ? string.Format(csMsg, csAktCmdName) : csAktCmdName + ": " + csMsg);
        }

        /// <summary>Meldung in die Fehlerdatei und an die Anwendung</summary>
        public void PrintMessage(string csMsg)
        {
            if (csMsg == null) return;
            if (m_clErrorWriter != null) m_clErrorWriter.WriteLine(csMsg);
            if (m_clApp != null && m_clApp.m_AppMsgFkt != null) m_clApp.m_AppMsgFkt(csMsg);
        }

        #endregion
    }
}
