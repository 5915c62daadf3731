/*
 * Holds angle-sensor calibration readings and turns them into calibration angles that map raw
 * readings to normalized angles and to X/Y/Z offsets over an arm of known length. The same reading
 * objects sit in two lists: insertion order, which XML persists and which index-based edits
 * address, and a working order that Calculate re-sorts and scans by index. One of three modes is
 * active: a general sensor fitted from angle and height pairs, a tilt-bucket sensor fitted from
 * its first two readings, or an upper-carriage sensor, for which Calculate, the position adds and
 * the change flag go to a separate calibration object while most other members return 0 or do
 * nothing. Calculate must run after items change or after DeserializeXML, because the derived
 * angles, direction and spreads live in non-public fields that XmlSerializer does not write and
 * only Calculate refreshes.
 */
using System;
using System.Collections.Generic;
using obmeno.Util;
using aldenor.GEO;

namespace talreLia
{
    public class Cl_AngleCalibrationContainer
    {
        /// <summary>
        /// Readings in the order they were added or loaded; Items exposes this list, and RemoveAt
        /// and Set index into it, not into the working order.
        /// </summary>
        private List<Cl_AngleCalibration> m_clOrgItems = null;
        /// <summary>
        /// The same reading objects as m_clOrgItems, in working order; FirstActive, NextActive and
        /// the Calculate loops use indices into this list, so those indices shift whenever it is
        /// re-sorted.
        /// </summary>
        private List<Cl_AngleCalibration> m_clItems = null;
        /// <summary>
        /// Arm length in the unit of the item heights; Calculate divides heights by it before
        /// Math.Asin, and DeltaXYZ scales its offsets by it. Calculate_TiltBucketSensor resets it
        /// to 0.
        /// </summary>
        private double m_dLength = 0.0;
        // Die Gesamt-Wklverschiebung der Nivellierung zur vertikalen Achse.<br></br>
        // Vorzeichenrichtig vom Wkl-Nullpunkt auf Achse zur Nivellierung.
        private double m_dWinkelVerticalRad = 0.0;
        // Die Gesamt-Verschiebung des Referenzpunkts bei ScanzurArmverlängerung.<br></br>
        // Vorzeichenrichtig vom Wkl-Nullpunkt auf Achse zum Referenzpunkt bei ScanzurArmverlängerung.
        private double m_dWinkelHorizontalRad = 0.0;

        /// <summary>
        /// Rotation direction found by Calculate or Calculate_TiltBucketSensor; it picks the signs
        /// in NormalizedAngleDegree, in the horizontal angle and in the simulation limits. It is
        /// false after loading until Calculate runs.
        /// </summary>
        private bool m_bClockwise = false;

        /// <summary>
        /// Change flag for the general and tilt-bucket modes; Add, Remove, Set and the Length
        /// setter raise it, Calculate clears it. In upper-carriage mode the Modified property reads
        /// the other object's flag instead.
        /// </summary>
        internal bool m_bModified = false;

        /// <summary>
        /// Results of Calculate in the general mode: sample standard deviation of the per-item
        /// vertical angles in degrees, then mean and sample standard deviation of the height
        /// residuals. Calculate zeroes them before recomputing.
        /// </summary>
        internal double m_dStdAbweichungWklVertical = 0;
        internal double m_dStdAbweichungHoehe = 0;
        internal double m_dAvrgAbweichungHoehe = 0.0;

        /// <summary>
        /// Mode flags; the public setters keep at most one of them true, but the constructors and
        /// Clone write the fields directly.
        /// </summary>
        private bool m_bIsTiltBucketSensor = false;
        private bool m_bIsUpperCarriageSensor = false;
        /// <summary>
        /// Used in upper-carriage mode; created in every constructor, so Clear, Clone and Modified
        /// can call it in any mode without a null check.
        /// </summary>
        private Cl_AngleCalibrationUpperCarriage m_clUpperCarriageCalibration = null;

        /// <summary>
        /// Parameterless constructor, as XmlSerializer requires; Clone and the fallback paths of
        /// DeserializeXML also start from it and then overwrite what they copy or restore.
        /// </summary>
        public Cl_AngleCalibrationContainer()
        {
            m_clOrgItems = new List<Cl_AngleCalibration>();
            m_clItems = new List<Cl_AngleCalibration>();
            m_dLength = 0.0;
            m_bClockwise = false;
            m_bModified = false;
            m_bIsTiltBucketSensor = false;
            m_bIsUpperCarriageSensor = false;
            m_clUpperCarriageCalibration = new Cl_AngleCalibrationUpperCarriage();
        }

        /// <summary>
        /// Konstruktor für die Progamm interne Erstellung
        /// </summary>
        /// <param name="bIsTiltBucketSensor"></param>
        public Cl_AngleCalibrationContainer(bool bIsTiltBucketSensor)
        {
            m_clOrgItems = new List<Cl_AngleCalibration>();
            m_clItems = new List<Cl_AngleCalibration>();
            m_dLength = 0.0;
            m_bClockwise = false;
            m_bModified = false;
            // Upper-carriage mode cannot be chosen here; it is switched on afterward through
            // IsUpperCarriageSensor.
            m_bIsTiltBucketSensor = bIsTiltBucketSensor;
            m_bIsUpperCarriageSensor = false;
            m_clUpperCarriageCalibration = new Cl_AngleCalibrationUpperCarriage();
        }

        /// <summary>
        /// Each reading is cloned once and that one copy goes into both lists of the clone, so the
        /// clone's two lists share objects as the original's do. The working order is rebuilt by
        /// sorting, not copied, so an order left by SortHeight or the temporary sorts is not
        /// carried over.
        /// </summary>
        public Cl_AngleCalibrationContainer Clone()
        {
            Cl_AngleCalibrationContainer clClone = new Cl_AngleCalibrationContainer();

            for (int nIndex = 0; nIndex < m_clOrgItems.Count; nIndex++)
            {
                Cl_AngleCalibration clAngleCalibration = m_clOrgItems[nIndex].Clone();
                clClone.m_clOrgItems.Add(clAngleCalibration);
                clClone.m_clItems.Add(clAngleCalibration);
            }

            // The mode test reads this object's flags because the clone's flags are still the
            // constructor defaults at this point.
            if (!m_bIsTiltBucketSensor && !m_bIsUpperCarriageSensor)
                clClone.m_clItems.Sort(new Cl_CalibrationAngle_Comparer());

            clClone.m_dLength = m_dLength;
            clClone.m_bClockwise = m_bClockwise;
            clClone.m_dWinkelVerticalRad = m_dWinkelVerticalRad;
            clClone.m_dWinkelHorizontalRad = m_dWinkelHorizontalRad;
            clClone.m_dStdAbweichungWklVertical = m_dStdAbweichungWklVertical;
            clClone.m_dStdAbweichungHoehe = m_dStdAbweichungHoehe;
            clClone.m_dAvrgAbweichungHoehe = m_dAvrgAbweichungHoehe;
            clClone.m_bModified = m_bModified;
            clClone.m_bIsTiltBucketSensor = m_bIsTiltBucketSensor;
            clClone.m_bIsUpperCarriageSensor = m_bIsUpperCarriageSensor;
            clClone.m_clUpperCarriageCalibration = m_clUpperCarriageCalibration.Clone();

            return clClone;
        }

