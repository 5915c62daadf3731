/*
 * Writes timestamped log lines to a per-week folder named after the entry assembly, using one
 * shared StreamWriter. The static constructor builds the file name, deletes the folder from three
 * weeks earlier and opens the file. General messages are dropped once LogOnlyMeasurements has been
 * called, while measurement lines are still written, timed either by clock or by stopwatch.
 * logSave and logClose close the writer; the next write sees a null BaseStream and opens a writer
 * on the current file name.
 */
using System;
using System.IO;
using System.Globalization;
using System.Diagnostics;

namespace obmeno.Util
{
    /// <summary>
    /// Static logger writing to C:\obmeno-pilot-data\&lt;entry assembly&gt;\Log\&lt;ISO-style
    /// week&gt;\&lt;timestamp&gt;.log; all writes go through a single StreamWriter.
    /// </summary>
    public static  class Logger
    {
        static StreamWriter sw;

        /// <summary>
        /// Counter that numbers detail sections; only detailLoggingStart increments it, so the stop
        /// message reuses the last start's number.
        /// </summary>
        static int logSection = 0;

        private static readonly object m_syncObject = new object();
        static string fileNameLogFile = string.Empty;

        static CultureInfo clDE = new CultureInfo("de-DE", false);


        /// <summary>
        /// Set as a side effect of UpdateFileName, which the static constructor must call before
        /// building the deletion path.
        /// </summary>
        static string csAssemblyName = string.Empty;

        static bool logOnlyMeasurements = false;

        static bool useStopWatch = false;

        static  CultureInfo cultInfo = CultureInfo.InvariantCulture;

        static  Stopwatch stopwatch = null;

        static Logger()
        {
            fileNameLogFile = UpdateFileName();

            // The de-DE calendar with FirstFourDayWeek and Monday gives ISO-like week numbers,
            // matching the folder names made by UpdateFileName.
            int week = clDE.Calendar.GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
            // delete folder from 3 weeks ago 
            week = week - 3;
            // Wraps into the previous year, so week 2 becomes -1, and then 53 - 1 = 52.
            if (week < 1)
            {
                week = 53 - Math.Abs(week);
            }


            var path = Path.Combine(@"C:\obmeno-pilot-data", csAssemblyName, "Log", week.ToString());

            if (Directory.Exists(path)) 
                Directory.Delete(path, true);


            if (!Directory.Exists(Path.GetDirectoryName(fileNameLogFile)))
                Directory.CreateDirectory(Path.GetDirectoryName(fileNameLogFile));

            string csFile = Path.Combine(fileNameLogFile);
            // The timestamp name contains no dot, so this simply appends ".log".
            csFile = Path.ChangeExtension(csFile, ".log");
            sw = new StreamWriter(csFile);

            fileNameLogFile = csFile;

        }

        /// <summary>
        /// Restricts logging to measurements
        /// </summary>
        public static void LogOnlyMeasurements(bool pcTime) 
        { 
            // No member resets this flag, so measurement-only mode lasts for the rest of the
            // process.
            logOnlyMeasurements = true;

            if(pcTime)
            {
                useStopWatch  = true;
                if (stopwatch == null) 
                    stopwatch = new Stopwatch(); 
            }
        }

        public static bool MeasurementOnly() { return logOnlyMeasurements; }

        public static void detailLoggingStart()
        {
            logSection++;
            string msg = "\n *** (" + logSection + ") Detail logging started ***\n";

            // Start resumes an existing stopwatch without resetting it, so elapsed time adds up
            // across sections.
            if (useStopWatch)
                stopwatch.Start();

            if (logOnlyMeasurements)
                writeMeasurementToLogFile(msg);
            else
                writeToLogFile(msg);
        }

        public static void detailLoggingStop()
        {
            string msg = "\n *** (" + logSection + ") Detail logging stopped ***\n";
            if (logOnlyMeasurements)
                writeMeasurementToLogFile(msg);
            else
                writeToLogFile(msg);

            if (useStopWatch)
                stopwatch.Stop();
        }

        public static void writeToLogFile(string logMessage)
        {

            // In measurement-only mode, general messages are dropped before the file or the lock
            // is touched.
            if (logOnlyMeasurements) return;

            if (sw.BaseStream == null)
            {
                sw = new StreamWriter(fileNameLogFile);
            }


            var lockTaken = false;

            try
            {

                System.Threading.Monitor.Enter(m_syncObject, ref lockTaken);


                // Each entry is followed by a blank line, so entries appear in the file as
                // separate blocks.
                string info = string.Format("{0}: {1}", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff"), logMessage);


                sw.WriteLine(info);
                sw.WriteLine();

                // Flushing after every write keeps the file current if the process ends without
                // logClose.
                sw.Flush();
            }
            finally
            {
                // Ensure that the lock is released.
                if (lockTaken)
                    System.Threading.Monitor.Exit(m_syncObject);

            }

        }// method writeToLogFile


        public static void writeMeasurementToLogFile(string logMessage)
        {

            if (sw.BaseStream == null)
            {
                sw = new StreamWriter(fileNameLogFile);
            }


            var lockTaken = false;

            try
            {

                System.Threading.Monitor.Enter(m_syncObject, ref lockTaken);


                string info;
                if (useStopWatch)
                     info = string.Format("{0, 12}; {1}", stopwatch.ElapsedMilliseconds, logMessage);
                else
                     info = string.Format("{0}; {1}", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff"), logMessage);


                sw.WriteLine(info);
                
                sw.Flush();
            }
            finally
            {
                // Ensure that the lock is released.
                if (lockTaken)
                    System.Threading.Monitor.Exit(m_syncObject);

            }

        }// method writeMeasurementToLogFile

        public static void logClose()
        {
            sw.Close();
        }

        public static void logSave()
        {
            try
            {
                // Exceptions from closing are swallowed so that the new file name is still
                // computed.
                sw.Close();
            }
            catch (Exception)
            {
            }

            // The new file name is computed and stored, so the next write opens a new log file.
            fileNameLogFile = Path.ChangeExtension(UpdateFileName(), ".log");
            // The week may have changed since start-up, so the folder for the new name is created
            // here.
            Directory.CreateDirectory(Path.GetDirectoryName(fileNameLogFile));
        }

        static private string UpdateFileName()
        {
            // Caches the assembly name in the static field as well as using it for the returned
            // path.
            csAssemblyName = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;

            CultureInfo clDE = new CultureInfo("de-DE", false);
      
            string csSubdir = clDE.Calendar.GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday).ToString();

            string csFileName = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss");

            // Returns a path with no extension; callers add ".log".
            string csDirectory = Path.Combine(@"C:\obmeno-pilot-data", csAssemblyName, "Log", csSubdir);

            string csFileLogger = Path.Combine(csDirectory, csFileName);

            return csFileLogger;
        }
    }
}
