using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Drawing;
using aldenor.GEO;
using aldenor.Tools;


namespace aldenor.DGM {
    /****************************************************************************************
     *                                                 CL_melbeVik
     * 
     *  definiert ein digitales Geländemodell
     *  
     *  Klassenmethoden:
     *     
     *      1) public bool Load_LandXML
     *      2) public bool ExportToLandXML
     *      3) public bool ExportToREBfile
     *      4) public bool ExportToTINfile
     *      5) public bool Load_TIN_File
     *  
     *  Conventions:
     *  
     *      Klassennamen: fängt mit "CL_" an
     *      Member variable open: fängt mit "m_" an (m_clPunkte)
     *      Parameter fängt mit "a": aDGM
     */

    /// <summary>
    /// 
    /// definiert ein digitales Geländemodell (Container)
    /// 
    /// Memberfunktionen:
    ///   
    ///      public bool Load_LandXML
    ///      public bool ExportToLandXML
    ///      public bool ExportToREBfile
    ///      public bool ExportToTINfile
    ///      public bool Load_TIN_File
    ///  
    /// Conventions:
    ///  
    ///      Klassennamen: fängt mit "CL_" an
    ///      Member variable open: fängt mit "m_" an (m_clPunkte)
    ///      Parameter fängt mit "a": aDGM
    /// </summary>
    public partial class CL_melbeVik {


        #region private functions 

        // schreibt die Polylinien RND im REB-Datensatz
        // out: counter nCountLine
        private bool ExportToREB_Rnd( StreamWriter clWriter, ref int nCountLine ) 	{
            // Boundary polylines are written as type "R": first the surface boundary, then every
            // non-breakline polygon that has points.
            if( clWriter == null ) return false;
            if( m_clRand != null ) {
                // The counter is raised before each write, so lines are numbered consecutively
                // starting after the value passed in; the caller gets the last number used.
                nCountLine++;
                // Rand
                ExportToREB_RndBrk( clWriter, m_clRand, m_clPunkte, nCountLine, "R" );
            }
            // alle Polygone, die keine Bruchkanten sind, als Rand anfügen
            for( int i=0; (i<m_clBrks.Count); i++ ) {
                if( m_clBrks[i].PolyType == E_melbeVik_Poly.BRUCHKANTE ) continue;
                // Empty polygons are skipped without consuming a line number.
                if( m_clBrks[i].Count <= 0 ) continue;
                nCountLine++;
                ExportToREB_RndBrk( clWriter, m_clBrks[i], m_clPunkte, nCountLine, "R" );
            }
            return true;
        }


        // schreibt die Polylinien BRK im REB-Datensatz
        // out: counter nCountLine
        private bool ExportToREB_Brk( StreamWriter clWriter, ref int nCountLine ) 	{
            // Breaklines are written as type "T"; the counter continues from the value passed in,
            // so calling this after ExportToREB_Rnd keeps numbers unique across both kinds.
            if( clWriter == null ) return false;
            // die Bruchkanten anlegen
            for( int i=0; (i<m_clBrks.Count); i++ ) {
                // Only breaklines here; all other polygon types are written as boundary lines.
                if( m_clBrks[i].PolyType != E_melbeVik_Poly.BRUCHKANTE ) continue;
                if( m_clBrks[i].Count <= 0 ) continue;
                nCountLine++;
                ExportToREB_RndBrk( clWriter, m_clBrks[i], m_clPunkte, nCountLine, "T" );
            }
            return true;
        }


        #endregion



        #region public functions 



        #region REB file export

        /// <summary>
        /// 
        /// DGM exportieren im REB Export: schreibt die Geländedaten (aus m_clDreieck) in einen File.DA45
        /// im REB-Format 22.013
        /// 
        /// </summary>
        /// <param name="csFilenameDA45">csFilenameDA45  : Eksportleitungsdatei (voll qualifizierter Pfad+File.DA45)</param>
        /// <returns>Ergebnis als DGM_Result OK, wenn keine Fehler auftraten</returns>
        public DGM_Result eExportToREBfile( string csFilenameDA45 ) 	{
            if(string.IsNullOrEmpty(csFilenameDA45)) return DGM_Result.ERR_Filename_NullOrEmpty;
            // The file is overwritten, not appended to.
            StreamWriter clWriter = new StreamWriter(csFilenameDA45, false);
            if(clWriter == null) return DGM_Result.ERR_OpeningSaveFile_DA45;
            // Punkte
            Point3D clP0;
            CL_melbeVik_TRIANG clTri;
            string csLine;
            long lX, lY, lZ;
            int nCount=0;
            // Header of File.DA45 File
            csLine = string.Format("00 REB-Export REB 22.013 DGM {0}", Path.GetFileNameWithoutExtension(csFilenameDA45) );
            clWriter.WriteLine(csLine);
            // write points
            for( int i=0; (i<m_clPunkte.Count); i++) {
                // nur wenn Element berücksichtigt wird im REB-Datensatz
                if( m_clPunkte[i].m_bBeruecksichtigen ) {
                    clP0 = KoordWcs( i );
                    // Coordinates are written as whole thousandths (millimetres if the units are
                    // metres), rounded to long, e.g. X = 4512.3456 becomes 4512346; the listed
                    // points must use the same scaling.
                    lX = (long)Math.Round(clP0.X*1000,0);
                    lY = (long)Math.Round(clP0.Y*1000,0);
                    lZ = (long)Math.Round(clP0.Z*1000,0);
                    // Record 45: point number right-aligned in 7 characters, then X, Y, Z each in
                    // 10 characters.
                    csLine = string.Format("45{0,7:s} {1,10:D}{2,10:D}{3,10:D}", m_clPunkte[i].m_csPunktNr, lX, lY, lZ );
                    clWriter.WriteLine(csLine);
                }
            }
            // write DGMs
            // first line (all DREIECK with REB-Index CountPkt1>=0
            for( int i=0; (i<m_clDreieck.Count); i++ ) {
                clTri = m_clDreieck[i];
                // Only triangles with a valid first index are written, and the running number
                // counts only those, so numbers stay gapless.
                if( clTri.m_lIndPkt1 < 0 ) continue;
                nCount++;
                // The triangle refers to its points by point number, not by list index, matching
                // the 45 records above.
                csLine = string.Format("58     10       {0,4:D}  {1,8:D}  {2,8:D}  {3,8:D}", 
                    nCount, m_clPunkte[clTri.m_lIndPkt1].m_csPunktNr, m_clPunkte[clTri.m_lIndPkt2].m_csPunktNr, m_clPunkte[clTri.m_lIndPkt3].m_csPunktNr );
                clWriter.WriteLine(csLine);
            }
            //  Ende des Datenfiles
            clWriter.Close();

            return DGM_Result.OK;
        }

