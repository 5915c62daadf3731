// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Geometry;

namespace VectorDraw.Render
{
    /// <summary>A named clipping plane of a layout (display only: kept as state).</summary>
    public class vdSectionClip
    {
        internal vdSectionClip(string name) { Name = name; }

        public string Name { get; private set; }
        public bool Enable { get; set; }
        public gPoint OriginPoint { get; set; } = new gPoint();
        public Vector Direction { get; set; } = new Vector(0, 0, 1);
    }
}
