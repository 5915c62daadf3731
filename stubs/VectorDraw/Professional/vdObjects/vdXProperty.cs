// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Professional.vdObjects
{
    /// <summary>One extended property of a figure: a name and a value.</summary>
    public class vdXProperty
    {
        public string Name { get; set; }
        public object PropValue { get; set; }
    }
}
