using System;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;


using aldenor.GEO;
using aldenor.GEO.aldenorTools;
using aldenor.DGM;
using aldenor.DGM_VD;
using aldenor.VDRAW;


using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Geometry;
using VectorDraw.Render;
using VectorDraw.Professional.Constants;


namespace talreLia
{
    public class CL_BaseUnit
    {
        /// <summary>
        /// Verwendete Winkeleinheit
        /// </summary>
        internal eAldenorUnitAngle m_eUnitAngles = eAldenorUnitAngle.Grad;
        /// <summary>
        /// VectorDraw Einheit auf der gezeichnet werden kann
        /// </summary>
        internal vdDocument m_vdDocument = null;
        /// <summary>
        /// Zählt die Anzahl der löschvorgänge von vdDocument
        /// </summary>
        internal int m_nCount_ClearDocument = 0;
        /// <summary>
        /// Limit wann ClearDoc gemacht werden soll
        /// </summary>
        internal int m_nLimit_ClearDocument = 100;
        /// <summary>
        /// True => bei jedem Löschen ClearDoc
        /// </summary>
        internal bool m_nFastDocumentClearing = false;

        /// <summary>
        /// Aktuelles Geländemodell 
        /// </summary>
        internal CL_melbeVik_VDRAW m_clMelbeVik_VD_Akt = null;
        /// <summary>
        /// Geländemodell auf Sichtbar= 
        /// </summary>
        internal bool m_bDGM_On = true;
        /// <summary>
        /// Liste die ausgewählte nt Figuren enthält
        /// </summary>
        internal CL_SelectedObjectCollection m_liSelectedFigures = new CL_SelectedObjectCollection();
        /// <summary>
        /// Rubberband bei der Baggeraufnahme sichtbar? true => Ja
        /// default:Ja
        /// </summary>
        internal bool m_bShowRubberband = true;
        /// <summary>
        /// Offsetparameter zur POlyline die angefahren wird. True => Seite nach links
        /// </summary>
        internal CL_aldenorPolyOffsetParameter m_clOffsetParameter = null;
        /// <summary>
        /// Layer auf dem ein POunkt mit dem Offsetwert gezeichnet wird. Wenn leer mit üblichem Punktlayer
        /// </summary>
        internal string m_csLayerOfPointWithOffset = string.Empty;
        /// <summary>
        /// Radius des  Referenzpunkts mit dem Offsetwert
        /// </summary>
        internal double m_dRadiusOfPointWithOffset = 0.1;
        /// <summary>
        /// Rendermode Draw-Methode
        /// </summary>
        internal vdRender.Mode m_eRenderMode = vdRender.Mode.Render;
        /// <summary>
        /// Aktuelle Ansicht der Baggerfiguren
        /// </summary>
        internal eView m_eAktView = eView.Start_3D;
        /// <summary>
        /// Minimale Koordinatengrenzen der Baggeransicht ohne Verschiebung
        /// </summary>
        internal Point3D m_clViewRangeMin = new Point3D(-10d, -10d, -5d);
        /// <summary>
        /// Maximale Koordinatengrenzen der Baggeransicht ohne Verschiebung
        /// </summary>
        internal Point3D m_clViewRangeMax = new Point3D(10d, 10d, 5d);
        /// <summary>
        /// Soll automatisch in das Zentrum gezoomt werden.: true => In Zentrum
        /// </summary>
        internal bool m_bAutoZoomCenter = true;
        /// <summary>
        /// Range des Autozooms
        /// </summary>
        internal double m_dRangeAutoZoom = 0.8d;

        internal bool m_bDrawOberwagen = true;

        internal PolyLine3D m_clDigiPolyLine = new PolyLine3D();
        internal vdHandle m_vdHndlDigiPolyLine = null;
        internal string m_csDigiPolyLine_Layer = "OBMENO_Pilot_Line";
        internal double m_dDigiPolyLine_Width = 0d;
        internal CL_aldenorColor m_clDigiPolyLine_Color = new CL_aldenorColor(Color.Red);
        internal bool m_DoNotChangePoint = false;


        /// <summary>
        /// The cut lengths are signed distances along the cut direction. Back and right default to
        /// negative values so the cut reaches behind and to the right of the reference point.
        /// </summary>
        internal double m_dCutLengthBack = -5d;
        internal double m_dCutLengthFront = 10d;
        internal double m_dCutLengthLeft = 5;
        internal double m_dCutLengthRight = -5d;
        internal double m_dTopForwardOffsetY = 0d;

        internal vdHandle m_vdHDL_PolyCutSpur = null;
        internal vdHandle m_vdHDL_PolyCutDgm = null;
        internal vdHandle m_vdHDL_PolyCutDgmWithOffset = null;
        internal double m_dWidthSpurInterpoliert = 0d;
        internal CL_aldenorColor m_clColorSpurInterpoliert = new CL_aldenorColor(Color.Magenta);
        internal bool m_bDebugDrawSpur = false; // Zum debugenn true machen -> hier wird der 1.Schnitt gezeichnet
        internal bool m_bDebugDrawSpurInterpoliert = false; // Zum debuggen true machen -> Hier wird der 2.Schnitt gezeichnet
        #region Definition der Eigenschaften
        /// <summary>
        /// VectorDraw Einheit auf der gezeichnet werden kann
        /// </summary>
        public vdDocument VDraw_Document
        {
            get { return m_vdDocument; }
        }
        /// <summary>
        /// Rendermode Draw-Methode
        /// </summary>
        public vdRender.Mode RenderMode
        {
            get { return m_eRenderMode; }
            set { m_eRenderMode = value; }
        }
        /// <summary>
        /// Eigenschaft für die Einheit der Winkel-Eingabe
        /// </summary>
        public eAldenorUnitAngle UnitAngles
        {
            get { return m_eUnitAngles; }
            set { m_eUnitAngles = value; }
        }
        /// <summary>
        /// Aktuelles Geländemodell
        /// </summary>
        [XmlIgnore]
        public CL_melbeVik_VDRAW AktuellesDGM
        {
            get { return m_clMelbeVik_VD_Akt; }
            set { m_clMelbeVik_VD_Akt = value; }
        }
        /// <summary>
        /// Eigenschaft für das DGM-On
        /// true bzw. Baggerfiguren haben, wenn möglich, 3D-Geometrie (Z-Höhen)
        /// </summary>
        [XmlIgnore]
        public bool DGMon
        {
            get { return m_bDGM_On; }
            set
            {
                m_bDGM_On = value;
                // Switching the terrain model re-applies the stored offset. The flag is passed as
                // bOnlyHorizontalDisplacement, so with the model on the offset is horizontal only.
                ChangeOffsetOfSelectedFigure(m_bDGM_On);
                // Visibility is reapplied after the geometry changes, using the current view and
                // flag.
                SetVisibilityOfSelectedFigure(m_eAktView);
            }
        }
        /// <summary>
        /// Eigenschaft für das Sichtbar setzen des Rubberbands bei der Baggeraufnahme
        /// true => sichtbar
        /// </summary>
        [XmlIgnore]
        public bool ShowRubberband
        {
            get { return m_bShowRubberband; }
            set { m_bShowRubberband = value; }
        }
        /// <summary>
        /// Versetzungsparameter zur ausgewählten Polyline
        /// </summary>
        [XmlIgnore]
        public CL_aldenorPolyOffsetParameter OffsetParameter
        {
            get { return m_clOffsetParameter; }
            set { m_clOffsetParameter = value; }
        }
        /// <summary>
        /// Soll der Oberwagen gezeichnet werden?
        /// </summary>
        public bool DrawOberwagen
        {
            get { return m_bDrawOberwagen; }
            set { m_bDrawOberwagen = value; }
        }

        /// <summary>
        /// Soll im 3D-Modus auf den Aurehit Zum letzen Punkt gezoomt werden
        /// </summary>
        public bool AutoZoomToCenter
        {
            get { return m_bAutoZoomCenter; }
            set { m_bAutoZoomCenter = value; }
        }
        /// <summary>
        /// Range des Autozoom in m (z.B. 0.9 => 90% der Ansicht)
        /// </summary>
        public double RangeAutoZoom
        {
            // The field holds the complement of the public value. Setting RangeAutoZoom to 0.2
            // stores 0.8, the default, and SetView then multiplies the half view size by 0.8.
            get { return 1d - m_dRangeAutoZoom; }
            // Store 1 - value so that SetView can use the field directly as the inner fraction of
            // the view. A value of 0.9 stores 0.1, which leaves only a tenth of the half view size
            // before the view is recentred.
            set { m_dRangeAutoZoom = 1d - value; }
        }
        /// <summary>
        /// Minimale Koordinatengrenzen der Baggeransicht ohne Verschiebung
        /// </summary>
        public Point3D ViewRangeMin
        {
            get { return m_clViewRangeMin; }
            // The new coordinates are copied into the existing point. A reference obtained from
            // the getter sees later changes, and the argument is not kept.
            set { m_clViewRangeMin.Set(value.X, value.Y, value.Z); }
        }
        /// <summary>
        /// Maximale Koordinatengrenzen der Baggeransicht ohne Verschiebung
        /// </summary>
        public Point3D ViewRangeMax
        {
            get { return m_clViewRangeMax; }
            // The values are copied into the existing point, as for ViewRangeMin.
            set { m_clViewRangeMax.Set(value.X, value.Y, value.Z); }
        }
        /// <summary>
        /// Layer auf dem gezeichnet wird
        /// </summary>
        [XmlIgnore]
        public string DigiPolyLine_Layer
        {
            get { return m_csDigiPolyLine_Layer; }
            set { m_csDigiPolyLine_Layer = value; }
        }
        /// <summary>
        /// Breite der Linie auf der gezeichnet wird
        /// </summary>
        [XmlIgnore]
        public double DigiPolyLine_Width
        {
            get { return m_dDigiPolyLine_Width; }
            set { m_dDigiPolyLine_Width = value; }
        }
        /// <summary>
        /// Farbe der Linie auf der gezeichnet wird
        /// </summary>
        [XmlIgnore]
        public CL_aldenorColor DigiDigiPolyLine_Color
        {
            get { return m_clDigiPolyLine_Color; }
            set { m_clDigiPolyLine_Color = value; }
        }
        /// <summary>
        /// Farbe des 2. Schnitts (SchnittspurInterpoliert)
        /// </summary>
        [XmlIgnore]
        public CL_aldenorColor ColorSpurInterpoliert
        {
            get { return m_clColorSpurInterpoliert; }
            set { m_clColorSpurInterpoliert = value; }
        }
        /// <summary>
        /// Breite des 2. Schnitts (SchnittspurInterpoliert)
        /// </summary>
        [XmlIgnore]
        public double WidthSpurInterpoliert
        {
            get { return m_dWidthSpurInterpoliert; }
            set { m_dWidthSpurInterpoliert = value; }
        }
        /// <summary>
        /// Schnittspurlänge hinten
        /// </summary>
        public double CutLengthBack
        {
            get { return m_dCutLengthBack; }
            set { m_dCutLengthBack = value; }
        }
        /// <summary>
        /// Schnittspurlänge vorne
        /// </summary>
        public double CutLengthFront
        {
            get { return m_dCutLengthFront; }
            set { m_dCutLengthFront = value; }
        }
        /// <summary>
        /// Schnittspurlänge links
        /// </summary>
        public double CutLengthLeft
        {
            get { return m_dCutLengthLeft; }
            set { m_dCutLengthLeft = value; }
        }
        /// <summary>
        /// Schnittspurlänge rechts
        /// </summary>
        public double CutLengthRight
        {
            get { return m_dCutLengthRight; }
            set { m_dCutLengthRight = value; }
        }
        /// <summary>
        /// debug-Flag true => schnittspur zeichnen
        /// </summary>
        [XmlIgnore]
        public bool DebugDrawSpur
        {
            get { return m_bDebugDrawSpur; }
            set { m_bDebugDrawSpur = value; }

        }
        /// <summary>
        /// debug-Flag true => schnittspurInterpoliert zeichnen
        /// </summary>
        [XmlIgnore]
        public bool DebugDrawSpurInterpoliert
        {
            get { return m_bDebugDrawSpurInterpoliert; }
            set { m_bDebugDrawSpurInterpoliert = value; }

        }
        #endregion
        /// <summary>
        /// Erstellt ein neues Objekt
        /// </summary>
        public CL_BaseUnit()
        {
            Initialize();
        }       

