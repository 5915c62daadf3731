// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Professional.vdObjects
{
    /// <summary>An object of a document that can be erased: Deleted marks it until vdDocument.ClearEraseItems removes it.</summary>
    public class vdPrimary : vdObject
    {
        public bool Deleted { get; set; }
    }
}
