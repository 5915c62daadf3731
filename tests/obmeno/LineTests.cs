/*
 * Measures polylines through CL_obmenoLineManager into one shared document. The tests check what a
 * line keeps: point numbers, layer, and a label carrying its length and area. They also cover
 * closing a line, turning it into an area and back, and removing a point. A round trip stores
 * points, lines and terrain models to XML and CSV and reads them back. MeasureLine is the common
 * path: it defines the standard line symbols and starts a line with SolidRed. It then adds each
 * point as a measured point and ends the line with line XData, returning the CL_obmenoLine.
 */
using System.IO;
using System.Linq;
using aldenor.GEO;
using aldenor.VDRAW;
using obmeno.Geo;
using obmeno.Util;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using Xunit;

namespace Tests.obmeno
{
    public class LineTests : ObmenoTestDir
    {
        /// <summary>
        /// Shared by MeasureLine and the assertions, so the polyline the manager draws can be found
        /// again by its handle.
        /// </summary>
        readonly vdDocument m_Doc = new vdDocument();
        /// <summary>
        /// Null unless a test sets it; the line then goes on its symbol's layer, OBMENO_LinesRed
        /// for SolidRed.
        /// </summary>
        string m_csUserLayer;

        /// <summary>A line measured through the line manager, by default a 10 x 5 rectangle as an open line (length 25 m).</summary>
        CL_obmenoLine MeasureLine(string csDescription, params Point3D[] vclPoints)
        {
            CL_obmenoLineSymbolCollection clSymbols = new CL_obmenoLineSymbolCollection();
            clSymbols.DefineStandard();
            CL_obmenoLineManager clManager = new CL_obmenoLineManager(new CL_obmenoPointManager());
            clManager.DescriptionText = csDescription;
            clManager.Layername = m_csUserLayer;
            CL_obmenoPointSymbol clMesspunkt = new CL_obmenoPointSymbol("Mess", "PS_Mess.vdcl", 0.5, "OBMENO_Mess", null);

            clManager.StartLine(m_Doc, clSymbols.GetItem("SolidRed"));
            // With no points given, the rectangle (0,0) (10,0) (10,5) (0,5) is drawn open: 10 + 5
            // + 10 = 25 m. Closing it adds the 5 m back to the start, for 30 m.
            if (vclPoints.Length == 0) vclPoints = new[] { new Point3D(0, 0, 0), new Point3D(10, 0, 0), new Point3D(10, 5, 0), new Point3D(0, 5, 0) };
            foreach (Point3D clPoint in vclPoints)
                clManager.AddPointToLine(clPoint, true, clMesspunkt, "0.01", "GPS", "OBMENO", "Lines");
            return clManager.EndLine(new CL_aldenorXData("OBMENO", "Lines", (int)eOBMENO_XDataID.Line));
        }

        [Fact]
        public void Line_MeasuredClosedAndMadeArea_KeepsItsTextAndLabelsLengthAndArea()
        {
            CL_obmenoLine clLine = MeasureLine("Zaun Nord");

            // Points are numbered from 1 in the order they were added, as strings.
            Assert.Equal(new[] { "1", "2", "3", "4" }, clLine.ControlPoints.PointEntries.Values.Select(p => p.Attributes.PointNo));
            Assert.Equal("OBMENO_LinesRed", clLine.Attributes.Layername);
            // Built with string.Format, so the expected decimal separator follows the current
            // culture as the label's does.
            Assert.Equal(string.Format("Zaun Nord {0:F2}m", 25.0), clLine.Attributes.Description);
            Assert.NotNull(m_Doc.FindFromHandle(clLine.Attributes.VdrawHandle, typeof(vdPolyline)));

            clLine.LineClose(m_Doc, true);
            Assert.True(clLine.Polyline.Closed);
            Assert.Equal(string.Format("Zaun Nord {0:F2}m", 30.0), clLine.Attributes.Description);

            clLine.ChangeToArea(m_Doc);
            // Area of the closed 10 x 5 ring: 50 m².
            Assert.Equal(50.0, clLine.Area3D(new aldenor.DGM.CL_melbeVik_App()), 6);
            Assert.Equal(string.Format("Zaun Nord {0:F2}m {1:F2}m²", 30.0, 50.0), clLine.Attributes.Description);
            Assert.Equal(0.0, clLine.Polyline[1].Y);   // the line keeps the order it was drawn in

            // Turning the area off drops the area part of the label and leaves the length.
            clLine.TurnOffArea(m_Doc);
            Assert.Equal(string.Format("Zaun Nord {0:F2}m", 30.0), clLine.Attributes.Description);
        }

