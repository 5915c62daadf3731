/*
 * Collects calibration readings for two swivelling parts and turns raw readings into corrected
 * angles. Each reading is a Cl_MeasuredAngle, or its Cl_AngleUpperCarriage subclass, holding
 * degrees and a Use flag. For the upper carriage, readings are gathered at position 0 and position
 * 180 through Add_Position0 and Add_Position180. Its Calculate averages the used readings of each
 * position and takes their midpoint as the correction, and NormalizedAngle subtracts that
 * correction and may flip the sign. Cl_AngleCalibration_Schwenkausleger takes its correction and
 * direction from its first and third stored readings. On a new instance both NormalizedAngle
 * methods subtract 0 until Calculate or the CorrectionDegree setter changes the correction.
 */
using System.Collections.Generic;
using aldenor.GEO;

namespace talreLia
{
    /// <summary>
    /// One reading in degrees plus a Use flag; the upper-carriage Calculate skips readings whose
    /// Use is false, and every constructor without a bUse argument sets it true.
    /// </summary>
    public class Cl_MeasuredAngle
    {
        #region attributes...

        /// <summary>
        /// Internal so the calibration classes can read it and rewrite it in place: the
        /// upper-carriage Calculate shifts stored readings by -360.
        /// </summary>
        internal double m_dWinkelDegree;
        internal bool m_bUse;

        #endregion


        #region contructors...

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor like this one to create items
        /// when it reads a list of readings.
        /// </summary>
        public Cl_MeasuredAngle()
        {
            m_dWinkelDegree = 0.0;
            m_bUse = true;
        }


        public Cl_MeasuredAngle(double dAngleDegree)
        {
            m_dWinkelDegree = dAngleDegree;
            m_bUse = true;
        }

        public Cl_MeasuredAngle(double dAngleDegree, bool bUse)
        {
            m_dWinkelDegree = dAngleDegree;
            m_bUse = bUse;
        }

        /// <summary>
        /// The angle is turned into radians and then into degrees, so any eAldenorUnitAngle input ends
        /// up stored in degrees.
        /// </summary>
        public Cl_MeasuredAngle(double dAngle, eAldenorUnitAngle eUnit, bool bUse)
        {
            double dRad = aldenorGeo.Angle2Rad(dAngle, eUnit);
            m_dWinkelDegree = aldenorGeo.Rad2Angle(dRad, eAldenorUnitAngle.eUnitAngleDegree);
            m_bUse = bUse;
        }

        #endregion


        #region methods...

        /// <summary>
        /// Returns a new object with both fields copied; the result is typed as the base class.
        /// </summary>
        public Cl_MeasuredAngle Clone()
        {
            return new Cl_MeasuredAngle(m_dWinkelDegree, m_bUse);
        }


        #endregion


        #region properties...

        public double AngleDegree
        {
            get { return m_dWinkelDegree; }
            set { m_dWinkelDegree = value; }
        }

        public bool Use
        {
            get { return m_bUse; }
            set { m_bUse = value; }
        }

        #endregion
    }


    public class Cl_AngleUpperCarriage : Cl_MeasuredAngle
    {

        #region contructors...

        public Cl_AngleUpperCarriage() : base()
        {
        }


        public Cl_AngleUpperCarriage(double dAngleDegree) : base(dAngleDegree)
        {
        }

        public Cl_AngleUpperCarriage(double dAngleDegree, bool bUse) : base (dAngleDegree, bUse)
        {
        }

        public Cl_AngleUpperCarriage(double dAngle, eAldenorUnitAngle eUnit, bool bUse)
            : base(dAngle, eUnit, bUse)
        {
        }
        #endregion


        #region methods...

        /// <summary>
        /// Hides rather than overrides the base Clone, so a call through a Cl_MeasuredAngle
        /// reference runs the base version and yields a plain Cl_MeasuredAngle.
        /// </summary>
        public new Cl_AngleUpperCarriage Clone()
        {
            return new Cl_AngleUpperCarriage(m_dWinkelDegree, m_bUse);
        }

        #endregion
    }


    /// <summary>
    /// Calibration from two sets of readings taken half a turn apart; the correction is the
    /// midpoint of their averages.
    /// </summary>
    public class Cl_AngleCalibrationUpperCarriage
    {
        #region attributes...

