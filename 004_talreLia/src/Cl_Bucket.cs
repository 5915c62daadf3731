/*
 * Computes where a bucket's two edge points lie in space, starting from the end point of a Cl_Boom
 * and a set of measured angles. SetPosition stores the angles in both degrees and radians, then
 * hands off to SetPosition_V1 or SetPosition_V2 depending on the dimensions' version. Both rebuild
 * the edge points from the boom point and the bucket dimensions. They then rotate those points by
 * the tilt, the tilt rotation, the vertical bucket angle and, for non-tilting buckets,
 * dOberwagenNeigung_Y. V2 also places quick hitch and tilt rotator points between the boom point
 * and the bucket. Results stay in shared fields read by the position properties,
 * ActualReferencePoint and ActualInclination, and last good values stand in when an angle comes
 * out NaN or its calculation throws.
 */
using System;
using System.Collections.Generic;
using aldenor;
using aldenor.GEO;
using aldenor.Matrix;
using System.Xml.Serialization;

namespace talreLia
{
        public class Cl_Bucket
        {
            /// <summary>
            /// Pivot point copied from the boom in V1, or from the tilt rotator point GTR in V2;
            /// the edge points are pitched about it in V1.
            /// </summary>
            internal Point3D m_clPosition1;
            /// <summary>
            /// Tilt pivot: Position1 moved down by Distance_GG2, or the tilt rotator point GRP in
            /// V2; tilt and tilt rotation turn the edge points about it.
            /// </summary>
            internal Point3D m_clPosition2a;
            /// <summary>
            /// Only set in V2: Position1 in the local frame where the quick hitch point G sits at
            /// (0,0,0). It is never rotated.
            /// </summary>
            internal Point3D m_clPosition1_0;
            /// <summary>
            /// Only set by V2 for tilt rotators and tilting buckets: the local-frame counterpart of
            /// m_clPosition2a.
            /// </summary>
            internal Point3D m_clPosition2a_0;

            /// <summary>
            /// Right bucket edge point (LoeffelSpitzeRechts): it lies at minus half the width in Y
            /// before any rotation.
            /// </summary>
            internal Point3D m_clPosition3;
            /// <summary>
            /// Left bucket edge point (LoeffelSpitzeLinks): it lies at plus half the width in Y
            /// before any rotation.
            /// </summary>
            internal Point3D m_clPosition4;

            /// <summary>
            /// Raw stick and bucket angles from the last SetPosition call, kept in degrees and
            /// radians. The degree fields are always in degrees, even when the caller passed
            /// another unit.
            /// </summary>
            internal double m_dStielMeasured_X_Degree, m_dStielMeasured_X_Rad;
            internal double m_dLoeffelMeasured_X_Degree, m_dLoeffelMeasured_Y_Degree;
            internal double m_dLoeffelMeasured_X_Rad, m_dLoeffelMeasured_Y_Rad;


            /// <summary>
            /// π minus the corrected HGJ angle in radians. It is restored from
            /// m_dNormalizedRotationPos1RadLast whenever the tilt angle comes out NaN.
            /// </summary>
            internal double m_dNormalizedRotationPos1Rad;
            /// <summary>
            /// Cross tilt actually applied to the edge points: either the calibrated sensor value
            /// or its compensated form, depending on m_bTiltNormalizeNull.
            /// </summary>
            internal double m_dNeigung_Y_NormNull_Degree, m_dNeigung_Y_NormNull_Rad;
            /// <summary>
            /// Rotation about Z around the tilt pivot. A value of exactly zero skips the Z
            /// rotation.
            /// </summary>
            internal double m_dTiltRotation_Degree, m_dTiltRotation_Rad;

            /// <summary>
            /// Last-good values. When the tilt calculation yields NaN, the tilt and rotation values
            /// are restored from these, so the bucket holds its previous pose instead of
            /// propagating NaN.
            /// </summary>
            internal double m_dRotationNeigungLast;
            internal double m_dNormalizedRotationPos1RadLast;
            /// <summary>
            /// HGJ angle in degrees from the previous V1 run. It is reused when the two-sensor
            /// cosine-law chain throws.
            /// </summary>
            private double m_dBetaVertLast;
            internal double m_dNeigung_Y_NormNull_RadLast;

            /// <summary>
            /// When true, the calibrated cross tilt is used as is. When false, it is divided by the
            /// cosine of the vertical bucket rotation, which can produce NaN.
            /// </summary>
            internal bool m_bTiltNormalizeNull = true;

             internal Cl_BucketDimensions m_clDimensions = null;

            internal Cl_AngleCalibrationContainer m_clTiltCalibration = null;

            /// <summary>
            /// Selects which edge point ActualReferencePoint returns. It defaults to the right
            /// edge.
            /// </summary>
            private eEquipmentReference m_eBucketReference = eEquipmentReference.Right;
            private eEquipmentReference m_eBucketAutoReference = eEquipmentReference.Right;

            /// <summary>
            /// Holds one target point per transformation pair, three in all, so index i here
            /// matches m_clTransformation.m_liPoints[i].
            /// </summary>
            internal List<Point3D> m_liZielPkt = new List<Point3D>();

