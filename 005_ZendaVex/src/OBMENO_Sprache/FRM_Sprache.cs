using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace OBMENO_Sprache
{
    /// <summary>
    /// Übersetzung der Anwendung: das aktuelle Land und seine Texte aus der Texttabelle Daten/Sprachen.txt
    /// (Schlüssel, dann eine Spalte je Ländercode; Deutsch sind die Vorgaben im Code)
    /// </summary>
    public class FRM_Sprache
    {
        private const string m_csStandardCode = "de";
        private static List<string> m_Codes;
        private static Dictionary<string, string[]> m_Texte;

        /// <summary>
        /// Das aktuell eingestellte Land
        /// </summary>
        public Land aktuellesLand;

        /// <summary>
        /// Legt die Übersetzung für Deutsch an
        /// </summary>
        public FRM_Sprache() : this(m_csStandardCode)
        {
        }

        /// <summary>
        /// Legt die Übersetzung für das Land mit dem Code an
        /// </summary>
        public FRM_Sprache(string csCode)
        {
            TabelleLaden();
            if (!m_Codes.Contains(csCode)) csCode = m_csStandardCode;
            aktuellesLand = new Land(csCode, Text(csCode, "LAND", csCode));
        }

        /// <summary>
        /// Ländercode der Übersetzung
        /// </summary>
        public string Code
        {
            get { return aktuellesLand.Code; }
        }

        /// <summary>
        /// Ordner der Daten der Anwendung (Texttabelle, Flaggen)
        /// </summary>
        internal static string DatenPfad
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(FRM_Sprache).Assembly.Location), "Daten"); }
        }

        /// <summary>
        /// Alle Länder der Texttabelle
        /// </summary>
        internal static List<Land> Laender()
        {
            TabelleLaden();
            List<Land> laender = new List<Land>();
            foreach (string csCode in m_Codes) laender.Add(new Land(csCode, Text(csCode, "LAND", csCode)));
            return laender;
        }

        /// <summary>
        /// Liefert den Text zum Schlüssel in der aktuellen Sprache, sonst den deutschen Vorgabetext
        /// </summary>
        public string UebersetzeText(string csSchluessel, string csDeutsch)
        {
            return Text(aktuellesLand.Code, csSchluessel, csDeutsch);
        }

        /// <summary>
        /// Übersetzt den Text des Steuerelements, Schlüssel ist sein Name
        /// </summary>
        public void UebersetzeObjekt(Control clControl)
        {
            clControl.Text = UebersetzeText(clControl.Name, clControl.Text);
        }

        private static string Text(string csCode, string csSchluessel, string csVorgabe)
        {
            string[] zeile;
            int nSpalte = m_Codes.IndexOf(csCode);
            if (nSpalte < 0 || !m_Texte.TryGetValue(csSchluessel, out zeile) || nSpalte >= zeile.Length || zeile[nSpalte].Length == 0)
                return csVorgabe;
            return zeile[nSpalte];
        }

        private static void TabelleLaden()
        {
            if (m_Texte != null) return;
            m_Codes = new List<string>();
            m_Texte = new Dictionary<string, string[]>();
            string csDatei = Path.Combine(DatenPfad, "Sprachen.txt");
            if (!File.Exists(csDatei))
            {
                m_Codes.Add(m_csStandardCode);
                return;
            }

            foreach (string csZeile in File.ReadAllLines(csDatei))
            {
                if (csZeile.Length == 0 || csZeile.StartsWith("#")) continue;
                string[] felder = csZeile.Replace("\\r\\n", "\r\n").Split('\t');
                if (m_Codes.Count == 0)
                {
                    for (int i = 1; i < felder.Length; i++) m_Codes.Add(felder[i]);
                    continue;
                }

                string[] texte = new string[felder.Length - 1];
                Array.Copy(felder, 1, texte, 0, texte.Length);
                m_Texte[felder[0]] = texte;
            }
        }
    }
}
