using aldenor.GEO;

namespace talreLia
{
    /// <summary>
    /// Schild der Raupe. Die Maße (Cl_ShieldDimensions) liegen im Maschinensystem mit der linken
    /// Antenne im Ursprung; SetPosition bringt sie in die Welt: Drehung um Y mit der kalibrierten
    /// Längsneigung, um X mit der kalibrierten Querneigung, um Z mit der Richtung, dann auf den
    /// gemessenen GPS-Punkt geschoben (die Reihenfolge, in der Cl_Caterpillar.Draw den Schildblock
    /// dreht).
    /// </summary>
    public class Cl_Shield
    {
        internal Cl_ShieldDimensions m_clDimensions;

        internal Cl_AngleCalibrationUpperCarriage m_clTiltCalibrationX;
        internal Cl_AngleCalibrationUpperCarriage m_clTiltCalibrationY;

        internal double m_dMeasured_X_Degree;
        internal double m_dMeasured_Y_Degree;
        internal double m_dMeasured_Rotation_Degree;

        internal Point3D m_cl_Shield_BasePoint;
        internal Point3D m_cl_Shield_WorldBottomLeft;
        internal Point3D m_cl_Shield_WorldBottomRight;
        internal Point3D m_cl_Shield_WorldAntennaLeftBottom;
        internal Point3D m_cl_Caterpillar_WorldBasePoint;
        internal Point3D m_cl_CaterpillarTrack_WorldBasePoint;

        private eEquipmentReference m_eShieldReference = eEquipmentReference.Right;

        public Cl_Shield()
        {
            m_clDimensions = new Cl_ShieldDimensions();
            m_clTiltCalibrationX = new Cl_AngleCalibrationUpperCarriage();
            m_clTiltCalibrationY = new Cl_AngleCalibrationUpperCarriage();

            m_dMeasured_X_Degree = 0.0;
            m_dMeasured_Y_Degree = 0.0;
            m_dMeasured_Rotation_Degree = 0.0;

            m_cl_Shield_BasePoint = new Point3D();
            m_cl_Shield_WorldBottomLeft = new Point3D();
            m_cl_Shield_WorldBottomRight = new Point3D();
            m_cl_Shield_WorldAntennaLeftBottom = new Point3D();
            m_cl_Caterpillar_WorldBasePoint = new Point3D();
            m_cl_CaterpillarTrack_WorldBasePoint = new Point3D();
        }

        public eEquipmentReference ReferencePointPosition
        {
            get { return m_eShieldReference; }
            set { m_eShieldReference = value; }
        }

        public Point3D ShieldPosition_WorldBottomLeft
        {
            get { return m_cl_Shield_WorldBottomLeft; }
        }

        public Point3D ShieldPosition_WorldBottomRight
        {
            get { return m_cl_Shield_WorldBottomRight; }
        }

        /// <summary>
        /// Left ist die linke, Right die rechte untere Schildecke, Middle deren Mitte; jede andere
        /// Angabe gilt als Right. Es wird immer ein neuer Punkt geliefert.
        /// </summary>
        public Point3D ActualReferencePoint
        {
            get
            {
                switch (m_eShieldReference)
                {
                    case eEquipmentReference.Left: return new Point3D(m_cl_Shield_WorldBottomLeft);
                    case eEquipmentReference.Middle: return ActualMidPoint;
                    default: return new Point3D(m_cl_Shield_WorldBottomRight);
                }
            }
        }

        public Point3D ActualMidPoint
        {
            get { return m_cl_Shield_WorldBottomLeft.MidPoint(m_cl_Shield_WorldBottomRight); }
        }

        /// <summary>
        /// clGps ist die gemessene Position der linken Antenne; Neigungen und Richtung in eUnit.
        /// </summary>
        public void SetPosition(Point3D clGps, double dNeigung_X, double dNeigung_Y, double dRichtung, eAldenorUnitAngle eUnit)
        {
            m_dMeasured_X_Degree = aldenorGeo.Rad2Angle(aldenorGeo.Angle2Rad(dNeigung_X, eUnit), eAldenorUnitAngle.Grad);
            m_dMeasured_Y_Degree = aldenorGeo.Rad2Angle(aldenorGeo.Angle2Rad(dNeigung_Y, eUnit), eAldenorUnitAngle.Grad);
            m_dMeasured_Rotation_Degree = aldenorGeo.Rad2Angle(aldenorGeo.Angle2Rad(dRichtung, eUnit), eAldenorUnitAngle.Grad);

            double dRotY = aldenorGeo.Angle2Rad(m_clTiltCalibrationX.NormalizedAngle(m_dMeasured_X_Degree, eAldenorUnitAngle.Grad), eAldenorUnitAngle.Grad);
            double dRotX = aldenorGeo.Angle2Rad(m_clTiltCalibrationY.NormalizedAngle(m_dMeasured_Y_Degree, eAldenorUnitAngle.Grad), eAldenorUnitAngle.Grad);
            double dRotZ = aldenorGeo.Angle2Rad(m_dMeasured_Rotation_Degree, eAldenorUnitAngle.Grad);

            // Die Antennenstange endet auf der Höhe der Schildunterkante.
            Point3D clAntennaLeftBottom = new Point3D(m_clDimensions.m_cl_GPS_AntennaLeft.X, m_clDimensions.m_cl_GPS_AntennaLeft.Y, m_clDimensions.m_cl_Shield_BottomLeft.Z);

            m_cl_Shield_BasePoint.Set(ToWorld(m_clDimensions.m_cl_BasePoint, clGps, dRotX, dRotY, dRotZ));
            m_cl_Shield_WorldBottomLeft.Set(ToWorld(m_clDimensions.m_cl_Shield_BottomLeft, clGps, dRotX, dRotY, dRotZ));
            m_cl_Shield_WorldBottomRight.Set(ToWorld(m_clDimensions.m_cl_Shield_BottomRight, clGps, dRotX, dRotY, dRotZ));
            m_cl_Shield_WorldAntennaLeftBottom.Set(ToWorld(clAntennaLeftBottom, clGps, dRotX, dRotY, dRotZ));
            m_cl_Caterpillar_WorldBasePoint.Set(ToWorld(m_clDimensions.m_cl_BasePoint_Caterpillar, clGps, dRotX, dRotY, dRotZ));
            m_cl_CaterpillarTrack_WorldBasePoint.Set(ToWorld(m_clDimensions.m_cl_BasePoint_CaterpillarTrack, clGps, dRotX, dRotY, dRotZ));
        }

        private Point3D ToWorld(Point3D clLocal, Point3D clGps, double dRotX, double dRotY, double dRotZ)
        {
            Point3D clNull = new Point3D();
            Point3D clPoint = new Point3D(clLocal.X - m_clDimensions.m_cl_GPS_AntennaLeft.X,
                                          clLocal.Y - m_clDimensions.m_cl_GPS_AntennaLeft.Y,
                                          clLocal.Z - m_clDimensions.m_cl_GPS_AntennaLeft.Z);
            clPoint.Rotation_Y_Axis(clNull, dRotY);
            clPoint.Rotation_X_Axis(clNull, dRotX);
            clPoint.Rotation_Z_Axis(clNull, dRotZ);
            clPoint.Add(clGps);
            return clPoint;
        }
    }
}
