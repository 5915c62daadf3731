/*
 * Keeps a set of point symbols, each a code, a relative drawing-file path, a scale and a layer
 * name, and uses them to insert point blocks into a VectorDraw document. DefineStandard or
 * DefineStandard_Navi fills the set and sets RootPath and DefaultSymbol.
 * LoadUserSymbolTableFromFile then builds a second collection of the same class in UserSymbolTable
 * and gives it that same default, so the defaults stay null until a Define method has run. Lookups
 * by code or by drawing file name search the user table before the own items and fall back to a
 * default symbol instead of failing. The Draw overloads resolve a symbol this way and pass its
 * file, scale and layer to CL_aldenorVDRAW.BlockInsert_HDL, and SavePointTableToFile writes the
 * own items to a semicolon-separated file.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Globalization;
using VectorDraw.Professional.vdObjects;
using aldenor.GEO;
using aldenor.VDRAW;
using LINQtoCSV;


namespace obmeno.Geo
{
    /// <summary>
    /// Enthält alle Punktdarstellungen, die als vdcl-Dateien abgelegt wurden
    /// </summary>
    public class CL_obmenoPointSymbolCollection
    {
        /// <summary>
        /// Szenenpfad zu Punktdarstellungen
        /// </summary>
        private string m_RootPath;
        /// <summary>
        /// Szenenpfad zu Punktdarstellungen
        /// </summary>
        public string RootPath
        {
            get { return m_RootPath; }
            // Set by both Define methods and, for the nested user table, by the loader; the full
            // file names built in this class join RootPath with a symbol's relative path.
            set { m_RootPath = value; }
        }
        /// <summary>
        /// Standard-Symbol
        /// </summary>
        private CL_obmenoPointSymbol m_DefaultSymbol;
        /// <summary>
        /// Standard-Symbol
        /// </summary>
        public CL_obmenoPointSymbol DefaultSymbol
        {
            get { return m_DefaultSymbol; }
            // Fallback handed out by the lookups when a code or file name is not found; it is null
            // until a Define method runs or the loader copies it into a user table.
            set { m_DefaultSymbol = value; }
        }
        /// <summary>
        /// Collection mit Symbolen
        /// </summary>
        internal Dictionary<string, CL_obmenoPointSymbol> m_Items = new Dictionary<string, CL_obmenoPointSymbol>();

        /// <summary>
        /// eigene PointSymbol-Tabelle
        /// </summary>
        public CL_obmenoPointSymbolCollection UserSymbolTable = null;


        /// <summary>
        /// Konstruktor
        /// </summary>
        public CL_obmenoPointSymbolCollection()
        {
        }


        /// <summary>
        /// füllt den Aufbau mit Symbolen, die standardmäßig für mt-ro verwendet werden
        /// </summary>
        public void DefineStandard(string csRootPath)
        {
            // RootPath is set before any symbol is built, and each symbol receives this collection
            // as its last constructor argument.
            this.RootPath = csRootPath;

            // Dictionary.Add throws on a duplicate key, so clearing first lets the set be defined
            // again without failing.
            this.m_Items.Clear();
            #region Standard Symbole
            // Arguments are code, path below RootPath, scale, layer name and owner. Lookups scan
            // the values by code, so the key only names the entry. The codes RingGreen,
            // RingOrange, RingMagenta, CrossBlue, CrossGreen and CrossMagenta in this first block
            // appear again further down with other files, and a code lookup returns the first
            // match met while enumerating the dictionary.
            this.m_Items.Add("button_pkt01", new CL_obmenoPointSymbol("RingGreen", "SystemDrawings\\PS_greenRing.vdcl", 0.250, "OBMENO_PointsRingGreen", this));
            this.m_Items.Add("button_pkt02", new CL_obmenoPointSymbol("RingOrange", "SystemDrawings\\PS_orangeRing.vdcl", 0.250, "OBMENO_PointsRingOrange", this));
            this.m_Items.Add("button_pkt03", new CL_obmenoPointSymbol("RingMagenta", "SystemDrawings\\PS_magentaRing.vdcl", 0.250, "OBMENO_PointsRingMagenta", this));
            this.m_Items.Add("button_pkt04", new CL_obmenoPointSymbol("Gully", "SystemDrawings\\PS_gulli.vdcl", 0.500, "OBMENO_PointsGully", this));
            this.m_Items.Add("button_pkt05", new CL_obmenoPointSymbol("CrossBlue", "SystemDrawings\\PS_blueKreisKreuz100_0.3.vdcl", 0.500, "OBMENO_PointsCrossBlue", this));
            this.m_Items.Add("button_pkt06", new CL_obmenoPointSymbol("CrossGreen", "SystemDrawings\\PS_greenKreisKreuz100_0.3.vdcl", 0.500, "OBMENO_PointsCrossGreen", this));
            this.m_Items.Add("button_pkt07", new CL_obmenoPointSymbol("CrossMagenta", "SystemDrawings\\PS_magentaKreisKreuz100_0.3.vdcl", 0.500, "OBMENO_PointsCrossMagenta", this));
            this.m_Items.Add("button_pktDGM", new CL_obmenoPointSymbol("DGM", "SystemDrawings\\PS_DGM.vdcl", 0.500, "OBMENO_PointsDGM", this));

            // Ring, RingCross, Cross and Square each come in the same nine colours (Black, Red,
            // Blue, Green, Magenta, Orange, Türkis, Yellow, LightGreen), with keys suffixed 01 to
            // 09.
            this.m_Items.Add("button_pkt_Ring01", new CL_obmenoPointSymbol("RingBlack", "SystemDrawings\\PS_Ring_Black.vdcl", 0.250, "OBMENO_PointsRingBlack", this));
            this.m_Items.Add("button_pkt_Ring02", new CL_obmenoPointSymbol("RingRed", "SystemDrawings\\PS_Ring_Red.vdcl", 0.250, "OBMENO_PointsRingRed", this));
            this.m_Items.Add("button_pkt_Ring03", new CL_obmenoPointSymbol("RingBlue", "SystemDrawings\\PS_Ring_Blue.vdcl", 0.250, "OBMENO_PointsRingBlue", this));
            this.m_Items.Add("button_pkt_Ring04", new CL_obmenoPointSymbol("RingGreen", "SystemDrawings\\PS_Ring_Green.vdcl", 0.250, "OBMENO_PointsRingGreen", this));
            this.m_Items.Add("button_pkt_Ring05", new CL_obmenoPointSymbol("RingMagenta", "SystemDrawings\\PS_Ring_Magenta.vdcl", 0.250, "OBMENO_PointsRingMagenta", this));
            this.m_Items.Add("button_pkt_Ring06", new CL_obmenoPointSymbol("RingOrange", "SystemDrawings\\PS_Ring_Orange.vdcl", 0.250, "OBMENO_PointsRingOrange", this));
            this.m_Items.Add("button_pkt_Ring07", new CL_obmenoPointSymbol("RingTürkis", "SystemDrawings\\PS_Ring_Türkis.vdcl", 0.250, "OBMENO_PointsRingTürkis", this));
            this.m_Items.Add("button_pkt_Ring08", new CL_obmenoPointSymbol("RingYellow", "SystemDrawings\\PS_Ring_Yellow.vdcl", 0.250, "OBMENO_PointsRingYellow", this));
            this.m_Items.Add("button_pkt_Ring09", new CL_obmenoPointSymbol("RingLightGreen", "SystemDrawings\\PS_Ring_LightGreen.vdcl", 0.250, "OBMENO_PointsRingLightGreen", this));

            // RingCross symbols use scale 0.5, while the plain Ring, Cross and Square groups use
            // 0.25.
            this.m_Items.Add("button_pkt_RingCross01", new CL_obmenoPointSymbol("RingCrossBlack", "SystemDrawings\\PS_RingCross_Black.vdcl", 0.500, "OBMENO_PointsRingCrossBlack", this));
            this.m_Items.Add("button_pkt_RingCross02", new CL_obmenoPointSymbol("RingCrossRed", "SystemDrawings\\PS_RingCross_Red.vdcl", 0.500, "OBMENO_PointsRingCrossRed", this));
            this.m_Items.Add("button_pkt_RingCross03", new CL_obmenoPointSymbol("RingCrossBlue", "SystemDrawings\\PS_RingCross_Blue.vdcl", 0.500, "OBMENO_PointsRingCrossBlue", this));
            this.m_Items.Add("button_pkt_RingCross04", new CL_obmenoPointSymbol("RingCrossGreen", "SystemDrawings\\PS_RingCross_Green.vdcl", 0.500, "OBMENO_PointsRingCrossGreen", this));
            this.m_Items.Add("button_pkt_RingCross05", new CL_obmenoPointSymbol("RingCrossMagenta", "SystemDrawings\\PS_RingCross_Magenta.vdcl", 0.500, "OBMENO_PointsRingCrossMagenta", this));
            this.m_Items.Add("button_pkt_RingCross06", new CL_obmenoPointSymbol("RingCrossOrange", "SystemDrawings\\PS_RingCross_Orange.vdcl", 0.500, "OBMENO_PointsRingCrossOrange", this));
            this.m_Items.Add("button_pkt_RingCross07", new CL_obmenoPointSymbol("RingCrossTürkis", "SystemDrawings\\PS_RingCross_Türkis.vdcl", 0.500, "OBMENO_PointsRingCrossTürkis", this));
            this.m_Items.Add("button_pkt_RingCross08", new CL_obmenoPointSymbol("RingCrossYellow", "SystemDrawings\\PS_RingCross_Yellow.vdcl", 0.500, "OBMENO_PointsRingCrossYellow", this));
            this.m_Items.Add("button_pkt_RingCross09", new CL_obmenoPointSymbol("RingCrossLightGreen", "SystemDrawings\\PS_RingCross_LightGreen.vdcl", 0.500, "OBMENO_PointsRingCrossLightGreen", this));

            this.m_Items.Add("button_pkt_Cross01", new CL_obmenoPointSymbol("CrossBlack", "SystemDrawings\\PS_Cross_Black.vdcl", 0.250, "OBMENO_PointsCrossBlack", this));
            this.m_Items.Add("button_pkt_Cross02", new CL_obmenoPointSymbol("CrossRed", "SystemDrawings\\PS_Cross_Red.vdcl", 0.250, "OBMENO_PointsCrossRed", this));
            this.m_Items.Add("button_pkt_Cross03", new CL_obmenoPointSymbol("CrossBlue", "SystemDrawings\\PS_Cross_Blue.vdcl", 0.250, "OBMENO_PointsCrossBlue", this));
            this.m_Items.Add("button_pkt_Cross04", new CL_obmenoPointSymbol("CrossGreen", "SystemDrawings\\PS_Cross_Green.vdcl", 0.250, "OBMENO_PointsCrossGreen", this));
            this.m_Items.Add("button_pkt_Cross05", new CL_obmenoPointSymbol("CrossMagenta", "SystemDrawings\\PS_Cross_Magenta.vdcl", 0.250, "OBMENO_PointsCrossMagenta", this));
            this.m_Items.Add("button_pkt_Cross06", new CL_obmenoPointSymbol("CrossOrange", "SystemDrawings\\PS_Cross_Orange.vdcl", 0.250, "OBMENO_PointsCrossOrange", this));
            this.m_Items.Add("button_pkt_Cross07", new CL_obmenoPointSymbol("CrossTürkis", "SystemDrawings\\PS_Cross_Türkis.vdcl", 0.250, "OBMENO_PointsCrossTürkis", this));
            this.m_Items.Add("button_pkt_Cross08", new CL_obmenoPointSymbol("CrossYellow", "SystemDrawings\\PS_Cross_Yellow.vdcl", 0.250, "OBMENO_PointsCrossYellow", this));
            this.m_Items.Add("button_pkt_Cross09", new CL_obmenoPointSymbol("CrossLightGreen", "SystemDrawings\\PS_Cross_LightGreen.vdcl", 0.250, "OBMENO_PointsCrossLightGreen", this));

            this.m_Items.Add("button_pkt_Square01", new CL_obmenoPointSymbol("SquareBlack", "SystemDrawings\\PS_Square_Black.vdcl", 0.250, "OBMENO_PointsSquareBlack", this));
            this.m_Items.Add("button_pkt_Square02", new CL_obmenoPointSymbol("SquareRed", "SystemDrawings\\PS_Square_Red.vdcl", 0.250, "OBMENO_PointsSquareRed", this));
            this.m_Items.Add("button_pkt_Square03", new CL_obmenoPointSymbol("SquareBlue", "SystemDrawings\\PS_Square_Blue.vdcl", 0.250, "OBMENO_PointsSquareBlue", this));
            this.m_Items.Add("button_pkt_Square04", new CL_obmenoPointSymbol("SquareGreen", "SystemDrawings\\PS_Square_Green.vdcl", 0.250, "OBMENO_PointsSquareGreen", this));
            this.m_Items.Add("button_pkt_Square05", new CL_obmenoPointSymbol("SquareMagenta", "SystemDrawings\\PS_Square_Magenta.vdcl", 0.250, "OBMENO_PointsSquareMagenta", this));
            this.m_Items.Add("button_pkt_Square06", new CL_obmenoPointSymbol("SquareOrange", "SystemDrawings\\PS_Square_Orange.vdcl", 0.250, "OBMENO_PointsSquareOrange", this));
            this.m_Items.Add("button_pkt_Square07", new CL_obmenoPointSymbol("SquareTürkis", "SystemDrawings\\PS_Square_Türkis.vdcl", 0.250, "OBMENO_PointsSquareTürkis", this));
            this.m_Items.Add("button_pkt_Square08", new CL_obmenoPointSymbol("SquareYellow", "SystemDrawings\\PS_Square_Yellow.vdcl", 0.250, "OBMENO_PointsSquareYellow", this));
            this.m_Items.Add("button_pkt_Square09", new CL_obmenoPointSymbol("SquareLightGreen", "SystemDrawings\\PS_Square_LightGreen.vdcl", 0.250, "OBMENO_PointsSquareLightGreen", this));

            #endregion

            // Default
            this.DefaultSymbol = new CL_obmenoPointSymbol("PointDefault", "SystemDrawings\\PS_Default.vdcl", 0.5, "OBMENO_PointsDefault", this);
        }
        /// <summary>
        /// füllt den Aufbau mit Symbolen, die standardmäßig für mt-navi verwendet werden
        /// </summary>
        public void DefineStandard_Navi(string csRootPath)
        {
            // Same contract as DefineStandard, with a smaller set and different keys; calling
            // either one replaces whatever the other defined.
            this.RootPath = csRootPath;

            this.m_Items.Clear();
            #region Standard Symbole
            this.m_Items.Add("BUT_RingGruen", new CL_obmenoPointSymbol("RingGreen", "SystemDrawings\\PS_greenRing.vdcl", 0.25, "OBMENO_PointsRingGreen", this));
            this.m_Items.Add("BUT_RingOrange", new CL_obmenoPointSymbol("RingOrange", "SystemDrawings\\PS_orangeRing.vdcl", 0.25, "OBMENO_PointsRingOrange", this));
            this.m_Items.Add("BUT_RingMagenta", new CL_obmenoPointSymbol("RingMagenta", "SystemDrawings\\PS_magentaRing.vdcl", 0.25, "OBMENO_PointsRingMagenta", this));
            this.m_Items.Add("BUT_Gulli", new CL_obmenoPointSymbol("Gully", "SystemDrawings\\PS_gulli.vdcl", 0.5, "OBMENO_PointsGully", this));
            this.m_Items.Add("BUT_KreuzBlauInnen", new CL_obmenoPointSymbol("CrossBlue", "SystemDrawings\\PS_blueKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossBlue", this));
            this.m_Items.Add("BUT_KreuzGruen", new CL_obmenoPointSymbol("CrossGreen", "SystemDrawings\\PS_greenKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossGreen", this));
            this.m_Items.Add("BUT_Point_KreuzMagenta", new CL_obmenoPointSymbol("CrossMagenta", "SystemDrawings\\PS_magentaKreisKreuz100_0.3.vdcl", 0.5, "OBMENO_PointsCrossMagenta", this));
            // Reference, StakeOut and DgmCrossed occur only in this set, so lookups for those
            // codes succeed only after DefineStandard_Navi has run.
            this.m_Items.Add("BUT_Festpunkt", new CL_obmenoPointSymbol("Reference", "SystemDrawings\\PS_Festpunkt.vdcl", 0.5, "OBMENO_PointsReference", this));
            this.m_Items.Add("BUT_Absteckpunkt", new CL_obmenoPointSymbol("StakeOut", "SystemDrawings\\PS_Absteckpunkt.vdcl", 0.5, "OBMENO_PointsStakeOut", this));
            this.m_Items.Add("BUT_DgmCrossed", new CL_obmenoPointSymbol("DgmCrossed", "SystemDrawings\\PS_DgmCrossed.vdcl", 0.5, "OBMENO_DgmCrossed", this));

            // Both mower symbols share the layer OBMENO_DgmCrossed with the DgmCrossed entry above
            // but are drawn at scale 0.25.
            this.m_Items.Add("MowerLeft", new CL_obmenoPointSymbol("DgmCrossedMowerLeft", "SystemDrawings\\PS_mower_left.vdcl", 0.25, "OBMENO_DgmCrossed", this));
            this.m_Items.Add("MowerRight", new CL_obmenoPointSymbol("DgmCrossedMowerRight", "SystemDrawings\\PS_mower_right.vdcl", 0.25, "OBMENO_DgmCrossed", this));

            #endregion

            // Default 
            this.DefaultSymbol = new CL_obmenoPointSymbol("PointDefault", "SystemDrawings\\PS_Default.vdcl", 0.5, "OBMENO_PointsDefault", this);
        }

        #region Eigenschaften
        /// <summary>
        /// Zurückgabe gesamte Collection
        /// </summary>
        public Dictionary<string, CL_obmenoPointSymbol> Items
        {
            // Hands out the live dictionary rather than a copy, so changes made through it, such
            // as the Clear in the loader, act on this collection.
            get { return this.m_Items; }
        }
        /// <summary>
        /// Zurückgabe Standard-Symbol mit vollem Pfad
        /// </summary>
        public string FullFilenameDefault
        {
            get  // der voll qualifizierte Dateiname                     
            {
                // Joins RootPath with the default symbol's relative path without checking that the
                // file exists.
                return System.IO.Path.Combine(this.RootPath, this.DefaultSymbol.PathRelative_Symbol);
            }
        }
        #endregion


        #region Benutzen der Tabelle
        /// <summary>
        /// Prüft ob Benutzer eine Symboltabelle angelegt hat
        /// </summary>        
        public bool UserSymbolTableExists
        {
            // A user table that was loaded but holds no entries counts as absent, so every lookup
            // then goes straight to the own items.
            get { return UserSymbolTable != null && UserSymbolTable.Items.Count > 0; }
        }
        

        /// <summary>
        /// Voll qualifizierteren Namen eines PointSymbols aufgrund des relativen Pfads zurückgeben
        /// </summary>
        /// <param name="csPathRelative"></param>
        /// <returns></returns>
        public string FullFilename(string csPathRelative)
        {
            // Plain join of RootPath and the given relative path, with no lookup and no existence
            // check.
            string fullFile =  System.IO.Path.Combine(this.RootPath, csPathRelative);
            return fullFile;
        }
        /// <summary>
        /// Voll qualifizierteren Namen eines PointSymbols aufgrund des Codes zurückgeben. Wenn der Code nicht existiert wird ein leerer stirng zurückgegeben.
        /// </summary>
        /// <param name="csCode"></param>
        /// <returns></returns>
        public string FullFilenameByCode(string csCode)
        {
            // GetItem never reports "not found" on its own; it substitutes a default symbol, so an
            // unknown code yields the default's path here.
            CL_obmenoPointSymbol clPointSymbol = GetItem(csCode);

            // The empty string is returned only when GetItem yields null, which happens when the
            // chosen default is null. A found symbol's path is joined with this collection's
            // RootPath, not taken from the symbol's FullFilename.
            if (clPointSymbol == null) return string.Empty;
            else  return System.IO.Path.Combine(this.RootPath, clPointSymbol.PathRelative_Symbol);
        }
        /// <summary>
        /// Zurückgabe des PointSymbols aufgrund des Codes, wenn nicht gefunden wird Null zurückgegebn
        /// </summary>        
        private CL_obmenoPointSymbol GetItemOrNull(string csCode)
        {
            // Linear scan over the values, not the keys: the first symbol whose Code equals csCode
            // (ordinal, case-sensitive) wins, and a null csCode matches nothing.
            CL_obmenoPointSymbol clFound = null;

            foreach (KeyValuePair<string, CL_obmenoPointSymbol> keyValue in this.m_Items)
            {
                if (keyValue.Value.Code.Equals(csCode))
                {
                    clFound = keyValue.Value;
                    break;
                }
            }
            return clFound;
        }
        /// <summary>
        /// Zurückgabe des PointSymbols aufgrund des Codes
        /// </summary>        
        public bool GetItem(string csCode, out CL_obmenoPointSymbol clPointSymbol)
        {
            // The out value is cleared first, so a failed user-table lookup cannot leave a stale
            // symbol behind.
            clPointSymbol = null;

            // prüfen ob in der benutzer defined thabelle
            if (this.UserSymbolTableExists)
            {
                // Searched first, so a user symbol with the same code hides the standard one.
                clPointSymbol = this.UserSymbolTable.GetItemOrNull(csCode);   // liefert Null wenn nicht erkannt
            }
            // noch nicht gefunden, zu standard
            if (clPointSymbol == null) clPointSymbol = GetItemOrNull(csCode);  // liefert Null wenn nicht erkannt

            // True only for a real match; on false the out value still holds a default, so callers
            // can draw with it either way. Unlike GetItem(string), no file is checked.
            if (clPointSymbol != null) return true;
            else
            {
                // The user table's default is used without checking it; the loader sets it to the
                // standard default.
                if (UserSymbolTableExists) clPointSymbol = UserSymbolTable.DefaultSymbol;
                else clPointSymbol = DefaultSymbol;
                
                return false;
            }
        }
        /// <summary>
        /// Zurückgabe des PointSymbols aufgrund des Codes, vor der Rückgabe von Default wird geprüft ob der Pfad zum Symbol existiert
        /// Diese Prüfung kann zeitkritisch sein
        /// </summary>        
        public CL_obmenoPointSymbol GetItem(string csCode)
        {
            // Resolves in this order: user table, then own items, and accepts the match only if
            // its drawing file exists on disk. Otherwise it returns the user table's default when
            // that file exists, else this collection's default, which is not checked.
            CL_obmenoPointSymbol clPointSymbol = null;
            // prüfen ob in der benutzer defined thabelle
            if (this.UserSymbolTableExists)
            {
                clPointSymbol = this.UserSymbolTable.GetItemOrNull(csCode);   // liefert Null wenn nicht erkannt
            }
            // noch nicht gefunden, zu standard
            if (clPointSymbol == null) clPointSymbol = GetItemOrNull(csCode);  // liefert Null wenn nicht erkannt
            // jetzt überprüfen ob pfad existiert
            if (clPointSymbol != null)
            {
                // File.Exists touches the file system on every call, which is why this overload
                // can be slow when called for many points.
                if (File.Exists(clPointSymbol.FullFilename)) return clPointSymbol;    // alles ok                
            }
            // Standard-Symbol wurde nicht gefunden
            if (this.UserSymbolTableExists)
            {
                // prüfen ob in der benutzer definierten Tabelle ein Standard-Symbol gibt und der Pfad existiert
                if (File.Exists(UserSymbolTable.DefaultSymbol.FullFilename)) clPointSymbol = UserSymbolTable.DefaultSymbol;
                else clPointSymbol = DefaultSymbol;
            }
            else clPointSymbol = DefaultSymbol;

            // Null only when the chosen default is null.
            return clPointSymbol;
        }

        #endregion



        /// <summary>
        /// Voll qualifizierteren Namen eines PointSymbols aufgrund des Symboles zurückgeben. Wenn der Code nicht existiert wird ein leerer stirng zurückgegeben.
        /// Für Symbole aus "DrawingSymbols" wird der Benutzer-Symbolpfad unter C:\obmeno-pilot-data\UserSymbols verwendet.
        /// </summary>
        /// <param name="csSymbol"></param>
        /// <returns></returns>
        public string FullFilenameBySymbol(string csSymbol)
        {
            // Looks the symbol up by drawing file name through GetItem_Symbol, which also
            // substitutes a default, so an unknown name yields the default's path.
            CL_obmenoPointSymbol clPointSymbol = GetItem_Symbol(csSymbol);

            // As with FullFilenameByCode, the empty string appears only when the resolved default
            // is null.
            if (clPointSymbol == null) return string.Empty;
            else if (clPointSymbol.PathRelative_Symbol.Contains("DrawingSymbols"))
            {
                // Any relative path containing "DrawingSymbols" (case-sensitive substring) is
                // joined with a fixed user-symbols folder on drive C instead of RootPath. For
                // example, "DrawingSymbols\\A.vdcl" resolves below that folder.
                return System.IO.Path.Combine(@"C:\obmeno-pilot-data\UserSymbols", clPointSymbol.PathRelative_Symbol);
            }
            else return System.IO.Path.Combine(this.RootPath, clPointSymbol.PathRelative_Symbol);
        }
        /// <summary>
        /// Zurückgabe des PointSymbols aufgrund des Symboles, wenn nicht gefunden wird Null zurückgegebn
        /// </summary>        
        private CL_obmenoPointSymbol GetItemOrNull_Symbol(string csSymbol)
        {
            // Matches on the file-name part only: "PS_Ring_Red.vdcl" finds the entry with
            // "SystemDrawings\\PS_Ring_Red.vdcl". The folder is ignored, so two entries with the
            // same file name in different folders resolve to the first one enumerated.
            CL_obmenoPointSymbol clFound = null;

            foreach (KeyValuePair<string, CL_obmenoPointSymbol> keyValue in this.m_Items)
            {
                string symbol = Path.GetFileName(keyValue.Value.PathRelative_Symbol);

                if (symbol.Equals(csSymbol))
                {
                    clFound = keyValue.Value;
                    break;
                }
            }
            return clFound;
        }
        /// <summary>
        /// Zurückgabe des PointSymbols aufgrund des Symboles
        /// </summary>   
        public bool GetItem_Symbol(string csCode, out CL_obmenoPointSymbol clPointSymbol)
        {
            // Same contract as GetItem(string, out) but matched on the drawing file name; despite
            // its name, csCode must be a bare file name with extension.
            clPointSymbol = null;

            // prüfen ob in der benutzer defined thabelle
            if (this.UserSymbolTableExists)
            {
                clPointSymbol = this.UserSymbolTable.GetItemOrNull_Symbol(csCode);   // liefert Null wenn nicht erkannt
            }
            // noch nicht gefunden, zu standard
            if (clPointSymbol == null) clPointSymbol = GetItemOrNull_Symbol(csCode);  // liefert Null wenn nicht erkannt

            if (clPointSymbol != null) return true;
            else
            {
                if (UserSymbolTableExists) clPointSymbol = UserSymbolTable.DefaultSymbol;
                else clPointSymbol = DefaultSymbol;
                
                return false;
            }
        }


        /// <summary>
        /// Zurückgabe des PointSymbols aufgrund des Symboles, vor der Rückgabe von Default wird geprüft ob der Pfad zum Symbol existiert
        /// Diese Prüfung kann zeitkritisch sein
        /// </summary>
        public CL_obmenoPointSymbol GetItem_Symbol(string csSymbol)
        {
            // Mirrors GetItem(string): user table first, own items next, file existence checked,
            // then the user default if its file exists, else this collection's default.
            CL_obmenoPointSymbol clPointSymbol = null;

            // prüfen ob in der benutzer defnierten Tabelle
            if (this.UserSymbolTableExists)
            {
                clPointSymbol = this.UserSymbolTable.GetItemOrNull_Symbol(csSymbol);   // liefert Null wenn nicht erkannt
            }
            // noch nicht gefunden, zum standard
            if (clPointSymbol == null) clPointSymbol = GetItemOrNull_Symbol(csSymbol);  // liefert Null wenn nicht erkannt
            // jetzt überprüfen ob pfad existiert
            if (clPointSymbol != null)
            {
                // Here too a user match with a missing file skips the own items and goes to the
                // defaults.
                if (File.Exists(clPointSymbol.FullFilename)) return clPointSymbol;    // alles ok
            }
            // weder noch

            if (this.UserSymbolTableExists)
            {
                // prüfen ob in der benutzer definierten Tabelle ein Standard-Symbol gibt und der Pfad existiert
                if (File.Exists(UserSymbolTable.DefaultSymbol.FullFilename)) clPointSymbol = UserSymbolTable.DefaultSymbol;
                else clPointSymbol = DefaultSymbol;
            }
            else clPointSymbol = DefaultSymbol;

            // Returns null only when the chosen default is null.
            return clPointSymbol;

        }



        #region Zeichnen
        /// <summary>
        /// Punktsymbol zeichnen: Mit Code und Punktnummer
        /// </summary>
        /// <param name="m_vdDocument"></param>
        /// <param name="clPoint"></param>
        /// <param name="clPointSymbol"></param>
        /// <param name="csPointNo"></param>
        /// <param name="csLayername"></param>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        /// <param name="eXDataID"></param>
        /// <returns></returns>
        public vdHandle Draw(vdDocument m_vdDocument, Point3D clPoint, CL_obmenoPointSymbol clPointSymbol, string csPointNo, string csLayername, string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID)
        {
            // clPointSymbol must not be null, because its FullFilename is read unconditionally.
            // The block is inserted at clPoint with the symbol's scale and rotation 0.0, tagged
            // with XData built from the application name, the theme and the integer value of
            // eXDataID.
            vdHandle BlockContainer = null;

            // A null, empty or whitespace-only layer name falls back to the symbol's own layer;
            // likewise a whitespace-only point number selects the BlockInsert_HDL overload without
            // a number.
            string Layername = String.IsNullOrWhiteSpace(csLayername) ? clPointSymbol.Layername : csLayername;
            // The path comes from the symbol's own collection, so user symbols use the user
            // table's RootPath.
            string file = clPointSymbol.FullFilename;

            // XData
            CL_aldenorXData XData = new CL_aldenorXData(csApplicationName, csTheme, (int)eXDataID);
            // Punktsymbol einfügen mit Nummer
            if (!String.IsNullOrWhiteSpace(csPointNo)) BlockContainer = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, file, clPoint, clPointSymbol.Scale, 0.0, Layername, csPointNo, XData);  // mit Nummer
            else BlockContainer = CL_aldenorVDRAW.BlockInsert_HDL(m_vdDocument, file, clPoint, clPointSymbol.Scale, 0.0, Layername, XData);    // ohne Nummer

            // The handle comes directly from BlockInsert_HDL and is not inspected here.
            return BlockContainer;
        }

        /// <summary>
        /// Zeichnen mit Code und Punktnummer
        /// </summary>
        /// <param name="m_vdDocument"></param>
        /// <param name="clPoint"></param>
        /// <param name="csCode"></param>
        /// <param name="csPointNo"></param>
        /// <param name="csLayername"></param>
        /// <param name="csApplicationName"></param>
        /// <param name="csTheme"></param>
        /// <param name="eXDataID"></param>
        public vdHandle Draw(vdDocument m_vdDocument, Point3D clPoint, string csCode, string csPointNo, string csLayername, string csApplicationName, string csTheme, eOBMENO_XDataID eXDataID)
        {
            // GetItem substitutes a default symbol for an unknown code or a missing file, so this
            // overload draws something unless that default is null.
            CL_obmenoPointSymbol clPointSymbol = GetItem(csCode);  // liefert Null wenn nicht erkannt
            vdHandle BlockContainer = Draw(m_vdDocument, clPoint, clPointSymbol, csPointNo, csLayername, csApplicationName, csTheme, eXDataID);
            return BlockContainer;
        }
        /// <summary>
        /// Same as the previous overload with the XData id fixed to Point.
        /// </summary>
        public vdHandle Draw(vdDocument m_vdDocument, Point3D clPoint, string csCode, string csPointNo, string csLayername, string csApplicationName, string csTheme)
        {
            CL_obmenoPointSymbol clPointSymbol = GetItem(csCode);  // liefert Null wenn nicht erkannt
            // Resolves the layer with the same rule the core Draw applies, so passing csLayername
            // straight through would give the same result.
            string layername = String.IsNullOrWhiteSpace(csLayername) ? clPointSymbol.Layername : csLayername;
            vdHandle BlockContainer = Draw(m_vdDocument, clPoint, clPointSymbol, csPointNo, layername, csApplicationName, csTheme, eOBMENO_XDataID.Point);
            return BlockContainer;
        }
        /// <summary>
        /// Zeichnen mit Code "Ohne Nummer" und Layername des Symbols
        /// </summary>
        public vdHandle Draw(vdDocument m_vdDocument, Point3D clPoint, string csCode, string csPointNo, string csApplicationName, string csTheme)
        {
            // Always uses the resolved symbol's own layer and the Point XData id; the point number
            // is still passed on and drawn when it is not blank.
            CL_obmenoPointSymbol clPointSymbol = GetItem(csCode);  // liefert Null wenn nicht erkannt
            vdHandle BlockContainer = Draw(m_vdDocument, clPoint, clPointSymbol, csPointNo, clPointSymbol.Layername, csApplicationName, csTheme, eOBMENO_XDataID.Point);
            return BlockContainer;
        }

        /// <summary>
        /// Zeichnen: Standard Symbol
        /// </summary>        
        public vdHandle DrawStandard(vdDocument m_vdDocument, Point3D clPoint, string csPointNo, string csLayername, string csApplicationName, string csTheme)
        {
            // Uses DefaultSymbol directly, with no user-table default and no file check; it throws
            // if no Define method has run.
            vdHandle BlockContainer = Draw(m_vdDocument, clPoint, DefaultSymbol, csPointNo, csLayername, csApplicationName, csTheme, eOBMENO_XDataID.Point);
            return BlockContainer;
        }
        /// <summary>
        ///  Zeichnen: Standard Symbol
        /// </summary>
        public vdHandle DrawStandard(vdDocument m_vdDocument, Point3D clPoint, string csPointNo, string csApplicationName, string csTheme)
        {
            // Same as above, always on the default symbol's own layer.
            vdHandle BlockContainer = Draw(m_vdDocument, clPoint, DefaultSymbol, csPointNo, DefaultSymbol.Layername, csApplicationName, csTheme, eOBMENO_XDataID.Point);
            return BlockContainer;
        }
        #endregion

        #region Laden u.Speichern der PointSymbolTable von Datei
        /// <summary>
        /// Lädt die durch den Benutzer definierte Punktsymboltabelle im ASCII.CSV-Format von Datei
        /// </summary>
        public void LoadUserSymbolTableFromFile(string csPointSymbolFile, string _RootPath)
        {
            // Reads one symbol per line. Lines starting with "/" are skipped. The first remaining
            // line may carry the root path. Data lines need 4 or 5 semicolon-separated fields, and
            // other lines are dropped.
            string line = string.Empty ;
            string[] field_str = null;
            // A fixed en-US culture means a scale such as "0.5" parses as one half whatever the
            // machine culture is.
            IFormatProvider format_en = CultureInfo.GetCultureInfo("en-US");
            // Counts accepted data lines from 1; it decides both whether a line can be the root
            // path and which key a symbol gets.
            int ilineNr = 1;
            bool rootPathSet = false;

            // Every load replaces the user table, so symbols from an earlier load do not survive.
            this.UserSymbolTable = new CL_obmenoPointSymbolCollection();
            this.UserSymbolTable.Items.Clear();
            // The user table falls back to the standard default symbol.
            this.UserSymbolTable.DefaultSymbol = this.DefaultSymbol;
            // öffne Lese-Stream 
            using (StreamReader myStreamReader = new StreamReader(csPointSymbolFile))
            {
                // Geodaten einlesen
                while ((line = myStreamReader.ReadLine()) != null)
                {
                    // Comment lines advance neither the counter nor the root-path detection.
                    if (line.StartsWith("/")) { }
                    else
                    {
                        //Setzt die Standard Quelle nach dem ersten Einlesen
                        if (rootPathSet==false)
                        {
                            // rootPathSet makes this block run once, on the first non-comment
                            // line, where ilineNr is still 1. The else branch is therefore taken
                            // only when a root path was passed in, and that line is then also
                            // parsed as a symbol.
                            if (_RootPath == null && ilineNr == 1) { 
                                this.UserSymbolTable.RootPath = line.Trim().Trim('\"');
                            }
                            else { this.UserSymbolTable.RootPath = _RootPath; }
                            rootPathSet = true;
                        }
                        // A root-path line has no semicolon, so it splits into one field and is
                        // skipped below without advancing ilineNr; the first symbol line is then
                        // still counted as 1. Quotes are trimmed only at field ends, and a
                        // semicolon inside quotes still splits.
                        field_str = line.Split(';');       // z.B. "RohrNiveau_Einlauf";"CylindricalTubes\\PS_RohrNiveau_Einlauf.vdcl";0.5;"EntwässerungsleitungPStartRSchacht"
                                                            // Standardwerte setzten
                        string Code = string.Empty;
                        // Defaults for fields a 4-field line lacks: Kurzzeichen stays empty.
                        string Symbol = string.Empty;
                        string Kurzzeichen = string.Empty;
                        double Skale = 1.0;
                        string Layername = string.Empty;

                        // Four fields are code, path, scale and layer; five insert Kurzzeichen as
                        // the third field.
                        if (field_str.Length == 4)
                        {
                            Code      =field_str[0].Trim().Trim('\"');        // EntwässerungsleitungPStartRSchacht
                            Symbol    =field_str[1].Trim().Trim('\"');        // CylindricalTubes\\PS_RohrNiveau_Einlauf.vdcl
                            Skale = 1.0;
                            // TryParse sets Skale to 0 on failure, so it is reset to 1.0; an entry
                            // with text "abc" gets scale 1.0.
                            if (!Double.TryParse(field_str[2].Trim(), NumberStyles.Float, format_en, out Skale)) Skale = 1.0;   //0.5
                            Layername =field_str[3].Trim().Trim('\"');        // RohrNiveau_Einlauf
                        }
                        else if (field_str.Length == 5)
                        {
                            Code      =field_str[0].Trim().Trim('\"');        // EntwässerungsleitungPStartRSchacht
                            Symbol    =field_str[1].Trim().Trim('\"');        // CylindricalTubes\\PS_RohrNiveau_Einlauf.vdcl
                            Kurzzeichen = field_str[2].Trim().Trim('\"');
                            Skale = 1.0;
                            if (!Double.TryParse(field_str[3].Trim(), NumberStyles.Float, format_en, out Skale)) Skale = 1.0;   //0.5
                            Layername =field_str[4].Trim().Trim('\"');        // RohrNiveau_Einlauf
                        }
                        else continue;
                            

                        // The user table is the owner, so this symbol belongs to the nested
                        // collection rather than to this one.
                        CL_obmenoPointSymbol ps = new CL_obmenoPointSymbol(Code, Symbol, Skale, Layername, this.UserSymbolTable, Kurzzeichen);

                        // Trace: counter 1 to 10 gives keys User00 to User09, 11 to 19 give User11
                        // to User19, and 20 to 28 give User21 to User29 (20 - 20 + 1 = 1). No
                        // User10 or User20 key is created, and lines counted past 28 are parsed
                        // but not stored.
                        if (ilineNr <= 10)  this.UserSymbolTable.m_Items.Add("button_pkt_User0" + (ilineNr - 1).ToString(), ps);
                        else if (ilineNr > 10 && ilineNr <= 19)  this.UserSymbolTable.m_Items.Add("button_pkt_User1" + (ilineNr - 10).ToString(), ps);
                        else if (ilineNr > 19 && ilineNr <= 28) this.UserSymbolTable.m_Items.Add("button_pkt_User2" + (ilineNr - 20 + 1).ToString(), ps);

                        // Only accepted data lines advance the counter, so each key is added once
                        // and Add cannot meet a duplicate.
                        ilineNr++;
                    }
                }
                // Stream schließen
                myStreamReader.Close();
            }
            return;
        }
        /// <summary>
        /// Passing null makes the first non-comment line of the file the user table's root path.
        /// </summary>
        public void LoadUserSymbolTableFromFile(string csPointSymbolFile)
        {
            LoadUserSymbolTableFromFile(csPointSymbolFile, null);
        }


        /// <summary>
        /// Speichert die Standard-Collction
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="SymbolMainPath"></param>
        public bool SavePointTableToFile(string FilePath, string SymbolMainPath)
        {
            // A blank target path writes nothing and reports failure.
            if (String.IsNullOrWhiteSpace(FilePath)) return false;

            // Only this collection's own items are written; the user table is not included.
            List<CL_CSV_PointSymbolTableOut> lines = new List<CL_CSV_PointSymbolTableOut>();

            // Standard-
            foreach (KeyValuePair<string, CL_obmenoPointSymbol> keyValue in this.Items)
            {
                // Each row carries code, relative symbol path, scale, layer and picture path; the
                // column order and names come from the CL_CSV_PointSymbolTableOut attributes.
                lines.Add(new CL_CSV_PointSymbolTableOut()
                {
                    Code = keyValue.Value.Code,
                    SymbolPath = keyValue.Value.PathRelative_Symbol,
                    Skale = keyValue.Value.Scale,
                    Layer = keyValue.Value.Layername,
                    PicPath = keyValue.Value.PathRelative_Pic,
                });
            }
            try
            {
                // Semicolon separator, no header row and en-US culture, so scales are written with
                // a dot, the same format the loader parses. EnforceCsvColumnAttribute limits
                // output to properties marked with the CsvColumn attribute.
                CsvFileDescription csvFileDescription = new CsvFileDescription
                {
                    SeparatorChar = ';',                  // semikolon-getrennt
                    FirstLineHasColumnNames = false,
                    EnforceCsvColumnAttribute = true,     // optional
                    FileCultureInfo = new CultureInfo("en-US")
                };

                CsvContext cc = new CsvContext();
                cc.Write(lines, FilePath, csvFileDescription);
            }
            catch
            {
                // Any exception from the CSV writer is logged and turned into a false result
                // instead of being thrown.
                obmeno.Util.Logger.writeToLogFile("Codes to CSV Konvertierung fehlgeschlagen");
                return false;
            }
            return true;
        }


        #endregion
    }
}
