/*
 * Keeps a figure picked in a VectorDraw document, either a 3D polyline or a point, and measures
 * the current position against it. CL_SelectedFigure holds the document, the handles of helper
 * entities drawn for the selection and a copy of the offset parameters. CL_SelectedLine and
 * CL_SelectedPoint are built through their static Create methods, which draw those helpers. Once
 * created, the measuring methods return height and plan distances to the selection or to its
 * offset copy, and DrawRubberband keeps one line entity from the reference point to the target up
 * to date. ClearSelectedFigure removes the helpers, after which the measuring methods return NaN.
 */
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdPrimaries;
using aldenor.GEO;


using System.Windows.Forms;

using System.Xml.Serialization;

using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.Constants;

using aldenor.VDRAW;





namespace talreLia
{
    /// <summary>
    /// Base for picked figures. Derived classes fill m_vdDocument and the handles, and the base
    /// members delete entities through these handles in that document.
    /// </summary>
    internal abstract class CL_SelectedFigure
    {

        internal vdDocument m_vdDocument = null;
        internal eSelectedFigure m_eType;

        /// <summary>
        /// Handle of the entity that marks the selection. Lines keep their own drawn copy here,
        /// while points store the handle of the picked figure itself.
        /// </summary>
        internal vdHandle m_vdHndlSelectedFigure = null;
        internal vdHandle m_vdHndlOffsetFigure = null;
        /// <summary>
        /// Offset settings kept without their own polyline. The base ChangeOffsetOfSelectedFigure
        /// copies into this object, so it must be non-null by then.
        /// </summary>
        internal CL_aldenorPolyOffsetParameter m_clOffsetParameter = null;
        

        internal CL_SelectedFigure()
        {
            m_eType = eSelectedFigure.Unknown;
        }
        internal abstract double DeltaHeightToSelectedFigure(Point3D clAktPoint, double dVerticalOffset);
        internal abstract double DistanceToSelectedFigure(Point3D clRefPunkt, ref Point3D clLotPunkt);
        internal abstract double DistanceToSelectedFigure(double dRotation, Point3D clRefPunkt, ref Point3D clLotPunkt);
        internal abstract void DrawRubberband(Point3D clRefPoint, ref vdHandle vdHndlRubberband);

