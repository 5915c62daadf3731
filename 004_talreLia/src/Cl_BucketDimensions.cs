/*
 * Holds a bucket's geometry: its width, the lengths between the pin G, the cutting edge J and the
 * auxiliary points, the derived angles, a version number and flags for tilting, its own X sensor,
 * quick hitch and tiltrotator. It also owns nested quick hitch and tiltrotator dimension objects.
 * The constructor sets version 1, width 1.0, all lengths and angles to 0 and all flags to false.
 * The properties pass straight through to the internal fields, except the two nested-dimension
 * setters, which call Set on the existing objects instead of replacing them.
 */
namespace talreLia
{
    /// <summary>
    /// Löffelgeometrie: Breite und Längen zwischen dem Stielzapfen G, der Schneide J und den
    /// Hilfspunkten B, F, H, I und K. Cl_Boom.BucketCalibration leitet daraus IJ, G2J, GG2, die
    /// Winkel und die Version (1 klassisch, 2 mit Schnellwechsler/Tiltrotator) ab.
    /// </summary>
    public class Cl_BucketDimensions
    {
        /// <summary>
        /// The fields are internal, so code in the same assembly can write them directly and bypass
        /// the properties.
        /// </summary>
        internal int m_nVersion;

        /// <summary>
        /// Width starts at 1.0, unlike every length and angle, which start at 0.
        /// </summary>
        internal double m_dBreite;
        internal double m_dLength_BJ;
        internal double m_dLength_GF;
        internal double m_dLength_GH;
        internal double m_dLength_GI;
        internal double m_dLength_GJ;
        internal double m_dLength_IJ;
        internal double m_dLength_KJ;
        internal double m_dLength_G2J;
        internal double m_dDist_GG2;                                       // Stielzapfen G bis Tiltachse G2

        /// <summary>
        /// Degree and radian forms of the vertical angle are separate fields with no link here, so
        /// code that sets one must also set the other.
        /// </summary>
        internal double m_dWinkel_HGJ_Delta_Degree;
        internal double m_dWinkel_GvertJ_Degree;
        internal double m_dWinkel_GvertJ_Rad;

        internal bool m_bDistinctSensorX;                                  // eigener Löffelsensor in X
        internal bool m_bIsTilting;                                        // Tiltlöffel
        internal bool m_bWithQuickHitch;
        internal bool m_bWithTiltrotator;

        /// <summary>
        /// Both nested objects are created in the constructor, and the property setters keep the
        /// same instances.
        /// </summary>
        internal Cl_QuickHitchDimensions m_clQuickHitchDimensions;
        internal Cl_TiltRotatorDimensions m_clTiltRotatorDimensions;

        public Cl_BucketDimensions()
        {
            m_nVersion = 1;
            m_dBreite = 1.0;
            m_dLength_BJ = 0.0;
            m_dLength_GF = 0.0;
            m_dLength_GH = 0.0;
            m_dLength_GI = 0.0;
            m_dLength_GJ = 0.0;
            m_dLength_IJ = 0.0;
            m_dLength_KJ = 0.0;
            m_dLength_G2J = 0.0;
            m_dDist_GG2 = 0.0;
            m_dWinkel_HGJ_Delta_Degree = 0.0;
            m_dWinkel_GvertJ_Degree = 0.0;
            m_dWinkel_GvertJ_Rad = 0.0;
            m_bDistinctSensorX = false;
            m_bIsTilting = false;
            m_bWithQuickHitch = false;
            m_bWithTiltrotator = false;
            // These instances must exist before any property assignment, because both setters call
            // Set on them, and a null field would throw there.
            m_clQuickHitchDimensions = new Cl_QuickHitchDimensions();
            m_clTiltRotatorDimensions = new Cl_TiltRotatorDimensions();
        }

        public double Width
        {
            get { return m_dBreite; }
            set { m_dBreite = value; }
        }

        public double Length_BJ
        {
            get { return m_dLength_BJ; }
            set { m_dLength_BJ = value; }
        }

        public double Length_GF
        {
            get { return m_dLength_GF; }
            set { m_dLength_GF = value; }
        }

        public double Length_GH
        {
            get { return m_dLength_GH; }
            set { m_dLength_GH = value; }
        }

        public double Length_GI
        {
            get { return m_dLength_GI; }
            set { m_dLength_GI = value; }
        }

        public double Length_GJ
        {
            get { return m_dLength_GJ; }
            set { m_dLength_GJ = value; }
        }

        public double Length_IJ
        {
            get { return m_dLength_IJ; }
            set { m_dLength_IJ = value; }
        }

        public double Length_KJ
        {
            get { return m_dLength_KJ; }
            set { m_dLength_KJ = value; }
        }

        public double Length_G2J
        {
            get { return m_dLength_G2J; }
            set { m_dLength_G2J = value; }
        }

        public double Distance_GG2
        {
            get { return m_dDist_GG2; }
            set { m_dDist_GG2 = value; }
        }

        /// <summary>
        /// The flags are independent, so setting WithTiltrotator or WithQuickHitch changes neither
        /// IsTilting nor DistinctSensorX.
        /// </summary>
        public bool DistinctSensorX
        {
            get { return m_bDistinctSensorX; }
            set { m_bDistinctSensorX = value; }
        }

        public bool IsTilting
        {
            get { return m_bIsTilting; }
            set { m_bIsTilting = value; }
        }

        public bool WithQuickHitch
        {
            get { return m_bWithQuickHitch; }
            set { m_bWithQuickHitch = value; }
        }

        public bool WithTiltrotator
        {
            get { return m_bWithTiltrotator; }
            set { m_bWithTiltrotator = value; }
        }

        /// <summary>
        /// The getter hands out the held instance, so changes made through it alter this bucket's
        /// data, and the setter does not keep a reference to the object passed in.
        /// </summary>
        public Cl_QuickHitchDimensions QuickHitchDimensions
        {
            get { return m_clQuickHitchDimensions; }
            set { m_clQuickHitchDimensions.Set(value); }
        }

        /// <summary>
        /// Like QuickHitchDimensions, the getter returns the owned instance and the setter passes
        /// the value to Set on it.
        /// </summary>
        public Cl_TiltRotatorDimensions TiltRotatorDimensions
        {
            get { return m_clTiltRotatorDimensions; }
            set { m_clTiltRotatorDimensions.Set(value); }
        }
    }
}
