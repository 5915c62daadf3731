// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>A 3D face of four corners (a triangle repeats its third corner).</summary>
    public class vd3DFace : vdFigure
    {
        public vd3DFace(vdDocument doc, gPoint p1, gPoint p2, gPoint p3, gPoint p4)
        {
            SetUnRegisterDocument(doc);
            setDocumentDefaults();
            VertexList = new gPoints(4);
            VertexList.Add(new gPoint(p1));
            VertexList.Add(new gPoint(p2));
            VertexList.Add(new gPoint(p3));
            VertexList.Add(new gPoint(p4));
        }

        public gPoints VertexList { get; set; }

        public override void Transformby(Matrix m)
        {
            for (int i = 0; i < VertexList.Count; i++) VertexList[i] = m.Transform(VertexList[i]);
        }

        protected override void CopyGeometry(vdDocument doc)
        {
            gPoints c = new gPoints(4);
            foreach (gPoint p in VertexList) c.Add(new gPoint(p));
            VertexList = c;
        }
    }
}
