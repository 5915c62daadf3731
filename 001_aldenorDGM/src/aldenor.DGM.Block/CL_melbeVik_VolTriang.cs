using System;
using aldenor.GEO;

namespace aldenor.DGM
{
    //**
    // Dreieck fuer die Volumenberechnung mit seinem Grundriss-Rechteck
    //**
    public class CL_melbeVik_VolTriang
    {
        public Point3D[] m_Koordinaten = new Point3D[3];
        public double m_dXmin, m_dXmax, m_dYmin, m_dYmax;

        public CL_melbeVik_VolTriang()
        {
            for (int i = 0; i < 3; i++) m_Koordinaten[i] = new Point3D();
        }

        //***********************************************
        // die Werte der Punkte uebernehmen (die Punkte selbst bleiben beim Aufrufer)
        //***********************************************
        public void Set(Point3D P1, Point3D P2, Point3D P3)
        {
            m_Koordinaten[0].Set(P1);
            m_Koordinaten[1].Set(P2);
            m_Koordinaten[2].Set(P3);

            m_dXmin = Math.Min(P1.X, Math.Min(P2.X, P3.X));
            m_dXmax = Math.Max(P1.X, Math.Max(P2.X, P3.X));
            m_dYmin = Math.Min(P1.Y, Math.Min(P2.Y, P3.Y));
            m_dYmax = Math.Max(P1.Y, Math.Max(P2.Y, P3.Y));
        }

        //***********************************************
        // Prismenvolumen zwischen den Hoehen dZ1 und dZ2 in den Eckpunkten
        // (positiv wo dZ1 ueber dZ2 liegt): das Prisma von dZ1 bis zum Bezugshorizont
        // dZBezug weniger dem Prisma von dZ2 bis dZBezug; dFlaeche = Grundrissflaeche
        //***********************************************
        public double DeltaVolumen(double[] dZ1, double[] dZ2, double dZBezug, out double dFlaeche)
        {
            // Flaeche aus den Kanten, damit grosse Landeskoordinaten nicht Stellen kosten
            Point3D P0 = m_Koordinaten[0], P1 = m_Koordinaten[1], P2 = m_Koordinaten[2];
            dFlaeche = 0.5 * Math.Abs((P1.X - P0.X) * (P2.Y - P0.Y) - (P2.X - P0.X) * (P1.Y - P0.Y));

            double dVol1 = dFlaeche * ((dZ1[0] - dZBezug) + (dZ1[1] - dZBezug) + (dZ1[2] - dZBezug)) / 3.0;
            double dVol2 = dFlaeche * ((dZ2[0] - dZBezug) + (dZ2[1] - dZBezug) + (dZ2[2] - dZBezug)) / 3.0;

            return dVol1 - dVol2;
        }
    }
}
