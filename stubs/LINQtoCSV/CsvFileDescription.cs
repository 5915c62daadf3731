// Stand-in: small replacement of the LINQtoCSV library (not served), written from the project's callers.
using System.Globalization;

namespace LINQtoCSV
{
    /// <summary>
    /// Describes the layout of a CSV file: separator, number culture and whether surplus fields
    /// are allowed. The project always sets no header line and CsvColumn properties only, which is
    /// what CsvContext reads and writes.
    /// </summary>
    public class CsvFileDescription
    {
        public char SeparatorChar { get; set; }
        public bool FirstLineHasColumnNames { get; set; }
        public bool EnforceCsvColumnAttribute { get; set; }
        public CultureInfo FileCultureInfo { get; set; }
        public bool IgnoreUnknownColumns { get; set; }

        public CsvFileDescription()
        {
            SeparatorChar = ',';
            FirstLineHasColumnNames = true;
            EnforceCsvColumnAttribute = false;
            FileCultureInfo = CultureInfo.CurrentCulture;
            IgnoreUnknownColumns = false;
        }
    }
}
