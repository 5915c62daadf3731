/*
 * Places or moves an infinite orientation line through the 2D foot point of a reference point on a
 * polyline, aligned with the segment that contains the foot point. It can also draw a trace line
 * from the reference point to that foot point. The caller keeps the orientation line's handle by
 * ref across calls, while the trace line's handle and the trace flag live in fields of the
 * collection.
 */
using VectorDraw.Geometry;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;

using aldenor.GEO;
using aldenor.VDRAW;

namespace talreLia
{
  public partial class CL_SelectedObjectCollection
  {
    /// <summary>
    /// Zeichnet (bzw. verschiebt) die Orientierungslinie (<see cref="vdInfinityLine"/>) durch den Lotpunkt des
    /// Referenzpunkts auf der Polylinie, in Richtung des getroffenen Segments; ohne Segmentrichtung in Richtung
    /// dRichtung. Mit bDrawSpur zusätzlich die Spurlinie vom Referenzpunkt zum Lotpunkt.
    /// Ohne Lotpunkt wird die Linie gelöscht.
    /// </summary>
    internal void DrawOrientationLine(PolyLine3D clPoly, Point3D clEquipmentReferencePoint, double dRichtung,
                                      eAldenorUnitAngle eUnitAngles, eView eAktView, string csLayer,
                                      ref vdHandle vdHDL_OrientationLine, System.Drawing.Color clColor, bool bDrawSpur)
    {
      // A null polyline is treated the same as a missing foot point.
      Point3D clLotPunkt = (clPoly == null) ? null : CL_BaseUnit.LotPunkt2D_EX(clEquipmentReferencePoint, clPoly);
      if (clLotPunkt == null)
      {
        DeleteOrientationLine(ref vdHDL_OrientationLine);
        return;
      }

      // Richtung des Segments, auf dem der Lotpunkt liegt
      double dRad = aldenorGeo.Angle2Rad(dRichtung, eUnitAngles);
      // Fallback unit vector in the XY plane, kept when no segment contains the foot point; for
      // example 90 degrees gives roughly (0, 1, 0).
      Vector vdDirection = new Vector(System.Math.Cos(dRad), System.Math.Sin(dRad), 0.0);
      // A closed polyline adds the segment from its last point back to its first, so n points give
      // n segments when closed and n-1 when open.
      int nSegments = clPoly.Closed ? clPoly.Count : clPoly.Count - 1;
      for (int i = 0; i < nSegments; i++)
      {
        Point3D clP1 = clPoly[i];
        Point3D clP2 = (i < clPoly.Count - 1) ? clPoly[i + 1] : clPoly[0];
        double dLength = clP1.Distance2D(clP2);
        // Skipping zero-length segments keeps the division below from using a zero length.
        if (dLength == 0.0) continue;
        // The foot point lies on the segment when the two partial distances add up to its length
        // within 1e-6; with P1 (0,0) and P2 (4,0), the point (1,0) gives 1+3-4=0 and matches,
        // while (1,1) gives about 1.414+3.162-4=0.58 and is rejected.
        if (System.Math.Abs(clP1.Distance2D(clLotPunkt) + clLotPunkt.Distance2D(clP2) - dLength) > 1.0e-6) continue;
        // The first matching segment wins, so at a shared vertex the earlier segment sets the
        // direction.
        vdDirection = new Vector((clP2.X - clP1.X) / dLength, (clP2.Y - clP1.Y) / dLength, 0.0);
        break;
      }

      vdInfinityLine vdInfLine = null;
      // When no handle is stored, or it no longer resolves to an infinity line, a new line is
      // created and its handle is written back to the caller.
      if (vdHDL_OrientationLine != null)
        vdInfLine = (vdInfinityLine)m_vdDocument.FindFromHandle(vdHDL_OrientationLine, typeof(vdInfinityLine));
      if (vdInfLine == null)
      {
        vdInfLine = new vdInfinityLine();
        vdInfLine.SetUnRegisterDocument(m_vdDocument);
        vdInfLine.setDocumentDefaults();
        vdInfLine.Layer = CL_aldenorVDRAW.GetOrCreateLayer(m_vdDocument, csLayer);
        m_vdDocument.Model.Entities.AddItem(vdInfLine);
        vdHDL_OrientationLine = vdInfLine.Handle;
      }
      vdInfLine.BasePoint = new gPoint(clLotPunkt.X, clLotPunkt.Y, clLotPunkt.Z);
      vdInfLine.Direction = vdDirection;
      vdInfLine.PenColor.SystemColor = clColor;
      // Update recalculates the entity after the changes, and Invalidate then redraws it.
      vdInfLine.Update();
      vdInfLine.Invalidate();

      // Spurlinie
      m_bDrawOrientationLineSpur = bDrawSpur;
      if (bDrawSpur)
      {
        if (m_vdHDL_OrientationLineSpur != null)
        {
          vdLine vdSpur = (vdLine)m_vdDocument.FindFromHandle(m_vdHDL_OrientationLineSpur, typeof(vdLine));
          vdSpur.StartPoint.SetValue(clEquipmentReferencePoint.X, clEquipmentReferencePoint.Y, clEquipmentReferencePoint.Z);
          vdSpur.EndPoint.SetValue(clLotPunkt.X, clLotPunkt.Y, clLotPunkt.Z);
          vdSpur.Update();
          vdSpur.Invalidate();
        }
        else
          m_vdHDL_OrientationLineSpur = CL_aldenorVDRAW.CreateLine(m_vdDocument, clEquipmentReferencePoint, clLotPunkt, csLayer, clColor);
      }
    }
  }
}
