using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace obmeno.Utilities
{
    public class LaunchMe
    {
        // Win32 API <
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern int SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        private static extern int IsIconic(IntPtr hwnd);

        [DllImport("user32.dll", EntryPoint = "OpenIcon")]
        private static extern int OpenIcon(IntPtr hwnd);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);
        // Win32 API>

        public static bool CanRun()
        {
            int iRet = 0;
            Process[] running = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);

            if (running.Length > 1)
            {
                foreach (Process pc in running)
                {
                    if (pc.Id != Process.GetCurrentProcess().Id)
                    {
                        IntPtr hwnd = pc.MainWindowHandle;

                        if (IsIconic(hwnd) != 0)
                        {
                            iRet = OpenIcon(hwnd);
                            if (iRet == 0)   // 0: failed to bring the GUI from Icon to Restore
                            {
#if DEBUG
                                Debug.WriteLine("Error restoring Window from icon");
#endif
                            }
                        }

                        ShowWindow(hwnd, 1);
                        iRet = SetForegroundWindow(hwnd);
                        if (iRet == 0)   // 0: failed to Bring the GUI to front
                        {
#if DEBUG
                            Debug.WriteLine("Error bringing Window to front");
#endif
                        }
                    }
                }
                return false;
            }

            return true;
        }
    }
}
