// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;

namespace VectorDraw.Actions
{
    /// <summary>Object snap modes (kept as state; the stand-in does no interactive snapping).</summary>
    [Flags]
    public enum OsnapMode { END = 1, CEN = 2, NODE = 4, INS = 8 }
}
