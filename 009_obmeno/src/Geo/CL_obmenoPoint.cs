using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;
using aldenor.GEO;
using aldenor.VDRAW;

namespace obmeno.Geo
{
    /// <summary>
    /// OBMENO-Punkt: Koordinate, Attribute (Punktnummer, Code, Layer, Maßstab, ...) und die
    /// Schlüssel der DGMs, denen er zugeordnet ist.
    /// </summary>
    public class CL_obmenoPoint
    {
        public Point3D obmenoPoint { get; set; }

        public CL_PaL_PointAttributes Attributes { get; set; }

        public List<int> KeysOfDedicatedDgms { get; set; }

        public CL_obmenoPoint()
        {
            obmenoPoint = new Point3D();
            Attributes = new CL_PaL_PointAttributes();
            KeysOfDedicatedDgms = new List<int>();
        }

        /// <summary>
        /// Punkt mit Punktnummer; Code, Layer und Maßstab kommen vom Symbol.
        /// </summary>
        public CL_obmenoPoint(Point3D clPoint, string csPointNo, CL_obmenoPointSymbol clPointSymbol) : this()
        {
            obmenoPoint = new Point3D(clPoint);
            Attributes.PointNo = csPointNo;
            if (clPointSymbol != null)
            {
                Attributes.Code = clPointSymbol.Code;
                Attributes.Layername = clPointSymbol.Layername;
                Attributes.Scale = clPointSymbol.Scale;
            }
        }

        /// <summary>
        /// Fügt die Symboldatei als Block am Punkt ein (mit Punktnummer, falls vorhanden) und merkt
        /// sich das Handle.
        /// </summary>
        public void Draw(vdDocument clVdDocument, string csSymbolFile, string csApplicationName, string csTheme)
        {
            CL_aldenorXData clXData = new CL_aldenorXData(csApplicationName, csTheme, (int)Attributes.obmenoXDataID);

            if (string.IsNullOrWhiteSpace(Attributes.PointNo))
                Attributes.m_VdHandle = CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument, csSymbolFile, obmenoPoint, Attributes.Scale, 0.0, Attributes.Layername, clXData);
            else
                Attributes.m_VdHandle = CL_aldenorVDRAW.BlockInsert_HDL(clVdDocument, csSymbolFile, obmenoPoint, Attributes.Scale, 0.0, Attributes.Layername, Attributes.PointNo, clXData);
        }
    }
}
