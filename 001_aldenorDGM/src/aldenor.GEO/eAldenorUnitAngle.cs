namespace aldenor.GEO
{
    /// <summary>
    /// Winkeleinheit. Die Aufrufer schreiben die Einheiten unterschiedlich; alle Schreibweisen
    /// einer Einheit haben denselben Wert ("Grad" = Altgrad).
    /// </summary>
    public enum eAldenorUnitAngle
    {
        DEG = 0,
        DEGREE = 0,
        Degree = 0,
        Grad = 0,
        eAldenorUnitAngle_DEG = 0,
        eUnitAngleDegree = 0,
        RAD = 1,
        RADIAN = 1,
        Rad = 1,
        Radian = 1,
        eUnitRad = 1,
        GON = 2,
        eUnitGon = 2
    }
}
