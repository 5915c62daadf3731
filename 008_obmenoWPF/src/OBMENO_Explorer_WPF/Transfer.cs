using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace OBMENO_Explorer_WPF
{
    /// <summary>
    /// Datei-Dialog zum Laden oder Speichern (WPF-Fenster); nach ShowDialog() == true liegt die gewählte
    /// Datei in FileComplete, FilePath, FileName und FileExtension
    /// </summary>
    public class Transfer : Window
    {
        public DialogType LoadSave { get; set; }
        public string InitialDirectory { get; set; }
        /// <summary>
        /// Filter im Format "Beschreibung|*.a; *.b|…"
        /// </summary>
        public string Filter { get; set; }
        public string DefaultExt { get; set; }
        public string FileName { get; set; }
        public bool OverwritePrompt { get; set; }
        public bool AddExtension { get; set; }

        /// <summary>
        /// Vollständiger Pfad der gewählten Datei
        /// </summary>
        public string FileComplete { get; private set; }
        /// <summary>
        /// Verzeichnis der gewählten Datei
        /// </summary>
        public string FilePath { get; private set; }
        /// <summary>
        /// Erweiterung der gewählten Datei mit Punkt, z.B. ".dg1"
        /// </summary>
        public string FileExtension { get; private set; }

        public Transfer()
        {
            FileName = string.Empty;
            FileComplete = string.Empty;
            FilePath = string.Empty;
            FileExtension = string.Empty;
        }

        /// <summary>
        /// Zeigt den Dialog zum Laden oder Speichern; true, wenn eine Datei gewählt wurde
        /// </summary>
        public new bool? ShowDialog()
        {
            FileDialog dlg;
            if (LoadSave == DialogType.Save)
                dlg = new SaveFileDialog { OverwritePrompt = OverwritePrompt };
            else
                dlg = new OpenFileDialog { CheckFileExists = true };

            dlg.Title = Title;
            dlg.Filter = Filter;
            dlg.DefaultExt = DefaultExt;
            dlg.AddExtension = AddExtension;
            dlg.FileName = FileName;
            // Ein nicht vorhandenes Startverzeichnis wird durch "Eigene Dokumente" ersetzt.
            dlg.InitialDirectory = !string.IsNullOrEmpty(InitialDirectory) && Directory.Exists(InitialDirectory)
                ? InitialDirectory : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            bool? bRetVal = dlg.ShowDialog();
            if (bRetVal == true)
            {
                FileComplete = dlg.FileName;
                FilePath = Path.GetDirectoryName(dlg.FileName);
                FileName = Path.GetFileName(dlg.FileName);
                FileExtension = Path.GetExtension(dlg.FileName);
            }

            return bRetVal;
        }
    }
}