        /// <summary>
        /// Persisted by XmlSerializer; the getter returns the insertion-ordered list itself, so
        /// anything added to it directly stays out of the working order until Calculate sees the
        /// sizes differ and rebuilds it.
        /// </summary>
        public List<Cl_AngleCalibration> Items
        {
            get
            {
                return m_clOrgItems;
            }
            // XmlSerializer adds into the list the getter returns and does not call this setter;
            // Calculate rebuilds the view afterwards. Items already in m_clItems are kept, so
            // assign only to a container whose view is empty.
            set
            {
                m_clOrgItems = value;
                for (int nIndex = 0; nIndex < m_clOrgItems.Count; nIndex++)
                {
                    m_clItems.Add(m_clOrgItems[nIndex]);
                }
                // Sortierung Wkl-Absteigend - XmlDesirialize-->die Sortierung muß nach dem Füllen der Klasse neu aufgemacht werden
                // Tilt-bucket items keep their order, as in Add.
                if (!m_bIsTiltBucketSensor)
                    m_clItems.Sort(new Cl_CalibrationAngle_Comparer());
            }
        }

        public double Length
        {
            get
            {
                return m_dLength;
            }
            // Setting Length, including when XmlSerializer restores it, marks the container
            // modified; Calculate(double) writes the field directly instead.
            set
            {
                m_dLength = value;
                m_bModified = true;
            }
        }

        public bool IsTiltBucketSensor
        {
            get
            {
                return m_bIsTiltBucketSensor;
            }
            // Turning tilt-bucket mode on clears upper-carriage mode; turning it off leaves the
            // other flag as it is. The lists are not re-sorted here.
            set
            {
                m_bIsTiltBucketSensor = value;
                if (m_bIsTiltBucketSensor) m_bIsUpperCarriageSensor = false;
            }
        }

        public bool IsUpperCarriageSensor
        {
            get
            {
                return m_bIsUpperCarriageSensor;
            }
            // Counterpart of IsTiltBucketSensor: switching this on clears tilt-bucket mode.
            set
            {
                m_bIsUpperCarriageSensor = value;
                if (m_bIsUpperCarriageSensor) m_bIsTiltBucketSensor = false;
            }
        }

        public Cl_AngleCalibrationUpperCarriage UpperCarriageCalibration
        {
            get
            {
                return m_clUpperCarriageCalibration;
            }
            set
            {
                m_clUpperCarriageCalibration = value;
            }
        }

        /// <summary>
        /// Not persisted; in upper-carriage mode both get and set use the upper-carriage object's
        /// flag, so m_bModified is then bypassed.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool Modified
        {
            get
            {
                if (m_bIsUpperCarriageSensor)
                    return m_clUpperCarriageCalibration.m_bModified;
                else
                    return m_bModified;
            }
            set
            {
                if (m_bIsUpperCarriageSensor)
                    m_clUpperCarriageCalibration.m_bModified = value;
                else
                    m_bModified = value;
            }
        }

        /// <summary>
        /// Read-only, so only Calculate and Calculate_TiltBucketSensor change it, and XmlSerializer
        /// does not write it.
        /// </summary>
        public bool Clockwise
        {
            get
            {
                return m_bClockwise;
            }

        }

        /// <summary>
        /// AverageDeltaHeight and AvrgAbweichungHoehe return the same field; these statistics read
        /// as 0 in the tilt-bucket and upper-carriage modes regardless of the stored fields.
        /// </summary>
        public double AverageDeltaHeight
        {
            get
            {
                if (m_bIsUpperCarriageSensor || m_bIsTiltBucketSensor)
                    return 0;
                else
                    return m_dAvrgAbweichungHoehe;
            }
        }
        public double StandardDeviationHeight
        {
            get
            {
                if (m_bIsUpperCarriageSensor || m_bIsTiltBucketSensor)
                    return 0;
                else
                    return m_dStdAbweichungHoehe;
            }
        }
        public double StandardDeviationHeightVertical
        {
            get
            {
                if (m_bIsUpperCarriageSensor || m_bIsTiltBucketSensor)
                    return 0;
                else
                    return m_dStdAbweichungWklVertical;
            }
        }
        public double AvrgAbweichungHoehe
        {
            get
            {
                if (m_bIsUpperCarriageSensor || m_bIsTiltBucketSensor)
                    return 0;
                else
                    return m_dAvrgAbweichungHoehe;
            }
        }

        #region internal Properties und Methodes

        /// <summary>
        /// Counts readings with Use set in the working list; 0 in upper-carriage mode. Calculate
        /// stops early when this is 0.
        /// </summary>
        internal int CountActiveItems
        {
            get
            {
                int nCount;
                int nIndex;

                if (m_bIsUpperCarriageSensor) return 0;

                nCount = 0;
                for (nIndex = 0; nIndex < m_clItems.Count; nIndex++)
                {
                    if (m_clItems[nIndex].Use) nCount++;
                }

                return nCount;
            }
        }

        /// <summary>
        /// Index into m_clItems, not into Items, of the first used reading, or -1 when none is
        /// used; the value depends on the current sort order.
        /// </summary>
        internal int FirstActive
        {
            get
            {
                int nIndex;

                if (m_bIsUpperCarriageSensor) return -1;

                for (nIndex = 0; nIndex < m_clItems.Count; nIndex++)
                {
                    if (m_clItems[nIndex].Use) return nIndex;
                }
                return -1;
            }
        }
        /// <summary>
        /// Second used reading in working order, or -1 when fewer than two are used; Calculate
        /// compares its height with the FirstActive one to decide the direction.
        /// </summary>
        public int SecondActive
        {
            get
            {
                int nIndex;

                if (m_bIsUpperCarriageSensor) return -1;

                nIndex = FirstActive;
                if (nIndex < 0) return nIndex;

                nIndex = NextActive(nIndex);
                return nIndex;
            }
        }