        // The ring of a concave area bounds it: an L of 20 x 20 less 10 x 10 has 300 m², not the 350 m² of its hull.
        [Fact]
        public void Area3D_OfAnLShapedArea_IsTheAreaInsideItsRing()
        {
            CL_obmenoLine clLine = MeasureLine("L", new Point3D(0, 0, 0), new Point3D(20, 0, 0), new Point3D(20, 10, 0),
                new Point3D(10, 10, 0), new Point3D(10, 20, 0), new Point3D(0, 20, 0));
            clLine.LineClose(m_Doc, true);
            clLine.ChangeToArea(m_Doc);

            // Shoelace over the six corners: 0 + 200 + 100 + 100 + 200 + 0 = 600, halved to 300.
            Assert.Equal(300.0, clLine.Area3D(new aldenor.DGM.CL_melbeVik_App()), 6);
        }

        [Fact]
        public void Line_MeasuredOnTheUsersLayer_IsDrawnOnThatLayer()
        {
            // Set before measuring, because MeasureLine hands it to the manager; both the
            // attributes and the drawn polyline then carry it.
            m_csUserLayer = "Zaeune";
            CL_obmenoLine clLine = MeasureLine("Zaun");

            Assert.Equal("Zaeune", clLine.Attributes.Layername);
            Assert.Equal("Zaeune", ((vdPolyline)m_Doc.FindFromHandle(clLine.Attributes.VdrawHandle, typeof(vdPolyline))).Layer.Name);
        }

        [Fact]
        public void Line_WithoutDescription_IsLabelledWithItsLengthOnly()
        {
            // An empty description leaves the label starting with the space before the length.
            CL_obmenoLine clLine = MeasureLine("");
            // Position 3 counts from zero, so the fourth corner (0,5) goes and the open line runs
            // 10 + 5 = 15 m.
            clLine.RemovePoint(3, m_Doc);

            Assert.Equal(string.Format(" {0:F2}m", 15.0), clLine.Attributes.Description);
            Assert.Equal(3, clLine.ControlPoints.PointEntries.Count);
        }

        [Fact]
        public void PointsAndLines_SavesXmlAndCsv_AndLoadsBackWithDictionaries()
        {
            string csFile = Path.Combine(m_csDir, "Survey.xml");
            // The store is tied to this XML path, and the CSV of its points is written beside it
            // under the same name.
            CL_obmenoPointsAndLines clStore = new CL_obmenoPointsAndLines(csFile);
            CL_obmenoPointSymbol clGully = new CL_obmenoPointSymbol("Gully", "PS_gulli.vdcl", 0.5, "OBMENO_PointsGully", null);
            CL_obmenoPoint clPoint = new CL_obmenoPoint(new Point3D(1, 2, 3), "7", clGully);
            // AddDGM returns the key of the new terrain model, 1 for the first, and the point
            // records that key.
            clPoint.KeysOfDedicatedDgms.Add(clStore.AddDGM());
            clStore.Add(clPoint);
            CL_obmenoLine clLine = MeasureLine("Zaun");
            clLine.ChangeToArea(m_Doc);
            // Adding the line saves the whole store, so the point added before is written too.
            clStore.AddAndSave(clLine);

            // One CSV row per point: number, X, Y, Z and the symbol's layer, separated by
            // semicolons.
            Assert.Equal(new[] { "7;1;2;3;OBMENO_PointsGully" }, File.ReadAllLines(Path.ChangeExtension(csFile, ".csv")));

            CL_obmenoPointsAndLines clBack = Cl_XmlSerDeser<CL_obmenoPointsAndLines>.DeserializeXMLFile(csFile);
            // Read-back dictionaries are keyed from 1 in the order the items were added.
            CL_obmenoPoint clPointBack = clBack.Points.GetValue(1);
            Assert.Equal("7", clPointBack.Attributes.PointNo);
            Assert.Equal(3.0, clPointBack.obmenoPoint.Z);
            Assert.Equal(new[] { 1 }, clPointBack.KeysOfDedicatedDgms);
            Assert.Equal("DGM_1", clBack.DGMs.GetValue(1).Attributes.Description);
            Assert.Equal(1, clBack.CountDgmPoints(1));

            CL_obmenoLine clLineBack = clBack.Lines.GetValue(1);
            Assert.Equal(4, clLineBack.Polyline.Count);
            Assert.True(clLineBack.Attributes.IsArea);
            Assert.Equal(clLine.Attributes.Description, clLineBack.Attributes.Description);
            // Colour is compared as ARGB, so the symbol colour must survive serialization.
            Assert.Equal(clLine.Attributes.aldenorColor.Argb, clLineBack.Attributes.aldenorColor.Argb);
            Assert.Equal(4, clLineBack.ControlPoints.PointEntries.Count);
            // Control point 2 is the second corner, (10,0).
            Assert.Equal(10.0, clLineBack.ControlPoints.GetValue(2).obmenoPoint.X);
        }
    }
}
