// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Geometry;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Actions
{
    /// <summary>Interactive picks of a document. The stand-in has no user input: every pick returns Cancel.</summary>
    public class vdActionUtility
    {
        public StatusCode getUserPoint(out gPoint point)
        {
            point = null;
            return StatusCode.Cancel;
        }

        public StatusCode getUserEntity(out vdFigure figure, out gPoint point)
        {
            figure = null;
            point = null;
            return StatusCode.Cancel;
        }

        public void getUserPan() { }
    }
}
