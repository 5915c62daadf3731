/*
 * Tests turning raw angle readings into calibrated angles for four sensor setups: an arm checked
 * at reference heights, a tilt bucket, an upper carriage read in two positions, and a swing boom.
 * Each test fills a calibration object with readings, calls Calculate, and only then asks for
 * normalized angles or derived values, since the results rest on that calculation. Angles are
 * compared to nine decimal places.
 */
using aldenor.GEO;
using talreLia;
using Xunit;

namespace Tests.talreLia
{
    public class CalibrationTests
    {
        // arm of length 5: a reference height of 2.5 means 30° above horizontal
        [Theory]
        [InlineData(100.0, 0.0, 130.0, 2.5, 115.0)]   // reading grows as the arm rises
        [InlineData(100.0, 0.0, 70.0, 2.5, 85.0)]     // reading falls as the arm rises (clockwise)
        public void ArmSensor_TwoReferenceHeights_GiveAngleAboveHorizontal(double a1, double h1, double a2, double h2, double dMeasured)
        {
            // Worked case: the reading at height 0 is 0° and the reading at height 2.5 is 30°. A
            // 30-unit change in reading over 30° gives one degree per unit, so 115 maps to 15°. In
            // the second row the reading falls instead, so 85 also maps to 15°.
            Cl_AngleCalibrationContainer clCalib = new Cl_AngleCalibrationContainer();
            clCalib.Add(new Cl_AngleCalibration(a1, h1, eAldenorUnitAngle.Degree));
            clCalib.Add(new Cl_AngleCalibration(a2, h2, eAldenorUnitAngle.Degree));
            // The argument is the arm length against which the reference heights become angles.
            clCalib.Calculate(5.0);

            Assert.Equal(15.0, clCalib.NormalizedAngleDegree(dMeasured, 0.0, eAldenorUnitAngle.Degree), 9);
            // Two references fit the line exactly, so no spread of heights is left.
            Assert.Equal(0.0, clCalib.StandardDeviationHeight, 9);
        }

        [Fact]
        public void ArmSensor_SingleReference_GivesItsOwnAngleBack()
        {
            Cl_AngleCalibrationContainer clCalib = new Cl_AngleCalibrationContainer();
            clCalib.Add(new Cl_AngleCalibration(100.0, 2.5, eAldenorUnitAngle.Degree));
            // With one reference, a change of one in the reading is expected to count as one
            // degree.
            clCalib.Calculate(5.0);

            Assert.Equal(30.0, clCalib.NormalizedAngleDegree(100.0, 0.0, eAldenorUnitAngle.Degree), 9);
            // 110 is 10 above the reference reading, so it maps to 30 + 10 = 40°.
            Assert.Equal(40.0, clCalib.NormalizedAngleDegree(110.0, 0.0, eAldenorUnitAngle.Degree), 9);
        }

        [Theory]
        [InlineData(10.0, 40.0, 25.0, 15.0)]    // second reading higher: counter-clockwise
        [InlineData(40.0, 10.0, 30.0, 10.0)]    // second reading lower: clockwise
        [InlineData(10.0, 340.0, 0.0, 10.0)]    // second reading across 0/360 and lower: clockwise
        public void TiltBucketSensor_FirstReadingIsZero(double a0, double a1, double dMeasured, double dExpected)
        {
            // The flag makes the first added reading the zero. Its height of 0.0 plays no part in
            // these cases.
            Cl_AngleCalibrationContainer clCalib = new Cl_AngleCalibrationContainer(true);
            clCalib.Add(new Cl_AngleCalibration(a0, 0.0, eAldenorUnitAngle.Degree));
            clCalib.Add(new Cl_AngleCalibration(a1, 0.0, eAldenorUnitAngle.Degree));
            // Called without an arm length, because the tilt-bucket case uses no heights.
            clCalib.Calculate();

            // Rows traced: 10→40 counter-clockwise gives 25−10 = 15. 40→10 clockwise gives 40−30 =
            // 10. For 10→340, the second reading counts as −30 across the wrap, so the direction
            // is clockwise and 0 gives 10−0 = 10.
            Assert.Equal(dExpected, clCalib.NormalizedAngleDegree(dMeasured, 0.0, eAldenorUnitAngle.Degree), 9);

            // a clone, and a container given the readings as a list, keep the first reading as the zero
            Assert.Equal(dExpected, clCalib.Clone().NormalizedAngleDegree(dMeasured, 0.0, eAldenorUnitAngle.Degree), 9);
            Cl_AngleCalibrationContainer clAssigned = new Cl_AngleCalibrationContainer(true);
            // Setting Items replaces the whole list. Calculate is still needed afterwards.
            clAssigned.Items = new System.Collections.Generic.List<Cl_AngleCalibration>(clCalib.Items);
            clAssigned.Calculate();
            Assert.Equal(dExpected, clAssigned.NormalizedAngleDegree(dMeasured, 0.0, eAldenorUnitAngle.Degree), 9);
        }

