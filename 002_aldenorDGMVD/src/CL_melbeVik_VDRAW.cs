/*
 * Turns the terrain model held by this class (points, triangles, break lines and borders) into
 * VectorDraw entities, and also builds the model back from 3D faces found in the drawing. Draw is
 * the main entry point. It reads display flags on Application and calls the face, edge and point
 * routines. Those routines report progress through the document's MeterProgress and add their
 * entities to the active layout. DrawDg3 reads a version from a DG3 file header and sends it to a
 * per-version drawer that colours faces by the sign of a volume. The GrDraw methods paint lines
 * straight into the active render and do not add entities. Triangulation and PrepareOrgData wrap
 * data preparation between OpenErrorDatei and CloseErrorDatei.
 */
using aldenor.DGM;
using aldenor.DGM_VD.Properties;
using aldenor.GEO;
using aldenor.VDRAW;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

namespace aldenor.DGM_VD
{
    public partial class CL_melbeVik_VDRAW : CL_melbeVik
    {
        /// <summary>
        /// Adds one vd3DFace per usable triangle on LayerDgm. The face's fourth corner repeats the
        /// third, so each quad face shows as a triangle.
        /// </summary>
        public void DrawAs3DFlaeche()
        {
            // The palette colour at m_nDgmColorIndex is used for every face unless m_bShowMitFarbe
            // replaces it per face.
            int nColorIndex = Application.m_nDgmColorIndex;
            vdColor selcolor = m_clVdDocument.Palette[nColorIndex];
            int i1, i2, i3;
            double dProgress = 0.0;

            // The layer must exist before Layers.FindName(LayerDgm) runs below. Otherwise each
            // face would get the result of a failed lookup.
            aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(LayerDgm, m_clVdDocument);
            m_csCurrentLayerDGM = LayerDgm;

            m_clVdDocument.MeterProgress.start("Lade DGM ...", 100);
            m_clVdDocument.MeterProgress.SetProgressBarPercent(dProgress);
            // Counts the faces actually added, starting at -1 so that the first face gets 0.
            // Skipped triangles do not advance it.
            int iFaceId = -1;

            for (int i = 0; i < Dreiecke.Count; i++)
            {
                // A first index of -1 marks a triangle that is not drawn.
                if (Dreiecke[i].m_lIndPkt1 == -1) continue;

                i1 = Dreiecke[i].m_lIndPkt1;
                i2 = Dreiecke[i].m_lIndPkt2;
                i3 = Dreiecke[i].m_lIndPkt3;

                // Any vertex index outside Punkte skips the triangle, so KoordWcs and the Punkte
                // lookups below only see valid indices.
                if (i1 < 0 || i1 >= Punkte.Count || i2 < 0 || i2 >= Punkte.Count || i3 < 0 || i3 >= Punkte.Count || i3 < 0) continue;
                
                // The corners come from KoordWcs. DrawBrk, GrDraw_Triang and GrDraw instead use
                // the stored Koordinaten directly.
                aldenor.GEO.Point3D P1 = KoordWcs(i1);
                aldenor.GEO.Point3D P2 = KoordWcs(i2);
                aldenor.GEO.Point3D P3 = KoordWcs(i3);
                gPoint face1 = new gPoint(P1.X, P1.Y, P1.Z);
                gPoint face2 = new gPoint(P2.X, P2.Y, P2.Z);
                gPoint face3 = new gPoint(P3.X, P3.Y, P3.Z);

                if (Application.m_bShowMitFarbe)
                {
                    // The colour comes from the mean height of the three corners. For example,
                    // heights 10, 12 and 14 give 12, which ColorScales.GetColor maps to a colour.
                    double dZ = (P1.Z + P2.Z + P3.Z) / 3.0;
                    selcolor = new vdColor(Application.ColorScales.GetColor(dZ));
                }

                iFaceId++;
                // Passing face3 twice makes the fourth vertex equal to the third.
                vd3DFace curEntity = new vd3DFace(this.m_clVdDocument, face1, face2, face3, face3);
                curEntity.Layer = m_clVdDocument.Layers.FindName(LayerDgm);
                curEntity.PenColor = selcolor;
                // A value of 255 leaves the pen colour as it is. Any other value is written as the
                // alpha and switches the face to alpha transparency.
                if (Application.m_sDgmAlphaBlending != 255)
                {
                    curEntity.PenColor.AlphaBlending = Application.m_sDgmAlphaBlending;
                    curEntity.TransparencyMethod = vdFigure.TransparencyMethodEnum.Alpha;
                }
            
                Add_XData_Standard(curEntity, DGM_XDKZ_3DFLAECHE);
                m_clVdDocument.ActiveLayOut.Entities.AddItem(curEntity);

                // Progress is i*100/Count with i starting at 0, so the last update is below 100.
                // For example, 4 triangles give 0, 25, 50 and 75.
                dProgress = (i*100.0) / Dreiecke.Count;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(dProgress);
            }

            m_clVdDocument.MeterProgress.stop();
        }

