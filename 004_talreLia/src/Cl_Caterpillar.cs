/*
 * Models a tracked machine that carries a shield, and draws it in a VectorDraw document.
 * DataChanged takes the measured GPS position, heading and two tilts and hands them to the shared
 * Cl_Shield. From these the shield computes the world points (base point, bottom corners, mid
 * point and reference point) that the height queries, marker drawing, cut and camera code read.
 * Initialize_VD must run before any drawing, because every VectorDraw call goes through the
 * document it stores. Draw is the render pass: it re-inserts and rotates the shield and body
 * blocks, moves the marker spheres, sets the view and now and then purges the document. The object
 * can also be written to and read back from XML.
 */
using System;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Geometry;
using aldenor.GEO;
using aldenor.DGM_VD;
using aldenor.VDRAW;
using obmeno.Util;

namespace talreLia
{
    
    /// <summary>
    /// Caterpillar with shield
    /// </summary>
    public class Cl_Caterpillar : talreLia.CL_BaseMachine
    {
        #region Variablen

        // Oberwagen und Kette
        internal Point3D m_clAktBasePnt;
        /// <summary>
        /// Created by the field initializer so the constructor's call to Initialize can already
        /// write its dimensions. All world points used by this class are read from this object.
        /// </summary>
        internal Cl_Shield m_clShield = new Cl_Shield();
        /// <summary>
        /// Handles of inserted entities are kept so later passes can find the same entity again
        /// through FindFromHandle. The code then moves, restyles or deletes that entity instead of
        /// losing track of it.
        /// </summary>
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Caterpillar   = null;
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_CaterpillarTrack = null;
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_Shield        = null;
        internal VectorDraw.Professional.vdObjects.vdHandle m_vdHDL_GpsStab       = null;
        /// <summary>
        /// Groups the inserted block references. Update_* can erase them in one call, and Draw can
        /// pass them as one set to the RotateElements_* methods.
        /// </summary>
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Caterpillar = null;
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Shield      = null;
        /// <summary>
        /// Last drawn position of each marker. The drawing methods move an existing sphere by the
        /// difference between the new point and this one. This value must therefore be updated
        /// after every move, or the next offset would repeat the previous one.
        /// </summary>
        internal Point3D m_clLastShieldRefPoint    = null;
        internal Point3D m_clLastBasePointPosition = null;
        internal Point3D m_clLastGpsPointPosition  = null;

        /// <summary>
        /// X, Y and Z are passed as the three scale factors of the body block insertion in
        /// Insert_Caterpillar.
        /// </summary>
        internal Point3D m_clSizeOberwagen = new Point3D(3.2, 1.5, 1.5);
        /// <summary>
        /// Scale factors for the track block insertion, used the same way as the body size.
        /// </summary>
        internal Point3D m_clSizeKette = new Point3D(3.2,1.8,0.75);

        /// <summary>
        /// Used only by the Lengthwise view in SetView. There they are added to the base-to-mid
        /// distance to place the front and back clip planes.
        /// </summary>
        internal double m_dClipDistShieldBack  = 1.0;
        internal double m_dClipDistShieldFront = 1.0;

        /// <summary>
        /// Block names stay empty until Initialize_VD stores the names handed in by the caller.
        /// </summary>
        internal string m_csBlockCaterpillar = string.Empty;
        internal string m_csBlockCaterpillarTrack = string.Empty;
        internal string m_csBlockShield      = string.Empty;

        /// <summary>
        /// Layers for the entities. The DGM layer is passed to the cut drawing in DrawSchnitt.
        /// </summary>
        internal string m_csLayerCaterpillar = "OBMENO_Pilot_1";
        internal string m_csLayerShield      = "OBMENO_Pilot_2";
        internal string m_csLayerCaterpillarDGM = "OBMENO_Pilot_3";
       #endregion

        #region Konstruktor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Cl_Caterpillar()
        {
            // Runs the override below, so the base point, GPS point and shield geometry exist
            // before the first DataChanged or any XML deserialization fills values in.
            Initialize();
        }
        #endregion

        #region Properties

        [System.Xml.Serialization.XmlIgnore]
        /// <summary>
        /// Property Shield
        /// </summary>
        public Cl_Shield Shield
        {
            get { return m_clShield; }
            set { m_clShield = value; }
        }
        [System.Xml.Serialization.XmlIgnore]
        /// <summary>
        /// Property Base_Point
        /// </summary>
        public override Point3D AktBasisPkt
        {
            get { return m_clAktBasePnt;  }
            // Copies the coordinates of value into the existing point instead of replacing the
            // reference. Code that already holds the point returned by the getter sees the new
            // position.
            set { m_clAktBasePnt.Set(value);  }
        }

        /// <summary>
        /// Gibt zurück, ob ein Bezugspunkt man Schild definiert ist
        /// </summary>
        public override bool ActualEquipmentReferencePointDefinied
        {
            // A NaN X coordinate in the shield's reference point is the marker for "no reference
            // point". Without a shield the answer is false.
            get { if (m_clShield != null) return !double.IsNaN(m_clShield.ActualReferencePoint.X);
                  else                    return false; }
        }

        /// <summary>
        /// Gibt den Bezugspunkt am Schild zurück
        /// </summary>
        public override Point3D ActualEquipmentReferencePoint
        {
            // Returns a new point built from the shield's reference point, so callers can change
            // it without moving the shield's own point. Without a shield an empty Point3D is
            // returned.
            get { if (m_clShield != null) return new Point3D(m_clShield.ActualReferencePoint);
                  else                    return new Point3D();
            }
        }

        /// <summary>
        /// Property PixSize_Oberwagen
        /// </summary>
        public Point3D Size_Superstructure
        {
            get { return m_clSizeOberwagen; }
            set { m_clSizeOberwagen = value; }
        }
        /// <summary>
        /// Property PixSize_Kette
        /// </summary>
        public Point3D Size_Crawler
        {
            get { return m_clSizeKette; }
            set { m_clSizeKette = value; }
        }

        /// <summary>
        /// Property ClipDistanceShieldBack 
        /// </summary>
        public double ClipDistanceShieldBack 
        {
            get { return m_dClipDistShieldBack; }
            set { m_dClipDistShieldBack = value; }
        }
        /// <summary>
        /// Property ClipDistanceShieldFront 
        /// </summary>
        public double ClipDistanceShieldFront 
        {
            get { return m_dClipDistShieldFront; }
            set { m_dClipDistShieldFront = value; }
        }

        #endregion


        #region Equipment Referenz 

        /// <summary>
        /// Gibt die Koordinate des entsprechenden Bezugspunktes am Schild zurück
        /// </summary>
        /// <param name="eReference"></param>
        /// <returns></returns>
        public override Point3D EquipmentReferencePoint(eEquipmentReference eReference)
        {
            Point3D clPkt = new Point3D();
            // Only Left, Middle and Right copy a shield point. Auto or any other value leaves
            // clPkt as it was constructed.
            switch (eReference)
            {
                case eEquipmentReference.Left:
                    {
                        clPkt.Set(m_clShield.m_cl_Shield_WorldBottomLeft);
                        break;
                    }
                case eEquipmentReference.Middle:
                    {
                        clPkt.Set(m_clShield.ActualMidPoint);
                        break;
                    }
                case eEquipmentReference.Right:
                    {
                        clPkt.Set(m_clShield.m_cl_Shield_WorldBottomRight);
                        break;
                    }
            }
            return clPkt;
        }
        #endregion


        #region Data

