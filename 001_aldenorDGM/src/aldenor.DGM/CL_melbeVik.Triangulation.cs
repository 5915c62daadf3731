/*
 * Builds and edits a constrained Delaunay triangulation of the point list, computed in plan (X, Y)
 * only. DoTriangulation encloses the used points in a large helper triangle and inserts them one
 * by one. For each point, Suche walks to the containing triangle and Teilen splits it and restores
 * the Delaunay property by edge flips. KanteErzwingen then forces the polygon segments into the
 * mesh by flipping the edges they cross. Finally, triangles touching the helper points, outside
 * the outer rim or inside inner rims are deleted. Constraint edges live in m_setZwang as
 * direction-free keys, which every flip skips; the editing methods rebuild that set from the
 * polygons first.
 */
using System;
using System.Collections.Generic;
using aldenor.GEO;
using aldenor.TG;

namespace aldenor.DGM
{
    /// <summary>
    /// CL_melbeVik, Triangulation: Delaunay-Dreiecksvermaschung durch schrittweises Einfügen mit Kantentausch
    /// (Lawson), Zwangskanten (Bruchkanten, Ränder) durch Tauschen der gekreuzten Kanten, danach Entfernen der
    /// Dreiecke außerhalb des Außenrandes und innerhalb der Innenränder; Bearbeiten eines bestehenden Netzes.
    /// Gerechnet wird in der Lage (X, Y) der gespeicherten Koordinaten.
    /// </summary>
    public partial class CL_melbeVik
    {
        // Zwangskanten (Schlüssel aus den beiden Punktindizes), die beim Tauschen erhalten bleiben
        private HashSet<long> m_setZwang = new HashSet<long>();

        #region Geometrie

        /// <summary>
        /// Puts the smaller index in the upper 32 bits and the larger in the lower, so a-b and b-a
        /// give the same key, e.g. (5, 3) and (3, 5) both yield (3 &lt;&lt; 32) | 5.
        /// </summary>
        private static long Schluessel(int a, int b)
        {
            return (a < b) ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
        }

        /// <summary>
        /// Twice the signed area of a, b, c in plan: positive when c lies left of a→b
        /// (counterclockwise), zero when collinear.
        /// </summary>
        private double Orient(int a, int b, int c)
        {
            Point3D pa = m_clPunkte[a].Koordinaten, pb = m_clPunkte[b].Koordinaten, pc = m_clPunkte[c].Koordinaten;
            return (pb.X - pa.X) * (pc.Y - pa.Y) - (pb.Y - pa.Y) * (pc.X - pa.X);
        }

        /// <summary>
        /// Same orientation test for a free position (x, y) that is not in the point list.
        /// </summary>
        private double Orient(int a, int b, double x, double y)
        {
            Point3D pa = m_clPunkte[a].Koordinaten, pb = m_clPunkte[b].Koordinaten;
            return (pb.X - pa.X) * (y - pa.Y) - (pb.Y - pa.Y) * (x - pa.X);
        }

        /// <summary>true, wenn d im Umkreis des Dreiecks a, b, c liegt</summary>
        private bool ImUmkreis(int a, int b, int c, int d)
        {
            // Makes a, b, c counterclockwise, because the sign of the determinant below is only
            // meaningful for that winding.
            if (Orient(a, b, c) < 0) { int h = a; a = b; b = h; }
            Point3D pa = m_clPunkte[a].Koordinaten, pb = m_clPunkte[b].Koordinaten, pc = m_clPunkte[c].Koordinaten, pd = m_clPunkte[d].Koordinaten;
            // Coordinates are taken relative to d, which reduces the 4x4 incircle determinant to
            // this 3x3 form.
            double adx = pa.X - pd.X, ady = pa.Y - pd.Y, bdx = pb.X - pd.X, bdy = pb.Y - pd.Y, cdx = pc.X - pd.X, cdy = pc.Y - pd.Y;
            double det = (adx * adx + ady * ady) * (bdx * cdy - cdx * bdy)
                       + (bdx * bdx + bdy * bdy) * (cdx * ady - adx * cdy)
                       + (cdx * cdx + cdy * cdy) * (adx * bdy - bdx * ady);
            // Strictly positive only: a d exactly on the circumcircle gives false, so cocircular
            // points cause no flip and no endless flipping.
            return det > 0;
        }

        /// <summary>die Strecken a-b und c-d schneiden sich echt (nicht nur in Endpunkten)</summary>
        private bool KreuzenSich(int a, int b, int c, int d)
        {
            // Segments that share an endpoint meet there and never count as crossing.
            if (a == c || a == d || b == c || b == d) return false;
            // Each segment's endpoints must lie strictly on opposite sides of the other's line; a
            // touching or collinear endpoint (sign 0) makes the product 0 and the result false.
            return Math.Sign(Orient(a, b, c)) * Math.Sign(Orient(a, b, d)) < 0 && Math.Sign(Orient(c, d, a)) * Math.Sign(Orient(c, d, b)) < 0;
        }

        /// <summary>v liegt (in der Lage) auf der Strecke a-b zwischen den Endpunkten</summary>
        private bool LiegtDazwischen(int a, int v, int b)
        {
            Point3D pa = m_clPunkte[a].Koordinaten, pb = m_clPunkte[b].Koordinaten, pv = m_clPunkte[v].Koordinaten;
            // |Orient| divided by the length is the perpendicular distance of v from the line a-b;
            // it must be within the coordinate-scaled KantenToleranz.
            if (Math.Abs(Orient(a, b, v)) / KantenLaenge(a, b) > KantenToleranz(pv.X, pv.Y)) return false;
            double dx = pb.X - pa.X, dy = pb.Y - pa.Y;
            // t is the projection of a→v on a→b, scaled by the squared length; e.g. a=(0,0),
            // b=(10,0), v=(4,0) gives t=40 < 100, so true. The endpoints themselves (t=0 or t=100)
            // are excluded.
            double t = (pv.X - pa.X) * dx + (pv.Y - pa.Y) * dy;
            return t > 0 && t < dx * dx + dy * dy;
        }

        /// <summary>
        /// Snap distance for coincident points; it never drops below 1e-9, even if
        /// CLgtcTG.georoundoff is smaller or zero.
        /// </summary>
        private static double Toleranz
        {
            get { return Math.Max(CLgtcTG.georoundoff, 1e-9); }
        }

        #endregion

        #region Punktsuche und Einfügen

