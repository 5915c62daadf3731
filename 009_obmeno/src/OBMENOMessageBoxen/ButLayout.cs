namespace OBMENOMessageBoxen
{
    /// <summary>
    /// Aufbau eines Meldungsfensters: Type_1Btn zeigt den Text mit einer OK-Taste, jede_Menge
    /// zeigt viel Text in einem rollbaren Feld mit einer OK-Taste.
    /// </summary>
    public enum ButLayout
    {
        Type_1Btn,
        jede_Menge
    }
}
