// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

namespace VectorDraw.Professional.vdFigures
{
    /// <summary>A straight line from StartPoint to EndPoint.</summary>
    public class vdLine : vdFigure
    {
        public vdLine() { }

        public vdLine(vdDocument doc)
        {
            SetUnRegisterDocument(doc);
            setDocumentDefaults();
        }

        public vdLine(vdDocument doc, gPoint start, gPoint end) : this(doc)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public gPoint StartPoint { get; set; } = new gPoint();
        public gPoint EndPoint { get; set; } = new gPoint();

        /// <summary>
        /// Adds to points the crossings, in the XY plane, of this line (extended without end) with the
        /// edges of the rectangle, in order along the line; z follows the line.
        /// </summary>
        public void IntersectWith(vdRect rect, VdConstInters mode, gPoints points)
        {
            double dx = EndPoint.x - StartPoint.x, dy = EndPoint.y - StartPoint.y, dz = EndPoint.z - StartPoint.z;
            gPoint[] c = rect.Corners();
            System.Collections.Generic.List<double> ts = new System.Collections.Generic.List<double>();
            for (int i = 0; i < 4; i++)
            {
                gPoint a = c[i], b = c[(i + 1) % 4];
                double ex = b.x - a.x, ey = b.y - a.y;
                double den = dx * ey - dy * ex;
                if (Math.Abs(den) < 1e-12) continue;
                double t = ((a.x - StartPoint.x) * ey - (a.y - StartPoint.y) * ex) / den;
                double s = ((a.x - StartPoint.x) * dy - (a.y - StartPoint.y) * dx) / den;
                if (s < -1e-9 || s > 1 + 1e-9) continue;
                bool dup = false;
                foreach (double u in ts)
                    if (Math.Abs(u - t) * Math.Sqrt(dx * dx + dy * dy) < 1e-9) dup = true;
                if (!dup) ts.Add(t);
            }
            ts.Sort();
            foreach (double t in ts)
                points.Add(new gPoint(StartPoint.x + t * dx, StartPoint.y + t * dy, StartPoint.z + t * dz));
        }

        public override void Transformby(Matrix m)
        {
            StartPoint = Tr(m, StartPoint);
            EndPoint = Tr(m, EndPoint);
        }

        protected override void CopyGeometry(vdDocument doc)
        {
            StartPoint = Cp(StartPoint);
            EndPoint = Cp(EndPoint);
        }
    }
}