        /// <summary>
        /// Scans from nAfterIndex + 1, so passing -1 starts at the first reading; -1 comes back
        /// when no later reading is used.
        /// </summary>
        internal int NextActive(int nAfterIndex)
        {
            int nIndex;

            if (m_bIsUpperCarriageSensor) return -1;

            for (nIndex = nAfterIndex + 1; nIndex < m_clItems.Count; nIndex++)
            {
                if (m_clItems[nIndex].Use) return nIndex;
            }
            return -1;
        }

        /// <summary>
        /// Largest difference between the calibration angles of any two readings, taken over every
        /// pair whether used or not, so it is 0 with fewer than two readings. Example: readings at
        /// 10° and 350° give 340°, which makes Calculate choose the sine ordering.
        /// </summary>
        internal double MaxAbsDelta(eAldenorUnitAngle eUnitAngle)
        {
            double dAbsDelta;
            double dActAbsDelta;
            int nIndex1;
            int nIndex2;

            if (m_bIsUpperCarriageSensor) return 0;

            dAbsDelta = 0.0;
            dActAbsDelta = 0.0;
            for (nIndex1 = 0; nIndex1 < m_clItems.Count - 1; nIndex1++)
            {
                for (nIndex2 = nIndex1 + 1; nIndex2 < m_clItems.Count; nIndex2++)
                {
                    dActAbsDelta = Math.Abs(m_clItems[nIndex1].CalibrAngle(eUnitAngle) - m_clItems[nIndex2].CalibrAngle(eUnitAngle));
                    if (dActAbsDelta > dAbsDelta)
                        dAbsDelta = dActAbsDelta;
                }
            }
            return dAbsDelta;
        }

        #endregion

        #region menschliche Schnittstelle
        /// <summary>
        /// Empties both lists and resets direction, change flag and the upper-carriage data; the
        /// length, the mode flags and the last calibration angles are kept.
        /// </summary>
        public void Clear()
        {
            m_clOrgItems.Clear();
            m_clItems.Clear();
            m_bClockwise = false;
            m_bModified = false;
            m_clUpperCarriageCalibration.Clear();
        }

        /// <summary>
        /// Ignored in upper-carriage mode. The reading goes into both lists; the general mode
        /// re-sorts the working list after every add, while tilt-bucket mode keeps insertion order
        /// because its calculation takes the first two readings as added.
        /// </summary>
        public void Add(Cl_AngleCalibration clNewItem)
        {
            if (m_bIsUpperCarriageSensor) return;

            m_clOrgItems.Add(clNewItem);
            m_clItems.Add(clNewItem);
            if (!m_bIsTiltBucketSensor)
                m_clItems.Sort(new Cl_CalibrationAngle_Comparer());//AngleRadian
            m_bModified = true;
        }

        /// <summary>
        /// Accepted only in upper-carriage mode; in the other modes the call does nothing and
        /// leaves the change flag alone.
        /// </summary>
        public void Add_Position0(double dAngle, eAldenorUnitAngle eUnit)
        {
            if (!m_bIsUpperCarriageSensor) return;

            m_clUpperCarriageCalibration.Add_Position0(dAngle, eUnit);
            m_bModified = true;
        }
        public void Add_Position180(double dAngle, eAldenorUnitAngle eUnit)
        {
            if (!m_bIsUpperCarriageSensor) return;

            m_clUpperCarriageCalibration.Add_Position180(dAngle, eUnit);
            m_bModified = true;
        }

        /// <summary>
        /// Sortierung nach der Messung
        /// </summary>
        public void SortAngle()
        {
            if (m_bIsUpperCarriageSensor || m_bIsTiltBucketSensor)
                return;

            // This is the working order Calculate restores after its temporary sorts and before
            // its per-item loops.
            m_clItems.Sort(new Cl_CalibrationAngle_Comparer());
        }
        /// <summary>
        /// Temporary orders for the direction decision in Calculate; like every sort here they are
        /// no-ops in the tilt-bucket and upper-carriage modes.
        /// </summary>
        internal void SortCalibrAngle()
        {
            if (m_bIsUpperCarriageSensor || m_bIsTiltBucketSensor)
                return;

            m_clItems.Sort(new Cl_CalibrationAngleRadian_Comparer());
        }
        internal void SortCalibrAngleSinus()
        {
            if (m_bIsUpperCarriageSensor || m_bIsTiltBucketSensor)
                return;

            m_clItems.Sort(new Cl_CalibrationAngleSinus_Comparer());
        }
        /// <summary>
        /// Sortierung nach der Höhe der Messung
        /// </summary>
        public void SortHeight()
        {
            if (m_bIsUpperCarriageSensor || m_bIsTiltBucketSensor)
                return;

            m_clItems.Sort(new Cl_CalibrationHeight_Comparer());
        }
        internal void SortCalibrHeight()
        {
            if (m_bIsUpperCarriageSensor || m_bIsTiltBucketSensor)
                return;

            m_clItems.Sort(new Cl_CalibrationHeight2_Comparer());
        }

        /// <summary>
        /// Removes the first matching reference from both lists; if the reading is not present
        /// nothing is removed, yet the container is still marked modified.
        /// </summary>
        public void Remove(Cl_AngleCalibration clItem)
        {
            if (m_bIsUpperCarriageSensor) return;

            m_clOrgItems.Remove(clItem);
            m_clItems.Remove(clItem);
            m_bModified = true;
        }

        /// <summary>
        /// nIndex counts in insertion order (Items), not in the working order; an index outside
        /// that list throws before anything is removed.
        /// </summary>
        public void RemoveAt(int nIndex)
        {
            if (m_bIsUpperCarriageSensor) return;

            Cl_AngleCalibration clItem = m_clOrgItems[nIndex];
            Remove(clItem);
            m_bModified = true;
        }