        /// <summary>
        /// 
        /// DGM exportieren im REB Export: schreibt die Geländedaten (aus m_clDreieck) in einen File.DA45
        /// im REB-Format 22.013
        /// 
        /// </summary>
        /// <param name="csFilenameDA45">csFilenameDA45  : Eksportleitungsdatei (voll qualifizierter Pfad+File.DA45)</param>
        /// <returns>true wenn die Data geschrieben wurden</returns>
        public bool ExportToREBfile( string csFilenameDA45 ) 	{
            return (eExportToREBfile( csFilenameDA45 ) == DGM_Result.OK);
        }

        /// <summary>
        /// 
        /// schreibt 1 Abrechnungslinie in einem File geöffnet mit StartExportToREBfile_Massenberechnung
        /// 
        /// </summary>
        /// <param name="clPoly">die Abrechnungslinie</param>
        /// <param name="clWriter">geöffnetes File StartExportToREBfile_Massenberechnung</param>
        public bool ExportToREBfile_Abrechnungslinie( StreamWriter clWriter, aldenor.GEO.PolyLine3D clPoly  ) {
            if(clWriter==null) return false;
            string csLine;
            string csText;
            string csSpace = new string(' ', 30);
            long lX, lY, lZ;
            // Count Pkts
            int nCount=0;
            int cntPts = clPoly.Count;
            // first - last pkt identical
            if( cntPts > 1 && clPoly[0].IDENT_2D( clPoly[cntPts-1] ) ) cntPts--;
            // write points
            for( int i=0; (i<cntPts); i++) {
                // Same thousandths scaling as the point records of the surface, e.g. Z = 101.2345
                // becomes 101235.
                lX = (long)Math.Round(clPoly[i].X*1000,0);
                lY = (long)Math.Round(clPoly[i].Y*1000,0);
                lZ = (long)Math.Round(clPoly[i].Z*1000,0);
                csText = string.Format( "AL{0}", i+1 );
                // Settlement points are named AL1, AL2, ... by position; the 49 records below
                // refer to these same names, so both loops must number identically from 1.
                csLine = string.Format("30          {0,8:s}{1}{2,10:D}{3,10:D}{4,10:D}", 
                    csText, csSpace, lX, lY, lZ );
                clWriter.WriteLine(csLine);
            }
            // ERG end, die Punkte zuweisen
            int nPkt=0, nPktPerLine;
            // Groups the point names into 49 records of at most 7 names each, e.g. 16 points give
            // three records with 7, 7 and 2 names, numbered 1 to 3. Zero points write no 49
            // record.
            while( nPkt < cntPts ) {
                nPktPerLine = 0;
                nCount++;
                csLine = string.Format("49   A    {0,2:D}", nCount );
                while( nPkt<cntPts && nPktPerLine<7 ) {
                    // A single space separates the record number from the first name; every name
                    // is then right-aligned in 8 characters.
                    if( nPktPerLine == 0 ) csLine += " ";
                    csText = string.Format( "AL{0}", nPkt+1 );
                    csLine = string.Format("{0}{1,8:s}", csLine, csText);
                    nPktPerLine++;
                    // next point
                    nPkt++;
                }               
                // write Line with 1...7 Points
                clWriter.WriteLine(csLine);
            }

            return true;
        }

        
        /// <summary>
        /// 
        /// schreibt den Header in den File für die spätere Massenberechnung.
        /// 
        /// </summary>
        /// <param name="csFilename">Name des Files</param>
        /// <returns>die geöffnete Outputdatei Stream</returns>
        public StreamWriter StartExportToREBfile_Massenberechnung( string csFilename ) 	{
            // Overwrites an existing file; the caller writes settlement lines and the surface data
            // into the returned writer and is responsible for closing it.
            StreamWriter clWriter = new StreamWriter(csFilename, false);
            if(clWriter == null) return null;
            // Header of File Massenberechnung
            string csLine = string.Format("00 REB-Export REB 22.114 DGM Massenberechnung {0}", Path.GetFileNameWithoutExtension(csFilename) );
            clWriter.WriteLine(csLine);
            return clWriter;
        }


