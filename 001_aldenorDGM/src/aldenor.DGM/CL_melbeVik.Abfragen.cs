/*
 * Answers point and area queries on the triangulated surface. Each point query finds its triangle
 * with Suche, starting from an optional triangle index that the caller passes in and gets back
 * updated, so successive queries along a line start near the previous hit. Heights come from the
 * stored plane of the triangle found, and attributes from barycentric weights of its corner
 * values. The trace methods insert mesh-edge crossings into a profile line and then fill in its
 * heights.
 */
using System;
using System.Collections.Generic;
using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>CL_melbeVik, Abfragen an der Oberfläche: Punktsuche, Höhe/Attribut, Flächen, Schnittspur.</summary>
    public partial class CL_melbeVik
    {
        /// <summary>Index des Dreiecks, das den Punkt (Lage) enthält, sonst -1</summary>
        public int SucheDreieckFuerPkt(Point3D clPunkt, int nStart)
        {
            int nKante, nPunkt;
            // StartDreieck turns -1 or any out-of-range index into null, which Suche gets as no
            // start hint.
            CL_melbeVik_TRIANG t = Suche(clPunkt.X, clPunkt.Y, StartDreieck(nStart), out nKante, out nPunkt);
            return (t != null) ? t.m_nIndex : -1;
        }

        private CL_melbeVik_TRIANG StartDreieck(int nIndex)
        {
            return (nIndex >= 0 && nIndex < m_clDreieck.Count) ? m_clDreieck[nIndex] : null;
        }

        /// <summary>setzt Z des übergebenen Punktes auf die Geländehöhe; false außerhalb des DGM</summary>
        public bool InterpolPktHoehe(Point3D clPunkt, ref int nDreieck)
        {
            int nKante, nPunkt;
            CL_melbeVik_TRIANG t = Suche(clPunkt.X, clPunkt.Y, StartDreieck(nDreieck), out nKante, out nPunkt);
            // Without valid plane coefficients from Ebene there is no height, and the point is
            // left unchanged.
            if (t == null || !Ebene(t)) return false;
            Point3D p1 = m_clPunkte[t.m_lIndPkt1].Koordinaten;
            // The plane is stored relative to the triangle's first corner: Z = C + A·dx + B·dy.
            clPunkt.Z = t.m_dC + t.m_dA * (clPunkt.X - p1.X) + t.m_dB * (clPunkt.Y - p1.Y);
            nDreieck = t.m_nIndex;
            return true;
        }

        /// <summary>Attribut (2. Horizont) an der Lage des Punktes; false außerhalb des DGM</summary>
        public bool InterpolPktAttribut(Point3D clPunkt, ref int nDreieck, out double dAttribut)
        {
            dAttribut = 0;
            int nKante, nPunkt;
            CL_melbeVik_TRIANG t = Suche(clPunkt.X, clPunkt.Y, StartDreieck(nDreieck), out nKante, out nPunkt);
            if (t == null) return false;
            Point3D p1 = m_clPunkte[t.m_lIndPkt1].Koordinaten, p2 = m_clPunkte[t.m_lIndPkt2].Koordinaten, p3 = m_clPunkte[t.m_lIndPkt3].Koordinaten;
            double d = (p2.X - p1.X) * (p3.Y - p1.Y) - (p3.X - p1.X) * (p2.Y - p1.Y);
            if (d == 0) return false;
            // These are the barycentric weights of corners 2 and 3. For a point on corner 2, l2 =
            // d / d = 1 and l3 = 0, so the attribute equals that of corner 2.
            double l2 = ((clPunkt.X - p1.X) * (p3.Y - p1.Y) - (p3.X - p1.X) * (clPunkt.Y - p1.Y)) / d;
            double l3 = ((p2.X - p1.X) * (clPunkt.Y - p1.Y) - (clPunkt.X - p1.X) * (p2.Y - p1.Y)) / d;
            dAttribut = (1 - l2 - l3) * m_clPunkte[t.m_lIndPkt1].m_dAttribut + l2 * m_clPunkte[t.m_lIndPkt2].m_dAttribut + l3 * m_clPunkte[t.m_lIndPkt3].m_dAttribut;
            nDreieck = t.m_nIndex;
            return true;
        }

        /// <summary>true, wenn der Punkt unter der Geländeoberfläche liegt; dHoehe = Geländehöhe an seiner Lage</summary>
        public bool PunktUnterhalbVomDGM(Point3D clPunkt, ref double dHoehe)
        {
            // This works on a copy so the caller's Z is kept; dHoehe stays untouched when the
            // point is outside.
            Point3D p = new Point3D(clPunkt);
            int nDreieck = -1;
            if (!InterpolPktHoehe(p, ref nDreieck)) return false;
            dHoehe = p.Z;
            return clPunkt.Z < p.Z;
        }

        /// <summary>Grundfläche (Projektion) und Oberfläche (3D) aller Dreiecke</summary>
        public void Flaechen(ref double dGrundflaeche, ref double dOberflaeche)
        {
            dGrundflaeche = dOberflaeche = 0;
            foreach (CL_melbeVik_TRIANG t in m_clDreieck)
            {
                if (t.Geloescht) continue;
                Point3D p1 = m_clPunkte[t.m_lIndPkt1].Koordinaten, p2 = m_clPunkte[t.m_lIndPkt2].Koordinaten, p3 = m_clPunkte[t.m_lIndPkt3].Koordinaten;
                double ux = p2.X - p1.X, uy = p2.Y - p1.Y, uz = p2.Z - p1.Z, vx = p3.X - p1.X, vy = p3.Y - p1.Y, vz = p3.Z - p1.Z;
                // Cross product of two edges: half its Z part is the plan area, and half its
                // length is the 3D area.
                double nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
                dGrundflaeche += 0.5 * Math.Abs(nz);
                dOberflaeche += 0.5 * Math.Sqrt(nx * nx + ny * ny + nz * nz);
            }
        }

        /// <summary>
        /// fügt in die Schnittspur die Schnittpunkte ihrer Strecken mit den Netzkanten ein (m_bOrgPkt = false).
        /// bMitHoehe: deren m_dZinterpoliert wird gleich aus der Netzkante gesetzt.
        /// </summary>
        public void SchnittspurErweitern(CL_aldenorProfilePoly clSpur, bool bMitHoehe)
        {
            // Segments are processed from the end, so points inserted after index n do not shift
            // segments still to be handled.
            for (int n = clSpur.Count - 2; n >= 0; n--)
            {
                Point3D pa = clSpur[n].m_clPunkt, pb = clSpur[n + 1].m_clPunkt;
                SortedList<double, Point3D> vSchnitte = new SortedList<double, Point3D>();
                NetzkantenSchneiden(pa, pb, (nA, nB, t, u) =>
                {
                    // t runs along the trace segment and u along the mesh edge. Crossings at the
                    // segment ends or off the mesh edge are ignored, and a repeated t is skipped
                    // because SortedList rejects duplicate keys.
                    if (t <= 1e-9 || t >= 1 - 1e-9 || u < 0 || u > 1 || vSchnitte.ContainsKey(t)) return;
                    Point3D pc = m_clPunkte[nA].Koordinaten, pd = m_clPunkte[nB].Koordinaten;
                    vSchnitte.Add(t, new Point3D(pa.X + t * (pb.X - pa.X), pa.Y + t * (pb.Y - pa.Y), pc.Z + u * (pd.Z - pc.Z)));
                });
                // Inserting in descending t at n + 1 leaves them in ascending order: for t = 0.2
                // and 0.7 the order becomes pa, 0.2, 0.7, pb.
                for (int j = vSchnitte.Count - 1; j >= 0; j--)
                {
                    CL_aldenorProfilePointItem clItem = new CL_aldenorProfilePointItem(vSchnitte.Values[j]);
                    clItem.m_bOrgPkt = false;
                    if (!bMitHoehe) clItem.m_dZinterpoliert = 0;
                    clSpur.Insert(n + 1, clItem);
                }
            }
        }

        /// <summary>setzt m_dZinterpoliert jedes Spurpunktes auf die Geländehöhe, außerhalb auf dUnbekannt</summary>
        public void SchnittspurInterpolieren(CL_aldenorProfilePoly clSpur, double dUnbekannt)
        {
            // A single hint is carried over the whole trace, so each search starts at the triangle
            // of the previous point.
            int nDreieck = -1;
            foreach (CL_aldenorProfilePointItem clItem in clSpur)
            {
                Point3D p = new Point3D(clItem.m_clPunkt);
                clItem.m_dZinterpoliert = InterpolPktHoehe(p, ref nDreieck) ? p.Z : dUnbekannt;
            }
        }
    }
}