        /// <summary>
        /// nIndex is an insertion-order index; since both lists hold the same objects, the working
        /// order and the next Calculate see the new Use value. An out-of-range index throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Set(int nIndex, bool bUse)
        {
            if (m_bIsUpperCarriageSensor) return;

            m_clOrgItems[nIndex].Use = bUse;
            m_bModified = true;
        }

        #endregion

        /// <summary>
        /// Maps a raw reading given in eUnitAngle to a normalized angle in degrees; the general
        /// mode wraps its result into [0, 360).
        /// </summary>
        public double NormalizedAngleDegree(double dMeasuredAngle, double dNeigungY, eAldenorUnitAngle eUnitAngle)
        {
            double dNormalizedAngle;
            double dAngle;
            double dNeigungY_RAD;
            double dInclineX_DEG;
            double dAngleDEG;

            // Upper-carriage readings are not normalized here; 0 is returned.
            if (m_bIsUpperCarriageSensor) return 0.0;

            if (m_bIsTiltBucketSensor)
            {
                // With no tilt-bucket readings there is no reference, so the reading only passes
                // through ConvertAngle with eUnitAngle and degrees, without calibration.
                if (m_clItems.Count < 1)
                    return aldenorGeo.ConvertAngle(eUnitAngle, dMeasuredAngle, eAldenorUnitAngle.DEG);

                // The reference is the first reading's angle stored by Calculate_TiltBucketSensor,
                // read in the reading's unit. Example with reference 30° and reading 50°:
                // counter-clockwise gives 50 - 30 = 20°, clockwise 30 - 50 = -20° before
                // AngleGeZeroLtMax is applied.
                dAngle = HorizontalCalibrationAngle(eUnitAngle);
                dNormalizedAngle = (m_bClockwise) ?
                                     (dAngle - dMeasuredAngle) :
                                     (dMeasuredAngle - dAngle);
                dNormalizedAngle = aldenorGeo.AngleGeZeroLtMax(dNormalizedAngle, eUnitAngle);

                switch (eUnitAngle)
                {
                    case eAldenorUnitAngle.RAD: dNormalizedAngle = aldenorGeo.Rad2Angle(dNormalizedAngle, eAldenorUnitAngle.DEG); break;
                    case eAldenorUnitAngle.GON: dNormalizedAngle = aldenorGeo.Gon2Grad(dNormalizedAngle); break;
                    default: break;
                }
                return dNormalizedAngle;
            }
            else
            {
                dNormalizedAngle = 0.0;
                dNeigungY_RAD = aldenorGeo.Angle2Rad(dNeigungY, eUnitAngle);
                // The vertical calibration angle is subtracted from the reading in degrees.
                // Example: vertical angle 100° and reading 130° leave 30°, so the result is 90 +
                // 30 = 120° counter-clockwise or 90 - 30 = 60° clockwise.
                dInclineX_DEG = -aldenorGeo.Rad2Angle(m_dWinkelVerticalRad, eAldenorUnitAngle.DEG);
                switch (eUnitAngle)
                {
                    case eAldenorUnitAngle.RAD: dAngleDEG = aldenorGeo.Rad2Angle(dMeasuredAngle, eAldenorUnitAngle.DEG); break;
                    case eAldenorUnitAngle.GON: dAngleDEG = aldenorGeo.Gon2Grad(dMeasuredAngle); break;
                    default: dAngleDEG = dMeasuredAngle; break; //DEG
                }
                dAngleDEG += dInclineX_DEG;
                // One subtraction moves sums above 180° to the negative side; the loops below
                // still wrap the final value into [0, 360). Example: vertical 100°, reading 350°
                // gives 250°, then -110°, and counter-clockwise 90 - 110 = -20°, wrapped to 340°.
                if (dAngleDEG > 180.0)
                    dAngleDEG -= 360.0;
                dNormalizedAngle = (m_bClockwise) ? (90.0 - dAngleDEG) : (90.0 + dAngleDEG);
                while (dNormalizedAngle < 0)
                    dNormalizedAngle += 360;
                while (dNormalizedAngle >= 360)
                    dNormalizedAngle -= 360.0;

                return dNormalizedAngle;
            }
        }

        /// <summary>
        /// Same normalization, with the degree result converted back to radians or gon so it comes
        /// out in the input unit.
        /// </summary>
        public double NormalizedAngle(double dMeasuredAngle, double dNeigungY, eAldenorUnitAngle eUnitAngle)
        {
            double dNormalizedAngle;

            dNormalizedAngle = NormalizedAngleDegree(dMeasuredAngle, dNeigungY, eUnitAngle);

            switch (eUnitAngle)
            {
                case eAldenorUnitAngle.RAD: dNormalizedAngle = aldenorGeo.Angle2Rad(dNormalizedAngle, eAldenorUnitAngle.DEG); break;
                case eAldenorUnitAngle.GON: dNormalizedAngle = aldenorGeo.Grad2Gon(dNormalizedAngle); break;
                default: break; //DEG
            }
            return dNormalizedAngle;
        }

        /// <summary>
        /// Short form with no Y incline; upper-carriage mode returns 0 as in the full form.
        /// </summary>
        public double NormalizedAngle(double dMeasuredAngle, eAldenorUnitAngle eUnitAngle)
        {
            if (m_bIsUpperCarriageSensor) return 0.0;

            return NormalizedAngle(dMeasuredAngle, 0.0, eUnitAngle);
        }

        /// <summary>
        /// NormalizedAngle already answers in eUnitAngle, so this converts that result from
        /// eUnitAngle to radians.
        /// </summary>
        public double NormalizedAngleRad(double dMeasuredAngle, eAldenorUnitAngle eUnitAngle)
        {
            double dNormalizedAngle = NormalizedAngle(dMeasuredAngle, 0.0, eUnitAngle);
            double dNormalizedAngleRAD = aldenorGeo.Angle2Rad(dNormalizedAngle, eUnitAngle);
            return dNormalizedAngleRAD;
        }

