/*
 * Holds the 3D reference points of a machine shield, namely two GPS antennas, the two bottom
 * shield corners and two caterpillar base points, together with a height and a width. The
 * constructor fills in default coordinates and then calls Calibration, which derives the base
 * point from the two bottom corners. The point setters copy into the existing instances, so
 * references that callers already hold see the new values. The corner setters do not call
 * Calibration, so callers must call it again after moving a corner.
 */
using aldenor.GEO;

namespace talreLia
{
    public class Cl_ShieldDimensions
    {
        /// <summary>
        /// Derived field: it is only written by Calibration and CopyTo, and its property hands out
        /// a copy.
        /// </summary>
        internal Point3D m_cl_BasePoint = null;
        internal Point3D m_cl_GPS_AntennaLeft = null;
        internal Point3D m_cl_GPS_AntennaRight = null;
        internal Point3D m_cl_Shield_BottomLeft = null;
        internal Point3D m_cl_Shield_BottomRight = null;
        internal Point3D m_cl_BasePoint_Caterpillar = null;
        internal Point3D m_cl_BasePoint_CaterpillarTrack = null;
        internal double m_dHight = 0.0;
        internal double m_dWidth = 0.0;

        /// <summary>
        /// The antennas are 1.5 apart along Y and the bottom corners 2.5 apart, matching the
        /// default width.
        /// </summary>
        public Cl_ShieldDimensions()
        {
            m_cl_BasePoint = new Point3D();
            m_cl_GPS_AntennaLeft = new Point3D(0.0, 0.0, 0.0);
            m_cl_GPS_AntennaRight = new Point3D(0.0, -1.50, 0.0);
            m_cl_Shield_BottomLeft = new Point3D(0.3, 0.5, -1.8);
            m_cl_Shield_BottomRight = new Point3D(0.3, -2.0, -1.8);
            m_cl_BasePoint_Caterpillar = new Point3D(-0.5, -0.75, -0.8);
            m_cl_BasePoint_CaterpillarTrack = new Point3D(-0.5, -0.75, -0.8);
            m_dHight = 1.25;
            m_dWidth = 2.5;

            // Must come after the bottom corners are assigned, because it reads them to place the
            // base point.
            Calibration();
        }

        public Point3D BasePoint
        {
            // A fresh copy is returned, so changing the result cannot move the stored base point.
            get { return new Point3D(m_cl_BasePoint); }
        }

        public Point3D GPS_AntennaLeft
        {
            // Returns the stored instance itself, so changes made through the result alter this
            // object; the other point getters behave the same way.
            get { return m_cl_GPS_AntennaLeft; }
            set
            {
                // Re-creates the instance only if the field was nulled, then copies the
                // coordinates in rather than storing the caller's reference.
                if (m_cl_GPS_AntennaLeft == null)
                    m_cl_GPS_AntennaLeft = new Point3D();
                m_cl_GPS_AntennaLeft.Set(value);
            }
        }

        public Point3D GPS_AntennaRight
        {
            get { return m_cl_GPS_AntennaRight; }
            set
            {
                if (m_cl_GPS_AntennaRight == null)
                    m_cl_GPS_AntennaRight = new Point3D();
                m_cl_GPS_AntennaRight.Set(value);
            }
        }

        public Point3D Shield_BottomLeft
        {
            get { return m_cl_Shield_BottomLeft; }
            set
            {
                if (m_cl_Shield_BottomLeft == null)
                    m_cl_Shield_BottomLeft = new Point3D();
                m_cl_Shield_BottomLeft.Set(value);
            }
        }

        public Point3D Shield_BottomRight
        {
            get { return m_cl_Shield_BottomRight; }
            set
            {
                if (m_cl_Shield_BottomRight == null)
                    m_cl_Shield_BottomRight = new Point3D();
                m_cl_Shield_BottomRight.Set(value);
            }
        }

        public Point3D BasePoint_Caterpillar
        {
            get { return m_cl_BasePoint_Caterpillar; }
            set
            {
                if (m_cl_BasePoint_Caterpillar == null)
                    m_cl_BasePoint_Caterpillar = new Point3D();
                m_cl_BasePoint_Caterpillar.Set(value);
            }
        }

        public Point3D BasePoint_CaterpillarTrack
        {
            get { return m_cl_BasePoint_CaterpillarTrack; }
            set
            {
                if (m_cl_BasePoint_CaterpillarTrack == null)
                    m_cl_BasePoint_CaterpillarTrack = new Point3D();
                m_cl_BasePoint_CaterpillarTrack.Set(value);
            }
        }

        public double Hight
        {
            get { return m_dHight; }
            set { m_dHight = value; }
        }

        public double Width
        {
            get { return m_dWidth; }
            set { m_dWidth = value; }
        }

        /// <summary>
        /// Gives the target new point instances, so the two objects share no points afterwards. The
        /// two caterpillar base points are not part of the copy, and the target keeps its own.
        /// </summary>
        public void CopyTo(Cl_ShieldDimensions clTargetDim)
        {
            clTargetDim.m_cl_BasePoint = new Point3D(this.m_cl_BasePoint);
            clTargetDim.m_cl_GPS_AntennaLeft = new Point3D(this.m_cl_GPS_AntennaLeft);
            clTargetDim.m_cl_GPS_AntennaRight = new Point3D(this.m_cl_GPS_AntennaRight );
            clTargetDim.m_cl_Shield_BottomLeft = new Point3D(this.m_cl_Shield_BottomLeft );
            clTargetDim.m_cl_Shield_BottomRight = new Point3D(this.m_cl_Shield_BottomRight );
            clTargetDim.m_dHight = m_dHight;
            clTargetDim.m_dWidth = m_dWidth;
        }

        /// <summary>
        /// Call this again after changing either bottom corner, because the setters leave the base
        /// point at its old position.
        /// </summary>
        public void Calibration()
        {
            this.m_cl_BasePoint.Set(this.m_cl_Shield_BottomLeft .MidPoint(this.m_cl_Shield_BottomRight));
        }
    }
}
