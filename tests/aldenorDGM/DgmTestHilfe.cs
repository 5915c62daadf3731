using System;
using System.Collections.Generic;
using System.IO;
using aldenor.DGM;
using aldenor.GEO;
using Xunit;

namespace Tests.aldenorDGM
{
    /// <summary>Small models and checks shared by the DGM tests.</summary>
    internal static class DgmTestHilfe
    {
        public static string TempDir()
        {
            string cs = Path.Combine(Path.GetTempPath(), "aldenorDGM_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cs);
            return cs;
        }

        public static string Data(string csName)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(DgmTestHilfe).Assembly.Location), "data", "aldenorDGM", csName);
        }

        /// <summary>Plane z = 100 + 0.5 (x-1000) + 0.25 (y-2000) at the given grid points.</summary>
        public static double Ebene(double x, double y)
        {
            return 100 + 0.5 * (x - 1000) + 0.25 * (y - 2000);
        }

        /// <summary>Square 1000..1010 x 2000..2010 on the plane, two triangles, numbers 1..4, attribute = z + 2.</summary>
        public static CL_melbeVik Quadrat()
        {
            CL_melbeVik dgm = new CL_melbeVik(new CL_melbeVik_App());
            double[,] xy = { { 1000, 2000 }, { 1010, 2000 }, { 1010, 2010 }, { 1000, 2010 } };
            int n;
            for (int i = 0; i < 4; i++)
            {
                dgm.Punkte.AddNewPunkt(new Point3D(xy[i, 0], xy[i, 1], Ebene(xy[i, 0], xy[i, 1])), (i + 1).ToString(), out n);
                dgm.Punkte[n].Attribut = dgm.Punkte[n].Koordinaten.Z + 2;
            }
            dgm.AddDreieck(0, 1, 2);
            dgm.AddDreieck(0, 2, 3);
            return dgm;
        }

        public static double Orient(Point3D a, Point3D b, Point3D c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        public static bool Kreuzen(Point3D a, Point3D b, Point3D c, Point3D d)
        {
            return Math.Sign(Orient(a, b, c)) * Math.Sign(Orient(a, b, d)) < 0 && Math.Sign(Orient(c, d, a)) * Math.Sign(Orient(c, d, b)) < 0;
        }

        public static List<CL_melbeVik_TRIANG> Aktive(CL_melbeVik dgm)
        {
            return dgm.Dreiecke.FindAll(t => t.m_lIndPkt1 >= 0);
        }

        /// <summary>
        /// The mesh is a valid triangulation: every triangle has area, triangles do not overlap (same orientation,
        /// areas add up to dFlaeche), and every triangle edge is listed at both end points with that triangle.
        /// </summary>
        public static void PruefeNetz(CL_melbeVik dgm, double dFlaeche)
        {
            double dSumme = 0;
            int nVorzeichen = 0;
            foreach (CL_melbeVik_TRIANG t in Aktive(dgm))
            {
                int[] v = { t.m_lIndPkt1, t.m_lIndPkt2, t.m_lIndPkt3 };
                double o = Orient(dgm.Punkte[v[0]].Koordinaten, dgm.Punkte[v[1]].Koordinaten, dgm.Punkte[v[2]].Koordinaten);
                Assert.NotEqual(0.0, o);
                if (nVorzeichen == 0) nVorzeichen = Math.Sign(o);
                Assert.Equal(nVorzeichen, Math.Sign(o));
                dSumme += Math.Abs(o) / 2;
                for (int i = 0; i < 3; i++)
                {
                    int a = v[i], b = v[(i + 1) % 3], idx = -1;
                    Assert.Equal(a, dgm.Punkte.GetKante(a, b, ref idx));
                    CL_melbeVik_Kante k = dgm.Punkte[a].Kanten[idx];
                    Assert.True(k.Dreieck1 == t || k.Dreieck2 == t);
                    Assert.NotEqual(-1, dgm.Punkte.GetKante(b, a, ref idx));
                }
            }
            Assert.Equal(dFlaeche, dSumme, 6);
        }
    }
}
