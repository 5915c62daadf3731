// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>A 3D polyline through its vertices; Flag tells whether it is closed.</summary>
    public class vdPolyline : vdFigure
    {
        public vdPolyline() { }

        public Vertexes VertexList { get; set; } = new Vertexes();
        public VdConstPlineFlag Flag { get; set; }
        public vdHatchProperties HatchProperties { get; set; }
        public double PenWidth { get; set; }          // display only (aldenor.VDRAW)
        public string LineType { get; set; }           // display only: the line type name
        public double LineTypeScale { get; set; } = 1; // display only

        public void AppendVertex(Vertex v) { VertexList.Add(v); }
        public void Reverse() { VertexList.Reverse(); }

        public override void Transformby(Matrix m)
        {
            Vertexes c = new Vertexes();
            foreach (Vertex v in VertexList) c.Add(new Vertex(m.Transform(v)));
            VertexList = c;
        }

        protected override void CopyGeometry(vdDocument doc)
        {
            Vertexes c = new Vertexes();
            foreach (Vertex v in VertexList) c.Add(new Vertex(v));
            VertexList = c;
        }
    }
}
