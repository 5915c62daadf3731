/*
 * Intersects two triangles in plan and splits their shared area along the line where their planes
 * meet, so that in each part triangle 1 lies wholly above or wholly below triangle 2. Cut2Triangs
 * fits a plane to each triangle with Ebene and clips triangle 1, as a counter-clockwise polygon,
 * against each edge of triangle 2 with Clip. It then sorts the corners by the sign of the height
 * difference into m_Fl1 and m_Fl2 through AddPkt. All work uses coordinates relative to the first
 * corner of triangle 1 and instance arrays that each call overwrites.
 */
using System;
using aldenor.GEO;
using aldenor.TG;

namespace aldenor.DGM
{
    //**
    // Schnitt zweier Dreiecke im Grundriss: die gemeinsame Flaeche wird entlang der Linie,
    // auf der sich die Ebenen der beiden Dreiecke schneiden, in hoechstens zwei Teilflaechen
    // geteilt. In jeder Teilflaeche liegt Dreieck 1 also ganz ueber oder ganz unter Dreieck 2.
    //**
    public class CL_melbeVik_Vol2Triang
    {
        // Anzahl Teilflaechen (0, 1 oder 2)
        public int m_nAnzFlaechen = 0;
        public CL_melbeVik_VolFlaeche m_Fl1 = new CL_melbeVik_VolFlaeche();
        public CL_melbeVik_VolFlaeche m_Fl2 = new CL_melbeVik_VolFlaeche();

        // Arbeitsfelder (Koordinaten relativ zum ersten Punkt von Dreieck 1)
        private double[] m_dX = new double[CL_melbeVik_VolFlaeche.MAX_PKT];
        private double[] m_dY = new double[CL_melbeVik_VolFlaeche.MAX_PKT];
        private double[] m_dXn = new double[CL_melbeVik_VolFlaeche.MAX_PKT];
        private double[] m_dYn = new double[CL_melbeVik_VolFlaeche.MAX_PKT];

