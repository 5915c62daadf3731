namespace aldenor.DGM
{
    /// <summary>Art eines DGM-Polygons: Bruchkante, Innenrand (Anschnittsrand) oder der äußere Rand.</summary>
    public enum E_melbeVik_Poly
    {
        BRUCHKANTE = 0,
        IANSCHNITTSRAND = 1,
        AUSSENRAND = 2
    }
}
