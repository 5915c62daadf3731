namespace OBMENOMessageBoxen
{
    /// <summary>
    /// Titel der OBMENO-Meldungsfenster.
    /// </summary>
    public enum MsgTitle
    {
        OBMENOInfo,
        SerialDialogs
    }
}
