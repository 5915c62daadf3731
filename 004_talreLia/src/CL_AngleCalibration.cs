using System;
using System.Collections.Generic;

using aldenor.GEO;


namespace talreLia
{
  /// <summary>
  /// Klasse für die Speicherung der einzelnen Parameter für die Winkeltabelle.
  /// </summary>
  public class Cl_AngleCalibration
  {
    #region internal data
    /// <summary>
    /// m_dWinkelRad and m_dWinkelDegree hold the same angle. The setters and constructors update
    /// both, so code writing the internal m_dWinkelDegree directly must also set m_dWinkelRad.
    /// </summary>
    private double m_dWinkelRad;            // der eingetragene Winkel
    internal double m_dWinkelDegree;        // der eingetragene Winkel im Grad
    internal double m_dVerticalWinkel;      // der errechnete Vertical-Winkel
    private double m_dHoehe;                // die eingetragene Höhe
    internal double m_dDeltaHoehe;          // die errechnete Höhe (dZ)
    internal double m_dHoeheKalibriert;     // die eingetragene Höhe kalibriert was drehen beim wenden
    private bool m_bEingedreht;             // ob bei diesem Wert rein gedreht wird oder nicht
    private bool m_bUse;                    // ob dieser Eintrag in der Liste verwendet wird
    #endregion internal data


    #region public properties
    //**************************************Öffentliches Eigenschafte**********************************
    /// <summary>
    /// Der eingetragene Winkel (Rad).<br />
    /// Gesetzt wird der Winkel von außen.
    /// Gelsen wird der Winkel in Radian.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public double AngleRadian
    {
      // AngleRadian is excluded from XML serialization. AngleRad sets the same two fields and is
      // serialized, as is AngleDegree; each setter overwrites the other unit.
      set { m_dWinkelRad = value; m_dWinkelDegree = aldenorGeo.Rad2Angle(m_dWinkelRad, eAldenorUnitAngle.Degree); }
      get { return m_dWinkelRad; }
    }

    /// <summary>
    /// Der eingetragene Winkel (Rad).<br />
    /// Gesetzt wird der Winkel von außen.
    /// Gelsen wird der Winkel in Radian.
    /// </summary>
    public double AngleRad
    {
      set { m_dWinkelRad = value; m_dWinkelDegree = aldenorGeo.Rad2Angle(m_dWinkelRad, eAldenorUnitAngle.Degree); }
      get { return m_dWinkelRad; }
    }

    /// <summary>
    /// Der errechneten Winkel (Degree).<br />
    /// Gesetzt wird der Winkel von außen.
    /// Gelsen wird der Winkel in Degree.
    /// </summary>
    public double AngleDegree
    {
      set { m_dWinkelDegree = value; m_dWinkelRad = aldenorGeo.Angle2Rad(m_dWinkelDegree, eAldenorUnitAngle.Degree); }
      get { return m_dWinkelDegree; }
    }

    /// <summary>
    /// Die eingetragene Höhe.
    /// </summary>
    public double Height
    {
      set { m_dHoehe = value; }
      get { return m_dHoehe; }
    }

    /// <summary>
    /// Liest die richtige Höhe.
    /// Beim Wenden muss zum richtigen Ergebnis die Höhe umgedreht werden.
    /// </summary>
    internal double CalibrHeight
    {
      get
      {
        // Turned-in entries report the height negated: Height 1.5 with TurnedIn gives -1.5.
        if (m_bEingedreht) return -m_dHoehe;
        else return m_dHoehe;
      }
    }

    /// <summary>
    /// Die errechnete Höhe.
    /// </summary>
    public double DeltaHeight
    {
      // DeltaHeight, HoeheKalibriert and VerticalWinkel have no setters. They are written only
      // through the internal fields.
      get { return m_dDeltaHoehe; }
    }

    /// <summary>
    /// Die errechnete Höhe.
    /// </summary>
    public double HoeheKalibriert
    {
      get { return m_dHoeheKalibriert; }
    }

    /// <summary>
    /// Der errechnete Vertical-Winkel.
    /// </summary>
    public double VerticalWinkel
    {
      get { return m_dVerticalWinkel; }
    }

    /// <summary>
    /// Ob bei diesem Wert rein gedreht wird oder nicht.
    /// </summary>
    public bool TurnedIn
    {
      set { m_bEingedreht = value; }
      get { return m_bEingedreht; }
    }

    /// <summary>
    /// Ob dieser Eintrag in der Liste verwendet wird.
    /// </summary>
    public bool Use
    {
      set { m_bUse = value; }
      get { return m_bUse; }
    }
    #endregion public properties