        /// <summary>
        /// sucht das Dreieck, das (x, y) enthält (Lauf von einem Startdreieck, sonst alle Dreiecke).
        /// nKante = Kante i (Ecke i bis Ecke i+1), auf der der Punkt liegt; nPunkt = Ecke, mit der er zusammenfällt.
        /// </summary>
        private CL_melbeVik_TRIANG Suche(double x, double y, CL_melbeVik_TRIANG clStart, out int nKante, out int nPunkt)
        {
            nKante = nPunkt = -1;
            // A deleted or missing start triangle is replaced by the last non-deleted triangle in
            // the list.
            CL_melbeVik_TRIANG t = (clStart != null && !clStart.Geloescht) ? clStart : null;
            for (int i = m_clDreieck.Count - 1; t == null && i >= 0; i--) if (!m_clDreieck[i].Geloescht) t = m_clDreieck[i];
            // Visibility walk, capped at Count+1 steps so a cycle in a non-Delaunay mesh cannot
            // loop forever.
            for (int nSchritt = 0; t != null && nSchritt <= m_clDreieck.Count; nSchritt++)
            {
                // Multiplying by the triangle's own orientation lets the walk work for either
                // winding; a degenerate triangle stops the walk and leaves it to the full scan.
                double s = Math.Sign(Orient(t.m_lIndPkt1, t.m_lIndPkt2, t.m_lIndPkt3));
                if (s == 0) break;
                int iRaus = -1;
                for (int i = 0; i < 3 && iRaus < 0; i++)
                    if (s * Orient(t.Ecke(i), t.Ecke((i + 1) % 3), x, y) < 0) iRaus = i;
                // The point is inside or on all three edges, so the triangle is found and only the
                // coincidence checks remain.
                if (iRaus < 0) return Einordnen(t, x, y, out nKante, out nPunkt);
                CL_melbeVik_Kante k = FindKante(t.Ecke(iRaus), t.Ecke((iRaus + 1) % 3));
                // A hull edge has no neighbour, so t becomes null and the walk ends.
                t = (k != null) ? k.Nachbar(t) : null;
            }
            // Rand erreicht oder kein Delaunay-Netz: alle Dreiecke prüfen (Rundungsfehler auf Kanten zulassen)
            CL_melbeVik_TRIANG tBest = null;
            // dMin is the smallest signed distance to the three edge lines (positive inside). A
            // triangle with dMin >= 0 is taken at once. Otherwise the one the point lies least
            // outside of is kept, but only if it is no farther outside than KantenToleranz; beyond
            // that the result is null.
            double dBest = -KantenToleranz(x, y);
            foreach (CL_melbeVik_TRIANG tri in m_clDreieck)
            {
                if (tri.Geloescht) continue;
                double s = Math.Sign(Orient(tri.m_lIndPkt1, tri.m_lIndPkt2, tri.m_lIndPkt3));
                if (s == 0) continue;
                double dMin = double.MaxValue;
                for (int i = 0; i < 3; i++) dMin = Math.Min(dMin, s * Orient(tri.Ecke(i), tri.Ecke((i + 1) % 3), x, y) / KantenLaenge(tri.Ecke(i), tri.Ecke((i + 1) % 3)));
                if (dMin >= 0) return Einordnen(tri, x, y, out nKante, out nPunkt);
                if (dMin >= dBest) { dBest = dMin; tBest = tri; }
            }
            return (tBest != null) ? Einordnen(tBest, x, y, out nKante, out nPunkt) : null;
        }

        private double KantenLaenge(int a, int b)
        {
            Point3D pa = m_clPunkte[a].Koordinaten, pb = m_clPunkte[b].Koordinaten;
            // The length is floored at 1e-300 so callers dividing by it never divide by zero for
            // coincident endpoints.
            return Math.Max(Math.Sqrt((pb.X - pa.X) * (pb.X - pa.X) + (pb.Y - pa.Y) * (pb.Y - pa.Y)), 1e-300);
        }

        /// <summary>Abstand, bis zu dem ein Punkt als auf einer Kante liegend gilt (Rundung)</summary>
        private static double KantenToleranz(double x, double y)
        {
            // The tolerance grows with coordinate size: at (0, 0) it is 1e-10, at (1e6, 2e6) it is
            // about 3e-4.
            return 1e-10 * (1.0 + Math.Abs(x) + Math.Abs(y));
        }

        private CL_melbeVik_TRIANG Einordnen(CL_melbeVik_TRIANG t, double x, double y, out int nKante, out int nPunkt)
        {
            nKante = nPunkt = -1;
            double dTol = Toleranz;
            for (int i = 0; i < 3; i++)
            {
                Point3D p = m_clPunkte[t.Ecke(i)].Koordinaten;
                // Corners are tested before edges, so a point near a corner reports that vertex
                // rather than one of its edges; the squared distance is compared with Toleranz
                // squared.
                if ((p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y) <= dTol * dTol) { nPunkt = t.Ecke(i); return t; }
            }
            for (int i = 0; i < 3; i++)
                if (Math.Abs(Orient(t.Ecke(i), t.Ecke((i + 1) % 3), x, y)) / KantenLaenge(t.Ecke(i), t.Ecke((i + 1) % 3)) <= KantenToleranz(x, y)) { nKante = i; return t; }
            return t;
        }

        /// <summary>ersetzt im Dreieck die Ecke nAlt durch nNeu (die Umlaufrichtung bleibt erhalten)</summary>
        private void EckeErsetzen(CL_melbeVik_TRIANG t, int nAlt, int nNeu)
        {
            // Each corner keeps its slot, so the triangle keeps its winding.
            DreieckSetzen(t, t.m_lIndPkt1 == nAlt ? nNeu : t.m_lIndPkt1, t.m_lIndPkt2 == nAlt ? nNeu : t.m_lIndPkt2, t.m_lIndPkt3 == nAlt ? nNeu : t.m_lIndPkt3);
        }

        /// <summary>
        /// fügt den Punkt p (schon in der Punktliste) in das Dreieck t bzw. auf dessen Kante nKante ein und stellt
        /// die Delaunay-Eigenschaft durch Kantentausch wieder her; liefert ein Dreieck am neuen Punkt.
        /// </summary>
        private CL_melbeVik_TRIANG Teilen(int p, CL_melbeVik_TRIANG t, int nKante)
        {
            // Holds directed pairs (Paar) of edges opposite the new point that still need the
            // incircle test.
            Stack<long> stKanten = new Stack<long>();
            int a, b, c;
            if (nKante >= 0)
            {
                // a-b is the edge that p lies on, c the corner of t opposite it; d is the opposite
                // corner in the neighbour, or -1 on a hull edge.
                a = t.Ecke(nKante); b = t.Ecke((nKante + 1) % 3); c = t.Index3(a, b);
                CL_melbeVik_Kante k = FindKante(a, b);
                CL_melbeVik_TRIANG u = (k != null) ? k.Nachbar(t) : null;
                int d = (u != null) ? u.Index3(a, b) : -1;
                // erst das alte Dreieck ändern, dann das neue eintragen (jede Kante hat höchstens zwei Dreiecke)
                int t1 = t.m_lIndPkt1, t2 = t.m_lIndPkt2, t3 = t.m_lIndPkt3;
                // t becomes (p, b, c) and the new triangle (a, p, c), both in t's corner order, so
                // both keep t's winding.
                EckeErsetzen(t, a, p);
                NeuesDreieck(t1 == b ? p : t1, t2 == b ? p : t2, t3 == b ? p : t3);
                // b-c and c-a are now the edges opposite p and are the ones that may need
                // flipping.
                stKanten.Push(Paar(b, c)); stKanten.Push(Paar(c, a));
                if (u != null)
                {
                    int u1 = u.m_lIndPkt1, u2 = u.m_lIndPkt2, u3 = u.m_lIndPkt3;
                    EckeErsetzen(u, a, p);
                    NeuesDreieck(u1 == b ? p : u1, u2 == b ? p : u2, u3 == b ? p : u3);
                    stKanten.Push(Paar(b, d)); stKanten.Push(Paar(d, a));
                }
                // When p splits a constraint edge, the two halves become constraints and p is
                // inserted into the polygons, so polygons and mesh stay in step.
                if (m_setZwang.Remove(Schluessel(a, b)))
                {
                    m_setZwang.Add(Schluessel(a, p));
                    m_setZwang.Add(Schluessel(p, b));
                    PunktInPolygoneEinfuegen(a, b, p);
                }
            }
            else
            {
                // Interior case: t becomes (p, b, c), and the new triangles (a, p, c) and (a, b,
                // p) complete the fan around p, all with t's winding.
                a = t.m_lIndPkt1; b = t.m_lIndPkt2; c = t.m_lIndPkt3;
                EckeErsetzen(t, a, p);
                NeuesDreieck(a, p, c);
                NeuesDreieck(a, b, p);
                stKanten.Push(Paar(a, b)); stKanten.Push(Paar(b, c)); stKanten.Push(Paar(c, a));
            }
            while (stKanten.Count > 0)
            {
                long nPaar = stKanten.Pop();
                int x = (int)(nPaar >> 32), y = (int)(nPaar & 0xffffffff);
                // Constraint edges are never flipped.
                if (m_setZwang.Contains(Schluessel(x, y))) continue;
                CL_melbeVik_Kante k = FindKante(x, y);
                if (k == null || k.CountTriang < 2) continue;
                // t1 must be the triangle containing p and t2 the one beyond the edge. If p is in
                // neither or in both, the edge is no longer opposite p and is skipped.
                CL_melbeVik_TRIANG t1 = k.Dreieck1.HatPunkt(p) ? k.Dreieck1 : k.Dreieck2;
                CL_melbeVik_TRIANG t2 = k.Nachbar(t1);
                if (!t1.HatPunkt(p) || t2.HatPunkt(p)) continue;
                int d = t2.Index3(x, y);
                // Lawson step: if d lies in the circumcircle of x, y, p, the edge is flipped to
                // p-d, and the two new edges opposite p (x-d, d-y) are pushed for checking.
                if (ImUmkreis(x, y, p, d) && Tauschen(t1, t2, x, y))
                {
                    stKanten.Push(Paar(x, d));
                    stKanten.Push(Paar(d, y));
                }
            }
            List<CL_melbeVik_Kante> vcl = m_clPunkte[p].Kanten;
            // Returns a triangle at p through p's first edge, used by callers as the next walk
            // start; null if p has no edges.
            return (vcl.Count > 0) ? vcl[0].Dreieck1 : null;
        }

