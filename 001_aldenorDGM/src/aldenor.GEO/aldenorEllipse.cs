/*
 * Fits a circle or an ellipse to the X/Y coordinates of a point list by least squares and stores
 * the centre and the (larger) semi-axis in three public fields. Ausgleichung checks the point
 * count, computes the centroid and hands it to KreisFit or EllipseFit, which work in coordinates
 * relative to that centroid and add it back only when writing the result. Both set up normal
 * equations and solve them with Loese; the circle fit then refines its algebraic start with
 * Gauss-Newton iterations. The fields are written only when 0 is returned; on any error code they
 * keep their previous values.
 */
using System;
using System.Collections.Generic;

namespace aldenor.GEO
{
    /// <summary>
    /// Ausgleichender Kreis bzw. ausgleichende Ellipse durch Punkte (X/Y).
    /// m_dX, m_dY: Mittelpunkt; m_dA: (große) Halbachse, beim Kreis der Radius.
    /// </summary>
    public class aldenorEllipse
    {
        /// <summary>
        /// For an ellipse this is the larger semi-axis; the minor axis and the orientation are
        /// computed on the way but not kept.
        /// </summary>
        public double m_dA;
        public double m_dX;
        public double m_dY;

        /// <summary>
        /// Ausgleichung nach kleinsten Quadraten. bEllipse = false: Kreis (mindestens 3 Punkte),
        /// true: Ellipse (mindestens 5 Punkte). Ergebnis 0 = erfolgreich, sonst Fehlercode
        /// (1 = zu wenige Punkte, 2 = keine Lösung, z. B. alle Punkte auf einer Geraden).
        /// </summary>
        public int Ausgleichung(List<Point3D> pts, bool bEllipse)
        {
            // A circle needs 3 unknowns (D, E, F) and the conic needs 5 (A to E), hence the
            // minimum counts.
            if (pts == null || pts.Count < (bEllipse ? 5 : 3)) return 1;

            // Schwerpunkt als Bezug (numerische Stabilität)
            double sx = 0.0, sy = 0.0;
            foreach (Point3D p in pts) { sx += p.X; sy += p.Y; }
            sx /= pts.Count;
            sy /= pts.Count;

            // Using the centroid keeps the squared terms u², v² small, so the normal equations
            // stay well conditioned for large map coordinates.
            return bEllipse ? EllipseFit(pts, sx, sy) : KreisFit(pts, sx, sy);
        }

        private int KreisFit(List<Point3D> pts, double sx, double sy)
        {
            // algebraisch: u² + v² + D·u + E·v + F = 0
            double[,] n = new double[3, 3];
            double[] r = new double[3];
            foreach (Point3D p in pts)
            {
                double u = p.X - sx, v = p.Y - sy;
                double[] a = { u, v, 1.0 };
                double l = -(u * u + v * v);
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++) n[i, j] += a[i] * a[j];
                    r[i] += a[i] * l;
                }
            }
            // Centre is (−D/2, −E/2) and radius² is centre² − F. Example: points (1,0), (0,1),
            // (−1,0), (0,−1) give D = E = 0, F = −1, so the centre is (0,0), rr = 1 and rad = 1.
            double[] x = Loese(n, r);
            if (x == null) return 2;
            double xm = -x[0] / 2.0, ym = -x[1] / 2.0;
            double rr = xm * xm + ym * ym - x[2];
            // rr ≤ 0 means the algebraic solution describes no real circle.
            if (rr <= 0.0) return 2;
            double rad = Math.Sqrt(rr);

