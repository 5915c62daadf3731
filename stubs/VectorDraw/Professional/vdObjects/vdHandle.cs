// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Globalization;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>The handle of a figure: one object per figure for its life in a document (compared by reference).</summary>
    public class vdHandle
    {
        internal vdHandle(ulong value) { Value = value; }

        internal ulong Value { get; private set; }

        public override string ToString() { return Value.ToString("X", CultureInfo.InvariantCulture); }
    }
}
