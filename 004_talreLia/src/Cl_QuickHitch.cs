using aldenor.GEO;

using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdFigures;

namespace talreLia
{
    /// <summary>
    /// Schnellwechsler: Zapfen G am Stiel und Zapfen GS zum Tiltrotator bzw. Löffel, im gedrehten
    /// (Welt) und im ungedrehten (_0) System; Cl_Bucket.SetPosition_V2 setzt die Punkte.
    /// </summary>
    public class Cl_QuickHitch
    {
        internal Point3D m_clPoint_G;
        internal Point3D m_clPoint_GS;
        internal Point3D m_clPoint_G_0;
        internal Point3D m_clPoint_GS_0;
        internal Point3D m_clInsertPoint;

        internal Cl_QuickHitchDimensions m_clDimensions;

        internal vdHandle m_vdHDL_Point_G = null;
        internal Point3D m_clLastPoint_G = null;
        internal vdHandle m_vdHDL_Point_GS = null;
        internal Point3D m_clLastPoint_GS = null;

        public Cl_QuickHitch()
        {
            m_clPoint_G = new Point3D();
            m_clPoint_GS = new Point3D();
            m_clPoint_G_0 = new Point3D();
            m_clPoint_GS_0 = new Point3D();
            m_clInsertPoint = new Point3D();
            m_clDimensions = new Cl_QuickHitchDimensions();
        }

        public Cl_QuickHitchDimensions Dimensions
        {
            get { return m_clDimensions; }
            set { m_clDimensions = value; }
        }

        internal void DrawPoint_G_Position(vdDocument clVdDocument, double dRadius, System.Drawing.Color clColor)
        {
            DrawPointPosition(clVdDocument, m_clPoint_G, ref m_vdHDL_Point_G, ref m_clLastPoint_G, dRadius, clColor);
        }

        internal void DrawPoint_GS_Position(vdDocument clVdDocument, double dRadius, System.Drawing.Color clColor)
        {
            DrawPointPosition(clVdDocument, m_clPoint_GS, ref m_vdHDL_Point_GS, ref m_clLastPoint_GS, dRadius, clColor);
        }

        /// <summary>
        /// Debug-Kugel wie Cl_Boom.DrawPoint1Position: einmal erzeugt, danach um die Differenz zur
        /// letzten Lage verschoben.
        /// </summary>
        internal static void DrawPointPosition(vdDocument clVdDocument, Point3D clPoint, ref vdHandle vdHDL_Point, ref Point3D clLastPoint, double dRadius, System.Drawing.Color clColor)
        {
            Point3D clNewPoint = new Point3D(clPoint.X, clPoint.Y, clPoint.Z);

            if (vdHDL_Point == null)
            {
                clLastPoint = new Point3D(clNewPoint.X, clNewPoint.Y, clNewPoint.Z);
                vdHDL_Point = aldenor.VDRAW.CL_aldenorVDRAW.CreateSphere(clVdDocument, clNewPoint, dRadius, "Pilot_Debug", clColor, null);
            }
            else
            {
                gPoint clDelta = new gPoint(clNewPoint.X - clLastPoint.X, clNewPoint.Y - clLastPoint.Y, clNewPoint.Z - clLastPoint.Z);
                clLastPoint.Set(clNewPoint);
                Matrix clMoveMatrix = new Matrix();
                clMoveMatrix.IdentityMatrix();
                clMoveMatrix.Offset = clDelta;

                vdPolyface clOldPoint = (vdPolyface)clVdDocument.FindFromHandle(vdHDL_Point, typeof(vdPolyface));
                clOldPoint.Transformby(clMoveMatrix);
                clOldPoint.Update();
                clOldPoint.Invalidate();
            }
        }
    }
}
