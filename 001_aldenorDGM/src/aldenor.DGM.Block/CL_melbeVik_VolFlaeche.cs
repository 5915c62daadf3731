using aldenor.GEO;

namespace aldenor.DGM
{
    //**
    // konvexe Teilflaeche mit den Hoehen beider Dreiecke in ihren Eckpunkten
    // (m_dZD1L: Dreieck 1 / unten, m_dZD2H: Dreieck 2 / oben)
    //**
    public class CL_melbeVik_VolFlaeche
    {
        // Dreieck mit Dreieck geschnitten gibt hoechstens 6 Punkte, die Teilung 2 mehr
        public const int MAX_PKT = 8;

        public int m_nAnzPkt = 0;
        public Point3D[] m_Pkt = new Point3D[MAX_PKT];
        public double[] m_dZD1L = new double[MAX_PKT];
        public double[] m_dZD2H = new double[MAX_PKT];

        public CL_melbeVik_VolFlaeche()
        {
            for (int i = 0; i < MAX_PKT; i++) m_Pkt[i] = new Point3D();
        }
    }
}
