/*
 * Computes an excavator's pose from a GPS fix, a heading, two upper-carriage tilts and the boom,
 * stick and bucket angles, and draws it as VectorDraw block inserts. DataChanged tilts a plane
 * from Calculate_OberwagenEbene and chains each boom from the previous end point. It then rotates
 * the boom, stick and bucket points about the swing-boom axis and the heading, and shifts them so
 * the computed antenna sits on the measured fix. Draw picks Draw_V1 or Draw_V2 by bucket version;
 * these reinsert the blocks at those points and rotate them in the same order. Initialize must
 * build the three transform pairs, and Initialize_VD must set the document and block files before
 * drawing.
 */
using System;
using System.Collections.Generic;
using aldenor.GEO;
using aldenor.VDRAW;

namespace talreLia
{
    /// <summary>
    /// Die Klasse Cl_Bagger ist unter C# geschrieben und bildet eine Bagger-Oberfläche ab.
    /// Der Bagger besteht aus bis zu drei Auslegern, einem Stiel und einen quaderförmigen Löffel.
    /// </summary>
    public class Cl_Excavator : CL_BaseMachine
    {
        #region private members
        internal aldenor.GEO.Point3D m_clBasePnt_Drehkreuz; // Fester beobachteter Punkt auf dem Bagger
        /// <summary>
        /// Antenna offset from the slewing-ring base point in the untilted carriage frame.
        /// DataChanged and GpsPosition_Simulation pass it through OberwagenEbene.GetPoint to get
        /// the tilted antenna position before the heading rotation.
        /// </summary>
        internal aldenor.GEO.Point3D m_clDistBasePnt2GPS; // Abstand zwischen m_clBasePnt_Drehkreuz und der GPS-Position
        internal double m_dWidth; // Breite Raupe
        /// <summary>
        /// Passed as an insertion value when Insert_Oberwagen places the track block. DataChanged
        /// subtracts it from the base point's Z to get the origin it hands to the breaker.
        /// </summary>
        internal double m_dBasePntHoehe; // Basepunkt wird als Oberflächenpunkt in der Drehkreuzmitte definiert

        /// <summary>
        /// When no step of DataChanged throws, this ends equal to the measured GPS_Position. It is
        /// computed on the tilted plane, rotated by the heading, then shifted by the difference
        /// between the measured fix and itself. The trace output compares its Z with the base
        /// point.
        /// </summary>
        internal aldenor.GEO.Point3D m_clAktGPS_Position; //Aktuelle GPS-Position
        /// <summary>
        /// Computed slewing-ring point in world coordinates. DataChanged reassigns the field, while
        /// the property setters copy values into the current object. It is the pivot for tilting
        /// and turning the carriage entities and the centre of the section views.
        /// </summary>
        internal aldenor.GEO.Point3D m_clAktBasePnt_Drehkreuz;
        /// <summary>
        /// Plane point at DistBasePnt2Ausleger, without the swing-boom offset. DataChanged uses it
        /// as the pivot for the swing-boom Z rotation, SchwenkauslegerAchspunkt returns it, and
        /// SetView adds it to the view centre when a swing boom is fitted.
        /// </summary>
        internal aldenor.GEO.Point3D m_clAktBasePnt_Ausleger0;

        /// <summary>
        /// DataChanged stores the heading as given, while both tilts and the swing angle pass
        /// through their calibrations first. All four are in m_eUnitAngles and go through Angle2Rad
        /// before any sine or cosine.
        /// </summary>
        internal double m_dOberwagenRichtung; // Winkel zw. Nordrichtung und Seitenwand (BasePnt_KabineTC[3]-BasePnt_KabineTC[5])
        internal double m_dOberwagenNeigung_X; // Längsneigung
        internal double m_dOberwagenNeigung_Y; // Querneigung
        internal double m_dRotationSchwenkausleger; // Schwenkauslegerwinkel zur Baggerlängsrichtung

        internal aldenor.GEO.Point3D m_clDistBasePnt2Ausleger; // Abstand zwischen m_clBasePnt_Drehkreuz und der Buchse Ausleger
        internal aldenor.GEO.Point3D m_clDistOffset2Ausleger; // Abstand Offset oder Schwenkausleger-Achse zu Ausleger
        /// <summary>
        /// Scratch sum rebuilt by DataChanged: DistBasePnt2Ausleger, plus DistOffset2Ausleger when
        /// MitSchwenkausleger is set. For example, (1.2, 0, 0.8) plus (0.4, 0, 0) gives a
        /// first-boom hinge offset of (1.6, 0, 0.8) in the plane frame.
        /// </summary>
        internal aldenor.GEO.Point3D m_clDistBasePnt2AuslegerAndOffset;

        /// <summary>
        /// NormalizedAngle on these objects turns raw sensor readings into the tilt values that
        /// Calculate_OberwagenEbene uses. XmlSerializer stores them through the public calibration
        /// properties.
        /// </summary>
        internal Cl_AngleCalibrationUpperCarriage m_clCalibrationOberwagenNeigung_X =
            new Cl_AngleCalibrationUpperCarriage(); // Kalibrierung für Neigungsmessung der Längsneigung
        internal Cl_AngleCalibrationUpperCarriage m_clCalibrationOberwagenNeigung_Y =
            new Cl_AngleCalibrationUpperCarriage(); // Kalibrierung für Neigungsmessung der Querneigung

        /// <summary>
        /// Turns the raw swing-boom reading into m_dRotationSchwenkausleger inside DataChanged.
        /// </summary>
        internal Cl_AngleCalibration_Schwenkausleger m_clCalibrationSchwenkausleger =
            new Cl_AngleCalibration_Schwenkausleger(); // Kalibrierung für Neigungsmessung des Aufgesetzen Schwenkauslegers


        /// <summary>
        /// Gates the hinge offset, the swing rotation of points in DataChanged,
        /// SchwenkauslegerAchspunkt and the section-view centre. The Draw methods rotate by
        /// m_dRotationSchwenkausleger whenever it is non-zero, without checking this flag.
        /// </summary>
        internal bool m_bMitSchwenkausleger = false;

        /// <summary>
        /// Number of booms between the carriage and the stick, and it is not clamped. With 0 the
        /// stick attaches straight to the hinge point, and DataChanged handles values above 3 like
        /// 3. Setting it through AnzahlAusleger does not reload the default dimensions;
        /// Initialize(n) does that.
        /// </summary>
        internal int m_nCountAusleger = 1;
        /// <summary>
        /// The booms form a chain. SetPosition places a boom's m_clPosition1, and its m_clPosition2
        /// is the far end, which becomes the start of the next boom or of the stick.
        /// </summary>
        internal Cl_Boom m_clAusleger1 = new Cl_Boom(); // Erster Ausleger
        internal Cl_Boom m_clAusleger2 = new Cl_Boom(); // Zweiter Ausleger
        internal Cl_Boom m_clAusleger3 = new Cl_Boom(); // Dritter Ausleger
        internal Cl_Boom m_clStiel = new Cl_Boom(); // Stiel
        internal Cl_Bucket m_clLoeffel = new Cl_Bucket(); // Löffel
        /// <summary>
        /// Optional breaker; null means none is fitted. DataChanged and the Draw methods skip it
        /// when it is null.
        /// </summary>
        internal Cl_Pram m_clPram = null; // Pionierabbruchmeißel

        /// <summary>
        /// Plane through the three tilted target points. Its GetPoint maps offsets given in the
        /// carriage frame onto the tilted carriage.
        /// </summary>
        internal aldenor.GEO.Ebene m_clOberwagenEbene = new aldenor.GEO.Ebene(); //Oberwagenebene
        /// <summary>
        /// Initialize leaves exactly three entries here, and Calculate_OberwagenEbene writes
        /// indices 0 to 2.
        /// </summary>
        internal List<aldenor.GEO.Point3D> m_liZielPkt = new List<Point3D>(); //3 Zielpunkte für 3DTransformierung
        /// <summary>
        /// Holds the three source/target pairs that Initialize builds. Calculate_OberwagenEbene
        /// fills their coordinates and calls Set_3D. The Draw methods read its X and Y rotation
        /// angles to tilt the carriage blocks.
        /// </summary>
        internal aldenorTransformation m_clOberwagenTrans = new aldenorTransformation(); 
        /// <summary>
        /// Refers to the last pair created by the Initialize loop. The pairs themselves are reached
        /// through m_clOberwagenTrans.m_liPoints.
        /// </summary>
        internal aldenorPointTransform m_clTransPoint = null; // 3 Punktentransform

        internal bool m_bShowTransData = true;

        /// <summary>
        /// Reused 3x3 matrix. DataChanged clears it and writes cosine and sine into the upper-left
        /// block and 1 into [2,2], first for the swing angle when that rotation runs and then for
        /// the heading. Its contents therefore hold only between those steps.
        /// </summary>
        internal aldenor.Matrix.CL_aldenorMatrix m_clZRotationMatrix = new aldenor.Matrix.CL_aldenorMatrix(3, 3);

        /// <summary>
        /// Handles identify the inserted blocks in the document. The Update methods set them to
        /// null after erasing, and FindFromHandle resolves them back to figures for styling or
        /// moving.
        /// </summary>
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Oberwagen1 = null; //Oberwagen
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_RaupeSolo1 = null; //Raupe solo
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_KabineSolo1 = null; //Kabine solo
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_OberwagenSolo1 = null; //Oberwagen solo
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Ausleger1 = null; //Ausleger 1
        internal VectorDraw.Geometry.Matrix m_vdMat_Ausleger1 = null; // Transformationsmatrix für Ausleger1
        internal VectorDraw.Professional.vdFigures.vdInsert m_vdInsert_Ausleger1 = null;
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Ausleger2 = null; //Ausleger 2
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Ausleger3 = null; //Ausleger 3
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Stiel = null; //Stiel
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Loeffel0 = null; //Löffel0
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Loeffel1 = null; //Löffel1
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_QuickHitch = null; // Quickhitch
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_TiltRotator1 = null; // TiltRotator1
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_TiltRotator2 = null; // TiltRotator2
        /// <summary>
        /// Each collection groups the inserts of one machine part, so RotateElements_X/Y/Z can turn
        /// them together. The Update and Delete methods erase and empty them before reinsertion.
        /// </summary>
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Oberwagen1 = null; //Oberwagen
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Ausleger1 = null; //Ausleger 1
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Ausleger2 = null; //Ausleger 2
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Ausleger3 = null; //Ausleger 3
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Stiel = null; //Stiel
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Loeffel0 = null; //Löffel0
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Loeffel1 = null; //Löffel1
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_QuickHitch = null; // Quickhitch
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_TiltRotator1 = null; // TiltRotator1
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_TiltRotator2 = null; // TiltRotator2

        /// <summary>
        /// Letzter Punkt der Kugel im Pointing-Modus 
        /// </summary>
        internal aldenor.GEO.Point3D m_clLastBucketRefPoint = null;
        /// <summary>
        /// Like m_clLastBucketRefPoint, these hold where a marker sphere was last placed. The next
        /// draw moves the existing sphere by the difference instead of creating a new one.
        /// </summary>
        internal aldenor.GEO.Point3D m_clLastBasePointPosition = null;
        internal aldenor.GEO.Point3D m_clLastGpsPointPosition = null;

        /// <summary>
        /// Löffelabstandsangaben für Schnttansicht
        /// </summary>
        internal double m_dClipDistBucketBack = 1.0; // m
        /// <summary>
        /// Used by SetView in the lengthwise view. The clip planes sit this far in front of and
        /// behind the bucket midpoint, measured along the view direction.
        /// </summary>
        internal double m_dClipDistBucketFront = 1.0; // m

        /// <summary>
        /// Block file paths set by Initialize_VD and inserted by the Insert methods.
        /// </summary>
        internal string m_csBlockOberwagen = string.Empty;
        internal string m_csBlockRaupeSolo = string.Empty;
        internal string m_csBlockKabineSolo = string.Empty;
        internal string m_csBlockOberwagenSolo = string.Empty;
        internal string m_csBlockAusleger1 = string.Empty;
        internal string m_csBlockAusleger2 = string.Empty;
        internal string m_csBlockAusleger3 = string.Empty;
        internal string m_csBlockStiel = string.Empty;
        internal string m_csBlockLoeffel = string.Empty;
        /// <summary>
        /// Initialize_VD derives these from the bucket path by adding _Wechsler or _Rect before the
        /// extension. Each falls back to the bucket file when the derived file does not exist.
        /// </summary>
        internal string m_csBlockLoeffelWechsler = string.Empty;
        internal string m_csBlockLoeffelRect = string.Empty;
        internal string m_csBlockTiltRotator1 = string.Empty;
        internal string m_csBlockTiltRotator2 = string.Empty;

        /// <summary>
        /// Layer names for the carriage and booms, for the bucket markers, and for the terrain
        /// section drawn by DrawSchnitt.
        /// </summary>
        internal string m_csLayerExcavator = "OBMENO_Pilot_1"; // Drawing Layer
        internal string m_csLayerBucket = "OBMENO_Pilot_2"; // Drawing Layer
        internal string m_csLayerExcavatorDGM = "OBMENO_Pilot_3";

        /// <summary>
        /// When set, DataChanged writes to the log the Z differences between the antenna, the base
        /// point and the first-boom hinge after each computation.
        /// </summary>
        internal bool m_bTraceOn = false;

        internal bool m_bOberwagenneigungenNull = false;
        #endregion

        /// <summary>
        /// Konstruktor mit den Voreinstellungen für die Bagger-Dimensionen.
        /// </summary>
        public Cl_Excavator() : base()
        {
            // Initialize(1) sets the one-boom defaults and the three transformation pairs that
            // Calculate_OberwagenEbene indexes directly.
            Initialize(1);
        }
        #region properties
        /// <summary>
        /// Pionierabbruchmeißel
        /// </summary>
        public Cl_Pram Pram
        {
            get
            {
                return m_clPram;
            }

            set
            {
                // Delete_Pram runs only when null replaces an existing breaker. A non-null value
                // is stored without touching the previous instance.
                if (value == null && m_clPram != null)
                {
                    m_clPram.Delete_Pram();
                    m_clPram = null;
                }
                m_clPram = value;
            }
        }

        /// <summary>
        /// Pick-Size für die Selektion von entities
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public int PickSize
        {
            get
            {
                // Reads the document's render settings, so it needs m_vdDocument as set by
                // Initialize_VD.
                return m_vdDocument.GlobalRenderProperties.PickSize;
            }

            set
            {
                m_vdDocument.GlobalRenderProperties.PickSize = value;
            }
        }

        public bool MitSchwenkausleger
        {
            get
            {
                return m_bMitSchwenkausleger;
            }

            set
            {
                m_bMitSchwenkausleger = value;
            }
        }

        public int AnzahlAusleger
        {
            get
            {
                return m_nCountAusleger;
            }

            set
            {
                // Stores the count only; call Initialize(n) to load the matching default boom
                // lengths.
                m_nCountAusleger = value;
            }
        }

        public bool MitAusleger2
        {
            get
            {
                // Derived from the boom count: a count of 3 gives true for both MitAusleger2 and
                // MitAusleger3, and a count of 2 gives true only here.
                return m_nCountAusleger > 1;
            }
        }

        public bool MitAusleger3
        {
            get
            {
                return m_nCountAusleger > 2;
            }
        }

        /// <summary>
        /// Property BasePunkt entspricht dem Property BasePnt_Drehkreuz
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override aldenor.GEO.Point3D AktBasisPkt
        {
            get
            {
                return m_clAktBasePnt_Drehkreuz;
            }

            set
            {
                // Copies the coordinates into the existing point object instead of storing the
                // given reference.
                m_clAktBasePnt_Drehkreuz.Set(value);
            }
        }

        /// <summary>
        /// Aktueller 2D und 3D Basispunkt des Baggers
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public aldenor.GEO.Point3D AktBasisPkt_Drehkreuz
        {
            get
            {
                return m_clAktBasePnt_Drehkreuz;
            }

            set
            {
                m_clAktBasePnt_Drehkreuz.Set(value);
            }
        }