            internal Ebene m_clEbene = new Ebene();
            internal aldenorTransformation m_clTransformation = new aldenorTransformation();

            //Z-Rotationsmatrix fuer Abtasthöhe an den BAK Kanten
            internal CL_aldenorMatrix m_clZRotationMatrix = new CL_aldenorMatrix(3, 3);
            internal Cl_QuickHitch m_clQuickHitch = new Cl_QuickHitch();
            internal Cl_TiltRotator m_clTiltRotator = new Cl_TiltRotator();

            /// <summary>
            /// Zeroes all angles and creates fresh points so that the rotation code never meets a
            /// null point. It also sets up three transformation pairs.
            /// </summary>
            public Cl_Bucket()
            {
                m_dStielMeasured_X_Degree = 0;
                m_dLoeffelMeasured_X_Degree = 0; m_dLoeffelMeasured_Y_Degree = 0;

                m_dStielMeasured_X_Rad = 0;
                m_dLoeffelMeasured_X_Rad = 0; m_dLoeffelMeasured_Y_Rad = 0;


                m_dNormalizedRotationPos1Rad = 0;
                m_dNeigung_Y_NormNull_Degree = 0; m_dNeigung_Y_NormNull_Rad = 0;
                m_dTiltRotation_Degree = 0; m_dTiltRotation_Rad = 0;

                m_dRotationNeigungLast = 0;

                m_clDimensions = new Cl_BucketDimensions();
                m_clTiltCalibration = new Cl_AngleCalibrationContainer(true);


                m_clPosition1 = new Point3D();
                m_clPosition2a = new Point3D();

                m_clPosition1_0 = new Point3D();
                m_clPosition2a_0 = new Point3D();

                m_clPosition3 = new Point3D();
                m_clPosition4 = new Point3D();


                // Builds three point pairs numbered "1" to "3" in both source and target, and adds
                // a matching empty target point to m_liZielPkt for each.
                for (int i = 0; i < 3; i++)
                {
                    aldenorPointTransform clPntTransform = new aldenorPointTransform();

                    clPntTransform.m_csPntNoUrsprung = (i+1).ToString();
                    clPntTransform.m_csPntNoZiel =  (i+1).ToString();

                    m_clTransformation.m_liPoints.Add(clPntTransform);

                    m_liZielPkt.Add(new Point3D());


                }
                // Source points span a right-angled frame: the origin plus points 10 units along X
                // and along Y.
                m_clTransformation.m_liPoints[0].m_clPntUrsprung.Set(0, 0, 0);
                m_clTransformation.m_liPoints[1].m_clPntUrsprung.Set(10, 0, 0);
                m_clTransformation.m_liPoints[2].m_clPntUrsprung.Set(0, 10, 0);



            }

            /// <summary>
            /// Dimensions des Tiltbuckets
            /// </summary>
            public Cl_BucketDimensions Dimensions
            {
                get { return m_clDimensions; }
                set { m_clDimensions = value; }
            }

            /// <summary>
            /// Tiltsensor Kalibrierung
            /// </summary>
             
            public Cl_AngleCalibrationContainer TiltCalibration
            {
                get { return m_clTiltCalibration; }
                // The setter reads the new value at once, so assigning null throws a
                // NullReferenceException. Any container assigned here is marked as a tilt-bucket
                // sensor.
                set 
                { 
                    m_clTiltCalibration = value;
                    m_clTiltCalibration.IsTiltBucketSensor = true;
                }
            }

            /// <summary>
            /// Tiltneigungoffset auf 0 setzen
            /// </summary>
            public bool TiltNormalizeNull
            {
                get { return m_bTiltNormalizeNull; }
                set { m_bTiltNormalizeNull = value; }
            }

            /// <summary>
            /// Nur vorhanden wenn der Tiltbucket fixed am Stiel angebracht wird
            /// </summary>
            [XmlIgnore()]
            public Point3D Position1
            {
                get { return m_clPosition1; }
                set { m_clPosition1 = value; }
            }

            /// <summary>
            /// Nur vorhanden wenn der Tiltbucket fixed am Stiel angebracht wird
            /// </summary>
            [XmlIgnore()]
            public Point3D Position2
            {
                get { return m_clPosition2a; }
                set { m_clPosition2a = value; }
            }

            /// <summary>
            /// Nur vorhanden wenn der Tiltbucket fixed am Stiel angebracht wird
            /// </summary>
            [XmlIgnore()]
            public Point3D LoeffelSpitzeRechts
            {
                get { return m_clPosition3; }
                set { m_clPosition3 = value; }
            }

            /// <summary>
            /// Runtime choice of the reference edge, not written to XML, like the position
            /// properties whose values SetPosition recomputes on every call.
            /// </summary>
            [XmlIgnore()]
            public eEquipmentReference ReferencePointPosition
            {
                get { return m_eBucketReference; }
                set { m_eBucketReference = value; }
            }

            [XmlIgnore()]
            public eEquipmentReference AutoReferencePointPosition
            {
                get { return m_eBucketAutoReference; }
                set { m_eBucketAutoReference = value; }
            }