        /// <summary>
        /// Draws one polygon of point indices as a single polyline on csLayer. The polyline uses
        /// palette index nFarbe and gets the tag nKennung. For a closed polygon the last stored
        /// index is left out and the close flag draws the final segment. For example, a closed
        /// polygon of 5 indices yields 4 vertices.
        /// </summary>
        public void DrawBrk(CL_melbeVik_POLYGON clBrk, int nKennung, string csLayer, int nFarbe)
        {

            // With fewer than two indices there is no segment, so nothing is added.
            if (clBrk.Count < 2) return;
            int iCounter = (clBrk.Closed) ? clBrk.Count - 1 : clBrk.Count;
            vdPolyline pl = new vdPolyline();
            // The polyline is bound to the document and given its defaults before vertices are
            // appended and properties set.
            pl.SetUnRegisterDocument(this.m_clVdDocument);
            pl.setDocumentDefaults();

            for (int i = 0; i < iCounter; i++)
                pl.AppendVertex(new Vertex(Punkte[clBrk[i]].Koordinaten.X, Punkte[clBrk[i]].Koordinaten.Y,
                    Punkte[clBrk[i]].Koordinaten.Z));

            pl.Layer = m_clVdDocument.Layers.FindName(csLayer);
            pl.PenColor.ColorIndex = (short)nFarbe;
            pl.Flag = (clBrk.Closed) ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;

            Add_XData_Standard(pl, nKennung);
            m_clVdDocument.ActiveLayOut.Entities.AddItem(pl);
        }

        /// <summary>
        /// Draws break-line style polygons. With bDrawBruchkanten true, every polygon except the
        /// IANSCHNITTSRAND ones is drawn. With false, every polygon except the BRUCHKANTE ones is
        /// drawn. Polygons of any other type are drawn in both modes, using the inner-border
        /// settings.
        /// </summary>
        public void DrawBruchkanten(bool bDrawBruchkanten)
        {
            // With no polygons the method returns before any layer is created or progress is
            // started.
            if (Bruchkanten == null || Bruchkanten.Count < 1) return;

            int iFarbe;
            int i, iBrkKennung;
            double dProgress = 0.0;
            string csLayer;

            // Both target layers are created up front, because either may be needed depending on
            // each polygon's type.
            aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(LayerBrk, m_clVdDocument);
            aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(LayerRnd, m_clVdDocument);

            m_clVdDocument.MeterProgress.start(melbeVikVdRes.IDS_DGM_32330, 100);
            m_clVdDocument.MeterProgress.SetProgressBarPercent(dProgress);

            for (i = 0; i < Bruchkanten.Count; i++)
            {
                // Polygons with zero or one index are skipped. DrawBrk would reject them too.
                if (Bruchkanten[i].Count <= 1) continue;

                if (Bruchkanten[i].PolyType == E_melbeVik_Poly.BRUCHKANTE && !bDrawBruchkanten ||
                        Bruchkanten[i].PolyType == E_melbeVik_Poly.IANSCHNITTSRAND && bDrawBruchkanten)
                    continue;

                // BRUCHKANTE polygons get palette index 2, the DGM_XDKZ_BRK tag and LayerBrk.
                // Everything else gets index 3, DGM_XDKZ_IRND and LayerRnd.
                if (Bruchkanten[i].PolyType == E_melbeVik_Poly.BRUCHKANTE)
                {
                    iFarbe = 2;
                    iBrkKennung = DGM_XDKZ_BRK;
                    csLayer = LayerBrk;
                    // Records the layer that was actually used for break lines.
                    CurrentLayerBrk = csLayer;
                }
                else
                {
                    iFarbe = 3;
                    iBrkKennung = DGM_XDKZ_IRND;
                    csLayer = LayerRnd;
                    CurrentLayerRnd = csLayer;
                }
                DrawBrk(Bruchkanten[i], iBrkKennung, csLayer, iFarbe);

                // Same progress formula as for faces. For example, 10 polygons report 0, 10, … 90.
                dProgress = (i * 100.0) / Bruchkanten.Count;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(dProgress);
            }

            m_clVdDocument.MeterProgress.stop();

        }

        /// <summary>
        /// Draws the outer border Rand with palette index 0 and the DGM_XDKZ_RND tag. It then calls
        /// DrawBruchkanten(false) so that the non-break-line polygons are drawn as well.
        /// </summary>
        public void DrawRandkanten()
        {
            aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(LayerRnd, m_clVdDocument);

            // A border with fewer than two indices is not drawn. The other polygons are still
            // drawn by the next call.
            if (Rand != null && Rand.Count > 1) DrawBrk(Rand, DGM_XDKZ_RND, LayerRnd, 00);
            DrawBruchkanten(false);
            CurrentLayerRnd = LayerRnd;
        }