        /// <summary>
        /// Offset for a reading at distance dLength. The arm lies in the X/Z plane at the
        /// normalized angle a: X = L cos a, Z = L sin a. The incline t then rotates that Z part
        /// about X, using 2 cos(t/2) sin(t/2) = sin t and 2 sin²(t/2) = 1 - cos t, so Y = -Z sin t
        /// and Z becomes Z cos t. Example: L = 5, a = 30° gives X 4.33 and Z 2.5; with t = 90° Z
        /// moves to Y = -2.5.
        /// </summary>
        public Point3D DeltaXYZ(double dMeasuredAngleX, double dNeigungY, double dLength, eAldenorUnitAngle eUnitAngle)
        {
            // Upper-carriage mode yields a default Point3D.
            if (m_bIsUpperCarriageSensor) return new Point3D();

            Point3D clDeltaLocal = new Point3D();
            Point3D clDeltaInclined = new Point3D();
            double dNeigungY_RAD = aldenorGeo.Angle2Rad(dNeigungY, eUnitAngle);
            // The normalized angle comes back in eUnitAngle and is turned into radians before the
            // trigonometric calls.
            double dMeasuredAngleX_RAD = aldenorGeo.Angle2Rad(NormalizedAngle(dMeasuredAngleX, dNeigungY, eUnitAngle), eUnitAngle);

            clDeltaInclined.X += dLength * Math.Cos(dMeasuredAngleX_RAD);
            double dDeltaZ = dLength * Math.Sin(dMeasuredAngleX_RAD);
            clDeltaInclined.Z += dDeltaZ;
            // Y wert berechen und zu DeltaInclined addieren
            double dDeltaY = dDeltaZ * 2 * Math.Cos(dNeigungY_RAD * 0.5) * Math.Sin(dNeigungY_RAD * 0.5);
            // Z wird verändert
            dDeltaZ = dDeltaZ * 2 * Math.Sin(dNeigungY_RAD * 0.5) * Math.Sin(dNeigungY_RAD * 0.5);
            clDeltaInclined.Y -= dDeltaY;
            clDeltaInclined.Z -= dDeltaZ;
            return clDeltaInclined;
        }

        /// <summary>
        /// Uses the stored length, so it must have been set through Length or Calculate(double);
        /// after Calculate_TiltBucketSensor it is 0.
        /// </summary>
        public Point3D DeltaXYZ(double dMeasuredAngleX, double dNeigungY, eAldenorUnitAngle eUnitAngle)
        {
            if (m_bIsUpperCarriageSensor) return new Point3D();

            Point3D clDelta = DeltaXYZ(dMeasuredAngleX, dNeigungY, m_dLength, eUnitAngle);
            return clDelta;
        }

