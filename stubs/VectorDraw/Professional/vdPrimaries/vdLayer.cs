// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Professional.vdPrimaries
{
    /// <summary>A layer of a document's layer table.</summary>
    public class vdLayer
    {
        internal vdLayer(string name) { Name = name; }

        public string Name { get; set; }
        public bool Lock { get; set; }
        public bool Frozen { get; set; }
    }
}