    #region Konstruktoren
    //******************************Konstruktoren******************************
    /// <summary>
    /// Konstruktor.
    /// </summary>
    public Cl_AngleCalibration()
    {
      // standard Radian Werte
      m_dWinkelRad = 0.0;
      m_dWinkelDegree = 0.0;
      m_dVerticalWinkel = 0.0;
      m_dHoehe = 0.0;
      m_dDeltaHoehe = 0.0;
      m_dHoeheKalibriert = 0.0;

      // Einderehen ist nie aktiv
      m_bEingedreht = false;
      // New entries take part in the table until Use is set to false.
      m_bUse = true;
    }


    //******************************Konstruktoren******************************
    /// <summary>
    /// Konstruktor.
    /// </summary>
    /// <param name="dWinkel">der Winkeln vom Sucharm.</param>
    /// <param name="dHöhe">die vertikale Höhe vom Sucharm.</param>
    /// <param name="eUnit">Einheit in der der Winkel angegeben ist - aldenorGeo.RAD oder aldenorGeo.DEG.</param>
    public Cl_AngleCalibration(double dWinkel, double dHöhe, eAldenorUnitAngle eUnit)
    {
      // The input is converted to radians first, and degrees are derived from the radians so both
      // fields agree.
      m_dWinkelRad = aldenorGeo.Angle2Rad(dWinkel, eUnit);
      m_dWinkelDegree = aldenorGeo.Rad2Angle(m_dWinkelRad, eAldenorUnitAngle.Degree);
      m_dVerticalWinkel = 0.0;
      m_dHoehe = dHöhe;
      m_dDeltaHoehe = 0.0;
      m_dHoeheKalibriert = 0.0;

      // Einderehen ist nie aktiv
      m_bEingedreht = false;
      m_bUse = true;
    }


    //******************************Konstruktoren******************************
    /// <summary>
    /// Konstruktor.
    /// </summary>
    /// <param name="dWinkel">der Winkeln vom Sucharm.</param>
    /// <param name="dHöhe">die vertikale Höhe vom Sucharm.</param>
    /// <param name="bEingedreht">True - wenn am Gerät rein gedreht ist, ansonst False.</param>
    /// <param name="eUnit">Einheit in der der Winkel angegeben ist - aldenorGeo.RAD oder aldenorGeo.DEG.</param>
    public Cl_AngleCalibration(double dWinkel, double dHöhe, bool bEingedreht, eAldenorUnitAngle eUnit)
    {
      m_dWinkelRad = aldenorGeo.Angle2Rad(dWinkel, eUnit);
      m_dWinkelDegree = aldenorGeo.Rad2Angle(m_dWinkelRad, eAldenorUnitAngle.Degree);
      m_dVerticalWinkel = 0.0;
      m_dHoehe = dHöhe;
      m_dDeltaHoehe = 0.0;
      m_dHoeheKalibriert = 0.0;
      m_bEingedreht = bEingedreht;
      m_bUse = true;
    }
    #endregion Konstruktoren


    #region Methoden
    /// <summary>
    /// Erzeugt eine Kopie der Klasse Cl_AngleCalibration.
    /// </summary>
    /// <returns>Returns eine Kopie der Klasse Cl_AngleCalibration.</returns>
    public Cl_AngleCalibration Clone()
    {
      // Fields are copied directly rather than through the setters, so the degree value is taken
      // over as stored, not recomputed from radians.
      Cl_AngleCalibration clNewAngle = new Cl_AngleCalibration();

      clNewAngle.m_dWinkelRad = m_dWinkelRad;
      clNewAngle.m_dWinkelDegree = m_dWinkelDegree;
      clNewAngle.m_dVerticalWinkel = m_dVerticalWinkel;
      clNewAngle.m_dHoehe = m_dHoehe;
      clNewAngle.m_dDeltaHoehe = m_dDeltaHoehe;
      clNewAngle.m_dHoeheKalibriert = m_dHoeheKalibriert;
      clNewAngle.m_bEingedreht = m_bEingedreht;
      clNewAngle.m_bUse = m_bUse;


      return clNewAngle;
    }


    /// <summary>
    /// Der eingetragene Winkel in der angegebenen Einheit.
    /// </summary>
    /// <param name="eUnit">Einheit in der der Winkel zurückgegeben werden soll - aldenorGeo.RAD oder aldenorGeo.DEG.</param>
    /// <returns>Returns der eingetragene Winkel in der angegebenen Einheit.</returns>
    public double Angle(eAldenorUnitAngle eUnit)
    {
      // Rad returns the stored value without a conversion step.
      if (eUnit == eAldenorUnitAngle.Rad) return m_dWinkelRad;
      else return aldenorGeo.Rad2Angle(m_dWinkelRad, eUnit);
    }


