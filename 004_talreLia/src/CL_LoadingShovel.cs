/*
 * Models the geometry of a loading-shovel bucket on a boom. Cl_LoadingShovelDimensions holds the
 * bucket's width, height, two lengths and a rotation offset. CL_LoadingShovel uses these values in
 * SetPosition to place four points: the boom end, a point below it, and the right and left bucket
 * tips. The measured bucket angle minus the dimension offset turns the three lower points about
 * the Y axis through the boom end. A non-zero upper-carriage tilt then turns them about the X
 * axis. ActualReferencePoint and ActualMidPoint read the tip points afterwards, so they reflect
 * only the last SetPosition call.
 */
using System.Windows.Forms;
using System.Xml;

using System.Xml.Serialization;

using aldenor.GEO;

using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.Constants;

namespace talreLia
{
    /// <summary>
    /// Bucket dimensions. The degree offset and its radian twin stay in step only through the
    /// RotationOffsetDegree setter, and SetPosition reads the degree field.
    /// </summary>
    public class Cl_LoadingShovelDimensions
    {

        internal int m_nVersion = 0;
        
		internal double m_dBreite;
		internal double m_dHöhe;
        internal double m_dLength_GI;
        internal double m_dLength_IJ;
		internal double m_dLength_GJ;

        internal double m_dRotationOffsetDegree;
        internal double m_dRotationOffsetRad;

        public Cl_LoadingShovelDimensions()
        {
	        // Width and height default to 1.0 and every length and offset to zero, so a fresh
	        // instance places both bucket tips half a unit to each side of the boom end in
	        // SetPosition.
	        this.m_dBreite = 1.0;
	        this.m_dHöhe = 1.0;
            this.m_dLength_GI = 0.0;
            this.m_dLength_GJ = 0.0;
            this.m_dLength_IJ = 0.0;
            this.m_dRotationOffsetDegree = 0.0;
            this.m_dRotationOffsetRad = 0.0;
        }

        public double Width
        {
            get
            {
                return m_dBreite;
            }
            set
            {
                m_dBreite = value;
            }
        }

        public double Height
        {
            get
            {
                return m_dHöhe;
            }
            set
            {
                m_dHöhe = value;
            }
        }

        public double RotationOffsetDegree
        {
            get
            {
                return m_dRotationOffsetDegree;
            }
            // Assigning the degree value also recomputes m_dRotationOffsetRad. Writing the fields
            // directly, as CopyTo does, skips this step, so both fields must be copied together.
            set
            {
                m_dRotationOffsetDegree = value;
                m_dRotationOffsetRad = aldenorGeo.Angle2Rad(m_dRotationOffsetDegree, eAldenorUnitAngle.Degree);
            }
        }

        public double Length_GI
        {
            get
            {
                return m_dLength_GI;
            }
            set
            {
                m_dLength_GI = value;
            }
        }

        public double Length_IJ
        {
            get
            {
                return m_dLength_IJ;
            }
            set
            {
                m_dLength_IJ = value;
            }
        }

        /// <summary>
        /// Excluded from XML serialization, so a deserialized instance keeps the constructor's 0.0
        /// for this length.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double Length_GJ
        {
            get
            {
                return m_dLength_GJ;
            }
            set
            {
                m_dLength_GJ = value;
            }
        }
        
        /// <summary>
        /// Returns a new instance with every field copied through CopyTo, including the version and
        /// the stored radian offset, so no angle is recomputed.
        /// </summary>
        public Cl_LoadingShovelDimensions Clone()
        {
            Cl_LoadingShovelDimensions clDim = new Cl_LoadingShovelDimensions();
            CopyTo(clDim);
            return clDim;
        }
        public void CopyTo(Cl_LoadingShovelDimensions clTargetDim)
        {
            clTargetDim.m_nVersion = m_nVersion;
            clTargetDim.m_dBreite = m_dBreite;
            clTargetDim.m_dHöhe = m_dHöhe;
            clTargetDim.m_dLength_GI = m_dLength_GI;
            clTargetDim.m_dLength_GJ = m_dLength_GJ;
            clTargetDim.m_dLength_IJ = m_dLength_IJ;
            clTargetDim.m_dRotationOffsetDegree = m_dRotationOffsetDegree;
            clTargetDim.m_dRotationOffsetRad = m_dRotationOffsetRad;
        }



    }