        /// <summary>
        /// Readings stay in insertion order; Calculate visits them all but sums only those with Use
        /// set.
        /// </summary>
        private List<Cl_AngleUpperCarriage> m_clItemsPosition0;
        private List<Cl_AngleUpperCarriage> m_clItemsPosition180;
        internal double m_dAvrgDegreePosition0;
        internal double m_dAvrgDegreePosition180;
        internal double m_dCorrectionDegree;

        /// <summary>
        /// Read only by NormalizedAngle, where true negates the result; Calculate leaves it
        /// unchanged.
        /// </summary>
        internal bool m_bChangeSign;

        /// <summary>
        /// changed values not yet saved
        /// </summary>
        internal bool m_bModified;

        #endregion


        #region calculation...
        public Cl_AngleCalibrationUpperCarriage()
        {
            m_clItemsPosition0 = new List<Cl_AngleUpperCarriage>();
            m_clItemsPosition180 = new List<Cl_AngleUpperCarriage>();
            m_dAvrgDegreePosition0 = 0.0;
            m_dAvrgDegreePosition180 = 0.0;
            m_dCorrectionDegree = 0.0;
            m_bChangeSign = false;
            m_bModified = false;
        }

        /// <summary>
        /// The clone gets new lists that hold the same item objects, so changing an item's Use or
        /// angle, including the -360 shift in Calculate, shows in both instances.
        /// </summary>
        public Cl_AngleCalibrationUpperCarriage Clone()
        {
            Cl_AngleCalibrationUpperCarriage clAngleCal = new Cl_AngleCalibrationUpperCarriage();
            for (int i = 0; i < m_clItemsPosition0.Count; i++)
                clAngleCal.m_clItemsPosition0.Add(m_clItemsPosition0[i]);
            for (int i = 0; i < m_clItemsPosition180.Count; i++)
                clAngleCal.m_clItemsPosition180.Add(m_clItemsPosition180[i]);
            clAngleCal.m_dAvrgDegreePosition0 = m_dAvrgDegreePosition0;
            clAngleCal.m_dAvrgDegreePosition180 = m_dAvrgDegreePosition180;
            clAngleCal.m_dCorrectionDegree = m_dCorrectionDegree;
            clAngleCal.m_bChangeSign = m_bChangeSign;
            clAngleCal.m_bModified = false;
           
            return clAngleCal;
        }
        #endregion


        #region properties...

        /// <summary>
        /// The setter replaces the list reference; with null, Add_Position0, Clear and Calculate
        /// throw a NullReferenceException when they touch the list.
        /// </summary>
        public List<Cl_AngleUpperCarriage> AnglesPosition0
        {
            get { return m_clItemsPosition0; }
            set { m_clItemsPosition0 = value; }
        }


        public List<Cl_AngleUpperCarriage> AnglesPosition180
        {
            get { return m_clItemsPosition180; }
            set { m_clItemsPosition180 = value; }
        }



        /// <summary>
        /// Write-only in effect: the getter returns null, and the setter appends each value as a
        /// used reading in degrees to the existing list rather than replacing it; a null value is
        /// ignored.
        /// </summary>
        public List<double> ItemsPosition0
        {
            get { return null; }

            set 
            {
                if (value == null)
                    return;

                foreach (double d in value)
                    m_clItemsPosition0.Add(new Cl_AngleUpperCarriage(d));
            }
        }

        /// <summary>
        /// Returning false makes serializers that honour the ShouldSerialize pattern, such as
        /// XmlSerializer, leave ItemsPosition0 out when writing.
        /// </summary>
        public bool ShouldSerializeItemsPosition0()
        {
            return false;
        }

        /// <summary>
        /// Same append-only behaviour as ItemsPosition0, but for the position 180 list.
        /// </summary>
        public List<double> ItemsPosition180
        {
            get { return null; }
            set 
            {
                if (value == null)
                    return;

                foreach (double d in value)
                    m_clItemsPosition180.Add(new Cl_AngleUpperCarriage(d));
            }
        }

        public bool ShouldSerializeItemsPosition180()
        {
            return false;
        }



