using System.IO;
using aldenor.GEO;
using talreLia;
using VectorDraw.Professional.vdObjects;
using Xunit;

namespace Tests.talreLia
{
    public class PersistenceTests
    {
        [Fact]
        public void Excavator_SavedAfterInitializeVD_LoadsBackWithQuickHitchAndTiltCalibration()
        {
            using (TempCwd clTmp = new TempCwd())
            {
                Cl_Excavator clEx = Machines.Excavator();
                clEx.Initialize_VD(new vdDocument(), "o.vdml", "os.vdml", "r.vdml", "k.vdml", "a1.vdml", "a2.vdml", "a3.vdml", "s.vdml", "l.vdml", 7);
                clEx.Ausleger1.Dimensions.Length = 5.25;
                Cl_QuickHitchDimensions clQuickHitch = new Cl_QuickHitchDimensions();
                clQuickHitch.Offset_G_GS = new Point3D(0, 0, -0.4);
                clEx.Stiel.BucketCalibration(clEx.Loeffel, clQuickHitch, null);
                clEx.Loeffel.TiltCalibration.Add(new Cl_AngleCalibration(10.0, 0.0, eAldenorUnitAngle.Degree));
                clEx.Loeffel.TiltCalibration.Add(new Cl_AngleCalibration(40.0, 0.0, eAldenorUnitAngle.Degree));
                clEx.Loeffel.TiltCalibration.Calculate();

                Assert.True(clEx.SerializeXML(clTmp.File("excavator.xml")));
                Cl_Excavator clLoaded = Cl_Excavator.DeserializeXML(clTmp.File("excavator.xml"));

                Assert.NotNull(clLoaded);
                Assert.Equal(5.25, clLoaded.Ausleger1.Dimensions.Length);
                Assert.True(clLoaded.Loeffel.Dimensions.WithQuickHitch);
                Assert.Equal(-0.4, clLoaded.Loeffel.Dimensions.QuickHitchDimensions.Offset_G_GS.Z, 9);
                Assert.Equal(15.0, clLoaded.Loeffel.TiltCalibration.NormalizedAngleDegree(25.0, 0.0, eAldenorUnitAngle.Degree), 9);
            }
        }

        [Fact]
        public void Loader_SavedAfterInitializeVD_LoadsBack()
        {
            using (TempCwd clTmp = new TempCwd())
            {
                Cl_Loader clLoader = new Cl_Loader();
                clLoader.Initialize_VD(new vdDocument(), "o.vdml", "os.vdml", "r.vdml", "k.vdml", "a1.vdml", "l.vdml", 7);
                clLoader.Width = 3.1;
                clLoader.Ausleger1.AddItem_AngleCalibration(0.0, 0.0, eAldenorUnitAngle.Degree);

                Assert.True(clLoader.SerializeXML(clTmp.File("loader.xml")));
                Cl_Loader clLoaded = Cl_Loader.DeserializeXML(clTmp.File("loader.xml"));

                Assert.NotNull(clLoaded);
                Assert.Equal(3.1, clLoaded.Width);
                Assert.Single(clLoaded.Ausleger1.WinkelCalibration.Items);
            }
        }

        [Fact]
        public void Caterpillar_LoadsBack()
        {
            using (TempCwd clTmp = new TempCwd())
            {
                Cl_Caterpillar clDozer = new Cl_Caterpillar();
                clDozer.Size_Crawler = new Point3D(4, 2, 1);

                Assert.True(clDozer.SerializeXML(clTmp.File("dozer.xml")));
                Cl_Caterpillar clLoaded = Cl_Caterpillar.DeserializeXML(clTmp.File("dozer.xml"));

                Assert.NotNull(clLoaded);
                Assert.Equal(4.0, clLoaded.Size_Crawler.X);
            }
        }

        [Fact]
        public void TiltCalibrationContainer_LoadsBack()
        {
            using (TempCwd clTmp = new TempCwd())
            {
                Cl_AngleCalibrationContainer clCalib = new Cl_AngleCalibrationContainer(true);
                clCalib.Add(new Cl_AngleCalibration(10.0, 0.0, eAldenorUnitAngle.Degree));
                clCalib.Add(new Cl_AngleCalibration(40.0, 0.0, eAldenorUnitAngle.Degree));

                Assert.True(clCalib.SerializeXML(clTmp.File("tilt.xml")));
                Cl_AngleCalibrationContainer clLoaded = Cl_AngleCalibrationContainer.DeserializeXML(clTmp.File("tilt.xml"));
                clLoaded.Calculate();

                Assert.True(clLoaded.IsTiltBucketSensor);
                Assert.Equal(15.0, clLoaded.NormalizedAngleDegree(25.0, 0.0, eAldenorUnitAngle.Degree), 9);
            }
        }

        [Fact]
        public void Load_MissingOrEmptyFileName_GivesNullOrEmptyContainer()
        {
            using (TempCwd clTmp = new TempCwd())
            {
                Assert.Null(Cl_Excavator.DeserializeXML(""));
                Assert.Null(Cl_Excavator.DeserializeXML(clTmp.File("missing.xml")));
                Assert.Null(Cl_Loader.DeserializeXML(clTmp.File("missing.xml")));
                File.WriteAllText(clTmp.File("broken.xml"), "<Cl_Excavator><Width>x</Width>");
                Assert.Null(Cl_Excavator.DeserializeXML(clTmp.File("broken.xml")));
                Assert.Empty(Cl_AngleCalibrationContainer.DeserializeXML(clTmp.File("missing.xml")).Items);
            }
        }
    }

    public class TraceTests
    {
        [Fact]
        public void Trace_AppendsAndMovesAFileOverOneMegabyteToTheBackup()
        {
            using (TempCwd clTmp = new TempCwd())
            {
                // on Linux the Windows path "C:\Temp\..." is one file name in the working directory
                string csLog = clTmp.File(@"C:\Temp\Obmeno_Error.txt");
                string csBackup = clTmp.File(@"C:\Temp\Obmeno_Error_Backup.txt");

                Cl_Trace.Trace("first");
                Cl_Trace.Trace("second");
                string csText = File.ReadAllText(csLog);
                Assert.True(csText.IndexOf("first") < csText.IndexOf("second"));

                File.WriteAllText(csLog, new string('x', 1048577));
                Cl_Trace.Trace("third");

                Assert.Equal(1048577, new FileInfo(csBackup).Length);
                Assert.Contains("third", File.ReadAllText(csLog));
                Assert.DoesNotContain("x", File.ReadAllText(csLog).Replace("\r\n", ""));
            }
        }
    }
}
