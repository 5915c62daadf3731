using aldenor.GEO;

namespace talreLia
{
    /// <summary>
    /// Tiltrotator geometry, built like Cl_QuickHitchDimensions; an empty Offset_GS_GTR counts as
    /// no tiltrotator in the bucket calibration.
    /// </summary>
    public class Cl_TiltRotatorDimensions
    {
        internal Point3D m_clOffset_GS_GRP;                                    // Quickhitch-Zapfen GS to Tiltrotator Drehpunkt GRP
        internal Point3D m_clOffset_GS_GTR;                                    // Quickhitch-Zapfen GS to Tiltrotator Löffelzapfen GTR
        internal Point3D m_clDrawingOffset_GS;
        internal double m_dWidth;
        internal double m_dLength;

        public Cl_TiltRotatorDimensions()
        {
            this.m_clOffset_GS_GRP = new Point3D();
            this.m_clOffset_GS_GTR = new Point3D();
            this.m_clDrawingOffset_GS = new Point3D();
            this.m_dWidth = 0.30;
            this.m_dLength = 0.30;
        }

        public void Set(Cl_TiltRotatorDimensions clFromDimensions)
        {
            m_clOffset_GS_GRP.Set(clFromDimensions.m_clOffset_GS_GRP);
            m_clOffset_GS_GTR.Set(clFromDimensions.m_clOffset_GS_GTR);
            m_clDrawingOffset_GS.Set(clFromDimensions.m_clDrawingOffset_GS);

            m_dWidth = clFromDimensions.m_dWidth;
            m_dLength = clFromDimensions.m_dLength;
        }

        public void Clear()
        {
            m_clOffset_GS_GRP.Set(0.0, 0.0, 0.0);
            m_clOffset_GS_GTR.Set(0.0, 0.0, 0.0);
            m_clDrawingOffset_GS.Set(0.0, 0.0, 0.0);
            m_dWidth = 0.30;
            m_dLength = 0.30;
        }

        public Point3D Offset_GS_GRP
        {
            get { return m_clOffset_GS_GRP; }
            set { m_clOffset_GS_GRP.Set(value); }
        }

        public Point3D Offset_GS_GTR
        {
            get { return m_clOffset_GS_GTR; }
            set { m_clOffset_GS_GTR.Set(value); }
        }

        public Point3D DrawingOffset_GS
        {
            get { return m_clDrawingOffset_GS; }
            set { m_clDrawingOffset_GS.Set(value); }
        }

        public double Width
        {
            get { return m_dWidth; }
            set { m_dWidth = value; }
        }

        public double Length
        {
            get { return m_dLength; }
            set { m_dLength = value; }
        }

        public static bool IsNullOrEmpty(Cl_TiltRotatorDimensions clDimensions)
        {
            if (clDimensions == null) return true;
            if (clDimensions.m_clOffset_GS_GTR.IsNull) return true;
            return false;
        }
    }
}
