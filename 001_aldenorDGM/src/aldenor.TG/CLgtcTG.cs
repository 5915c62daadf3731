using System;
using aldenor.GEO;

namespace aldenor.TG
{
    /// <summary>
    /// Schnitte von Strecken und Kreisen in der Ebene.
    /// Lagecode eines Streckenschnitts: 3·(Lage auf Strecke a) + (Lage auf Strecke b), mit
    /// Lage 0 = innerhalb, 1 = vor dem Anfangspunkt, 2 = hinter dem Endpunkt. 0 heißt also
    /// "innerhalb beider Strecken", 7 "hinter dem Ende von a und vor dem Anfang von b".
    /// </summary>
    public class CLgtcTG
    {
        public enum aldenorIntersectionPosition
        {
            IntersectionPositionInsideBounds = 0,
            IntersectionPositionInsideA_BeforeB = 1,
            IntersectionPositionInsideA_BehindB = 2,
            IntersectionPositionBeforeA_InsideB = 3,
            IntersectionPositionBeforeA_BeforeB = 4,
            IntersectionPositionBeforeA_BehindB = 5,
            IntersectionPositionBehindA_InsideB = 6,
            IntersectionPositionBehindA_BeforeB = 7,
            IntersectionPositionBehindA_BehindB = 8
        }

        /// <summary>Globale geometrische Toleranz (Koordinateneinheiten, m).</summary>
        public static double georoundoff = 0.001;

        /// <summary>Altgrad in Radiant.</summary>
        public static double RADIANSG(double g)
        {
            return g * Math.PI / 180.0;
        }

        private static int Lage(double t, double len)
        {
            double eps = (len > 0.0) ? georoundoff / len : 0.0;
            if (t < -eps) return 1;
            if (t > 1.0 + eps) return 2;
            return 0;
        }

        /// <summary>
        /// Schnittpunkt der Geraden durch die Strecken a und b in s (Z auf a interpoliert);
        /// lage: Lagecode (siehe Klasse). false bei parallelen oder entarteten Strecken.
        /// </summary>
        public static bool intersect_ls_where(LINE_2D a, LINE_2D b, Point3D s, ref int lage)
        {
            double ax = a.p2.X - a.p1.X, ay = a.p2.Y - a.p1.Y;
            double bx = b.p2.X - b.p1.X, by = b.p2.Y - b.p1.Y;
            double la = Math.Sqrt(ax * ax + ay * ay);
            double lb = Math.Sqrt(bx * bx + by * by);
            if (la == 0.0 || lb == 0.0) return false;
            double den = ax * by - ay * bx;
            // parallel: der Sinus des Schnittwinkels verschwindet
            if (Math.Abs(den) <= 1e-12 * la * lb) return false;
            double cx = b.p1.X - a.p1.X, cy = b.p1.Y - a.p1.Y;
            double t = (cx * by - cy * bx) / den;
            double u = (cx * ay - cy * ax) / den;
            s.Set(a.p1.X + t * ax, a.p1.Y + t * ay, a.p1.Z + t * (a.p2.Z - a.p1.Z));
            lage = 3 * Lage(t, la) + Lage(u, lb);
            return true;
        }

        public static bool intersect_ls_where(LINE_2D a, LINE_2D b, Point3D s, ref aldenorIntersectionPosition lage)
        {
            int nLage = 0;
            if (!intersect_ls_where(a, b, s, ref nLage)) return false;
            lage = (aldenorIntersectionPosition)nLage;
            return true;
        }

        /// <summary>
        /// Schnitt des Kreises c mit der Strecke a–b. s1, s2: die Schnittpunkte mit der Geraden
        /// in Richtung a→b (bei Berührung gleich, Z auf a–b interpoliert); lage: Anzahl der
        /// Schnittpunkte, die auf der Strecke liegen. true, wenn mindestens einer auf der Strecke liegt.
        /// </summary>
        public static bool intcircleln_ls(CIRCLE_2D c, Point3D a, Point3D b, Point3D s1, Point3D s2, ref int lage)
        {
            lage = 0;
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double l2 = dx * dx + dy * dy;
            if (l2 == 0.0) return false;
            double fx = a.X - c.cp.X, fy = a.Y - c.cp.Y;
            double bb = 2.0 * (fx * dx + fy * dy);
            double cc = fx * fx + fy * fy - c.rad * c.rad;
            double disc = bb * bb - 4.0 * l2 * cc;
            double len = Math.Sqrt(l2);
            // Berührung innerhalb der Toleranz
            if (disc < 0.0)
            {
                double dAbst = Math.Abs(fx * dy - fy * dx) / len;
                if (dAbst - c.rad > georoundoff) return false;
                disc = 0.0;
            }
            double w = Math.Sqrt(disc);
            double t1 = (-bb - w) / (2.0 * l2);
            double t2 = (-bb + w) / (2.0 * l2);
            s1.Set(a.X + t1 * dx, a.Y + t1 * dy, a.Z + t1 * (b.Z - a.Z));
            s2.Set(a.X + t2 * dx, a.Y + t2 * dy, a.Z + t2 * (b.Z - a.Z));
            if (Lage(t1, len) == 0) lage++;
            if (Lage(t2, len) == 0) lage++;
            return lage > 0;
        }
    }
}
