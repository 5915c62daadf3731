namespace obmeno.Geo
{
    /// <summary>
    /// Spaltenlayout einer Punktdatei: code;X;Y;Z (koo_short), dazu der Layer (koo_long) oder
    /// PointNr;X;Y;Z;Layer;Code;Beschreibung (PaL).
    /// </summary>
    public enum ePointDescription
    {
        koo_short,
        koo_long,
        PaL
    }
}