        private static long Paar(int x, int y)
        {
            // Unlike Schluessel it keeps the order: x goes in the upper 32 bits and y in the
            // lower, and decoding with >> 32 and & 0xffffffff restores non-negative indices.
            return ((long)x << 32) | (uint)y;
        }

        /// <summary>tauscht die Diagonale x-y der Dreiecke t1, t2 gegen die andere, wenn das Viereck konvex ist</summary>
        private bool Tauschen(CL_melbeVik_TRIANG t1, CL_melbeVik_TRIANG t2, int x, int y)
        {
            int p = t1.Index3(x, y), d = t2.Index3(x, y);
            // A flip is only done when p-d strictly crosses x-y, i.e. the quadrilateral x, p, y, d
            // is strictly convex; otherwise nothing changes and false is returned.
            if (p < 0 || d < 0 || p == d || !KreuzenSich(x, y, p, d)) return false;
            // Both triangles' edges are taken out before the corners change and entered again
            // afterwards, so the edge lists match the new corners.
            KantenAustragen(t1);
            KantenAustragen(t2);
            // t1 swaps y for d and t2 swaps x for p in the same slot. E.g. x=(0,0), y=(2,0),
            // p=(1,1), d=(1,-1): t1 (x,y,p) becomes (x,d,p) and t2 (y,x,d) becomes (y,p,d), both
            // still counterclockwise.
            if (t1.m_lIndPkt1 == y) t1.m_lIndPkt1 = d; else if (t1.m_lIndPkt2 == y) t1.m_lIndPkt2 = d; else t1.m_lIndPkt3 = d;
            if (t2.m_lIndPkt1 == x) t2.m_lIndPkt1 = p; else if (t2.m_lIndPkt2 == x) t2.m_lIndPkt2 = p; else t2.m_lIndPkt3 = p;
            KantenEintragen(t1);
            KantenEintragen(t2);
            return true;
        }

        /// <summary>nach dem Teilen der Zwangskante a-b durch p: p in die Polygone zwischen a und b einfügen</summary>
        private void PunktInPolygoneEinfuegen(int a, int b, int p)
        {
            // Works on a copy so the outer rim can be added alongside the breaklines and inner
            // rims.
            List<CL_melbeVik_POLYGON> vcl = new List<CL_melbeVik_POLYGON>(m_clBrks);
            if (m_clRand != null) vcl.Add(m_clRand);
            foreach (CL_melbeVik_POLYGON clPoly in vcl)
                for (int j = clPoly.Count - 2; j >= 0; j--)
                    if (clPoly[j] == a && clPoly[j + 1] == b || clPoly[j] == b && clPoly[j + 1] == a) clPoly.Insert(j + 1, p);
        }

        /// <summary>Zwangskanten aus den Polygonen (bei bAlle alle, sonst nach MitBruchkanten/MitInnenrand/MitAussenrand)</summary>
        private void ZwangskantenAufbauen(bool bAlle)
        {
            // Rebuilt from scratch; polygon segments that are not currently mesh edges do not
            // become constraints.
            m_setZwang = new HashSet<long>();
            foreach (CL_melbeVik_POLYGON clPoly in AktivePolygone(bAlle))
                for (int j = 0; j + 1 < clPoly.Count; j++)
                    if (FindKante(clPoly[j], clPoly[j + 1]) != null) m_setZwang.Add(Schluessel(clPoly[j], clPoly[j + 1]));
        }

        private List<CL_melbeVik_POLYGON> AktivePolygone(bool bAlle)
        {
            List<CL_melbeVik_POLYGON> vcl = new List<CL_melbeVik_POLYGON>();
            // With bAlle every polygon is taken. Otherwise the outer rim depends on MitAussenrand,
            // breaklines on MitBruchkanten, and every other type in m_clBrks on MitInnenrand.
            if (m_clRand != null && (bAlle || MitAussenrand)) vcl.Add(m_clRand);
            foreach (CL_melbeVik_POLYGON clPoly in m_clBrks)
                if (bAlle || (clPoly.PolyType == E_melbeVik_Poly.BRUCHKANTE ? MitBruchkanten : MitInnenrand)) vcl.Add(clPoly);
            return vcl;
        }

        #endregion

        #region Zwangskanten

