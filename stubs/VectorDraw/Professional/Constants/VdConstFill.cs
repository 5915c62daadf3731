// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Professional.Constants
{
    public enum VdConstFill { VdFillModeAlternate, VdFillModeSolid, VdFillModeHatch }
}
