/*
 * Unit tests for the CL_aldenorVDRAW helpers, run on in-memory VectorDraw documents. They cover
 * offsetting 3D polylines (Poly3D_Offset, Poly3D_Versetzen), inserting a DXF file as a block with
 * XData, building and reading back 3D polylines, deleting entities and adding layers. Poly turns a
 * flat x, y, z list into a PolyLine3D, and AssertPoints compares to six decimals in the same flat
 * layout, so every InlineData point list is written as triples. Only the block test touches the
 * file system, and it deletes its DXF in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using aldenor.GEO;
using aldenor.VDRAW;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using Xunit;

namespace Tests.aldenorVDRAW
{
    public class AldenorVdrawTests
    {
        static PolyLine3D Poly(params double[] xyz)
        {
            PolyLine3D clPoly = new PolyLine3D();
            for (int i = 0; i < xyz.Length; i += 3) clPoly.Add(new Point3D(xyz[i], xyz[i + 1], xyz[i + 2]));
            return clPoly;
        }

        static void AssertPoints(double[] expected, IList<Point3D> actual)
        {
            // Count first, so a length mismatch fails before the loop indexes past either list.
            Assert.Equal(expected.Length / 3, actual.Count);
            for (int i = 0; i < actual.Count; i++)
            {
                Assert.Equal(expected[3 * i], actual[i].X, 6);
                Assert.Equal(expected[3 * i + 1], actual[i].Y, 6);
                Assert.Equal(expected[3 * i + 2], actual[i].Z, 6);
            }
        }

        // L-shaped line rising to the north (plane z = 10 + y), offset by 1 m and raised by 0.5 m.
        [Theory]
        [InlineData(true, new double[] { 0, 1, 11.5, 9, 1, 11.5, 9, 10, 20.5 })]
        [InlineData(false, new double[] { 11, 10, 20.5, 11, -1, 9.5, 0, -1, 9.5 })]
        public void Poly3D_Offset_GivesHorizontalAndVerticalOffset_AndLeavesInputAndDrawingClean(bool bLinks, double[] expected)
        {
            vdDocument doc = new vdDocument();
            PolyLine3D clSource = Poly(0, 0, 10, 10, 0, 10, 10, 10, 20);

            List<PolyLine3D> clOffset;
            PolyLine3D clTemp;
            // Left side trace: the first leg runs +x, so it moves to y = 1; the second runs +y, so
            // it moves to x = 9. Heights follow z = 10 + y plus 0.5: (0,1) gives 11.5, (9,10)
            // gives 20.5. On the right the result starts at the source end: (11,10) gets 20.5,
            // (11,−1) gets 9.5.
            Assert.True(CL_aldenorVDRAW.Poly3D_Offset(doc, clSource, out clOffset, out clTemp, 1.0, 0.5, bLinks));

            Assert.Single(clOffset);
            AssertPoints(expected, clOffset[0]);
            AssertPoints(new double[] { 0, 0, 10, 10, 0, 10, 10, 10, 20 }, clSource);
            // Any helper figures on layers starting with Test_ must be gone from the active layout
            // after the call.
            Assert.DoesNotContain(doc.ActiveLayOut.Entities.Cast<vdFigure>(), f => f.Layer.Name.StartsWith("Test_"));
        }

        // A vertex on a straight run (parallel offset segments) keeps its corner and height.
        [Fact]
        public void Poly3D_Offset_KeepsTheVertexOfAStraightRun()
        {
            List<PolyLine3D> clOffset;
            PolyLine3D clTemp;
            Assert.True(CL_aldenorVDRAW.Poly3D_Offset(new vdDocument(), Poly(0, 0, 10, 10, 0, 15, 20, 0, 10), out clOffset, out clTemp, 1.0, 0.5, true));

            Assert.Single(clOffset);
            // Each vertex moves to y = 1 and gains 0.5 in z: heights 10, 15 and 10 become 10.5,
            // 15.5 and 10.5.
            AssertPoints(new double[] { 0, 1, 10.5, 10, 1, 15.5, 20, 1, 10.5 }, clOffset[0]);
        }

        [Theory]
        [InlineData(true, 0.0, new double[] { 0, 1, 10.5, 9, 1, 10.5, 9, 10, 20.5 })]
        [InlineData(false, 0.0, new double[] { 0, -1, 10.5, 11, -1, 10.5, 11, 10, 20.5 })]
        [InlineData(true, 5.0, new double[] { 0, 1, 10.5, 5, 1, 10.5, 9, 1, 10.5, 9, 5, 15.5, 9, 10, 20.5 })]
        public void Poly3D_Versetzen_MitersCornersAndDensifies(bool bLinks, double dStep, double[] expected)
        {
            List<Line3D> clKanten;
            // Here the corner keeps the source vertex height plus 0.5 (10.5) and the right side
            // keeps the source order; with dStep = 5 each leg gets one extra point, at x = 5 and
            // at y = 5, the latter at 15 + 0.5 = 15.5.
            Assert.True(CL_aldenorVDRAW.Poly3D_Versetzen(Poly(0, 0, 10, 10, 0, 10, 10, 10, 20), out clKanten, dStep, 1.0, 0.5, bLinks));
            // Compares the start points of the returned edges in order.
            AssertPoints(expected, clKanten.Select(k => k.Pkt1).ToList());
        }

        [Fact]
        public void BlockInsert_HDL_IsFoundByHandle_WithXData_AndLoadsTheBlockOnce()
        {
            string csFile = Path.Combine(Path.GetTempPath(), "aldenorVDRAW_" + Guid.NewGuid().ToString("N") + ".dxf");
            try
            {
                vdDocument clBlockDoc = new vdDocument();
                clBlockDoc.ActiveLayOut.Entities.AddItem(new vdLine(clBlockDoc, new VectorDraw.Geometry.gPoint(0, 0, 0), new VectorDraw.Geometry.gPoint(1, 0, 0)));
                // A one-line drawing from (0,0,0) to (1,0,0), saved as DXF, serves as the block
                // source.
                clBlockDoc.SaveAs(csFile, null, "DXF2010");

                vdDocument doc = new vdDocument();
                Assert.False(CL_aldenorVDRAW.BlockExist(csFile, doc));
                // Inserted at (5,6,7) with scale 2 and rotation 0, so the unit line ends at x = 5
                // + 2·1 = 7.
                vdHandle h = CL_aldenorVDRAW.BlockInsert_HDL(doc, csFile, new Point3D(5, 6, 7), 2.0, 0.0, "Symbole", "P17", new CL_aldenorXData("APP", "Thema", 220));

                vdInsert clInsert = (vdInsert)doc.FindFromHandle(h, typeof(vdInsert));
                Assert.NotNull(clInsert);
                Assert.Equal("Symbole", clInsert.Layer.Name);
                Point3D clPos = null;
                Assert.True(CL_aldenorVDRAW.GetBlockRefInsertPosition(clInsert, ref clPos));
                AssertPoints(new double[] { 5, 6, 7 }, new[] { clPos });
                // XProperties in order: the theme text, then the entry named APP holding 220, then
                // the point name P17.
                Assert.Equal("Thema", clInsert.XProperties[0].PropValue);
                Assert.Equal("APP", clInsert.XProperties[1].Name);
                Assert.Equal(220, (int)clInsert.XProperties[1].PropValue);
                Assert.Equal("P17", clInsert.XProperties[2].PropValue);
                vdLine clPlaced = (vdLine)clInsert.Explode()[0];
                Assert.Equal(7.0, clPlaced.EndPoint.x, 6);

                Assert.True(CL_aldenorVDRAW.BlockExist(csFile, doc));
                // A second insert of the same file reuses the block definition, so the block count
                // stays 1.
                Assert.NotNull(CL_aldenorVDRAW.BlockInsert_HDL(doc, csFile, new Point3D(0, 0, 0), 1, 1, 1, 0.0, "Symbole", null));
                Assert.Equal(1, doc.Blocks.Count);
                // A missing file gives a null handle.
                Assert.Null(CL_aldenorVDRAW.BlockInsert_HDL(doc, csFile + ".fehlt", new Point3D(0, 0, 0), 1.0, 0.0, "Symbole", null));
            }
            finally { File.Delete(csFile); }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CreatePolyline3D_HasTheVerticesOnTheLayer(bool bClosed)
        {
            vdDocument doc = new vdDocument();
            PolyLine3D clPoly = Poly(1, 2, 3, 4, 5, 6, 7, 8, 9);
            clPoly.Closed = bClosed;
            vdHandle h = CL_aldenorVDRAW.CreatePolyline3D(doc, clPoly, "Achse", 3, null);

            vdPolyline clVdPoly = (vdPolyline)doc.FindFromHandle(h, typeof(vdPolyline));
            Assert.Equal("Achse", clVdPoly.Layer.Name);
            Assert.Equal(bClosed ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN, clVdPoly.Flag);
            // The read-back polyline carries the same vertices and Closed state as the input.
            PolyLine3D clBack = CL_aldenorVDRAW.GetPolyVekFromEntity(clVdPoly, true);
            AssertPoints(new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, clBack);
            Assert.Equal(bClosed, clBack.Closed);
            // A single point gives no polyline; the call returns null.
            Assert.Null(CL_aldenorVDRAW.CreatePolyline3D(doc, Poly(1, 2, 3), "Achse", 3, null));
        }

        [Fact]
        public void DeleteEntity_RemovesOnlyThatFigureFromTheLayout()
        {
            vdDocument doc = new vdDocument();
            vdHandle h1 = CL_aldenorVDRAW.CreateLine(doc, new Point3D(0, 0, 0), new Point3D(1, 1, 0), "L", System.Drawing.Color.Red);
            vdHandle h2 = CL_aldenorVDRAW.CreateSphere(doc, new Point3D(0, 0, 0), 1.0, "L", 1);
            vdFigure clLine = (vdFigure)doc.FindFromHandle(h1, typeof(vdFigure));

            // The line is marked deleted and leaves the layout; the following call with a null
            // handle changes nothing.
            CL_aldenorVDRAW.DeleteEntitiy(doc, h1);
            CL_aldenorVDRAW.DeleteEntity(doc, null);

            Assert.True(clLine.Deleted);
            Assert.Equal(new[] { h2 }, doc.ActiveLayOut.Entities.Cast<vdFigure>().Select(f => f.Handle));
            // The sphere, found as a vdPolyface and the only figure left, is what LastEntity
            // returns.
            Assert.Same(doc.FindFromHandle(h2, typeof(vdPolyface)), CL_aldenorVDRAW.LastEntity(doc));
        }

        [Fact]
        public void AddNewLayer_AddsTheLayerOnce()
        {
            vdDocument doc = new vdDocument();
            int nBefore = doc.Layers.Count;
            CL_aldenorVDRAW.AddNewLayer("DGM", doc);
            // The second call finds the existing layer and adds none.
            CL_aldenorVDRAW.AddNewLayer("DGM", doc);
            Assert.Equal(nBefore + 1, doc.Layers.Count);
            // GetOrCreateLayer returns that same layer object instead of creating another.
            Assert.Same(doc.Layers.FindName("DGM"), CL_aldenorVDRAW.GetOrCreateLayer(doc, "DGM"));
        }
    }
}
