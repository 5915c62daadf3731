using System.Collections.Generic;
using aldenor.GEO;
using aldenor.DGM;

namespace obmeno.Geo
{

    /// <summary>
    /// This class represents a OBMENO line.
    /// </summary>
    public class CL_obmenoLine
    {
        #region Properties

        /// <summary>
        /// This is the geometric polyline.
        /// </summary>
        public aldenor.GEO.PolyLine3D Polyline { get; set; }

        /// <summary>
        /// This is a set of properties of a OBMENO line. 
        /// 2 OBMENO lines, P1 and P2, can have the same set of properties po.
        /// </summary>
        public CL_PaL_LineAttributes Attributes { get; set; }

        /// <summary>
        /// This holds all OBMENO points that are used to 
        /// create the line.
        /// </summary>
        public CL_obmenoPointContainer ControlPoints { get; set; }

        /// <summary>
        /// These are the keys of all digital ground models that are dedicated 
        /// to proceed the polyline data. (e.g. subsidece)
        /// </summary>
        public List<int> KeysOfDedicatedDgms { get; set; }
        #endregion Properties

        /// <summary>
        /// This is the constructor
        /// </summary>
        public CL_obmenoLine()
        {
            Polyline = new aldenor.GEO.PolyLine3D();
            Attributes = new CL_PaL_LineAttributes();
            ControlPoints = new CL_obmenoPointContainer();
            KeysOfDedicatedDgms = new List<int>();
        }

        #region Methods

        /// <summary>
        /// Add a point to the line at the given index.
        /// </summary>
        /// <param name="clNewObmenoPoint">new OBMENO point</param>
        /// <param name="nIndexPoint">index of the line point</param>
        public void AddPoint(CL_obmenoPoint clNewObmenoPoint, int nIndexPoint)
        {
            // The point is appended to ControlPoints, which has no order, but inserted into
            // Polyline at nIndexPoint. Only the polyline carries the sequence of the line.
            ControlPoints.Add(clNewObmenoPoint);

            Polyline.Insert(
                nIndexPoint,
                new aldenor.GEO.Point3D(clNewObmenoPoint.obmenoPoint)
                );
            // LastChangedAt is stamped on every edit, so each mutating method ends by setting it.
            Attributes.LastChangedAt = System.DateTime.Now;
        }

        /// <summary>
        /// Invert polyline data.
        /// </summary>
        public void Reverse(
            VectorDraw.Professional.vdObjects.vdDocument clVdDocument
            )
        {
            // The stored geometry is reversed even when no drawing figure exists, so the model and
            // the drawing only stay in step while the handle resolves.
            Polyline.Invers();
            if (Attributes.VdrawHandle != null)
            {
                var clVdPolyline =
                    (VectorDraw.Professional.vdFigures.vdPolyline)clVdDocument.FindFromHandle(
                        Attributes.VdrawHandle, typeof(VectorDraw.Professional.vdFigures.vdPolyline));

                if (clVdPolyline != null)
                {
                    clVdPolyline.Reverse();
                    clVdPolyline.Invalidate();
                    clVdPolyline.Update();
                }
            }
            Attributes.LastChangedAt = System.DateTime.Now;
        }

        /// <summary>
        /// Replace the z value of the line
        /// </summary>
        /// <param name="dNewZ"></param>
        public void Update_Z_Value(double dNewZ)
        {
            for (int f = 0; f < Polyline.Count; f++)
            {
                Polyline[f].Z = dNewZ;
            }

            ControlPoints.Update_Z_Value(dNewZ);
            Attributes.LastChangedAt = System.DateTime.Now;
        }

        /// <summary>
        /// This tool updates a specific line point.
        /// <param name="clNewPoint">new point</param>
        /// <param name="nIndexPoint">index of the line point</param>
        /// </summary>
        public void UpdatePoint(aldenor.GEO.Point3D clNewPoint, int nIndexPoint)
        {
            // ControlPoints is looked up by the old coordinate. Because of that, the container has
            // to be updated before Polyline[nIndexPoint] is overwritten.
            ControlPoints.Update(Polyline[nIndexPoint], clNewPoint);
            Polyline[nIndexPoint].Set(clNewPoint);

            Attributes.LastChangedAt = System.DateTime.Now;
        }