        /// <summary>
        /// Initialisiert die OBMENO - spezifischen Parameter
        /// </summary>
        public override void Initialize()
        {
            // Fresh instances for the GPS and base point. The AktBasisPkt setter and DataChanged
            // later copy coordinates into these objects, so they must not be null.
            m_clGPS_Position = new Point3D();
            m_clAktBasePnt = new Point3D();
            
            #region Schildgeometrie

            // Shield-local offsets relative to the left antenna, which sits at the origin. The
            // bottom corners lie at Y 0.5 and -2.0, which are 2.5 apart and match m_dWidth below.
            // Both share X 0.3 and Z -1.8.
            m_clShield.m_clDimensions.m_cl_GPS_AntennaLeft.Set(0.000000, 0.000000, 0.000000);
            m_clShield.m_clDimensions.m_cl_GPS_AntennaRight.Set(0.000000, -1.5, 0.000000);
            m_clShield.m_clDimensions.m_cl_Shield_BottomLeft.Set(0.300000, 0.500000, -1.800000);
            m_clShield.m_clDimensions.m_cl_Shield_BottomRight.Set(0.300000, -2.000000, -1.800000);
            m_clShield.m_clDimensions.m_cl_BasePoint_Caterpillar.Set(-0.600000, -0.750000, -0.800000);
            m_clShield.m_clDimensions.m_cl_BasePoint_CaterpillarTrack.Set(-0.600000, -0.750000, -0.800000);

            // Height and width are also the scale factors for the shield block in Insert_Shield:
            // width for X and Y, height for Z.
            m_clShield.m_clDimensions.m_dHight = 1.25;
            m_clShield.m_clDimensions.m_dWidth = 2.5;
            // Called after all dimensions are set. Any later change to these values needs another
            // Calibration call to take effect.
            m_clShield.m_clDimensions.Calibration();
            #endregion
        }

        #endregion


        #region Data_Changed

        /// <summary>
        /// 
        /// </summary>
        /// <param name="clNewPosition">
        /// The new measured GPS-Position
        /// </param>
        /// <param name="dNewRichtung">
        /// The new measured Angle
        /// </param>
        /// <param name="dNewNeigung_X">
        /// The new measured Tilt of X-Axis 
        /// </param>
        /// <param name="dNewNeigung_Y">
        /// The new measured Tilt of Y-Axis 
        /// </param>
        public void DataChanged(Point3D clNewPosition,double dNewRichtung,double dNewNeigung_X,double dNewNeigung_Y)
        {
            // While this flag is set, the whole update is skipped, including the rubberband
            // drawing.
            if(m_DoNotChangePoint) return;
            
            // Any exception from the position update is swallowed. The rubberband below then works
            // with whatever points the shield held before.
            try
            {
                m_clGPS_Position.Set(clNewPosition);
                
                // The order of the arguments differs from this method's own signature: tilt X,
                // tilt Y, then heading. All angles are given in degrees.
                m_clShield.SetPosition(clNewPosition,dNewNeigung_X,dNewNeigung_Y,dNewRichtung,eAldenorUnitAngle.Grad);
                
                // Copied only after SetPosition, because the shield computes its base point from
                // the new position.
                m_clAktBasePnt.Set(m_clShield.m_cl_Shield_BasePoint);
            }
            catch{}
            
            // Equipment - Reverence-Point
            if (m_eEquipmentReference == eEquipmentReference.Auto)
            {
                // In Auto mode DrawRubberband receives both world bottom corners and chooses a
                // reference through the ref argument. Writing that choice back to the shield makes
                // ActualReferencePoint follow it.
                DrawRubberband(m_clShield.ShieldPosition_WorldBottomLeft, m_clShield.ShieldPosition_WorldBottomRight, ref m_eEquipmentAutoReference);
                m_clShield.ReferencePointPosition = m_eEquipmentAutoReference;
            }
            else  DrawRubberband(m_clShield.ActualReferencePoint); // Gummiband zeichnen
        }
        #endregion

        #region ShieldDeltaHeight

        /// <summary>
        /// Gibt die aktuelle Differenz der Schildhöhe über NN zurück
        /// </summary>
        /// <param name="clMelbeVik_VD_Akt"></param>
        /// <param name="dVerticalOffset"></param>
        /// <returns>NaN falls es NN nicht berechnet werden konnte</returns>
        public double ShieldDeltaHeightToDgm(CL_melbeVik_VDRAW clMelbeVik_VD_Akt, double dVerticalOffset)
        {
            // With no terrain model there is nothing to compare against, so NaN is returned.
            if (clMelbeVik_VD_Akt == null) return double.NaN;

            int zone = -1;
            // Two copies of the reference point: the interpolation writes the terrain height into
            // clPos_InDGM, while clPos_Akt keeps the shield height.
            Point3D clPos_Akt = new Point3D(m_clShield.ActualReferencePoint);
            Point3D clPos_InDGM = new Point3D(clPos_Akt);
            // If InterpolPktHoehe reports failure, NaN is returned and no difference is formed.
            if (!clMelbeVik_VD_Akt.InterpolPktHoehe(clPos_InDGM, ref zone)) return double.NaN;

            // Shield Z minus terrain Z plus the offset. For example, 102.30 - 102.10 + (-0.05)
            // gives 0.15, so a positive result means the shield is above the model.
            double dDeltaZ = clPos_Akt.Z - clPos_InDGM.Z + dVerticalOffset; 
            return dDeltaZ;
        }
        
        /// <summary>
        /// Gibt die aktuelle Differenz der <i>gewählten Schildhöhe</i> über NN zurück
        /// </summary>
        /// <param name="clMelbeVik_VD_Akt"></param>
        /// <param name="eRefPoint"></param>
        /// <param name="dVerticalOffset"></param>
        /// <returns>NaN falls es NN nicht berechnet werden konnte</returns>
        public double ShieldDeltaHeightToDgm(CL_melbeVik_VDRAW clMelbeVik_VD_Akt, eEquipmentReference eRefPoint, double dVerticalOffset)
        {
            if (clMelbeVik_VD_Akt == null) return double.NaN;

            //
            // gewählter Referenzpunkt
            //
            Point3D clPos_Akt = new Point3D();
            // Same choice as in EquipmentReferencePoint. For Auto or any other value, clPos_Akt
            // stays as constructed, and that point is interpolated.
            switch (eRefPoint)
            {
                case eEquipmentReference.Left:
                    {
                        clPos_Akt.Set(m_clShield.m_cl_Shield_WorldBottomLeft);
                        break;
                    }
                case eEquipmentReference.Middle:
                    {
                        clPos_Akt.Set(m_clShield.ActualMidPoint);
                        break;
                    }
                case eEquipmentReference.Right:
                    {
                        clPos_Akt.Set(m_clShield.m_cl_Shield_WorldBottomRight);
                        break;
                    }
            }

            Point3D clPos_InDGM = new Point3D(clPos_Akt);
            int zone = -1;
            if (!clMelbeVik_VD_Akt.InterpolPktHoehe(clPos_InDGM, ref zone)) return double.NaN;

            double dDeltaZ = clPos_Akt.Z - clPos_InDGM.Z + dVerticalOffset; 
            return dDeltaZ;
        }
        /// <summary>
        /// Gibt die aktuelle Differenz der <i>gewählten Schildhöhe</i> über NN zurück
        /// </summary>
        /// <param name="eRefPoint"></param>
        /// <param name="dVerticalOffset"></param>
        /// <returns>NaN falls es NN nicht berechnet werden konnte</returns>
        public double ShieldDeltaHeightToDgm(eEquipmentReference eRefPoint, double dVerticalOffset)
        {
            // Uses the model held in m_clMelbeVik_VD_Akt. Returns NaN when that field is null.
            if (m_clMelbeVik_VD_Akt == null) return double.NaN;

            return  ShieldDeltaHeightToDgm(m_clMelbeVik_VD_Akt, eRefPoint, dVerticalOffset);
        }

