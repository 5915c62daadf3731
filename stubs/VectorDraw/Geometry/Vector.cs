// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;

namespace VectorDraw.Geometry
{
    /// <summary>A 3D direction.</summary>
    public class Vector
    {
        public Vector() { }
        public Vector(gPoint from, gPoint to) { CalculateFrom2Points(from, to); }
        /// <summary>Unit vector in the XY plane at the given angle (radians) from the X axis.</summary>
        public Vector(double angle) { x = Math.Cos(angle); y = Math.Sin(angle); }
        public Vector(double dx, double dy, double dz) { x = dx; y = dy; z = dz; }

        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public void CalculateFrom2Points(gPoint from, gPoint to)
        {
            x = to.x - from.x; y = to.y - from.y; z = to.z - from.z;
        }

        internal double Length { get { return Math.Sqrt(x * x + y * y + z * z); } }
    }
}