        /// <summary>
        /// erzwingt die Kante a-b im Netz (die gekreuzten Kanten werden getauscht). Punkte auf der Strecke teilen
        /// sie; kreuzt sie eine andere Zwangskante, wird bei bSteiner der Schnittpunkt eingefügt, sonst abgebrochen.
        /// vnWeg erhält die Punkte nach a bis einschließlich b.
        /// </summary>
        private bool KanteErzwingen(int a, int b, bool bSteiner, List<int> vnWeg, int nTiefe)
        {
            if (a == b) return true;
            // A recursion depth above 1000 ends the attempt as failed instead of recursing
            // further.
            if (nTiefe > 1000) return false;
            // An existing edge only needs to be marked as a constraint.
            if (FindKante(a, b) != null)
            {
                m_setZwang.Add(Schluessel(a, b));
                vnWeg.Add(b);
                return true;
            }
            // Startdreieck an a, dessen Gegenkante von a-b gekreuzt wird
            int c = -1, d = -1;
            CL_melbeVik_TRIANG t = null;
            // Loops over a copy of a's edge list; k.IndexPkt2 is used as the far end from a, and
            // v2 as the third corner of each adjacent triangle.
            foreach (CL_melbeVik_Kante k in m_clPunkte[a].Kanten.ToArray())
            {
                foreach (CL_melbeVik_TRIANG tri in new[] { k.Dreieck1, k.Dreieck2 })
                {
                    if (tri == null || t != null) continue;
                    int v1 = k.IndexPkt2, v2 = tri.Index3(a, v1);
                    // A mesh vertex lying on a-b splits the task into a-v and v-b, so the path in
                    // vnWeg stays in order.
                    if (LiegtDazwischen(a, v1, b)) return KanteErzwingen(a, v1, bSteiner, vnWeg, nTiefe + 1) && KanteErzwingen(v1, b, bSteiner, vnWeg, nTiefe + 1);
                    if (LiegtDazwischen(a, v2, b)) return KanteErzwingen(a, v2, bSteiner, vnWeg, nTiefe + 1) && KanteErzwingen(v2, b, bSteiner, vnWeg, nTiefe + 1);
                    // The triangle at a whose far side v1-v2 is crossed by a-b starts the walk
                    // along the segment; only the first one found is used.
                    if (KreuzenSich(a, b, v1, v2)) { t = tri; c = v1; d = v2; }
                }
            }
            // No crossed far side was found around a, so a-b cannot be followed through the mesh.
            if (t == null) return false;
            // die gekreuzten Kanten sammeln
            List<long> vKreuz = new List<long>();
            while (true)
            {
                // a-b would cross an existing constraint. Without bSteiner this fails; with it,
                // the crossing point is inserted, taking its height from c-d.
                if (m_setZwang.Contains(Schluessel(c, d))) return bSteiner && SchnittpunktEinfuegen(a, b, c, d, true, vnWeg, nTiefe);
                vKreuz.Add(Paar(c, d));
                CL_melbeVik_Kante k = FindKante(c, d);
                CL_melbeVik_TRIANG u = (k != null) ? k.Nachbar(t) : null;
                if (u == null) return false;
                // e is the corner beyond c-d; reaching b means every crossed edge has been
                // collected.
                int e = u.Index3(c, d);
                if (e == b) break;
                if (LiegtDazwischen(a, e, b)) return KanteErzwingen(a, e, bSteiner, vnWeg, nTiefe + 1) && KanteErzwingen(e, b, bSteiner, vnWeg, nTiefe + 1);
                // The next crossed edge is c-e or e-d: the endpoint on the same side of a-b as e
                // is replaced by e.
                if (Math.Sign(Orient(a, b, e)) == Math.Sign(Orient(a, b, c))) c = e; else d = e;
                t = u;
            }
            // gekreuzte Kanten tauschen, bis keine mehr a-b kreuzt
            Queue<long> qKreuz = new Queue<long>(vKreuz);
            List<long> vNeu = new List<long>();
            // Counts failed flips in a row. Once it exceeds the queue length, a full round made no
            // progress.
            int nOhneTausch = 0;
            while (qKreuz.Count > 0)
            {
                // keine Kante mehr tauschbar (entartete Lage): bei bSteiner im Schnittpunkt teilen
                if (nOhneTausch > qKreuz.Count)
                {
                    long nRest = qKreuz.Peek();
                    // The intersection with the first remaining crossed edge is inserted, with its
                    // height taken from a-b.
                    return bSteiner && SchnittpunktEinfuegen(a, b, (int)(nRest >> 32), (int)(nRest & 0xffffffff), false, vnWeg, nTiefe);
                }
                long nPaar = qKreuz.Dequeue();
                int x = (int)(nPaar >> 32), y = (int)(nPaar & 0xffffffff);
                CL_melbeVik_Kante k = FindKante(x, y);
                // Edges that have disappeared through earlier flips are dropped.
                if (k == null || k.CountTriang < 2) continue;
                CL_melbeVik_TRIANG t1 = k.Dreieck1, t2 = k.Dreieck2;
                int p = t1.Index3(x, y), q = t2.Index3(x, y);
                if (Tauschen(t1, t2, x, y))
                {
                    nOhneTausch = 0;
                    // A new diagonal that still crosses a-b goes back into the queue; otherwise it
                    // is kept for the Delaunay pass below.
                    if (KreuzenSich(a, b, p, q)) qKreuz.Enqueue(Paar(p, q));
                    else vNeu.Add(Paar(p, q));
                }
                else
                {
                    nOhneTausch++;
                    qKreuz.Enqueue(nPaar);
                }
            }
            // Marked before the Delaunay pass so that pass cannot flip a-b away.
            m_setZwang.Add(Schluessel(a, b));
            // neue Kanten wieder nach Delaunay ausrichten
            for (int nDurchlauf = 0, nGetauscht = 1; nGetauscht > 0 && nDurchlauf < 100; nDurchlauf++)
            {
                nGetauscht = 0;
                for (int i = 0; i < vNeu.Count; i++)
                {
                    int x = (int)(vNeu[i] >> 32), y = (int)(vNeu[i] & 0xffffffff);
                    if (m_setZwang.Contains(Schluessel(x, y))) continue;
                    CL_melbeVik_Kante k = FindKante(x, y);
                    if (k == null || k.CountTriang < 2) continue;
                    int p = k.Dreieck1.Index3(x, y), q = k.Dreieck2.Index3(x, y);
                    if (ImUmkreis(x, y, p, q) && Tauschen(k.Dreieck1, k.Dreieck2, x, y))
                    {
                        vNeu[i] = Paar(p, q);
                        nGetauscht++;
                    }
                }
            }
            vnWeg.Add(b);
            // Success is judged by whether a-b really exists as a mesh edge.
            return FindKante(a, b) != null;
        }

        /// <summary>
        /// teilt die Kante c-d im Schnittpunkt mit a-b (Höhe bei bHoeheAusCD aus c-d, sonst aus a-b) und erzwingt
        /// dann a-s und s-b
        /// </summary>
        private bool SchnittpunktEinfuegen(int a, int b, int c, int d, bool bHoeheAusCD, List<int> vnWeg, int nTiefe)
        {
            Point3D pa = m_clPunkte[a].Koordinaten, pb = m_clPunkte[b].Koordinaten, pc = m_clPunkte[c].Koordinaten, pd = m_clPunkte[d].Koordinaten;
            // Cross product of the two directions; zero means the lines are parallel and have no
            // single intersection.
            double dNenner = (pb.X - pa.X) * (pd.Y - pc.Y) - (pb.Y - pa.Y) * (pd.X - pc.X);
            CL_melbeVik_Kante k = FindKante(c, d);
            if (dNenner == 0 || k == null || k.Dreieck1 == null) return false;
            // u is the intersection parameter along c-d and t the one along a-b (0 at the start, 1
            // at the end).
            double u = ((pc.X - pa.X) * (pb.Y - pa.Y) - (pc.Y - pa.Y) * (pb.X - pa.X)) / dNenner;
            double t = ((pc.X - pa.X) * (pd.Y - pc.Y) - (pc.Y - pa.Y) * (pd.X - pc.X)) / dNenner;
            // An intersection within 1e-9 of c or d is routed through that vertex rather than
            // creating a near-duplicate point.
            if (u <= 1e-9 || u >= 1 - 1e-9)
            {
                // die Kante endet (bis auf Rundung) auf a-b: über diesen Punkt führen
                int v = (u <= 1e-9) ? c : d;
                // Routing through a or b itself would recurse on the same segment, so this case
                // fails.
                if (v == a || v == b) return false;
                return KanteErzwingen(a, v, true, vnWeg, nTiefe + 1) && KanteErzwingen(v, b, true, vnWeg, nTiefe + 1);
            }
            // The height is interpolated linearly on the chosen line, e.g. u=0.25 with c.Z=10 and
            // d.Z=14 gives 11.
            double z = bHoeheAusCD ? pc.Z + u * (pd.Z - pc.Z) : pa.Z + t * (pb.Z - pa.Z);
            int s;
            m_clPunkte.AddNewPunkt(new Point3D(pc.X + u * (pd.X - pc.X), pc.Y + u * (pd.Y - pc.Y), z), null, out s);
            CL_melbeVik_TRIANG tri = k.Dreieck1;
            int nKante = 0;
            while (nKante < 2 && Schluessel(tri.Ecke(nKante), tri.Ecke((nKante + 1) % 3)) != Schluessel(c, d)) nKante++;
            // Teilen splits c-d at s. If c-d is a constraint, it also splits the constraint and
            // its polygons.
            Teilen(s, tri, nKante);
            return KanteErzwingen(a, s, true, vnWeg, nTiefe + 1) && KanteErzwingen(s, b, true, vnWeg, nTiefe + 1);
        }

