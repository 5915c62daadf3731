/*
 * Builds a terrain model step by step from a stream of left, middle and right track points, and
 * offers helpers that find terrain models in a VectorDraw drawing. DynDGM_Add_Points buffers each
 * triple and moves through a status: search for the start, search for the end, then
 * DynDGM_InsertSequence_V4. That method triangulates the buffered sequence into a separate model
 * and merges its points, border and break lines into this one. Afterwards the buffers are trimmed
 * and the status is reset. The three buffers, m_nDynDGM_Start/End and m_vclDynDGM_Anschluss are
 * shared by these steps. The static helpers read model names or layers from selection sets through
 * extended properties, and SelectInDwg lets the user pick a model in the drawing and load its
 * files.
 */
namespace aldenor.DGM_VD
{
    using aldenor.DGM;
    using aldenor.DGM_VD.Properties;
    using aldenor.GEO;
    using aldenor.TG;
    using VectorDraw.Geometry;
    using VectorDraw.Professional.vdCollections;
    using VectorDraw.Professional.vdObjects;
    using VectorDraw.Professional.vdPrimaries;
    using System.Collections.Generic;
    using VectorDraw.Actions;
    using System;
    using System.IO;

    public partial class CL_melbeVik_VDRAW : CL_melbeVik
    {
        /// <summary>
        /// Triangulates the buffered track points from m_nDynDGM_Start to m_nDynDGM_End into a
        /// separate model, then merges its points, border and break lines into this one. It returns
        /// false only when a point cannot be added; CLgtcTG.georoundoff is restored on every exit.
        /// </summary>
        private bool DynDGM_InsertSequence_V4(bool bDrawDGM, aldenorGridNet clGridNet)
        {
            // Receives the index in this model of each merged point, so that its interpolated
            // attribute can be written to it.
            int nNewPktIndex = 0;
            CL_melbeVik_POLYGON clInsBrk = null;

            // Create new dgm
            CL_melbeVik_VDRAW clNewDgm = new CL_melbeVik_VDRAW(this.Application, m_clVdDocument);

            // Punkte vom Li + Re Streifen
            int nPktIndLiPrev = 0;
            // The Prev indices belong to the last cross-section added to the new model. The inner
            // (Schnitt) indices start at -1 because the start cross-section has no inner offset
            // points, and that -1 selects the six-triangle layout for the first strip.
            int nPktIndLiSchnittPrev = -1;
            int nPktIndMiPrev = 0;
            int nPktIndReSchnittPrev = -1;
            int nPktIndRePrev = 0;

            // The five points of the current cross-section, in this order: left, a point 0.05
            // inward from left, middle, a point 0.05 inward from right, and right.
            int nPktIndLi = 0;
            int nPktIndLiSchnitt = 0;
            int nPktIndMi = 0;
            int nPktIndReSchnitt = 0;
            int nPktIndRe = 0;

            // A triple is dropped from the buffers if any of its three track points lies within
            // this 2D distance of the same track point of the last used triple.
            double dMinAbstand = 0.01;
            double dRichtungswinkel = 0;
            double dHoeheTestpunkt = 0;

            Point3D clPktSchnitt = new Point3D();
            // The Rnd lists hold the outer ring of the new strip, and the Re/Li lists hold its two
            // break lines, each kept by point number and by coordinates. The numbers are loaded
            // into the new model. The coordinate copies are inserted into this model after the
            // merge.
            List<string> vclPktNrRnd = new List<string>();
            List<string> vclPktNrRe = new List<string>();
            List<string> vclPktNrLi = new List<string>();
            List<Point3D> vclPktKoordRnd = new List<Point3D>();
            List<Point3D> vclPktKoordRe = new List<Point3D>();
            List<Point3D> vclPktKoordLi = new List<Point3D>();
            // The ring position between the newest right point and the newest left point, where
            // each new cross-section is inserted.
            int nPktTemp = 0;
            int nPrevIndex = 0;
            // Carried by ref from one InterpolPktHoehe call to the next. nDkIndexOffset is reset
            // to -1 before each replacement triple is interpolated.
            int nDkIndex = -1;
            int nDkIndexOffset = -1;
            // After the loop, this tells whether the sequence ended on a reversal. That decides
            // whether the strip end is capped and whether Anschluss is set.
            bool bDirectionChanged = false;
            bool bPointSkipped = false;
            // The last cross-section built, as measured: its outer points later take the surface height in the buffer.
            Point3D[] vclGemessen = { new Point3D(m_vclDynDGM_Pkt_Li[m_nDynDGM_Start]), new Point3D(m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start]), new Point3D(m_vclDynDGM_Pkt_Re[m_nDynDGM_Start]) };
            // The global rounding tolerance is tightened so points only a few centimetres apart
            // stay distinct. It is restored on every exit (finally).
            double dRoundoffSave = CLgtcTG.georoundoff;
            CLgtcTG.georoundoff = 0.0000000000001; // außerordentlich genau, für den Abstand "aufeinanderfolgender" Punkte
            try {

            // Punkte eintragen
            if (!clNewDgm.Punkte.AddNewPunkt(new Point3D(m_vclDynDGM_Pkt_Li[m_nDynDGM_Start]), null, out nPktIndLiPrev))
                return false;
            if (!clNewDgm.Punkte.AddNewPunkt(new Point3D(m_vclDynDGM_Pkt_Mi[m_nDynDGM_Start]), null, out nPktIndMiPrev))
                return false;
            if (!clNewDgm.Punkte.AddNewPunkt(new Point3D(m_vclDynDGM_Pkt_Re[m_nDynDGM_Start]), null, out nPktIndRePrev))
                return false;

            // The ring starts as Re0, Li0, Mi0, Re0. It is closed on the first right point, and
            // the start cross-section forms one of its edges.
            vclPktNrRnd.Add(clNewDgm.Punkte[nPktIndRePrev].PunktNr);
            vclPktNrRnd.Add(clNewDgm.Punkte[nPktIndLiPrev].PunktNr);
            vclPktNrRnd.Add(clNewDgm.Punkte[nPktIndMiPrev].PunktNr);
            vclPktNrRnd.Add(clNewDgm.Punkte[nPktIndRePrev].PunktNr);
            vclPktKoordRnd.Add(new Point3D(clNewDgm.Punkte[nPktIndRePrev].Koordinaten)); // 0
            vclPktKoordRnd.Add(new Point3D(clNewDgm.Punkte[nPktIndLiPrev].Koordinaten)); // 1
            vclPktKoordRnd.Add(new Point3D(clNewDgm.Punkte[nPktIndMiPrev].Koordinaten)); // 2
            vclPktKoordRnd.Add(new Point3D(clNewDgm.Punkte[nPktIndRePrev].Koordinaten)); // 3
            // Both break lines begin at the outer start points, because the start section has no
            // inner points.
            vclPktNrRe.Add(clNewDgm.Punkte[nPktIndRePrev].PunktNr);
            vclPktNrLi.Add(clNewDgm.Punkte[nPktIndLiPrev].PunktNr);
            vclPktKoordRe.Add(new Point3D(clNewDgm.Punkte[nPktIndRePrev].Koordinaten));
            vclPktKoordLi.Add(new Point3D(clNewDgm.Punkte[nPktIndLiPrev].Koordinaten));

            // Ring position 1 lies between the leading Re0 and Li0.
            nPktTemp = 1;
            nPrevIndex = m_nDynDGM_Start;
            // m_nDynDGM_End changes inside the loop as triples are removed or appended, so the
            // bound is read again on every pass.
            for (int i = m_nDynDGM_Start + 1; i <= m_nDynDGM_End; i++)
            {
                // Set when the last triple is too close to the previous one. The pass then goes
                // straight to the end handling and uses the last used triple.
                bPointSkipped = false;
                // A reversal found at an earlier point does not carry over to this one.
                bDirectionChanged = false;

                // An exception ends only the current pass; the loop carries on with the next
                // index.
                try
                {
                    // The distances are measured to nPrevIndex, the last triple actually used.
                    // Triples in between have already been removed, so this is also i-1.
                    if (m_vclDynDGM_Pkt_Li[nPrevIndex].Distance2D(m_vclDynDGM_Pkt_Li[i]) <= dMinAbstand ||
                        m_vclDynDGM_Pkt_Mi[nPrevIndex].Distance2D(m_vclDynDGM_Pkt_Mi[i]) <= dMinAbstand ||
                        m_vclDynDGM_Pkt_Re[nPrevIndex].Distance2D(m_vclDynDGM_Pkt_Re[i]) <= dMinAbstand)
                    {
                        // Point was used already
                        m_vclDynDGM_Pkt_Li.RemoveAt(i);
                        // Removal shifts the next triple down to index i. The i-- below makes the
                        // loop's i++ visit that same index again.
                        m_vclDynDGM_Pkt_Mi.RemoveAt(i);
                        m_vclDynDGM_Pkt_Re.RemoveAt(i);
                        m_nDynDGM_End--;
                        i--;

                        // If more triples follow, the loop continues. Otherwise i now equals End,
                        // which indexes the last used triple, and that triple only goes through
                        // the end handling below.
                        if (i < m_nDynDGM_End) continue;
                        // With End at 0, only the first buffered triple remains.
                        if (m_nDynDGM_End == 0) break;
                        bDirectionChanged = false;
                        bPointSkipped = true;
                    }

                    if (!bPointSkipped)
                    {
                        // The containment test needs the new model to have at least one triangle.
                        // If any new point falls on the strip already built, the track has turned
                        // back over itself.
                        if (clNewDgm.Dreiecke.Count > 0)
                        {
                            // point already inside the new dgm? The point indices of the last strip stay as
                            // they are, since the ring and break lines are closed with them.
                            bDirectionChanged = clNewDgm.SucheDreieckFuerPkt(m_vclDynDGM_Pkt_Li[i], 0) >= 0 ||
                                                clNewDgm.SucheDreieckFuerPkt(m_vclDynDGM_Pkt_Mi[i], 0) >= 0 ||
                                                clNewDgm.SucheDreieckFuerPkt(m_vclDynDGM_Pkt_Re[i], 0) >= 0;
                        }

                        if (!bDirectionChanged)
                        {
                            // The middle track's direction from the last used triple is compared
                            // with m_dDynDGM_GlobalDirection. With angles in gon, a difference
                            // over 100 is more than a right angle. The check applies only when at
                            // least three triples are buffered from start to end.
                            dRichtungswinkel = m_vclDynDGM_Pkt_Mi[nPrevIndex].Richtungswinkel(m_vclDynDGM_Pkt_Mi[i]);
                            bDirectionChanged = aldenorGeo.MinAbsDiffWinkel(m_dDynDGM_GlobalDirection, dRichtungswinkel) > 100.0
                                && m_nDynDGM_Start < m_nDynDGM_End - 1;
                        }

                        if (bDirectionChanged)
                        {
                            // A reversal before the last triple only drops that triple, and
                            // scanning goes on.
                            if (i < m_nDynDGM_End)
                            {
                                m_vclDynDGM_Pkt_Li.RemoveAt(i);
                                m_vclDynDGM_Pkt_Mi.RemoveAt(i);
                                m_vclDynDGM_Pkt_Re.RemoveAt(i);
                                m_nDynDGM_End--;
                                i--;
                                continue;
                            }

                            // A reversal on the last triple replaces it with the previous used
                            // triple moved 0.05 forward, with heights taken from this model. The
                            // strip therefore ends just past the last good section.
                            nDkIndexOffset = -1;

                            // Forward means the direction of the left track's last segment. From
                            // the start triple there is no such segment, so the Li→Re direction
                            // turned by 100 gon is used instead.
                            if (nPrevIndex > m_nDynDGM_Start)
                                dRichtungswinkel = m_vclDynDGM_Pkt_Li[nPrevIndex - 1].Richtungswinkel(m_vclDynDGM_Pkt_Li[nPrevIndex]);
                            else
                            {
                                dRichtungswinkel = m_vclDynDGM_Pkt_Li[nPrevIndex].Richtungswinkel(m_vclDynDGM_Pkt_Re[nPrevIndex]);
                                dRichtungswinkel = dRichtungswinkel + 100;
                            }

                            // Set copies coordinates into the existing Point3D objects, so the
                            // buffers keep the same instances.
                            m_vclDynDGM_Pkt_Li[i].Set(m_vclDynDGM_Pkt_Li[nPrevIndex]);
                            m_vclDynDGM_Pkt_Mi[i].Set(m_vclDynDGM_Pkt_Mi[nPrevIndex]);
                            m_vclDynDGM_Pkt_Re[i].Set(m_vclDynDGM_Pkt_Re[nPrevIndex]);

                            m_vclDynDGM_Pkt_Li[i].AddOffset2D_RiWklGon(dRichtungswinkel, 0.05);
                            m_vclDynDGM_Pkt_Mi[i].AddOffset2D_RiWklGon(dRichtungswinkel, 0.05);
                            m_vclDynDGM_Pkt_Re[i].AddOffset2D_RiWklGon(dRichtungswinkel, 0.05);

                            InterpolPktHoehe(m_vclDynDGM_Pkt_Li[i], ref nDkIndexOffset);
                            InterpolPktHoehe(m_vclDynDGM_Pkt_Mi[i], ref nDkIndexOffset);
                            InterpolPktHoehe(m_vclDynDGM_Pkt_Re[i], ref nDkIndexOffset);
                        }

                        // Copied before the outer points get this model's heights below, so the
                        // measured heights survive for Anschluss.
                        vclGemessen = new[] { new Point3D(m_vclDynDGM_Pkt_Li[i]), new Point3D(m_vclDynDGM_Pkt_Mi[i]), new Point3D(m_vclDynDGM_Pkt_Re[i]) };
                        // The inner left point lies 0.05 from the left point toward the middle
                        // point, with Z interpolated between their measured heights. The left
                        // point itself then takes this model's height at its position, so the
                        // strip's edge lies on the existing surface while the inner point keeps
                        // the measured profile.
                        dRichtungswinkel = m_vclDynDGM_Pkt_Li[i].Richtungswinkel(m_vclDynDGM_Pkt_Mi[i]);
                        clPktSchnitt = new Point3D(m_vclDynDGM_Pkt_Li[i]);
                        clPktSchnitt.AddOffset2D_RiWklGon(dRichtungswinkel, 0.05);
                        clPktSchnitt.Interpoliere_Z(m_vclDynDGM_Pkt_Li[i], m_vclDynDGM_Pkt_Mi[i]);
                        InterpolPktHoehe(m_vclDynDGM_Pkt_Li[i], ref nDkIndex);

                        // Li Ecken einfügen
                        if (!clNewDgm.Punkte.AddNewPunkt(m_vclDynDGM_Pkt_Li[i], null, out nPktIndLi))
                            return false;
                        if (!clNewDgm.Punkte.AddNewPunkt(clPktSchnitt, null, out nPktIndLiSchnitt))
                            return false;
                        if (!clNewDgm.Punkte.AddNewPunkt(m_vclDynDGM_Pkt_Mi[i], null, out nPktIndMi))
                            return false;

                        // Same construction for the right side, pointing from right toward middle.
                        dRichtungswinkel = m_vclDynDGM_Pkt_Re[i].Richtungswinkel(m_vclDynDGM_Pkt_Mi[i]);
                        clPktSchnitt = new Point3D(m_vclDynDGM_Pkt_Re[i]);
                        clPktSchnitt.AddOffset2D_RiWklGon(dRichtungswinkel, 0.05);
                        clPktSchnitt.Interpoliere_Z(m_vclDynDGM_Pkt_Re[i], m_vclDynDGM_Pkt_Mi[i]);
                        InterpolPktHoehe(m_vclDynDGM_Pkt_Re[i], ref nDkIndex);

                        // Re Ecken einfügen
                        if (!clNewDgm.Punkte.AddNewPunkt(clPktSchnitt, null, out nPktIndReSchnitt))
                            return false;
                        if (!clNewDgm.Punkte.AddNewPunkt(m_vclDynDGM_Pkt_Re[i], null, out nPktIndRe))
                            return false;

                        // Both points are inserted at the same position, so Re ends up before Li.
                        // Example after two sections: Re0, Re1, Re2, Li2, Li1, Li0, Mi0, Re0. The
                        // right side runs forward and the left side runs back.
                        vclPktNrRnd.Insert(nPktTemp, clNewDgm.Punkte[nPktIndLi].PunktNr);
                        vclPktNrRnd.Insert(nPktTemp, clNewDgm.Punkte[nPktIndRe].PunktNr);
                        vclPktKoordRnd.Insert(nPktTemp, new Point3D(clNewDgm.Punkte[nPktIndLi].Koordinaten));
                        vclPktKoordRnd.Insert(nPktTemp, new Point3D(clNewDgm.Punkte[nPktIndRe].Koordinaten));

                        // From the second section on, the break lines follow the inner offset
                        // points, not the outer edge.
                        vclPktNrRe.Add(clNewDgm.Punkte[nPktIndReSchnitt].PunktNr);
                        vclPktNrLi.Add(clNewDgm.Punkte[nPktIndLiSchnitt].PunktNr);
                        vclPktKoordRe.Add(new Point3D(clNewDgm.Punkte[nPktIndReSchnitt].Koordinaten));
                        vclPktKoordLi.Add(new Point3D(clNewDgm.Punkte[nPktIndLiSchnitt].Koordinaten));

                        nPktTemp++;

                        // First strip: the start section has only three points, so the strip
                        // splits into six triangles. Later strips have five points on each side
                        // and take eight triangles, two per quad.
                        if (nPktIndLiSchnittPrev < 0)
                        {
                            clNewDgm.AddDreieck(nPktIndLiPrev, nPktIndLi, nPktIndLiSchnitt);
                            clNewDgm.AddDreieck(nPktIndLiPrev, nPktIndLiSchnitt, nPktIndMi);
                            clNewDgm.AddDreieck(nPktIndLiPrev, nPktIndMiPrev, nPktIndMi);

                            clNewDgm.AddDreieck(nPktIndMiPrev, nPktIndMi, nPktIndReSchnitt);
                            clNewDgm.AddDreieck(nPktIndMiPrev, nPktIndRePrev, nPktIndReSchnitt);
                            clNewDgm.AddDreieck(nPktIndRePrev, nPktIndReSchnitt, nPktIndRe);
                        }
                        else
                        {
                            clNewDgm.AddDreieck(nPktIndLiPrev, nPktIndLi, nPktIndLiSchnitt);
                            clNewDgm.AddDreieck(nPktIndLiPrev, nPktIndLiSchnittPrev, nPktIndLiSchnitt);
                            clNewDgm.AddDreieck(nPktIndLiSchnittPrev, nPktIndLiSchnitt, nPktIndMi);
                            clNewDgm.AddDreieck(nPktIndLiSchnittPrev, nPktIndMiPrev, nPktIndMi);

                            clNewDgm.AddDreieck(nPktIndMiPrev, nPktIndMi, nPktIndReSchnitt);
                            clNewDgm.AddDreieck(nPktIndMiPrev, nPktIndReSchnittPrev, nPktIndReSchnitt);
                            clNewDgm.AddDreieck(nPktIndReSchnittPrev, nPktIndReSchnitt, nPktIndRe);
                            clNewDgm.AddDreieck(nPktIndReSchnittPrev, nPktIndRePrev, nPktIndRe);
                        }

                        // The current section becomes the previous one for the next strip.
                        nPktIndLiPrev = nPktIndLi;
                        nPktIndLiSchnittPrev = nPktIndLiSchnitt;
                        nPktIndMiPrev = nPktIndMi;
                        nPktIndReSchnittPrev = nPktIndReSchnitt;
                        nPktIndRePrev = nPktIndRe;

                        nPrevIndex = i;
                    }

                    // The end handling runs only on the last triple, and only when the sequence
                    // did not end on a reversal.
                    if ((i == m_nDynDGM_End) && !bDirectionChanged)
                    {
                        // If any last point lies below this model, another cross-section is
                        // appended after it. End grows, so the loop runs once more and the strip
                        // ends on the existing surface.
                        if (PunktUnterhalbVomDGM(m_vclDynDGM_Pkt_Li[m_nDynDGM_End], ref dHoeheTestpunkt) ||
                            PunktUnterhalbVomDGM(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End], ref dHoeheTestpunkt) ||
                            PunktUnterhalbVomDGM(m_vclDynDGM_Pkt_Re[m_nDynDGM_End], ref dHoeheTestpunkt))
                        {
                            // The next sequence starts at the last point as measured, not at the
                            // new triple inserted after it.
                            m_vclDynDGM_Anschluss = vclGemessen;
                            // The copy at End+1 is moved 0.05 along each track's own last segment.
                            // This needs End of at least 1; otherwise the pass throws and is
                            // skipped.
                            m_vclDynDGM_Pkt_Li.Insert(m_nDynDGM_End + 1, new Point3D(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]));
                            m_vclDynDGM_Pkt_Mi.Insert(m_nDynDGM_End + 1, new Point3D(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]));
                            m_vclDynDGM_Pkt_Re.Insert(m_nDynDGM_End + 1, new Point3D(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]));

                            dRichtungswinkel = m_vclDynDGM_Pkt_Li[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Li[m_nDynDGM_End]);
                            m_vclDynDGM_Pkt_Li[m_nDynDGM_End + 1].AddOffset2D_RiWklGon(dRichtungswinkel, 0.05);
                            InterpolPktHoehe(m_vclDynDGM_Pkt_Li[m_nDynDGM_End + 1], ref nDkIndexOffset);

                            dRichtungswinkel = m_vclDynDGM_Pkt_Mi[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End]);
                            m_vclDynDGM_Pkt_Mi[m_nDynDGM_End + 1].AddOffset2D_RiWklGon(dRichtungswinkel, 0.05);
                            InterpolPktHoehe(m_vclDynDGM_Pkt_Mi[m_nDynDGM_End + 1], ref nDkIndexOffset);

