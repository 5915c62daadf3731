// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Actions
{
    /// <summary>Result of an interactive action.</summary>
    public enum StatusCode { Success, Error, Cancel }
}