        /// <summary>
        /// Deletes both helper entities and nulls their handles, so repeated calls do nothing
        /// further.
        /// </summary>
        internal virtual void ClearSelectedFigure()
        {
            if (m_vdHndlSelectedFigure != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlSelectedFigure);
                m_vdHndlSelectedFigure = null;
            }
            if (m_vdHndlOffsetFigure != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlOffsetFigure);
                m_vdHndlOffsetFigure = null;
            }
            
        }

        /// <summary>
        /// Does nothing by default; only CL_SelectedLine reacts to a side change.
        /// </summary>
        internal virtual void ChangeSideOfSelectedFigure(CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On)
        {

        }

        internal virtual void ChangeOffsetOfSelectedFigure(CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On, eView eAktView)
        {
            // Copies all settings except the polyline into the stored parameter, so the stored
            // m_clPoly keeps pointing at this selection's line.
            clOffsetParameter.CopyTo_ExecptPolyline(m_clOffsetParameter);
        }

        /// <summary>
        /// Clears the caller's handle through ref, so the next DrawRubberband creates a new line.
        /// The document is redrawn only when something was deleted.
        /// </summary>
        public void DeleteRubberband(ref vdHandle vdHndlRubberband)
        {
            if (vdHndlRubberband != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, vdHndlRubberband);
                vdHndlRubberband = null;
                m_vdDocument.Redraw(true);
            }
        }

    }

    internal class CL_SelectedLine : CL_SelectedFigure
    {

        internal PolyLine3D m_clSelectedPolyLine = null;
        internal PolyLine3D m_clSelectedPolyLineWithOffset = null;

        internal CL_SelectedLine()
        {
            m_eType = eSelectedFigure.Line;
        }

        /// <summary>
        /// Kopiert die gewählte 3D-Linie auf csToLayer (wie CL_obmenoVDRAW.CopyPoly3D) und baut bei
        /// gesetztem Offset die versetzte Linie. Null, wenn die Figur keine 3D-Linie ist.
        /// </summary>
        internal static CL_SelectedLine Create(vdDocument clVdDocument, vdHandle vdHndlSelectedFigure, string csToLayer, double dPenWidth, int nColorIndex, CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            // Besides non-line figures, a missing document or handle and a polyline with fewer
            // than two vertices also yield null, and this happens before anything is drawn.
            if (clVdDocument == null || vdHndlSelectedFigure == null) return null;

            vdFigure clVdFigure = (vdFigure)clVdDocument.FindFromHandle(vdHndlSelectedFigure, typeof(vdFigure));
            if (clVdFigure == null || !CL_aldenorVDRAW.Is3DLineObject(clVdFigure)) return null;

            PolyLine3D clPoly = CL_aldenorVDRAW.GetPolyVekFromEntity(clVdFigure, true);
            if (clPoly == null || clPoly.Count < 2) return null;

            string csLayerName = clVdDocument.ActiveLayer.Name;
            // The target layer falls back to the document's active layer when csToLayer is null or
            // empty.
            if (!string.IsNullOrEmpty(csToLayer)) csLayerName = csToLayer;

            CL_SelectedLine clSelectedLine = new CL_SelectedLine();
            clSelectedLine.m_vdDocument = clVdDocument;
            clSelectedLine.m_clSelectedPolyLine = clPoly;
            // The highlight goes on the drawn copy rather than the picked figure, so
            // ClearSelectedFigure can delete it without touching the original.
            clSelectedLine.m_vdHndlSelectedFigure = CL_aldenorVDRAW.CreatePolyline3D(clVdDocument, clPoly, dPenWidth, csLayerName, nColorIndex, null);
            if (clSelectedLine.m_vdHndlSelectedFigure != null) CL_aldenorVDRAW.HighLightEntity(clVdDocument, clSelectedLine.m_vdHndlSelectedFigure, true);

            // The parameter is cloned so later changes by the caller do not reach this selection,
            // and its polyline is then pointed at the selected line. The first offset build passes
            // false, so the vertical distance is kept.
            clSelectedLine.m_clOffsetParameter = (clOffsetParameter != null) ? clOffsetParameter.CloneWithoutPolyline() : new CL_aldenorPolyOffsetParameter();
            clSelectedLine.m_clOffsetParameter.m_clPoly = clPoly;
            clSelectedLine.CreateOffsetFigure(false);

            return clSelectedLine;
        }

        internal override void ChangeSideOfSelectedFigure(CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On)
        {
            // Wie CL_obmenoVDRAW.ChangeSidePoly3DOffset: die Seite des übergebenen Parameters wird gewechselt.
            clOffsetParameter.m_bDoLinksVomPolygon = !clOffsetParameter.m_bDoLinksVomPolygon;
            // The side flag is toggled on the caller's object itself, so the caller sees the new
            // side and a second call restores the old one. The copy then carries the flag into the
            // stored parameter before the rebuild.
            clOffsetParameter.CopyTo_ExecptPolyline(m_clOffsetParameter);
            CreateOffsetFigure(bDGM_On);
        }

        internal override void ChangeOffsetOfSelectedFigure(CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On, eView eAktView)
        {
            base.ChangeOffsetOfSelectedFigure(clOffsetParameter, bDGM_On, eAktView);
            CreateOffsetFigure(bDGM_On);
        }

        /// <summary>
        /// Ersetzt die versetzte Linie; mit bOnlyHorizontal (DGM an) ohne Höhenversatz.
        /// </summary>
        private void CreateOffsetFigure(bool bOnlyHorizontal)
        {
            // The old offset entity and polyline are dropped first, so a zero offset leaves no
            // stale figure behind.
            if (m_vdHndlOffsetFigure != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlOffsetFigure);
                m_vdHndlOffsetFigure = null;
            }
            m_clSelectedPolyLineWithOffset = null;
            if (m_clSelectedPolyLine == null) return;

            // Works on a clone, so zeroing the vertical distance for DGM does not change the
            // stored parameter. A later call with bOnlyHorizontal false gets the vertical offset
            // back.
            CL_aldenorPolyOffsetParameter clParameter = m_clOffsetParameter.CloneWithoutPolyline();
            clParameter.m_clPoly = m_clSelectedPolyLine;
            if (bOnlyHorizontal) clParameter.m_dVertDist = 0.0;
            // With no offset left, nothing is built and the measurements fall back to the selected
            // line. Example: horizontal 0 and vertical 0.5 with DGM on become 0 and 0, so no
            // offset line exists.
            if (clParameter.m_dHorizDist == 0.0 && clParameter.m_dVertDist == 0.0) return;

            PolyLine3D clOffsetPoly;
            m_vdHndlOffsetFigure = CL_aldenorVDRAW.CreatePoly3DOffset(m_vdDocument, clParameter, out clOffsetPoly, null);
            m_clSelectedPolyLineWithOffset = clOffsetPoly;
        }

        internal override void ClearSelectedFigure()
        {
            base.ClearSelectedFigure();
            this.m_clSelectedPolyLine = null;
            // m_clOffsetParameter is set by Create, so this line relies on the object having come
            // from Create.
            this.m_clOffsetParameter.m_clPoly = null;
            this.m_clSelectedPolyLineWithOffset = null;
        }
        
        /// <summary>
        /// Takes the plan foot point on the offset line if there is one, otherwise on the selected
        /// line, and returns the current Z minus the foot point's Z; a positive result means the
        /// point lies above the line. Example: current Z 105.2 and foot Z 104.0 give 1.2.
        /// </summary>
        internal override double DeltaHeightToSelectedFigure(Point3D clAktPoint, double dVerticalOffset)
        {
            if (m_clSelectedPolyLine == null) return double.NaN;
            PolyLine3D clPoly = m_clSelectedPolyLine;
            if (m_clSelectedPolyLineWithOffset  != null) clPoly = m_clSelectedPolyLineWithOffset;

            Point3D clP = new Point3D(clAktPoint);
            Point3D clPLot = CL_BaseUnit.LotPunkt2D_EX(clP, clPoly);
            if (clPLot == null) return double.NaN;
            double d = clAktPoint.Z - clPLot.Z;
            return d;
        }


        internal override double DistanceToSelectedFigure(Point3D clRefPunkt, ref Point3D clLotPunkt)
        {
            if (m_clSelectedPolyLine == null) return double.NaN;
            PolyLine3D clPoly = m_clSelectedPolyLine;
            if (m_clSelectedPolyLineWithOffset != null) clPoly = m_clSelectedPolyLineWithOffset;

            // The foot point is handed back through clLotPunkt. When none is found it is null and
            // the result is NaN.
            clLotPunkt = CL_BaseUnit.LotPunkt2D_EX(clRefPunkt, clPoly);
            if (clLotPunkt == null) return double.NaN;
            double d = clRefPunkt.Distance2D(clLotPunkt);
            return d;
        }



        /// <summary>
        /// Returns the plan distance to the foot point with a sign: negative when
        /// aldenorGeo.DiffRichtungswinkel reports a negative difference between the direction
        /// derived from dRotation and the direction from the reference point to the foot point.
        /// </summary>
        internal override double DistanceToSelectedFigure(double dRotation, Point3D clRefPunkt, ref Point3D clLotPunkt)
        {
            if (m_clSelectedPolyLine == null) return double.NaN;
            PolyLine3D clPoly = m_clSelectedPolyLine;
            if (m_clSelectedPolyLineWithOffset != null) clPoly = m_clSelectedPolyLineWithOffset;

            clLotPunkt = CL_BaseUnit.LotPunkt2D_EX(clRefPunkt, clPoly);
            if (clLotPunkt == null) return double.NaN;

            double dA;
            double dD;
            double dDelta;
            double d = clRefPunkt.Distance2D(clLotPunkt);
            
            // dRotation in degrees is scaled to a 400-unit circle, mirrored as 500 minus that
            // value, then wrapped into [0, 400) by the loops below. Example: 0 degrees gives 500,
            // wrapped to 100; 90 degrees gives 400, wrapped to 0; 180 degrees gives 300.
            dA = dRotation / 360.0 * 400.0;
            dA = 400.0 - (dA - 100.0);
       
            while (dA >= 400.0)
            {
                dA -= 400.0;
            }
            while (dA < 0.0)
            {
                dA += 400.0;
            }

            // dD is the value aldenorGeo.Richtungswinkel gives for the reference point and the
            // foot point, and it is compared with dA.
            dD = aldenorGeo.Richtungswinkel(clRefPunkt, clLotPunkt);
            dDelta = aldenorGeo.DiffRichtungswinkel(dA, dD);
            if (dDelta < 0) d = -d;
            return d;
            
        }

        /// <summary>
        /// Draws or moves one line from clRefPoint to its foot point, on the offset line if one
        /// exists and otherwise on the selected line. The line is red for the plain line and uses
        /// the offset parameter's color index otherwise. An existing handle is reused by moving its
        /// end points, so only the first call creates an entity on the rubber-band layer. When no
        /// foot point exists, the line is deleted instead.
        /// </summary>
        internal override void DrawRubberband(Point3D clRefPoint, ref vdHandle vdHndlRubberband)
        {
            System.Drawing.Color clColor = System.Drawing.Color.Red;
            if (this.m_clSelectedPolyLine == null)
                return;

            PolyLine3D clPoly = m_clSelectedPolyLine;
            if (this.m_clSelectedPolyLineWithOffset != null)
            {
                clPoly = m_clSelectedPolyLineWithOffset;
                clColor = CL_aldenorVDRAW.ColorIndexToSysColor(this.m_vdDocument, this.m_clOffsetParameter.m_nColorIndex);
                
            }
            Point3D clP = new Point3D(clRefPoint);
            Point3D clPLot = CL_BaseUnit.LotPunkt2D_EX(clP, clPoly);
            if (clPLot != null)
            {
                if (vdHndlRubberband != null)
                {
                    vdLine clLine = (vdLine)this.m_vdDocument.FindFromHandle(vdHndlRubberband, typeof(vdLine));
                    if (clLine != null)
                    {

                        clLine.StartPoint.SetValue(clRefPoint.X, clRefPoint.Y, clRefPoint.Z);
                        clLine.EndPoint.SetValue(clPLot.X, clPLot.Y, clPLot.Z);
                        clLine.PenColor.SystemColor = clColor;
                        clLine.Update();
                        clLine.Invalidate();
                    }
                }
                else
                    vdHndlRubberband = CL_aldenorVDRAW.CreateLine(this.m_vdDocument, clP, clPLot, "OBMENO_Pilot_RubberBand", clColor);
                this.m_vdDocument.Redraw(false);

            }
            else
            {
                this.DeleteRubberband(ref vdHndlRubberband);
            }
        }
    }

    internal class CL_SelectedPoint : CL_SelectedFigure
    {

        internal Point3D m_clSelectedPoint = null;

        internal vdHandle m_vdHndlSelectedPointSphere = null;
        internal vdHandle m_vdHndlSelectedPointWithOffset = null;
        /// <summary>
        /// Layer and radius for the raised offset sphere; these defaults stay in effect when the
        /// short Create is used.
        /// </summary>
        internal string m_csLayerOfPointWithOffset = "0";
        internal double m_dRadiusOfPointWithOffset = 0.1;

        internal CL_SelectedPoint()
        {
            m_eType = eSelectedFigure.Point;
        }

        /// <summary>
        /// The picked figure belongs to the drawing, so it is only un-highlighted, while the two
        /// spheres drawn for the selection are deleted.
        /// </summary>
        internal override void ClearSelectedFigure()
        {
            if (this.m_vdHndlSelectedFigure != null)
            {
                CL_aldenorVDRAW.HighLightEntity(this.m_vdDocument, m_vdHndlSelectedFigure, false);
                this.m_vdHndlSelectedFigure = null;
                this.m_clSelectedPoint = null;
            }
            if (this.m_vdHndlSelectedPointSphere != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(this.m_vdDocument, m_vdHndlSelectedPointSphere);
                this.m_vdHndlSelectedPointSphere = null;
            }
            if (this.m_vdHndlSelectedPointWithOffset != null)
            {
                CL_aldenorVDRAW.DeleteEntitiy(this.m_vdDocument, m_vdHndlSelectedPointWithOffset);
                this.m_vdHndlSelectedPointWithOffset = null;
            }
            if (this.m_clSelectedPoint != null)
            {
                this.m_clSelectedPoint = null;
            }
        }

        /// <summary>
        /// Short form: stores only the document, point and handle, draws no sphere and leaves
        /// m_clOffsetParameter null. DrawRubberband handles that null, and
        /// ChangeOffsetOfSelectedFigure replaces the parameter before using it.
        /// </summary>
        internal static CL_SelectedPoint Create(vdDocument clVdDocument, vdHandle vdHndlSelectedFigure, Point3D clPoint)
        {
            CL_SelectedPoint clSelectedPoint = new CL_SelectedPoint();
            
            clSelectedPoint.m_vdDocument = clVdDocument;

            clSelectedPoint.m_clSelectedPoint = new Point3D(clPoint);
            
            clSelectedPoint.m_vdHndlSelectedFigure = vdHndlSelectedFigure;
            
            return clSelectedPoint;
        }

        internal static CL_SelectedPoint Create(
            vdDocument clVdDocument, 
            vdHandle vdHndlSelectedFigure, 
            Point3D clPoint,
            string csToLayer,
            double dRadius,
            CL_aldenorPolyOffsetParameter clOffsetParameter)
        {
            CL_SelectedPoint clSelectedPoint = new CL_SelectedPoint();

            clSelectedPoint.m_vdDocument = clVdDocument;
            // clOffsetParameter must not be null here, because it is cloned directly.
            clSelectedPoint.m_clOffsetParameter = clOffsetParameter.CloneWithoutPolyline();

            clSelectedPoint.m_clSelectedPoint = new Point3D(clPoint);

            clSelectedPoint.m_vdHndlSelectedFigure = vdHndlSelectedFigure;
            clSelectedPoint.m_csLayerOfPointWithOffset = csToLayer;
            clSelectedPoint.m_dRadiusOfPointWithOffset = dRadius;
            // The picked point is marked by a red sphere of dRadius on csToLayer.
            clSelectedPoint.m_vdHndlSelectedPointSphere = CL_aldenorVDRAW.CreateSphere(
                clSelectedPoint.m_vdDocument,
                clSelectedPoint.m_clSelectedPoint,
                dRadius, 
                csToLayer,
                System.Drawing.Color.Red);

            // A second sphere in the offset color shows the target raised by the vertical
            // distance. Example: point Z 100.0 and vertical distance 0.5 put it at Z 100.5; with
            // distance 0 no second sphere is drawn.
            if (clSelectedPoint.m_clOffsetParameter.m_dVertDist != 0.0)
            {
                Point3D clP = new Point3D(clSelectedPoint.m_clSelectedPoint);
                clP.Z += clSelectedPoint.m_clOffsetParameter.m_dVertDist;
                clSelectedPoint.m_vdHndlSelectedPointWithOffset = CL_aldenorVDRAW.CreateSphere(
                    clSelectedPoint.m_vdDocument,
                    clP,
                    dRadius,
                    csToLayer,
                    clSelectedPoint.m_clOffsetParameter.m_nColorIndex);
            }

            return clSelectedPoint;           
        }


        internal override void ChangeOffsetOfSelectedFigure(CL_aldenorPolyOffsetParameter clOffsetParameter, bool bDGM_On, eView eAktView)
        {

            // Replaces the stored parameter without calling the base method, so nothing of the old
            // parameter survives.
            this.m_clOffsetParameter = clOffsetParameter.CloneWithoutPolyline();

            // The offset sphere is rebuilt only while a picked-figure handle is set. After
            // ClearSelectedFigure the new parameter is stored but nothing is drawn.
            if (m_vdHndlSelectedFigure!=null)
	        {
                if (m_vdHndlSelectedPointWithOffset!=null)
                {
                    CL_aldenorVDRAW.DeleteEntitiy(m_vdDocument, m_vdHndlSelectedPointWithOffset);
                    m_vdHndlSelectedPointWithOffset = null;
                }
                if (clOffsetParameter.m_dVertDist != 0.0)
                {
                    Point3D clP = new Point3D(m_clSelectedPoint.X, m_clSelectedPoint.Y, m_clSelectedPoint.Z + m_clOffsetParameter.m_dVertDist);

                    this.m_vdHndlSelectedPointWithOffset = CL_aldenorVDRAW.CreateSphere(this.m_vdDocument,
                        clP,
                        m_dRadiusOfPointWithOffset,
                        m_csLayerOfPointWithOffset,
                        m_clOffsetParameter.m_nColorIndex);


                    vdPolyface vdPol;
                    // The new sphere is shown only in the Crosswise and Lengthwise views and
                    // hidden in every other view. If the handle does not resolve to a vdPolyface,
                    // its visibility is left as created.
                    vdPol = (vdPolyface)m_vdDocument.FindFromHandle(m_vdHndlSelectedPointWithOffset, typeof(vdPolyface  ));
                    if (vdPol != null)
                    {
                        switch (eAktView)
                        {
                            case eView.Crosswise:
                            case eView.Lengthwise:
                                {
                                    vdPol.visibility = vdFigure.VisibilityEnum.Visible;
                                    break;
                                }
                            default:
                                {
                                    vdPol.visibility = vdFigure.VisibilityEnum.Invisible;
                                    break;
                                }
                        }
                           
                       
                    }
                  }
        	

	        }

    
        }

        /// <summary>
        /// Returns the current Z minus the point's Z plus dVerticalOffset. The stored vertical
        /// offset is not added here, so the caller supplies it. Example: current Z 102.0, point Z
        /// 100.0 and offset 0.5 give 2.5.
        /// </summary>
        internal override double DeltaHeightToSelectedFigure(Point3D clAktPoint, double dVerticalOffset)
        {
            if (m_clSelectedPoint != null)
                return clAktPoint.Z - m_clSelectedPoint.Z + dVerticalOffset;

            return double.NaN;
        }


        /// <summary>
        /// Plain unsigned plan distance to the point; clLotPunkt is left as passed.
        /// </summary>
        internal override double DistanceToSelectedFigure(Point3D clRefPunkt, ref Point3D clLotPunkt)
        {
            if (m_clSelectedPoint != null)
                return clRefPunkt.Distance2D(m_clSelectedPoint);
            
            return double.NaN;
        }
        /// <summary>
        /// Same result as the two-argument form: the result does not depend on dRotation, so it
        /// carries no sign.
        /// </summary>
        internal override double DistanceToSelectedFigure(double dRotation, Point3D clRefPunkt, ref Point3D clLotPunkt)
        {
            if (m_clSelectedPoint != null)
                return clRefPunkt.Distance2D(m_clSelectedPoint);
            
            return double.NaN;
        }

        /// <summary>
        /// The line always ends at the picked point itself, not at the raised offset point. Only
        /// its color switches to the offset color index, when an offset parameter with a non-zero
        /// vertical distance exists. Nothing is drawn or redrawn when no point is selected.
        /// </summary>
        internal override void DrawRubberband(Point3D clRefPoint, ref vdHandle vdHndlRubberband)
        {
            System.Drawing.Color clColor = System.Drawing.Color.Red;
           
            if (this.m_clSelectedPoint != null)
            {
                if (this.m_clOffsetParameter != null)
                {
                    if (this.m_clOffsetParameter.m_dVertDist != 0.0) 
                      clColor = CL_aldenorVDRAW.ColorIndexToSysColor(this.m_vdDocument, this.m_clOffsetParameter.m_nColorIndex);
                }

            // An existing handle is reused by moving its end points; otherwise a new line is
            // created and its handle is returned through the ref parameter.
            if (vdHndlRubberband != null)
                    {
                        vdLine clLine = (vdLine)this.m_vdDocument.FindFromHandle(vdHndlRubberband, typeof(vdLine));
                        if (clLine != null)
                        {

                            clLine.StartPoint.SetValue(clRefPoint.X, clRefPoint.Y, clRefPoint.Z);
                            clLine.EndPoint.SetValue(m_clSelectedPoint.X, m_clSelectedPoint.Y, m_clSelectedPoint.Z);
                            clLine.PenColor.SystemColor = clColor;
                            clLine.Update();
                            clLine.Invalidate();
                        }
                    }
                    else
                        vdHndlRubberband = CL_aldenorVDRAW.CreateLine(this.m_vdDocument, clRefPoint, m_clSelectedPoint, "OBMENO_Pilot_RubberBand", clColor);
                    this.m_vdDocument.Redraw(false);
            }

        }
    }

}
