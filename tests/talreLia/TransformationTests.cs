/*
 * Tests estimating a similarity transformation from point pairs and applying it forwards and
 * backwards. Each pair's target is computed from its source by a known transformation, so the
 * estimate should reproduce that transformation's parameters with zero residuals. Further tests
 * cover refusing too few active points and writing and reading both sides of the pair list through
 * text files.
 */
using System;
using aldenor.GEO;
using talreLia;
using Xunit;

namespace Tests.talreLia
{
    public class TransformationTests
    {
        /// <summary>
        /// Builds a pair with the same number on both sides. The target is the source sent through
        /// clTrue, so a good estimate should find clTrue's parameters again.
        /// </summary>
        private static aldenorPointTransform Pair(string csNo, Point3D clFrom, aldenorTransformation clTrue)
        {
            aldenorPointTransform clPair = new aldenorPointTransform();
            clPair.PntNoUrsprung = csNo;
            clPair.PntNoZiel = csNo;
            clPair.PntUrsprung.Set(clFrom);
            clTrue.Transform(clFrom, clPair.PntZiel);
            return clPair;
        }

        /// <summary>
        /// The heights vary and the points do not lie in one plane, which gives the 3D estimate
        /// independent points. Only the first four points are used in the 2D and refusal tests.
        /// </summary>
        private static readonly Point3D[] Source =
        {
            new Point3D(0, 0, 0), new Point3D(10, 0, 1), new Point3D(0, 10, 2), new Point3D(10, 10, -3), new Point3D(4, 7, 5)
        };

        [Fact]
        public void Estimate2D_ExactSimilarity_ZeroResiduals_TransformRUndoesTransform()
        {
            aldenorTransformation clTrue = new aldenorTransformation();
            // The true transformation translates by (100, 50), scales by 2 and rotates 135° about
            // Z.
            clTrue.SetParameter_2D(new Point3D(100, 50, 0), 2.0, 135.0, eAldenorUnitAngle.Degree);
            aldenorTransformation clTrans = new aldenorTransformation();
            for (int i = 0; i < 4; i++) clTrans.Points.Add(Pair((i + 1).ToString(), Source[i], clTrue));

            // the point lists of the estimate go to the program's folder
            string csUtd = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Bagger_Test.UTD");
            // The file is deleted first, so finding it afterwards shows that this estimate wrote
            // it.
            System.IO.File.Delete(csUtd);
            using (new TempCwd())
                Assert.Equal(aldenorTransResult.OK, clTrans.EstimateParameter(aldenorTransDimension.Trans_2D, true));
            Assert.True(System.IO.File.Exists(csUtd));

            Assert.Equal(2.0, clTrans.Saklierungsfaktor, 9);
            Assert.Equal(135.0, clTrans.RotationsWinkel_Z, 6);
            // The pairs fit exactly, so the worst residual must be zero.
            Assert.Equal(0.0, clTrans.MaxLageGenauigkeit, 6);

            Point3D clTo = new Point3D(), clBack = new Point3D();
            clTrans.Transform(new Point3D(3, -4, 0), clTo);
            // TransformR must bring the transformed point back to (3, −4, 0).
            Assert.Equal(aldenorTransResult.OK, clTrans.TransformR(clTo, clBack));
            Machines.AssertPoint(3, -4, 0, clBack);

            // the 3D axis setter after a 2D estimate sets a full 3D transformation
            clTrans.Set_3D(new Point3D(1, 2, 3), 1.0, new Point3D(1, 0, 0), new Point3D(0, 1, 0), new Point3D(0, 0, 1));
            clTrans.Transform(new Point3D(3, -4, 5), clTo);
            // With unit axes and scale 1, the result is just the point plus the translation: (3+1,
            // −4+2, 5+3) = (4, −2, 8).
            Machines.AssertPoint(4, -2, 8, clTo);
        }

