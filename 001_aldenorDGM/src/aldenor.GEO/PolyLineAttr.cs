using System.Collections.Generic;

namespace aldenor.GEO
{
    /// <summary>Polylinie aus Punkten mit Attribut.</summary>
    public class PolyLineAttr : List<aldenorPointAttr>
    {
        public bool Closed;
    }
}