        /// <summary>
        /// Refreshes the derived calibration for the active mode. In the general mode it drops null
        /// entries, rebuilds the working list if its size differs from Items, decides the
        /// direction, averages one vertical angle per used reading, derives the horizontal angle
        /// from it, then compares each used reading's height with the height DeltaXYZ predicts.
        /// </summary>
        public void Calculate()
        {
            #region Wklkalibierung

            int nIndex;
            Point3D clDeltaPoint;

            if (m_bIsUpperCarriageSensor)
            {
                m_clUpperCarriageCalibration.Calculate();
                // The container's flag copies the upper-carriage one, which Modified reads in this
                // mode anyway.
                m_bModified = m_clUpperCarriageCalibration.m_bModified;
            }
            else if (m_bIsTiltBucketSensor)
            {
                Calculate_TiltBucketSensor();
                m_bModified = false;
            }
            else
            {
                // Eintraege ohne Referenz loeschen
                for (nIndex = m_clOrgItems.Count - 1; nIndex >= 0; nIndex--)
                {
                    // Walking from the end keeps the remaining indices valid while entries are
                    // removed.
                    if (null == m_clOrgItems[nIndex]) m_clOrgItems.RemoveAt(nIndex);
                }
                for (nIndex = m_clItems.Count - 1; nIndex >= 0; nIndex--)
                {
                    if (null == m_clItems[nIndex]) m_clItems.RemoveAt(nIndex);
                }
                // Differing sizes mean the working list is stale, as after XML loading, so it is
                // rebuilt from Items and sorted.
                if (m_clItems.Count != m_clOrgItems.Count)
                {
                    m_clItems.Clear();
                    for (nIndex = 0; nIndex < m_clOrgItems.Count; nIndex++)
                    {
                        m_clItems.Add(m_clOrgItems[nIndex]);
                    }
                    m_clItems.Sort(new Cl_CalibrationAngle_Comparer());
                }

                SortAngle();
                
                m_dStdAbweichungWklVertical = 0.0;
                m_dStdAbweichungHoehe = 0.0;
                m_dAvrgAbweichungHoehe = 0.0;
                m_bModified = false;

                // With no used reading the method stops here, so the vertical and horizontal
                // angles and the direction keep the values of the previous run.
                if (0 == CountActiveItems) return;

                #region Berechnung der Wkl. verschiebung der Nivellierung zur vertikalen Achse..

                double dAngle0 = 0.0;
                double dAngle = 0.0;
                double dVerticalAngle = 0.0;
                double dComplementAngle = 0.0;
                double dSummeAngle = 0.0;
                double dSummeAngle2 = 0.0;
                double dResult = 0.0;
                int nAnzahl = 0;
                int nFirstActive = FirstActive;
                int nSecondActive = -1;

                // With a single point the direction cannot be determined, so the counter-clockwise
                // form is used and no spread is computed. Example: height 2.5 on length 5 gives
                // asin 0.5 = 30°, complement 60°; a reading of 100° gives 160°.
                if (CountActiveItems == 1)
                {
                    m_bClockwise = false;
                    dAngle0 = m_clItems[nFirstActive].CalibrAngle(eAldenorUnitAngle.DEG);
                    // Math.Asin needs CalibrHeight / Length within [-1, 1]; outside that, or with
                    // length 0, it returns NaN, which then flows into both calibration angles.
                    dAngle = aldenorGeo.Rad2Angle(Math.Asin(m_clItems[nFirstActive].CalibrHeight / m_dLength), eAldenorUnitAngle.DEG);
                    dComplementAngle = 90.0 - dAngle;
                    dResult = dAngle0 + dComplementAngle;

                    m_clItems[nFirstActive].m_dVerticalWinkel = dResult;
                }
                else
                {
                    // A spread of at most 180° orders by the calibration-angle comparer, a wider
                    // one by the sine comparer; only the first two used readings of that order
                    // matter, for the direction test below.
                    if (MaxAbsDelta(eAldenorUnitAngle.DEG) <= 180.0)
                    {
                        SortCalibrAngle();
                    }
                    else
                    {
                        SortCalibrAngleSinus();
                    }

                    //
                    //  Achtung: die Sortierung kann sich bei der Kalibrierung ändern
                    //
                    // nFirstActive bzw. nSecondActive können sich nach der 
                    // geänderten Sortierung ändern
                    //
                    nFirstActive = FirstActive;
                    nSecondActive = SecondActive;

                    //
                    // ab jetzt auf jeden Fall SortAngle() durchführen !!!
                    //

                    m_bClockwise = (m_clItems[nSecondActive].CalibrHeight < m_clItems[nFirstActive].CalibrHeight);

                    // Example for the direction test: heights 1.0 then 2.0 in that order give
                    // counter-clockwise, 2.0 then 1.0 clockwise. SortAngle then restores the
                    // working order, so the active indices are read again.
                    SortAngle();

                    nFirstActive = FirstActive;
                    nSecondActive = SecondActive;

                    for (nIndex = 0; nIndex < m_clItems.Count; nIndex++)
                    {
                        if (m_clItems[nIndex].Use == false)
                        {
                            continue;
                        }

                        // Readings whose measured height exceeds the length in absolute value are
                        // switched off by clearing Use, so they also drop out of the height
                        // statistics and of later runs until Use is set again; the test reads
                        // Height, the angle below CalibrHeight.
                        if (Math.Abs(m_clItems[nIndex].Height) > m_dLength)
                        {
                            m_clItems[nIndex].Use = false;
                            continue;
                        }

                        // Each used reading gives a vertical angle: its calibration angle plus or
                        // minus the complement of asin(height / length). Example with length 5 and
                        // height 2.5: complement 60°, so a reading of 100° gives 160°
                        // counter-clockwise or 40° clockwise, wrapped into [0, 360).
                        dAngle0 = m_clItems[nIndex].CalibrAngle(eAldenorUnitAngle.DEG);
                        dAngle = aldenorGeo.Rad2Angle(Math.Asin(m_clItems[nIndex].CalibrHeight / m_dLength), eAldenorUnitAngle.DEG);

                        dComplementAngle = 90.0 - dAngle;

                        if (m_bClockwise)
                            dVerticalAngle = dAngle0 - dComplementAngle;
                        else
                            dVerticalAngle = dAngle0 + dComplementAngle;

                        while (dVerticalAngle >= 360.0)
                            dVerticalAngle -= 360.0;
                        while (dVerticalAngle < 0.0)
                            dVerticalAngle += 360.0;


                        // Sums of values and of squares feed the mean and the sample standard
                        // deviation with divisor n - 1, which needs at least two readings.
                        nAnzahl++;
                        m_clItems[nIndex].m_dVerticalWinkel = dVerticalAngle;
                        dSummeAngle += dVerticalAngle;
                        dSummeAngle2 += dVerticalAngle * dVerticalAngle;
                    }

                    // If the height check excluded every reading, dResult stays 0 and so does the
                    // vertical angle.
                    if (nAnzahl > 0)
                        dResult = dSummeAngle / nAnzahl;

                    if (nAnzahl > 1)
                        m_dStdAbweichungWklVertical = Math.Sqrt((dSummeAngle2 - dSummeAngle * dSummeAngle / nAnzahl) / (nAnzahl - 1));
                }

                // um die Ausrichtung  Wkl = Vwk  der Nivellierung  ---> Rad
                m_dWinkelVerticalRad = aldenorGeo.Angle2Rad(dResult, eAldenorUnitAngle.DEG);

                // um die Ausrichtung  Wkl = 90 - Vwk  der Nivellierung
                if (m_bClockwise)
                    dResult = 90.0 + dResult;
                else
                    dResult = 90.0 - dResult;
                // um die Ausrichtung  Wkl = 90 -/+ Vwk  der Nivellierung  ---> Rad
                m_dWinkelHorizontalRad = aldenorGeo.Angle2Rad(dResult, eAldenorUnitAngle.DEG);
                #endregion
                #region Berechnung der Deltahöhe

                nAnzahl = 0;
                dSummeAngle = 0.0;
                dSummeAngle2 = 0.0;
                clDeltaPoint = null;
                for (nIndex = 0; nIndex < m_clItems.Count; nIndex++)
                {
                    if (m_clItems[nIndex].Use == false)
                    {
                        continue;
                    }

                    // The predicted height comes from the raw reading run through the new
                    // calibration. Continuing the example (length 5, vertical 160°,
                    // counter-clockwise): a reading of 100° normalizes to 90 + (100 - 160) = 30°,
                    // the prediction is 5 sin 30° = 2.5, and a measured 2.5 leaves a residual of
                    // 0.
                    clDeltaPoint = DeltaXYZ(m_clItems[nIndex].AngleRadian, 0.0, eAldenorUnitAngle.RAD);
                    m_clItems[nIndex].m_dHoeheKalibriert = clDeltaPoint.Z;
                    m_clItems[nIndex].m_dDeltaHoehe = m_clItems[nIndex].Height - m_clItems[nIndex].m_dHoeheKalibriert;
                    nAnzahl++;
                    dSummeAngle += m_clItems[nIndex].m_dDeltaHoehe;
                    dSummeAngle2 += m_clItems[nIndex].m_dDeltaHoehe * m_clItems[nIndex].m_dDeltaHoehe;
                }
                // Mean and spread are only set with at least two used readings; a single one
                // leaves both at 0 although its residual is stored.
                if (nAnzahl > 1)
                    m_dAvrgAbweichungHoehe = dSummeAngle / nAnzahl;
                if (nAnzahl > 1)
                    m_dStdAbweichungHoehe = Math.Sqrt((dSummeAngle2 - dSummeAngle * dSummeAngle / nAnzahl) / (nAnzahl - 1));
                #endregion
            }

            #endregion
        }

        /// <summary>
        /// Sets the field directly, so the change flag is not raised before Calculate resets it
        /// anyway.
        /// </summary>
        public void Calculate(double dLength)
        {
            m_dLength = dLength;
            Calculate();
        }