        /// <summary>
        /// Remove a point by index
        /// </summary>
        /// <param name="nIndexPoint">index of the line point</param>
        public void RemovePoint(
            int nIndexPoint, 
            VectorDraw.Professional.vdObjects.vdDocument clVdDocument
            )
        {

            // An index out of range is ignored silently and nothing is relabelled.
            if (nIndexPoint < 0 || nIndexPoint >= Polyline.Count) { return; }

            // The control point is found by its coordinate, so it must be removed before the
            // polyline vertex is dropped.
            ControlPoints.Remove(Polyline[nIndexPoint], clVdDocument);
            Polyline.RemoveAt(nIndexPoint);
            Attributes.LastChangedAt = System.DateTime.Now;

            // The label is refreshed so the length shown includes the removed vertex.
            UpdateLineDescription(clVdDocument);
        }

        /// <summary>
        /// Link start-end nodes of the line.
        /// </summary>
        /// <param name="clVdDocument"></param>
        /// <param name="Close"></param>
        public void LineClose(
            VectorDraw.Professional.vdObjects.vdDocument clVdDocument,
            bool Close)
        {

            // Without a drawing figure, closing is skipped entirely, and even Polyline.Closed
            // stays unchanged.
            if (Attributes.VdrawHandle == null) { return; }

            var clVdPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)
                clVdDocument.FindFromHandle(Attributes.VdrawHandle,
                                            typeof(VectorDraw.Professional.vdFigures.vdPolyline));

            if (clVdPolyline != null)
            {
                // An area must stay closed, so the open and close requests are ignored for it.
                if (Attributes.IsArea) { return; }

                if (Close)
                {
                    clVdPolyline.Flag = VectorDraw.Professional.Constants.VdConstPlineFlag.VdPLINE_CLOSED;
                }
                else
                {
                    clVdPolyline.Flag =
                        VectorDraw.Professional.Constants.VdConstPlineFlag.VdPLINE_NORMAL;
                }

                Polyline.Closed = Close;
                Attributes.Closed = Close;

                // The label is recomputed after Polyline.Closed changes, so the length shown
                // belongs to the new closed state.
                SetAttributesDescriptionLenghtOrSurface(clVdPolyline, clVdDocument);

                clVdPolyline.Invalidate();
                clVdPolyline.Update();
            }
        }

        /// <summary>
        /// Create a surface
        /// </summary>
        /// <param name="clVdDocument"></param>
        public void ChangeToArea(
            VectorDraw.Professional.vdObjects.vdDocument clVdDocument)
        {

            if (Attributes.VdrawHandle == null) { return; }

            var clVdPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)
                clVdDocument.FindFromHandle(Attributes.VdrawHandle,
                                            typeof(VectorDraw.Professional.vdFigures.vdPolyline));

