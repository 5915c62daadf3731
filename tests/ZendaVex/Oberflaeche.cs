using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests.ZendaVex
{
    /// <summary>
    /// Runs window code on its own STA thread; every modal dialog that opens meanwhile is recorded by its
    /// type name and answered by the given function (default: OK).
    /// </summary>
    internal static class Oberflaeche
    {
        public static List<string> Ausfuehren(Action body, Action<Form> antwort = null)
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
                        if (antwort != null) antwort(f);
                        if (f.Visible) f.DialogResult = DialogResult.OK;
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

        public static T Feld<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static object Rufe(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static void Klick(object o, string handler)
        {
            Rufe(o, handler, o, EventArgs.Empty);
        }
    }
}
