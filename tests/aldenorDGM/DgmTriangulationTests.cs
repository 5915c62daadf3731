using System;
using System.Collections.Generic;
using System.Linq;
using aldenor.DGM;
using aldenor.GEO;
using Xunit;

namespace Tests.aldenorDGM
{
    /// <summary>Triangulation, editing of the mesh and surface queries of CL_melbeVik.</summary>
    public class DgmTriangulationTests
    {
        /// <summary>3x3 grid, spacing 10, on the plane of DgmTestHilfe.Ebene, numbers "1".."9" row by row.</summary>
        private static CL_melbeVik Raster()
        {
            CL_melbeVik dgm = new CL_melbeVik(new CL_melbeVik_App());
            int n;
            for (int j = 0; j < 3; j++)
                for (int i = 0; i < 3; i++)
                {
                    double x = 1000 + 10 * i, y = 2000 + 10 * j;
                    dgm.Punkte.AddNewPunkt(new Point3D(x, y, DgmTestHilfe.Ebene(x, y)), (3 * j + i + 1).ToString(), out n);
                }
            return dgm;
        }

        [Fact]
        public void Raster_MitBruchkanteUndRand()
        {
            CL_melbeVik dgm = Raster();
            // breakline from (0,10) to (20,0): it crosses the grid edge (10,0)-(10,10), so it must be forced
            Assert.True(dgm.LadeBruchkantenVektor(new List<string> { "4", "3" }, false));
            // outer boundary cuts off the corner (0,20)
            Assert.True(dgm.LadeRandPolygoneVektor(new List<string> { "1", "3", "9", "8", "4" }, false));
            Assert.True(dgm.PrepareData(true));
            Assert.True(dgm.DoTriangulation(false));

            List<CL_melbeVik_TRIANG> vTri = DgmTestHilfe.Aktive(dgm);
            Assert.Equal(7, vTri.Count);
            Assert.Equal(9, dgm.Punkte.Count);
            DgmTestHilfe.PruefeNetz(dgm, 350);
            Assert.DoesNotContain(vTri, t => t.m_lIndPkt1 == 6 || t.m_lIndPkt2 == 6 || t.m_lIndPkt3 == 6);
            int idx = -1;
            Assert.NotEqual(-1, dgm.Punkte.GetKante(3, 2, ref idx));
            Point3D a = dgm.Punkte[3].Koordinaten, b = dgm.Punkte[2].Koordinaten;
            foreach (CL_melbeVik_TRIANG t in vTri)
            {
                int[] v = { t.m_lIndPkt1, t.m_lIndPkt2, t.m_lIndPkt3 };
                for (int i = 0; i < 3; i++)
                    Assert.False(DgmTestHilfe.Kreuzen(a, b, dgm.Punkte[v[i]].Koordinaten, dgm.Punkte[v[(i + 1) % 3]].Koordinaten));
            }
        }

        [Fact]
        public void Innenrand_LaesstLoch()
        {
            CL_melbeVik dgm = new CL_melbeVik(new CL_melbeVik_App());
            int n;
            double[][] vp = { new[] { 0.0, 0 }, new[] { 30.0, 0 }, new[] { 30.0, 30 }, new[] { 0.0, 30 },
                              new[] { 10.0, 10 }, new[] { 20.0, 10 }, new[] { 20.0, 20 }, new[] { 10.0, 20 } };
            foreach (double[] p in vp) dgm.Punkte.AddNewPunkt(new Point3D(p[0], p[1], 5), null, out n);
            Assert.True(dgm.LadeRandPolygoneVektor(new List<string> { "#5", "#6", "#7", "#8" }, true));
            Assert.True(dgm.DoTriangulation(false));
            DgmTestHilfe.PruefeNetz(dgm, 900 - 100);
            int nDreieck = -1;
            Assert.False(dgm.InterpolPktHoehe(new Point3D(15, 15, 0), ref nDreieck));
        }

