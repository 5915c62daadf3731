using System;
using System.Collections.Generic;

namespace aldenor.GEO
{
    /// <summary>
    /// Geordnete Liste von 3D-Punkten; Closed: das Schlusssegment läuft vom letzten Punkt zu Punkt 0.
    /// </summary>
    public class PolyLine3D : List<Point3D>
    {
        public bool Closed;

        public PolyLine3D()
        {
        }

        /// <summary>Kopie mit neuen Punkten.</summary>
        public PolyLine3D(PolyLine3D p)
        {
            foreach (Point3D pt in p) Add(new Point3D(pt));
            Closed = p.Closed;
        }

        /// <summary>Vorzeichenbehaftete Fläche (positiv bei Umlauf gegen den Uhrzeigersinn in X/Y).</summary>
        public double Area
        {
            get { return Count < 3 ? 0.0 : aldenorGeo.Flaecheninhalt(ToArray(), Count); }
        }

        /// <summary>Summe der 3D-Segmentlängen (bei Closed mit Schlusssegment).</summary>
        public double Length3D()
        {
            double d = 0.0;
            for (int i = 1; i < Count; i++) d += this[i - 1].Distance3D(this[i]);
            if (Closed && Count > 2) d += this[Count - 1].Distance3D(this[0]);
            return d;
        }

        public void Invers()
        {
            Reverse();
        }

        public void Append(PolyLine3D p)
        {
            AddRange(p);
        }

        /// <summary>Sind erster und letzter Punkt identisch, wird der letzte entfernt und Closed gesetzt.</summary>
        public void CheckClosed()
        {
            if (Count < 3) return;
            Point3D first = this[0];
            Point3D last = this[Count - 1];
            if (first.IDENT_2D(last) && Math.Abs(first.Z - last.Z) <= 0.001)
            {
                RemoveAt(Count - 1);
                Closed = true;
            }
        }

        /// <summary>Entfernt aufeinanderfolgende in X/Y identische Punkte.</summary>
        public void ClearIdentPoints_2D(double tol)
        {
            for (int i = Count - 1; i > 0; i--)
            {
                if (this[i].IDENT_2D(this[i - 1], tol)) RemoveAt(i);
            }
        }

        private int SegmentCount
        {
            get { return Closed ? Count : Count - 1; }
        }

        /// <summary>
        /// Horizontalabstand von p zur Linie. foot: nächster Punkt der Linie (Z interpoliert),
        /// idx: Index des Segments (Anfangspunkt), bInnen: false, wenn der nächste Punkt ein
        /// Endpunkt einer offenen Linie ist und p über das Ende hinaus liegt.
        /// </summary>
        public double Distance2D_EX(Point3D p, ref Point3D foot, ref int idx, ref bool bInnen)
        {
            double dMin = double.MaxValue;
            if (foot == null) foot = new Point3D();
            if (Count == 0) return dMin;
            if (Count == 1)
            {
                foot.Set(this[0]);
                idx = 0;
                bInnen = false;
                return p.Distance2D(this[0]);
            }
            Point3D clLot = new Point3D();
            for (int i = 0; i < SegmentCount; i++)
            {
                Point3D a = this[i];
                Point3D b = this[(i + 1) % Count];
                bool bInSeg = p.ClosestPointToSegment_2D(a, b, ref clLot);
                double dx = b.X - a.X, dy = b.Y - a.Y;
                double t = (dx * dx + dy * dy) == 0.0 ? 0.0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / (dx * dx + dy * dy);
                Point3D cand = bInSeg ? clLot : (t < 0.0 ? a : b);
                double d = p.Distance2D(cand);
                if (d < dMin)
                {
                    dMin = d;
                    foot.Set(cand);
                    idx = i;
                    bInnen = Closed || bInSeg || (t < 0.0 ? i != 0 : i != SegmentCount - 1);
                }
            }
            return dMin;
        }

        /// <summary>
        /// Nächster Eckpunkt, in dessen totem Winkel p liegt (das Lot auf keines der beiden
        /// anschließenden Segmente trifft); null, wenn es keinen gibt.
        /// </summary>
        public Point3D PunktImTotenWinkel(Point3D p)
        {
            Point3D clBest = null;
            double dMin = double.MaxValue;
            for (int i = 0; i < Count; i++)
            {
                if (!Closed && (i == 0 || i == Count - 1)) continue;
                Point3D prev = this[(i - 1 + Count) % Count];
                Point3D next = this[(i + 1) % Count];
                if (aldenorGeo.LotPntLine2D(p, prev, this[i], true) != null) continue;
                if (aldenorGeo.LotPntLine2D(p, this[i], next, true) != null) continue;
                double d = p.Distance2D(this[i]);
                if (d < dMin)
                {
                    dMin = d;
                    clBest = new Point3D(this[i]);
                }
            }
            return clBest;
        }

        /// <summary>
        /// Entfernt Zwischenpunkte, an denen die Richtung sich um weniger als maxWkl (gon) ändert.
        /// </summary>
        public void PunkteAusduennen_2D(double maxWkl)
        {
            if (Count < 3) return;
            PolyLine3D clNeu = new PolyLine3D();
            clNeu.Add(this[0]);
            for (int i = 1; i < Count - 1; i++)
            {
                Point3D prev = clNeu[clNeu.Count - 1];
                if (prev.IDENT_2D(this[i], 0.0)) continue;
                double r1 = aldenorGeo.Richtungswinkel(prev, this[i]);
                double r2 = aldenorGeo.Richtungswinkel(this[i], this[i + 1]);
                if (aldenorGeo.MinAbsDiffWinkel(r1, r2) >= maxWkl) clNeu.Add(this[i]);
            }
            clNeu.Add(this[Count - 1]);
            Clear();
            AddRange(clNeu);
        }

        /// <summary>
        /// Entfernt Punkte, die weniger als tol (3D-Abstand) von der Verbindung ihrer Nachbarn
        /// abweichen (Douglas-Peucker).
        /// </summary>
        public void PunkteAusduennen_3D(double tol)
        {
            if (Count < 3) return;
            bool[] bKeep = new bool[Count];
            bKeep[0] = true;
            bKeep[Count - 1] = true;
            Ausduennen3D(0, Count - 1, tol, bKeep);
            for (int i = Count - 1; i >= 0; i--)
            {
                if (!bKeep[i]) RemoveAt(i);
            }
        }

        private void Ausduennen3D(int iA, int iB, double tol, bool[] bKeep)
        {
            if (iB - iA < 2) return;
            double dMax = -1.0;
            int iMax = -1;
            for (int i = iA + 1; i < iB; i++)
            {
                Point3D clLot = aldenorGeo.LotPntLine(this[i], this[iA], this[iB], false);
                double d = this[i].Distance3D(clLot);
                if (d > dMax)
                {
                    dMax = d;
                    iMax = i;
                }
            }
            if (dMax < tol) return;
            bKeep[iMax] = true;
            Ausduennen3D(iA, iMax, tol, bKeep);
            Ausduennen3D(iMax, iB, tol, bKeep);
        }
    }
}