        [Fact]
        public void UpperCarriage_ReversalAveragesOnlyUsedReadings()
        {
            Cl_AngleCalibrationUpperCarriage clCalib = new Cl_AngleCalibrationUpperCarriage();
            clCalib.Add_Position0(1.0, eAldenorUnitAngle.Degree);
            clCalib.Add_Position0(3.0, eAldenorUnitAngle.Degree);
            clCalib.Add_Position0(50.0, eAldenorUnitAngle.Degree);
            // A reading marked Use = false is left out of the mean, so 50 must not pull the
            // average away from (1 + 3) / 2 = 2.
            clCalib.AnglesPosition0[2].Use = false;
            clCalib.Add_Position180(359.0, eAldenorUnitAngle.Degree);   // -1°, across the 0/360 wrap

            clCalib.Calculate();

            Assert.Equal(2.0, clCalib.AvrgDegreePosition0, 9);
            // Position 0 averages 2° and position 180 gives −1°, so the expected correction is (2
            // + (−1)) / 2 = 0.5°.
            Assert.Equal(0.5, clCalib.CorrectionDegree, 9);
            // 2.5° minus the 0.5° correction leaves 2.0°.
            Assert.Equal(2.0, clCalib.NormalizedAngle(2.5, eAldenorUnitAngle.Degree), 9);
            // a reading in gon just below the full turn is a small negative angle, as in degrees
            Assert.Equal(-2.0 - 0.5 / 0.9, clCalib.NormalizedAngle(398.0, eAldenorUnitAngle.GON), 9);
        }

        [Fact]
        public void UpperCarriage_PositionWithoutUsedReading_GivesNoCorrection()
        {
            Cl_AngleCalibrationUpperCarriage clCalib = new Cl_AngleCalibrationUpperCarriage();
            clCalib.Add_Position0(1.0, eAldenorUnitAngle.Degree);
            // Position 0 has no used reading, so the 3° at position 180 must not produce a
            // correction.
            clCalib.AnglesPosition0[0].Use = false;
            clCalib.Add_Position180(3.0, eAldenorUnitAngle.Degree);

            clCalib.Calculate();

            Assert.Equal(0.0, clCalib.CorrectionDegree, 9);
        }

        [Fact]
        public void SwingBoom_ThirdReadingIsZero_DirectionFromFirst()
        {
            // The boom takes its readings through MeasuredAngles and not through Add.
            Cl_AngleCalibration_Schwenkausleger clCalib = new Cl_AngleCalibration_Schwenkausleger();
            clCalib.MeasuredAngles.Add(new Cl_MeasuredAngle(10.0));
            clCalib.MeasuredAngles.Add(new Cl_MeasuredAngle(25.0));
            clCalib.MeasuredAngles.Add(new Cl_MeasuredAngle(40.0));
            clCalib.Calculate();

            Assert.True(clCalib.Clockwise);
            // With the third reading (40°) as the zero and clockwise counting, 30° maps to 40 − 30
            // = 10°.
            Assert.Equal(10.0, clCalib.NormalizedAngle(30.0, eAldenorUnitAngle.Degree), 9);
        }
    }
}