        /// <summary>
        /// Massenberechnung exportieren im REB Export: schreibt die Punkte (aus m_clPunkte) und 
        /// die Dreiecke (aus m_clDreieck) als 1. Horizont (Höhe) und 2. Horizont (Attribut).
        /// Die Datei wird danach geschlossen.
        /// 
        /// </summary>
        /// <param name="clWriter">geöffnete Dateiausgabe</param>
        /// <returns>Ergebnis als bool OK, wenn keine Fehler auftraten</returns>
        public bool ExportToREBfile_Massenberechnung_DG3( StreamWriter clWriter ) 	{
            // Punkte
            Point3D clP0;
            CL_melbeVik_TRIANG clTri;
            string csLine;
            long lX, lY, lZ;
            int nCount=0;
            // write points 1. HORIZONT
            for( int i=0; (i<m_clPunkte.Count); i++) {
                // nur wenn Element berücksichtigt wird im REB-Datensatz
                if( m_clPunkte[i].m_bBeruecksichtigen ) {
                    clP0 = KoordWcs( i );
                    lX = (long)Math.Round(clP0.X*1000,0);
                    lY = (long)Math.Round(clP0.Y*1000,0);
                    lZ = (long)Math.Round(clP0.Z*1000,0);
                    // The prefix "1" marks the points of the first horizon, so that both horizons
                    // can share one file without clashing point numbers; the triangles of horizon
                    // 10 use the same prefix.
                    csLine = string.Format("45{0,7:s} {1,10:D}{2,10:D}{3,10:D}", "1"+m_clPunkte[i].m_csPunktNr, lX, lY, lZ );
                    clWriter.WriteLine(csLine);
                }
            }
            // write points 2. HORIZONT
            for( int i=0; (i<m_clPunkte.Count); i++) {
                // nur wenn Element berücksichtigt wird im REB-Datensatz
                if( m_clPunkte[i].m_bBeruecksichtigen ) {
                    clP0 = KoordWcs( i );
                    // The second horizon keeps the planimetric position but takes its height from
                    // the point attribute instead of the terrain height.
                    clP0.Z = m_clPunkte[i].m_dAttribut;
                    lX = (long)Math.Round(clP0.X*1000,0);
                    lY = (long)Math.Round(clP0.Y*1000,0);
                    lZ = (long)Math.Round(clP0.Z*1000,0);
                    // Prefix "2" keeps these point numbers apart from the first horizon's;
                    // triangles of horizon 20 refer to them.
                    csLine = string.Format("45{0,7:s} {1,10:D}{2,10:D}{3,10:D}", "2"+m_clPunkte[i].m_csPunktNr, lX, lY, lZ );
                    clWriter.WriteLine(csLine);
                }
            }
            // write DGMs 1. HORIZONT
            // first line (all DREIECK with REB-Index CountPkt1>=0
            for( int i=0; (i<m_clDreieck.Count); i++ ) {
                clTri = m_clDreieck[i];
                // Triangles whose first index is negative are skipped, here and in every other
                // export.
                if( clTri.m_lIndPkt1 < 0 ) continue;
                nCount++;
                // Kennzahl 10 is the first horizon, matching the "1" prefix and the listing header
                // written by StartExportToREB_MassenberechnungResultListing.
                csLine = string.Format("58     10       {0,4:D}  {1,8:D}  {2,8:D}  {3,8:D}", 
                    nCount, "1"+m_clPunkte[clTri.m_lIndPkt1].m_csPunktNr, "1"+m_clPunkte[clTri.m_lIndPkt2].m_csPunktNr, "1"+m_clPunkte[clTri.m_lIndPkt3].m_csPunktNr );
                clWriter.WriteLine(csLine);
            }
            // write DGMs 2. HORIZONT
            nCount = 0;
            for( int i=0; (i<m_clDreieck.Count); i++ ) {
                clTri = m_clDreieck[i];
                if( clTri.m_lIndPkt1 < 0 ) continue;
                nCount++;
                // Kennzahl 20 is the second horizon, built from the same triangles as horizon 10
                // but on the "2" points.
                csLine = string.Format("58     20       {0,4:D}  {1,8:D}  {2,8:D}  {3,8:D}", 
                    nCount, "2"+m_clPunkte[clTri.m_lIndPkt1].m_csPunktNr, "2"+m_clPunkte[clTri.m_lIndPkt2].m_csPunktNr, "2"+m_clPunkte[clTri.m_lIndPkt3].m_csPunktNr );
                clWriter.WriteLine(csLine);
            }
            //  Ende des Datenfiles
            clWriter.Close();
            return true;
        }


        /// <summary>
        /// 
        /// öffnet die Ergebnisliste der Massenberechnung und schreibt den Kopf
        /// mit den beiden Horizonten (Kennzahl 10 und 20) und zwei Leerzeilen.
        /// 
        /// </summary>
        /// <param name="csFilename">Dateiname incl. Pfad und Endung</param>
        /// <param name="clDGM1">erstes DGM (1. Horizont)</param>
        /// <returns>die geöffnete Outputdatei Stream</returns>
        public StreamWriter StartExportToREB_MassenberechnungResultListing( string csFilename, CL_melbeVik clDGM1 ) {
            // Overwrites an existing file; the returned writer stays open for the caller.
            StreamWriter clWriter = new StreamWriter(csFilename, false);
            if(clWriter == null) return null;
            string csLine;
            // Header
            csLine = string.Format("                                       KZ");
            clWriter.WriteLine(csLine);
            // DGM 1
            csLine = string.Format("1. Horizont    {0,20}    10", Path.GetFileNameWithoutExtension(clDGM1.FileName_Dg3) );
            clWriter.WriteLine(csLine);
            // DGM 2
            csLine = string.Format("2. Horizont    {0,20}    20", Path.GetFileNameWithoutExtension(this.FileName_Dg3) );
            clWriter.WriteLine(csLine);
            // first 2 empty lines
            clWriter.WriteLine();
            clWriter.WriteLine();
            return clWriter;
        }




