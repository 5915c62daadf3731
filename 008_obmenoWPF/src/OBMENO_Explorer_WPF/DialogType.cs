namespace OBMENO_Explorer_WPF
{
    /// <summary>
    /// Art des Dateidialogs: Laden oder Speichern
    /// </summary>
    public enum DialogType
    {
        Load,
        Save
    }
}