            // geometrische Verbesserung (Gauß-Newton auf die Abstände zum Kreis)
            for (int it = 0; it < 20; it++)
            {
                // Each iteration linearises the residual rad − d, where d is the distance from the
                // point to the current centre, in xm, ym and rad, and solves a·dx = l by least
                // squares so that the residuals move towards zero.
                double[,] nn = new double[3, 3];
                double[] rn = new double[3];
                foreach (Point3D p in pts)
                {
                    double du = p.X - sx - xm, dv = p.Y - sy - ym;
                    double d = Math.Sqrt(du * du + dv * dv);
                    // A point exactly at the current centre has no direction to the circle, so it
                    // is left out of this iteration.
                    if (d == 0.0) continue;
                    double[] a = { -du / d, -dv / d, -1.0 };
                    double l = rad - d;
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 3; j++) nn[i, j] += a[i] * a[j];
                        rn[i] += a[i] * l;
                    }
                }
                double[] dx = Loese(nn, rn);
                // A singular system stops the refinement and keeps the last estimate.
                if (dx == null) break;
                xm += dx[0];
                ym += dx[1];
                rad += dx[2];
                // Stops when the summed corrections fall below 1e-12 relative to (1 + rad);
                // otherwise it runs at most 20 times.
                if (Math.Abs(dx[0]) + Math.Abs(dx[1]) + Math.Abs(dx[2]) < 1e-12 * (1.0 + rad)) break;
            }
            if (double.IsNaN(rad) || rad <= 0.0) return 2;

            m_dX = sx + xm;
            m_dY = sy + ym;
            m_dA = rad;
            return 0;
        }

        private int EllipseFit(List<Point3D> pts, double sx, double sy)
        {
            // Kegelschnitt A·u² + B·u·v + C·v² + D·u + E·v = 1
            double[,] n = new double[5, 5];
            double[] r = new double[5];
            foreach (Point3D p in pts)
            {
                double u = p.X - sx, v = p.Y - sy;
                double[] a = { u * u, u * v, v * v, u, v };
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 0; j < 5; j++) n[i, j] += a[i] * a[j];
                    r[i] += a[i];
                }
            }
            // Every point has right side 1, so r accumulates a itself. The conic is an ellipse
            // only if 4AC − B² > 0.
            double[] x = Loese(n, r);
            if (x == null) return 2;
            double A = x[0], B = x[1], C = x[2], D = x[3], E = x[4];
            double det = 4.0 * A * C - B * B;
            if (det <= 0.0) return 2; // keine Ellipse

            // The centre is where the gradient vanishes: 2A·u + B·v + D = 0 and B·u + 2C·v + E =
            // 0, solved by Cramer's rule.
            double u0 = (B * E - 2.0 * C * D) / det;
            double v0 = (B * D - 2.0 * A * E) / det;
            double f0 = A * u0 * u0 + B * u0 * v0 + C * v0 * v0 + D * u0 + E * v0 - 1.0;

            // Eigenwerte der quadratischen Form
            double m = (A + C) / 2.0;
            double w = Math.Sqrt((A - C) * (A - C) / 4.0 + B * B / 4.0);
            double l1 = m - w, l2 = m + w;
            if (l1 == 0.0 || l2 == 0.0) return 2;
            double a1 = -f0 / l1, a2 = -f0 / l2;
            // Both squared axes must be positive, or the conic is not a real ellipse.
            if (a1 <= 0.0 || a2 <= 0.0) return 2;

            m_dX = sx + u0;
            m_dY = sy + v0;
            m_dA = Math.Sqrt(Math.Max(a1, a2));
            return 0;
        }

        /// <summary>Gauß-Elimination mit Spaltenpivot; null bei singulärer Matrix.</summary>
        private static double[] Loese(double[,] a, double[] b)
        {
            int n = b.Length;
            // Works on copies, so the caller's matrix and vector stay unchanged.
            double[,] m = (double[,])a.Clone();
            double[] r = (double[])b.Clone();
            double dScale = 0.0;
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++) dScale = Math.Max(dScale, Math.Abs(m[i, j]));
            // The largest absolute entry makes the pivot test relative (1e-14·dScale), so it does
            // not depend on the coordinate units. An all-zero matrix has no solution.
            if (dScale == 0.0) return null;
            for (int k = 0; k < n; k++)
            {
                int iPiv = k;
                for (int i = k + 1; i < n; i++)
                    if (Math.Abs(m[i, k]) > Math.Abs(m[iPiv, k])) iPiv = i;
                if (Math.Abs(m[iPiv, k]) <= 1e-14 * dScale) return null;
                if (iPiv != k)
                {
                    for (int j = 0; j < n; j++) { double t = m[k, j]; m[k, j] = m[iPiv, j]; m[iPiv, j] = t; }
                    double tr = r[k]; r[k] = r[iPiv]; r[iPiv] = tr;
                }
                for (int i = k + 1; i < n; i++)
                {
                    double f = m[i, k] / m[k, k];
                    for (int j = k; j < n; j++) m[i, j] -= f * m[k, j];
                    r[i] -= f * r[k];
                }
            }
            // Back substitution on the upper triangle left by the elimination.
            double[] x = new double[n];
            for (int i = n - 1; i >= 0; i--)
            {
                double s = r[i];
                for (int j = i + 1; j < n; j++) s -= m[i, j] * x[j];
                x[i] = s / m[i, i];
            }
            return x;
        }
    }
}
