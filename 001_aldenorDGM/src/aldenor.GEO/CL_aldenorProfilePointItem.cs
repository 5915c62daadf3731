namespace aldenor.GEO
{
    /// <summary>Punkt eines Profils (Schnittspur) mit interpolierter Höhe.</summary>
    public class CL_aldenorProfilePointItem
    {
        public Point3D m_clPunkt;
        /// <summary>true für einen Punkt der Ausgangslinie, false für einen eingefügten Schnittpunkt.</summary>
        public bool m_bOrgPkt;
        public double m_dZinterpoliert;

        /// <summary>Der Punkt wird kopiert; die interpolierte Höhe ist zunächst seine Höhe.</summary>
        public CL_aldenorProfilePointItem(Point3D p)
        {
            m_clPunkt = new Point3D(p);
            m_dZinterpoliert = p.Z;
        }
    }
}