        /// <summary>
        /// Berechnet die effektive delta heigth bezogen auf die Vertical Offset Epsilon
        /// </summary>
        /// <param name="clMelbeVik_VD_Akt"></param>
        /// <param name="dVerticalOffset"></param>
        /// <returns></returns>
        public double ShieldDeltaHeight(CL_melbeVik_VDRAW clMelbeVik_VD_Akt, double dVerticalOffset) 
        {
            // The terrain model takes precedence. Selected figures are used only when no model is
            // given. With neither, the result is NaN.
            if (clMelbeVik_VD_Akt != null)
            {
                return ShieldDeltaHeightToDgm(clMelbeVik_VD_Akt, dVerticalOffset);
            }
            else if (m_liSelectedFigures.Count > 0)
            {
                return DeltaHeightToSelectedFigure(dVerticalOffset); 
            }
            return double.NaN;
        }

        /// <summary>
        /// Berechnet die effektive delta heigth bezogen auf die Vertical Offset Epsilon
        /// </summary>
        /// <param name="clMelbeVik_VD_Akt"></param>
        /// <param name="eRefPoint"></param>
        /// <param name="dVerticalOffset"></param>
        /// <returns></returns>
        public double ShieldDeltaHeight(CL_melbeVik_VDRAW clMelbeVik_VD_Akt, eEquipmentReference eRefPoint, double dVerticalOffset)
        {
            // Same precedence as the overload above, but the chosen reference point is passed on
            // to both targets.
            if (clMelbeVik_VD_Akt != null)
            {
                return ShieldDeltaHeightToDgm(clMelbeVik_VD_Akt, eRefPoint, dVerticalOffset);
            }
            else if (m_liSelectedFigures.Count > 0)
            {
                return DeltaHeightToSelectedFigure(eRefPoint, dVerticalOffset); 
            }
            return double.NaN;
        }

        /// <summary>
        /// Gibt die Höhe (NN) des Referenzpunktes zurück
        /// </summary>
        /// <param name="eRefPoint"></param>
        /// <returns></returns>
        public double ShieldHeightNN(eEquipmentReference eRefPoint)
        {
            // Returns the absolute Z of the chosen point, not a difference. Auto and any other
            // value fall through to the mid point at the end.
            switch (eRefPoint)
            {
                case eEquipmentReference.Left:
                    {
                        return m_clShield.m_cl_Shield_WorldBottomLeft.Z;
                    }
                case eEquipmentReference.Middle:
        	        {
                        return m_clShield.ActualMidPoint.Z;
                    }
                case eEquipmentReference.Right:
                    {
                        return m_clShield.m_cl_Shield_WorldBottomRight.Z;
                    }
            }
            return  m_clShield.ActualMidPoint.Z; 
        }
        #endregion
        #region Equipment Reference Point

        /// <summary>
        /// Sets the next reference point
        /// </summary>
        /// <returns></returns>
        public override eEquipmentReference IncrementEquipmentReferencePoint()
        {
        	// The base class advances m_eEquipmentReference. Copying the new value to the shield
        	// makes its ActualReferencePoint follow the selection.
        	base.IncrementEquipmentReferencePoint();
        	if (m_clShield != null) m_clShield.ReferencePointPosition = m_eEquipmentReference;
        	return m_eEquipmentReference;
        }
        #endregion
        #region VD Specific
        /// <summary>
        /// Physikalische Initialisierung (VectorDraw)
        ///   gespeicherte Blöcke in den Graphking eintragen und jeweilige Namen vergeben.
        /// </summary>
        /// <param name="vdDoc"></param>
        /// <param name="csBlockOberwagen"></param>
        /// <param name="csBlockKette"></param>
        /// <param name="csBlockShield"></param>
        /// <param name="nPickSize"></param>
        public void Initialize_VD(VectorDraw.Professional.vdObjects.vdDocument vdDoc, string csBlockOberwagen, string csBlockKette, string csBlockShield,int nPickSize)
        {
            // The document is stored here and also shared with the selected-figures list. Every
            // later insert, lookup and redraw relies on it.
            m_vdDocument = vdDoc;
            m_liSelectedFigures.m_vdDocument = vdDoc;
            m_csBlockCaterpillar = csBlockOberwagen;
            m_csBlockCaterpillarTrack = csBlockKette;
            m_csBlockShield = csBlockShield;
            // The pick size is set on the document's global render properties, so it affects the
            // whole document, not only this machine.
            m_vdDocument.GlobalRenderProperties.PickSize = nPickSize;
        }
        #endregion

        #region Insert
        /// <summary>
        /// Fügt den Schild mit seiner 3D_Geometrie in das Graphking ein (VectorDraw Implementierung)
        /// </summary>
        private void Insert_Shield()
        {
            try
            {
                // The block is inserted at the shield base point with rotation 0. Its orientation
                // is applied afterwards by the RotateElements_* calls in Draw.
                m_vdHDL_Shield = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, m_csBlockShield, m_clShield.m_cl_Shield_BasePoint,
                                                             m_clShield.m_clDimensions.m_dWidth, m_clShield.m_clDimensions.m_dWidth, m_clShield.m_clDimensions.m_dHight,
                                                             0.0, m_csLayerShield, null);

                // The new insert is looked up by its handle so its pen colour and alpha
                // transparency can be set. Update and Invalidate then apply the change.
                vdInsert vdInsert = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Shield, typeof(vdInsert));
                vdInsert.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdInsert.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdInsert.TransparencyMethod = vdFigure.TransparencyMethodEnum.vdMethodUseColorAlpha;
                vdInsert.Update();
                vdInsert.Invalidate();

