/*
 * Reads and writes the model in its own binary layout, imports it from REB text records and writes
 * boundaries and breaklines back as REB lines. Saving writes every point in list order but only
 * triangles that are not deleted; edge topology is not stored and AddDreieck rebuilds it on load.
 * Loading a binary file clears the model before reading, so a failed read leaves a partly filled
 * model. The REB import buffers triangles and lines until all points are read and sorted, because
 * both refer to points by number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// CL_melbeVik, Dateiteil: natives Format (.dg1, .dg3 Version 5), REB-Import (Datenarten 45, 58, 49) und
    /// die Ausgabe von Rand/Bruchkanten als REB-Linien.
    ///
    /// Aufbau .dg1/.dg3 (BinaryWriter): 18 Zeichen Versionstext "G" + DgmDGXversion + "005", ImBksTrianguliert,
    /// UCS, Flags (MitAttributen, MitBruchkanten, MitInnenrand, MitAussenrand), Punkte (Anzahl; Nummer, X, Y, Z,
    /// Attribut, Berücksichtigen), Dreiecke (Anzahl; 3 Indizes), Außenrand (vorhanden?; Polygon), Bruchkanten
    /// (Anzahl; Polygone). Polygon: Art, Anzahl, Indizes.
    /// </summary>
    public partial class CL_melbeVik
    {
        /// <summary>
        /// Written as three digits after the marker text; eLoadDgx rejects any other number.
        /// </summary>
        private const int DgxVersion = 5;

        #region natives Format

        /// <summary>schreibt das Modell nach FileName_Dg1</summary>
        public DGM_Result SaveDgmToFile()
        {
            if (string.IsNullOrEmpty(m_csBaseFile)) return DGM_Result.ERR_Filename_NullOrEmpty;
            try
            {
                using (BinaryWriter w = new BinaryWriter(new FileStream(FileName_Dg1, FileMode.Create, FileAccess.Write)))
                {
                    // The header is written as raw characters with no length prefix. "G" +
                    // "DGXversion" + "005" gives 14 characters, padded to 18 with spaces, so the
                    // loader reads exactly 18 and finds the version at positions 11 to 13.
                    w.Write(string.Format("G{0}{1:D3}", DgmDGXversion, DgxVersion).PadRight(18).ToCharArray());
                    w.Write(ImBksTrianguliert);
                    m_clUCS.Save(w);
                    w.Write(MitAttributen);
                    w.Write(MitBruchkanten);
                    w.Write(MitInnenrand);
                    w.Write(MitAussenrand);
                    // Every point is written in list order, including those not to be considered,
                    // so triangle corner indices stay valid on reload.
                    w.Write(m_clPunkte.Count);
                    for (int i = 0; i < m_clPunkte.Count; i++)
                    {
                        CL_melbeVik_Punkt p = m_clPunkte[i];
                        // BinaryWriter throws on a null string, so a missing number is written as
                        // an empty one.
                        w.Write(p.m_csPunktNr ?? string.Empty);
                        w.Write(p.Koordinaten.X);
                        w.Write(p.Koordinaten.Y);
                        w.Write(p.Koordinaten.Z);
                        w.Write(p.m_dAttribut);
                        w.Write(p.m_bBeruecksichtigen);
                    }
                    int nTri = 0;
                    // Deleted triangles are counted out first so that the stored count matches the
                    // triangles that follow.
                    foreach (CL_melbeVik_TRIANG t in m_clDreieck) if (!t.Geloescht) nTri++;
                    w.Write(nTri);
                    foreach (CL_melbeVik_TRIANG t in m_clDreieck)
                    {
                        if (t.Geloescht) continue;
                        w.Write(t.m_lIndPkt1);
                        w.Write(t.m_lIndPkt2);
                        w.Write(t.m_lIndPkt3);
                    }
                    w.Write(m_clRand != null);
                    if (m_clRand != null) PolygonSchreiben(w, m_clRand);
                    w.Write(m_clBrks.Count);
                    foreach (CL_melbeVik_POLYGON clPoly in m_clBrks) PolygonSchreiben(w, clPoly);
                }
            }
            catch (Exception)
            {
                // Any exception, from opening the file to writing the UCS, ends in this code.
                return DGM_Result.ERR_OpeningSaveFile;
            }
            return DGM_Result.OK;
        }

        private static void PolygonSchreiben(BinaryWriter w, CL_melbeVik_POLYGON clPoly)
        {
            w.Write((int)clPoly.PolyType);
            w.Write(clPoly.Count);
            foreach (int n in clPoly) w.Write(n);
        }

        private static CL_melbeVik_POLYGON PolygonLesen(BinaryReader r)
        {
            CL_melbeVik_POLYGON clPoly = new CL_melbeVik_POLYGON((E_melbeVik_Poly)r.ReadInt32());
            int n = r.ReadInt32();
            for (int i = 0; i < n; i++) clPoly.Add(r.ReadInt32());
            return clPoly;
        }

        /// <summary>liest eine .dg1/.dg3-Datei (Version 5) in das geleerte Modell</summary>
        private DGM_Result eLoadDgx(string csFilename)
        {
            if (string.IsNullOrEmpty(csFilename)) return DGM_Result.ERR_Filename_NullOrEmpty;
            if (!File.Exists(csFilename)) return DGM_Result.ERR_OpeningInputFile;
            // Base path and extension are saved and restored around Clear so the file names still
            // resolve after loading.
            string csBase = m_csBaseFile, csEnd = m_csEndung;
            Clear();
            m_csBaseFile = csBase;
            m_csEndung = csEnd;
            try
            {
                using (BinaryReader r = new BinaryReader(new FileStream(csFilename, FileMode.Open, FileAccess.Read)))
                {
                    string csVersion = new string(r.ReadChars(18));
                    // Checks the leading G, the marker text and the three digits at position 11.
                    // Non-digits make int.Parse throw, which also ends in ERR_ReadingFile.
                    if (csVersion[0] != 'G' || !csVersion.Contains(DgmDGXversion) || int.Parse(csVersion.Substring(11, 3)) != DgxVersion)
                        return DGM_Result.ERR_ReadingFile;
                    ImBksTrianguliert = r.ReadBoolean();
                    m_clUCS.Load(r);
                    MitAttributen = r.ReadBoolean();
                    MitBruchkanten = r.ReadBoolean();
                    MitInnenrand = r.ReadBoolean();
                    MitAussenrand = r.ReadBoolean();
                    int nPkt = r.ReadInt32(), nIdx;
                    for (int i = 0; i < nPkt; i++)
                    {
                        string csNr = r.ReadString();
                        Point3D p = new Point3D(r.ReadDouble(), r.ReadDouble(), r.ReadDouble());
                        double dAttr = r.ReadDouble();
                        bool bBer = r.ReadBoolean();
                        // AddNewPunkt returns the new index through nIdx, and the attribute and
                        // flag are then set there.
                        m_clPunkte.AddNewPunkt(p, csNr, out nIdx);
                        m_clPunkte[nIdx].m_dAttribut = dAttr;
                        m_clPunkte[nIdx].m_bBeruecksichtigen = bBer;
                    }
                    // Extents are computed once, after all points are read, so R_min and the other
                    // bounds match the loaded data.
                    m_clPunkte.DefineMinMax();
                    int nTri = r.ReadInt32();
                    // C# evaluates arguments left to right, so the three indices are read in file
                    // order. AddDreieck adds no triangle for an invalid triple and enters the
                    // edges for valid ones.
                    for (int i = 0; i < nTri; i++) AddDreieck(r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
                    if (r.ReadBoolean()) m_clRand = PolygonLesen(r);
                    int nBrk = r.ReadInt32();
                    for (int i = 0; i < nBrk; i++) m_clBrks.Add(PolygonLesen(r));
                }
            }
            catch (Exception)
            {
                // Truncated or malformed files end here; the model keeps whatever was read before
                // the failure.
                return DGM_Result.ERR_ReadingFile;
            }
            return DGM_Result.OK;
        }

        /// <summary>
        /// lädt das Modell aus FileName_Dg1; gibt es keine .dg1, wird die Punktdatei (FileName_Pkt, TIN-Format) geladen.
        /// </summary>
        public bool LoadKomplett(bool bMitMeldung)
        {
            DGM_Result eRes;
            string csBase = m_csBaseFile, csEnd = m_csEndung;
            // A .dg1 file takes precedence over the point file. Only the point-file branch clears
            // the model here, since eLoadDgx clears it itself.
            if (File.Exists(FileName_Dg1)) eRes = eLoadDgx(FileName_Dg1);
            else
            {
                Clear();
                eRes = eLoad_TIN_File(FileName_Pkt);
                m_csBaseFile = csBase;
                m_csEndung = csEnd;
            }
            if (eRes != DGM_Result.OK && bMitMeldung) PrintMessage(string.Format("{0}: {1}", BaseName, eRes));
            return eRes == DGM_Result.OK;
        }

        /// <summary>lädt ein Differenzmodell (.dg3 Version 5: Punkte mit Attribut) aus FileName_Dg3</summary>
        public bool LoadKomplett_DG3(bool bMitMeldung)
        {
            DGM_Result eRes = eLoadDgx(FileName_Dg3);
            // After a successful load the attribute flag is forced on, whatever the file stored.
            if (eRes == DGM_Result.OK) MitAttributen = true;
            else if (bMitMeldung) PrintMessage(string.Format("{0}: {1}", BaseName, eRes));
            return eRes == DGM_Result.OK;
        }

        #endregion

        #region REB

        /// <summary>
        /// schreibt ein Polygon als REB-Linie (Datenart 49): Kennbuchstabe csTyp ("R" Rand, "T" Bruchkante),
        /// Liniennummer, dann die Punktnummern zu je höchstens 7 pro Satz.
        /// </summary>
        internal bool ExportToREB_RndBrk(StreamWriter clWriter, CL_melbeVik_POLYGON clPoly, CL_melbeVik_PunktListe clPunkte, int nLine, string csTyp)
        {
            if (clWriter == null || clPoly == null) return false;
            int nPkt = 0;
            while (nPkt < clPoly.Count)
            {
                // These fixed columns are the ones eLoad_REB reads back: the type letter at column
                // 5, the line number at 10-11, and points from column 13 in 8-character fields.
                // For example, 16 points give records of 7, 7 and 2.
                string csLine = string.Format("49   {0}    {1,2:D} ", csTyp, nLine);
                for (int j = 0; j < 7 && nPkt < clPoly.Count; j++, nPkt++)
                    csLine += string.Format("{0,8}", clPunkte[clPoly[nPkt]].m_csPunktNr);
                clWriter.WriteLine(csLine);
            }
            return true;
        }

        /// <summary>
        /// DGM aus einer REB-Datei (DA45) laden: Datenart 45 Punkte (Koordinaten in Tausendsteln), 58 Dreiecke
        /// (Ecken als Punktnummern; nur der erste Horizont) und 49 Linien ("R" Rand, "T" Bruchkante).
        /// </summary>
        public DGM_Result eLoad_REB(string csFilename)
        {
            if (string.IsNullOrEmpty(csFilename)) return DGM_Result.ERR_Filename_NullOrEmpty;
            if (!File.Exists(csFilename)) return DGM_Result.ERR_OpeningInputFile;
            // Triangles and lines name points by number, which can only be looked up once all
            // points are read and sorted.
            List<string[]> vDreiecke = new List<string[]>();
            // Keyed by line number, so continuation records of one line append to the same list
            // and lines are applied in ascending number order.
            SortedDictionary<int, KeyValuePair<char, List<string>>> vLinien = new SortedDictionary<int, KeyValuePair<char, List<string>>>();
            string csHorizont = null;
            int nIdx;
            try
            {
                // Points are appended to the current list; nothing is cleared before the import.
                foreach (string csRaw in File.ReadAllLines(csFilename))
                {
                    string csLine = csRaw.TrimEnd();
                    if (csLine.Length == 0) continue;
                    // A blank line is skipped, but any line that does not start with a two-digit
                    // data type aborts the whole import.
                    if (csLine.Length < 2 || !char.IsDigit(csLine[0]) || !char.IsDigit(csLine[1])) return DGM_Result.ERR_ReadingFile;
                    string csDA = csLine.Substring(0, 2);
                    if (csDA == "45")
                    {
                        // Fixed columns in thousandths: number in 2-8, X in 10-19, Y in 20-29, and
                        // Z from 30 with up to 10 digits, so 1234567 becomes 1234.567. A short
                        // line or a non-numeric field throws and ends in ERR_ReadingFile.
                        string csNr = csLine.Substring(2, 7).Trim();
                        double x = long.Parse(csLine.Substring(10, 10)) / 1000.0;
                        double y = long.Parse(csLine.Substring(20, 10)) / 1000.0;
                        double z = long.Parse(csLine.Substring(30, Math.Min(10, csLine.Length - 30))) / 1000.0;
                        m_clPunkte.AddNewPunkt(new Point3D(x, y, z), csNr, out nIdx);
                    }
                    else if (csDA == "58")
                    {
                        string[] as58 = csLine.Substring(2).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (as58.Length < 5) return DGM_Result.ERR_ReadingFile;
                        // The first field is the horizon. The first horizon met is kept and
                        // triangles of any other are dropped; the corners are fields 2 to 4.
                        if (csHorizont == null) csHorizont = as58[0];
                        if (as58[0] == csHorizont) vDreiecke.Add(new[] { as58[2], as58[3], as58[4] });
                    }
                    else if (csDA == "49" && csLine.Length > 12 && (csLine[5] == 'R' || csLine[5] == 'T'))
                    {
                        int nLine = int.Parse(csLine.Substring(10, 2));
                        if (!vLinien.ContainsKey(nLine)) vLinien[nLine] = new KeyValuePair<char, List<string>>(csLine[5], new List<string>());
                        for (int c = 13; c < csLine.Length; c += 8)
                            vLinien[nLine].Value.Add(csLine.Substring(c, Math.Min(8, csLine.Length - c)).Trim());
                    }
                }
            }
            catch (Exception)
            {
                return DGM_Result.ERR_ReadingFile;
            }
            // No points at all counts as a read error, while one or two points get their extents
            // set before the count error is returned.
            if (m_clPunkte.Count == 0) return DGM_Result.ERR_ReadingFile;
            m_clPunkte.DefineMinMax();
            if (m_clPunkte.Count < 3) return DGM_Result.ERR_LessThan3Points;
            // A false result means duplicate point numbers, and the sort index is released before
            // returning.
            if (!m_clPunkte.SortPktNr())
            {
                m_clPunkte.PurgeSortPktNr();
                return DGM_Result.ERR_SortingPoints_MultiplePointNo;
            }
            bool bGefunden;
            foreach (string[] asTri in vDreiecke)
            {
                int i1 = m_clPunkte.IndexNrSorted(asTri[0], out bGefunden);
                int i2 = m_clPunkte.IndexNrSorted(asTri[1], out bGefunden);
                int i3 = m_clPunkte.IndexNrSorted(asTri[2], out bGefunden);
                // A triangle is skipped when any of its corner numbers comes back with a negative
                // index.
                if (i1 >= 0 && i2 >= 0 && i3 >= 0) AddDreieck(i1, i2, i3);
            }
            foreach (KeyValuePair<char, List<string>> kvp in vLinien.Values)
            {
                // For R lines, the flag tells whether a boundary already exists.
                if (kvp.Key == 'T') LadeBruchkantenVektor(kvp.Value, false);
                else LadeRandPolygoneVektor(kvp.Value, m_clRand != null);
            }
            // The sort index is only needed for the number lookups above.
            m_clPunkte.PurgeSortPktNr();
            return DGM_Result.OK;
        }

        public bool Load_REB(string csFilename)
        {
            return eLoad_REB(csFilename) == DGM_Result.OK;
        }

        #endregion
    }
}
