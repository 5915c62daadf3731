/*
 * Holds the lengths of one boom or stick segment and its Beta3 angle in degrees. Length defaults
 * to 1.0 and the linkage lengths DG, DF and FH to 0. Cl_Boom.SetPosition scales by Length, the
 * linkage lengths feed the law-of-cosines steps of Cl_Boom.BucketCalibration, and that method
 * writes Beta3.
 */
namespace talreLia
{
    public class Cl_BoomDimensions
    {
        internal double m_dLength;                                                                  // Boom/Stick Length
        internal double m_dLength_DG;                                                               // Boom/Stick re-point  
        internal double m_dLength_DF;                                                               // Boom/Stick 
        internal double m_dLength_FH;                                                               // Boom/Stick

        /// <summary>
        /// Unlike the lengths, this is an angle, kept in degrees; BucketCalibration sets it to 360
        /// minus three angles at G.
        /// </summary>
        internal double m_dWinkel_BGD_Beta3_Degree;                                                 // Degree                 

        public Cl_BoomDimensions()
        {
            m_dLength = 1.0;
            
            m_dLength_DG = 0.0;
            m_dLength_DF = 0.0;
            m_dLength_FH = 0.0;
            
            m_dWinkel_BGD_Beta3_Degree = 0.0;
        }

        #region Public Members

        public double Length
        {
            get { return m_dLength; }
            set { m_dLength = value; }
        }
        public double Length_DG
        {
            get { return m_dLength_DG; }
            set { m_dLength_DG = value; }
        }
        public double Length_DF
        {
            get { return m_dLength_DF; }
            set { m_dLength_DF = value; }
        }
        public double Length_FH
        {
            get { return m_dLength_FH; }
            set { m_dLength_FH = value; }
        }

        public double Angle_BGD_Beta3
        {
            get { return m_dWinkel_BGD_Beta3_Degree; }
            set { m_dWinkel_BGD_Beta3_Degree = value; }
        }

        /// <summary>
        /// Writes all five fields into an existing target instead of creating a new object, so
        /// references to the target stay valid.
        /// </summary>
        public void CopyTo(Cl_BoomDimensions clTargetDim)
        {
            clTargetDim.m_dLength = this.m_dLength;
            
            clTargetDim.m_dLength_DG = this.m_dLength_DG;
            clTargetDim.m_dLength_DF = this.m_dLength_DF;
            clTargetDim.m_dLength_FH = this.m_dLength_FH;
            
            clTargetDim.m_dWinkel_BGD_Beta3_Degree = this.m_dWinkel_BGD_Beta3_Degree;
        }
        #endregion
    }
}
