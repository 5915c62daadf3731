/*
 * Integration tests for CL_melbeVik_BLOCK: each test builds a block grid and saves it through
 * CL_aldenorDB. It then exercises one group of database calls (model round trip, update and
 * sub-block deletion, volume and attribute rows, transaction rollback) and removes the model again
 * with DeleteDB. xUnit makes a fresh instance per test, so the constructor reruns the schema
 * script before every test. Dispose deletes the per-instance temp file that the volume test writes
 * its triangles to. NewSavedBlock gives the 10 m grids whose element counts the volume and
 * attribute tests index into; their expected values follow from the element geometry, traced at
 * each test.
 */
using System;
using System.IO;
using aldenor.DataBase;
using aldenor.DGM;
using aldenor.GEO;
using Xunit;

namespace Tests.aldenorDGM_Block
{
    // The block model against the real PostgreSQL (ALDENOR_DB, set by .ci/run). The tables come from
    // 001_aldenorDGM/sql/schema.sql, copied next to aldenorDGM.dll. One class: the tests run one after
    // the other, since new ids are MAX(ID)+1.
    public class BlockDbTests : IDisposable
    {
        /// <summary>
        /// Passed to every block call; the constructor opens it only around the schema run and
        /// closes it again.
        /// </summary>
        readonly CL_aldenorDB m_clDB;
        /// <summary>
        /// A GUID in the name gives each instance its own triangle file, so repeated runs never
        /// share one; Dispose removes it if a test created it.
        /// </summary>
        readonly string m_csTemp = Path.Combine(Path.GetTempPath(), "aldenorBlock_" + Guid.NewGuid().ToString("N") + ".tmp");

        public BlockDbTests()
        {
            m_clDB = new CL_aldenorDB();
            // The schema script is looked up in the sql folder beside the assembly that holds
            // CL_melbeVik_BLOCK.
            string csDir = Path.GetDirectoryName(typeof(CL_melbeVik_BLOCK).Assembly.Location);
            string csSchema = File.ReadAllText(Path.Combine(csDir, "sql", "schema.sql"));
            m_clDB.Open();
            // The whole script goes in as one command text.
            m_clDB.NewCommand(csSchema).ExecuteNonQuery();
            m_clDB.Close();
        }

        public void Dispose()
        {
            if (File.Exists(m_csTemp)) File.Delete(m_csTemp);
        }

        // root grid nR x 2 x 3 elements of 10 m at (1000, 2000, 0), saved as a new model
        CL_melbeVik_BLOCK NewSavedBlock(string csName, int nR)
        {
            CL_melbeVik_BLOCK clBlock = new CL_melbeVik_BLOCK();
            clBlock.Name = csName;
            clBlock.IsNew = true;
            clBlock.Step = new Point3D(10.0, 10.0, 10.0);
            clBlock.PktMin = new Point3D(1000.0, 2000.0, 0.0);
            // With a 10 m step the extent gives nR, 2 and 3 elements: nR = 2 spans 1000..1020,
            // 2000..2020 and 0..30, which the volume test asserts as {2, 2, 3}.
            clBlock.PktMax = new Point3D(1000.0 + 10.0 * nR, 2020.0, 30.0);
            // Called once extent and step are set; CountBlock is only checked after this call.
            clBlock.BlockGroesseErmitteln(true);
            // A failed save stops the calling test here, before any value checks.
            Assert.True(clBlock.SaveDB(m_clDB));
            return clBlock;
        }

        static void AssertPoint(Point3D clSoll, Point3D clIst)
        {
            Assert.Equal(clSoll.X, clIst.X, 6);
            Assert.Equal(clSoll.Y, clIst.Y, 6);
            Assert.Equal(clSoll.Z, clIst.Z, 6);
        }