        /// <summary>
        /// Inserts the point symbol block at each point that is flagged for use, on LayerPkt. The
        /// block is scaled by m_dPktMasstab and tagged with the point number.
        /// </summary>
        public void DrawPunkte()
        {
            string csLayer = LayerPkt;
            string csBlockPath = Application.m_csPktSymbol;
            CurrentLayerPkt = csLayer;

            // Block in Zeichnung vorhanden ?
            if (!aldenor.VDRAW.CL_aldenorVDRAW.BlockExist(csBlockPath, m_clVdDocument))
            {
                // Block mit absolutem Pfad existiert nicht, ins DGM-ENV-Verzeichnis ausweichen !
                if (!File.Exists(csBlockPath))
                {
                    // Reached only when the block is neither in the drawing nor a file at the
                    // given path. CheckFilePunktsymbol then either supplies another path in
                    // csBlockPath or ends the method without drawing points.
                    if (!CheckFilePunktsymbol(Application, Application.m_csPktSymbol, out csBlockPath)) return;
                }
            }

            int i;
            double dProgress = 0.0;
            
            m_clVdDocument.MeterProgress.start(melbeVikVdRes.IDS_DGM_32330, 100);
            m_clVdDocument.MeterProgress.SetProgressBarPercent(dProgress);

            // Iterates over CountPoints, not Punkte.Count, and indexes Punkte with it.
            for (i = 0; i < CountPoints; i++)
            {
                // Points whose Beruecksichtigen flag is false are not drawn.
                if (!Punkte[i].Beruecksichtigen) continue;
                aldenor.VDRAW.CL_aldenorVDRAW.BlockInsert(m_clVdDocument, csBlockPath, 
                    Punkte[i].Koordinaten, Application.m_dPktMasstab, 0.0, csLayer, DGM_XDKZ_PUNKT,
                    m_csApplicationName, BaseName, Punkte[i].PunktNr);

                // Progress uses the same formula as the other loops, so it stays below 100.
                dProgress = (i * 100.0) / CountPoints;
                m_clVdDocument.MeterProgress.SetProgressBarPercent(dProgress);
            }

            m_clVdDocument.MeterProgress.stop();

        }

        /// <summary>
        /// Draws what the Application flags request, in this order: net, break lines, borders,
        /// points. It then redraws the document so the new entities appear.
        /// </summary>
        public void Draw()
        {
            if (Application.m_bShowNetz)
            {
                // A polyface net is drawn only when requested and when CountPoints is below 32767.
                // Otherwise the net falls back to separate 3D faces.
                if (Application.m_bShowAsPolyFace && CountPoints < 32767)
                    DrawAsPNetz();
                else
                    DrawAs3DFlaeche();
            }
            if (Application.m_bShowMitBrk) DrawBruchkanten(true);
            if (Application.m_bShowMitRnd) DrawRandkanten();
            if (Application.m_bShowMitPunkten) DrawPunkte();

            m_clVdDocument.Redraw(true);           
        }

        #region Eigenschaften von .DG3-Dateien

