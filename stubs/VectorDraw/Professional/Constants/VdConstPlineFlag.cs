// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Professional.Constants
{
    /// <summary>Polyline flags; the code uses both name pairs for open and closed.</summary>
    public enum VdConstPlineFlag { PlFlagOPEN = 0, VdPLINE_NORMAL = 0, PlFlagCLOSE = 1, VdPLINE_CLOSED = 1 }
}
