using aldenor.GEO;

using VectorDraw.Professional.vdObjects;

namespace talreLia
{
    /// <summary>
    /// Tiltrotator unter dem Schnellwechsler: Zapfen GS, Drehpunkt GRP und Löffelzapfen GTR im
    /// gedrehten (Welt) und im ungedrehten (_0) System, dazu die Einfügepunkte der zwei Blöcke.
    /// </summary>
    public class Cl_TiltRotator
    {
        internal Point3D m_clPoint_GS;
        internal Point3D m_clPoint_GRP;
        internal Point3D m_clPoint_GTR;
        internal Point3D m_clPoint_GS_0;
        internal Point3D m_clPoint_GRP_0;
        internal Point3D m_clPoint_GTR_0;
        internal Point3D m_clPoint_GTR2_0;
        internal Point3D m_clInsertPoint_TiltRotator1;
        internal Point3D m_clInsertPoint_TiltRotator2;

        internal Cl_TiltRotatorDimensions m_clDimensions;

        internal vdHandle m_vdHDL_Point_GS = null;
        internal Point3D m_clLastPoint_GS = null;
        internal vdHandle m_vdHDL_Point_GRP = null;
        internal Point3D m_clLastPoint_GRP = null;
        internal vdHandle m_vdHDL_Point_GTR = null;
        internal Point3D m_clLastPoint_GTR = null;

        public Cl_TiltRotator()
        {
            m_clPoint_GS = new Point3D();
            m_clPoint_GRP = new Point3D();
            m_clPoint_GTR = new Point3D();
            m_clPoint_GS_0 = new Point3D();
            m_clPoint_GRP_0 = new Point3D();
            m_clPoint_GTR_0 = new Point3D();
            m_clPoint_GTR2_0 = new Point3D();
            m_clInsertPoint_TiltRotator1 = new Point3D();
            m_clInsertPoint_TiltRotator2 = new Point3D();
            m_clDimensions = new Cl_TiltRotatorDimensions();
        }

        public Cl_TiltRotatorDimensions Dimensions
        {
            get { return m_clDimensions; }
            set { m_clDimensions = value; }
        }

        internal void DrawPoint_GS_Position(vdDocument clVdDocument, double dRadius, System.Drawing.Color clColor)
        {
            Cl_QuickHitch.DrawPointPosition(clVdDocument, m_clPoint_GS, ref m_vdHDL_Point_GS, ref m_clLastPoint_GS, dRadius, clColor);
        }

        internal void DrawPoint_GRP_Position(vdDocument clVdDocument, double dRadius, System.Drawing.Color clColor)
        {
            Cl_QuickHitch.DrawPointPosition(clVdDocument, m_clPoint_GRP, ref m_vdHDL_Point_GRP, ref m_clLastPoint_GRP, dRadius, clColor);
        }

        internal void DrawPoint_GTR_Position(vdDocument clVdDocument, double dRadius, System.Drawing.Color clColor)
        {
            Cl_QuickHitch.DrawPointPosition(clVdDocument, m_clPoint_GTR, ref m_vdHDL_Point_GTR, ref m_clLastPoint_GTR, dRadius, clColor);
        }
    }
}