        /// <summary>
        /// Reads DG3 version 3 or 4 data from clReader, which must be positioned just after the
        /// header. It reads a boolean and a UCS record, then fixed records until the stream ends.
        /// Each record holds three points of three doubles each, followed by a volume double, so 80
        /// bytes in total. Each record with a nonzero volume becomes a face on szLayer. The method
        /// closes the reader itself.
        /// </summary>
        internal void DrawDg3_V3_V4(BinaryReader clReader, string szLayer)
        {
            // The three point objects are reused for every record and overwritten on each pass.
            aldenor.GEO.Point3D[] PktArr = new aldenor.GEO.Point3D[3];
            PktArr[0] = new aldenor.GEO.Point3D();
            PktArr[1] = new aldenor.GEO.Point3D();
            PktArr[2] = new aldenor.GEO.Point3D();

            ImBksTrianguliert = clReader.ReadBoolean();
            UCS.Load(clReader);
            
            aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(szLayer, m_clVdDocument);
            // Clearing the layer first makes a repeated load replace the earlier faces instead of
            // adding to them.
            aldenor.VDRAW.CL_aldenorVDRAW.DeleteAllEntitiesOfLayer(szLayer, m_clVdDocument);

            // A final record shorter than 80 bytes makes ReadDouble throw EndOfStreamException.
            while (clReader.BaseStream.Position < clReader.BaseStream.Length)
            {
                // Punkte des Dreiecks lesen
                for (int j = 0; j < 3; j++)
                {
                    PktArr[j].X = clReader.ReadDouble();
                    PktArr[j].Y = clReader.ReadDouble();
                    PktArr[j].Z = clReader.ReadDouble();
                }

                // Volumen des Dreiecks
                double dVolumen = clReader.ReadDouble();

                // A volume of exactly zero produces no face.
                if (dVolumen == 0) continue;

                gPoint Pkt1 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(PktArr[0]);
                gPoint Pkt2 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(PktArr[1]);
                gPoint Pkt3 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(PktArr[2]);

                // Positive volume gets palette index 2. Negative volume gets index 0.
                int nFillColorIndex = (dVolumen > 0.0) ? 2 : 0;
                vd3DFace curEntity = new vd3DFace(this.m_clVdDocument, Pkt1, Pkt2, Pkt3, Pkt3);
                curEntity.Layer = m_clVdDocument.Layers.FindName(szLayer);
                curEntity.PenColor.ColorIndex = (short)nFillColorIndex;
                if (Application.m_sDgmAlphaBlending != 255)
                {
                    curEntity.PenColor.AlphaBlending = Application.m_sDgmAlphaBlending;
                    curEntity.TransparencyMethod = vdFigure.TransparencyMethodEnum.Alpha;
                }
            
                Add_XData_Standard(curEntity, DGM_XDKZ_MAS_FL);
                m_clVdDocument.ActiveLayOut.Entities.AddItem(curEntity);
            }

            clReader.Close();
        }

        /// <summary>
        /// Draws a difference surface from the loaded triangles. Each face's height is the point's
        /// Attribut minus its WCS z. Its colour is palette index 2 or 0, chosen by the sign of the
        /// volume from DeltaVolumen_DG3. Triangles with zero volume are skipped.
        /// </summary>
        public void DrawDg3_V5(string szLayer)
        {
            int nColorIndex = Application.m_nDgmColorIndex;
            vdColor penColor = m_clVdDocument.Palette[nColorIndex];
            // For example, Z_max 312.4 and Attribute_max 298.7 give a maximum of 312.4. Rounding
            // gives 312, and adding 10 makes dAbstand 322.
            double dAttributMax = Math.Max(Z_max, Attribute_max);
            int nColor = -1;
            double dAbstand = Math.Round(dAttributMax, 0) + 10;
            // dArea, dAtt and dZ are filled by reference in each DeltaVolumen_DG3 call.
            double dArea = 0.0, dVol, dAtt = 0.0, dZ = 0.0;
            int i1, i2, i3;

            aldenor.VDRAW.CL_aldenorVDRAW.AddNewLayer(szLayer, m_clVdDocument);
            aldenor.VDRAW.CL_aldenorVDRAW.DeleteAllEntitiesOfLayer(szLayer, m_clVdDocument);

            for (int i = 0; i < Dreiecke.Count; i++)
            {
                // These are the same skip rules for marked and out-of-range triangles as in
                // DrawAs3DFlaeche.
                if (Dreiecke[i].m_lIndPkt1 == -1) continue;

                i1 = Dreiecke[i].m_lIndPkt1;
                i2 = Dreiecke[i].m_lIndPkt2;
                i3 = Dreiecke[i].m_lIndPkt3;

                if (i1 < 0 || i1 >= Punkte.Count || i2 < 0 || i2 >= Punkte.Count ||
                    i3 < 0 || i3 >= Punkte.Count || i3 < 0) continue;

                dVol = Dreiecke[i].DeltaVolumen_DG3(Punkte, dAbstand, ref dArea, ref dAtt, ref dZ);
                if (dVol == 0.0) continue;

                gPoint Pkt1 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(KoordWcs(i1));
                gPoint Pkt2 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(KoordWcs(i2));
                gPoint Pkt3 = aldenor.VDRAW.CL_aldenorVDRAW.New_gPoint(KoordWcs(i3));
                // The face height becomes the attribute minus the terrain height. For example,
                // Attribut 105.0 and z 102.5 give 2.5.
                Pkt1.z = Punkte[i1].Attribut - Pkt1.z;
                Pkt2.z = Punkte[i2].Attribut - Pkt2.z;
                Pkt3.z = Punkte[i3].Attribut - Pkt3.z;

                if (dVol > 0.0) nColor = 2; else nColor = 0;

                vd3DFace curEntity = new vd3DFace(this.m_clVdDocument, Pkt1, Pkt2, Pkt3, Pkt3);
                curEntity.Layer = m_clVdDocument.Layers.FindName(szLayer);
                curEntity.PenColor.ColorIndex = (short)nColor;
                if (Application.m_sDgmAlphaBlending != 255)
                {
                    curEntity.PenColor.AlphaBlending = Application.m_sDgmAlphaBlending;
                    curEntity.TransparencyMethod = vdFigure.TransparencyMethodEnum.Alpha;
                }
            
                Add_XData_Standard(curEntity, DGM_XDKZ_MAS_FL);
                m_clVdDocument.ActiveLayOut.Entities.AddItem(curEntity);
            }
        }

