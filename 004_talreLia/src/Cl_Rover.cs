using System;

namespace talreLia
{
    // ******************************************************
    // Klasse für den GPS-Rover
    // ******************************************************
    public class Cl_Rover : CL_BaseUnit                                 // Klasse für...
    {
        // ******************************************************
        // Der GPS-Rover...
        // ******************************************************

        // Ableitung der Grundklasse...

        // Variable Member...
        // Im Object...
        internal double m_dBasePntHoehe;
        internal double m_dDiameter;
        internal aldenor.GEO.Point3D m_clAktBase_Position;
        internal aldenor.GEO.Point3D m_clAktGPS_Position;


        // Darstellung für den Rover...
        internal VectorDraw.Professional.vdObjects.vdHandle  m_vdHDL_Rover = null;
        internal VectorDraw.Professional.vdCollections.vdEntities m_vdEnts_Rover  = null;

        // Schnitt zoom aus/ein
        internal double m_dClipDistBack = 1.0;
        internal double m_dClipDistFront = 1.0;

        // Blockname des Rovers...
        internal string  m_csBlockRover = string.Empty;

        // Layer des Rovers in Vectordraw
        internal string m_csLayerRover = "OBMENO_Pilot_1";

        //Standard-Konstruktor...
        public Cl_Rover()
        {
            Initialize( );
        }

