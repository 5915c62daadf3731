/*
 * Keeps a table of codes keyed by string, filled one object at a time or from a
 * semicolon-separated text file, and written back as CSV through LINQtoCSV. LoadCodeTableFromFile
 * remembers the path it read, and the parameterless SaveCodeTableToFile writes to that path, so
 * that overload needs a prior load. Both ways of adding use Dictionary.Add, so a repeated code
 * throws instead of replacing an entry.
 */
using LINQtoCSV;

using System.Collections.Generic;
using System.Globalization;
using System.IO;

using obmeno.Util;

namespace obmeno.Geo
{
    public class CL_obmenoCodeCollection
    {
        /// <summary>
        /// Pfad zur Code-Datei
        /// </summary>
        private string m_FilePath = string.Empty;
        /// <summary>
        /// Einträge
        /// </summary>
        internal Dictionary<string, CL_obmenoCode> m_Items = new Dictionary<string, CL_obmenoCode>();
        /// <summary>
        /// ctor
        /// </summary>
        public CL_obmenoCodeCollection() { }

        /// <summary>
        /// read-only .. Zugriff auf m_Items
        /// </summary>
        public Dictionary<string, CL_obmenoCode> Items { get { return m_Items; } }

        /// <summary>
        /// Ein Code in Liste eintragen
        /// </summary>
        /// <param name="cl_code"></param>
        public void SetToCodeTable(CL_obmenoCode cl_code)
        {
            // Keyed by the object's Code; Dictionary.Add throws ArgumentException when that code
            // is already present.
            m_Items.Add(cl_code.Code, cl_code.Clone());
        }

        /// <summary>
        /// Codes aus Datei laden
        /// </summary>
        /// <param name="csCodeFile">CSV-Datei mit Semikolon-Trennung</param>
        public void LoadCodeTableFromFile(string csCodeFile)
        {
            m_FilePath = csCodeFile;    // Pfad merken

            string s = string.Empty;
            string[] arrRow = null;
            System.IFormatProvider culture = CultureInfo.GetCultureInfo("en-US");
            int iCodeTableCount = 1;
            // Old entries are dropped first; if reading throws partway, the table keeps only the
            // rows added so far.
            Items.Clear();

            using (StreamReader tr = new StreamReader(csCodeFile))
            {
                while ((s = tr.ReadLine()) != null)
                {
                    if (s.StartsWith("/"))    // Kommentarzeile abfangen
                        continue; 
                    // Blank lines carry no code and are skipped.
                    if (s.Trim().Length == 0)
                        continue;
                    
                    arrRow = s.Split(';');
                    // Only rows with exactly one field are used: "A1" is kept, while "A1;x" splits
                    // into two fields and is skipped.
                    if (arrRow.Length != 1)
                        continue;
                    string cs0 = arrRow[0].Trim().Trim('\"');
                    string cs1 = arrRow[0].Trim().Trim('\"');
                    // Key and stored code both come from that single field, trimmed and stripped
                    // of surrounding double quotes, so a line "A1" yields A1; a code seen twice
                    // throws from Add.
                    m_Items.Add(cs0, new CL_obmenoCode(cs1));
                    iCodeTableCount++;
                }
                tr.Close();
            }
        }

        public bool SaveCodeTableToFile()
        {
            // Returns false when nothing has been loaded, as there is then no remembered path.
            if (string.IsNullOrWhiteSpace(m_FilePath))
                return false;

            return SaveCodeTableToFile(m_FilePath);

        }

        public bool SaveCodeTableToFile(string FilePath)
        {

            if (string.IsNullOrWhiteSpace(FilePath))
                return false;


            List<CL_CSV_CodeTableOut> l_cs_file = new List<CL_CSV_CodeTableOut>();

            // No header line; only CsvColumn-marked members are written, semicolon-separated, with
            // en-US number formatting.
            CsvFileDescription outputFileDescription = new CsvFileDescription()
            {
                SeparatorChar = ';',
                FirstLineHasColumnNames = false,
                EnforceCsvColumnAttribute = true,
                FileCultureInfo = new System.Globalization.CultureInfo("en-US")
            };

            // Only each entry's Code is copied into the output rows; the dictionary keys are not
            // written.
            foreach (KeyValuePair<string, CL_obmenoCode> kvp in m_Items)
            {
                l_cs_file.Add(new CL_CSV_CodeTableOut()
                {
                    Code = kvp.Value.Code

                });
            }

            try
            {
                CsvContext csvOut = new CsvContext();
                csvOut.Write(l_cs_file, FilePath, outputFileDescription);

            }
            catch
            {
                Logger.writeToLogFile("Codes to CSV Konvertierung fehlgeschlagen");
                return false;
            }

            return true;

        }
    }

}
