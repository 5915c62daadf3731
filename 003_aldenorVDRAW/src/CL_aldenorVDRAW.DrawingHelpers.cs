/*
 * Static helpers of the partial class that create, find and remove figures in the active layout of
 * a VectorDraw vdDocument. Creation runs through a few shared paths: the CreatePolyline3D
 * overloads end in AddPolyline, the block inserts go through InsertBlock, which loads missing
 * blocks with GetOrLoadBlock, and every new figure ends in AddFigure. AddFigure resolves the layer
 * with GetOrCreateLayer, attaches XData and appends the figure to the active layout's entity list,
 * returning its handle. Deletion, highlighting, ordering and selection work on that same list,
 * with handles resolved through FindFromHandle. The remaining helpers convert between Point3D and
 * gPoint, map palette colours, extract vertices from line figures, interpolate heights, and offset
 * 3D polylines via Poly3D_Versetzen and LinksNormale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using aldenor.GEO;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace aldenor.VDRAW
{
    /// <summary>
    /// Zeichnungs-Hilfsfunktionen auf einem vdDocument: Layer, Blöcke, Polylinien, Linien, Kugeln,
    /// Löschen/Hervorheben, Farben, Punkte, Auswahl und Versatz von 3D-Polylinien.
    /// </summary>
    public partial class CL_aldenorVDRAW
    {
        #region Layer

        /// <summary>Legt den Layer an, falls er noch nicht existiert.</summary>
        public static void AddNewLayer(string csLayer, vdDocument clVdDocument)
        {
            // The returned layer is discarded; only the side effect of creating it matters here.
            GetOrCreateLayer(clVdDocument, csLayer);
        }

        /// <summary>Sucht den Layer, legt ihn sonst an. Ohne Namen gilt der aktive Layer.</summary>
        public static vdLayer GetOrCreateLayer(vdDocument clVdDocument, string csLayer)
        {
            // A null or empty name yields the active layer, so figures added without a layer name
            // go to the active layer and no layer with an empty name is created.
            if (string.IsNullOrEmpty(csLayer)) return clVdDocument.ActiveLayer;
            vdLayer clLayer = clVdDocument.Layers.FindName(csLayer);
            if (clLayer == null) clLayer = clVdDocument.Layers.Add(csLayer);
            return clLayer;
        }

        /// <summary>Friert einen vorhandenen Layer ein oder taut ihn auf.</summary>
        public static void LayerFreeze(string csLayer, bool bFreeze, vdDocument clVdDocument)
        {
            // A missing layer is silently ignored here, whereas SetActiveLayer creates it.
            vdLayer clLayer = clVdDocument.Layers.FindName(csLayer);
            if (clLayer != null) clLayer.Frozen = bFreeze;
        }

        /// <summary>Macht den Layer (ggf. neu angelegt) zum aktiven Layer.</summary>
        public static void SetActiveLayer(vdDocument clVdDocument, string csLayer)
        {
            // Creates the layer first if it does not exist yet.
            clVdDocument.ActiveLayer = GetOrCreateLayer(clVdDocument, csLayer);
        }

        /// <summary>Löscht alle Figuren des Layers aus dem aktiven Layout.</summary>
        public static void DeleteAllEntitiesOfLayer(string csLayer, vdDocument clVdDocument)
        {
            // Only the active layout is searched; block definitions and other layouts are left
            // alone.
            vdEntities clEntities = clVdDocument.ActiveLayOut.Entities;
            // Iterates backwards because DeleteFigure removes items from this collection; going
            // forwards would skip the element that follows each removed one.
            for (int i = clEntities.Count - 1; i >= 0; i--)
            {
                vdFigure clFig = clEntities[i];
                // Layer names are compared ordinally and ignoring case; figures without a layer
                // are skipped.
                if (clFig.Layer != null && string.Equals(clFig.Layer.Name, csLayer, StringComparison.OrdinalIgnoreCase))
                    DeleteFigure(clVdDocument, clFig);
            }
        }

        #endregion

        #region Blöcke

        /// <summary>Ist ein Block mit dem Namen (bzw. dem Dateinamen ohne Endung) in der Zeichnung definiert?</summary>
        public static bool BlockExist(string csBlock, vdDocument clVdDocument)
        {
            // The name is reduced to the file name without directory or extension, so
            // "sym/Baum.dxf" and "Baum" refer to the same block; a block marked Deleted counts as
            // absent.
            vdBlock clBlock = clVdDocument.Blocks.FindName(BlockName(csBlock));
            return clBlock != null && !clBlock.Deleted;
        }

        /// <summary>Fügt ein DGM-Punktsymbol ein, mit XData (Appname, DGM-Name, Kennung) und Punktnummer.</summary>
        public static vdHandle BlockInsert(vdDocument clVdDocument, string csBlock, Point3D clPoint, double dScale, double dRotation, string csLayer, int nKennung, string csApplicationName, string csDgmName, string csPunktNr)
        {
            // Applies dScale uniformly to all three axes and builds the XData from the application
            // name, the DGM name and nKennung.
            return InsertBlock(clVdDocument, csBlock, clPoint, dScale, dScale, dScale, dRotation, csLayer, csPunktNr, new CL_aldenorXData(csApplicationName, csDgmName, nKennung));
        }

        /// <summary>Fügt einen Block mit eigenem Maßstab je Achse ein (Drehung im Bogenmaß).</summary>
        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlock, Point3D clPoint, double dScaleX, double dScaleY, double dScaleZ, double dRotation, string csLayer, CL_aldenorXData clXData)
        {
            // No point number is stored for this overload.
            return InsertBlock(clVdDocument, csBlock, clPoint, dScaleX, dScaleY, dScaleZ, dRotation, csLayer, null, clXData);
        }

        /// <summary>
        /// Uniform scale on all three axes, with no point number stored.
        /// </summary>
        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlock, Point3D clPoint, double dScale, double dRotation, string csLayer, CL_aldenorXData clXData)
        {
            return InsertBlock(clVdDocument, csBlock, clPoint, dScale, dScale, dScale, dRotation, csLayer, null, clXData);
        }

        /// <summary>Wie oben, die Punktnummer wird zusätzlich in den XData abgelegt.</summary>
        public static vdHandle BlockInsert_HDL(vdDocument clVdDocument, string csBlock, Point3D clPoint, double dScale, double dRotation, string csLayer, string csPunktNr, CL_aldenorXData clXData)
        {
            // The point number is stored as the XProperty "PunktNr", and only when it is
            // non-empty.
            return InsertBlock(clVdDocument, csBlock, clPoint, dScale, dScale, dScale, dRotation, csLayer, csPunktNr, clXData);
        }

        public static Point3D BlockInsertionPoint(vdInsert clInsert)
        {
            // Converts the insertion point into a new Point3D.
            return New_Point3D(clInsert.InsertionPoint);
        }

        /// <summary>true, wenn die Figur eine Blockreferenz ist; clPoint erhält dann den Einfügepunkt.</summary>
        public static bool GetBlockRefInsertPosition(vdFigure clVdFigure, ref Point3D clPoint)
        {
            // For any figure other than a block reference, the method returns false and leaves
            // clPoint unchanged.
            vdInsert clInsert = clVdFigure as vdInsert;
            if (clInsert == null) return false;
            clPoint = BlockInsertionPoint(clInsert);
            return true;
        }

        private static string BlockName(string csBlock)
        {
            // Strips directory and extension so that a file path can be used as the block name.
            return Path.GetFileNameWithoutExtension(csBlock);
        }

        /// <summary>Block aus der Zeichnung, sonst aus der Datei (dxf, vdml, vdcl) geladen; null, wenn beides fehlt.</summary>
        private static vdBlock GetOrLoadBlock(vdDocument clVdDocument, string csBlock)
        {
            // If the block is not in the drawing, csBlock is treated as a file path; when that
            // file does not exist, null is returned and no insertion happens.
            string csName = BlockName(csBlock);
            vdBlock clBlock = clVdDocument.Blocks.FindName(csName);
            if (clBlock != null && !clBlock.Deleted) return clBlock;
            if (!File.Exists(csBlock)) return null;

            // The file is opened into a separate temporary document, and only its non-deleted
            // model-space figures are cloned into the new block of the target document.
            vdDocument clBlockDoc = new vdDocument();
            clBlockDoc.Open(csBlock);
            clBlock = clVdDocument.Blocks.Add(csName);
            foreach (vdFigure clFig in clBlockDoc.Model.Entities)
            {
                if (clFig.Deleted) continue;
                clBlock.Entities.AddItem(clFig.Clone(clVdDocument));
            }
            return clBlock;
        }

        private static vdHandle InsertBlock(vdDocument clVdDocument, string csBlock, Point3D clPoint, double dScaleX, double dScaleY, double dScaleZ, double dRotation, string csLayer, string csPunktNr, CL_aldenorXData clXData)
        {
            // Returns null without adding anything when the block can neither be found nor loaded.
            vdBlock clBlock = GetOrLoadBlock(clVdDocument, csBlock);
            if (clBlock == null) return null;

            vdInsert clInsert = new vdInsert();
            // The document is attached and its defaults applied before the properties are set, so
            // the defaults cannot overwrite the values given below.
            clInsert.SetUnRegisterDocument(clVdDocument);
            clInsert.setDocumentDefaults();
            clInsert.Block = clBlock;
            clInsert.InsertionPoint = New_gPoint(clPoint);
            clInsert.Xscale = dScaleX;
            clInsert.Yscale = dScaleY;
            clInsert.Zscale = dScaleZ;
            // The rotation is passed through unchanged.
            clInsert.Rotation = dRotation;
            // The XData are added here, so AddFigure below receives null and does not add them a
            // second time.
            if (clXData != null) clXData.Add_Standard(clInsert);
            if (!string.IsNullOrEmpty(csPunktNr)) clInsert.XProperties.Add("PunktNr").PropValue = csPunktNr;
            return AddFigure(clVdDocument, clInsert, csLayer, null);
        }

        #endregion

        #region Polylinien, Linien, Kreise, Kugeln

        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, Point3D clPoint1, Point3D clPoint2, string csLayer, int nColorIndex, CL_aldenorXData clXData)
        {
            // Always an open polyline with exactly two points.
            List<Point3D> clPoints = new List<Point3D> { clPoint1, clPoint2 };
            return AddPolyline(clVdDocument, clPoints, false, null, 0.0, csLayer, IndexColor(clVdDocument, nColorIndex), null, 1.0, clXData);
        }

        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLineAttr clPoly, string csLayer, int nColorIndex, CL_aldenorXData clXData)
        {
            // Copies only the m_clPoint of each attributed vertex and keeps the closed flag of the
            // source.
            List<Point3D> clPoints = new List<Point3D>();
            for (int i = 0; i < clPoly.Count; i++) clPoints.Add(clPoly[i].m_clPoint);
            return AddPolyline(clVdDocument, clPoints, clPoly.Closed, null, 0.0, csLayer, IndexColor(clVdDocument, nColorIndex), null, 1.0, clXData);
        }

        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPoly, string csLayer, int nColorIndex, CL_aldenorXData clXData)
        {
            // PolyLine3D is passed where AddPolyline expects a List<Point3D>; its Closed flag
            // decides whether the figure is closed.
            return AddPolyline(clVdDocument, clPoly, clPoly.Closed, null, 0.0, csLayer, IndexColor(clVdDocument, nColorIndex), null, 1.0, clXData);
        }

        /// <summary>
        /// Zeichnet ein Profil mit den interpolierten Höhen. Punkte mit der Höhe dHeightUnknown werden
        /// übersprungen; mit bNurOrgPunkte nur die Originalpunkte.
        /// </summary>
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, CL_aldenorProfilePoly clProfile, bool bNurOrgPunkte, double dHeightUnknown, double dPenWidth, string csLayer, Color clColor, CL_aldenorXData clXData)
        {
            List<Point3D> clPoints = new List<Point3D>();
            for (int i = 0; i < clProfile.Count; i++)
            {
                // The sentinel is compared for exact equality, so only heights set to exactly
                // dHeightUnknown are skipped.
                if (clProfile[i].m_dZinterpoliert == dHeightUnknown) continue;
                if (bNurOrgPunkte && !clProfile[i].m_bOrgPkt) continue;
                // Keeps the plan position of the profile point and takes the interpolated height
                // as Z.
                clPoints.Add(new Point3D(clProfile[i].m_clPunkt.X, clProfile[i].m_clPunkt.Y, clProfile[i].m_dZinterpoliert));
            }
            // If fewer than two points remain after the filtering, AddPolyline returns null and
            // nothing is drawn.
            return AddPolyline(clVdDocument, clPoints, false, null, dPenWidth, csLayer, new vdColor(clColor), null, 1.0, clXData);
        }

        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPoly, double dPenWidth, string csLayer, Color clColor, CL_aldenorXData clXData)
        {
            // The colour is given as an RGB value instead of a palette index.
            return AddPolyline(clVdDocument, clPoly, clPoly.Closed, null, dPenWidth, csLayer, new vdColor(clColor), null, 1.0, clXData);
        }

        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPoly, double dPenWidth, string csLayer, int nColorIndex, CL_aldenorXData clXData)
        {
            // The colour is given as a palette index, resolved with IndexColor.
            return AddPolyline(clVdDocument, clPoly, clPoly.Closed, null, dPenWidth, csLayer, IndexColor(clVdDocument, nColorIndex), null, 1.0, clXData);
        }

        /// <summary>Gefüllte (geschlossene) Polylinie.</summary>
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPoly, VdConstFill eFill, double dPenWidth, string csLayer, int nColorIndex, CL_aldenorXData clXData)
        {
            // Passes true for closed whatever clPoly.Closed says; the fill mode and colour are set
            // in AddPolyline.
            return AddPolyline(clVdDocument, clPoly, true, eFill, dPenWidth, csLayer, IndexColor(clVdDocument, nColorIndex), null, 1.0, clXData);
        }

        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPoly, VdConstFill eFill, double dPenWidth, string csLayer, Color clColor, CL_aldenorXData clXData)
        {
            // Same as the filled overload above, but with an RGB colour.
            return AddPolyline(clVdDocument, clPoly, true, eFill, dPenWidth, csLayer, new vdColor(clColor), null, 1.0, clXData);
        }

        /// <summary>Polylinie mit Linientyp und Linientyp-Maßstab.</summary>
        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPoly, double dPenWidth, string csLayer, Color clColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData)
        {
            // The line type is applied only if csLineType is non-empty.
            return AddPolyline(clVdDocument, clPoly, clPoly.Closed, null, dPenWidth, csLayer, new vdColor(clColor), csLineType, dLineTypeScale, clXData);
        }

        public static vdHandle CreatePolyline3D(vdDocument clVdDocument, PolyLine3D clPoly, VdConstFill eFill, double dPenWidth, string csLayer, Color clColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData)
        {
            // Filled and forced closed, with line type and line type scale.
            return AddPolyline(clVdDocument, clPoly, true, eFill, dPenWidth, csLayer, new vdColor(clColor), csLineType, dLineTypeScale, clXData);
        }

        public static vdHandle CreateLine(vdDocument clVdDocument, Point3D clPoint1, Point3D clPoint2, string csLayer, Color clColor)
        {
            // Same line, without XData.
            return CreateLine(clVdDocument, clPoint1, clPoint2, csLayer, clColor, null);
        }

        public static vdHandle CreateLine(vdDocument clVdDocument, Point3D clPoint1, Point3D clPoint2, string csLayer, Color clColor, CL_aldenorXData clXData)
        {
            // The document is passed to the constructor, and the defaults are applied before
            // PenColor so that they do not replace the given colour.
            vdLine clLine = new vdLine(clVdDocument, New_gPoint(clPoint1), New_gPoint(clPoint2));
            clLine.setDocumentDefaults();
            clLine.PenColor = new vdColor(clColor);
            return AddFigure(clVdDocument, clLine, csLayer, clXData);
        }

        public static vdHandle CreateCircle(vdDocument clVdDocument, Point3D clCenter, double dRadius, string csLayer, short nColorIndex, CL_aldenorXData clXData)
        {
            // Attached to the document, with defaults applied before centre, radius and colour are
            // set.
            vdCircle clCircle = new vdCircle();
            clCircle.SetUnRegisterDocument(clVdDocument);
            clCircle.setDocumentDefaults();
            clCircle.Center = New_gPoint(clCenter);
            clCircle.Radius = dRadius;
            clCircle.PenColor = IndexColor(clVdDocument, nColorIndex);
            return AddFigure(clVdDocument, clCircle, csLayer, clXData);
        }

        public static vdHandle CreateSphere(vdDocument clVdDocument, Point3D clCenter, double dRadius, string csLayer, Color clColor)
        {
            // Same sphere, without XData.
            return CreateSphere(clVdDocument, clCenter, dRadius, csLayer, clColor, null);
        }

        public static vdHandle CreateSphere(vdDocument clVdDocument, Point3D clCenter, double dRadius, string csLayer, int nColorIndex)
        {
            // The palette index is resolved to its system colour first, and then the colour
            // overload is used.
            return CreateSphere(clVdDocument, clCenter, dRadius, csLayer, ColorIndexToSysColor(clVdDocument, nColorIndex), null);
        }

        /// <summary>Kugel als Polyface-Netz (12 Meridiane, 6 Zonen) um den Mittelpunkt.</summary>
        public static vdHandle CreateSphere(vdDocument clVdDocument, Point3D clCenter, double dRadius, string csLayer, Color clColor, CL_aldenorXData clXData)
        {
            // Twelve meridians by six zones gives 2 + 5 × 12 = 62 vertices and 12 × 6 = 72 faces.
            const int nMeridiane = 12, nZonen = 6;
            vdPolyface clFace = new vdPolyface();
            clFace.SetUnRegisterDocument(clVdDocument);
            clFace.setDocumentDefaults();
            // Vertex 1 = Südpol, dann die Breitenkreise, zuletzt der Nordpol (Indizes 1-basiert, 0 = Dreieck)
            clFace.VertexList.Add(new gPoint(clCenter.X, clCenter.Y, clCenter.Z - dRadius));
            for (int z = 1; z < nZonen; z++)
            {
                // The latitude runs from -90° to +90° in steps of 30°, so z = 1 to 5 give the
                // rings at -60°, -30°, 0°, 30° and 60°; the poles are added separately.
                double dBreite = Math.PI * z / nZonen - Math.PI / 2.0;
                for (int m = 0; m < nMeridiane; m++)
                {
                    double dLaenge = 2.0 * Math.PI * m / nMeridiane;
                    clFace.VertexList.Add(new gPoint(clCenter.X + dRadius * Math.Cos(dBreite) * Math.Cos(dLaenge),
                        clCenter.Y + dRadius * Math.Cos(dBreite) * Math.Sin(dLaenge), clCenter.Z + dRadius * Math.Sin(dBreite)));
                }
            }
            // Vertex 1 is the south pole and the rings occupy 2 to 61, so the north pole gets
            // index 2 + 5 × 12 = 62.
            int nNordpol = 2 + (nZonen - 1) * nMeridiane;
            clFace.VertexList.Add(new gPoint(clCenter.X, clCenter.Y, clCenter.Z + dRadius));
            for (int m = 0; m < nMeridiane; m++)
            {
                // The modulo closes each ring; for m = 11, m1 = 0 joins the last meridian to the
                // first.
                int m1 = (m + 1) % nMeridiane;
                // Triangle from the south pole to two neighbouring points of the lowest ring; the
                // trailing 0 marks a three-vertex face.
                clFace.FaceList.AddRange(new int[] { 1, 2 + m1, 2 + m, 0 });
                for (int z = 0; z < nZonen - 2; z++)
                {
                    // Ring z starts at index 2 + z × 12, and b is the ring above it; the four
                    // quads per meridian join rings 0 to 4.
                    int a = 2 + z * nMeridiane;
                    int b = a + nMeridiane;
                    clFace.FaceList.AddRange(new int[] { a + m, a + m1, b + m1, b + m });
                }
                // c = 2 + 4 × 12 = 50 is the first index of the top ring, which closes against the
                // north pole with a triangle.
                int c = 2 + (nZonen - 2) * nMeridiane;
                clFace.FaceList.AddRange(new int[] { c + m, c + m1, nNordpol, 0 });
            }
            clFace.PenColor = new vdColor(clColor);
            return AddFigure(clVdDocument, clFace, csLayer, clXData);
        }

        /// <summary>
        /// Builds a colour bound to the document palette at the given index.
        /// </summary>
        private static vdColor IndexColor(vdDocument clVdDocument, int nColorIndex)
        {
            vdColor clColor = new vdColor();
            clColor.Palette = clVdDocument.Palette;
            clColor.ColorIndex = (short)nColorIndex;
            return clColor;
        }

        /// <summary>Neue 3D-Polylinie (mind. 2 Punkte), bei eFill gefüllt; null bei weniger Punkten.</summary>
        private static vdHandle AddPolyline(vdDocument clVdDocument, List<Point3D> clPoints, bool bClosed, VdConstFill? eFill, double dPenWidth, string csLayer, vdColor clColor, string csLineType, double dLineTypeScale, CL_aldenorXData clXData)
        {
            // Fewer than two points (or null) yields null, and nothing is added to the document.
            if (clPoints == null || clPoints.Count < 2) return null;
            vdPolyline clPoly = new vdPolyline();
            clPoly.SetUnRegisterDocument(clVdDocument);
            clPoly.setDocumentDefaults();
            for (int i = 0; i < clPoints.Count; i++) clPoly.VertexList.Add(New_gPoint(clPoints[i]));
            // Only the open and closed flags are set here.
            clPoly.Flag = bClosed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN;
            clPoly.PenColor = clColor;
            clPoly.PenWidth = dPenWidth;
            // A fill is applied only when eFill has a value; the fill colour is the system colour
            // of the pen.
            if (eFill.HasValue)
            {
                clPoly.HatchProperties = new vdHatchProperties();
                clPoly.HatchProperties.FillMode = eFill.Value;
                clPoly.HatchProperties.FillColor.FromSystemColor(clColor.SystemColor);
            }
            // Without a line type name, dLineTypeScale is ignored.
            if (!string.IsNullOrEmpty(csLineType))
            {
                clPoly.LineType = csLineType;
                clPoly.LineTypeScale = dLineTypeScale;
            }
            return AddFigure(clVdDocument, clPoly, csLayer, clXData);
        }

        /// <summary>Setzt Layer und XData und hängt die Figur an das aktive Layout; gibt ihren Handle zurück.</summary>
        private static vdHandle AddFigure(vdDocument clVdDocument, vdFigure clFig, string csLayer, CL_aldenorXData clXData)
        {
            // An empty layer name places the figure on the active layer (see GetOrCreateLayer).
            clFig.Layer = GetOrCreateLayer(clVdDocument, csLayer);
            if (clXData != null) clXData.Add_Standard(clFig);
            // Every creation helper ends here, so new figures always land in the active layout,
            // whichever layout that is at the time.
            clVdDocument.ActiveLayOut.Entities.AddItem(clFig);
            // The returned handle is what DeleteEntity and HighLightEntity expect later on.
            return clFig.Handle;
        }

        #endregion

        #region Figuren: löschen, hervorheben, Reihenfolge, Auswahl

        public static void DeleteEntity(vdDocument clVdDocument, vdHandle clHandle)
        {
            // A null handle, or one that FindFromHandle cannot resolve, deletes nothing.
            if (clHandle == null) return;
            DeleteFigure(clVdDocument, (vdFigure)clVdDocument.FindFromHandle(clHandle, typeof(vdFigure)));
        }

        /// <summary>Wie DeleteEntity (Schreibweise der Aufrufer).</summary>
        public static void DeleteEntitiy(vdDocument clVdDocument, vdHandle clHandle)
        {
            // Forwards to DeleteEntity.
            DeleteEntity(clVdDocument, clHandle);
        }

        private static void DeleteFigure(vdDocument clVdDocument, vdFigure clFig)
        {
            // The figure is marked Deleted and also removed from the active layout list, so both
            // the iteration-based helpers and the Deleted checks in LastEntity and
            // GetActualSelectionSet stop seeing it.
            if (clFig == null) return;
            clFig.Deleted = true;
            clVdDocument.ActiveLayOut.Entities.RemoveItem(clFig);
        }

        public static void HighLightEntity(vdDocument clVdDocument, vdHandle clHandle, bool bHighLight)
        {
            if (clHandle == null) return;
            // An unknown handle is ignored.
            vdFigure clFig = (vdFigure)clVdDocument.FindFromHandle(clHandle, typeof(vdFigure));
            if (clFig == null) return;
            clFig.HighLight = bHighLight;
            // Invalidate makes the changed highlight state visible on the next redraw.
            clFig.Invalidate();
        }

        /// <summary>Die zuletzt ins aktive Layout eingefügte (nicht gelöschte) Figur oder null.</summary>
        public static vdFigure LastEntity(vdDocument clVdDocument)
        {
            // Scans from the end and skips entries marked Deleted; returns null for an empty
            // layout.
            vdEntities clEntities = clVdDocument.ActiveLayOut.Entities;
            for (int i = clEntities.Count - 1; i >= 0; i--)
            {
                if (!clEntities[i].Deleted) return clEntities[i];
            }
            return null;
        }

        /// <summary>Die letzte Figur bleibt vorne (true) oder kommt an den Anfang, wird also zuerst (unten) gezeichnet (false).</summary>
        public static void ChangeDrawOrderOfLastEntity(vdDocument clVdDocument, bool bNachVorne)
        {
            // With bNachVorne true, nothing changes, because the last figure already sits at the
            // end of the list.
            vdFigure clFig = LastEntity(clVdDocument);
            if (clFig == null || bNachVorne) return;
            vdEntities clEntities = clVdDocument.ActiveLayOut.Entities;
            // Finds the figure, shifts every earlier entry up by one place and puts the figure at
            // index 0; for example, [A, B, C] becomes [C, A, B].
            for (int i = clEntities.Count - 1; i >= 0; i--)
            {
                if (clEntities[i] != clFig) continue;
                for (; i > 0; i--) clEntities[i] = clEntities[i - 1];
                clEntities[0] = clFig;
                break;
            }
        }

        /// <summary>Die aktuelle Auswahl: alle hervorgehobenen Figuren; null, wenn keine.</summary>
        public static vdSelection GetActualSelectionSet(vdDocument clVdDocument)
        {
            // The selection is created only when the first highlighted figure is found, so the
            // method returns null rather than an empty set.
            vdSelection clSelection = null;
            foreach (vdFigure clFig in clVdDocument.ActiveLayOut.Entities)
            {
                if (clFig.Deleted || !clFig.HighLight) continue;
                if (clSelection == null)
                {
                    clSelection = new vdSelection("aldenor_ActualSelection");
                    // Attached to the document without being registered in its selection
                    // collection.
                    clSelection.SetUnRegisterDocument(clVdDocument);
                }
                // No duplicate check is made; each figure is visited only once in this loop.
                clSelection.AddItem(clFig, false, vdSelection.AddItemCheck.Nochecking);
            }
            return clSelection;
        }

        /// <summary>Lässt eine Linie/Polylinie wählen; gibt ihren Handle (und den Pickpunkt) oder null zurück.</summary>
        public static vdHandle GetPolygon(vdDocument clVdDocument, string csPrompt, ref Point3D clPickedPoint)
        {
            // The prompt is shown while the user picks and is cleared afterwards, whatever the
            // result.
            vdFigure clFig;
            gPoint clPoint;
            clVdDocument.Prompt(csPrompt);
            StatusCode eStatus = clVdDocument.ActionUtility.getUserEntity(out clFig, out clPoint);
            clVdDocument.Prompt(null);
            // Returns null if the pick is cancelled, if nothing is hit, or if the figure is not a
            // line or polyline.
            if (eStatus != StatusCode.Success || clFig == null || !Is3DLineObject(clFig)) return null;
            // clPickedPoint is changed only when a pick point was returned.
            if (clPoint != null) clPickedPoint = New_Point3D(clPoint);
            return clFig.Handle;
        }

        #endregion

        #region Farben, Punkte, Zoom

        public static Color ColorIndexToSysColor(vdDocument clVdDocument, int nColorIndex)
        {
            // Looks up the palette entry directly by index.
            return clVdDocument.Palette[nColorIndex].SystemColor;
        }

        /// <summary>Index der Palettenfarbe, die der ARGB-Farbe am nächsten liegt.</summary>
        public static Int32 ColorArgbToIndex(vdDocument clVdDocument, int nArgb)
        {
            // Takes the nearest palette entry by squared RGB distance and ignores alpha; on ties
            // the lowest index wins because the test is strictly less than. An empty palette gives
            // 0.
            Color clColor = Color.FromArgb(nArgb);
            int nBest = 0;
            double dBest = double.MaxValue;
            for (int i = 0; i < clVdDocument.Palette.Count; i++)
            {
                Color c = clVdDocument.Palette[i].SystemColor;
                double dR = c.R - clColor.R, dG = c.G - clColor.G, dB = c.B - clColor.B;
                double d = dR * dR + dG * dG + dB * dB;
                if (d < dBest) { dBest = d; nBest = i; }
            }
            return nBest;
        }

        /// <summary>
        /// Copies the three coordinates into a new gPoint.
        /// </summary>
        public static gPoint New_gPoint(Point3D clPoint)
        {
            return new gPoint(clPoint.X, clPoint.Y, clPoint.Z);
        }

        /// <summary>
        /// Copies the three coordinates into a new Point3D.
        /// </summary>
        public static Point3D New_Point3D(gPoint clPoint)
        {
            return new Point3D(clPoint.x, clPoint.y, clPoint.z);
        }

        public static void ZoomWindow(vdDocument clVdDocument, Point3D clPoint1, Point3D clPoint2)
        {
            // A zoom window defined by two opposite corners.
            clVdDocument.CommandAction.Zoom("W", New_gPoint(clPoint1), New_gPoint(clPoint2));
        }

        #endregion

        #region Linienobjekte und Geometrie

        /// <summary>Ist die Figur eine Linie oder (3D-)Polylinie?</summary>
        public static bool Is3DLineObject(vdFigure clVdFigure)
        {
            // Arcs are not accepted here, although GetPolyVekFromEntity can convert them.
            return clVdFigure is vdPolyline || clVdFigure is vdLine;
        }

        /// <summary>
        /// Die Stützpunkte einer Polylinie, Linie oder eines Bogens (in Schritten von höchstens 5°).
        /// bGeschlossen: eine geschlossene Polylinie ergibt eine als Closed markierte Punktliste.
        /// </summary>
        public static PolyLine3D GetPolyVekFromEntity(vdFigure clVdFigure, bool bGeschlossen)
        {
            // Other figure types give null.
            PolyLine3D clPoly = new PolyLine3D();
            if (clVdFigure is vdPolyline)
            {
                vdPolyline clVdPoly = (vdPolyline)clVdFigure;
                // Copies the vertices of the polyline one by one.
                for (int i = 0; i < clVdPoly.VertexList.Count; i++) clPoly.Add(New_Point3D(clVdPoly.VertexList[i]));
                // The point list is marked Closed only if the caller asks for it and the polyline
                // carries one of the two closed flags.
                clPoly.Closed = bGeschlossen && (clVdPoly.Flag == VdConstPlineFlag.PlFlagCLOSE || clVdPoly.Flag == VdConstPlineFlag.VdPLINE_CLOSED);
            }
            else if (clVdFigure is vdLine)
            {
                // A line yields exactly its two end points.
                clPoly.Add(New_Point3D(((vdLine)clVdFigure).StartPoint));
                clPoly.Add(New_Point3D(((vdLine)clVdFigure).EndPoint));
            }
            else if (clVdFigure is vdArc)
            {
                vdArc clArc = (vdArc)clVdFigure;
                // The sweep is brought into the range (0, 2π], so an arc whose end angle lies
                // below its start angle still runs counterclockwise.
                double dSweep = clArc.EndAngle - clArc.StartAngle;
                while (dSweep <= 0.0) dSweep += 2.0 * Math.PI;
                // Uses ceil(sweep / 5°) segments and at least one; a 90° arc gives 18 segments,
                // i.e. 19 points including both ends.
                int n = Math.Max(1, (int)Math.Ceiling(dSweep / (Math.PI / 36.0)));
                for (int i = 0; i <= n; i++)
                {
                    double dWkl = clArc.StartAngle + dSweep * i / n;
                    // Points are computed in the XY plane at the height of the arc centre.
                    clPoly.Add(new Point3D(clArc.Center.x + clArc.Radius * Math.Cos(dWkl), clArc.Center.y + clArc.Radius * Math.Sin(dWkl), clArc.Center.z));
                }
            }
            else return null;
            return clPoly;
        }

        /// <summary>Höhe von PktKoord aus der Ebene durch drei Punkte; bei (fast) kollinearen Punkten linear auf P1-P2 (Lotfußpunkt).</summary>
        public static void InterpoliereHoehe(Point3D PktKoord, Point3D P1, Point3D P2, Point3D P3)
        {
            // u and v span the triangle from P1, and n = u × v is its normal.
            double ux = P2.X - P1.X, uy = P2.Y - P1.Y, uz = P2.Z - P1.Z;
            double vx = P3.X - P1.X, vy = P3.Y - P1.Y, vz = P3.Z - P1.Z;
            double nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
            // The plane is used only while its normal has a noticeable vertical part relative to
            // the squared plan lengths, i.e. while the triangle is not (nearly) vertical or
            // collinear in plan.
            if (Math.Abs(nz) > 1e-9 * (ux * ux + uy * uy + vx * vx + vy * vy))
            {
                // Solves n · (P − P1) = 0 for Z; for P1(0,0,0), P2(1,0,1), P3(0,1,0), n =
                // (−1,0,1), and the point (0.5,0.5) gets Z = 0.5.
                PktKoord.Z = P1.Z - (nx * (PktKoord.X - P1.X) + ny * (PktKoord.Y - P1.Y)) / nz;
                return;
            }
            double d2 = ux * ux + uy * uy;
            // Fallback: projects the point onto P1-P2 in plan and interpolates Z linearly; if P1
            // and P2 coincide in plan, Z stays unchanged.
            if (d2 > 0.0) PktKoord.Z = P1.Z + uz * ((PktKoord.X - P1.X) * ux + (PktKoord.Y - P1.Y) * uy) / d2;
        }

        /// <summary>Höhe im Schnittpunkt zweier Strecken: Mittel der linearen Höhen auf P1-P2 und P3-P4.</summary>
        public static void InterpoliereHoehe(Point3D PktKoord, Point3D P1, Point3D P2, Point3D P3, Point3D P4)
        {
            // Each segment is interpolated by the plan distance from its start point; a segment of
            // zero length gives its start height.
            double d12 = P1.Distance2D(P2), d34 = P3.Distance2D(P4);
            double z1 = d12 > 0.0 ? P1.Z + (P2.Z - P1.Z) * PktKoord.Distance2D(P1) / d12 : P1.Z;
            double z2 = d34 > 0.0 ? P3.Z + (P4.Z - P3.Z) * PktKoord.Distance2D(P3) / d34 : P3.Z;
            // For example, P1 at z 10 and P2 at z 20 that are 10 apart, with the point 4 away from
            // P1, give 14; P3 and P4 both at z 12 give 12; the result is 13.
            PktKoord.Z = (z1 + z2) / 2.0;
        }

        /// <summary>
        /// Versetzt eine 3D-Polylinie um dHorizDist zur Seite (links in Laufrichtung bei bLinks) und
        /// um dVertDist in der Höhe. Die Polylinie wird vorher so verdichtet, dass kein Abstand
        /// dStep überschreitet (dStep &lt;= 0: keine Verdichtung). Ergebnis je Stützpunkt eine Kante
        /// vom Versatzpunkt (Pkt1, an Ecken der Schnitt der versetzten Segmente) zum Ausgangspunkt (Pkt2).
        /// </summary>
        public static bool Poly3D_Versetzen(PolyLine3D clPolyPkt, out List<Line3D> clPktKante, double dStep, double dHorizDist, double dVertDist, bool bLinks)
        {
            // The list is created before any check, so it is non-null even when false is returned.
            clPktKante = new List<Line3D>();
            if (clPolyPkt == null) return false;

            PolyLine3D clPoly = new PolyLine3D();
            for (int i = 0; i < clPolyPkt.Count; i++)
            {
                // Drops consecutive points that match in plan within 1e-7.
                if (clPoly.Count > 0 && clPoly[clPoly.Count - 1].IDENT_2D(clPolyPkt[i], 0.0000001)) continue;
                clPoly.Add(new Point3D(clPolyPkt[i]));
            }
            bool bClosed = clPolyPkt.Closed;
            // A closed input that repeats its first point at the end loses that copy, so the
            // closing segment is not doubled.
            if (bClosed && clPoly.Count > 2 && clPoly[clPoly.Count - 1].IDENT_2D(clPoly[0], 0.0000001)) clPoly.RemoveAt(clPoly.Count - 1);
            // Fewer than two distinct points in plan gives false with an empty edge list.
            if (clPoly.Count < 2) return false;

            // verdichten
            if (dStep > 0.0)
            {
                // Densification is skipped when dStep is zero or negative.
                PolyLine3D clDicht = new PolyLine3D();
                // A closed polyline also splits its closing segment back to the first point.
                int iEnd = bClosed ? clPoly.Count : clPoly.Count - 1;
                for (int i = 0; i < iEnd; i++)
                {
                    Point3D pA = clPoly[i], pB = clPoly[(i + 1) % clPoly.Count];
                    // Each segment is split into ceil(length / dStep) parts, starting with its
                    // start point and leaving out its end point; length 10 with step 4 gives n = 3
                    // and points at 0, 3.33 and 6.67.
                    int n = (int)Math.Ceiling(pA.Distance2D(pB) / dStep);
                    for (int k = 0; k < n; k++)
                        clDicht.Add(new Point3D(pA.X + (pB.X - pA.X) * k / n, pA.Y + (pB.Y - pA.Y) * k / n, pA.Z + (pB.Z - pA.Z) * k / n));
                }
                // The end point of an open line is added once at the end, since each segment
                // leaves out its own end.
                if (!bClosed) clDicht.Add(new Point3D(clPoly[clPoly.Count - 1]));
                clPoly = clDicht;
            }

            // The normals point left of the direction of travel; −1 moves the offset to the right.
            double dSeite = bLinks ? 1.0 : -1.0;
            int nCount = clPoly.Count;
            // One edge per vertex of the (possibly densified) polyline.
            for (int i = 0; i < nCount; i++)
            {
                // Normalen (links) des vorigen und des folgenden Segments
                bool bVor = bClosed || i > 0, bNach = bClosed || i < nCount - 1;
                // At the ends of an open polyline only one neighbouring segment exists, and its
                // normal is used for both sides.
                double n1x = 0, n1y = 0, n2x = 0, n2y = 0;
                if (bVor) LinksNormale(clPoly[(i - 1 + nCount) % nCount], clPoly[i], out n1x, out n1y);
                if (bNach) LinksNormale(clPoly[i], clPoly[(i + 1) % nCount], out n2x, out n2y);
                if (!bVor) { n1x = n2x; n1y = n2y; }
                if (!bNach) { n2x = n1x; n2y = n1y; }

                // Schnitt der beiden versetzten Segmente (Gehrung); bei Umkehr nur das folgende Segment
                double dCos = n1x * n2x + n1y * n2y;
                // With unit normals, (n1 + n2) / (1 + cos) has length 1 / cos(half the turn
                // angle), so the offset point lies dHorizDist away from both offset segments; at a
                // 90° left turn, n1 = (0,1) and n2 = (−1,0) give m = (−1,1), of length √2.
                double mx, my;
                // When the path reverses (cos close to −1), the miter is undefined, and the normal
                // of the following segment is used instead.
                if (1.0 + dCos > 1e-9) { mx = (n1x + n2x) / (1.0 + dCos); my = (n1y + n2y) / (1.0 + dCos); }
                else { mx = n2x; my = n2y; }

                Line3D clKante = new Line3D();
                // Pkt1 is the offset point, shifted sideways in plan and raised by dVertDist.
                clKante.Pkt1 = new Point3D(clPoly[i].X + dSeite * dHorizDist * mx, clPoly[i].Y + dSeite * dHorizDist * my, clPoly[i].Z + dVertDist);
                // Pkt2 is a copy of the vertex itself, so each edge runs from the offset back to
                // the polyline.
                clKante.Pkt2 = new Point3D(clPoly[i]);
                clPktKante.Add(clKante);
            }
            return true;
        }

        /// <summary>
        /// Unit normal (−dy, dx) / length, i.e. the direction rotated 90° to the left; direction
        /// (1,0) gives (0,1). Poly3D_Versetzen removes consecutive plan duplicates before calling
        /// it, so the segments it passes have non-zero length.
        /// </summary>
        private static void LinksNormale(Point3D pA, Point3D pB, out double nx, out double ny)
        {
            double dx = pB.X - pA.X, dy = pB.Y - pA.Y;
            double d = Math.Sqrt(dx * dx + dy * dy);
            nx = -dy / d;
            ny = dx / d;
        }

        #endregion
    }
}
