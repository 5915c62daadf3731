using System;
using System.Windows.Forms;

namespace ZendaVex
{
    static class Program
    {
        /// <summary>
        /// Einstiegspunkt der Anwendung: öffnet das Hauptfenster
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FRM_Main());
        }
    }
}
