using System;

namespace aldenor.GEO
{
    /// <summary>
    /// Winkelumrechnungen und kleine geodätische Funktionen.
    /// Richtungswinkel: gon [0,400), im Uhrzeigersinn von der +Y-Achse.
    /// </summary>
    public static class aldenorGeo
    {
        /// <summary>gon je Radiant.</summary>
        public const double Rho = 200.0 / Math.PI;

        private static double FullTurn(eAldenorUnitAngle u)
        {
            switch (u)
            {
                case eAldenorUnitAngle.RAD: return 2.0 * Math.PI;
                case eAldenorUnitAngle.GON: return 400.0;
                default: return 360.0;
            }
        }

        private static double Wrap(double a, double full)
        {
            a = a % full;
            if (a < 0.0) a += full;
            if (a >= full) a -= full;
            return a;
        }

        public static double Angle2Rad(double a, eAldenorUnitAngle u)
        {
            switch (u)
            {
                case eAldenorUnitAngle.RAD: return a;
                case eAldenorUnitAngle.GON: return Gon2Rad(a);
                default: return Grad2Rad(a);
            }
        }

        public static double Rad2Angle(double a, eAldenorUnitAngle u)
        {
            switch (u)
            {
                case eAldenorUnitAngle.RAD: return a;
                case eAldenorUnitAngle.GON: return a * Rho;
                default: return a * 180.0 / Math.PI;
            }
        }

        public static double ConvertAngle(eAldenorUnitAngle from, double a, eAldenorUnitAngle to)
        {
            if (from == to) return a;
            return Rad2Angle(Angle2Rad(a, from), to);
        }

        /// <summary>Winkel in [0, Vollwinkel der Einheit).</summary>
        public static double AngleGeZeroLtMax(double a, eAldenorUnitAngle u)
        {
            return Wrap(a, FullTurn(u));
        }

        public static double Rad2AngleGeZero(double a, eAldenorUnitAngle u)
        {
            return AngleGeZeroLtMax(Rad2Angle(a, u), u);
        }

        public static double Rad2AngleRoundedGeZero(double a, eAldenorUnitAngle u, int digits)
        {
            return AngleGeZeroLtMax(Math.Round(Rad2Angle(a, u), digits), u);
        }

        public static double Grad2Rad(double a)
        {
            return a * Math.PI / 180.0;
        }

        public static double Gon2Rad(double a)
        {
            return a / Rho;
        }

        public static double Gon2Grad(double a)
        {
            return a * 0.9;
        }

        public static double Grad2Gon(double a)
        {
            return a / 0.9;
        }

        /// <summary>Richtungswinkel von a nach b in gon [0,400).</summary>
        public static double Richtungswinkel(Point3D a, Point3D b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            if (dx == 0.0 && dy == 0.0) return 0.0;
            return Wrap(Math.Atan2(dx, dy) * Rho, 400.0);
        }

        /// <summary>Geodätischer Richtungswinkel (gon) in mathematischen Winkel (rad, gegen den Uhrzeigersinn von +X).</summary>
        public static double RichtWklGon2MathCCRad(double a)
        {
            return Wrap((100.0 - a) / Rho, 2.0 * Math.PI);
        }

        /// <summary>
        /// Brechungswinkel im Scheitel b von der Rückrichtung b→a zur Vorwärtsrichtung b→c, gon [0,400).
        /// </summary>
        public static double Brechungswinkel(Point3D a, Point3D b, Point3D c)
        {
            return Wrap(Richtungswinkel(b, c) - Richtungswinkel(b, a), 400.0);
        }

        /// <summary>Differenz b − a zweier Richtungswinkel (gon), auf (−200,200] gebracht.</summary>
        public static double DiffRichtungswinkel(double a, double b)
        {
            double d = Wrap(b - a, 400.0);
            if (d > 200.0) d -= 400.0;
            return d;
        }

        /// <summary>Kleinste absolute Differenz zweier Richtungswinkel (gon) [0,200].</summary>
        public static double MinAbsDiffWinkel(double a, double b)
        {
            return Math.Abs(DiffRichtungswinkel(a, b));
        }

        /// <summary>Vorzeichenbehafteter Flächeninhalt (Gauß) der ersten n Punkte.</summary>
        public static double Flaecheninhalt(Point3D[] p, int n)
        {
            double f = 0.0;
            for (int i = 0; i < n; i++)
            {
                Point3D p1 = p[i];
                Point3D p2 = p[(i + 1) % n];
                f += p1.X * p2.Y - p2.X * p1.Y;
            }
            return f / 2.0;
        }

        private static Point3D Lot(Point3D p, Point3D a, Point3D b, bool bInside, bool b3D)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double dz = b3D ? b.Z - a.Z : 0.0;
            double l2 = dx * dx + dy * dy + dz * dz;
            double t = 0.0;
            if (l2 > 0.0)
                t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy + (b3D ? (p.Z - a.Z) * dz : 0.0)) / l2;
            if (bInside && (t < 0.0 || t > 1.0)) return null;
            return new Point3D(a.X + t * dx, a.Y + t * dy, b3D ? a.Z + t * dz : 0.0);
        }

        /// <summary>Lotfußpunkt von p auf a–b im Raum; null außerhalb der Strecke bei bInside.</summary>
        public static Point3D LotPntLine(Point3D p, Point3D a, Point3D b, bool bInside)
        {
            return Lot(p, a, b, bInside, true);
        }

        /// <summary>Lotfußpunkt von p auf a–b in XY (ohne Höhe); null außerhalb der Strecke bei bInside.</summary>
        public static Point3D LotPntLine2D(Point3D p, Point3D a, Point3D b, bool bInside)
        {
            return Lot(p, a, b, bInside, false);
        }

        /// <summary>Dreht p in XY um center gegen den Uhrzeigersinn (rad); p wird verändert.</summary>
        public static void Rotate(Point3D p, Point3D center, double rad)
        {
            p.Rotation_Z_Axis(center, rad);
        }

        /// <summary>Rechtswert im gedrehten Blocksystem.</summary>
        public static double TransR(double x, double y, double s, double c)
        {
            return x * c - y * s;
        }

        /// <summary>Hochwert im gedrehten Blocksystem.</summary>
        public static double TransH(double x, double y, double s, double c)
        {
            return x * s + y * c;
        }
    }
}
