using System.Collections.Generic;

namespace aldenor.GEO
{
    /// <summary>Profil (Schnittspur): ein Eintrag je Punkt mit Höhenangabe.</summary>
    public class CL_aldenorProfilePoly : List<CL_aldenorProfilePointItem>
    {
        /// <summary>Ein Originalpunkt je Stützpunkt der Linie (Punkte werden kopiert).</summary>
        public CL_aldenorProfilePoly(PolyLine3D p)
        {
            foreach (Point3D pt in p)
            {
                CL_aldenorProfilePointItem it = new CL_aldenorProfilePointItem(pt);
                it.m_bOrgPkt = true;
                Add(it);
            }
        }

        /// <summary>
        /// Minimum und Maximum von m_dZinterpoliert; Einträge mit dem Wert dUnknown zählen nicht.
        /// Ohne bekannte Höhe bleiben min und max unverändert.
        /// </summary>
        public void Extrema(ref double min, ref double max, double dUnknown)
        {
            bool bFound = false;
            double dMin = double.MaxValue;
            double dMax = double.MinValue;
            foreach (CL_aldenorProfilePointItem it in this)
            {
                if (it.m_dZinterpoliert == dUnknown) continue;
                bFound = true;
                if (it.m_dZinterpoliert < dMin) dMin = it.m_dZinterpoliert;
                if (it.m_dZinterpoliert > dMax) dMax = it.m_dZinterpoliert;
            }
            if (!bFound) return;
            min = dMin;
            max = dMax;
        }
    }
}
