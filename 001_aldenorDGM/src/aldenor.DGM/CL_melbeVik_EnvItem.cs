using System;
using System.IO;

namespace aldenor.DGM
{
    /// <summary>Eine benannte Datenumgebung (Verzeichnis); gleich, wenn die Namen gleich sind.</summary>
    public class CL_melbeVik_EnvItem
    {
        public string Name { get; set; }
        public string Path { get; set; }

        /// <summary>legt das Verzeichnis der Umgebung unter "Eigene Dateien\melbeVik\Name" an und weist es zu</summary>
        public void CreatePath()
        {
            Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "melbeVik", Name ?? "Default");
            Directory.CreateDirectory(Path);
        }

        public override bool Equals(object obj)
        {
            CL_melbeVik_EnvItem clItem = obj as CL_melbeVik_EnvItem;
            return clItem != null && string.Equals(Name, clItem.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).ToUpperInvariant().GetHashCode();
        }
    }
}