        /// <summary>
        /// Tilt-bucket calibration from the first two readings in insertion order; Use flags are
        /// not consulted. Every result is reset first, length included, so with no readings all
        /// angles are 0 and the direction is clockwise, and a single reading only sets the
        /// horizontal angle.
        /// </summary>
        public void Calculate_TiltBucketSensor()
        {
            m_dStdAbweichungWklVertical = 0.0;
            m_dStdAbweichungHoehe = 0.0;
            m_dAvrgAbweichungHoehe = 0.0;
            m_dLength = 0.0;
            m_dWinkelHorizontalRad = 0.0;
            m_dWinkelVerticalRad = 0.0;
            m_bClockwise = true;

            // After an XML load only m_clOrgItems is filled; the view keeps the insertion order.
            if (m_clItems.Count != m_clOrgItems.Count)
            {
                m_clItems.Clear();
                m_clItems.AddRange(m_clOrgItems);
            }

            double dDif;
            double dErgebnis;

            if (m_clItems.Count < 1) return;
            m_dWinkelHorizontalRad = m_clItems[0].AngleRad;
            if (m_clItems.Count < 2) return;
            // The difference of second and first reading gives the direction, read across 0/360
            // when its size is 180° or more. Examples: 30° then 10° gives -20°, clockwise; 350°
            // then 10° gives -340°, size at least 180°, so counter-clockwise.
            dDif = m_clItems[1].AngleDegree - m_clItems[0].AngleDegree;
            dErgebnis = Math.Abs(dDif);//Winkel an der Kalibrierung verglichen und das Kleinere von diese beiden genommen

            if (dErgebnis < 180.0)
                m_bClockwise = dDif < 0.0;
            else
                m_bClockwise = dDif >= 0.0;

            // The vertical angle lies 90° from the first reading in the direction found: 30°
            // clockwise gives 120°, 350° counter-clockwise gives 260°.
            dErgebnis = m_bClockwise ? m_clItems[0].AngleDegree + 90 : m_clItems[0].AngleDegree - 90;
            dErgebnis = aldenorGeo.AngleGeZeroLtMax(dErgebnis, eAldenorUnitAngle.DEG);

            m_dWinkelVerticalRad = aldenorGeo.Angle2Rad(dErgebnis, eAldenorUnitAngle.DEG);
        }

        /// <summary>
        /// Raw stored radians, not wrapped; VerticalCalibrationAngle instead passes the value
        /// through Rad2AngleGeZero in the requested unit.
        /// </summary>
        internal double VerticalCalibrationAngleRad
        {
            get
            {
                if (m_bIsUpperCarriageSensor) return 0.0;

                return m_dWinkelVerticalRad;
            }
        }
        public double VerticalCalibrationAngle(eAldenorUnitAngle eUnit)
        {
            if (m_bIsUpperCarriageSensor) return 0.0;

            return aldenorGeo.Rad2AngleGeZero(m_dWinkelVerticalRad, eUnit);
        }

        /// <summary>
        /// Raw radians; in the general mode this can be negative, since vertical 160°
        /// counter-clockwise gives 90 - 160 = -70°.
        /// </summary>
        internal double HorizontalCalibrationAngleRad
        {
            get
            {
                if (m_bIsUpperCarriageSensor) return 0.0;

                return m_dWinkelHorizontalRad;
            }
        }
        public double HorizontalCalibrationAngle(eAldenorUnitAngle eUnit)
        {
            if (m_bIsUpperCarriageSensor) return 0.0;

            return aldenorGeo.Rad2AngleGeZero(m_dWinkelHorizontalRad, eUnit);
        }

        /// <summary>
        /// Für die Simulation berechnen
        /// </summary>
        /// <param name="eUnit"></param>
        /// <param name="dLimitMin"></param>
        /// <param name="dLimitMax"></param>
        /// <param name="bVertical"></param>
        /// <returns></returns>
        public double SimulationMinAngle(eAldenorUnitAngle eUnit, double dLimitMin, double dLimitMax, bool bVertical)
        {
            if (m_bIsUpperCarriageSensor) return 0.0;

            // Raw-reading bound from the vertical or horizontal calibration angle. Example with
            // base 100° and limits 10°..50°: counter-clockwise 100 - 10 = 90°, clockwise 100 + 50
            // = 150°, each then passed through AngleGeZeroLtMax.
            double dSimulationMin = (bVertical) ? VerticalCalibrationAngle(eUnit) : HorizontalCalibrationAngle(eUnit);
            dSimulationMin += ((Clockwise) ? dLimitMax : -dLimitMin);
            dSimulationMin = aldenorGeo.AngleGeZeroLtMax(dSimulationMin, eUnit);
            return dSimulationMin;
        }

        /// <summary>
        /// Für die Simulation berechnen
        /// </summary>
        /// <param name="eUnit"></param>
        /// <param name="dLimitMin"></param>
        /// <param name="dLimitMax"></param>
        /// <param name="bVertical"></param>
        /// <returns></returns>
        public double SimulationMaxAngle(eAldenorUnitAngle eUnit, double dLimitMin, double dLimitMax, bool bVertical)
        {
            if (m_bIsUpperCarriageSensor) return 0.0;

            // Counterpart of SimulationMinAngle with the limits swapped: the same example gives
            // 100 - 50 = 50° counter-clockwise and 100 + 10 = 110° clockwise.
            double dSimulationMax = (bVertical) ? VerticalCalibrationAngle(eUnit) : HorizontalCalibrationAngle(eUnit);
            dSimulationMax += ((Clockwise) ? dLimitMin : -dLimitMax);
            dSimulationMax = aldenorGeo.AngleGeZeroLtMax(dSimulationMax, eUnit);
            return dSimulationMax;
        }

        /// <summary>
        /// Target at dStartProzent of the limit range, used as a plain factor: limits 10..50 with
        /// 0.5 give 30. It then steps from reading 0 by the absolute step until the normalized
        /// angle falls within one step of that target; dStep itself is not changed, as the stepping
        /// works on a local copy.
        /// </summary>
        public double SimulationStartAngle(eAldenorUnitAngle eUnit, double dStartProzent, double dLimitMin, double dLimitMax, ref double dStep)
        {
            if (m_bIsUpperCarriageSensor) return 0.0;

            double dWklRange;
            double dSimulationStart;
            double dAbsStep = Math.Abs(dStep);

            if (dLimitMin <= dLimitMax)
            {
                dWklRange = (dLimitMax - dLimitMin) * dStartProzent;
                dSimulationStart = dLimitMin + dWklRange;
                dSimulationStart = SimulationStepAngle(eUnit, 0.0, dSimulationStart - dStep, dSimulationStart + dStep, ref dAbsStep);
            }
            else
            {
                double dMax = aldenorGeo.Rad2Angle(Math.PI * 2, eUnit);
                // dLimitMax <= dWklZero <= dLimitMin
                dWklRange = ((dLimitMax + aldenorGeo.Rad2Angle(Math.PI * 2, eUnit)) - dLimitMin) * dStartProzent;
                dSimulationStart = aldenorGeo.AngleGeZeroLtMax(dLimitMin + dWklRange, eUnit);
                dSimulationStart = SimulationStepAngle(eUnit, 0.0, dSimulationStart - dStep, dSimulationStart + dStep, ref dAbsStep);
            }
            return dSimulationStart;
        }

