using aldenor.GEO.aldenorTools;

namespace aldenor.GEO
{
    /// <summary>Polylinie mit Darstellungsattributen (Layer, Breite, Farbe).</summary>
    public class PolyLine3D_X : PolyLine3D
    {
        public string Layer;
        public double Width;
        public CL_aldenorColor aldenorColor = new CL_aldenorColor();

        public PolyLine3D_X()
        {
        }

        /// <summary>Kopiert die Punkte (neue Objekte) und Closed.</summary>
        public PolyLine3D_X(PolyLine3D p) : base(p)
        {
        }
    }
}