        [Fact]
        public void Doppelter_Punkt_WirdZusammengefasst()
        {
            CL_melbeVik dgm = Raster();
            int n;
            dgm.Punkte.AddNewPunkt(new Point3D(1010, 2010, 0), "10", out n);
            Assert.True(dgm.DoTriangulation(false));
            DgmTestHilfe.PruefeNetz(dgm, 400);
            Assert.Equal(0, dgm.Punkte[9].AnzKanten);
        }

        [Fact]
        public void Hoeheninterpolation_AufGeneigterEbene()
        {
            CL_melbeVik dgm = Raster();
            Assert.True(dgm.DoTriangulation(false));
            int nDreieck = -1;
            Point3D p = new Point3D(1003.3, 2017.1, -1);
            Assert.True(dgm.InterpolPktHoehe(p, ref nDreieck));
            Assert.Equal(DgmTestHilfe.Ebene(1003.3, 2017.1), p.Z, 9);
            Assert.InRange(nDreieck, 0, dgm.Dreiecke.Count - 1);
            Assert.Equal(nDreieck, dgm.SucheDreieckFuerPkt(p, 0));

            Point3D q = new Point3D(995, 2005, -1);
            Assert.False(dgm.InterpolPktHoehe(q, ref nDreieck));
            Assert.Equal(-1.0, q.Z);
            Assert.Equal(-1, dgm.SucheDreieckFuerPkt(q, 0));

            double h = 0;
            Assert.True(dgm.PunktUnterhalbVomDGM(new Point3D(1010, 2010, 100), ref h));
            Assert.Equal(107.5, h, 9);
            Assert.False(dgm.PunktUnterhalbVomDGM(new Point3D(1010, 2010, 110), ref h));
        }

        [Fact]
        public void EbenenParameter_FolgenGeaendertenPunkthoehen()
        {
            // the dynamic DGM raises point heights in place, then refreshes the planes with EbenenParameterBerechnen
            CL_melbeVik dgm = DgmTestHilfe.Quadrat();
            int nDreieck = -1;
            Assert.True(dgm.InterpolPktHoehe(new Point3D(1005, 2002, 0), ref nDreieck));
            for (int i = 0; i < dgm.Punkte.Count; i++) dgm.Punkte[i].Koordinaten.Z += 10;
            Assert.True(dgm.EbenenParameterBerechnen());
            Point3D p = new Point3D(1005, 2002, 0);
            Assert.True(dgm.InterpolPktHoehe(p, ref nDreieck));
            Assert.Equal(DgmTestHilfe.Ebene(1005, 2002) + 10, p.Z, 9);
        }

        [Fact]
        public void Attributinterpolation()
        {
            CL_melbeVik dgm = DgmTestHilfe.Quadrat();
            int nDreieck = -1;
            double dAttr;
            Assert.True(dgm.InterpolPktAttribut(new Point3D(1005, 2002, 0), ref nDreieck, out dAttr));
            Assert.Equal(DgmTestHilfe.Ebene(1005, 2002) + 2, dAttr, 9);
            Assert.False(dgm.InterpolPktAttribut(new Point3D(1020, 2002, 0), ref nDreieck, out dAttr));
        }

        [Fact]
        public void Flaechen_GrundUndOberflaeche()
        {
            CL_melbeVik dgm = Raster();
            Assert.True(dgm.DoTriangulation(false));
            double dGrund = 0, dOber = 0;
            dgm.Flaechen(ref dGrund, ref dOber);
            Assert.Equal(400, dGrund, 9);
            Assert.Equal(400 * Math.Sqrt(1 + 0.25 + 0.0625), dOber, 9);
        }

