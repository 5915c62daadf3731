using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Checksums;
using ICSharpCode.SharpZipLib.Zip;

namespace obmeno.Utilities
{
    public class CL_ZipUtils      
    {
        #region ZipToLocation

        /// <summary>
        /// Method with Options to zip a Folder with password.
        /// </summary>
        /// <param name="inputFolderPath">The outputed Folder of the File</param>
        /// <param name="outputPathAndFile">The Path where the file goes in</param>
        /// <param name="password">The password for the zip. Can be null.</param>
        //based on: http://icsharpcode.net/OpenSource/SharpZipLib/ Wiki AND ALSO:  SharpZipLib / Example01.cs
        public static void ZipFiles(string inputFolderPath, string outputPathAndFile, string password )
        {
            // The list holds full file paths plus a trailing-"/" entry for each directory that has
            // no files and no subdirectories.
            ArrayList ar = GenerateFileList(inputFolderPath); // generate file list
            // Example: for C:\data\proj the parent "C:\data" is 7 chars, plus 1 for the separator
            // gives 8. "C:\data\proj\a.txt" then becomes entry "proj\a.txt", so the folder name
            // itself is the archive root.
            int TrimLength = (Directory.GetParent(inputFolderPath)).ToString().Length; // find number of chars to remove  from orginal file path
            if (!Directory.GetParent(inputFolderPath).ToString().EndsWith(Path.DirectorySeparatorChar.ToString()))
                TrimLength += 1; //remove '\'
            FileStream ostream;
            byte[] obuffer;


            // A null or empty password produces an unencrypted archive.
            ZipOutputStream  OutputStream = new ZipOutputStream(File.Create(outputPathAndFile)); //create zip stream
            if (password != null && password != String.Empty)
                OutputStream.Password = password;

            OutputStream.SetLevel(9); // maximum compression
            ZipEntry ZipEntry;
            foreach (string Fil in ar) // for each file, generate a zipentry
            {
                ZipEntry = new ZipEntry(Fil.Remove(0, TrimLength));
                OutputStream.PutNextEntry(ZipEntry);

                // Directory markers get an entry but no data.
                if (!Fil.EndsWith(@"/")) // if a file ends with '/' its a directory
                {
                    ostream = File.OpenRead(Fil);
                    // Each file is read whole into memory, so the largest file bounds memory use.
                    obuffer = new byte[ostream.Length];
                    ostream.Read(obuffer, 0, obuffer.Length);
                    OutputStream.Write(obuffer, 0, obuffer.Length);
                    ostream.Close();
                    ostream.Dispose();
                }
                ZipEntry = null;
            }
            // Finish writes the central directory. Without it the archive is unreadable.
            OutputStream.Finish();
            OutputStream.Close();
            OutputStream.Dispose();

            ar = null;
        }

        /// <summary>
        /// Generate a list of files
        /// </summary>
        /// <param name="Dir">A root directory</param>
        /// <returns></returns>
        /// //based on: http://icsharpcode.net/OpenSource/SharpZipLib/ Wiki AND ALSO:  SharpZipLib / Example01.cs
        static ArrayList GenerateFileList(string Dir) 
        {
            ArrayList fils = new ArrayList();
            bool Empty = true;
            foreach (string file in Directory.GetFiles(Dir)) // add all files
            {
                fils.Add(file);
                Empty = false;
            }

            if (Empty)//if there are no files
            {
                if (Directory.GetDirectories(Dir).Length == 0) //and no other direcotries?
                {
                    fils.Add(Dir + @"/"); // add empty directory
                }
            }

            foreach (string dirs in Directory.GetDirectories(Dir)) //and also do the same as above for each subdirectory
            {
                foreach (object obj in GenerateFileList(dirs))
                {
                    fils.Add(obj);
                }
            }
            return fils;
        }

        #endregion

        #region ZipToLocation

        /// <summary>
        /// Method with Options to unzip a Folder with password.
        /// </summary>
        /// <param name="zipPathAndFile">The location of the Zip File</param>
        /// <param name="outputFolder">The Path where the zip will be unpacked</param>
        /// <param name="password">The password for the zip. Can be null.</param>
        /// <param name="deleteZipFile">If the Zip File, inculding the Path should be deleted afterwards</param>
        /// //based on: http://icsharpcode.net/OpenSource/SharpZipLib/ Wiki AND ALSO:  SharpZipLib / Example01.cs
        public static void UnZipFiles(string zipPathAndFile, string outputFolder, string password, bool deleteZipFile)
        {
            // Reads entries in stream order. The password must match the one used when zipping.
            ZipInputStream ZipInputStream = new ZipInputStream(File.OpenRead(zipPathAndFile));

            if (password != null && password != String.Empty)
                ZipInputStream.Password = password;


            ZipEntry ZipEntry;
            String folder = String.Empty;
            string fileName;
            string targetDir;
            string outPath = outputFolder;

            while ((ZipEntry = ZipInputStream.GetNextEntry()) != null) // For each file in zipfile
            {
                if (ZipEntry.Name.EndsWith(@"/")) // if a zipEntry represents a directory
                {
                    folder = outPath + "\\" + ZipEntry.Name;
                    folder = folder.TrimEnd('/');
                    // Directory entries whose resolved path falls outside outPath are skipped
                    // rather than created.
                    if (!IsInsideFolder(outPath, folder))
                        continue;
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                    continue;                     // continue while
                }

                fileName = Path.GetFileName(ZipEntry.Name); // fetch filename

                if (outPath != "") 
                {
                    Directory.CreateDirectory(outPath); // create base directory
                }

                // Entries without a file name are skipped, and so is any entry whose path contains
                // ".ini" anywhere.
                if (fileName != String.Empty && ZipEntry.Name.IndexOf(".ini") < 0) // if its a directory, then skip it
                {

                    String filePath = outPath + "\\" + ZipEntry.Name; // try to create the directory | by default = @strOutFolder
                    // Removes a space that directly follows a separator, so " sub\x" becomes
                    // "sub\x" under outPath.
                    filePath = filePath.Replace("\\ ", "\\");
                    // Skips any file whose full path would land outside outPath, for example a
                    // name containing "..\".
                    if (!IsInsideFolder(outPath, filePath))
                        continue;
                    targetDir = Path.GetDirectoryName(filePath);
                    if (!Directory.Exists(targetDir))
                        Directory.CreateDirectory(targetDir);

                    FileStream OutputStream = File.Create(filePath); // Create output file 
                    // Copies in 2048-byte blocks until Read returns 0 at the end of the entry.
                    int Size = 2048;
                    byte[] dataBlock = new byte[2048];

                    while (true) // cache each file
                    {
                        Size = ZipInputStream.Read(dataBlock, 0, dataBlock.Length);

                        if (Size > 0)
                        {
                            OutputStream.Write(dataBlock, 0, Size);
                        }
                        else
                            break;
                    }
                    OutputStream.Close();
                    OutputStream.Dispose();
                }
            }
            ZipInputStream.Close();
            ZipInputStream.Dispose();
            ZipEntry = null;
            // The zip is deleted only after its stream is closed, because Windows refuses to
            // delete an open file.
            if (deleteZipFile)
                File.Delete(zipPathAndFile);
        }

        /// <summary>
        /// Appending the separator to the base keeps "C:\out2\x" from counting as inside "C:\out".
        /// The comparison is case-insensitive, as Windows paths are.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string candidatePath)
        {
            string fullBase = Path.GetFullPath(baseFolder + "\\");
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                fullBase += Path.DirectorySeparatorChar;
            string fullCandidate = Path.GetFullPath(candidatePath);
            return fullCandidate.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
