using System;
using System.IO;
using aldenor.GEO;

namespace aldenor.DGM
{
    /// <summary>
    /// Benutzerkoordinatensystem (BKS) des DGM: Ursprung und Drehung um die Z-Achse. Wurde im BKS trianguliert,
    /// liegen die Punktkoordinaten im BKS und werden mit ToWcs ins Weltsystem gebracht.
    /// </summary>
    public class CL_melbeVik_UCS
    {
        public Point3D m_clUrsprung = new Point3D();
        public double m_dDrehwinkel;   // rad, gegen den Uhrzeigersinn

        public Point3D ToWcs(Point3D p)
        {
            double c = Math.Cos(m_dDrehwinkel), s = Math.Sin(m_dDrehwinkel);
            return new Point3D(m_clUrsprung.X + p.X * c - p.Y * s, m_clUrsprung.Y + p.X * s + p.Y * c, m_clUrsprung.Z + p.Z);
        }

        public void Load(BinaryReader r)
        {
            m_clUrsprung.X = r.ReadDouble();
            m_clUrsprung.Y = r.ReadDouble();
            m_clUrsprung.Z = r.ReadDouble();
            m_dDrehwinkel = r.ReadDouble();
        }

        public void Save(BinaryWriter w)
        {
            w.Write(m_clUrsprung.X);
            w.Write(m_clUrsprung.Y);
            w.Write(m_clUrsprung.Z);
            w.Write(m_dDrehwinkel);
        }
    }
}
