namespace obmeno.Geo
{
    /// <summary>
    /// Modus, der beim Einlesen einer Punktdatei übergeben wird. Der Leser wertet ihn (noch)
    /// nicht aus, darum hat er keine Werte; Aufrufer übergeben default(eDateMode).
    /// </summary>
    public enum eDateMode
    {
    }
}
