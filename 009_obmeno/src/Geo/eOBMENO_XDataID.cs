namespace obmeno.Geo
{
    /// <summary>
    /// Kennung der OBMENO-Objekte in den XData einer Figur (als int gespeichert). Die Werte
    /// stehen in gespeicherten Zeichnungen und dürfen sich nicht ändern.
    /// </summary>
    public enum eOBMENO_XDataID
    {
        Unkown = 0,
        Point = 1,
        Line = 2,
        LineCalculated = 3,
        DGM = 4,
        ReferencePoint = 5,
        StakeOutPoint = 6,
        eBreakline = 7,
        eBuildingWall = 8,
        eOtherLine = 9
    }
}
