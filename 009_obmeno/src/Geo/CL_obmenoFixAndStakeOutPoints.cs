/*
 * Keeps two point containers, fixed reference points and stake-out points, and moves them between
 * text files and the drawing. ReadCsv detects the separator and column count from the first
 * non-empty line, clears the container chosen by the point type and fills it with new points that
 * carry the matching default symbol; Draw later resolves that symbol's file under RootPath.
 * Fixpoint_WriteToCsv writes the fixed points back as semicolon-separated rows. Select_Point maps
 * a picked drawing item back to a point in either container, and ConvertCsvtoKoo rewrites a
 * mixed-separator file as one space-separated text.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using System.IO;

using VectorDraw.Geometry;
using VectorDraw.Actions;
using VectorDraw.Professional.Control;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;

using LINQtoCSV;

using aldenor;
using aldenor.GEO;
using aldenor.VDRAW;

using obmeno.VD_Tools;

using obmeno.Util;


namespace obmeno.Geo
{
    public class CL_obmenoFixAndStakeOutPoints
    {
        #region Basisfelder
        /// <summary>
        /// Base folder that Draw combines with each default symbol's relative path.
        /// </summary>
        public string RootPath { get; set; }

        public CL_obmenoPointSymbol DefaultFixPointSymbol { get; set; }
        public CL_obmenoPointSymbol DefaultStakeOutPointSymbol { get; set; }
        #endregion Basisfelder

        #region private-Felder
        /// <summary>
        /// Both containers start empty; each ReadCsv call clears one of them and refills it.
        /// </summary>
        CL_obmenoPointContainer m_FixPoints = new CL_obmenoPointContainer();
        CL_obmenoPointContainer m_StakeOutPoints = new CL_obmenoPointContainer();
        #endregion private-Felder

        #region Konstruktor
        public CL_obmenoFixAndStakeOutPoints(string csRootPath)
        {
            RootPath = csRootPath;
            // Each default symbol gets a relative symbol file path, which Draw later joins with
            // RootPath.
            DefaultFixPointSymbol = new CL_obmenoPointSymbol("Reference", @"SystemDrawings\PS_Festpunkt.vdcl", 0.5,
                                                         "OBMENO_ReferencePoints", null);

            DefaultStakeOutPointSymbol = new CL_obmenoPointSymbol("StakeOut", @"SystemDrawings\PS_Absteckpunkt.vdcl", 0.5,
                                                              "OBMENO_StakeOutPoints", null);


        }
        /// <summary>
        /// Leaves RootPath and both default symbols null; ReadCsv and Draw use them, so they must
        /// be set before those calls.
        /// </summary>
        public CL_obmenoFixAndStakeOutPoints() { }
        #endregion Konstruktor

        #region public Felder

        public CL_obmenoPointContainer FixPoints
        {
            get { return m_FixPoints; }
            set { m_FixPoints = value; }
        }

        public CL_obmenoPointContainer StakeOutPoints
        {
            get { return m_StakeOutPoints; }
            set { m_StakeOutPoints = value; }
        }

        #endregion public Felder

        #region public Methoden

        /// <summary>
        /// Lets the user pick one item and returns its handle, with the matching point in clPoint.
        /// A pick whose status is not Success returns null with clPoint null. A pick found in
        /// neither container is un-highlighted and raises an exception.
        /// </summary>
        public vdHandle Select_Point(vdDocument clVdDocument, string csPrompt, out CL_obmenoPoint clPoint)

        {
            vdHandle vdh = null;
            Point3D pnt3D = null;
            bool bIsPoint = false;

            clPoint = null;

            // PickDrawingItem fills vdh with the handle of the picked item; only that handle is
            // used to find the point.
            StatusCode status = CL_obmenoVDRAW.PickDrawingItem(clVdDocument, ref vdh, out pnt3D, out bIsPoint);


            if (status != StatusCode.Success)
                return null;

            // Fixed points are searched first, so a handle present in both containers yields the
            // fixed point.
            clPoint = m_FixPoints.GetValue(vdh);

            if (clPoint == null)
                clPoint = m_StakeOutPoints.GetValue(vdh);

            if (clPoint == null)
            {
                // Highlighting is switched off for the rejected item before the exception is
                // thrown.
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, vdh, false);
                vdh = null;

                throw new Exception("Gewähltes Objekt nicht zulässig");
            }

            if (vdh != null)
                CL_aldenorVDRAW.HighLightEntity(clVdDocument, vdh, true);

            return vdh;
        }

        /// <summary>
        /// Writes only the fixed points, one row each: the point number, then X, Y and Z rounded to
        /// four decimals, so 1234.56789 becomes 1234.5679. A blank path returns false without
        /// writing anything.
        /// </summary>
        public bool Fixpoint_WriteToCsv(string csFilePath)
        {
            if (string.IsNullOrWhiteSpace (csFilePath))
                return false;


            List<CL_CSV_PointSymbolOut> clPointsSymbolOut = new List<CL_CSV_PointSymbolOut>();
            // Semicolon separator and no header row. The en-US culture writes decimals with a
            // point whatever the machine's settings are. EnforceCsvColumnAttribute limits the
            // output to the attributed members of CL_CSV_PointSymbolOut.
            CsvFileDescription descFix = new CsvFileDescription
                                           {
                                               SeparatorChar = ';',
                                               FirstLineHasColumnNames = false,
                                               EnforceCsvColumnAttribute = true,
                                               FileCultureInfo = new CultureInfo("en-US")
                                           };

            // Rows follow the dictionary's enumeration order and are not sorted by point number.
            foreach (KeyValuePair<int, CL_obmenoPoint> pair in m_FixPoints.PointEntries)
            {
                CL_obmenoPoint clFix = pair.Value;
                clPointsSymbolOut.Add(new CL_CSV_PointSymbolOut()
                {
                    id = clFix.Attributes.PointNo,
                    pX = Math.Round(clFix.obmenoPoint.X, 4),
                    pY = Math.Round(clFix.obmenoPoint.Y, 4),
                    pZ = Math.Round(clFix.obmenoPoint.Z, 4)
                });
            }

            try
            {
                CsvContext cc = new CsvContext();
                cc.Write(clPointsSymbolOut, csFilePath, descFix);
            }
            catch
            {
                // Any failure in creating or writing the file is logged and reported as false.
                Logger.writeToLogFile("PAL to CSV Konvertierung fehlgeschlagen");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the container chosen by ePunktTyp with points read from csFilePath. Other point
        /// types clear nothing and add nothing, yet still return true. A file that is too short,
        /// holds only empty lines, fails to parse or yields no rows returns false; parse failures
        /// and empty results also show a message box first.
        /// </summary>
        public bool ReadCsv(string csFilePath, eDateMode eActDateMode, eOBMENO_XDataID ePunktTyp)
        {
            CultureInfo clProvider = new CultureInfo("en-US");
            // Defaults that are kept when no separator yields four fields: space and the
            // four-column layout.
            eSeparatorChar eActSeparatorChar = eSeparatorChar.Leerzeichen;
            ePointDescription eActPointDescription = ePointDescription.koo_short;
            CsvContext cc = new CsvContext();
            string cs;

            switch (ePunktTyp)
            {
                case eOBMENO_XDataID.ReferencePoint:
                    // Clearing comes before any check of the file, so every false return below
                    // leaves the chosen container empty.
                    m_FixPoints.PointEntries.Clear();
                    break;
                case eOBMENO_XDataID.StakeOutPoint:
                    m_StakeOutPoints.PointEntries.Clear();
                    break;
            }

            // A file under four bytes cannot hold four separated fields and is rejected;
            // FileInfo.Length throws if the file does not exist.
            if (new System.IO.FileInfo(csFilePath).Length < 4)
            {
                return false;
            }

            using (var sr = new StreamReader(csFilePath))
            {
                try      // welches ist der Separator?
                {

                    cs = sr.ReadLine();

                    // Skips leading empty lines; a line made only of blanks is not empty and is
                    // used as it is.
                    while (cs != null && cs.Length == 0)
                    {
                        cs = sr.ReadLine();
                    }

                    // Only the first non-empty line is needed, so the reader is closed before
                    // CsvContext opens the file again.
                    sr.Close();

                    if (cs == null)
                        return false;

                    // Tries each separator in dictionary order. A separator giving fewer than four
                    // fields is skipped, and each later one giving four or more overrides the
                    // earlier choice. The field count picks the row layout: 4 is short, 5 is long,
                    // 7 is PaL, and 6 or more than 7 keeps the layout already chosen. For example,
                    // "P7;10.0;20.0;5.0;Desc" gives one field with space and five with semicolon,
                    // so the result is semicolon and koo_long.
                    foreach (eSeparatorChar sep in separatorDict.Keys)
                    {
                        // RemoveEmptyEntries makes a run of the separator count as one, so columns
                        // padded with several spaces still split into four fields.
                        string[] Fields = cs.Split(new char[] { separatorDict[sep] }, StringSplitOptions.RemoveEmptyEntries);

                        if (Fields.Length < 4) continue;

                        if (eActSeparatorChar != sep)
                            eActSeparatorChar = sep;

                        if (Fields.Length == 4)       // einfaches XYZ-File
                            eActPointDescription = ePointDescription.koo_short;
                        if (Fields.Length == 5)    // Koo mit Desc-File
                            eActPointDescription = ePointDescription.koo_long;
                        if (Fields.Length == 7)    // PaL-File
                            eActPointDescription = ePointDescription.PaL;
                    }

                }
                finally
                {
                    if (sr != null)
                        sr.Dispose();
                }

            }

            // With no header row the first line is read as data; unknown columns are ignored, and
            // the en-US culture expects a decimal point.
            CsvFileDescription Fix_and_StakeOutDescription = new CsvFileDescription
                                                                 {
                                                                     SeparatorChar = separatorDict[eActSeparatorChar],
                                                                     FirstLineHasColumnNames = false,
                                                                     EnforceCsvColumnAttribute = true,
                                                                     FileCultureInfo = clProvider,
                                                                     IgnoreUnknownColumns = true
                                                                 };

            switch (eActPointDescription)
            {
                case ePointDescription.koo_short:

                    IEnumerable<CL_CSV_PointKooShort> datenPointKooShort = null;

                    try
                    {
                        // LINQtoCSV reads lazily, so this try mostly catches setup errors; errors
                        // in the rows surface when the sequence is enumerated below.
                        datenPointKooShort = cc.Read<CL_CSV_PointKooShort>(csFilePath, Fix_and_StakeOutDescription);
                    }
                    catch (Exception ex)
                    {
                        // The exception text is appended to the message. The dialog is modal, so
                        // the method returns only after the user closes it.
                        cs = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + ex.Message;
                        OBMENOMessageBoxen.ObmenoMessageBox frm = new OBMENOMessageBoxen.ObmenoMessageBox
                                                                (OBMENOMessageBoxen.MsgTitle.SerialDialogs,
                                                                 OBMENOMessageBoxen.ButLayout.jede_Menge, cs,
                                                                  new System.Drawing.Point(0, 0),
                                                                  new System.Drawing.Size(720, 560));
                        frm.ShowDialog();

                        return false;
                    }

                    try
                    {
                        // Count() enumerates the whole file, which is where bad rows throw; the
                        // foreach below reads the file a second time.
                        if (datenPointKooShort == null || datenPointKooShort.Count() == 0)
                        {
                            cs = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen.";
                            OBMENOMessageBoxen.ObmenoMessageBox frm = new OBMENOMessageBoxen.ObmenoMessageBox
                                                                    (OBMENOMessageBoxen.MsgTitle.SerialDialogs,
                                                                     OBMENOMessageBoxen.ButLayout.jede_Menge, cs,
                                                                     new System.Drawing.Point(0, 0),
                                                                     new System.Drawing.Size(720, 560));
                            frm.ShowDialog();

                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        cs = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + ex.Message;
                        OBMENOMessageBoxen.ObmenoMessageBox frm = new OBMENOMessageBoxen.ObmenoMessageBox
                                                                (OBMENOMessageBoxen.MsgTitle.SerialDialogs,
                                                                 OBMENOMessageBoxen.ButLayout.jede_Menge, cs,
                                                                 new System.Drawing.Point(0, 0),
                                                                 new System.Drawing.Size(720, 560));
                        frm.ShowDialog();

                        return false;
                    }

                    foreach (CL_CSV_PointKooShort eintr in datenPointKooShort)
                    {
                        // Each row becomes a new point built from its coordinates, its code and
                        // the default symbol of the chosen kind.
                        Point3D clPoint3D = new Point3D(eintr.pX, eintr.pY, eintr.pZ);

                        switch (ePunktTyp)
                        {

                            case eOBMENO_XDataID.ReferencePoint:
                                CL_obmenoPoint clAddPFix = new CL_obmenoPoint(clPoint3D, eintr.code, DefaultFixPointSymbol);
                                m_FixPoints.Add(clAddPFix);
                                break;

                            case eOBMENO_XDataID.StakeOutPoint:
                                CL_obmenoPoint clAddPStake = new CL_obmenoPoint(clPoint3D, eintr.code, DefaultStakeOutPointSymbol);
                                m_StakeOutPoints.Add(clAddPStake);
                                break;
                        }
                    }
                    datenPointKooShort = null;
                    break;

                // Same steps as koo_short, using the five-column row class.
                case ePointDescription.koo_long:


                    IEnumerable<CL_CSV_PointKooLong> datenPointKooLong = null;

                    try
                    {
                        datenPointKooLong = cc.Read<CL_CSV_PointKooLong>(csFilePath, Fix_and_StakeOutDescription);
                    }
                    catch (Exception ex)
                    {
                        cs = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + ex.Message;
                        OBMENOMessageBoxen.ObmenoMessageBox frm = new OBMENOMessageBoxen.ObmenoMessageBox
                                                                (OBMENOMessageBoxen.MsgTitle.SerialDialogs,
                                                                 OBMENOMessageBoxen.ButLayout.jede_Menge, cs,
                                                                 new System.Drawing.Point(0, 0),
                                                                 new System.Drawing.Size(720, 560));
                        frm.ShowDialog();

                        return false;
                    }

                    try
                    {
                        if (datenPointKooLong == null || datenPointKooLong.Count() == 0)
                        {
                            cs = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen.";
                            OBMENOMessageBoxen.ObmenoMessageBox frm = new OBMENOMessageBoxen.ObmenoMessageBox
                                                                    (OBMENOMessageBoxen.MsgTitle.SerialDialogs,
                                                                     OBMENOMessageBoxen.ButLayout.jede_Menge, cs,
                                                                     new System.Drawing.Point(0, 0),
                                                                     new System.Drawing.Size(720, 560));
                            frm.ShowDialog();

                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        cs = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + ex.Message;
                        OBMENOMessageBoxen.ObmenoMessageBox frm = new OBMENOMessageBoxen.ObmenoMessageBox
                                                                (OBMENOMessageBoxen.MsgTitle.SerialDialogs,
                                                                 OBMENOMessageBoxen.ButLayout.jede_Menge, cs,
                                                                 new System.Drawing.Point(0, 0),
                                                                 new System.Drawing.Size(720, 560));
                        frm.ShowDialog();

                        return false;
                    }

                    foreach (CL_CSV_PointKooLong eintr in datenPointKooLong)
                    {
                        Point3D clPoint3D = new Point3D(eintr.pX, eintr.pY, eintr.pZ);

                        switch (ePunktTyp)
                        {

                            case eOBMENO_XDataID.ReferencePoint:
                                CL_obmenoPoint clAddPFix = new CL_obmenoPoint(clPoint3D, eintr.code, DefaultFixPointSymbol);
                                m_FixPoints.Add(clAddPFix);
                                break;

                            case eOBMENO_XDataID.StakeOutPoint:
                                CL_obmenoPoint clAddPStake = new CL_obmenoPoint(clPoint3D, eintr.code, DefaultStakeOutPointSymbol);
                                m_StakeOutPoints.Add(clAddPStake);
                                break;
                        }
                    }
                    datenPointKooLong = null;
                    break;

                // Same steps for the seven-column layout, except that the point number is passed
                // where the other layouts pass the code.
                case ePointDescription.PaL:

                    IEnumerable<CL_CSV_PointKooPaL> datenPointKooPaL = null;

                    try
                    {
                        datenPointKooPaL = cc.Read<CL_CSV_PointKooPaL>(csFilePath, Fix_and_StakeOutDescription);
                    }
                    catch (Exception ex)
                    {
                        cs = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + ex.Message;
                        OBMENOMessageBoxen.ObmenoMessageBox frm = new OBMENOMessageBoxen.ObmenoMessageBox
                                                                (OBMENOMessageBoxen.MsgTitle.SerialDialogs,
                                                                 OBMENOMessageBoxen.ButLayout.jede_Menge, cs,
                                                                 new System.Drawing.Point(0, 0),
                                                                 new System.Drawing.Size(720, 560));
                        frm.ShowDialog();

                        return false;
                    }

                    try
                    {
                        if (datenPointKooPaL == null || datenPointKooPaL.Count() == 0)
                        {
                            cs = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen.";
                            OBMENOMessageBoxen.ObmenoMessageBox frm = new OBMENOMessageBoxen.ObmenoMessageBox
                                                                    (OBMENOMessageBoxen.MsgTitle.SerialDialogs,
                                                                     OBMENOMessageBoxen.ButLayout.jede_Menge, cs,
                                                                     new System.Drawing.Point(0, 0),
                                                                     new System.Drawing.Size(720, 560));
                            frm.ShowDialog();

                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        cs = "\r\nDatei  " + csFilePath + "\r\nhat falsches Format!\r\nBitte Spaltenlayout überprüfen." + ex.Message;
                        OBMENOMessageBoxen.ObmenoMessageBox frm = new OBMENOMessageBoxen.ObmenoMessageBox
                                                                (OBMENOMessageBoxen.MsgTitle.SerialDialogs,
                                                                 OBMENOMessageBoxen.ButLayout.jede_Menge, cs,
                                                                 new System.Drawing.Point(0, 0),
                                                                 new System.Drawing.Size(720, 560));
                        frm.ShowDialog();

                        return false;
                    }

                    foreach (CL_CSV_PointKooPaL eintr in datenPointKooPaL)
                    {
                        Point3D clPoint3D = new Point3D(eintr.pX, eintr.pY, eintr.pZ);

                        switch (ePunktTyp)
                        {

                            case eOBMENO_XDataID.ReferencePoint:
                                CL_obmenoPoint clAddPFix = new CL_obmenoPoint(clPoint3D, eintr.PointNr, DefaultFixPointSymbol);
                                m_FixPoints.Add(clAddPFix);
                                break;

                            case eOBMENO_XDataID.StakeOutPoint:
                                CL_obmenoPoint clAddPStake = new CL_obmenoPoint(clPoint3D, eintr.PointNr, DefaultStakeOutPointSymbol);
                                m_StakeOutPoints.Add(clAddPStake);
                                break;
                        }
                    }
                    datenPointKooPaL = null;
                    break;
            }

            // Also reached when ePunktTyp was neither kind and nothing was added.
            return true;
        }

        /// <summary>
        /// Copies the source file to csTargetFile with every run of spaces, commas, semicolons and
        /// tabs turned into one space, so mixed separators become a single space-separated layout.
        /// </summary>
        public bool ConvertCsvtoKoo(string csSourceFilePath, string csTargetFile)
        {
            string csFileText = string.Empty;

            CultureInfo clProvider = new CultureInfo("en-US");
            eSeparatorChar eActSeparatorChar = eSeparatorChar.Leerzeichen;
            ePointDescription eActPointDescription = ePointDescription.koo_short;
            CsvContext cc = new CsvContext();

            // A file under four bytes, or one holding only empty lines, returns false, and the
            // target is then not written.
            if (new System.IO.FileInfo(csSourceFilePath).Length < 4)
            {
                return false;
            }

            using (var sr = new StreamReader(csSourceFilePath))
            {
                string cs;

                try      // welches ist der Separator?
                {

                    cs = sr.ReadLine();

                    while (cs != null && cs.Length == 0)
                    {
                        cs = sr.ReadLine();
                    }

                    sr.Close();

                    if (cs == null)
                        return false;

                    foreach (eSeparatorChar sep in separatorDict.Keys)
                    {
                        string[] Fields = cs.Split(new char[] { separatorDict[sep] }, StringSplitOptions.RemoveEmptyEntries);


                        if (Fields.Length < 4) continue;

                        if (eActSeparatorChar != sep)
                            eActSeparatorChar = sep;

                        if (Fields.Length == 4)       // einfaches XYZ-File
                            eActPointDescription = ePointDescription.koo_short;
                        if (Fields.Length == 5)    // Koo mit Desc-File
                            eActPointDescription = ePointDescription.koo_long;
                        if (Fields.Length == 7)    // PaL-File
                            eActPointDescription = ePointDescription.PaL;
                    }

                }
                finally
                {
                    if (sr != null)
                        sr.Dispose();
                }

            }

            //*** Datei einlesen wegen mehrerer Separatorzeichen ***//

            csFileText = System.IO.File.ReadAllText(csSourceFilePath);

            Regex rgx = null;
            string regPattern = string.Empty, regEvaluator = string.Empty, str = string.Empty;
            // Each run of spaces, commas, semicolons or tabs becomes one space; line breaks are
            // outside the class and stay. For example, "7;  10.0,20.0\t5.0" becomes "7 10.0 20.0
            // 5.0". A comma used as a decimal mark is split too, so "12,5" becomes "12 5".
            regPattern = @"[ ,;\t]+";
            regEvaluator = " ";

            rgx = new Regex(regPattern);

            str = rgx.Replace(csFileText, regEvaluator);

            // Overwrites csTargetFile if it already exists.
            System.IO.File.WriteAllText(csTargetFile, str);

            return true;
        }
        #endregion public Methoden

        #region zeichen
        /// <summary>
        /// Draws one point with the default symbol of its kind, resolved under RootPath, and the
        /// theme name FixPoints or StakeOutPoints; other kinds draw nothing. The point need not
        /// belong to either container.
        /// </summary>
        public void Draw(vdDocument clVdDocument, CL_obmenoPoint clPointEntry, eOBMENO_XDataID ePunktTyp, string csApplicationName)
        {
            string csSymbolPath = string.Empty;

            switch (ePunktTyp)
            {
                case eOBMENO_XDataID.ReferencePoint:
                    csSymbolPath = Path.Combine(RootPath, DefaultFixPointSymbol.PathRelative_Symbol);
                    clPointEntry.Draw(clVdDocument, csSymbolPath,
                                      csApplicationName, "FixPoints");
                    break;

                case eOBMENO_XDataID.StakeOutPoint:
                    csSymbolPath = Path.Combine(RootPath, DefaultStakeOutPointSymbol.PathRelative_Symbol);
                    clPointEntry.Draw(clVdDocument, csSymbolPath,
                                      csApplicationName, "StakeOutPoints");
                    break;
            }
        }

        /// <summary>
        /// Draws every point of the chosen container in dictionary order, fetching each by key,
        /// with the same symbol path and theme as the single-point Draw.
        /// </summary>
        public void Draw(vdDocument clVdDocument, eOBMENO_XDataID ePunktTyp, string csApplicationName)
        {
            int nKey;
            CL_obmenoPoint clPoint;
            string csSymbolPath;
            switch (ePunktTyp)
            {
                case eOBMENO_XDataID.ReferencePoint:
                    foreach (int key in m_FixPoints.PointEntries.Keys)
                    {
                        nKey = key;
                        clPoint = m_FixPoints.GetValue(nKey);
                        // The path is identical for every point, but it is rebuilt on each pass.
                        csSymbolPath = Path.Combine(RootPath, DefaultFixPointSymbol.PathRelative_Symbol);
                        clPoint.Draw(clVdDocument, csSymbolPath,
                                     csApplicationName, "FixPoints");
                    }
                    break;
                case eOBMENO_XDataID.StakeOutPoint:
                    
                    foreach (int key in m_StakeOutPoints.PointEntries.Keys)
                    {
                        nKey = key;
                        clPoint = m_StakeOutPoints.GetValue(nKey);
                        csSymbolPath = Path.Combine(RootPath, DefaultStakeOutPointSymbol.PathRelative_Symbol);
                        clPoint.Draw(clVdDocument, csSymbolPath,
                                     csApplicationName, "StakeOutPoints");
                    }
                    break;
            }
        }
        #endregion zeichen

        #region STATIC
        /// <summary>
        /// Shared by ReadCsv and ConvertCsvtoKoo for detecting the separator, and used by ReadCsv
        /// to set the CSV reader's separator.
        /// </summary>
        static Dictionary<eSeparatorChar, char> separatorDict = new Dictionary<eSeparatorChar, char>
                                                             {
                                                                 // The space comes first, so that any other separator that also gives
                                                                 // four fields, as in "1, 2.0, 3.0, 4.0", wins over it.
                                                                 {eSeparatorChar.Leerzeichen, ' '},
                                                                 {eSeparatorChar.Komma, ','},
                                                                 {eSeparatorChar.Semikolon, ';'},
                                                                 {eSeparatorChar.Tabulator, '\t'}
                                                             };
        #endregion STATIC
    }
}
