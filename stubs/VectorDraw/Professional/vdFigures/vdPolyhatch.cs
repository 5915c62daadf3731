// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>A hatched area bounded by polylines; the code only finds it by its type name "vdPolyhatch".</summary>
    public class vdPolyhatch : vdFigure
    {
        internal System.Collections.Generic.List<vdPolyline> PolyCurves { get; set; } = new System.Collections.Generic.List<vdPolyline>();

        public override void Transformby(Matrix m)
        {
            foreach (vdPolyline p in PolyCurves) p.Transformby(m);
        }

        protected override void CopyGeometry(vdDocument doc)
        {
            System.Collections.Generic.List<vdPolyline> c = new System.Collections.Generic.List<vdPolyline>();
            foreach (vdPolyline p in PolyCurves) c.Add((vdPolyline)p.Clone(doc));
            PolyCurves = c;
        }
    }
}