        #endregion

        #region Triangulation

        /// <summary>
        /// Datenprüfung und Vorbereitung vor der Triangulation: mindestens 3 berücksichtigte Punkte, bei bDatencheck
        /// keine doppelten Punktnummern und keine zweite Höhe in gleicher Lage (der spätere Punkt wird nicht
        /// berücksichtigt); Polygone ohne doppelte Folgepunkte; Ausdehnung.
        /// </summary>
        public bool PrepareData(bool bDatencheck)
        {
            int nAnz = 0;
            // Counts only points flagged m_bBeruecksichtigen.
            for (int i = 0; i < m_clPunkte.Count; i++) if (m_clPunkte[i].m_bBeruecksichtigen) nAnz++;
            if (nAnz < 3)
            {
                PrintMessage(DGM_Result.ERR_LessThan3Points.ToString());
                return false;
            }
            if (bDatencheck)
            {
                bool bSortOk = m_clPunkte.SortPktNr();
                m_clPunkte.PurgeSortPktNr();
                if (!bSortOk)
                {
                    // A false sort result is reported as duplicate point numbers.
                    PrintMessage(DGM_Result.ERR_SortingPoints_MultiplePointNo.ToString());
                    return false;
                }
                double dTol = Toleranz;
                Dictionary<long, List<int>> vRaster = new Dictionary<long, List<int>>();
                for (int i = 0; i < m_clPunkte.Count; i++)
                {
                    if (!m_clPunkte[i].m_bBeruecksichtigen) continue;
                    Point3D p = m_clPunkte[i].Koordinaten;
                    // Grid hash with cell size Toleranz, e.g. Toleranz 0.001 and p=(10.0004, 5.0)
                    // gives cells 10000 and 5000. Keys of different cells may collide; that only
                    // adds candidates, since each distance is checked.
                    long nZelle = ((long)Math.Floor(p.X / dTol) << 32) ^ (long)Math.Floor(p.Y / dTol);
                    bool bDoppelt = false;
                    for (int dx = -1; dx <= 1 && !bDoppelt; dx++)
                        for (int dy = -1; dy <= 1 && !bDoppelt; dy++)
                        {
                            List<int> vn;
                            // The 3x3 neighbourhood of cells covers every point within Toleranz of
                            // p.
                            if (!vRaster.TryGetValue(((long)(Math.Floor(p.X / dTol) + dx) << 32) ^ (long)(Math.Floor(p.Y / dTol) + dy), out vn)) continue;
                            foreach (int j in vn)
                            {
                                Point3D q = m_clPunkte[j].Koordinaten;
                                if ((p.X - q.X) * (p.X - q.X) + (p.Y - q.Y) * (p.Y - q.Y) > dTol * dTol) continue;
                                bDoppelt = true;
                                // The later point in list order is excluded and the earlier one
                                // kept. A message is written only when the heights differ by more
                                // than Toleranz.
                                m_clPunkte[i].m_bBeruecksichtigen = false;
                                if (Math.Abs(p.Z - q.Z) > dTol)
                                    PrintMessage(string.Format("Punkt {0}: gleiche Lage wie Punkt {1}, andere Höhe - nicht berücksichtigt", m_clPunkte[i].m_csPunktNr, m_clPunkte[j].m_csPunktNr));
                                break;
                            }
                        }
                    // Only kept points enter the grid, so a third point at the same place is
                    // compared with the first.
                    if (bDoppelt) continue;
                    List<int> vnZelle;
                    if (!vRaster.TryGetValue(nZelle, out vnZelle)) vRaster[nZelle] = vnZelle = new List<int>();
                    vnZelle.Add(i);
                }
            }
            foreach (CL_melbeVik_POLYGON clPoly in AktivePolygone(true))
                for (int j = clPoly.Count - 1; j > 0; j--) if (clPoly[j] == clPoly[j - 1]) clPoly.RemoveAt(j);
            // Only the breakline list is filtered for polygons with fewer than 2 points; the outer
            // rim is not.
            m_clBrks.RemoveAll(p => p.Count < 2);
            m_clPunkte.DefineMinMax();
            return true;
        }

        /// <summary>
        /// lädt die Punkte aus der Punktdatei (FileName_Pkt, TIN-Format), wenn noch keine im Modell sind,
        /// und bereitet sie mit PrepareData(MitDatencheck) vor.
        /// </summary>
        public bool LoadAndPrepareData()
        {
            // Points are loaded only when the model has none; otherwise only PrepareData runs.
            if (m_clPunkte.Count == 0)
            {
                // m_csBaseFile and m_csEndung are restored after loading, so they are the same as
                // before the call.
                string csBase = m_csBaseFile, csEnd = m_csEndung;
                DGM_Result eRes = eLoad_TIN_File(FileName_Pkt);
                m_csBaseFile = csBase;
                m_csEndung = csEnd;
                if (eRes != DGM_Result.OK)
                {
                    PrintMessage(string.Format("{0}: {1}", FileName_Pkt, eRes));
                    return false;
                }
                // Only the points from the file are kept; triangles and edge lists are emptied.
                m_clDreieck.Clear();
                for (int i = 0; i < m_clPunkte.Count; i++) m_clPunkte[i].Kanten.Clear();
            }
            return PrepareData(MitDatencheck);
        }

