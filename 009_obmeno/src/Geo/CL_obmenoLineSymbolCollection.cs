/*
 * Holds line symbols keyed by button-style names and turns symbol codes into VectorDraw polylines.
 * DefineStandard or DefineStandard_Navi fills the dictionary and sets DefaultSymbol. A user table
 * can then be loaded from a semicolon-separated file into a nested collection of the same type.
 * Every GetItem variant tries that user table first, then this collection's own entries, and on a
 * miss returns a default symbol instead of null, provided a default was set. The Draw methods
 * resolve a symbol this way and pass its width, layer name and colour to the polyline helper;
 * SaveLineTableToFile writes this collection's own entries out as CSV.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LINQtoCSV;
using obmeno.Util;

namespace obmeno.Geo
{
    /// <summary>
    /// A single instance can play two roles: the outer collection holding built-in symbols, and the
    /// user table nested in UserSymbolTable, which is filled only through m_Items and searched only
    /// through its private GetItemOrNull methods.
    /// </summary>
    public class CL_obmenoLineSymbolCollection
    {
        #region Property

        /// <summary>
        /// Returned by every lookup that finds no match when no user table exists. It stays null
        /// until one of the Define methods runs.
        /// </summary>
        public CL_obmenoLineSymbol DefaultSymbol { get; set; }

        /// <summary>
        /// Keys are button names, but lookups never use them: GetItemOrNull and
        /// GetItemOrNull_Symbol scan the values' Code or Symbol instead. Internal access lets the
        /// loader add entries to the nested user table directly.
        /// </summary>
        internal Dictionary<string, CL_obmenoLineSymbol> m_Items = new Dictionary<string, CL_obmenoLineSymbol>();

        /// <summary>
        /// Lookups use this table only when it is non-null and holds at least one entry, as checked
        /// by UserSymbolTableExists.
        /// </summary>
        public CL_obmenoLineSymbolCollection UserSymbolTable = null; //int 0-->UserSymbolTable doesnt exist -->>only Dafault

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves the dictionary empty and DefaultSymbol null. Call a Define method before relying
        /// on the default fallback in GetItem or on DrawStandard.
        /// </summary>
        public CL_obmenoLineSymbolCollection()
        {
            
        }

        #endregion

        #region Method

        public void DefineStandard()
        {
            // Clearing first lets the method be called again: Dictionary.Add throws on a key that
            // is already present. Each call also replaces DefaultSymbol with a new object.
            m_Items.Clear();
            // Some entries share the same first constructor argument (for example "SolidBlue"
            // appears three times). A code lookup stops at the first matching value the dictionary
            // enumeration yields, so only one of them is reachable by code.
            m_Items.Add("button_Line01", new CL_obmenoLineSymbol("SolidGreen", 0.05, "OBMENO_LinesGreen", "Green", this));
            m_Items.Add("button_Line02", new CL_obmenoLineSymbol("SolidBlue", 0.05, "OBMENO_LinesBlue", "Blue", this));
            m_Items.Add("button_Line03", new CL_obmenoLineSymbol("SolidMagenta", 0.05, "OBMENO_LinesMagenta", "Magenta", this));
            m_Items.Add("button_Line04", new CL_obmenoLineSymbol("SolidRed", 0.05, "OBMENO_LinesRed", "Red", this));

            m_Items.Add("button_Line_01", new CL_obmenoLineSymbol("SolidBlack", 0.05, "OBMENO_LinesBlack", "Black", -0x1000000, this));//Black
            m_Items.Add("button_Line_02", new CL_obmenoLineSymbol("SolidRed", 0.05, "OBMENO_LinesRed", "Red", -65536, this));
            m_Items.Add("button_Line_03", new CL_obmenoLineSymbol("SolidBlue", 0.05, "OBMENO_LinesBlue", "Blue", -16776961, this));

            m_Items.Add("button_Line_04", new CL_obmenoLineSymbol("SolidBlue", 0.05, "OBMENO_LinesBlue", "Green", -0xff0100 , this)); //Green

            m_Items.Add("button_Line_05", new CL_obmenoLineSymbol("SolidMagenta", 0.05, "OBMENO_LinesMagenta", "Magenta", -0xff01, this));
            m_Items.Add("button_Line_06", new CL_obmenoLineSymbol("SolidOrange", 0.05, "OBMENO_LinesOrange", "Orange", -32768, this));
            m_Items.Add("button_Line_07", new CL_obmenoLineSymbol("SolidTürkis", 0.05, "OBMENO_LinesTürkis", "Türkis", -0xff0001, this));
            m_Items.Add("button_Line_08", new CL_obmenoLineSymbol("SolidYellow", 0.05, "OBMENO_LinesYellow", "Yellow", -256, this));
            m_Items.Add("button_Line_09", new CL_obmenoLineSymbol("SolidLightGreen", 0.05, "OBMENO_LinesLightGreen", "LightGreen", -16711808, this));
            DefaultSymbol = new CL_obmenoLineSymbol("LineDefault", 0.05, "OBMENO_LinesDefault", "Black", this);
        }

        /// <summary>
        /// Swaps the whole table for a navigation set of four entries. Any entries from
        /// DefineStandard are discarded, and DefaultSymbol is rebuilt.
        /// </summary>
        public void DefineStandard_Navi()
        {
            m_Items.Clear();
            m_Items.Add("BUT_RingGruen", new CL_obmenoLineSymbol("SolidGreen", 0.05, "OBMENO_LinesGreen", "Green", this));
            m_Items.Add("BUT_RingOrange", new CL_obmenoLineSymbol("SolidBlue", 0.05, "OBMENO_LinesBlue", "Blue", this));
            m_Items.Add("BUT_RingMagenta", new CL_obmenoLineSymbol("SolidMagenta", 0.05, "OBMENO_LinesMagenta", "Magenta", this));
            m_Items.Add("BUT_Gulli", new CL_obmenoLineSymbol("SolidRed", 0.05, "OBMENO_LinesRed", "Red", this));
            DefaultSymbol = new CL_obmenoLineSymbol("LineDefault", 0.05, "OBMENO_LinesDefault", "Black", this);
        }

        #region Get-Method

        public Dictionary<string, CL_obmenoLineSymbol> Items
        {
            get { return m_Items; }
        }

        public Boolean UserSymbolTableExists
        {
            get
            {
                // An empty user table counts as absent, so loading a file with no usable rows
                // leaves lookups on the built-in entries and this collection's own default.
                return (UserSymbolTable != null && UserSymbolTable.Items.Count > 0) ? true : false;
            }
        }

        //local SearchFunction für csCode--> wird auch in GetItem benötigt!
        private CL_obmenoLineSymbol GetItemOrNull(string csCode)
        {
            // This is a linear scan with an ordinal, case-sensitive Equals against each value's
            // Code. A null csCode matches nothing, so the caller falls through to the default.
            CL_obmenoLineSymbol clLineSymbol = null;
            foreach (KeyValuePair<string, CL_obmenoLineSymbol> kvp in m_Items)
            {
                if (kvp.Value.Code.Equals(csCode))
                {
                    clLineSymbol = kvp.Value;
                    break;
                }
            }
            return clLineSymbol;
        }

        /// <summary>
        /// Returns true only when either table holds the code. On a miss, the out value is still
        /// set to the applicable default, so callers may draw with it and use the false result only
        /// to detect the miss.
        /// </summary>
        public bool GetItem(string csCode, out CL_obmenoLineSymbol clLineSymbol)
        {
            clLineSymbol = null;
            if (UserSymbolTableExists)
            {
                clLineSymbol=UserSymbolTable.GetItemOrNull(csCode);
            }

            if(clLineSymbol==null)
                clLineSymbol=GetItemOrNull(csCode);

            if (clLineSymbol != null)
                return true;
            else
            {
                // The fallback default comes from the user table when it is in use. The loader
                // copies this collection's DefaultSymbol into it, so the two are the same object
                // unless a Define method runs after loading.
                if (UserSymbolTableExists)
                    clLineSymbol = UserSymbolTable.DefaultSymbol;
                else
                    clLineSymbol = DefaultSymbol;
                return false;
            }
        }

        /// <summary>
        /// Same search order as the bool overload: user table, then own entries, then the default.
        /// It returns the symbol directly and gives no hint of whether the code was found.
        /// </summary>
        public CL_obmenoLineSymbol GetItem(string csCode) 
        {
            CL_obmenoLineSymbol clLineSymbol = null;
            if (UserSymbolTableExists)
            {
                clLineSymbol = UserSymbolTable.GetItemOrNull(csCode);
            }

            if (clLineSymbol == null)
                clLineSymbol = GetItemOrNull(csCode);

            if (clLineSymbol != null)
                return clLineSymbol;
            else
            {
                if (UserSymbolTableExists)
                    clLineSymbol = UserSymbolTable.DefaultSymbol;
                else
                    clLineSymbol = DefaultSymbol;
                return clLineSymbol;
            }

        }

        //hier nochmal über ein alternativen Input? zu csCode (Das Symbol direkt aus der Quelle gelesen)
        private CL_obmenoLineSymbol GetItemOrNull_Symbol(string csSymbol)
        {
            // Matches on the Symbol property instead of Code, for callers that hold the symbol
            // text read from a source rather than a code.
            CL_obmenoLineSymbol clLineSymbol = null;
            foreach (KeyValuePair<string, CL_obmenoLineSymbol> kvp in m_Items)
            {
                if (kvp.Value.Symbol.Equals(csSymbol))
                {
                    clLineSymbol = kvp.Value;
                    break;
                }
            }
            return clLineSymbol;
        }

        /// <summary>
        /// Mirrors GetItem(string, out ...) but compares Symbol. It also returns false and hands
        /// back the default on a miss.
        /// </summary>
        public bool GetItem_Symbol(string csSymbol, out CL_obmenoLineSymbol clLineSymbol)
        {
            clLineSymbol = null;
            if (UserSymbolTableExists)
            {
                clLineSymbol = UserSymbolTable.GetItemOrNull_Symbol(csSymbol);
            }

            if (clLineSymbol == null)
                clLineSymbol = GetItemOrNull_Symbol(csSymbol);

            if (clLineSymbol != null)
                return true;
            else
            {
                if (UserSymbolTableExists)
                    clLineSymbol = UserSymbolTable.DefaultSymbol;
                else
                    clLineSymbol = DefaultSymbol;
                return false;
            }
        }

        /// <summary>
        /// Same search order as GetItem_Symbol with an out parameter. The result is the default
        /// rather than null when nothing matches.
        /// </summary>
        public CL_obmenoLineSymbol GetItem_Symbol(string csSymbol)
        {
            CL_obmenoLineSymbol clLineSymbol = null;
            if (UserSymbolTableExists)
            {
                clLineSymbol = UserSymbolTable.GetItemOrNull_Symbol(csSymbol);
            }

            if (clLineSymbol == null)
                clLineSymbol = GetItemOrNull_Symbol(csSymbol);

            if (clLineSymbol != null)
                return clLineSymbol;
            else
            {
                if (UserSymbolTableExists)
                    clLineSymbol = UserSymbolTable.DefaultSymbol;
                else
                    clLineSymbol = DefaultSymbol;
                return clLineSymbol;
            }

        }

        #endregion

        #region Draw-Methods

        public VectorDraw.Professional.vdObjects.vdHandle Draw(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument, aldenor.GEO.PolyLine3D clPolyLine, string csCode,  bool bIsArea, string csApplicationName, string csTheme)
        {
            VectorDraw.Professional.vdObjects.vdHandle hOut = null;
            // GetItem never returns null as long as a default is set. An unknown code therefore
            // draws with the default symbol instead of failing.
            CL_obmenoLineSymbol clLineSymbol = this.GetItem(csCode);
            // The extended data is built from the caller's application name and theme and is
            // passed unchanged to the polyline helper.
            aldenor.VDRAW.CL_aldenorXData xDaten = new aldenor.VDRAW.CL_aldenorXData(csApplicationName, csTheme, 200);
            // An area is drawn with the fill-mode overload, using alternate fill; a plain line
            // uses the overload without a fill argument.
            if(bIsArea)
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.VdFillModeAlternate, clLineSymbol.Width, clLineSymbol.Layername, clLineSymbol.aldenorColor.SysColor,xDaten);
            else
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine , clLineSymbol.Width, clLineSymbol.Layername, clLineSymbol.aldenorColor.SysColor,xDaten);
            return hOut;
        }

        public VectorDraw.Professional.vdObjects.vdHandle Draw(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument, aldenor.GEO.PolyLine3D clPolyLine, string csCode, bool bIsArea,string csLayername, string csApplicationName, string csTheme)
        {
            VectorDraw.Professional.vdObjects.vdHandle hOut = null;
            CL_obmenoLineSymbol clLineSymbol = this.GetItem(csCode);
            // A null, empty or whitespace-only layer name falls back to the resolved symbol's
            // layer. For example, passing "   " draws onto the symbol's own Layername.
            string csLayernameNew = (string.IsNullOrWhiteSpace(csLayername)) ? clLineSymbol.Layername : csLayername;
            aldenor.VDRAW.CL_aldenorXData xDaten = new aldenor.VDRAW.CL_aldenorXData(csApplicationName, csTheme, 200);
            if (bIsArea)
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.VdFillModeAlternate, clLineSymbol.Width, csLayernameNew, clLineSymbol.aldenorColor.SysColor,xDaten);
            else
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, clLineSymbol.Width, csLayernameNew, clLineSymbol.aldenorColor.SysColor,xDaten);
            return hOut;
        }

        /// <summary>
        /// Like the layer-override overload, but it also passes a line type name and type scale
        /// through to the helper.
        /// </summary>
        public VectorDraw.Professional.vdObjects.vdHandle Draw(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument, aldenor.GEO.PolyLine3D clPolyLine, string csCode, bool bIsArea, string csLayername, string csLineTyp, double doTypeScale, string csApplicationName, string csTheme)
        {
            VectorDraw.Professional.vdObjects.vdHandle hOut = null;
            CL_obmenoLineSymbol clLineSymbol = this.GetItem(csCode);
            string csLayernameNew = (string.IsNullOrWhiteSpace(csLayername)) ? clLineSymbol.Layername : csLayername;
            aldenor.VDRAW.CL_aldenorXData xDaten = new aldenor.VDRAW.CL_aldenorXData(csApplicationName, csTheme, 200);
            if (bIsArea)
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.VdFillModeAlternate, clLineSymbol.Width, csLayernameNew, clLineSymbol.aldenorColor.SysColor, csLineTyp, doTypeScale,xDaten);
            else
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, clLineSymbol.Width, csLayernameNew, clLineSymbol.aldenorColor.SysColor, csLineTyp, doTypeScale,xDaten);
            return hOut;
        }

        //Zeichnen mit defaultSymbol --> an welchen layer?
        public VectorDraw.Professional.vdObjects.vdHandle DrawStandard(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument, aldenor.GEO.PolyLine3D clPolyLine, bool bIsArea, string csApplicationName, string csTheme)
        {
            // This overload skips the lookup entirely and uses this collection's own
            // DefaultSymbol, not the user table's. DefaultSymbol must be set before calling it.
            VectorDraw.Professional.vdObjects.vdHandle hOut = null;
            aldenor.VDRAW.CL_aldenorXData xDaten = new aldenor.VDRAW.CL_aldenorXData(csApplicationName, csTheme, 200);
            if (bIsArea)
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.VdFillModeAlternate, DefaultSymbol.Width, DefaultSymbol.Layername, DefaultSymbol.aldenorColor.SysColor,xDaten);
            else
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, DefaultSymbol.Width, DefaultSymbol.Layername, DefaultSymbol.aldenorColor.SysColor,xDaten);
            return hOut;
        }

        public VectorDraw.Professional.vdObjects.vdHandle DrawStandard(VectorDraw.Professional.vdObjects.vdDocument m_vdDocument, aldenor.GEO.PolyLine3D clPolyLine, bool bIsArea, string csLayername, string csApplicationName, string csTheme)
        {
            // A blank layer argument falls back to DefaultSymbol's layer, just as the Draw
            // overloads fall back to the resolved symbol's layer.
            string csLayernameNew = (string.IsNullOrWhiteSpace(csLayername)) ? DefaultSymbol.Layername : csLayername;
            VectorDraw.Professional.vdObjects.vdHandle hOut = null;
            aldenor.VDRAW.CL_aldenorXData xDaten = new aldenor.VDRAW.CL_aldenorXData(csApplicationName, csTheme, 200);
            if (bIsArea)
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, VectorDraw.Professional.Constants.VdConstFill.VdFillModeAlternate, DefaultSymbol.Width, csLayernameNew, DefaultSymbol.aldenorColor.SysColor,xDaten);
            else
                hOut = aldenor.VDRAW.CL_aldenorVDRAW.CreatePolyline3D(m_vdDocument, clPolyLine, DefaultSymbol.Width, csLayernameNew, DefaultSymbol.aldenorColor.SysColor,xDaten);
            return hOut;
        }

        #endregion

        #region Ex-Im-port

        public void LoadUserSymbolTableFromFile(string csLineSymbolFile, String _RootPath)
        {
            string currentLine = String.Empty;

            String csCode;
            double isWidth;
            String isLayername;
            String isColorname;
            String isPath;
            String isPathRel;

            String[] isSplitV;
            // Widths are parsed with en-US rules, so "0.25" reads as 0.25. A value such as "0,25"
            // fails to parse and becomes 0.0.
            System.IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");


             // Counts only accepted rows (five or six fields), because skipped lines continue
             // before the increment. The count drives the generated dictionary keys below.
             int counter = 1; //for Naming of Buttons

            //Create Symboltable--> Default ..
            UserSymbolTable = new CL_obmenoLineSymbolCollection();
            // Each load builds a new user table, so entries from an earlier load are dropped
            // rather than merged.
            UserSymbolTable.Items.Clear();
            // The user table falls back to the standard default symbol.
            UserSymbolTable.DefaultSymbol = DefaultSymbol;

            using (System.IO.StreamReader file = new System.IO.StreamReader(csLineSymbolFile))
            {

                while ((currentLine = file.ReadLine()) != null)
                {
                    // Lines beginning with '/' are treated as comments.
                    if (currentLine.StartsWith("/"))
                    {
                        continue;
                    }

                    // An empty line splits into a single field and is dropped by the field-count
                    // check below.
                    isSplitV = currentLine.Split(new Char[] { ';' });

                    csCode = String.Empty;
                    isWidth = 0.0;
                    isLayername = String.Empty;
                    isColorname = String.Empty;
                    isPath = String.Empty;
                    isPathRel = String.Empty;
                    


                    // Five fields are read as code; layer; width; colour; path. Each text field
                    // has surrounding whitespace and then double quotes removed.
                    if (isSplitV.Length == 5)
                    {
                        csCode = isSplitV[0].Trim().Trim('\"');
                        isWidth = 0.0;
                        isLayername = isSplitV[1].Trim().Trim('\"');
                        if (!double.TryParse(isSplitV[2].Trim(), NumberStyles.Float, culture, out isWidth))
                            isWidth = 0.0;
                        isColorname = isSplitV[3].Trim().Trim('\"');;
                        isPath = isSplitV[4].Trim().Trim('\"');

                        
                    }
                    //WithPath
                    else if (isSplitV.Length == 6)
                    {
                        csCode = isSplitV[0].Trim().Trim('\"');
                        isWidth = 0.0;
                        isLayername = isSplitV[1].Trim().Trim('\"');
                        if (!double.TryParse(isSplitV[2].Trim(), NumberStyles.Float, culture, out isWidth))
                            isWidth = 0.0;
                        isColorname = isSplitV[3].Trim().Trim('\"'); ;
                        isPath = isSplitV[4].Trim().Trim('\"');
                        isPathRel = isSplitV[5].Trim().Trim('\"');                       
                    }
                    //not Matching with anything
                    else
                    {
                        // Any other field count skips the row without consuming a key number.
                        continue;
                    }
              
                    // The code is passed twice and the relative path last. A five-field row leaves
                    // the relative path empty.
                    CL_obmenoLineSymbol clSymbol = new CL_obmenoLineSymbol(csCode, isWidth, isLayername, isColorname,isPath, this, csCode, isPathRel);

                    // Keys run in three bands. Rows 1 to 10 become "button_Line_User01" to
                    // "button_Line_User010". Rows 11 to 19 become "button_Line_User12" to
                    // "button_Line_User110", since 11-9=2. Rows 20 to 28 become
                    // "button_Line_User22" to "button_Line_User210", since 20-19+1=2. Rows after
                    // the 28th are parsed but not added.
                    if (counter <= 10)
                        UserSymbolTable.m_Items.Add("button_Line_User0"+counter.ToString(), clSymbol);
                    else if (counter > 10 && counter <= 19)
                        UserSymbolTable.m_Items.Add("button_Line_User1" + (counter - 9).ToString(), clSymbol);
                    else if (counter > 19 && counter <= 28)
                        UserSymbolTable.m_Items.Add("button_Line_User2"+(counter-19+1).ToString(),clSymbol);

                    counter++;

                }
                file.Close();
            }
        }

        public void LoadUserSymbolTableFromFile(string csUserLineSymbolFile)
        {
            LoadUserSymbolTableFromFile(csUserLineSymbolFile, null);
        }

        /// <summary>
        /// Writes only this instance's m_Items, not the user table, and exports each symbol's
        /// PathRelative_Pic as its Path column.
        /// </summary>
        public Boolean SaveLineTableToFile(string FilePath)
        {

            // A null or blank path returns false before any output is attempted.
            if (string.IsNullOrWhiteSpace(FilePath))
                return false;

            //Output
            List<CL_CSV_LineSymbolTableOut> listOut = new List<CL_CSV_LineSymbolTableOut>();
            //set ,/.to .(Decimal), encoding for Cultureinfo?

            CsvFileDescription outputFileDescription = new CsvFileDescription
            {
                SeparatorChar = ';',
                FirstLineHasColumnNames = false,
                EnforceCsvColumnAttribute = true,
                FileCultureInfo = new CultureInfo("en-US")
            };

            //change to Output Class
            foreach (KeyValuePair<string, CL_obmenoLineSymbol> kvp in m_Items)
            {
                // Each symbol is copied into an output record. With EnforceCsvColumnAttribute set,
                // LINQtoCSV writes only the record members marked as CSV columns, with ';' as
                // separator, no header row and en-US number formatting.
                listOut.Add(new CL_CSV_LineSymbolTableOut { Code = kvp.Value.Code, Typ = kvp.Value.Linetype, Width = kvp.Value.Width, Layer = kvp.Value.Layername, Color = kvp.Value.Colorname, Path = kvp.Value.PathRelative_Pic });
            }

            // Any failure while writing, such as an unwritable path, is caught, logged and
            // reported as false instead of being thrown to the caller.
            try
            {
                CsvContext cc = new CsvContext();
                cc.Write(listOut, FilePath, outputFileDescription);
            }
            catch
            {
                Logger.writeToLogFile("Codes to CSV Konvertierung fehlgeschlagen");
                return false;
            }          
            
            return true;
        }
        #endregion

        #endregion
    }

}
