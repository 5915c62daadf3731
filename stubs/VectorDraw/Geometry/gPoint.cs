// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Geometry
{
    /// <summary>A 3D point; a class, so a point held by a figure or matrix is changed in place by SetValue.</summary>
    public class gPoint
    {
        public gPoint() { }
        public gPoint(gPoint p) { x = p.x; y = p.y; z = p.z; }
        public gPoint(double dx, double dy) { x = dx; y = dy; }
        public gPoint(double dx, double dy, double dz) { x = dx; y = dy; z = dz; }

        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public void SetValue(double dx, double dy, double dz) { x = dx; y = dy; z = dz; }

        public override string ToString() { return x + "," + y + "," + z; }
    }
}
