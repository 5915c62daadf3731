/*
 * Models one boom or stick segment. From two tilt inputs it places the segment's second point
 * relative to its first, using the segment length and an angle calibration table. It also derives
 * bucket linkage lengths and angles from measured bucket and boom dimensions. SetPosition is the
 * per-update step: it overwrites both positions and the measured and normalized angles, which the
 * angle getters and the debug drawing methods then read. BucketCalibration writes derived values
 * into the passed bucket's dimensions and, in the simple linkage case, writes the Beta3 angle into
 * this segment's own dimensions. The static triangle helpers work in radians, and the DrawPoint
 * and DeletePoint methods keep one VectorDraw sphere per point, created on the first draw and
 * moved afterwards.
 */
using System;

using aldenor.GEO;

using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdFigures;

namespace talreLia
{
    public class Cl_Boom
    {
        /// <summary>
        /// Only stored and exposed through IsStick; no computation in this class branches on it.
        /// </summary>
        internal bool m_bIsStick = false;                     // False: Boom, True: Stick

        internal bool m_bBucketSensorRight = true;            // Bucket Sensor right or left side

        /// <summary>
        /// Segment geometry: m_dLength sets how far Position2 lies from Position1 in SetPosition,
        /// the linkage lengths feed BucketCalibration, and BucketCalibration writes Beta3 back
        /// here.
        /// </summary>
        internal Cl_BoomDimensions m_clDimensions;

        /// <summary>
        /// Raw first tilt input, converted to radians by SetPosition before any calibration.
        /// </summary>
        internal double m_dMeasuredAngleRad;
        /// <summary>
        /// Set from the first calibration table on each SetPosition call and kept in radians; it
        /// fixes the direction from Position1 to Position2.
        /// </summary>
        internal double m_dNormalizedAngleRad;                // Angle to calibrated table

        internal double m_dNeigungLastRad;
        internal double m_dRotationLast;
        internal Point3D m_clPosition1;                       // 1. Werkzeug-Punkt oder Boom/Positionierungs-Punkt
        internal Point3D m_clPosition2;                       // 2. Werkzeug-Punkt oder Boom/Drehungs-Punkt 
        /// <summary>
        /// Read by SetPosition and by both NormalizedAngle overloads that take a measured angle;
        /// filled by AddItem_AngleCalibration.
        /// </summary>
        internal Cl_AngleCalibrationContainer m_clWklCalibration = new Cl_AngleCalibrationContainer();
        /// <summary>
        /// Within this class this second table is only filled and cleared; no angle is computed
        /// from it.
        /// </summary>
        internal Cl_AngleCalibrationContainer m_clWklCalibration2 = new Cl_AngleCalibrationContainer();

        /// <summary>
        /// Null means no sphere exists yet, so the next DrawPoint1Position creates one instead of
        /// moving it.
        /// </summary>
        internal vdHandle m_vdHDL_PointPosition1 = null;
        /// <summary>
        /// The position at which the sphere was last drawn, kept apart from Position1 so the next
        /// draw can move the sphere by the difference.
        /// </summary>
        internal Point3D m_clLastPointPosition1 = null;

        internal vdHandle m_vdHDL_PointPosition2 = null;
        internal Point3D m_clLastPointPosition2 = null;

        /// <summary>
        /// Gives each instance its own dimensions and position objects. The default length is 1.0,
        /// so SetPosition yields a unit-length offset until a real length is set.
        /// </summary>
        public Cl_Boom()
        {
            m_bIsStick = false;
            m_bBucketSensorRight = true;
            m_clDimensions = new Cl_BoomDimensions();
            m_dMeasuredAngleRad = 0.0;
            m_dNormalizedAngleRad = 0.0;
            m_dNeigungLastRad = 0.0;
            m_dRotationLast = 0.0;
            m_clPosition1 = new Point3D();
            m_clPosition2 = new Point3D();
        }

        #region Public Members

        public bool IsStick
        {
            get { return m_bIsStick; }
            set { m_bIsStick = value; }
        }

        public bool BucketSensorRight
        {
            get { return m_bBucketSensorRight; }
            set { m_bBucketSensorRight = value; }
        }

        public Cl_BoomDimensions Dimensions
        {
            get { return m_clDimensions; }
            set { m_clDimensions = value; }
        }

        public Cl_AngleCalibrationContainer WinkelCalibration
        {
            get { return m_clWklCalibration; }
            set { m_clWklCalibration = value; }
        }

