namespace aldenor.Tools
{
    /// <summary>Ein-/Ausgabe-Hilfen.</summary>
    public static class CL_aldenorIO
    {
        /// <summary>Millimeter in typografische Punkte (1 pt = 1/72 Zoll).</summary>
        public static float ConvertMillimeterToPoints(double mm)
        {
            return (float)(mm * 72.0 / 25.4);
        }
    }
}