        public double AvrgDegreePosition0
        {
            get { return m_dAvrgDegreePosition0; }
            set { m_dAvrgDegreePosition0 = value; }
        }

        public double AvrgDegreePosition180
        {
            get { return m_dAvrgDegreePosition180; }
            set { m_dAvrgDegreePosition180 = value; }
        }

        public double CorrectionDegree
        {
            get { return m_dCorrectionDegree; }
            set { m_dCorrectionDegree = value; }
        }

        public bool ChangeSign
        {
            get { return m_bChangeSign; }
            set { m_bChangeSign = value; }
        }

        #endregion


        #region methods...

        /// <summary>
        /// Empties the lists in place, so list references obtained earlier from AnglesPosition0 or
        /// AnglesPosition180 become empty too.
        /// </summary>
        public void Clear()
        {
            m_clItemsPosition0.Clear();
            m_clItemsPosition180.Clear();
            m_dAvrgDegreePosition0 = 0.0;
            m_dAvrgDegreePosition180 = 0.0;
            m_dCorrectionDegree = 0.0;
            m_bChangeSign = false;
            m_bModified = false;
        }


        /// <summary>
        /// The stored value is always in degrees; radians and gon are converted on each call, and
        /// any other unit gets the degree value unchanged.
        /// </summary>
        public double Correction(eAldenorUnitAngle eUnit)
        {
            if (eUnit == eAldenorUnitAngle.eUnitRad)
                return aldenorGeo.Angle2Rad(m_dCorrectionDegree, eAldenorUnitAngle.eUnitAngleDegree);
            else if (eUnit == eAldenorUnitAngle.eUnitGon)
                return aldenorGeo.Grad2Gon(m_dCorrectionDegree);
            else
                return m_dCorrectionDegree;
        }
        #endregion



        #region methods...

        /// <summary>
        /// The reading is converted to degrees before storing: radians through Rad2Angle, gon
        /// through Gon2Grad, any other unit taken as degrees. Setting m_bModified marks the
        /// calibration as changed until the next successful Calculate.
        /// </summary>
        public void Add_Position0(double dAngle, eAldenorUnitAngle eUnit)
        {
            double dAngleDegree = dAngle;
            if (eUnit == eAldenorUnitAngle.eUnitRad)
                dAngleDegree = aldenorGeo.Rad2Angle(dAngle, eAldenorUnitAngle.eUnitAngleDegree);
            if (eUnit == eAldenorUnitAngle.eUnitGon)
                dAngleDegree = aldenorGeo.Gon2Grad(dAngle);

            m_clItemsPosition0.Add(new Cl_AngleUpperCarriage(dAngleDegree));
            m_bModified = true;
        }

        public void Add_Position180(double dAngle, eAldenorUnitAngle eUnit)
        {
            double dAngleDegree = dAngle;
            if (eUnit == eAldenorUnitAngle.eUnitRad)
                dAngleDegree = aldenorGeo.Rad2Angle(dAngle, eAldenorUnitAngle.eUnitAngleDegree);
            if (eUnit == eAldenorUnitAngle.eUnitGon)
                dAngleDegree = aldenorGeo.Gon2Grad(dAngle);

            m_clItemsPosition180.Add(new Cl_AngleUpperCarriage(dAngleDegree));
            m_bModified = true;
        }


        /// <summary>
        /// Returns 2 when the interval wraps past 360 (wkl1 &gt; wkl2) and wkl lies in it, 1 when a
        /// non-wrapping interval contains wkl, else 0. With 280 and 80: 300 and 30 give 2, 180
        /// gives 0. Values below 0 or above 360 never match a wrapping interval.
        /// </summary>
        private int WinkelInIntervall(double wkl, double wkl1, double wkl2) 
        {
            int ret=0;
            if(wkl1 > wkl2) 
            {
                if(wkl1 <= wkl && wkl <= 360 || 0 <= wkl && wkl <= wkl2) 
                    ret=2;
            }
            else 
            {
                if(wkl1 <= wkl && wkl <= wkl2)
                    ret=1;
            }
            return ret;
        }