                            dRichtungswinkel = m_vclDynDGM_Pkt_Re[m_nDynDGM_End - 1].Richtungswinkel(m_vclDynDGM_Pkt_Re[m_nDynDGM_End]);
                            m_vclDynDGM_Pkt_Re[m_nDynDGM_End + 1].AddOffset2D_RiWklGon(dRichtungswinkel, 0.05);
                            InterpolPktHoehe(m_vclDynDGM_Pkt_Re[m_nDynDGM_End + 1], ref nDkIndexOffset);

                            m_nDynDGM_End++;
                        }
                    }
                }
                catch
                {
                }
            }
            // A regular end hands its last measured cross-section on as the start of the next sequence.
            if (!bDirectionChanged && m_vclDynDGM_Anschluss == null) m_vclDynDGM_Anschluss = vclGemessen;

            // Without triangles nothing is merged, for example when every triple after the start
            // was dropped. True is still returned.
            if (clNewDgm.Dreiecke.Count > 0)
            {
                // The grid net's extent grows to enclose the new model. R/H/Z minima go to
                // bottom-left X/Y/Z and maxima to top-right. An unset corner simply takes the new
                // values.
                if (clGridNet != null)
                {
                    if (clGridNet.Point_BottomLeft.IsNull)
                        clGridNet.Point_BottomLeft = new Point3D(clNewDgm.R_min, clNewDgm.H_min, clNewDgm.Z_min);
                    else
                    {
                        clGridNet.Point_BottomLeft.X = Math.Min(clGridNet.Point_BottomLeft.X, clNewDgm.R_min);
                        clGridNet.Point_BottomLeft.Y = Math.Min(clGridNet.Point_BottomLeft.Y, clNewDgm.H_min);
                        clGridNet.Point_BottomLeft.Z = Math.Min(clGridNet.Point_BottomLeft.Z, clNewDgm.Z_min);
                    }

                    if (clGridNet.Point_TopRight.IsNull)
                        clGridNet.Point_TopRight = new Point3D(clNewDgm.R_max, clNewDgm.H_max, clNewDgm.Z_max);
                    else
                    {
                        clGridNet.Point_TopRight.X = Math.Max(clGridNet.Point_TopRight.X, clNewDgm.R_max);
                        clGridNet.Point_TopRight.Y = Math.Max(clGridNet.Point_TopRight.Y, clNewDgm.H_max);
                        clGridNet.Point_TopRight.Z = Math.Max(clGridNet.Point_TopRight.Z, clNewDgm.Z_max);
                    }
                }

                try
                {
                    // Regular end: three inserts at one position reverse their order, so the ring
                    // gets Re_n, ReS_n, Mi_n, LiS_n, Li_n, which caps the strip. Each break line
                    // also ends on the outer last point instead of the inner one. After a
                    // reversal, the ring runs straight from the last Re to the last Li.
                    if (!bDirectionChanged)
                    {
                        vclPktNrRnd.Insert(nPktTemp, clNewDgm.Punkte[nPktIndLiSchnitt].PunktNr);
                        vclPktNrRnd.Insert(nPktTemp, clNewDgm.Punkte[nPktIndMi].PunktNr);
                        vclPktNrRnd.Insert(nPktTemp, clNewDgm.Punkte[nPktIndReSchnitt].PunktNr);
                        vclPktKoordRnd.Insert(nPktTemp, new Point3D(clNewDgm.Punkte[nPktIndLiSchnitt].Koordinaten));
                        vclPktKoordRnd.Insert(nPktTemp, new Point3D(clNewDgm.Punkte[nPktIndMi].Koordinaten));
                        vclPktKoordRnd.Insert(nPktTemp, new Point3D(clNewDgm.Punkte[nPktIndReSchnitt].Koordinaten));
                        vclPktNrRe[vclPktNrRe.Count - 1] = clNewDgm.Punkte[nPktIndRe].PunktNr;
                        vclPktNrLi[vclPktNrLi.Count - 1] = clNewDgm.Punkte[nPktIndLi].PunktNr;
                        vclPktKoordRe[vclPktKoordRe.Count - 1].Set(clNewDgm.Punkte[nPktIndRe].Koordinaten);
                        vclPktKoordLi[vclPktKoordLi.Count - 1].Set(clNewDgm.Punkte[nPktIndLi].Koordinaten);
                    }
                }
                catch
                {
                }

                bool bTest;
                try
                {
                    // These give the new model its ring and break lines by point number, which is
                    // what the optional drawing below shows.
                    bTest = clNewDgm.LadeRandPolygoneVektor(vclPktNrRnd, false);
                    bTest = clNewDgm.LadeBruchkantenVektor(vclPktNrRe, false);
                    bTest = clNewDgm.LadeBruchkantenVektor(vclPktNrLi, false);
                }
                catch
                {
                }

                if (bDrawDGM)
                {
                    try
                    {
                        // Each strip goes on its own layer, named with a running counter. The
                        // point scale is set to 0.001 only while the points are drawn, then
                        // restored.
                        Application.m_bShowDeltaAttribut = false;
                        string csLayerName = string.Format("melbeVik_DynTest_DGM_{0}", nCountLayer++);
                        clNewDgm.DrawAsPNetz(0, csLayerName);
                        double dPktMasstabSave = clNewDgm.Application.m_dPktMasstab;
                        clNewDgm.Application.m_dPktMasstab = 0.001;
                        clNewDgm.DrawPunkte();
                        clNewDgm.Application.m_dPktMasstab = dPktMasstabSave;
                    }
                    catch
                    {
                    }

                    m_clVdDocument.Redraw(true);
                }

                // Reset before the hint is reused against a different model.
                nDkIndex = -1;
                // Every considered point of this model is passed to the new model's
                // InterpolPktHoehe, the same call that set the track heights. Points covered by
                // the strip thus take its height before the merge.
                for (int i = 0; i < Punkte.Count; i++)
                {
                    try
                    {
                        if (!Punkte[i].Beruecksichtigen) continue;
                        clNewDgm.InterpolPktHoehe(Punkte[i].Koordinaten, ref nDkIndex);
                    }
                    catch
                    {
                    }
                }

                // Insert all new points to the existing dgm
                for (int i = 0; i < clNewDgm.Punkte.Count; i++)
                {
                    try
                    {
                        // The attribute is interpolated from this model before the point is
                        // inserted. NaN stands for no value, and then the attribute the insert
                        // gives is left alone.
                        double dAttr = 0;
                        if (MitAttributen)
                        {
                            if (!InterpolPktAttribut(clNewDgm.Punkte[i].Koordinaten, ref nDkIndex, out dAttr))
                                dAttr = double.NaN;
                        }

                        // A failed insert ends the method with false. The finally block still
                        // restores georoundoff.
                        if (!PunktInclTriangHinzufuegen(clNewDgm.Punkte[i].Koordinaten, -1, ref nNewPktIndex))
                            return false;

                        if (MitAttributen && !double.IsNaN(dAttr))
                            Punkte[nNewPktIndex].Attribut = dAttr;
                    }
                    catch
                    {
                    }

                    // Lentest durchführen und lange dreiecke tauschen
                    try
                    {
                        // Runs after every single insert, not once at the end.
                        CheckSwapAkima(20);
                    }
                    catch
                    {
                    }
                }

                try
                {
                    int nInserted = 0;
                    int nNOTInserted = 0;
                    Point3D[] clPt = new Point3D[2];

                    // Points are put in number order before the break-line inserts.
                    Punkte.SortPktNr();

                    clPt[0] = new Point3D();
                    clPt[1] = new Point3D();
                    //Rnd
                    for (int i = 0; i < vclPktKoordRnd.Count - 1; i++)
                    {
                        if (vclPktKoordRnd[i].Equals(vclPktKoordRnd[i + 1]))
                        {
                            continue;
                        }
                        // clPt is reused for every segment; Set copies values into it.
                        clPt[0].Set(vclPktKoordRnd[i]);
                        clPt[1].Set(vclPktKoordRnd[i + 1]);

                        InsertBrk(clPt, 2, false, false, MitAttributen, ref clInsBrk);

                        if (clInsBrk != null) nInserted++;
                        else nNOTInserted++;
                    }

                    //Brk re
                    for (int i = 0; i < vclPktKoordRe.Count - 1; i++)
                    {
                        if (vclPktKoordRe[i].Equals(vclPktKoordRe[i + 1]))
                        {
                            continue;
                        }

                        clPt[0].Set(vclPktKoordRe[i]);
                        clPt[1].Set(vclPktKoordRe[i + 1]);

                        InsertBrk(clPt, 2, false, false, MitAttributen, ref clInsBrk);

                        if (clInsBrk != null) nInserted++;
                        else nNOTInserted++;
                    }

                    //Brk li
                    for (int i = 0; i < vclPktKoordLi.Count - 1; i++)
                    {
                        if (vclPktKoordLi[i].Equals(vclPktKoordLi[i + 1]))
                        {
                            continue;
                        }

                        clPt[0].Set(vclPktKoordLi[i]);
                        clPt[1].Set(vclPktKoordLi[i + 1]);

                        InsertBrk(clPt, 2, false, false, MitAttributen, ref clInsBrk);

                        if (clInsBrk != null) nInserted++;
                        else nNOTInserted++;
                    }
                }
                catch (System.Exception)
                {
                }
            }

            return true;
            } finally { CLgtcTG.georoundoff = dRoundoffSave; }
        }

        /// <summary>
        /// Tries to give this model an edge between two points. It first swaps the diagonal of two
        /// adjacent triangles whose opposite vertices are exactly these points. Failing that, it
        /// inserts the point KantenSchnitt yields for the segment. It returns false when the edge
        /// already exists or neither step succeeds. clNewPoint is set only in the insert case.
        /// </summary>
        internal bool KanteEinpassen(int nPktInd1, int nPktInd2, out CL_melbeVik_Punkt clNewPoint)
        {
            int nIndexKante = 0;
            int nKantePkt = Punkte.GetKante(nPktInd1, nPktInd2, ref nIndexKante);
            clNewPoint = null;

            if (nKantePkt != -1)
                return false;

            // search for two triangles whose swap creates the edge
            for (int i = 0; i < Punkte.Count; i++)
            {
                CL_melbeVik_Punkt clPkt = Punkte[i];
                for (int j = 0; j < clPkt.AnzKanten; j++)
                {
                    CL_melbeVik_Kante clKt = clPkt.Kanten[j];
                    // Swapping needs an edge shared by two triangles; a border edge has only one.
                    if (clKt.CountTriang < 2) continue;
                    // Index3 gives each triangle's vertex off edge i–IndexPkt2. If these two
                    // vertices are the wanted points, the other diagonal of the quad is the wanted
                    // edge. Each inner edge is seen from both of its ends, and the first
                    // successful swap returns.
                    int nGegenPkt1 = clKt.Dreieck1.Index3(i, clKt.IndexPkt2);
                    int nGegenPkt2 = clKt.Dreieck2.Index3(i, clKt.IndexPkt2);

                    if (nGegenPkt1 == nPktInd1 && nGegenPkt2 == nPktInd2 ||
                        nGegenPkt1 == nPktInd2 && nGegenPkt2 == nPktInd1)
                    {
                        if (TauscheDreiecke(clKt.Dreieck1, clKt.Dreieck2, i, clKt.IndexPkt2, nGegenPkt1, nGegenPkt2)) return true;
                    }
                }
            }

            // else insert point on the edge
            Point3D clPt1 = Punkte[nPktInd1].Koordinaten;
            Point3D clPt2 = Punkte[nPktInd2].Koordinaten;
            Point3D clPtSchnitt = null;
            // No swap fits, so the segment is cut and the resulting point is inserted with
            // triangulation.
            if (KantenSchnitt(clPt1, clPt2, ref clPtSchnitt, false))
            {
                int nP = -1;
                if (PunktInclTriangHinzufuegen(clPtSchnitt, -1, ref nP))
                {
                    clNewPoint = Punkte[nP];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws the terrain animated
        /// </summary>
        /// <param name="bColored">Draw in color</param>
        public void DynDGM_Draw(bool bColored)
        {
            // The plot parameters are saved here and restored at the end, so the flags set below
            // apply only to this redraw.
            Application.SaveCurrentPlotParameter();

            // The net layer is always rebuilt. Break lines, border and points are drawn only when
            // their layers already exist.
            Application.m_bDelLayerNetz = true;
            Application.m_bDelLayerBrk = LayerBrk_Exists;
            Application.m_bDelLayerRnd = LayerRnd_Exists;
            Application.m_bDelLayerPkt = LayerPkt_Exists;
            Application.m_bShowNetz = true;
            Application.m_bShowMitBrk = Application.m_bDelLayerBrk;
            Application.m_bShowMitRnd = Application.m_bDelLayerRnd;
            Application.m_bShowMitPunkten = Application.m_bDelLayerPkt;
            Application.m_bShowMitFarbe = bColored;
            Application.m_bShowDeltaAttribut = MitAttributen;

            DropDgmInDwg();
            DrawAsPNetz();
            if (Application.m_bShowMitBrk) DrawBruchkanten(true);
            if (Application.m_bShowMitRnd) DrawRandkanten();
            if (Application.m_bShowMitPunkten) DrawPunkte();

            Application.RestoreSavedPlotParameter();
        }

        public DGM_Result DynDGM_Add_Points(Point3D clPointLi, Point3D clPointMi, Point3D clPointRe, bool bRedrawDGM, bool bColored,
            bool bDrawTempDGM, bool bDrawTempPkt, aldenorGridNet clGridNet)
        {
            DGM_Result nResult = DGM_Result.Done;
            // The buffers are created through DynDGM_Init when the model is not in dynamic mode or
            // a buffer is missing.
            if (!IsDynDGM || m_vclDynDGM_Pkt_Li == null || m_vclDynDGM_Pkt_Mi == null || m_vclDynDGM_Pkt_Re == null)
                DynDGM_Init(bRedrawDGM, bColored, false);

            // Copies are stored, so the caller's points are not kept.
            m_vclDynDGM_Pkt_Li.Add(new Point3D(clPointLi));
            m_vclDynDGM_Pkt_Mi.Add(new Point3D(clPointMi));
            m_vclDynDGM_Pkt_Re.Add(new Point3D(clPointRe));
            m_nDynDGM_CountPoints++;

            // A call that enters with status 2 or more only buffers the triple.
            if (m_nDynDGM_Status >= 2)
                return DGM_Result.Done;

            // The checks run one after another, so one call can move from the start search to
            // insertion if each stage advances the status.
            if (m_nDynDGM_Status <= 0)
            {
                // Find position of first point in polygonal line
                if (!DynDGM_FindStartOfSequence_V2())
                    return DGM_Result.DynDGM_FindStartOfSequence_V2_FAILED;
            }

            if (m_nDynDGM_Status == 1)
            {
                // Find position of second point in polygonal line
                if (!DynDGM_FindEndOfSequence_V2(bDrawTempPkt))
                    return DGM_Result.DynDGM_FindEndOfSequence_V2_FAILED;
            }

            if (m_nDynDGM_Status == 2)
            {
                // append sequence to polygon
                m_vclDynDGM_Anschluss = null;
                // A sequence that cannot be inserted is reported; its buffered points are dropped all the same.
                nResult = DGM_Result.DynDGM_InsertSequence_V4_FAILED;
                try
                {
                    // An exception leaves nResult at the failure value.
                    bool bOK = DynDGM_InsertSequence_V4(bDrawTempDGM, clGridNet);
                    if (bOK)
                    {
                        // A successful insert also writes the model through SaveDgmToFile, and
                        // that result is returned.
                        nResult = SaveDgmToFile();
                    }
                }
                catch
                {
                }

                // clear temporary arrays for next processing cycle; after a regular end the last
                // cross-section, as measured, is the first of the next sequence, so that the sequences join
                List<Point3D>[] vvclPkt = { m_vclDynDGM_Pkt_Li, m_vclDynDGM_Pkt_Mi, m_vclDynDGM_Pkt_Re };
                // Example: with End 7, indices 0..7 are removed from each track. The Anschluss
                // triple then becomes index 0, ahead of the following buffered triple.
                for (int n = 0; n < vvclPkt.Length; n++)
                {
                    vvclPkt[n].RemoveRange(0, m_nDynDGM_End + 1);
                    if (m_vclDynDGM_Anschluss != null) vvclPkt[n].Insert(0, m_vclDynDGM_Anschluss[n]);
                }
                // Resetting the state makes the next call search for a new start.
                m_nDynDGM_Status = 0;
                m_nDynDGM_Start = -1;
                m_nDynDGM_End = -1;
                m_dDynDGM_GlobalDirection = 0;
                // Plane parameters are recomputed after the model changed. On failure that code is
                // returned without any redraw.
                if (!EbenenParameterBerechnen())
                    return DGM_Result.DynDGM_EbenenParameterBerechnen_FAILED;

                if (!bRedrawDGM) return nResult;
                DynDGM_Draw(bColored);
                return nResult;
            }
            return nResult;
        }

        public DGM_Result DynDGM_Add_Points(Point3D clPointLi, Point3D clPointMi, Point3D clPointRe, bool bRedrawDGM, bool bColored, bool bDrawTempDGM, bool bDrawTempPkt)
        {
            // Same as above, without a grid net.
            return DynDGM_Add_Points(clPointLi, clPointMi, clPointRe, bRedrawDGM, bColored, bDrawTempDGM, bDrawTempPkt, null);
        }

        public DGM_Result DynDGM_Add_Points(Point3D clPointLi, Point3D clPointMi, Point3D clPointRe, bool bRedrawDGM, bool bColored)
        {
            // Same as above, without a grid net and without temporary drawing.
            return DynDGM_Add_Points(clPointLi, clPointMi, clPointRe, bRedrawDGM, bColored, false, false, null);
        }

        /// <summary>
        /// Get a list of all layernames of the dgm elements in a selection set
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="VdSelection"></param>
        /// <returns></returns>
        public static List<string> GetListOfLayerNames(vdDocument clVdDocument, vdSelection VdSelection)
        {
            List<string> vclLayerName = new List<string>();

            try
            {
                // An exception stops the scan, but the names found so far are still returned.
                for (int i = 0; i < VdSelection.Count; i++)
                {
                    vdFigure vdFig = VdSelection[i];
                    if (vdFig.Deleted) continue;

                    if (IstDGM_Element(vdFig))
                    {
                        string csLayerName = vdFig.Layer.Name;
                        // Each layer name appears once, in the order first seen.
                        if (!vclLayerName.Contains(csLayerName))
                            vclLayerName.Add(csLayerName);
                    }
                }
            }
            catch
            {
            }
            return vclLayerName;
        }

        /// <summary>
        /// Searchs for all DGM'S(names) defined in the SelectionSet.
        /// </summary>
        /// <param name="clVdDocument">the drawing</param>
        /// <param name="VdSelection">vdSelection set</param>
        /// <returns>A list of all dgms</returns>
        public static List<string> GetDgmsOfSelectionSet(vdDocument clVdDocument, vdSelection VdSelection)
        {
            List<string> vclDgmNames = new List<string>();
            try
            {
                // A figure counts when IstDGM accepts its extended properties, and its first
                // property value is the model name. Any exception yields an empty list.
                for (int i = 0; i < VdSelection.Count; i++)
                {
                    vdFigure vdFig = VdSelection[i];
                    vdXProperties clProps = vdFig.XProperties;
                    if (vdFig.Deleted || clProps == null) continue;
                    if (IstDGM(clProps))
                    {
                        string csDGM_Name = (string)clProps[0].PropValue;
                        if (!vclDgmNames.Contains(csDGM_Name)) vclDgmNames.Add(csDGM_Name);
                    }
                }
            }
            catch
            {
                vclDgmNames.Clear();
            }
            return vclDgmNames;
        }

        /// <summary>
        /// Searchs for all DGM'S(names) defined the actual SelectionSet of the drawing.
        /// </summary>
        /// <param name="clVdDocument">the drawing</param>
        /// <returns>A list of all dgms</returns>
        public static List<string> GetSelectedDgmsOfDrawing(vdDocument clVdDocument)
        {
            // A list of dgm names  
            List<string> vclDgmNames = new List<string>();
            try
            {
                // Without an actual selection set, the list stays empty.
                vdSelection vdSS = aldenor.VDRAW.CL_aldenorVDRAW.GetActualSelectionSet(clVdDocument);
                if (vdSS != null)
                    vclDgmNames = GetDgmsOfSelectionSet(clVdDocument, vdSS);
            }
            catch
            {
                vclDgmNames.Clear();
            }
            return vclDgmNames;
        }

        /// <summary>
        /// Searchs for all DGM'S(names) defined in the drawing without use of selection set
        /// </summary>
        /// <param name="clVdDocument">the drawing</param>
        /// <returns>A list of all dgms</returns>
        public static List<string> GetDgmsOfDrawing(vdDocument clVdDocument)
        {
            // A list of dgm names
            List<string> vclDgmNames = new List<string>();

            // Filter needs a user defined selection set ...
            vdSelection vdSelectionSetAll = clVdDocument.Selections.Add("SelectDGMs");
            // The filter keeps figures that carry an extended property named m_csApplicationName.
            vdFilterObject dgmFilter = new vdFilterObject();
            dgmFilter.XProperties.AddItem(m_csApplicationName);
            try
            {
                // ...which is filled by Filter
                vdSelectionSetAll.FilterSelect(dgmFilter);

                // getDgmsOfSelectionSet
                vclDgmNames = GetDgmsOfSelectionSet(clVdDocument, vdSelectionSetAll);
            }
            catch
            {
                vclDgmNames.Clear();
            }

            // Clean-up
            dgmFilter = null;
            // The temporary selection is removed on success and on failure alike, so repeated
            // calls leave no "SelectDGMs" set behind.
            vdSelectionSetAll.RemoveAll();
            clVdDocument.Selections.RemoveItem(vdSelectionSetAll);
            return vclDgmNames;
        }

        /// <summary>
        /// This Selects all entities for a defined dgm
        /// </summary>
        /// <param name="clVdDocument">the drawing</param>
        /// <param name="csDgmName">the dgm name</param>
        /// <returns>A vdselectionset with all entities</returns>
        public static vdSelection SelectAllEntitiesInDrawing(vdDocument clVdDocument, string csDgmName)
        {
            // On success the returned set stays in the document's Selections under "SelectDGM";
            // only the failure path removes it.
            vdSelection vdSelectionForRemove = clVdDocument.Selections.Add("SelectDGM");
            vdFilterObject dgmFilter = new vdFilterObject();
            dgmFilter.XProperties.AddItem(m_csApplicationName);
            try
            {
                vdSelectionForRemove.FilterSelect(dgmFilter);

                // The walk runs backwards so that RemoveAt does not shift entries not yet visited.
                // Only figures rejected by IstDGM_Element are removed; deleted figures and those
                // without properties stay in the set.
                for (int i = vdSelectionForRemove.Count - 1; i >= 0; i--)
                {
                    vdFigure vdFig = vdSelectionForRemove[i];
                    vdXProperties clProps = vdFig.XProperties;
                    if (vdFig.Deleted || clProps == null) continue;
                    if (!IstDGM_Element(clProps, csDgmName))
                        vdSelectionForRemove.RemoveAt(i);
                }
            }
            catch
            {
                dgmFilter = null;
                vdSelectionForRemove.RemoveAll();
                clVdDocument.Selections.RemoveItem(vdSelectionForRemove);
                return null;
            }
            return vdSelectionForRemove;
        }

        /// <summary>
        /// Query all elements in the drawing corresponding to the dgm.
        /// if exception throw, if something goes wrong
        /// </summary>
        public bool SelectInDwg()
        {
            string csDGM_Name = string.Empty;
            gPoint p = new VectorDraw.Geometry.gPoint();
            vdFigure clPrim = null;
            StatusCode nStatus = StatusCode.Error;
            // The prompt repeats until the user picks a figure that carries a model name. Cancel
            // returns false, and any other failed pick prompts again.
            do
            {
                try
                {
                    m_clVdDocument.Prompt(melbeVikVdRes.IDS_DGM_32392);
                    nStatus = m_clVdDocument.ActionUtility.getUserEntity(out clPrim, out p);
                    m_clVdDocument.Prompt(null);

                    if (StatusCode.Cancel == nStatus)
                        return false;

                    if (StatusCode.Success != nStatus)
                        continue;

                    // Reset so that every continue below repeats the prompt.
                    nStatus = StatusCode.Error;
                    vdXProperties props = clPrim.XProperties;
                    if (props == null)
                        continue;

                    csDGM_Name = string.Empty;
                    if (IstDGM(props))
                        csDGM_Name = (string)props[0].PropValue;

                    if (string.IsNullOrEmpty(csDGM_Name))
                    {
                        m_clVdDocument.Prompt("\r\n" + melbeVikVdRes.IDS_DGM_32390);
                        m_clVdDocument.Prompt(null);
                        continue;
                    }
                    nStatus = StatusCode.Success;
                }
                catch (System.Exception ex)
                {
                    // After the message, nStatus is not Success, so the prompt repeats.
                    System.Windows.Forms.MessageBox.Show(
                        melbeVikVdRes.ERR_PickingDGM + ex.Message);
                }
            }
            while (nStatus != StatusCode.Success);

            // The picked name plus the koo file extension, placed in DefaultDataPath.
            csDGM_Name = Path.Combine(Application.DefaultDataPath, csDGM_Name + melbeVikVdRes.FileExt_koo);
            FileName_Pkt = csDGM_Name;

            // Query dg1-file if not exist
            bool bok_for_use_koo_directly = false;
            try
            {
                // If the dg1 file is missing, the user chooses: No aborts, Yes continues by
                // choosing an input file. An exception during the check takes the same path
                // without asking.
                if (!File.Exists(FileName_Dg1))
                {
                    string csMessage = string.Format(
                        Tools.CL_aldenorString.DefLines(melbeVikVdRes.ERR_OpenDG1File1),
                        FileName_Dg1);
                    
                    System.Windows.Forms.DialogResult eAntwort =
                        System.Windows.Forms.MessageBox.Show(csMessage, "melbeVik_CAD",
                        System.Windows.Forms.MessageBoxButtons.YesNo);
                    
                    if (eAntwort == System.Windows.Forms.DialogResult.No)
                        return false;

                    bok_for_use_koo_directly = true;
                }
            }
            catch
            {
                bok_for_use_koo_directly = true;
            }

            if (bok_for_use_koo_directly)
            {
                m_clVdDocument.Prompt(string.Format("\r\n" + melbeVikVdRes.IDS_DGM_32391, FileName_Dg1));
                m_clVdDocument.Prompt(null);
                // The user picks the input file starting in DefaultDataPath; cancelling returns
                // false.
                if (!QueryDateinameForInput(melbeVikVdRes.IDS_DGM_30900, Application.DefaultDataPath))
                    return false;
            }

            // The model is loaded only after a file name is settled.
            if (!LoadKomplett(false))
                return false;
            return true;
        }
    }
}
