/*
 * Exposes a static StartUp flag: reading it always gives true, and assigning it discards the
 * value.
 */
using System.Drawing.Design;
using VectorDraw.Geometry;
using VectorDraw.Render;

namespace RenderFormats
{
    public static class Dump
    {
        public static bool StartUp
        {
            set
            {
            }
            get
            {
                return true;
            }
        }
    }
}
