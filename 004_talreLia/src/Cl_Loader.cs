/*
 * Computes a loader's pose from sensor readings and draws it in a VectorDraw document. DataChanged
 * takes a measured GPS position, a heading and tilt, boom and bucket readings. It builds the
 * upper-carriage plane with Calculate_OberwagenEbene and places the boom and bucket in that plane.
 * It then rotates every point by the heading about Z and shifts all points so the computed GPS
 * point lands on the measured one. Draw rebuilds the block inserts for body, boom and bucket from
 * these points, tilts and turns them into place, draws markers and sets the camera with SetView.
 * Initialize_VD supplies the document and block paths that the insert methods read, and XML
 * serialization saves and restores the configurable geometry.
 */
using System;
using System.Collections.Generic;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using System.IO;
using System.Drawing;

using System.Xml.Serialization;

using aldenor.GEO;
using aldenor.Matrix;
using aldenor.VDRAW;
using obmeno.Util;

namespace talreLia
{
  /// <summary>
  /// Adds the geometry of a loader with one boom and one bucket to CL_BaseMachine. The drawing and
  /// position methods read and write the internal fields directly. The public read/write properties
  /// of this class that lack XmlIgnore are the values SerializeXML writes.
  /// </summary>
  public class Cl_Loader : CL_BaseMachine
  {
    internal Point3D m_clBasePnt_Drehkreuz = null;        // Original-Punkt des Ursprungs des Drehkreuzbagger [m, m, m]
    /// <summary>
    /// Offset in upper-carriage coordinates; DataChanged and GpsPosition_Simulation pass it through
    /// the plane to get the antenna point.
    /// </summary>
    internal Point3D m_clDistBasePnt2GPS = null;      // Vektor Basispunkt => GPS-Position
    internal double m_dWidth;                         // Breite des Unterwagen [m]
    internal double m_dBasePntHoehe;                  // Höhe rel. DGM des Basispunkt_Drehkreuz
    /// <summary>
    /// Computed rather than measured: at the end of DataChanged the parallel shift makes it equal
    /// to m_clGPS_Position.
    /// </summary>
    internal Point3D m_clAktGPS_Position = null;      // Aktuelle Lage des GPS [m, m, m]
    /// <summary>
    /// DataChanged reassigns this field to the result of the heading rotation, so a reference taken
    /// from the getter before a sample may no longer be the live point.
    /// </summary>
    internal Point3D m_clAktBasePnt_Drehkreuz = null; // Aktuelle Lage des Basispunkts_Drehkreuz
    /// <summary>
    /// Set by DataChanged in the tilted plane; it gets neither the heading rotation nor the
    /// parallel shift.
    /// </summary>
    internal Point3D m_clAktBasePnt_Ausleger0 = null; // Aktuelle Lage des Basispunkts_Ausleger0

    /// <summary>
    /// Angles are held in the unit given by m_eUnitAngles and converted with aldenorGeo.Angle2Rad
    /// wherever a sine or cosine is taken.
    /// </summary>
    internal double m_dOberwagenRichtung;         // Oberwagenrichtung [Raumwinkelgon]
    internal double m_dOberwagenNeigung_X;        // Oberwagenneigung in x-Richtung [Raumwinkelgon]
    internal double m_dOberwagenNeigung_Y;        // Oberwagenneigung in y-Richtung [Raumwinkelgon]

    /// <summary>
    /// Turn raw tilt readings into the normalized angles that Calculate_OberwagenEbene stores in
    /// m_dOberwagenNeigung_X and _Y.
    /// </summary>
    internal Cl_AngleCalibrationUpperCarriage m_clCalibrationOberwagenNeigung_X = new Cl_AngleCalibrationUpperCarriage();
    internal Cl_AngleCalibrationUpperCarriage m_clCalibrationOberwagenNeigung_Y = new Cl_AngleCalibrationUpperCarriage();

    internal Point3D m_clDistBasePnt2Ausleger = null;   // Vektor Basepunkt => Ausleger
    internal Point3D m_clDistOffset2Ausleger = null;   // Offset zum Ausleger-Ursprung
    /// <summary>
    /// DataChanged overwrites this with a copy of m_clDistBasePnt2Ausleger on each sample before
    /// using it as the boom start offset.
    /// </summary>
    internal Point3D m_clDistBasePnt2AuslegerAndOffset = null;  // Vektor Basepunkt => Ausleger + Offset
    internal Cl_Boom m_clAusleger1 = new Cl_Boom();               // Ausleger 1

    internal CL_LoadingShovel m_clLadeLoeffel = new CL_LoadingShovel();   // Ladeloeffel

    internal Ebene m_clOberwagenEbene = new Ebene();             // Ebene Oberbau
    /// <summary>
    /// Three reusable target points, created in Initialize. Calculate_OberwagenEbene refreshes them
    /// before fitting the plane, so indexes 0 to 2 must exist.
    /// </summary>
    internal List<Point3D> m_liZielPkt = new List<Point3D>();
    /// <summary>
    /// Holds the three point pairs created in Initialize. Calculate_OberwagenEbene writes their
    /// source and target points by index, and Draw reads the rotation angles about X and Y from it.
    /// </summary>
    internal aldenorTransformation m_clOberwagenTrans = new aldenorTransformation();
    /// <summary>
    /// After Initialize this refers to the last of the three point pairs added to
    /// m_clOberwagenTrans.
    /// </summary>
    internal aldenorPointTransform m_clTransPoint = null;

    internal bool m_bShowTransData = true;

    /// <summary>
    /// 3x3 heading rotation about Z, reused and refilled on each DataChanged.
    /// </summary>
    internal aldenor.Matrix.CL_aldenorMatrix m_clZRotationMatrix = new CL_aldenorMatrix(3, 3);

    #region Attribute für Vektor-Draw-Blockeinfügungen
    internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Oberwagen1 = null;         // Block für Oberwagen1
    internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_RaupeSolo1 = null;         // Block für Oberwagen1-Raupe
    internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_KabineSolo1 = null;        // Block für Oberwagen1-Kabine
    internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_OberwagenSolo1 = null;     // Block für Oberwagen1-Sockel
    internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Ausleger1 = null;          // Block für Ausleger 1 (Teleskop)
    internal VectorDraw.Geometry.Matrix m_vdMat_Ausleger1 = null;                               // Transformationsmatrix (Block 1-> Ausleger 1 )
    internal VectorDraw.Professional.vdFigures.vdInsert m_vdInsert_Ausleger1 = null;            // Block 1 von vektor Draw
    internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_LadeLoeffel = null;        // Block für Ladelöffel
    /// <summary>
    /// Each collection holds the inserts currently drawn for one part. The Update_* methods erase
    /// and empty it before inserting again, and the RotateElements_* calls in Draw transform a
    /// whole collection at once.
    /// </summary>
    internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Oberwagen1 = null;        // Einheitenensemble Oberwagen1
    internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Ausleger1 = null;         // Einheitenensemble Ausleger 1
    internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_LadeLoeffel = null;        // Einheitenensemble Ladeloeffel

    /// <summary>
    /// Positions at which the marker spheres were last drawn. Later draws move each sphere by the
    /// difference to its new position instead of creating it again.
    /// </summary>
    internal aldenor.GEO.Point3D m_clLastBucketRefPoint = null;
    internal aldenor.GEO.Point3D m_clLastBasePointPosition = null;
    internal aldenor.GEO.Point3D m_clLastGpsPointPosition = null;

    #endregion

    /// <summary>
    /// Clip distances ahead of and behind the bucket; SetView uses them only in the Lengthwise
    /// view.
    /// </summary>
    internal double m_dClipDistLoadingShovelBack = 1.0;
    internal double m_dClipDistLoadingShovelFront = 1.0;

    /// <summary>
    /// Block file paths set by Initialize_VD. The insert methods pass them to
    /// CL_aldenorVDRAW.BlockInsert_HDL, and DeleteMe removes the blocks by these same names.
    /// </summary>
    internal string m_csBlockOberwagen = String.Empty;      // kombinierter Block
    internal string m_csBlockRaupeSolo = String.Empty;      // Raupe mit durchsichtigem Block
    internal string m_csBlockKabineSolo = String.Empty;     // Kabine mit durchsichtigem Block
    internal string m_csBlockOberwagenSolo = String.Empty;  // Oberwagen mit durchsichtigem Block
    internal string m_csBlockAusleger1 = String.Empty;      // Ausleger 1
    internal string m_csBlockLadeLoeffel = String.Empty;     // Lademaschine
    /// <summary>
    /// The bucket path with a _Rect suffix, used in the Lengthwise view; Initialize_VD falls back
    /// to the normal bucket block when that file does not exist.
    /// </summary>
    internal string m_csBlockLadeLoeffelRect = String.Empty;     // Lademaschine

    /// <summary>
    /// Body, boom, bucket and the base and GPS spheres go on m_csLayerLoader. The bucket reference
    /// sphere goes on m_csLayerLoadingShovel, and DrawSchnitt passes m_csLayerExcavatorDGM for the
    /// section.
    /// </summary>
    internal string m_csLayerLoader = "OBMENO_Pilot_1";  // 170413 change from OBMENO-Machine to this layer name
    internal string m_csLayerLoadingShovel = "OBMENO_Pilot_2";  // 170413 change from OBMENO-Machine to this layer name
    internal string m_csLayerExcavatorDGM = "OBMENO_Pilot_3";  // 170413 change from OBMENO-Machine to this layer name

    /// <summary>
    /// When set, DataChanged logs height differences between the GPS point, the base point and the
    /// boom start.
    /// </summary>
    internal bool m_bTraceOn = false;
    internal bool m_bOberwagenneigungenNull = false;
    

    /// <summary>
    /// Initialize runs here, so every point field is a fresh instance. The setters below copy into
    /// these instances with Set and would throw a NullReferenceException if a field were null.
    /// XmlSerializer also calls this parameterless constructor before it assigns saved values.
    /// </summary>
    public Cl_Loader() : base()
    {
      Initialize();
    }

    /// <summary>
    /// Reads and writes the document's render settings directly, so m_vdDocument must already be
    /// set, for example by Initialize_VD.
    /// </summary>
    [XmlIgnore]
    public int PickSize  // Gegenstück zu PickPixel
    {
      get { return m_vdDocument.GlobalRenderProperties.PickSize; }
      set { m_vdDocument.GlobalRenderProperties.PickSize = value; }
    }
    #region getter/setter