        /// <summary>
        /// trianguliert die berücksichtigten Punkte mit den Bruchkanten (MitBruchkanten), Innenrändern
        /// (MitInnenrand) und dem Außenrand (MitAussenrand). Punkte in gleicher Lage werden zusammengefasst.
        /// </summary>
        public bool DoTriangulation(bool bMitMeldung)
        {
            m_clDreieck.Clear();
            for (int i = 0; i < m_clPunkte.Count; i++) m_clPunkte[i].Kanten.Clear();
            m_setZwang = new HashSet<long>();
            // nReal is the point count before the helper points. Every index >= nReal is a helper
            // point, which identifies the triangles to remove later.
            int nReal = m_clPunkte.Count;
            double xMin = double.MaxValue, yMin = double.MaxValue, xMax = double.MinValue, yMax = double.MinValue;
            int nAnz = 0;
            for (int i = 0; i < nReal; i++)
            {
                if (!m_clPunkte[i].m_bBeruecksichtigen) continue;
                Point3D p = m_clPunkte[i].Koordinaten;
                xMin = Math.Min(xMin, p.X); xMax = Math.Max(xMax, p.X); yMin = Math.Min(yMin, p.Y); yMax = Math.Max(yMax, p.Y);
                nAnz++;
            }
            if (nAnz < 3)
            {
                if (bMitMeldung) PrintMessage(DGM_Result.ERR_LessThan3Points.ToString());
                return false;
            }
            // Hilfsdreieck um alle Punkte
            double dGr = Math.Max(Math.Max(xMax - xMin, yMax - yMin), 1.0) * 100.0, xM = (xMin + xMax) / 2, yM = (yMin + yMax) / 2;
            int s0, s1, s2;
            m_clPunkte.AddNewPunkt(new Point3D(xM - 2 * dGr, yM - dGr, 0), null, out s0);
            m_clPunkte.AddNewPunkt(new Point3D(xM + 2 * dGr, yM - dGr, 0), null, out s1);
            m_clPunkte.AddNewPunkt(new Point3D(xM, yM + 2 * dGr, 0), null, out s2);
            CL_melbeVik_TRIANG tHinweis = NeuesDreieck(s0, s1, s2);
            // Maps each original index to its mesh vertex: itself, the vertex it coincides with,
            // or -1 when it is unused or not found.
            int[] vnErsatz = new int[nReal];
            for (int i = 0; i < nReal; i++)
            {
                vnErsatz[i] = i;
                if (!m_clPunkte[i].m_bBeruecksichtigen) { vnErsatz[i] = -1; continue; }
                int nKante, nPunkt;
                // The walk starts from the triangle of the previous insertion, which is usually
                // near the next point.
                CL_melbeVik_TRIANG t = Suche(m_clPunkte[i].Koordinaten.X, m_clPunkte[i].Koordinaten.Y, tHinweis, out nKante, out nPunkt);
                if (t == null) { vnErsatz[i] = -1; continue; }
                if (nPunkt >= 0)
                {
                    vnErsatz[i] = nPunkt;
                    if (bMitMeldung) PrintMessage(string.Format("Punkt {0} liegt auf Punkt {1}", m_clPunkte[i].m_csPunktNr, m_clPunkte[nPunkt].m_csPunktNr));
                    continue;
                }
                // A null result from Teilen keeps the previous hint.
                tHinweis = Teilen(i, t, nKante) ?? tHinweis;
            }
            // Zwangskanten; die Polygone erhalten die Punkte, die auf ihren Strecken liegen
            foreach (CL_melbeVik_POLYGON clPoly in AktivePolygone(false))
            {
                bool bPolyOk = true;
                List<int> vnNeu = new List<int>();
                for (int j = 0; j < clPoly.Count; j++)
                {
                    // Indices outside the original range map to -1.
                    int b = (clPoly[j] >= 0 && clPoly[j] < nReal) ? vnErsatz[clPoly[j]] : -1;
                    // A point excluded in PrepareData is located in the mesh to find the vertex at
                    // the same position; without one, nPunkt stays -1.
                    if (b < 0 && clPoly[j] >= 0 && clPoly[j] < nReal)
                    {
                        // nicht berücksichtigter Punkt: auf einen Netzpunkt in gleicher Lage abbilden
                        int nKante, nPunkt;
                        Suche(m_clPunkte[clPoly[j]].Koordinaten.X, m_clPunkte[clPoly[j]].Koordinaten.Y, tHinweis, out nKante, out nPunkt);
                        b = nPunkt;
                    }
                    if (b < 0) { bPolyOk = false; continue; }
                    if (vnNeu.Count == 0) { vnNeu.Add(b); continue; }
                    int a = vnNeu[vnNeu.Count - 1];
                    if (a == b) continue;
                    List<int> vnWeg = new List<int>();
                    // bSteiner is false here, so a segment crossing an already forced constraint
                    // fails instead of creating new points.
                    if (KanteErzwingen(a, b, false, vnWeg, 0)) vnNeu.AddRange(vnWeg);
                    else
                    {
                        bPolyOk = false;
                        if (bMitMeldung) PrintMessage(string.Format("Kante {0}-{1} nicht eingepasst", m_clPunkte[a].m_csPunktNr, m_clPunkte[b].m_csPunktNr));
                        vnNeu.Add(b);
                    }
                }
                // The polygon takes the path with the intermediate points only if every point was
                // mapped and every segment forced; otherwise it stays as it was.
                if (bPolyOk)
                {
                    clPoly.Clear();
                    clPoly.AddRange(vnNeu);
                }
            }
            // Hilfsdreiecke und Dreiecke außerhalb des Randes entfernen
            List<Point3D[]> vAussen = new List<Point3D[]>(), vInnen = new List<Point3D[]>();
            foreach (CL_melbeVik_POLYGON clPoly in AktivePolygone(false))
            {
                // Only closed rims with at least 3 points are used for trimming; breaklines are
                // ignored.
                if (clPoly.PolyType == E_melbeVik_Poly.BRUCHKANTE || clPoly.Count < 3) continue;
                Point3D[] vp = new Point3D[clPoly.Count];
                for (int j = 0; j < clPoly.Count; j++) vp[j] = m_clPunkte[clPoly[j]].Koordinaten;
                (clPoly == m_clRand ? vAussen : vInnen).Add(vp);
            }
            foreach (CL_melbeVik_TRIANG t in m_clDreieck)
            {
                // Any triangle touching a helper point is removed.
                if (t.m_lIndPkt1 >= nReal || t.m_lIndPkt2 >= nReal || t.m_lIndPkt3 >= nReal) { DreieckLoeschen(t); continue; }
                Point3D p1 = m_clPunkte[t.m_lIndPkt1].Koordinaten, p2 = m_clPunkte[t.m_lIndPkt2].Koordinaten, p3 = m_clPunkte[t.m_lIndPkt3].Koordinaten;
                double x = (p1.X + p2.X + p3.X) / 3, y = (p1.Y + p2.Y + p3.Y) / 3;
                // The centroid decides: outside the outer rim or inside any inner rim means the
                // triangle is deleted.
                bool bWeg = vAussen.Exists(vp => !ImPolygon(vp, x, y)) || vInnen.Exists(vp => ImPolygon(vp, x, y));
                if (bWeg) DreieckLoeschen(t);
            }
            DreieckeKomprimieren();
            // The three helper points are the last entries in the point list and are removed after
            // the triangles that used them.
            m_clPunkte.RemoveLast(3);
            m_clPunkte.DefineMinMax();
            return m_clDreieck.Count > 0;
        }

        /// <summary>Punkt (x, y) im Polygon (Strahlverfahren)</summary>
        private static bool ImPolygon(Point3D[] vp, double x, double y)
        {
            bool bDrin = false;
            for (int i = 0, j = vp.Length - 1; i < vp.Length; j = i++)
                if ((vp[i].Y > y) != (vp[j].Y > y) && x < (vp[j].X - vp[i].X) * (y - vp[i].Y) / (vp[j].Y - vp[i].Y) + vp[i].X) bDrin = !bDrin;
            return bDrin;
        }

        /// <summary>
        /// trianguliert die übergebenen Punkte (Punkte ohne Nummer erhalten "#1", "#2", ... nach ihrer Position)
        /// mit Außenrand, Bruchkante und Innenrand, die als Listen von Punktnummern gegeben sind.
        /// </summary>
        public bool DoTriangulationVektor(List<aldenorPointAttr> vclPunkte, List<string> vclRand, List<string> vclBrk, List<string> vclInnenrand, bool bMitMeldung)
        {
            // Starts from an empty model; vclPunkte become the point list in order.
            Clear();
            int nIdx;
            foreach (aldenorPointAttr clPkt in vclPunkte)
            {
                m_clPunkte.AddNewPunkt(clPkt.m_clPoint, clPkt.m_csPunktnr, out nIdx);
                m_clPunkte[nIdx].m_dAttribut = clPkt.m_dAttribut;
            }
            if (vclRand != null && !LadeRandPolygoneVektor(vclRand, false)) return false;
            if (vclBrk != null && !LadeBruchkantenVektor(vclBrk, bMitMeldung)) return false;
            if (vclInnenrand != null && !LadeRandPolygoneVektor(vclInnenrand, true)) return false;
            // PrepareData(false) skips the duplicate-number and same-position checks.
            return PrepareData(false) && DoTriangulation(bMitMeldung);
        }

