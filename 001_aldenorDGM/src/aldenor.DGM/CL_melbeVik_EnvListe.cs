/*
 * Keeps the data environments as a list, plus the index of the current one, where -1 means none.
 * The list round-trips through an XML file with Serialize and Deserialize. Loading replaces the
 * contents and clears the selection, so SetAktuell has to be called after Deserialize.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace aldenor.DGM
{
    /// <summary>Die Datenumgebungen der Anwendung (gespeichert als .enx neben der Benutzer-Ini) und die aktuelle.</summary>
    public class CL_melbeVik_EnvListe : List<CL_melbeVik_EnvItem>
    {
        /// <summary>
        /// Removing items through the base List methods does not adjust this index; Aktuell checks
        /// the range and returns null rather than failing.
        /// </summary>
        private int m_nAktuell = -1;

        /// <summary>fügt die Umgebung an und liefert ihren Index</summary>
        public new int Add(CL_melbeVik_EnvItem clItem)
        {
            // This hides List.Add, so the index is returned only when the call goes through this
            // type.
            base.Add(clItem);
            return Count - 1;
        }

        public void SetAktuell(int nIndex)
        {
            if (nIndex >= 0 && nIndex < Count) m_nAktuell = nIndex;
        }

        public CL_melbeVik_EnvItem Aktuell
        {
            get { return (m_nAktuell >= 0 && m_nAktuell < Count) ? this[m_nAktuell] : null; }
        }

        public void Serialize(string csFilename)
        {
            string csDir = Path.GetDirectoryName(csFilename);
            if (!string.IsNullOrEmpty(csDir)) Directory.CreateDirectory(csDir);
            // The file is overwritten with a plain List copy, so the XML type matches what
            // Deserialize reads back.
            using (StreamWriter w = new StreamWriter(csFilename, false))
                new XmlSerializer(typeof(List<CL_melbeVik_EnvItem>)).Serialize(w, new List<CL_melbeVik_EnvItem>(this));
        }

        /// <summary>liest die Umgebungen aus einer .enx-Datei (ersetzt die Liste)</summary>
        public bool Deserialize(string csFilename)
        {
            if (!File.Exists(csFilename)) return false;
            using (StreamReader r = new StreamReader(csFilename))
            {
                // A malformed file throws here, before Clear runs, so the existing list and the
                // current index stay intact.
                List<CL_melbeVik_EnvItem> vcl = (List<CL_melbeVik_EnvItem>)new XmlSerializer(typeof(List<CL_melbeVik_EnvItem>)).Deserialize(r);
                Clear();
                AddRange(vcl);
            }
            m_nAktuell = -1;
            return true;
        }
    }
}
