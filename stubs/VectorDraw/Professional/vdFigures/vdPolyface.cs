// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Collections.Generic;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>
    /// A polyface mesh: a vertex list and a face list of four 1-based vertex numbers per face, as in
    /// DXF (0 as the fourth number of a triangle; a negative number marks an invisible edge).
    /// </summary>
    public class vdPolyface : vdFigure
    {
        public gPoints VertexList { get; set; } = new gPoints();
        public List<int> FaceList { get; set; } = new List<int>();

        public override void Transformby(Matrix m)
        {
            for (int i = 0; i < VertexList.Count; i++) VertexList[i] = m.Transform(VertexList[i]);
        }

        protected override void CopyGeometry(vdDocument doc)
        {
            gPoints c = new gPoints();
            foreach (gPoint p in VertexList) c.Add(new gPoint(p));
            VertexList = c;
            FaceList = new List<int>(FaceList);
        }
    }
}