        /// <summary>
        /// Must run after the readings are added; until then the averages and the correction keep
        /// their earlier values.
        /// </summary>
        public void Calculate()
        {
            m_dAvrgDegreePosition0 = 0.0;
            m_dAvrgDegreePosition180 = 0.0;
            m_dCorrectionDegree = 0.0;
            int nUsed0 = 0, nUsed180 = 0;

            // Returning here leaves all three results at 0 and m_bModified unchanged.
            if (m_clItemsPosition0.Count == 0 || m_clItemsPosition180.Count == 0)
                return;

            for (int i = 0; i < m_clItemsPosition0.Count; i++)
            {
                if (!m_clItemsPosition0[i].m_bUse)
                    continue;

                // Readings from 280 to 360 are moved to -80 to 0 so they average with readings
                // just above 0: 350 and 10 become -10 and 10, giving 0 instead of 180. The shifted
                // value is written back into the item, so a later Calculate finds -10 outside the
                // interval and does not shift it again.
                if (WinkelInIntervall(m_clItemsPosition0[i].m_dWinkelDegree, 280, 80) == 2)
                {
                    if (m_clItemsPosition0[i].m_dWinkelDegree >= 280)
                        m_clItemsPosition0[i].m_dWinkelDegree -= 360;
                }
                m_dAvrgDegreePosition0 += m_clItemsPosition0[i].m_dWinkelDegree;
                nUsed0++;
            }


            // Same shift as for position 0; readings near 180 fall outside 280..80 and stay
            // unchanged.
            for (int i = 0; i < m_clItemsPosition180.Count; i++)
            {
                if (!m_clItemsPosition180[i].m_bUse)
                    continue;

                if (WinkelInIntervall(m_clItemsPosition180[i].m_dWinkelDegree, 280, 80) == 2)
                {
                    if (m_clItemsPosition180[i].m_dWinkelDegree >= 280)
                        m_clItemsPosition180[i].m_dWinkelDegree -= 360;
                }

                m_dAvrgDegreePosition180 += m_clItemsPosition180[i].m_dWinkelDegree;
                nUsed180++;
            }


            // The divisor counts only the used readings: 1.0 and 3.0 used plus one unused item
            // give 2.0. Without a used reading in a position the averages and correction stay 0.
            if (nUsed0 == 0 || nUsed180 == 0)
            {
                m_dAvrgDegreePosition0 = 0.0;
                m_dAvrgDegreePosition180 = 0.0;
                return;
            }
            m_dAvrgDegreePosition0 /= nUsed0;
            m_dAvrgDegreePosition180 /= nUsed180;
            // Midpoint of the two averages: 2 and 178 give a correction of 90. m_bModified is
            // cleared only on this path.
            m_dCorrectionDegree = (m_dAvrgDegreePosition0 + m_dAvrgDegreePosition180) / 2;
            m_bModified = false;
        }


        /// <summary>
        /// Returns the reading minus the correction, with the sign flipped when ChangeSign is set,
        /// in the caller's unit.
        /// </summary>
        public double NormalizedAngle(double _dMeasuredAngle, eAldenorUnitAngle eUnitAngle)
        {
            // The raw reading gets the same 280..80 wrap shift as in Calculate, taken in degrees
            // and then converted back to eUnitAngle.
            double dMeasuredAngle = aldenorGeo.ConvertAngle(eUnitAngle, _dMeasuredAngle, eAldenorUnitAngle.DEG);
            if(WinkelInIntervall(dMeasuredAngle, 280, 80) == 2) 
            {
                if (dMeasuredAngle >= 280)
                    dMeasuredAngle -= 360;
            }
            dMeasuredAngle = aldenorGeo.ConvertAngle(eAldenorUnitAngle.DEG, dMeasuredAngle, eUnitAngle);

            // With a correction of 90 degrees, a reading of 100 degrees gives 10, or -10 when
            // m_bChangeSign is true.
            double dAngle = dMeasuredAngle - Correction(eUnitAngle);
            if (m_bChangeSign)
                dAngle = -dAngle;

            return dAngle;
        }
        #endregion

    }



    /// <summary>
    /// Takes its correction from stored readings by position in the list rather than by averaging.
    /// </summary>
    public class Cl_AngleCalibration_Schwenkausleger
    {
        #region attributes...

