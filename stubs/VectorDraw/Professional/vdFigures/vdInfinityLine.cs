// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>A line without ends through BasePoint along Direction.</summary>
    public class vdInfinityLine : vdFigure
    {
        public gPoint BasePoint { get; set; } = new gPoint();
        public Vector Direction { get; set; } = new Vector(1, 0, 0);

        public override void Transformby(Matrix m)
        {
            BasePoint = Tr(m, BasePoint);
            Direction = m.TransformDir(Direction);
        }

        protected override void CopyGeometry(vdDocument doc)
        {
            BasePoint = Cp(BasePoint);
            Direction = new Vector(Direction.x, Direction.y, Direction.z);
        }
    }
}