        /// <summary>
        /// Advances the raw reading by dStep; if the normalized result leaves the limits, dStep is
        /// reversed, returned through ref, and the reading walks back until it is inside. Example,
        /// general counter-clockwise mode where the normalized angle rises with the reading, limits
        /// 10..50, step 5: from normalized 48 the next value 53 is outside, so the step becomes -5
        /// and the starting reading comes back.
        /// </summary>
        public double SimulationStepAngle(eAldenorUnitAngle eUnit, double dAktWkl, double dLimitMin, double dLimitMax, ref double dStep)
        {
            if (m_bIsUpperCarriageSensor) return 0.0;

            double dSimulationAngle = dAktWkl + dStep;
            double dNormalizedAngle = NormalizedAngle(dSimulationAngle, eUnit);
            // On entry the lower limit itself counts as outside, while the walk below accepts it.
            if (dLimitMin < dLimitMax)
            {
                // 0.0 <= dLimitMin < dWklZero < dLimitMax <= aldenorGeo.Rad2Angle(Math.PI * 2, eUnit)
                if (dNormalizedAngle <= dLimitMin || dNormalizedAngle > dLimitMax)
                {
                    dStep = -dStep;
                    dSimulationAngle += dStep;
                    dNormalizedAngle = NormalizedAngle(dSimulationAngle, eUnit);
                    // The walk ends only once a normalized angle inside the limits is reached, so
                    // the limits must contain a value the step can land on.
                    while (dNormalizedAngle < dLimitMin || dNormalizedAngle > dLimitMax)
                    {
                        dSimulationAngle += dStep;
                        dNormalizedAngle = NormalizedAngle(dSimulationAngle, eUnit);
                    }
                }
            }
            else
            {
                // 0.0 <= dWklZero <= dLimitMax < dLimitMin <= aldenorGeo.Rad2Angle(Math.PI * 2, eUnit)
                if (dNormalizedAngle < dLimitMin && dNormalizedAngle > dLimitMax)
                {
                    // In the wrapped case the forbidden zone is the gap strictly between dLimitMax
                    // and dLimitMin, e.g. between 60 and 300.
                    dStep = -dStep;
                    dSimulationAngle += dStep;
                    dNormalizedAngle = NormalizedAngle(dSimulationAngle, eUnit);
                    while (dNormalizedAngle < dLimitMin && dNormalizedAngle > dLimitMax)
                    {
                        dSimulationAngle += dStep;
                        dNormalizedAngle = NormalizedAngle(dSimulationAngle, eUnit);
                    }
                }
            }
            return dSimulationAngle;
        }

        /// <summary>
        /// Writes the public read/write state to the file, replacing an existing one, and returns
        /// true on success; an empty name or any exception yields false, with the message and first
        /// inner message logged. The writer is closed in every case.
        /// </summary>
        public bool SerializeXML(string strFileName)
        {
            bool bRtn = false;
            if (string.IsNullOrEmpty(strFileName)) return bRtn;

            System.IO.TextWriter clTextWriter = null;
            try
            {
                clTextWriter = new System.IO.StreamWriter(strFileName);
                System.Xml.Serialization.XmlSerializer clXmlSer = new System.Xml.Serialization.XmlSerializer(typeof(Cl_AngleCalibrationContainer));
                clXmlSer.Serialize(clTextWriter, this);
                bRtn = true;
            }
            catch (Exception e)
            {
                String strRtn = e.Message;
                if (e.InnerException != null)
                {
                    strRtn = strRtn + "\n" + e.InnerException.Message;
                }
                Logger.writeToLogFile("Exception in Cl_AngleCalibrationContainer.SerializeXML : " + strRtn);
            }
            finally
            {
                if (clTextWriter != null) clTextWriter.Close();
            }

            return bRtn;
        }

        /// <summary>
        /// Never returns null: an empty name or any failure, from a missing file to malformed XML,
        /// yields a new empty general-mode container, told apart from a real load only by the log.
        /// A loaded container still needs Calculate before its angles are used.
        /// </summary>
        public static Cl_AngleCalibrationContainer DeserializeXML(string strFileName)
        {
            Cl_AngleCalibrationContainer clAngleCalib = null;

            if (string.IsNullOrEmpty(strFileName))
            {
                clAngleCalib = new Cl_AngleCalibrationContainer();
                return clAngleCalib;
            }

            try
            {
                System.Xml.Serialization.XmlSerializer clXmlDeserialize = new System.Xml.Serialization.XmlSerializer(typeof(Cl_AngleCalibrationContainer));
                System.IO.FileStream clFileStream = new System.IO.FileStream(strFileName, System.IO.FileMode.Open);
                // Parsing errors are caught here so the open stream can be closed; failures
                // creating the serializer or opening the file reach the outer handler, which has
                // no stream to close.
                try
                {
                    clAngleCalib = (Cl_AngleCalibrationContainer)clXmlDeserialize.Deserialize(clFileStream);
                    clFileStream.Close();
                    return clAngleCalib;
                }
                catch (Exception inner)
                {
                    Logger.writeToLogFile("Inner Exception in Cl_AngleCalibrationContainer-Deserialisierung \r\n" + inner.Message);
                    Exception e = inner.InnerException;
                    while (e != null)
                    {
                        Logger.writeToLogFile(e.Message);
                        e = e.InnerException;
                    }
                    if (clFileStream != null) clFileStream.Close();
                    clAngleCalib = new Cl_AngleCalibrationContainer();
                    return clAngleCalib;
                }
            }
            catch (Exception inner)
            {
                Logger.writeToLogFile("Outer Exception in Cl_AngleCalibrationContainer-Deserialisierung \r\n" + inner.Message);
                Exception e = inner.InnerException;
                while (e != null)
                {
                    Logger.writeToLogFile(e.Message);
                    e = e.InnerException;
                }
                clAngleCalib = new Cl_AngleCalibrationContainer();
                return clAngleCalib;
            }
        }
    }
}
