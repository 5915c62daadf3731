// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Professional.Constants;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>Fill settings of a polyline (display only: kept as state).</summary>
    public class vdHatchProperties
    {
        public VdConstFill FillMode { get; set; }
        public vdColor FillColor { get; } = new vdColor();
    }
}