        [Fact]
        public void SaveDB_LoadDB_GivesBackBlockAndSubBlock()
        {
            CL_melbeVik_BLOCK clRoot = new CL_melbeVik_BLOCK();
            clRoot.Name = "Roundtrip";
            clRoot.IsNew = true;
            // A non-zero rotation and a 5 m step in z check that both survive the round trip.
            clRoot.Rotation = 30.0;
            clRoot.Step = new Point3D(10.0, 10.0, 5.0);
            // Coordinates of this size check that the stored values still match to six decimals
            // after loading.
            clRoot.PktMin = new Point3D(4500100.0, 5400200.0, 100.0);
            clRoot.PktMax = new Point3D(4500150.0, 5400260.0, 120.0);
            clRoot.BlockGroesseErmitteln(true);

            // a sub-block created before the first save, starting one element in along r and h
            CL_melbeVik_BLOCK clSub = clRoot.CreateSubBlock();
            clSub.Name = "Sub";
            // The start index {1,1,0} and PktMin must agree: PktMin is taken from the root's grid
            // point at that same index.
            clSub.IndexMinMoBlk = new int[] { 1, 1, 0 };
            clSub.PktMin = clRoot.PunktKoordinaten(1, 1, 0);
            // The sub-block is linked through NextBlock before the save; the check below shows the
            // save gives it the root's model id.
            clRoot.NextBlock = clSub;

            Assert.True(clRoot.SaveDB(m_clDB));
            Assert.Equal(clRoot.ID_Modell, clSub.ID_Modell);

            CL_melbeVik_BLOCK clLoad = new CL_melbeVik_BLOCK();
            // A fresh object is filled from the database, so every value checked comes from the
            // stored rows, not from clRoot.
            Assert.True(clLoad.LoadDB(m_clDB, clRoot.ID_Modell));

            Assert.Equal("Roundtrip", clLoad.Name);
            Assert.Equal(30.0, clLoad.Rotation, 9);
            AssertPoint(clRoot.PktMin, clLoad.PktMin);
            AssertPoint(clRoot.PktMax, clLoad.PktMax);
            AssertPoint(clRoot.Step, clLoad.Step);
            Assert.Equal(clRoot.CountBlock, clLoad.CountBlock);

            CL_melbeVik_BLOCK clSubLoad = clLoad.NextBlock;
            Assert.NotNull(clSubLoad);
            // Loading rebuilds the chain: the sub-block points back to the loaded root, not to
            // clRoot, and sits at level 1.
            Assert.Same(clLoad, clSubLoad.MotherBlock);
            Assert.Equal(1, clSubLoad.Level);
            Assert.Equal(clSub.ID, clSubLoad.ID);
            Assert.Equal(new int[] { 1, 1, 0 }, clSubLoad.IndexMinMoBlk);
            AssertPoint(clSub.PktMin, clSubLoad.PktMin);
            AssertPoint(clSub.Step, clSubLoad.Step);
            Assert.Equal(clSub.CountBlock, clSubLoad.CountBlock);

            // the model is offered in the selection list
            CL_aldenorTypeTable clTbl = new CL_aldenorTypeTable();
            // CreateTypeTable fills the list of saved models; the loop only needs one entry
            // matching both id and name.
            Assert.True(CL_melbeVik_BLOCK.CreateTypeTable(m_clDB, clTbl));
            bool bFound = false;
            for (int i = 0; i < clTbl.Count; i++)
                bFound |= clTbl[i].m_nId == clRoot.ID_Modell && clTbl[i].m_csName == "Roundtrip";
            Assert.True(bFound);

            Assert.True(clRoot.DeleteDB(m_clDB, clRoot.ID_Modell));
        }

