using System;
using System.Collections.Generic;
using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// Punktliste des DGM (Punkte/m_clPunkte) mit Ausdehnung, Sortierindex nach Punktnummer und Kantensuche.
    /// Punkte ohne Nummer erhalten eine eindeutige Nummer "#n".
    /// </summary>
    public class CL_melbeVik_PunktListe
    {
        public double m_dX_min, m_dX_max, m_dY_min, m_dY_max, m_dZ_min, m_dZ_max, m_dAttr_max;

        private readonly List<CL_melbeVik_Punkt> m_vclPunkte = new List<CL_melbeVik_Punkt>();
        private readonly HashSet<string> m_setNummern = new HashSet<string>();
        private int[] m_vnSortiert;

        public CL_melbeVik_PunktListe()
        {
            ResetMinMax();
        }

        public int Count
        {
            get { return m_vclPunkte.Count; }
        }

        public CL_melbeVik_Punkt this[int i]
        {
            get { return m_vclPunkte[i]; }
        }

        internal void Clear()
        {
            m_vclPunkte.Clear();
            m_setNummern.Clear();
            m_vnSortiert = null;
            ResetMinMax();
        }

        private void ResetMinMax()
        {
            m_dX_min = m_dY_min = m_dZ_min = double.MaxValue;
            m_dX_max = m_dY_max = m_dZ_max = m_dAttr_max = double.MinValue;
        }

        private void UpdateMinMax(CL_melbeVik_Punkt clPkt)
        {
            Point3D p = clPkt.Koordinaten;
            m_dX_min = Math.Min(m_dX_min, p.X); m_dX_max = Math.Max(m_dX_max, p.X);
            m_dY_min = Math.Min(m_dY_min, p.Y); m_dY_max = Math.Max(m_dY_max, p.Y);
            m_dZ_min = Math.Min(m_dZ_min, p.Z); m_dZ_max = Math.Max(m_dZ_max, p.Z);
            m_dAttr_max = Math.Max(m_dAttr_max, clPkt.m_dAttribut);
        }

        /// <summary>Ausdehnung neu bestimmen (alle Punkte)</summary>
        public void DefineMinMax()
        {
            ResetMinMax();
            foreach (CL_melbeVik_Punkt clPkt in m_vclPunkte) UpdateMinMax(clPkt);
        }

        /// <summary>
        /// fügt einen Punkt (als Kopie) an. Ohne Nummer (null/leer) wird eine eindeutige Nummer "#n" vergeben.
        /// </summary>
        /// <returns>false, wenn kein Punkt übergeben wurde</returns>
        public bool AddNewPunkt(Point3D clKoord, string csPunktNr, out int nIndex)
        {
            nIndex = -1;
            if (clKoord == null) return false;
            if (string.IsNullOrEmpty(csPunktNr))
            {
                int n = m_vclPunkte.Count + 1;
                while (m_setNummern.Contains("#" + n)) n++;
                csPunktNr = "#" + n;
            }
            CL_melbeVik_Punkt clPkt = new CL_melbeVik_Punkt(clKoord, csPunktNr);
            m_vclPunkte.Add(clPkt);
            m_setNummern.Add(csPunktNr);
            m_vnSortiert = null;
            UpdateMinMax(clPkt);
            nIndex = m_vclPunkte.Count - 1;
            return true;
        }

        /// <summary>entfernt die letzten n Punkte (Hilfspunkte der Triangulation, ohne Kanten)</summary>
        internal void RemoveLast(int n)
        {
            for (int i = 0; i < n; i++)
            {
                m_setNummern.Remove(m_vclPunkte[m_vclPunkte.Count - 1].m_csPunktNr);
                m_vclPunkte.RemoveAt(m_vclPunkte.Count - 1);
            }
            m_vnSortiert = null;
        }

        /// <summary>sucht einen vorhandenen Punkt im räumlichen Abstand &lt;= dTol</summary>
        public bool PunktExistiert(Point3D clKoord, double dTol, ref int nIndex)
        {
            double dTol2 = dTol * dTol;
            for (int i = 0; i < m_vclPunkte.Count; i++)
            {
                Point3D p = m_vclPunkte[i].Koordinaten;
                double dx = p.X - clKoord.X, dy = p.Y - clKoord.Y, dz = p.Z - clKoord.Z;
                if (dx * dx + dy * dy + dz * dz <= dTol2)
                {
                    nIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Sortierindex nach Punktnummer aufbauen; false, wenn eine Nummer mehrfach vorkommt</summary>
        public bool SortPktNr()
        {
            int[] vn = new int[m_vclPunkte.Count];
            for (int i = 0; i < vn.Length; i++) vn[i] = i;
            Array.Sort(vn, (a, b) => string.CompareOrdinal(m_vclPunkte[a].m_csPunktNr, m_vclPunkte[b].m_csPunktNr));
            m_vnSortiert = vn;
            for (int i = 1; i < vn.Length; i++)
                if (string.CompareOrdinal(m_vclPunkte[vn[i - 1]].m_csPunktNr, m_vclPunkte[vn[i]].m_csPunktNr) == 0) return false;
            return true;
        }

        public void PurgeSortPktNr()
        {
            m_vnSortiert = null;
        }

        /// <summary>binäre Suche im Sortierindex; liefert den Index in der Punktliste oder -1</summary>
        public int IndexNrSorted(string csPunktNr, out bool bGefunden)
        {
            bGefunden = false;
            if (m_vnSortiert == null) SortPktNr();
            int lo = 0, hi = m_vnSortiert.Length - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                int c = string.CompareOrdinal(m_vclPunkte[m_vnSortiert[mid]].m_csPunktNr, csPunktNr);
                if (c == 0)
                {
                    bGefunden = true;
                    return m_vnSortiert[mid];
                }
                if (c < 0) lo = mid + 1; else hi = mid - 1;
            }
            return -1;
        }

        /// <summary>
        /// sucht die Kante p1-p2; liefert den Punkt, an dem sie gespeichert ist (p1), und ihre Position in
        /// dessen Kantenliste, oder -1, wenn es die Kante nicht gibt.
        /// </summary>
        public int GetKante(int p1, int p2, ref int nIndexKante)
        {
            if (p1 < 0 || p1 >= m_vclPunkte.Count) return -1;
            List<CL_melbeVik_Kante> vcl = m_vclPunkte[p1].Kanten;
            for (int j = 0; j < vcl.Count; j++)
            {
                if (vcl[j].IndexPkt2 == p2)
                {
                    nIndexKante = j;
                    return p1;
                }
            }
            return -1;
        }
    }
}
