namespace obmeno.Geo
{
    /// <summary>
    /// Trennzeichen einer Punktdatei (Komma, Leerzeichen, Semikolon, Tabulator).
    /// </summary>
    public enum eSeparatorChar
    {
        Komma,
        Leerzeichen,
        Semikolon,
        Tabulator
    }
}