        [Fact]
        public void UpdateMainBlockDB_DeleteSubBlockDB_DeleteDB()
        {
            // A 2 x 2 x 3 grid saved once; the sub-block is then linked and the root saved a
            // second time.
            CL_melbeVik_BLOCK clRoot = NewSavedBlock("Update", 2);
            CL_melbeVik_BLOCK clSub = clRoot.CreateSubBlock();
            clRoot.NextBlock = clSub;
            Assert.True(clRoot.SaveDB(m_clDB));

            clRoot.Name = "Updated";
            // Only the main block's name and origin change before UpdateMainBlockDB writes them to
            // the existing model.
            clRoot.PktMin = new Point3D(1100.0, 2100.0, 5.0);
            Assert.True(clRoot.UpdateMainBlockDB(m_clDB));

            CL_melbeVik_BLOCK clLoad = new CL_melbeVik_BLOCK();
            Assert.True(clLoad.LoadDB(m_clDB, clRoot.ID_Modell));
            Assert.Equal("Updated", clLoad.Name);
            AssertPoint(new Point3D(1100.0, 2100.0, 5.0), clLoad.PktMin);
            // The sub-block stored by the second save is still there after the update.
            Assert.NotNull(clLoad.NextBlock);

            // Deleted by the sub-block's id; reloading into the same object must then clear
            // NextBlock, so LoadDB does not keep the earlier link.
            Assert.True(clRoot.DeleteSubBlockDB(m_clDB, clSub.ID));
            Assert.True(clLoad.LoadDB(m_clDB, clRoot.ID_Modell));
            Assert.Null(clLoad.NextBlock);

            Assert.True(clRoot.DeleteDB(m_clDB, clRoot.ID_Modell));
            // The CreateTypeTable result is not checked here; only the absence of the deleted
            // model id matters.
            CL_aldenorTypeTable clTbl = new CL_aldenorTypeTable();
            CL_melbeVik_BLOCK.CreateTypeTable(m_clDB, clTbl);
            for (int i = 0; i < clTbl.Count; i++) Assert.NotEqual(clRoot.ID_Modell, clTbl[i].m_nId);
        }

        [Fact]
        public void Save_RollsBackWhenTheSaveFunctionFails()
        {
            // The highest id before the transaction; the delegate inserts nMax + 1, so a kept row
            // would raise MAX by one.
            int nMax = m_clDB.GetMaxId("SELECT MAX(ID) FROM BL_MODELL");
            // When the delegate throws, Save returns false instead of passing the exception on,
            // and the insert is undone.
            bool bOk = m_clDB.Save(delegate (CL_aldenorDB clDb)
            {
                string szSql = "INSERT INTO bl_modell (id, bezeichnung) VALUES (?p1?, ?p2?)";
                // Placeholders ?p1? and ?p2? are numbered 1 and 2; the returned names are the ones
                // bound below, and the SQL text goes in by reference.
                string[] csPars = clDb.NewParameterArray(1, 2, ref szSql);
                CL_aldenorDB_Command clCmd = clDb.NewCommand(szSql);
                clCmd.Parameters_Add(csPars[0], aldenorDbType.dbType_INT32);
                clCmd.Parameters_Add(csPars[1], aldenorDbType.dbType_TEXT);
                clCmd.Parameters_Value(csPars[0], nMax + 1);
                clCmd.Parameters_Value(csPars[1], "rolled back");
                clCmd.ExecuteNonQuery();
                // Throwing after a successful ExecuteNonQuery is what drives Save into its failure
                // path.
                throw new InvalidOperationException("fails after the insert");
            });

            Assert.False(bOk);
            // Save leaves the connection closed on failure as well.
            Assert.True(m_clDB.IsClosed);
            Assert.Equal(nMax, m_clDB.GetMaxId("SELECT MAX(ID) FROM BL_MODELL"));
            // no row: MAX is NULL
            Assert.Equal(0, m_clDB.GetMaxId("SELECT MAX(ID) FROM BL_MODELL WHERE ID < 0"));
        }

        /// <summary>
        /// Writes one triangle as three vertices of x, y, z doubles; dXY holds x,y pairs and z
        /// comes from fZ of x, so a surface can tilt only along x.
        /// </summary>
        static void WriteTriangle(BinaryWriter clWr, double[] dXY, Func<double, double> fZ)
        {
            for (int i = 0; i < 6; i += 2)
            {
                clWr.Write(dXY[i]);
                clWr.Write(dXY[i + 1]);
                clWr.Write(fZ(dXY[i]));
            }
        }

