/*
 * Row layouts for reading and writing point coordinates as CSV through LINQtoCSV. Each class holds
 * plain properties tagged with CsvColumn, and the FieldIndex values fix the column order: a name
 * or code, then X, Y and Z, then optionally a layer, then optionally a code and a description. The
 * short layout has four columns, the long and symbol-output layouts five, and the PaL and complete
 * symbol-output layouts seven; the first three are internal to the assembly, the two output
 * layouts public.
 */
using LINQtoCSV;
using obmeno.Util;


namespace obmeno.Geo
{
    /// <summary>
    /// Four columns: text in the first, then X, Y and Z as doubles; numbers are parsed and written
    /// with the culture set in the CsvFileDescription used for the file.
    /// </summary>
    internal class CL_CSV_PointKooShort
    {
        /// <summary>
        /// id
        /// </summary>
        private string m_id;
        /// <summary>
        /// FieldIndex sets the column position; with no header line, the first field of a row goes
        /// to the property with the lowest index.
        /// </summary>
        [CsvColumn(FieldIndex = 1)]
        public string code
        {
            get { return m_id; }
            set { m_id = value; }
        }
        /// <summary>
        /// X-value
        /// </summary>
        private double m_pX;
        [CsvColumn(FieldIndex = 2)]
        public double pX
        {
            get { return m_pX; }
            set { m_pX = value; }
        }
        /// <summary>
        /// X, Y and Z use indexes 2 to 4 in every layout of this file, so the coordinate columns
        /// line up between them.
        /// </summary>
        private double m_pY;
        [CsvColumn(FieldIndex = 3)]
        public double pY
        {
            get { return m_pY; }
            set { m_pY = value; }
        }
        private double m_pZ;
        [CsvColumn(FieldIndex = 4)]
        public double pZ
        {
            get { return m_pZ; }
            set { m_pZ = value; }
        }

    }

    /// <summary>
    /// Same first four columns as CL_CSV_PointKooShort, followed by a layer name in column five.
    /// </summary>
    internal class CL_CSV_PointKooLong
    {
        /// <summary>
        /// id
        /// </summary>
        private string m_id;
        [CsvColumn(FieldIndex = 1)]
        public string code
        {
            get { return m_id; }
            set { m_id = value; }
        }
        /// <summary>
        /// X-value
        /// </summary>
        private double m_pX;
        [CsvColumn(FieldIndex = 2)]
        public double pX
        {
            get { return m_pX; }
            set { m_pX = value; }
        }
        private double m_pY;
        [CsvColumn(FieldIndex = 3)]
        public double pY
        {
            get { return m_pY; }
            set { m_pY = value; }
        }
        private double m_pZ;
        [CsvColumn(FieldIndex = 4)]
        public double pZ
        {
            get { return m_pZ; }
            set { m_pZ = value; }
        }

        /// <summary>
        /// Layer
        /// </summary>
        private string m_Layer;
        /// <summary>
        /// Layername
        /// </summary>
        [CsvColumn(FieldIndex = 5)]
        public string layer
        {
            // Layer name as plain text; nothing here checks it against the layers of a drawing.
            get { return m_Layer; }
            set { m_Layer = value; }
        }

    }

    /// <summary>
    /// Seven columns: point number first, then X, Y, Z and layer, and the code and description
    /// attributes in columns six and seven.
    /// </summary>
    internal class CL_CSV_PointKooPaL
    {
        /// <summary>
        /// id
        /// </summary>
        private string m_PointNr;
        /// <summary>
        /// "Point"
        /// </summary>
        [CsvColumn(FieldIndex = 1)]
        public string PointNr
        {
            // Unlike the short and long layouts, column one here is the point number; the code
            // moves to column six.
            get { return m_PointNr; }
            set { m_PointNr = value; }
        }
        /// <summary>
        /// X-value
        /// </summary>
        private double m_pX;
        /// <summary>
        /// x..xx-Wert   des Punktes
        /// </summary>
        [CsvColumn( FieldIndex = 2)]
        public double pX
        {
            get { return m_pX; }
            set { m_pX = value; }
        }
        private double m_pY;
        /// <summary>
        /// y..yy-Wert   des Punktes
        /// </summary>
        [CsvColumn(FieldIndex = 3)]
        public double pY
        {
            get { return m_pY; }
            set { m_pY = value; }
        }
        private double m_pZ;
        /// <summary>
        /// h..hh-Wert   des Punktes
        /// </summary>
        [CsvColumn(FieldIndex = 4)]
        public double pZ
        {
            get { return m_pZ; }
            set { m_pZ = value; }
        }