    /// <summary>
    ///  Der richtige Winkel, nur intern.
    /// </summary>
    /// <param name="eUnit">Einheit in der der Winkel zurückgegeben werden soll - aldenorGeo.RAD oder aldenorGeo.DEG.</param>
    /// <returns>Returns der kalibrierte Winkel in der angegebenen Einheit.</returns>
    internal double CalibrAngle(eAldenorUnitAngle eUnit)
    {
      // Turned-in entries are shifted by 180 degrees and wrapped only when the result is negative.
      // For example, 30 gives 210 and 200 gives 20. Entries that are not turned in come back
      // unchanged, without wrapping.
      double dReal = aldenorGeo.Rad2Angle(m_dWinkelRad, eAldenorUnitAngle.Degree);
      if (m_bEingedreht)
      {
        dReal -= 180;
        if (dReal < 0.0) dReal += 360;
      }
      dReal = aldenorGeo.Angle2Rad(dReal, eAldenorUnitAngle.Degree);     // es muss immer in DEG gerechnet werden

      if (eUnit == eAldenorUnitAngle.Rad) return dReal;
      else return aldenorGeo.Rad2Angle(dReal, eUnit);
    }
    #endregion Methoden

  }



  /// <summary>
  /// Nach Winkel sortieren.
  /// </summary>
  internal class Cl_CalibrationAngle_Comparer : IComparer<Cl_AngleCalibration>
  {
    public int Compare(Cl_AngleCalibration clAngleItem1, Cl_AngleCalibration clAngleItem2)
    {
      // Sorts by the stored angle and ignores TurnedIn. Equal angles compare as 0, and List.Sort
      // is not stable, so their order is not kept.
      if (clAngleItem1.AngleRadian < clAngleItem2.AngleRadian) return -1;
      else if (clAngleItem1.AngleRadian > clAngleItem2.AngleRadian) return 1;
      else return 0;
    }
  }



  /// <summary>
  /// Nach Winkelgrad-Differenz sortieren.
  /// </summary>
  internal class Cl_CalibrationAngleRadian_Comparer : IComparer<Cl_AngleCalibration>
  {
    public int Compare(Cl_AngleCalibration clAngleItem1, Cl_AngleCalibration clAngleItem2)
    {
      // Sorts by the calibrated angle, so turned-in entries sort as if shifted by 180 degrees.
      if (clAngleItem1.CalibrAngle(eAldenorUnitAngle.Rad) < clAngleItem2.CalibrAngle(eAldenorUnitAngle.Rad)) return -1;
      else if (clAngleItem1.CalibrAngle(eAldenorUnitAngle.Rad) > clAngleItem2.CalibrAngle(eAldenorUnitAngle.Rad)) return 1;
      else return 0;
    }
  }



  /// <summary>
  /// Nach Winkel-Sinus sortieren.
  /// </summary>
  internal class Cl_CalibrationAngleSinus_Comparer : IComparer<Cl_AngleCalibration>
  {
    public int Compare(Cl_AngleCalibration clAngleItem1, Cl_AngleCalibration clAngleItem2)
    {
			// Angles with the same sine compare as equal, e.g. 30 and 150 degrees.
			double dItem1 = Math.Sin(clAngleItem1.CalibrAngle(eAldenorUnitAngle.Rad));
			double dItem2 = Math.Sin(clAngleItem2.CalibrAngle(eAldenorUnitAngle.Rad));

      if (dItem1 < dItem2) return -1;
      else if (dItem1 > dItem2) return 1;
      else return 0;
    }
  }



  /// <summary>
  /// Nach Höhen sortieren.
  /// </summary>
  internal class Cl_CalibrationHeight_Comparer : IComparer<Cl_AngleCalibration>
  {
    public int Compare(Cl_AngleCalibration clAngleItem1, Cl_AngleCalibration clAngleItem2)
    {
      // Sorts by the entered height and ignores TurnedIn.
      if (clAngleItem1.Height < clAngleItem2.Height) return -1;
      else if (clAngleItem1.Height > clAngleItem2.Height) return 1;
      else return 0;
    }
  }



  /// <summary>
  /// Nach Höhen (mit Berücksichtigung vom Eindrehnen) sortieren.
  /// </summary>
  internal class Cl_CalibrationHeight2_Comparer : IComparer<Cl_AngleCalibration>
  {
    public int Compare(Cl_AngleCalibration clAngleItem1, Cl_AngleCalibration clAngleItem2)
    {
      // Turned-in heights are negated first, so 2.0 turned in sorts before 1.0 not turned in.
      if (clAngleItem1.CalibrHeight < clAngleItem2.CalibrHeight) return -1;
      else if (clAngleItem1.CalibrHeight > clAngleItem2.CalibrHeight) return 1;
      else return 0;
    }
  }
}
