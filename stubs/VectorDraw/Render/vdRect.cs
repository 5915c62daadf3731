// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;

namespace VectorDraw.Render
{
    /// <summary>A rectangle from a corner, width, height and rotation (radians, about the corner) in the XY plane.</summary>
    public class vdRect
    {
        private readonly gPoint m_Corner;
        private readonly double m_Width, m_Height, m_Rotation;

        public vdRect(vdDocument doc, gPoint corner, double width, double height, double rotation)
        {
            m_Corner = new gPoint(corner);
            m_Width = width; m_Height = height; m_Rotation = rotation;
        }

        /// <summary>The four corners, counterclockwise from the given one.</summary>
        internal gPoint[] Corners()
        {
            double c = Math.Cos(m_Rotation), s = Math.Sin(m_Rotation);
            double[,] d = { { 0, 0 }, { m_Width, 0 }, { m_Width, m_Height }, { 0, m_Height } };
            gPoint[] r = new gPoint[4];
            for (int i = 0; i < 4; i++)
                r[i] = new gPoint(m_Corner.x + c * d[i, 0] - s * d[i, 1], m_Corner.y + s * d[i, 0] + c * d[i, 1], m_Corner.z);
            return r;
        }
    }
}