        // Lower surface z = dZL + dSlope·(x − 1000), upper surface z = 25, over the whole grid as two
        // triangle pairs. Per layer (10 m) and r column the element holds the part between the two
        // surfaces: expected values for columns r = 0 and r = 1 in layers z = 0, 1, 2.
        [Theory]
        [InlineData(5.0, 0.0, new double[] { 500, 500, 1000, 1000, 500, 500 })]
        [InlineData(2.0, 0.5, new double[] { 550, 90, 1000, 960, 500, 500 })]
        public void BerechneVolumina_GivesThePrismVolumesPerElement(double dZL, double dSlope, double[] dSoll)
        {
            CL_melbeVik_BLOCK clBlock = NewSavedBlock("Volumen", 2);
            Assert.Equal(new int[] { 2, 2, 3 }, clBlock.CountBlock);

            // The two triangles split the square 1000..1020 x 2000..2020 along its diagonal,
            // covering the whole grid footprint.
            double[] dT1 = { 1000, 2000, 1020, 2000, 1000, 2020 };
            double[] dT2 = { 1020, 2000, 1020, 2020, 1000, 2020 };
            using (BinaryWriter clWr = new BinaryWriter(File.Create(m_csTemp)))
            {
                foreach (double[] dT in new[] { dT1, dT2 })
                {
                    // Per triangle the lower surface comes first, then the same triangle at z =
                    // 25: 4 triangles, 12 vertices, 288 bytes in all.
                    WriteTriangle(clWr, dT, x => dZL + dSlope * (x - 1000.0));
                    WriteTriangle(clWr, dT, x => 25.0);
                }
            }

            // Stored under volume id 7. Trace for dZL = 2, slope 0.5: in column r = 0 the lower
            // surface runs 2..7 (mean 4.5), so layer 0 holds (10 − 4.5)·100 = 550; in r = 1 it
            // crosses 10 at x = 1016, giving 90 in layer 0 and 960 in layer 1.
            Assert.True(clBlock.BerechneVolumina(m_clDB, m_csTemp, 7, 0.0));
            // Reads id 7 back into VOL_ATT_Values, indexed [r, h, z].
            Assert.True(clBlock.LoadVolumenDB(m_clDB, 7, false, null));

            for (int iz = 0; iz < 3; iz++)
                for (int ih = 0; ih < 2; ih++)
                    for (int ir = 0; ir < 2; ir++)
                    {
                        CL_melbeVik_BLOCK_VOL_ATT clWert = clBlock.VOL_ATT_Values[ir, ih, iz];
                        Assert.True(clWert.bDefined, string.Format("element {0},{1},{2}", ir, ih, iz));
                        // The expected array is laid out by layer, then column (index iz·2 + ir),
                        // so both h rows of a column share one value.
                        Assert.Equal(dSoll[iz * 2 + ir], clWert.dWert, 6);
                    }

            // in percent of the element content (1000)
            clBlock.SetVolProzente();
            // Element [0,0,0] becomes its volume divided by 10, e.g. 550 gives 55.
            Assert.Equal(dSoll[0] / 10.0, clBlock.VOL_ATT_Values[0, 0, 0].dWert, 6);
            // Layer 1 is filled in both cases, so 1000 gives 100.
            Assert.Equal(100.0, clBlock.VOL_ATT_Values[0, 1, 1].dWert, 6);

            // another volume id finds nothing
            Assert.True(clBlock.LoadVolumenDB(m_clDB, 8, false, null));
            // The load still returns true with no rows; the element is then undefined, replacing
            // the values loaded before.
            Assert.False(clBlock.VOL_ATT_Values[0, 0, 0].bDefined);

            Assert.True(clBlock.DeleteDB(m_clDB, clBlock.ID_Modell));
        }
    
