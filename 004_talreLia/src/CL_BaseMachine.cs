namespace talreLia
{
    #region "using"


    using System.Xml.Serialization;

    using VectorDraw.Actions;
    using VectorDraw.Geometry;
    using VectorDraw.Professional.vdCollections;
    using VectorDraw.Professional.vdFigures;
    using VectorDraw.Professional.vdObjects;

    using aldenor.GEO;
    using aldenor.DGM_VD;
    using aldenor.VDRAW;

    #endregion

    /// <summary>
    /// allgemeines Basismodul für Bagger, Raupe, Mobile Mischanlage, Asphaltfertiger, Walze und Container
    /// </summary>
    public class CL_BaseMachine : CL_BaseUnit
    {
        #region "Variablen"
        /// <summary> letzte Richtung bei DrawSchnitt</summary> 
        internal double m_dMemLastRichtung = -100.0;

        /// <summary> von DrawSchnitt verwendet </summary>            
        internal eEquipmentReference m_eEquipmentReference = eEquipmentReference.Right;

        /// <summary> <seealso cref="EquipmentReferencePointPosition">Beschreibung siehe EquipmentReferencePointPosition</seealso> </summary>             
        internal eEquipmentReference m_eEquipmentAutoReference = eEquipmentReference.Right;

        /// <summary>Handle des RefPunktes</summary>
        internal vdHandle m_vdHDL_EquipmentRefPoint = null;

        /// <summary>Handle des Bassispunktes</summary>
        internal vdHandle m_vdHDL_BasePointPosition = null;

        /// <summary>Handle des GPS-Basispunktes</summary>
        internal vdHandle m_vdHDL_GpsPointPosition = null;

        /// <summary> Radius des Refenzpunktes im 3D</summary>   
        internal double m_dRadiusEquipmentRefPoint = 0.1;

        /// <summary> wird in ClipPlaneZylinder (3D-display) verwendet</summary>   
        internal bool m_bDrawGpsPointPosition = true;

        /// <summary> wird in ClipPlaneZylinder (3D-display) verwendet</summary>   
        internal bool m_bShowBasePointPosition = true;

        /// <summary> wird in ClipPlaneZylinder (3D-display) verwendet</summary>   
        internal bool m_bShowEquipmentReferencePoint = true;

        /// <summary> wird beim Zeichnen in 3D verwendet</summary>    
        internal int m_nTransparency = 255;

        // Für ClipPlane
        /// <summary> wird in ClipPlaneZylinder (3D-display) verwendet</summary>   
        internal double m_dClipDistLeft = 5.0;

        /// <summary> wird in ClipPlaneZylinder (3D-display) verwendet</summary>   
        internal double m_dClipDistRight = 5.0;

        #endregion

        #region "Properties"

        /// <summary> 
        /// liefert die GPS-Position des Fahrzeugs
        /// </summary>
        [XmlIgnore]
        public Point3D GPS_Position
        {
            get { return m_clGPS_Position; }
            // Set copies the coordinates into the existing instance instead of replacing the
            // field. A reference obtained earlier from the getter therefore follows later
            // assignments.
            set { m_clGPS_Position.Set(value); }
        }
        internal Point3D m_clGPS_Position;

        /// <summary> Liefert oder setzt den aktuellen Basispunkt. Im gewählten
        /// Bezugssystem wird der eingestellte Basispunkt gezeichnet. Bei manuellen Maschinen
        /// (Baggern) wird der letzt ermittelte Basispunkt von ActualEquipmentReferencePoint geliefert.
        /// </summary>
        [XmlIgnore]
        public virtual Point3D AktBasisPkt
        {						//  nur bei der Raupe redefiniert !!
            // The base class returns a new zero point on every call and discards any value
            // assigned. Only overriding machines keep a base point.
            get { return new Point3D(); }
            set { ; }
        }

        /// <summary>
        /// Parameter, um beim Drehen des Baggeroberteils einen anderen Bezug verwenden zu können<br/>
        /// mögliche Einstellungen: Left, Mid, Right, Auto
        /// </summary>
        [XmlIgnore]
        public virtual eEquipmentReference EquipmentReferencePointPosition
        {
            get { return m_eEquipmentReference; }
            set { m_eEquipmentReference = value; }
        }

        /// <summary> wird in ClipPlaneZylinder (3D-display) verwendet</summary>      
        [XmlIgnore]
        public virtual eEquipmentReference EquipmentAutoReferencePointPosition
        {
            // This is read-only here. It is used whenever Auto is requested as the reference
            // point.
            get { return m_eEquipmentAutoReference; }
        }

        /// <summary> wird in 2D-Display verwendet</summary>      
        public virtual bool ActualEquipmentReferencePointDefinied
        {				//  ist redefiniert in Elementen
            // The base class reports no defined reference point. Callers should check this before
            // relying on ActualEquipmentReferencePoint.
            get { return false; }
        }

        /// <summary>
        /// liefert den aktuellen Basispunkt
        /// </summary>
        public virtual Point3D ActualEquipmentReferencePoint
        {				//  ist redefiniert in Elementen
            // The base returns a new zero point on each call. Changing the returned object has no
            // effect on the machine.
            get { return new Point3D(); }
        }

        /// <summary>
        /// liefert die aktuelle Geräte-Mitte
        /// </summary>
        public virtual Point3D ActualEquipmentMidPoint
        {				//  ist redefiniert in Elementen
            get { return new Point3D(); }
        }

        /// <summary>
        /// Zeichenradius des EquimentRefPots für die 3D-Darstellung
        /// </summary>
        public double RadiusOfEquipmentRefPoint
        {
            // This is the drawing radius of the marker in the 3D view. The default is 0.1.
            get { return m_dRadiusEquipmentRefPoint; }
            set { m_dRadiusEquipmentRefPoint = value; }
        }

        /// <summary>
        /// Zeigt oder löscht den GPS-Bezugspunkt
        /// </summary>
        [XmlIgnore]
        public bool ShowGpsPointPosition
        {
            get { return m_bDrawGpsPointPosition; }
            set
            {
                m_bDrawGpsPointPosition = value;
                // Switching off deletes the marker immediately. Switching on only sets the flag;
                // the marker appears with the next drawing pass.
                if (!m_bDrawGpsPointPosition) DeleteGpsPointPosition();
            }
        }

        /// <summary>
        /// Zeigt oder löscht den Bassispunkt
        /// </summary>
        [XmlIgnore]
        public bool ShowBasePointPosition
        {
            get { return m_bShowBasePointPosition; }
            set
            {
                m_bShowBasePointPosition = value;
                // Switching off also removes the GPS marker, because DeleteBasePointPosition calls
                // DeleteGpsPointPosition. ShowGpsPointPosition stays true, however.
                if (!m_bShowBasePointPosition) DeleteBasePointPosition();
            }
        }

        /// <summary>
        /// Zeigt oder löscht den Gerätebezugspunkt
        /// </summary>
        [XmlIgnore]
        public virtual bool ShowEquipmentReferencePoint
        {
            get { return m_bShowEquipmentReferencePoint; }
            set
            {
                m_bShowEquipmentReferencePoint = value;
                // Switching off removes the marker from the document at once. Switching on waits
                // for the next DrawEquipmentReferencePoint.
                if (!m_bShowEquipmentReferencePoint) DeleteEquipmentReferencePoint();
            }
        }

        /// <summary>
        /// wird in der Baggerkomponente bei der Drehung des Oberteils/Biegarms 
        /// auf False eingestellt, um die Bildschirmerneuerung zu beschleunigen
        /// </summary>
        [XmlIgnore]
        public bool FastDocumentClearing
        {
            get { return m_nFastDocumentClearing; }
            set
            {
                m_nFastDocumentClearing = value;
                // A limit of 100 is used while FastDocumentClearing is on and 1000 otherwise. The
                // value is only stored here and applied elsewhere.
                if (m_nFastDocumentClearing) m_nLimit_ClearDocument = 100;
                else m_nLimit_ClearDocument = 1000;
            }
        }

        /// <summary> wird in ClipPlaneZylinder (3D-display) verwendet</summary>      
        public double ClipDistanceLeft
        {
            get { return m_dClipDistLeft; }
            set { m_dClipDistLeft = value; }
        }

        /// <summary> wird in ClipPlaneZylinder (3D-display) verwendet</summary>      
        public double ClipDistanceRight
        {
            get { return m_dClipDistRight; }
            set { m_dClipDistRight = value; }
        }

        [XmlIgnore]
        public int Transparency
        {
            // The default is 255. The value is only stored here for use when drawing in 3D.
            get { return m_nTransparency; }
            set { m_nTransparency = value; }
        }
        #endregion

        #region virtuelle Methoden

        /// <summary>
        /// liefert den aktuellen Basispunkt oder den letzten berechneten
        /// (redefiniert für mobile Mischanlagen und Containerbagger)
        /// </summary>
        /// <param name="eReference">zu ermittelnder Referenzpunkt</param>
        public virtual Point3D EquipmentReferencePoint(eEquipmentReference eReference)
        {
            // The base returns a zero point for every reference, so height and distance results
            // are meaningful only with an override.
            return new Point3D();
        }

        /// <summary>
        /// liefert die Höhe des aktuellen Basispunktes im NN-System
        /// </summary>
        /// <param name="eRefPoint">zu ermittelnder Referenzpunkt: bei Auto wird der übergebene
        /// Wert EquipmentAutoReferencePoint verwendet</param>
        public double EquipmentHeightNN(eEquipmentReference eRefPoint)
        {
            // Auto is not a physical point. It is resolved to the stored m_eEquipmentAutoReference
            // before the lookup, so overrides of EquipmentReferencePoint never receive Auto from
            // here.
            if (eRefPoint == eEquipmentReference.Auto) return EquipmentReferencePoint(m_eEquipmentAutoReference).Z;
            else return EquipmentReferencePoint(eRefPoint).Z;
        }

        /// <summary>
        /// schaltet zwischen den verschiedenen Gerätebezugspunkten um
        /// </summary>
        public virtual eEquipmentReference IncrementEquipmentReferencePoint()
        {
            // The cycle runs Left, Mid, Right, Auto and then back to Left. Stepping with +1
            // depends on the declared order of eEquipmentReference, with Auto as the last member
            // the increment reaches. Reordering the enum changes the cycle.
            if (m_eEquipmentReference == eEquipmentReference.Auto)
                m_eEquipmentReference = eEquipmentReference.Left;
            else
                m_eEquipmentReference = (eEquipmentReference)((int)m_eEquipmentReference + 1);

            return m_eEquipmentReference;
        }
        #endregion

        #region "öffentliche Methoden"
        /// <summary>
        /// zu den vorhandenen Sollprofilen wird die Höhendifferenz berechnet mit Berücksichtigung
        /// des optionalen Vertikalversatzes <br/>
        /// verwendet in obsanix!GPS_Bagger.frmBaggerMenuAll, obsanixGPS_Caterpillar.frmGPS_Raupe_Main
        /// </summary>
        /// <returns>returns  die gerundete Differenz </returns>
        public double DeltaHeightToSelectedFigure(double dVerticalOffset)
        {
            // The height difference to the profiles is taken at the current reference point rather
            // than at a chosen Left, Mid or Right point.
            return base.DeltaHeightToSelectedFigure(ActualEquipmentReferencePoint, dVerticalOffset);
        }

        /// <summary>
        /// zu den vorhandenen Sollprofilen wird die Höhendifferenz berechnet mit Berücksichtigung
        /// des optionalen Vertikalversatzes<br/>
        /// verwendet in obsanix!GPS_Bagger.frmBaggerMenuAll, 
        /// </summary>
        /// <returns>returns  die gerundete Differenz </returns>
        public double DeltaHeightToSelectedFigure(eEquipmentReference eRefPoint, double dVerticalOffset)
        {
            // The reference point is taken as returned by EquipmentReferencePoint, including for
            // Auto. Only EquipmentHeightNN resolves Auto first.
            Point3D p1 = EquipmentReferencePoint(eRefPoint);
            return base.DeltaHeightToSelectedFigure(p1, dVerticalOffset);
        }

        /// <summary>
        // let den kürzesten Abstand zu einem Profilelement vom Bagger-RefPunkt 
        // berücksichtigt ClipPlane XY = m_x0-Koordinaten des Baggers
        // Compare tolerance: 0.0005m = 5e-4 m
        /// </summary>
        public double DistanceToSelectedFigure(double dRotation, Point3D clRefPunkt, ref Point3D clLotPunkt)
        {
            // The foot point of the shortest distance is returned through clLotPunkt.
            return m_liSelectedFigures.DistanceToSelectedFigure(dRotation, clRefPunkt, ref clLotPunkt);
        }

        /// <summary>
        // let den kürzesten Abstand zu einem Profilelement von dem aktuellen Bagger-EquipRefPunkt 
        // berücksichtigt ClipPlane XY = m_x0-Koordinaten des Baggers
        // Compare tolerance: 0.0005m = 5e-4 m
        // dRotation: Richtung Y (verwendet in GPS_Bagger.frmConstruction)
        // Compare tolerance: 0.0005m = 5e-4 m
        /// </summary>
        public double DistanceToSelectedFigure(double dRotation)
        {
            // The property point is copied, so the distance calculation works on its own instance.
            Point3D clRefPunkt = new Point3D(ActualEquipmentReferencePoint);
            Point3D clLotPunkt = new Point3D();
            // The foot point is discarded; use the overload with ref clLotPunkt to obtain it.
            return DistanceToSelectedFigure(dRotation, clRefPunkt, ref clLotPunkt);
        }

        /// <summary>
        // let den kürzesten Abstand zu einem Profilelement von dem aktuellen Bagger-EquipRefPunkt 
        // berücksichtigt ClipPlane XY = m_x0-Koordinaten des Baggers
        // Compare tolerance: 0.0005m = 5e-4 m
        // dRotation: Richtung Y (verwendet in GPS_Bagger.frmConstruction)
        // Compare tolerance: 0.0005m = 5e-4 m
        /// </summary>
        public double DistanceToSelectedFigure(double dRotation, ref Point3D clLotPunkt)
        {
            // Same as above, but the caller receives the foot point.
            Point3D clRefPunkt = new Point3D(ActualEquipmentReferencePoint);
            return DistanceToSelectedFigure(dRotation, clRefPunkt, ref clLotPunkt);
        }

        /// <summary>
        // let den kürzesten Abstand zu einem Profilelement von dem aktuellen Bagger-LinkerRefPunkt 
        // berücksichtigt ClipPlane XY = m_x0-Koordinaten des Baggers
        // Compare tolerance: 0.0005m = 5e-4 m
        // dRotation: Richtung Y (verwendet in GPS_Bagger.frmConstruction)
        // Compare tolerance: 0.0005m = 5e-4 m
        /// </summary>
        public double DistanceToSelectedFigure(double dRotation, eEquipmentReference eRefPoint)
        {
            Point3D clRefPunkt = new Point3D();
            Point3D clLotPunkt = new Point3D();
            // The reference point is copied into a local instance before use.
            clRefPunkt.Set(EquipmentReferencePoint(eRefPoint));
            return DistanceToSelectedFigure(dRotation, clRefPunkt, ref clLotPunkt);
        }

        /// <summary>
        // let den kürzesten Abstand zu einem Profilelement von dem aktuellen Bagger-LinkerRefPunkt 
        // berücksichtigt ClipPlane XY = m_x0-Koordinaten des Baggers
        // Compare tolerance: 0.0005m = 5e-4 m
        // dRotation: Richtung Y (verwendet in GPS_Bagger.frmConstruction)
        // Compare tolerance: 0.0005m = 5e-4 m
        /// </summary>
        public double DistanceToSelectedFigure(double dRotation, eEquipmentReference eRefPoint, ref Point3D clLotPunkt)
        {
            Point3D clRefPunkt = new Point3D();
            // The point is copied, so the object returned by EquipmentReferencePoint is not passed
            // on directly.
            clRefPunkt.Set(EquipmentReferencePoint(eRefPoint));
            return DistanceToSelectedFigure(dRotation, clRefPunkt, ref clLotPunkt);
        }

        /// <summary>
        /// berechnet die dierekte Höhe des Geräts zum DGM 
        /// </summary>
        /// <param name="clMelbeVik_VD_Akt">aktuelles VD-DGM</param>
        /// <param name="dVerticalOffset">Aufmass des Referenzpunktes über
        /// der Drehachse + ggf. </param>
        /// <returns>Abweichung zur Höhe des DGM, NaN bei ungültigem DGM</returns>
        public double EquipmentDeltaHeightToDgm(CL_melbeVik_VDRAW clMelbeVik_VD_Akt, double dVerticalOffset)
        {
            // The index is passed by reference into the interpolation. It starts at -1 on every
            // call, so no search position carries over between calls.
            int nI = -1;

            if (clMelbeVik_VD_Akt == null) return double.NaN;

            // A copy of the current reference point is taken. The interpolation below then works
            // on a second copy.
            Point3D clMidPoint = new Point3D(ActualEquipmentReferencePoint);
            // This point is a separate copy because InterpolPktHoehe is passed it by reference and
            // its Z is then read as the terrain height. clMidPoint keeps the machine height for
            // the subtraction.
            Point3D clActDgmPoint = new Point3D(clMidPoint);
            // If the position lies outside the terrain model or interpolation fails, the result is
            // NaN and no height is returned.
            if (!clMelbeVik_VD_Akt.InterpolPktHoehe(clActDgmPoint, ref nI)) return double.NaN;

            // Machine Z minus terrain Z plus offset. For example, 101.20 - 100.85 + 0.10 gives
            // 0.45 above the terrain. A negative result means below the terrain.
            double dDeltaHeight = clMidPoint.Z - clActDgmPoint.Z + dVerticalOffset;
            return dDeltaHeight;
        }

        public double EquipmentDeltaHeightToDgm(CL_melbeVik_VDRAW clMelbeVik_VD_Akt,
            eEquipmentReference eRefPoint, double dVerticalOffset)
        {
            // A missing terrain model yields NaN, so callers must test with double.IsNaN rather
            // than compare against a number.
            if (clMelbeVik_VD_Akt == null) return double.NaN;

            // The returned point is used directly. Only its copy is handed to the interpolation.
            Point3D clMidPoint = EquipmentReferencePoint(eRefPoint);
            Point3D clActDgmPoint = new Point3D(clMidPoint);
            // The index starts at -1 on each call, as in the overload without a reference point.
            int nI = -1;

            if (!clMelbeVik_VD_Akt.InterpolPktHoehe(clActDgmPoint, ref nI))
            {
                return double.NaN;
            }

            double dDeltaHeight = clMidPoint.Z - clActDgmPoint.Z + dVerticalOffset;
            return dDeltaHeight;
        }

        /// <summary>
        /// berechnet die dierekte Höhe des Geräts zum DGM 
        /// </summary>
        /// <param name="eRefPoint">Gerätereferenzpunkt für den die Höhe errechnet
        /// werden soll</param>
        /// <param name="dVerticalOffset">Aufmass des Referenzpunktes über
        /// der Drehachse</param>
        public double EquipmentDeltaHeightToDgm(eEquipmentReference eRefPoint, double dVerticalOffset)
        {
            // This overload uses the stored current terrain model. If none is set, it returns NaN
            // without falling back to the profiles.
            if (m_clMelbeVik_VD_Akt == null) return double.NaN;

            return EquipmentDeltaHeightToDgm(m_clMelbeVik_VD_Akt, eRefPoint, dVerticalOffset);
        }
        /// <summary>
        /// berechnet die dierekte Höhe des Geräts zum DGM 
        /// </summary>
        /// <param name="clMelbeVik_VD_Akt">aktuelles VD-DGM</param>
        /// <param name="dVerticalOffset">Aufmass des Referenzpunktes über
        /// der Drehachse + ggf. </param>
        /// <returns>Abweichung zur Höhe des DGM, NaN bei ungültigem DGM</returns>
        public double EquipmentDeltaHeight(CL_melbeVik_VDRAW clMelbeVik_VD_Akt,
            double dVerticalOffset)
        {
            // A terrain model takes precedence over the selected profiles. The profiles are used
            // only when no model is passed. With neither a model nor a selected profile, the
            // result is NaN.
            if (clMelbeVik_VD_Akt != null)
            {
                return EquipmentDeltaHeightToDgm(clMelbeVik_VD_Akt, dVerticalOffset);
            }
            // Without a terrain model, at least one selected profile is needed.
            if (m_liSelectedFigures.Count > 0)
                return DeltaHeightToSelectedFigure(dVerticalOffset);
            else return double.NaN;
        }
        /// <summary>
        /// berechnet die dierekte Höhe des Geräts zum DGM 
        /// </summary>
        /// <param name="clMelbeVik_VD_Akt">aktuelles VD-DGM</param>
        /// <param name="eRefPoint">Gerätereferenzpunkt für den die Höhe errechnet
        /// werden soll</param>
        /// <param name="dVerticalOffset">Aufmass des Referenzpunktes über
        /// der Drehachse</param>
        /// <returns>Abweichung zur Höhe des DGM, NaN bei ungültigem DGM</returns>
        public double EquipmentDeltaHeight(CL_melbeVik_VDRAW clMelbeVik_VD_Akt,
            eEquipmentReference eRefPoint, double dVerticalOffset)
        {
            // Same order as above: the terrain model first, then the selected profiles, otherwise
            // NaN.
            if (clMelbeVik_VD_Akt != null)
            {
                return EquipmentDeltaHeightToDgm(clMelbeVik_VD_Akt, eRefPoint, dVerticalOffset);
            }
            if (m_liSelectedFigures.Count > 0)
                return DeltaHeightToSelectedFigure(eRefPoint, dVerticalOffset);
            else return double.NaN;
        }
        #endregion "öffentliche Methoden"

        #region "protected/private Methoden"
        #region "exportierte interne(Basis)Methoden"

        /// <summary>
        /// löscht den GpsPointPosition Punkt
        /// </summary>
        internal virtual void DeleteGpsPointPosition()
        {
            if (m_vdHDL_GpsPointPosition != null)
            {
                vdPolyface clTempPolyface;

                // nach dem Deleted = true; werden dann die Objekte physikalisch gelöscht!
                clTempPolyface = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_GpsPointPosition,
                    typeof(vdPolyface));
                // The entity is flagged as deleted, updated and invalidated so that its drawn area
                // is refreshed. The object is not removed from the document directly.
                clTempPolyface.Deleted = true;
                clTempPolyface.Update();
                clTempPolyface.Invalidate();

                // The handle is cleared so that a repeated call does nothing. It also lets the
                // next draw store a fresh handle.
                m_vdHDL_GpsPointPosition = null;
            }
        }

        /// <summary>
        /// löscht den Basispunkt
        /// </summary>
        public virtual void DeleteBasePointPosition()
        {
            if (m_vdHDL_BasePointPosition != null)
            {
                vdPolyface clTempPolyface;

                // nach dem Deleted = true; werden dann die Objekte physikalisch gelöscht!
                clTempPolyface = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_BasePointPosition,
                    typeof(vdPolyface));
                // Same deletion sequence as for the GPS marker: flag, update, invalidate.
                clTempPolyface.Deleted = true;
                clTempPolyface.Update();
                clTempPolyface.Invalidate();

                // The handle is cleared so that a later call skips the lookup.
                m_vdHDL_BasePointPosition = null;
            }

            // This runs even when no base point marker exists, so deleting the base point always
            // takes the GPS marker with it.
            DeleteGpsPointPosition();
        }

        /// <summary>
        /// zeichnet den aktuellen EquipmentReferencePoint des Gerätes
        /// </summary>
        public virtual void DrawEquipmentReferencePoint()
        {
        }

        /// <summary>
        /// löscht den aktuellen und zeichnet einen neuen EquipmentReferencePoint
        /// </summary>
        public void ReDrawEquipmentReferencePoint()
        {
            // zuerst alten löschen
            if (m_vdHDL_EquipmentRefPoint != null)
            {
                // The old marker is removed through the helper before a new one is drawn. This
                // keeps only one reference point marker in the document.
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHDL_EquipmentRefPoint);
                // The handle is cleared before drawing, so an override that does not draw leaves
                // no stale handle behind.
                m_vdHDL_EquipmentRefPoint = null;
            }

            // neuen in das Document zeichnen
            DrawEquipmentReferencePoint();

            //  Document erneuern
            m_vdDocument.Redraw(true);
        }

        /// <summary>
        /// löscht den aktuellen  EquipmentReferencePoint aus dem Document
        /// </summary>
        public void DeleteEquipmentReferencePoint()
        {
            // zuerst alten löschen
            if (m_vdHDL_EquipmentRefPoint != null)
            {
                // nach dem Deleted = true; werden dann die Objekte physikalisch gelöscht!
                vdPolyface clTempPolyface = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_EquipmentRefPoint,
                    typeof(vdPolyface));
                // This removes the marker only. The show flag is not touched here.
                clTempPolyface.Deleted = true;
                clTempPolyface.Update();
                clTempPolyface.Invalidate();

                // Clearing the handle makes a second delete, or a later
                // ReDrawEquipmentReferencePoint, skip the removal.
                m_vdHDL_EquipmentRefPoint = null;
            }
        }

        // virtual Methoden die in untergeordneten Komponenten 
        //  spezialisiert werden können

        /// <summary>
        /// Virtuelle Methode zeichnet den Schnitt der aktuelle Maschine bei der aktuellen Richtung
        /// </summary>
        public virtual void DrawSchnitt(double dParRotation, eView eAktView)
        {
            //  wird für die Raupe und den Bagger redefiniert
            ;
        }

        /// <summary>
        /// Virtuelle Methode zeichnet den Schnitt der aktuelle Maschine bei der Letzen Richtung erneut
        /// </summary>
        public virtual void ReDrawSchnitt(bool bDGMon)
        {
            //  wird für die Raupe und den Bagger redefiniert
            m_bDGM_On = bDGMon;
            // The section is redrawn with the direction stored in m_dMemLastRichtung. Until a
            // DrawSchnitt override stores a direction, this is the initial value -100.0. The base
            // DrawSchnitt itself does nothing.
            DrawSchnitt(m_dMemLastRichtung, m_eAktView);
        }

        /// <summary>
        /// virtuelle Methode für einen globalen Zoom in 3D auf alle 3D-Entitäten im Document
        /// wird nur für die Geräte redefiniert die 3D-Ansichten können.
        /// </summary>
        public virtual void ZoomCenter3D(eView eNewView)
        {
            //  wird für die Raupe und den Bagger redefiniert
        }
        #endregion exportierte interne(Basis)Methoden
        #endregion "protected/private Methoden"
    }
}
