/*
 * Holds quick hitch geometry: an offset point, a drawing offset, and a width and length that
 * default to 0.30. Set and the two point setters write into the point objects already held instead
 * of replacing them, and Clear returns every field to the constructor defaults. IsNullOrEmpty
 * judges emptiness from the reference and the offset point alone, ignoring width, length and
 * drawing offset. Cl_Boom.BucketCalibration uses it to choose between the calculation with
 * attachments and the one without.
 */
using aldenor.GEO;

namespace talreLia
{
    public class Cl_QuickHitchDimensions
    {
        internal Point3D m_clOffset_G_GS;                                      // Quickhitch Zapfen-Drehpunkt to Stick(=2. Boom) Zapfen-Drehpunkt
        internal double m_dWidth;
        internal double m_dLength;
        internal Point3D m_clDrawingOffset_G;

        public Cl_QuickHitchDimensions()
        {
            this.m_clOffset_G_GS = new Point3D();
            this.m_clDrawingOffset_G = new Point3D();
            this.m_dWidth = 0.30;
            this.m_dLength = 0.30;
        }

        /// <summary>
        /// Builds a new instance and writes values into its own point objects, so the clone shares
        /// no point with the source.
        /// </summary>
        public Cl_QuickHitchDimensions Clone()
        {
            Cl_QuickHitchDimensions clClone = new Cl_QuickHitchDimensions();
            clClone.m_clOffset_G_GS.Set(m_clOffset_G_GS);
            clClone.m_clDrawingOffset_G.Set(m_clDrawingOffset_G);
            clClone.m_dWidth = m_dWidth;
            clClone.m_dLength = m_dLength;
            return clClone;
        }

        public void Set(Cl_QuickHitchDimensions clFromDimensions)
        {
            m_clOffset_G_GS.Set(clFromDimensions.m_clOffset_G_GS);
            m_clDrawingOffset_G.Set(clFromDimensions.m_clDrawingOffset_G);

            m_dWidth = clFromDimensions.m_dWidth;
            m_dLength = clFromDimensions.m_dLength;
        }

        public void Clear()
        {
            m_clOffset_G_GS.Set(0.0, 0.0, 0.0);
            m_clDrawingOffset_G.Set(0.0, 0.0, 0.0);
            m_dWidth = 0.30;
            m_dLength = 0.30;
        }

        public Point3D Offset_G_GS
        {
            get { return m_clOffset_G_GS; }
            set { m_clOffset_G_GS.Set(value); }
        }

        public Point3D DrawingOffset_G
        {
            get { return m_clDrawingOffset_G; }
            set { m_clDrawingOffset_G.Set(value); }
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

        /// <summary>
        /// A null reference counts as empty before any field is read, so passing null does not
        /// fail.
        /// </summary>
        public static bool IsNullOrEmpty(Cl_QuickHitchDimensions clDimensions)
        {
            if (clDimensions == null) return true;
            if (clDimensions.m_clOffset_G_GS.IsNull) return true;
            return false;
        }
    }
}
