using System;
using System.IO;
using aldenor.GEO;
using talreLia;

namespace Tests.talreLia
{
    /// <summary>Shared set-ups: a temp folder as working directory and machines with plain calibrations.</summary>
    internal sealed class TempCwd : IDisposable
    {
        private readonly string m_csOld;
        public readonly string Dir;

        public TempCwd()
        {
            // the logger fixes its folder from the working directory at its first use: start it here first
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::obmeno.Util.Logger).TypeHandle);
            m_csOld = Environment.CurrentDirectory;
            Dir = Path.Combine(Path.GetTempPath(), "talreLia_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
        }

        public string File(string csName) { return Path.Combine(Dir, csName); }

        public void Dispose()
        {
            Environment.CurrentDirectory = m_csOld;
            try { Directory.Delete(Dir, true); } catch { }
        }
    }

    internal static class Machines
    {
        public const double Tol = 1e-6;

        /// <summary>One reference reading 0° at height 0: the sensor then reads the angle above horizontal.</summary>
        public static void PlainCalibration(Cl_AngleCalibrationContainer clCalib, double dLength)
        {
            clCalib.Clear();
            clCalib.Add(new Cl_AngleCalibration(0.0, 0.0, eAldenorUnitAngle.Degree));
            clCalib.Calculate(dLength);
        }

        /// <summary>
        /// One boom (4.62) and stick (2.19) with plain sensors, boom pin 1 m ahead of and 1 m above the
        /// slewing ring, GPS 2 m above it; bucket with its own X sensor (default GI 0.63, GJ 1.0, width 0.63).
        /// </summary>
        public static Cl_Excavator Excavator()
        {
            Cl_Excavator clEx = new Cl_Excavator();
            clEx.DistBasePnt2GPS = new Point3D(0, 0, 2);
            clEx.DistBasePnt2Ausleger = new Point3D(1, 0, 1);
            PlainCalibration(clEx.Ausleger1.WinkelCalibration, clEx.Ausleger1.Dimensions.Length);
            PlainCalibration(clEx.Stiel.WinkelCalibration, clEx.Stiel.Dimensions.Length);
            PlainCalibration(clEx.Stiel.WinkelCalibration2, 1.0);
            clEx.Loeffel.Dimensions.DistinctSensorX = true;
            clEx.Stiel.BucketCalibration(clEx.Loeffel);
            return clEx;
        }

        public static void AssertPoint(double x, double y, double z, Point3D p, double tol = Tol)
        {
            Xunit.Assert.InRange(p.X, x - tol, x + tol);
            Xunit.Assert.InRange(p.Y, y - tol, y + tol);
            Xunit.Assert.InRange(p.Z, z - tol, z + tol);
        }
    }
}
