// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Geometry
{
    /// <summary>A polyline vertex (a point of a vdPolyline).</summary>
    public class Vertex : gPoint
    {
        public Vertex(gPoint p) : base(p) { }
        public Vertex(double dx, double dy, double dz) : base(dx, dy, dz) { }
    }
}