            /// <summary>
            /// Returns a new point rather than the stored field for Left, Right and any other
            /// value: Left copies the left edge, and Right or an unknown value copies the right
            /// edge. Middle returns the result of MidPoint between the two edges directly.
            /// </summary>
            public Point3D ActualReferencePoint
            {
                get
                {
                    Point3D clRefPoint = new Point3D();
                    switch (m_eBucketReference)
                    {
                        case eEquipmentReference.Left:
                            clRefPoint.Set(m_clPosition4);

                             break;
                        case eEquipmentReference.Middle:
                            clRefPoint = m_clPosition3.MidPoint(m_clPosition4);
                            break;
                        case eEquipmentReference.Right:
                            clRefPoint.Set(m_clPosition3);
                            break;
                        default:
                            clRefPoint.Set(m_clPosition3);
                            break;
                    }

                    return clRefPoint;
                }
            }
            /// <summary>
            /// Midpoint of the two edge points, independent of ReferencePointPosition.
            /// </summary>
            public Point3D ActualMidPoint
            {
               get
               {
                   Point3D clRefPoint = m_clPosition3.MidPoint(m_clPosition4);
                   return clRefPoint;
               }
            }

            [XmlIgnore()]
            public Point3D LoeffelSpitzeLinks
            {
                get { return m_clPosition4; }
                set { m_clPosition4 = value; }
            }

            /// <summary>
            /// Bucket X angle in radians as last stored by SetPosition; it is not calibrated.
            /// </summary>
            [XmlIgnore()]
            public double LoeffelMeasuredAngleRad
            {
                get { return m_dLoeffelMeasured_X_Rad; }
            }

            [XmlIgnore()]
            public double TiltRotationRad
            {
                get { return m_dTiltRotation_Rad; }
            }


            /// <summary>
            /// Slope of the bucket edge across its width: asin of the right edge's height above the
            /// left edge divided by their 3D distance. Example: the right edge is 0.5 higher over a
            /// distance of 1, which gives asin(0.5) = 30°. A positive result means the right side
            /// is higher. Coincident points return 0 in any unit.
            /// </summary>
            public double ActualInclination(eAldenorUnitAngle eUnitAngle)
            {
                double c, dLen, dHeight;

                dLen = LoeffelSpitzeLinks.Distance3D(LoeffelSpitzeRechts);

                if (dLen == 0) return 0;

                dHeight = LoeffelSpitzeRechts.Z - LoeffelSpitzeLinks.Z;
                c = Math.Asin(dHeight / dLen);

                if (eUnitAngle == eAldenorUnitAngle.Radian)
                    return c;
                else
                    return aldenorGeo.Rad2Angle(c, eUnitAngle);

            }

            /// <summary>
            /// Wraps an angle into [0, 360) by whole turns. Example: -30 becomes 330, and 725
            /// becomes 365 and then 5. A NaN input fails both loop tests and comes back as NaN.
            /// </summary>
            private double CheckAngleDegree(double dAngleToCheck)
            {
                double dAngle = dAngleToCheck;
                while (dAngle >= 360) { dAngle -= 360; }
                while (dAngle < 0) { dAngle += 360; }
                return dAngle;
            }


            /// <summary>
            /// Returns asin(sin(tilt) · cos(roll)) in the caller's unit, and 0 when the bucket
            /// neither tilts nor has a tilt rotator. Example: tilt 30° and roll 60° give asin(0.5 ·
            /// 0.5) = 14.48°. A roll input of exactly 90 is replaced by 89.9 so that the cosine
            /// does not reach zero and wipe out the tilt.
            /// </summary>
            public double SimulationTiltAngle(double dOberwagenNeigung_Y, double _dLoeffelNeigungX, double _dLoeffelNeigungY, double _dRotation, eAldenorUnitAngle _eUnitAngle)
            {
                double dAngle = 0;
                if (!Dimensions.IsTilting && !Dimensions.WithTiltrotator) return dAngle;

                // X-Achsenverdrehung und Y-Achsenverdrehung
                double dRoll = aldenorGeo.Angle2Rad(_dLoeffelNeigungX == 90 ? 89.9 : _dLoeffelNeigungX, _eUnitAngle);

                double dTilt = aldenorGeo.Angle2Rad(_dLoeffelNeigungY, _eUnitAngle);

                double dCosPitch = Math.Cos(dRoll);
                double dSinTilt = Math.Sin(dTilt);

                dAngle = dSinTilt * dCosPitch;
                dAngle = Math.Asin(dAngle);

                dAngle = aldenorGeo.Rad2Angle(dAngle, _eUnitAngle);
                return dAngle;
            }


            private void Rotation_2P_Achse(Point3D clPoint, Point3D clStartPunkt, Point3D clEndPunkt,
            double dRotation_Rad)
            {
                //Rotation der momentanen Punktes um den Drehpunkt der Schaufel

                double dSchaufelRotationswinkel = aldenorGeo.Gon2Rad(25);

                //Rotationsmatrix für die Z-Achse aufbauen
                CL_aldenorMatrix clZAchsenVerdrehung = CL_aldenorMatrix.RotationLine_3D(clStartPunkt, clEndPunkt, dSchaufelRotationswinkel);
                //********************** für Z-Rotation ********************

                Point3D clZRotate = clZAchsenVerdrehung.Multiply(clPoint);
                clPoint.Set(clZRotate);
            }