    /// <summary>
    /// Holds the current bucket pose computed from a boom and the measured angles. The Point3D
    /// fields are created once in the constructor and then updated in place by SetPosition.
    /// </summary>
    public class CL_LoadingShovel
    {
        internal Point3D m_clPosition1;
        /// <summary>
        /// Origin-relative forms of positions 1 and 2: position 1 at (0,0,0) and position 2 at
        /// (0,0,-Length_GI). SetPosition sets them without any rotation.
        /// </summary>
        internal Point3D m_clPosition1_0;
        internal Point3D m_clPosition2;
        internal Point3D m_clPosition2_0;
        internal Point3D m_clPosition3;
        internal Point3D m_clPosition4;
        internal double m_dRotationMeasured_Degree;
        internal double m_dRotationMeasured_Rad;
        /// <summary>
        /// Measured angle minus the dimension offset, in degrees and radians; this is the angle
        /// SetPosition actually rotates by.
        /// </summary>
        internal double m_dRotation_NormNull_Degree;
        internal double m_dRotation_NormNull_Rad;

        internal Cl_LoadingShovelDimensions m_clDimensions = null;

        /// <summary>
        /// Chooses which tip ActualReferencePoint reports; defaults to the right tip.
        /// </summary>
        private eEquipmentReference m_eBucketReference = eEquipmentReference.Right;
        /// <summary>
        /// Stored and exposed only through AutoReferencePointPosition; no computation in this class
        /// reads it.
        /// </summary>
        private eEquipmentReference m_eBucketAutoReference = eEquipmentReference.Right;

        public CL_LoadingShovel()
        {
            m_dRotationMeasured_Degree = 0.0;
            m_dRotationMeasured_Rad = 0.0;

            // SetPosition reads m_clDimensions, so replacing it through Dimensions changes the
            // next computed pose.
            m_clDimensions = new Cl_LoadingShovelDimensions();

            m_clPosition1 = new Point3D();
            m_clPosition1_0 = new Point3D();
            m_clPosition2 = new Point3D();
            m_clPosition2_0 = new Point3D();
            m_clPosition3 = new Point3D();
            m_clPosition4 = new Point3D();
            
        }