        [Fact]
        public void Flaeche3D_EinerGeschlossenenLinie_WieCL_obmenoLine()
        {
            // the way 009's CL_obmenoLine.Area3D asks for it: points without numbers, boundary "#1".."#n","#1"
            List<aldenorPointAttr> vPkt = new List<aldenorPointAttr>();
            foreach (double[] p in new[] { new[] { 0.0, 0 }, new[] { 10.0, 0 }, new[] { 10.0, 10 }, new[] { 0.0, 10 } })
                vPkt.Add(new aldenorPointAttr(new Point3D(p[0], p[1], p[0] * 0.75)));
            CL_melbeVik dgm = new CL_melbeVik(new CL_melbeVik_App());
            Assert.True(dgm.DoTriangulationVektor(vPkt, new List<string> { "#1", "#2", "#3", "#4", "#1" }, null, null, false));
            double dGrundflaeche = 0, d3D = 0;
            dgm.Flaechen(ref dGrundflaeche, ref d3D);
            Assert.Equal(125, d3D, 9);
        }

        [Fact]
        public void Punkt_UndBruchkante_InBestehendesNetzEinfuegen()
        {
            CL_melbeVik dgm = Raster();
            Assert.True(dgm.DoTriangulation(false));
            int nNeu = -1;
            Assert.True(dgm.PunktInclTriangHinzufuegen(new Point3D(1012.5, 2006, 50), -1, ref nNeu));
            Assert.Equal(9, nNeu);
            DgmTestHilfe.PruefeNetz(dgm, 400);
            Assert.True(dgm.Punkte[9].AnzKanten >= 3);
            // points on a border edge and on an inner edge split them
            Assert.True(dgm.PunktInclTriangHinzufuegen(new Point3D(1000, 2015, 60), -1, ref nNeu));
            Assert.True(dgm.PunktInclTriangHinzufuegen(new Point3D(1010, 2015, 60), -1, ref nNeu));
            Assert.True(dgm.Punkte[nNeu].AnzKanten >= 4);
            DgmTestHilfe.PruefeNetz(dgm, 400);
            // an existing point is found, not added
            Assert.True(dgm.PunktInclTriangHinzufuegen(new Point3D(1010, 2010, 0), -1, ref nNeu));
            Assert.Equal(4, nNeu);
            Assert.False(dgm.PunktInclTriangHinzufuegen(new Point3D(900, 2010, 0), -1, ref nNeu));

            CL_melbeVik_POLYGON clBrk = null;
            Point3D[] vBrk = { new Point3D(1001, 2019, 0), new Point3D(1019, 2001, 0) };
            dgm.InsertBrk(vBrk, 2, false, false, false, ref clBrk);
            Assert.NotNull(clBrk);
            DgmTestHilfe.PruefeNetz(dgm, 400);
            Assert.Equal(dgm.Punkte.Count - 1, clBrk[clBrk.Count - 1]);
            for (int j = 0; j + 1 < clBrk.Count; j++)
            {
                int idx = -1;
                Assert.NotEqual(-1, dgm.Punkte.GetKante(clBrk[j], clBrk[j + 1], ref idx));
            }
            // a second breakline across the first is split at the crossing
            dgm.InsertBrk(new[] { new Point3D(1001, 2005, 0), new Point3D(1019, 2013, 0) }, 2, false, false, false, ref clBrk);
            Assert.NotNull(clBrk);
            Assert.True(clBrk.Count >= 3);
            DgmTestHilfe.PruefeNetz(dgm, 400);
            // swapping long triangles keeps a valid mesh and the breaklines
            dgm.CheckSwapAkima(20);
            DgmTestHilfe.PruefeNetz(dgm, 400);
            foreach (CL_melbeVik_POLYGON clPoly in dgm.Bruchkanten)
                for (int j = 0; j + 1 < clPoly.Count; j++)
                {
                    int idx = -1;
                    Assert.NotEqual(-1, dgm.Punkte.GetKante(clPoly[j], clPoly[j + 1], ref idx));
                }
        }

