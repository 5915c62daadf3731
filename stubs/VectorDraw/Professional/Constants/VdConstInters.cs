// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Professional.Constants
{
    /// <summary>Intersection modes; VdIntExtendThis extends the line the method is called on.</summary>
    public enum VdConstInters { VdIntExtendThis }
}
