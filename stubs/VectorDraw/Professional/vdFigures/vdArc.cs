// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>A circular arc about Center from StartAngle to EndAngle (radians, counterclockwise).</summary>
    public class vdArc : vdFigure
    {
        public gPoint Center { get; set; } = new gPoint();
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        public override void Transformby(Matrix m) { Center = Tr(m, Center); }

        protected override void CopyGeometry(vdDocument doc) { Center = Cp(Center); }
    }
}
