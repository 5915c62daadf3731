namespace aldenor.DGM
{
    /// <summary>Rückruf für Meldungen an die Oberfläche (Eingabezeile).</summary>
    public delegate void melbeVik_App_Msg_Delegate(string csMsg);
}
