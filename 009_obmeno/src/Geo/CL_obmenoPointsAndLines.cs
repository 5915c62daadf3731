/*
 * Keeps the measured points, lines and DGM groupings of one drawing in step with a VectorDraw
 * document and with files on disk. Most changing methods update a container, delete or redraw the
 * matching figure through its stored handle, and then call Save, which writes XML and a CSV when a
 * file name is set. Points and lines list the DGM keys they belong to. CreateDgm gathers those
 * members into a triangulation object. The selection methods map a picked figure's handle back to
 * a stored point or line, highlighting it, or reporting or throwing when it is neither.
 */
using System;
using System.Collections.Generic;
using LINQtoCSV;
using System.Globalization;
using System.IO;
using aldenor.DGM;
using aldenor.DGM_VD;
using aldenor.GEO;
using aldenor.VDRAW;
using obmeno.Util;
using obmeno.VD_Tools;
using VectorDraw.Actions;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace obmeno.Geo
{
    /// <summary>
    /// Owns one point container, one line container and one DGM container, plus the file name that
    /// Save writes to.
    /// </summary>
    public class CL_obmenoPointsAndLines
    {

        #region Felder
        private CL_obmenoPointContainer m_Points = new CL_obmenoPointContainer();
        private CL_obmenoLineContainer m_Lines = new CL_obmenoLineContainer();
        private CL_obmenoDgmContainer m_DGMs = new CL_obmenoDgmContainer();
        /// <summary>
        /// While this stays empty or whitespace, Save writes nothing, so every ...AndSave method
        /// only changes memory and the drawing.
        /// </summary>
        private string m_csFullFileName = string.Empty;
        #endregion  // Felder



        #region Konstruktor

        /// <summary>
        /// Leaves the file name empty, so nothing is written until FullFileName is set.
        /// </summary>
        public CL_obmenoPointsAndLines() {}

        public CL_obmenoPointsAndLines(string csFullFileName) {
           m_csFullFileName = csFullFileName;
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Setting this only changes where Save and the parameterless SerializeXML write; no
        /// existing file is moved or deleted.
        /// </summary>
        public string FullFileName {
            get { return m_csFullFileName; }
            set {

                m_csFullFileName = value;

            }
        }


        /// <summary>
        /// The containers can be replaced as a whole; the DGM and selection methods read the
        /// backing fields, so they always see the container assigned last.
        /// </summary>
        public CL_obmenoPointContainer Points {
            get { return m_Points; }
            set { m_Points = value; }
        }

        public CL_obmenoLineContainer Lines {
            get { return m_Lines; }
            set { m_Lines = value; }
        }

        public CL_obmenoDgmContainer DGMs {
            get { return m_DGMs; }
            set { m_DGMs = value; }
        }

        #endregion 

        #region Member

        /// <summary>
        /// Stores the point under the container's next key without drawing or saving it.
        /// </summary>
        public void Add(CL_obmenoPoint cl_obmenoPoint) {
            Points.PointEntries.Add(Points.NewKey, cl_obmenoPoint);
        }

        public void AddAndSave(CL_obmenoPoint cl_obmenoPoint) {
            Points.PointEntries.Add(Points.NewKey, cl_obmenoPoint);
            Save();
        }


        /// <summary>
        /// Draws, then stores, then saves, so the written files already contain the new entry.
        /// </summary>
        public void DrawAddAndSave(CL_obmenoPoint cl_obmenoPoint, vdDocument VdDocument, string csBlockPktSymbol, string csApplicationName, string csTheme)
        {
            cl_obmenoPoint.Draw(VdDocument, csBlockPktSymbol, csApplicationName, csTheme);
            Points.PointEntries.Add(Points.NewKey, cl_obmenoPoint);
            Save();
        }

        /// <summary>
        /// The point is not added here; it must already be in the container, and only its figure is
        /// rebuilt before the files are rewritten.
        /// </summary>
        public void UpdateAndSave(CL_obmenoPoint cl_obmenoPoint, vdDocument VdDocument, string csBlockPktSymbol, string csApplicationName, string csTheme) {

            // Without a stored handle, or when the handle no longer resolves to a figure, nothing
            // is deleted and the point is simply drawn again. Otherwise the old figure is marked
            // deleted so old and new do not both show.
            if (cl_obmenoPoint.Attributes.m_VdHandle != null) {
                //Altes Element löschen
                vdFigure vdFig = (vdFigure)VdDocument.FindFromHandle(cl_obmenoPoint.Attributes.m_VdHandle, typeof(vdFigure));
                if (vdFig != null) {
                    vdFig.Deleted = true;
                    vdFig.Invalidate();
                    vdFig.Update();
                    VdDocument.Redraw(true);
                }
            }

            cl_obmenoPoint.Draw(VdDocument, csBlockPktSymbol, csApplicationName, csTheme);
            VdDocument.Redraw(true);

            Save();
        }

        /// <summary>
        /// Removal from the container and from the drawing is left to the point container, which
        /// gets the document for that.
        /// </summary>
        public void RemoveAndSave(CL_obmenoPoint cl_obmenoPoint, vdDocument VdDocument)
        {
            Points.Remove(cl_obmenoPoint, VdDocument);
            Save();
        }



   


        public void Add(CL_obmenoLine clObmenoLine) {
            Lines.LineEntries.Add(Lines.NewKey, clObmenoLine);
        }

        /// <summary>
        /// Same as Add for lines, followed by writing both files.
        /// </summary>
        public void AddAndSave(CL_obmenoLine clObmenoLine) {
            Lines.LineEntries.Add(Lines.NewKey, clObmenoLine);
            Save();
        }

        /// <summary>
        /// Like the point update, but with no redraw between deleting and drawing; one redraw after
        /// the new figure covers both.
        /// </summary>
        public void UpdateAndSave(CL_obmenoLine clObmenoLine, vdDocument VdDocument, CL_obmenoLineSymbol clLineSymbol, string csApplicationName, string csTheme)
        {

            if (clObmenoLine.Attributes.m_VdHandle != null) {
                //Altes Element löschen
                vdFigure vdFig = (vdFigure)VdDocument.FindFromHandle(clObmenoLine.Attributes.m_VdHandle, typeof(vdFigure));
                if (vdFig != null) {
                    vdFig.Deleted = true;
                    vdFig.Invalidate();
                    vdFig.Update();
                }
            }

            // Colour and width are copied from the symbol before drawing, so the new figure takes
            // the symbol's look, and the stored line keeps it for the next save.
            clObmenoLine.Attributes.aldenorColor.SysColor = clLineSymbol.aldenorColor.SysColor;
            clObmenoLine.Attributes.Width = clLineSymbol.Width;
            clObmenoLine.Draw(VdDocument, csApplicationName, csTheme);
            VdDocument.Redraw(true);

            Save();
        }

        /// <summary>
        /// The old figure is deleted here first, and the document is still handed to the line
        /// container's Remove afterwards.
        /// </summary>
        public void RemoveAndSave(CL_obmenoLine clObmenoLine, vdDocument VdDocument) {

            if (clObmenoLine.Attributes.m_VdHandle != null) {
                //Altes Element löschen
                vdFigure vdFig = (vdFigure)VdDocument.FindFromHandle(clObmenoLine.Attributes.m_VdHandle, typeof(vdFigure));
                if (vdFig != null) {
                    vdFig.Deleted = true;
                    vdFig.Invalidate();
                    vdFig.Update();
                    VdDocument.Redraw(true);
                }
            }

            Lines.Remove(clObmenoLine, VdDocument);
            Save();
        }

        #region DGM

        /// <summary>
        /// Takes the container's next key and names the DGM after it, e.g. key 3 gives "DGM_3". The
        /// key is returned so the caller can tag points and lines with it.
        /// </summary>
        public int AddDGM() {
            int nNewKey = m_DGMs.NewKey;
            string csDgmName = "DGM_" + nNewKey.ToString();
            m_DGMs.DgmEntries.Add(nNewKey, new CL_obmenoDgm(csDgmName));
            return nNewKey;
        }

        /// <summary>
        /// Sets the DGM's point to the mean of its member points (lines do not count), its code to
        /// "DGM" and its description to the given name. An unknown key changes nothing, but the
        /// files are still written.
        /// </summary>
        public void CloseAndSaveDGM(int nDgmKey, string csDgmName) {
            CL_obmenoDgm clDgm = m_DGMs.GetValue(nDgmKey);
            if (clDgm != null) {
                clDgm.obmenoPoint = MidPointDgm(nDgmKey);
                clDgm.Attributes.Code = "DGM";
                clDgm.Attributes.Description = csDgmName;
            }

            Save();
        }

        /// <summary>
        /// Closing first sets the mid point and description before drawing. The draw is skipped
        /// when the key is unknown.
        /// </summary>
        public void DrawCloseAndSaveDGM(
            int nDgmKey, string csDgmName,
            vdDocument clVdDocument,                // Zeichnung
            CL_obmenoPointSymbolCollection clPointSymbolCollection,
            string csApplicationName, // Programmname
            String csTheme) {                   // Theme 

            CloseAndSaveDGM(nDgmKey, csDgmName);
            CL_obmenoDgm cl = m_DGMs.GetValue(nDgmKey);
            if (cl != null) cl.Draw(clVdDocument, clPointSymbolCollection, csApplicationName, csTheme);


        }



        /// <summary>
        /// Besides the DGM itself, the point and line containers are passed to the DGM container's
        /// removal. Save runs even when the key was not found.
        /// </summary>
        public void RemoveAndSaveDGM(int nDgmKey, vdDocument VdDocument) {

            CL_obmenoDgm cl = m_DGMs.GetValue(nDgmKey);


            if (cl != null) m_DGMs.Remove(cl, VdDocument, m_Points, m_Lines);
            Save();
        }

        /// <summary>
        /// Removal by drawing handle; the DGM container resolves the handle itself.
        /// </summary>
        public void RemoveAndSaveDGM(vdHandle _VdHandle, vdDocument VdDocument)
        {
            m_DGMs.Remove(_VdHandle, VdDocument, m_Points, m_Lines);

            Save();
        }




        /// <summary>
        /// Sums what the point container and the line container each report for this key. What one
        /// line adds to the count is decided by the line container.
        /// </summary>
        public int CountDgmPoints(int nDgmKey) {
            int nPoints = 0;
            nPoints += m_Points.CountDgmPoints(nDgmKey);
            nPoints += m_Lines.CountDgmPoints(nDgmKey);

            return nPoints;
        }

        /// <summary>
        /// Averages only the points tagged with this key. Example: (0,0,0) and (2,4,6) sum to
        /// (2,4,6), and dividing by 2 gives (1,2,3). With one point the sum is that point, and no
        /// division is needed. With none, the fresh Point3D is returned unchanged.
        /// </summary>
        public Point3D MidPointDgm(int nDgmKey) {
            Point3D pt = new Point3D();
            int nPoints = 0;

            foreach (KeyValuePair<int, CL_obmenoPoint> kvp in m_Points.PointEntries)
            {
                if (kvp.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    pt.Add(kvp.Value.obmenoPoint);
                    nPoints++;
                }
            }

            if (nPoints > 1) pt.Divide(nPoints);

            return pt;
        }

        #region aldenor.DGM ------------------------
        /// <summary>
        /// Returns null for an unknown key or when fewer than 3 members are counted. The count
        /// includes the line container's share, so a later check looks at the loaded points alone.
        /// </summary>
        public CL_melbeVik_VDRAW CreateDgm(vdDocument clVdDocument, CL_melbeVik_App clDgmApp, int nDgmKey, string csDgmPath) {
            CL_obmenoDgm clDgm = m_DGMs.GetValue(nDgmKey);
            if (clDgm == null || CountDgmPoints(nDgmKey) < 3) return null;

            CL_melbeVik_VDRAW clDGM = new CL_melbeVik_VDRAW(clDgmApp, clVdDocument);

           

            // add points
            int i = -1;
            // Every tagged point goes in with its point number. The index returned through i is
            // not used.
            foreach (KeyValuePair<int, CL_obmenoPoint> kvp in m_Points.PointEntries)
                if (kvp.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                    clDGM.Punkte.AddNewPunkt(kvp.Value.obmenoPoint, kvp.Value.Attributes.PointNo, out i); 


            // Each tagged line is loaded as a polygon into the same triangulation object.
            foreach (KeyValuePair<int, CL_obmenoLine> kvp in m_Lines.LineEntries)
                if (kvp.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                    clDGM.PolygonLaden(kvp.Value.Polyline); 


            // With two or fewer loaded points the object is returned untriangulated and unsaved. A
            // failed PrepareData returns null instead.
            if (clDGM.Punkte.Count > 2) {
                if (!clDGM.PrepareData(false))
                    return null;
                
                clDGM.DoTriangulation(false);

                // Only with a target folder is the result written, under the DGM's description,
                // e.g. folder "out" and description "DGM_3" give "out\DGM_3" on Windows.
                if (!string.IsNullOrWhiteSpace(csDgmPath))
                {
                    clDGM.FileName_Pkt = Path.Combine(csDgmPath, clDgm.Attributes.Description);
                    clDGM.SaveDgmToFile();
                }

                
            }

            return clDGM;
        }

        /// <summary>
        /// The created objects are dropped; what lasts is whatever CreateDgm writes to the DGM
        /// folder for each key. Keys that CreateDgm rejects are passed over, because the null
        /// result is ignored.
        /// </summary>
        public void UpdateDGMs(vdDocument clVdDocument, CL_melbeVik_App clDgmApp, List<int> nDgmKeys, string csDgmPath) {
            for (int i = 0; i < nDgmKeys.Count; i++) {
                CreateDgm(clVdDocument, clDgmApp, nDgmKeys[i], csDgmPath);
            }
        }
        #endregion aldenor.DGM ------------------------

        #endregion DGM

        /// <summary>
        /// The application entry is expected as the second extended property (index 1): its name
        /// must equal csApplicationName and its value must be a boxed int matching the id. Fewer
        /// than two properties gives false.
        /// </summary>
        internal bool Check_XData(vdFigure clVdFigure, eOBMENO_XDataID _eXDataID, string csApplicationName) {
            vdXProperties clXProperties = clVdFigure.XProperties;
            if (clXProperties == null || clXProperties.Count < 2) return false;

            if (clXProperties[1].Name != csApplicationName) return false;
            int nXdataId = (int)clXProperties[1].PropValue;

            return (nXdataId == ((int)_eXDataID));
        }

        /// <summary>
        /// Same check as Check_XData, but any of the three line ids (breakline, building wall,
        /// other line) is accepted.
        /// </summary>
        internal bool Check_XData_Line(vdFigure clVdFigure, string csApplicationName) {
            vdXProperties clXProperties = clVdFigure.XProperties;
            if (clXProperties == null || clXProperties.Count < 2) return false;

            if (clXProperties[1].Name != csApplicationName) return false;
            int nXdataId = (int)clXProperties[1].PropValue;

            return (nXdataId == ((int)eOBMENO_XDataID.eBreakline) || nXdataId == ((int)eOBMENO_XDataID.eBuildingWall) || nXdataId == ((int)eOBMENO_XDataID.eOtherLine));
        }

        #region Select

        #region Select

        /// <summary>
        /// A pick that does not succeed returns null without throwing. A figure that is not a
        /// stored point is un-highlighted and raises an exception. Only a stored point's figure is
        /// highlighted and returned.
        /// </summary>
        public vdHandle Select_Point(vdDocument clVdDocument, string csPrompt, out CL_obmenoPoint clPoint) {
            vdHandle clVdHndlFigure = null;
            Point3D clPickedPoint = null;
            bool bIsPoint = false;

            clPoint = null;
            StatusCode clStatusCode = CL_obmenoVDRAW.PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out bIsPoint);

            if (clStatusCode != StatusCode.Success) return null;

            clPoint = m_Points.GetValue(clVdHndlFigure);
            if (clPoint == null)
            {
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, false);
                clVdHndlFigure = null;
                throw new Exception("Gewähltes Objekt nicht zulässig");
            }

            if (clVdHndlFigure != null) CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, true);
            return clVdHndlFigure;
        }


        /// <summary>
        /// A null handle from GetPolygon means nothing was picked and is returned as is, with no
        /// exception.
        /// </summary>
        public vdHandle Select_Line(vdDocument clVdDocument, string csPrompt, out CL_obmenoLine clLine, out Point3D clPickedPoint) {
            clLine = null;
            clPickedPoint = null;

            vdHandle clVdHndlFigure = CL_aldenorVDRAW.GetPolygon(clVdDocument, csPrompt, ref clPickedPoint);
            if (clVdHndlFigure == null) return clVdHndlFigure;

            clLine = m_Lines.GetValue(clVdHndlFigure);
            if (clLine == null) {
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, false);
                clVdHndlFigure = null;
                throw new Exception("Gewähltes Objekt nicht zulässig");
            }

            if (clVdHndlFigure != null) CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, true);

            return clVdHndlFigure;
        }


        /// <summary>
        /// Same as the other overload, with the picked position dropped.
        /// </summary>
        public vdHandle Select_Line(vdDocument clVdDocument, string csPrompt, out CL_obmenoLine clLine) {
            Point3D clPickedPoint = null;
            return Select_Line(clVdDocument, csPrompt, out clLine, out clPickedPoint);
        }


        /// <summary>
        /// Points are looked up before lines. For a line the handle is replaced by the line's own
        /// stored handle, so that figure is the one highlighted and returned.
        /// </summary>
        public bool Select_PointOrLine(vdDocument clVdDocument, string csPrompt, out CL_obmenoPoint clPoint, out CL_obmenoLine clLine, out bool bPointSelected, out vdHandle clVdHndlFigure) {
            Point3D clPickedPoint = null;
            bool bIsPoint = false;

            clPoint = null;
            clLine = null;
            bPointSelected = false;
            clVdHndlFigure = null;

            StatusCode clStatusCode = CL_obmenoVDRAW.PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out bIsPoint);

            if (clStatusCode != StatusCode.Success) return false;

            clPoint = m_Points.GetValue(clVdHndlFigure);
            if (clPoint == null)
            {
                clLine = m_Lines.GetValue(clVdHndlFigure);
                if (clLine != null) clVdHndlFigure = clLine.Attributes.VdrawHandle;
            }
            // When neither matches, false is returned but the handle stays the one that was
            // picked, which the fallback overload below relies on.
            if (clPoint == null && clLine == null) {
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, false);
                return false;
            }

            bPointSelected = clPoint != null;
            if (clVdHndlFigure != null) CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, true);
            return true;

        }


        /// <summary>
        /// Throws both when the pick fails and when the figure is neither a stored point nor a
        /// line. Otherwise it returns the handle set by the bool overload.
        /// </summary>
        public vdHandle Select_PointOrLine(vdDocument clVdDocument, string csPrompt, out CL_obmenoPoint clPoint, out CL_obmenoLine clLine, out bool bPointSelected) {

            vdHandle clVdHndlFigure = null;
            bool bSelectResult = Select_PointOrLine(clVdDocument, csPrompt, out clPoint, out clLine, out bPointSelected, out clVdHndlFigure);

            if (!bSelectResult) {
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, false);
                clVdHndlFigure = null;
                throw new Exception("Gewähltes Objekt nicht zulässig");
            }

            return clVdHndlFigure;
        }


        /// <summary>
        /// Same lookup as the bool overload, but it returns null when the pick fails and throws
        /// when the figure is not one of ours.
        /// </summary>
        public vdHandle Select_PointOrLine_Org(vdDocument clVdDocument, string csPrompt, out CL_obmenoPoint clPoint, out CL_obmenoLine clLine, out bool bPointSelected) {
            vdHandle clVdHndlFigure = null;
            Point3D clPickedPoint = null;
            bool bIsPoint = false;

            clPoint = null;
            clLine = null;
            bPointSelected = false;

         StatusCode clStatusCode = CL_obmenoVDRAW.PickDrawingItem(clVdDocument, ref clVdHndlFigure, out clPickedPoint, out bIsPoint);

            if (clStatusCode != StatusCode.Success) return null;

            clPoint = m_Points.GetValue(clVdHndlFigure);
            if (clPoint == null)
            {
                clLine = m_Lines.GetValue(clVdHndlFigure);
                if (clLine != null) clVdHndlFigure = clLine.Attributes.VdrawHandle;
            }
            if (clPoint == null && clLine == null) {
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, false);
                clVdHndlFigure = null;
                throw new Exception("Gewähltes Objekt nicht zulässig");
            }

            bPointSelected = clPoint != null;
            if (clVdHndlFigure != null) CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, true);
            return clVdHndlFigure;
        }

                                    
        /// <summary>
        /// Never throws for an unknown figure. bPicked is set only in the foreign-geometry branch,
        /// so it stays false when a stored point, a line, a fix point or a stake-out point was
        /// found.
        /// </summary>
        public vdHandle Select_PointOrLine(
            vdDocument clVdDocument, string csPrompt,
            CL_obmenoFixAndStakeOutPoints clFixAndStakeOutPoints,
            out CL_obmenoPoint clOBMENOPoint, out CL_obmenoLine clOBMENOLine,
            out bool bIsObmeno, out bool bPointSelected,
            out Point3D clPoint3D, out PolyLine3D clPolyline,
            out bool bPicked)
        {
            vdHandle clVdHndlFigure = null;
            bool bIsPoint = false;

            clPoint3D = null;
            clOBMENOPoint = null;
            clOBMENOLine = null;
            clPolyline = null;
            bIsObmeno = true;
            bPicked = false;

            // The inner call fills bIsPoint, which ends up as bPointSelected. When it succeeds,
            // none of the fallback runs.
            bool bResult = Select_PointOrLine(clVdDocument, "Punkt oder Linie wählen", out clOBMENOPoint, out clOBMENOLine, out bIsPoint, out clVdHndlFigure);

            // The fallback looks at the handle that the inner selection left as picked. Fix points
            // are checked before stake-out points. Only when neither matches is the figure tested
            // as foreign geometry, and bIsObmeno becomes false.
            if (!bResult)
            {
                clOBMENOPoint = clFixAndStakeOutPoints.FixPoints.GetValue(clVdHndlFigure);
                if (clOBMENOPoint == null) clOBMENOPoint = clFixAndStakeOutPoints.StakeOutPoints.GetValue(clVdHndlFigure);

                if (clOBMENOPoint == null)
                {
                    bIsObmeno = false;
                    // A foreign figure is accepted only if it is a usable point or polyline. If
                    // not, the handle is cleared, so nothing is highlighted and null is returned.
                    // A returned point also marks the result as a point.
                    bPicked = (CL_obmenoVDRAW.CheckPickedItemAsValidPointOrPolyLine(clVdDocument, clVdHndlFigure, out clPoint3D, out clPolyline, bIsPoint));
                    if (!bPicked) clVdHndlFigure = null; 
                    if (clPoint3D != null) bIsPoint = true;
                }
                else bIsPoint = true;
            }

            bPointSelected = bIsPoint;
            if (clVdHndlFigure != null) CL_aldenorVDRAW.HighLightEntity(clVdDocument, clVdHndlFigure, true);

            return clVdHndlFigure;
        }
        
        #endregion Select

        #endregion Select --------------------------------------------

        #region FileHandling

        /// <summary>
        /// Writes only points, one row each, separated by semicolons, with no header row and with
        /// en-US culture so decimals use a dot. Columns follow the CSV attributes of the output
        /// type. Lines and DGMs are not written.
        /// </summary>
        public bool WriteToCsv(string csFilePath) {
            if (string.IsNullOrWhiteSpace(csFilePath)) return false;

            List<CL_CSV_PointSymbolOut> clCsvPunkte = new List<CL_CSV_PointSymbolOut>();

            CsvFileDescription outputFileDescription = new CsvFileDescription {
                SeparatorChar = ';', FirstLineHasColumnNames = false, EnforceCsvColumnAttribute = true,
                FileCultureInfo = new CultureInfo("en-US")
            };

            foreach (KeyValuePair<int, CL_obmenoPoint> kvp in Points.PointEntries)
            {
                clCsvPunkte.Add(
                    new CL_CSV_PointSymbolOut {
                        id = kvp.Value.Attributes.PointNo, pX = kvp.Value.obmenoPoint.X, pY = kvp.Value.obmenoPoint.Y,
                        pZ = kvp.Value.obmenoPoint.Z, layer = kvp.Value.Attributes.Layername
                    });
            }

            // Any failure in the write is logged and turned into false, so callers never see the
            // exception.
            try {
                CsvContext csvContext = new CsvContext();
                csvContext.Write(clCsvPunkte, csFilePath, outputFileDescription);
            }
            catch
            {
                Logger.writeToLogFile("PAL to CSV Konvertierung fehlgeschlagen");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same format as WriteToCsv, with code and description added to each row.
        /// </summary>
        public bool WriteToCsvWithAllItems(string csFilePath)
        {
            if (string.IsNullOrWhiteSpace(csFilePath)) return false;

            List<CL_CSV_PointSymbolOutComplett> clCsvPunkte = new List<CL_CSV_PointSymbolOutComplett>();

            CsvFileDescription outputFileDescription = new CsvFileDescription
            {
                SeparatorChar = ';',
                FirstLineHasColumnNames = false,
                EnforceCsvColumnAttribute = true,
                FileCultureInfo = new CultureInfo("en-US")
            };

            foreach (KeyValuePair<int, CL_obmenoPoint> kvp in Points.PointEntries)
            {
                clCsvPunkte.Add(
                    new CL_CSV_PointSymbolOutComplett
                    {
                        id = kvp.Value.Attributes.PointNo,
                        pX = kvp.Value.obmenoPoint.X,
                        pY = kvp.Value.obmenoPoint.Y,
                        pZ = kvp.Value.obmenoPoint.Z,
                        layer = kvp.Value.Attributes.Layername,
                        code = kvp.Value.Attributes.Code,
                        description = kvp.Value.Attributes.Description
                    });
            }

            try
            {
                CsvContext csvContext = new CsvContext();
                csvContext.Write(clCsvPunkte, csFilePath, outputFileDescription);
            }
            catch
            {
                Logger.writeToLogFile("PAL to CSV Konvertierung fehlgeschlagen");
                return false;
            }

            return true;
        }



        /// <summary>
        /// Serializes the whole object, with all three containers, to the stored file name.
        /// </summary>
        public bool SerializeXML() {
           return Cl_XmlSerDeser<CL_obmenoPointsAndLines>.SerializeXmlFile(m_csFullFileName, this);
        }

        public bool SerializeXML(string filename) {
            return Cl_XmlSerDeser<CL_obmenoPointsAndLines>.SerializeXmlFile(filename, this);
        }


        /// <summary>
        /// Writes XML to the stored name, then the short CSV next to it with the extension swapped,
        /// e.g. "proj.xml" gives "proj.csv". A name without extension gets ".csv" appended. The
        /// results of both writes are ignored.
        /// </summary>
        public void Save() {

            if (!string.IsNullOrWhiteSpace(m_csFullFileName)) {
                SerializeXML(m_csFullFileName);
                WriteToCsv(Path.ChangeExtension(m_csFullFileName, ".csv"));
            }

        
        }
        #endregion FileHandling

        #endregion Member

    
    }
}