    /// <summary>
    /// The setter copies coordinates into the existing point instead of swapping the reference. The
    /// getter returns the live object, so changing the returned point changes the loader state.
    /// </summary>
    [XmlIgnore()]
    public override Point3D AktBasisPkt
    {
      get { return m_clAktBasePnt_Drehkreuz; }
      set { m_clAktBasePnt_Drehkreuz.Set(value); }
    }

    /// <summary>
    /// Uses the same backing field as AktBasisPkt.
    /// </summary>
    [XmlIgnore()]
    public Point3D AktBasisPkt_Drehkreuz
    {
      get { return m_clAktBasePnt_Drehkreuz; }
      set { m_clAktBasePnt_Drehkreuz.Set(value); }
    }

    /// <summary>
    /// Holds the measured position last passed to DataChanged; that method shifts the model so the
    /// computed antenna point matches it.
    /// </summary>
    [XmlIgnore()]
    public Point3D GPS_Position
    {
      get { return m_clGPS_Position; }
      set { m_clGPS_Position.Set(value); }
    }

    [XmlIgnore()]
    public Point3D AktGPS_Position
    {
      get { return m_clAktGPS_Position; }
      set { m_clAktGPS_Position.Set(value); }
    }

    /// <summary>
    /// Persisted in the XML file; the setter copies the values into the instance the constructor
    /// created.
    /// </summary>
    public Point3D DistBasePnt2GPS
    {
      get { return m_clDistBasePnt2GPS; }
      set { m_clDistBasePnt2GPS.Set(value); }
    }

    public Point3D DistBasePnt2Ausleger
    {
      get { return m_clDistBasePnt2Ausleger; }
      set { m_clDistBasePnt2Ausleger.Set(value); }
    }

    public Point3D DistOffset2Ausleger  // ist gleich OffsetSchwingpunkt
    {
      get { return m_clDistOffset2Ausleger; }
      set { m_clDistOffset2Ausleger.Set(value); }
    }

    public double BasePntHoehe
    {
      get { return m_dBasePntHoehe; }
      set { m_dBasePntHoehe = value; }
    }

    public double Width
    {
      get { return m_dWidth; }
      set { m_dWidth = value; }
    }

    /// <summary>
    /// Deserialization replaces this object as a whole, and DeserializeXML recalculates its angle
    /// calibration afterwards.
    /// </summary>
    public Cl_Boom Ausleger1
    {
      get { return m_clAusleger1; }
      set { m_clAusleger1 = value; }
    }

    /// <summary>
    /// DataChanged, the draw methods and SetView use this object directly, so it must stay non-null
    /// there; only the reference-point properties check for null.
    /// </summary>
    public CL_LoadingShovel LadeLoeffel
    {
      get { return m_clLadeLoeffel; }
      set { m_clLadeLoeffel = value; }
    }

    public Cl_AngleCalibrationUpperCarriage CalibrationOberwagenNeigung_X
    {
      get { return m_clCalibrationOberwagenNeigung_X; }
      set { m_clCalibrationOberwagenNeigung_X = value; }
    }

    public Cl_AngleCalibrationUpperCarriage CalibrationOberwagenNeigung_Y
    {
      get { return m_clCalibrationOberwagenNeigung_Y; }
      set { m_clCalibrationOberwagenNeigung_Y = value; }
    }

    [XmlIgnore()]
    public bool ShowTransData
    {
      get { return m_bShowTransData; }
      set { m_bShowTransData = value; }
    }

    [XmlIgnore()]
    public aldenorTransformation OberwagenTrans
    {
      get { return m_clOberwagenTrans; }
      set { m_clOberwagenTrans = value; }
    }

    [XmlIgnore()]
    public Ebene OberwagenEbene
    {
      get { return m_clOberwagenEbene; }
      set { m_clOberwagenEbene = value; }
    }

    [XmlIgnore()]
    public double OberwagenRichtung
    {
      get { return m_dOberwagenRichtung; }
      set { m_dOberwagenRichtung = value; }
    }

    [XmlIgnore()]
    public double OberwagenNeigung_X
    {
      get { return m_dOberwagenNeigung_X; }
      set { m_dOberwagenNeigung_X = value; }
    }

    [XmlIgnore()]
    public double OberwagenNeigung_Y
    {
      get { return m_dOberwagenNeigung_Y; }
      set { m_dOberwagenNeigung_Y = value; }
    }

    /// <summary>
    /// Keeps the base class choice and the bucket's own reference position in step. For the Auto
    /// value, DataChanged later writes the automatically chosen side to the bucket.
    /// </summary>
    [XmlIgnore()]
    public eEquipmentReference BucketReferencePointPosition
    {
      get { return m_eEquipmentReference; }
      set
      {
        m_eEquipmentReference = value;
        if (LadeLoeffel != null)
          LadeLoeffel.ReferencePointPosition = value;
      }
    }

    /// <summary>
    /// A NaN X coordinate marks a bucket reference point that has not been computed yet; without a
    /// bucket the result is false.
    /// </summary>
    public override bool ActualEquipmentReferencePointDefinied
    {
      get
      {
        if (m_clLadeLoeffel != null)
          return !Double.IsNaN(m_clLadeLoeffel.ActualReferencePoint.X);
        else
          return false;
      }
    }

    /// <summary>
    /// Returns a copy, so callers cannot move the bucket point through it. Without a bucket it
    /// returns a new default Point3D.
    /// </summary>
    public override Point3D ActualEquipmentReferencePoint
    {
      get
      {
        if (m_clLadeLoeffel != null)
          return new Point3D(m_clLadeLoeffel.ActualReferencePoint);
        else
          return new Point3D();
      }
    }

    public double ClipDistanceLoadingShovelBack
    {
      get { return m_dClipDistLoadingShovelBack; }
      set { m_dClipDistLoadingShovelBack = value; }
    }

    public double ClipDistanceLoadingShovelFront
    {
      get { return m_dClipDistLoadingShovelFront; }
      set { m_dClipDistLoadingShovelFront = value; }
    }

    [XmlIgnore()]
    public bool TraceOn
    {
      get { return m_bTraceOn; }
      set { m_bTraceOn = value; }
    }

    [XmlIgnore()]
    public bool OberwagenneigungenNull
    {
      get { return m_bOberwagenneigungenNull; }
      set { m_bOberwagenneigungenNull = value; }
    }

    #endregion

    #region public Methods

    /// <summary>
    /// Copies one of the bucket points: Left gives m_clPosition4, Right gives m_clPosition3 and
    /// Middle gives ActualMidPoint. Any other value, such as Auto, returns the freshly constructed
    /// default Point3D.
    /// </summary>
    public override Point3D EquipmentReferencePoint(eEquipmentReference eReference)
    {
      Point3D clResult = new Point3D();
      switch (eReference)
      {
        case eEquipmentReference.Left:
          clResult.Set(m_clLadeLoeffel.m_clPosition4);
          break;
        case eEquipmentReference.Middle:
          clResult.Set(m_clLadeLoeffel.ActualMidPoint);
          break;
        case eEquipmentReference.Right:
          clResult.Set(m_clLadeLoeffel.m_clPosition3);
          break;
      }
      return clResult;

    }

    /// <summary>
    /// Creates fresh point objects, sets default dimensions and zero angles, and builds the
    /// three-point transformation used by Calculate_OberwagenEbene. Each call appends three entries
    /// to m_clOberwagenTrans.m_liPoints and to m_liZielPkt, while the plane code reads only indexes
    /// 0 to 2.
    /// </summary>
    public void Initialize()
    {
      m_clGPS_Position = new Point3D();
      m_clBasePnt_Drehkreuz = new Point3D();
      m_clAktGPS_Position = new Point3D();
      m_clAktBasePnt_Drehkreuz = new Point3D();
      m_clAktBasePnt_Ausleger0 = new Point3D();
      m_dBasePntHoehe = 0;
      // Default undercarriage width of 2.5 m; the body inserts pass it as a block dimension.
      m_dWidth = 2.5;
      m_dOberwagenRichtung = 0;
      m_dOberwagenNeigung_X = 0;
      m_dOberwagenNeigung_Y = 0;

      m_clDistBasePnt2GPS = new Point3D();
      m_clDistBasePnt2Ausleger = new Point3D();
      m_clDistOffset2Ausleger = new Point3D();

      m_clDistBasePnt2AuslegerAndOffset = new Point3D();

      // Default boom length of 4.62 m, with the measured, normalized and last angles all zero
      // (Grad2Rad(0) is 0 rad).
      m_clAusleger1.m_clDimensions.m_dLength = 4.62;
      m_clAusleger1.m_dMeasuredAngleRad = aldenorGeo.Grad2Rad(0);
      m_clAusleger1.m_dNormalizedAngleRad = aldenorGeo.Grad2Rad(0);
      m_clAusleger1.m_dNeigungLastRad = m_clAusleger1.m_dMeasuredAngleRad;
      m_clAusleger1.m_dRotationLast = 0;			// aktuelle Drehung des Aus1
      m_clAusleger1.m_clPosition1 = new Point3D();
      m_clAusleger1.m_clPosition2 = new Point3D();

      // Default bucket width of 2.2 m and part lengths of 0.3 m and 1.2 m; Insert_Ladeloeffel
      // passes width and length IJ to the block insert.
      m_clLadeLoeffel.m_clDimensions.m_dBreite = 2.2;   // ***** vorläufig, gehört zum Block
      m_clLadeLoeffel.m_clDimensions.m_dLength_GI = 0.3;   // ***** vorläufig, gehört zum Block
      m_clLadeLoeffel.m_clDimensions.m_dLength_IJ = 1.2;   // ***** vorläufig, gehört zum Block




      // Point pairs are numbered "1", "2" and "3" on both sides, matching the three plane points
      // set in Calculate_OberwagenEbene.
      for (int i = 0; i < 3; i++)
      {
        m_clTransPoint = new aldenorPointTransform();
        m_clTransPoint.m_csPntNoUrsprung = (i + 1).ToString();
        m_clTransPoint.m_csPntNoZiel = (i + 1).ToString();
        m_clOberwagenTrans.m_liPoints.Add(m_clTransPoint);
        m_liZielPkt.Add(new Point3D());
      }

    }

