/*
 * Holds one terrain model point: its own copy of the coordinates, a point number, an inclusion
 * flag, an attribute value and the list of edges leaving it. The coordinate instance is fixed at
 * construction, but its fields can still be changed through Koordinaten. The edge list is handed
 * out directly, so callers add and remove edges on it.
 */
using System.Collections.Generic;
using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// Ein DGM-Punkt: Koordinaten (die gespeicherte Instanz), Punktnummer, Berücksichtigungs-Flag, Attribut
    /// und seine Kanten (Topologie der Dreiecksvermaschung; jede Kante steht an beiden Endpunkten).
    /// </summary>
    public class CL_melbeVik_Punkt
    {
        public string m_csPunktNr;
        public bool m_bBeruecksichtigen = true;
        public double m_dAttribut;

        private readonly Point3D m_clKoordinaten;
        private readonly List<CL_melbeVik_Kante> m_vclKanten = new List<CL_melbeVik_Kante>();

        public CL_melbeVik_Punkt(Point3D clKoord, string csPunktNr)
        {
            // Copies the passed point, so later changes to the caller's instance do not move this
            // point.
            m_clKoordinaten = new Point3D(clKoord);
            m_csPunktNr = csPunktNr;
        }

        public Point3D Koordinaten
        {
            get { return m_clKoordinaten; }
        }

        public string PunktNr
        {
            get { return m_csPunktNr; }
            set { m_csPunktNr = value; }
        }

        public bool Beruecksichtigen
        {
            get { return m_bBeruecksichtigen; }
            set { m_bBeruecksichtigen = value; }
        }

        public double Attribut
        {
            get { return m_dAttribut; }
            set { m_dAttribut = value; }
        }

        public List<CL_melbeVik_Kante> Kanten
        {
            get { return m_vclKanten; }
        }

        public int AnzKanten
        {
            get { return m_vclKanten.Count; }
        }

        /// <summary>Index des Endpunktes der j-ten Kante</summary>
        public int IndexPunkt2(int j)
        {
            // Throws for j outside 0..AnzKanten-1.
            return m_vclKanten[j].IndexPkt2;
        }
    }
}
