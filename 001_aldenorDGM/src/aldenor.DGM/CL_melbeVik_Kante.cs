namespace aldenor.DGM
{
    /// <summary>
    /// Kante vom besitzenden Punkt zum Punkt IndexPkt2 mit bis zu zwei anliegenden Dreiecken (jede Kante steht an beiden Endpunkten).
    /// </summary>
    public class CL_melbeVik_Kante
    {
        public int IndexPkt2 { get; internal set; }
        public CL_melbeVik_TRIANG Dreieck1 { get; internal set; }
        public CL_melbeVik_TRIANG Dreieck2 { get; internal set; }

        internal CL_melbeVik_Kante(int nIndexPkt2)
        {
            IndexPkt2 = nIndexPkt2;
        }

        /// <summary>Anzahl der anliegenden Dreiecke (0..2).</summary>
        public int CountTriang
        {
            get { return (Dreieck1 != null ? 1 : 0) + (Dreieck2 != null ? 1 : 0); }
        }

        /// <summary>das andere anliegende Dreieck oder null</summary>
        internal CL_melbeVik_TRIANG Nachbar(CL_melbeVik_TRIANG clTri)
        {
            if (Dreieck1 == clTri) return Dreieck2;
            if (Dreieck2 == clTri) return Dreieck1;
            return null;
        }

        internal void AddTriang(CL_melbeVik_TRIANG clTri)
        {
            if (Dreieck1 == null) Dreieck1 = clTri;
            else if (Dreieck2 == null) Dreieck2 = clTri;
        }

        internal void RemoveTriang(CL_melbeVik_TRIANG clTri)
        {
            if (Dreieck1 == clTri) { Dreieck1 = Dreieck2; Dreieck2 = null; }
            else if (Dreieck2 == clTri) Dreieck2 = null;
        }
    }
}