            if (clVdPolyline != null)
            {
                // An area is always closed, both in the drawing and in the model.
                clVdPolyline.Flag = VectorDraw.Professional.Constants.VdConstPlineFlag.VdPLINE_CLOSED;

                Polyline.Closed = true;
                Attributes.Closed = true;
                Attributes.IsArea = true;

                // IsArea is set before relabelling, so the label gains the surface figure.
                SetAttributesDescriptionLenghtOrSurface(clVdPolyline, clVdDocument);

                clVdPolyline.HatchProperties = new VectorDraw.Professional.vdObjects.vdHatchProperties();
                clVdPolyline.HatchProperties.FillMode =
                    VectorDraw.Professional.Constants.VdConstFill.VdFillModeHatch;

                clVdPolyline.HatchProperties.FillColor.ColorIndex = clVdPolyline.PenColor.ColorIndex;
                // Alpha 155 of 255 gives a semi-transparent fill in the pen color, the same value
                // that Draw uses.
                clVdPolyline.HatchProperties.FillColor.AlphaBlending = 155;

                clVdPolyline.Invalidate();
                clVdPolyline.Update();
            }
        }

        /// <summary>
        /// Remove the surface
        /// </summary>
        /// <param name="clVdDocument"></param>
        public void TurnOffArea(
            VectorDraw.Professional.vdObjects.vdDocument clVdDocument)
        {

            if (Attributes.VdrawHandle == null) { return; }

            var clVdPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)
                clVdDocument.FindFromHandle(Attributes.VdrawHandle,
                                            typeof(VectorDraw.Professional.vdFigures.vdPolyline));

            if (clVdPolyline != null)
            {
                // IsArea is cleared first, so the relabel drops the surface figure. The line stays
                // closed.
                Attributes.IsArea = false;

                SetAttributesDescriptionLenghtOrSurface(clVdPolyline, clVdDocument);

                clVdPolyline.HatchProperties = null;

                clVdPolyline.Invalidate();
                clVdPolyline.Update();
            }
        }

        /// <summary>
        /// Get the surface.
        /// </summary>
        /// <returns></returns>
        public double Area3D(
            aldenor.DGM.CL_melbeVik_App clDgmApp
            )
        {
            // Returns 0 for a line that is not an area, on failed triangulation, and on any
            // exception.
            double dValue = 0;

            if (!Attributes.IsArea) { return dValue; }

            aldenor.DGM.CL_melbeVik melbeVik = new aldenor.DGM.CL_melbeVik(clDgmApp);
            List<aldenorPointAttr> innerPointContainer = new List<aldenorPointAttr>();
            List<string> brkPointContainer = new List<string>();

            string cs;

            // The ring is reversed when Area is positive, so the triangulation always receives the
            // same orientation. A copy is reversed, so the stored Polyline keeps the drawing's order.
            PolyLine3D clRing = new PolyLine3D(Polyline);
            if (clRing.Area > 0) { clRing.Invers(); }
            for (int f = 0; f < clRing.Count; f++)
            {
                aldenorPointAttr pointAttribute = new aldenorPointAttr(clRing[f]);
                cs = string.Format("#{0}", f + 1);
                pointAttribute.m_csPunktnr = cs;
                // A fresh aldenorPointAttr without the "#n" number is added here, while pointAttribute
                // carries the number. The boundary refers to points by number, as "#1", "#2" and
                // so on.
                innerPointContainer.Add(new aldenorPointAttr(clRing[f]));

                brkPointContainer.Add(cs);
            }
            // the last element is the first point
            brkPointContainer.Add("#1");

            try
            {
                // When triangulation fails or throws, the area is reported as 0 rather than
                // passing the error on.
                if (melbeVik.DoTriangulationVektor(innerPointContainer, brkPointContainer, null, null, false))
                {
                    double dGrundflaeche = 0;
                    // Flaechen fills dValue by reference. dGrundflaeche is requested but never used.
                    melbeVik.Flaechen(ref dGrundflaeche, ref dValue);
                }
            }
            catch
            {
                dValue = 0;
            }

            return dValue;
        }

        /// <summary>
        /// This tool reset labeling of a line area.
        /// </summary>
        /// <param name="VdPolyline"></param>
        /// <param name="clVdDocument"></param>
        public void SetAttributesDescriptionLenghtOrSurface(
            VectorDraw.Professional.vdFigures.vdPolyline VdPolyline,             VectorDraw.Professional.vdObjects.vdDocument clVdDocument
            )
        {

            if (!string.IsNullOrEmpty(Attributes.Description))
            {

                // The first cut strips the length, or for an area the surface figure.
                int a = Attributes.Description.LastIndexOf(" ");

                if (a >= 0 && IsFigure(Attributes.Description.Substring(a + 1)))
                {
                    // The description is kept as "base length" or "base length area". Only trailing
                    // figures ("12.50m", "3.25m²") are cut off before the new figures are added, so
                    // the base text keeps all its words.
                    Attributes.Description = Attributes.Description.Substring(0, Attributes.Description.LastIndexOf(" "));
                }

                // The second cut strips the length of an area label.
                int b = Attributes.Description.LastIndexOf(" ");
                if (b >= 0 && IsFigure(Attributes.Description.Substring(b + 1)))
                {
                    Attributes.Description = Attributes.Description.Substring(0, Attributes.Description.LastIndexOf(" "));
                }
            }

            if (Attributes.IsArea)
            {
                // The area is only computed when IsArea is set, because Area3D returns 0 for any
                // line that is not an area.
                double dArea = Area3D(new aldenor.DGM.CL_melbeVik_App());
                // Two decimals, for example 12.5 m and 3.25 m² give " 12.50m 3.25m²". This order
                // has to match the two cuts above, so that the next relabel removes exactly these
                // figures.
                Attributes.Description = Attributes.Description + " " + Polyline.Length3D().ToString("F2") + "m" + " " + dArea.ToString("F2") + "m²";
            }
            else
            {
                Attributes.Description = Attributes.Description + " " + Polyline.Length3D().ToString("F2") + "m";
            }
        }

        /// <summary>
        /// True for a figure the label adds: a number followed by "m" or "m²".
        /// </summary>
        static bool IsFigure(string csWord)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(csWord, @"^-?[0-9.,]+m²?$");
        }

        public void UpdateLineDescription(VectorDraw.Professional.vdObjects.vdDocument clVdDocument)
        {
            // The figure found here is never used, and only the description is rebuilt.
            var clVdPolyline = (VectorDraw.Professional.vdFigures.vdPolyline)
                clVdDocument.FindFromHandle(Attributes.VdrawHandle,
                                            typeof(VectorDraw.Professional.vdFigures.vdPolyline));

            if (!string.IsNullOrEmpty(Attributes.Description))
            {

                int a = Attributes.Description.LastIndexOf(" ");

                if (a >= 0 && IsFigure(Attributes.Description.Substring(a + 1)))
                {
                    Attributes.Description = Attributes.Description.Substring(0, Attributes.Description.LastIndexOf(" "));
                }

                int b = Attributes.Description.LastIndexOf(" ");
                if (b >= 0 && IsFigure(Attributes.Description.Substring(b + 1)))
                {
                    Attributes.Description = Attributes.Description.Substring(0, Attributes.Description.LastIndexOf(" "));
                }
            }

            if (Attributes.IsArea)
            {
                double dArea = Area3D(new aldenor.DGM.CL_melbeVik_App());
                Attributes.Description = Attributes.Description + " " + Polyline.Length3D().ToString("F2") + "m" + " " + dArea.ToString("F2") + "m²";
            }
            else
            {
                Attributes.Description = Attributes.Description + " " + Polyline.Length3D().ToString("F2") + "m";
            }
        }

        /// <summary>
        /// This tool draws a point of a obmenoLine 
        /// </summary>
        /// <param name="VdDocument"></param>
        /// <param name="clPointEntry"></param>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        public void DrawMeasuredPoint(
            VectorDraw.Professional.vdObjects.vdDocument VdDocument,
            CL_obmenoPoint clPointEntry,
            string csApplicationName,
            string csTheme
            )
        {


            // Any old sphere is deleted before a new one is created, so repeated draws don't pile
            // up markers.
            if (clPointEntry.Attributes.m_VdHandle != null)
            {
                aldenor.VDRAW.CL_aldenorVDRAW.DeleteEntitiy(VdDocument, clPointEntry.Attributes.m_VdHandle);
            }

            // 115 is the fixed XData id for point spheres.
            aldenor.VDRAW.CL_aldenorXData clXData = new aldenor.VDRAW.CL_aldenorXData(csApplicationName,
                csTheme,
                115
                );

            // Each measured point is drawn as a sphere of radius 0.1 on the line's layer and in
            // its color. The new handle replaces the old one.
            clPointEntry.Attributes.m_VdHandle =  aldenor.VDRAW.CL_aldenorVDRAW.CreateSphere(
                VdDocument,
                clPointEntry.obmenoPoint,
                0.1, // size
                Attributes.Layername, 
                Attributes.aldenorColor.SysColor,
                clXData
                );
        }

        /// <summary>
        /// This tool draws all points of a obmenoLine 
        /// </summary>
        /// <param name="VdDocument"></param>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        public void DrawAllMeasuredPoints(
            VectorDraw.Professional.vdObjects.vdDocument VdDocument,
            string csApplicationName,
            string csTheme
            )
        {

            foreach (int CurrKey in this.ControlPoints.PointEntries.Keys)
            {
                CL_obmenoPoint clCurrObmenoPoint = this.ControlPoints.GetValue(CurrKey);
                if (clCurrObmenoPoint == null)
                {
                    continue;
                }

                DrawMeasuredPoint(VdDocument, clCurrObmenoPoint, csApplicationName, csTheme);
            }
        }

        /// <summary>
        /// This tool deletes the points of a obmenoLine. It is a tool to improve runtime performance. 
        /// </summary>
        /// <param name="VdDocument"></param>
        public void DropAllMeasuredPoints(
            VectorDraw.Professional.vdObjects.vdDocument VdDocument)
        {


            foreach (int CurrKey in ControlPoints.PointEntries.Keys)
            {
                CL_obmenoPoint clCurrRMP = ControlPoints.GetValue(CurrKey);
                if (clCurrRMP == null || clCurrRMP.Attributes.m_VdHandle == null)
                {
                    continue;
                }

                VectorDraw.Professional.vdPrimaries.vdFigure clCurrFigure =
                    (VectorDraw.Professional.vdPrimaries.vdFigure)VdDocument.FindFromHandle(
                    clCurrRMP.Attributes.m_VdHandle, typeof(VectorDraw.Professional.vdPrimaries.vdFigure));
                if (clCurrFigure != null)
                {
                    clCurrFigure.Deleted = true;
                    // The handle is cleared so a later redraw won't try to delete the figure a
                    // second time.
                    clCurrRMP.Attributes.m_VdHandle = null;
                    clCurrFigure.Update();
                }
            }
        }

        /// <summary>
        /// This tool draws a OBMENO line
        /// </summary>
        /// <param name="VdDocument"></param>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        /// <param name="eXDataID"></param>
        internal void Draw(
            VectorDraw.Professional.vdObjects.vdDocument VdDocument, 
            string csApplicationName, 
            string csTheme,
            eOBMENO_XDataID eXDataID
            )
        {


            VectorDraw.Professional.vdObjects.vdHandle objVdHandle = null;
            aldenor.VDRAW.CL_aldenorXData clXData = new aldenor.VDRAW.CL_aldenorXData(csApplicationName,
                csTheme,
                (int)eXDataID
                );

            // Any previous figure is deleted first, so redrawing replaces the line instead of
            // duplicating it.
            if (Attributes.m_VdHandle != null)
            {
                aldenor.VDRAW.CL_aldenorVDRAW.DeleteEntitiy(VdDocument, Attributes.m_VdHandle);
            }

            // important to draw the polyline surface
            Polyline.Closed = Attributes.Closed;

            if (string.IsNullOrEmpty(Attributes.Symbol))
            {
                if (Attributes.IsArea)
                {
                    // An area draws with alpha 155 and a hatch fill. The alpha is written into the
                    // shared color in Attributes.
                    Attributes.aldenorColor.Alpha = 155;
                    objVdHandle = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(VdDocument,
                                                                         Polyline,
                                                                         VectorDraw.Professional.Constants.VdConstFill.VdFillModeHatch,
                                                                         Attributes.Width,
                                                                         Attributes.Layername,
                                                                         Attributes.aldenorColor.SysColor,
                                                                         clXData
                                                                         );
                }
                else
                {
                    objVdHandle = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(VdDocument,
                                                                         Polyline,
                                                                         Attributes.Width,
                                                                         Attributes.Layername,
                                                                         Attributes.aldenorColor.SysColor,
                                                                         clXData
                                                                         );
                }
            }
            else
            {
                if (Attributes.IsArea)
                {
                    Attributes.aldenorColor.Alpha = 155;
                    objVdHandle = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(VdDocument,
                                                                         Polyline,
                                                                         VectorDraw.Professional.Constants.VdConstFill.VdFillModeHatch,
                                                                         Attributes.Width,
                                                                         Attributes.Layername,
                                                                         Attributes.aldenorColor.SysColor,
                                                                         Attributes.Symbol,
                                                                         1,
                                                                         clXData
                                                                      );
                }
                else
                {
                    objVdHandle = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(VdDocument,
                                                                         Polyline,
                                                                         Attributes.Width,
                                                                         Attributes.Layername,
                                                                         Attributes.aldenorColor.SysColor,
                                                                         Attributes.Symbol,
                                                                         1,
                                                                         clXData
                                                                         );
                }
            }

            // The measured points are drawn after the handle is stored, and they are redrawn every
            // time.
            Attributes.m_VdHandle = objVdHandle;
            DrawAllMeasuredPoints(VdDocument, csApplicationName, csTheme);
        }

        /// <summary>
        /// This tool draws a OBMENO line
        /// </summary>
        /// <param name="VdDocument"></param>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        public void Draw(
            VectorDraw.Professional.vdObjects.vdDocument VdDocument, 
            string csApplicationName, 
            string csTheme
            )
        {
            Draw(VdDocument, csApplicationName, csTheme, eOBMENO_XDataID.Line);
        }
        #endregion
    }
}