        [Fact]
        public void Punkteinfuegen_HaeltDelaunay()
        {
            CL_melbeVik dgm = Raster();
            Assert.True(dgm.DoTriangulation(false));
            Random rnd = new Random(7);
            int n = -1;
            for (int k = 0; k < 30; k++)
                Assert.True(dgm.PunktInclTriangHinzufuegen(new Point3D(1000 + 20 * rnd.NextDouble(), 2000 + 20 * rnd.NextDouble(), 0), -1, ref n));
            DgmTestHilfe.PruefeNetz(dgm, 400);
            foreach (CL_melbeVik_TRIANG t in DgmTestHilfe.Aktive(dgm))
            {
                Point3D a = dgm.Punkte[t.m_lIndPkt1].Koordinaten, b = dgm.Punkte[t.m_lIndPkt2].Koordinaten, c = dgm.Punkte[t.m_lIndPkt3].Koordinaten;
                double d = 2 * DgmTestHilfe.Orient(a, b, c);
                double ux = ((a.X * a.X + a.Y * a.Y) * (b.Y - c.Y) + (b.X * b.X + b.Y * b.Y) * (c.Y - a.Y) + (c.X * c.X + c.Y * c.Y) * (a.Y - b.Y)) / d;
                double uy = ((a.X * a.X + a.Y * a.Y) * (c.X - b.X) + (b.X * b.X + b.Y * b.Y) * (a.X - c.X) + (c.X * c.X + c.Y * c.Y) * (b.X - a.X)) / d;
                double r2 = (a.X - ux) * (a.X - ux) + (a.Y - uy) * (a.Y - uy);
                for (int i = 0; i < dgm.Punkte.Count; i++)
                {
                    Point3D p = dgm.Punkte[i].Koordinaten;
                    Assert.True((p.X - ux) * (p.X - ux) + (p.Y - uy) * (p.Y - uy) >= r2 - 1e-6, "point in circumcircle");
                }
            }
        }

        [Fact]
        public void Schnittspur_SchnittpunkteMitNetzkanten()
        {
            CL_melbeVik dgm = Raster();
            Assert.True(dgm.DoTriangulation(false));
            PolyLine3D clLinie = new PolyLine3D { new Point3D(990, 2005, 0), new Point3D(1025, 2005, 0) };
            CL_aldenorProfilePoly clSpur = new CL_aldenorProfilePoly(clLinie);
            dgm.SchnittspurErweitern(clSpur, false);
            dgm.SchnittspurInterpolieren(clSpur, 99999.999);
            Assert.True(clSpur.Count > 4);
            Assert.True(clSpur[0].m_bOrgPkt && clSpur[clSpur.Count - 1].m_bOrgPkt);
            Assert.Equal(99999.999, clSpur[0].m_dZinterpoliert);
            Assert.Equal(99999.999, clSpur[clSpur.Count - 1].m_dZinterpoliert);
            for (int i = 1; i < clSpur.Count - 1; i++)
            {
                Assert.False(clSpur[i].m_bOrgPkt);
                Assert.True(clSpur[i].m_clPunkt.X > clSpur[i - 1].m_clPunkt.X);
                Assert.Equal(DgmTestHilfe.Ebene(clSpur[i].m_clPunkt.X, 2005), clSpur[i].m_dZinterpoliert, 9);
            }
        }

        [Fact]
        public void Datencheck_WeistDoppelteNummernUndZuWenigePunkteAb()
        {
            CL_melbeVik dgm = Raster();
            int n;
            dgm.Punkte.AddNewPunkt(new Point3D(1030, 2030, 0), "5", out n);
            Assert.False(dgm.PrepareData(true));
            Assert.True(dgm.PrepareData(false));

            CL_melbeVik dgm2 = new CL_melbeVik(new CL_melbeVik_App());
            dgm2.Punkte.AddNewPunkt(new Point3D(0, 0, 0), "1", out n);
            dgm2.Punkte.AddNewPunkt(new Point3D(1, 0, 0), "2", out n);
            dgm2.Punkte.AddNewPunkt(new Point3D(1, 1, 0), "3", out n);
            dgm2.Punkte[2].Beruecksichtigen = false;
            Assert.False(dgm2.PrepareData(false));
            Assert.False(dgm2.DoTriangulation(false));
            Assert.Empty(dgm2.Dreiecke);
        }
    }
}