        public void Cut2Triangs(CL_melbeVik_VolTriang clTri1, CL_melbeVik_VolTriang clTri2)
        {
            // Reset first so that every early return reports no area; only m_nAnzFlaechen tells
            // which of m_Fl1 and m_Fl2 hold valid points.
            m_nAnzFlaechen = 0;

            double dTol = CLgtcTG.georoundoff;
            double dX0 = clTri1.m_Koordinaten[0].X;
            double dY0 = clTri1.m_Koordinaten[0].Y;

            double[] dEb1 = new double[3];
            double[] dEb2 = new double[3];
            // A triangle that is degenerate in plan has no plane, so the pair yields no area.
            if (!Ebene(clTri1, dX0, dY0, dEb1, dTol)) return;
            if (!Ebene(clTri2, dX0, dY0, dEb2, dTol)) return;

            // Dreieck 1 gegen den Uhrzeigersinn als Startpolygon
            int nAnz = 3;
            for (int i = 0; i < 3; i++)
            {
                m_dX[i] = clTri1.m_Koordinaten[i].X - dX0;
                m_dY[i] = clTri1.m_Koordinaten[i].Y - dY0;
            }
            // Clip keeps the left side of each edge, and that side is the inside only for a
            // counter-clockwise polygon. A negative shoelace area means clockwise, and swapping
            // corners 0 and 2 reverses the order.
            if (Flaeche(m_dX, m_dY, nAnz) < 0.0) Tausche(0, 2);

            // an den Kanten von Dreieck 2 (gegen den Uhrzeigersinn) abschneiden
            double[] dXT = new double[3];
            double[] dYT = new double[3];
            for (int i = 0; i < 3; i++)
            {
                dXT[i] = clTri2.m_Koordinaten[i].X - dX0;
                dYT[i] = clTri2.m_Koordinaten[i].Y - dY0;
            }
            int nDir = (Flaeche(dXT, dYT, 3) < 0.0) ? -1 : 1;

            for (int k = 0; k < 3 && nAnz >= 3; k++)
            {
                // For a clockwise triangle 2 the edges are taken backwards: k = 0, 1, 2 gives 2-1,
                // 1-0 and 0-2, which is counter-clockwise order.
                int kA = (nDir > 0) ? k : 2 - k;
                int kB = (nDir > 0) ? (k + 1) % 3 : (4 - k) % 3;
                nAnz = Clip(nAnz, dXT[kA], dYT[kA], dXT[kB], dYT[kB], dTol);
            }

            // A clipped polygon with fewer than three corners, or with an area within the
            // tolerance, counts as no overlap.
            if (nAnz < 3 || Flaeche(m_dX, m_dY, nAnz) <= dTol) return;

            // Hoehendifferenz Dreieck 1 - Dreieck 2 ist linear: Teilung bei 0
            CL_melbeVik_VolFlaeche clPlus = m_Fl1;
            CL_melbeVik_VolFlaeche clMinus = m_Fl2;
            clPlus.m_nAnzPkt = 0;
            clMinus.m_nAnzPkt = 0;

            for (int i = 0; i < nAnz; i++)
            {
                int j = (i + 1) % nAnz;
                // Both heights come from planes, so their difference is linear and its zero set is
                // a straight line that cuts the convex polygon into at most two pieces.
                double dDi = Hoehe(dEb1, m_dX[i], m_dY[i]) - Hoehe(dEb2, m_dX[i], m_dY[i]);
                double dDj = Hoehe(dEb1, m_dX[j], m_dY[j]) - Hoehe(dEb2, m_dX[j], m_dY[j]);

                // A corner whose difference is within the tolerance of zero lies on the dividing
                // line and goes into both pieces.
                if (dDi >= -dTol) AddPkt(clPlus, m_dX[i], m_dY[i], dEb1, dEb2, dX0, dY0);
                if (dDi <= dTol) AddPkt(clMinus, m_dX[i], m_dY[i], dEb1, dEb2, dX0, dY0);

                if ((dDi > dTol && dDj < -dTol) || (dDi < -dTol && dDj > dTol))
                {
                    // The crossing is where the difference is zero: with dDi = 2 and dDj = -1, t =
                    // 2/3, two thirds of the way from corner i to corner j.
                    double t = dDi / (dDi - dDj);
                    double dX = m_dX[i] + t * (m_dX[j] - m_dX[i]);
                    double dY = m_dY[i] + t * (m_dY[j] - m_dY[i]);
                    AddPkt(clPlus, dX, dY, dEb1, dEb2, dX0, dY0);
                    AddPkt(clMinus, dX, dY, dEb1, dEb2, dX0, dY0);
                }
            }

            // It is only a split when both sides form a real polygon; otherwise the difference
            // keeps one sign over the whole area.
            if (clPlus.m_nAnzPkt >= 3 && clMinus.m_nAnzPkt >= 3)
            {
                m_nAnzFlaechen = 2;
            }
            else
            {
                // keine Teilung: die ganze Flaeche
                clPlus.m_nAnzPkt = 0;
                for (int i = 0; i < nAnz; i++) AddPkt(clPlus, m_dX[i], m_dY[i], dEb1, dEb2, dX0, dY0);
                m_nAnzFlaechen = 1;
            }

        }   // Cut2Triangs()


