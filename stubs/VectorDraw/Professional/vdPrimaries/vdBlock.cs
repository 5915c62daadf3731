// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;

namespace VectorDraw.Professional.vdPrimaries
{
    /// <summary>A named block definition: the figures an insert places (in block coordinates).</summary>
    public class vdBlock : vdPrimary
    {
        internal vdBlock(vdDocument doc, string name)
        {
            Name = name;
            Entities = new vdEntities(doc);
        }

        public string Name { get; set; }
        public vdEntities Entities { get; private set; }

        public void Update() { }
    }
}