        /// <summary>
        /// Zurückstellen der Werte
        /// </summary>
        public virtual void Initialize()
        {

        }
        #region Schnittmengen

        /// <summary>
        /// Setzt die Sichtbarkeit der ausgewählten Figur
        /// </summary>
        /// <param name="eNewView"></param>
        public virtual void SetVisibilityOfSelectedFigure(eView eNewView)
        {
            m_liSelectedFigures.SetVisibilityOfSelectedFigure(eNewView, m_bDGM_On);
        }
        /// <summary>
        /// Löscht die aktuelloe ausgewählte Figur
        /// </summary>
        public void ClearSelectedFigure()
        {
            m_liSelectedFigures.Clear();
        }
        /// <summary>
        /// Setzt eine ausgewählte Figur
        /// </summary>
        /// <param name="vdHndlSelectedFigure"></param>
        public void SetSelectedFigure(vdHandle vdHndlSelectedFigure, string csToLayer, double dPenWidth, int nColorIndex, CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            // Set replaces the whole selection with one figure, while Add keeps existing figures.
            ClearSelectedFigure();
            m_liSelectedFigures.Add(vdHndlSelectedFigure, csToLayer, dPenWidth, nColorIndex, clOffsetParameter);
            SetVisibilityOfSelectedFigure(m_eAktView);
        }
        /// <summary>
        /// Setzt eine ausgewählte Figur
        /// </summary>
        /// <param name="vdHndlSelectedFigure"></param>
        public void SetSelectedFigure(vdHandle vdHndlSelectedFigure, Point3D clPoint)
        {
            ClearSelectedFigure();
            m_liSelectedFigures.Add(vdHndlSelectedFigure, clPoint);
            SetVisibilityOfSelectedFigure(m_eAktView);
        }
        /// <summary>
        /// Setzt eine ausgewählte Figur
        /// </summary>
        /// <param name="vdHndlSelectedFigure"></param>
        public void SetSelectedFigure(vdHandle vdHndlSelectedFigure, Point3D clPoint, string csToLayer, double dRadius, CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            ClearSelectedFigure();
            m_liSelectedFigures.Add(vdHndlSelectedFigure, clPoint, csToLayer, dRadius, clOffsetParameter);
            SetVisibilityOfSelectedFigure(m_eAktView);
        }
        /// <summary>
        /// Fügt eine ausgewhölte Figur hinzu
        /// </summary>
        /// <param name="vdHndlSelectedFigure"></param>
        public void AddSelectedFigure(vdHandle vdHndlSelectedFigure, string csToLayer, double dPenWidth, int nColorIndex, CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            // The figure is added to the current selection. Visibility is refreshed for all
            // selected figures in the current view.
            m_liSelectedFigures.Add(vdHndlSelectedFigure, csToLayer, dPenWidth, nColorIndex, clOffsetParameter);
            SetVisibilityOfSelectedFigure(m_eAktView);
        }
        /// <summary>
        /// Fügt eine ausgewhölte Figur hinzu
        /// </summary>
        /// <param name="vdHndlSelectedFigure"></param>
        public void AddSelectedFigure(vdHandle vdHndlSelectedFigure, Point3D clPoint)
        {
            m_liSelectedFigures.Add(vdHndlSelectedFigure, clPoint);
            SetVisibilityOfSelectedFigure(m_eAktView);
        }
        /// <summary>
        /// Fügt eine ausgewhölte Figur hinzu
        /// </summary>
        /// <param name="vdHndlSelectedFigure"></param>
        public void AddSelectedFigure(vdHandle vdHndlSelectedFigure, Point3D clPoint, string csToLayer, double dRadius, CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            m_liSelectedFigures.Add(vdHndlSelectedFigure, clPoint, csToLayer, dRadius, clOffsetParameter);
            SetVisibilityOfSelectedFigure(m_eAktView);
        }
        /// <summary>
        /// Ändert den Geometrieoffset der ausgewählten Linie
        /// </summary>
        /// <param name="clOffsetParameter"></param>
        public void ChangeSideOfSelectedFigure(CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            m_liSelectedFigures.ChangeSideOfSelectedFigure(clOffsetParameter, m_bDGM_On);
        }
        /// <summary>
        /// Ändert den GeometrieOffset der ausgewählten Linie
        /// </summary>
        /// <param name="clOffsetParameter"></param>
        public void ChangeOffsetOfSelectedFigure(CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            m_liSelectedFigures.ChangeOffsetOfSelectedFigure(clOffsetParameter, m_bDGM_On, m_eAktView);
        }
        /// <summary>
        /// Ändert den GeometrieOffset der ausgewählten Linie
        /// </summary>
        /// <param name="bOnlyHorizontalDisplacement"></param>
        internal void ChangeOffsetOfSelectedFigure(bool bOnlyHorizontalDisplacement)
        {
            m_liSelectedFigures.ChangeOffsetOfSelectedFigure(m_clOffsetParameter, bOnlyHorizontalDisplacement, m_eAktView);
        }
        /// <summary>
        /// Berechnet die Differenzhöhe zum aktuell ausgewählten dreidimensionalen Körper
        /// </summary>
        /// <param name="clAktPoint"></param>
        /// <returns></returns>
        public double DeltaHeightToSelectedFigure(Point3D clAktPoint, double dVerticalOffset)
        {
          return m_liSelectedFigures.DeltaHeightToSelectedFigure(clAktPoint, dVerticalOffset);
        }
        /// <summary>
        /// Zeichnet/Löscht das Rubberband
        /// </summary>
        /// <param name="clRefPoint"></param>
        public void DrawRubberband(Point3D clRefPoint)
        {
            m_liSelectedFigures.DrawRubberband(clRefPoint, m_bShowRubberband);
        }
        /// <summary>
        /// Zeichnet/Löscht das Rubberband, wenn als Referenz nur die beiden Punkte auf der Aktuellen Linie gegeben sind
        /// </summary>
        /// <param name="clRefPointLeft"></param>
        /// <param name="clRefPointRight"></param>
        public void DrawRubberband(Point3D clRefPointLeft, Point3D clRefPointRight, ref eEquipmentReference _eEquipmentAutoReference)
        {
            m_liSelectedFigures.DrawRubberband(clRefPointLeft, clRefPointRight, m_bShowRubberband, ref _eEquipmentAutoReference);
        }
        /// <summary>
        /// Lotet einen 2-D-Punkt auf eine Polyline. Die Z-Anteile der Punkte sind davon unabhängig. Der ZWert des nächsten Endpunkts wird dem des Lotpunkts übergeben.
        /// </summary>
        /// <param name="clAktPunkt"></param>
        /// <param name="clPolyline"></param>
        /// <returns></returns>
        internal static Point3D LotPunkt2D(Point3D clAktPunkt, PolyLine3D clPolyline)
        {
            Point3D clSP1 = null;
            Point3D clSP2 = null;
            Point3D clLP = null;
            Point3D clLP_OK = null;
            double dDist = double.MaxValue;
            int nAnzPoints, nStartIndex;
            // An open polyline has Count - 1 segments and a closed one has Count, the last running
            // from the final vertex back to vertex 0. An empty polyline gives -1 and a
            // single-point open one gives 0, so the loop never runs and the method returns null.
            nAnzPoints = clPolyline.Closed ? clPolyline.Count : clPolyline.Count - 1;
            nStartIndex = -1;
            for (int nCount1 = 0; nCount1 < nAnzPoints; nCount1++)
            {
                clSP1 = clPolyline[nCount1];
                // For the last segment of a closed polyline, use vertex 0 as the end point so the
                // closing segment is also tested.
                if (nCount1 < clPolyline.Count - 1) clSP2 = clPolyline[nCount1 + 1];
                else clSP2 = clPolyline[0];

                // Passing true to LotPntLine2D means a null result for a segment is skipped. The
                // method returns null only when every segment yields null.
                clLP = aldenorGeo.LotPntLine2D(clAktPunkt, clSP1, clSP2, true);
                if (clLP != null)
                {
                    // Keep the segment with the smallest horizontal distance. With equal distances
                    // the earlier segment wins because the comparison is strict.
                    if (clLP.Distance2D(clAktPunkt) < dDist)
                    {
                        // Copy the foot point because its Z is overwritten below.
                        clLP_OK = new Point3D(clLP);
                        dDist = clLP.Distance2D(clAktPunkt);

                        nStartIndex = nCount1;
                    }
                }

            }

            // The foot point from LotPntLine2D carries no usable height. Z is taken from linear
            // interpolation along the chosen segment by horizontal distance from its start vertex.
            if (nStartIndex != -1)
            {
                int nIndexStartSP2 = nStartIndex + 1;
                // This index wraps to vertex 0 in the same way as the segment loop does for a
                // closed polyline.
                if (nIndexStartSP2 > clPolyline.Count - 1) nIndexStartSP2 = 0;
                double dDistSgmSP = clPolyline[nStartIndex].Distance2D(clPolyline[nIndexStartSP2]);
                double dDistLPSp = clPolyline[nStartIndex].Distance2D(clLP_OK);

                // A segment of zero horizontal length has no slope, so the start vertex Z is used
                // instead of dividing by zero.
                if (dDistSgmSP == 0) clLP_OK.Z = clPolyline[nStartIndex].Z;
                else
                {
                    double dDeltaZ = clPolyline[nIndexStartSP2].Z - clPolyline[nStartIndex].Z;
                    // For example, a start vertex Z of 100, an end vertex Z of 102, a 10 m segment
                    // and a foot point 2.5 m from the start give 100 + 0.2 * 2.5 = 100.5.
                    clLP_OK.Z = clPolyline[nStartIndex].Z + (dDeltaZ / dDistSgmSP) * dDistLPSp;
                }
            }

            return clLP_OK;
        }
        /// <summary>
        /// Lotet einen 2-D-Punkt auf eine Polyline. Falls die Polylinie eine Gerade ist auch auf den TotenWinkel
        /// </summary>
        /// <param name="clAktPunkt"></param>
        /// <param name="clPolyline"></param>
        /// <returns></returns>
        internal static Point3D LotPunkt2D_EX(Point3D clAktPunkt, PolyLine3D clPolyline)
        {
            // Choose between the perpendicular foot and the point PunktImTotenWinkel returns by
            // horizontal distance to clAktPunkt.
            Point3D cl2DLotPoint = LotPunkt2D(clAktPunkt, clPolyline);//Lotpunkt 2D
            Point3D clTotenWinkelTestPunkt = clPolyline.PunktImTotenWinkel(clAktPunkt); //Punkt im Toten Winkel

            if (cl2DLotPoint != null)
            {//Hat der 2D-Lotpunkt einen Wert
                // The dead-angle point is used only when it is strictly closer. On a tie the foot
                // point is returned. When both are null the result is null.
                if (clTotenWinkelTestPunkt != null && clTotenWinkelTestPunkt.Distance2D(clAktPunkt) < cl2DLotPoint.Distance2D(clAktPunkt))
                    return clTotenWinkelTestPunkt;//Punkt im Toten Winkel ist kürzer
                return cl2DLotPoint; // 2DLotpunkt ist kürzer
            }
            else return clTotenWinkelTestPunkt;
        }
        /// <summary>
        /// Lotet einen 3-D-Punkt auf eine Polyline.
        /// </summary>
        /// <param name="clAktPunkt"></param>
        /// <param name="clPolyline"></param>
        /// <returns></returns>
        internal static Point3D LotPunkt3D(Point3D clAktPunkt, PolyLine3D clPolyline)
        {
            Point3D clSP1 = null;
            Point3D clSP2 = null;
            Point3D clLP = null;
            Point3D clLP_OK = null;
            double dDist = double.MaxValue;
            int nAnzPoints;
            nAnzPoints = clPolyline.Closed ? clPolyline.Count : clPolyline.Count - 1;

            for (int nCount1 = 0; nCount1 < nAnzPoints; nCount1++)
            {
                clSP1 = clPolyline[nCount1];
                if (nCount1 < clPolyline.Count - 1) clSP2 = clPolyline[nCount1 + 1];
                else clSP2 = clPolyline[0];

                // This uses the 3D foot function, but candidates are still ranked by horizontal
                // distance, as in LotPunkt2D.
                clLP = aldenorGeo.LotPntLine(clAktPunkt, clSP1, clSP2, true);
                if (clLP != null)
                {
                    if (clLP.Distance2D(clAktPunkt) < dDist)
                    {
                        clLP_OK = new Point3D(clLP);
                        dDist = clLP.Distance2D(clAktPunkt);
                    }
                }

            }

            // Use the 3D foot point when any segment produced one. Otherwise fall back to the 2D
            // foot with interpolated Z, which can itself be null.
            if (clLP_OK != null) //3ter Punkt
                return clLP_OK;
            else
            {// 2ter Punkt
                clLP_OK = LotPunkt2D(clAktPunkt, clPolyline);
                return clLP_OK;
            }
        }
        /// <summary>
        /// Lotet einen 3-D-Punkt auf eine Polyline. Falls die Polylinie eine Gerade ist auch auf den TotenWinkel
        /// </summary>
        /// <param name="clAktPunkt"></param>
        /// <param name="clPolyline"></param>
        /// <returns></returns>
        internal static Point3D LotPunkt3D_EX(Point3D clAktPunkt, PolyLine3D clPolyline)
        {
            // This is the same selection rule as LotPunkt2D_EX, but it starts from the 3D foot
            // point.
            Point3D cl3DLotPoint = LotPunkt3D(clAktPunkt, clPolyline);
            Point3D clTotenWinkelTestPunkt = clPolyline.PunktImTotenWinkel(clAktPunkt);

            if (cl3DLotPoint != null)
            {//Hat der 2D-Lotpunkt einen Wert
                if (clTotenWinkelTestPunkt != null && clTotenWinkelTestPunkt.Distance2D(clAktPunkt) < cl3DLotPoint.Distance2D(clAktPunkt))
                    return clTotenWinkelTestPunkt;//Punkt im Toten Winkel ist kürzer
                return cl3DLotPoint; // 3DLotpunkt ist kürzer
            }
            else return clTotenWinkelTestPunkt;
        }

