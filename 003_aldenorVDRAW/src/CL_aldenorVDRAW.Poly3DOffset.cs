/*
 * Offsets the polyline held in the parameter object with Poly3D_Versetzen and builds a PolyLine3D
 * from the resulting edges. It can optionally thin that polyline's points, then adds it to the
 * document as a 3D polyline, highlights it and redraws. It returns the new entity's handle, or
 * null when offsetting fails or yields fewer than two edges, and the out polyline is then null as
 * well.
 */
using System.Collections.Generic;

using aldenor.GEO;

using VectorDraw.Professional.vdObjects;

namespace aldenor.VDRAW
{
    /// <summary>
    /// The offset line of a 3D polyline, called by talreLia (CL_SelectedLine) and by the 3-argument
    /// obmeno.VD_Tools.CL_obmenoVDRAW.CreatePoly3DOffset; it builds it as that class's 4-argument overload does.
    /// </summary>
    public partial class CL_aldenorVDRAW
    {
        public static vdHandle CreatePoly3DOffset(vdDocument clVdDocument, CL_aldenorPolyOffsetParameter clParameter, out PolyLine3D clPltPoly, CL_aldenorXData clXData)
        {
            List<Line3D> clVersatzKanten;
            // The active layer is the fallback and is replaced only when the parameter names a
            // non-empty layer.
            string csLayerName = clVdDocument.ActiveLayer.Name;
            vdHandle clVdHndl = null;

            // The out parameter must be assigned on every path, so the failure paths leave it
            // null.
            clPltPoly = null;

            if (Poly3D_Versetzen(clParameter.m_clPoly, out clVersatzKanten, clParameter.m_dStep, clParameter.m_dHorizDist, clParameter.m_dVertDist, clParameter.m_bDoLinksVomPolygon))
            {
                if (!string.IsNullOrEmpty(clParameter.m_csLayer)) csLayerName = clParameter.m_csLayer;

                // With one edge or none, nothing is drawn and null is returned.
                if (clVersatzKanten.Count > 1)
                {
                    clPltPoly = new PolyLine3D();
                    // Each edge contributes only its start point Pkt1, so the point count equals
                    // the edge count.
                    for (int i = 0; i < clVersatzKanten.Count; i++) clPltPoly.Add(clVersatzKanten[i].Pkt1);
                    clPltPoly.Closed = clParameter.m_clPoly.Closed;

                    if (clParameter.m_eAusduennen != CL_aldenorPolyOffsetParameter.eAusduennen.AUSDUENNEN_NIX)
                    {
                        // Every thinning mode other than AUSDUENNEN_NIX and AUSDUENNEN_3D uses 2D
                        // thinning with the maximum angle m_dMaxWkl, and only AUSDUENNEN_3D uses
                        // the tolerance m_dToleranz.
                        if (clParameter.m_eAusduennen != CL_aldenorPolyOffsetParameter.eAusduennen.AUSDUENNEN_3D) clPltPoly.PunkteAusduennen_2D(clParameter.m_dMaxWkl);
                        else clPltPoly.PunkteAusduennen_3D(clParameter.m_dToleranz);
                    }

                    clVdHndl = CreatePolyline3D(clVdDocument, clPltPoly, clParameter.m_dPenWidth, csLayerName, clParameter.m_nColorIndex, clXData);
                    if (clVdHndl != null) HighLightEntity(clVdDocument, clVdHndl, true);

                    // The redraw runs whenever a polyline was built, even if CreatePolyline3D
                    // returned no handle.
                    clVdDocument.Redraw(true);
                }
            }

            return clVdHndl;
        }
    }
}