        /// <summary>
        /// Layer
        /// </summary>
        private string m_Layer;
        /// <summary>
        /// Layername
        /// </summary>
        [CsvColumn(FieldIndex = 5)]
        public string layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }
        /// <summary>
        /// Atribute
        /// </summary>
        private string m_code;
        /// <summary>
        /// Attr1 = Code
        /// </summary>
        [CsvColumn(FieldIndex = 6)]
        public string code
        {
            get { return m_code; }
            set { m_code = value; }
        }
        /// <summary>
        /// Atribute
        /// </summary>
        private string m_description;
        /// <summary>
        /// Attr2 = Beschreibung
        /// </summary>
        [CsvColumn(FieldIndex = 7)]
        public string description
        {
            get { return m_description; }
            set { m_description = value; }
        }


    }

    /// <summary>
    /// Public five-column layout with the same order as CL_CSV_PointKooLong, the first column being
    /// named id instead of code.
    /// </summary>
    public class CL_CSV_PointSymbolOut
    {
        /// <summary>
        /// id
        /// </summary>
        private string m_id;
        /// <summary>
        /// "Point"
        /// </summary>
        [CsvColumn(FieldIndex = 1)]
        public string id
        {
            get { return m_id; }
            set { m_id = value; }
        }
        /// <summary>
        /// X-value
        /// </summary>
        private double m_pX;
        /// <summary>
        /// x..xx-Wert   des Punktes
        /// </summary>
        [CsvColumn(FieldIndex = 2)]
        public double pX
        {
            get { return m_pX; }
            set { m_pX = value; }
        }
        private double m_pY;
        /// <summary>
        /// y..yy-Wert   des Punktes
        /// </summary>
        [CsvColumn(FieldIndex = 3)]
        public double pY
        {
            get { return m_pY; }
            set { m_pY = value; }
        }
        private double m_pZ;
        /// <summary>
        /// h..hh-Wert   des Punktes
        /// </summary>
        [CsvColumn(FieldIndex = 4)]
        public double pZ
        {
            get { return m_pZ; }
            set { m_pZ = value; }
        }

        /// <summary>
        /// Layer
        /// </summary>
        private string m_Layer;
        /// <summary>
        /// Layername
        /// </summary>
        [CsvColumn(FieldIndex = 5)]
        public string layer
        {
            // Layer stays in column five, as in the long and PaL layouts; the complete variant
            // keeps it there and appends code and description.
            get { return m_Layer; }
            set { m_Layer = value; }
        }

    }

    /// <summary>
    /// Public seven-column layout with the same column order as CL_CSV_PointKooPaL, but the first
    /// column is named id.
    /// </summary>
    public class CL_CSV_PointSymbolOutComplett
    {
        /// <summary>
        /// id
        /// </summary>
        private string m_id;
        /// <summary>
        /// "Point"
        /// </summary>
        [CsvColumn(FieldIndex = 1)]
        public string id
        {
            get { return m_id; }
            set { m_id = value; }
        }
        /// <summary>
        /// X-value
        /// </summary>
        private double m_pX;
        /// <summary>
        /// x..xx-Wert   des Punktes
        /// </summary>
        [CsvColumn(FieldIndex = 2)]
        public double pX
        {
            get { return m_pX; }
            set { m_pX = value; }
        }
        private double m_pY;
        /// <summary>
        /// y..yy-Wert   des Punktes
        /// </summary>
        [CsvColumn(FieldIndex = 3)]
        public double pY
        {
            get { return m_pY; }
            set { m_pY = value; }
        }
        private double m_pZ;
        /// <summary>
        /// h..hh-Wert   des Punktes
        /// </summary>
        [CsvColumn(FieldIndex = 4)]
        public double pZ
        {
            get { return m_pZ; }
            set { m_pZ = value; }
        }

        /// <summary>
        /// Layer
        /// </summary>
        private string m_Layer;
        /// <summary>
        /// Layername
        /// </summary>
        [CsvColumn(FieldIndex = 5)]
        public string layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        /// <summary>
        /// Atribute
        /// </summary>
        private string m_code;
        /// <summary>
        /// Attr1 = Code
        /// </summary>
        [CsvColumn(FieldIndex = 6)]
        public string code
        {
            // Column six carries the code and column seven the description, matching the PaL
            // layout.
            get { return m_code; }
            set { m_code = value; }
        }
        /// <summary>
        /// Atribute
        /// </summary>
        private string m_description;
        /// <summary>
        /// Attr2 = Beschreibung
        /// </summary>
        [CsvColumn(FieldIndex = 7)]
        public string description
        {
            get { return m_description; }
            set { m_description = value; }
        }
    }

}