            /// <summary>
            /// Version 1 pose. It derives the HGJ angle from either a separate bucket sensor or
            /// from the stick angle through a cosine-law linkage chain. It then places both edge
            /// points relative to the boom's m_clPosition2 as it stands, so the boom must be
            /// positioned first. Every exception is swallowed, leaving the points partly updated.
            /// </summary>
            internal void SetPosition_V1(Cl_Boom clStiel, double dOberwagenNeigung_Y,
                                        eAldenorUnitAngle _eUnitAngle)
            {
                double dWinkel_HGJ_Delta = 0;
                double dStielBeta = 0;
                double dAg = 0;
                double dBg = 0;
                double dCg = 0;
                double dHg = 0;
                double dDelta3 = 0;
                double dWinkel_HGJ_Degree = 0, dWinkel_HGJ_DegreeDelta = 0;

                eAldenorUnitAngle eDegree = eAldenorUnitAngle.Degree;

                try
                {
                    double dZwischenwinkel_HGJ_Degree;

                    // Separate X sensor: HGJ = 90 minus the calibrated bucket angle. Example: 30°
                    // calibrated gives HGJ 60°. With a delta of 5° that becomes 65°, and Pos1 =
                    // 180 − 65 = 115° (2.007 rad).
                    if (m_clDimensions.m_bDistinctSensorX)
                    {
                        dWinkel_HGJ_Degree = 90
                                             - clStiel.WinkelCalibration2.NormalizedAngleDegree(
                                                   m_dLoeffelMeasured_X_Degree, dOberwagenNeigung_Y, eDegree);

                        dWinkel_HGJ_DegreeDelta = dWinkel_HGJ_Degree + m_clDimensions.m_dWinkel_HGJ_Delta_Degree;
                        dWinkel_HGJ_Delta = aldenorGeo.Angle2Rad(dWinkel_HGJ_DegreeDelta, eDegree);
                        m_dNormalizedRotationPos1Rad = Math.PI - dWinkel_HGJ_Delta;
                    }
                    else
                    {
                        try
                        {
                            // Without a separate sensor, the linkage angle is the calibrated
                            // bucket angle minus the calibrated stick angle plus the stick's Beta3
                            // angle.
                            dZwischenwinkel_HGJ_Degree = clStiel.WinkelCalibration2.NormalizedAngle(m_dLoeffelMeasured_X_Degree, dOberwagenNeigung_Y, eDegree)
                                                    - clStiel.WinkelCalibration.NormalizedAngle(m_dStielMeasured_X_Degree, dOberwagenNeigung_Y, eDegree)
                                                    + clStiel.m_clDimensions.m_dWinkel_BGD_Beta3_Degree;

                            // The angle is wrapped first and then capped at 180, so a raw -20
                            // wraps to 340 and ends at 180. After wrapping, only the upper cap can
                            // apply.
                            dZwischenwinkel_HGJ_Degree = CheckAngleDegree(dZwischenwinkel_HGJ_Degree);

                            if (dZwischenwinkel_HGJ_Degree > 180) dZwischenwinkel_HGJ_Degree = 180;
                            if (dZwischenwinkel_HGJ_Degree < 0) dZwischenwinkel_HGJ_Degree = 0;

                            dStielBeta = aldenorGeo.Angle2Rad(dZwischenwinkel_HGJ_Degree, eDegree);

                            // Cosine-law chain over the stick lengths DF, DG, FH and the bucket
                            // length GH. Its two resulting angles, dCg and dHg, form the
                            // correction dDelta3 in degrees.
                            dAg = Cl_Boom.CosinusSatz2(clStiel.m_clDimensions.m_dLength_DF,
                                                                clStiel.m_clDimensions.m_dLength_DG, dStielBeta);
                            dBg = Cl_Boom.CosinusSatz1(clStiel.m_clDimensions.m_dLength_FH,
                                                                   m_clDimensions.m_dLength_GH, dAg);
                            dCg = Cl_Boom.CosinusSatz1(clStiel.m_clDimensions.Length_DG, dAg,
                                                               clStiel.m_clDimensions.Length_DF);
                            dHg = Cl_Boom.CosinusSatz1(
                                m_clDimensions.m_dLength_GH, dAg, clStiel.m_clDimensions.Length_FH);

                            dDelta3 = aldenorGeo.Rad2Angle(dCg, eDegree) + aldenorGeo.Rad2Angle(dHg, eDegree);

                            // HGJ from the stick side: 270 minus the calibrated stick angle, plus
                            // Beta3, plus the linkage correction.
                            dWinkel_HGJ_Degree = 270.0
                                                 - clStiel.WinkelCalibration.NormalizedAngleDegree(m_dStielMeasured_X_Degree, dOberwagenNeigung_Y, eDegree)
                                                  + clStiel.m_clDimensions.m_dWinkel_BGD_Beta3_Degree + dDelta3;
                        } catch (Exception ) {
                            // Any failure in the chain, such as a calibration or cosine-law call
                            // throwing, falls back to the previous HGJ. That value is then stored
                            // again as the new last value.
                            dWinkel_HGJ_Degree = m_dBetaVertLast;
                        }
                        m_dBetaVertLast = dWinkel_HGJ_Degree;
                        // The sign of the HGJ delta depends on which side of the stick carries the
                        // bucket sensor: it is added for the right side and subtracted for the
                        // left.
                        dWinkel_HGJ_DegreeDelta = clStiel.BucketSensorRight ? dWinkel_HGJ_Degree + m_clDimensions.m_dWinkel_HGJ_Delta_Degree
                                              : dWinkel_HGJ_Degree - m_clDimensions.m_dWinkel_HGJ_Delta_Degree;
                        dWinkel_HGJ_Delta = aldenorGeo.Angle2Rad(dWinkel_HGJ_DegreeDelta, eDegree);

                        m_dNormalizedRotationPos1Rad = Math.PI - dWinkel_HGJ_Delta;
                    }

                    // Both pivots start at the boom end. The tilt pivot sits Distance_GG2 lower in
                    // Z.
                    m_clPosition1.Set(clStiel.m_clPosition2);
                    m_clPosition2a.Set(clStiel.m_clPosition2);
                    m_clPosition2a.Z -= Dimensions.Distance_GG2;
                    m_clPosition3.Set(m_clPosition1);
                    m_clPosition4.Set(m_clPosition1);

                    // Edge points start in an unrotated pose: Length_GI back in X, Length_IJ down
                    // in Z, and half the width to each side. Example: a width of 2 puts Position3
                    // at Y−1 and Position4 at Y+1.
                    m_clPosition3.X -= m_clDimensions.Length_GI;
                    m_clPosition3.Y -= m_clDimensions.m_dBreite * 0.5;
                    m_clPosition3.Z -= m_clDimensions.Length_IJ;

                    m_clPosition4.X -= m_clDimensions.Length_GI;
                    m_clPosition4.Y += m_clDimensions.m_dBreite * 0.5;
                    m_clPosition4.Z -= m_clDimensions.Length_IJ;

                    // Vertical rotation = −(HGJ delta − 180 − GvertJ). Example: HGJ delta 200 and
                    // GvertJ 10 give 10, so the edges rotate by −10° about Y.
                    double dWinkel_GvertJ_Grad = (dWinkel_HGJ_DegreeDelta - 180 - Dimensions.m_dWinkel_GvertJ_Degree);
                    double dVertikalVerdrehungRad = aldenorGeo.Angle2Rad(-dWinkel_GvertJ_Grad, eAldenorUnitAngle.Degree);


                    if (Dimensions.IsTilting)
                    {
                        try
                        {
                            double dLoeffelNeigungQuerRad = m_clTiltCalibration.NormalizedAngleRad(m_dLoeffelMeasured_Y_Rad, eAldenorUnitAngle.Radian);

                            // Compensation divides sin(tilt) by sin(90° − v), that is cos(v).
                            // Example: tilt 10° and v 60° give asin(0.1736 / 0.5) = 20.3°. A ratio
                            // above 1 yields NaN, which is then replaced below.
                            if (!m_bTiltNormalizeNull)
                                m_dNeigung_Y_NormNull_Rad = Math.Asin(Math.Sin(dLoeffelNeigungQuerRad) / Math.Sin(Math.PI / 2.0 - dVertikalVerdrehungRad));
                            else
                                m_dNeigung_Y_NormNull_Rad = dLoeffelNeigungQuerRad;

                            if (Double.IsNaN(m_dNeigung_Y_NormNull_Rad))
                            {
                                m_dNeigung_Y_NormNull_Rad = m_dNeigung_Y_NormNull_RadLast;
                                m_dNormalizedRotationPos1Rad = m_dNormalizedRotationPos1RadLast;
                            }
                            else
                            {
                                m_dNeigung_Y_NormNull_RadLast = m_dNeigung_Y_NormNull_Rad;
                                m_dNormalizedRotationPos1RadLast = m_dNormalizedRotationPos1Rad;
                            }

                            m_dNeigung_Y_NormNull_Degree = aldenorGeo.Rad2Angle(m_dNeigung_Y_NormNull_Rad, eAldenorUnitAngle.Degree);
                            // Tilt and tilt rotation turn the edges about the tilt pivot while
                            // they are still in the unrotated pose. Swapping these steps with the
                            // following Y rotation would move the tilt axis and give different
                            // edge points.
                            m_clPosition3.Rotation_X_Axis(m_clPosition2a, m_dNeigung_Y_NormNull_Rad);
                            m_clPosition4.Rotation_X_Axis(m_clPosition2a, m_dNeigung_Y_NormNull_Rad);

                            if (m_dTiltRotation_Rad != 0)
                            {
                                m_clPosition3.Rotation_Z_Axis(m_clPosition2a, m_dTiltRotation_Rad);
                                m_clPosition4.Rotation_Z_Axis(m_clPosition2a, m_dTiltRotation_Rad);
                            }
                        }
                        catch { 
                        
                        }
                    }

                    // Pitches both edges about Position1 by the vertical rotation. This runs even
                    // if the tilt block threw, because that exception is caught inside the block.
                    m_clPosition3.Rotation_Y_Axis(m_clPosition1, dVertikalVerdrehungRad);
                    m_clPosition4.Rotation_Y_Axis(m_clPosition1, dVertikalVerdrehungRad);

                    // Only non-tilting buckets are rolled by dOberwagenNeigung_Y about Position1,
                    // converted with the caller's unit.
                    if (!Dimensions.IsTilting && dOberwagenNeigung_Y != 0)
                    {
                         double dOberwagenNeigung_Y_Rad = aldenorGeo.Angle2Rad(dOberwagenNeigung_Y, _eUnitAngle);
                         m_clPosition3.Rotation_X_Axis(m_clPosition1, dOberwagenNeigung_Y_Rad);
                         m_clPosition4.Rotation_X_Axis(m_clPosition1, dOberwagenNeigung_Y_Rad);
                    }

                   
                }
                catch
                {
                }
            }

