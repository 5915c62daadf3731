using System.Collections.Generic;

namespace aldenor.DGM
{
    /// <summary>
    /// Bruchkante oder Rand als Folge von Punktindizes (in die Punktliste des DGM).
    /// Geschlossene Polygone wiederholen den ersten Punkt am Ende.
    /// </summary>
    public class CL_melbeVik_POLYGON : List<int>
    {
        public E_melbeVik_Poly PolyType { get; set; }

        public CL_melbeVik_POLYGON(E_melbeVik_Poly eType)
        {
            PolyType = eType;
        }

        /// <summary>true, wenn der letzte Punkt gleich dem ersten ist.</summary>
        public bool Closed
        {
            get { return Count > 2 && this[0] == this[Count - 1]; }
        }
    }
}
