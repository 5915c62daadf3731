/*
 * Carries one line symbol as a CSV row for LINQtoCSV. The CsvColumn FieldIndex values, not the
 * order of the properties, fix the columns 1 to 6 when rows are written, and each property holds a
 * plain value.
 */
using LINQtoCSV;

namespace obmeno.Geo
{
    /// <summary>
    /// Eine Zeile der exportierten Liniensymbol-Tabelle, in der Spaltenfolge, die
    /// CL_obmenoLineSymbolCollection.LoadUserSymbolTableFromFile liest:
    /// Code;Layer;Breite;Farbe;Typ;Pfad.
    /// </summary>
    public class CL_CSV_LineSymbolTableOut
    {
        [CsvColumn(FieldIndex = 1)]
        public string Code { get; set; }

        [CsvColumn(FieldIndex = 2)]
        public string Layer { get; set; }

        [CsvColumn(FieldIndex = 3)]
        public double Width { get; set; }

        [CsvColumn(FieldIndex = 4)]
        public string Color { get; set; }

        [CsvColumn(FieldIndex = 5)]
        public string Typ { get; set; }

        [CsvColumn(FieldIndex = 6)]
        public string Path { get; set; }
    }
}