        /// <summary>
        /// Opens FileName_Dg3, finds the format version and hands the data to the matching drawer.
        /// Versions below 3 draw nothing.
        /// </summary>
        internal void DrawDg3(string szLayer)
        {
            // The FileStream constructor throws if the file cannot be opened.
            FileStream clReadStream = new FileStream(FileName_Dg3, FileMode.Open, FileAccess.Read);
            if (clReadStream == null) return;

            BinaryReader r = new BinaryReader(clReadStream);
            if (r == null) return;

            int nVersion = 0;
            string csVersion = "";

            // The header is either 18 fixed characters that start with 'G', or a length-prefixed
            // string at the start of the file. In the second case the position is reset to 0 and
            // the string is read with ReadString.
            char[] cArr = r.ReadChars(18);
            if (cArr[0] == 'G') csVersion = new string(cArr);  // Bei Versionsnummer in Datei beginnt der String nicht mit '<', daher zum Datei-Anfang zurück 
            else
            {
                r.BaseStream.Position = 0;
                csVersion = r.ReadString();
            }

            // The version is the three characters at offset 11, and they are parsed only when the
            // header contains DgmDGXversion. For example, a header with "005" at offsets 11 to 13
            // yields 5. Characters that are not digits make Int32.Parse throw.
            if (csVersion.Contains(DgmDGXversion)) nVersion = Int32.Parse(csVersion.Substring(11, 3));
            if (nVersion < 3)  // DG3-Version 1 / 2, EOF-String
            {
                r.Close();
            }
            else
            {
                switch (nVersion)
                {
                    case 3:
                    case 4:
                        // The reader continues right after the header, which is where
                        // DrawDg3_V3_V4 expects to start.
                        DrawDg3_V3_V4(r, szLayer);
                        r.Close();
                        break;

                    // Version 5 closes this file and loads the data into a second instance that
                    // shares the same Application and document. It draws from that instance, so
                    // this object's points and triangles stay untouched.
                    case 5:
                        r.Close();
                        CL_melbeVik_VDRAW clDgm = new CL_melbeVik_VDRAW(Application, m_clVdDocument);
        
                        clDgm.FileName_Pkt = FileName_Pkt;
                        clDgm.LoadKomplett_DG3(false);
                        clDgm.DrawDg3_V5(szLayer);

                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets the break-line and border flags from the model's own options, switches points and
        /// height colouring off, and shows the display dialog. Only on OK is the existing model
        /// removed from the drawing with DropDgmInDwg and drawn again.
        /// </summary>
        public void DrawDialog()
        {
            Application.m_bShowMitBrk = MitBruchkanten | MitInnenrand;
            Application.m_bShowMitRnd = MitAussenrand;
            Application.m_bShowMitPunkten = false;
            Application.m_bShowMitFarbe = false;

            Frm_melbeVik_Show clFrm = new Frm_melbeVik_Show(this, false, false);
            if (clFrm.ShowDialog() == DialogResult.OK)
            {
                DropDgmInDwg();
                Draw();
            }
        }

        /// <summary>
        /// Clears the model and loads csFileName. The display dialog opens only if LoadKomplett
        /// reports success.
        /// </summary>
        public void LoadIntoDrawing(string csFileName)
        {
            Clear();
            FileName_Pkt = csFileName;
            if (LoadKomplett(false)) DrawDialog();
        }

        /// <summary>
        /// Paints a temporary line directly into the active render. The line is not added to any
        /// entity collection, so it is not part of the drawing.
        /// </summary>
        internal void GrDraw_Line(aldenor.GEO.Point3D P1, aldenor.GEO.Point3D P2, Color clSysColor)
        {
            vdLine l1 = new vdLine();
            l1.SetUnRegisterDocument(this.m_clVdDocument);
            l1.setDocumentDefaults();
            l1.StartPoint = new gPoint(P1.X, P1.Y, P1.Z);
            l1.EndPoint = new gPoint(P2.X, P2.Y, P2.Z);
            l1.PenColor.SystemColor = clSysColor;
            l1.Draw(this.m_clVdDocument.ActiveActionRender);
        }

        internal void GrDraw_Line(aldenor.GEO.Point3D P1, aldenor.GEO.Point3D P2, int nColorIndex)
        {
            // Converts the palette index to a system colour and delegates to the Color overload.
            Color c = aldenor.VDRAW.CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, nColorIndex);
            GrDraw_Line(P1, P2, c);
        }

        /// <summary>
        /// Paints a triangle's three edges, 1-2, 2-3 and 3-1, as temporary lines from the stored
        /// Koordinaten. Its indices are not range-checked, so it needs a triangle whose three
        /// indices are valid.
        /// </summary>
        internal void GrDraw_Triang(aldenor.DGM.CL_melbeVik_TRIANG clDreieck, Color clSysColor, bool bHighLight)
        {
            int i1 = clDreieck.m_lIndPkt1;
            int i2 = clDreieck.m_lIndPkt2;
            int i3 = clDreieck.m_lIndPkt3;

            aldenor.GEO.Point3D P1 = new aldenor.GEO.Point3D(Punkte[i1].Koordinaten.X,
                Punkte[i1].Koordinaten.Y, Punkte[i1].Koordinaten.Z);
            aldenor.GEO.Point3D P2 = new aldenor.GEO.Point3D(Punkte[i2].Koordinaten.X,
                Punkte[i2].Koordinaten.Y, Punkte[i2].Koordinaten.Z);
            GrDraw_Line(P1, P2, clSysColor);

            P1 = new aldenor.GEO.Point3D(Punkte[i2].Koordinaten.X, Punkte[i2].Koordinaten.Y,
                Punkte[i2].Koordinaten.Z);
            P2 = new aldenor.GEO.Point3D(Punkte[i3].Koordinaten.X, Punkte[i3].Koordinaten.Y,
                Punkte[i3].Koordinaten.Z);
            GrDraw_Line(P1, P2, clSysColor);

            P1 = new aldenor.GEO.Point3D(Punkte[i3].Koordinaten.X, Punkte[i3].Koordinaten.Y,
                Punkte[i3].Koordinaten.Z);
            P2 = new aldenor.GEO.Point3D(Punkte[i1].Koordinaten.X, Punkte[i1].Koordinaten.Y,
                Punkte[i1].Koordinaten.Z);
            GrDraw_Line(P1, P2, clSysColor);
        }

        /// <summary>
        /// Looks up triangle nIndTriang in Dreiecke, which must be a valid index.
        /// </summary>
        internal void GrDraw_Triang(int nIndTriang, Color clSysColor, bool bHighLight)
        {
            GrDraw_Triang(Dreiecke[nIndTriang], clSysColor, bHighLight);
        }

        internal void GrDraw_Triang(int nIndTriang, int nColor, bool bHighLight)
        {
            Color c = aldenor.VDRAW.CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, nColor);
            GrDraw_Triang(Dreiecke[nIndTriang], c, bHighLight);
        }

        /// <summary>
        /// Redraws the document first, then paints a temporary line for every edge stored at each
        /// point, from the point to the point returned by IndexPunkt2(j).
        /// </summary>
        internal void GrDraw(Color clSysColor, bool bHighLight)
        {
            m_clVdDocument.Redraw(true);
            for (int i=0; i<Punkte.Count; i++) 
            {
                // Points with no edges are skipped.
                if (Punkte[i].AnzKanten == 0) continue;
                for (int j=0; j<Punkte[i].AnzKanten; j++) 
                {
                    int n2 = Punkte[i].IndexPunkt2(j);
                    aldenor.GEO.Point3D P1 = new aldenor.GEO.Point3D(Punkte[i].Koordinaten.X, 
                        Punkte[i].Koordinaten.Y, Punkte[i].Koordinaten.Z);
                    aldenor.GEO.Point3D P2 = new aldenor.GEO.Point3D(Punkte[n2].Koordinaten.X, 
                        Punkte[n2].Koordinaten.Y, Punkte[n2].Koordinaten.Z);
                    GrDraw_Line(P1, P2, clSysColor);
                }
            }
        }

        internal void GrDraw(int nColor, bool bHighLight)
        {
            m_clVdDocument.Redraw(true);
            Color c = aldenor.VDRAW.CL_aldenorVDRAW.ColorIndexToSysColor(m_clVdDocument, nColor);
            // The Color overload redraws again before it paints the edges.
            GrDraw(c, bHighLight);
        }

        /// <summary>
        /// When bRegenDGM is true the model is removed and drawn again as entities. When it is
        /// false, only temporary edge lines are painted.
        /// </summary>
        internal void GrDraw(Color clSysColor, bool bHighLight, bool bRegenDGM)
        {
            if (bRegenDGM)
            {
                DropDgmInDwg();
                Draw();
            }
            else GrDraw(clSysColor, bHighLight);
        }

        internal void GrDraw(int nColor, bool bHighLight, bool bRegenDGM)
        {
            if (bRegenDGM)
            {
                DropDgmInDwg();
                Draw();
            }
            else GrDraw(nColor, bHighLight);
        }

        /// <summary>
        /// Zooms to the R/H extent of the model plus a 10 % margin on each side. For example, R
        /// from 1000 to 1200 gives a 20 margin and a window from 980 to 1220.
        /// </summary>
        public void Zoom()
        {
            double dBorder_x = (Math.Abs(R_max - R_min)) * 0.1;
            double dBorder_y = (Math.Abs(H_max - H_min)) * 0.1;

            aldenor.GEO.Point3D P1 = new aldenor.GEO.Point3D(R_min - dBorder_x, H_min - dBorder_y, 0.0);
            aldenor.GEO.Point3D P2 = new aldenor.GEO.Point3D(R_max + dBorder_x, H_max + dBorder_y, 0.0);

            aldenor.VDRAW.CL_aldenorVDRAW.ZoomWindow(m_clVdDocument, P1, P2);
        }

        /// <summary>
        /// Prints the active options to the error file and runs LoadAndPrepareData. It triangulates
        /// only if loading succeeds, and saves the model only if triangulation also succeeds. The
        /// error file is closed on both paths that return normally.
        /// </summary>
        internal bool Triangulation(string csAktCmdName)
        {
            OpenErrorDatei(csAktCmdName);

            PrintMessage(melbeVikVdRes.IDS_DGM_32368, csAktCmdName);
            if (ImBksTrianguliert) PrintMessage(melbeVikVdRes.IDS_DGM_32375, csAktCmdName);
            PrintMessage(MitBruchkanten ? melbeVikVdRes.IDS_DGM_32369 : melbeVikVdRes.IDS_DGM_32370, csAktCmdName);
            PrintMessage(MitAussenrand ? melbeVikVdRes.IDS_DGM_32371 : melbeVikVdRes.IDS_DGM_32372, csAktCmdName);
            PrintMessage(MitDatencheck ? melbeVikVdRes.IDS_DGM_32373 : melbeVikVdRes.IDS_DGM_32374, csAktCmdName);
            PrintMessage(string.Format(melbeVikVdRes.IDS_DGM_32367, csAktCmdName, Application.m_dPktFangRadius));
            bool bResult = LoadAndPrepareData();
            if (bResult)
            {
                // Reports the number of points after preparation, which may differ from the number
                // read from the source.
                m_clVdDocument.Prompt("\r\n" + string.Format(melbeVikVdRes.IDS_DGM_32366, csAktCmdName, Punkte.Count));
                m_clVdDocument.Prompt(null); ;
                bResult = DoTriangulation(true);
                if (bResult) SaveDgmToFile();
            }

            CloseErrorDatei(csAktCmdName);
            return bResult;
        }

        /// <summary>
        /// Runs the same option messages and data preparation as Triangulation, but does not
        /// triangulate or save.
        /// </summary>
        internal bool PrepareOrgData(string csAktCmdName)
        {
            OpenErrorDatei(csAktCmdName);

            PrintMessage(melbeVikVdRes.IDS_DGM_32384, csAktCmdName);
            if (ImBksTrianguliert) PrintMessage(melbeVikVdRes.IDS_DGM_32375, csAktCmdName);
            PrintMessage(MitBruchkanten ? melbeVikVdRes.IDS_DGM_32369 : melbeVikVdRes.IDS_DGM_32370, csAktCmdName);
            PrintMessage(MitAussenrand ? melbeVikVdRes.IDS_DGM_32371 : melbeVikVdRes.IDS_DGM_32372, csAktCmdName);
            PrintMessage(MitDatencheck ? melbeVikVdRes.IDS_DGM_32373 : melbeVikVdRes.IDS_DGM_32374, csAktCmdName);
            PrintMessage(string.Format(melbeVikVdRes.IDS_DGM_32367, csAktCmdName, Application.m_dPktFangRadius));
            bool bResult = LoadAndPrepareData();

            CloseErrorDatei(csAktCmdName);
            return bResult;
        }

        #region Load 3DFaces

        /// <summary>
        /// Rebuilds the model from vd3DFace entities in the drawing. When the faces lie on several
        /// layers, a dialog picks one layer. Corners that match an existing point are merged into
        /// it, and each face adds one triangle. Unlike Load_3DFaces, this method does not save the
        /// result.
        /// </summary>
        public bool Load_3DFacesEX(string csAktEnvPath)
        {
            // The named selection is removed again in the finally block, including on the early
            // false returns.
            vdSelection sel = m_clVdDocument.Selections.Add("3D_Faces");

            vdFilterObject FilterObj = new vdFilterObject();
            FilterObj.Types.AddItem("vd3DFace");
            sel.FilterSelect(FilterObj);
            
            try
            {
                // The model is cleared before the layer check, so a false return still leaves it
                // empty.
                Clear();

                List<string> names = new List<string>();
                for (int i = 0; i < sel.Count; i++)
                {
                    vd3DFace vdFace = (vd3DFace)sel[i];
                    if (!names.Contains(vdFace.Layer.Name)) names.Add(vdFace.Layer.Name);
                }
                // Returns false when the drawing contains no 3D faces.
                if (names.Count == 0) return false;

                string csLayer = string.Empty;
                if (names.Count > 1)
                {
                    FRM_melbeVik_Import_3DFaces clFrmLayer = new FRM_melbeVik_Import_3DFaces(this, csAktEnvPath, names);
                    if (clFrmLayer.ShowDialog() != DialogResult.OK) return false;
                    csLayer = clFrmLayer.SelectedLayer;
                }
                else csLayer = names[0];

                aldenor.GEO.Point3D clPoint = null;
                int nIndexPunkt = -1;
                // Holds the point indices of the current face. Only the first three entries are
                // filled, because the fourth face vertex is not read.
                int[] iVertexPunkt = new int[4];

                for (int i = 0; i < sel.Count; i++)
                {
                    vd3DFace vdFace = (vd3DFace)sel[i];

                    if (vdFace.Layer.Name != csLayer) continue;

                    for (int j = 0; j < 3; j++) // Jedes Vertex einzeln betrachten
                    {
                        clPoint = new aldenor.GEO.Point3D(vdFace.VertexList[j].x, vdFace.VertexList[j].y, vdFace.VertexList[j].z);

                        // A corner within tolerance 0.01 of an existing point reuses that point's
                        // index. This way adjacent faces share points instead of duplicating them.
                        if (Punkte.PunktExistiert(clPoint, 0.01, ref nIndexPunkt))
                        {
                            iVertexPunkt[j] = nIndexPunkt;
                        }
                        else
                        {
                            // Otherwise a new point is added and its index is returned through
                            // nIndexPunkt.
                            Punkte.AddNewPunkt(clPoint, null, out nIndexPunkt);
                            iVertexPunkt[j] = nIndexPunkt;
                        }
                    }
                    AddDreieck(iVertexPunkt[0], iVertexPunkt[1], iVertexPunkt[2]);
                }
            }

            finally { m_clVdDocument.Selections.RemoveItem(sel); }
            return true;
        }

        /// <summary>
        /// Works like Load_3DFacesEX, except that the layer dialog is always shown, even for a
        /// single layer, and the model is saved afterwards.
        /// </summary>
        public bool Load_3DFaces(string csAktEnvPath)
        {
            vdSelection sel = m_clVdDocument.Selections.Add("3D_Faces");

            vdFilterObject FilterObj = new vdFilterObject();
            FilterObj.Types.AddItem("vd3DFace");
            sel.FilterSelect(FilterObj);

            try
            {
                Clear();

                List<string> names = new List<string>();
                for (int i = 0; i < sel.Count; i++)
                {
                    vd3DFace it = (vd3DFace)sel[i];
                    if (!names.Contains(it.Layer.Name)) names.Add(it.Layer.Name);
                }

                FRM_melbeVik_Import_3DFaces clFrmLayer = new FRM_melbeVik_Import_3DFaces(this, csAktEnvPath, names);
                if (clFrmLayer.ShowDialog() != DialogResult.OK) return false;

                aldenor.GEO.Point3D clPoint = null;
                int nIndexPunkt = -1;
                int[] iVertexPunkt = new int[4];
                string csLayer = clFrmLayer.SelectedLayer;

                for (int i = 0; i < sel.Count; i++)
                {
                    vd3DFace it = (vd3DFace)sel[i];

                    if (!it.Layer.Name.Equals(csLayer)) continue;

                    for (int j = 0; j < 3; j++) // Jedes Vertex einzeln betrachten
                    {
                        clPoint = new aldenor.GEO.Point3D(it.VertexList[j].x, it.VertexList[j].y, it.VertexList[j].z);

                        if (Punkte.PunktExistiert(clPoint, 0.01, ref nIndexPunkt))
                        {
                            iVertexPunkt[j] = nIndexPunkt;
                        }
                        else
                        {
                            Punkte.AddNewPunkt(clPoint, null, out nIndexPunkt);
                            iVertexPunkt[j] = nIndexPunkt;
                        }
                    }
                    AddDreieck(iVertexPunkt[0], iVertexPunkt[1], iVertexPunkt[2]);
                }
            }

            finally { m_clVdDocument.Selections.RemoveItem(sel); }
            // Saving happens only when the loop completes. A cancelled dialog returns false before
            // this point.
            SaveDgmToFile();

            return true;
        }


    #endregion
    }
}