        internal void DeleteAllHatches(vdDocument vdDoc)
        {
            // The selection is not registered with the document, so it does not stay in
            // vdDoc.Selections after this method returns.
            VectorDraw.Professional.vdCollections.vdSelection MySele = new VectorDraw.Professional.vdCollections.vdSelection("DelHatches");
            MySele.SetUnRegisterDocument(vdDoc);
            VectorDraw.Professional.vdObjects.vdFilterObject FilterObj = new VectorDraw.Professional.vdObjects.vdFilterObject();
            // Every layer name is added so the filter does not restrict by layer. Only the type
            // filter vdPolyhatch narrows the result.
            foreach (VectorDraw.Professional.vdPrimaries.vdLayer ly in vdDoc.Layers)
                FilterObj.Layers.AddItem(ly.Name);
            FilterObj.Types.AddItem("vdPolyhatch");
            MySele.FilterSelect(FilterObj);
            foreach (VectorDraw.Professional.vdPrimaries.vdFigure fig in MySele)
            {
                CL_aldenorVDRAW.DeleteEntity(vdDoc, fig.Handle);
            }
        }
        internal void RotateElements_X(double dRotation, Point3D clRotationPoint, vdEntities Entities)
        {
            if (Entities == null || Entities.Count == 0) return;

            // Each rotation method uses a temporary selection named "Rotation". It is emptied and
            // removed from the document at the end, so calls do not accumulate selections.
            vdSelection vdSelectedFigures = m_vdDocument.Selections.Add("Rotation");

            gPoints vdPoints = new gPoints(4);

            Matrix vdViewMat = m_vdDocument.ActiveLayOut.World2UserMatrix;

            vdSelectedFigures.RemoveAll();

            foreach (vdFigure vdEntity in Entities)
            {
                // Nochecking adds each entity without duplicate checks. Update is called before
                // the rotation so each entity's geometry is current.
                vdSelectedFigures.AddItem(vdEntity, false, vdSelection.AddItemCheck.Nochecking);
                vdEntity.Update();
                vdEntity.Invalidate();
            }

            vdPoints.RemoveAll();

            // The rotation axis is two points 20 units apart, parallel to the world X axis,
            // through clRotationPoint. The points are transformed into user coordinates because
            // CmdRotate3d works there.
            vdPoints.Add(vdViewMat.Transform(clRotationPoint.X + 10, clRotationPoint.Y, clRotationPoint.Z));
            vdPoints.Add(vdViewMat.Transform(clRotationPoint.X - 10, clRotationPoint.Y, clRotationPoint.Z));
            
            // The "2P" mode rotates about the axis through the two points in vdPoints by
            // dRotation.
            m_vdDocument.CommandAction.CmdRotate3d("2P", vdSelectedFigures, vdPoints, dRotation);

            vdPoints.RemoveAll();
            vdSelectedFigures.RemoveAll();
            m_vdDocument.Selections.RemoveItem(vdSelectedFigures);
            vdPoints = null;
            vdViewMat = null;
        }
        internal void RotateElements_Y(double dRotation, Point3D clRotationPoint, vdEntities Entities)
        {
            if (Entities == null || Entities.Count == 0) return;

            vdSelection vdSelectedFigures = m_vdDocument.Selections.Add("Rotation");

            gPoints vdPoints = new gPoints(4);

            Matrix vdViewMat = m_vdDocument.ActiveLayOut.World2UserMatrix;
            vdSelectedFigures.RemoveAll();

            foreach (vdFigure vdEntity in Entities)
            {
                vdSelectedFigures.AddItem(vdEntity, false, vdSelection.AddItemCheck.Nochecking);
                vdEntity.Update();
                vdEntity.Invalidate();
            }

            vdPoints.RemoveAll();

            // The axis here is parallel to the world Y axis through clRotationPoint.
            vdPoints.Add(vdViewMat.Transform(clRotationPoint.X, clRotationPoint.Y + 10, clRotationPoint.Z));
            vdPoints.Add(vdViewMat.Transform(clRotationPoint.X, clRotationPoint.Y - 10, clRotationPoint.Z));

            m_vdDocument.CommandAction.CmdRotate3d("2P", vdSelectedFigures, vdPoints, dRotation);

            vdPoints.RemoveAll();
            vdSelectedFigures.RemoveAll();
            m_vdDocument.Selections.RemoveItem(vdSelectedFigures);
            vdPoints = null;
            vdViewMat = null;
        }
        internal void RotateElements_Z(double dRotation, Point3D clRotationPoint, vdEntities Entities)
        {
            if (Entities == null || Entities.Count == 0) return;

            vdSelection vdSelectedFigures = m_vdDocument.Selections.Add("Rotation");

            gPoints vdPoints = new gPoints(4);

            Matrix vdViewMat = m_vdDocument.ActiveLayOut.World2UserMatrix;

            vdSelectedFigures.RemoveAll();

            foreach (vdFigure vdEntity in Entities)
            {
                vdSelectedFigures.AddItem(vdEntity, false, vdSelection.AddItemCheck.Nochecking);
                vdEntity.Update();
                vdEntity.Invalidate();
            }

            vdPoints.RemoveAll();
            
            // The axis here is parallel to the world Z axis. It runs from Z - 10 to Z + 10, and
            // that order sets the direction of positive rotation.
            vdPoints.Add(vdViewMat.Transform(clRotationPoint.X, clRotationPoint.Y, clRotationPoint.Z - 10));
            vdPoints.Add(vdViewMat.Transform(clRotationPoint.X, clRotationPoint.Y, clRotationPoint.Z + 10));

            m_vdDocument.CommandAction.CmdRotate3d("2P", vdSelectedFigures, vdPoints, dRotation);

            vdPoints.RemoveAll();
            vdSelectedFigures.RemoveAll();
            m_vdDocument.Selections.RemoveItem(vdSelectedFigures);
            vdPoints = null;
            vdViewMat = null;
        }
        /// <summary>
        /// Rotiert um Achse die um die Z-Achse nach links(gegen den Uhrzeigersinn) rotiert ist
        /// </summary>
        /// <param name="dRotation">Rotationswert um diese Achse</param>
        /// <param name="dRotationUmZ">Drehwert um die Z-Achse</param>
        /// <param name="clRotationPoint">Referenzpunkt der als Rotationselemente gewählt wird. Hier ist auch der letztendlich die neue Rotationspunkt</param>
        /// <param name="Entities">Elemente die gedreht werden sollen</param>
        internal void RotateElements_XY(double dRotation, double dRotationUmZ, Point3D clRotationPoint, vdEntities Entities)
        {
            if (Entities == null || Entities.Count == 0) return;

            vdSelection vdSelectedFigures = m_vdDocument.Selections.Add("Rotation");

            gPoints vdPoints = new gPoints(4);

            Matrix vdViewMat = m_vdDocument.ActiveLayOut.World2UserMatrix;

            vdSelectedFigures.RemoveAll();

            foreach (vdFigure vdEntity in Entities)
            {
                vdSelectedFigures.AddItem(vdEntity, false, vdSelection.AddItemCheck.Nochecking);
                vdEntity.Update();
                vdEntity.Invalidate();
            }

            // dRotationUmZ is always converted as degrees, regardless of UnitAngles.
            double dDrehwertRad = aldenorGeo.Angle2Rad(dRotationUmZ, eAldenorUnitAngle.Grad); //Drehwert um AutoAchse in Rad
            // The axis lies in the horizontal plane, turned dRotationUmZ counterclockwise from X.
            // For example, 90 degrees gives a difference of about (0, 10), an axis along Y.
            double dcDiffX = 10d * Math.Cos(dDrehwertRad); //Winkelneigung in X
            double dcDiffY = 10d * Math.Sin(dDrehwertRad); //WinkelNeigung in Y
            // Unlike the X, Y and Z variants, this axis starts at the rotation point itself and
            // does not straddle it.
            gPoint vdRotationPoint = vdViewMat.Transform(clRotationPoint.X, clRotationPoint.Y, clRotationPoint.Z); //Rotationspunkt1
            gPoint vdRotationPoint2= vdViewMat.Transform(clRotationPoint.X + dcDiffX, clRotationPoint.Y + dcDiffY, clRotationPoint.Z);//Rotationspunkt2
    
            vdPoints.RemoveAll();
            vdPoints.Add(vdRotationPoint);
            vdPoints.Add(vdRotationPoint2);

            m_vdDocument.CommandAction.CmdRotate3d("2P", vdSelectedFigures, vdPoints, dRotation);

            vdPoints.RemoveAll();
            vdSelectedFigures.RemoveAll();
            m_vdDocument.Selections.RemoveItem(vdSelectedFigures);
            vdPoints = null;
            vdViewMat = null;
        }
        /// <summary>
        /// Rotiert um eine Achse, die in der XZ-Ebene um die Neigung geneigt ist
        /// </summary>
        /// <param name="dRotation">Rotationswert um diese Achse</param>
        /// <param name="dNeigung">Neigung der Achse</param>
        /// <param name="clRotationPoint">Referenzpunkt der als Rotationselemente gewählt wird. Hier ist auch der letztendlich die neue Rotationspunkt</param>
        /// <param name="Entities">Elemente die gedreht werden sollen</param>
        internal void RotateElements_XZ(double dRotation, double dNeigung, Point3D clRotationPoint, vdEntities Entities)
        {
            if (Entities == null || Entities.Count == 0) return;

            vdSelection vdSelectedFigures = m_vdDocument.Selections.Add("Rotation");

            gPoints vdPoints = new gPoints(4);

            Matrix vdViewMat = m_vdDocument.ActiveLayOut.World2UserMatrix;

            vdSelectedFigures.RemoveAll();

            foreach (vdFigure vdEntity in Entities)
            {
                vdSelectedFigures.AddItem(vdEntity, false, vdSelection.AddItemCheck.Nochecking);
                vdEntity.Update();
                vdEntity.Invalidate();
            }

            vdPoints.RemoveAll();

            // The axis is tilted in the XZ plane by 90 + dNeigung degrees from X. With dNeigung =
            // 0 the offset is (0, 0, 10), a vertical axis. With dNeigung = -90 it lies along X.
            double dNeigRad = aldenorGeo.Angle2Rad(90d + dNeigung, eAldenorUnitAngle.Grad); //NeigungsWinkel in RAd
            double dDrehwertRad = aldenorGeo.Angle2Rad(dRotation, eAldenorUnitAngle.Grad); //Drehwert um AutoAchse in Rad
            double dcDiffYX = 10d * Math.Cos(dNeigRad); //X-Diff in obere Ach
            double dcDiffZ = 10d * Math.Sin(dNeigRad); //Z-Diff in obere ACh

            double dcDiffX = dcDiffYX * Math.Sin(dDrehwertRad);
            double dcDiffY = dcDiffYX * Math.Cos(dDrehwertRad);
            
            gPoint vdRotationPoint = vdViewMat.Transform( clRotationPoint.X, clRotationPoint.Y, clRotationPoint.Z);
            // The second axis point uses only the X and Z parts of the tilt, so the axis stays in
            // a plane parallel to XZ whatever dRotation is.
            gPoint vdRotationPoint2 = vdViewMat.Transform(clRotationPoint.X + 10d * Math.Cos(dNeigRad), clRotationPoint.Y, clRotationPoint.Z + 10d * Math.Sin(dNeigRad));

            // clVdLine is static, so a single red line is shared by every instance. It is created
            // once in the active layout and afterwards only moved to the current axis.
            if (clVdLine == null)
            {
                clVdLine = new vdLine(m_vdDocument);
                clVdLine.StartPoint = new gPoint(vdRotationPoint.x, vdRotationPoint.y, vdRotationPoint.z);
                clVdLine.EndPoint = new gPoint(vdRotationPoint2.x, vdRotationPoint2.y, vdRotationPoint2.z);
                clVdLine.PenColor.SystemColor = Color.Red;
                m_vdDocument.ActiveLayOut.Entities.AddItem(clVdLine);
            }
            else
            {
                clVdLine.StartPoint.SetValue(vdRotationPoint.x, vdRotationPoint.y, vdRotationPoint.z);
                clVdLine.EndPoint.SetValue(vdRotationPoint2.x, vdRotationPoint2.y, vdRotationPoint2.z);
                clVdLine.Update();

            }
            vdPoints.Add(vdRotationPoint);
            vdPoints.Add(vdRotationPoint2);

            m_vdDocument.CommandAction.CmdRotate3d("2P", vdSelectedFigures, vdPoints, dRotation);

            vdPoints.RemoveAll();
            vdSelectedFigures.RemoveAll();
            m_vdDocument.Selections.RemoveItem(vdSelectedFigures);
            vdPoints = null;
            vdViewMat = null;
        }
        /// <summary>
        /// This is shared across all CL_BaseUnit instances and documents. It belongs to the
        /// document active when RotateElements_XZ first ran.
        /// </summary>
        private static vdLine clVdLine=null;
        #endregion    
        #region Schnittspurmethoden
        /// <summary>
        /// Löscht die Schnittebenen
        /// Muss von Unterklassen ersetzt werden
        /// </summary>
        public virtual void ClearSchnitt()
        {

            vdFigure vdDxf;
            // Each handle is reset to null after its figure is marked deleted, so a repeated call
            // does nothing for parts that are already gone.
            if (m_vdHDL_PolyCutSpur != null)
            {
                vdDxf = (vdFigure)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutSpur, typeof(vdFigure));
                // Deleted only marks the figure. It stays in the document's entity list.
                vdDxf.Deleted = true;
                m_vdHDL_PolyCutSpur = null;
            }
            if (m_vdHDL_PolyCutDgm != null)
            {
                vdDxf = (vdFigure)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgm, typeof(vdFigure));
                vdDxf.Deleted = true;
                m_vdHDL_PolyCutDgm = null;
            }
            if (m_vdHDL_PolyCutDgmWithOffset != null)
            {
                vdDxf = (vdFigure)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgmWithOffset, typeof(vdFigure));
                vdDxf.Deleted = true;
                m_vdHDL_PolyCutDgmWithOffset = null;
            }
        }
        /// <summary>
        /// Zeichnet die Schnittebene innerhalb des Geländemodells
        /// Muss von Unterklassen ersetzt werden
        /// </summary>
        public virtual void DrawSchnitt(CL_melbeVik_VDRAW clMelbeVik_VD_Akt, Point3D clPoint1, Point3D clPoint2, string csLayer)
        {
            if (m_vdHDL_PolyCutDgm != null)
            {
                vdFigure vdDxf;
                vdDxf = (vdFigure)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgm, typeof(vdFigure));
                vdDxf.Deleted = true;
                m_vdHDL_PolyCutDgm = null;
            }
            // The rectangle covers the terrain model's R/H extent. Intersecting the extended line
            // with it stretches the cut across the whole model.
            vdRect clVdRect = clMelbeVik_VD_Akt == null ? null : new vdRect(m_vdDocument, new gPoint(clMelbeVik_VD_Akt.R_min, clMelbeVik_VD_Akt.H_min, 0), clMelbeVik_VD_Akt.R_max - clMelbeVik_VD_Akt.R_min, clMelbeVik_VD_Akt.H_max - clMelbeVik_VD_Akt.H_min, 0);
            vdLine clVdLine = new vdLine(m_vdDocument, CL_aldenorVDRAW.New_gPoint(clPoint1), CL_aldenorVDRAW.New_gPoint(clPoint2));
            gPoints vdPoints = new gPoints();
            // VdIntExtendThis treats the line as infinite, so the intersection points can lie
            // beyond clPoint1 and clPoint2.
            if (clVdRect != null) clVdLine.IntersectWith(clVdRect, VdConstInters.VdIntExtendThis, vdPoints);
            PolyLine3D clPolyLine3DGrenze = new PolyLine3D();
            // Use the rectangle crossings only when there are exactly two of them. Otherwise, for
            // example when the line misses the model, the cut stays between the given points.
            if (vdPoints.Count == 2)
            {
                clPolyLine3DGrenze.Add(CL_aldenorVDRAW.New_Point3D(vdPoints[0]));
                clPolyLine3DGrenze.Add(CL_aldenorVDRAW.New_Point3D(vdPoints[1]));
            }
            else
            {
                clPolyLine3DGrenze.Add(new Point3D(clPoint1));
                clPolyLine3DGrenze.Add(new Point3D(clPoint2));
            }


            if (m_bDebugDrawSpur)
                m_vdHDL_PolyCutSpur = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine3DGrenze, csLayer, 1, null);
            //*****************************************************************
            // Jetzt soll der Schnitt durch das GeländeModell durghegführt werden
            m_vdHDL_PolyCutDgm = null;
            m_vdHDL_PolyCutDgmWithOffset = null;
            if (clMelbeVik_VD_Akt != null)
            {
                double dMaxHeight = clMelbeVik_VD_Akt.Punkte.m_dZ_max + 10;


                // This value marks a height the terrain model could not supply. Extrema, drawing
                // and the offset loop all skip points that carry it.
                double dHeightUnknown = 99999.999;
                CL_aldenorProfilePoly clAldenorProfilePoly = new CL_aldenorProfilePoly(clPolyLine3DGrenze);
                // Both end points are flagged as original and start with an unknown height.
                // SchnittspurErweitern then inserts the crossings with the model, and
                // SchnittspurInterpolieren fills in heights where the model provides them.
                clAldenorProfilePoly[0].m_bOrgPkt = true;
                clAldenorProfilePoly[0].m_dZinterpoliert = dHeightUnknown;
                clAldenorProfilePoly[1].m_bOrgPkt = true;
                clAldenorProfilePoly[1].m_dZinterpoliert = dHeightUnknown;
                clMelbeVik_VD_Akt.SchnittspurErweitern(clAldenorProfilePoly, false);
                clMelbeVik_VD_Akt.SchnittspurInterpolieren(clAldenorProfilePoly, dHeightUnknown);

                double dMinHeight = 0;

                clAldenorProfilePoly.Extrema(ref dMinHeight, ref dMaxHeight, dHeightUnknown);
                m_vdHDL_PolyCutDgm = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clAldenorProfilePoly, false, dHeightUnknown, m_dWidthSpurInterpoliert, csLayer, m_clColorSpurInterpoliert.SysColor, null);
                // This changes the draw order of the last entity, the profile just created.
                CL_aldenorVDRAW.ChangeDrawOrderOfLastEntity(m_vdDocument, false);


                // The offset profile is drawn only for a non-zero vertical distance. It reuses the
                // same profile object, so the first profile must already be drawn before heights
                // are shifted.
                if (m_clOffsetParameter != null && m_clOffsetParameter.m_dVertDist != 0)
                {
                    // Wenn es einen VerikalOffet gibt
                    for (int nCount1 = 0; nCount1 < clAldenorProfilePoly.Count; nCount1++)
                    {
                        // Do not shift the sentinel. Adding the offset would turn it into an
                        // ordinary height and draw a spike.
                        if (clAldenorProfilePoly[nCount1].m_dZinterpoliert != dHeightUnknown)
                            clAldenorProfilePoly[nCount1].m_dZinterpoliert += m_clOffsetParameter.m_dVertDist;
                    }
                    // The offset profile takes its colour from the offset parameter's colour
                    // index, not from m_clColorSpurInterpoliert.
                    Color csColor = CL_aldenorVDRAW.ColorIndexToSysColor(m_vdDocument, m_clOffsetParameter.m_nColorIndex);

                    m_vdHDL_PolyCutDgmWithOffset = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clAldenorProfilePoly, false, dHeightUnknown, m_dWidthSpurInterpoliert, csLayer, csColor, null);

                    CL_aldenorVDRAW.ChangeDrawOrderOfLastEntity(m_vdDocument, false);
                }

            }

        }

        /// <summary>
        /// Zeichnet die Schnittebene innerhalb des Geländemodells
        /// </summary>
        /// <param name="dParRotation">Richtung des Schnitts relativ zur Basiseinheit(Bagger,Planierraupe</param>
        /// <param name="eAktView">Aktuelle Ansicht auf den Revisionsgegenstand</param>
        /// <param name="csLayer">Layer auf den der Schnitt gezeichnet wird</param>
        /// <param name="clActualReferencePoint">Der aktuelle Referenzpunkt mit Z</param>
        /// <param name="clReferencePointRigth">Der zweite Referenzpunkt auf dem Radacker (falls die Ansicht dies voraussetzt) mit Z</param>
        public virtual void DrawSchnitt(double dParRotation, eView eAktView, string csLayer, Point3D clActualReferencePoint, Point3D clReferencePointRigth)
        {
            //*****************************************************************
            // Die Teile löschen
            if (m_vdHDL_PolyCutSpur != null)
            {
                vdFigure vdDxf;
                vdDxf = (vdFigure)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutSpur, typeof(vdFigure));
                vdDxf.Deleted = true;
                m_vdHDL_PolyCutSpur = null;
            }
            if (m_vdHDL_PolyCutDgm != null)
            {
                vdFigure vdDxf;
                vdDxf = (vdFigure)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgm, typeof(vdFigure));
                vdDxf.Deleted = true;
                m_vdHDL_PolyCutDgm = null;
            }
            if (m_vdHDL_PolyCutDgmWithOffset != null)
            {
                vdFigure vdDxf;
                vdDxf = (vdFigure)m_vdDocument.FindFromHandle(m_vdHDL_PolyCutDgmWithOffset, typeof(vdFigure));
                vdDxf.Deleted = true;
                m_vdHDL_PolyCutDgmWithOffset = null;
            }
            //*****************************************************************
            m_eAktView = eAktView;



            //*****************************************************************
            // 2Punkte für den Schnitt berechnen
            if (m_eAktView == eView.Top || m_eAktView == eView.Top_Forward || m_eAktView == eView.Start_3D
                || !m_bDGM_On //Kein Gl.-Modell geladen
                || m_clMelbeVik_VD_Akt == null) // Kein Gl.-Modell verfügbar
                return;
            // dParRotation is read in UnitAngles, degrees by default.
            double dParRotationRad = aldenorGeo.Angle2Rad(dParRotation, UnitAngles);

            // In the lengthwise view the cut runs across the machine, turned 90 degrees from its
            // heading.
            if (eAktView == eView.Lengthwise)
                dParRotationRad += (Math.PI / 2);



            //*****************************************************************
            Point3D cl3DReferencePoint= new Point3D(clActualReferencePoint);

            // The lengthwise cut starts from the second reference point.
            if (eAktView == eView.Lengthwise) cl3DReferencePoint.Set(clReferencePointRigth);
            
            //*****************************************************************
            //3D-Punkte berechnen aus 2D-Anteil und Z-Höhe
            double dDistLength = m_dCutLengthFront;
            double dDistLengthMinus = m_dCutLengthBack;

            if (m_eAktView == eView.Lengthwise)
            {
                dDistLength = m_dCutLengthLeft;
                dDistLengthMinus = m_dCutLengthRight;
            }

            // Both end points keep the reference Z. Their heights only serve as the start value
            // before interpolation in the model.
            Point3D cl3DPunktPlus = new Point3D(cl3DReferencePoint.X + dDistLength * Math.Cos(dParRotationRad), cl3DReferencePoint.Y + dDistLength * Math.Sin(dParRotationRad), cl3DReferencePoint.Z);
            Point3D cl3DPunktMinus = new Point3D(cl3DReferencePoint.X + dDistLengthMinus * Math.Cos(dParRotationRad), cl3DReferencePoint.Y + dDistLengthMinus * Math.Sin(dParRotationRad), cl3DReferencePoint.Z);

            //*****************************************************************
            PolyLine3D clPolyLine3DGrenze = new PolyLine3D();
            clPolyLine3DGrenze.Add(new Point3D(cl3DPunktPlus));
            clPolyLine3DGrenze.Add(new Point3D(cl3DPunktMinus));


            //*****************************************************************
            if (m_bDebugDrawSpur)
                m_vdHDL_PolyCutSpur = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine3DGrenze, csLayer, 1, null);
            //*****************************************************************
            // Jetzt soll der Schnitt durch das GeländeModell durghegführt werden
            m_vdHDL_PolyCutDgm = null;
            m_vdHDL_PolyCutDgmWithOffset = null;

            if (m_eAktView == eView.Top)
            {
                m_vdDocument.Redraw(true);
            }
            else
            {
                // The profile through the terrain model is computed and drawn only while the
                // DebugDrawSpurInterpoliert flag is set.
                if (!m_bDebugDrawSpurInterpoliert || m_clMelbeVik_VD_Akt == null) return;

                double dMaxHeight = m_clMelbeVik_VD_Akt.Punkte.m_dZ_max + 10;
                double dHeightUnknown = 99999.999;
                CL_aldenorProfilePoly clAldenorProfilePoly = new CL_aldenorProfilePoly(clPolyLine3DGrenze);
                clAldenorProfilePoly[0].m_bOrgPkt = true;
                clAldenorProfilePoly[0].m_dZinterpoliert = dHeightUnknown;
                clAldenorProfilePoly[1].m_bOrgPkt = true;
                clAldenorProfilePoly[1].m_dZinterpoliert = dHeightUnknown;
                m_clMelbeVik_VD_Akt.SchnittspurErweitern(clAldenorProfilePoly, false);
                m_clMelbeVik_VD_Akt.SchnittspurInterpolieren(clAldenorProfilePoly, dHeightUnknown);

                double dMinHeight = 0;

                clAldenorProfilePoly.Extrema(ref dMinHeight, ref dMaxHeight, dHeightUnknown);
                m_vdHDL_PolyCutDgm = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clAldenorProfilePoly, false, dHeightUnknown, m_dWidthSpurInterpoliert, csLayer, m_clColorSpurInterpoliert.SysColor, null);
                CL_aldenorVDRAW.ChangeDrawOrderOfLastEntity(m_vdDocument, false);

                if (m_clOffsetParameter != null && m_clOffsetParameter.m_dVertDist != 0)
                {
                    // Wenn es einen VerikalOffest gibt
                    for (int nCount1 = 0; nCount1 < clAldenorProfilePoly.Count; nCount1++)
                    {
                        // Leave unknown heights untouched so they stay recognisable as the
                        // sentinel.
                        if (clAldenorProfilePoly[nCount1].m_dZinterpoliert != dHeightUnknown)
                            clAldenorProfilePoly[nCount1].m_dZinterpoliert += m_clOffsetParameter.m_dVertDist;
                    }
                    Color csColor = CL_aldenorVDRAW.ColorIndexToSysColor(m_vdDocument, m_clOffsetParameter.m_nColorIndex);

                    m_vdHDL_PolyCutDgmWithOffset = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clAldenorProfilePoly, false, dHeightUnknown, m_dWidthSpurInterpoliert, csLayer, csColor, null);

                    CL_aldenorVDRAW.ChangeDrawOrderOfLastEntity(m_vdDocument, false);
                }
            }

        }

        /// <summary>
        /// Zeichnet die Baggerfiguren neu
        /// </summary>
        /// <param name="bRegenView">True =>Ansicht wird vor zeichnen auf Start gesetzt</param>
        /// <param name="eAktView">Aktuelle Ansicht</param>
        /// <param name="dRichtung">Rotationswinkel des Baggers (entspricht der AltGon-Angabe(nicht rad!))</param>
        /// <param name="_bDrawSchnitt">Schnitt zeichnen?</param>
        public virtual void Draw(bool bRegenView, eView eAktView, double dRichtung, bool _bDrawSchnitt)
        {
        }
        /// <summary>
        /// Löscht die Geometrie des Blockes
        /// Muss von Unterklassen ersetzt werden wenn weitere Referenzen gelöscht werden sollen
        /// </summary>
        /// <param name="csBlockNameOrPath">Block-Name oder Block-Path</param>
        internal void Delete_BlockEntity(string csBlockNameOrPath)
        {
            if (string.IsNullOrEmpty(csBlockNameOrPath)) return;

            // Only the file name without its extension is the block name. "Arm.vdml" and a full
            // path to it both look up the block "Arm".
            string csBlockName = Path.GetFileNameWithoutExtension(csBlockNameOrPath);

            vdBlock vdBlckSHKU = m_vdDocument.Blocks.FindName(csBlockName);
            if (vdBlckSHKU != null)
            {
                // The block definition is marked deleted, and Update refreshes it in the document.
                vdBlckSHKU.Deleted = true;
                vdBlckSHKU.Update();
            }
        }
        /// <summary>
        /// Löscht die Geometrien
        /// Muss von Unterklassen ersetzt werden
        /// </summary>
        public virtual void DeleteMe()
        {
        }
        #endregion
        #region GeometrieMethoden
        public Point3D InsertPoint(string csFilename, Point3D clNewPoint, double dScale, string csLayer)
        {
            // A copy of the input is returned, so the caller's point and the returned one are
            // independent.
            Point3D clPoint = new Point3D(clNewPoint);
            CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, csFilename, clNewPoint, dScale, 0, csLayer, null);
            return clPoint;
        }
        public void StartLine()
        {
            // This resets the recorded line and forgets the drawn entity's handle without deleting
            // the entity, so a line already drawn stays in the document.
            m_clDigiPolyLine.Clear();
            m_clDigiPolyLine.Closed = false;
            m_vdHndlDigiPolyLine = null;
        }
        /// <summary>
        /// Beginnt eine neue Polyline
        /// <param name="dWidth">Breite</param>
        /// <param name="nColor">ColorIndex</param>
        /// <param name="csLayer">Layer</param>
        /// <param name="bAddActualPoint">Soll der aktuelle Punkt hinzugefügt werden?</param>
        /// </summary>
        public void StartLine(double dWidth, int nColor, string csLayer, bool bAddActualPoint)
        {
            m_dDigiPolyLine_Width = dWidth;
            // The colour index is resolved to a system colour through the document palette when
            // the line starts.
            m_clDigiPolyLine_Color = new CL_aldenorColor(CL_aldenorVDRAW.ColorIndexToSysColor(m_vdDocument, nColor));
            m_csDigiPolyLine_Layer = csLayer;
            // Width, colour and layer are set before StartLine, which leaves them unchanged. The
            // first point is then drawn with the new style.
            StartLine();
            if (bAddActualPoint)
                AddPointToLine();
        }
        /// <summary>
        /// Beginnt eine neue Polyline
        /// <param name="dWidth">Breite</param>
        /// <param name="clColor">SystemColor</param>
        /// <param name="csLayer">Layer</param>
        /// <param name="bAddActualPoint">Soll der aktuelle Punkt hinzugefügt werden?</param>
        /// </summary>
        public void StartLine(double dWidth, Color clColor, string csLayer, bool bAddActualPoint)
        {
            m_dDigiPolyLine_Width = dWidth;
            m_clDigiPolyLine_Color = new CL_aldenorColor(clColor);
            m_csDigiPolyLine_Layer = csLayer;
            StartLine();
            if (bAddActualPoint)
                AddPointToLine();
        }
        /// <summary>
        /// Gibt die aktuelle Polyline zurück und fängt eine neue an
        /// </summary>
        public PolyLine3D_X EndLine(CL_aldenorXData clXData)
        {
            // The returned line is a copy with the current style, so clearing the recording below
            // does not affect it.
            PolyLine3D_X clReturnPolyLine = new PolyLine3D_X(m_clDigiPolyLine);
            clReturnPolyLine.Width = m_dDigiPolyLine_Width;
            clReturnPolyLine.Layer = m_csDigiPolyLine_Layer;
            clReturnPolyLine.aldenorColor.SysColor = m_clDigiPolyLine_Color.SysColor;

            // The extra data goes onto the drawn entity found by handle. When nothing has been
            // drawn yet, the handle is null and it is skipped.
            if (clXData != null)
            {
                vdPolyline clVDPolyline = (vdPolyline)m_vdDocument.FindFromHandle(m_vdHndlDigiPolyLine, typeof(vdPolyline));
                if (clVDPolyline != null)
                {
                    clXData.Add_Standard(clVDPolyline);
                    clVDPolyline.Update();
                    clVDPolyline.Invalidate();
                }
            }
            // Only the recording is reset. The drawn entity stays in the document, carrying any
            // attached extra data.
            m_clDigiPolyLine.Clear();
            m_clDigiPolyLine.Closed = false;
            m_vdHndlDigiPolyLine = null;

            return clReturnPolyLine;
        }

        /// <summary>
        /// Gibt die aktuelle Polyline zurück und fängt eine neue an
        /// </summary>
        public PolyLine3D_X EndLine()
        {
            return EndLine(null);
        }
        /// <summary>
        /// Fügt den aktuellen Punkt zur Polyline hinzu und zeichnet die Linie neu
        /// Überschreiben um weitere Attribute hinzuzufügen -> Zeitstemple,Layerzuordnung,....
        /// </summary>
        /// <returns>aktueller Punkt</returns>
        public virtual Point3D AddPointToLine()
        {
            //Kein Code vorhanden,da überschrieben wird
            return new Point3D();
        }

        /// <summary>
        /// Fügt den aktuellen Punkt zur Polyline hinzu und zeichnet die Linie neu
        /// </summary>
        /// <returns>aktueller Punkt</returns>
        public Point3D AddPointToLine(Point3D clAktNewPoint)
        {            
            Point3D clPoint = new Point3D (clAktNewPoint);
            // The flag is true only for the duration of Add.
            m_DoNotChangePoint = true;
            m_clDigiPolyLine.Add(new Point3D(clPoint));
            m_DoNotChangePoint = false;
            // The whole line is redrawn on every point by deleting the previous entity and
            // creating a new one. The handle always refers to the latest entity.
            if (m_vdHndlDigiPolyLine != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlDigiPolyLine);
            }

            m_vdHndlDigiPolyLine = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, m_clDigiPolyLine, m_dDigiPolyLine_Width, m_csDigiPolyLine_Layer, m_clDigiPolyLine_Color.SysColor, null);

            return clPoint;
        }

        /// <summary>
        /// Fügt den aktuellen Punkt zur Polyline hinzu und zeichnet die Linie neu
        /// </summary>
        /// <returns>aktueller Punkt</returns>
        public Point3D AddPointToLine(string csLayer)
        {
            // The layer stays in effect for later points and redraws. The call then goes to the
            // overridable AddPointToLine, which adds nothing in this class.
            m_csDigiPolyLine_Layer = csLayer;
            return AddPointToLine();
        }
        /// <summary>
        /// Schließt die Polyline und zeichnet sie
        /// </summary>
        public void CloseLine()
        {
            if (m_vdHndlDigiPolyLine != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlDigiPolyLine);
            }
            // Closing only changes the stored flag and redraws. No vertex is duplicated.
            m_clDigiPolyLine.Closed = true;
            m_vdHndlDigiPolyLine = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, m_clDigiPolyLine, m_dDigiPolyLine_Width, m_csDigiPolyLine_Layer, m_clDigiPolyLine_Color.SysColor, null);
        }
        /// <summary>
        /// Schließt die Polyline und zeichnet sie
        /// </summary>
        /// <param name="dWidth">Breite</param>
        /// <param name="csLayer">Layer</param>
        /// <param name="nColorIndex">ColorIndex</param>
        /// <param name="clXData">Zusatzdaten</param>
        public void CloseLine(double dWidth, string csLayer, int nColorIndex, CL_aldenorXData clXData)
        {
            if (m_vdHndlDigiPolyLine != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlDigiPolyLine);
            }
            m_clDigiPolyLine.Closed = true;
            // The given width, layer and colour index apply to this drawing only. The stored style
            // fields stay as they were, so a later redraw uses them again.
            m_vdHndlDigiPolyLine = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, m_clDigiPolyLine, dWidth, csLayer, nColorIndex, clXData);
        }
        /// <summary>
        /// Schließt die Polyline und zeichnet sie
        /// </summary>
        /// <param name="dWidth">Breite</param>
        /// <param name="csLayer">Layer</param>
        /// <param name="nColorIndex">ColorIndex</param>
        public void CloseLine(double dWidth, string csLayer, int nColorIndex)
        {
            CloseLine(dWidth, csLayer, nColorIndex, null);
        }

        /// <summary>
        /// Schließt die Polyline als Fläche und zeichnet sie
        /// </summary>
        /// <param name="dWidth">Breite</param>
        /// <param name="csLayer">Layer</param>
        /// <param name="nColorIndex">ColorIndex</param>
        /// <param name="clXData">Zusatzdaten</param>
        public void CloseLineAsArea(double dWidth, string csLayer, int nColorIndex, CL_aldenorXData clXData)
        {
            if (m_vdHndlDigiPolyLine != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlDigiPolyLine);
            }
            m_clDigiPolyLine.Closed = true;
            // This is drawn with a solid fill, as an area rather than an outline.
            m_vdHndlDigiPolyLine = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, m_clDigiPolyLine, VdConstFill.VdFillModeSolid, dWidth, csLayer, nColorIndex, clXData);
        }
        /// <summary>
        /// Schließt die Polyline als Fläche und zeichnet sie
        /// </summary>
        /// <param name="dWidth">Breite</param>
        /// <param name="csLayer">Layer</param>
        /// <param name="nColorIndex">ColorIndex</param>
        public void CloseLineAsArea(double dWidth, string csLayer, int nColorIndex)
        {
            CloseLineAsArea( dWidth,  csLayer,  nColorIndex, null);
        }

        /// <summary>
        /// Schließt die Polyline und zeichnet sie
        /// </summary>
        /// <param name="csLayer">Layer</param>
        public void CloseLine(string csLayer)
        {
            m_csDigiPolyLine_Layer = csLayer;
            CloseLine();
        }
        /// <summary>
        /// Öffnet die Polyline und zeichnet sie
        /// </summary>
        public void OpenLine()
        {
            if (m_vdHndlDigiPolyLine != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlDigiPolyLine);
            }
            // Opening also redraws with the stored style, which drops any style or fill passed to
            // CloseLine or CloseLineAsArea.
            m_clDigiPolyLine.Closed = false;
            m_vdHndlDigiPolyLine = CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, m_clDigiPolyLine, m_dDigiPolyLine_Width, m_csDigiPolyLine_Layer, m_clDigiPolyLine_Color.SysColor, null);
        }
        /// <summary>
        /// Öffnet die Polyline und zeichnet sie
        /// </summary>
        public void OpenLine(string csLayer)
        {
            m_csDigiPolyLine_Layer = csLayer;
            OpenLine();
        }
        #endregion

        #region DGM-Bezogene Funktionen
        public CL_melbeVik_VDRAW CreatePlane(Point3D clAktPosition, double dWidth, double dHeight, CL_melbeVik_App clDgmApp)
        {
            CL_melbeVik_VDRAW clDgm = new CL_melbeVik_VDRAW(clDgmApp, m_vdDocument);
            int nRet = -1;
            // This is a flat square 2 * dWidth wide around the position, at the absolute height
            // dHeight, not relative to the position's Z. Position (100, 200) with width 5 gives X
            // and Y from 95 to 105 and 195 to 205.
            Point3D clPunkt1 = new Point3D(clAktPosition.X - dWidth, clAktPosition.Y - dWidth, dHeight);
            Point3D clPunkt2 = new Point3D(clAktPosition.X - dWidth, clAktPosition.Y + dWidth, dHeight);
            Point3D clPunkt3 = new Point3D(clAktPosition.X + dWidth, clAktPosition.Y + dWidth, dHeight);
            Point3D clPunkt4 = new Point3D(clAktPosition.X + dWidth, clAktPosition.Y - dWidth, dHeight);

            
            clDgm.Punkte.AddNewPunkt(clPunkt1, "1", out nRet);
            clDgm.Punkte.AddNewPunkt(clPunkt2, "2", out nRet);
            clDgm.Punkte.AddNewPunkt(clPunkt3, "3", out nRet);
            clDgm.Punkte.AddNewPunkt(clPunkt4, "4", out nRet);

            // Returns null when the four corner points cannot be triangulated.
            if (!clDgm.DoTriangulation(false)) return null;
            return clDgm;
        }
        #endregion

        #region Ansichtsmethoden
        /// <summary>
        /// Schaltet den matt ClipView aus
        /// </summary>
        internal void ClipViewOff()
        {
            // The sections are only disabled, not removed, so ClipView can reuse them by name.
            vdSectionClip vdFront = m_vdDocument.Model.Sections.FindName("FRONT");
            if (vdFront != null)
                vdFront.Enable = false;
            vdSectionClip vdBack = m_vdDocument.Model.Sections.FindName("BACK");
            if (vdBack != null)
                vdBack.Enable = false;

        }

        internal void ClipView(Point3D clBasepoint, double dRotation, double dDistanceFront, double dDistanceBack)
        {
           gPoint vdOrigin = new gPoint();
            gPoint vdEnd = new gPoint();
            Vector vdDirectionV = new Vector();
            Vector vdDirectionR = new Vector();


            vdOrigin = new gPoint(clBasepoint.X, clBasepoint.Y, clBasepoint.Z);
            // dRotation is used directly as radians here. The front plane lies dDistanceFront
            // along the heading from the base point.
            vdEnd = new gPoint(clBasepoint.X + dDistanceFront * Math.Cos(dRotation), clBasepoint.Y + dDistanceFront * Math.Sin(dRotation), clBasepoint.Z);
            // The normal points from the front plane back toward the base point.
            vdDirectionV.CalculateFrom2Points(vdEnd, vdOrigin);

            vdSectionClip vdFront = m_vdDocument.Model.Sections.FindName("FRONT");
            if (vdFront== null)
                vdFront = m_vdDocument.Model.Sections.Add("FRONT");
            vdFront.OriginPoint = vdEnd;
            vdFront.Direction = vdDirectionV;
            vdFront.Enable = true;


            // The back plane lies dDistanceBack behind the base point, against the heading.
            vdEnd = new gPoint(clBasepoint.X - dDistanceBack * Math.Cos(dRotation), clBasepoint.Y - dDistanceBack * Math.Sin(dRotation), clBasepoint.Z);
            // The sign of dDistanceBack flips the normal so that it always points from the plane
            // toward the base point side.
            if (dDistanceBack > 0)
                vdDirectionR.CalculateFrom2Points(vdEnd, vdOrigin);
            else
                vdDirectionR.CalculateFrom2Points(vdOrigin, vdEnd );

            vdSectionClip vdBack = m_vdDocument.Model.Sections.FindName("BACK");
            if (vdBack == null)
                vdBack = m_vdDocument.Model.Sections.Add("BACK");
            vdBack.OriginPoint = vdEnd;
            vdBack.Direction = vdDirectionR;
            vdBack.Enable = true;

        }

        /// <summary>
        /// Setzt die Bagger-Ansicht im Zeichenfenster 
        /// </summary>
        /// <param name="dParRotation">Die Richtung des Baggers</param>
        /// <param name="eAktView">aktuelle Ansicht</param>
        public virtual void SetView(double dParRotation, eView eAktView)
        {
        }

        /// <summary>
        /// Setzt die Bagger-Ansicht im Zeichenfenster 
        /// </summary>
        /// <param name="clAktBasePoint">Der aktuelle Basispunkt</param>
        /// <param name="clRefPoint">Der Mitte- bzw aktuell angefahrene Punkt</param>
        /// <param name="dParRotation">Die Richtung des Baggers</param>
        /// <param name="eAktView">aktuelle Ansicht</param>
        internal void SetView(Point3D clAktBasePoint, Point3D clRefPoint, double dParRotation, eView eAktView)
        {
            gPoint vdOrigin = new gPoint();
            gPoint vdEnd = new gPoint();
            gPoint vdMid = new gPoint();
            double dParRotationRad = 0;

            if (eAktView == eView.Top || eAktView == eView.Start_3D)
            {
                dParRotationRad = aldenorGeo.Angle2Rad(dParRotation, UnitAngles);
                
                if (m_bAutoZoomCenter)
                {
                    double dAbsX = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.x - clRefPoint.X);
                    double dAbsY = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.y - clRefPoint.Y);

                    // ViewSize is the view height, so half of it is the vertical distance from the
                    // centre to the edge. The inner band is this times m_dRangeAutoZoom on the
                    // shorter axis.
                    double dRange = m_vdDocument.ActiveLayOut.ViewSize * 0.5;
                    double dMaxView = dRange;
                    double dMaxAbsViewY = dRange;
                    // AussenGrenze
                    if (m_vdDocument.ActiveLayOut.DisplayWidth > m_vdDocument.ActiveLayOut.DisplayHeight)
                    {
                        dMaxView *= this.m_dRangeAutoZoom;
                        dMaxAbsViewY *= ((double)m_vdDocument.ActiveLayOut.DisplayWidth / (double)m_vdDocument.ActiveLayOut.DisplayHeight);
                        dMaxAbsViewY -= dRange - dMaxView;
                    }
                    else
                    {
                        dMaxAbsViewY *= this.m_dRangeAutoZoom;
                        dMaxView *= ((double)m_vdDocument.ActiveLayOut.DisplayHeight / (double)m_vdDocument.ActiveLayOut.DisplayWidth);
                        dMaxView -= dRange - dMaxAbsViewY;
                    }

                    // Recentre only when the reference point leaves the band, so small movements
                    // do not shift the view. The view's Z is kept.
                    if (dAbsX > dMaxAbsViewY || dAbsY > dMaxView)
                    {
                        gPoint Midth = new gPoint(clRefPoint.X, clRefPoint.Y, m_vdDocument.ActiveLayOut.ViewCenter.z);
                        m_vdDocument.ActiveLayOut.ViewCenter = Midth;
                    }
                }

                m_vdDocument.Redraw(true); //With true it is working fine

            }
            else if (eAktView == eView.Top_Forward)
            {
                ClipViewOff();

                //Zoom auf den OberwagenMittelpunkt
                Point3D clPoint3D = new Point3D(clAktBasePoint);
                Vector clNewVerticalVectorXLeft;
                Vector clNewVerticalVectorYLeft;
                
                // The view axes are turned so the machine heading points up on the screen.
                // dParRotation comes in UnitAngles and is turned into degrees here.
                dParRotation = aldenorGeo.Rad2Angle(aldenorGeo.Angle2Rad(dParRotation, UnitAngles), eAldenorUnitAngle.Grad);
                clNewVerticalVectorXLeft = new Vector(aldenorGeo.Grad2Rad(90d - dParRotation));
                clNewVerticalVectorYLeft = new Vector(aldenorGeo.Grad2Rad(180d - dParRotation));

                m_vdDocument.ActiveLayOut.World2ViewMatrix.Xdir = clNewVerticalVectorXLeft;
                m_vdDocument.ActiveLayOut.World2ViewMatrix.Ydir = clNewVerticalVectorYLeft;

                gPoint vdMiddlePoint = m_vdDocument.ViewCenter; //ansicht mitte
                double dActViewSize = m_vdDocument.ViewSize;
                // (90 - r) degrees are converted to gon for AddOffset2D_RiWklGon. With r = 0 this
                // gives 100 gon. The centre moves half a view size ahead of the base point, so the
                // machine sits near the lower edge.
                clPoint3D.AddOffset2D_RiWklGon((90 - dParRotation) / 180d * 200d, dActViewSize * 0.5);

                gPoint vdPoint = new gPoint(clPoint3D.X, clPoint3D.Y, clPoint3D.Z);

                // ViewCenter is given in view coordinates, so the world point goes through the
                // rotated World2ViewMatrix first.
                gPoint MiddelPointTop = m_vdDocument.ActiveLayOut.World2ViewMatrix.Transform(vdPoint);
                m_vdDocument.ViewCenter = MiddelPointTop;
                m_vdDocument.Redraw(true); //With true it is working fine
            }
            else
            {                
                double dParRotationRad1;
                dParRotationRad = aldenorGeo.Angle2Rad(dParRotation, UnitAngles);
                dParRotationRad1 = dParRotationRad;
                // 4 Punkte berechnen
                if (eAktView == eView.Lengthwise)
                    dParRotationRad1 -= (Math.PI / 2);

                vdOrigin.SetValue(clAktBasePoint.X, clAktBasePoint.Y, clAktBasePoint.Z);
                // The side views look along the machine heading, and in the lengthwise view from
                // 90 degrees to the right. The matrix is built from that horizontal direction and
                // a vertical up vector through the base point.
                vdEnd.SetValue(clAktBasePoint.X + 10 * Math.Cos(dParRotationRad1), clAktBasePoint.Y + 10 * Math.Sin(dParRotationRad1), clAktBasePoint.Z);
                vdMid.SetValue(clAktBasePoint.X, clAktBasePoint.Y, clAktBasePoint.Z + 10);
                //TransfomationMatrix anlegen
                m_vdDocument.World2ViewMatrix.SetFrom(vdOrigin, new Vector(vdOrigin, vdEnd), new Vector(vdOrigin, vdMid));
            }
        }
        /// <summary>
        /// Wechselt die Ansicht auf die Übergeben
        /// </summary>
        /// <param name="eNewView">Neuer View</param>
        /// <param name="dRotation">Aktuelle Roatation</param>
        /// <param name="clOldView">Alter View</param>
        /// <param name="bDGM_On">DGM-On</param>
        /// <returns>Neue Ansicht</returns>
        public virtual eView ChangeToView(eView eNewView, double dRotation, CL_VdView clOldView, bool bDGM_On)
        {
            // This virtual version always switches to Top, whatever eNewView is, and returns Top.
            eNewView = eView.Top;

            // All clip sections are removed, not only disabled, so a later ClipView creates them
            // anew.
            m_vdDocument.Model.Sections.RemoveAll();
            m_vdDocument.ActiveLayOut.ZoomExtents();
            m_vdDocument.CommandAction.View3D("TOP");

            if (clOldView != null)
            {
                clOldView.SetActiveLayOut(m_vdDocument);
            }

            m_vdDocument.Redraw(true);

            return eNewView;
        }

        /// <summary>
        /// Wechselt die Ansicht auf die Übergeben
        /// </summary>
        /// <param name="eNewView">Neuer View</param>
        /// <param name="clRefPoint">Der als Mitte gewählte Punkt -> Die Ansichtenboundingbox wird um den Punkt angeordnet </param> 
        /// <param name="dRotation">Aktuelle Roatation</param>
        /// <param name="clOldView">Alter View</param>
        /// <param name="bDGM_On">DGM-On</param>
        /// <returns>Neue Ansicht</returns>
        internal eView ChangeToView(eView eNewView, Point3D clRefPoint, double dRotation, CL_VdView clOldView, bool bDGM_On)
        {
            // The zoom window is the view range shifted to the reference point. With the defaults
            // and reference (100, 200, 50) it is (90, 190, 45) to (110, 210, 55).
            gPoint vdMin = new gPoint(clRefPoint.X + m_clViewRangeMin.X, clRefPoint.Y + m_clViewRangeMin.Y, clRefPoint.Z + m_clViewRangeMin.Z);
            gPoint vdMax = new gPoint(clRefPoint.X + m_clViewRangeMax.X, clRefPoint.Y + m_clViewRangeMax.Y, clRefPoint.Z + m_clViewRangeMax.Z);

            // The OBMENO_Pilot layer is unfrozen for every view. Only Lengthwise freezes it again
            // after zooming.
            CL_aldenorVDRAW.LayerFreeze("OBMENO_Pilot", false, m_vdDocument);
            SetVisibilityOfSelectedFigure(eNewView);
            switch (eNewView)
            {
                case eView.Lengthwise:
                    // SetView runs before the view preset. The preset and the window zoom then set
                    // the final camera.
                    SetView(dRotation, eNewView);
                    m_vdDocument.CommandAction.View3D("VLeft");
                    m_vdDocument.CommandAction.Zoom("W", vdMin, vdMax);
                    // The saved layout, when given, is applied last and overrides the zoom just
                    // set.
                    if (clOldView != null)
                        clOldView.SetActiveLayOut(m_vdDocument);
                    CL_aldenorVDRAW.LayerFreeze("OBMENO_Pilot", true, m_vdDocument);
                    break;
                case eView.Top_Forward:
                    m_vdDocument.ActiveLayOut.ZoomExtents();
                    m_vdDocument.CommandAction.View3D("TOP");
                    m_vdDocument.CommandAction.Zoom("W", vdMin, vdMax);
                    if (clOldView != null)
                        clOldView.SetActiveLayOut(m_vdDocument);

                    // This runs after zoom and any saved layout, so the heading-up rotation and
                    // forward centre are the final state for this view.
                    SetView(dRotation, eView.Top_Forward);
                    break;                
                case eView.Crosswise:
                    SetView(dRotation, eNewView);
                    m_vdDocument.CommandAction.View3D("VFront");
                    m_vdDocument.CommandAction.Zoom("W", vdMin, vdMax);
                    if (clOldView != null)
                        clOldView.SetActiveLayOut(m_vdDocument);
                    break;
                case eView.Start_3D:
                case eView.Top:
                default:
                    m_vdDocument.Model.Sections.RemoveAll();
                    m_vdDocument.ActiveLayOut.ZoomExtents();
                    m_vdDocument.CommandAction.View3D("TOP");
                    m_vdDocument.CommandAction.Zoom("W", vdMin, vdMax);
                    if (clOldView != null)
                    {
                        clOldView.SetActiveLayOut(m_vdDocument);
                    }
                    m_vdDocument.Redraw(true); break;
            }

            return eNewView;
        }
        /// <summary>
        /// Zoomt die ViewBox von Viewrange wenn sich diese innerhalb das Zoomscreettings befindet
        /// </summary>
        /// <param name="eNewView"></param>
        /// <param name="clRefPoint"></param>
        public virtual void ZoomCenter3D(eView eNewView, Point3D clRefPoint)
        {
            // Only Start_3D zooms. All other views are left unchanged.
            switch (eNewView)
            {
                case eView.Start_3D:
                    gPoint vdMin = new gPoint(clRefPoint.X + m_clViewRangeMin.X, clRefPoint.Y + m_clViewRangeMin.Y, clRefPoint.Z + m_clViewRangeMin.Z);
                    gPoint vdMax = new gPoint(clRefPoint.X + m_clViewRangeMax.X, clRefPoint.Y + m_clViewRangeMax.Y, clRefPoint.Z + m_clViewRangeMax.Z);

                    // Zoom to the window in plan first, then switch to the isometric preset and
                    // zoom to the same box again so it fills the isometric view.
                    m_vdDocument.ActiveLayOut.ZoomExtents();
                    m_vdDocument.CommandAction.View3D("TOP");
                    m_vdDocument.CommandAction.Zoom("W", vdMin, vdMax);
                    m_vdDocument.CommandAction.View3D("VISW");
                    // This is the same box as vdMin and vdMax, read through the properties.
                    m_vdDocument.CommandAction.Zoom("W", new gPoint(clRefPoint.X + ViewRangeMin.X, clRefPoint.Y + ViewRangeMin.Y, clRefPoint.Z + ViewRangeMin.Z), new gPoint(clRefPoint.X + ViewRangeMax.X, clRefPoint.Y + ViewRangeMax.Y, clRefPoint.Z + ViewRangeMax.Z));
                    m_vdDocument.Redraw(true);
                    break;
                
            }
        }
        #endregion



    }
}
