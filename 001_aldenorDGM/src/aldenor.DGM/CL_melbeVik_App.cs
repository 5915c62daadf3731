/*
 * Holds the runtime context of the DGM application: the public display fields, a color scale, the
 * list of data environments and paths derived from AppFileName. Paths are computed on every read,
 * so AppFileName must be set before AppPath or UserIniAppFileName give the intended result.
 * Load_Ini_LastUsed first fills the environment list from the .enx file and then applies the ini
 * keys, because the "Enviroment" key is looked up in that list. SaveCurrentPlotParameter and
 * RestoreSavedPlotParameter form a snapshot pair for the display fields.
 */
using System;
using System.Globalization;
using System.IO;

namespace aldenor.DGM
{
    /// <summary>
    /// Anwendungskontext des DGM: Pfade, Benutzer-Ini, Datenumgebungen, Ein-/Ausgabekultur, Farbskala,
    /// Darstellungsoptionen und Meldungsrückruf. Der Konstruktor liest und schreibt keine Dateien.
    /// </summary>
    public class CL_melbeVik_App
    {
        public bool m_bALDENOR_DEBUG;
        public melbeVik_App_Msg_Delegate m_AppMsgFkt;
        // Zahlenformat der Austauschdateien: immer '.' als Dezimaltrenner
        public CultureInfo m_IO_CultureInfo = CultureInfo.InvariantCulture;

        // Darstellung
        public bool m_bShowNetz = true;
        public bool m_bShowAsPolyFace = true;
        public bool m_bShowMitBrk;
        public bool m_bShowMitRnd;
        public bool m_bShowMitPunkten;
        public bool m_bShowMitFarbe;
        public bool m_bShowDeltaAttribut;
        public bool m_bDelLayerNetz = true;
        public bool m_bDelLayerBrk = true;
        public bool m_bDelLayerRnd = true;
        public bool m_bDelLayerPkt = true;
        public int m_nDgmColorIndex = 3;
        public byte m_sDgmAlphaBlending = 255;
        public string m_csPktSymbol = "Punkt.vdml";
        public double m_dPktMasstab = 1.0;
        public double m_dPktFangRadius = 0.01;

        /// <summary>
        /// When null or empty, AppPath falls back to the AppDomain base directory and the ini name
        /// falls back to "melbeVik".
        /// </summary>
        private string m_csAppFileName;
        private readonly CL_melbeVik_EnvListe m_clEnviroment = new CL_melbeVik_EnvListe();
        private CL_melbeVik_ColorScale m_clColorScales = new CL_melbeVik_ColorScale(0.0, 100.0);
        /// <summary>
        /// Snapshot of the eleven boolean display flags in a fixed order; it stays null until
        /// SaveCurrentPlotParameter runs, and RestoreSavedPlotParameter relies on that.
        /// </summary>
        private bool[] m_vbSavedPlot;
        private int m_nSavedColorIndex;
        private byte m_sSavedAlpha;

        public static string HelpFile { get; set; }

        public CL_melbeVik_App()
        {
        }

        public string AppFileName
        {
            get { return m_csAppFileName; }
            set { m_csAppFileName = value; }
        }

        /// <summary>Verzeichnis der Anwendung (ohne AppFileName das Basisverzeichnis der AppDomain)</summary>
        public string AppPath
        {
            get
            {
                if (string.IsNullOrEmpty(m_csAppFileName)) return AppDomain.CurrentDomain.BaseDirectory;
                // GetFullPath resolves a relative file name against the current working directory,
                // so the result can change when that directory changes.
                return Path.GetDirectoryName(Path.GetFullPath(m_csAppFileName));
            }
        }

        /// <summary>Benutzer-Ini: %APPDATA%\aldenor\&lt;Anwendung&gt;.ini</summary>
        public string UserIniAppFileName
        {
            get
            {
                // Example: AppFileName "Vermessung.exe" gives Vermessung.ini in the aldenor folder
                // below the roaming application data folder; Load_Ini_LastUsed reads the .enx file
                // with the same name next to it.
                string csName = string.IsNullOrEmpty(m_csAppFileName) ? "melbeVik" : Path.GetFileNameWithoutExtension(m_csAppFileName);
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "aldenor", csName + ".ini");
            }
        }

