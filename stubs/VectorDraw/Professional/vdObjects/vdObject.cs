// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Professional.vdObjects
{
    /// <summary>Base of every drawing object.</summary>
    public class vdObject
    {
    }
}