    /// <summary>
    /// Gives the slope between two points along X (bDoX) or Y as Atan2 of the height difference
    /// over the horizontal difference, converted to m_eUnitAngles. The other horizontal axis is
    /// ignored. Example: from (0,0,0) to (10,0,10) with bDoX, Atan2(10,10) is π/4 rad, that is 45
    /// degrees before conversion.
    /// </summary>
    public double Neigungswinkel(Point3D clFromPoint, Point3D clToPoint, bool bDoX)
    {
      double h = (clToPoint.Z - clFromPoint.Z);
      double l = bDoX ? (clToPoint.X - clFromPoint.X) : (clToPoint.Y - clFromPoint.Y);
      double alpha = (Math.Atan2(h, l));
      alpha = aldenorGeo.Rad2Angle(alpha, m_eUnitAngles);
      return alpha;
    }

    /// <summary>
    /// Builds the upper-carriage plane from two tilt readings. The calibration objects normalize
    /// the raw tilts first. Then a reference triangle is tilted point by point, a plane is fitted
    /// through the tilted points, and that plane sets m_clOberwagenTrans. The heading is not
    /// applied to the plane; DataChanged rotates about Z afterwards.
    /// </summary>
    internal void Calculate_OberwagenEbene(double dNewNeigung_X, double dNewNeigung_Y)
    {
      m_dOberwagenNeigung_X = m_clCalibrationOberwagenNeigung_X.NormalizedAngle(dNewNeigung_X, m_eUnitAngles);
      m_dOberwagenNeigung_Y = m_clCalibrationOberwagenNeigung_Y.NormalizedAngle(dNewNeigung_Y, m_eUnitAngles);

      // Ebene für den Oberwagen ...
      // Berechnung gegen den Uhrzeigersinn (Einheitskreis)
      m_clOberwagenTrans.m_liPoints[0].m_clPntUrsprung.Set(0, 0, 0);
      // Reference triangle: the origin, 10 m along X and 10 m along Y, all at height zero.
      m_clOberwagenTrans.m_liPoints[1].m_clPntUrsprung.Set(10, 0, 0);
      m_clOberwagenTrans.m_liPoints[2].m_clPntUrsprung.Set(0, 10, 0);

      double dWkl_OberwagenRichtung_Rad = aldenorGeo.Angle2Rad(m_dOberwagenRichtung, m_eUnitAngles);
      double sin_dAngle = Math.Sin(dWkl_OberwagenRichtung_Rad);
      double cos_dAngle = Math.Cos(dWkl_OberwagenRichtung_Rad);

      double sin_dAngel_OberwagenNeigung_X = Math.Sin(aldenorGeo.Angle2Rad(m_dOberwagenNeigung_X, m_eUnitAngles));
      double sin_dAngel_OberwagenNeigung_Y = Math.Sin(aldenorGeo.Angle2Rad(m_dOberwagenNeigung_Y, m_eUnitAngles));
      double cos_dAngel_OberwagenNeigung_X = Math.Cos(aldenorGeo.Angle2Rad(m_dOberwagenNeigung_X, m_eUnitAngles));
      double cos_dAngel_OberwagenNeigung_Y = Math.Cos(aldenorGeo.Angle2Rad(m_dOberwagenNeigung_Y, m_eUnitAngles));

      // entscheidend ist der Vorzeichenwechsel!!!
      m_clOberwagenTrans.m_liPoints[0].m_clPntZiel.Set(m_clOberwagenTrans.m_liPoints[0].m_clPntUrsprung);
      // Point 2 becomes (10·cos X-tilt, 0, 10·sin X-tilt) and point 3 becomes (0, 10·cos Y-tilt,
      // 10·sin Y-tilt), so a negative tilt lowers the point. Example: an X tilt converting to 0.1
      // rad moves point 2 to (9.950, 0, 0.998).
      m_clOberwagenTrans.m_liPoints[1].m_clPntZiel.Set(m_clOberwagenTrans.m_liPoints[1].m_clPntUrsprung.X * cos_dAngel_OberwagenNeigung_X, m_clOberwagenTrans.m_liPoints[1].m_clPntUrsprung.Y, m_clOberwagenTrans.m_liPoints[1].m_clPntUrsprung.Z + 10 * sin_dAngel_OberwagenNeigung_X);
      m_clOberwagenTrans.m_liPoints[2].m_clPntZiel.Set(m_clOberwagenTrans.m_liPoints[2].m_clPntUrsprung.X, m_clOberwagenTrans.m_liPoints[2].m_clPntUrsprung.Y * cos_dAngel_OberwagenNeigung_Y, m_clOberwagenTrans.m_liPoints[2].m_clPntUrsprung.Z + 10 * sin_dAngel_OberwagenNeigung_Y);

      // Punkte einsammeln (vorher Updaten!)
      m_liZielPkt[0].Set(m_clOberwagenTrans.m_liPoints[0].m_clPntZiel);
      // The plane is fitted from m_liZielPkt, so all three targets must be copied in before
      // Calculate_3Points.
      m_liZielPkt[1].Set(m_clOberwagenTrans.m_liPoints[1].m_clPntZiel);
      m_liZielPkt[2].Set(m_clOberwagenTrans.m_liPoints[2].m_clPntZiel);
      m_clOberwagenEbene.Calculate_3Points(m_liZielPkt);
      // The plane origin, a scale of 1.0, the two in-plane axes and m_clKrProd set the
      // transformation whose X and Y rotation angles Draw applies to the body.
      m_clOberwagenTrans.Set_3D(m_clOberwagenEbene.m_clR0, 1.0, m_clOberwagenEbene.m_clU, m_clOberwagenEbene.m_clV, m_clOberwagenEbene.m_clKrProd);

    }

    /// <summary>
    /// Recomputes every machine point from one sensor sample and then updates the rubber band. The
    /// steps must run in order: plane, then points in the plane, then boom before bucket, and the
    /// heading rotation before the shift, because the shift is taken from the rotated GPS point. An
    /// exception inside the calculation ends it without a message, and the rubber band is still
    /// drawn with the points as they stand.
    /// </summary>
    public void DataChanged(Point3D clNewPosition, double dNewRichtung,
                            double dNewNeigung_X, double dNewNeigung_Y, double dNewNeigungAusleger1, double dNewNeigungXLoeffel)
    {
      // While m_DoNotChangePoint is set, the whole sample is ignored, including the rubber band
      // update.
      if (m_DoNotChangePoint) return;

      try
      {
        // The measured position becomes the target of the parallel shift below.
        m_clGPS_Position.Set(clNewPosition);
        m_dOberwagenRichtung = dNewRichtung;

        // Sets the normalized tilts, the plane and m_clOberwagenTrans that every following step
        // depends on.
        Calculate_OberwagenEbene(dNewNeigung_X, dNewNeigung_Y);

        // ***********************************************************************
        // Position des GPS-Gebers
        m_clAktGPS_Position.Set(m_clOberwagenEbene.GetPoint(m_clDistBasePnt2GPS));  // Vektor vom Basespunkt des XB zum GPS-Geber "in die Ebene schwenken"

        // The normalized Y tilt is passed to boom and bucket as their reference angle; the X tilt
        // reaches them only through the plane.
        double dRefAngle = m_dOberwagenNeigung_Y;

        m_clDistBasePnt2AuslegerAndOffset.Set(m_clDistBasePnt2Ausleger);

        m_clAktBasePnt_Ausleger0 = m_clOberwagenEbene.GetPoint(m_clDistBasePnt2Ausleger);


        // The boom start is the plane point for the base-to-boom offset. SetPosition also receives
        // the boom reading, the Y tilt and the angle unit.
        m_clAusleger1.SetPosition(m_clOberwagenEbene.GetPoint(m_clDistBasePnt2AuslegerAndOffset),
                                  dNewNeigungAusleger1, dRefAngle, m_eUnitAngles);  // eUnitAngle mit übergeben, da wir im RiWklGon sind

        // The bucket is placed from the boom just computed, so this line must follow the boom's
        // SetPosition.
        m_clLadeLoeffel.SetPosition(m_clAusleger1, dRefAngle, dNewNeigungXLoeffel, m_eUnitAngles);  // eUnitAngle mit übergeben, da wir im RiWklGon sind

        // Drehung um Berechnung gegen den Uhrzeigersinn
        double dWkl_OberwagenRichtung_Rad = aldenorGeo.Angle2Rad(m_dOberwagenRichtung, m_eUnitAngles);
        // Rotation matrix about Z with rows (cos,-sin,0), (sin,cos,0), (0,0,1). Applied to a
        // column vector with a heading of π/2 rad, it maps (1,0,0) to (0,1,0).
        double sin_dAngle = Math.Sin(dWkl_OberwagenRichtung_Rad);
        double cos_dAngle = Math.Cos(dWkl_OberwagenRichtung_Rad);

        m_clZRotationMatrix.Clear();

        m_clZRotationMatrix[0, 0] = cos_dAngle;
        m_clZRotationMatrix[0, 1] = -sin_dAngle;

        m_clZRotationMatrix[1, 0] = sin_dAngle;
        m_clZRotationMatrix[1, 1] = cos_dAngle;

        m_clZRotationMatrix[2, 2] = 1;

        // 1. Oberwagen auf Ursprung bezogen, in Ebene (ohne Oberwagenrichtung)
        m_clAktBasePnt_Drehkreuz = m_clOberwagenEbene.GetPoint(new aldenor.GEO.Point3D());
        // 1. Oberwagen auf Ursprung bezogen, in Ebene + Oberwagenrichtung
        m_clAktBasePnt_Drehkreuz = m_clZRotationMatrix.Multiply(m_clAktBasePnt_Drehkreuz);

        // GPS jetzt mit gedreht
        m_clAktGPS_Position = m_clZRotationMatrix.Multiply(m_clAktGPS_Position);

        // Punkte relativ zum Basepkt_Drehkreuz im Uhrzeigersinn Drehen
        m_clAusleger1.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clAusleger1.m_clPosition1);
        // Both boom ends were computed in the unrotated plane and get the same heading rotation as
        // the base point and the GPS point.
        m_clAusleger1.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clAusleger1.m_clPosition2);

