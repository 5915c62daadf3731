/*
 * Holds one point pair for a point transformation: a source and a target point, each with an
 * identifier string and per-axis weights, plus a new point, a correction (Verbesserung), a use
 * flag and drawing handles for circles at the start and target. The constructor fills every point
 * field, so the point properties are not null right after construction. The point properties have
 * no setter and hand out the held object itself.
 */
namespace talreLia
{
    // ******************************************************
    // Klasse für die Punkttransformation
    // ******************************************************
    public class aldenorPointTransform
    {
        // Die Verwaltung der Punktliste
        // Hauptinhalt der Datei
        internal string m_csPntNoUrsprung;
        internal string m_csPntNoZiel;

        /// <summary>
        /// These null initializers are overwritten in the constructor. Code reading the fields
        /// directly sees null only if another part of the assembly assigns null.
        /// </summary>
        internal aldenor.GEO.Point3D m_clPntUrsprung = null;
        internal aldenor.GEO.Point3D m_clWeightUrsprung = null;

        internal aldenor.GEO.Point3D m_clWeightZiel = null;
        internal aldenor.GEO.Point3D m_clPntZiel = null;
        internal aldenor.GEO.Point3D m_clPntNeu = null;

        internal aldenor.GEO.Point3D m_clVerbesserung = null;

        /// <summary>
        /// Defaults to true, and the constructor leaves it unchanged.
        /// </summary>
        internal bool m_bUsePnt = true;

        // Darstellung für das PointTransform
        internal VectorDraw.Professional.vdObjects.vdHandle m_VdCircleHndlUr = null;
        internal VectorDraw.Professional.vdObjects.vdHandle m_VdCircleHndlZiel = null;


        //Standard-Konstruktor,,,
        public aldenorPointTransform()
        {
            m_csPntNoUrsprung = string.Empty;
            m_csPntNoZiel = string.Empty;

            // Die Punkt
            m_clPntUrsprung = new aldenor.GEO.Point3D ( );
            // Both weights start at 1.0 on X, Y and Z, so no axis is weighted differently until
            // these objects are changed.
            m_clWeightUrsprung = new aldenor.GEO.Point3D ( 1.0, 1.0, 1.0 );

            m_clWeightZiel = new aldenor.GEO.Point3D ( 1.0, 1.0, 1.0 );
            m_clPntZiel = new aldenor.GEO.Point3D ( );
            // The new point and the correction start as default-constructed points.
            m_clPntNeu = new aldenor.GEO.Point3D ( );

            m_clVerbesserung = new aldenor.GEO.Point3D ( );
        }

        // Die restlichen Properties
        public bool UsePnt
        {
            get
            {
                return m_bUsePnt;
            }
            set
            {
                m_bUsePnt = value;
            }
        }

        public string PntNoUrsprung
        {
            get
            {
                return m_csPntNoUrsprung;
            }
            set
            {
                m_csPntNoUrsprung = value;
            }
        }

        public string PntNoZiel
        {
            get
            {
                return m_csPntNoZiel;
            }
            set
            {
                m_csPntNoZiel = value;
            }
        }

        /// <summary>
        /// There is no setter. Changes made through the returned object act on this pair's own
        /// point.
        /// </summary>
        public  aldenor.GEO.Point3D PntUrsprung
        {
            get
            {
                return m_clPntUrsprung;
            }
        }

        public aldenor.GEO.Point3D PntZiel
        {
            get
            {
                return m_clPntZiel;
            }
        }

        public aldenor.GEO.Point3D PntNeu
        {
            get
            {
                return m_clPntNeu;
            }
        }

        public aldenor.GEO.Point3D Verbesserung
        {
            get
            {
                return m_clVerbesserung;
            }
        }

        // Der Circle des Startpunktes
        public VectorDraw.Professional.vdObjects.vdHandle VdCircleHndlUr
        {
            // The circle handles stay null until they are assigned, and this class only stores
            // them.
            get
            {
                return m_VdCircleHndlUr;
            }
            set
            {
                m_VdCircleHndlUr = value;
            }
        }

        public VectorDraw.Professional.vdObjects.vdHandle VdCircleHndlZiel
        {
            get
            {
                return m_VdCircleHndlZiel;
            }
            set
            {
                m_VdCircleHndlZiel = value;
            }
        }

    } // Ende der Klasse...
} // namespace...
