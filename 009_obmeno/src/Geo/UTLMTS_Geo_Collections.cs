using System;
using LINQtoCSV;

namespace obmeno.Geo
{
    /// <summary>
    /// Klasse um PointsSymbole aus der PointSymbolTable.csv einzulesen.
    /// </summary>
    public class CL_CSV_PointSymbolTableOut
    {
        /// <summary>
        /// Der OBMENO Blockname im unmanged Teil
        /// </summary>
        private string m_csCode;

        /// <summary>
        /// LINQtoCSV maps columns by FieldIndex, so changing these numbers changes which CSV column
        /// feeds each property.
        /// </summary>
        [CsvColumn(FieldIndex = 1)]
        public string Code { get => m_csCode; set => m_csCode = value; }

        /// <summary>
        /// Relativer Pfad zum Block
        /// </summary>
        private string m_csBlockPath;

        [CsvColumn(FieldIndex = 2)]
        public string SymbolPath { get => m_csBlockPath; set => m_csBlockPath = value; }

        /// <summary>
        /// Relativer Pfad zum Bild von Symbol
        /// </summary>
        private string m_csPicPath;

        [CsvColumn(FieldIndex = 3)]
        public string PicPath { get => m_csPicPath; set => m_csPicPath = value; }

        /// <summary>
        /// OBMENO-Blockskale
        /// </summary>
        private double m_dScale;

        /// <summary>
        /// Parsed as double by LINQtoCSV, so the text in this column must be a valid number.
        /// </summary>
        [CsvColumn(FieldIndex = 4)]
        public double Skale { get => m_dScale; set => m_dScale = value; }

        /// <summary>
        /// Objektlayer
        /// </summary>
        private string m_csLayerName;

        [CsvColumn(FieldIndex = 5)]
        public string Layer { get => m_csLayerName; set => m_csLayerName = value; }
    }

    /// <summary>
    /// OBMENO - Klasse, die einen Punkt-Block repräsentiert
    /// </summary>
    public class CL_obmenoPointSymbol
    {
        /// <summary>
        /// Back-reference that supplies RootPath. It must be set before FullFilename or
        /// FullFileName_Pic are read, or those throw.
        /// </summary>
        internal CL_obmenoPointSymbolCollection MyCollection;

        /// <summary>
        /// Der OBMENO Blockname im unmanged Teil
        /// </summary>
        private string m_csCode;

        public string Code { get => m_csCode; set => m_csCode = value; }

        /// <summary>
        /// Relativer Pfad zum Block
        /// </summary>
        private string m_csBlockPathRelative;

        public string PathRelative_Symbol { get => m_csBlockPathRelative; set => m_csBlockPathRelative = value?.Replace('\\', System.IO.Path.DirectorySeparatorChar); }

        /// <summary>
        /// Relativer Pfad zum Bild von Symbol
        /// </summary>
        private string m_csPicPathRelative;

        public string PathRelative_Pic { get => m_csPicPathRelative; set => m_csPicPathRelative = value; }

        /// <summary>
        /// OBMENO-Blockskale
        /// </summary>
        private double m_dScale;

        public double Scale { get => m_dScale; set => m_dScale = value; }

        /// <summary>
        /// Objektlayer
        /// </summary>
        private string m_csLayerName;

        public string Layername { get => m_csLayerName; set => m_csLayerName = value; }

        public CL_obmenoPointSymbol()
        {
            Code = String.Empty;
            PathRelative_Symbol = String.Empty;
            PathRelative_Pic = String.Empty;
            Scale = 1.0;
            // Default layer for symbols made with the parameterless constructor.
            Layername = "OBMENO_Geo_0";
            MyCollection = null; // In MyCollection der Verweis auf die liste einfügen
        }

        public CL_obmenoPointSymbol(string csCode, string csPathRelative_Symbol, double dScale, string csLayername,
            CL_obmenoPointSymbolCollection _MyCollection)
        {
            Code = csCode;
            PathRelative_Symbol = csPathRelative_Symbol;
            PathRelative_Pic = String.Empty;
            Scale = dScale;
            Layername = csLayername;
            MyCollection = _MyCollection; // In MyCollection der Verweis auf die liste einfügen
        }

        public CL_obmenoPointSymbol(string csCode, string csPathRelative_Symbol, double dScale, string csLayername,
            CL_obmenoPointSymbolCollection _MyCollection, string csPathRelativ_Pic)
        {
            Code = csCode;
            PathRelative_Symbol = csPathRelative_Symbol;
            PathRelative_Pic = csPathRelativ_Pic;
            Scale = dScale;
            Layername = csLayername;
            MyCollection = _MyCollection; // In MyCollection der Verweis auf die liste einfügen
        }

        public CL_obmenoPointSymbol Clone()
        {
            CL_obmenoPointSymbol neu = new CL_obmenoPointSymbol();
            neu.Code = Code;
            neu.PathRelative_Symbol = PathRelative_Symbol;
            neu.PathRelative_Pic = PathRelative_Pic;
            neu.Scale = Scale;
            neu.Layername = Layername;
            // The clone shares the same collection rather than getting a copy of it.
            neu.MyCollection = MyCollection;
            return neu;
        }

        /// <summary>
        /// If PathRelative_Symbol is rooted, Path.Combine returns it unchanged and RootPath is
        /// ignored.
        /// </summary>
        public string FullFilename => System.IO.Path.Combine(MyCollection.RootPath, PathRelative_Symbol);

        /// <summary>
        /// The picture is looked for beside the symbol file, with "DrawingSymbols" swapped for
        /// "ImagesPoints" in the folder path and the extension changed to ".png". For example,
        /// root\DrawingSymbols\A\x.vdml becomes root\ImagesPoints\A\x.png. Replace matches
        /// case-sensitively and replaces every occurrence. PathRelative_Pic is not used here.
        /// </summary>
        public string FullFileName_Pic => System.IO.Path.Combine
            (System.IO.Path.GetDirectoryName(FullFilename).Replace("DrawingSymbols", "ImagesPoints"),
            System.IO.Path.GetFileNameWithoutExtension(FullFilename) + ".png");
    }
}