        // Ebene z = a + b*x + c*y durch die drei Punkte (x, y relativ zu dX0, dY0)
        private static bool Ebene(CL_melbeVik_VolTriang clTri, double dX0, double dY0, double[] dEb, double dTol)
        {
            Point3D P0 = clTri.m_Koordinaten[0];
            Point3D P1 = clTri.m_Koordinaten[1];
            Point3D P2 = clTri.m_Koordinaten[2];
            double dx1 = P1.X - P0.X, dy1 = P1.Y - P0.Y, dz1 = P1.Z - P0.Z;
            double dx2 = P2.X - P0.X, dy2 = P2.Y - P0.Y, dz2 = P2.Z - P0.Z;
            // dDet is twice the signed plan area, and the slopes follow from Cramer's rule on the
            // two edge vectors. A value within the tolerance means the corners are collinear in
            // plan.
            double dDet = dx1 * dy2 - dx2 * dy1;

            if (Math.Abs(dDet) <= dTol) return false;

            dEb[1] = (dz1 * dy2 - dz2 * dy1) / dDet;
            dEb[2] = (dx1 * dz2 - dx2 * dz1) / dDet;
            // dEb[0] is the height at the local origin, so Hoehe takes coordinates relative to
            // dX0, dY0.
            dEb[0] = P0.Z - dEb[1] * (P0.X - dX0) - dEb[2] * (P0.Y - dY0);

            return true;
        }

        private static double Hoehe(double[] dEb, double dX, double dY)
        {
            return dEb[0] + dEb[1] * dX + dEb[2] * dY;
        }

        private static double Flaeche(double[] dX, double[] dY, int n)
        {
            double f = 0.0;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                f += dX[i] * dY[j] - dX[j] * dY[i];
            }
            return f * 0.5;
        }

        private void Tausche(int i, int j)
        {
            double d = m_dX[i]; m_dX[i] = m_dX[j]; m_dX[j] = d;
            d = m_dY[i]; m_dY[i] = m_dY[j]; m_dY[j] = d;
        }

        // Polygon an der Geraden A-B abschneiden, es bleibt die linke Seite
        private int Clip(int nAnz, double dXa, double dYa, double dXb, double dYb, double dTol)
        {
            int nNeu = 0;
            double dEx = dXb - dXa, dEy = dYb - dYa;

            for (int i = 0; i < nAnz; i++)
            {
                int j = (i + 1) % nAnz;
                // This is the cross product of the edge direction with the vector to the corner:
                // it is positive left of A-B and negative right of it.
                double dSi = dEx * (m_dY[i] - dYa) - dEy * (m_dX[i] - dXa);
                double dSj = dEx * (m_dY[j] - dYa) - dEy * (m_dX[j] - dXa);

                // Corners lying on the line within the tolerance are kept, and no more points are
                // stored once MAX_PKT entries are filled.
                if (dSi >= -dTol && nNeu < m_dXn.Length)
                {
                    m_dXn[nNeu] = m_dX[i];
                    m_dYn[nNeu++] = m_dY[i];
                }
                // An intersection is added only when the edge crosses strictly beyond the
                // tolerance on both sides, so corners that nearly touch the line add no extra
                // points.
                if (((dSi > dTol && dSj < -dTol) || (dSi < -dTol && dSj > dTol)) && nNeu < m_dXn.Length)
                {
                    double t = dSi / (dSi - dSj);
                    m_dXn[nNeu] = m_dX[i] + t * (m_dX[j] - m_dX[i]);
                    m_dYn[nNeu++] = m_dY[i] + t * (m_dY[j] - m_dY[i]);
                }
            }

            Array.Copy(m_dXn, m_dX, nNeu);
            Array.Copy(m_dYn, m_dY, nNeu);

            return nNeu;
        }

        private static void AddPkt(CL_melbeVik_VolFlaeche clFl, double dX, double dY, double[] dEb1, double[] dEb2, double dX0, double dY0)
        {
            if (clFl.m_nAnzPkt >= CL_melbeVik_VolFlaeche.MAX_PKT) return;

            int n = clFl.m_nAnzPkt++;
            clFl.m_dZD1L[n] = Hoehe(dEb1, dX, dY);
            clFl.m_dZD2H[n] = Hoehe(dEb2, dX, dY);
            // The point is stored in world coordinates with the height of triangle 1 as Z; both
            // plane heights are kept for the volume computation.
            clFl.m_Pkt[n].Set(dX + dX0, dY + dY0, clFl.m_dZD1L[n]);
        }

    }   // class CL_melbeVik_Vol2Triang
}
