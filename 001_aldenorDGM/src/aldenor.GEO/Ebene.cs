using System;
using System.Collections.Generic;

namespace aldenor.GEO
{
    /// <summary>
    /// Ebene als Ursprung m_clR0 mit orthonormalem Dreibein: m_clU, m_clV in der Ebene,
    /// m_clKrProd = U × V (Normale).
    /// </summary>
    public class Ebene
    {
        public Point3D m_clR0 = new Point3D();
        public Point3D m_clU = new Point3D(1.0, 0.0, 0.0);
        public Point3D m_clV = new Point3D(0.0, 1.0, 0.0);
        public Point3D m_clKrProd = new Point3D(0.0, 0.0, 1.0);

        private static void Normiere(Point3D p)
        {
            double l = Math.Sqrt(p.X * p.X + p.Y * p.Y + p.Z * p.Z);
            if (l > 0.0) p.Divide(l);
        }

        /// <summary>Ebene durch drei Punkte: R0 = p0, U Richtung p0→p1, V senkrecht dazu Richtung p2.</summary>
        public void Calculate_3Points(List<Point3D> l)
        {
            m_clR0 = new Point3D(l[0]);
            m_clU = new Point3D(l[1].X - l[0].X, l[1].Y - l[0].Y, l[1].Z - l[0].Z);
            Normiere(m_clU);
            Point3D w = new Point3D(l[2].X - l[0].X, l[2].Y - l[0].Y, l[2].Z - l[0].Z);
            double d = w.X * m_clU.X + w.Y * m_clU.Y + w.Z * m_clU.Z;
            m_clV = new Point3D(w.X - d * m_clU.X, w.Y - d * m_clU.Y, w.Z - d * m_clU.Z);
            Normiere(m_clV);
            m_clKrProd = new Point3D(m_clU.Y * m_clV.Z - m_clU.Z * m_clV.Y,
                                     m_clU.Z * m_clV.X - m_clU.X * m_clV.Z,
                                     m_clU.X * m_clV.Y - m_clU.Y * m_clV.X);
        }

        /// <summary>Globaler Punkt R0 + x·U + y·V + z·KrProd zu lokalen Koordinaten.</summary>
        public Point3D GetPoint(Point3D local)
        {
            return new Point3D(
                m_clR0.X + local.X * m_clU.X + local.Y * m_clV.X + local.Z * m_clKrProd.X,
                m_clR0.Y + local.X * m_clU.Y + local.Y * m_clV.Y + local.Z * m_clKrProd.Y,
                m_clR0.Z + local.X * m_clU.Z + local.Y * m_clV.Z + local.Z * m_clKrProd.Z);
        }
    }
}