            /// <summary>
            /// Version 2 pose. It chains the boom point G through the quick hitch point GS to the
            /// tilt rotator points GRP and GTR. It builds both a world copy from the boom point and
            /// a local copy with G at the origin, then places and rotates the edge points. The HGJ
            /// angle always comes from the bucket sensor here.
            /// </summary>
            internal void SetPosition_V2(Cl_Boom clStiel, double dOberwagenNeigung_Y, eAldenorUnitAngle _eUnitAngle)
            {
                double dWinkel_HGJ_Delta = 0;
                double dWinkel_HGJ_Degree = 0, dWinkel_HGJ_DegreeDelta = 0;

                eAldenorUnitAngle eDegree = eAldenorUnitAngle.Degree;

                try
                {
                    // Same single-sensor formula as V1: HGJ = 90 minus the calibrated bucket
                    // angle, plus the configured delta, then π minus that for Pos1.
                    dWinkel_HGJ_Degree = 90 - clStiel.WinkelCalibration2.NormalizedAngleDegree(m_dLoeffelMeasured_X_Degree, dOberwagenNeigung_Y, eDegree);


                    dWinkel_HGJ_DegreeDelta = dWinkel_HGJ_Degree + m_clDimensions.m_dWinkel_HGJ_Delta_Degree;
                    dWinkel_HGJ_Delta = aldenorGeo.Angle2Rad(dWinkel_HGJ_DegreeDelta, eDegree);
                    m_dNormalizedRotationPos1Rad = Math.PI - dWinkel_HGJ_Delta;

                    
                    // Quickhitch
                    m_clQuickHitch.m_clPoint_G.Set(clStiel.m_clPosition2);
                    // World chain: G is the boom end, GS = G plus the quick hitch offset, and GRP
                    // and GTR are GS plus their tilt rotator offsets. Each point is first set and
                    // then offset, so the offsets do not accumulate across calls.
                    m_clQuickHitch.m_clPoint_GS.Set(clStiel.m_clPosition2);
                    m_clQuickHitch.m_clPoint_GS.Add(m_clDimensions.m_clQuickHitchDimensions.m_clOffset_G_GS);
                    
                    // TiltRotator
                    m_clTiltRotator.m_clPoint_GS.Set(m_clQuickHitch.m_clPoint_GS);
                    m_clTiltRotator.m_clPoint_GRP.Set(m_clQuickHitch.m_clPoint_GS);
                    m_clTiltRotator.m_clPoint_GTR.Set(m_clQuickHitch.m_clPoint_GS);
                    m_clTiltRotator.m_clPoint_GRP.Add(m_clDimensions.m_clTiltRotatorDimensions.m_clOffset_GS_GRP);
                    m_clTiltRotator.m_clPoint_GTR.Add(m_clDimensions.m_clTiltRotatorDimensions.m_clOffset_GS_GTR);

                    // Quickhitch
                    m_clQuickHitch.m_clPoint_G_0.Set(0,0,0);
                    // Local chain built from the same offsets with G fixed at (0,0,0). These _0
                    // points are never rotated, so they describe the attachment in its own frame.
                    m_clQuickHitch.m_clPoint_GS_0.Set(m_clDimensions.m_clQuickHitchDimensions.m_clOffset_G_GS);
                    // TiltRotator
                    m_clTiltRotator.m_clPoint_GS_0.Set(m_clQuickHitch.m_clPoint_GS_0);
                    m_clTiltRotator.m_clPoint_GRP_0.Set(m_clQuickHitch.m_clPoint_GS_0);
                    m_clTiltRotator.m_clPoint_GTR_0.Set(m_clQuickHitch.m_clPoint_GS_0);
                    m_clTiltRotator.m_clPoint_GRP_0.Add(m_clDimensions.m_clTiltRotatorDimensions.m_clOffset_GS_GRP);
                    m_clTiltRotator.m_clPoint_GTR_0.Add(m_clDimensions.m_clTiltRotatorDimensions.m_clOffset_GS_GTR);

                    // 2a-m
                    m_clPosition1.Set(m_clTiltRotator.m_clPoint_GTR);
                    m_clPosition1_0.Set(m_clTiltRotator.m_clPoint_GTR_0);
                    
                    // 3-m
                    if (m_clDimensions.m_bWithTiltrotator)
                    {
                        //Bei Tiltrotator m_clPosition2a und m_clPosition2a_0 an den Tiltrotator binden
                        m_clPosition2a.Set(m_clTiltRotator.m_clPoint_GRP);
                        m_clPosition2a_0.Set(m_clTiltRotator.m_clPoint_GRP_0);
                    } else if (m_clDimensions.m_bIsTilting)
                    {
                        //Bei Tiltbucket m_clPosition2a und m_clPosition2a_0 an m_clPosition1 und m_clPosition1_0 binden
                        m_clPosition2a.Set(m_clPosition1);
                        m_clPosition2a.Z -= Dimensions.Distance_GG2;
                        m_clPosition2a_0.Set(m_clPosition1_0);
                        m_clPosition2a_0.Z -= Dimensions.Distance_GG2;
                    }
                    else
                         // Zur Sicherheit für den nächsten IF - ELSE if
                         m_clPosition2a.Set(m_clPosition1);

                    // Edge points get the same GI, IJ and half-width offsets as in V1, but from
                    // GTR instead of the boom end.
                    m_clPosition3.Set(m_clPosition1);
                    m_clPosition4.Set(m_clPosition1);

                    m_clPosition3.X -= m_clDimensions.Length_GI;
                    m_clPosition3.Y -= m_clDimensions.m_dBreite * 0.5;
                    m_clPosition3.Z -= m_clDimensions.Length_IJ;

                    m_clPosition4.X -= m_clDimensions.Length_GI;
                    m_clPosition4.Y += m_clDimensions.m_dBreite * 0.5;
                    m_clPosition4.Z -= m_clDimensions.Length_IJ;

                    double dWinkel_GvertJ_Grad = (dWinkel_HGJ_DegreeDelta - 180 - Dimensions.m_dWinkel_GvertJ_Degree);
                    double dVertikalVerdrehungRad = aldenorGeo.Angle2Rad(-dWinkel_GvertJ_Grad, eAldenorUnitAngle.Degree);


                    // Tilt handling runs for tilt rotators as well as tilting buckets. Unlike V1,
                    // the Z rotation by the tilt rotation is applied here before the cross tilt
                    // about X.
                    if (m_clDimensions.m_bWithTiltrotator || m_clDimensions.m_bIsTilting)
                    {
                        try
                        {
                            if (m_dTiltRotation_Rad != 0)
                            {
                                try
                                {
                                    m_clPosition3.Rotation_Z_Axis(m_clPosition2a, m_dTiltRotation_Rad);
                                    m_clPosition4.Rotation_Z_Axis(m_clPosition2a, m_dTiltRotation_Rad);
                                }
                                catch {  }
                             }

                            // Same compensation and NaN fallback as V1: a NaN tilt restores both
                            // the last tilt and the last Pos1 rotation.
                            double dLoeffelNeigungQuerRad = m_clTiltCalibration.NormalizedAngleRad(m_dLoeffelMeasured_Y_Rad, eAldenorUnitAngle.Radian);
                            

                            if (!m_bTiltNormalizeNull)
                                m_dNeigung_Y_NormNull_Rad = Math.Asin(Math.Sin(dLoeffelNeigungQuerRad) / Math.Sin(Math.PI / 2.0 - dVertikalVerdrehungRad));
                            else
                                m_dNeigung_Y_NormNull_Rad = dLoeffelNeigungQuerRad;

                            if (Double.IsNaN(m_dNeigung_Y_NormNull_Rad))
                            {
                                m_dNeigung_Y_NormNull_Rad = m_dNeigung_Y_NormNull_RadLast;
                                m_dNormalizedRotationPos1Rad = m_dNormalizedRotationPos1RadLast;
                            }
                            else
                            {
                                m_dNeigung_Y_NormNull_RadLast = m_dNeigung_Y_NormNull_Rad;
                                m_dNormalizedRotationPos1RadLast = m_dNormalizedRotationPos1Rad;
                            }

                            // for quickhitch, Tiltrotator, Tilting
                            m_dNeigung_Y_NormNull_Degree = aldenorGeo.Rad2Angle(m_dNeigung_Y_NormNull_Rad, eAldenorUnitAngle.Degree);

                            m_clPosition3.Rotation_X_Axis(m_clPosition2a, m_dNeigung_Y_NormNull_Rad);
                            m_clPosition4.Rotation_X_Axis(m_clPosition2a, m_dNeigung_Y_NormNull_Rad);
                        }
                        catch { }
                    }

                    
                    // for quickhitch, Tiltrotator, Tilting
                    m_clQuickHitch.m_clPoint_GS.Rotation_Y_Axis(m_clQuickHitch.m_clPoint_G, dVertikalVerdrehungRad);
                    m_clTiltRotator.m_clPoint_GS.Rotation_Y_Axis(m_clQuickHitch.m_clPoint_G, dVertikalVerdrehungRad);
                    m_clTiltRotator.m_clPoint_GRP.Rotation_Y_Axis(m_clQuickHitch.m_clPoint_G, dVertikalVerdrehungRad);
                    m_clTiltRotator.m_clPoint_GTR.Rotation_Y_Axis(m_clQuickHitch.m_clPoint_G, dVertikalVerdrehungRad);

                    // for Tilting and other stuff
                    m_clPosition3.Rotation_Y_Axis(m_clQuickHitch.m_clPoint_G, dVertikalVerdrehungRad);
                    m_clPosition4.Rotation_Y_Axis(m_clQuickHitch.m_clPoint_G, dVertikalVerdrehungRad);
                    
                    // As in V1, only non-tilting buckets are rolled by dOberwagenNeigung_Y, here
                    // about G for the attachment points as well as the edges.
                    if (!Dimensions.IsTilting && dOberwagenNeigung_Y != 0)
                    {
                         double dOberwagenNeigung_Y_Rad = aldenorGeo.Angle2Rad(dOberwagenNeigung_Y, _eUnitAngle);
                         // for quickhitch, Tiltrotator, Tilting
                         m_clQuickHitch.m_clPoint_GS.Rotation_X_Axis(m_clQuickHitch.m_clPoint_G, dOberwagenNeigung_Y_Rad);
                         m_clTiltRotator.m_clPoint_GS.Rotation_X_Axis(m_clQuickHitch.m_clPoint_G, dOberwagenNeigung_Y_Rad);
                         m_clTiltRotator.m_clPoint_GRP.Rotation_X_Axis(m_clQuickHitch.m_clPoint_G, dOberwagenNeigung_Y_Rad);
                         m_clTiltRotator.m_clPoint_GTR.Rotation_X_Axis(m_clQuickHitch.m_clPoint_G, dOberwagenNeigung_Y_Rad);

                         // for Tilting and other stuff
                         m_clPosition3.Rotation_X_Axis(m_clQuickHitch.m_clPoint_G, dOberwagenNeigung_Y_Rad);
                         m_clPosition4.Rotation_X_Axis(m_clQuickHitch.m_clPoint_G, dOberwagenNeigung_Y_Rad);
                    }
                }
                catch { }
            }