        // Die restlichen Properties
        [System.Xml.Serialization.XmlIgnore]
        public aldenor.GEO.Point3D AktBasePosition
        {
            get
            {
                // The getter hands out the live instance, so changes made through the returned
                // object alter the stored position directly.
                return m_clAktBase_Position;
            }
            set
            {
                // Copies the coordinates into the existing instance instead of replacing the
                // reference, so callers keep sharing one object.
                m_clAktBase_Position.Set ( value );
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public aldenor.GEO.Point3D AktGPS_Position
        {
            get
            {
                return m_clAktGPS_Position;
            }
            set
            {
                m_clAktGPS_Position.Set ( value );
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

        public double Diameter
        {
            get
            {
                return m_dDiameter;
            }
            set
            {
                m_dDiameter = value;
            }
        }

        // Property für den Filterwert für den Schnitt Zoom
        public double ClipDistanceBack
        {
            get
            {
                return m_dClipDistBack;
            }
            set
            {
                m_dClipDistBack = value;
            }
        }

        public double ClipDistanceFront
        {
            get
            {
                return m_dClipDistFront;
            }
            set
            {
                m_dClipDistFront = value;
            }
        }

        // Initialize-Methoden

        // Wird vom Konstruktor aufgerufen...
        public override void Initialize()
        {
            m_clAktGPS_Position = new aldenor.GEO.Point3D ( );
            m_clAktBase_Position = new aldenor.GEO.Point3D ( ); // BasePosition
            // Default offset of 1.8 m from the antenna down to the working point; DataChanged
            // subtracts it from every new GPS height.
            m_dBasePntHoehe = 1.8; // Base liegt 1.8 m unter GPS-Höhe.
            m_dDiameter = 0.5;
        }

        // Die eigentliche Methode...
        public void  DataChanged(aldenor.GEO.Point3D clNewPosition  )
        {
            // Den Punkt übernehmen...
            if ( m_DoNotChangePoint ) return;
            // Both positions start from the same fix; only the working point is then lowered by
            // the base height below.
            m_clAktGPS_Position.Set ( clNewPosition );
            m_clAktBase_Position.Set ( clNewPosition  );

            // Von der 3D-Position die Höhendifferenz abziehen...
            m_clAktBase_Position.Z -= m_dBasePntHoehe;

            // An den Basepunkt springen...
            DrawRubberband ( m_clAktBase_Position );
        }

        // Eine Methode zur Höhendifferenz zur DGM...
        public double DeltaHeightToDGM(  aldenor.DGM_VD.CL_melbeVik_VDRAW clMelbeVik_VD_Akt, double dVerticalOffset )
        {
            int AnzahlInterpolierterPunkte = -1;
            // A copy is taken so the interpolation call below can overwrite Z without touching the
            // stored working point.
            aldenor.GEO.Point3D clPunktRover = new aldenor.GEO.Point3D (m_clAktBase_Position );

            aldenor.GEO.Point3D clInterpoliert = new aldenor.GEO.Point3D ( clPunktRover );
            double dVectorHeight;

            if ( clMelbeVik_VD_Akt == null )
            {
                return double.NaN;
            }
            // On failure the result is NaN rather than a number, so callers must check for NaN
            // before showing or comparing it.
            if ( !clMelbeVik_VD_Akt.InterpolPktHoehe (clInterpoliert, ref AnzahlInterpolierterPunkte) )
            {
                return double.NaN;
            }

            // Positive when the working point is above the terrain model. Example: point Z 101.20,
            // terrain Z 100.50, offset 0.10 gives 0.80.
            dVectorHeight = clPunktRover.Z - clInterpoliert.Z + dVerticalOffset;

            return dVectorHeight;
        }

        public double DeltaHeight ( aldenor.DGM_VD.CL_melbeVik_VDRAW clMelbeVik_VD_Akt, double dVerticalOffset )
        {
            // A terrain model takes precedence; the selected line is only used when no model is
            // given.
            if ( clMelbeVik_VD_Akt != null )
            {
                return DeltaHeightToDGM( clMelbeVik_VD_Akt, dVerticalOffset ) ;
            }

            // also auf eine Linienobjekt ...
            else
            {
                if (m_liSelectedFigures.Count > 0)
                {
                    return DeltaHeightToSelectedFigure(dVerticalOffset);
                }

                // NaN also results when there is neither a model nor a selected line.
                return double.NaN;
            }
        }

        // Distanz zum ausgewählten Linienelement
        public double DistanceToSelectedFigure( ref aldenor.GEO.Point3D clLotPunkt )
        {
            aldenor.GEO.Point3D clPunktRover = new aldenor.GEO.Point3D ( m_clAktBase_Position );
            return m_liSelectedFigures.DistanceToSelectedFigure ( clPunktRover, ref clLotPunkt );
        }
        public double DistanceToSelectedFigure()
        {
            aldenor.GEO.Point3D clLotPunkt = new aldenor.GEO.Point3D ( );
            return DistanceToSelectedFigure ( ref clLotPunkt );
        }

        // Höhendifferenz zum ausgewählten Linienelement
        public double DeltaHeightToSelectedFigure(double dVerticalOffset )
        {
            return DeltaHeightToSelectedFigure ( m_clAktBase_Position, dVerticalOffset );
        }

        // Methoden um die Gültigkeit des Rover-Objekts SICHER zu stellen...
        public void Initialize_VD( VectorDraw.Professional.vdObjects.vdDocument vdDoc,
                                 string csBlockRover )
        {
            // Solange nix "reinspringt"...
            m_vdDocument = vdDoc;
            // The selection list needs the same document, so both must be set together before
            // drawing.
            m_liSelectedFigures.m_vdDocument = vdDoc;
            m_csBlockRover = csBlockRover;
        }

        private    void Insert_Rover ( )
        {
            // Den Blockrover einfügen...
            m_vdHDL_Rover = aldenor.VDRAW.CL_aldenorVDRAW.BlockInsert_HDL( m_vdDocument, m_csBlockRover, m_clAktBase_Position,
                                                  m_dDiameter, m_dDiameter, m_dBasePntHoehe, 0.0,
                                                  m_csLayerRover,
                                                  null);

            // u.U. xData...
            VectorDraw.Professional.vdFigures.vdInsert vdInsert_Rover;

            // The handle from the block insert is resolved back to the insert object so it can be
            // exploded.
            vdInsert_Rover = (VectorDraw.Professional.vdFigures.vdInsert) m_vdDocument.FindFromHandle(m_vdHDL_Rover, typeof(VectorDraw.Professional.vdFigures.vdInsert ));

            // Die Entities holen, um den Zugriff auf die einzelnen Objekte zu haben...
            m_vdEnts_Rover = vdInsert_Rover.Explode();

            // Update and Invalidate are called on the insert before it is removed from the layout
            // below.
            vdInsert_Rover.Update();							//Update Insert, so the entities will be created if not exist.
            vdInsert_Rover.Invalidate();						//Invalidate the insert, so the area will be redrawn.

            // The insert itself is removed and only its exploded entities are added, so each part
            // of the symbol can be reached through m_vdEnts_Rover.
            m_vdDocument.ActiveLayOut.Entities.RemoveItem ( vdInsert_Rover );

            // Die Elemente einzeln in das Dokument einfügen
            foreach (VectorDraw.Professional.vdPrimaries.vdFigure item in m_vdEnts_Rover)
            {
                m_vdDocument.ActiveLayOut.Entities.AddItem(item);
            }
        }

        public void Delete_Rover ( )
        {
            DeleteMe ( );
        }

        public override void DeleteMe()
        {
            // Das GPS-Icon löschen...
            if ( m_vdEnts_Rover != null )
            {
                // Entities are erased in the document first and then dropped from the list, so the
                // next insert starts from an empty collection.
                m_vdEnts_Rover.EraseAll();
                m_vdEnts_Rover.RemoveAll();
            }

            // GPS-Block im Dokument löschen...
            Delete_BlockEntity( m_csBlockRover );

        }


        private void   Update_Rover ( )
        {
            // Zunächst alle Elemente löschen...
            if ( m_vdEnts_Rover != null )
            {
                // The old symbol must be cleared before inserting again; otherwise every call
                // would leave another copy in the drawing.
                m_vdEnts_Rover.EraseAll();
                m_vdEnts_Rover.RemoveAll();
            }

            // Jetzt fügen wir die Elemente neu ein...
            Insert_Rover ( );
        }

        public void  AutoZoomCenter ( )
        {
            // Nur wenn das Flag AutoZoomCenter gesetzt ist...
            if ( m_bAutoZoomCenter )
            {
                VectorDraw.Geometry.gPoint clRover = new VectorDraw.Geometry.gPoint (m_clAktBase_Position.X, m_clAktBase_Position.Y, m_clAktBase_Position.Z);
                VectorDraw.Geometry.gPoint clTransformElement = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(clRover);

                // Distances are taken between the view centre and the working point, both in view
                // X/Y.
                double dDX_View_Akt = Math.Abs ( m_vdDocument.ActiveLayOut.ViewCenter.x - clTransformElement.x );
                double dDY_View_Akt = Math.Abs ( m_vdDocument.ActiveLayOut.ViewCenter.y - clTransformElement.y );

                // Die halbe Ansicht in view...
                double dHalbeAnsicht = m_vdDocument.ActiveLayOut.ViewSize * 0.5;

                // Größen für das Detektor-Zentrum
                double dDX_DetektorCenter = dHalbeAnsicht;
                double dDY_DetektorCenter = dHalbeAnsicht;

                // Welchen Bildschirmbereich benötigen die Daten...
                if (m_vdDocument.ActiveLayOut.DisplayWidth > m_vdDocument.ActiveLayOut.DisplayHeight  )
                {
                    // In landscape the range factor scales X, and Y is widened by the aspect
                    // ratio. Example: half view 10, factor 0.8, 1600x900: X limit 8, Y limit
                    // 10*1.778-(10-8)=15.78.
                    dDX_DetektorCenter *= m_dRangeAutoZoom;
                    dDY_DetektorCenter *= ((double)m_vdDocument.ActiveLayOut.DisplayWidth / (double)m_vdDocument.ActiveLayOut.DisplayHeight);
                    dDY_DetektorCenter -= dHalbeAnsicht - dDX_DetektorCenter;
                }
                else
                {
                    dDY_DetektorCenter *= m_dRangeAutoZoom; 
                    dDX_DetektorCenter *= (  (double)m_vdDocument.ActiveLayOut.DisplayHeight/ (double)m_vdDocument.ActiveLayOut.DisplayWidth);
                    dDX_DetektorCenter -= dHalbeAnsicht - dDY_DetektorCenter;
                }

                // Jetzt Solange die Differenz größer als ein gewisser Differenz is, den Viewpoint verändern...
                if ((dDX_View_Akt > dDY_DetektorCenter)
                    || ( dDY_View_Akt > dDX_DetektorCenter) )
                {
                    // Neu positionieren...
                    m_vdDocument.ActiveLayOut.ViewCenter = clTransformElement;
                }

                // Ende AutoZoomCenter...
            }
        }

        // Hier die Ableitung...
        public void SetView_New( double dParRotation,
                         eView eAktView )
        {
            SetView ( m_clAktBase_Position,
                      m_clAktBase_Position,
                      dParRotation,
                      eAktView);

            // Zunächst die Clip-Bereiche (Schnittzooms setzen)
            double dClipRichtungsWinkel = aldenor.GEO.aldenorGeo.Angle2Rad ( dParRotation, UnitAngles );
            if (eAktView == eView.Crosswise )
            {
                dClipRichtungsWinkel += Math.PI  * 0.5;
            }

            ClipView ( m_clAktBase_Position,
                 dClipRichtungsWinkel,
                 m_dClipDistFront,
                 m_dClipDistBack);

            // So, jetzt auf neu zeichnen...
            m_vdDocument.Redraw ( true );
        }

        // Die Ableitung der SetView-Methode
        public override void SetView ( double dParRotation,
                             eView eAktView )
        {
            VectorDraw.Geometry.gPoint pt1 = new VectorDraw.Geometry.gPoint();
            VectorDraw.Geometry.gPoint pt2 = new VectorDraw.Geometry.gPoint();
            VectorDraw.Geometry.gPoint pt3 = new VectorDraw.Geometry.gPoint();

            double dParAlpha = 0.0;

            // Bei Start_3D gar nichts tun:...
            if (eAktView == eView.Start_3D)
            {
                return;
            }

            // Von oben auf die Ebene schauen...
            else if (eAktView == eView.Top)
            {
                // Den Winkel aus den Parametern holen...
                dParAlpha = aldenor.GEO.aldenorGeo.Angle2Rad(dParRotation, UnitAngles);

                // Die Darstellung in die Mitte des Ansichtsbereiches verändern...
                AutoZoomCenter ( );

                // Neu zeichnen...
                m_vdDocument.Redraw(true);
            }

            // Jetzt auf die eigentliche Wegstrecke von "oben leicht nach vorne" schauen...
            else if (eAktView == eView.Top_Forward)
            {
                // An den lokalen Punkt gehen...
                aldenor.GEO.Point3D clAkt = new aldenor.GEO.Point3D (m_clAktBase_Position );

                // Der Winkel für die Richtung...
                double dRotRad = aldenor.GEO.aldenorGeo.Angle2Rad ( dParRotation, UnitAngles );
                VectorDraw.Geometry.Vector clXDir = new VectorDraw.Geometry.Vector ( Math.PI * 0.5 - dRotRad );
                VectorDraw.Geometry.Vector clYDir = new VectorDraw.Geometry.Vector ( Math.PI - dRotRad );
                m_vdDocument.ActiveLayOut.World2ViewMatrix.Xdir = clXDir;
                m_vdDocument.ActiveLayOut.World2ViewMatrix.Ydir = clYDir;

                // Die Größe der Ansicht gegenüber den Metern erhalten
                VectorDraw.Geometry.gPoint clCenter = m_vdDocument.ViewCenter;
                double dHeight = m_vdDocument.ViewSize; // ViewSize = Vertical size -> Height...

                // Nach unten verschieben in Meter...
                clAkt.AddOffset2D_RiWklGon ( (Math.PI * 0.5 - dRotRad) / Math.PI * 200, // Die Rotation in gon...
                                             dHeight * 0.5 );

                VectorDraw.Geometry.gPoint pParam = new VectorDraw.Geometry.gPoint (clAkt.X, clAkt.Y, clAkt.Z );

                VectorDraw.Geometry.gPoint clTransFormedScreenCenter =
                    m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform( pParam );

                // Jetzt den "echten" Screencenter auf den neuen Punkt setzen...
                m_vdDocument.ViewCenter = clTransFormedScreenCenter;

                // So, jetzt auf neu zeichnen...
                m_vdDocument.Redraw ( true );

            }

            // Eine Ansicht, die sich an der DetektorPosition misst.
            // Also mit einer Winkelkorrektur...
            else
            {
                // Den Winkel aus den Parametern holen...
                dParAlpha = aldenor.GEO.aldenorGeo.Angle2Rad(dParRotation, UnitAngles);

                // Wenn die Ausrichtung längs erfolgen soll...
                if (eAktView == eView.Lengthwise )
                {
                    dParAlpha -= 0.5 * Math.PI;
                }

                // Von der insertposition aus aus die Punkte festlegen...
                pt1.SetValue(m_clAktBase_Position.X, m_clAktBase_Position.Y, m_clAktBase_Position.Z);
                // pt2 and pt3 set a 10 m horizontal axis along the heading and a 10 m vertical
                // axis, which together define the view plane through the working point.
                pt2.SetValue(m_clAktBase_Position.X + 10.0 * Math.Cos(dParAlpha), m_clAktBase_Position.Y + 10.0 * Math.Sin(dParAlpha), m_clAktBase_Position.Z);
                pt3.SetValue(m_clAktBase_Position.X, m_clAktBase_Position.Y, m_clAktBase_Position.Z + 10.0);

                // Die World2View SetFromMethode ausführen...
                m_vdDocument.World2ViewMatrix.SetFrom(pt1, new VectorDraw.Geometry.Vector(pt1, pt2), new VectorDraw.Geometry.Vector(pt1, pt3));

                // Zunächst die Clip-Bereiche (Schnittzooms setzen)
                double dClipRichtungsWinkel = aldenor.GEO.aldenorGeo.Angle2Rad ( dParRotation, UnitAngles  );
                if (eAktView == eView.Crosswise )
                {
                    dClipRichtungsWinkel += Math.PI * 0.5;
                }

                ClipView ( m_clAktBase_Position,
                     dClipRichtungsWinkel,
                     m_dClipDistFront,
                     m_dClipDistBack);

                // So, jetzt auf neu zeichnen...
                m_vdDocument.Redraw ( true );

                // Ende der Ausrichtungs-Ansichten...
            }
        }


        // Die Draw-Methode...
        public override void Draw  ( bool bRegenView,
                            eView eAktView,
                            double dRichtung,
                         bool _bDrawSchnitt
                         )
        {
            // Die jeweilige Geschwadern-Klasse zeichnen...
            m_eAktView = eAktView;

            // The symbol is rebuilt on every draw, before the view is set, so centring and
            // clipping use the current position.
            Update_Rover( );

            SetView ( dRichtung,  eAktView );

            // Ggf. das gesamte Dokument neu zeichnen...
            if ( bRegenView )
            {
                // Und auf Top-View schalten...
                m_vdDocument.CommandAction.View3D( "VISW" );
            }

            // Count hoch setzen...
            m_nCount_ClearDocument++;

            // Nach 100 malen den das Dokument löschen...
            if ( ( m_nCount_ClearDocument % 100 == 0 ) )
            {
                m_vdDocument.ClearEraseItems ( );

                // Und auch einen Garbage Colector setzen...
                if  ( ( m_nCount_ClearDocument   % 1000 == 0 ) )
                {
                    m_vdDocument.GarbageCollector();
                    m_vdDocument.GarbageCollector();
                    m_nCount_ClearDocument = 0;
                }
            }



            // Redraw Fenster ansteuern
            m_vdDocument.Redraw(true);
            // Exit Draw...
        }

        // Die Methode für den View-Wechsel an Basis (Rover)
        public eView ChangeToView( eView eNewView, double dRotation, aldenor.VDRAW.CL_VdView clOldView , bool bDGM_On )
        {
            return ChangeToView ( eNewView, m_clAktBase_Position, dRotation, clOldView, bDGM_On );
        }

        // Insert an den Punkt
        public aldenor.GEO.Point3D InsertPoint(string csFilename  , double dScale, string csLayer)
        {
            return InsertPoint( csFilename, m_clAktBase_Position, dScale, csLayer);
        }

        public override aldenor.GEO.Point3D AddPointToLine()
        {
            return AddPointToLine(m_clAktBase_Position);
        }

    } // Ende der Klasse...

} // Namespace...
