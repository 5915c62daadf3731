using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace obmeno.Util
{
    /// <summary>
    /// If someone tries to start the application a second time 
    ///  then this class searches for the alread running instance 
    /// and brings it to the front.
    /// </summary>
    public class LaunchMe
    {
        [DllImport("user32.dll")]
        private static extern int SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern int IsIconic(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern int OpenIcon(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);


        /// <summary>
        /// Returns true only if no other process runs under the same process name; otherwise it
        /// brings the other instance's main window forward and returns false.
        /// </summary>
        public static bool CanRun()
        {
            int iRetVal = 0;

            // find it's self
            Process[] processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);

            // we found it's self, so look for *another* instance.
            if (processes.Length > 1)
            {
                // enumerate processes searching for a match
                foreach (Process p in processes)
                {
                    
                    // Logged for every matching process, including the current one.
                    Logger.writeToLogFile("Can Run: current process: " + Process.GetCurrentProcess().ProcessName + "; Id: " + Process.GetCurrentProcess().Id + ";  p.Id: " + p.Id);

                    // is this a different process and not part of (or running within) our own process
                    if (p.Id != Process.GetCurrentProcess().Id)
                    {
                        // get the window handle
                        IntPtr hWnd = p.MainWindowHandle;

                        // is the window minimized to tray or set to run hidden
                        if ((IsIconic(hWnd)) != 0)
                        {
                            // A window with no main handle (a zero IntPtr) makes these calls fail,
                            // and the failure is only traced to the debug output.
                            iRetVal = OpenIcon(hWnd);

                            if (iRetVal == 0) // may be set to "Run: Hidden" so do difference action to bring it to the top.
                                System.Diagnostics.Debug.WriteLine("Error restoring Window from icon");
                        }

                        // either way, bring it to the front and set it to active.
                        ShowWindow(hWnd, 1);

                        iRetVal = SetForegroundWindow(hWnd);

                        if (iRetVal == 0)
                            System.Diagnostics.Debug.WriteLine("Error bringing Window to front");

                    }
                } // other process
                Logger.writeToLogFile("Can Run: return false ");
                // The result is false whenever a second same-named process exists, even if none of
                // its windows could be activated.
                return false;
            }
            else
            {
                // found it's self processin list, but no other instances
                // of this application were running.
                Logger.writeToLogFile("Can Run: return true ");
                return true;
            } 
        } // private static bool CanRun() 
    } // class
}