                // The collection is created on first use. If any step fails, only a log line is
                // written, and the shield stays undrawn for this pass.
                if (m_vdEnts_Shield == null) m_vdEnts_Shield = new vdEntities();
                m_vdEnts_Shield.AddItem(vdInsert);
            }
            catch
            {
                Logger.writeToLogFile("Exception caught: Insert_Shield");
            }
        }

        /// <summary>
        /// Entfernt den Schild aus dem Graphking und fügt ihn wieder ein
        /// </summary>
        private void Update_Shield()
        {
            // Entfernen
            if (m_vdEnts_Shield != null)
            {
                // EraseAll marks the old entities erased in the document, and RemoveAll empties
                // the collection. The fresh insert is then the only member that Draw rotates. Draw
                // purges erased items periodically with ClearEraseItems.
                m_vdEnts_Shield.EraseAll();
                m_vdEnts_Shield.RemoveAll();
                m_vdHDL_Shield = null;
            }
            // Einfügen
            Insert_Shield();
        }
        /// <summary>
        /// Fügt den Oberwagen und die Kette mit ihrer 3D-Geometrie in das Graphking ein (VectorDraw Implementierung)
        /// </summary>
        private void Insert_Caterpillar()
        {
            // The collection is created before the try blocks, so it exists even if both
            // insertions fail.
            if (m_vdEnts_Caterpillar == null) m_vdEnts_Caterpillar = new vdEntities();

            try
            {
                // The body block is placed at the shield's world base point for the body and
                // scaled by m_clSizeOberwagen.
                m_vdHDL_Caterpillar = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument,
                                              m_csBlockCaterpillar,
                                              m_clShield.m_cl_Caterpillar_WorldBasePoint,
                                              m_clSizeOberwagen.X,
                                              m_clSizeOberwagen.Y,
                                              m_clSizeOberwagen.Z,
                                              0.0, m_csLayerShield, null);

                vdInsert vdInsert = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_Caterpillar, typeof(vdInsert));
                vdInsert.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdInsert.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdInsert.TransparencyMethod = vdFigure.TransparencyMethodEnum.vdMethodUseColorAlpha;
                vdInsert.Update();
                vdInsert.Invalidate();

                m_vdEnts_Caterpillar.AddItem(vdInsert);
            }
            catch
            {
                Logger.writeToLogFile("Exception caught: Insert_Caterpillar");
            }

            // The track uses its own try block, so a failure on the body does not prevent the
            // track from being inserted. Both inserts go into the same collection, so a single
            // rotation in Draw turns them together.
            try
            {
                m_vdHDL_CaterpillarTrack = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument,
                                              m_csBlockCaterpillarTrack,
                                              m_clShield.m_cl_CaterpillarTrack_WorldBasePoint,
                                              m_clSizeKette.X,
                                              m_clSizeKette.Y,
                                              m_clSizeKette.Z,
                                              0.0, m_csLayerShield, null);



                vdInsert vdInsert;
                vdInsert = (vdInsert)m_vdDocument.FindFromHandle(m_vdHDL_CaterpillarTrack, typeof(vdInsert));
                vdInsert.PenColor.FromSystemColor(System.Drawing.Color.Black);
                vdInsert.PenColor.AlphaBlending = (byte)m_nTransparency;
                vdInsert.TransparencyMethod = vdFigure.TransparencyMethodEnum.vdMethodUseColorAlpha;
                vdInsert.Update();
                vdInsert.Invalidate();

                m_vdEnts_Caterpillar.AddItem(vdInsert);
            }
            catch
            {
                Logger.writeToLogFile("Exception caught: Insert_Caterpillar");
            }
        }
        /// <summary>
        /// Entfernt Oberwagen und Kette aus dem Graphking und fügt sie wieder ein
        /// </summary>
        private void Update_Caterpillar()
        {
            // The old body and track entities are always removed first. New ones are inserted only
            // if DrawOberwagen is set and the view is not Lengthwise, so in Lengthwise view no
            // body is shown.
            if (m_vdEnts_Caterpillar != null)
            {
                m_vdEnts_Caterpillar.EraseAll();
                m_vdEnts_Caterpillar.RemoveAll();
                m_vdHDL_Caterpillar = null;
                m_vdHDL_CaterpillarTrack = null; 
            }
            if (DrawOberwagen && (m_eAktView != eView.Lengthwise)) Insert_Caterpillar();
        }


        /// <summary>
        /// Der Basispunkt wird mit einer Kugel gezeichnet
        /// </summary>
        public void DrawBasePointPosition()
        {

            // The Z offset is zero, so the sphere sits exactly on the base point.
            double dOffset_Z = 0.0;
            Point3D clPosBasis = new Point3D(AktBasisPkt.X, AktBasisPkt.Y, AktBasisPkt.Z + dOffset_Z);

            // The first call creates the sphere and records its position. Later calls translate
            // the existing sphere. For example, with last point (10, 20, 5) and new point (10.4,
            // 19.7, 5), the offset is (0.4, -0.3, 0).
            if (m_vdHDL_BasePointPosition == null)
            {
                m_clLastBasePointPosition = new Point3D(clPosBasis.X, clPosBasis.Y, clPosBasis.Z + dOffset_Z);
                
                m_vdHDL_BasePointPosition = CL_aldenorVDRAW.CreateSphere(m_vdDocument,
                                                                     m_clLastBasePointPosition,
                                                                     m_dRadiusEquipmentRefPoint,
                                                                     m_csLayerCaterpillar,
                                                                     System.Drawing.Color.Red, null);
            }
            else
            {
                vdPolyface vdPfacePosition;

                gPoint vdOffset = new gPoint(clPosBasis.X - m_clLastBasePointPosition.X,
                                             clPosBasis.Y - m_clLastBasePointPosition.Y,
                                             clPosBasis.Z - m_clLastBasePointPosition.Z);

                // The last position is updated before the transform is applied, so the next call
                // measures its offset from this new position.
                m_clLastBasePointPosition.Set(clPosBasis);

                VectorDraw.Geometry.Matrix vdTransformMatrix = new VectorDraw.Geometry.Matrix();
                vdTransformMatrix.IdentityMatrix();
                vdTransformMatrix.Offset = vdOffset;

                vdPfacePosition = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_BasePointPosition, typeof(vdPolyface));
                vdPfacePosition.Transformby(vdTransformMatrix);
                vdPfacePosition.Update();
                vdPfacePosition.Invalidate();                
            }

            // The GPS marker and its stab are drawn together with the base point marker, but only
            // when that flag is set.
            if (m_bDrawGpsPointPosition) DrawGpsPointPosition();
        }

        /// <summary>
        /// Löscht die Darstellung des Basispunktes (siehe Funktion DrawBasePointPosition)
        /// </summary>
        public void DeleteBasePointPosition()
        {
            if (m_vdHDL_BasePointPosition != null)
            {
                vdPolyface vdPface;
                vdPface = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_BasePointPosition, typeof(vdPolyface));
                // The sphere is marked Deleted rather than removed. Clearing the handle makes the
                // next DrawBasePointPosition create a new sphere.
                vdPface.Deleted = true;
                vdPface.Update();
                vdPface.Invalidate(); 
                m_vdHDL_BasePointPosition = null;
            }
            // The GPS marker is always removed together with the base point marker, whatever its
            // own flag says.
            DeleteGpsPointPosition(); 
        }
        /// <summary>
        /// Der Bezugspunkt am Schild wird mit einer Kugel gezeichnet
        /// </summary>
        public override void DrawEquipmentReferencePoint()
        {
            // When the reference marker is switched off, nothing is created or moved. An existing
            // sphere keeps its last position.
            if (!m_bShowEquipmentReferencePoint) return; 

            Point3D clPosRef;
            VectorDraw.Geometry.gPoint vdOffset;
            
            try
            {
                clPosRef = m_clShield.ActualReferencePoint;
                // A NaN coordinate means no reference point is defined. The method returns without
                // drawing or moving anything.
                if (double.IsNaN(clPosRef.X) || double.IsNaN(clPosRef.Y) || double.IsNaN(clPosRef.Z)) return;

                if (m_vdHDL_EquipmentRefPoint == null)
                {
                	// A copy is stored, so later changes to the shield's point do not silently
                	// change the remembered position.
                	m_clLastShieldRefPoint = new Point3D(m_clShield.ActualReferencePoint);
                    m_vdHDL_EquipmentRefPoint = CL_aldenorVDRAW.CreateSphere(m_vdDocument,
                                                                         clPosRef,
                                                                         m_dRadiusEquipmentRefPoint,
                                                                         m_csLayerShield,
                                                                         System.Drawing.Color.Red, null);

                }
                else
                {
                    vdPolyface vdPFaceShield;
                    
                    // Translates the sphere by the step since the last drawn position, in the same
                    // way as DrawBasePointPosition.
                    vdOffset  = new VectorDraw.Geometry.gPoint(clPosRef.X - m_clLastShieldRefPoint.X,
                                                               clPosRef.Y - m_clLastShieldRefPoint.Y,
                                                               clPosRef.Z - m_clLastShieldRefPoint.Z);
					
                    m_clLastShieldRefPoint.Set(m_clShield.ActualReferencePoint);
					
                    VectorDraw.Geometry.Matrix vdTransformMatrix = new VectorDraw.Geometry.Matrix();
                    vdTransformMatrix.IdentityMatrix();
                    vdTransformMatrix.Offset = vdOffset;

                    vdPFaceShield = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_EquipmentRefPoint, typeof(vdPolyface));
                    vdPFaceShield.Transformby(vdTransformMatrix);
                    vdPFaceShield.Update();
                    vdPFaceShield.Invalidate(); 
                }
            }
            catch{}
            
        }

        /// <summary>
        /// Zeigt den Bezugspunkt bzw. die Bezugspunkt-Blase an (VectorDraw - Funktion)
        /// </summary>
        public void DrawShieldReferencePoint_Circle()
        {
            vdCircle vdBezugspunkt; 
            // Circle variant of the reference marker. It stores its entity in the same handle
            // field as the sphere in DrawEquipmentReferencePoint.
            Point3D clPosRef = m_clShield.ActualReferencePoint;
            gPoint vdPos     = new gPoint(clPosRef.X,clPosRef.Y,clPosRef.Z);

            vdLayer vdShieldLayer = CL_aldenorVDRAW.GetOrCreateLayer(m_vdDocument, m_csLayerShield); 

            if (m_vdHDL_EquipmentRefPoint == null)
            {
                // A new circle of radius 0.5 is given the document's defaults and placed on the
                // shield layer. It is then added to the model's entities, and its handle is kept.
                vdBezugspunkt = new vdCircle();
                vdBezugspunkt.SetUnRegisterDocument(m_vdDocument);
                vdBezugspunkt.setDocumentDefaults();
                vdBezugspunkt.Layer = vdShieldLayer;
                vdBezugspunkt.Center = new VectorDraw.Geometry.gPoint(vdPos);
                vdBezugspunkt.Radius = 0.5;
                vdBezugspunkt.ExtrusionVector = new VectorDraw.Geometry.Vector(0.4826, 0.4735, 0.7368); // beliebig gewählt
                vdBezugspunkt.PenColor.FromSystemColor(System.Drawing.Color.Red); 
     
                m_vdDocument.Model.Entities.AddItem(vdBezugspunkt);
                m_vdHDL_EquipmentRefPoint = vdBezugspunkt.Handle;           
            }
            else
            {
                vdBezugspunkt = (vdCircle)m_vdDocument.FindFromHandle(m_vdHDL_EquipmentRefPoint, typeof(vdCircle));
                // An existing circle is moved by setting its centre directly. No offset or
                // last-position field is needed, unlike the sphere markers.
                vdBezugspunkt.Center.SetValue(vdPos.x,vdPos.y,vdPos.z);
                vdBezugspunkt.Update();
                vdBezugspunkt.Invalidate();
            }
        }

        /// <summary>
        /// Zeigt an der computerinternen Position die GPS-Antenne an mit einem Stab
        /// </summary>
        private void DrawGpsPointPosition()
        {
            double dOffset_Z = 0.0;
            Point3D clPos  = new Point3D(m_clGPS_Position.X,m_clGPS_Position.Y,m_clGPS_Position.Z + dOffset_Z);

            // The stab runs from the measured GPS position to the world bottom point of the left
            // antenna that the shield computes.
            Point3D clPos2 = new Point3D(Shield.m_cl_Shield_WorldAntennaLeftBottom.X,
                                 Shield.m_cl_Shield_WorldAntennaLeftBottom.Y,
                                 Shield.m_cl_Shield_WorldAntennaLeftBottom.Z);
            
            if (m_vdHDL_GpsPointPosition == null)
            {
                // The sphere and the stab line are created together, and both handles are set in
                // this branch. The update branch below looks up both.
                m_clLastGpsPointPosition = new Point3D(clPos);
                
                m_vdHDL_GpsPointPosition = CL_aldenorVDRAW.CreateSphere(m_vdDocument,
                                                                    m_clLastGpsPointPosition,
                                                                    m_dRadiusEquipmentRefPoint,
                                                                    m_csLayerShield,
                                                                    System.Drawing.Color.Blue, null);
                m_vdHDL_GpsStab = CL_aldenorVDRAW.CreateLine(m_vdDocument, clPos, clPos2,
                                                         m_csLayerShield, System.Drawing.Color.Blue, null);

            }
            else
            {
                // The sphere is translated by the step since the last drawn GPS position.
                gPoint vdOffset = new gPoint(clPos.X - m_clLastGpsPointPosition.X,
                                             clPos.Y - m_clLastGpsPointPosition.Y,
                                             clPos.Z - m_clLastGpsPointPosition.Z);

                m_clLastGpsPointPosition.Set(clPos);

                VectorDraw.Geometry.Matrix vdTransformMatrix = new VectorDraw.Geometry.Matrix();
                vdTransformMatrix.IdentityMatrix();
                vdTransformMatrix.Offset = vdOffset;

                vdPolyface vdPFaceGpsPointPosition = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_GpsPointPosition, typeof(vdPolyface));
                vdPFaceGpsPointPosition.Transformby(vdTransformMatrix);
                vdPFaceGpsPointPosition.Update();
                vdPFaceGpsPointPosition.Invalidate();

                vdLine vdLineStab = (vdLine)m_vdDocument.FindFromHandle(m_vdHDL_GpsStab, typeof(vdLine));
                // The line ends are rewritten with absolute coordinates, while the sphere is moved
                // by an offset.
                vdLineStab.StartPoint.SetValue(clPos.X, clPos.Y, clPos.Z);
                vdLineStab.EndPoint.SetValue(clPos2.X, clPos2.Y, clPos2.Z);
                vdLineStab.Update();
                vdLineStab.Invalidate(); 
            }

        }

        /// <summary>
        /// Löscht die Darstellung der GPS-Position und des Stabes (siehe Funktion DrawGpsPointPosition)
        /// </summary>
        internal override void DeleteGpsPointPosition()
        {
            // The sphere and the line are deleted independently. Clearing each handle lets
            // DrawGpsPointPosition recreate both on its next call.
            if (m_vdHDL_GpsPointPosition != null)
            {
                vdPolyface vdPface;
                vdPface = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHDL_GpsPointPosition, typeof(vdPolyface));
                vdPface.Deleted = true;
                vdPface.Update();
                vdPface.Invalidate(); 
                m_vdHDL_GpsPointPosition = null;
            }
            if (m_vdHDL_GpsStab != null)
            {
                vdLine vdLineStab;
                vdLineStab = (vdLine)m_vdDocument.FindFromHandle(m_vdHDL_GpsStab, typeof(vdLine));
                vdLineStab.Deleted = true;
                vdLineStab.Update();
                vdLineStab.Invalidate();
                m_vdHDL_GpsStab = null;
            }
        }

        #endregion

        #region Schnitt
        /// <summary>
        /// LP-Schnitt mit Digitalen Geländemodell
        /// </summary>
        /// <param name="dParRotation"></param>
        /// <param name="eAktView"></param>
        public override void DrawSchnitt(double dParRotation, eView eAktView)
        {
            // Draws the cut through the base overload, using the DGM layer, the shield's current
            // reference point and its world bottom-right corner.
            DrawSchnitt(dParRotation, eAktView, m_csLayerCaterpillarDGM,  
                        m_clShield.ActualReferencePoint, m_clShield.m_cl_Shield_WorldBottomRight); 
        }

        #endregion

        #region Draw

        /// <summary>
        /// Neu einfügen bzw. Zeichnen aller Elemente der Baumaschine (VectorDraw-spezifisch)
        /// </summary>
        /// <param name="bRegenView"></param>
        /// <param name="eAktView"></param>
        /// <param name="dRichtung"></param>
        /// <param name="_bDrawSchnitt"></param>
        public override void Draw(bool bRegenView, eView eAktView, double dRichtung,bool _bDrawSchnitt)
        {
            // The view is stored first, because Update_Caterpillar reads m_eAktView to decide
            // whether to insert the body.
            m_eAktView = eAktView;
            
            bool bSchnitt = _bDrawSchnitt && m_bDGM_On; 
            
            // Schild Zeichnen
            Update_Shield();
            // The shield is re-inserted unrotated on every pass, so the three rotations never
            // accumulate. About the shield base point it is turned about Y by the calibrated X
            // tilt, about X by the negated calibrated Y tilt, then about Z by the heading.
            RotateElements_Y(m_clShield.m_clTiltCalibrationX.NormalizedAngle(m_clShield.m_dMeasured_X_Degree, eAldenorUnitAngle.Grad), m_clShield.m_cl_Shield_BasePoint, m_vdEnts_Shield);
            RotateElements_X(-m_clShield.m_clTiltCalibrationY.NormalizedAngle(m_clShield.m_dMeasured_Y_Degree, eAldenorUnitAngle.Grad), m_clShield.m_cl_Shield_BasePoint, m_vdEnts_Shield);
            RotateElements_Z(m_clShield.m_dMeasured_Rotation_Degree, m_clShield.m_cl_Shield_BasePoint, m_vdEnts_Shield);
            
            // Oberwagen und Kette zeichnen 
            Update_Caterpillar();
            // The body and track are turned only about Z by the heading, around the body base
            // point. They follow the direction but not the shield tilts.
            RotateElements_Z(m_clShield.m_dMeasured_Rotation_Degree, m_clShield.m_cl_Caterpillar_WorldBasePoint, m_vdEnts_Caterpillar); 

          // Technischen Bezugspunkt zeichnen
          DrawEquipmentReferencePoint();

          // Schildbasis zeichnen
          if (m_bShowBasePointPosition) DrawBasePointPosition(); 

            // Ansichten setzen
            SetView(dRichtung, eAktView);

            // Gelegentliches löschen von Einträgen
            ++m_nCount_ClearDocument;
            // For example, with a limit of 50, erased items are cleared on every 50th pass. On
            // every 500th pass the garbage collector also runs twice, and the counter starts again
            // at zero.
            if (m_nCount_ClearDocument % m_nLimit_ClearDocument == 0) 
            {
                m_vdDocument.ClearEraseItems();
                if (m_nCount_ClearDocument % (m_nLimit_ClearDocument * 10) == 0) 
                {
                    m_vdDocument.GarbageCollector();
                    m_vdDocument.GarbageCollector();
                    m_nCount_ClearDocument = 0;
                }
            }
            
            // Zeichnung aktualisieren
            m_vdDocument.Redraw(true);
        }

        /// <summary>
        /// Löscht alle graf. Elemente des Oberwagens, der Kette und des Schildes
        /// </summary>
        public override void DeleteMe()
        {
            // Aktuelle Ketten-, Oberwagen- und Schilddarstellungen entfernen
            if (m_vdEnts_Caterpillar != null)
            {
                // All body, track and shield entities are erased and removed. Then the body and
                // shield blocks are deleted by name.
                m_vdEnts_Caterpillar.EraseAll();
                m_vdEnts_Caterpillar.RemoveAll();
            }
            if (m_vdEnts_Shield != null)
            {
                m_vdEnts_Shield.EraseAll();
                m_vdEnts_Shield.RemoveAll();
            }

            Delete_BlockEntity(m_csBlockCaterpillar);
            Delete_BlockEntity(m_csBlockShield);

            // The markers are removed last. DeleteBasePointPosition also removes the GPS marker
            // and stab.
            DeleteEquipmentReferencePoint();
            DeleteBasePointPosition(); 
        }
        #endregion

        #region Set_Eigenschaften

        /// <summary>
        /// Set the visibility of selected figure for the warning function
        /// </summary>
        public override void SetVisibilityOfSelectedFigure(eView eNewView)
        {
            // Cuts are visible only with the DGM on and in the Crosswise, Lengthwise or Start_3D
            // view. The offset cut also needs an offset parameter with a non-zero vertical
            // distance.
            bool bVisible = m_bDGM_On && (eNewView == eView.Crosswise || 
                               eNewView == eView.Lengthwise || eNewView == eView.Start_3D);
            bool bVisible_Offset = bVisible && m_clOffsetParameter != null && (m_clOffsetParameter.m_dVertDist != 0.0 );

            // The base class sets the visibility of the selected figures first. This override then
            // switches the two cut figures, if their handles exist and can be found.
            base.SetVisibilityOfSelectedFigure(eNewView); 
                        
            if (m_vdHDL_PolyCutDgm != null)
            {
	        	vdFigure pgoDgmCut  = 
	        	    (vdFigure)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgm, typeof(VectorDraw.Professional.vdPrimaries.vdFigure));

	        	if (pgoDgmCut != null) pgoDgmCut.visibility = bVisible ? vdFigure.VisibilityEnum.vdVisible :
	        	    vdFigure.VisibilityEnum.vdInvisible;
            }
            if (m_vdHDL_PolyCutDgmWithOffset != null)
            {
	        	VectorDraw.Professional.vdFigures.vdPolyface pgoDgmCutWithOffset = 
	        	    (vdPolyface) m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgmWithOffset, 
	        	                                             typeof(VectorDraw.Professional.vdFigures.vdPolyface));
	        	if (pgoDgmCutWithOffset != null) pgoDgmCutWithOffset.visibility = bVisible_Offset ? 
	        	    vdFigure.VisibilityEnum.vdVisible : vdFigure.VisibilityEnum.vdInvisible;
            }
        }
        /// <summary>
        ///  Setzt die gewünschte Ansicht (Draufsicht, Längsprofil, Schnitt und 3D)
        /// </summary>
        /// <param name="dParRotation"></param>
        /// <param name="eAktView"></param>
        public override void SetView(double dParRotation, eView eAktView)
        {
            gPoint clPosLeft = new gPoint();
            gPoint clPosRight = new gPoint();
            gPoint clPos_Up = new gPoint();
            double dRichtung = 0.0;

            // The orientation line of the selected figures is only kept in the Crosswise and
            // Lengthwise views.
            if (eAktView != eView.Crosswise && eAktView != eView.Lengthwise) m_liSelectedFigures.DeleteOrientationLine(); 


            // Zeichendynamik
            if (m_vdDocument.RenderMode != m_eRenderMode)
                m_vdDocument.RenderMode = m_eRenderMode;

            // Ansichten setzen
            switch (eAktView)
            {
                // Start_3D changes nothing beyond the render mode and the orientation line handled
                // above.
                case eView.Start_3D:

                    break;

                // --------------------------- Top view
                case eView.Top:
                    {
                        // Clipping is switched off for the top view.
                        ClipViewOff(); // keine Einschränkung in der Draufsicht


                        // Wird die AutoZoomOption verwendet, dann stelle ich die Kamera zuerst an die richtige Position.
                        if (m_bAutoZoomCenter) 
                        {
                            // Auto-zoom moves the view only when the reference point leaves a
                            // window around the view centre. Example: ViewSize 40 gives dWorkSize
                            // 20. On an 800x600 display with a range of 0.8, dWorkSizeX = 16 and
                            // dWorkSizeY = 20·800/600 − 4 ≈ 22.67. The view then recentres if
                            // dDistX > 22.67 or dDistY > 16.
                            double dDistX = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.x - m_clShield.ActualReferencePoint.X);
                            double dDistY = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.y - m_clShield.ActualReferencePoint.Y);
                            double dWorkSize = m_vdDocument.ActiveLayOut.ViewSize * 0.5;
                            double dWorkSizeX = dWorkSize;
                            double dWorkSizeY = dWorkSize;

                            // next line is necessary for the right zoom,
                            // but causes problems if the display is too small
                            // (window has to be enlarge before creating new "vdkHost")
                            if (m_vdDocument.ActiveLayOut.DisplayWidth > m_vdDocument.ActiveLayOut.DisplayHeight)
                            {
                                dWorkSizeX *= m_dRangeAutoZoom;
                                dWorkSizeY *= (double)m_vdDocument.ActiveLayOut.DisplayWidth / m_vdDocument.ActiveLayOut.DisplayHeight;
                                dWorkSizeY -= dWorkSize - dWorkSizeX;
                            }
                            else
                            {
                                dWorkSizeY *= m_dRangeAutoZoom;
                                dWorkSizeX *= (double)m_vdDocument.ActiveLayOut.DisplayHeight / m_vdDocument.ActiveLayOut.DisplayWidth;
                                dWorkSizeX -= dWorkSize - dWorkSizeY;
                            }
                            if (dDistX > dWorkSizeY || dDistY > dWorkSizeX)
                            {
                                // The view is recentred on the reference point in X and Y. The
                                // view centre's own Z is kept.
                                gPoint P = new gPoint(m_clShield.ActualReferencePoint.X, m_clShield.ActualReferencePoint.Y, m_vdDocument.ActiveLayOut.ViewCenter.z);
                                m_vdDocument.ActiveLayOut.ViewCenter = P;
                            }
                        }
                        
                        // The offset of the view matrix is reset to zero before the redraw.
                        m_vdDocument.ActiveLayOut.World2ViewMatrix.Offset.SetValue(0.0, 0.0, 0.0);
                        m_vdDocument.Redraw(true);
                        break;
                    }
                case eView.Top_Forward:
                    {
                        ClipViewOff();

                        Point3D Pnt = new Point3D(AktBasisPkt);
                        // Converts the rotation from the configured angle unit to degrees by way
                        // of radians. The following lines use degrees.
                        dParRotation = aldenorGeo.Rad2Angle(aldenorGeo.Angle2Rad(dParRotation, UnitAngles), eAldenorUnitAngle.Grad);

                        // The view axes point along 90° − rotation and 180° − rotation, which
                        // aligns the top view with the heading.
                        VectorDraw.Geometry.Vector vX2 = new VectorDraw.Geometry.Vector(aldenor.GEO.aldenorGeo.Grad2Rad(90.0 - dParRotation));
                        VectorDraw.Geometry.Vector vY2 = new VectorDraw.Geometry.Vector(aldenor.GEO.aldenorGeo.Grad2Rad(180.0 - dParRotation));
                        m_vdDocument.ActiveLayOut.World2ViewMatrix.Xdir = vX2;
                        m_vdDocument.ActiveLayOut.World2ViewMatrix.Ydir = vY2;

                        gPoint aP = m_vdDocument.ViewCenter;
                        double Abst = m_vdDocument.ViewSize;

                        // Moves from the base point ahead by half the view size plus the
                        // accumulated offset. The angle is given in gon: for a rotation of 30°,
                        // (90 − 30)/180·200 ≈ 66.67.
                        Pnt.AddOffset2D_RiWklGon(((90.0 - dParRotation) / 180.0 * 200.0), Abst * 0.5 + m_dTopForwardOffsetY);
                        
                        gPoint aP1 = new gPoint(Pnt.X, Pnt.Y, Pnt.Z);
                        gPoint aP2 = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(aP1);

                        if (m_bAutoZoomCenter) 
                        {
                            gPoint aP3 = new gPoint(m_clShield.ActualReferencePoint.X, m_clShield.ActualReferencePoint.Y, m_clShield.ActualReferencePoint.Z);
                            gPoint aP4 = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(aP3);
                            // The view-space Y distance between the forward target point and the
                            // shield reference point.
                            Abst = aP2.y - aP4.y;
                            double dWorkSize = m_vdDocument.ActiveLayOut.ViewSize * 0.5;
                            double dWorkSizeX = dWorkSize;
                            double dWorkSizeY = dWorkSize;

                            // next line is necessary for the right zoom,
                            // but causes problems if the display is too small
                            // (window has to be enlarge before creating new "vdkHost")
                            if (m_vdDocument.ActiveLayOut.DisplayWidth > m_vdDocument.ActiveLayOut.DisplayHeight)
                            {
                                dWorkSizeX *= m_dRangeAutoZoom;
                                dWorkSizeY *= (double)m_vdDocument.ActiveLayOut.DisplayWidth / m_vdDocument.ActiveLayOut.DisplayHeight;
                                dWorkSizeY -= dWorkSize - dWorkSizeX;
                            }
                            else
                            {
                                dWorkSizeY *= m_dRangeAutoZoom;
                                dWorkSizeX *= (double)m_vdDocument.ActiveLayOut.DisplayHeight / m_vdDocument.ActiveLayOut.DisplayWidth;
                                dWorkSizeX -= dWorkSize - dWorkSizeY;
                            }
                            if (Math.Abs(Abst) > dWorkSizeX)
                            {
                                // If that distance exceeds the window, the offset is stepped by 2
                                // against the sign of the distance and the target is recomputed.
                                // Each call takes at most one step, so the view catches up over
                                // several calls.
                                m_dTopForwardOffsetY -= 2.0 * Math.Sign(Abst);
                                Pnt.Set(AktBasisPkt);
                                Abst = m_vdDocument.ViewSize;
                                Pnt.AddOffset2D_RiWklGon(((90.0 - dParRotation) / 180.0 * 200.0), Abst * 0.5 + m_dTopForwardOffsetY);
                                aP1 = new gPoint(Pnt.X, Pnt.Y, Pnt.Z);
                                aP2 = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(aP1);
                            }
                        }
                        // The view is centred on the target point after transforming it into view
                        // coordinates.
                        m_vdDocument.ViewCenter = aP2;

                        m_vdDocument.Redraw(true);
                        
                        break;
                    }

                default:
                    {
                        // Crosswise, Lengthwise and any other view use a side camera. For
                        // Lengthwise the direction is turned back by 90°.
                        dRichtung = aldenor.GEO.aldenorGeo.Angle2Rad(dParRotation, UnitAngles);
                        if (eAktView == eView.Lengthwise) dRichtung -= 0.5 * Math.PI;

                        // The view matrix is built at the base point, with a second point 10 units
                        // along the direction and an up point 10 units above in Z.
                        clPosRight.SetValue(AktBasisPkt.X, AktBasisPkt.Y, AktBasisPkt.Z);
                        clPosLeft.SetValue(AktBasisPkt.X + 10 * Math.Cos(dRichtung), AktBasisPkt.Y + 10 * Math.Sin(dRichtung), AktBasisPkt.Z);
                        clPos_Up.SetValue(AktBasisPkt.X, AktBasisPkt.Y, AktBasisPkt.Z + 10.0);

                        m_vdDocument.World2ViewMatrix.SetFrom(clPosRight, new VectorDraw.Geometry.Vector(clPosRight, clPosLeft), new VectorDraw.Geometry.Vector(clPosRight, clPos_Up));

                        // The direction is recomputed from the rotation for the clip planes. For
                        // Crosswise it is turned forward by 90° and reduced by 2π when it goes
                        // past 2π.
                        dRichtung = aldenor.GEO.aldenorGeo.Angle2Rad(dParRotation, UnitAngles);
                        if (eAktView == eView.Crosswise)
                        {
                            dRichtung += 0.5 * Math.PI;
                            if (dRichtung > 2.0 * Math.PI) dRichtung -= 2.0 * Math.PI;
                        }

                        if (eAktView == eView.Lengthwise)
                        {
                            // Calculating the difference between the chosen point in the MIDDLE
                            // and the pivot point (point of cutting the caterpillar, base point...)
                            // to choose a different distance for the clip plane
                            Point3D Pnt = new Point3D(m_clShield.ActualMidPoint);
                            // The mid point is rotated into the heading frame around the base
                            // point. Its X difference from the base point is then the distance
                            // along the cut.
                            aldenor.GEO.aldenorGeo.Rotate(Pnt, AktBasisPkt, -dRichtung);

                            // the distance from the Pivot to the point in the middle after rotation gives me the distance difference
                            // that differs from the pivotsite to the rest of the cut
                            double dDiff = Pnt.X - AktBasisPkt.X;

                            // Example: with dDiff 2.0 and both clip distances 1.0, the clip values
                            // are 3.0 and −1.0.
                            ClipView(AktBasisPkt, dRichtung, dDiff + m_dClipDistShieldFront, -(dDiff - m_dClipDistShieldBack));
                        }
                        else ClipView(AktBasisPkt, dRichtung, m_dClipDistLeft, m_dClipDistRight);
                        m_vdDocument.Redraw(true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Change the view and also returns the new view.
        /// It scales/zooms the view to the correct size in the new view (2D and 3D).
        /// The corrent scaling/zooming data are read from
        ///  <a href="Cl_Excavator_Main#m_clCamera3D">m_clCamera3D</a> or 
        ///  <a href="Cl_Excavator_Main#m_clCamera2D">m_clCamera2D</a>.
        /// <br /> Furthermore, it also enables the cutting of dgm and offsetDgm without recalculation, 
        ///  if the cutting is already done for the old view. 
        /// </summary>
        /// <param name="_eNewView">
        /// the new view as eView 
        /// </param>
        /// <param name="dRotation">
        /// Rotation is used, when view is changed.
        /// </param>
        /// <param name="clOldView">
        /// contains the view before the changing
        /// </param>
        /// <param name="bDGM_On"></param>
        /// <returns>
        /// returns the old view as eView
        /// </returns>
        public override eView ChangeToView(eView _eNewView, double dRotation, CL_VdView clOldView, bool bDGM_On)
        {
            // Changes the view through the base overload, using the current base point. Entering
            // Top_Forward resets the forward offset, so SetView starts from the base point again.
            eView eViewResult = ChangeToView(_eNewView, AktBasisPkt, dRotation, clOldView, bDGM_On);
            if (_eNewView == eView.Top_Forward) m_dTopForwardOffsetY = 0.0; 
            // damit der schnitt auch noch da i  (beim umschalten von der schrägsicht auf das normale 2D)
			DrawSchnitt( dRotation,  _eNewView); 
				
            // The result returned is whatever the base overload returned.
            return eViewResult;
        }

        /// <summary>
        /// Zentriert die 3D-Ansicht mittig zu den Schild (AktBasisPkt)
        /// </summary>
        /// <param name="eNewView"></param>
        public override void ZoomCenter3D(eView eNewView)
        {
            // Centring applies only to the Start_3D view. Other views return without any change.
            if (eNewView != eView.Start_3D) return;
            ZoomCenter3D(eNewView,AktBasisPkt);
        }
        /// <summary>
        /// SerializeXML - XML-Serialisierung
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public bool SerializeXML(string strFileName)
        {
            bool bRet = false;
            // A null or empty file name returns false without creating a file.
            if (string.IsNullOrEmpty(strFileName)) return bRet;

            System.IO.TextWriter oWriter = null;
            try
            {
                oWriter = new System.IO.StreamWriter(strFileName);
                System.Xml.Serialization.XmlSerializer xmlSerClass;
                // Serializes this whole instance with XmlSerializer for type Cl_Caterpillar.
                xmlSerClass = new System.Xml.Serialization.XmlSerializer(typeof(Cl_Caterpillar));
                xmlSerClass.Serialize(oWriter, this);
                bRet = true; 
            }
            catch (Exception exc)
            {
                // The log message combines the outer exception message with the first inner one.
                // The result stays false.
                string strMsg = exc.Message;
                if (exc.InnerException != null)
                {
                    strMsg = strMsg + "\n" + exc.InnerException.Message;
                }
                Logger.writeToLogFile("Exception in Cl_Caterpillar.SerializeXML : " + strMsg);
            }
            finally
            {
                // The writer is closed in every case, whether serialization succeeded or failed.
                if (oWriter != null) oWriter.Close();
            }
            return bRet;
        }

        /// <summary>
        /// DeserializeXML - XML-Deserialisierung
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public static Cl_Caterpillar DeserializeXML(string strFileName)
        {
            Cl_Caterpillar clCat = null;

            // A null or empty file name yields null without touching the file system.
            if (string.IsNullOrEmpty(strFileName))
            {
                clCat = null;
                return clCat;
            }

            try
            {
                System.Xml.Serialization.XmlSerializer xmlSerClass;
                xmlSerClass = new System.Xml.Serialization.XmlSerializer(typeof(Cl_Caterpillar));

                System.IO.FileStream oReader = null;
                // FileMode.Open throws if the file does not exist. The outer handler below catches
                // that, logs it and returns null.
                oReader = new System.IO.FileStream(strFileName, System.IO.FileMode.Open);
                try
                {
                    System.Xml.XmlReaderSettings xmlSettings = new System.Xml.XmlReaderSettings();
                    // DTD processing is prohibited and no resolver is set, so the reader neither
                    // processes DTDs nor resolves external resources while parsing.
                    xmlSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    xmlSettings.XmlResolver = null;
                    using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(oReader, xmlSettings))
                    {
                        // XmlSerializer creates the object through the public parameterless
                        // constructor, so Initialize runs before the values read from the file are
                        // assigned.
                        clCat = (Cl_Caterpillar)xmlSerClass.Deserialize(xmlReader);
                    }
                    oReader.Close();
                    return clCat;
                }
                catch (Exception exc)
                {
                    // A failure while parsing is traced, and every nested inner exception message
                    // is logged. The stream is then closed and null is returned.
                    Cl_Trace.Trace("Inner Exception in Cl_Caterpillar-Deserialisierung \r\n" + exc.Message);
                    Exception localException = exc.InnerException;
                    while (localException != null)
                    {
                        Logger.writeToLogFile(localException.Message);
                        localException = localException.InnerException;
                    }
                    if (oReader != null) oReader.Close();
                    clCat = null;
                    return clCat;
                }
            }
            catch (Exception exc)
            {
                // Catches failures from creating the serializer or opening the file, and logs the
                // whole chain of inner exception messages.
                Logger.writeToLogFile("Outer Exception in Cl_Caterpillar-Deserialisierung \r\n" + exc.Message);
                Exception localException = exc.InnerException;
                while (localException != null)
                {
                    Logger.writeToLogFile(localException.Message);
                    localException = localException.InnerException;
                }
            }

            // Reached only after the outer handler has run, so the result is null.
            clCat = null;
            return clCat;
        }

        #endregion
    }
}