        /// <summary>
        /// exportiert eine einfache Ausdruckliste im PDF-Format
        /// </summary>
        /// <param name="_csHeader">csHeader - header</param>
        /// <param name="csProjekt">Name des Projektes</param>
        /// <param name="csDGM1">Name des DGM für den 1. Horizont</param>
        /// <param name="csDGM2">Name des DGM für den 2. Horizont</param>
        /// <param name="csFilename">(in) voll qualifizierter Name incl. Pfad für den Ergebnisfile</param>
        /// <param name="dAuftrag">das aktuelle Auftrags-Volumen</param>
        /// <param name="dAbtrag">das aktuelle Abtrags-Volumen</param>
        /// <param name="dGrundflaecheAuftrag">das aktuelle Projektionsfläche bei Auftrag</param>
        /// <param name="dGrundflaecheAbtrag">das aktuelle Projektionsfläche bei Abtrag</param>
        /// <param name="dOberflaecheAuftrag1">die Oberfläche unteres DGM bei Auftrag</param>
        /// <param name="dOberflaecheAbtrag1">die Oberfläche bei Abtrag, ausgegeben als oberes DGM</param>
        /// <param name="dOberflaecheAuftrag2">die Oberfläche oberes DGM bei Auftrag</param>
        /// <param name="dOberflaecheAbtrag2">die Oberfläche bei Abtrag, ausgegeben als unteres DGM</param>
        public void ExportREB_ResultPDF( string _csHeader,  string csProjekt, string csDGM1, string csDGM2, string csFilename, 
                                        double dAuftrag, double dAbtrag, double dGrundflaecheAuftrag, double dGrundflaecheAbtrag, 
                                        double dOberflaecheAuftrag1, double dOberflaecheAbtrag1, double dOberflaecheAuftrag2, double dOberflaecheAbtrag2 ) {
            // PDF-Datei
            C1.C1Pdf.C1PdfDocument clPDF = new C1.C1Pdf.C1PdfDocument();

            // Textpositioniereung in pt
            string csHeader = _csHeader;
            string csText      = string.Empty;
            string csWert      = string.Empty;
            StringFormat clAlignFar = new StringFormat();
            Font clFontBold = new Font("Arial", 11, System.Drawing.FontStyle.Bold );
            Font clFontHead = new Font("Arial", 14);
            // The layout is given in millimetres and converted to points for the PDF, e.g. 20 mm
            // is about 56.7 pt.
            float fX1 =  CL_aldenorIO.ConvertMillimeterToPoints(20);
            float fX2 =  CL_aldenorIO.ConvertMillimeterToPoints(80);
            float fY0 =  CL_aldenorIO.ConvertMillimeterToPoints(25);
            float fX11=  CL_aldenorIO.ConvertMillimeterToPoints(35);
            float fX21=  CL_aldenorIO.ConvertMillimeterToPoints(150);
            float fY1 =  CL_aldenorIO.ConvertMillimeterToPoints(30);
            float fY2 =  CL_aldenorIO.ConvertMillimeterToPoints(40);
            float fY3 =  CL_aldenorIO.ConvertMillimeterToPoints(80);
            float fYan =  CL_aldenorIO.ConvertMillimeterToPoints(10);
            // Line spacing of 4.5 mm; a doubled step separates the projected areas, surface areas
            // and volume within a section.
            float fY =  CL_aldenorIO.ConvertMillimeterToPoints(4.5F);
            float fYm =  CL_aldenorIO.ConvertMillimeterToPoints(20);
            PointF ptTL = new PointF(fX1, fY1);
            PointF ptTL2= new PointF(fX2, fY1);
            PointF ptTR = new PointF(fX21, fY3);
            // Far alignment at the 150 mm position right-aligns all numeric values on one edge.
            clAlignFar.Alignment = StringAlignment.Far;

            // write output
            // header
            if( string.IsNullOrEmpty(csHeader) ) csHeader = "melbeVik - Massenberechnung";
            clPDF.DrawString(csHeader, clFontHead, Brushes.Black, ptTL );
            ptTL.Y = fY2;
            ptTL2.X = fX2;
            ptTL2.Y = ptTL.Y;
            csText = "Datum:";
            // The date is the date of printing, not of the calculation.
            csWert = DateTime.Now.ToString("dd.MM.yyyy");
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTL2);
            ptTL.Y += fY;
            ptTL2.Y = ptTL.Y;
            csText = "Datum:";
            clPDF.DrawString("Projekt:", clFontBold, Brushes.Black, ptTL );
            clPDF.DrawString(csProjekt, clFontBold, Brushes.Black, ptTL2);
            ptTL.Y += fY;
            ptTL2.Y = ptTL.Y;
            csText = "verschnittene Horizonte:";
            csWert = "10 - "+csDGM1;
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTL2);
            ptTL.Y += fY;
            ptTL2.Y = ptTL.Y;
            csWert = "20 - "+csDGM2;
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTL2);

            // Result Summary
            ptTL. X = fY0;
            ptTL2.X = fX11;
            ptTR. X = fX21;
            ptTL. Y = fY3;
            // section
            csText = "Ergebnis:";
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL );
            ptTL2.Y = ptTL.Y + fYan;
            ptTR. Y = ptTL2.Y;
            // Abtrag
            csText = "Abtrag:";
            csWert = string.Format( "{0:F3} m³", dAbtrag );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Auftrag
            ptTL2.Y += fY;
            ptTR. Y = ptTL2.Y;
            csText = "Auftrag:";
            csWert = string.Format( "{0:F3} m³", dAuftrag );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Gesamtvolumen
            ptTL2.Y += fY;
            ptTR. Y = ptTL2.Y;
            csText = "Gesamtvolumen:";
            // Total volume is the sum of fill and cut as passed in.
            csWert = string.Format( "{0:F3} m³", (dAuftrag+dAbtrag) );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );

            // Section Auftrag
            ptTL.Y = ptTL2.Y + fYm;
            csText = "Ergebnis Auftrag:";
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL );
            ptTL2.Y = ptTL.Y + fYan;
            ptTR. Y = ptTL2.Y;
            // Projektionsfläche oberes DGM
            csText = "Projektionsfläche oberes DGM:";
            csWert = string.Format( "{0:F3} m²", dGrundflaecheAuftrag );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Projektionsfläche unteres DGM
            ptTL2.Y += fY;
            ptTR. Y = ptTL2.Y;
            csText = "Projektionsfläche unteres DGM:";
            // The same projected area is printed for the upper and the lower surface, since both
            // project onto the same base area.
            csWert = string.Format( "{0:F3} m²", dGrundflaecheAuftrag );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Oberfläche oberes DGM
            ptTL2.Y += fY* 2;
            ptTR. Y = ptTL2.Y;
            csText = "Oberfläche oberes DGM:";
            csWert = string.Format( "{0:F3} m²", dOberflaecheAuftrag2 );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Oberfläche unteres DGM
            ptTL2.Y += fY;
            ptTR. Y = ptTL2.Y;
            csText = "Oberfläche unteres DGM:";
            csWert = string.Format( "{0:F3} m²", dOberflaecheAuftrag1 );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Volumen
            ptTL2.Y += fY* 2;
            ptTR. Y = ptTL2.Y;
            csText = "Volumen:";
            csWert = string.Format( "{0:F3} m³", dAuftrag );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );

            // Section Abtrag
            ptTL.Y = ptTL2.Y + fYm;
            csText = "Ergebnis Abtrag:";
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL );
            ptTL2.Y = ptTL.Y + fYan;
            ptTR. Y = ptTL2.Y;
            // Projektionsfläche oberes DGM
            csText = "Projektionsfläche oberes DGM:";
            csWert = string.Format( "{0:F3} m²", dGrundflaecheAbtrag );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Projektionsfläche unteres DGM
            ptTL2.Y += fY;
            ptTR. Y = ptTL2.Y;
            csText = "Projektionsfläche unteres DGM:";
            csWert = string.Format( "{0:F3} m²", dGrundflaecheAbtrag );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Oberfläche oberes DGM
            ptTL2.Y += fY* 2;
            ptTR. Y = ptTL2.Y;
            csText = "Oberfläche oberes DGM:";
            // For cut, the first surface area is printed as the upper surface and the second as
            // the lower, the reverse of the fill section.
            csWert = string.Format( "{0:F3} m²", dOberflaecheAbtrag1 );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Oberfläche unteres DGM
            ptTL2.Y += fY;
            ptTR. Y = ptTL2.Y;
            csText = "Oberfläche unteres DGM:";
            csWert = string.Format( "{0:F3} m²", dOberflaecheAbtrag2 );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            // Volumen
            ptTL2.Y += fY* 2;
            ptTR. Y = ptTL2.Y;
            csText = "Volumen:";
            csWert = string.Format( "{0:F3} m³", dAbtrag );
            clPDF.DrawString(csText, clFontBold, Brushes.Black, ptTL2 );
            clPDF.DrawString(csWert, clFontBold, Brushes.Black, ptTR, clAlignFar );
            
            // Save to disk
            clPDF.Save(csFilename);
        }

        #endregion


        #region File Import


        /// <summary>
        /// 
        /// DGM importieren aus einem LandXML-File. Es wird nur der nIndexSurFace Abschnitt geladen.
        /// 
        /// </summary>
        /// <param name="csFilename">Name des Ursprungsfiles</param>
        /// <param name="nIndexSurFace">der zu ladende Index für den Abschnitt der 
        /// eine <Surface> enthält</param>
        /// <returns>Ergebnis als DGM_Result OK, wenn keine Fehler auftraten</returns>
        public DGM_Result eLoad_LandXML( string csFilename, int nIndexSurFace ) {
            if( string.IsNullOrEmpty(csFilename) ) return DGM_Result.ERR_Filename_NullOrEmpty;
            // da der Punkt (.) nicht als java-Default-Trennzeichen auftritt!
            CultureInfo clCultureInfo = new CultureInfo("en-US");

            // load file in XmlDocument
            XmlDocument clXMLDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            clXMLDoc.XmlResolver = null;
            clXMLDoc.Load(csFilename);

            // read XML
            XmlNodeList clRowsPnts, clRowsFace;
            // Pnts and Faces are indexed separately; nIndexSurFace must address the same surface
            // in both lists, and an index beyond the count gives a null node.
            clRowsPnts  = clXMLDoc.GetElementsByTagName("Pnts");
            clRowsFace  = clXMLDoc.GetElementsByTagName("Faces");

            char[] delimiterChars = { ' ', '\n', '\r' };
            string[] asLine;
            double dRW=0, dHW=0, dZW=0;
            int nIndPkt = 0;
            string csPunktNr = string.Empty;

            // get Nodes from indexed Pnts node
            XmlNode clRowPnts = clRowsPnts[nIndexSurFace];
            {
                XmlNode clRow = clRowPnts.FirstChild;

                // get Nodes from indexed Pnts node
                while( clRow != null ) {
                    // if Node without Attribute "id" exist --> csPunktNr=null
                    string csLine = clRow.InnerText.Trim();

                    try {
                        // A point without an id attribute gets a null point number instead of
                        // aborting the load.
                        csPunktNr = clRow.Attributes["id"].Value;
                    }
                    catch {
                        csPunktNr = null;
                    }
                    asLine = csLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries );
                    // Each point holds three numbers; fewer make the parse throw, since the
                    // exception is not caught here.
                    dRW = double.Parse( asLine[0], clCultureInfo );
                    dHW = double.Parse( asLine[1], clCultureInfo );
                    dZW = double.Parse( asLine[2], clCultureInfo );

                    // next Node
                    clRow = clRow.NextSibling;

                    // add Point
                    m_clPunkte.AddNewPunkt( new Point3D(dHW, dRW, dZW), csPunktNr, out nIndPkt );
                }
            }

            // Punktanzahl kleiner 3 ?
            if( m_clPunkte.Count < 3 ) return DGM_Result.ERR_LessThan3Points;

            int nIndPkt1, nIndPkt2, nIndPkt3;
            nIndPkt1 = nIndPkt2 = nIndPkt3 = -1;
            // sortt Punkte
            if( !m_clPunkte.SortPktNr() ) {
                m_clPunkte.PurgeSortPktNr();
                return DGM_Result.ERR_SortingPoints_MultiplePointNo;
            }
            // DGMs
            XmlNode clRowFace = clRowsFace[nIndexSurFace];
            {
                XmlNode clRow = clRowFace.FirstChild;
                // get Nodes from indexed Faces node
                while( clRow != null ) {
                    // nächsten Node Faces= Punktnummer
                    string csLine = clRow.InnerText.Trim();
                    asLine = csLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries );
                    string csPnt1 = asLine[0];
                    string csPnt2 = asLine[1];
                    string csPnt3 = asLine[2];
                    
                    // next Node
                    clRow = clRow.NextSibling;


                    // Faces refer to points by their id, found through the sorted point numbers; a
                    // face with any unknown id is silently skipped.
                    nIndPkt1 = m_clPunkte.IndexNrSorted( csPnt1, out bool bGefunden );
                    nIndPkt2 = m_clPunkte.IndexNrSorted( csPnt2, out bGefunden );
                    nIndPkt3 = m_clPunkte.IndexNrSorted( csPnt3, out bGefunden );
                    if( nIndPkt1 >= 0 && nIndPkt2 >= 0 && nIndPkt3 >= 0) AddDreieck( nIndPkt1, nIndPkt2, nIndPkt3);
                }
            }
            // The sort data is released once all faces are resolved.
            m_clPunkte.PurgeSortPktNr();

            return DGM_Result.OK;
        }


        /// <summary>
        /// 
        /// DGM importieren im LandXML Sturktur, es wird nur der nIndexSurFace Abschnitt geladen.
        /// 
        /// </summary>
        /// <param name="csFilename">Name des Ursprungsfiles</param>
        /// <param name="nIndexSurFace">der zu ladende Index für den Abschnitt der 
        /// eine <Surface> enthält und importiert werden soll</param>
        /// <returns>Ergebnis als bool</returns>
        public bool Load_LandXML( string csFilename, int nIndexSurFace ) {
            return ( eLoad_LandXML( csFilename, nIndexSurFace ) == DGM_Result.OK );
        }


        /// <summary>
        /// 
        /// (ERG) DGM exportieren im LandXML-Format, export relevante Daten (aus m_clPunkte und m_clDreieck) in einen LandXML-File
        /// Eksportdatei
        /// 
        /// </summary>
        /// <param name="csFilename">Name der Eksportdatei</param>
        /// <returns>Ergebnis als DGM_Result OK, wenn keine Fehler auftraten</returns>
        public DGM_Result eExportToLandXML( string csFilename ) 	{
            if(string.IsNullOrEmpty(csFilename)) return DGM_Result.ERR_Filename_NullOrEmpty;
            // The file is overwritten, not appended to.
            StreamWriter clWriter = new StreamWriter(csFilename, false);
            if(clWriter == null) return DGM_Result.ERR_OpeningSaveFile;
            // Punkte
            Point3D clP0;
            CL_melbeVik_TRIANG clTri;
            // Anzahl der Dreiecke der LandXML-Datei
            int nCount=0;
            string csLine;
            // big header for alle parts
            {
                clWriter.WriteLine("<?xml version=\"1.0\"?>");
                clWriter.WriteLine("<LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.1\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.landxml.org/schema/LandXML-1.1 http://www.landxml.org/schema/LandXML-1.1/LandXML-1.1.xsd\" date=\"2006-03-11\" time=\"12:03:54\" version=\"1.1\" language=\"English\" readOnly=\"false\"> ");
                clWriter.WriteLine("    <CgPoints>");
                // write points
                for( int i=0; (i<m_clPunkte.Count); i++) {
                    // nur wenn Element berücksichtigt wird im LandXML-Datensatz
                    if( m_clPunkte[i].m_bBeruecksichtigen ) {
                        clP0 = KoordWcs( i );
                        // Coordinates are written Y, X, Z in the application's IO culture,
                        // matching the axis order the LandXML import expects.
                        csLine = string.Format(m_clApp.m_IO_CultureInfo, @"        <CgPoint name=""{0}"">{1} {2} {3}</CgPoint>", m_clPunkte[i].m_csPunktNr, clP0.Y, clP0.X, clP0.Z );
                        clWriter.WriteLine(csLine);
                    }
                }
                clWriter.WriteLine("    </CgPoints>");
            }
            // write DGMs
            {
                clWriter.WriteLine("    <Surfaces>");
                // The surface is named after the export file without path and extension.
                clWriter.WriteLine(@"        <Surface name=""{0}"">", Path.GetFileNameWithoutExtension(csFilename) );
                clWriter.WriteLine("            <SourceData></SourceData>");
                clWriter.WriteLine("            <Definition surfType=\"TIN\">");
                {
                    clWriter.WriteLine("                <Pnts>");
                    string csInit = "                    ";
                    // write points
                    for( int i=0; (i<m_clPunkte.Count); i++) {
                        // nur wenn Element berücksichtigt wird im LandXML-Datensatz
                        if( m_clPunkte[i].m_bBeruecksichtigen ) {
                            clP0 = KoordWcs( i );
                            // The P id is the point's list position plus one, so ids can have gaps
                            // where points are excluded; faces below use the same position plus
                            // one.
                            csLine = string.Format(m_clApp.m_IO_CultureInfo, @"{0}<P id=""{1}"">{2} {3} {4}</P>", csInit, i+1, clP0.Y, clP0.X, clP0.Z );
                            clWriter.WriteLine(csLine);
                        }
                    }
                    clWriter.WriteLine("                </Pnts>");
                    clWriter.WriteLine("                <Faces>");
                    for( int i=0; (i<m_clDreieck.Count); i++ ) {
                        clTri = m_clDreieck[i];
                        if( clTri.m_lIndPkt1 < 0 ) continue;
                        nCount++;
                        // Face corners are list positions plus one, matching the P ids written
                        // above.
                        csLine = string.Format(@"{0}<F n=""{1}"">{2} {3} {4}</F>", csInit, nCount, clTri.m_lIndPkt1+1, clTri.m_lIndPkt2+1, clTri.m_lIndPkt3+1 );
                        clWriter.WriteLine(csLine);
                    }
                    clWriter.WriteLine("                </Faces>");
                }
                {
                    clWriter.WriteLine("            </Definition>");
                }
                clWriter.WriteLine("        </Surface>");
                clWriter.WriteLine("    </Surfaces>");
                // end fo LandXML-Datei
                clWriter.WriteLine("</LandXML>");
            }
            //  Ende des Datenfiles
            clWriter.Close();

            return DGM_Result.OK;
        }



        /// <summary>
        /// 
        /// (ERG) DGM exportieren im LandXML-Format, export relevante Daten (aus m_clPunkte und m_clDreieck) in einen LandXML-File
        /// Eksportdatei
        /// 
        /// </summary>
        /// <param name="csFilename">Name der Eksportdatei</param>
        /// <returns>Ergebnis als bool</returns>
        public bool ExportToLandXML( string csFilename ) 	{
            return (eExportToLandXML( csFilename ) == DGM_Result.OK);
        }



        /// <summary>
        /// 
        /// (IGR) Datenimport: liest ein TIN-Datenfile mit Punkten und Dreiecken
        /// im Format "TIN BEGT Header... ENDT" (Ascii-file) in das DGM ein.
        /// 
        /// </summary>
        /// <param name="csFilename">csFilename - Name des Importfiles</param>
        /// <returns>Ergebnis als DGM_Result OK, wenn keine Fehler auftraten</returns>
        public DGM_Result eLoad_TIN_File( string csFilename ) 	{
            if(string.IsNullOrEmpty(csFilename)) return DGM_Result.ERR_Filename_NullOrEmpty;
            // da der Punkt (.) nicht als java-Default-Trennzeichen auftritt!
            CultureInfo clCultureInfo = new CultureInfo("en-US");

            string csLine = string.Empty;
            string[] asLine = null;
            char[] delimiterChars = { ' ', '\t' };
            bool bMehrDaten = false;
            int nIndPkt;

            // Öffnen der Datei incl. einlesen 
            try {
                using( StreamReader clDGMinput = new StreamReader(csFilename) ) {
                    if( clDGMinput == null ) return DGM_Result.ERR_OpeningInputFile;

                    // find 1. "TIN"
                    while( !csLine.StartsWith("TIN") && (bMehrDaten = (clDGMinput.Peek() > -1)) ) csLine = clDGMinput.ReadLine();
                    if( !bMehrDaten ) return DGM_Result.ERR_ReadingFile;

                    // serach BEGT
                    while( !csLine.StartsWith("BEGT") && (bMehrDaten = (clDGMinput.Peek() > -1)) ) csLine = clDGMinput.ReadLine();
                    if( !bMehrDaten ) return DGM_Result.ERR_ReadingFile;

                    // header data: read TNAM
                    while( !csLine.StartsWith("VERT") && (bMehrDaten = (clDGMinput.Peek() > -1)) ) {
                        csLine = clDGMinput.ReadLine();
                        // TNAM name
                        if( csLine.StartsWith("TNAM") ) {
                            asLine = csLine.Split( delimiterChars, StringSplitOptions.RemoveEmptyEntries );
                            FileName_Pkt = asLine[1] + ".koo";
                        }
                    }
                    if( !bMehrDaten ) return DGM_Result.ERR_ReadingFile;

                    asLine = csLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries );
                    // The VERT line carries the number of point records that follow directly, one
                    // point per line.
                    int nCount = int.Parse( asLine[1] );
                    for( int i=0; (i<nCount); i++ ) {
                        if( !bMehrDaten ) return DGM_Result.ERR_ReadingFile;
                        csLine = clDGMinput.ReadLine();
                        asLine = csLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries );
                        double dRW = double.Parse( asLine[0], clCultureInfo );
                        double dHW = double.Parse( asLine[1], clCultureInfo );
                        double dZW = double.Parse( asLine[2], clCultureInfo );
                        bool bKoordMitBeruecksichtigen = true;
                        // An optional fourth value marks the point: 0 means included, any other
                        // value excluded, the inverse of what ExportToTINfile writes.
                        if( asLine.Length > 3 ) {
                            int nAttrMark = int.Parse( asLine[3] );
                            bKoordMitBeruecksichtigen = (nAttrMark == 0);
                        }
                        // Points are taken in file order, so their list index is the file position
                        // minus one; triangles below rely on this.
                        m_clPunkte.AddNewPunkt( new Point3D(dRW, dHW, dZW), null, out nIndPkt );
                        // Attribut berücksichtigen bei Berechnungen (drin/draussen) setzen
                        m_clPunkte[nIndPkt].Beruecksichtigen = bKoordMitBeruecksichtigen;
                    }
                    // überprüfen des Extent
                    m_clPunkte.DefineMinMax();
                    // Punktanzahl kleiner 3 ?
                    if( m_clPunkte.Count < 3 ) return DGM_Result.ERR_LessThan3Points;
                    if( !bMehrDaten ) return DGM_Result.ERR_ReadingFile;

                    // TRI_... suchen
                    while( (!csLine.StartsWith("TRI") && !csLine.StartsWith("ENDT")) && (bMehrDaten = (clDGMinput.Peek() > -1)) ) csLine = clDGMinput.ReadLine();
                    if( csLine.StartsWith("TRI") ) {
                        asLine = csLine.Split( delimiterChars, StringSplitOptions.RemoveEmptyEntries );
                        int nCount_DGM = int.Parse( asLine[1] );
                        for( int j=0; (j<nCount_DGM); j++ ) {
                            if( !bMehrDaten ) return DGM_Result.ERR_ReadingFile;
                            csLine = clDGMinput.ReadLine();
                            asLine = csLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries );
                            // Punkt-Nummer
                            int nPkt1 = int.Parse( asLine[0] ) - 1;
                            int nPkt2 = int.Parse( asLine[1] ) - 1;
                            int nPkt3 = int.Parse( asLine[2] ) - 1;
                            AddDreieck( nPkt1, nPkt2, nPkt3 );
                        }
                    }
                }
            }
            catch( Exception ) {
                return DGM_Result.ERR_ReadingFile;
            }
            return DGM_Result.OK;
        }


        /// <summary>
        /// 
        /// (IGR) Datenimport: liest ein TIN-Datenfile mit Punkten und Dreiecken
        /// im Format "TIN BEGT Header... ENDT" (Ascii-file) in das DGM ein.
        /// 
        /// </summary>
        /// <param name="csFilename">csFilename - Name des Importfiles</param>
        /// <returns>Ergebnis als bool mit true, wenn keine Fehler auftraten</returns>
        public bool Load_TIN_File( string csFilename ) 	{
            return (eLoad_TIN_File( csFilename ) == DGM_Result.OK);
        }



        #endregion


        #region File Export

        /// <summary>
        /// 
        /// (ERG) DGM exportieren im *.Pkt-TIN-format, export relevante Daten (aus m_clPunkte und m_clDreieck) 
        /// "BEGT Header... ENDT" Ascii-file in einen *.koo
        /// 
        /// </summary>
        /// <param name="csFilename">Name der Eksportdatei</param>
        /// <returns>Ergebnis als DGM_Result OK, wenn keine Fehler auftraten</returns>
        public DGM_Result ExportToTINfile( string csFilename ) 	{
            if(string.IsNullOrEmpty(csFilename)) return DGM_Result.ERR_Filename_NullOrEmpty;

            string csLine;
            using( StreamWriter clWriterTIN = new StreamWriter(csFilename, false) ) {
                if(clWriterTIN==null) return DGM_Result.ERR_OpeningSaveFile;
                // header
                clWriterTIN.WriteLine("TIN");
                clWriterTIN.WriteLine("BEGT");
                clWriterTIN.WriteLine( "TNAM " + BaseName );

                // All points are written, included or not; the fourth value 0 marks included, 1
                // excluded, so the file can be loaded back with the same flags.
                csLine = string.Format("VERT {0}", m_clPunkte.Count);
                clWriterTIN.WriteLine(csLine);
                // data points
                Point3D clPkt;
                for( int i=0; (i<m_clPunkte.Count); i++ ) {
                    clPkt = KoordWcs( i );
                    // Six decimal places with a dot separator regardless of culture.
                    csLine = string.Format(CultureInfo.InvariantCulture, "{0:F6} {1:F6} {2:F6} {3}", clPkt.X, clPkt.Y, clPkt.Z, ((m_clPunkte[i].Beruecksichtigen) ? 0 : 1) );
                    clWriterTIN.WriteLine( csLine );
                }
                csLine = string.Format("TRI {0}", m_clDreieck.FindAll( t => t.m_lIndPkt1 >= 0 ).Count );
                clWriterTIN.WriteLine(csLine);
                CL_melbeVik_TRIANG clTri;
                for( int i=0; (i<m_clDreieck.Count); i++ ) {
                    clTri = m_clDreieck[i];
                    if( clTri.m_lIndPkt1 < 0 ) continue;
                    // Corners are written 1-based, the form eLoad_TIN_File converts back to list
                    // indexes.
                    csLine = string.Format("{0} {1} {2}", clTri.m_lIndPkt1+1, clTri.m_lIndPkt2+1, clTri.m_lIndPkt3+1 );
                    clWriterTIN.WriteLine( csLine );
                }
                // ENDT
                clWriterTIN.WriteLine("ENDT");
            }
            return DGM_Result.OK;
        }
        #endregion

        #endregion

    }
}
