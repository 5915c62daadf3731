/*
 * Builds the horizontal offset of a 3D polyline at distance dHorizDist to one side and returns the
 * resulting pieces, each raised by dVertDist. Poly3D_Offset shifts every segment sideways, joins
 * neighbouring shifted segments at their intersection and gives the corner points heights through
 * InterpoliereHoehe. It then finds where the offset line crosses itself, splits it there, and
 * drops, trims or cuts out parts that cross the input or come closer than dHorizDist to it.
 * Surviving runs that share end and start points are chained, and branch choices are decided
 * through Brechungswinkel. Intermediate figures are drawn on Test_ layers of the vdDocument, and
 * those layers are emptied before the method returns.
 */
using System;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Actions;
using VectorDraw.Render;
using VectorDraw.Geometry;
using System.Windows.Forms;

namespace aldenor.VDRAW
{
    public partial class CL_aldenorVDRAW
    {
        /// <summary>
        /// Works on a copy of clPolyPkt, so the caller's polyline is not changed. With bLinks false
        /// the copy is reversed before offsetting, which puts the offset on the other side of the
        /// original direction. The return value is true on every path, including a null clPolyPkt
        /// where clPolyOffset stays empty, so callers have to inspect clPolyOffset to see any
        /// result.
        /// </summary>
        public static bool Poly3D_Offset(vdDocument clVdDocument, aldenor.GEO.PolyLine3D clPolyPkt, out System.Collections.Generic.List<aldenor.GEO.PolyLine3D> clPolyOffset, out aldenor.GEO.PolyLine3D clPolyOffsetTemp, double dHorizDist, double dVertDist, bool bLinks)
        {
            int i_IS_Lage = 0;
            int iCircleLage = 0;
            aldenor.GEO.Point3D clPoiClosed = null;
            bool bRetValue = false;
            clPolyOffset = new System.Collections.Generic.List<aldenor.GEO.PolyLine3D>();
            clPolyOffsetTemp = new aldenor.GEO.PolyLine3D();
            int iJ, iN, iStart;
            double dDir;

            // Parametertest ok
            if (clPolyPkt == null) return true;

            // Kopie, damit die Polylinie des Aufrufers unverändert bleibt
            clPolyPkt = new aldenor.GEO.PolyLine3D(clPolyPkt);

            // wenn rechts linksweisend geändert werden
            if (!bLinks) clPolyPkt.Invers();

            // alle identischen Pkte löschen
            clPolyPkt.ClearIdentPoints_2D(0.0000001);

            // prüfen, geschlossen
            clPolyPkt.CheckClosed();

            aldenor.GEO.PolyLine3D clPolyPkt_Offset = new aldenor.GEO.PolyLine3D(); // enthält Offset Punkte
            // A closed polyline gets one more segment, from the last vertex back to the first. For
            // example, 4 vertices give segments 0..3 when closed and 0..2 when open.
            int iEnd = (clPolyPkt.Closed ? clPolyPkt.Count - 1 : clPolyPkt.Count - 2);
            for (int i = 0; i < clPolyPkt.Count; i++)
            {
                // Debug circles of radius dHorizDist around each vertex; the layer is cleared at
                // the end of the method.
                CreateCircle(clVdDocument, clPolyPkt[i], dHorizDist, "Test_Circle", 20, null);
            }
            for (int j = 0; j <= iEnd; j++)
            {
                // Only j = Count - 1 on a closed polyline gets here with the end wrapped to vertex
                // 0.
                iN = (j < clPolyPkt.Count - 1 ? j + 1 : 0);
                dDir = aldenor.GEO.aldenorGeo.Richtungswinkel(clPolyPkt[j], clPolyPkt[iN]);
                // Turns the segment direction by a quarter of the 400-unit full circle and wraps
                // it back into 0..400. Dividing by Rho then gives the radians that Math.Sin and
                // Math.Cos expect. For example, a direction of 0 becomes -100, which wraps to 300,
                // giving sin = -1 and cos = 0, so both points below move by -dHorizDist in X.
                dDir -= 100.0;
                if (dDir < 0.0) dDir += 400.0;
                dDir /= aldenor.GEO.aldenorGeo.Rho;
                aldenor.GEO.Point3D pS = new aldenor.GEO.Point3D(clPolyPkt[j]);
                // Sine goes to X and cosine to Y, so the angle is taken from the Y axis; Z keeps
                // the original vertex height.
                pS.Set(clPolyPkt[j].X + dHorizDist * Math.Sin(dDir), clPolyPkt[j].Y + dHorizDist * Math.Cos(dDir), clPolyPkt[j].Z);
                // clPolyPkt_Offset holds each shifted segment as a pair, start at index 2j and end
                // at 2j + 1, so the two shifted copies of a shared vertex are not yet joined.
                clPolyPkt_Offset.Add(pS);

                aldenor.GEO.Point3D pE = new aldenor.GEO.Point3D(clPolyPkt[iN]);
                pE.Set(clPolyPkt[iN].X + dHorizDist * Math.Sin(dDir), clPolyPkt[iN].Y + dHorizDist * Math.Cos(dDir), clPolyPkt[iN].Z);
                clPolyPkt_Offset.Add(pE);
            }
            for (int i = 0; i < clPolyPkt_Offset.Count - 1; i += 2)
            {
                CreatePolyline3D(clVdDocument, clPolyPkt_Offset[i], clPolyPkt_Offset[i + 1], "Test_Segmente0", 5, null);
            }

            aldenor.TG.LINE_2D clLine1 = new aldenor.TG.LINE_2D();
            aldenor.TG.LINE_2D clLine2 = new aldenor.TG.LINE_2D();
            aldenor.GEO.Point3D clSchnitt = new aldenor.GEO.Point3D();
            aldenor.GEO.PolyLineAttr clPolyAttr = new aldenor.GEO.PolyLineAttr();
            // clPolyAttr becomes the joined offset line; it begins with the shifted start of the
            // first segment.
            clPolyAttr.Add(new aldenor.GEO.aldenorPointAttr(clPolyPkt_Offset[0]));

            //================================================
            // Höhe des ersten Punktes
            if (clPolyPkt.Count > 2)
            {
                iJ = 0;
                iN = 1;
                // The third vertex is the one before vertex 0 on a closed polyline and vertex 2 on
                // an open one; with only two vertices no height is interpolated.
                iStart = (clPolyPkt.Closed ? clPolyPkt.Count - 1 : 2);
                InterpoliereHoehe(clPolyAttr[0].m_clPoint, clPolyPkt[iJ], clPolyPkt[iN], clPolyPkt[iStart]);
            }
            // Joins shifted segment i/2 with its successor while a pair at i + 2 and i + 3 exists.
            // The last segment is therefore only ever the second partner, and on a closed polyline
            // it is not joined back to the first.
            for (int i = 0; i < clPolyPkt_Offset.Count - 3; i += 2)
            {
                clLine1.p1.Set(clPolyPkt_Offset[i]);
                clLine1.p2.Set(clPolyPkt_Offset[i + 1]);
                clLine2.p1.Set(clPolyPkt_Offset[i + 2]);
                clLine2.p2.Set(clPolyPkt_Offset[i + 3]);
                if (aldenor.TG.CLgtcTG.intersect_ls_where(clLine1, clLine2, clSchnitt, ref i_IS_Lage))
                {
                    switch (i_IS_Lage)
                    {
                        case 0:
                        case 7:
                        case 8:
                            // Cases 0, 7 and 8 use the intersection as the shared corner. iJ is
                            // the segment number of the first pair; for example, i = 4 gives
                            // segment 2 from vertex 2 to 3, with vertex iJ + 2 as third vertex for
                            // the height, wrapping to vertex 0 on a closed polyline when iJ + 2
                            // equals Count.
                            iJ = i / 2;
                            iN = iJ + 1;
                            iStart = (clPolyPkt.Closed && iJ + 2 == clPolyPkt.Count ? 0 : iJ + 2);
                            InterpoliereHoehe(clSchnitt, clPolyPkt[iJ], clPolyPkt[iN], clPolyPkt[iStart]);
                            clPolyAttr.Add(new aldenor.GEO.aldenorPointAttr(clSchnitt));
                            break;
                        // These positions add no intersection and no interpolated height; the
                        // shifted ends keep their vertex Z.
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            // wenn kein Schnittpunkt wird das Segement für den späteren Schnitt eingetragen
                            clPolyAttr.Add(new aldenor.GEO.aldenorPointAttr(clPolyPkt_Offset[i + 1]));
                            clPolyAttr.Add(new aldenor.GEO.aldenorPointAttr(clPolyPkt_Offset[i + 2]));
                            break;
                    }
                }
                else
                {
                    // parallele Segmente (gerader Verlauf): die Ecke bleibt mit der Höhe des Ausgangspunktes
                    clPolyAttr.Add(new aldenor.GEO.aldenorPointAttr(clPolyPkt_Offset[i + 1]));
                    // The start of the next segment is skipped when it lies on the same 2D spot,
                    // so no zero-length edge enters clPolyAttr.
                    if (!clPolyPkt_Offset[i + 1].IDENT_2D(clPolyPkt_Offset[i + 2])) clPolyAttr.Add(new aldenor.GEO.aldenorPointAttr(clPolyPkt_Offset[i + 2]));
                }
            }
            // Ends the joined line with the shifted end of the last segment.
            clPolyAttr.Add(new aldenor.GEO.aldenorPointAttr(clPolyPkt_Offset[clPolyPkt_Offset.Count - 1]));

            //================================================
            // Höhe des letzten Punktes
            if (clPolyPkt.Count > 2)
            {
                iJ = clPolyPkt.Count - 2;
                iN = clPolyPkt.Count - 1;
                // Mirrors the first point: the last segment's vertices plus vertex 0 when closed,
                // or the vertex before them when open.
                iStart = (clPolyPkt.Closed ? 0 : clPolyPkt.Count - 3);
                InterpoliereHoehe(clPolyAttr[clPolyAttr.Count - 1].m_clPoint, clPolyPkt[iJ], clPolyPkt[iN], clPolyPkt[iStart]);
            }

            // Anzahl der Schnittstellenpunkte
            int i_GCPcount = 0;
            // Finds self-crossings of the joined line by testing each edge i against every later
            // edge j that shares no point with it, so j starts at i + 2; only result position 0
            // counts. Crossing points get attribute 1.0, and i_GCPcount counts each newly marked
            // point once.
            for (int i = 0; i < clPolyAttr.Count - 3; i++)
            {
                clLine1.p1.Set(clPolyAttr[i].m_clPoint);
                for (int j = i + 2; j < clPolyAttr.Count - 1; j++)
                {
                    // p2 is reloaded for every j because an insertion at i + 1 shortens edge i to
                    // end at the new crossing point, and later tests must use the shortened edge.
                    clLine1.p2.Set(clPolyAttr[i + 1].m_clPoint);
                    clLine2.p1.Set(clPolyAttr[j].m_clPoint);
                    clLine2.p2.Set(clPolyAttr[j + 1].m_clPoint);
                    if (aldenor.TG.CLgtcTG.intersect_ls_where(clLine1, clLine2, clSchnitt, ref i_IS_Lage) && i_IS_Lage == 0)
                    {
                        // The height comes from both crossing edges before the point is matched or
                        // inserted, so the stored point carries it.
                        InterpoliereHoehe(clSchnitt, clPolyAttr[i].m_clPoint, clPolyAttr[i + 1].m_clPoint, clPolyAttr[j].m_clPoint, clPolyAttr[j + 1].m_clPoint);
                        // A crossing on an existing point only sets that point's attribute; the !=
                        // 1.0 check keeps a point hit by several edges from being counted twice.
                        if (clSchnitt.IDENT_2D(clLine1.p1, 0.0000001))
                        {
                            if (clPolyAttr[i].m_dAttribut != 1.0)
                            {
                                clPolyAttr[i].m_dAttribut = 1.0;
                                i_GCPcount++;
                            }
                        }
                        else if (clSchnitt.IDENT_2D(clLine1.p2, 0.0000001))
                        {
                            if (clPolyAttr[i + 1].m_dAttribut != 1.0)
                            {
                                clPolyAttr[i + 1].m_dAttribut = 1.0;
                                i_GCPcount++;
                            }
                        }
                        else
                        {
                            clPolyAttr.Insert(i + 1, new aldenor.GEO.aldenorPointAttr(clSchnitt, 1.0));
                            i_GCPcount++;
                            // The insertion moves every later point one index up, so j is raised
                            // to keep pointing at the same second edge.
                            j++;
                        }
                        // gleiches bei Schnittweite 2
                        if (clSchnitt.IDENT_2D(clLine2.p1, 0.0000001))
                        {
                            if (clPolyAttr[j].m_dAttribut != 1.0)
                            {
                                clPolyAttr[j].m_dAttribut = 1.0;
                                i_GCPcount++;
                            }
                        }
                        else if (clSchnitt.IDENT_2D(clLine2.p2, 0.0000001))
                        {
                            if (clPolyAttr[j + 1].m_dAttribut != 1.0)
                            {
                                clPolyAttr[j + 1].m_dAttribut = 1.0;
                                i_GCPcount++;
                            }
                        }
                        else
                        {
                            // Splits edge j at the crossing, so the point is also present on the
                            // second edge.
                            clPolyAttr.Insert(j + 1, new aldenor.GEO.aldenorPointAttr(clSchnitt, 1.0));
                            i_GCPcount++;
                        }
                    }
                }
            }
            //================================================
            System.Collections.Generic.List<aldenor.GEO.PolyLineAttr> clPolyList1 = new System.Collections.Generic.List<aldenor.GEO.PolyLineAttr>();
            System.Collections.Generic.List<aldenor.GEO.PolyLineAttr> clPolyList = new System.Collections.Generic.List<aldenor.GEO.PolyLineAttr>();
            System.Collections.Generic.List<aldenor.GEO.PolyLineAttr> clPolyList2 = new System.Collections.Generic.List<aldenor.GEO.PolyLineAttr>();
            aldenor.GEO.PolyLineAttr clPolyPkt_Offset2 = new aldenor.GEO.PolyLineAttr();
            // Without crossings the joined line goes on as a single piece.
            if (i_GCPcount == 0) clPolyList2.Add(clPolyAttr);
            else
            {   // untersuche nach innen verlaufende Segmente
                // Splits the joined line at each marked point, which ends one piece and starts the
                // next. For example, attributes 0,0,1,0,1,0 give pieces p0-p2, p2-p4 and p4-p5,
                // and a marked first point gives a one-point piece. The copies start with
                // attribute 0.0.
                for (int i = 0; i < clPolyAttr.Count; i++)
                {
                    if (clPolyAttr[i].m_dAttribut == 1.0)
                    {
                        clPolyPkt_Offset2.Add(new aldenor.GEO.aldenorPointAttr(clPolyAttr[i].m_clPoint, 0.0));
                        clPolyList1.Add(clPolyPkt_Offset2);
                        clPolyPkt_Offset2 = new aldenor.GEO.PolyLineAttr();
                    }
                    clPolyPkt_Offset2.Add(new aldenor.GEO.aldenorPointAttr(clPolyAttr[i].m_clPoint, 0.0));
                }
                // Adds the piece after the last mark.
                if (clPolyPkt_Offset2.Count > 0) clPolyList1.Add(clPolyPkt_Offset2);
                for (int i = 0; i < clPolyList1.Count; i++)
                {
                    CreatePolyline3D(clVdDocument, clPolyList1[i], "Test_Splits", i, null);
                }

                // nach innen gehende Segmente entfernen
                int iCountInside = 0;
                int iCountOutside = 0;
                // Checks each piece against the input edges; for each piece edge only the first
                // input edge crossed with position 0 is counted, with separate counts for the
                // first and the last input edge.
                while (clPolyList1.Count > 0)
                {
                    clPolyPkt_Offset2 = clPolyList1[0];
                    i_GCPcount = 0;
                    iCountInside = 0;
                    iCountOutside = 0;
                    for (int i = 0; i < clPolyPkt_Offset2.Count - 1; i++)
                    {
                        clLine1.p1.Set(clPolyPkt_Offset2[i].m_clPoint);
                        clLine1.p2.Set(clPolyPkt_Offset2[i + 1].m_clPoint);
                        for (int j = 0; j < clPolyPkt.Count - 1; j++)
                        {
                            clLine2.p1.Set(clPolyPkt[j]);
                            clLine2.p2.Set(clPolyPkt[j + 1]);
                            if (aldenor.TG.CLgtcTG.intersect_ls_where(clLine1, clLine2, clSchnitt, ref i_IS_Lage) && i_IS_Lage == 0)
                            {
                                i_GCPcount++;
                                if (j == 0) iCountInside++;
                                if (j == clPolyPkt.Count - 2) iCountOutside++;
                                break;
                            }
                        }
                    }
                    // Pieces that cross nothing are kept, and pieces whose crossings are all with
                    // the first or last input edge are trimmed below. Pieces crossing any middle
                    // edge reach neither branch and are dropped when removed from clPolyList1.
                    if (i_GCPcount == 0)
                        clPolyList2.Add(clPolyPkt_Offset2);
                    else if (i_GCPcount == (iCountInside + iCountOutside))
                    {
                        // Schnitt nur mit erstem oder letztem Segment, Punkte nach Mindestabstand teilen
                        for (int i = 0; i < clPolyPkt_Offset2.Count - 1; i++)
                        {
                            clLine1.p1.Set(clPolyPkt_Offset2[i].m_clPoint);
                            clLine1.p2.Set(clPolyPkt_Offset2[i + 1].m_clPoint);
                            for (int j = 0; j < clPolyPkt.Count - 1; j++)
                            {
                                clLine2.p1.Set(clPolyPkt[j]);
                                clLine2.p2.Set(clPolyPkt[j + 1]);
                                if (aldenor.TG.CLgtcTG.intersect_ls_where(clLine1, clLine2, clSchnitt, ref i_IS_Lage) && i_IS_Lage == 0)
                                {
                                    // For a crossing at clSchnitt, every piece edge that meets a
                                    // circle of radius dHorizDist around it cuts the piece there.
                                    // Points 0..k are removed, and they are kept as their own
                                    // piece only if point k is at least dHorizDist from clSchnitt.
                                    for (int k = 0; k < clPolyPkt_Offset2.Count - 1; k++)
                                    {
                                        clLine1.p1.Set(clPolyPkt_Offset2[k].m_clPoint);
                                        clLine1.p2.Set(clPolyPkt_Offset2[k + 1].m_clPoint);
                                        aldenor.TG.CIRCLE_2D clCircle = new aldenor.TG.CIRCLE_2D();
                                        clCircle.cp = clSchnitt;
                                        clCircle.rad = dHorizDist;
                                        aldenor.GEO.Point3D clCirclePnt1 = new aldenor.GEO.Point3D();
                                        aldenor.GEO.Point3D clCirclePnt2 = new aldenor.GEO.Point3D();
                                        if (aldenor.TG.CLgtcTG.intcircleln_ls(clCircle, clLine1.p1, clLine1.p2, clCirclePnt1, clCirclePnt2, ref iCircleLage))
                                        {
                                            aldenor.GEO.PolyLineAttr out_clTemp = new aldenor.GEO.PolyLineAttr();
                                            if (clPolyPkt_Offset2[k].m_clPoint.Distance2D(clSchnitt) >= dHorizDist)
                                            {
                                                for (int l = 0; l <= k; l++)
                                                {
                                                    out_clTemp.Add(clPolyPkt_Offset2[l]);
                                                }
                                                clPolyList2.Add(out_clTemp);
                                                clPolyPkt_Offset2.RemoveRange(0, k + 1);
                                                // Together with the loop's k++, this restarts the
                                                // scan at the new first point.
                                                k = -1;
                                            }
                                            else
                                            {
                                                clPolyPkt_Offset2.RemoveRange(0, k + 1);
                                                k = -1;
                                            }
                                        }
                                    }
                                    // The remainder after cutting is kept if it still forms an
                                    // edge.
                                    if (clPolyPkt_Offset2.Count > 1) clPolyList2.Add(clPolyPkt_Offset2);
                                }
                            }
                        }
                    }
                    // Removes by reference, so the piece leaves the work list even after it was
                    // shortened or added to clPolyList2.
                    clPolyList1.Remove(clPolyPkt_Offset2);
                }

                for (int i = 0; i < clPolyList2.Count; i++)
                {
                    CreatePolyline3D(clVdDocument, clPolyList2[i], "Test_A1", 4, null);
                }
            }
            aldenor.GEO.PolyLineAttr clPolyFirst = null;
            aldenor.GEO.PolyLineAttr clPolySecond = null;
            aldenor.GEO.PolyLineAttr clPolyTemp = null;
            while (clPolyList2.Count > 0)
            {
                // Each kept piece is split again by distance to the input. Attribute 2.0 marks
                // points closer than dHorizDist to an input vertex, 1.0 marks both ends of an edge
                // passing closer than that to a vertex, and 0.0 the rest. The factor 0.99999999
                // lets points lying exactly at the offset distance count as far enough.
                clPolyPkt_Offset2 = clPolyList2[0];
                // Schnittpunktattribute rückkanten
                for (int i = 0; i < clPolyPkt_Offset2.Count; i++)
                {
                    clPolyPkt_Offset2[i].m_dAttribut = 0.0;
                    for (int j = 0; j < clPolyPkt.Count; j++)
                    {
                        if (clPolyPkt[j].Distance2D(clPolyPkt_Offset2[i].m_clPoint) < dHorizDist * 0.99999999)
                        {   // Vor - Rückwärts Ende
                            clPolyPkt_Offset2[i].m_dAttribut = 2.0;
                            break;
                        }
                    }
                }
                // Schnittpunktattribute rückkanten
                for (int i = 0; i < clPolyPkt_Offset2.Count - 1; i++)
                {
                    // Edges touching a 2.0 point are skipped so those points keep 2.0.
                    if (clPolyPkt_Offset2[i].m_dAttribut == 2.0 || clPolyPkt_Offset2[i + 1].m_dAttribut == 2.0) continue;
                    for (int j = 0; j < clPolyPkt.Count; j++)
                    {
                        if (clPolyPkt[j].ClosestPointToSegment_2D(clPolyPkt_Offset2[i].m_clPoint, clPolyPkt_Offset2[i + 1].m_clPoint, ref clPoiClosed) && clPolyPkt[j].Distance2D(clPoiClosed) < dHorizDist * 0.99999999)
                        {   // rueckwaerts Kante
                            clPolyPkt_Offset2[i].m_dAttribut = 1.0;
                            clPolyPkt_Offset2[i + 1].m_dAttribut = 1.0;
                            CreateCircle(clVdDocument, clPoiClosed, 0.01, "Test_GCP", 0, null);
                        }
                    }
                }

                clPolyFirst = null;
                // Schnittstellenkanten an beliebiger Stelle herausfiltern & Attribut tauschen
                for (int i = 0; i < clPolyPkt_Offset2.Count; i++)
                {
                    if (clPolyPkt_Offset2[i].m_dAttribut == 0.0)
                    {
                        if (clPolyFirst == null) clPolyFirst = new aldenor.GEO.PolyLineAttr();
                        clPolyFirst.Add(clPolyPkt_Offset2[i]);
                        continue;
                    }
                    if (clPolyPkt_Offset2[i].m_dAttribut == 1.0)
                    {
                        if (clPolyFirst == null)
                        {   // Attribute müssen beachtet werden
                            // With no run open, a 1.0 point followed by a non-0.0 point, or
                            // standing last, starts nothing and is dropped.
                            if (i < clPolyPkt_Offset2.Count - 1 && clPolyPkt_Offset2[i + 1].m_dAttribut == 0.0)
                            {
                                clPolyFirst = new aldenor.GEO.PolyLineAttr();
                                clPolyFirst.Add(clPolyPkt_Offset2[i]);
                            }
                        }
                        else
                        {   // Attribute müssen beachtet werden
                            if (clPolyFirst.Count >= 1) { clPolyFirst.Add(clPolyPkt_Offset2[i]); clPolyList.Add(clPolyFirst); }
                            clPolyFirst = null;
                        }
                        continue;
                    }
                    // Only a 2.0 point gets here; it ends the run, which is discarded if it holds
                    // a single point.
                    if (clPolyFirst == null) continue;
                    if (clPolyFirst.Count > 1) clPolyList.Add(clPolyFirst);
                    clPolyFirst = null;
                }
                if (clPolyFirst != null && clPolyFirst.Count > 1) clPolyList.Add(clPolyFirst);

                // The piece is consumed; the loop ends when clPolyList2 is empty.
                clPolyList2.RemoveAt(0);
            }
            // die Punkte einer Polyline auf dem inneren Segement einzeln end und neu beginnend
            clPolyFirst = null;
            clPolySecond = null;
            clPolyTemp = null;
            // clPolyList2 is reused to collect runs rejected at branch points.
            clPolyList2.Clear();
            for (int i = 0; i < clPolyList.Count; i++)
            {   // zuerst nach richtiger PolyFirst suchen
                clPolyFirst = clPolyList[i];
                // suche nach Polylines mit letzem nachfolgendem ersten Punkten
                clPolySecond = null;
                clPolyTemp = null;
                // Every run has at least two points, so the end clPnt1 and the point before it,
                // clPnt2, exist.
                aldenor.GEO.Point3D clPnt1 = clPolyFirst[clPolyFirst.Count - 1].m_clPoint;
                aldenor.GEO.Point3D clPnt2 = clPolyFirst[clPolyFirst.Count - 2].m_clPoint;
                aldenor.GEO.Point3D clPntNextP = null, clPntNextE = null;
                for (int j = i + 1; j < clPolyList.Count; j++)
                {
                    clPolySecond = clPolyList[j];
                    // When two later runs both start at clPnt1, their second points are compared
                    // through Brechungswinkel at clPnt1. The run with the smaller value stays and
                    // the other moves to clPolyList2; a single run starting there is not compared.
                    if (clPolySecond[0].m_clPoint.IDENT_2D(clPnt1))
                    {
                        clPntNextP = clPolySecond[1].m_clPoint;
                        for (int k = j + 1; k < clPolyList.Count; k++)
                        {
                            clPolyTemp = clPolyList[k];
                            if (clPolyTemp[0].m_clPoint.IDENT_2D(clPnt1))
                            {
                                clPntNextE = clPolyTemp[1].m_clPoint;
                                if (aldenor.GEO.aldenorGeo.Brechungswinkel(clPnt2, clPnt1, clPntNextP) < aldenor.GEO.aldenorGeo.Brechungswinkel(clPnt2, clPnt1, clPntNextE))
                                {
                                    clPolyList.Remove(clPolyTemp);
                                    clPolyList2.Add(clPolyTemp);
                                    // Removal shifts the next run into index k, so k is lowered to
                                    // test it.
                                    k--;
                                }
                                else
                                {
                                    clPolyList.Remove(clPolySecond);
                                    clPolyList2.Add(clPolySecond);
                                    j--;
                                    break;
                                }
                            }
                            clPolyTemp = null;
                        }
                        // clPolyTemp is reset after each k step, so it is non-null only after the
                        // break that rejected clPolySecond; that ends the search for run i.
                        if (clPolyTemp != null) break;
                    }
                    clPolySecond = null;
                }
            }

            // Chains runs: a run starting at the current end of clPolyFirst is appended, and the
            // chain becomes closed when its end repeats one of its earlier points.
            if (clPolyList.Count > 1)
            {
                int i = 0;
                while (i < clPolyList.Count - 1)
                {
                    int j = i + 1;
                    clPolyFirst = clPolyList[i];
                    bool bClosed = false;
                    aldenor.GEO.Point3D clLastPnt = clPolyFirst[clPolyFirst.Count - 1].m_clPoint;
                    while (j < clPolyList.Count)
                    {
                        clPolySecond = clPolyList[j];
                        // For a run that does not continue the chain, the chain's end point is
                        // looked up among its earlier points. If it is found, the points before it
                        // are cut off, so the chain starts and ends there and is marked closed.
                        if (!clPolySecond[0].m_clPoint.IDENT_2D(clLastPnt))
                        {
                            clLastPnt = clPolyFirst[clPolyFirst.Count - 1].m_clPoint;
                            // letzen Punkt des ersten Polyline
                            for (int k = 0; k < clPolyFirst.Count - 1; k++)
                            {
                                if (clPolyFirst[k].m_clPoint.IDENT_2D(clLastPnt))
                                {
                                    clPolyFirst.RemoveRange(0, k);
                                    clPolyFirst.Closed = true;
                                    bClosed = true;
                                    break;
                                }
                            }
                            j++;
                            continue;
                        }
                        // k starts at 1 because the first point of the appended run equals the
                        // chain's current end.
                        for (int k = 1; k < clPolySecond.Count; k++)
                        {
                            clPolyFirst.Add(clPolySecond[k]);
                        }
                        clPolyList.Remove(clPolySecond);
                        bClosed = true;
                        clLastPnt = clPolyFirst[clPolyFirst.Count - 1].m_clPoint;
                        // The scan restarts after every append, since the removal shifts indexes
                        // and an earlier run may now fit the new end.
                        j = i + 1;
                    }
                    // Only chained or closed runs are output here; an unchanged run stays for the
                    // steps below, and i moves on.
                    if (bClosed)
                    {
                        aldenor.GEO.PolyLine3D out_clPoly = new aldenor.GEO.PolyLine3D();
                        for (int k = 0; k < clPolyFirst.Count; k++)
                        {
                            // The output points are new points raised by dVertDist; the run's own
                            // points keep their Z.
                            out_clPoly.Add(new aldenor.GEO.Point3D(clPolyFirst[k].m_clPoint.X, clPolyFirst[k].m_clPoint.Y, clPolyFirst[k].m_clPoint.Z + dVertDist));
                        }
                        clPolyOffset.Add(out_clPoly);
                        out_clPoly.CheckClosed();
                        // Closed is forced when the chain was closed by the cut above, whatever
                        // CheckClosed decided.
                        if (clPolyFirst.Closed && !out_clPoly.Closed) out_clPoly.Closed = true;
                        // Removing the chain moves the next run into index i, so i stays.
                        clPolyList.Remove(clPolyFirst);
                    }
                    else i++;
                }
            }
            // Drops every remaining run that starts at the end of a rejected run, so a branch that
            // lost the angle choice is not continued.
            if (clPolyList2.Count > 0)
            {
                for (int q = 0; q < clPolyList2.Count; q++)
                {
                    clPolyFirst = clPolyList2[q];
                    aldenor.GEO.Point3D clPntLast = clPolyFirst[clPolyFirst.Count - 1].m_clPoint;
                    int j = 0;
                    while (j < clPolyList.Count)
                    {
                        clPolySecond = clPolyList[j];
                        if (!clPolySecond[0].m_clPoint.IDENT_2D(clPntLast)) j++;
                        else clPolyList.Remove(clPolySecond);
                    }
                }
            }
            // All runs still in clPolyList are output, raised by dVertDist; because of the removal
            // and i--, each pass takes index 0.
            if (clPolyList.Count > 0)
            {
                for (int i = 0; i < clPolyList.Count; i++)
                {
                    clPolyFirst = clPolyList[i];
                    aldenor.GEO.PolyLine3D out_clPoly = new aldenor.GEO.PolyLine3D();
                    for (int j = 0; j < clPolyFirst.Count; j++)
                    {
                        out_clPoly.Add(new aldenor.GEO.Point3D(clPolyFirst[j].m_clPoint.X, clPolyFirst[j].m_clPoint.Y, clPolyFirst[j].m_clPoint.Z + dVertDist));
                    }
                    clPolyOffset.Add(out_clPoly);
                    clPolyList.Remove(clPolyFirst);
                    i--;
                }
            }
            // Drawn on Test_A only to be deleted a few lines below.
            for (int i = 0; i < clPolyOffset.Count; i++)
            {
                CreatePolyline3D(clVdDocument, clPolyOffset[i], "Test_A", 5, null);
            }
            // Helper figures are drawn during the calculation and removed here again, so that no
            // test output stays in the drawing.
            DeleteAllEntitiesOfLayer("Test_Circle", clVdDocument);
            DeleteAllEntitiesOfLayer("Test_Segmente0", clVdDocument);
            DeleteAllEntitiesOfLayer("Test_Splits", clVdDocument);
            DeleteAllEntitiesOfLayer("Test_A1", clVdDocument);
            DeleteAllEntitiesOfLayer("Test_GCP", clVdDocument);
            DeleteAllEntitiesOfLayer("Test_A", clVdDocument);
            bRetValue = true;
            return bRetValue;
        }
    }
}
