/*
 * Reflection helpers that read a named field or call a named method on any object, public or not,
 * so tests can drive private controls and handlers.
 */
using System;
using System.Reflection;

namespace Tests.ZendaVex
{
    /// <summary>
    /// Reaches the main window's private controls and handlers, as a click would.
    /// </summary>
    internal static class Oberflaeche
    {
        public static T Feld<T>(object o, string name)
        {
            // Instance fields only. An unknown name makes GetField return null, which then ends in
            // a NullReferenceException.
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
                // Rethrows the handler's own exception instead of the reflection wrapper, so
                // assertions and test output show the real exception type.
                throw e.InnerException;
            }
        }

        public static void Klick(object o, string handler)
        {
            // Handlers take a sender and EventArgs, so the object itself is passed as sender along
            // with empty arguments.
            Rufe(o, handler, o, EventArgs.Empty);
        }
    }
}
