using System;

namespace aldenor.GEO
{
    /// <summary>
    /// 3D-Punkt bzw. 3D-Vektor (Referenztyp; Methoden verändern den Punkt selbst).
    /// Richtungswinkel sind geodätisch: gon, im Uhrzeigersinn von der +Y-Achse.
    /// </summary>
    public class Point3D
    {
        public double X;
        public double Y;
        public double Z;

        // Standardtoleranz für IDENT_2D ohne Toleranzangabe
        private const double DefaultIdentTol = 0.001;

        public Point3D()
        {
        }

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point3D(Point3D p)
        {
            X = p.X;
            Y = p.Y;
            Z = p.Z;
        }

        public void Set(Point3D p)
        {
            X = p.X;
            Y = p.Y;
            Z = p.Z;
        }

        public void Set(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public void Set(double[] a)
        {
            X = a[0];
            Y = a[1];
            Z = a[2];
        }

        /// <summary>Koordinaten als Feld {X, Y, Z}.</summary>
        public double[] Copy()
        {
            return new double[] { X, Y, Z };
        }

        public void Add(Point3D p)
        {
            X += p.X;
            Y += p.Y;
            Z += p.Z;
        }

        public void Multiply(double d)
        {
            X *= d;
            Y *= d;
            Z *= d;
        }

        public void Divide(double d)
        {
            X /= d;
            Y /= d;
            Z /= d;
        }

        /// <summary>(0,0,0) gilt als "nicht gesetzt".</summary>
        public bool IsNull
        {
            get { return X == 0.0 && Y == 0.0 && Z == 0.0; }
        }

        public double Distance2D(Point3D p)
        {
            double dx = p.X - X;
            double dy = p.Y - Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public double Distance3D(Point3D p)
        {
            double dx = p.X - X;
            double dy = p.Y - Y;
            double dz = p.Z - Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public bool IDENT_2D(Point3D p, double tol)
        {
            return Math.Abs(p.X - X) <= tol && Math.Abs(p.Y - Y) <= tol;
        }

        public bool IDENT_2D(Point3D p)
        {
            return IDENT_2D(p, DefaultIdentTol);
        }

        public Point3D MidPoint(Point3D p)
        {
            return new Point3D((X + p.X) / 2.0, (Y + p.Y) / 2.0, (Z + p.Z) / 2.0);
        }

        /// <summary>Richtungswinkel von diesem Punkt nach p in gon [0,400).</summary>
        public double Richtungswinkel(Point3D p)
        {
            return aldenorGeo.Richtungswinkel(this, p);
        }

        /// <summary>Verschiebt den Punkt in XY um dist in Richtung des Richtungswinkels (gon).</summary>
        public void AddOffset2D_RiWklGon(double riGon, double dist)
        {
            double t = riGon / aldenorGeo.Rho;
            X += dist * Math.Sin(t);
            Y += dist * Math.Cos(t);
        }

        /// <summary>Verlängert die Strecke towards→this über diesen Punkt hinaus um dist.</summary>
        public void AddOffset3D(Point3D towards, double dist)
        {
            double dx = X - towards.X;
            double dy = Y - towards.Y;
            double dz = Z - towards.Z;
            double len = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            if (len == 0.0) return;
            X += dx / len * dist;
            Y += dy / len * dist;
            Z += dz / len * dist;
        }

        /// <summary>Höhe linear auf der Strecke a–b nach dem Horizontalabstand von a.</summary>
        public void Interpoliere_Z(Point3D a, Point3D b)
        {
            double dGes = a.Distance2D(b);
            if (dGes == 0.0)
            {
                Z = a.Z;
                return;
            }
            Z = a.Z + (b.Z - a.Z) * a.Distance2D(this) / dGes;
        }

        /// <summary>
        /// Lotfußpunkt dieses Punktes auf die Strecke a–b (XY, Z linear interpoliert) in foot;
        /// true, wenn der Fußpunkt innerhalb der Strecke liegt.
        /// </summary>
        public bool ClosestPointToSegment_2D(Point3D a, Point3D b, ref Point3D foot)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double l2 = dx * dx + dy * dy;
            double t = (l2 == 0.0) ? 0.0 : ((X - a.X) * dx + (Y - a.Y) * dy) / l2;
            if (foot == null) foot = new Point3D();
            foot.Set(a.X + t * dx, a.Y + t * dy, a.Z + t * (b.Z - a.Z));
            return t >= 0.0 && t <= 1.0;
        }

        /// <summary>Drehung um die zur X-Achse parallele Achse durch c; ein positiver Winkel dreht +Y nach +Z.</summary>
        public void Rotation_X_Axis(Point3D c, double rad)
        {
            double s = Math.Sin(rad), co = Math.Cos(rad);
            double y = Y - c.Y, z = Z - c.Z;
            Y = c.Y + y * co - z * s;
            Z = c.Z + y * s + z * co;
        }

        /// <summary>
        /// Drehung um die zur Y-Achse parallele Achse durch c; ein positiver Winkel dreht +X nach +Z
        /// (wie die Drehung der Maschinenblöcke um die Achse −Y in der Zeichnung).
        /// </summary>
        public void Rotation_Y_Axis(Point3D c, double rad)
        {
            double s = Math.Sin(rad), co = Math.Cos(rad);
            double x = X - c.X, z = Z - c.Z;
            X = c.X + x * co - z * s;
            Z = c.Z + x * s + z * co;
        }

        /// <summary>Drehung um die zur Z-Achse parallele Achse durch c; ein positiver Winkel dreht +X nach +Y.</summary>
        public void Rotation_Z_Axis(Point3D c, double rad)
        {
            double s = Math.Sin(rad), co = Math.Cos(rad);
            double x = X - c.X, y = Y - c.Y;
            X = c.X + x * co - y * s;
            Y = c.Y + x * s + y * co;
        }
    }
}