        /// <summary>fügt die Stützpunkte der Polylinie als Punkte und die Polylinie als Bruchkante an</summary>
        public void PolygonLaden(PolyLine3D clPoly)
        {
            if (clPoly == null || clPoly.Count < 2) return;
            CL_melbeVik_POLYGON clBrk = new CL_melbeVik_POLYGON(E_melbeVik_Poly.BRUCHKANTE);
            int nAnz = clPoly.Count, nIdx;
            // Counts as closed if flagged Closed or if the first and last vertices match in plan.
            bool bGeschlossen = clPoly.Closed || clPoly[0].IDENT_2D(clPoly[nAnz - 1]);
            // With more than 2 vertices, a repeated last vertex is dropped so the first point is
            // not added twice.
            if (nAnz > 2 && clPoly[0].IDENT_2D(clPoly[nAnz - 1])) nAnz--;
            for (int i = 0; i < nAnz; i++)
            {
                // Every vertex becomes a new point, even if one already exists at that position.
                m_clPunkte.AddNewPunkt(clPoly[i], null, out nIdx);
                clBrk.Add(nIdx);
            }
            // Closing is done by repeating the first index.
            if (bGeschlossen && clBrk.Count > 2) clBrk.Add(clBrk[0]);
            m_clBrks.Add(clBrk);
            MitBruchkanten = true;
        }

        private CL_melbeVik_POLYGON PolygonAusNummern(List<string> vcsNr, E_melbeVik_Poly eTyp, bool bMitMeldung)
        {
            CL_melbeVik_POLYGON clPoly = new CL_melbeVik_POLYGON(eTyp);
            bool bGefunden;
            foreach (string csNr in vcsNr)
            {
                int n = m_clPunkte.IndexNrSorted(csNr, out bGefunden);
                // A single unknown number makes the whole polygon null.
                if (n < 0)
                {
                    if (bMitMeldung) PrintMessage(string.Format("Punktnummer {0} nicht gefunden", csNr));
                    return null;
                }
                clPoly.Add(n);
            }
            return clPoly.Count >= 2 ? clPoly : null;
        }

        /// <summary>Rand aus Punktnummern: bInnenrand = false setzt den Außenrand, true fügt einen Innenrand an</summary>
        public bool LadeRandPolygoneVektor(List<string> vcsPunktNr, bool bInnenrand)
        {
            CL_melbeVik_POLYGON clPoly = PolygonAusNummern(vcsPunktNr, bInnenrand ? E_melbeVik_Poly.IANSCHNITTSRAND : E_melbeVik_Poly.AUSSENRAND, false);
            if (clPoly == null || clPoly.Count < 3) return false;
            // Rims are closed by repeating the first index if needed.
            if (clPoly[0] != clPoly[clPoly.Count - 1]) clPoly.Add(clPoly[0]);
            if (bInnenrand)
            {
                m_clBrks.Add(clPoly);
                MitInnenrand = true;
            }
            else
            {
                // The outer rim replaces any earlier one, while inner rims are added to m_clBrks.
                m_clRand = clPoly;
                MitAussenrand = true;
            }
            return true;
        }

        /// <summary>Bruchkante aus Punktnummern</summary>
        public bool LadeBruchkantenVektor(List<string> vcsPunktNr, bool bMitMeldung)
        {
            CL_melbeVik_POLYGON clPoly = PolygonAusNummern(vcsPunktNr, E_melbeVik_Poly.BRUCHKANTE, bMitMeldung);
            if (clPoly == null) return false;
            m_clBrks.Add(clPoly);
            MitBruchkanten = true;
            return true;
        }

        #endregion

        #region Bearbeiten

        /// <summary>
        /// fügt einen Punkt in das bestehende Netz ein (lokale Neuvermaschung). Fällt er mit einem Netzpunkt
        /// zusammen, wird dessen Index geliefert. false, wenn der Punkt außerhalb des Netzes liegt.
        /// </summary>
        public bool PunktInclTriangHinzufuegen(Point3D clPunkt, int nDreieckStart, ref int nNeuerIndex)
        {
            // Constraints are rebuilt from all polygons, so Teilen neither flips them away nor
            // splits them without updating the polygons.
            ZwangskantenAufbauen(true);
            return PunktEinfuegen(clPunkt, nDreieckStart, ref nNeuerIndex);
        }

        /// <summary>wie PunktInclTriangHinzufuegen, mit den aktuellen Zwangskanten</summary>
        private bool PunktEinfuegen(Point3D clPunkt, int nDreieckStart, ref int nNeuerIndex)
        {
            // An invalid start index gives null, and Suche then falls back to its own start
            // triangle.
            CL_melbeVik_TRIANG tStart = (nDreieckStart >= 0 && nDreieckStart < m_clDreieck.Count) ? m_clDreieck[nDreieckStart] : null;
            int nKante, nPunkt;
            CL_melbeVik_TRIANG t = Suche(clPunkt.X, clPunkt.Y, tStart, out nKante, out nPunkt);
            if (t == null) return false;
            // A coincident point creates nothing new and returns the existing index.
            if (nPunkt >= 0)
            {
                nNeuerIndex = nPunkt;
                return true;
            }
            int nIdx;
            m_clPunkte.AddNewPunkt(clPunkt, null, out nIdx);
            Teilen(nIdx, t, nKante);
            nNeuerIndex = nIdx;
            return true;
        }

        /// <summary>
        /// erzwingt eine Bruchkante aus n Punkten im bestehenden Netz: die Punkte werden eingefügt, gekreuzte
        /// Kanten getauscht, gekreuzte Bruchkanten im Schnittpunkt geteilt. clBrk ist danach die neue Bruchkante,
        /// null bei Misserfolg. bMitAttr: neue Punkte erhalten das Attribut aus dem Netz.
        /// </summary>
        public void InsertBrk(Point3D[] vPunkte, int nAnz, bool bGeschlossen, bool bMitMeldung, bool bMitAttr, ref CL_melbeVik_POLYGON clBrk)
        {
            clBrk = null;
            CL_melbeVik_POLYGON clPoly = new CL_melbeVik_POLYGON(E_melbeVik_Poly.BRUCHKANTE);
            int nHinweis = -1;
            for (int i = 0; i < nAnz; i++)
            {
                double dAttr = 0;
                // The attribute is interpolated before insertion at the new position; nHinweis is
                // reused as the start triangle for the insertion.
                bool bAttr = bMitAttr && InterpolPktAttribut(new Point3D(vPunkte[i]), ref nHinweis, out dAttr);
                int nAlt = m_clPunkte.Count, nIdx = -1;
                // A failing point ends the method with clBrk null; points inserted before it stay
                // in the mesh.
                if (!PunktInclTriangHinzufuegen(vPunkte[i], nHinweis, ref nIdx))
                {
                    if (bMitMeldung) PrintMessage(string.Format("Bruchkantenpunkt {0} liegt außerhalb des DGM", i + 1));
                    return;
                }
                // Only newly created points (index >= old count) receive the interpolated
                // attribute.
                if (bAttr && nIdx >= nAlt) m_clPunkte[nIdx].m_dAttribut = dAttr;
                // Consecutive points that map to the same vertex are stored once.
                if (clPoly.Count == 0 || clPoly[clPoly.Count - 1] != nIdx) clPoly.Add(nIdx);
            }
            if (bGeschlossen && clPoly.Count > 2) clPoly.Add(clPoly[0]);
            if (clPoly.Count < 2) return;
            ZwangskantenAufbauen(true);
            CL_melbeVik_POLYGON clNeu = new CL_melbeVik_POLYGON(E_melbeVik_Poly.BRUCHKANTE);
            clNeu.Add(clPoly[0]);
            for (int j = 1; j < clPoly.Count; j++)
            {
                // bSteiner is true, so crossing breaklines are split at the intersection; clNeu
                // collects the path, including intermediate points.
                if (!KanteErzwingen(clNeu[clNeu.Count - 1], clPoly[j], true, clNeu, 0))
                {
                    if (bMitMeldung) PrintMessage("Bruchkante nicht eingepasst");
                    return;
                }
            }
            m_clBrks.Add(clNeu);
            MitBruchkanten = true;
            clBrk = clNeu;
        }

