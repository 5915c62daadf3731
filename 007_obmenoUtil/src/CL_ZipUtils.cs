/*
 * Packs a directory tree into one zip archive and unpacks an archive into a folder, with an
 * optional password for both. ZipFiles walks the tree through the recursive GenerateFileList and
 * writes one entry per file or empty directory. It updates the two static counters that
 * StatusInProzent reads, so concurrent zip runs share one progress value. UnZipFiles reads the
 * entries in sequence and skips any whose resolved path falls outside the output folder, as
 * IsWithinFolder judges.
 */
using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace obmeno.Util
{
    public class CL_ZipUtils
    {

        /// <summary>
        /// Progress counters shared by every caller; only ZipFiles assigns them, so StatusInProzent
        /// reports zip progress.
        /// </summary>
        static int FileCountInput = 0;
        static int FileCountOutput = 0;

        /// <summary>
        /// Zip-Ausgabe einer Datei oder eines Verzeichnisses(Zip-Format)
        /// </summary>
        /// <param name="inputFolderPath"></param>Zu ziehendes Verzeichnis
        /// <param name="outputPathAndFile"></param>Zieldatei
        /// <param name="password"></param>Passwort
        public static void ZipFiles(string inputFolderPath, string outputPathAndFile, string password)
        {
            ArrayList ar = GenerateFileList(inputFolderPath); //generate file list
            FileCountInput = ar.Count;
            FileCountOutput = 0;
            
            // Entry names are made relative to the parent of the input folder, so they keep the
            // folder's own name. For "C:\data\in", the parent "C:\data" has 7 characters, plus 1
            // for the separator gives 8, and "C:\data\in\a.txt" becomes "in\a.txt".
            int TrimLength = (Directory.GetParent(inputFolderPath)).ToString().Length;
            //find number of chars to remove     //from orginal file path
            if (!Directory.GetParent(inputFolderPath).ToString().EndsWith(Path.DirectorySeparatorChar.ToString()))
                TrimLength += 1; //remove '\'
            FileStream ostream;
            byte[] obuffer;
            ZipOutputStream oZipStream = new ZipOutputStream(File.Create(outputPathAndFile)); // create zip stream

            // A null or empty password leaves the archive unencrypted.
            if (password != null && password != String.Empty)
                oZipStream.Password = password;
            oZipStream.SetLevel(9); // maximum compression
            ZipEntry oZipEntry;
            foreach (string Fil in ar) // for each file, generate a zipentry
            {
                // The counter rises before the entry is written, so 100% is reached as the last
                // entry starts.
                FileCountOutput++; //Kopierten Dateien zählen -> 100%

                oZipEntry = new ZipEntry(Fil.Remove(0, TrimLength));
                oZipStream.PutNextEntry(oZipEntry);

                // Markers for empty directories, added by GenerateFileList, become entries with no
                // data.
                if (!Fil.EndsWith(@"/")) // if a file ends with '/' its a directory
                {
                    ostream = File.OpenRead(Fil);
                    obuffer = new byte[ostream.Length];
                    ostream.Read(obuffer, 0, obuffer.Length);
                    oZipStream.Write(obuffer, 0, obuffer.Length);
                    ostream.Close();
                    ostream.Dispose();
                }

                oZipEntry = null;
            }
            oZipStream.Finish();
            oZipStream.Close();
            oZipStream.Dispose();
            ar = null;
        }

        /// <summary>
        /// generates an arraylist of filenames with full path for a directory
        /// </summary>
        /// <param name="Dir"></param>Zu ziehendes Verzeichnis (vollständige Pfadangabe)
        /// <returns></returns>
        static ArrayList GenerateFileList(string Dir)
        {
            ArrayList fils = new ArrayList();

            // A folder gets an entry of its own only when it has neither files nor subfolders; any
            // content of a folder already records its path.
            bool Empty = true;
            foreach (string file in Directory.GetFiles(Dir)) // add each file in directory
            {
                fils.Add(file);
                Empty = false;
            }

            if (Empty)
            {
                if (Directory.GetDirectories(Dir).Length == 0) // if directory is completely empty, add it
                {
                    fils.Add(Dir + @"/");
                }
            }

            // Depth-first order: a folder's own files come first, then the contents of each
            // subfolder in turn.
            foreach (string dirs in Directory.GetDirectories(Dir)) // recursive
            {
                foreach (object obj in GenerateFileList(dirs))
                {
                    fils.Add(obj);
                }
            }


            return fils;
        }

        /// <summary>
        /// Die gezippte Datei wird entpackt im Ausgabeverz. abgelegt, zusätzlich die gezippte löschen
        /// </summary>
        /// <param name="zipPathAndFile"></param>Gezippte Datei
        /// <param name="outputFolder"></param>Ausgabeverzeichnis
        /// <param name="password"></param>Passwort
        /// <param name="deleteZipFile"></param>gezippte Datei löschen  [true|false]
        public static void UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile)
        {
            ZipInputStream s = new ZipInputStream(File.OpenRead(zipPathAndFile));

            if (password != null && password != String.Empty)
                s.Password = password;
            ZipEntry theEntry;

            string pathToDecompress = outputFolder;


            while ((theEntry = s.GetNextEntry()) != null)
            {
                // Zip directory entries end in "/"; the slash is trimmed after combining, and a
                // separator is added for the check so the output folder itself passes.
                if (theEntry.Name.EndsWith("/")) //if a directory
                {
                    string dirName = Path.Combine(pathToDecompress, theEntry.Name);
                    dirName = dirName.TrimEnd(@"/".ToCharArray());
                    if (!IsWithinFolder(pathToDecompress, dirName + Path.DirectorySeparatorChar)) continue;
                    if (!Directory.Exists(dirName)) Directory.CreateDirectory(dirName);
                }
                else
                {
                    string fileName = Path.GetFileName(theEntry.Name);

                    // The output folder is created again for each file entry; this is harmless
                    // because CreateDirectory accepts an existing folder.
                    if (pathToDecompress != "")
                    {
                        Directory.CreateDirectory(pathToDecompress);
                    }
                    if (fileName != String.Empty)
                    {
                        // This is a substring test, so any name containing ".ini" anywhere is
                        // skipped, not only names ending in it.
                        if (theEntry.Name.IndexOf(".ini") < 0)  //ignore .ini files
                        {
                            string fullFilePath = Path.Combine(pathToDecompress, theEntry.Name);
                            fullFilePath = fullFilePath.Replace("\\ ", "\\");
                            // Entries such as "..\x.txt" resolve outside the output folder and are
                            // skipped with no error.
                            if (!IsWithinFolder(pathToDecompress, fullFilePath)) continue;
                            string fullDirPath = Path.GetDirectoryName(fullFilePath);
                            if (!Directory.Exists(fullDirPath)) Directory.CreateDirectory(fullDirPath);
                            FileStream streamWriter = File.Create(fullFilePath);
                            int size = 2048;
                            byte[] data = new byte[2048];
                            // Copies the current entry in 2048-byte chunks; a Read result of 0
                            // marks the end of the entry, not of the archive.
                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            streamWriter.Close();
                            streamWriter.Dispose();
                        }
                    }
                }  // else
            }  // while
            s.Close();
            s.Dispose();
            theEntry = null;
            // Deletion happens only after the input stream is closed, so the file is no longer
            // held open.
            if (deleteZipFile) File.Delete(zipPathAndFile);
        }

        private static bool IsWithinFolder(string baseFolder, string path)
        {
            // The appended separator stops "C:\out" from matching "C:\outer\x"; GetFullPath
            // resolves ".." segments before the case-insensitive prefix test.
            string root = Path.GetFullPath(baseFolder + Path.DirectorySeparatorChar);
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tatsächlichen Entpackungszustand in Prozent
        /// </summary>
        public static double StatusInProzent
        {
            get
            {
                double erg = 0;
                // Gives 0 before any zip run; with 4 files and 3 entries started it gives 75.
                if (FileCountInput > 0) erg = ((double)FileCountOutput / (double)FileCountInput) * (double)100;
                return erg;
            }
        }
    }
}
