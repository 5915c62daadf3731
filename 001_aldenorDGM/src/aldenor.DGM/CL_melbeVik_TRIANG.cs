using System;

namespace aldenor.DGM
{
    /// <summary>Dreieck aus drei Punktindizes; m_lIndPkt1 = -1 kennzeichnet ein gelöschtes Dreieck.</summary>
    public class CL_melbeVik_TRIANG
    {
        public int m_lIndPkt1 = -1;
        public int m_lIndPkt2 = -1;
        public int m_lIndPkt3 = -1;

        // Position in der Dreiecksliste des DGM
        internal int m_nIndex = -1;
        // Ebenenparameter z = A*x + B*y + C (gültig, solange m_bEbeneOk)
        internal double m_dA, m_dB, m_dC;
        internal bool m_bEbeneOk;

        public CL_melbeVik_TRIANG(int i1, int i2, int i3)
        {
            m_lIndPkt1 = i1;
            m_lIndPkt2 = i2;
            m_lIndPkt3 = i3;
        }

        internal bool Geloescht
        {
            get { return m_lIndPkt1 < 0; }
        }

        internal int Ecke(int i)
        {
            return (i == 0) ? m_lIndPkt1 : (i == 1) ? m_lIndPkt2 : m_lIndPkt3;
        }

        internal bool HatPunkt(int p)
        {
            return m_lIndPkt1 == p || m_lIndPkt2 == p || m_lIndPkt3 == p;
        }

        /// <summary>der dritte Punkt zur Kante (p1,p2); -1, wenn die Kante nicht zum Dreieck gehört</summary>
        public int Index3(int p1, int p2)
        {
            if (!HatPunkt(p1) || !HatPunkt(p2) || p1 == p2) return -1;
            if (m_lIndPkt1 != p1 && m_lIndPkt1 != p2) return m_lIndPkt1;
            if (m_lIndPkt2 != p1 && m_lIndPkt2 != p2) return m_lIndPkt2;
            return m_lIndPkt3;
        }

        /// <summary>
        /// Volumen zwischen der Attributfläche (2. Horizont) und dem Gelände (1. Horizont) über dem Dreieck,
        /// gerechnet als Differenz der beiden Prismen bis zur Bezugshöhe dAbstand: positiv, wo das Attribut
        /// über dem Gelände liegt. dArea = Grundfläche, dAtt/dZ = Prismenvolumen Attribut/Gelände bis dAbstand.
        /// </summary>
        public double DeltaVolumen_DG3(CL_melbeVik_PunktListe clPunkte, double dAbstand, ref double dArea, ref double dAtt, ref double dZ)
        {
            if (Geloescht) return 0.0;
            CL_melbeVik_Punkt p1 = clPunkte[m_lIndPkt1], p2 = clPunkte[m_lIndPkt2], p3 = clPunkte[m_lIndPkt3];
            dArea = 0.5 * Math.Abs((p2.Koordinaten.X - p1.Koordinaten.X) * (p3.Koordinaten.Y - p1.Koordinaten.Y)
                                 - (p3.Koordinaten.X - p1.Koordinaten.X) * (p2.Koordinaten.Y - p1.Koordinaten.Y));
            dZ = dArea * (dAbstand - (p1.Koordinaten.Z + p2.Koordinaten.Z + p3.Koordinaten.Z) / 3.0);
            dAtt = dArea * (dAbstand - (p1.Attribut + p2.Attribut + p3.Attribut) / 3.0);
            return dZ - dAtt;
        }
    }
}