        /// <summary>tauscht die Diagonale p1-p2 der Dreiecke clTri1, clTri2 gegen q1-q2 (nur bei konvexem Viereck)</summary>
        public bool TauscheDreiecke(CL_melbeVik_TRIANG clTri1, CL_melbeVik_TRIANG clTri2, int p1, int p2, int q1, int q2)
        {
            if (clTri1 == null || clTri2 == null || clTri1 == clTri2) return false;
            int r1 = clTri1.Index3(p1, p2), r2 = clTri2.Index3(p1, p2);
            // q1 and q2 must be exactly the two opposite corners, in either order.
            if (!(r1 == q1 && r2 == q2 || r1 == q2 && r2 == q1)) return false;
            return Tauschen(clTri1, clTri2, p1, p2);
        }

        /// <summary>
        /// Längentest: tauscht in konvexen Vierecken die Diagonale, wenn die andere um mehr als nProzent kürzer ist
        /// (lange, schmale Dreiecke werden vermieden). Bruchkanten und Ränder bleiben erhalten.
        /// </summary>
        public void CheckSwapAkima(int nProzent)
        {
            ZwangskantenAufbauen(true);
            // E.g. nProzent=20 gives 0.8, so a diagonal of length 10 is swapped when the other one
            // is shorter than 8.
            double dFaktor = 1.0 - nProzent / 100.0;
            for (int nDurchlauf = 0, nGetauscht = 1; nGetauscht > 0 && nDurchlauf < 10; nDurchlauf++)
            {
                nGetauscht = 0;
                for (int i = 0; i < m_clPunkte.Count; i++)
                {
                    foreach (CL_melbeVik_Kante k in m_clPunkte[i].Kanten.ToArray())
                    {
                        int j = k.IndexPkt2;
                        // Each edge is visited once (from its lower index), and only interior,
                        // non-constraint edges are considered.
                        if (j < i || k.CountTriang < 2 || m_setZwang.Contains(Schluessel(i, j))) continue;
                        int p = k.Dreieck1.Index3(i, j), q = k.Dreieck2.Index3(i, j);
                        if (m_clPunkte[p].Koordinaten.Distance2D(m_clPunkte[q].Koordinaten) < dFaktor * m_clPunkte[i].Koordinaten.Distance2D(m_clPunkte[j].Koordinaten)
                            && Tauschen(k.Dreieck1, k.Dreieck2, i, j)) nGetauscht++;
                    }
                }
            }
        }

        /// <summary>
        /// erster Schnittpunkt (von clPkt1 aus) der Strecke clPkt1-clPkt2 mit einer Netzkante; die Höhe kommt bei
        /// bHoeheAusDGM aus der Netzkante, sonst aus der Strecke.
        /// </summary>
        public bool KantenSchnitt(Point3D clPkt1, Point3D clPkt2, ref Point3D clSchnitt, bool bHoeheAusDGM)
        {
            double tMin = double.MaxValue, uMin = 0;
            int nA = -1, nB = -1;
            NetzkantenSchneiden(clPkt1, clPkt2, (nPktA, nPktB, t, u) =>
            {
                // Only intersections strictly inside both the segment and the edge (1e-9 margin)
                // are kept, and the smallest t wins.
                if (t <= 1e-9 || t >= 1 - 1e-9 || u <= 1e-9 || u >= 1 - 1e-9 || t >= tMin) return;
                tMin = t; uMin = u; nA = nPktA; nB = nPktB;
            });
            if (nA < 0) return false;
            Point3D pa = m_clPunkte[nA].Koordinaten, pb = m_clPunkte[nB].Koordinaten;
            // The height comes either from the mesh edge at u or from the segment at t.
            double z = bHoeheAusDGM ? pa.Z + uMin * (pb.Z - pa.Z) : clPkt1.Z + tMin * (clPkt2.Z - clPkt1.Z);
            clSchnitt = new Point3D(clPkt1.X + tMin * (clPkt2.X - clPkt1.X), clPkt1.Y + tMin * (clPkt2.Y - clPkt1.Y), z);
            return true;
        }

        /// <summary>
        /// ruft fnSchnitt(Kantenanfang, Kantenende, t, u) für jede Netzkante auf, die nicht parallel zur Strecke
        /// clPkt1-clPkt2 liegt: der Schnitt der beiden Geraden liegt bei t auf der Strecke und bei u auf der Kante
        /// (0 am Anfang, 1 am Ende).
        /// </summary>
        private void NetzkantenSchneiden(Point3D clPkt1, Point3D clPkt2, Action<int, int, double, double> fnSchnitt)
        {
            double rx = clPkt2.X - clPkt1.X, ry = clPkt2.Y - clPkt1.Y;
            for (int i = 0; i < m_clPunkte.Count; i++)
            {
                foreach (CL_melbeVik_Kante k in m_clPunkte[i].Kanten)
                {
                    // Each edge is handled once, from its lower-indexed endpoint.
                    if (k.IndexPkt2 < i) continue;
                    Point3D pc = m_clPunkte[i].Koordinaten, pd = m_clPunkte[k.IndexPkt2].Koordinaten;
                    double sx = pd.X - pc.X, sy = pd.Y - pc.Y, dNenner = rx * sy - ry * sx;
                    if (dNenner == 0) continue;
                    // t and u solve clPkt1 + t·r = pc + u·s by cross products with s and r
                    // respectively.
                    double t = ((pc.X - clPkt1.X) * sy - (pc.Y - clPkt1.Y) * sx) / dNenner;
                    double u = ((pc.X - clPkt1.X) * ry - (pc.Y - clPkt1.Y) * rx) / dNenner;
                    fnSchnitt(i, k.IndexPkt2, t, u);
                }
            }
        }

        /// <summary>
        /// Ebenenparameter aller Dreiecke neu berechnen (auch nach Höhenänderungen an den Punkten selbst);
        /// false, wenn ein Dreieck keine Fläche hat
        /// </summary>
        public bool EbenenParameterBerechnen()
        {
            bool bOk = true;
            foreach (CL_melbeVik_TRIANG t in m_clDreieck)
            {
                if (t.Geloescht) continue;
                // Resetting the flag forces Ebene to recompute rather than return the cached
                // values.
                t.m_bEbeneOk = false;
                if (!Ebene(t)) bOk = false;
            }
            return bOk;
        }

        /// <summary>Ebene z = z1 + A*(x-x1) + B*(y-y1) des Dreiecks (m_dC = z1)</summary>
        private bool Ebene(CL_melbeVik_TRIANG t)
        {
            if (t.m_bEbeneOk) return true;
            Point3D p1 = m_clPunkte[t.m_lIndPkt1].Koordinaten, p2 = m_clPunkte[t.m_lIndPkt2].Koordinaten, p3 = m_clPunkte[t.m_lIndPkt3].Koordinaten;
            // d is twice the signed plan area; zero means a degenerate triangle, which is left
            // without parameters.
            double d = (p2.X - p1.X) * (p3.Y - p1.Y) - (p3.X - p1.X) * (p2.Y - p1.Y);
            if (d == 0) return false;
            // Cramer's rule gives A = dz/dx and B = dz/dy. E.g. p1=(0,0,0), p2=(1,0,2), p3=(0,1,3)
            // gives d=1, A=2, B=3, so z = 2x + 3y.
            t.m_dA = ((p2.Z - p1.Z) * (p3.Y - p1.Y) - (p3.Z - p1.Z) * (p2.Y - p1.Y)) / d;
            t.m_dB = ((p2.X - p1.X) * (p3.Z - p1.Z) - (p3.X - p1.X) * (p2.Z - p1.Z)) / d;
            t.m_dC = p1.Z;
            t.m_bEbeneOk = true;
            return true;
        }

        #endregion
    }
}
