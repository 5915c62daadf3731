using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Tests.aldenorDGMVD
{
    /// <summary>
    /// Runs code that shows modal dialogs on its own STA thread; each dialog is recorded by its type name and
    /// answered by the given function (default: OK, i.e. the dialog's defaults).
    /// </summary>
    internal static class Dialoge
    {
        public static List<string> Ausfuehren(Action body, Func<Form, DialogResult> antwort = null)
        {
            var gezeigt = new List<string>();
            Exception fehler = null;
            var thread = new Thread(() =>
            {
                EventHandler idle = (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Modal || !f.Visible || f.Tag as string == "beantwortet") continue;
                        f.Tag = "beantwortet";
                        gezeigt.Add(f.GetType().Name);
                        f.DialogResult = antwort != null ? antwort(f) : DialogResult.OK;
                    }
                };
                Application.Idle += idle;
                try { body(); }
                catch (Exception e) { fehler = e; }
                finally { Application.Idle -= idle; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (fehler != null) throw new Exception("UI thread failed", fehler);
            return gezeigt;
        }

        public static T Control<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }
    }
}
