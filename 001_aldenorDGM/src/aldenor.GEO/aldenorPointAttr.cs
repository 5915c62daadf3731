namespace aldenor.GEO
{
    /// <summary>Punkt mit Attribut (Kennwert) und Punktnummer.</summary>
    public class aldenorPointAttr
    {
        public Point3D m_clPoint;
        public double m_dAttribut;
        public string m_csPunktnr;

        /// <summary>Der Punkt wird kopiert.</summary>
        public aldenorPointAttr(Point3D p)
            : this(p, 0.0)
        {
        }

        /// <summary>Der Punkt wird kopiert.</summary>
        public aldenorPointAttr(Point3D p, double a)
        {
            m_clPoint = new Point3D(p);
            m_dAttribut = a;
        }
    }
}