        /// <summary>
        /// Aktuelle GPS-Position des Baggers
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public aldenor.GEO.Point3D GPS_Position
        {
            get
            {
                // Measured fix stored by DataChanged. It is the target onto which the computed
                // antenna position is shifted.
                return m_clGPS_Position;
            }

            set
            {
                m_clGPS_Position.Set(value);
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public aldenor.GEO.Point3D AktGPS_Position
        {
            get
            {
                return m_clAktGPS_Position;
            }

            set
            {
                m_clAktGPS_Position.Set(value);
            }
        }

        /// <summary>
        /// Abstand zwischen GPS-Position und m_clBasePnt_Drehkreuz
        /// </summary>
        public aldenor.GEO.Point3D DistBasePnt2GPS
        {
            get
            {
                return m_clDistBasePnt2GPS;
            }

            set
            {
                m_clDistBasePnt2GPS.Set(value);
            }
        }

        /// <summary>
        /// Abstand zwischen DrehkreuzBasispunkt und Schwenkauslegerachse
        /// </summary>
        public aldenor.GEO.Point3D DistBasePnt2Ausleger
        {
            get
            {
                return m_clDistBasePnt2Ausleger;
            }

            set
            {
                // Offset from the base point to the swing-boom axis. DataChanged maps it onto the
                // plane for m_clAktBasePnt_Ausleger0 and starts the hinge offset from it.
                m_clDistBasePnt2Ausleger.Set(value);
            }
        }

        /// <summary>
        /// Abstand zwischen Schwenkauslegerachse und Ausleger
        /// Nur, wenn der Bagger einen Schwenkausleger hat.
        /// </summary>
        public aldenor.GEO.Point3D DistOffset2Ausleger
        {
            get
            {
                return m_clDistOffset2Ausleger;
            }

            set
            {
                // Added to DistBasePnt2Ausleger only while MitSchwenkausleger is set. Otherwise it
                // does not enter the computed pose.
                m_clDistOffset2Ausleger.Set(value);
            }
        }

        public double BasePntHoehe
        {
            get
            {
                return m_dBasePntHoehe;
            }

            set
            {
                m_dBasePntHoehe = value;
            }
        }

        public double Width
        {
            get
            {
                return m_dWidth;
            }

            set
            {
                // Passed to the carriage block insertions in Insert_Oberwagen and
                // Insert_Oberwagen_2. Initialize sets it to 2.5.
                m_dWidth = value;
            }
        }

        public Cl_Boom Ausleger1
        {
            get
            {
                return m_clAusleger1;
            }

            set
            {
                // The next DataChanged and Draw read whatever boom object is assigned here.
                // Positions and calibration results held by the previous object are not carried
                // over.
                m_clAusleger1 = value;
            }
        }

        public Cl_Boom Ausleger2
        {
            get
            {
                return m_clAusleger2;
            }

            set
            {
                m_clAusleger2 = value;
            }
        }

        public Cl_Boom Ausleger3
        {
            get
            {
                return m_clAusleger3;
            }

            set
            {
                m_clAusleger3 = value;
            }
        }

        public Cl_Boom Stiel
        {
            get
            {
                return m_clStiel;
            }

            set
            {
                m_clStiel = value;
            }
        }

        public Cl_Bucket Loeffel
        {
            get
            {
                return m_clLoeffel;
            }

            set
            {
                m_clLoeffel = value;
            }
        }

        public aldenor.GEO.Point3D SchwenkauslegerAchspunkt
        {
            get
            {
                // Returns a newly constructed point built from m_clAktBasePnt_Ausleger0. Without a
                // swing boom it returns a default-constructed Point3D.
                if (m_bMitSchwenkausleger)
                    return new aldenor.GEO.Point3D(m_clAktBasePnt_Ausleger0);
                else
                    return new aldenor.GEO.Point3D();
            }
        }

        /// <summary>
        /// Kalibrierung der X-Sensor für Oberwagenlängsneigung
        /// </summary>
        public Cl_AngleCalibrationUpperCarriage CalibrationOberwagenNeigung_X
        {
            get
            {
                return m_clCalibrationOberwagenNeigung_X;
            }

            set
            {
                m_clCalibrationOberwagenNeigung_X = value;
            }
        }

        /// <summary>
        /// Kalibrierung der Y-Sensor für Oberwagenquerneigung
        /// </summary>
        public Cl_AngleCalibrationUpperCarriage CalibrationOberwagenNeigung_Y
        {
            get
            {
                return m_clCalibrationOberwagenNeigung_Y;
            }

            set
            {
                m_clCalibrationOberwagenNeigung_Y = value;
            }
        }

        /// <summary>
        /// Kalibrierungswerte der Schwenkauslegerneigung zur Kabine
        /// </summary>
        public Cl_AngleCalibration_Schwenkausleger CalibrationSchwenkausleger
        {
            get
            {
                return m_clCalibrationSchwenkausleger;
            }

            set
            {
                m_clCalibrationSchwenkausleger = value;
            }
        }

        /// <summary>
        /// Transformationsdaten anzeigen?
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public bool ShowTransData
        {
            get
            {
                return m_bShowTransData;
            }

            set
            {
                m_bShowTransData = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public aldenorTransformation OberwagenTrans
        {
            get
            {
                return m_clOberwagenTrans;
            }

            set
            {
                m_clOberwagenTrans = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public aldenor.GEO.Ebene OberwagenEbene
        {
            get
            {
                return m_clOberwagenEbene;
            }

            set
            {
                m_clOberwagenEbene = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public double OberwagenRichtung
        {
            get
            {
                return m_dOberwagenRichtung;
            }

            set
            {
                // DataChanged sets this from dNewRichtung without calibration.
                m_dOberwagenRichtung = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public double OberwagenNeigung_X
        {
            get
            {
                return m_dOberwagenNeigung_X;
            }

            set
            {
                // Overwritten with the calibrated tilt whenever Calculate_OberwagenEbene runs,
                // including when it is called through GpsPosition_Simulation.
                m_dOberwagenNeigung_X = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public double OberwagenNeigung_Y
        {
            get
            {
                return m_dOberwagenNeigung_Y;
            }

            set
            {
                m_dOberwagenNeigung_Y = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public double RotationSchwenkausleger
        {
            get
            {
                return m_dRotationSchwenkausleger;
            }

            set
            {
                m_dRotationSchwenkausleger = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public eEquipmentReference BucketReferencePointPosition
        {
            get
            {
                return m_eEquipmentReference;
            }

            set
            {
                // The bucket has its own ReferencePointPosition, so the setter forwards the value.
                // ActualReferencePoint then follows the selected point.
                m_eEquipmentReference = value;
                if (Loeffel != null)
                    Loeffel.ReferencePointPosition = value;
            }
        }

        public override bool ActualEquipmentReferencePointDefinied // Referenzpunkt des Equipments ist verfügbar
        {
            get
            {
                // A NaN X marks a bucket that SetPosition has not yet placed. Only X is checked
                // here, whereas DrawEquipmentReferencePoint tests X, Y and Z.
                if (m_clLoeffel != null)
                    return !double.IsNaN(m_clLoeffel.ActualReferencePoint.X); // wenn der Löffeln noch nicht positioniert ist, ist der Wert undefiniert
                else
                    return false;
            }
        }

        public override aldenor.GEO.Point3D ActualEquipmentReferencePoint // aktuelle Referenzpunkt des Equipments
        {
            get
            {
                // Builds a new point from the bucket's reference point, or a default point when
                // there is no bucket.
                if (m_clLoeffel != null)
                    return new aldenor.GEO.Point3D(m_clLoeffel.ActualReferencePoint);
                else
                    return new aldenor.GEO.Point3D();
            }
        }

        /// <summary>
        /// Abstand zum Löffel an der Rückseite
        /// </summary>
        public double ClipDistanceBucketBack
        {
            get
            {
                return m_dClipDistBucketBack;
            }

            set
            {
                m_dClipDistBucketBack = value;
            }
        }

        /// <summary>
        /// Abstand zum Löffel an der Vorderseite
        /// </summary>
        public double ClipDistanceBucketFront
        {
            get
            {
                return m_dClipDistBucketFront;
            }

            set
            {
                m_dClipDistBucketFront = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public bool TraceOn
        {
            get
            {
                return m_bTraceOn;
            }

            set
            {
                m_bTraceOn = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public bool OberwagenneigungenNull
        {
            get
            {
                return m_bOberwagenneigungenNull;
            }

            set
            {
                m_bOberwagenneigungenNull = value;
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Leifert die Bagger-Referenzpunkte an.
        /// </summary>
        public override Point3D EquipmentReferencePoint(eEquipmentReference eReference)
        {
            // Left returns corner m_clPosition4, Right returns m_clPosition3, and Middle returns
            // the midpoint. Any other value, such as Auto, leaves clPoint as a default Point3D.
            Point3D clPoint = new Point3D();
            switch (eReference)
            {
                case eEquipmentReference.Left: clPoint.Set(m_clLoeffel.m_clPosition4); break;
                case eEquipmentReference.Middle: clPoint.Set(m_clLoeffel.ActualMidPoint); break;
                case eEquipmentReference.Right: clPoint.Set(m_clLoeffel.m_clPosition3); break;
            }

            return clPoint;
        }

        /// <summary>
        /// Default dimensions depend on the boom count. The three transform points and target
        /// points are rebuilt, and Calculate_OberwagenEbene addresses them by index 0 to 2.
        /// </summary>
        public void Initialize(int nCountAusleger)
        {
            // The count is stored first because the boom branches below test it. Calling this
            // method again replaces the GPS, base and hinge point objects with fresh ones.
            m_nCountAusleger = nCountAusleger;
            // Bagger, der durch 5 Punkte definiert ist.
            m_clGPS_Position = new aldenor.GEO.Point3D();
            m_clBasePnt_Drehkreuz = new aldenor.GEO.Point3D();
            m_clAktGPS_Position = new aldenor.GEO.Point3D();
            m_clAktBasePnt_Drehkreuz = new aldenor.GEO.Point3D();
            m_clAktBasePnt_Ausleger0 = new aldenor.GEO.Point3D();

            // The pose angles restart at zero, and the next DataChanged overwrites them.
            m_dBasePntHoehe = 0.0;
            m_dWidth = 2.5;

            m_dOberwagenRichtung = 0.0; //Grad
            m_dOberwagenNeigung_X = 0.0; //Grad
            m_dOberwagenNeigung_Y = 0.0; //Grad

            m_dRotationSchwenkausleger = 0.0;

            // The offsets get fresh default points; configuration or XML loading later replaces
            // their values.
            m_clDistBasePnt2GPS = new aldenor.GEO.Point3D();
            m_clDistBasePnt2Ausleger = new aldenor.GEO.Point3D();
            m_clDistOffset2Ausleger = new aldenor.GEO.Point3D();
            m_clDistBasePnt2AuslegerAndOffset = new aldenor.GEO.Point3D();

            //Ausleger-Info
            if (m_nCountAusleger == 1)
            {
                // Default lengths depend on the count: one boom of 4.62, or booms of 3.05 and 2.19
                // for two. Counts outside 1 to 3 leave the boom objects unchanged.
                m_clAusleger1.m_clDimensions.m_dLength = 4.62;
                m_clAusleger1.m_dMeasuredAngleRad = aldenor.GEO.aldenorGeo.Grad2Rad(0.0); // 0°
                m_clAusleger1.m_dNormalizedAngleRad = aldenor.GEO.aldenorGeo.Grad2Rad(0.0); // 0°
                m_clAusleger1.m_dNeigungLastRad = m_clAusleger1.m_dMeasuredAngleRad; // 0°
                m_clAusleger1.m_dRotationLast = 0.0; // 0°
                m_clAusleger1.m_clPosition1 = new aldenor.GEO.Point3D();
                m_clAusleger1.m_clPosition2 = new aldenor.GEO.Point3D();
            }
            else if (m_nCountAusleger == 2)
            {
                m_clAusleger1.m_clDimensions.m_dLength = 3.05;
                m_clAusleger1.m_dMeasuredAngleRad = aldenor.GEO.aldenorGeo.Grad2Rad(0.0); // 0°
                m_clAusleger1.m_dNeigungLastRad = m_clAusleger1.m_dMeasuredAngleRad; // 0°
                m_clAusleger1.m_dNormalizedAngleRad = aldenor.GEO.aldenorGeo.Grad2Rad(0.0); // 0°
                m_clAusleger1.m_dRotationLast = 0.0; // 0°
                m_clAusleger1.m_clPosition1 = new aldenor.GEO.Point3D();
                m_clAusleger1.m_clPosition2 = new aldenor.GEO.Point3D();
                m_clAusleger1.Clear_AngleCalibration();

                m_clAusleger2.m_clDimensions.m_dLength = 2.19;
                m_clAusleger2.m_dMeasuredAngleRad = aldenor.GEO.aldenorGeo.Grad2Rad(0.0); // 0°
                m_clAusleger2.m_dNormalizedAngleRad = aldenor.GEO.aldenorGeo.Grad2Rad(0.0); // 0°
                m_clAusleger2.m_dNeigungLastRad = m_clAusleger2.m_dMeasuredAngleRad; // 0°
                m_clAusleger2.m_dRotationLast = 0.0; // 0°
                m_clAusleger2.m_clPosition1 = new aldenor.GEO.Point3D();
                m_clAusleger2.m_clPosition2 = new aldenor.GEO.Point3D();
                m_clAusleger2.Clear_AngleCalibration();

            }
            if (m_nCountAusleger == 3)
            {
                m_clAusleger3.m_clDimensions.m_dLength = 2.19;
                m_clAusleger3.m_dMeasuredAngleRad = aldenor.GEO.aldenorGeo.Grad2Rad(0.0); // 0°
                m_clAusleger3.m_dNormalizedAngleRad = aldenor.GEO.aldenorGeo.Grad2Rad(0.0); // 0°
                m_clAusleger3.m_dNeigungLastRad = m_clAusleger3.m_dMeasuredAngleRad; // 0°
                m_clAusleger3.m_dRotationLast = 0.0; // 0°
                m_clAusleger3.m_clPosition1 = new aldenor.GEO.Point3D();
                m_clAusleger3.m_clPosition2 = new aldenor.GEO.Point3D();
                m_clAusleger3.Clear_AngleCalibration();
            }

            //Stiel-Info
            m_clStiel.m_clDimensions.m_dLength = 2.19;
            m_clStiel.m_clDimensions.m_dLength_DF = 0.51;
            m_clStiel.m_clDimensions.m_dLength_DG = 0.39;
            m_clStiel.m_clDimensions.m_dLength_FH = 0.51;
            m_clStiel.m_dMeasuredAngleRad = 0.0;
            m_clStiel.m_dNormalizedAngleRad = aldenor.GEO.aldenorGeo.Grad2Rad(0.0); // 0°
            m_clStiel.m_dNeigungLastRad = 0.0;
            m_clStiel.m_dRotationLast = 0.0; //0°
            m_clStiel.m_clPosition1 = new aldenor.GEO.Point3D();
            m_clStiel.m_clPosition2 = new aldenor.GEO.Point3D();

            //Löffel-Info
            m_clLoeffel.m_clDimensions.m_dBreite = 0.63;
            // Bucket defaults: width 0.63, which Insert_Loeffel_V1/V2 use as the block width, and
            // lengths between the named bucket points.
            m_clLoeffel.m_clDimensions.m_dLength_BJ = 1.49;
            m_clLoeffel.m_clDimensions.m_dLength_GF = 0.63;
            m_clLoeffel.m_clDimensions.m_dLength_GH = 0.26;
            m_clLoeffel.m_clDimensions.m_dLength_GI = 0.63;
            m_clLoeffel.m_clDimensions.m_dLength_GJ = 1.0;

            // Point numbers "1" to "3" pair each source point with its target point in the
            // transformation. The lists are emptied first, so a repeated Initialize keeps three.
            m_clOberwagenTrans.m_liPoints.Clear();
            m_liZielPkt.Clear();
            for (int i = 0; i < 3; i++)
            {
                //Punktzuordnung für Transformation
                m_clTransPoint = new aldenorPointTransform();
                m_clTransPoint.m_csPntNoUrsprung = (i + 1).ToString();
                m_clTransPoint.m_csPntNoZiel = (i + 1).ToString();
                m_clOberwagenTrans.m_liPoints.Add(m_clTransPoint);
                //Initialisierung für die 3 Zielpunkte
                m_liZielPkt.Add(new aldenor.GEO.Point3D());
            }
        }

        public override void Initialize()
        {
            // Resets to the one-boom defaults; a machine with more booms needs Initialize(n)
            // instead.
            Initialize(1);
        }

        /// <summary>
        /// Neigung zwischen 2 Punkten
        /// </summary>
        public double Neigungswinkel(aldenor.GEO.Point3D clFromPoint, aldenor.GEO.Point3D clToPoint, bool bDoX)
        {
            // Angle of rise over run between the points: dZ over the X or Y difference chosen by
            // bDoX. From (0,0,0) to (10,0,1) with bDoX this gives Atan2(1,10) = 0.0997 rad, about
            // 5.71 degrees, before conversion to m_eUnitAngles. A lower end point gives a negative
            // angle.
            double dZ = clToPoint.Z - clFromPoint.Z;
            double dS = (bDoX ? (clToPoint.X - clFromPoint.X) : (clToPoint.Y - clFromPoint.Y));

            //Neigung zwischen Punkt[1] und Punkt[2](<0: nach unten, >0: nach oben)
            double dNeig = System.Math.Atan2(dZ, dS);
            //Umrechnung von Winkel in Altgrad
            dNeig = aldenor.GEO.aldenorGeo.Rad2Angle(dNeig, m_eUnitAngles);

            return dNeig;
        }

        internal void Calculate_OberwagenEbene(double dNewNeigung_X, double dNewNeigung_Y)
        {
            // The raw readings are calibrated first. The stored tilts are overwritten as a side
            // effect, which GpsPosition_Simulation also triggers.
            m_dOberwagenNeigung_X = m_clCalibrationOberwagenNeigung_X.NormalizedAngle(dNewNeigung_X, m_eUnitAngles);
            m_dOberwagenNeigung_Y = m_clCalibrationOberwagenNeigung_Y.NormalizedAngle(dNewNeigung_Y, m_eUnitAngles);

            // Source points are the origin and 10 units along X and along Y of the level carriage.
            // The targets lift the X point by the longitudinal tilt and the Y point by the cross
            // tilt; a 5 degree X tilt moves (10,0,0) to (9.962, 0, 0.872).
            m_clOberwagenTrans.m_liPoints[0].m_clPntUrsprung.Set(0.0, 0.0, 0.0);
            m_clOberwagenTrans.m_liPoints[1].m_clPntUrsprung.Set(10.0, 0.0, 0.0);
            m_clOberwagenTrans.m_liPoints[2].m_clPntUrsprung.Set(0.0, 10.0, 0.0);

            double dAngleZ = aldenor.GEO.aldenorGeo.Angle2Rad(m_dOberwagenRichtung, m_eUnitAngles);
            double dSinZ = System.Math.Sin(dAngleZ);
            double dCosZ = System.Math.Cos(dAngleZ);

            double dSinAngleX = System.Math.Sin(aldenor.GEO.aldenorGeo.Angle2Rad(m_dOberwagenNeigung_X, m_eUnitAngles));
            double dSinAngleY = System.Math.Sin(aldenor.GEO.aldenorGeo.Angle2Rad(m_dOberwagenNeigung_Y, m_eUnitAngles));
            double dCosAngleX = System.Math.Cos(aldenor.GEO.aldenorGeo.Angle2Rad(m_dOberwagenNeigung_X, m_eUnitAngles));
            double dCosAngleY = System.Math.Cos(aldenor.GEO.aldenorGeo.Angle2Rad(m_dOberwagenNeigung_Y, m_eUnitAngles));

            m_clOberwagenTrans.m_liPoints[0].m_clPntZiel.Set(m_clOberwagenTrans.m_liPoints[0].m_clPntUrsprung);
            m_clOberwagenTrans.m_liPoints[1].m_clPntZiel.Set(m_clOberwagenTrans.m_liPoints[1].m_clPntUrsprung.X * dCosAngleX, m_clOberwagenTrans.m_liPoints[1].m_clPntUrsprung.Y, m_clOberwagenTrans.m_liPoints[1].m_clPntUrsprung.Z + (10.0 * dSinAngleX));
            m_clOberwagenTrans.m_liPoints[2].m_clPntZiel.Set(m_clOberwagenTrans.m_liPoints[2].m_clPntUrsprung.X, m_clOberwagenTrans.m_liPoints[2].m_clPntUrsprung.Y * dCosAngleY, m_clOberwagenTrans.m_liPoints[2].m_clPntUrsprung.Z + (10.0 * dSinAngleY));

            //Zielpunkte für Ebene
            m_liZielPkt[0].Set(m_clOberwagenTrans.m_liPoints[0].m_clPntZiel);
            m_liZielPkt[1].Set(m_clOberwagenTrans.m_liPoints[1].m_clPntZiel);
            m_liZielPkt[2].Set(m_clOberwagenTrans.m_liPoints[2].m_clPntZiel);

            //Berechnung der Oberwagen-Ebene
            m_clOberwagenEbene.Calculate_3Points(m_liZielPkt);

            //3D Transformationsmatrix
            m_clOberwagenTrans.Set_3D(m_clOberwagenEbene.m_clR0, 1.0, m_clOberwagenEbene.m_clU, m_clOberwagenEbene.m_clV, m_clOberwagenEbene.m_clKrProd);
        }

        /// <summary>
        /// Order matters: calibrate the swing angle, build the plane, place the chain in the plane
        /// frame, rotate about the swing axis, rotate by the heading, then shift onto the GPS fix.
        /// Each stage works on the points the previous stage left in the boom, stick and bucket
        /// objects. Exceptions in these steps are swallowed, so a failed cycle leaves partly
        /// updated points.
        /// </summary>
        public void DataChanged(aldenor.GEO.Point3D clNewPosition, double dNewRichtung, double dNewNeigung_X, double dNewNeigung_Y, double dNewRotationSchwenkausleger, double dNewNeigungAusleger1, double dNewNeigungAusleger2, double dNewNeigungAusleger3, double dNewNeigungStiel, double dNewNeigungXLoeffel, double dNewNeigungYLoeffel, double dNewRotationLoeffel)
        {
            //Wenn die Daten eingefroren worden sind, wird nichts neu berechnet.
            if (m_DoNotChangePoint) return;

            // While m_DoNotChangePoint is set, the method returns before storing anything, so the
            // rubber band at the end is not redrawn either.
            try
            {
                m_clGPS_Position.Set(clNewPosition);
                m_dOberwagenRichtung = dNewRichtung;
                m_dRotationSchwenkausleger = m_clCalibrationSchwenkausleger.NormalizedAngle(dNewRotationSchwenkausleger, m_eUnitAngles);
                // Berechnung der Oberwagenebene
                Calculate_OberwagenEbene(dNewNeigung_X, dNewNeigung_Y);
                //Aktuelle GPS-Position
                m_clAktGPS_Position.Set(m_clOberwagenEbene.GetPoint(m_clDistBasePnt2GPS));

                // Schwenkauslegerrotation
                double dSinAngleSA = System.Math.Sin(aldenor.GEO.aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, m_eUnitAngles));
                double dCosAngleSA = System.Math.Cos(aldenor.GEO.aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, m_eUnitAngles));
                // Cross tilt as seen across the swung boom: -X·sin(swing) + Y·cos(swing). With no
                // swing it equals the Y tilt; at 90 degrees it equals minus the X tilt. X = 2, Y =
                // 1 and 30 degrees give -2·0.5 + 1·0.866 = -0.134. It is passed to every
                // SetPosition below and recomputed the same way in the Draw methods.
                double dAngleSAVertX = -m_dOberwagenNeigung_X * dSinAngleSA + m_dOberwagenNeigung_Y * dCosAngleSA;

                //Aktu. Ausleger-Lageplan
                m_clDistBasePnt2AuslegerAndOffset.Set(m_clDistBasePnt2Ausleger);
                if (m_bMitSchwenkausleger)
                    m_clDistBasePnt2AuslegerAndOffset.Add(m_clDistOffset2Ausleger);
                // The swing-axis point uses the hinge offset without DistOffset2Ausleger. The
                // first boom, or the stick when there are no booms, starts at the offset point
                // instead.
                m_clAktBasePnt_Ausleger0 = m_clOberwagenEbene.GetPoint(m_clDistBasePnt2Ausleger);
                if (m_nCountAusleger > 0)
                {
                    // Each boom starts at the far end of the previous one, so the chain must be
                    // placed in this order. The bucket is placed afterwards from the stick's
                    // computed points, so it must follow the stick.
                    m_clAusleger1.SetPosition(m_clOberwagenEbene.GetPoint(m_clDistBasePnt2AuslegerAndOffset), dNewNeigungAusleger1, dAngleSAVertX, m_eUnitAngles);
                    if (m_nCountAusleger >= 2)
                    {
                        m_clAusleger2.SetPosition(m_clAusleger1.m_clPosition2, dNewNeigungAusleger2, dAngleSAVertX, m_eUnitAngles);
                        if (m_nCountAusleger >= 3)
                        {
                            m_clAusleger3.SetPosition(m_clAusleger2.m_clPosition2, dNewNeigungAusleger3, dAngleSAVertX, m_eUnitAngles);
                            m_clStiel.SetPosition(m_clAusleger3.m_clPosition2, dNewNeigungStiel, dAngleSAVertX, m_eUnitAngles);
                        }
                        else
                        {
                            m_clStiel.SetPosition(m_clAusleger2.m_clPosition2, dNewNeigungStiel, dAngleSAVertX, m_eUnitAngles);
                        }
                    }
                    else
                    {
                        m_clStiel.SetPosition(m_clAusleger1.m_clPosition2, dNewNeigungStiel, dAngleSAVertX, m_eUnitAngles);
                    }
                }
                else
                {
                    m_clStiel.SetPosition(m_clOberwagenEbene.GetPoint(m_clDistBasePnt2AuslegerAndOffset), dNewNeigungStiel, dAngleSAVertX, m_eUnitAngles);
                }

                //Aktu. Stiel- und Löffel-Lageplan
                m_clLoeffel.SetPosition(m_clStiel, dNewNeigungStiel, dAngleSAVertX, dNewNeigungXLoeffel, dNewNeigungYLoeffel, dNewRotationLoeffel, m_eUnitAngles);

                //-------------------------------------------------------------------------
                //Rotation der Ausleger, des Stiels und des Löffels 
                //um einen Winkel um die Z-Achse in Bezug auf SW-Ausleger
                //-------------------------------------------------------------------------
                double dAngleZ = 0.0;
                double dSinZ = 0.0;
                double dCosZ = 0.0;

                // Swing rotation about m_clAktBasePnt_Ausleger0: shift the points so the axis sits
                // at the origin, rotate about Z, shift back. A point 2 units along X from the axis
                // turns to 2 units along Y at 90 degrees. This is skipped when there is no swing
                // boom or the angle is exactly 0.
                if (m_bMitSchwenkausleger && (m_dRotationSchwenkausleger != 0))
                {
                    dAngleZ = aldenor.GEO.aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, m_eUnitAngles);
                    dSinZ = System.Math.Sin(dAngleZ);
                    dCosZ = System.Math.Cos(dAngleZ);

                    // After Clear, only the cosine/sine entries and the Z diagonal are written,
                    // giving a rotation about the Z axis by the angle.
                    m_clZRotationMatrix.Clear();
                    m_clZRotationMatrix[0, 0] = dCosZ; m_clZRotationMatrix[0, 1] = -dSinZ;
                    m_clZRotationMatrix[1, 0] = dSinZ; m_clZRotationMatrix[1, 1] = dCosZ;
                    m_clZRotationMatrix[2, 2] = 1.0;

                    //Verschiebung des Punktes aktuelle_BasePnt-Drehkreuz auf (0.0, 0.0, 0.0)
                    aldenor.GEO.Point3D clMoveVector = new aldenor.GEO.Point3D(-m_clAktBasePnt_Ausleger0.X, -m_clAktBasePnt_Ausleger0.Y, -m_clAktBasePnt_Ausleger0.Z);

                    //Verschiebung der berechneten Punkte aktu.Ausleger,Stiel, Schnellwechsler und Löffel am Ursprung 
                    if (m_nCountAusleger > 0)
                    {
                        m_clAusleger1.m_clPosition1.Add(clMoveVector);
                        m_clAusleger1.m_clPosition2.Add(clMoveVector);
                        if (m_nCountAusleger >= 2)
                        {
                            m_clAusleger2.m_clPosition1.Add(clMoveVector);
                            m_clAusleger2.m_clPosition2.Add(clMoveVector);
                            if (m_nCountAusleger >= 3)
                            {
                                m_clAusleger3.m_clPosition1.Add(clMoveVector);
                                m_clAusleger3.m_clPosition2.Add(clMoveVector);
                            }
                        }
                    }
                    // Stick and bucket points are shifted whatever the boom count, alongside the
                    // boom shifts gated above.
                    m_clStiel.m_clPosition1.Add(clMoveVector);
                    m_clStiel.m_clPosition2.Add(clMoveVector);
                    m_clLoeffel.m_clQuickHitch.m_clPoint_G.Add(clMoveVector);
                    m_clLoeffel.m_clQuickHitch.m_clPoint_GS.Add(clMoveVector);
                    m_clLoeffel.m_clTiltRotator.m_clPoint_GS.Add(clMoveVector);
                    m_clLoeffel.m_clTiltRotator.m_clPoint_GRP.Add(clMoveVector);
                    m_clLoeffel.m_clTiltRotator.m_clPoint_GTR.Add(clMoveVector);
                    m_clLoeffel.m_clPosition1.Add(clMoveVector);
                    m_clLoeffel.m_clPosition2a.Add(clMoveVector);
                    m_clLoeffel.m_clPosition3.Add(clMoveVector);
                    m_clLoeffel.m_clPosition4.Add(clMoveVector);

                    //Rotation von aktu.Ausleger,Stiel, Schnellwechsler und Löffel (Z-Richtung)
                    if (m_nCountAusleger > 0)
                    {
                        // Multiply returns the rotated point, and the result is stored back into
                        // the field.
                        m_clAusleger1.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clAusleger1.m_clPosition1);
                        m_clAusleger1.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clAusleger1.m_clPosition2);
                        if (m_nCountAusleger >= 2)
                        {
                            m_clAusleger2.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clAusleger2.m_clPosition1);
                            m_clAusleger2.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clAusleger2.m_clPosition2);
                            if (m_nCountAusleger >= 3)
                            {
                                m_clAusleger3.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clAusleger3.m_clPosition1);
                                m_clAusleger3.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clAusleger3.m_clPosition2);
                            }
                        }
                    }
                    m_clStiel.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clStiel.m_clPosition1);
                    m_clStiel.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clStiel.m_clPosition2);
                    m_clLoeffel.m_clQuickHitch.m_clPoint_G = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clQuickHitch.m_clPoint_G);
                    m_clLoeffel.m_clQuickHitch.m_clPoint_GS = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clQuickHitch.m_clPoint_GS);
                    m_clLoeffel.m_clTiltRotator.m_clPoint_GS = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clTiltRotator.m_clPoint_GS);
                    m_clLoeffel.m_clTiltRotator.m_clPoint_GRP = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clTiltRotator.m_clPoint_GRP);
                    m_clLoeffel.m_clTiltRotator.m_clPoint_GTR = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clTiltRotator.m_clPoint_GTR);
                    m_clLoeffel.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clPosition1);
                    m_clLoeffel.m_clPosition2a = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clPosition2a);
                    m_clLoeffel.m_clPosition3 = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clPosition3);
                    m_clLoeffel.m_clPosition4 = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clPosition4);

                    //Rückverschiebung von aktu.Ausleger,Stiel, Schnellwechsler und Löffel 
                    if (m_nCountAusleger > 0)
                    {
                        m_clAusleger1.m_clPosition1.Add(m_clAktBasePnt_Ausleger0);
                        m_clAusleger1.m_clPosition2.Add(m_clAktBasePnt_Ausleger0);
                        if (m_nCountAusleger >= 2)
                        {
                            m_clAusleger2.m_clPosition1.Add(m_clAktBasePnt_Ausleger0);
                            m_clAusleger2.m_clPosition2.Add(m_clAktBasePnt_Ausleger0);
                            if (m_nCountAusleger >= 3)
                            {
                                m_clAusleger3.m_clPosition1.Add(m_clAktBasePnt_Ausleger0);
                                m_clAusleger3.m_clPosition2.Add(m_clAktBasePnt_Ausleger0);
                            }
                        }
                    }
                    m_clStiel.m_clPosition1.Add(m_clAktBasePnt_Ausleger0);
                    m_clStiel.m_clPosition2.Add(m_clAktBasePnt_Ausleger0);
                    m_clLoeffel.m_clQuickHitch.m_clPoint_G.Add(m_clAktBasePnt_Ausleger0);
                    m_clLoeffel.m_clQuickHitch.m_clPoint_GS.Add(m_clAktBasePnt_Ausleger0);
                    m_clLoeffel.m_clTiltRotator.m_clPoint_GS.Add(m_clAktBasePnt_Ausleger0);
                    m_clLoeffel.m_clTiltRotator.m_clPoint_GRP.Add(m_clAktBasePnt_Ausleger0);
                    m_clLoeffel.m_clTiltRotator.m_clPoint_GTR.Add(m_clAktBasePnt_Ausleger0);
                    m_clLoeffel.m_clPosition1.Add(m_clAktBasePnt_Ausleger0);
                    m_clLoeffel.m_clPosition2a.Add(m_clAktBasePnt_Ausleger0);
                    m_clLoeffel.m_clPosition3.Add(m_clAktBasePnt_Ausleger0);
                    m_clLoeffel.m_clPosition4.Add(m_clAktBasePnt_Ausleger0);
                }

                //-------------------------------------------------------------------------
                //Rotation der Ausleger, des Stiels, des Schnellwechsler um einen Winkel in Z-Richtung
                //m_dOberwagenRichtung und des Oberwagens auf Höhe von m_clBasePnt_Drehkreuz:
                //-------------------------------------------------------------------------
                dAngleZ = aldenor.GEO.aldenorGeo.Angle2Rad(m_dOberwagenRichtung, m_eUnitAngles);
                // The heading matrix turns points about the coordinate origin, the frame in which
                // the plane's first target point was placed at (0, 0, 0).
                dSinZ = System.Math.Sin(dAngleZ);
                dCosZ = System.Math.Cos(dAngleZ);

                m_clZRotationMatrix.Clear();
                m_clZRotationMatrix[0, 0] = dCosZ; m_clZRotationMatrix[0, 1] = -dSinZ;
                m_clZRotationMatrix[1, 0] = dSinZ; m_clZRotationMatrix[1, 1] = dCosZ;
                m_clZRotationMatrix[2, 2] = 1.0;

                //Schritt 1:
                //Kippung der Oberwagenebene in Bezug auf Nullpunkt 
                m_clAktBasePnt_Drehkreuz = m_clOberwagenEbene.GetPoint(new aldenor.GEO.Point3D());

                //Schritt 2: 
                //Drehung des DrehkreuzesBasisPk um den Mittelpunkt der Achse m_clBasePnt_Drehkreuz:
                m_clAktBasePnt_Drehkreuz = m_clZRotationMatrix.Multiply(m_clAktBasePnt_Drehkreuz);
                // m_clAktGPS_Position was set on the tilted plane before these rotations. It is
                // rotated with the rest so that step 3 can compare it with the measured fix.
                m_clAktGPS_Position = m_clZRotationMatrix.Multiply(m_clAktGPS_Position);

                // Boom points are rotated only as far as the count reaches, matching how they were
                // placed.
                if (m_nCountAusleger > 0)
                {
                    m_clAusleger1.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clAusleger1.m_clPosition1);
                    m_clAusleger1.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clAusleger1.m_clPosition2);
                    if (m_nCountAusleger >= 2)
                    {
                        m_clAusleger2.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clAusleger2.m_clPosition1);
                        m_clAusleger2.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clAusleger2.m_clPosition2);
                        if (m_nCountAusleger >= 3)
                        {
                            m_clAusleger3.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clAusleger3.m_clPosition1);
                            m_clAusleger3.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clAusleger3.m_clPosition2);
                        }
                    }
                }
                m_clStiel.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clStiel.m_clPosition1);
                m_clStiel.m_clPosition2 = m_clZRotationMatrix.Multiply(m_clStiel.m_clPosition2);
                m_clLoeffel.m_clQuickHitch.m_clPoint_G = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clQuickHitch.m_clPoint_G);
                m_clLoeffel.m_clQuickHitch.m_clPoint_GS = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clQuickHitch.m_clPoint_GS);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GS = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clTiltRotator.m_clPoint_GS);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GRP = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clTiltRotator.m_clPoint_GRP);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GTR = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clTiltRotator.m_clPoint_GTR);
                m_clLoeffel.m_clPosition1 = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clPosition1);
                m_clLoeffel.m_clPosition2a = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clPosition2a);
                m_clLoeffel.m_clPosition3 = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clPosition3);
                m_clLoeffel.m_clPosition4 = m_clZRotationMatrix.Multiply(m_clLoeffel.m_clPosition4);

                // Schritt 3
                // Neue Position des Löffels, des Auslegers, Drehkreuzes und des Stiels:
                aldenor.GEO.Point3D clMoveVector2 = new aldenor.GEO.Point3D(m_clAktGPS_Position);
                clMoveVector2.Multiply(-1.0);
                clMoveVector2.Add(m_clGPS_Position);

                // Schritt 4
                // Verschiebung der Oberwagenebene, um den stärkeren Einfluss durch GPS/RTK als durch Neigungsmesser in der Nähe von Basepunkt Drehkreuz zu realisieren
                m_clAktBasePnt_Drehkreuz.Add(clMoveVector2);
                m_clAktGPS_Position.Add(clMoveVector2);

                if (m_nCountAusleger > 0)
                {
                    m_clAusleger1.m_clPosition1.Add(clMoveVector2);
                    m_clAusleger1.m_clPosition2.Add(clMoveVector2);
                    if (m_nCountAusleger >= 2)
                    {
                        m_clAusleger2.m_clPosition1.Add(clMoveVector2);
                        m_clAusleger2.m_clPosition2.Add(clMoveVector2);
                        if (m_nCountAusleger >= 3)
                        {
                            m_clAusleger3.m_clPosition1.Add(clMoveVector2);
                            m_clAusleger3.m_clPosition2.Add(clMoveVector2);
                        }
                    }
                }
                m_clStiel.m_clPosition1.Add(clMoveVector2);
                m_clStiel.m_clPosition2.Add(clMoveVector2);
                m_clLoeffel.m_clQuickHitch.m_clPoint_G.Add(clMoveVector2);
                m_clLoeffel.m_clQuickHitch.m_clPoint_GS.Add(clMoveVector2);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GS.Add(clMoveVector2);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GRP.Add(clMoveVector2);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GTR.Add(clMoveVector2);
                m_clLoeffel.m_clPosition1.Add(clMoveVector2);
                m_clLoeffel.m_clPosition2a.Add(clMoveVector2);
                m_clLoeffel.m_clPosition3.Add(clMoveVector2);
                m_clLoeffel.m_clPosition4.Add(clMoveVector2);

                // Löffel ohne Schwenkauslegerwinkel
                double i_X = m_clStiel.m_clPosition2.X - m_clStiel.m_clPosition1.X;
                // The stick vector from m_clPosition1 to m_clPosition2 is turned back by heading
                // plus swing angle about Z and re-anchored at the stick's first point, giving the
                // stick end without those rotations. The bucket's _0 points are offset by it.
                // Draw_V2 inserts blocks at the _0 points and applies swing and heading rotations
                // afterwards.
                double i_Y = m_clStiel.m_clPosition2.Y - m_clStiel.m_clPosition1.Y;
                double i_Z = m_clStiel.m_clPosition2.Z - m_clStiel.m_clPosition1.Z;
                aldenor.GEO.Point3D l_clVector = new aldenor.GEO.Point3D(i_X, i_Y, i_Z);

                l_clVector.Rotation_Z_Axis(new aldenor.GEO.Point3D(), aldenor.GEO.aldenorGeo.Angle2Rad(-(m_dOberwagenRichtung + m_dRotationSchwenkausleger), m_eUnitAngles));
                l_clVector.Add(m_clStiel.m_clPosition1);

                m_clLoeffel.m_clQuickHitch.m_clPoint_G_0.Add(l_clVector);
                m_clLoeffel.m_clQuickHitch.m_clPoint_GS_0.Add(l_clVector);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GS_0.Add(l_clVector);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GRP_0.Add(l_clVector);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GTR_0.Add(l_clVector);
                m_clLoeffel.m_clTiltRotator.m_clPoint_GTR2_0.Add(l_clVector);
                m_clLoeffel.m_clPosition1_0.Add(l_clVector);
                m_clLoeffel.m_clPosition2a_0.Add(l_clVector);

                // Wenn Pram benutzt wird, muss ein Angriffspunkt bestimmt werden.
                if (m_clPram != null)
                {
                    // The breaker receives the base point lowered by BasePntHoehe and the
                    // unprocessed heading argument.
                    aldenor.GEO.Point3D clPramOrigin = new Point3D(m_clAktBasePnt_Drehkreuz);
                    clPramOrigin.Z -= m_dBasePntHoehe;
                    m_clPram.DataChanged(clPramOrigin, dNewRichtung);
                }

                //Debugausgabe in die Logdatei
                if (m_bTraceOn)
                {
                    // Three Z differences with four decimals, logged after each computation while
                    // TraceOn is set.
                    double dZDiffGPS2Base = m_clAktGPS_Position.Z - m_clAktBasePnt_Drehkreuz.Z;
                    double dZDiffAus1_2_Base = m_clAusleger1.m_clPosition1.Z - m_clAktBasePnt_Drehkreuz.Z;
                    double dZDiffGPS_2Aus1 = m_clAktGPS_Position.Z - m_clAusleger1.m_clPosition1.Z;
                    string csZDiffs = string.Format("**** Delta: GPS-Base = {0:F4}, Ausleger Pos1-Base = {1:F4}, GPS-Ausleger Pos1 = {2:F4}", dZDiffGPS2Base, dZDiffAus1_2_Base, dZDiffGPS_2Aus1);
                    obmeno.Util.Logger.writeToLogFile(csZDiffs);
                }
            }
            catch
            { }

            // In Auto mode, DrawRubberband takes both bucket tips and writes the chosen side into
            // m_eEquipmentAutoReference, which the bucket then uses. Otherwise the line runs from
            // the current reference point. This part runs even after an exception above.
            if (m_eEquipmentReference == eEquipmentReference.Auto)
            {
                DrawRubberband(m_clLoeffel.LoeffelSpitzeLinks, m_clLoeffel.LoeffelSpitzeRechts, ref m_eEquipmentAutoReference); //Gummiband
                m_clLoeffel.ReferencePointPosition = m_eEquipmentAutoReference;
            }
            else
                DrawRubberband(m_clLoeffel.ActualReferencePoint); //Gummiband
        }

        /// <summary>
        /// Predicts the antenna position for a given heading and tilt readings. The antenna offset
        /// is mapped onto the plane, rotated about Z by dRotation and added to the current base
        /// point. For an offset that stays (1, 0, 2) on the plane, 90 degrees gives (0, 1, 2) plus
        /// the base. Calculate_OberwagenEbene overwrites the stored tilts and plane while doing so.
        /// </summary>
        public aldenor.GEO.Point3D GpsPosition_Simulation(double dRotation, double dWklOberwagenLgsensor, double dWklOberwagenQuersensor)
        {
            aldenor.GEO.Point3D clResult = new aldenor.GEO.Point3D(m_clDistBasePnt2GPS);
            double dAngleZ = aldenorGeo.Angle2Rad(dRotation, m_eUnitAngles);
            double dSinZ = System.Math.Sin(dAngleZ);
            double dCosZ = System.Math.Cos(dAngleZ);

            aldenor.Matrix.CL_aldenorMatrix clZRotationMatrix = new aldenor.Matrix.CL_aldenorMatrix(3, 3);
            clZRotationMatrix.Clear();
            clZRotationMatrix[0, 0] = dCosZ; clZRotationMatrix[0, 1] = -dSinZ;
            clZRotationMatrix[1, 0] = dSinZ; clZRotationMatrix[1, 1] = dCosZ;
            clZRotationMatrix[2, 2] = 1.0;

            Calculate_OberwagenEbene(dWklOberwagenLgsensor, dWklOberwagenQuersensor);
            clResult.Set(m_clOberwagenEbene.GetPoint(clResult));
            clResult = clZRotationMatrix.Multiply(clResult);
            clResult.Add(m_clAktBasePnt_Drehkreuz);

            return clResult;
        }

        public override eEquipmentReference IncrementEquipmentReferencePoint()
        {
            // The base class advances m_eEquipmentReference, and the bucket then receives the new
            // value so its reference point follows.
            base.IncrementEquipmentReferencePoint();
            if (m_clLoeffel != null)
                m_clLoeffel.ReferencePointPosition = m_eEquipmentReference;
            return m_eEquipmentReference;
        }


        /// <summary>
        /// Must run before drawing, because it sets the document used by the inserts and markers
        /// and the block files. A null bucket path makes Path.Combine throw an
        /// ArgumentNullException, since Path.GetDirectoryName returns null for it.
        /// </summary>
        public void Initialize_VD(VectorDraw.Professional.vdObjects.vdDocument vdDoc, string csBlockOberwagen, string csBlockOberwagenSolo, string csBlockRaupe, string csBlockKabine, string csBlockAusleger1, string csBlockAusleger2, string csBlockAusleger3, string csBlockStiel, string csBlockLoeffel, int nPickSize)
        {
            m_vdDocument = vdDoc;
            m_liSelectedFigures.m_vdDocument = vdDoc;

            m_csBlockOberwagen = csBlockOberwagen;
            m_csBlockOberwagenSolo = csBlockOberwagenSolo;
            m_csBlockRaupeSolo = csBlockRaupe;
            m_csBlockKabineSolo = csBlockKabine;
            m_csBlockAusleger1 = csBlockAusleger1;
            m_csBlockAusleger2 = csBlockAusleger2;
            m_csBlockAusleger3 = csBlockAusleger3;
            m_csBlockStiel = csBlockStiel;
            m_csBlockLoeffel = csBlockLoeffel;
            // Erwartungswert für m_csBlockLoeffelWechsler und m_csBlockLoeffelRect:
            // Die Dateinamen enden mit _Wechsler und _Rect. 
            m_csBlockLoeffelWechsler = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(m_csBlockLoeffel), System.IO.Path.GetFileNameWithoutExtension(m_csBlockLoeffel) + "_Wechsler" + System.IO.Path.GetExtension(m_csBlockLoeffel));
            // Example: blocks/bucket.vdml gives blocks/bucket_Wechsler.vdml and
            // blocks/bucket_Rect.vdml.
            m_csBlockLoeffelRect = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(m_csBlockLoeffel), System.IO.Path.GetFileNameWithoutExtension(m_csBlockLoeffel) + "_Rect" + System.IO.Path.GetExtension(m_csBlockLoeffel));
            // Both tiltrotator blocks use the changer path. Each of the four derived paths falls
            // back to the plain bucket file when File.Exists reports it missing, so a missing
            // changer file also turns both tiltrotator paths into the bucket file.
            m_csBlockTiltRotator1 = m_csBlockLoeffelWechsler;
            m_csBlockTiltRotator2 = m_csBlockLoeffelWechsler;

            if (!System.IO.File.Exists(m_csBlockLoeffelRect))
                m_csBlockLoeffelRect = m_csBlockLoeffel;

            if (!System.IO.File.Exists(m_csBlockLoeffelWechsler))
                m_csBlockLoeffelWechsler = m_csBlockLoeffel;

            if (!System.IO.File.Exists(m_csBlockTiltRotator1))
                m_csBlockTiltRotator1 = m_csBlockLoeffel;

            if (!System.IO.File.Exists(m_csBlockTiltRotator2))
                m_csBlockTiltRotator2 = m_csBlockLoeffel;

            // Applies the pick size to the new document right away; the PickSize property reads
            // and writes the same setting later.
            m_vdDocument.GlobalRenderProperties.PickSize = nPickSize;
        }

        #region private methods
        /// <summary>
        /// Oberwagen als Blockreferenz einfügen
        /// </summary>
        private void Insert_Oberwagen()
        {
            // Inserts the track and upper-carriage blocks at the base point into one collection,
            // so the Draw methods can tilt and turn them together. Each insert has its own try, so
            // a missing block file loses only that part and is logged.
            if (m_vdEnts_Oberwagen1 == null) m_vdEnts_Oberwagen1 = new VectorDraw.Professional.vdCollections.vdEntities();

            try
            {
                m_vdHDL_RaupeSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockRaupeSolo, m_clAktBasePnt_Drehkreuz, 1.0, Width, m_dBasePntHoehe, 0.0, m_csLayerExcavator, null);
                // FindFromHandle resolves the new insert for styling. A null result throws inside
                // the try and ends up in the log.
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Oberwagen = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_RaupeSolo1, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Oberwagen.PenColor.FromSystemColor(System.Drawing.Color.Black);
                // Black pen with constant alpha blending at m_nTransparency cast to byte. In the
                // default unchecked context, values above 255 wrap, so 300 becomes 44.
                vdIns_Oberwagen.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Oberwagen.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                m_vdEnts_Oberwagen1.AddItem(vdIns_Oberwagen);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Raupe");
            }

            try
            {
                m_vdHDL_OberwagenSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockOberwagenSolo, m_clAktBasePnt_Drehkreuz, 1.0, Width, 1.0, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Oberwagen = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_OberwagenSolo1, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Oberwagen.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Oberwagen.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Oberwagen.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                m_vdEnts_Oberwagen1.AddItem(vdIns_Oberwagen);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Oberwagen");
            }
        }

        /// <summary>
        /// Works like Insert_Oberwagen but adds the cabin as a third block and uses the shorter
        /// BlockInsert_HDL overload. Update and Invalidate refresh each insert before it joins the
        /// collection.
        /// </summary>
        private void Insert_Oberwagen_2()
        {
            if (m_vdEnts_Oberwagen1 == null) m_vdEnts_Oberwagen1 = new VectorDraw.Professional.vdCollections.vdEntities();

            try
            {
                m_vdHDL_RaupeSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockRaupeSolo, m_clAktBasePnt_Drehkreuz, Width, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Oberwagen = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_RaupeSolo1, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Oberwagen.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Oberwagen.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Oberwagen.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                vdIns_Oberwagen.Update();
                vdIns_Oberwagen.Invalidate();
                m_vdEnts_Oberwagen1.AddItem(vdIns_Oberwagen);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Raupe");
            }

            try
            {
                m_vdHDL_KabineSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockKabineSolo, m_clAktBasePnt_Drehkreuz, Width, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Oberwagen = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_KabineSolo1, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Oberwagen.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Oberwagen.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Oberwagen.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                vdIns_Oberwagen.Update();
                vdIns_Oberwagen.Invalidate();
                m_vdEnts_Oberwagen1.AddItem(vdIns_Oberwagen);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Kabine");
            }

            try
            {
                m_vdHDL_OberwagenSolo1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockOberwagenSolo, m_clAktBasePnt_Drehkreuz, Width, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Oberwagen = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_OberwagenSolo1, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Oberwagen.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Oberwagen.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Oberwagen.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                vdIns_Oberwagen.Update();
                vdIns_Oberwagen.Invalidate();
                m_vdEnts_Oberwagen1.AddItem(vdIns_Oberwagen);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Oberwagen");
            }
        }

        private void Update_Oberwagen()
        {
            // The collection is erased and emptied and the handles are dropped before reinserting.
            // Each Draw therefore starts from fresh, unrotated inserts to which the tilt and
            // heading rotations are applied once.
            if (m_vdEnts_Oberwagen1 != null)
            {
                m_vdEnts_Oberwagen1.EraseAll();
                m_vdEnts_Oberwagen1.RemoveAll();
                m_vdHDL_RaupeSolo1 = null;
                m_vdHDL_KabineSolo1 = null;
                m_vdHDL_OberwagenSolo1 = null;
            }

            // Carriage blocks are left out in the lengthwise view and when DrawOberwagen is off;
            // the collection then stays empty.
            if (DrawOberwagen && (m_eAktView != eView.Lengthwise))
                Insert_Oberwagen();
        }

        /// <summary>
        /// 1. Ausleger einfügen skaliert
        /// </summary>
        private void Insert_Ausleger()
        {
            try
            {
                // Inserted at the boom's first point, with its length passed twice and 0.4 between
                // them. The collection is created only after the first successful insert, so it
                // stays null until then.
                m_vdHDL_Ausleger1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockAusleger1, m_clAusleger1.m_clPosition1, m_clAusleger1.m_clDimensions.m_dLength, 0.4, m_clAusleger1.m_clDimensions.m_dLength, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Ausleger1 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Ausleger1, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Ausleger1.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Ausleger1.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Ausleger1.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                vdIns_Ausleger1.Update();
                vdIns_Ausleger1.Invalidate();

                if (m_vdEnts_Ausleger1 == null) m_vdEnts_Ausleger1 = new VectorDraw.Professional.vdCollections.vdEntities();
                m_vdEnts_Ausleger1.AddItem(vdIns_Ausleger1);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Ausleger 1");
            }
        }

        private void Insert_Ausleger2()
        {
            try
            {
                // Booms 2 and 3 use the shorter insert overload with only the boom length.
                m_vdHDL_Ausleger2 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockAusleger2, m_clAusleger2.m_clPosition1, m_clAusleger2.m_clDimensions.m_dLength, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Ausleger2 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Ausleger2, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Ausleger2.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Ausleger2.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Ausleger2.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                vdIns_Ausleger2.Update();
                vdIns_Ausleger2.Invalidate();

                if (m_vdEnts_Ausleger2 == null) m_vdEnts_Ausleger2 = new VectorDraw.Professional.vdCollections.vdEntities();
                m_vdEnts_Ausleger2.AddItem(vdIns_Ausleger2);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Ausleger 2");
            }
        }

        private void Insert_Ausleger3()
        {
            try
            {
                m_vdHDL_Ausleger3 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockAusleger3, m_clAusleger3.m_clPosition1, m_clAusleger3.m_clDimensions.m_dLength, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Ausleger3 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Ausleger3, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Ausleger3.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Ausleger3.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Ausleger3.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                vdIns_Ausleger3.Update();
                vdIns_Ausleger3.Invalidate();

                if (m_vdEnts_Ausleger3 == null) m_vdEnts_Ausleger3 = new VectorDraw.Professional.vdCollections.vdEntities();
                m_vdEnts_Ausleger3.AddItem(vdIns_Ausleger3);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Ausleger 3");
            }
        }

        private void Update_Ausleger()
        {
            // Update_Ausleger, Update_Ausleger2, Update_Ausleger3 and Update_Stiel follow the same
            // erase, drop-handle and reinsert pattern, and skip reinsertion in the lengthwise
            // view.
            if (m_vdEnts_Ausleger1 != null)
            {
                m_vdEnts_Ausleger1.EraseAll();
                m_vdEnts_Ausleger1.RemoveAll();
                m_vdHDL_Ausleger1 = null;
            }
            if (m_eAktView != eView.Lengthwise)
                Insert_Ausleger();
        }

        private void Update_Ausleger2()
        {
            if (m_vdEnts_Ausleger2 != null)
            {
                m_vdEnts_Ausleger2.EraseAll();
                m_vdEnts_Ausleger2.RemoveAll();
                m_vdHDL_Ausleger2 = null;
            }
            if (m_eAktView != eView.Lengthwise)
                Insert_Ausleger2();
        }

        private void Update_Ausleger3()
        {
            if (m_vdEnts_Ausleger3 != null)
            {
                m_vdEnts_Ausleger3.EraseAll();
                m_vdEnts_Ausleger3.RemoveAll();
                m_vdHDL_Ausleger3 = null;
            }
            if (m_eAktView != eView.Lengthwise)
                Insert_Ausleger3();
        }

        /// <summary>
        /// Stiel einfügen
        /// </summary>
        private void Insert_Stiel()
        {
            // Picks the end of the last boom, or Stiel.Position1 when there are no booms. This is
            // the same attachment point that DataChanged gives the stick.
            aldenor.GEO.Point3D clInsertPoint = Stiel.Position1;
            if (m_nCountAusleger > 0)
            {
                clInsertPoint = m_clAusleger1.m_clPosition2;
                if (m_nCountAusleger >= 2)
                {
                    if (m_nCountAusleger >= 3)
                        clInsertPoint = m_clAusleger3.m_clPosition2;
                    else
                        clInsertPoint = m_clAusleger2.m_clPosition2;
                }
            }
            try
            {
                m_vdHDL_Stiel = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockStiel, clInsertPoint, m_clStiel.m_clDimensions.m_dLength, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Stiel = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Stiel, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Stiel.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Stiel.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Stiel.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                vdIns_Stiel.Update();
                vdIns_Stiel.Invalidate();

                if (m_vdEnts_Stiel == null) m_vdEnts_Stiel = new VectorDraw.Professional.vdCollections.vdEntities();
                m_vdEnts_Stiel.AddItem(vdIns_Stiel);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Stiel");
            }
        }

        private void Update_Stiel()
        {
            if (m_vdEnts_Stiel != null)
            {
                m_vdEnts_Stiel.EraseAll();
                m_vdEnts_Stiel.RemoveAll();
                m_vdHDL_Stiel = null;
            }
            if (m_eAktView != eView.Lengthwise)
                Insert_Stiel();
        }

        /// <summary>
        /// Löffel V1 einfügen
        /// In der Längsansicht wird der rechteckige Löffelblock verwendet.
        /// </summary>
        private void Insert_Loeffel_V1()
        {
            string csBlockName = m_csBlockLoeffel;
            // The lengthwise view swaps in the rectangular bucket block, which Initialize_VD set
            // to the plain bucket file when no _Rect file exists.
            if (m_eAktView == eView.Lengthwise)
                csBlockName = m_csBlockLoeffelRect;

            double dLength = m_clLoeffel.m_clDimensions.Length_GJ;
            // A tilting bucket gets an extra changer block at m_clPosition1 in m_vdEnts_Loeffel0.
            // The bucket itself is then inserted at m_clPosition2a with length G2J instead of GJ.
            if (m_clLoeffel.Dimensions.IsTilting)
            {
                double dZ = 0.3;
                try
                {
                    m_vdHDL_Loeffel0 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockLoeffelWechsler, m_clLoeffel.m_clPosition1, dZ, dZ, -m_clLoeffel.m_clDimensions.m_dDist_GG2, 0.0, m_csLayerExcavator, null);
                    VectorDraw.Professional.vdFigures.vdInsert vdIns_Loeffel0 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Loeffel0, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                    vdIns_Loeffel0.PenColor.FromSystemColor(System.Drawing.Color.Black);
                    vdIns_Loeffel0.PenColor.AlphaBlending = (byte)m_nTransparency;
                    vdIns_Loeffel0.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                    vdIns_Loeffel0.Update();
                    vdIns_Loeffel0.Invalidate();
                    if (m_vdEnts_Loeffel0 == null) m_vdEnts_Loeffel0 = new VectorDraw.Professional.vdCollections.vdEntities();
                    m_vdEnts_Loeffel0.AddItem(vdIns_Loeffel0);
                }
                catch
                {
                    obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Löffel 0");
                }
                dLength = m_clLoeffel.m_clDimensions.m_dLength_G2J;
            }

            try
            {
                // The insert point and length follow the tilting choice above; the width comes
                // from the bucket dimensions.
                m_vdHDL_Loeffel1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, csBlockName, m_clLoeffel.Dimensions.IsTilting ? m_clLoeffel.m_clPosition2a : m_clLoeffel.m_clPosition1, dLength, m_clLoeffel.m_clDimensions.m_dBreite, dLength, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Loeffel1 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Loeffel1, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Loeffel1.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Loeffel1.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Loeffel1.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                vdIns_Loeffel1.Update();
                vdIns_Loeffel1.Invalidate();
                if (m_vdEnts_Loeffel1 == null) m_vdEnts_Loeffel1 = new VectorDraw.Professional.vdCollections.vdEntities();
                m_vdEnts_Loeffel1.AddItem(vdIns_Loeffel1);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Löffel");
            }
        }

        /// <summary>
        /// Löffel V2 einfügen
        /// mit optionalem Schnellwechsler und Tiltrotator.
        /// In der Längsansicht wird der rechteckige Löffelblock verwendet.
        /// </summary>
        private void Insert_Loeffel_V2()
        {
            // Version 2 bucket: optional quick hitch, optional two-part tiltrotator, optional
            // tilting changer, then the bucket itself. The parts insert at the unrotated _0 points
            // computed at the end of DataChanged, and Draw_V2 rotates them into place.
            string csBlockName = m_csBlockLoeffel;
            if (m_eAktView == eView.Lengthwise)
                csBlockName = m_csBlockLoeffelRect;

            double dLength = m_clLoeffel.m_clDimensions.Length_GJ;


            /** Wechsler einfügen */
            if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
            {
                try
                {
                    // The quick hitch goes at G_0 shifted by its drawing offset. The result is
                    // also saved as m_clInsertPoint for later rotations.
                    aldenor.GEO.Point3D clPoint_G = new aldenor.GEO.Point3D(m_clLoeffel.m_clQuickHitch.m_clPoint_G_0);
                    clPoint_G.Add(m_clLoeffel.m_clDimensions.m_clQuickHitchDimensions.DrawingOffset_G);
                    m_clLoeffel.m_clQuickHitch.m_clInsertPoint.Set(clPoint_G);
                    m_vdHDL_QuickHitch = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockLoeffelWechsler, clPoint_G, m_clLoeffel.m_clDimensions.m_clQuickHitchDimensions.m_dLength, m_clLoeffel.m_clDimensions.m_clQuickHitchDimensions.m_dWidth, m_clLoeffel.m_clDimensions.m_clQuickHitchDimensions.m_clOffset_G_GS.Z, 0.0, m_csLayerExcavator, null);
                    VectorDraw.Professional.vdFigures.vdInsert vdIns_Loeffel0 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_QuickHitch, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                    vdIns_Loeffel0.PenColor.FromSystemColor(System.Drawing.Color.Black);
                    vdIns_Loeffel0.PenColor.AlphaBlending = (byte)m_nTransparency;
                    vdIns_Loeffel0.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                    vdIns_Loeffel0.Update();
                    vdIns_Loeffel0.Invalidate();
                    if (m_vdEnts_QuickHitch == null) m_vdEnts_QuickHitch = new VectorDraw.Professional.vdCollections.vdEntities();
                    m_vdEnts_QuickHitch.AddItem(vdIns_Loeffel0);
                }
                catch
                {
                    obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Schnellwechsler");
                }
            }

            if (m_clLoeffel.Dimensions.m_bWithTiltrotator)
            {
                try
                {
                    // Both tiltrotator parts start at GRP_0 plus the drawing offset. The first
                    // gets minus the GS-to-GRP Z offset as its third value; the second gets the
                    // GS-to-GTR Z minus the GS-to-GRP Z. With Z offsets of -0.2 and -0.5 these are
                    // 0.2 and -0.3.
                    m_clLoeffel.m_clTiltRotator.m_clInsertPoint_TiltRotator1.Set(m_clLoeffel.m_clTiltRotator.m_clPoint_GRP_0);
                    m_clLoeffel.m_clTiltRotator.m_clInsertPoint_TiltRotator1.Add(m_clLoeffel.m_clDimensions.m_clTiltRotatorDimensions.m_clDrawingOffset_GS);
                    m_vdHDL_TiltRotator1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockTiltRotator1, m_clLoeffel.m_clTiltRotator.m_clInsertPoint_TiltRotator1, m_clLoeffel.m_clDimensions.m_clTiltRotatorDimensions.m_dLength, m_clLoeffel.m_clDimensions.m_clTiltRotatorDimensions.m_dWidth, -m_clLoeffel.m_clDimensions.m_clTiltRotatorDimensions.m_clOffset_GS_GRP.Z, 0.0, m_csLayerExcavator, null);
                    VectorDraw.Professional.vdFigures.vdInsert vdIns_Loeffel0 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_TiltRotator1, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                    vdIns_Loeffel0.PenColor.FromSystemColor(System.Drawing.Color.Black);
                    vdIns_Loeffel0.PenColor.AlphaBlending = (byte)m_nTransparency;
                    vdIns_Loeffel0.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                    vdIns_Loeffel0.Update();
                    vdIns_Loeffel0.Invalidate();
                    if (m_vdEnts_TiltRotator1 == null) m_vdEnts_TiltRotator1 = new VectorDraw.Professional.vdCollections.vdEntities();
                    m_vdEnts_TiltRotator1.AddItem(vdIns_Loeffel0);
                }
                catch
                {
                    obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Tiltrotator 1");
                }
                try
                {
                    m_clLoeffel.m_clTiltRotator.m_clInsertPoint_TiltRotator2.Set(m_clLoeffel.m_clTiltRotator.m_clPoint_GRP_0);
                    m_clLoeffel.m_clTiltRotator.m_clInsertPoint_TiltRotator2.Add(m_clLoeffel.m_clDimensions.m_clTiltRotatorDimensions.m_clDrawingOffset_GS);
                    m_vdHDL_TiltRotator2 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockTiltRotator2, m_clLoeffel.m_clTiltRotator.m_clInsertPoint_TiltRotator2, m_clLoeffel.m_clDimensions.m_clTiltRotatorDimensions.m_dLength, m_clLoeffel.m_clDimensions.m_clTiltRotatorDimensions.m_dWidth, m_clLoeffel.m_clDimensions.m_clTiltRotatorDimensions.m_clOffset_GS_GTR.Z - m_clLoeffel.m_clDimensions.m_clTiltRotatorDimensions.m_clOffset_GS_GRP.Z, 0.0, m_csLayerExcavator, null);
                    VectorDraw.Professional.vdFigures.vdInsert vdIns_Loeffel0 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_TiltRotator2, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                    vdIns_Loeffel0.PenColor.FromSystemColor(System.Drawing.Color.Black);
                    vdIns_Loeffel0.PenColor.AlphaBlending = (byte)m_nTransparency;
                    vdIns_Loeffel0.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                    vdIns_Loeffel0.Update();
                    vdIns_Loeffel0.Invalidate();
                    if (m_vdEnts_TiltRotator2 == null) m_vdEnts_TiltRotator2 = new VectorDraw.Professional.vdCollections.vdEntities();
                    m_vdEnts_TiltRotator2.AddItem(vdIns_Loeffel0);

                    /**
                     * Wenn der Löffel in der Drehachse geneigt werden kann.
                     */
                    if (m_clLoeffel.Dimensions.IsTilting)
                    {
                        // Within the tiltrotator branch, a tilting bucket also gets the changer
                        // block at m_clPosition1_0 and switches to the G2J length. This sits
                        // inside the second tiltrotator try, so it is skipped if that insert
                        // throws.
                        double dZ1 = 0.3;
                        try
                        {
                            m_vdHDL_Loeffel0 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockLoeffelWechsler, m_clLoeffel.m_clPosition1_0, dZ1, dZ1, -m_clLoeffel.m_clDimensions.m_dDist_GG2, 0.0, m_csLayerExcavator, null);
                            VectorDraw.Professional.vdFigures.vdInsert vdIns_Loeffel1 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Loeffel0, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                            vdIns_Loeffel1.PenColor.FromSystemColor(System.Drawing.Color.Black);
                            vdIns_Loeffel1.PenColor.AlphaBlending = (byte)m_nTransparency;
                            vdIns_Loeffel1.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                            vdIns_Loeffel1.Update();
                            vdIns_Loeffel1.Invalidate();
                            if (m_vdEnts_Loeffel0 == null) m_vdEnts_Loeffel0 = new VectorDraw.Professional.vdCollections.vdEntities();
                            m_vdEnts_Loeffel0.AddItem(vdIns_Loeffel1);
                        }
                        catch
                        {
                            obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Löffel 0");
                        }
                        dLength = m_clLoeffel.m_clDimensions.m_dLength_G2J;
                    }
                }
                catch
                {
                    obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Tiltrotator 2");
                }
            }
            else
            {
                /**
                 * Wenn der Löffel in der Drehachse geneigt werden kann.
                 */
                if (m_clLoeffel.Dimensions.IsTilting)
                {
                    // Without a tiltrotator, a tilting bucket gets the same changer block and
                    // length switch.
                    double dZ1 = 0.3;
                    try
                    {
                        m_vdHDL_Loeffel0 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockLoeffelWechsler, m_clLoeffel.m_clPosition1_0, dZ1, dZ1, -m_clLoeffel.m_clDimensions.m_dDist_GG2, 0.0, m_csLayerExcavator, null);
                        VectorDraw.Professional.vdFigures.vdInsert vdIns_Loeffel1 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Loeffel0, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                        vdIns_Loeffel1.PenColor.FromSystemColor(System.Drawing.Color.Black);
                        vdIns_Loeffel1.PenColor.AlphaBlending = (byte)m_nTransparency;
                        vdIns_Loeffel1.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                        vdIns_Loeffel1.Update();
                        vdIns_Loeffel1.Invalidate();
                        if (m_vdEnts_Loeffel0 == null) m_vdEnts_Loeffel0 = new VectorDraw.Professional.vdCollections.vdEntities();
                        m_vdEnts_Loeffel0.AddItem(vdIns_Loeffel1);
                    }
                    catch
                    {
                        obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Löffel 0");
                    }
                    dLength = m_clLoeffel.m_clDimensions.m_dLength_G2J;
                }
            }

            /**
             * Grundlage
             */

            try
            {
                // The bucket insert point is m_clPosition2a_0 when tilting, else m_clPosition1_0.
                // With a tiltrotator and tilting, it is the current m_clPosition1 lowered by
                // Distance_GG2 instead, e.g. Z 102.00 with 0.25 gives 101.75. The quick-hitch
                // insert point is set to match.
                m_clLoeffel.m_clQuickHitch.m_clInsertPoint.Set(m_clLoeffel.Dimensions.IsTilting ? m_clLoeffel.m_clPosition2a_0 : m_clLoeffel.m_clPosition1_0);
                aldenor.GEO.Point3D clPoint_G = new aldenor.GEO.Point3D(m_clLoeffel.Dimensions.IsTilting ? m_clLoeffel.m_clPosition2a_0 : m_clLoeffel.m_clPosition1_0);
                if (m_clLoeffel.Dimensions.m_bWithTiltrotator && m_clLoeffel.Dimensions.IsTilting)
                {
                    clPoint_G.Set(m_clLoeffel.m_clPosition1);
                    clPoint_G.Z -= m_clLoeffel.m_clDimensions.Distance_GG2;
                    m_clLoeffel.m_clQuickHitch.m_clInsertPoint.Set(m_clLoeffel.m_clPosition1);
                    m_clLoeffel.m_clQuickHitch.m_clInsertPoint.Z -= m_clLoeffel.m_clDimensions.Distance_GG2;
                }
                m_vdHDL_Loeffel1 = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, csBlockName, clPoint_G, dLength, m_clLoeffel.m_clDimensions.m_dBreite, dLength, 0.0, m_csLayerExcavator, null);
                VectorDraw.Professional.vdFigures.vdInsert vdIns_Loeffel1 = (VectorDraw.Professional.vdFigures.vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Loeffel1, typeof(VectorDraw.Professional.vdFigures.vdInsert));
                vdIns_Loeffel1.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdIns_Loeffel1.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdIns_Loeffel1.TransparencyMethod = VectorDraw.Professional.vdFigures.vdInsert.TransparencyMethodEnum.ConstantAlphaBlending;
                vdIns_Loeffel1.Update();
                vdIns_Loeffel1.Invalidate();
                if (m_vdEnts_Loeffel1 == null) m_vdEnts_Loeffel1 = new VectorDraw.Professional.vdCollections.vdEntities();
                m_vdEnts_Loeffel1.AddItem(vdIns_Loeffel1);
            }
            catch
            {
                obmeno.Util.Logger.writeToLogFile("Exception caught: Insert_Oberwagen Löffel");
            }
        }

        private void Update_Loeffel_V1()
        {
            // The changer collection is cleared only inside the bucket-collection branch, and only
            // when the bucket is tilting or the collection still holds entities. The bucket is
            // then reinserted with no view check, unlike the other parts.
            if (m_vdEnts_Loeffel1 != null)
            {
                m_vdEnts_Loeffel1.EraseAll();
                m_vdEnts_Loeffel1.RemoveAll();
                m_vdHDL_Loeffel1 = null;

                if ((m_vdEnts_Loeffel0 != null) && (m_clLoeffel.Dimensions.IsTilting || (m_vdEnts_Loeffel0.Count > 0)))
                {
                    m_vdEnts_Loeffel0.EraseAll();
                    m_vdEnts_Loeffel0.RemoveAll();
                    m_vdHDL_Loeffel0 = null;
                }
            }
            Insert_Loeffel_V1();
        }

        /// <summary>
        /// Löffel V2 löschen
        /// gelöscht wird immer:Schnellwechsler, Tiltrotator 1 und Tiltrotator2
        /// </summary>
        private void Delete_Loeffel_V2()
        {
            // Clears the quick hitch and both tiltrotator collections whatever the current
            // options, so switching a part off removes its old drawing. The bucket and, when
            // needed, the changer block are cleared afterwards.
            if (m_vdEnts_QuickHitch != null)
            {
                m_vdEnts_QuickHitch.EraseAll();
                m_vdEnts_QuickHitch.Update(true);
                m_vdEnts_QuickHitch.UpdateBounds();
                m_vdEnts_QuickHitch.RemoveAll();
                m_vdHDL_QuickHitch = null;
            }
            if (m_vdEnts_TiltRotator1 != null)
            {
                m_vdEnts_TiltRotator1.Update(true);
                m_vdEnts_TiltRotator1.EraseAll();
                m_vdEnts_TiltRotator1.RemoveAll();
                m_vdHDL_TiltRotator1 = null;
            }
            if (m_vdEnts_TiltRotator2 != null)
            {
                m_vdEnts_TiltRotator2.Update(true);
                m_vdEnts_TiltRotator2.EraseAll();
                m_vdEnts_TiltRotator2.RemoveAll();
                m_vdHDL_TiltRotator2 = null;
            }
            if (m_vdEnts_Loeffel1 != null)
            {
                m_vdEnts_Loeffel1.Update(true);
                m_vdEnts_Loeffel1.EraseAll();
                m_vdEnts_Loeffel1.RemoveAll();
                m_vdHDL_Loeffel1 = null;
                // The changer collection is cleared when it holds entities, or for a tilting
                // bucket without a tiltrotator.
                if ((m_vdEnts_Loeffel0 != null) && ((!m_clLoeffel.Dimensions.m_bWithTiltrotator && m_clLoeffel.Dimensions.IsTilting) || (m_vdEnts_Loeffel0.Count > 0)))
                {
                    m_vdEnts_Loeffel0.Update(true);
                    m_vdEnts_Loeffel0.EraseAll();
                    m_vdEnts_Loeffel0.RemoveAll();
                    m_vdHDL_Loeffel0 = null;
                }
            }
        }

        private void Update_Loeffel_V2()
        {
            // A full delete then reinsert, since which accessory blocks exist depends on the
            // current options.
            Delete_Loeffel_V2();
            Insert_Loeffel_V2();
        }

        /// <summary>
        /// Löffel updaten, bezogen auf die verwendete Versionsnummer
        /// </summary>
        private void Update_Loeffel()
        {
            // Versions other than 1 and 2 reinsert no bucket; Draw likewise draws parts only for
            // these two versions.
            switch (m_clLoeffel.Dimensions.m_nVersion)
            {
                case 1:
                    Update_Loeffel_V1();
                    break;
                case 2:
                    Update_Loeffel_V2();
                    break;
                default: break;
            }
        }

        public void DeleteBucketInDrawing()
        {
            // Uses the version 2 delete, which also clears the bucket and changer collections that
            // version 1 fills.
            Delete_Loeffel_V2();
        }

        public override void DrawEquipmentReferencePoint()
        {
            // Nothing is drawn while the marker is switched off or while any coordinate of the
            // reference point is NaN.
            if (!m_bShowEquipmentReferencePoint) return;

            try
            {
                Point3D clRefPoint = m_clLoeffel.ActualReferencePoint;
                if (double.IsNaN(clRefPoint.X) || double.IsNaN(clRefPoint.Y) || double.IsNaN(clRefPoint.Z)) return;

                // The first call creates a sphere; later calls move it by the change since the
                // last position using a translation matrix. Moving from (10, 5, 2) to (10.5, 5,
                // 1.8) gives an offset of (0.5, 0, -0.2). m_clLastBucketRefPoint is updated with
                // each move so the next difference is correct. Errors are swallowed.
                if (m_vdHDL_EquipmentRefPoint == null)
                {
                    m_clLastBucketRefPoint = new Point3D(m_clLoeffel.ActualReferencePoint);
                    m_vdHDL_EquipmentRefPoint = CL_aldenorVDRAW.CreateSphere(m_vdDocument, clRefPoint, m_dRadiusEquipmentRefPoint, m_csLayerBucket, System.Drawing.Color.Red, null);
                }
                else
                {
                    VectorDraw.Geometry.gPoint vector = new VectorDraw.Geometry.gPoint(clRefPoint.X - m_clLastBucketRefPoint.X, clRefPoint.Y - m_clLastBucketRefPoint.Y, clRefPoint.Z - m_clLastBucketRefPoint.Z);
                    m_clLastBucketRefPoint.Set(m_clLoeffel.ActualReferencePoint);
                    VectorDraw.Geometry.Matrix matrix = new VectorDraw.Geometry.Matrix();
                    matrix.IdentityMatrix();
                    matrix.Offset = vector;
                    // The polyface is found by handle and transformed in place; Update and
                    // Invalidate refresh its display.
                    VectorDraw.Professional.vdFigures.vdPolyface vdPF = (VectorDraw.Professional.vdFigures.vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_EquipmentRefPoint, typeof(VectorDraw.Professional.vdFigures.vdPolyface));
                    vdPF.Transformby(matrix);
                    vdPF.Update();
                    vdPF.Invalidate();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Circle marker of radius 0.5 on the excavator layer. It stores its handle in the same
        /// field as the sphere marker, and later calls only move the centre.
        /// </summary>
        public void DrawBucketReferencePoint_Circle()
        {
            VectorDraw.Professional.vdFigures.vdCircle clCircle;
            Point3D clPoint = m_clLoeffel.ActualReferencePoint;
            VectorDraw.Geometry.gPoint gp = new VectorDraw.Geometry.gPoint(clPoint.X, clPoint.Y, clPoint.Z);
            VectorDraw.Professional.vdPrimaries.vdLayer vdL = CL_aldenorVDRAW.GetOrCreateLayer(m_vdDocument, m_csLayerExcavator);

            if (m_vdHDL_EquipmentRefPoint == null)
            {
                clCircle = new VectorDraw.Professional.vdFigures.vdCircle();
                clCircle.SetUnRegisterDocument(m_vdDocument);
                clCircle.setDocumentDefaults();
                clCircle.Layer = vdL;
                clCircle.Center = new VectorDraw.Geometry.gPoint(gp);
                clCircle.Radius = 0.5;
                clCircle.ExtrusionVector = new VectorDraw.Geometry.Vector(0.4826, 0.4735, 0.7368);
                clCircle.PenColor.FromSystemColor(System.Drawing.Color.Red);
                m_vdDocument.Model.Entities.AddItem(clCircle);
                m_vdHDL_EquipmentRefPoint = clCircle.Handle;
            }
            else
            {
                clCircle = (VectorDraw.Professional.vdFigures.vdCircle)m_vdDocument.FindFromHandle(m_vdHDL_EquipmentRefPoint, typeof(VectorDraw.Professional.vdFigures.vdCircle));
                clCircle.Center.SetValue(gp.x, gp.y, gp.z);
                clCircle.Update();
                clCircle.Invalidate();
            }
        }

        public void DrawBasePointPosition()
        {
            // Marker sphere 5 units above the base point, moved by differences like the bucket
            // marker. The GPS, boom, quick-hitch and tiltrotator markers follow only when
            // m_bDrawGpsPointPosition is set.
            Point3D refPoint = new Point3D(AktBasisPkt_Drehkreuz.X, AktBasisPkt_Drehkreuz.Y, AktBasisPkt_Drehkreuz.Z + 5.0);

            if (m_vdHDL_BasePointPosition == null)
            {
                m_clLastBasePointPosition = new Point3D(refPoint.X, refPoint.Y, refPoint.Z);
                m_vdHDL_BasePointPosition = CL_aldenorVDRAW.CreateSphere(m_vdDocument, m_clLastBasePointPosition, m_dRadiusEquipmentRefPoint, m_csLayerExcavator, System.Drawing.Color.Red, null);
            }
            else
            {
                VectorDraw.Geometry.gPoint vector = new VectorDraw.Geometry.gPoint(refPoint.X - m_clLastBasePointPosition.X, refPoint.Y - m_clLastBasePointPosition.Y, refPoint.Z - m_clLastBasePointPosition.Z);
                m_clLastBasePointPosition.Set(refPoint);
                VectorDraw.Geometry.Matrix matrix = new VectorDraw.Geometry.Matrix();
                matrix.IdentityMatrix();
                matrix.Offset = vector;
                VectorDraw.Professional.vdFigures.vdPolyface vdPF = (VectorDraw.Professional.vdFigures.vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_BasePointPosition, typeof(VectorDraw.Professional.vdFigures.vdPolyface));
                vdPF.Transformby(matrix);
                vdPF.Update();
                vdPF.Invalidate();
            }
            if (m_bDrawGpsPointPosition)
            {
                DrawGpsPointPosition();
                DrawBoomPointsPosition();
                DrawQuickHitchPointsPosition();
                DrawTiltrotatorPointsPosition();
            }
        }

        public override void DeleteBasePointPosition() 
        {
            // Removes the base marker through the base class, then the boom and stick end markers.
            base.DeleteBasePointPosition();
            DeleteBoomPointsPosition();
        }

        private void DrawBoomPointsPosition()
        {
            // Colours: first boom hinge blue and end orange, second boom end magenta, third boom
            // end lime, stick end red. The boom-count checks match DeleteBoomPointsPosition, so
            // the same markers are removed there.
            if (m_nCountAusleger > 0)
            {
                Ausleger1.DrawPoint2Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.Orange);
                Ausleger1.DrawPoint1Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.Blue);
                if (m_nCountAusleger >= 2)
                    Ausleger2.DrawPoint2Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.Magenta);
                if (m_nCountAusleger >= 3)
                    Ausleger3.DrawPoint2Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.Lime);
            }
            Stiel.DrawPoint2Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.Red);
        }

        private void DrawQuickHitchPointsPosition()
        {
            if (Loeffel.m_clDimensions.WithQuickHitch)
            {
                Loeffel.m_clQuickHitch.DrawPoint_G_Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.Magenta);
                Loeffel.m_clQuickHitch.DrawPoint_GS_Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.Magenta);
            }
        }

        private void DrawTiltrotatorPointsPosition()
        {
            if (Loeffel.m_clDimensions.WithTiltrotator)
            {
                Loeffel.m_clTiltRotator.DrawPoint_GS_Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.YellowGreen);
                Loeffel.m_clTiltRotator.DrawPoint_GRP_Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.LightGreen);
                Loeffel.m_clTiltRotator.DrawPoint_GTR_Position(m_vdDocument, m_dRadiusEquipmentRefPoint, System.Drawing.Color.Cyan);
            }
        }

        internal void DeleteBoomPointsPosition()
        {
            if (m_nCountAusleger > 0)
            {
                Ausleger1.DeletePoint1Position(m_vdDocument);
                Ausleger1.DeletePoint2Position(m_vdDocument);
                if (m_nCountAusleger >= 2)
                    Ausleger2.DeletePoint2Position(m_vdDocument);
                if (m_nCountAusleger >= 3)
                    Ausleger3.DeletePoint2Position(m_vdDocument);
            }
            Stiel.DeletePoint2Position(m_vdDocument);
        }

        private void DrawGpsPointPosition()
        {
            // Antenna marker 5 units above the computed antenna, which after DataChanged equals
            // the measured fix.
            Point3D refPoint = new Point3D(m_clAktGPS_Position.X, m_clAktGPS_Position.Y, m_clAktGPS_Position.Z + 5.0);

            if (m_vdHDL_GpsPointPosition == null)
            {
                m_clLastGpsPointPosition = new Point3D(refPoint);
                m_vdHDL_GpsPointPosition = CL_aldenorVDRAW.CreateSphere(m_vdDocument, m_clLastGpsPointPosition, m_dRadiusEquipmentRefPoint, m_csLayerExcavator, System.Drawing.Color.Blue, null);
            }
            else
            {
                VectorDraw.Geometry.gPoint vector = new VectorDraw.Geometry.gPoint(refPoint.X - m_clLastGpsPointPosition.X, refPoint.Y - m_clLastGpsPointPosition.Y, refPoint.Z - m_clLastGpsPointPosition.Z);
                m_clLastGpsPointPosition.Set(refPoint);
                VectorDraw.Geometry.Matrix matrix = new VectorDraw.Geometry.Matrix();
                matrix.IdentityMatrix();
                matrix.Offset = vector;
                VectorDraw.Professional.vdFigures.vdPolyface vdPF = (VectorDraw.Professional.vdFigures.vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_GpsPointPosition, typeof(VectorDraw.Professional.vdFigures.vdPolyface));
                vdPF.Transformby(matrix);
                vdPF.Update();
                vdPF.Invalidate();
            }
        }

        internal void DeleteGpsPointPosition()
        {
            // Marks the sphere deleted and drops the handle, so the next DrawGpsPointPosition
            // creates a new sphere and resets the last position.
            if (m_vdHDL_GpsPointPosition != null)
            {
                VectorDraw.Professional.vdFigures.vdPolyface vdPF = (VectorDraw.Professional.vdFigures.vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_GpsPointPosition, typeof(VectorDraw.Professional.vdFigures.vdPolyface));
                vdPF.Deleted = true;
                vdPF.Update();
                vdPF.Invalidate();
                m_vdHDL_GpsPointPosition = null;
            }
        }

        public override void DrawSchnitt(double _dRotation, eView eAktView)
        {
            // Section along the given direction through the bucket reference point and right tip,
            // drawn on the terrain layer.
            DrawSchnitt(_dRotation, eAktView, m_csLayerExcavatorDGM, Loeffel.ActualReferencePoint,Loeffel.LoeffelSpitzeRechts);
        }

        /// <summary>
        /// Draw order: breaker, carriage reinsert and tilt, booms, stick, bucket, swing rotation,
        /// heading rotation, markers, section, view. Each part is reinserted unrotated, so these
        /// rotations must be applied in this order on every call. Rotations about different axes do
        /// not commute, so a different order gives a different pose.
        /// </summary>
        internal void Draw_V1(bool bRegenView, eView eAktView, double dRichtung, bool _bDrawSchnitt)
        {
            double dAngle = 0.0;
            m_eAktView = eAktView;
            bool bDrawSchnitt = (_bDrawSchnitt && m_bDGM_On);

            if (m_clPram != null) m_clPram.Draw(eAktView);

            //Zeichnen des Oberwagens m_vdEnts_Oberwagen1
            Update_Oberwagen();
            //X-Neigung
            dAngle = m_clOberwagenTrans.m_dRotationsWinkel_X;
            // Angles between 90 and 270 are folded by 180, then negated. A transform angle of 185
            // becomes 5, then -5 for the X tilt.
            if (dAngle > 90.0 && dAngle < 270.0) dAngle -= 180.0;
            dAngle = -dAngle;
            RotateElements_X(dAngle, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);
            //Y-Neigung
            dAngle = -m_clOberwagenTrans.m_dRotationsWinkel_Y;
            // For Y the sign is flipped before folding: an angle of -185 becomes 185, then 5.
            if (dAngle > 90.0 && dAngle < 270.0) dAngle -= 180.0;
            RotateElements_Y(dAngle, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);

            //------Vorbereitung für die Längsneigung aus einem Schwenkausleger
            //bei der Rotation des SA sich auch um die Y-Achse dreht.
            double dSinAngleSA = Math.Sin(aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, m_eUnitAngles));
            double dCosAngleSA = Math.Cos(aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, m_eUnitAngles));
            double dAngleSAVertX = -m_dOberwagenNeigung_X * dSinAngleSA + m_dOberwagenNeigung_Y * dCosAngleSA;
            // The stick pivot starts at Stiel.Position1 and moves to the end of the last drawn
            // boom, matching Insert_Stiel.
            Point3D clInsertPoint = m_clStiel.Position1;

            //Zeichnen des Auslegers m_vdEnts_Ausleger1 und Löffel m_vdEnts_Loeffel1
            if (m_nCountAusleger > 0)
            {
                Update_Ausleger();
                // Each boom is pitched about its hinge by its normalised angle, which is kept in
                // m_dRotationLast, then tilted sideways by -dAngleSAVertX.
                m_clAusleger1.m_dRotationLast = m_clAusleger1.NormalizedAngle(m_eUnitAngles);
                RotateElements_Y(m_clAusleger1.m_dRotationLast, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                RotateElements_X(-dAngleSAVertX, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                clInsertPoint = m_clAusleger1.m_clPosition2;
                if (m_nCountAusleger >= 2)
                {
                    Update_Ausleger2();
                    m_clAusleger2.m_dRotationLast = m_clAusleger2.NormalizedAngle(m_eUnitAngles);
                    RotateElements_Y(m_clAusleger2.m_dRotationLast, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                    RotateElements_X(-dAngleSAVertX, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                    clInsertPoint = m_clAusleger2.m_clPosition2;
                    if (m_nCountAusleger >= 3)
                    {
                        Update_Ausleger3();
                        m_clAusleger3.m_dRotationLast = m_clAusleger3.NormalizedAngle(m_eUnitAngles);
                        RotateElements_Y(m_clAusleger3.m_dRotationLast, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                        RotateElements_X(-dAngleSAVertX, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                        clInsertPoint = m_clAusleger3.m_clPosition2;
                    }
                }
            }

            Update_Stiel();
            m_clStiel.m_dRotationLast = m_clStiel.NormalizedAngle(m_eUnitAngles);
            // Pitch about the end of the last boom, then side tilt about the stick's first point.
            RotateElements_Y(m_clStiel.m_dRotationLast, clInsertPoint, m_vdEnts_Stiel);
            RotateElements_X(-dAngleSAVertX, m_clStiel.m_clPosition1, m_vdEnts_Stiel);

            Update_Loeffel();
            if (m_clLoeffel.Dimensions.IsTilting) // Löffeldrehung in RotatorTM Wechsler
            {
                // Tilting bucket: undo the carrier angle GvertJ about m_clPosition1, then apply
                // the side tilt and the tilt rotation about m_clPosition2a. Both blocks are then
                // pitched by the normalised angle plus GvertJ. With 30 and 12 degrees the bucket's
                // two Y turns are -12 and +42, summing to 30, while the changer block gets the
                // full 42.
                RotateElements_Y(-m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel1);
                RotateElements_X(-m_clLoeffel.m_dNeigung_Y_NormNull_Degree, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel1);
                RotateElements_Z(m_clLoeffel.m_dTiltRotation_Degree, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel1);

                //Rotation um m_clLoeffel.m_clPosition1
                m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles) + m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree;
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel0);
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel1);
            }
            else
            {
                m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles);
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel1);
            }
            // Only a non-tilting bucket takes the swing-boom side tilt; a tilting one received its
            // own side tilt above.
            if (!m_clLoeffel.Dimensions.IsTilting)
            {
                RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel1);
            }

            //Rotation m_vdEnts_Ausleger1, m_vdEnts_Ausleger2, m_vdEnts_Ausleger3, dsem m_vdEnts_Stiel und ggf. auch m_vdEnts_Loeffel0 um Rotationswinkel des Schwenkauslegers
            if (m_dRotationSchwenkausleger != 0.0)
            {
                // Swing rotation, each part about its own first point, skipped when the angle is
                // exactly 0.
                if (m_nCountAusleger > 0)
                {
                    RotateElements_Z(m_dRotationSchwenkausleger, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                    if (m_nCountAusleger >= 2)
                    {
                        RotateElements_Z(m_dRotationSchwenkausleger, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                        if (m_nCountAusleger >= 3)
                        {
                            RotateElements_Z(m_dRotationSchwenkausleger, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                        }
                    }
                }
                RotateElements_Z(m_dRotationSchwenkausleger, m_clStiel.m_clPosition1, m_vdEnts_Stiel);
                if (m_clLoeffel.Dimensions.IsTilting)
                {
                    if (m_vdEnts_Loeffel0 != null)
                        RotateElements_Z(m_dRotationSchwenkausleger, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel0);
                }
                RotateElements_Z(m_dRotationSchwenkausleger, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel1);
            }
            //Rotation
            RotateElements_Z(m_dOberwagenRichtung, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);
            // Heading rotation comes last, each part about its own pivot; the carriage turns about
            // the base point.
            if (m_nCountAusleger > 0)
            {
                RotateElements_Z(m_dOberwagenRichtung, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                if (m_nCountAusleger >= 2)
                {
                    RotateElements_Z(m_dOberwagenRichtung, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                    if (m_nCountAusleger >= 3)
                    {
                        RotateElements_Z(m_dOberwagenRichtung, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                    }
                }
            }

            RotateElements_Z(m_dOberwagenRichtung, m_clStiel.m_clPosition1, m_vdEnts_Stiel);
            if (m_clLoeffel.Dimensions.IsTilting)
            {
                if (m_vdEnts_Loeffel0 != null)
                    RotateElements_Z(m_dOberwagenRichtung, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel0);
            }
            RotateElements_Z(m_dOberwagenRichtung, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel1);

            DrawEquipmentReferencePoint();
            if (m_bShowBasePointPosition)
                DrawBasePointPosition();

            //Richtungsstrich bei Lage-und Querplan (einfarbig gelb)
            if (eAktView == eView.Lengthwise || eAktView == eView.Crosswise)
                m_liSelectedFigures.DrawOrientationLine(m_clLoeffel.ActualReferencePoint, dRichtung, m_eUnitAngles, m_eAktView, m_csLayerExcavator);

            // A new section is drawn only with DGM on, m_clMelbeVik_VD_Akt set, and a direction
            // different from the one last drawn. With an equal direction the previous section
            // stays.
            if (bDrawSchnitt && m_dMemLastRichtung != dRichtung && m_clMelbeVik_VD_Akt != null)
            {
                // The direction is stored before drawing, so a DrawSchnitt that throws is not
                // repeated until the direction changes.
                m_dMemLastRichtung = dRichtung;
                DrawSchnitt(dRichtung, eAktView);
            }
            // SetView runs after the parts are placed, so auto-centring sees the current bucket
            // position.
            SetView(dRichtung, eAktView);
            // Every m_nLimit_ClearDocument calls, erased items are purged; every tenth such time
            // the document garbage collector also runs and the counter restarts. With a limit of
            // 50, calls 50, 100 and so on purge, and call 500 also collects. The limit must be
            // non-zero, or the modulo throws.
            m_nCount_ClearDocument++;
            if (m_nCount_ClearDocument % m_nLimit_ClearDocument == 0)
            {
                m_vdDocument.ClearEraseItems();
                if (m_nCount_ClearDocument % (m_nLimit_ClearDocument * 10) == 0)
                {
                    m_vdDocument.GarbageCollector();
                    m_vdDocument.GarbageCollector(); // Zweimalig (Achtung: steht so im Helpfile)
                    m_nCount_ClearDocument = 0;
                }
            }
        }

        /// <summary>
        /// Version 2 bucket drawing: the carriage, booms and stick go as in Draw_V1. Then one of
        /// three bucket cases (tiltrotator, tilting changer, rigid) runs with the unrotated _0
        /// points as pivots, followed by swing and heading rotations of the bucket parts about the
        /// stick's first point.
        /// </summary>
        internal void Draw_V2(bool bRegenView, eView eAktView, double dRichtung, bool _bDrawSchnitt)
        {
            double dAngle = 0.0;
            m_eAktView = eAktView;
            bool bDrawSchnitt = (_bDrawSchnitt && m_bDGM_On);

            if (m_clPram != null) m_clPram.Draw(eAktView);

            //Zeichnen des Oberwagens m_vdEnts_Oberwagen1
            Update_Oberwagen();
            //X-Neigung
            dAngle = m_clOberwagenTrans.m_dRotationsWinkel_X;
            if (dAngle > 90.0 && dAngle < 270.0) dAngle -= 180.0;
            dAngle = -dAngle;
            RotateElements_X(dAngle, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);
            //Y-Neigung
            dAngle = -m_clOberwagenTrans.m_dRotationsWinkel_Y;
            if (dAngle > 90.0 && dAngle < 270.0) dAngle -= 180.0;
            RotateElements_Y(dAngle, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);

            //------Vorbereitung für die Längsneigung aus einem Schwenkausleger
            //bei der Rotation des SA sich auch um die Y-Achse dreht.
            double dSinAngleSA = Math.Sin(aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, m_eUnitAngles));
            double dCosAngleSA = Math.Cos(aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, m_eUnitAngles));
            double dAngleSAVertX = -m_dOberwagenNeigung_X * dSinAngleSA + m_dOberwagenNeigung_Y * dCosAngleSA;
            Point3D clInsertPoint = m_clStiel.Position1;

            //Zeichnen des Auslegers m_vdEnts_Ausleger1 und Löffel m_vdEnts_Loeffel1
            if (m_nCountAusleger > 0)
            {
                Update_Ausleger();
                m_clAusleger1.m_dRotationLast = m_clAusleger1.NormalizedAngle(m_eUnitAngles);
                RotateElements_Y(m_clAusleger1.m_dRotationLast, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                RotateElements_X(-dAngleSAVertX, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                clInsertPoint = m_clAusleger1.m_clPosition2;
                if (m_nCountAusleger >= 2)
                {
                    Update_Ausleger2();
                    m_clAusleger2.m_dRotationLast = m_clAusleger2.NormalizedAngle(m_eUnitAngles);
                    RotateElements_Y(m_clAusleger2.m_dRotationLast, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                    RotateElements_X(-dAngleSAVertX, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                    clInsertPoint = m_clAusleger2.m_clPosition2;
                    if (m_nCountAusleger >= 3)
                    {
                        Update_Ausleger3();
                        m_clAusleger3.m_dRotationLast = m_clAusleger3.NormalizedAngle(m_eUnitAngles);
                        RotateElements_Y(m_clAusleger3.m_dRotationLast, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                        RotateElements_X(-dAngleSAVertX, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                        clInsertPoint = m_clAusleger3.m_clPosition2;
                    }
                }
            }

            Update_Stiel();
            m_clStiel.m_dRotationLast = m_clStiel.NormalizedAngle(m_eUnitAngles);
            RotateElements_Y(m_clStiel.m_dRotationLast, clInsertPoint, m_vdEnts_Stiel);
            RotateElements_X(-dAngleSAVertX, m_clStiel.m_clPosition1, m_vdEnts_Stiel);

            Update_Loeffel();

            //1. Tiltrotator
            if (m_clLoeffel.Dimensions.WithTiltrotator)
            {
                // Tiltrotator case: undo GvertJ about m_clPosition1_0; turn TiltRotator2 and the
                // bucket about GRP_0 by the tilt rotation when it is non-zero; side-tilt all three
                // about GRP_0. Then pitch and cross-tilt the hitch, both tiltrotator parts and the
                // bucket together about G_0.
                RotateElements_Y(-m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree, m_clLoeffel.m_clPosition1_0, m_vdEnts_Loeffel1);
                if (m_clLoeffel.m_dTiltRotation_Degree != 0.0)
                {
                    RotateElements_Z(m_clLoeffel.m_dTiltRotation_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP_0, m_vdEnts_TiltRotator2);
                    RotateElements_Z(m_clLoeffel.m_dTiltRotation_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP_0, m_vdEnts_Loeffel1);
                }
                RotateElements_X(-m_clLoeffel.m_dNeigung_Y_NormNull_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP_0, m_vdEnts_TiltRotator1);
                RotateElements_X(-m_clLoeffel.m_dNeigung_Y_NormNull_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP_0, m_vdEnts_TiltRotator2);
                RotateElements_X(-m_clLoeffel.m_dNeigung_Y_NormNull_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP_0, m_vdEnts_Loeffel1);
                //Rotation um m_clLoeffel.m_clPosition1
                m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles) + m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree;
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_QuickHitch);
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_TiltRotator1);
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_TiltRotator2);
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_Loeffel1);

                RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_QuickHitch);
                RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_TiltRotator1);
                RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_TiltRotator2);
                RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_Loeffel1);
            }
            else
            {
                // 2. Wenn der Löffel in der Drehachse geneigt werden kann.
                if (m_clLoeffel.Dimensions.IsTilting)
                {
                    // Tilting case without a tiltrotator: the changer block and bucket share the
                    // pitch about the hitch point G, while the cross tilt pivots on G_0.
                    RotateElements_Y(-m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel1);
                    RotateElements_X(-m_clLoeffel.m_dNeigung_Y_NormNull_Degree, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel1);
                    //Rotation um m_clLoeffel.m_clPosition1
                    m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles) + m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree;
                    if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                        RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_QuickHitch);
                    RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_Loeffel0);
                    RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_Loeffel1);
                    if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                        RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_QuickHitch);
                    RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_Loeffel0);
                    RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_Loeffel1);
                }
                // 3. Löffel-Anbaugerät ist starr (ohne Wechsler und Tiltrotator)   
                else //Wenn der Löffelträger den Winkel m_dWinkel_GvertJ nicht hat
                {
                    RotateElements_Y(-m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree, m_clLoeffel.m_clPosition1_0, m_vdEnts_Loeffel1);
                    m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles);
                    //Rotation um m_clLoeffel.m_clPosition1
                    m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles) + m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree;
                    if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                        RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_QuickHitch);
                    RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_Loeffel1);
                    if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                        RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_QuickHitch);
                    RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clQuickHitch.m_clPoint_G_0, m_vdEnts_Loeffel1);
                }
            }

            //Rotation m_vdEnts_Ausleger1, m_vdEnts_Ausleger2, m_vdEnts_Ausleger3, m_vdEnts_Stiel1, m_vdEnts_QuickHitch, m_vdEnts_TiltRotator1/2 und ggf. auch m_vdEnts_Loeffel0 um Rotationswinkel des Schwenkauslegers in Bezug auf m_clStiel.m_clPosition1
            if (m_dRotationSchwenkausleger != 0.0)
            {
                // The swing rotation of the bucket parts uses the stick's first point as pivot, so
                // they turn as one with the stick.
                if (m_nCountAusleger > 0)
                {
                    RotateElements_Z(m_dRotationSchwenkausleger, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                    if (m_nCountAusleger >= 2)
                    {
                        RotateElements_Z(m_dRotationSchwenkausleger, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                        if (m_nCountAusleger >= 3)
                        {
                            RotateElements_Z(m_dRotationSchwenkausleger, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                        }
                    }
                }
                RotateElements_Z(m_dRotationSchwenkausleger, m_clStiel.m_clPosition1, m_vdEnts_Stiel);
                if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                    RotateElements_Z(m_dRotationSchwenkausleger, m_clStiel.m_clPosition1, m_vdEnts_QuickHitch);
                if (m_clLoeffel.Dimensions.m_bWithTiltrotator)
                {
                    RotateElements_Z(m_dRotationSchwenkausleger, m_clStiel.m_clPosition1, m_vdEnts_TiltRotator1);
                    RotateElements_Z(m_dRotationSchwenkausleger, m_clStiel.m_clPosition1, m_vdEnts_TiltRotator2);

                }
                if (m_clLoeffel.Dimensions.IsTilting && (m_vdEnts_Loeffel0 != null))
                    RotateElements_Z(m_dRotationSchwenkausleger, m_clStiel.m_clPosition1, m_vdEnts_Loeffel0);
                RotateElements_Z(m_dRotationSchwenkausleger, m_clStiel.m_clPosition1, m_vdEnts_Loeffel1);
            }

            //Rotation um Oberwagenrichtung in Bezug auf m_clAktBasePnt_Drehkreuz         
            RotateElements_Z(m_dOberwagenRichtung, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);
            if (m_nCountAusleger > 0)
            {
                RotateElements_Z(m_dOberwagenRichtung, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                if (m_nCountAusleger >= 2)
                {
                    RotateElements_Z(m_dOberwagenRichtung, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                    if (m_nCountAusleger >= 3)
                    {
                        RotateElements_Z(m_dOberwagenRichtung, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                    }
                }
            }

            //Rotation um Oberwagenrichtung in Bezug auf m_clStiel.m_clPosition1
            RotateElements_Z(m_dOberwagenRichtung, m_clStiel.m_clPosition1, m_vdEnts_Stiel);
            if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                RotateElements_Z(m_dOberwagenRichtung, m_clStiel.m_clPosition1, m_vdEnts_QuickHitch);
            if (m_clLoeffel.Dimensions.m_bWithTiltrotator)
            {
                RotateElements_Z(m_dOberwagenRichtung, m_clStiel.m_clPosition1, m_vdEnts_TiltRotator1);
                RotateElements_Z(m_dOberwagenRichtung, m_clStiel.m_clPosition1, m_vdEnts_TiltRotator2);
            }

            if (m_clLoeffel.Dimensions.IsTilting && (m_vdEnts_Loeffel0 != null))
                RotateElements_Z(m_dOberwagenRichtung, m_clStiel.m_clPosition1, m_vdEnts_Loeffel0);
            RotateElements_Z(m_dOberwagenRichtung, m_clStiel.m_clPosition1, m_vdEnts_Loeffel1);

            DrawEquipmentReferencePoint();
            if (m_bShowBasePointPosition)
                DrawBasePointPosition();

            //Richtungsstrich bei Lage-und Querplan (einfarbig gelb)
            if (eAktView == eView.Lengthwise || eAktView == eView.Crosswise)
                m_liSelectedFigures.DrawOrientationLine(m_clLoeffel.ActualReferencePoint, dRichtung, m_eUnitAngles, m_eAktView, m_csLayerExcavator);

            if (bDrawSchnitt && m_dMemLastRichtung != dRichtung && m_clMelbeVik_VD_Akt != null)
            {
                m_dMemLastRichtung = dRichtung;
                DrawSchnitt(dRichtung, eAktView);
            }
            SetView(dRichtung, eAktView);
            m_nCount_ClearDocument++;
            if (m_nCount_ClearDocument % m_nLimit_ClearDocument == 0)
            {
                m_vdDocument.ClearEraseItems();
                if (m_nCount_ClearDocument % (m_nLimit_ClearDocument * 10) == 0)
                {
                    m_vdDocument.GarbageCollector();
                    m_vdDocument.GarbageCollector(); // Zweimalig (Achtung: steht so im Helpfile)
                    m_nCount_ClearDocument = 0;
                }
            }
        }

        /// <summary>
        /// Draw_V2 variant that pivots on the current hitch and tiltrotator points instead of the
        /// _0 points. It applies the swing-boom side tilt to a non-tilting bucket in one later
        /// step. For swing and heading it turns the hitch about G, the changer about its point or
        /// the hitch insertion point, and the tiltrotator parts about the first part's insertion
        /// point.
        /// </summary>
        internal void Draw_V2_0(bool bRegenView, eView eAktView, double dRichtung, bool _bDrawSchnitt)
        {
            double dAngle = 0.0;
            m_eAktView = eAktView;
            bool bDrawSchnitt = (_bDrawSchnitt && m_bDGM_On);

            if (m_clPram != null) m_clPram.Draw(eAktView);

            //Zeichnen des Oberwagens m_vdEnts_Oberwagen1
            Update_Oberwagen();
            //X-Neigung
            dAngle = m_clOberwagenTrans.m_dRotationsWinkel_X;
            if (dAngle > 90.0 && dAngle < 270.0) dAngle -= 180.0;
            dAngle = -dAngle;
            RotateElements_X(dAngle, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);
            //Y-Neigung
            dAngle = -m_clOberwagenTrans.m_dRotationsWinkel_Y;
            if (dAngle > 90.0 && dAngle < 270.0) dAngle -= 180.0;
            RotateElements_Y(dAngle, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);

            //------Vorbereitung für die Längsneigung aus einem Schwenkausleger
            //bei der Rotation des SA sich auch um die Y-Achse dreht.
            double dSinAngleSA = Math.Sin(aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, m_eUnitAngles));
            double dCosAngleSA = Math.Cos(aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, m_eUnitAngles));
            double dAngleSAVertX = -m_dOberwagenNeigung_X * dSinAngleSA + m_dOberwagenNeigung_Y * dCosAngleSA;
            Point3D clInsertPoint = m_clStiel.Position1;

            //Zeichnen des Auslegers m_vdEnts_Ausleger1 und Löffel m_vdEnts_Loeffel1
            if (m_nCountAusleger > 0)
            {
                Update_Ausleger();
                m_clAusleger1.m_dRotationLast = m_clAusleger1.NormalizedAngle(m_eUnitAngles);
                RotateElements_Y(m_clAusleger1.m_dRotationLast, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                RotateElements_X(-dAngleSAVertX, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                clInsertPoint = m_clAusleger1.m_clPosition2;
                if (m_nCountAusleger >= 2)
                {
                    Update_Ausleger2();
                    m_clAusleger2.m_dRotationLast = m_clAusleger2.NormalizedAngle(m_eUnitAngles);
                    RotateElements_Y(m_clAusleger2.m_dRotationLast, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                    RotateElements_X(-dAngleSAVertX, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                    clInsertPoint = m_clAusleger2.m_clPosition2;
                    if (m_nCountAusleger >= 3)
                    {
                        Update_Ausleger3();
                        m_clAusleger3.m_dRotationLast = m_clAusleger3.NormalizedAngle(m_eUnitAngles);
                        RotateElements_Y(m_clAusleger3.m_dRotationLast, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                        RotateElements_X(-dAngleSAVertX, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                        clInsertPoint = m_clAusleger3.m_clPosition2;
                    }
                }
            }

            Update_Stiel();
            m_clStiel.m_dRotationLast = m_clStiel.NormalizedAngle(m_eUnitAngles);
            RotateElements_Y(m_clStiel.m_dRotationLast, clInsertPoint, m_vdEnts_Stiel);
            RotateElements_X(-dAngleSAVertX, m_clStiel.m_clPosition1, m_vdEnts_Stiel);

            Update_Loeffel();

            //1. Tiltrotator
            if (m_clLoeffel.Dimensions.WithTiltrotator)
            {
                // Same tiltrotator sequence as Draw_V2, pivoting on m_clPosition1 and the current
                // GRP and G points.
                RotateElements_Y(-m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel1);
                if (m_clLoeffel.m_dTiltRotation_Degree != 0.0)
                {
                    RotateElements_Z(m_clLoeffel.m_dTiltRotation_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP, m_vdEnts_TiltRotator2);
                    RotateElements_Z(m_clLoeffel.m_dTiltRotation_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP, m_vdEnts_Loeffel1);
                }
                RotateElements_X(-m_clLoeffel.m_dNeigung_Y_NormNull_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP, m_vdEnts_TiltRotator1);
                RotateElements_X(-m_clLoeffel.m_dNeigung_Y_NormNull_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP, m_vdEnts_TiltRotator2);
                RotateElements_X(-m_clLoeffel.m_dNeigung_Y_NormNull_Degree, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP, m_vdEnts_Loeffel1);
                //Rotation um m_clLoeffel.m_clPosition1
                m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles) + m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree;
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_QuickHitch);
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP, m_vdEnts_TiltRotator1);
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clTiltRotator.m_clPoint_GRP, m_vdEnts_TiltRotator2);
                RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_Loeffel1);
            }
            else
            {
                // 2. Wenn der Löffel in der Drehachse geneigt werden kann.
                if (m_clLoeffel.Dimensions.IsTilting)
                {
                    RotateElements_Y(-m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel1);
                    RotateElements_X(-m_clLoeffel.m_dNeigung_Y_NormNull_Degree, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel1);
                    //Rotation um m_clLoeffel.m_clPosition1
                    m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles) + m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree;
                    if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                        RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_QuickHitch);
                    RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_Loeffel0);
                    RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_Loeffel1);
                }
                // 3. Löffel-Anbaugerät ist starr (ohne Wechsler und Tiltrotator)   
                else //Wenn der Löffelträger den Winkel m_dWinkel_GvertJ nicht hat
                {
                    RotateElements_Y(-m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel1);
                    m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles);
                    //Rotation um m_clLoeffel.m_clPosition1
                    m_clLoeffel.m_dRotationNeigungLast = aldenorGeo.Rad2Angle(m_clLoeffel.m_dNormalizedRotationPos1Rad, m_eUnitAngles) + m_clLoeffel.Dimensions.m_dWinkel_GvertJ_Degree;
                    if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                        RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_QuickHitch);
                    RotateElements_Y(m_clLoeffel.m_dRotationNeigungLast, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_Loeffel1);
                }
            }

            //3. Rotation von ohne Tiltrotator bei denen sich der Löffel hin-und her neigt.
            if (!m_clLoeffel.Dimensions.IsTilting)
            {
                RotateElements_X(-dAngleSAVertX, m_clLoeffel.m_clPosition1, m_vdEnts_Loeffel1);
            }

            //Rotation m_vdEnts_Ausleger1, m_vdEnts_Ausleger2, m_vdEnts_Ausleger3, m_vdEnts_Stiel1, m_vdEnts_QuickHitch und ggf. auch m_vdEnts_Loeffel0 um Rotationswinkel des Schwenkauslegers
            if (m_dRotationSchwenkausleger != 0.0)
            {
                if (m_nCountAusleger > 0)
                {
                    RotateElements_Z(m_dRotationSchwenkausleger, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                    if (m_nCountAusleger >= 2)
                    {
                        RotateElements_Z(m_dRotationSchwenkausleger, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                        if (m_nCountAusleger >= 3)
                        {
                            RotateElements_Z(m_dRotationSchwenkausleger, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                        }
                    }
                }
                RotateElements_Z(m_dRotationSchwenkausleger, m_clStiel.m_clPosition1, m_vdEnts_Stiel);
                // Here the quick hitch and changer turn about their own points rather than the
                // stick's first point.
                if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                    RotateElements_Z(m_dRotationSchwenkausleger, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_QuickHitch);
                if (m_clLoeffel.Dimensions.IsTilting && (m_vdEnts_Loeffel0 != null))
                    RotateElements_Z(m_dRotationSchwenkausleger, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel0);
                RotateElements_Z(m_dRotationSchwenkausleger, m_clLoeffel.m_clPosition2a, m_vdEnts_Loeffel1);
            }

            //Rotation um Oberwagenrichtung in Bezug auf m_clAktBasePnt_Drehkreuz         
            RotateElements_Z(m_dOberwagenRichtung, m_clAktBasePnt_Drehkreuz, m_vdEnts_Oberwagen1);
            if (m_nCountAusleger > 0)
            {
                RotateElements_Z(m_dOberwagenRichtung, m_clAusleger1.m_clPosition1, m_vdEnts_Ausleger1);
                if (m_nCountAusleger >= 2)
                {
                    RotateElements_Z(m_dOberwagenRichtung, m_clAusleger2.m_clPosition1, m_vdEnts_Ausleger2);
                    if (m_nCountAusleger >= 3)
                    {
                        RotateElements_Z(m_dOberwagenRichtung, m_clAusleger3.m_clPosition1, m_vdEnts_Ausleger3);
                    }
                }
            }

            //Rotation um Oberwagenrichtung
            RotateElements_Z(m_dOberwagenRichtung, m_clStiel.m_clPosition1, m_vdEnts_Stiel);
            if (m_clLoeffel.Dimensions.m_bWithQuickHitch)
                RotateElements_Z(m_dOberwagenRichtung, m_clLoeffel.m_clQuickHitch.m_clPoint_G, m_vdEnts_QuickHitch);
            if (m_clLoeffel.Dimensions.m_bWithTiltrotator)
            {
                Point3D tiltsInsertBasePoint = CL_aldenorVDRAW.BlockInsertionPoint((VectorDraw.Professional.vdFigures.vdInsert)m_vdEnts_TiltRotator1[0]);
                // Both tiltrotator parts turn about the first part's stored insertion point so
                // they stay aligned.
                RotateElements_Z(m_dOberwagenRichtung, m_clLoeffel.m_clTiltRotator.m_clInsertPoint_TiltRotator1, m_vdEnts_TiltRotator1);
                RotateElements_Z(m_dOberwagenRichtung, m_clLoeffel.m_clTiltRotator.m_clInsertPoint_TiltRotator1, m_vdEnts_TiltRotator2);
            }
            if (m_clLoeffel.Dimensions.IsTilting && (m_vdEnts_Loeffel0 != null))
                RotateElements_Z(m_dOberwagenRichtung, m_clLoeffel.m_clQuickHitch.m_clInsertPoint, m_vdEnts_Loeffel0);
            RotateElements_Z(m_dOberwagenRichtung, m_clStiel.m_clPosition1, m_vdEnts_Loeffel1);

            DrawEquipmentReferencePoint();
            if (m_bShowBasePointPosition)
                DrawBasePointPosition();

            //Richtungsstrich bei Lage-und Querplan (einfarbig gelb)
            if (eAktView == eView.Lengthwise || eAktView == eView.Crosswise)
                m_liSelectedFigures.DrawOrientationLine(m_clLoeffel.ActualReferencePoint, dRichtung, m_eUnitAngles, m_eAktView, m_csLayerExcavator);

            if (bDrawSchnitt && m_dMemLastRichtung != dRichtung && m_clMelbeVik_VD_Akt != null)
            {
                m_dMemLastRichtung = dRichtung;
                DrawSchnitt(dRichtung, eAktView);
            }
            SetView(dRichtung, eAktView);
            m_nCount_ClearDocument++;
            if (m_nCount_ClearDocument % m_nLimit_ClearDocument == 0)
            {
                m_vdDocument.ClearEraseItems();
                if (m_nCount_ClearDocument % (m_nLimit_ClearDocument * 10) == 0)
                {
                    m_vdDocument.GarbageCollector();
                    m_vdDocument.GarbageCollector(); // Zweimalig (Achtung: steht so im Helpfile)
                    m_nCount_ClearDocument = 0;
                }
            }
        }

        public override void Draw(bool bRegenView, eView eAktView, double dRichtung, bool _bDrawSchnitt)
        {
            // Dispatch by bucket version. For other versions nothing is drawn apart from the final
            // document Redraw.
            switch (m_clLoeffel.Dimensions.m_nVersion)
            {
                case 1:
                    Draw_V1(bRegenView, eAktView, dRichtung, _bDrawSchnitt);
                    break;
                case 2:
                    Draw_V2(bRegenView, eAktView, dRichtung, _bDrawSchnitt);
                    break;
            }

            // Redraw runs after either version so the rotated inserts appear on screen.
            m_vdDocument.Redraw(true);
        }

        public override void DeleteMe()
        {
            // Erases the part collections and calls Delete_BlockEntity with each stored block
            // path, then removes the reference and base-point markers. The changer collection is
            // cleared under the same condition as in Update_Loeffel_V1.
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
            if (m_vdEnts_Ausleger2 != null)
            {
                m_vdEnts_Ausleger2.EraseAll();
                m_vdEnts_Ausleger2.RemoveAll();
            }
            if (m_vdEnts_Ausleger3 != null)
            {
                m_vdEnts_Ausleger3.EraseAll();
                m_vdEnts_Ausleger3.RemoveAll();
            }
            if (m_vdEnts_Stiel != null)
            {
                m_vdEnts_Stiel.EraseAll();
                m_vdEnts_Stiel.RemoveAll();
            }
            if (m_vdEnts_Loeffel1 != null)
            {
                m_vdEnts_Loeffel1.EraseAll();
                m_vdEnts_Loeffel1.RemoveAll();
                if ((m_vdEnts_Loeffel0 != null) && (m_clLoeffel.Dimensions.IsTilting || (m_vdEnts_Loeffel0.Count > 0)))
                {
                    m_vdEnts_Loeffel0.EraseAll();
                    m_vdEnts_Loeffel0.RemoveAll();
                }
            }
            Delete_BlockEntity(m_csBlockOberwagen);
            Delete_BlockEntity(m_csBlockRaupeSolo);
            Delete_BlockEntity(m_csBlockKabineSolo);
            Delete_BlockEntity(m_csBlockOberwagenSolo);
            Delete_BlockEntity(m_csBlockAusleger1);
            Delete_BlockEntity(m_csBlockAusleger2);
            Delete_BlockEntity(m_csBlockAusleger3);
            Delete_BlockEntity(m_csBlockStiel);
            Delete_BlockEntity(m_csBlockLoeffel);
            Delete_BlockEntity(m_csBlockLoeffelWechsler);
            Delete_BlockEntity(m_csBlockLoeffelRect);

            DeleteEquipmentReferencePoint();
            DeleteBasePointPosition();
        }

        /// <summary>
        /// Diese Methode blendet Bagger aus.
        /// Zusätzlich zur Basisklasse wird die Sichtbarkeit der DGM-Schnitte gesetzt.
        /// </summary>
        public override void SetVisibilityOfSelectedFigure(eView eNewView)
        {
            // Terrain sections belong to the crosswise, lengthwise and 3D start views. The offset
            // section additionally needs offset parameters with a non-zero vertical distance.
            bool bDgmDrawing = ((eNewView == eView.Crosswise) || (eNewView == eView.Lengthwise) || (eNewView == eView.Start_3D));
            bool bDgmNotEmpty = (m_bDGM_On && bDgmDrawing);
            bool bDgmNotEmpty2D = bDgmNotEmpty && m_clOffsetParameter != null &&
                                  (m_clOffsetParameter.m_dVertDist != 0.0);

            // Base visibility is applied first, then overridden for the terrain section figures. A
            // handle whose figure no longer resolves is skipped.
            base.SetVisibilityOfSelectedFigure(eNewView);

            if (m_vdHDL_PolyCutDgm != null)
            {
                VectorDraw.Professional.vdPrimaries.vdFigure PolyCutDgm = (VectorDraw.Professional.vdPrimaries.vdFigure)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgm, typeof(VectorDraw.Professional.vdPrimaries.vdFigure));
                if (PolyCutDgm != null)
                {
                    PolyCutDgm.visibility = bDgmNotEmpty
                        ? VectorDraw.Professional.vdPrimaries.vdFigure.VisibilityEnum.Visible
                        : VectorDraw.Professional.vdPrimaries.vdFigure.VisibilityEnum.Invisible;
                }
            }
            if (m_vdHDL_PolyCutDgmWithOffset != null)
            {
                VectorDraw.Professional.vdFigures.vdPolyface PolyCutDgmWithOffset = (VectorDraw.Professional.vdFigures.vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgmWithOffset, typeof(VectorDraw.Professional.vdFigures.vdPolyface));
                if (PolyCutDgmWithOffset != null)
                {
                    PolyCutDgmWithOffset.visibility = bDgmNotEmpty2D
                        ? VectorDraw.Professional.vdPrimaries.vdFigure.VisibilityEnum.Visible
                        : VectorDraw.Professional.vdPrimaries.vdFigure.VisibilityEnum.Invisible;
                }
            }
        }

        /// <summary>
        /// Setzt eine bestimmte Ansicht z.B. Top oder Front mit Parallelprojektion
        /// </summary>
        public override void SetView(double dParRotation, eView eAktView)
        {
            VectorDraw.Geometry.gPoint p1 = new VectorDraw.Geometry.gPoint();
            VectorDraw.Geometry.gPoint p2 = new VectorDraw.Geometry.gPoint();
            VectorDraw.Geometry.gPoint p3 = new VectorDraw.Geometry.gPoint();
            double dRotation = 0.0;

            // Leaving the section views removes the orientation line that the Draw methods add.
            if (eAktView != eView.Crosswise && eAktView != eView.Lengthwise)
                m_liSelectedFigures.DeleteOrientationLine();

            // The render mode is written only when it differs from m_eRenderMode.
            if (m_vdDocument.RenderMode != m_eRenderMode) m_vdDocument.RenderMode = m_eRenderMode;

            // The 3D start view is left unchanged here.
            if (eAktView == eView.Start_3D)
            {
            }
            else if (eAktView == eView.Top)
            {
                // Top view: clipping is switched off. With auto-centring, the view recentres on
                // the bucket reference point when that point leaves the tolerance box.
                ClipViewOff();
                if (m_bAutoZoomCenter)
                {
                    //Prüfen, ob der Bagger außerhalb des Sichtfenster ist.
                    //Wenn der Bagger außerhalb ist, wird der Bildschirmauschnitt neu bestimmt.
                    double dX = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.x - m_clLoeffel.ActualReferencePoint.X);
                    double dY = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.y - m_clLoeffel.ActualReferencePoint.Y);
                    double dViewSizeHalf = m_vdDocument.ActiveLayOut.ViewSize / 2.0;
                    // Tolerances: the shorter screen side gets half the view size times
                    // m_dRangeAutoZoom; the longer side is stretched by the aspect ratio and
                    // reduced by the same margin. ViewSize 100, a 1600x900 display and range 0.8
                    // give 40 and 88.89 - 10 = 78.89. dX is tested against dDeltaY and dY against
                    // dDeltaX.
                    double dDeltaX = dViewSizeHalf;
                    double dDeltaY = dViewSizeHalf;
                    if (m_vdDocument.ActiveLayOut.DisplayWidth > m_vdDocument.ActiveLayOut.DisplayHeight)
                    {
                        dDeltaX *= m_dRangeAutoZoom;
                        dDeltaY *= (double)m_vdDocument.ActiveLayOut.DisplayWidth / (double)m_vdDocument.ActiveLayOut.DisplayHeight;
                        dDeltaY -= dViewSizeHalf - dDeltaX;
                    }
                    else
                    {
                        dDeltaY *= m_dRangeAutoZoom;
                        dDeltaX *= (double)m_vdDocument.ActiveLayOut.DisplayHeight / (double)m_vdDocument.ActiveLayOut.DisplayWidth;
                        dDeltaX -= dViewSizeHalf - dDeltaY;
                    }
                    if ((dX > dDeltaY) || (dY > dDeltaX))
                    {
                        VectorDraw.Geometry.gPoint clNewCenter = new VectorDraw.Geometry.gPoint(m_clLoeffel.ActualReferencePoint.X, m_clLoeffel.ActualReferencePoint.Y, m_vdDocument.ActiveLayOut.ViewCenter.z);
                        m_vdDocument.ActiveLayOut.ViewCenter = clNewCenter;
                    }
                }
                // The view offset is reset to zero before redrawing.
                m_vdDocument.ActiveLayOut.World2ViewMatrix.Offset.SetValue(0.0, 0.0, 0.0);
                m_vdDocument.Redraw(true);
            }
            else if (eAktView == eView.Top_Forward)
            {
                // Forward top view: the view axes are set from the heading, X along 90 minus the
                // heading and Y along 180 minus it, so 30 degrees gives 60 and 150.
                ClipViewOff();
                aldenor.GEO.Point3D HalfSizePoint = new aldenor.GEO.Point3D(AktBasisPkt_Drehkreuz);
                // The heading is converted to degrees to match the fixed 90 and 180 offsets below.
                dParRotation = aldenorGeo.Rad2Angle(aldenorGeo.Angle2Rad(dParRotation, UnitAngles), eAldenorUnitAngle.Grad);
                VectorDraw.Geometry.Vector vFirst = new VectorDraw.Geometry.Vector(aldenor.GEO.aldenorGeo.Grad2Rad(90.0 - dParRotation)); // 90.0 -RotationsWinkel
                VectorDraw.Geometry.Vector vSecond = new VectorDraw.Geometry.Vector(aldenor.GEO.aldenorGeo.Grad2Rad(180.0 - dParRotation)); //180.0 - RotationsWinkel
                m_vdDocument.ActiveLayOut.World2ViewMatrix.Xdir = vFirst;
                m_vdDocument.ActiveLayOut.World2ViewMatrix.Ydir = vSecond;
                VectorDraw.Geometry.gPoint gpVdViewCenter = m_vdDocument.ViewCenter;
                double dVdViewSize = m_vdDocument.ViewSize; //Sichtbarer Bereich

                //Verschiebe in Laufrichtung des Ausgangsblockes
                HalfSizePoint.AddOffset2D_RiWklGon((90.0 - dParRotation) / 180.0 * 200.0, dVdViewSize * 0.50 + m_dTopForwardOffsetY);
                // The centre is offset along 90 minus the heading, converted to gon by ×200/180,
                // so 30 degrees gives 60 degrees or 66.67 gon. The distance is half the visible
                // size plus the accumulated m_dTopForwardOffsetY.
                VectorDraw.Geometry.gPoint gpNewDrehKreuzPos = new VectorDraw.Geometry.gPoint(HalfSizePoint.X, HalfSizePoint.Y, HalfSizePoint.Z);
                VectorDraw.Geometry.gPoint np = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(gpNewDrehKreuzPos);

                // Der Bagger muss auf dem Monitor sein.
                //Prüfen, ob der Bagger außerhalb des Sichtfenster ist.
                //Wenn der Bagger außerhalb ist, wird der Bildschirmausschnitt neu bestimmt.
                if (m_bAutoZoomCenter)
                {
                    VectorDraw.Geometry.gPoint gpBucketRefPoint = new VectorDraw.Geometry.gPoint(m_clLoeffel.ActualReferencePoint.X, m_clLoeffel.ActualReferencePoint.Y, m_clLoeffel.ActualReferencePoint.Z);
                    VectorDraw.Geometry.gPoint vp = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(gpBucketRefPoint);

                    double dY = np.y - vp.y;
                    double dViewSizeHalf = m_vdDocument.ActiveLayOut.ViewSize / 2.0;
                    double dDeltaX = dViewSizeHalf;
                    double dDeltaY = dViewSizeHalf;
                    if (m_vdDocument.ActiveLayOut.DisplayWidth > m_vdDocument.ActiveLayOut.DisplayHeight)
                    {
                        dDeltaX *= m_dRangeAutoZoom;
                        dDeltaY *= (double)m_vdDocument.ActiveLayOut.DisplayWidth / (double)m_vdDocument.ActiveLayOut.DisplayHeight;
                        dDeltaY -= dViewSizeHalf - dDeltaX;
                    }
                    else
                    {
                        dDeltaY *= m_dRangeAutoZoom;
                        dDeltaX *= (double)m_vdDocument.ActiveLayOut.DisplayHeight / (double)m_vdDocument.ActiveLayOut.DisplayWidth;
                        dDeltaX -= dViewSizeHalf - dDeltaY;
                    }

                    // If the bucket lies farther than dDeltaX from the new centre on the view Y
                    // axis, the forward offset moves 2 units toward it and the centre is
                    // recomputed; dY = 45 against 40 lowers the offset by 2. The offset
                    // accumulates across calls until ChangeToView resets it.
                    if (Math.Abs(dY) > dDeltaX)
                    {
                        m_dTopForwardOffsetY -= 2 * Math.Sign(dY);
                        HalfSizePoint.Set(AktBasisPkt_Drehkreuz);
                        dVdViewSize = m_vdDocument.ViewSize;
                        HalfSizePoint.AddOffset2D_RiWklGon((90.0 - dParRotation) / 180.0 * 200.0, dVdViewSize * 0.50 + m_dTopForwardOffsetY);
                        gpNewDrehKreuzPos = new VectorDraw.Geometry.gPoint(HalfSizePoint.X, HalfSizePoint.Y, HalfSizePoint.Z);
                        np = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(gpNewDrehKreuzPos);
                    }
                }
                m_vdDocument.ViewCenter = np;
                m_vdDocument.Redraw(true);
            }
            else
            {
                // Section views start from the heading in radians, minus 90 degrees for
                // lengthwise, plus the swing angle with a swing boom. The view frame is built from
                // the centre and two directions: 10 units along that rotation and 10 units up.
                dRotation = aldenorGeo.Angle2Rad(dParRotation, UnitAngles);
                if (eAktView == eView.Lengthwise)
                {
                    dRotation -= Math.PI / 2.0;
                }
                aldenor.GEO.Point3D clCenterPoint = new aldenor.GEO.Point3D(AktBasisPkt_Drehkreuz);
                if (m_bMitSchwenkausleger)
                {
                    clCenterPoint.Add(m_clAktBasePnt_Ausleger0);
                    dRotation += aldenorGeo.Angle2Rad(m_dRotationSchwenkausleger, UnitAngles);
                }
                p1.SetValue(clCenterPoint.X, clCenterPoint.Y, clCenterPoint.Z);
                p2.SetValue(clCenterPoint.X + 10.0 * Math.Cos(dRotation), clCenterPoint.Y + 10.0 * Math.Sin(dRotation), clCenterPoint.Z);
                p3.SetValue(clCenterPoint.X, clCenterPoint.Y, clCenterPoint.Z + 10.0);

                m_vdDocument.World2ViewMatrix.SetFrom(p1,
                                                      new VectorDraw.Geometry.Vector(p1, p2),
                                                      new VectorDraw.Geometry.Vector(p1, p3));
                // The clip rotation restarts from the heading. Crosswise adds 90 degrees and
                // wraps, so 300 + 90 = 390 becomes 30 degrees.
                dRotation = aldenorGeo.Angle2Rad(dParRotation, UnitAngles);

                if (eAktView == eView.Crosswise)
                {
                    dRotation += Math.PI / 2.0;
                    if (dRotation > 2.0 * Math.PI)
                        dRotation -= 2.0 * Math.PI;
                }

                if (eAktView == eView.Lengthwise)
                {
                    // Lengthwise: the bucket midpoint is turned into the view frame, and its X
                    // distance from the centre places the clip planes; a bucket 6 ahead with front
                    // and back distances of 1 gives 7 and -5. Other views clip by the fixed left
                    // and right distances about the base point.
                    aldenor.GEO.Point3D clBucketMidPoint = new aldenor.GEO.Point3D(Loeffel.ActualMidPoint);
                    aldenorGeo.Rotate(clBucketMidPoint, clCenterPoint, -dRotation);
                    double dBucketMidX = clBucketMidPoint.X - clCenterPoint.X;
                    ClipView(clCenterPoint, dRotation, dBucketMidX + m_dClipDistBucketFront, -(dBucketMidX - m_dClipDistBucketBack));
                }
                else
                    ClipView(AktBasisPkt_Drehkreuz, dRotation, m_dClipDistLeft, m_dClipDistRight);
                m_vdDocument.Redraw(true);
            }
        }

        public override eView ChangeToView(eView _eNewView, double dRotation, aldenor.VDRAW.CL_VdView clOldView, bool bDGM_On)
        {
            // Returns the requested view unchanged if the base class throws, since errors are
            // swallowed. A new Top_Forward view starts with zero forward offset, and the section
            // is redrawn for the new view.
            eView eResult = _eNewView;
            try
            {
                eResult = base.ChangeToView(_eNewView,
                                            AktBasisPkt_Drehkreuz,  // Bagger-Drehkreuzpunkt
                                            dRotation,              // Bagger-Orientierung
                                            clOldView,
                                            bDGM_On);
                if (_eNewView == eView.Top_Forward)
                    m_dTopForwardOffsetY = 0.0;

                DrawSchnitt(dRotation, _eNewView);
            }
            catch
            { }
            return eResult;
        }

        public override void ZoomCenter3D(eView eNewView)
        {
            // Only the 3D start view is centred, on the slewing point.
            if (eNewView != eView.Start_3D) return;

            ZoomCenter3D(eNewView, AktBasisPkt_Drehkreuz);
        }

        /// <summary>
        /// Blockzeichnung einfügen
        /// </summary>
        /// <param name="csFilename">Dateiname</param>
        /// <param name="dScale">Faktor zur Skalierung</param>
        /// <param name="csLayer">Zeichnungsschicht, in der der Block eingefügt wird</param>
        public aldenor.GEO.Point3D InsertPoint(string csFilename, double dScale, string csLayer)
        {
            // Inserts the block at the bucket reference point.
            return InsertPoint(csFilename, m_clLoeffel.ActualReferencePoint, dScale, csLayer);
        }

        public override aldenor.GEO.Point3D AddPointToLine()
        {
            // Adds the bucket reference point to the current line.
            return AddPointToLine(m_clLoeffel.ActualReferencePoint);
        }

        /// <summary>
        /// Serialisiert das den Bagger im XML-Format.
        /// </summary>
        public bool SerializeXML(string strFileName)
        {
            // Writes the public read/write members; XmlIgnore properties, read-only properties and
            // the internal fields are left out. Returns false for a null or empty name, or when an
            // exception is caught, which is logged with its inner message. The writer is closed in
            // finally.
            bool bResult = false;
            if (String.IsNullOrEmpty(strFileName)) return bResult;

            System.IO.TextWriter twr = null;
            try
            {
                twr = new System.IO.StreamWriter(strFileName);
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Cl_Excavator));

                serializer.Serialize(twr, this);
                bResult = true;
            }
            catch (Exception exception)
            {
                string csException = exception.Message;
                if (exception.InnerException != null)
                {
                    csException = csException + "\n" + exception.InnerException.Message;
                }
                obmeno.Util.Logger.writeToLogFile("Exception in Cl_Bagger.SerializeXML : " + csException);
            }
            finally
            {
                if (twr != null) twr.Close();
            }
            return bResult;
        }

        /// <summary>
        /// Deserialisiert die XML-Informationen des Baggers.
        /// </summary>
        public static Cl_Excavator DeserializeXML(string strFileName)
        {
            // XmlSerializer builds the object with the public constructor, so Initialize(1) runs
            // first and the stored properties then overwrite its defaults. Setting AnzahlAusleger
            // from the file does not reload boom defaults. Returns null for a null or empty name,
            // a missing file or an error while reading.
            Cl_Excavator clResult = null;

            if (String.IsNullOrEmpty(strFileName))
            {
                clResult = null;
                return clResult;
            }

            try
            {
                System.Xml.Serialization.XmlSerializer serializer;
                serializer = new System.Xml.Serialization.XmlSerializer(typeof(Cl_Excavator));
                System.IO.FileStream FileStream = new System.IO.FileStream(strFileName, System.IO.FileMode.Open);

                try
                {
                    System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
                    // DTD processing is prohibited and no resolver is set, so the reader does not
                    // load DTDs or external entities.
                    readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(FileStream, readerSettings);
                    clResult = (Cl_Excavator)serializer.Deserialize(xmlReader);
                    FileStream.Close();
                    // nach dem Serialisieren von  m_clAusleger1.m_clWklCalibration sind die 2D-Arrays leer.
                    // deswegen muss die Kalibration neu gerechcnet werden.
                    if (clResult.m_nCountAusleger > 0)
                    {
                        // Boom calibrations are recalculated only for the booms in use, following
                        // the stored count.
                        clResult.Ausleger1.m_clWklCalibration.Calculate();
                        if (clResult.m_nCountAusleger >= 2)
                            clResult.Ausleger2.m_clWklCalibration.Calculate();
                        if (clResult.m_nCountAusleger >= 3)
                            clResult.Ausleger3.m_clWklCalibration.Calculate();     
                    }

                    // Stick and tilt calibrations are recalculated whatever the count.
                    clResult.m_clStiel.m_clWklCalibration.Calculate();
                    clResult.m_clStiel.m_clWklCalibration2.Calculate();
                    clResult.m_clLoeffel.m_clTiltCalibration.Calculate();
                    // The bucket calibration depends on the stick calibrations calculated just
                    // above. The stored quick hitch and tiltrotator keep a version 2 bucket.
                    Cl_BucketDimensions clLoeffelDim = clResult.m_clLoeffel.m_clDimensions;
                    clResult.m_clStiel.BucketCalibration(clResult.m_clLoeffel,
                        clLoeffelDim.m_bWithQuickHitch ? clLoeffelDim.m_clQuickHitchDimensions : null,
                        clLoeffelDim.m_bWithTiltrotator ? clLoeffelDim.m_clTiltRotatorDimensions : null);

                    return clResult;
                }
                catch (Exception exception1)
                {
                    // Failures after the stream opened: log the message and each inner exception
                    // down the chain, close the stream and return null.
                    Cl_Trace.Trace("Inner Exception in Cl_Bagger-Deserialisierung \r\n" + exception1.Message);

                    Exception exception = exception1.InnerException;
                    while (exception != null)
                    {
                        obmeno.Util.Logger.writeToLogFile(exception.Message);
                        exception = exception.InnerException;
                    }
                    if (FileStream != null) FileStream.Close();
                    clResult = null;
                    return clResult;
                }
            }
            catch (Exception exception2)
            {
                // Failures before the stream opened, such as a missing file, land here and also
                // give null.
                obmeno.Util.Logger.writeToLogFile("Outer Exception in Cl_Bagger-Deserialisierung \r\n" + exception2.Message);

                Exception exception = exception2.InnerException;
                while (exception != null)
                {
                    obmeno.Util.Logger.writeToLogFile(exception.Message);
                    exception = exception.InnerException;
                }
            }
            clResult = null;
            return clResult;
        }


        #endregion






        #endregion


    }
}
