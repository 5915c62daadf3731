/*
 * Holds a dense matrix of doubles with element access, copying, product, difference, scaling,
 * transpose, trace, a text dump, a 3×3 axis-angle rotation builder and a one-sided Jacobi singular
 * value decomposition. The size is fixed at construction by readonly fields. Operations that
 * combine two operands return null on mismatched sizes instead of throwing. Results are new
 * objects; only Clear and the indexer setter change this matrix. Singulaerwertzerlegung is static
 * and writes into the u, w and v objects the caller supplies, which must already have matching
 * sizes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using aldenor.GEO;

namespace aldenor.Matrix
{
    /// <summary>Dichte Matrix (Zeilen × Spalten) aus double-Werten.</summary>
    public class CL_aldenorMatrix
    {
        private readonly double[,] m_dWerte;
        private readonly int m_nZeilen;
        private readonly int m_nSpalten;

        /// <summary>Mit Nullen gefüllte Matrix.</summary>
        public CL_aldenorMatrix(int r, int c)
        {
            // Zero rows or columns are allowed. A negative size makes the array allocation throw.
            m_nZeilen = r;
            m_nSpalten = c;
            m_dWerte = new double[r, c];
        }

        public double this[int r, int c]
        {
            // There is no check of its own; out-of-range indices throw from the underlying array.
            get { return m_dWerte[r, c]; }
            set { m_dWerte[r, c] = value; }
        }

        public void Clear()
        {
            // Length counts every element of the two-dimensional array, so the whole matrix is
            // zeroed.
            Array.Clear(m_dWerte, 0, m_dWerte.Length);
        }

        public CL_aldenorMatrix Copy()
        {
            CL_aldenorMatrix m = new CL_aldenorMatrix(m_nZeilen, m_nSpalten);
            // Both arrays have the same shape, so the flat row-major copy matches element for
            // element.
            Array.Copy(m_dWerte, m.m_dWerte, m_dWerte.Length);
            return m;
        }

        /// <summary>Schreibt die Matrix als Text (eine Zeile je Matrixzeile, Werte durch Tabulator getrennt).</summary>
        public void Dump(string path)
        {
            // The "R" format with the invariant culture writes values that read back exactly,
            // always with '.' as the decimal separator. WriteAllText overwrites an existing file.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < m_nZeilen; i++)
            {
                for (int j = 0; j < m_nSpalten; j++)
                {
                    if (j > 0) sb.Append('\t');
                    sb.Append(m_dWerte[i, j].ToString("R", CultureInfo.InvariantCulture));
                }
                sb.AppendLine();
            }
            File.WriteAllText(path, sb.ToString());
        }

        /// <summary>Produkt der (3×3-)Matrix mit dem Punkt als Spaltenvektor; neuer Punkt.</summary>
        public Point3D Multiply(Point3D p)
        {
            double[] d = Multiply(p.Copy());
            return new Point3D(d[0], d[1], d[2]);
        }

        /// <summary>Matrizenprodukt this · m; null, wenn die Größen nicht passen.</summary>
        public CL_aldenorMatrix Multiply(CL_aldenorMatrix m)
        {
            // The inner index k runs over this matrix's columns and m's rows. For example, a 2×3
            // matrix times a 3×4 matrix gives a 2×4 matrix.
            if (m == null || m_nSpalten != m.m_nZeilen) return null;
            CL_aldenorMatrix r = new CL_aldenorMatrix(m_nZeilen, m.m_nSpalten);
            for (int i = 0; i < m_nZeilen; i++)
            {
                for (int j = 0; j < m.m_nSpalten; j++)
                {
                    double s = 0.0;
                    for (int k = 0; k < m_nSpalten; k++) s += m_dWerte[i, k] * m.m_dWerte[k, j];
                    r.m_dWerte[i, j] = s;
                }
            }
            return r;
        }

        /// <summary>Matrix · Vektor; null, wenn die Vektorlänge nicht der Spaltenzahl entspricht.</summary>
        public double[] Multiply(double[] v)
        {
            if (v == null || v.Length != m_nSpalten) return null;
            double[] r = new double[m_nZeilen];
            for (int i = 0; i < m_nZeilen; i++)
            {
                double s = 0.0;
                for (int k = 0; k < m_nSpalten; k++) s += m_dWerte[i, k] * v[k];
                r[i] = s;
            }
            return r;
        }

        /// <summary>Drehmatrix (3×3) um die Achse in Richtung a→b, Winkel in rad (Rechte-Hand-Regel).</summary>
        public static CL_aldenorMatrix RotationLine_3D(Point3D a, Point3D b, double rad)
        {
            // This is Rodrigues' formula R = c·I + s·[k]× + t·k·kᵀ with the unit axis k. An axis
            // of zero length yields the identity. Example: axis (0,0,0)→(0,0,1) and rad = π/2 give
            // c = 0, s = 1, t = 1, so m[0,1] = −1, m[1,0] = 1 and m[2,2] = 1, which turns (1,0,0)
            // into (0,1,0).
            double x = b.X - a.X, y = b.Y - a.Y, z = b.Z - a.Z;
            double l = Math.Sqrt(x * x + y * y + z * z);
            CL_aldenorMatrix m = new CL_aldenorMatrix(3, 3);
            if (l == 0.0)
            {
                m[0, 0] = m[1, 1] = m[2, 2] = 1.0;
                return m;
            }
            x /= l; y /= l; z /= l;
            double c = Math.Cos(rad), s = Math.Sin(rad), t = 1.0 - c;
            m[0, 0] = t * x * x + c;     m[0, 1] = t * x * y - s * z; m[0, 2] = t * x * z + s * y;
            m[1, 0] = t * x * y + s * z; m[1, 1] = t * y * y + c;     m[1, 2] = t * y * z - s * x;
            m[2, 0] = t * x * z - s * y; m[2, 1] = t * y * z + s * x; m[2, 2] = t * z * z + c;
            return m;
        }

        public CL_aldenorMatrix Scale(double f)
        {
            CL_aldenorMatrix r = new CL_aldenorMatrix(m_nZeilen, m_nSpalten);
            for (int i = 0; i < m_nZeilen; i++)
                for (int j = 0; j < m_nSpalten; j++) r.m_dWerte[i, j] = m_dWerte[i, j] * f;
            return r;
        }

        /// <summary>this − m; null, wenn die Größen nicht passen.</summary>
        public CL_aldenorMatrix Subtract(CL_aldenorMatrix m)
        {
            if (m == null || m.m_nZeilen != m_nZeilen || m.m_nSpalten != m_nSpalten) return null;
            CL_aldenorMatrix r = new CL_aldenorMatrix(m_nZeilen, m_nSpalten);
            for (int i = 0; i < m_nZeilen; i++)
                for (int j = 0; j < m_nSpalten; j++) r.m_dWerte[i, j] = m_dWerte[i, j] - m.m_dWerte[i, j];
            return r;
        }

        /// <summary>Spur (Summe der Diagonale).</summary>
        public double Trace()
        {
            double s = 0.0;
            // For a non-square matrix only the min(rows, columns) diagonal entries are summed.
            for (int i = 0; i < Math.Min(m_nZeilen, m_nSpalten); i++) s += m_dWerte[i, i];
            return s;
        }

        public CL_aldenorMatrix Transpose()
        {
            CL_aldenorMatrix r = new CL_aldenorMatrix(m_nSpalten, m_nZeilen);
            for (int i = 0; i < m_nZeilen; i++)
                for (int j = 0; j < m_nSpalten; j++) r.m_dWerte[j, i] = m_dWerte[i, j];
            return r;
        }

        /// <summary>
        /// Singulärwertzerlegung a = u · diag(w) · vᵀ (a: m×n mit m ≥ n, wird nicht verändert).
        /// Die Ergebnisse werden in die übergebenen Objekte geschrieben: u (m×n) erhält die linken
        /// Singulärvektoren, w (n) die Singulärwerte absteigend, v (n×n) die rechten Singulärvektoren.
        /// Einseitiges Jacobi-Verfahren.
        /// </summary>
        public static void Singulaerwertzerlegung(CL_aldenorMatrix a, CL_aldenorMatrix u, double[] w, CL_aldenorMatrix v)
        {
            // U starts as a copy of a's values and V as the identity. Every rotation is applied to
            // the same columns of both, so U = a·V holds throughout. Each pair of columns p, q is
            // rotated until they are orthogonal. The loop ends after a sweep without any rotation,
            // or after 100 sweeps.
            int m = a.m_nZeilen, n = a.m_nSpalten;
            double[,] U = (double[,])a.m_dWerte.Clone();
            double[,] V = new double[n, n];
            for (int i = 0; i < n; i++) V[i, i] = 1.0;

            for (int sweep = 0; sweep < 100; sweep++)
            {
                bool bGedreht = false;
                for (int p = 0; p < n - 1; p++)
                {
                    for (int q = p + 1; q < n; q++)
                    {
                        double alpha = 0.0, beta = 0.0, gamma = 0.0;
                        for (int k = 0; k < m; k++)
                        {
                            alpha += U[k, p] * U[k, p];
                            beta += U[k, q] * U[k, q];
                            gamma += U[k, p] * U[k, q];
                        }
                        // The pair is skipped when it is already orthogonal to within a relative
                        // 1e-15. The check gamma == 0 also covers zero columns, where
                        // sqrt(alpha·beta) is 0.
                        if (gamma == 0.0 || Math.Abs(gamma) <= 1e-15 * Math.Sqrt(alpha * beta)) continue;
                        bGedreht = true;
                        double zeta = (beta - alpha) / (2.0 * gamma);
                        // t is the smaller-magnitude root of t² + 2ζt − 1 = 0. Math.Sign(0) is 0,
                        // so for ζ = 0 the next line sets t = 1, a 45° rotation.
                        double t = Math.Sign(zeta) / (Math.Abs(zeta) + Math.Sqrt(1.0 + zeta * zeta));
                        if (zeta == 0.0) t = 1.0;
                        double c = 1.0 / Math.Sqrt(1.0 + t * t);
                        double s = c * t;
                        for (int k = 0; k < m; k++)
                        {
                            double t1 = U[k, p];
                            U[k, p] = c * t1 - s * U[k, q];
                            U[k, q] = s * t1 + c * U[k, q];
                        }
                        for (int k = 0; k < n; k++)
                        {
                            double t1 = V[k, p];
                            V[k, p] = c * t1 - s * V[k, q];
                            V[k, q] = s * t1 + c * V[k, q];
                        }
                    }
                }
                if (!bGedreht) break;
            }

            // Singulärwerte = Spaltennormen, Spalten von U normieren
            double[] sv = new double[n];
            // After convergence the columns of U are orthogonal. Their norms are the singular
            // values, and dividing by them gives unit columns. Columns with zero norm stay zero.
            for (int j = 0; j < n; j++)
            {
                double s = 0.0;
                for (int k = 0; k < m; k++) s += U[k, j] * U[k, j];
                sv[j] = Math.Sqrt(s);
                if (sv[j] > 0.0)
                    for (int k = 0; k < m; k++) U[k, j] /= sv[j];
            }

            // absteigend sortieren
            int[] idx = new int[n];
            for (int j = 0; j < n; j++) idx[j] = j;
            // Array.Sort(keys, items) sorts a copy of sv in ascending order and permutes idx with
            // it; reversing gives descending order. Example: sv = {1, 3, 2} gives idx {0, 2, 1},
            // reversed to {1, 2, 0}, so w = {3, 2, 1}.
            Array.Sort((double[])sv.Clone(), idx);
            Array.Reverse(idx);

            // This writes into the caller's objects: u needs at least m rows and n columns, v
            // needs n×n and w needs length n, or the indexing throws.
            for (int j = 0; j < n; j++)
            {
                int src = idx[j];
                w[j] = sv[src];
                for (int k = 0; k < m; k++) u.m_dWerte[k, j] = U[k, src];
                for (int k = 0; k < n; k++) v.m_dWerte[k, j] = V[k, src];
            }
        }
    }
}