        // Punkte relativ zum Basepkt_Drehkreuz im Uhrzeigersinn Drehen
        m_clLadeLoeffel.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clLadeLoeffel.m_clPosition1);
        // All four bucket points are rotated. m_clPosition1_0 and m_clPosition2_0 are not rotated
        // here.
        m_clLadeLoeffel.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clLadeLoeffel.m_clPosition2);
        m_clLadeLoeffel.m_clPosition3 = m_clZRotationMatrix.Multiply(m_clLadeLoeffel.m_clPosition3);
        m_clLadeLoeffel.m_clPosition4 = m_clZRotationMatrix.Multiply(m_clLadeLoeffel.m_clPosition4);

        // Für die Ausleger- und Löffelpunkte Parallelverschiebung berechnen
        aldenor.GEO.Point3D clDeltaPosition = new aldenor.GEO.Point3D(m_clAktGPS_Position);
        // The shift is measured GPS minus computed GPS. Example: measured (100,200,50) and
        // computed (1.2,-0.5,2.0) give (98.8,200.5,48.0). Adding the shift to each point moves the
        // model into world coordinates with the antenna exactly on the measurement.
        clDeltaPosition.Multiply(-1);
        clDeltaPosition.Add(m_clGPS_Position);

        // Alle Stellen von Basen auf Punkte addieren
        m_clAktBasePnt_Drehkreuz.Add(clDeltaPosition);

        // GPS
        m_clAktGPS_Position.Add(clDeltaPosition);

        // Ausleger1
        m_clAusleger1.m_clPosition1.Add(clDeltaPosition);
        // Both boom ends get the same shift, so the boom's length and direction are kept.
        m_clAusleger1.m_clPosition2.Add(clDeltaPosition);

        // LadeLoeffel
        m_clLadeLoeffel.m_clPosition1.Add(clDeltaPosition);
        // The four bucket points get the same shift as the rest of the model.
        m_clLadeLoeffel.m_clPosition2.Add(clDeltaPosition);
        m_clLadeLoeffel.m_clPosition3.Add(clDeltaPosition);
        m_clLadeLoeffel.m_clPosition4.Add(clDeltaPosition);

        // Hilfsebene auf Ausleger berechnen
        double dX = m_clAusleger1.m_clPosition2.X - m_clAusleger1.m_clPosition1.X;
        // dX, dY and dZ form the boom vector from start to end after rotation. Turning it by minus
        // the heading undoes the heading, and adding the boom start gives the helper point. The
        // helper point is added to the bucket's _0 points, which Insert_Ladeloeffel uses and which
        // Draw turns by the heading about the boom start.
        double dY = m_clAusleger1.m_clPosition2.Y - m_clAusleger1.m_clPosition1.Y;
        double dZ = m_clAusleger1.m_clPosition2.Z - m_clAusleger1.m_clPosition1.Z;
        Point3D clHilfspunkt = new Point3D(dX, dY, dZ);
        clHilfspunkt.Rotation_Z_Axis(new Point3D(), aldenorGeo.Angle2Rad(-m_dOberwagenRichtung, m_eUnitAngles));
        clHilfspunkt.Add(m_clAusleger1.m_clPosition1);
        m_clLadeLoeffel.m_clPosition1_0.Add(clHilfspunkt);
        m_clLadeLoeffel.m_clPosition2_0.Add(clHilfspunkt);


        #region TestCode für euch
        // Logs three height differences with four decimals: GPS over base, boom start over base,
        // and GPS over boom start. The first always equals the sum of the other two.
        if (m_bTraceOn)
        {
          double dh1 = m_clAktGPS_Position.Z - m_clAktBasePnt_Drehkreuz.Z;
          double dh2 = m_clAusleger1.m_clPosition1.Z - m_clAktBasePnt_Drehkreuz.Z;
          double dh3 = m_clAktGPS_Position.Z - m_clAusleger1.m_clPosition1.Z;

          String cs = String.Format("**** Delta: GPS-Base = {0:F4}, Ausleger Pos1-Base = {1:F4}, GPS-Ausleger Pos1 = {2:F4}", dh1, dh2, dh3);
          Logger.writeToLogFile(cs);
        }
        #endregion

      }
      catch { }

      // For Auto, DrawRubberband receives both bucket tips and returns a reference by ref, which
      // the bucket then takes as its reference position. Otherwise the band goes to the bucket's
      // current reference point.
      if (m_eEquipmentReference == eEquipmentReference.Auto)
      {
        DrawRubberband(m_clLadeLoeffel.LoeffelSpitzeLinks, m_clLadeLoeffel.LoeffelSpitzeRechts, ref m_eEquipmentAutoReference);
        m_clLadeLoeffel.ReferencePointPosition = m_eEquipmentAutoReference;
      }
      else
        DrawRubberband(m_clLadeLoeffel.ActualReferencePoint);

    }


    /// <summary>
    /// Predicts the antenna point for a given heading and two tilt readings without touching the
    /// measured GPS position. The offset is placed in the plane, turned by the heading and moved by
    /// the current base point. The call rewrites the shared plane, the tilt fields and
    /// m_clOberwagenTrans, so a following Draw uses the simulated tilts until DataChanged runs
    /// again.
    /// </summary>
    public Point3D GpsPosition_Simulation(double dRotation, double dWklOberwagenLgsensor, double dWklOberwagenQuersensor)
    {
      Point3D clGps = new Point3D(m_clDistBasePnt2GPS);

      // Drehung des Oberwagens
      double dWkl_OberwagenRichtung_Rad = aldenorGeo.Angle2Rad(dRotation, m_eUnitAngles);
      double sin_dAngle = Math.Sin(dWkl_OberwagenRichtung_Rad);
      double cos_dAngle = Math.Cos(dWkl_OberwagenRichtung_Rad);

      // A local matrix leaves m_clZRotationMatrix, which DataChanged fills, unchanged.
      aldenor.Matrix.CL_aldenorMatrix clRotationMatrix = new CL_aldenorMatrix(3, 3);
      clRotationMatrix.Clear();
      clRotationMatrix[0, 0] = cos_dAngle;
      clRotationMatrix[0, 1] = -sin_dAngle;
      clRotationMatrix[1, 0] = sin_dAngle;
      clRotationMatrix[1, 1] = cos_dAngle;
      clRotationMatrix[2, 2] = 1;

      // Ebene berechnen
      Calculate_OberwagenEbene(dWklOberwagenLgsensor, dWklOberwagenQuersensor);

      clGps.Set(m_clOberwagenEbene.GetPoint(clGps));    // Im Uhrzeigersinn grade liegend drehen, in Ebene einsetzen
      clGps = clRotationMatrix.Multiply(clGps);         // Oberwagendrehung
      // The base point comes from the last DataChanged; before any sample it is the default point
      // created by Initialize.
      clGps.Add(m_clAktBasePnt_Drehkreuz);              // vom Ursprung versetzen
      return clGps;
    }

    /// <summary>
    /// After the base class steps m_eEquipmentReference, the bucket's reference position is set to
    /// match and the new value is returned.
    /// </summary>
    public override eEquipmentReference IncrementEquipmentReferencePoint()
    {
      base.IncrementEquipmentReferencePoint();
      if (m_clLadeLoeffel != null)
        m_clLadeLoeffel.ReferencePointPosition = m_eEquipmentReference;
      return m_eEquipmentReference;
    }
    #endregion

    #region VectorDraw
    /// <summary>
    /// Stores the document and block file paths; this must happen before the insert and draw
    /// methods run. The rectangle variant is derived from the bucket path, so Blocks\Bucket.dwg
    /// becomes Blocks\Bucket_Rect.dwg and is used only if that file exists. A null bucket path
    /// makes Path.Combine throw.
    /// </summary>
    public void Initialize_VD(VectorDraw.Professional.vdObjects.vdDocument vdDoc,
                              String csBlockOberwagen, String csBlockOberwagenSolo, String csBlockRaupe, String csBlockKabine,
                              String csBlockAusleger1, String csBlockLadeLoeffel,
                              int nPickSize)
    {
      m_vdDocument = vdDoc;
      m_liSelectedFigures.m_vdDocument = vdDoc;
      m_csBlockOberwagen = csBlockOberwagen;
      m_csBlockOberwagenSolo = csBlockOberwagenSolo;
      m_csBlockRaupeSolo = csBlockRaupe;
      m_csBlockKabineSolo = csBlockKabine;
      m_csBlockAusleger1 = csBlockAusleger1;
      m_csBlockLadeLoeffel = csBlockLadeLoeffel;
      m_csBlockLadeLoeffelRect = Path.Combine(Path.GetDirectoryName(m_csBlockLadeLoeffel), Path.GetFileNameWithoutExtension(m_csBlockLadeLoeffel) + "_Rect" + Path.GetExtension(m_csBlockLadeLoeffel));
      if (!File.Exists(m_csBlockLadeLoeffelRect))
        m_csBlockLadeLoeffelRect = m_csBlockLadeLoeffel;

      m_vdDocument.GlobalRenderProperties.PickSize = nPickSize;
    }

    /// <summary>
    /// Inserts the crawler and upper-carriage solo blocks at the current base point, black and with
    /// the shared transparency, and collects them so rotation and deletion can address them
    /// together. Each insert has its own try, so a failure on one part is logged and the other part
    /// is still drawn.
    /// </summary>
    private void Insert_Oberwagen()
    {
      if (m_vdEnts_Oberwagen1 == null)
        m_vdEnts_Oberwagen1 = new VectorDraw.Professional.vdCollections.vdEntities();

      // Solo-Blöcke(Raupe, Kabine, Oberwagen für den transparenten Wagen bei automat. Schwenken in die Ebene
      try
      {
        m_vdHDL_RaupeSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockRaupeSolo, m_clAktBasePnt_Drehkreuz, 1, m_dWidth, m_dBasePntHoehe, 0, m_csLayerLoader, null);
        vdInsert vdIn = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_RaupeSolo1, typeof(vdInsert));
        vdIn.PenColor.FromSystemColor(Color.Black);
        // The unchecked byte cast wraps values outside 0 to 255; for example, 300 becomes 44.
        vdIn.PenColor.AlphaBlending = (byte)m_nTransparency;
        vdIn.TransparencyMethod = VectorDraw.Professional.vdPrimaries.vdFigure.TransparencyMethodEnum.OBJECT;
        m_vdEnts_Oberwagen1.AddItem(vdIn);
      }
      catch
      {
        Logger.writeToLogFile("Exception caught: Insert_Oberwagen Raupe");
      }

      try
      {
        m_vdHDL_OberwagenSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockOberwagenSolo, m_clAktBasePnt_Drehkreuz, 1, m_dWidth, 1, 0, m_csLayerLoader, null);
        vdInsert vdIn = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_OberwagenSolo1, typeof(vdInsert));
        vdIn.PenColor.FromSystemColor(Color.Black);
        vdIn.PenColor.AlphaBlending = (byte)m_nTransparency;
        vdIn.TransparencyMethod = VectorDraw.Professional.vdPrimaries.vdFigure.TransparencyMethodEnum.OBJECT;
        m_vdEnts_Oberwagen1.AddItem(vdIn);
      }
      catch
      {
        Logger.writeToLogFile("Exception caught: Insert_Oberwagen Oberwagen");
      }

    }

    /// <summary>
    /// Inserts the crawler, cabin and upper-carriage solo blocks through the shorter
    /// BlockInsert_HDL overload. Each insert is updated and invalidated immediately and has its own
    /// try and log entry.
    /// </summary>
    private void Insert_Oberwagen_2()
    {
      if (m_vdEnts_Oberwagen1 == null)
        m_vdEnts_Oberwagen1 = new VectorDraw.Professional.vdCollections.vdEntities();

      try
      {
        m_vdHDL_RaupeSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockRaupeSolo, m_clAktBasePnt_Drehkreuz, m_dWidth, 0, m_csLayerLoader, null);
        vdInsert vdIn = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_RaupeSolo1, typeof(vdInsert));
        vdIn.PenColor.FromSystemColor(Color.Black);
        vdIn.PenColor.AlphaBlending = (byte)m_nTransparency;
        vdIn.TransparencyMethod = VectorDraw.Professional.vdPrimaries.vdFigure.TransparencyMethodEnum.OBJECT;
        vdIn.Update();
        vdIn.Invalidate();
        m_vdEnts_Oberwagen1.AddItem(vdIn);
      }
      catch
      {
        Logger.writeToLogFile("Exception caught: Insert_Oberwagen Raupe");
      }

      try
      {
        m_vdHDL_KabineSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockKabineSolo, m_clAktBasePnt_Drehkreuz, m_dWidth, 0, m_csLayerLoader, null);
        vdInsert vdIn = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_KabineSolo1, typeof(vdInsert));
        vdIn.PenColor.FromSystemColor(Color.Black);
        vdIn.PenColor.AlphaBlending = (byte)m_nTransparency;
        vdIn.TransparencyMethod = VectorDraw.Professional.vdPrimaries.vdFigure.TransparencyMethodEnum.OBJECT;
        vdIn.Update();
        vdIn.Invalidate();
        m_vdEnts_Oberwagen1.AddItem(vdIn);
      }
      catch
      {
        Logger.writeToLogFile("Exception caught: Insert_Oberwagen Kabine");
      }

      try
      {
        m_vdHDL_OberwagenSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockOberwagenSolo, m_clAktBasePnt_Drehkreuz, m_dWidth, 0, m_csLayerLoader, null);
        vdInsert vdIn = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_OberwagenSolo1, typeof(vdInsert));
        vdIn.PenColor.FromSystemColor(Color.Black);
        vdIn.PenColor.AlphaBlending = (byte)m_nTransparency;
        vdIn.TransparencyMethod = VectorDraw.Professional.vdPrimaries.vdFigure.TransparencyMethodEnum.OBJECT;
        vdIn.Update();
        vdIn.Invalidate();
        m_vdEnts_Oberwagen1.AddItem(vdIn);
      }
      catch
      {
        Logger.writeToLogFile("Exception caught: Insert_Oberwagen Oberwagen");
      }

    }

    /// <summary>
    /// Rebuilds the body from scratch on each draw: erases and empties the collection, drops the
    /// handles, and inserts again only when DrawOberwagen is set and the view is not Lengthwise.
    /// The body is therefore absent in that view.
    /// </summary>
    private void Update_Oberwagen()  // hier wird der Körper (Raupe, Kabine, Gewicht) auf die Schnittebene projiziert
    {
      if (m_vdEnts_Oberwagen1 != null)
      {
        // Block löschen
        m_vdEnts_Oberwagen1.EraseAll();
        m_vdEnts_Oberwagen1.RemoveAll();

        m_vdHDL_RaupeSolo1 = null;
        m_vdHDL_KabineSolo1 = null;
        m_vdHDL_OberwagenSolo1 = null;
      }

      // Block positionieren
      if (DrawOberwagen && m_eAktView != eView.Lengthwise)
        Insert_Oberwagen();

    }

    /// <summary>
    /// Inserts the boom block at the boom start, passing the boom length, 0.4 and the length again
    /// as dimensions. The insert goes into m_vdEnts_Ausleger1, which is created on first use.
    /// </summary>
    private void Insert_Ausleger()
    {
      try
      {
        m_vdHDL_Ausleger1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockAusleger1, m_clAusleger1.m_clPosition1,
                                                     m_clAusleger1.m_clDimensions.m_dLength, 0.4, m_clAusleger1.m_clDimensions.m_dLength, 0, m_csLayerLoader, null);
        vdInsert vdIn1 = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Ausleger1, typeof(vdInsert));
        vdIn1.PenColor.FromSystemColor(Color.Black);
        vdIn1.PenColor.AlphaBlending = (byte)m_nTransparency;
        vdIn1.TransparencyMethod = VectorDraw.Professional.vdPrimaries.vdFigure.TransparencyMethodEnum.OBJECT;
        vdIn1.Update();
        vdIn1.Invalidate();

        if (m_vdEnts_Ausleger1 == null)
          m_vdEnts_Ausleger1 = new VectorDraw.Professional.vdCollections.vdEntities();

        m_vdEnts_Ausleger1.AddItem(vdIn1);
      }
      catch
      {
        Logger.writeToLogFile("Exception caught: Insert_Oberwagen Ausleger 1");
      }
    }

    /// <summary>
    /// The boom is rebuilt in the same way as the body and is left out in the Lengthwise view.
    /// </summary>
    private void Update_Ausleger()
    {
      if (m_vdEnts_Ausleger1 != null)
      {
        // Block löschen
        m_vdEnts_Ausleger1.EraseAll();
        m_vdEnts_Ausleger1.RemoveAll();
        m_vdHDL_Ausleger1 = null;
      }

      // Block positionieren
      if (m_eAktView != eView.Lengthwise)
      {
        Insert_Ausleger();
      }
    }

    /// <summary>
    /// Picks the rectangle bucket block for the Lengthwise view and the normal block otherwise. The
    /// block is inserted at m_clPosition2_0 with length IJ, width and height from the bucket
    /// dimensions.
    /// </summary>
    private void Insert_Ladeloeffel()
    {
      String csBlock = "";
      if (m_eAktView == eView.Lengthwise)
        csBlock = m_csBlockLadeLoeffelRect;
      else
        csBlock = m_csBlockLadeLoeffel;
      try
      {
        m_vdHDL_LadeLoeffel = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, csBlock, m_clLadeLoeffel.m_clPosition2_0,
                                                       m_clLadeLoeffel.m_clDimensions.Length_IJ,
                                                       m_clLadeLoeffel.m_clDimensions.m_dBreite,
                                                       m_clLadeLoeffel.m_clDimensions.m_dHöhe, 0, m_csLayerLoader, null);


        vdInsert vdIn1 = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_LadeLoeffel, typeof(vdInsert));
        vdIn1.PenColor.FromSystemColor(Color.Black);
        vdIn1.PenColor.AlphaBlending = (byte)m_nTransparency;
        vdIn1.TransparencyMethod = VectorDraw.Professional.vdPrimaries.vdFigure.TransparencyMethodEnum.OBJECT;
        vdIn1.Update();
        vdIn1.Invalidate();

        if (m_vdEnts_LadeLoeffel == null)
          m_vdEnts_LadeLoeffel = new VectorDraw.Professional.vdCollections.vdEntities();

        m_vdEnts_LadeLoeffel.AddItem(vdIn1);
      }
      catch
      {
        Logger.writeToLogFile("Exception caught: Insert_Oberwagen Löffel");
      }
    }

    /// <summary>
    /// Unlike body and boom, the bucket is reinserted in every view.
    /// </summary>
    private void Update_Ladeloeffel()
    {
      if (m_vdEnts_LadeLoeffel != null)
      {
        // Block löschen
        m_vdEnts_LadeLoeffel.EraseAll();
        m_vdEnts_LadeLoeffel.RemoveAll();
        m_vdHDL_LadeLoeffel = null;
      }

      // Block positionieren
      Insert_Ladeloeffel();
    }


    /// <summary>
    /// Shows the bucket reference point as a red sphere. The sphere is created on the first call
    /// and afterwards moved by the offset from the last drawn position. A NaN coordinate skips both
    /// creating and moving, and the stored position stays. Exceptions are ignored.
    /// </summary>
    public override void DrawEquipmentReferencePoint()
    {
      if (!m_bShowEquipmentReferencePoint)
        return;

      try
      {
        Point3D clBasePos = m_clLadeLoeffel.ActualReferencePoint;
        if (Double.IsNaN(clBasePos.X) || Double.IsNaN(clBasePos.Y) || Double.IsNaN(clBasePos.Z))
          return;

        if (m_vdHDL_EquipmentRefPoint == null)
        {
          m_clLastBucketRefPoint = new Point3D(m_clLadeLoeffel.ActualReferencePoint);
          m_vdHDL_EquipmentRefPoint = CL_aldenorVDRAW.CreateSphere(m_vdDocument, clBasePos, m_dRadiusEquipmentRefPoint, m_csLayerLoadingShovel, Color.Red, null);
        }
        else
        {
          // Example: last (10,5,2) and now (10.5,4,2) give an offset of (0.5,-1,0). The new point
          // is stored at once so the next offset is measured from this draw.
          gPoint clOffset = new gPoint(clBasePos.X - m_clLastBucketRefPoint.X, clBasePos.Y - m_clLastBucketRefPoint.Y, clBasePos.Z - m_clLastBucketRefPoint.Z);
          m_clLastBucketRefPoint.Set(m_clLadeLoeffel.ActualReferencePoint);
          Matrix vdMatrix = new Matrix(); // Einheitsmatrix
          vdMatrix.IdentityMatrix();
          vdMatrix.Offset = clOffset;     // Versatz eintragen

          vdPolyface vdPF = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_EquipmentRefPoint, typeof(vdPolyface)); // Basispunkt HDL vom Block
          vdPF.Transformby(vdMatrix);                                                                               // Block verschieben
          vdPF.Update();                                                                                            // Block darstellen
          vdPF.Invalidate();
        }

      }
      catch (Exception)
      {

      }

    }

    /// <summary>
    /// Draws the reference point as a red circle of radius 0.5 with a fixed extrusion vector. It
    /// shares m_vdHDL_EquipmentRefPoint with the sphere, and the else branch casts the stored
    /// handle to a vdCircle.
    /// </summary>
    public void DrawBucketReferencePoint_Circle()
    {
      vdCircle vdC;
      Point3D clBasePos = m_clLadeLoeffel.ActualReferencePoint;
      gPoint clPos = new gPoint(clBasePos.X, clBasePos.Y, clBasePos.Z);
      vdLayer clLayer = CL_aldenorVDRAW.GetOrCreateLayer(m_vdDocument, m_csLayerLoader);

      if (m_vdHDL_EquipmentRefPoint == null)
      {
        // zeichnen
        vdC = new vdCircle();
        vdC.SetUnRegisterDocument(m_vdDocument);
        vdC.setDocumentDefaults();

        vdC.Layer = clLayer;

        vdC.Center = new gPoint(clPos);
        vdC.Radius = 0.5;
        vdC.ExtrusionVector = new VectorDraw.Geometry.Vector(0.4826, 0.4735, 0.7368);
        vdC.PenColor.FromSystemColor(Color.Red);
        m_vdDocument.Model.Entities.AddItem(vdC);
        m_vdHDL_EquipmentRefPoint = vdC.Handle;
      }
      else
      {
        vdC = (vdCircle)m_vdDocument.FindFromHandle(m_vdHDL_EquipmentRefPoint, typeof(vdCircle));
        // verschieben, updaten, invalidate
        vdC.Center.SetValue(clPos.x, clPos.y, clPos.z);
        vdC.Update();
        vdC.Invalidate();
      }
    }

    /// <summary>
    /// Besides the base sphere, when m_bDrawGpsPointPosition is set this also draws the GPS sphere
    /// and both boom point markers.
    /// </summary>
    public void DrawBasePointPosition()
    {
      Point3D clTemp = new Point3D(AktBasisPkt_Drehkreuz.X, AktBasisPkt_Drehkreuz.Y, AktBasisPkt_Drehkreuz.Z + 5);

      // The sphere is created 5 m above the base point. Later moves apply the difference between
      // the new position (base point + 5) and the stored one.
      if (m_vdHDL_BasePointPosition == null)
      {
        m_clLastBasePointPosition = new Point3D(clTemp.X, clTemp.Y, clTemp.Z);
        m_vdHDL_BasePointPosition = CL_aldenorVDRAW.CreateSphere(m_vdDocument, m_clLastBasePointPosition, m_dRadiusEquipmentRefPoint,
                                                       m_csLayerLoader, Color.Red, null);
      }
      else
      {
        gPoint clOffset = new gPoint(clTemp.X - m_clLastBasePointPosition.X,
                                   clTemp.Y - m_clLastBasePointPosition.Y,
                                   clTemp.Z - m_clLastBasePointPosition.Z);
        m_clLastBasePointPosition.Set(clTemp);
        Matrix vdMatrix = new Matrix(); // Einheitsmatrix
        vdMatrix.IdentityMatrix();
        vdMatrix.Offset = clOffset;     // Versatz eintragen

        vdPolyface vdPF = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_BasePointPosition, typeof(vdPolyface)); // Basispunkt HDL vom Block
        vdPF.Transformby(vdMatrix);                                                                               // Block verschieben
        vdPF.Update();                                                                                            // Block darstellen
        vdPF.Invalidate();
      }

      #region Punkte am Ausleger zeichnen !!!
      if (m_bDrawGpsPointPosition)
      {

        DrawGpsPointPosition();
        DrawBoomPointsPosition();
      }
      #endregion

    }

    /// <summary>
    /// Also removes the boom point markers that DrawBasePointPosition may have drawn.
    /// </summary>
    public override void DeleteBasePointPosition()
    {
      base.DeleteBasePointPosition();
      DeleteBoomPointsPosition();
    }

    /// <summary>
    /// Marks the boom end in orange and the boom start in blue, with the same radius as the
    /// reference sphere.
    /// </summary>
    private void DrawBoomPointsPosition()
    {
      Ausleger1.DrawPoint2Position(m_vdDocument, m_dRadiusEquipmentRefPoint, Color.Orange);
      Ausleger1.DrawPoint1Position(m_vdDocument, m_dRadiusEquipmentRefPoint, Color.Blue);
    }
    internal void DeleteBoomPointsPosition()  // nicht mehr private wegen gelöschter DesignerChoice Referenz
    {
      Ausleger1.DeletePoint1Position(m_vdDocument);
      Ausleger1.DeletePoint2Position(m_vdDocument);
    }


    /// <summary>
    /// Draws a blue sphere 5 m above the computed antenna point and moves it by offsets, like the
    /// other markers.
    /// </summary>
    private void DrawGpsPointPosition()
    {
      Point3D clTemp = new Point3D(m_clAktGPS_Position.X, m_clAktGPS_Position.Y, m_clAktGPS_Position.Z + 5);

      if (m_vdHDL_GpsPointPosition == null)
      {
        m_clLastGpsPointPosition = new Point3D(clTemp);  // Wenn Null, dann einmalig die Position (als Referenz) generieren
        m_vdHDL_GpsPointPosition = CL_aldenorVDRAW.CreateSphere(m_vdDocument, m_clLastGpsPointPosition, m_dRadiusEquipmentRefPoint,
                                                       m_csLayerLoader, Color.Blue, null);        // Kreis auf Layer_xyz zeichnen

      }
      else
      {
        gPoint clOffset = new gPoint(clTemp.X - m_clLastGpsPointPosition.X,
                                   clTemp.Y - m_clLastGpsPointPosition.Y,
                                   clTemp.Z - m_clLastGpsPointPosition.Z);  // bei jeder Datenänderung zwischen alter und neue Gps-Position 
                                                                            // (und umbenennen als LastGpsPosition) ein HilfsVektor generieren

        m_clLastGpsPointPosition.Set(clTemp);                       // und die alte nun updaten
        Matrix vdMatrix = new Matrix(); // Einheitsmatrix
        vdMatrix.IdentityMatrix();
        vdMatrix.Offset = clOffset;     // Versatz eintragen

        vdPolyface vdPF = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_GpsPointPosition, typeof(vdPolyface)); // Basispunkt HDL vom Block
        vdPF.Transformby(vdMatrix);                                                                               // Block verschieben
        vdPF.Update();                                                                                            // Block darstellen
        vdPF.Invalidate();
      }
    }

    /// <summary>
    /// Marks the sphere deleted and clears the handle, so the next DrawGpsPointPosition creates a
    /// new sphere at the current position.
    /// </summary>
    internal void DeleteGpsPointPosition()      // nicht mehr private wegen nicht gelöschter DesignerChoice Referenz
    {
      if (m_vdHDL_GpsPointPosition != null)
      {
        vdPolyface vdPolyface = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_GpsPointPosition, typeof(vdPolyface));
        vdPolyface.Deleted = true;
        vdPolyface.Update();
        vdPolyface.Invalidate();
        m_vdHDL_GpsPointPosition = null;
      }
    }


    /// <summary>
    /// Draws the section on the terrain-section layer, passing the bucket reference point and the
    /// right bucket tip.
    /// </summary>
    public override void DrawSchnitt(double _dRotation, eView eAktView)
    {
      DrawSchnitt(_dRotation, eAktView, m_csLayerExcavatorDGM, LadeLoeffel.ActualReferencePoint,LadeLoeffel.LoeffelSpitzeRechts);
    }

    /// <summary>
    /// Renders one frame. It rebuilds the body and tilts it about X and Y around the base point,
    /// rebuilds boom and bucket and tilts each about its own pivot, and then turns all three groups
    /// by the heading. Finally it draws markers, redraws the section when the rotation changed,
    /// sets the view and redraws. The model heading comes from m_dOberwagenRichtung, while
    /// dRichtung drives the section and the view.
    /// </summary>
    public override void Draw(bool bRegenView, eView eAktView, double dRichtung, bool _bDrawSchnitt)
    {
      double dWinkel = 0;
      m_eAktView = eAktView;

      // Sections are drawn only when requested and terrain display is on.
      bool bDrawSchnitt = _bDrawSchnitt && m_bDGM_On;
      // Oberwagen
      Update_Oberwagen();

      // RotationsWinkel Oberwagen um x-Achse
      dWinkel = m_clOberwagenTrans.m_dRotationsWinkel_X;
      // Angles strictly between 90 and 270 are folded by 180 and then negated, so 200 becomes 20
      // and then -20. Exactly 90 or 270 is left unfolded.
      if (dWinkel > 90 && dWinkel < 270)
        dWinkel -= 180;
      dWinkel = -dWinkel;
      RotateElements_X(dWinkel, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);

      // Here the sign flips before the fold, so only the negated value is tested. A Y angle of
      // -120 becomes 120 and is then folded to -60.
      dWinkel = -m_clOberwagenTrans.m_dRotationsWinkel_Y;
      if (dWinkel > 90 && dWinkel < 270)
        dWinkel -= 180;
      RotateElements_Y(dWinkel, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);

      // Ausleger
      Update_Ausleger();

      // z-Rotation im Uhrzeigersinn muss vom Ausleger abgezogen werden, da der Ausleger im Uhrzeigersinn schon gedreht ist
      m_clAusleger1.m_dRotationLast = m_clAusleger1.NormalizedAngle(m_eUnitAngles);
      // The boom turns about Y by its normalized angle and about X by minus the Y tilt, both
      // around the boom start.
      RotateElements_Y(m_clAusleger1.m_dRotationLast, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
      RotateElements_X(-m_dOberwagenNeigung_Y, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);

      Point3D clAnchor = m_clAusleger1.m_clPosition2;

      // Rotation des Ladeloeffels
      Update_Ladeloeffel();
      // The bucket turns about Y by its normalized zero-referenced angle and about X by minus the
      // Y tilt, both around its m_clPosition1_0.
      RotateElements_Y(m_clLadeLoeffel.m_dRotation_NormNull_Degree, m_clLadeLoeffel.m_clPosition1_0, m_vdEnts_LadeLoeffel);
      RotateElements_X(-m_dOberwagenNeigung_Y, m_clLadeLoeffel.m_clPosition1_0, m_vdEnts_LadeLoeffel);

      // The heading is applied last. Boom and bucket both turn about the boom start, so they keep
      // the same relation to each other.
      RotateElements_Z(m_dOberwagenRichtung, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);              // Drehung des Drehkreuzes
      RotateElements_Z(m_dOberwagenRichtung, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);            // Drehung des Auslegers um eben diesen
      RotateElements_Z(m_dOberwagenRichtung, m_clAusleger1.m_clPosition1, m_vdEnts_LadeLoeffel);         // Drehung des Ladeloeffels um eben diesen


      //  Orientierungslinie
      DrawEquipmentReferencePoint();

      //  Bezugspunkt am Oberwagen
      if (m_bShowBasePointPosition) DrawBasePointPosition();

      // The orientation line at the bucket reference point is drawn only in the two section views;
      // SetView deletes it in the others.
      if (eAktView == eView.Lengthwise || eAktView == eView.Crosswise)
        m_liSelectedFigures.DrawOrientationLine(m_clLadeLoeffel.ActualReferencePoint, dRichtung, m_eUnitAngles, m_eAktView, m_csLayerLoader);

      // nach dem Drehen des Oberwagens neu zeichnen
      if (bDrawSchnitt && m_dMemLastRichtung != dRichtung && m_clMelbeVik_VD_Akt != null)
      {
        // The section is redrawn only when sections are enabled, the rotation differs from the one
        // last drawn and m_clMelbeVik_VD_Akt exists. Storing the rotation first stops a redraw on
        // the next frame with the same rotation.
        m_dMemLastRichtung = dRichtung;
        DrawSchnitt(dRichtung, eAktView);
      }

      SetView(dRichtung, eAktView);

      // Every m_nLimit_ClearDocument frames the erased items are purged, and every tenth such time
      // the garbage collector runs and the counter restarts. Example: with a limit of 20, purges
      // happen at frames 20, 40 and so on, with collection at frame 200.
      m_nCount_ClearDocument++;
      if ((m_nCount_ClearDocument % m_nLimit_ClearDocument) == 0)
      {
        m_vdDocument.ClearEraseItems();

        // mal ab und zu richtig aufräumen
        if ((m_nCount_ClearDocument % (m_nLimit_ClearDocument * 10)) == 0)
        {
          m_vdDocument.GarbageCollector();
          m_vdDocument.GarbageCollector();
          m_nCount_ClearDocument = 0;
        }
      }

      m_vdDocument.Redraw(true);
    }

    /// <summary>
    /// Removes everything this loader drew: the three entity groups, the blocks by file name
    /// including the rectangle variant, and the reference and base point markers.
    /// </summary>
    public override void DeleteMe()
    {
      if (m_vdEnts_Oberwagen1 != null)
      {
        m_vdEnts_Oberwagen1.EraseAll();
        m_vdEnts_Oberwagen1.RemoveAll();
      }

      if (m_vdEnts_Ausleger1 != null)
      {
        m_vdEnts_Ausleger1.EraseAll();
        m_vdEnts_Ausleger1.RemoveAll();
      }

      if (m_vdEnts_LadeLoeffel != null)
      {
        m_vdEnts_LadeLoeffel.EraseAll();
        m_vdEnts_LadeLoeffel.RemoveAll();
      }

      Delete_BlockEntity(m_csBlockOberwagen);

      Delete_BlockEntity(m_csBlockRaupeSolo);
      Delete_BlockEntity(m_csBlockKabineSolo);
      Delete_BlockEntity(m_csBlockOberwagenSolo);

      Delete_BlockEntity(m_csBlockAusleger1);
      Delete_BlockEntity(m_csBlockLadeLoeffel);
      Delete_BlockEntity(m_csBlockLadeLoeffelRect);

      DeleteEquipmentReferencePoint();
      DeleteBasePointPosition();

    }

    public override void SetVisibilityOfSelectedFigure(eView eNewView)
    {
      // A section view here means Crosswise, Lengthwise or Start_3D.
      bool bIsSectionView = eNewView == eView.Crosswise || eNewView == eView.Lengthwise ||
                        eNewView == eView.Start_3D || eNewView == eView.Start_3D;
      bool bDGM_Section = m_bDGM_On && bIsSectionView;
      // The offset section also needs offset parameters with a non-zero vertical distance.
      bool bD_Section_Offset = bDGM_Section && m_clOffsetParameter != null && !(m_clOffsetParameter.m_dVertDist == 0);
      // The base visibility is applied first, and the two cut-terrain figures are then set to
      // visible or hidden from the flags above.
      base.SetVisibilityOfSelectedFigure(eNewView);

      if (m_vdHDL_PolyCutDgm != null)
      {
        VectorDraw.Professional.vdPrimaries.vdFigure vdFigureCutDGM =
          (VectorDraw.Professional.vdPrimaries.vdFigure)(m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgm, typeof(VectorDraw.Professional.vdPrimaries.vdFigure)));
        if (vdFigureCutDGM != null)
          vdFigureCutDGM.visibility = (bDGM_Section) ? VectorDraw.Professional.vdPrimaries.vdFigure.VisibilityEnum.visible
                                                     : VectorDraw.Professional.vdPrimaries.vdFigure.VisibilityEnum.hidden;
      }
      if (m_vdHDL_PolyCutDgmWithOffset != null)
      {
        VectorDraw.Professional.vdFigures.vdPolyface vdP;
        vdP
          = (VectorDraw.Professional.vdFigures.vdPolyface)(m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgmWithOffset,
            typeof(VectorDraw.Professional.vdFigures.vdPolyface)));
        if (vdP != null)
          vdP.visibility = (bD_Section_Offset) ? VectorDraw.Professional.vdPrimaries.vdFigure.VisibilityEnum.visible
                                               : VectorDraw.Professional.vdPrimaries.vdFigure.VisibilityEnum.hidden;
      }

    }

    /// <summary>
    /// Sets camera and clipping for the active view. Top follows the bucket, and Top_Forward looks
    /// ahead along the rotation. Every other view except Start_3D gets a vertical view plane
    /// through the base point, clipped around it. Start_3D gets only the render mode.
    /// </summary>
    public override void SetView(double dParRotation, eView eAktView)
    {
      gPoint vdPos = new gPoint();
      gPoint vdPos1 = new gPoint();
      gPoint vdPos2 = new gPoint();
      double dRotation = 0;

      // Wenn das Fenster die Orientierungsanzeige nicht unterstützt, wird sie gelöscht
      if (eAktView != eView.Crosswise && eAktView != eView.Lengthwise)
        m_liSelectedFigures.DeleteOrientationLine();

      if (m_vdDocument.RenderMode != m_eRenderMode)
        m_vdDocument.RenderMode = m_eRenderMode;

      // For Start_3D the camera is left unchanged once the render mode is set.
      if (eAktView == eView.Start_3D)
        return;

      if (eAktView == eView.Top)
      {
        ClipViewOff();
        // Recenters on the bucket when it leaves an inner window. Example: a 1600x900 display, a
        // view size of 100 and m_dRangeAutoZoom 0.8 give dSizeH 50, a height range of 40 and a
        // width range of 50·1600/900 − 10 ≈ 78.9. The view recenters once the distance exceeds
        // 78.9 in x or 40 in y.
        if (m_bAutoZoomCenter)
        {
          // Vergleich die Position ohne den Offset
          double dX = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.x - m_clLadeLoeffel.ActualReferencePoint.X);
          double dY = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.y - m_clLadeLoeffel.ActualReferencePoint.Y);
          double dSizeH = m_vdDocument.ActiveLayOut.ViewSize * 0.5;
          double dRangeHH = dSizeH;
          double dRangeHW = dSizeH;

          if (m_vdDocument.ActiveLayOut.DisplayWidth > m_vdDocument.ActiveLayOut.DisplayHeight)
          {
            dRangeHH *= m_dRangeAutoZoom;
            dRangeHW *= (double)m_vdDocument.ActiveLayOut.DisplayWidth / (double)m_vdDocument.ActiveLayOut.DisplayHeight;
            dRangeHW -= (dSizeH - dRangeHH);  // Gesamtbereich addieren und davon den vorhin ermittelten Bereich subtrahieren
          }
          else
          {
            dRangeHW *= m_dRangeAutoZoom;
            dRangeHH *= (double)m_vdDocument.ActiveLayOut.DisplayHeight / (double)m_vdDocument.ActiveLayOut.DisplayWidth;
            dRangeHH -= (dSizeH - dRangeHW);
          }

          if (dX > dRangeHW || dY > dRangeHH)
          {
            gPoint clPoint = new gPoint(m_clLadeLoeffel.ActualReferencePoint.X,
              m_clLadeLoeffel.ActualReferencePoint.Y, m_vdDocument.ActiveLayOut.ViewCenter.z);
            // Only x and y follow the bucket; the view center keeps its z.
            m_vdDocument.ActiveLayOut.ViewCenter = clPoint;
          }

        }

        // The view matrix offset is reset to zero before the redraw in the Top view.
        m_vdDocument.ActiveLayOut.World2ViewMatrix.Offset.SetValue(0, 0, 0);
        m_vdDocument.Redraw(true);
      }
      else
        if (eAktView == eView.Top_Forward)
        {
          ClipViewOff();

          Point3D clTarget = new Point3D(AktBasisPkt_Drehkreuz);
          // The rotation is turned from UnitAngles into degrees. The view's X axis points along
          // 90 - rotation, and its Y axis along 180 - rotation.
          dParRotation = aldenorGeo.Rad2Angle(aldenorGeo.Angle2Rad(dParRotation, UnitAngles), eAldenorUnitAngle.Grad);
          VectorDraw.Geometry.Vector clRiVec = new VectorDraw.Geometry.Vector(aldenorGeo.Grad2Rad(90 - dParRotation)); // RiVec nach rechts-Norden
          VectorDraw.Geometry.Vector clRoVec = new VectorDraw.Geometry.Vector(aldenorGeo.Grad2Rad(180 - dParRotation)); // RoVec nach Norden oben 
          m_vdDocument.ActiveLayOut.World2ViewMatrix.Xdir = clRiVec;  //Rechtsvektor
          m_vdDocument.ActiveLayOut.World2ViewMatrix.Ydir = clRoVec;  //Hochvektor nach

          gPoint clN = m_vdDocument.ViewCenter;

          // langen Stab nach vorne zeigen
          double dRoTo = m_vdDocument.ViewSize;
          // The target is pushed from the base point along direction 90 − rotation, converted to
          // gon by /180·200, by half the view size plus m_dTopForwardOffsetY. Example: a rotation
          // of 30 degrees gives 60 degrees, that is 66.667 gon.
          clTarget.AddOffset2D_RiWklGon((90 - dParRotation) / 180 * 200, dRoTo * 0.5 + m_dTopForwardOffsetY);

          gPoint clPoint = new gPoint(clTarget.X, clTarget.Y, clTarget.Z);
          gPoint clEnd = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(clPoint);

          if (m_bAutoZoomCenter)
          {
            gPoint clPointBag = new gPoint(m_clLadeLoeffel.ActualReferencePoint.X,
              m_clLadeLoeffel.ActualReferencePoint.Y, m_clLadeLoeffel.ActualReferencePoint.Z);
            gPoint clPointBagView = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(clPointBag);

            // dRoTo is reused as the view-space y distance from the bucket to the forward target.
            dRoTo = clEnd.y - clPointBagView.y;

            double dSizeH;
            if (dParRotation == 0)  // der Cursor steht auf dem View unten links im Viewbereich
              dSizeH = m_vdDocument.ActiveLayOut.ViewSize * 0.5;
            else
              dSizeH = m_vdDocument.ActiveLayOut.ViewSize * 0.5;

            double dRangeHH = dSizeH;
            double dRangeHW = dSizeH;

            // The window ranges are computed as in the Top view, but only the y distance is
            // tested.
            if (m_vdDocument.ActiveLayOut.DisplayWidth > m_vdDocument.ActiveLayOut.DisplayHeight)
            {
              dRangeHH *= m_dRangeAutoZoom;
              dRangeHW *= (double)m_vdDocument.ActiveLayOut.DisplayWidth / (double)m_vdDocument.ActiveLayOut.DisplayHeight;
              dRangeHW -= (dSizeH - dRangeHH);  // Gesamtbereich addieren und davon den vorhin ermittelten Bereich subtrahieren
            }
            else
            {
              dRangeHW *= m_dRangeAutoZoom;
              dRangeHH *= (double)m_vdDocument.ActiveLayOut.DisplayHeight / (double)m_vdDocument.ActiveLayOut.DisplayWidth;
              dRangeHH -= (dSizeH - dRangeHW);
            }

            // Beyond the height range, the offset moves 2 m per frame in the direction given by
            // the sign of dRoTo, and the target is recomputed. Only ChangeToView resets this
            // offset, when it enters Top_Forward.
            if (Math.Abs(dRoTo) > dRangeHH)
            {
              // langen Stab 2 Meter aufs Display bis zum Ellipsenbereich hin begrenzen
              m_dTopForwardOffsetY -= 2.0 * Math.Sign(dRoTo);
              clTarget.Set(AktBasisPkt_Drehkreuz);
              dRoTo = m_vdDocument.ViewSize;
              clTarget.AddOffset2D_RiWklGon((90 - dParRotation) / 180 * 200, dRoTo * 0.5 + m_dTopForwardOffsetY);

              clPoint = new gPoint(clTarget.X, clTarget.Y, clTarget.Z);
              clEnd = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(clPoint);
            }
          }

          // The view is centered on the forward target, not on the bucket.
          m_vdDocument.ViewCenter = clEnd;

          m_vdDocument.Redraw(true);
        }
        else
        {

          // The view's X axis points along the rotation, turned by −90 degrees for Lengthwise, and
          // its up axis is world Z. Example: a rotation of 0 in Lengthwise puts the X axis at
          // (0,-10,0) from the base point.
          dRotation = aldenorGeo.Angle2Rad(dParRotation, UnitAngles);
          if (eAktView == eView.Lengthwise)
            dRotation -= Math.PI / 2.0;

          Point3D clCenterPoint = new Point3D(AktBasisPkt_Drehkreuz);

          vdPos.SetValue(clCenterPoint.X, clCenterPoint.Y, clCenterPoint.Z);
          vdPos1.SetValue(clCenterPoint.X + 10 * Math.Cos(dRotation),
                          clCenterPoint.Y + 10 * Math.Sin(dRotation),
                          clCenterPoint.Z + 0);
          vdPos2.SetValue(clCenterPoint.X + 0,
                          clCenterPoint.Y + 0,
                          clCenterPoint.Z + 10);

          // Ansicht (von oben) setzen
          m_vdDocument.World2ViewMatrix.SetFrom(vdPos, new VectorDraw.Geometry.Vector(vdPos, vdPos1), new VectorDraw.Geometry.Vector(vdPos, vdPos2));

          // Clipping setzen
          dRotation = aldenorGeo.Angle2Rad(dParRotation, UnitAngles);
          // The clip angle is the rotation plus 90 degrees for Crosswise, with 2π subtracted once
          // when the sum exceeds 2π. Lengthwise uses the rotation itself.
          if (eAktView == eView.Crosswise)
          {
            dRotation += Math.PI / 2.0;
            if (dRotation > 2.0 * Math.PI)
              dRotation -= 2.0 * Math.PI;
          }

          if (eAktView == eView.Lengthwise)
          {
            // The bucket middle point is turned about the base point by minus the rotation, and dh
            // is its distance along X from the base point. Example: dh 5 with front and back
            // distances of 1 gives clip values of 6 and -4.
            Point3D clOffset = new Point3D(m_clLadeLoeffel.ActualMidPoint);
            aldenorGeo.Rotate(clOffset, clCenterPoint, -dRotation);   // reale linke Kante vom Star-Radargerät auf 0° gedreht 
            double dh = clOffset.X - clCenterPoint.X;           // alle Höhenabweichungen durch Neigung des Oberwagen
            ClipView(clCenterPoint, dRotation, dh + m_dClipDistLoadingShovelFront, -(dh - m_dClipDistLoadingShovelBack));
          }
          else
            ClipView(AktBasisPkt_Drehkreuz, dRotation, m_dClipDistLeft, m_dClipDistRight);

          m_vdDocument.Redraw(true);

        }
    }

    /// <summary>
    /// Switches the view about the base point, resets the forward offset when entering Top_Forward
    /// and redraws the section without a further warning.
    /// </summary>
    public override eView ChangeToView(eView _eNewView, double dRotation, aldenor.VDRAW.CL_VdView clOldView, bool bDGM_On)
    {
      eView eViewResult = ChangeToView(_eNewView, AktBasisPkt_Drehkreuz,  dRotation, clOldView, bDGM_On);

      if (_eNewView == eView.Top_Forward)
        m_dTopForwardOffsetY = 0;

      // Schnitt zeichnen ohne zu Warnen, die Warnung ist schon in DrawViewChange generiert worden
      DrawSchnitt(dRotation, _eNewView);

      return eViewResult;
    }

    /// <summary>
    /// Acts only for Start_3D and zooms around the base point.
    /// </summary>
    public override void ZoomCenter3D(eView eNewView)
    {
      // Position eingeben + zoomen
      if (eNewView != eView.Start_3D) return;
      ZoomCenter3D(eNewView, AktBasisPkt_Drehkreuz);
    }


    /// <summary>
    /// Inserts the file at the bucket reference point.
    /// </summary>
    public aldenor.GEO.Point3D InsertPoint(String csFilename, double dScale, string csLayer)
    {
      return InsertPoint(csFilename, m_clLadeLoeffel.ActualReferencePoint, dScale, csLayer);
    }

    /// <summary>
    /// Adds the bucket reference point to the current line.
    /// </summary>
    public override Point3D AddPointToLine()
    {
      return AddPointToLine(m_clLadeLoeffel.ActualReferencePoint);
    }


    /// <summary>
    /// Writes the persisted properties with XmlSerializer. An empty or null name returns false
    /// without touching a file. Any exception is logged with its inner message and also returns
    /// false. The writer is closed in finally on every path.
    /// </summary>
    public bool SerializeXML(String strFileName)
    {
      bool bSuccess = false;

      if (String.IsNullOrEmpty(strFileName))
        return bSuccess;

      TextWriter txtWriter = null;
      try
      {
        // StreamWriter creates the file or overwrites an existing one before serialization starts.
        txtWriter = new StreamWriter(strFileName);
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(Cl_Loader));
        xmlSerializer.Serialize(txtWriter, this);
        bSuccess = true;
      }
      catch (Exception e)
      {
        String strMsg = e.Message;
        if (e.InnerException != null)
        {
          strMsg += "\n" + e.InnerException.Message;
        }
        Logger.writeToLogFile("Exception in Cl_Bagger.SerializeXML : " + strMsg);
      }
      finally
      {
        if (txtWriter != null)
          txtWriter.Close();
      }

      return bSuccess;
    }


    /// <summary>
    /// Returns null for an empty name, a missing or unreadable file, or a deserialization error,
    /// and logs the messages of the exception chain. XmlSerializer runs the constructor first, so
    /// properties missing from the file keep their Initialize defaults.
    /// </summary>
    public static Cl_Loader DeserializeXML(String strFileName)
    {
      Cl_Loader clLoader = null;

      if (String.IsNullOrEmpty(strFileName))
      {
        clLoader = null;
        return clLoader;
      }

      try
      {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(Cl_Loader));
        // FileMode.Open throws when the file does not exist; that exception goes to the outer
        // catch, which logs it and returns null.
        FileStream txtReader = new FileStream(strFileName, FileMode.Open);
        try
        {
          clLoader = (Cl_Loader)xmlSerializer.Deserialize(txtReader);
          txtReader.Close();
          // The boom is the deserialized object, so its angle calibration is recalculated from the
          // loaded values before the loader is returned.
          clLoader.Ausleger1.m_clWklCalibration.Calculate();

          return clLoader;

        }
        catch (Exception e)
        {
          // The top message goes to the trace and each inner message to the log file, and the
          // stream is closed before null is returned.
          Cl_Trace.Trace("Inner Exception in Cl_Bagger-Deserialisierung \r\n" + e.Message);
          Exception ie;
          ie = e.InnerException;
          while (ie != null)
          {
            Logger.writeToLogFile(ie.Message);
            ie = ie.InnerException;
          }
          if (txtReader != null)
            txtReader.Close();
          clLoader = null;
          return clLoader;
        }
      }
      catch (Exception e)
      {
        Logger.writeToLogFile("Outer Exception in Cl_Bagger-Deserialisierung \r\n" + e.Message);
        Exception ie;
        ie = e.InnerException;
        while (ie != null)
        {
          Logger.writeToLogFile(ie.Message);
          ie = ie.InnerException;
        }
        clLoader = null;
        return clLoader;
      }

    }

    #endregion



  }

}
