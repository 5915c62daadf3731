using System;
using System.Collections.Generic;
using System.IO;

namespace talreLia
{
	/// <summary>
	/// Schreibt Fehlermeldungen mit in die Datei Obmeno_Error.Txt.
	/// </summary>
	public class Cl_Trace
	{
    /// <summary>
		/// Standardname für die Error-File.
		/// </summary>
		public static string FILENAME = "Obmeno_Error.txt";
    private static readonly string BACKUP_FILENAME = "Temp\\Obmeno_Error_Backup.txt";
    private static string path = string.Empty;
    private static readonly long MAX_FILE_SIZE = 1048576;  // = 1024 Kbytes = 1 MB
    private static string UseThisDrive = string.Empty;

    /// <summary>
		/// schreibt ein Text in den Errorfile mit einem Time-Tag.
		/// </summary>
		/// <param name="msg">der einzutragende Text.</param>
		public static void Trace(string msg)
		{
      string csDrive;

      // List all drives installed in the system
      List<string> lstDrives = new List<string>(Directory.GetLogicalDrives());

      // The drive is chosen on the first call only. After a write, UseThisDrive keeps it,
      // including a switch to C:\ made by the fallback below.
      if (string.IsNullOrEmpty(UseThisDrive))
      {
        // Wenn das Laufwerk D:\ existiert, wird sie verwendet.
        if (lstDrives.Contains(@"D:\")) csDrive = @"D:\";
        else csDrive = @"C:\";
      }
      else csDrive = UseThisDrive;


      // Bestimmen des Zielpfads für die Fehlerdatei
      path = csDrive + @"Temp\" + FILENAME;


      // Erstellen des Temp-Ordners, falls er nicht existiert.
      if (!Directory.Exists(csDrive + "Temp"))
      {
        try
        {
          Directory.CreateDirectory(csDrive + "Temp");
        }
        catch
        {
          // Kann nicht im Root von D:\ geschrieben werden, 
          if (csDrive == @"D:\")
          {
            // schreibe demzufolge ins C:\-Verzeichnis
            if (!Directory.Exists(@"C:\Temp")) Directory.CreateDirectory(@"C:\Temp");
            path = @"C:\Temp\" + FILENAME;
            // Switching csDrive keeps the backup on the same drive as the log and makes later
            // calls go to C:\ directly.
            csDrive = @"C:\"; // Umzug, um sich Nachverarbeitungsaufwand im Falle des Wegsichern zu ersparen
          }
        }
      }


      // Prüfung, ob die Fehlerdatei eine Maximalgröße überschreitet
      if (File.Exists(path))
      {
        // A log over 1 MB becomes the backup, replacing any older backup, so at most two files
        // exist. The write below then starts a new log.
        FileInfo fileInfo = new FileInfo(path);

        // Prüfen der Dateigröße
        if (fileInfo.Length > MAX_FILE_SIZE)
        {
          // Wenn die Backup-Datei existiert, löschen wir diese vorher
          if (File.Exists(csDrive + BACKUP_FILENAME)) File.Delete(csDrive + BACKUP_FILENAME);

          // Originaldatei wegsichern
          File.Move(path, csDrive + BACKUP_FILENAME);
        }
      }


      using (StreamWriter sw = new StreamWriter(path, true))
      {
        sw.Write(DateTime.Now + "\r\n" + msg + "\r\n\r\n");
      }

      // setze für den nächsten Zugriff das aktuelle ermittelte Laufwerk
      UseThisDrive = csDrive;
    }
  }
}