        // A DGM at height 25 over the grid. With attributes (attribute = x − 1000) the value goes to the
        // element that holds the surface (z layer 2), without them the height goes to the bottom layer.
        [Theory]
        [InlineData(true, 2, 5.0, 25.0)]
        [InlineData(false, 0, 25.0, 25.0)]
        public void InterpoliereAttribut_LoadAttributDB_MinMax_Farben(bool bMitAttributen, int nZ, double dMin, double dMax)
        {
            // nR = 3 puts the element centres at x = 1005, 1015 and 1025, i.e. attributes 5, 15
            // and 25.
            CL_melbeVik_BLOCK clBlock = NewSavedBlock("Attribut", 3);
            Assert.Equal(new int[] { 3, 2, 3 }, clBlock.CountBlock);

            CL_melbeVik clNetz = new CL_melbeVik(new CL_melbeVik_App());
            int[] nPkt = new int[4];
            // A square 990..1040 x 1990..2030, larger than the block, so every element centre lies
            // inside one of the two triangles.
            double[] dXY = { 990, 1990, 1040, 1990, 1040, 2030, 990, 2030 };
            for (int i = 0; i < 4; i++)
            {
                Assert.True(clNetz.Punkte.AddNewPunkt(new Point3D(dXY[2 * i], dXY[2 * i + 1], 25.0), null, out nPkt[i]));
                // The attribute runs linearly from −10 at x = 990 to 40 at x = 1040.
                clNetz.Punkte[nPkt[i]].Attribut = dXY[2 * i] - 1000.0;
            }
            clNetz.AddDreieck(nPkt[0], nPkt[1], nPkt[2]);
            clNetz.AddDreieck(nPkt[0], nPkt[2], nPkt[3]);
            clNetz.MitAttributen = bMitAttributen;

            // Stored under attribute id 3; only layer nZ gets defined elements, as checked below.
            Assert.True(clBlock.InterpoliereAttribut(m_clDB, clNetz, 3));
            Assert.True(clBlock.LoadAttributDB(m_clDB, 3, false, null));

            for (int iz = 0; iz < 3; iz++)
                for (int ih = 0; ih < 2; ih++)
                    for (int ir = 0; ir < 3; ir++)
                    {
                        CL_melbeVik_BLOCK_VOL_ATT clWert = clBlock.VOL_ATT_Values[ir, ih, iz];
                        Assert.Equal(iz == nZ, clWert.bDefined);
                        // Trace: r = 2 with attributes gives 5 + 10·2 = 25, the maximum of the
                        // first case.
                        if (iz == nZ) Assert.Equal(bMitAttributen ? 5.0 + 10.0 * ir : 25.0, clWert.dWert, 6);
                    }

            double dMinimum, dMaximum;
            // Min and max come from the rows of id 3: 5..25 with attributes, 25..25 with heights
            // only.
            Assert.True(clBlock.GetMinMaxAttribut(m_clDB, 3, false, null, out dMinimum, out dMaximum));
            Assert.Equal(dMin, dMinimum, 6);
            Assert.Equal(dMax, dMaximum, 6);
            // an attribute without rows: no min/max, and the loaded values stay
            Assert.False(clBlock.GetMinMaxAttribut(m_clDB, 99, false, null, out dMinimum, out dMaximum));
            Assert.NotNull(clBlock.VOL_ATT_Values);

            CL_melbeVik_ColorScale clSkala = new CL_melbeVik_ColorScale(dMin, dMax);
            // Undefined elements are expected in white; defined ones take the scale colour of
            // their value.
            clBlock.SetFarben(true, clSkala);
            // The layer index picks a layer other than nZ: layer 1 when nZ is 0, else layer 0.
            Assert.Equal(System.Drawing.Color.White, clBlock.VOL_ATT_Values[0, 0, nZ == 0 ? 1 : 0].clFarbe);
            Assert.Equal(clSkala.GetColor(clBlock.VOL_ATT_Values[2, 1, nZ].dWert), clBlock.VOL_ATT_Values[2, 1, nZ].clFarbe);

            // the isoline grid: one point per defined element of the layer, counts along r and h
            CL_melbeVik_IsoGrid clIso = new CL_melbeVik_IsoGrid();
            // Built from layer nZ only, the one that holds the defined values.
            Assert.True(clBlock.CreateIsoRaster(clIso, nZ));
            Assert.Equal(3, clIso.CountXR);
            Assert.Equal(2, clIso.CountYH);
            Assert.Equal(6, clIso.Punkte.Count);

            Assert.True(clBlock.DeleteDB(m_clDB, clBlock.ID_Modell));
        }
    }
}
