// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>A circle about Center, in the plane given by ExtrusionVector.</summary>
    public class vdCircle : vdFigure
    {
        public vdCircle() { }

        public gPoint Center { get; set; } = new gPoint();
        public double Radius { get; set; }
        public double PenWidth { get; set; }
        public Vector ExtrusionVector { get; set; } = new Vector(0, 0, 1);

        public override void Transformby(Matrix m)
        {
            Center = Tr(m, Center);
            ExtrusionVector = m.TransformDir(ExtrusionVector);
        }

        protected override void CopyGeometry(vdDocument doc)
        {
            Center = Cp(Center);
            ExtrusionVector = new Vector(ExtrusionVector.x, ExtrusionVector.y, ExtrusionVector.z);
        }
    }
}
