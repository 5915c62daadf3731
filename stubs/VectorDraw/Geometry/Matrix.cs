// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;

namespace VectorDraw.Geometry
{
    /// <summary>
    /// An affine 3D transform: p' = L * p + Offset. The rows of L are Xdir, Ydir and the third axis.
    /// </summary>
    public class Matrix
    {
        // linear part, row major
        private readonly double[] m = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        private gPoint m_Offset = new gPoint();

        public Matrix() { }

        public void IdentityMatrix()
        {
            for (int i = 0; i < 9; i++) m[i] = (i % 4 == 0) ? 1 : 0;
            m_Offset = new gPoint();
        }

        /// <summary>The translation; the returned point is the matrix's own (SetValue on it changes the matrix).</summary>
        public gPoint Offset
        {
            get { return m_Offset; }
            set { m_Offset = value == null ? new gPoint() : new gPoint(value); }
        }

        public Vector Xdir
        {
            get { return new Vector(m[0], m[1], m[2]); }
            set { SetRow(0, value); }
        }

        public Vector Ydir
        {
            get { return new Vector(m[3], m[4], m[5]); }
            set { SetRow(1, value); }
        }

        public gPoint Transform(gPoint p) { return Transform(p.x, p.y, p.z); }

        public gPoint Transform(double x, double y, double z)
        {
            return new gPoint(m[0] * x + m[1] * y + m[2] * z + m_Offset.x,
                              m[3] * x + m[4] * y + m[5] * z + m_Offset.y,
                              m[6] * x + m[7] * y + m[8] * z + m_Offset.z);
        }

        /// <summary>Transforms pIn and writes the result into pOut.</summary>
        public void TransformPt(gPoint pIn, gPoint pOut)
        {
            gPoint r = Transform(pIn);
            pOut.SetValue(r.x, r.y, r.z);
        }

        /// <summary>Makes this the world-to-view transform of a system with the given origin and x/y directions.</summary>
        public void SetFrom(gPoint origin, Vector xdir, Vector ydir)
        {
            double[] ax = Unit(xdir.x, xdir.y, xdir.z);
            double[] az = Unit(ax[1] * ydir.z - ax[2] * ydir.y, ax[2] * ydir.x - ax[0] * ydir.z, ax[0] * ydir.y - ax[1] * ydir.x);
            double[] ay = { az[1] * ax[2] - az[2] * ax[1], az[2] * ax[0] - az[0] * ax[2], az[0] * ax[1] - az[1] * ax[0] };
            for (int i = 0; i < 3; i++) { m[i] = ax[i]; m[3 + i] = ay[i]; m[6 + i] = az[i]; }
            m_Offset = new gPoint();
            gPoint o = Transform(origin);
            m_Offset = new gPoint(-o.x, -o.y, -o.z);
        }

        /// <summary>Transforms a direction (no translation).</summary>
        internal Vector TransformDir(Vector v)
        {
            return new Vector(m[0] * v.x + m[1] * v.y + m[2] * v.z, m[3] * v.x + m[4] * v.y + m[5] * v.z, m[6] * v.x + m[7] * v.y + m[8] * v.z);
        }

        /// <summary>this = a * this (a applied after this).</summary>
        internal void PreMultiply(Matrix a)
        {
            double[] r = new double[9];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i * 3 + j] = a.m[i * 3] * m[j] + a.m[i * 3 + 1] * m[3 + j] + a.m[i * 3 + 2] * m[6 + j];
            Array.Copy(r, m, 9);
            m_Offset = a.Transform(m_Offset);
        }

        /// <summary>Sets the linear part from 9 row-major values.</summary>
        internal void SetLinear(double[] values) { Array.Copy(values, m, 9); }

        internal double[] GetLinear() { return (double[])m.Clone(); }

        internal bool IsIdentityLinear()
        {
            for (int i = 0; i < 9; i++)
                if (Math.Abs(m[i] - ((i % 4 == 0) ? 1 : 0)) > 1e-12) return false;
            return true;
        }

        internal Matrix Copy()
        {
            Matrix c = new Matrix();
            Array.Copy(m, c.m, 9);
            c.m_Offset = new gPoint(m_Offset);
            return c;
        }

        /// <summary>Rotation by angle (radians) about the axis through p1 and p2 (right-hand rule along p1-&gt;p2).</summary>
        internal static Matrix Rotation(gPoint p1, gPoint p2, double angle)
        {
            double[] u = Unit(p2.x - p1.x, p2.y - p1.y, p2.z - p1.z);
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            Matrix r = new Matrix();
            r.SetLinear(new[] {
                t * u[0] * u[0] + c,        t * u[0] * u[1] - s * u[2], t * u[0] * u[2] + s * u[1],
                t * u[0] * u[1] + s * u[2], t * u[1] * u[1] + c,        t * u[1] * u[2] - s * u[0],
                t * u[0] * u[2] - s * u[1], t * u[1] * u[2] + s * u[0], t * u[2] * u[2] + c });
            gPoint q = r.Transform(p1);
            r.m_Offset = new gPoint(p1.x - q.x, p1.y - q.y, p1.z - q.z);
            return r;
        }

        /// <summary>The inverse transform (a singular linear part gives the identity).</summary>
        internal Matrix Inverse()
        {
            double a = m[0], b = m[1], c = m[2], d = m[3], e = m[4], f = m[5], g = m[6], h = m[7], k = m[8];
            double det = a * (e * k - f * h) - b * (d * k - f * g) + c * (d * h - e * g);
            Matrix r = new Matrix();
            if (Math.Abs(det) < 1e-300) return r;
            r.SetLinear(new[] {
                (e * k - f * h) / det, (c * h - b * k) / det, (b * f - c * e) / det,
                (f * g - d * k) / det, (a * k - c * g) / det, (c * d - a * f) / det,
                (d * h - e * g) / det, (b * g - a * h) / det, (a * e - b * d) / det });
            gPoint o = r.Transform(m_Offset);
            r.m_Offset = new gPoint(-o.x, -o.y, -o.z);
            return r;
        }

        private void SetRow(int row, Vector v)
        {
            m[row * 3] = v.x; m[row * 3 + 1] = v.y; m[row * 3 + 2] = v.z;
        }

        private static double[] Unit(double x, double y, double z)
        {
            double l = Math.Sqrt(x * x + y * y + z * z);
            if (l < 1e-300) return new double[] { 0, 0, 0 };
            return new[] { x / l, y / l, z / l };
        }
    }
}