        public Cl_AngleCalibrationContainer WinkelCalibration2
        {
            get { return m_clWklCalibration2; }
            set { m_clWklCalibration2 = value; }
        }

        /// <summary>
        /// XmlIgnore keeps these per-update values out of XML serialization, unlike the calibration
        /// tables and dimensions, which carry no such attribute.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Point3D Position1
        {
            get { return m_clPosition1; }
            set { m_clPosition1 = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Point3D Position2                                                                   // Pivot point to the next boom or bucket
        {
            get { return m_clPosition2; }
            set { m_clPosition2 = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public double MeasuredAngleRad
        { 
            get { return m_dMeasuredAngleRad; }
            set { m_dMeasuredAngleRad = value; }
        }

        /// <summary>
        /// Returns the value cached by the last SetPosition, converted from radians; unlike the
        /// overloads below it does not consult the table again.
        /// </summary>
        public double NormalizedAngle(eAldenorUnitAngle eUnitAngle)
        { return aldenorGeo.Rad2Angle(m_dNormalizedAngleRad, eUnitAngle); }
        
        /// <summary>
        /// Looks a measured angle up in the first calibration table on demand and leaves the cached
        /// state unchanged.
        /// </summary>
        public double NormalizedAngle(double dMeasuredAngle, eAldenorUnitAngle eUnitAngle)
        { return m_clWklCalibration.NormalizedAngle(dMeasuredAngle, eUnitAngle); }

        public double NormalizedAngleRad(double dMeasuredAngle, eAldenorUnitAngle eUnitAngle)
        { return m_clWklCalibration.NormalizedAngleRad(dMeasuredAngle, eUnitAngle); }

        public double MeasuredAngle(eAldenorUnitAngle eUnitAngle)
        { return aldenorGeo.Rad2Angle(m_dMeasuredAngleRad, eUnitAngle); }

        public double NeigungLast(eAldenorUnitAngle eUnitAngle)
        { return aldenorGeo.Rad2Angle(this.m_dNeigungLastRad, eUnitAngle); }

        #endregion

        #region Functions

        /// <summary>
        /// Recomputes both points from a start point and two tilt inputs given in eUnitAngle. Both
        /// inputs are calibrated into an elevation angle that sets the X and Z offset of Position2.
        /// The second input then rotates that vertical offset about the X axis.
        /// </summary>
        internal void SetPosition(Point3D clStartPosition, double dNeigungX, double dNeigungY, eAldenorUnitAngle eUnitAngle)
        {
            m_clPosition1.Set(clStartPosition);
            // Starting Position2 at Position1 makes the offsets below relative to the first point.
            m_clPosition2.Set(m_clPosition1);

            m_dMeasuredAngleRad = aldenorGeo.Angle2Rad(dNeigungX, eUnitAngle);

            double dZRotationRad = aldenorGeo.Angle2Rad(dNeigungY, eUnitAngle);

            m_dNormalizedAngleRad = aldenorGeo.Angle2Rad(this.WinkelCalibration.NormalizedAngle(dNeigungX, dNeigungY, eUnitAngle), eUnitAngle);

            // Horizontal reach: a length of 2 and a normalized angle of 30 degrees add 1.732 to X
            // here and 1.0 to Z below.
            m_clPosition2.X += m_clDimensions.m_dLength * Math.Cos(m_dNormalizedAngleRad);
            
            double dZ = m_clDimensions.m_dLength * Math.Sin(m_dNormalizedAngleRad);
            m_clPosition2.Z += dZ;

            // The half-angle products equal dZ·sin(r) and dZ·(1 − cos(r)). After both subtractions
            // the vertical offset is rotated by r about the X axis: Y gains −dZ·sin(r) and the Z
            // offset ends at dZ·cos(r). With dZ 1.0 and r 90 degrees, Y drops by 1.0 and the Z
            // offset returns to 0; with r 0 nothing changes.
            double dDeltaY = dZ * 2.0 * Math.Cos(dZRotationRad * 0.5) * Math.Sin(dZRotationRad * 0.5);
            dZ = dZ * 2.0 * Math.Sin(dZRotationRad * 0.5) * Math.Sin(dZRotationRad * 0.5);
            m_clPosition2.Y -= dDeltaY;
            m_clPosition2.Z -= dZ;
        }

        /// <summary>
        /// Entries go into the first table, which SetPosition and the NormalizedAngle overloads
        /// read.
        /// </summary>
        public void AddItem_AngleCalibration(double dWinkel, double dHoehe, eAldenorUnitAngle eUnitAngle)
        { this.m_clWklCalibration.Add(new Cl_AngleCalibration(dWinkel, dHoehe, eUnitAngle)); }

        internal void AddItem_AngleCalibration2(double dWinkel, double dHoehe, eAldenorUnitAngle eUnitAngle)
        { this.m_clWklCalibration2.Add(new Cl_AngleCalibration(dWinkel, dHoehe, eUnitAngle)); }

        public void Clear_AngleCalibration() { m_clWklCalibration.Clear(); }

        public void Clear_AngleCalibration2() { m_clWklCalibration2.Clear(); }


        /// <summary>
        /// Law of cosines for the angle between sides A and B that lies opposite side C, in
        /// radians. For example, A 3, B 4 and C 5 give a cosine of 0 and return π/2. A cosine just
        /// above 1, below 1.01, is clamped to 1 and yields 0; larger values throw, and
        /// BucketCalibration turns that into a message.
        /// </summary>
        public static double CosinusSatz1(double dA, double dB, double dC)
        {
            // Cosinussatz (Dreick mit allen drei Seitenlängen)

            double dU = (dA * dA + dB * dB - dC * dC) / (2.0 * dA * dB);
            double dWinkel;
            if (dU > 1.0)
            {
                if (dU < 1.01) dU = 1.0;
                else throw new Exception("Undefinied CosinusSatz");
            }

            dWinkel = Math.Acos(dU);
            return dWinkel;
        }

        /// <summary>
        /// Law of cosines for the side opposite the angle between A and B; for A 3, B 4 and π/2 it
        /// returns 5.
        /// </summary>
        public static double CosinusSatz2(double dA, double dB, double dAlphaRad)
        {
            // Seitenberechnung (Dreick mit zwei Seiten und einem zwischenliegenden Winkel)
            double dResult = Math.Sqrt(dA * dA + dB * dB - 2.0 * dA * dB * Math.Cos(dAlphaRad));
            return dResult; 
        }

        /// <summary>
        /// Law of sines: returns the angle opposite side A when angle γ lies opposite side C. Asin
        /// yields only the acute solution, so the code builds the third angle and checks whether
        /// B/sin(third) matches C/sin(γ). On a mismatch it takes the obtuse solution π − α instead.
        /// </summary>
        public static double SinusSatz(double dGammaRad, double dA, double dC, double dB)
        {
            // Sinussatz (Dreick mit einseitigen Winkel zwei weiteren Seiten)
            double dDummy;
            double dSin = Math.Sin(dGammaRad);
            dDummy = (dSin * dA / dC);
            double dAofAsinSatz = Math.Asin(dDummy);
            double dCofAsinSatz = Math.PI - dGammaRad - dAofAsinSatz;
            double dSin2 = Math.Sin(dCofAsinSatz);
            double dDummy1 = dB / dSin2;
            double dDummy2 = dC / dSin;
            double dInv = Math.Abs(dDummy1 - dDummy2);
            double dLog10 = Math.Log10(dDummy2);
            // The tolerance scales with the size of C/sin(γ): for 250, log10 is 2.39, the
            // truncation gives 2 and dCmp is 0.001, about five significant digits.
            int nLog10 = (int)dLog10;
            double dCmp = Math.Pow(10, nLog10 - 5);     
            // dCmp = den ersten Kommastellen nach dem Dezimal-Punkt von dDummy2 bzw. SIN(GAMMA)
            if (dInv > dCmp)
                dAofAsinSatz = Math.PI - dAofAsinSatz;
            
            return dAofAsinSatz;
        }

        /// <summary>
        /// Derives bucket linkage values for the simple case (version 1). Unless the bucket has a
        /// distinct X sensor, it also derives this segment's Beta3 angle. Any exception in the try
        /// block, including one thrown by CosinusSatz1, is caught and shown in a message box with
        /// the step counter; values written before the failure remain.
        /// </summary>
        public void BucketCalibration(Cl_Bucket clBucket)
        {
            // Step counter reported in the error message; it names the law-of-cosines call that
            // failed, and 0 means a failure before the first one.
            int icount = 0;
            try
            {
                clBucket.m_clDimensions.m_nVersion = 1;

                // GI/GJ is the cosine of the angle at G in a right triangle with hypotenuse GJ.
                // Example: GI 3 and GJ 5 give about 53.13 degrees, IJ 4, a delta angle of 126.87
                // and a GvertJ angle of 36.87 degrees. With KJ 1, GG2 becomes 3 and G2J becomes
                // √10 ≈ 3.162.
                double adValue = aldenorGeo.Rad2Angle(Math.Acos(clBucket.m_clDimensions.Length_GI / clBucket.m_clDimensions.Length_GJ), eAldenorUnitAngle.eAldenorUnitAngle_DEG);

                double dVar = clBucket.m_clDimensions.Length_GJ;
                double dUnter = clBucket.m_clDimensions.Length_GI;
                clBucket.m_clDimensions.Length_IJ = Math.Sqrt(dVar * dVar - dUnter * dUnter);

                clBucket.m_clDimensions.Distance_GG2 = clBucket.m_clDimensions.Length_IJ - clBucket.m_clDimensions.Length_KJ;
                dVar = clBucket.m_clDimensions.Length_KJ;
                clBucket.m_clDimensions.Length_G2J = Math.Sqrt(dVar * dVar + dUnter * dUnter);

                double ad_HGJ_Delta_Degree = 180.0 - adValue;

                clBucket.m_clDimensions.m_dWinkel_HGJ_Delta_Degree = ad_HGJ_Delta_Degree;
                clBucket.m_clDimensions.m_dWinkel_GvertJ_Degree = 90.0 - adValue;
                clBucket.m_clDimensions.m_dWinkel_GvertJ_Rad = aldenorGeo.Angle2Rad(clBucket.m_clDimensions.m_dWinkel_GvertJ_Degree,
                                                                                eAldenorUnitAngle.eAldenorUnitAngle_DEG);

                // Beta3 is derived only when there is no distinct X sensor; otherwise the existing
                // value stays.
                if (!clBucket.m_clDimensions.m_bDistinctSensorX)
                {
                    double dLength_GF = clBucket.m_clDimensions.m_dLength_GF;

                    icount = 1;
                    double dRadBGK = CosinusSatz1(clBucket.m_clDimensions.m_dLength_GH,
                                                                this.m_clDimensions.m_dLength_FH,
                                                               dLength_GF);

                    icount = 2;
                    double dRadBGK2 = CosinusSatz1(this.m_clDimensions.m_dLength_DF,
                                                               this.m_clDimensions.m_dLength_DG,
                                                               dLength_GF);

                    icount = 3;
                    double dRadBGK5 = aldenorGeo.Rad2Angle(CosinusSatz1(this.m_clDimensions.Length_DG,
                                                 dLength_GF,
                                                 this.m_clDimensions.Length_DF),
                                                eAldenorUnitAngle.eAldenorUnitAngle_DEG);

                    icount = 4;
                    double dRadDGH = aldenorGeo.Rad2Angle(CosinusSatz1(clBucket.m_clDimensions.m_dLength_GH,
                                                dLength_GF,
                                                this.m_clDimensions.Length_FH),
                                               eAldenorUnitAngle.eAldenorUnitAngle_DEG);

                    // Angle at G made of the two neighbouring triangle angles, in degrees.
                    double dAngH2 = dRadBGK5 + dRadDGH;

                    icount = 5;
                    double dRadFGJ = aldenorGeo.Rad2Angle(CosinusSatz1(this.m_clDimensions.m_dLength,
                                                clBucket.m_clDimensions.m_dLength_GJ,
                                                clBucket.m_clDimensions.m_dLength_BJ),
                                               eAldenorUnitAngle.eAldenorUnitAngle_DEG);

                    // What remains of a full turn at G after the three angles around it; it is
                    // stored on this segment, not on the bucket.
                    this.m_clDimensions.m_dWinkel_BGD_Beta3_Degree = 360.0 - (dRadFGJ + ad_HGJ_Delta_Degree + dAngH2);
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Error #{0} Cosinussatz: Please check bucket data!", icount));
            }
        }

        /// <summary>
        /// Variant that also records quick hitch and tilt rotator data. Both flags are reset first,
        /// so every early exit leaves them false. With neither attachment it falls back to the
        /// version 1 calculation, and a tilt rotator without a quick hitch is refused with a
        /// message. Otherwise it marks version 2, copies the attachment dimensions into the bucket
        /// dimensions and the bucket's attachment objects, and repeats the right-triangle
        /// derivations without the Beta3 step.
        /// </summary>
        public void BucketCalibration(Cl_Bucket clBucket, Cl_QuickHitchDimensions clQuickHitchDimensions, Cl_TiltRotatorDimensions clTiltRotatorDimensions)
        {
            int icount = 0;
            try
            {
                clBucket.m_clDimensions.m_bWithQuickHitch = false;
                clBucket.m_clDimensions.m_bWithTiltrotator = false;

                // A quick hitch counts as empty when the reference is null or its offset point
                // reports IsNull.
                if (Cl_QuickHitchDimensions.IsNullOrEmpty(clQuickHitchDimensions) && Cl_TiltRotatorDimensions.IsNullOrEmpty(clTiltRotatorDimensions))
                {
                    BucketCalibration(clBucket);
                    return;
                }

                if (Cl_QuickHitchDimensions.IsNullOrEmpty(clQuickHitchDimensions) && !Cl_TiltRotatorDimensions.IsNullOrEmpty(clTiltRotatorDimensions))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("Error Tiltrotator without QuickHitch: Please check bucket data!", icount));
                    return;
                }

                clBucket.m_clDimensions.m_nVersion = 2;

                clBucket.m_clDimensions.m_bWithQuickHitch = true;
                clBucket.m_clDimensions.m_clQuickHitchDimensions.Set(clQuickHitchDimensions);

                if (Cl_TiltRotatorDimensions.IsNullOrEmpty(clTiltRotatorDimensions))
                {
                    clBucket.m_clDimensions.m_bWithTiltrotator = false;
                    clBucket.m_clDimensions.m_clTiltRotatorDimensions.Clear();
                }
                else
                {
                    clBucket.m_clDimensions.m_bWithTiltrotator = true;
                    clBucket.m_clDimensions.m_clTiltRotatorDimensions.Set(clTiltRotatorDimensions);
                }

                // Same derivation as in the version 1 overload; see the worked example there.
                double adValue = aldenorGeo.Rad2Angle(Math.Acos(clBucket.m_clDimensions.Length_GI / clBucket.m_clDimensions.Length_GJ), eAldenorUnitAngle.eAldenorUnitAngle_DEG);

                double dVar = clBucket.m_clDimensions.Length_GJ;
                double dUnter = clBucket.m_clDimensions.Length_GI;
                clBucket.m_clDimensions.Length_IJ = Math.Sqrt(dVar * dVar - dUnter * dUnter);

                clBucket.m_clDimensions.Distance_GG2 = clBucket.m_clDimensions.Length_IJ - clBucket.m_clDimensions.Length_KJ;
                dVar = clBucket.m_clDimensions.Length_KJ;
                clBucket.m_clDimensions.Length_G2J = Math.Sqrt(dVar * dVar + dUnter * dUnter);

                double ad_HGJ_Delta_Degree = 180.0 - adValue;

                clBucket.m_clDimensions.m_dWinkel_HGJ_Delta_Degree = ad_HGJ_Delta_Degree;
                clBucket.m_clDimensions.m_dWinkel_GvertJ_Degree = 90.0 - adValue;
                clBucket.m_clDimensions.m_dWinkel_GvertJ_Rad = aldenorGeo.Angle2Rad(clBucket.m_clDimensions.m_dWinkel_GvertJ_Degree, eAldenorUnitAngle.eAldenorUnitAngle_DEG);

                clBucket.m_clQuickHitch.Dimensions.Set(clQuickHitchDimensions);
                // Without a tilt rotator the rotator dimensions are cleared, as in the bucket
                // dimensions above.
                if (Cl_TiltRotatorDimensions.IsNullOrEmpty(clTiltRotatorDimensions))
                    clBucket.m_clTiltRotator.Dimensions.Clear();
                else
                    clBucket.m_clTiltRotator.Dimensions.Set(clTiltRotatorDimensions);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Error Bucket-Calibration (Version 1): Please check bucket data!", icount));
            }
        }

        /// <summary>
        /// Shows Position1 as a sphere on layer Pilot_Debug. The first call creates it, and later
        /// calls translate the existing polyface by the change since the last draw, so radius and
        /// colour take effect only at creation. After DeletePoint1Position the handle is null again
        /// and a new sphere is made.
        /// </summary>
        internal void DrawPoint1Position(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, double dRadius, System.Drawing.Color clColor)
        {
            Point3D clNewPoint = new Point3D(this.m_clPosition1.X, this.m_clPosition1.Y, this.m_clPosition1.Z);

            if (m_vdHDL_PointPosition1 == null)
            {
                this.m_clLastPointPosition1 = new Point3D(clNewPoint.X, clNewPoint.Y, clNewPoint.Z);
                m_vdHDL_PointPosition1 = aldenor.VDRAW.CL_aldenorVDRAW.CreateSphere(clVdDocument, clNewPoint, dRadius, "Pilot_Debug", clColor, null);
            }
            else
            {
                // The delta is taken from the last drawn position, which is updated at once so the
                // next call measures from here.
                gPoint clDelta = new gPoint(clNewPoint.X - this.m_clLastPointPosition1.X, clNewPoint.Y - this.m_clLastPointPosition1.Y, clNewPoint.Z - this.m_clLastPointPosition1.Z);
                this.m_clLastPointPosition1.Set(clNewPoint);
                Matrix clMoveMatrix = new Matrix();
                clMoveMatrix.IdentityMatrix();
                clMoveMatrix.Offset = clDelta;

                vdPolyface clOldPoint = (vdPolyface)clVdDocument.FindFromHandle(m_vdHDL_PointPosition1, typeof(vdPolyface));
                clOldPoint.Transformby(clMoveMatrix);
                // Update refreshes the entity after the transform and Invalidate asks for its area
                // to be redrawn.
                clOldPoint.Update();
                clOldPoint.Invalidate();
            }
        }

        /// <summary>
        /// Marks the sphere deleted and clears the handle; the stale last position is replaced when
        /// the next sphere is created.
        /// </summary>
        internal void DeletePoint1Position(VectorDraw.Professional.vdObjects.vdDocument clVdDocument)
        {
            if (m_vdHDL_PointPosition1 != null)
            {
                vdPolyface clOldPoint = (vdPolyface)clVdDocument.FindFromHandle(m_vdHDL_PointPosition1, typeof(vdPolyface));
                clOldPoint.Deleted = true;
                clOldPoint.Update();
                clOldPoint.Invalidate();
                m_vdHDL_PointPosition1 = null;
            }
        }

        /// <summary>
        /// Same create-or-move logic as DrawPoint1Position, applied to Position2 with its own
        /// handle and last position.
        /// </summary>
        internal void DrawPoint2Position(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, double dRadius, System.Drawing.Color clColor)
        {
            Point3D clNewPoint = new Point3D(this.m_clPosition2.X, this.m_clPosition2.Y, this.m_clPosition2.Z);

            if (m_vdHDL_PointPosition2 == null)
            {
                this.m_clLastPointPosition2 = new Point3D(clNewPoint.X, clNewPoint.Y, clNewPoint.Z);
                m_vdHDL_PointPosition2 = aldenor.VDRAW.CL_aldenorVDRAW.CreateSphere(clVdDocument, clNewPoint, dRadius, "Pilot_Debug", clColor, null);
            }
            else
            {
                gPoint clDelta = new gPoint(clNewPoint.X - this.m_clLastPointPosition2.X, clNewPoint.Y - this.m_clLastPointPosition2.Y, clNewPoint.Z - this.m_clLastPointPosition2.Z);
                this.m_clLastPointPosition2.Set(clNewPoint);
                Matrix clMoveMatrix = new Matrix();
                clMoveMatrix.IdentityMatrix();
                clMoveMatrix.Offset = clDelta;

                vdPolyface clOldPoint = (vdPolyface)clVdDocument.FindFromHandle(m_vdHDL_PointPosition2, typeof(vdPolyface));
                clOldPoint.Transformby(clMoveMatrix);
                clOldPoint.Update();
                clOldPoint.Invalidate();
            }
        }

        /// <summary>
        /// Counterpart of DeletePoint1Position for the Position2 sphere.
        /// </summary>
        internal void DeletePoint2Position(VectorDraw.Professional.vdObjects.vdDocument clVdDocument)
        {
            if (m_vdHDL_PointPosition2 != null)
            {
                vdPolyface clOldPoint = (vdPolyface)clVdDocument.FindFromHandle(m_vdHDL_PointPosition2, typeof(vdPolyface));
                clOldPoint.Deleted = true;
                clOldPoint.Update();
                clOldPoint.Invalidate();
                m_vdHDL_PointPosition2 = null;
            }
        }
        #endregion

    }
}