        public Cl_LoadingShovelDimensions Dimensions
        {
            get
            {
                return m_clDimensions;
            }
            set
            {
                m_clDimensions = value;
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public Point3D Position1
        {
            get { return m_clPosition1; }
            set { m_clPosition1 = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public Point3D Position2
        {
            get { return m_clPosition2; }
            set { m_clPosition2 = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public Point3D LoeffelSpitzeRechts
        {
            get { return m_clPosition3; }
            set { m_clPosition3 = value; }
        }


        [System.Xml.Serialization.XmlIgnore]
        public eEquipmentReference ReferencePointPosition
        {
            get { return m_eBucketReference; }
            set { m_eBucketReference = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public eEquipmentReference AutoReferencePointPosition
        {
            get { return m_eBucketAutoReference; }
            set { m_eBucketAutoReference = value; }
        }

        /// <summary>
        /// Left returns position 4 (left tip), Middle returns the midpoint of positions 3 and 4,
        /// and Right or any other enum value returns position 3 (right tip). Example: tips at
        /// (11,19,27) and (11,21,27) give (11,20,27) for Middle.
        /// </summary>
        public Point3D ActualReferencePoint
        {
            get
            {
                Point3D clP = new Point3D();
                switch (m_eBucketReference)
                {
                    case eEquipmentReference.Left:
                        {
                            clP.Set(m_clPosition4);
                            break;
                        }
                    case eEquipmentReference.Middle:
                        {
                            clP = m_clPosition3.MidPoint(m_clPosition4);
                            break;
                        }
                    case eEquipmentReference.Right: 
                        {
                            clP.Set(m_clPosition3);
                            break;
                        }
                    default:
                        {
                            clP.Set(m_clPosition3);
                            break;
                        }
                }
                return clP;
            }            
        }

        public Point3D ActualMidPoint
        {
            get
            {
                Point3D clP = m_clPosition3.MidPoint(m_clPosition4);
                return clP;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Point3D LoeffelSpitzeLinks
        {
            get { return m_clPosition4; }
            set { m_clPosition4 = value; }
        }



        [System.Xml.Serialization.XmlIgnore]
        public double LoeffelMeasuredAngleRad
        {
            get
            {
                return m_dRotationMeasured_Rad;
            }
        }


        internal void SetPosition(
            Cl_Boom clAusleger,
            double dOberwagenNeigung_Y,
            double _dLoeffelNeigungX,
            eAldenorUnitAngle _eUnitAngle)
        {
            // The radian value is converted using _eUnitAngle. When the input was not in degrees,
            // the degree field is recomputed from the radians, so both fields describe the same
            // angle.
            m_dRotationMeasured_Degree = _dLoeffelNeigungX;
            m_dRotationMeasured_Rad = aldenorGeo.Angle2Rad(_dLoeffelNeigungX, _eUnitAngle);
            if (_eUnitAngle != eAldenorUnitAngle.Degree)
                m_dRotationMeasured_Degree = aldenorGeo.Rad2Angle(m_dRotationMeasured_Rad, eAldenorUnitAngle.Degree);

            try
            {
                //Position 1
                m_clPosition1.Set(clAusleger.Position2);
                //Position 1
                m_clPosition1_0.Set(0.0, 0.0, 0.0);
                //Position 2
	            m_clPosition2.Set(clAusleger.Position2);
                //Position 2
                m_clPosition2_0.Set(0.0, 0.0, 0.0-m_clDimensions.m_dLength_GI);
                
                // in z-Richtung
                m_clPosition2.Z -= m_clDimensions.m_dLength_GI;

               
                // Both tips sit Length_IJ ahead in X and half the width to either side in Y, at
                // the height of position 2. Example: boom end (10,20,30), width 2, Length_GI 3 and
                // Length_IJ 1 give position 2 (10,20,27), right tip (11,19,27) and left tip
                // (11,21,27).
                m_clPosition3.Set(clAusleger.Position2.X+m_clDimensions.Length_IJ, clAusleger.Position2.Y - m_clDimensions.m_dBreite * 0.5, clAusleger.Position2.Z - m_clDimensions.m_dLength_GI);
                m_clPosition4.Set(clAusleger.Position2.X+m_clDimensions.Length_IJ, clAusleger.Position2.Y + m_clDimensions.m_dBreite * 0.5, clAusleger.Position2.Z - m_clDimensions.m_dLength_GI);
                
                // Null-Lage der Schaufel herstellen
                // Messung von Reflektorsensor minus offset
                m_dRotation_NormNull_Degree = m_dRotationMeasured_Degree - Dimensions.m_dRotationOffsetDegree;
                // The offset is subtracted in degrees before conversion. Example: measured 35 and
                // offset 5 give a rotation of 30 degrees.
                m_dRotation_NormNull_Rad = aldenorGeo.Angle2Rad(m_dRotation_NormNull_Degree, eAldenorUnitAngle.Degree);

                // Positions 2 to 4 turn about position 1, which stays fixed as the pivot. This Y
                // rotation runs before the tilt rotation below; swapping the two would give a
                // different pose, because rotations about different axes do not commute.
                m_clPosition2.Rotation_Y_Axis(m_clPosition1, m_dRotation_NormNull_Rad);
                m_clPosition3.Rotation_Y_Axis(m_clPosition1, m_dRotation_NormNull_Rad);
                m_clPosition4.Rotation_Y_Axis(m_clPosition1, m_dRotation_NormNull_Rad);

                // Handling der Neigung des Uberwagens 
                // StartPunkt = Position des TahometerZyl.
                // Endpunkt = Position der Schaufel
                // X.Achse = 0 
                // Y.Achse = Neigung
                if (dOberwagenNeigung_Y != 0.0)
                {
                    double dRotation_x;
                    
                    // The tilt is converted with the same _eUnitAngle as the bucket angle and is
                    // applied about the X axis through position 1 only when non-zero.
                    dRotation_x = aldenorGeo.Angle2Rad(dOberwagenNeigung_Y, _eUnitAngle);
                    m_clPosition2.Rotation_X_Axis(m_clPosition1, dRotation_x);
                    m_clPosition3.Rotation_X_Axis(m_clPosition1, dRotation_x);
                    m_clPosition4.Rotation_X_Axis(m_clPosition1, dRotation_x);

                }
                


            }
            catch
            {
            }

        }
    }
}
