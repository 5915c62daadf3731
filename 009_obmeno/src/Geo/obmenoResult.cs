namespace obmeno.Geo
{
    /// <summary>
    /// Ergebnis beim Laden einer KOO-Datei in die Zeichnung.
    /// </summary>
    public enum obmenoResult
    {
        Success,
        ErrorFileFormat,
        ErrorReadingFile,
        SymbolTableEmpty,
        FileNotFound,
        ErrorOpenFile,
        PointSymbolNotFound,
        ErrorInsertingPoint
    }
}