                /// <summary>
                /// Entry point per measurement. It stores the inputs before computing, because V1
                /// and V2 read the angles from the fields, not from parameters. Example: with
                /// radian input 0.5, the degree field first holds 0.5 and is then rewritten to
                /// 28.65. Version 1 uses SetPosition_V1, and every other version number uses
                /// SetPosition_V2. Exceptions are swallowed, so the points may keep previous or
                /// partly updated values.
                /// </summary>
                internal void SetPosition(Cl_Boom clStiel, double _dStielNeigungX, double dOberwagenNeigung_Y, double _dLoeffelNeigungX, double _dLoeffelNeigungY, double _dTiltRotation, eAldenorUnitAngle _eUnitAngle)
            {
                try
                {
                    m_dStielMeasured_X_Degree = _dStielNeigungX;
                    m_dLoeffelMeasured_X_Degree = _dLoeffelNeigungX;
                    m_dLoeffelMeasured_Y_Degree = _dLoeffelNeigungY;
                    m_dTiltRotation_Degree = _dTiltRotation;

                    m_dStielMeasured_X_Rad = aldenorGeo.Angle2Rad(_dStielNeigungX, _eUnitAngle);
                    m_dLoeffelMeasured_X_Rad = aldenorGeo.Angle2Rad(_dLoeffelNeigungX, _eUnitAngle);
                    m_dLoeffelMeasured_Y_Rad = aldenorGeo.Angle2Rad(_dLoeffelNeigungY, _eUnitAngle);
                    m_dTiltRotation_Rad = aldenorGeo.Angle2Rad(_dTiltRotation, _eUnitAngle);

                    if (_eUnitAngle != eAldenorUnitAngle.Degree)
                    {
                        m_dStielMeasured_X_Degree = aldenorGeo.Rad2Angle(m_dStielMeasured_X_Rad, eAldenorUnitAngle.Degree);
                        m_dLoeffelMeasured_X_Degree = aldenorGeo.Rad2Angle(m_dLoeffelMeasured_X_Rad, eAldenorUnitAngle.Degree);
                        m_dLoeffelMeasured_Y_Degree = aldenorGeo.Rad2Angle(m_dLoeffelMeasured_Y_Rad, eAldenorUnitAngle.Degree);
                        m_dTiltRotation_Degree = aldenorGeo.Rad2Angle(m_dTiltRotation_Rad, eAldenorUnitAngle.Degree);
                    }

                    if (m_clDimensions.m_nVersion == 1)
                        SetPosition_V1(clStiel, dOberwagenNeigung_Y, _eUnitAngle);
                    else
                        SetPosition_V2(clStiel, dOberwagenNeigung_Y, _eUnitAngle);

                }
                catch
                {
                }
            }


        }
}
