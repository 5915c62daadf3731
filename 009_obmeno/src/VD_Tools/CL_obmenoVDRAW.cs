/*
 * Static helpers for a VectorDraw document. They let the user pick a point, line or block
 * reference under temporary snap and preview settings, and test which side of a polyline a point
 * lies on, in gon. They create offset and copied 3D polylines as entities, intersect segments and
 * polylines in 2D with interpolated heights, import a point file as symbol block inserts, and
 * delete or hide all hatches. The pick methods share state through a vdHandle passed by reference:
 * PickDrawingItem clears the previous figure's highlight and stores the new handle, and the
 * callers look the figure up again and highlight it. The intersection methods keep the crossing
 * nearest a reference point and take its Z from the polyline edge it lies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using aldenor.GEO;
using aldenor.VDRAW;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Render;
using obmeno.Geo;
using aldenor.TG;
using VectorDraw.Actions;

namespace obmeno.VD_Tools
{
  /// <summary>
  /// Holds only static members and no fields, so the methods share state only through the document
  /// and the handles and parameter objects passed in.
  /// </summary>
  public class CL_obmenoVDRAW 
  {
    /// <summary>
    /// Draws a temporary black circle on the active action render. The circle is unregistered and
    /// never added to the document's entities, so the next redraw removes it.
    /// </summary>
    public static void GrDrawCircle(vdDocument clVdDocument, gPoint clCenter, double dRadius)
    {
      // Redraws first so that a circle from an earlier call is wiped before the new one is
      // painted.
      clVdDocument.Redraw(true);

      vdCircle clVdCircle1 = new vdCircle();
      // Binds the circle to the document without registering it, so it is not stored in the
      // drawing or its undo history.
      clVdCircle1.SetUnRegisterDocument(clVdDocument);
      clVdCircle1.setDocumentDefaults();
      clVdCircle1.Center = clCenter;
      clVdCircle1.PenColor.ColorIndex = 0;// Black
      clVdCircle1.Radius = dRadius;
      clVdCircle1.PenWidth = 0.2;
      clVdCircle1.Draw(clVdDocument.ActiveActionRender);
    }

    /// <summary>
    /// Uses a radius of 0.25 drawing units, less one pixel so the outline stays inside that size.
    /// For example, with a pixel size of 0.01 the radius is 0.24.
    /// </summary>
    public static void GrDrawCircle(vdDocument clVdDocument, gPoint clCenter)
    {
      double dRadius  = 0.25 - clVdDocument.ActiveActionRender.PixelSize;
      GrDrawCircle(clVdDocument, clCenter, dRadius);
    }

    /// <summary>
    /// Asks the user for a point and stores the handle of the entity under it in clVdHndlFigure.
    /// clPoint and bIsPoint are only reset to null and false here, so the result comes back through
    /// the handle and the returned status.
    /// </summary>
    public static StatusCode PickDrawingItem(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, out Point3D clPoint, out bool bIsPoint)
    {
      vdFigure clVdFigure = null; ;
      clPoint = null;
      bIsPoint = false;

      //----------------------------------
      // wenn Objekt bereits hervorgehoben:
      if (clVdHndlFigure != null)
      {
        // Removes the highlight from the previously picked figure and clears the handle, so on any
        // early exit the caller sees null rather than a stale pick.
        clVdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
        if (clVdFigure != null) clVdFigure.HighLight = false;
        clVdHndlFigure = null;
        clVdFigure = null;
      }
      //----------------------------------

      //------------------------------------------
      // bislang gesetztes Fangformat speichern:
      OsnapMode clOsnapModeOld = clVdDocument.osnapMode;

      // Snapping is limited to end points, centres, nodes and insertion points and is shown in red
      // while the user picks. The old snap mode is put back after getUserPoint.
      clVdDocument.GlobalRenderProperties.OsnapColor = global::System.Drawing.Color.Red;
      clVdDocument.osnapMode = OsnapMode.END | OsnapMode.CEN | OsnapMode.NODE | OsnapMode.INS;
      //-------------------------------------------

      vdRenderGlobalProperties.SelectionPreviewFlags clPreviewOld = clVdDocument.GlobalRenderProperties.SelectionPreview;
      // If selection preview is switched off, geometry preview is turned on for the pick so the
      // user sees what is under the cursor. The finally block turns it back off only in that case.
      if (clPreviewOld == vdRenderGlobalProperties.SelectionPreviewFlags.DONOTHIGHLIGHT) clVdDocument.GlobalRenderProperties.SelectionPreview = vdRenderGlobalProperties.SelectionPreviewFlags.SELECTIONPREVIEW_GEOMETRY;

      gPoint clVdPoint = null;
      StatusCode eStatus = default(StatusCode);

      try
      {
        // Blocks until the user picks or cancels. Any status other than Success leaves the handle
        // null.
        eStatus = clVdDocument.ActionUtility.getUserPoint(out clVdPoint);

        // Clears the command prompt after the user input ends.
        clVdDocument.Prompt(null);

        clVdDocument.osnapMode = clOsnapModeOld;

        // set layer as active layer
        CL_aldenorVDRAW.SetActiveLayer(clVdDocument, "0");

        if (eStatus == StatusCode.Success)
        {
          // Converts the picked world point to pixel coordinates, because GetEntityFromPoint
          // searches within a pick box measured in pixels (PickSize).
          gPoint clPoint2D = clVdDocument.World2PixelMatrix.Transform(clVdPoint);
          System.Drawing.Point clIp = new global::System.Drawing.Point((int)clPoint2D.x, (int)clPoint2D.y);
          clVdFigure = clVdDocument.ActiveLayOut.GetEntityFromPoint(clIp, clVdDocument.ActiveLayOut.Render.GlobalProperties.PickSize, false);

          if (clVdFigure == null)
          {
            // Nothing lies within the pick box, so the default status is returned and the handle
            // stays null.
            return default(StatusCode);
          }

          clVdHndlFigure = clVdFigure.Handle;
        }
      }
      catch
      {
      }
      finally
      {
        // Exceptions inside the try are swallowed, so the method returns whatever status was set
        // last. The preview setting is still restored here.
        if (clPreviewOld == vdRenderGlobalProperties.SelectionPreviewFlags.DONOTHIGHLIGHT)
          clVdDocument.GlobalRenderProperties.SelectionPreview = clPreviewOld;
      }

      return eStatus;
    }

    /// <summary>
    /// Lets the user pick a figure and returns its vertices only when it is a 3D line object,
    /// otherwise null. The status of the pick is not checked; a null handle alone means nothing was
    /// picked.
    /// </summary>
    public static PolyLine3D PickPolyLine(vdDocument clVdDocument, ref vdHandle clVdHndlFigure)
    {
      Point3D clPoint;
      bool bIsPoint;

      PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPoint, out bIsPoint);

      if (clVdHndlFigure == null) return null;

      vdFigure clVdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
      // The figure stays highlighted even when it is not a line object. The next PickDrawingItem
      // call with this handle removes the highlight.
      clVdFigure.HighLight = true;

      if (CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
      {
        PolyLine3D clPolyLine = CL_aldenorVDRAW.GetPolyVekFromEntity(clVdFigure, true);

        return clPolyLine;
      }

      return null;
    }

    /// <summary>
    /// Sorts a picked figure into a line or a block reference and highlights it on success. A line
    /// gives its vertices in clPolyline; a block reference gives its insertion point in clPoint.
    /// bIsPoint is a value parameter, so any change to it is not seen by the caller.
    /// </summary>
    public static bool CheckPickedItemAsValidPointOrPolyLine(vdDocument clVdDocument, vdHandle clVdHndlFigure, out Point3D clPoint, out PolyLine3D clPolyline, bool bIsPoint)
    {
      clPolyline = null;
      clPoint = null;
      bIsPoint = false;

      if (bIsPoint) return true;

      vdFigure clVdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
      // A handle that no longer resolves to a figure gives false with both outputs null.
      if (clVdFigure != null)
      {
        clVdFigure.HighLight = true;

        if (CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
        {
          clPolyline = CL_aldenorVDRAW.GetPolyVekFromEntity(clVdFigure, true);
          bIsPoint = false;
          return true;
        }
        else if (CL_aldenorVDRAW.GetBlockRefInsertPosition(clVdFigure, ref clPoint))
        {
          bIsPoint = true;
          return true;
        }
        else if (CL_aldenorVDRAW.GetBlockRefInsertPosition(clVdFigure, ref clPoint))
        {
          bIsPoint = true;
          return true;
        }
        else
        {
          // Not a usable figure, so its highlight is removed again before returning false.
          clVdFigure.HighLight = false;
        }
      }

      return false;
    }

    /// <summary>
    /// Combines the interactive pick with the point-or-line check. It returns false when the user
    /// cancels or when the picked figure is neither a 3D line nor a block reference.
    /// </summary>
    public static bool PickPointOrPolyLine(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, out Point3D clPoint, out PolyLine3D clPolyline, out bool bIsPoint)
    {
      clPolyline = null;
      clPoint = null;
      bIsPoint = false;

      StatusCode eStatus = PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPoint, out bIsPoint);

      if (eStatus != StatusCode.Success) return false;

      bool bValid = CheckPickedItemAsValidPointOrPolyLine(clVdDocument, clVdHndlFigure, out clPoint, out clPolyline, bIsPoint);
      // The check method cannot hand back bIsPoint, so the flag is derived from whether it
      // produced a point. A block reference gives true; a polyline leaves clPoint null and gives
      // false.
      bIsPoint = bIsPoint || clPoint != null;
      return bValid;
    }

    /// <summary>
    /// Does the same as PickPointOrPolyLine with the classification written inline. It looks the
    /// figure up and highlights it right after a successful pick.
    /// </summary>
    public static bool PickPointOrPolyLine_Org(vdDocument clVdDocument, ref vdHandle clVdHndlFigure, out Point3D clPoint, out PolyLine3D clPolyline, out bool bIsPoint)
    {
      clPolyline = null;
      clPoint = null;
      bIsPoint = false;

      StatusCode eStatus = PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPoint, out bIsPoint);

      if (eStatus != StatusCode.Success) return false;

      if (bIsPoint) return true;

      //----------------------------------

      vdFigure clVdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
      clVdFigure.HighLight = true;


      if (CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
      {
        clPolyline = CL_aldenorVDRAW.GetPolyVekFromEntity(clVdFigure, true);
        bIsPoint = false;
        return true;
      }
      else if (CL_aldenorVDRAW.GetBlockRefInsertPosition(clVdFigure, ref clPoint))
      {
        bIsPoint = true;
        return true;
      }
      else if (CL_aldenorVDRAW.GetBlockRefInsertPosition(clVdFigure, ref clPoint))
      {
        bIsPoint = true;
        return true;
      }
      else
      {
        clVdFigure.HighLight = false;
        return false;
      }
    }

    /// <summary>
    /// Asks for one point and returns it in world coordinates as a Point3D. It returns null when
    /// the user cancels or the input fails. Snap mode is left as the document has it.
    /// </summary>
    public static Point3D PickPoint(vdDocument clVdDocument)
    {
      gPoint clVdPoint;
     
      StatusCode eStatus;

      Point3D clPoint = null;

      eStatus = clVdDocument.ActionUtility.getUserPoint(out clVdPoint);

      clVdDocument.Prompt(null);

      if (eStatus == StatusCode.Success)
      {
        clPoint = new Point3D(clVdPoint.x, clVdPoint.y, clVdPoint.z);
        return clPoint;
      }

      return null;
    }

    /// <summary>
    /// Sets bLinks to true when clPoint lies on the left of the polyline given by clPolyPkt. Angles
    /// are in gon, 400 per full turn.
    /// </summary>
    public static void GetSideOfPoly(Point3D clPoint, List<Point3D> clPolyPkt, out bool bLinks)
    {
      bLinks = true;
      double dDiffAngle, dRichtungswinkel;

      // With two points the test uses the bearing of the point from P1 relative to the bearing P1
      // to P2. For example, bearings of 100 and 350 gon give a difference of 250, which means
      // left. A difference of -50 is normalised to 350, which is also left.
      if (clPolyPkt.Count == 2)
      {
        // Gerade, links oder rechts von P1...PN?

        dDiffAngle = aldenorGeo.Richtungswinkel(clPolyPkt[0], clPolyPkt[1]);
        dRichtungswinkel = aldenorGeo.Richtungswinkel(clPolyPkt[0], clPoint);

        dDiffAngle = dRichtungswinkel - dDiffAngle;

        if (dDiffAngle < 0.0)
        {
          dDiffAngle += 400.0;
        }

        if (dDiffAngle > 200.0)
        {
          // zw. 200 und 400 Gon gelegen -> linke Seite
          bLinks = true;
        }
        else
        {
          // zw. 0 und 200 Gon gelegen -> rechte Seite
          bLinks = false;
        }
      }//if (Anzahl Pkt = 2)
      else
      {
        // With three or more points the vertex nearest the point in 2D is found first. On equal
        // distances the earlier vertex wins, because the test is a strict less-than.
        int iEckNr = 0;

        double Di1 = clPoint.Distance2D(clPolyPkt[0]);
        double Di2;
        for (int i = 1; i < clPolyPkt.Count; i++)
        {
          Di2 = clPoint.Distance2D(clPolyPkt[i]);
          if (Di2 < Di1)
          {
            iEckNr = i;
            Di1 = Di2;
          }
        }//for i

        // Der nächstgelegene Polygon-Knoten soll der Mittelpunkt des Winkels sein, der die Lage links oder rechts vom Polygon-Abschnitt bestimmt
        if (iEckNr > clPolyPkt.Count - 3) iEckNr = clPolyPkt.Count - 3;
        else if (iEckNr > 0) iEckNr--;

        // Compares the Brechungswinkel of the polygon's own next vertex with that of the point,
        // both taken at vertex iEckNr+1 from vertex iEckNr. A larger polygon value means left.
        dDiffAngle = aldenorGeo.Brechungswinkel(clPolyPkt[iEckNr], clPolyPkt[iEckNr + 1], clPolyPkt[iEckNr + 2]);
        dRichtungswinkel = aldenorGeo.Brechungswinkel(clPolyPkt[iEckNr], clPolyPkt[iEckNr + 1], clPoint);

        if (dDiffAngle > dRichtungswinkel)
        {
          // linke Seite des Polygons
          bLinks = true;
        }
        else
        {
          // rechte Seite des Polygons
          bLinks = false;
        }
      }//Else Anzahl Pkt > 2
    }

    /// <summary>
    /// Unpacks step, horizontal and vertical distance and side from the parameter object and passes
    /// them to CL_aldenorVDRAW.Poly3D_Versetzen. The offset edges come back in clPktKante.
    /// </summary>
    internal static bool Poly3D_Versetzen(PolyLine3D clPolyPkt, out List<Line3D> clPktKante, CL_aldenorPolyOffsetParameter clParameter)
    {
      double dStep = clParameter.m_dStep;
      double dHorizDist = clParameter.m_dHorizDist;
      double dVertDist = clParameter.m_dVertDist;
      bool bDoLinksVomPolygon = clParameter.m_bDoLinksVomPolygon;

      return CL_aldenorVDRAW.Poly3D_Versetzen(clPolyPkt,out clPktKante,dStep,dHorizDist,dVertDist,bDoLinksVomPolygon);
    }

    /// <summary>
    /// Flips the side flag on the caller's parameter object and builds the offset again. The flip
    /// stays on the object, so two calls return it to the original side.
    /// </summary>
    public static vdHandle ChangeSidePoly3DOffset (vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly, aldenor.VDRAW.CL_aldenorXData clXData)
    {
      clParameter.m_bDoLinksVomPolygon = !clParameter.m_bDoLinksVomPolygon;

      vdHandle pclHndl = CreatePoly3DOffset(clVdDocument, clParameter, out clPltPoly, clXData);

      return pclHndl;
    }

    public static vdHandle ChangeSidePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly) 
    {return  ChangeSidePoly3DOffset(clVdDocument, clParameter, out clPltPoly, null);}


    /// <summary>
    /// Offsets clParameter.m_clPoly and creates the result as a highlighted 3D polyline entity,
    /// then redraws. It returns null, with clPltPoly null, when the offset fails or gives one edge
    /// or none.
    /// </summary>
    public static vdHandle CreatePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly, aldenor.VDRAW.CL_aldenorXData clXData)
    {
      List<Line3D> clVersatzKanten = new List<Line3D>();

      // The active layer is the default target. A non-empty m_csLayer overrides it.
      string csLayerName = clVdDocument.ActiveLayer.Name;

      vdHandle clVdHndl = null;

      clPltPoly = null;

      if (Poly3D_Versetzen(clParameter.m_clPoly, out clVersatzKanten, clParameter))
      {
        if (!string.IsNullOrEmpty(clParameter.m_csLayer)) csLayerName = clParameter.m_csLayer;

        // Kanten-Schnittpunkte: Polylinie
        if (clVersatzKanten.Count > 1)
        {
          clPltPoly = new PolyLine3D();
          // Each offset edge gives its start point Pkt1 as a vertex. The closed flag is copied
          // from the source polyline, so a closed result relies on that flag to close the last
          // edge.
          for (int i = 0; i < clVersatzKanten.Count; i++) clPltPoly.Add(clVersatzKanten[i].Pkt1);
          clPltPoly.Closed = clParameter.m_clPoly.Closed;

          // With thinning switched on, AUSDUENNEN_3D thins by the 3D tolerance m_dToleranz. Every
          // other thinning mode thins in 2D by the angle m_dMaxWkl.
          if (clParameter.m_eAusduennen != CL_aldenorPolyOffsetParameter.eAusduennen.AUSDUENNEN_NIX)
          {
            if (clParameter.m_eAusduennen != CL_aldenorPolyOffsetParameter.eAusduennen.AUSDUENNEN_3D) clPltPoly.PunkteAusduennen_2D(clParameter.m_dMaxWkl);
            else clPltPoly.PunkteAusduennen_3D(clParameter.m_dToleranz);
          }

          // If entity creation fails, the handle is null but clPltPoly still holds the computed
          // vertices.
          clVdHndl = CL_aldenorVDRAW.CreatePolyline3D(clVdDocument, clPltPoly, clParameter.m_dPenWidth, csLayerName, clParameter.m_nColorIndex, clXData);
          if (clVdHndl != null) CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndl, true);

          clVdDocument.Redraw(true);
        }
      }

      return clVdHndl;
    }

    /// <summary>
    /// Forwards to CL_aldenorVDRAW.CreatePoly3DOffset with no extended data.
    /// </summary>
    public static vdHandle CreatePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly)
    {
      return CL_aldenorVDRAW.CreatePoly3DOffset(clVdDocument, clParameter, out clPltPoly, null);
    }

    /// <summary>
    /// Writes clPolyLine as a new highlighted 3D polyline on csToLayer, or on the active layer when
    /// csToLayer is null or empty, then redraws. It returns the new handle or null.
    /// </summary>
    public static vdHandle CopyPoly3D(vdDocument clVdDocument, PolyLine3D clPolyLine, string csToLayer, double dPenWidth, int nColorIndex)
    {
      string csLayerName = clVdDocument.ActiveLayer.Name;
      vdHandle clVdHndl = null;

      if (!string.IsNullOrEmpty(csToLayer)) csLayerName = csToLayer;

      clVdHndl = CL_aldenorVDRAW.CreatePolyline3D(clVdDocument, clPolyLine, dPenWidth, csLayerName, nColorIndex, null);

      if (clVdHndl != null) CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndl, true);

      clVdDocument.Redraw(true);

      return clVdHndl;
    }

    /// <summary>
    /// Copies an existing figure only when it is a 3D line object. A null handle or any other
    /// figure gives null and draws nothing. The layer choice is made again by the overload it
    /// calls.
    /// </summary>
    public static vdHandle CopyPoly3D(vdDocument clVdDocument, vdHandle clVdHndlFigure, string csToLayer, double dPenWidth, int nColorIndex)
    {
      string csLayerName = clVdDocument.ActiveLayer.Name;
      vdHandle clVdHndl = null;

      if (clVdHndlFigure == null) return null;

      vdFigure clVdFigure = (vdFigure)clVdDocument.FindFromHandle(clVdHndlFigure, typeof(vdFigure));
      if (CL_aldenorVDRAW.Is3DLineObject(clVdFigure))
      {
        if (!string.IsNullOrEmpty(csToLayer)) csLayerName = csToLayer;

        PolyLine3D clPolyVek = CL_aldenorVDRAW.GetPolyVekFromEntity(clVdFigure, true);

        clVdHndl = CopyPoly3D(clVdDocument, clPolyVek, csToLayer, dPenWidth, nColorIndex);       
      }
    
      return clVdHndl;     
    }

    /// <summary>
    /// Sets PktKoord.Z by linear interpolation along the 2D distance from PktVon1 to PktNach1. For
    /// example, Z 10 and 20 over a 100-unit edge give Z 12.5 for a point 25 from PktVon1. The two
    /// ends must differ in 2D, or the division is by zero. X and Y are not changed.
    /// </summary>
    internal static void InterpoliereHoehe(Point3D PktKoord, Point3D PktVon1, Point3D PktNach1)
    {
       // Höhen-Interpolation am Streckenabschnitt
      PktKoord.Z = (PktVon1.Z + (PktNach1.Z - PktVon1.Z) * PktKoord.Distance2D(PktVon1) / PktVon1.Distance2D(PktNach1));
    }

    /// <summary>
    /// Intersects the segment clPkt1 to clPkt2 with each edge of clPolyLine in 2D. Of all crossings
    /// that lie within both segments, it keeps the one nearest clReferencePkt. The returned point
    /// takes its Z from the polyline edge. On false, clIntersection is a new default point.
    /// </summary>
    public static bool Schnittpunkt(Point3D clPkt1, Point3D clPkt2, Point3D clReferencePkt, PolyLine3D clPolyLine, out Point3D clIntersection)
    {
      CLgtcTG.aldenorIntersectionPosition eISP = new CLgtcTG.aldenorIntersectionPosition();
      int I1, I2;
      double dDist;
      LINE_2D clLineStreck = new LINE_2D();
      LINE_2D clLinePoly = new LINE_2D();
      Point3D clIS = new Point3D();
      bool bIntersection = false;
      double MinLx, MaxLx, MinLy, MaxLy, xMin, xMax, yMin, yMax;

      double dMinDistance = double.MaxValue;
      clIntersection = new Point3D();

      clLineStreck.p1.Set(clPkt1);
      clLineStreck.p2.Set(clPkt2);

      // Bounding box of the segment. Edges whose box does not overlap it are skipped before the
      // more costly intersection call.
      MinLx = System.Math.Min(clPkt1.X, clPkt2.X); // Aussenpunkte für das Bounding-Rectangle
      MaxLx = System.Math.Max(clPkt1.X, clPkt2.X);
      MinLy = System.Math.Min(clPkt1.Y, clPkt2.Y);
      MaxLy = System.Math.Max(clPkt1.Y, clPkt2.Y);

      for (I1 = 0;I1 < clPolyLine.Count;I1++)
      {
        I2 = I1 + 1;
        // An open polyline ends the search at its last vertex. A closed one adds the edge from the
        // last vertex back to the first.
        if (I1 == clPolyLine.Count - 1) //letztes Element -> Schleife Polygon!!
        {
          if (!clPolyLine.Closed) return bIntersection;
          I2 = 0;
        }

        //Punkte X,Y für bounding-Rectangle:
        xMin = System.Math.Min(clPolyLine[I1].X, clPolyLine[I2].X); //Aussenpkte für bounding-Rectangle
        xMax = System.Math.Max(clPolyLine[I1].X, clPolyLine[I2].X);
        yMin = System.Math.Min(clPolyLine[I1].Y, clPolyLine[I2].Y);
        yMax = System.Math.Max(clPolyLine[I1].Y, clPolyLine[I2].Y);
        if (MinLx > xMax || MaxLx < xMin || MinLy > yMax || MaxLy < yMin) continue;//wg. Boundings nicht untersucht

        clLinePoly.p1.Set(clPolyLine[I1]);
        clLinePoly.p2.Set(clPolyLine[I2]);

        if (!CLgtcTG.intersect_ls_where(clLineStreck, clLinePoly, clIS, ref eISP)) continue;
        // Crossings that the intersection routine places outside either segment, such as on an
        // extension, are ignored.
        if (eISP != CLgtcTG.aldenorIntersectionPosition.IntersectionPositionInsideBounds) continue;
        bIntersection = true;
        dDist = clIS.Distance2D(clReferencePkt);

        // A crossing at the same distance as the best one found so far does not replace it, so the
        // first of two equidistant crossings is kept.
        if (dDist >= dMinDistance) continue;
        //gewünschte Kante ist besser als die letzte gefundene
        dMinDistance = dDist;
        clIntersection.Set(clIS);
        //Höhen-Interpolation am Kanten-Abschnitt:      
        InterpoliereHoehe(clIntersection, clPolyLine[I1], clPolyLine[I2]);
      }//for I1
      
      return bIntersection;
    }

    /// <summary>
    /// Tests every edge of clPolyLine1 against every edge of clPolyLine2 in 2D, with bounding-box
    /// rejection. It keeps the in-bounds crossing nearest clReferencePkt, with Z interpolated along
    /// the clPolyLine2 edge.
    /// </summary>
    public static bool Schnittpunkt(PolyLine3D clPolyLine1, PolyLine3D clPolyLine2, Point3D clReferencePkt, out Point3D clIntersection)
    {
      CLgtcTG.aldenorIntersectionPosition eISP = new CLgtcTG.aldenorIntersectionPosition();
      int I1, I2, J1, J2;
      double Lx1, Lx2, Ly1, Ly2;
      LINE_2D clLine1 = new LINE_2D();
      LINE_2D clLine2 = new LINE_2D();
      Point3D clIS = new Point3D();
      bool bIntersection = false;
      double dDist, xMin, xMax, yMin, yMax;

      double dMinDistance = double.MaxValue;
      
      clIntersection = new Point3D();
      
      for (I1 = 0;I1 < clPolyLine1.Count;I1++)
      {
        I2 = I1 + 1;
        if (I1 == clPolyLine1.Count - 1) //letztes Element -> Schleife Polygon!!
        {
          if (!clPolyLine1.Closed) return bIntersection;
          I2 = 0;
        }

        clLine1.p1.Set(clPolyLine1[I1]);
        clLine1.p2.Set(clPolyLine1[I2]);

        Lx1 = System.Math.Min(clPolyLine1[I1].X, clPolyLine1[I2].X); // Aussenpunkte für das Bounding-Rectangle
        Lx2 = System.Math.Max(clPolyLine1[I1].X, clPolyLine1[I2].X);
        Ly1 = System.Math.Min(clPolyLine1[I1].Y, clPolyLine1[I2].Y);
        Ly2 = System.Math.Max(clPolyLine1[I1].Y, clPolyLine1[I2].Y);
        for (J1 = 0;J1 < clPolyLine2.Count;J1++)
        {
          J2 = J1 + 1;
          // An open second polyline stops the inner loop at its last vertex, while the outer loop
          // goes on with the next edge of the first polyline.
          if (J1 == clPolyLine2.Count - 1) 
          {
            if (!clPolyLine2.Closed)
            { //letztes Element eines offenen Polygons
              break;
            }
            
            J2 = 0;
          }
          //Punkte X,Y für bounding-Rectangle:
          xMin = System.Math.Min(clPolyLine2[J1].X, clPolyLine2[J2].X);//bounding-Rectangle
          xMax = System.Math.Max(clPolyLine2[J1].X, clPolyLine2[J2].X);
          yMin = System.Math.Min(clPolyLine2[J1].Y, clPolyLine2[J2].Y);
          yMax = System.Math.Max(clPolyLine2[J1].Y, clPolyLine2[J2].Y);
          if (Lx1 > xMax || Lx2 < xMin || Ly1 > yMax || Ly2 < yMin) continue;

          clLine2.p1.Set(clPolyLine2[J1]);
          clLine2.p2.Set(clPolyLine2[J2]);

          if (!CLgtcTG.intersect_ls_where(clLine1, clLine2, clIS, ref eISP)) continue;
          if (eISP != CLgtcTG.aldenorIntersectionPosition.IntersectionPositionInsideBounds) continue;
          bIntersection = true;
          dDist = clIS.Distance2D(clReferencePkt);

          if (dDist >= dMinDistance) continue;
          //gewünschte Kante ist besser als die letzte gefundene
          dMinDistance = dDist;
          clIntersection.Set(clIS);
          //Höhen-Interpolation am Kanten-Abschnitt:
          InterpoliereHoehe(clIntersection, clPolyLine2[J1], clPolyLine2[J2]);
          
        }//for J1
      }//for I1

      return bIntersection;
    }

    /// <summary>
    /// Works like the two-polyline Schnittpunkt, but the first and last edges of an open polyline
    /// are lengthened at their free end by 1.5 × dMaxDistance. This lets a crossing just beyond an
    /// end be found. For example, dMaxDistance 2 extends each free end by 3.
    /// </summary>
    public static bool SchnittpunktEX(PolyLine3D clPolyLine1, PolyLine3D clPolyLine2, Point3D clReferencePkt, double dMaxDistance, out Point3D clIntersection)
    {
      CLgtcTG.aldenorIntersectionPosition eISP = new CLgtcTG.aldenorIntersectionPosition();
      int I1, I2, J1, J2;
      double Lx1, Lx2, Ly1, Ly2;
      LINE_2D clLine1 = new LINE_2D();
      LINE_2D clLine2 = new LINE_2D();
      Point3D clIS = new Point3D();
      Point3D clP1 = new Point3D();
      Point3D clP2 = new Point3D();
      Point3D clP3 = new Point3D();
      Point3D clP4 = new Point3D();
      bool bIntersection = false;
      double dDist, xMin, xMax, yMin, yMax;

      double dMinDistance = double.MaxValue;
      clIntersection = new Point3D();

      // Anfangs- und Endpunkte offener Linien werden extrapoliert.

      for (I1 = 0;I1 < clPolyLine1.Count;I1++)
      {
        I2 = I1 + 1;
        if (I1 == clPolyLine1.Count - 1) //letztes Element -> Schleife Polygon!!
        {
          if (!clPolyLine1.Closed) return bIntersection;
          I2 = 0;
        }

        // hole die Punkte der vielleicht auszudehnenden Linie
        clP1.Set(clPolyLine1[I1]);
        clP2.Set(clPolyLine1[I2]);

        // falls I1 am Anfang ist.
        if (I1 == 0 && !clPolyLine1.Closed) clP1.AddOffset3D(clP2, dMaxDistance * 1.5);
        // falls I2 das Ende ist.      
        if (I2 == clPolyLine1.Count - 1 && !clPolyLine1.Closed) clP2.AddOffset3D(clP1, dMaxDistance * 1.5);

        clLine1.p1.Set(clP1);
        clLine1.p2.Set(clP2);

        Lx1 = System.Math.Min(clP1.X, clP2.X); // Aussenpunkte für das Bounding-Rectangle
        Lx2 = System.Math.Max(clP1.X, clP2.X);
        Ly1 = System.Math.Min(clP1.Y, clP2.Y);
        Ly2 = System.Math.Max(clP1.Y, clP2.Y);

        // Gehe alle Linien in Polylinie 2 durch
        for (J1 = 0;J1 < clPolyLine2.Count;J1++)
        {
          J2 = J1 + 1;
          if (J1 == clPolyLine2.Count - 1)
          {
            if (!clPolyLine2.Closed)
            { //letztes Element eines offenen Polygons
              break;
            }

            J2 = 0;
          }

          // hole die Punkte der vielleicht auszudehnenden Linie
          clP3.Set(clPolyLine2[J1]);
          clP4.Set(clPolyLine2[J2]);

          // falls J1 am Anfang ist.
          if(J1 == 0 && !clPolyLine2.Closed) clP3.AddOffset3D(clP4, dMaxDistance * 1.5);
          // falls J2 das Ende ist.      
          if (J2 == clPolyLine2.Count - 1 && !clPolyLine2.Closed) clP4.AddOffset3D(clP3, dMaxDistance * 1.5);

          //Punkte X,Y für bounding-Rectangle:
          xMin = System.Math.Min(clP3.X, clP4.X);//bounding-Rectangle
          xMax = System.Math.Max(clP3.X, clP4.X);
          yMin = System.Math.Min(clP3.Y, clP4.Y);
          yMax = System.Math.Max(clP3.Y, clP4.Y);
          if (Lx1 > xMax || Lx2 < xMin || Ly1 > yMax || Ly2 < yMin) continue;

          clLine2.p1.Set(clP3);
          clLine2.p2.Set(clP4);

          if (!CLgtcTG.intersect_ls_where(clLine1, clLine2, clIS, ref eISP)) continue;
          if (eISP != CLgtcTG.aldenorIntersectionPosition.IntersectionPositionInsideBounds) continue;
          bIntersection = true;
          dDist = clIS.Distance2D(clReferencePkt);

          // bIntersection is set before this distance test, so the method can return true while
          // clIntersection keeps its initial value if every crossing lies beyond dMaxDistance from
          // the reference point.
          if (dDist >= dMinDistance || dDist > dMaxDistance) continue;
          //gewünschte Kante ist besser als die letzte gefundene
          dMinDistance = dDist;
          clIntersection.Set(clIS);
          //Höhen-Interpolation am Kanten-Abschnitt:
          InterpoliereHoehe(clIntersection, clPolyLine2[J1], clPolyLine2[J2]);          
        }//for J1
      }//for I1

      return bIntersection;
    }

    /// <summary>
    /// Parses one line of a point file. The fields are the point number, X, Y, Z and an optional
    /// symbol code, separated by blanks, tabs or semicolons. For example, "12 100.5 200.25 10.0
    /// TREE" gives point "12" at (100.5, 200.25, 10.0) with code "TREE".
    /// </summary>
    internal static obmenoResult ScanLine_Standard_KOO(string csLine, bool bTrennDeziKomma, out string csPointNo, out Point3D clPoint, out string csKzSymbol)
    {
      obmenoResult eResult = obmenoResult.Success;
      clPoint = new aldenor.GEO.Point3D();
      csPointNo = string.Empty;
      double dVal;

      // A line without a fifth field gets the symbol code "Default".
      csKzSymbol = "Default";
      char[] chTrenn = { ' ', '\t', ';' }; //bei den Trennzeichen sind die erlaubten Zeichen für Dezimalsymbol nicht enthalten!


      string[] asWords = csLine.Split(chTrenn, StringSplitOptions.RemoveEmptyEntries);
      //----------------------------
      if (asWords.Length < 4) return obmenoResult.ErrorFileFormat;

      global::System.Globalization.CultureInfo TheFormatProvider = global::System.Globalization.CultureInfo.InvariantCulture;
      // With bTrennDeziKomma the German culture is used, so a comma is the decimal separator.
      // Otherwise the invariant culture with a dot is used.
      if (bTrennDeziKomma) TheFormatProvider = new System.Globalization.CultureInfo("de-DE");

      try
      {
        // Schritt 1: Punkt besorgen ------------------

        csPointNo = asWords[0];

        // A coordinate that does not parse gives a file format error.
        if (double.TryParse(asWords[1], global::System.Globalization.NumberStyles.Number, TheFormatProvider, out dVal))
        {
          clPoint.X = dVal;
        }
        else return obmenoResult.ErrorFileFormat;

        if (double.TryParse(asWords[2], global::System.Globalization.NumberStyles.Number, TheFormatProvider, out dVal))
        {
          clPoint.Y = dVal;
        }
        else return obmenoResult.ErrorFileFormat;

        if (double.TryParse(asWords[3], global::System.Globalization.NumberStyles.Number, TheFormatProvider, out dVal))
          clPoint.Z = dVal;
        else return obmenoResult.ErrorFileFormat;

        // Schritt 2: Symbol für Punkt besorgen ----------------------
        if (asWords.Length > 4) csKzSymbol = asWords[4];
      }
      catch
      {
        // An unexpected exception while reading the fields is reported as a read error rather than
        // thrown.
        eResult = obmenoResult.ErrorReadingFile;
      }

      return eResult;

    }

    /// <summary>
    /// Punkt-Datei (KOO) laden und Punkte unterschiedlichen Layern zuweisen, je nach Punkt-Code/Feature-Code. 
    /// </summary>
    public static obmenoResult LoadKooFileIntoDrawing(vdDocument clVdDocument, string csFilename_KOO, bool bTrennDeziKomma, CL_obmenoPointSymbolCollection clSymbolTable)
    {
      // Returns before opening the file when the symbol table is empty or the file does not exist.
      if(clSymbolTable.Items.Count < 1) return obmenoResult.SymbolTableEmpty;
      if (!System.IO.File.Exists(csFilename_KOO)) return obmenoResult.FileNotFound;

      System.IO.StreamReader clPointFile = new System.IO.StreamReader(csFilename_KOO);
      if (clPointFile == null) return obmenoResult.ErrorOpenFile;

      string csLine = string.Empty;
      string csPointNo = string.Empty, csFcode = string.Empty;
      
      Point3D clPoint = null;

      obmenoResult eResult = obmenoResult.Success;

      CL_obmenoPointSymbol clSymbol = null;

      vdHandle clVdHndlBlRef = null;

      // Reads line by line and stops at the first line that fails to parse, has no symbol file or
      // cannot be inserted. Blocks inserted for earlier lines stay in the drawing.
      while(!clPointFile.EndOfStream)
      {
        csLine = clPointFile.ReadLine();
        eResult = ScanLine_Standard_KOO(csLine, bTrennDeziKomma, out csPointNo, out clPoint, out csFcode);
        if (eResult != obmenoResult.Success) break;

        // The point's code selects the symbol. Its block file must exist on disk, or loading stops
        // with PointSymbolNotFound.
        clSymbol = clSymbolTable.GetItem(csFcode);
        if (!System.IO.File.Exists(clSymbol.FullFilename))
        {
          eResult = obmenoResult.PointSymbolNotFound;
          break;
        }

        // Inserts the symbol block at the point with the symbol's scale, rotation 0 and the
        // symbol's layer.
        clVdHndlBlRef = CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument, clSymbol.FullFilename, clPoint, clSymbol.Scale, 0.0, clSymbol.Layername, null);

        if(clVdHndlBlRef == null)
        {
          eResult = obmenoResult.ErrorInsertingPoint;
          break;
        }
      }
    
      clPointFile.Close();

      return eResult;
    }

    /// <summary>
    /// Deletes every vdPolyhatch entity in the document through CL_aldenorVDRAW.DeleteEntity. The
    /// filter lists all layer names so hatches on every layer are matched. No redraw is done here.
    /// </summary>
    public static void DeleteAllHatches(vdDocument clVdDocument)
    {
      vdSelection clVdSelHatches = new vdSelection("DelHatches");
      // The selection is bound without being registered, so it is not added to the document's
      // named selections.
      clVdSelHatches.SetUnRegisterDocument(clVdDocument);
      

      vdFilterObject clVdFilter = new vdFilterObject();
      vdLayer clVdLayer;
      foreach (vdLayer item in clVdDocument.Layers)
      {
        clVdLayer = item;
        clVdFilter.Layers.AddItem(clVdLayer.Name);
      }

      clVdFilter.Types.AddItem("vdPolyhatch");

      clVdSelHatches.FilterSelect(clVdFilter);

      vdFigure clVdFigure;

      foreach (VectorDraw.Professional.vdObjects.vdObject item in clVdSelHatches)
      {
        clVdFigure = (vdFigure)item;

        aldenor.VDRAW.CL_aldenorVDRAW.DeleteEntity(clVdDocument, clVdFigure.Handle);
      }
    }

    /// <summary>
    /// Makes all vdPolyhatch entities on every layer visible or invisible, using the same
    /// layer-and-type filter as DeleteAllHatches. No redraw is done here, so the change appears at
    /// the next redraw.
    /// </summary>
    public static void SetVisibilityOfAllHatches(vdDocument clVdDocument, bool bVisible)
    {
      vdSelection clVdSelHatches = new vdSelection("DelHatches");
      clVdSelHatches.SetUnRegisterDocument(clVdDocument);


      vdFilterObject clVdFilter = new vdFilterObject();
      vdLayer clVdLayer;
      foreach (vdLayer item in clVdDocument.Layers)
      {
        clVdLayer = item;
        clVdFilter.Layers.AddItem(clVdLayer.Name);
      }

      clVdFilter.Types.AddItem("vdPolyhatch");

      clVdSelHatches.FilterSelect(clVdFilter);

      vdFigure clVdFigure;

      foreach (VectorDraw.Professional.vdObjects.vdObject item in clVdSelHatches)
      {
        clVdFigure = (vdFigure)item;

        clVdFigure.visibility = bVisible ? vdFigure.VisibilityEnum.Visible : vdFigure.VisibilityEnum.Invisible;
      }
    }


    /// <summary>
    /// Converts a pixel position, such as a mouse position, to world coordinates in two steps:
    /// pixel to view, then view to world. It returns a new gPoint with the world x, y and z.
    /// </summary>
    public static gPoint MouseToPlan(Int32 x, Int32 y, vdDocument vdDokument)
    {
      gPoint pkt1 = new gPoint(x, y);
      gPoint pkt2 = new gPoint();
      vdDokument.Pixel2ViewMatrix.TransformPt(pkt1, pkt2);

      gPoint pkt4 = new gPoint();
      vdDokument.View2WorldMatrix.TransformPt(pkt2, pkt4);

      return new gPoint(pkt4.x, pkt4.y, pkt4.z);
    }

  }
}//namespace