        public CL_melbeVik_EnvListe Enviroment
        {
            get { return m_clEnviroment; }
        }

        /// <summary>Verzeichnis der aktuellen Datenumgebung, sonst "Eigene Dateien"</summary>
        public string DefaultDataPath
        {
            get
            {
                CL_melbeVik_EnvItem clEnv = m_clEnviroment.Aktuell;
                // Falls back to My Documents when no environment is current (index -1 after
                // Deserialize, or out of range) or when its Path is empty.
                if (clEnv != null && !string.IsNullOrEmpty(clEnv.Path)) return clEnv.Path;
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            }
        }

        public CL_melbeVik_ColorScale ColorScales
        {
            get { return m_clColorScales; }
            set { m_clColorScales = value; }
        }

        /// <summary>
        /// lädt die zuletzt benutzten Einstellungen: die Datenumgebungen aus der .enx-Datei neben der
        /// Benutzer-Ini und aus der Ini (Zeilen "Schlüssel=Wert") die aktuelle Umgebung und die Punktdarstellung.
        /// </summary>
        public void Load_Ini_LastUsed()
        {
            string csIni = UserIniAppFileName;
            // This must run first: it replaces the list and resets the current index to -1, so the
            // "Enviroment" key below chooses from the freshly loaded names; a missing .enx leaves
            // the list unchanged.
            m_clEnviroment.Deserialize(Path.ChangeExtension(csIni, ".enx"));
            if (!File.Exists(csIni)) return;
            foreach (string csLine in File.ReadAllLines(csIni))
            {
                int n = csLine.IndexOf('=');
                // Lines without '=' or with an empty key (line starts with '=') are skipped, and
                // unknown keys fall through the switch without effect.
                if (n <= 0) continue;
                string csKey = csLine.Substring(0, n).Trim();
                string csVal = csLine.Substring(n + 1).Trim();
                double d;
                switch (csKey)
                {
                    case "Enviroment":
                        // Names are compared without regard to case; an unknown name yields -1,
                        // which SetAktuell ignores, so the current index stays as it was.
                        int nEnv = m_clEnviroment.FindIndex(e => string.Equals(e.Name, csVal, StringComparison.OrdinalIgnoreCase));
                        m_clEnviroment.SetAktuell(nEnv);
                        break;
                    case "PktSymbol":
                        m_csPktSymbol = csVal;
                        break;
                    case "PktMasstab":
                        // Parsing uses the invariant culture: "0.5" sets 0.5, while "0,5" fails to
                        // parse and the previous scale remains.
                        if (double.TryParse(csVal, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) m_dPktMasstab = d;
                        break;
                    case "PktFangRadius":
                        if (double.TryParse(csVal, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) m_dPktFangRadius = d;
                        break;
                }
            }
        }

        public void SaveCurrentPlotParameter()
        {
            // The order of this array is the contract with RestoreSavedPlotParameter; a new flag
            // has to be added to both at the same index.
            m_vbSavedPlot = new[] { m_bShowNetz, m_bShowAsPolyFace, m_bShowMitBrk, m_bShowMitRnd, m_bShowMitPunkten, m_bShowMitFarbe,
                                    m_bShowDeltaAttribut, m_bDelLayerNetz, m_bDelLayerBrk, m_bDelLayerRnd, m_bDelLayerPkt };
            m_nSavedColorIndex = m_nDgmColorIndex;
            m_sSavedAlpha = m_sDgmAlphaBlending;
        }

        public void RestoreSavedPlotParameter()
        {
            // Without a prior save nothing is restored, and that includes the color index and the
            // alpha value.
            if (m_vbSavedPlot == null) return;
            bool[] v = m_vbSavedPlot;
            m_bShowNetz = v[0]; m_bShowAsPolyFace = v[1]; m_bShowMitBrk = v[2]; m_bShowMitRnd = v[3]; m_bShowMitPunkten = v[4];
            m_bShowMitFarbe = v[5]; m_bShowDeltaAttribut = v[6]; m_bDelLayerNetz = v[7]; m_bDelLayerBrk = v[8]; m_bDelLayerRnd = v[9];
            m_bDelLayerPkt = v[10];
            m_nDgmColorIndex = m_nSavedColorIndex;
            m_sDgmAlphaBlending = m_sSavedAlpha;
        }
    }
}
