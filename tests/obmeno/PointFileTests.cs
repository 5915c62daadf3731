/*
 * Reads survey points from CSV and text files of several layouts into fix points or stake-out
 * points. It also writes fix points back as CSV and converts CSV into the space-separated .koo
 * form. The XData id passed to ReadCsv decides which list a file fills and which layer its points
 * get. Reading one kind leaves the other list as it was. Dialoge.Ausfuehren runs a read and
 * returns the names of the dialogs shown meanwhile, so a bad line is checked through the message
 * box it raises.
 */
using System.IO;
using System.Linq;
using obmeno.Geo;
using Xunit;

namespace Tests.obmeno
{
    public class PointFileTests : ObmenoTestDir
    {
        [Theory]
        [InlineData("points_short.csv")]   // code;X;Y;Z
        [InlineData("points_comma.csv")]   // code, X, Y, Z: a space after each comma
        [InlineData("points_long.txt")]    // blank first line, space separated, with layer
        [InlineData("points_pal.csv")]     // PointNr;X;Y;Z;layer;code;description
        public void ReadCsv_ReadsEachLayout_AndFixpointsWriteBack(string csFile)
        {
            CL_obmenoFixAndStakeOutPoints clFix = new CL_obmenoFixAndStakeOutPoints(m_csDir);

            bool bGelesen = false;
            // An empty result means no dialog was shown while reading.
            Assert.Empty(Tests.aldenorDGMVD.Dialoge.Ausfuehren(() => bGelesen = clFix.ReadCsv(Data(csFile), default(eDateMode), eOBMENO_XDataID.ReferencePoint)));
            Assert.True(bGelesen);

            // Every shipped layout holds the same two points, so all four cases share these
            // expectations.
            Assert.Equal(2, clFix.FixPoints.PointEntries.Count);
            Assert.Empty(clFix.StakeOutPoints.PointEntries);
            CL_obmenoPoint clFirst = clFix.FixPoints.PointEntries.Values.First();
            Assert.Equal("P100", clFirst.Attributes.PointNo);
            Assert.Equal(5432109.876, clFirst.obmenoPoint.Y, 6);
            Assert.Equal("OBMENO_ReferencePoints", clFirst.Attributes.Layername);

            string csOut = Path.Combine(m_csDir, "fix.csv");
            Assert.True(clFix.Fixpoint_WriteToCsv(csOut));
            // Each row is number;X;Y;Z with a trailing semicolon, and coordinates in their
            // shortest form: 5432110.25, not 5432110.250.
            Assert.Equal(new[] { "P100;3456789.123;5432109.876;245.3;", "P101;3456790.5;5432110.25;246.1;" },
                         File.ReadAllLines(csOut));
        }

        [Fact]
        public void ReadCsv_StakeOutPoints_KeepFixPoints_AndTooShortFileEmptiesTheKind()
        {
            CL_obmenoFixAndStakeOutPoints clPoints = new CL_obmenoFixAndStakeOutPoints(m_csDir);
            clPoints.ReadCsv(Data("points_short.csv"), default(eDateMode), eOBMENO_XDataID.ReferencePoint);
            // Stake-out points read after fix points fill the second list and go on
            // OBMENO_StakeOutPoints.
            Assert.True(clPoints.ReadCsv(Data("points_pal.csv"), default(eDateMode), eOBMENO_XDataID.StakeOutPoint));
            Assert.Equal("OBMENO_StakeOutPoints", clPoints.StakeOutPoints.PointEntries.Values.First().Attributes.Layername);

            string csTiny = Path.Combine(m_csDir, "tiny.csv");
            // Two fields are too few for a point. The failed read clears the stake-out list and
            // leaves the two fix points.
            File.WriteAllText(csTiny, "1;2");
            Assert.False(clPoints.ReadCsv(csTiny, default(eDateMode), eOBMENO_XDataID.StakeOutPoint));
            Assert.Empty(clPoints.StakeOutPoints.PointEntries);
            Assert.Equal(2, clPoints.FixPoints.PointEntries.Count);
        }

        [Fact]
        public void ReadCsv_BadLine_ShowsTheMessageBoxAndReadsNothing()
        {
            string csBad = Path.Combine(m_csDir, "bad.csv");
            // The second line has a non-numeric X, so the whole file is refused and even the valid
            // first line is not kept.
            File.WriteAllText(csBad, "P1;1.0;2.0;3.0\nP2;x;2.0;3.0\n");
            CL_obmenoFixAndStakeOutPoints clPoints = new CL_obmenoFixAndStakeOutPoints(m_csDir);
            bool bGelesen = true;

            var gezeigt = Tests.aldenorDGMVD.Dialoge.Ausfuehren(
                () => bGelesen = clPoints.ReadCsv(csBad, default(eDateMode), eOBMENO_XDataID.ReferencePoint));

            Assert.False(bGelesen);
            Assert.Equal(new[] { "ObmenoMessageBox" }, gezeigt);
            Assert.Empty(clPoints.FixPoints.PointEntries);
        }

        [Fact]
        public void Fixpoint_WriteToCsv_EmptyPath_IsRefused()
        {
            // A path of white space only makes the writer return false.
            Assert.False(new CL_obmenoFixAndStakeOutPoints(m_csDir).Fixpoint_WriteToCsv(" "));
        }

        [Fact]
        public void ConvertCsvtoKoo_TurnsEverySeparatorRunIntoOneSpace()
        {
            string csIn = Path.Combine(m_csDir, "in.csv"), csOut = Path.Combine(m_csDir, "out.koo");
            File.WriteAllText(csIn, "P1;1.0, 2.0\t3.0\nP2 ;;4.5\t\t5.5 6.5\n");

            Assert.True(new CL_obmenoFixAndStakeOutPoints(m_csDir).ConvertCsvtoKoo(csIn, csOut));

            // Each run of semicolons, commas, tabs and spaces becomes one space, so "P2
            // ;;4.5\t\t5.5 6.5" becomes "P2 4.5 5.5 6.5", and every line ends with a newline.
            Assert.Equal("P1 1.0 2.0 3.0\nP2 4.5 5.5 6.5\n", File.ReadAllText(csOut));
        }
    }
}