        [Fact]
        public void Estimate3D_ExactSimilarity_ZeroResiduals_TransformRUndoesTransform()
        {
            aldenorTransformation clTrue = new aldenorTransformation();
            // Rotations of 10°, 20° and 30° are given as one vector, with translation (1000, −20,
            // 300) and scale 1.5.
            clTrue.SetParameter_3D(new Point3D(1000, -20, 300), 1.5, new Point3D(10, 20, 30), eAldenorUnitAngle.Degree);
            aldenorTransformation clTrans = new aldenorTransformation();
            for (int i = 0; i < Source.Length; i++) clTrans.Points.Add(Pair((i + 1).ToString(), Source[i], clTrue));

            using (new TempCwd())
                Assert.Equal(aldenorTransResult.OK, clTrans.EstimateParameter(aldenorTransDimension.Trans_3D, true));

            Assert.Equal(1.5, clTrans.Saklierungsfaktor, 9);
            Assert.Equal(0.0, clTrans.MaxLageGenauigkeit, 6);
            Assert.Equal(0.0, clTrans.HoehenGenauigkeit, 6);
            // The X component of the translation must match the true one.
            Assert.Equal(1000.0, clTrans.TranslationsVektor[0], 6);

            Point3D clTo = new Point3D(), clBack = new Point3D();
            clTrans.Transform(new Point3D(7, 8, 9), clTo);
            clTrans.TransformR(clTo, clBack);
            Machines.AssertPoint(7, 8, 9, clBack);
        }

        [Theory]
        [InlineData(aldenorTransDimension.Trans_2D, 1, aldenorTransResult.ERR_2D_NotEnoughPoints)]
        [InlineData(aldenorTransDimension.Trans_3D, 2, aldenorTransResult.ERR_3D_NotEnoughPoints)]
        public void Estimate_TooFewActivePoints_IsRefusedAndLeavesNoTransformation(aldenorTransDimension eDim, int nPoints, aldenorTransResult eExpected)
        {
            aldenorTransformation clTrue = new aldenorTransformation();
            clTrue.SetParameter_2D(new Point3D(1, 2, 0), 1.0, 10.0, eAldenorUnitAngle.Degree);
            aldenorTransformation clTrans = new aldenorTransformation();
            for (int i = 0; i < 4; i++) clTrans.Points.Add(Pair((i + 1).ToString(), Source[i], clTrue));
            // Marks every pair from index nPoints onward as unused. This leaves one active pair
            // for the 2D row and two for the 3D row.
            for (int i = nPoints; i < 4; i++) clTrans.Points[i].UsePnt = false;

            Assert.Equal(eExpected, clTrans.EstimateParameter(eDim, true));
            // A refused estimate leaves the object without a usable transformation, so Transform
            // reports ERR_NoTransData.
            Assert.Equal(aldenorTransResult.ERR_NoTransData, clTrans.Transform(new Point3D(1, 1, 1), new Point3D()));
        }

        [Fact]
        public void SaveAndLoadPoints_RoundTripsBothSides()
        {
            aldenorTransformation clTrue = new aldenorTransformation();
            clTrue.SetParameter_2D(new Point3D(5, 6, 0), 1.0, 30.0, eAldenorUnitAngle.Degree);
            aldenorTransformation clTrans = new aldenorTransformation();
            for (int i = 0; i < 3; i++) clTrans.Points.Add(Pair((i + 1).ToString(), Source[i], clTrue));

            using (TempCwd clTmp = new TempCwd())
            {
                Assert.True(clTrans.SavePoints(clTmp.File("src.txt"), true));
                // The flag picks the side. True writes the source points and false the target
                // points, and LoadPoints takes the same flag.
                Assert.True(clTrans.SavePoints(clTmp.File("dst.txt"), false));
                aldenorTransformation clLoaded = new aldenorTransformation();
                Assert.True(clLoaded.LoadPoints(clTmp.File("src.txt"), true));
                Assert.True(clLoaded.LoadPoints(clTmp.File("dst.txt"), false));

                // A fresh object reading both files should rebuild all three pairs as active.
                Assert.Equal(3, clLoaded.CountActivePoints);
                // Points are matched by number. The check allows a difference of 1e-4, which is
                // looser than the nine-digit checks on estimated values.
                Machines.AssertPoint(Source[2].X, Source[2].Y, Source[2].Z, clLoaded.GetPoint("3").PntUrsprung, 1e-4);
                Point3D clZiel = clTrans.GetPoint("3").PntZiel;
                Machines.AssertPoint(clZiel.X, clZiel.Y, clZiel.Z, clLoaded.GetPoint("3").PntZiel, 1e-4);
            }
        }
    }
}