        private List<Cl_MeasuredAngle> m_clItems;
        internal double m_dCorrectionDegree;
        internal bool m_bClockwise;
 
        /// <summary>
        /// changed values not yet saved
        /// </summary>
        internal bool m_bModified;
        #endregion


        #region calculation...
        public Cl_AngleCalibration_Schwenkausleger()
        {
            m_clItems = new List<Cl_MeasuredAngle>();
            m_dCorrectionDegree = 0.0;
            m_bClockwise = false;
            m_bModified = false;
        }

        /// <summary>
        /// As in the upper-carriage Clone, the new list shares the item objects with this instance.
        /// </summary>
        public Cl_AngleCalibration_Schwenkausleger Clone()
        {
            Cl_AngleCalibration_Schwenkausleger clAngleCal = new Cl_AngleCalibration_Schwenkausleger();
            for(int i=0; i< m_clItems.Count; i++)
                clAngleCal.m_clItems.Add( m_clItems[i]);

            clAngleCal.m_dCorrectionDegree = m_dCorrectionDegree;
            clAngleCal.m_bClockwise = m_bClockwise;
            clAngleCal.m_bModified = false;
           
            return clAngleCal;
        }
        #endregion


        #region properties...

        public List<Cl_MeasuredAngle> MeasuredAngles
        {
            get { return m_clItems; }
            set { m_clItems = value; }
        }

        /// <summary>
        /// XmlIgnore keeps this and Clockwise out of XmlSerializer output, so only MeasuredAngles
        /// is written and read back.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double CorrectionDegree
        {
            get { return m_dCorrectionDegree; }
            set { m_dCorrectionDegree = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool Clockwise
        {
            get { return m_bClockwise; }
            set { m_bClockwise = value; }
        }

        #endregion


        #region methods...

        public void Clear()
        {
            m_clItems.Clear();
            m_dCorrectionDegree = 0.0;
            m_bClockwise = false;
            m_bModified = false;
        }


        public double Correction(eAldenorUnitAngle eUnit)
        {
            if (eUnit == eAldenorUnitAngle.eUnitRad)
                return aldenorGeo.Angle2Rad(m_dCorrectionDegree, eAldenorUnitAngle.eUnitAngleDegree);
            else if (eUnit == eAldenorUnitAngle.eUnitGon)
                return aldenorGeo.Grad2Gon(m_dCorrectionDegree);
            else
                return m_dCorrectionDegree;
        }


        private int WinkelInIntervall(double wkl, double wkl1, double wkl2) 
        {
            int ret=0;
            if(wkl1 > wkl2) 
            {
                if(wkl1 <= wkl && wkl <= 360 || 0 <= wkl && wkl <= wkl2) 
                    ret=2;
            }
            else 
            {
                if(wkl1 <= wkl && wkl <= wkl2)
                    ret=1;
            }
            return ret;
        }


        /// <summary>
        /// All results and m_bModified are reset first, so with fewer than three readings the
        /// correction is 0 and the direction is counter-clockwise.
        /// </summary>
        public void Calculate()
        {
            m_dCorrectionDegree = 0.0;
            m_bClockwise = false;
            m_bModified = false;

            if (m_clItems.Count == 0)
                return;

            // Only items 0 and 2 are read, whatever their Use flags. For readings 10, 50 and 90
            // the correction is 90 and 10 - 90 = -80 < 0 sets m_bClockwise true.
            if (m_clItems.Count >= 3)
            {
                m_dCorrectionDegree = m_clItems[2].AngleDegree;
                m_bClockwise = (m_clItems[0].AngleDegree - m_clItems[2].AngleDegree) < 0; 
            }
        }

        /// <summary>
        /// Unlike the upper-carriage version, no 280..80 wrap shift is applied. With the readings
        /// above, 60 degrees gives 60 - 90 = -30, negated to 30.
        /// </summary>
        public double NormalizedAngle(double dMeasuredAngle, eAldenorUnitAngle eUnitAngle)
        {
            double dAngle = dMeasuredAngle - Correction(eUnitAngle);
            if (m_bClockwise)
                dAngle = -dAngle;
            return dAngle;
        }
        #endregion

    }
}
