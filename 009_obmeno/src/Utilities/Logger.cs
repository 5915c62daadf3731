/*
 * Writes timestamped lines to one log file per process start, kept in a folder named after the
 * entry assembly and the current calendar week. The static constructor creates that week folder,
 * deletes older week folders and opens the shared writer. writeToLogFile then appends under a lock
 * and reopens the writer after logClose or logSave have closed it.
 */
using System;
using System.IO;
using System.Globalization;

namespace obmeno.Utilities
{
    public static class Logger
    {
        /// <summary>
        /// Shared by every write; opened in the static constructor, closed by logClose and logSave,
        /// and reopened by writeToLogFile.
        /// </summary>
        private static StreamWriter sw;
        /// <summary>
        /// Only detailLoggingStart raises it, so a stop marker repeats the number of the latest
        /// start.
        /// </summary>
        private static Int32 logSection = 0;
        private static readonly Object m_syncObject = new Object();
        private static string fileNameLogFile = string.Empty;

        static Logger()
        {
            string exeName =  System.Reflection.Assembly.GetEntryAssembly().GetName().Name;

            CultureInfo ci = new CultureInfo("de-DE", false);
            // Week numbers come from the de-DE calendar with weeks starting on Monday; the folder
            // name is the number without leading zeros.
            string week = ci.Calendar.GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstDay, DayOfWeek.Monday).ToString();
            string datestr = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss");
            string logFolder = Path.Combine(@"C:\obmeno-pilot-data", exeName, "Log", week);


            int KW = ci.Calendar.GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            // Keeps the current week and the three before it. Near the new year the cutoff wraps
            // into the previous year's week numbers, and only folders between the current week
            // and that cutoff are removed.
            int KW_old = KW - 3;
            bool wrapped = false;
            if (KW_old < 1)
            {
                // Trace: week 2 gives a cutoff of -1, which becomes 52. The wrapped test then
                // removes folders 3 to 52 and keeps 1, 2 and 53.
                KW_old = 53 + KW_old;
                wrapped = true;
            }
            
            //Log Ordner anlegen 
            if (!Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }

            string[] directory = System.IO.Directory.GetDirectories(Path.Combine(@"C:\obmeno-pilot-data", exeName, "Log"));
            for (int i = 0; i < directory.Length; i++)
            {
                string dir = directory[i];
                try
                {
                    // The folder name after the last backslash; a name that is not a number parses
                    // as 0.
                    string s = dir.Substring(dir.LastIndexOf(@"\") + 1);
                    int e = -1;
                    int.TryParse(s, out e);

                    // alte Datein löschen
                    if (wrapped ? (e > KW && e <= KW_old) : e <= KW_old)
                    {
                        // The path is rebuilt from the parsed number, so the delete targets the
                        // folder whose name prints as that number, such as "7" rather than "07".
                        string delFile = Path.Combine(@"C:\obmeno-pilot-data", exeName, "Log", e.ToString());
                        if (Directory.Exists(delFile))
                            Directory.Delete(delFile, true);
                    }
                    
                }
                catch 
                { 	
                }
                
            }

            if (!Directory.Exists(logFolder))
                Directory.CreateDirectory(logFolder);

            //Log anlegen
            fileNameLogFile = Path.Combine(logFolder, datestr);
            // The timestamp contains no dot, so ChangeExtension only appends ".log".
            fileNameLogFile = Path.ChangeExtension(fileNameLogFile, ".log");
            sw = new StreamWriter(fileNameLogFile);
        }

        public static void detailLoggingStart()
        {
            logSection++;
            writeToLogFile("\n *** (" + logSection + ") Detail logging started ***\n");
        }

        public static void detailLoggingStop()
        {
            writeToLogFile("\n *** (" + logSection + ") Detail logging stopped ***\n");
        }

        public static void writeToLogFile(String logMessage)
        {
            // A closed StreamWriter has a null BaseStream, so a write after logClose or logSave
            // opens a new writer on the same file name.
            if (sw.BaseStream == null)
            {
                sw = new StreamWriter(fileNameLogFile);            
            }
            try
            {
                // The lock keeps concurrent writers from interleaving. Each entry is followed by
                // an empty line and flushed at once, so it is on disk even if the process ends
                // abruptly.
                System.Threading.Monitor.Enter(m_syncObject);
                string logStr = string.Format("{0:dd.MM.yyyy hh:mm:ss.fff}: {1}", DateTime.Now, logMessage);
                sw.WriteLine(logStr);
                sw.WriteLine();
                sw.Flush();

            }
            finally
            {
                System.Threading.Monitor.Exit(m_syncObject);
            }
        }

        public static void logClose()
        {
            sw.Close();
        }
        public static void logSave()
        {
            try
            {
                sw.Close();
            }
            catch 
            {
            }
            // Appends "_" and a timestamp after the extension, turning "x.log" into
            // "x.log_<timestamp>"; the writer stays closed until the next write reopens it.
            string newfileName = string.Format("{0}_{1:yyyy_MMM_dd_HHmmss}", fileNameLogFile, DateTime.Now);
            File.Copy(fileNameLogFile, newfileName);
        }

    }
}
