/*
 * Tests the utility classes. They cover folder zipping with and without a password, and two XML
 * serializers that differ on broken or missing files. Also tested are a bounded stack, a
 * dictionary that serializes in key order, character counting, the logger, the internet check and
 * the single-instance check. Settings and DictionaryHolder are public types with public fields, so
 * XmlSerializer can write them. Each test instance creates its own temporary folder and deletes
 * it, with everything inside, on Dispose.
 */
using System;
using System.IO;
using System.Linq;
using obmeno.Util;
using Xunit;

namespace Tests.obmenoUtil
{
    public class Settings
    {
        public string Name;
        public int Count;
    }

    public class DictionaryHolder
    {
        public SerializableDictionary<string, int> Items = new SerializableDictionary<string, int>();
    }

    public class UtilTests : IDisposable
    {
        readonly string m_csDir = Path.Combine(Path.GetTempPath(), "obmenoUtil_" + Guid.NewGuid().ToString("N"));

        public UtilTests() { Directory.CreateDirectory(m_csDir); }
        public void Dispose() { Directory.Delete(m_csDir, true); }

        /// <summary>
        /// A nested file, an empty subfolder and an .ini file let unzipping be checked for
        /// structure, empty folders and the skipped extension.
        /// </summary>
        string MakeFolder()
        {
            string csIn = Path.Combine(m_csDir, "in");
            Directory.CreateDirectory(Path.Combine(csIn, "sub"));
            Directory.CreateDirectory(Path.Combine(csIn, "empty"));
            File.WriteAllText(Path.Combine(csIn, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(csIn, "sub", "b.txt"), "beta");
            File.WriteAllText(Path.Combine(csIn, "setup.ini"), "skipped");
            return csIn;
        }

        [Theory]
        [InlineData(null)]
        [InlineData("geheim")]
        public void ZipAndUnzipFolder_RestoresFilesUnderTarget_SkipsIni(string password)
        {
            string csZip = Path.Combine(m_csDir, "in.zip");
            CL_ZipUtils.ZipFiles(MakeFolder(), csZip, password);
            // StatusInProzent is static and stands at 100 after a complete zip.
            Assert.Equal(100.0, CL_ZipUtils.StatusInProzent);

            string csOut = Path.Combine(m_csDir, "out");
            // Files come back under the zipped folder's own name, in, inside the target; true
            // deletes the archive afterwards, as the last assert checks.
            CL_ZipUtils.UnZipFiles(csZip, csOut, password, true);

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(csOut, "in", "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(csOut, "in", "sub", "b.txt")));
            Assert.True(Directory.Exists(Path.Combine(csOut, "in", "empty")));
            // The .ini file does not come back.
            Assert.False(File.Exists(Path.Combine(csOut, "in", "setup.ini")));
            Assert.False(File.Exists(csZip));
        }

        [Fact]
        public void Unzip_WrongPasswordOrMissingFile_Throws()
        {
            string csZip = Path.Combine(m_csDir, "in.zip");
            CL_ZipUtils.ZipFiles(MakeFolder(), csZip, "geheim");
            // A wrong password makes extraction throw; any exception type is accepted.
            Assert.ThrowsAny<Exception>(() => CL_ZipUtils.UnZipFiles(csZip, Path.Combine(m_csDir, "out"), "falsch", false));
            // A missing archive throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => CL_ZipUtils.UnZipFiles(Path.Combine(m_csDir, "none.zip"), m_csDir, null, false));
        }

        [Fact]
        public void XmlWriteAndReadBack_BothSerializers()
        {
            var clSettings = new Settings { Name = "Bagger", Count = 3 };
            // This overload joins folder, subfolder and file name, and must create the subfolder
            // sub, which does not exist yet.
            Assert.True(Cl_XmlSerDeser<Settings>.SerializeXML(m_csDir, "sub", "s.xml", clSettings));
            Settings clBack = Cl_XmlSerDeser<Settings>.DeserializeXMLFile(Path.Combine(m_csDir, "sub", "s.xml"));
            Assert.Equal("Bagger", clBack.Name);
            Assert.Equal(3, clBack.Count);

            string csFile = Path.Combine(m_csDir, "o.xml");
            Assert.True(CL_obmenoSerializeXML<Settings>.SerializeXmlFile(csFile, clSettings));
            Assert.Equal(3, CL_obmenoSerializeXML<Settings>.DeserializeXMLFile(csFile).Count);
        }

        [Fact]
        public void XmlRead_BrokenOrMissingFile_ThrowsInOneAndDefaultsInTheOther()
        {
            string csFile = Path.Combine(m_csDir, "broken.xml");
            File.WriteAllText(csFile, "<Settings><Name>x</Nam");
            // Cl_XmlSerDeser throws for malformed XML and for a missing file but returns an object
            // for an empty path. CL_obmenoSerializeXML returns an object even for the broken file
            // and refuses a blank path when writing.
            Assert.ThrowsAny<Exception>(() => Cl_XmlSerDeser<Settings>.DeserializeXMLFile(csFile));
            Assert.ThrowsAny<Exception>(() => Cl_XmlSerDeser<Settings>.DeserializeXMLFile(Path.Combine(m_csDir, "none.xml")));
            Assert.NotNull(Cl_XmlSerDeser<Settings>.DeserializeXMLFile(""));
            Assert.NotNull(CL_obmenoSerializeXML<Settings>.DeserializeXMLFile(csFile));
            Assert.False(CL_obmenoSerializeXML<Settings>.SerializeXmlFile(" ", new Settings()));
        }

        [Fact]
        public void BoundedStack_PushHardDropsOldest_PopToTopAndReverse()
        {
            var clStack = new BoundedStack<int>(3);
            // Capacity 3: pushing 4 drops 1, the oldest, and ToArray lists from the top, newest
            // first.
            foreach (int i in new[] { 1, 2, 3, 4 }) clStack.PushHard(i);
            Assert.Equal(new[] { 4, 3, 2 }, clStack.ToArray());

            // PopToTop moves the existing 2 to the top: 4, 3, 2 becomes 2, 4, 3.
            clStack.PopToTop(2);
            Assert.Equal(new[] { 2, 4, 3 }, clStack.ToArray());

            // Reverse pops 2, 4, 3 into a new stack, so the source ends empty and the new one
            // lists 3, 4, 2.
            BoundedStack<int> clReversed = clStack.Reverse();
            Assert.Empty(clStack);
            Assert.Equal(new[] { 3, 4, 2 }, clReversed.ToArray());
        }

        [Fact]
        public void SerializableDictionary_XmlRoundTrip_KeepsSortedItems()
        {
            var clHolder = new DictionaryHolder();
            clHolder.Items.Add("zaun", 2);
            clHolder.Items.Add("baum", 1);
            string csFile = Path.Combine(m_csDir, "d.xml");
            Assert.True(CL_obmenoSerializeXML<DictionaryHolder>.SerializeXmlFile(csFile, clHolder));

            DictionaryHolder clBack = CL_obmenoSerializeXML<DictionaryHolder>.DeserializeXMLFile(csFile);
            // Added as zaun then baum, read back as baum, zaun: keys stay sorted, and IndexOf
            // gives a key's position in that order or -1.
            Assert.Equal(new[] { "baum", "zaun" }, clBack.Items.Keys.ToArray());
            Assert.Equal(2, clBack.Items["zaun"]);
            Assert.Equal(1, clBack.Items.IndexOf("zaun"));
            Assert.Equal(-1, clBack.Items.IndexOf("haus"));
        }

        [Fact]
        public void CountChar_CountsCaseSensitive()
        {
            // Only ';' counts here, two in "Aa;a;"; the second call counts the lowercase a and not
            // the capital A.
            Assert.Equal(2, CountChar.getCountofChar("Aa;a;", ';'));
            Assert.Equal(1, CountChar.getCountofChar("Aa", 'a'));
        }

        [Fact]
        public void Logger_WritesEntryIntoItsLogFile()
        {
            string csMessage = "Eintrag " + Guid.NewGuid();
            Logger.writeToLogFile(csMessage);

            // the log file as the logger named it: C:\obmeno-pilot-data/<entry assembly>/Log/<week>/<time>.log
            string csLog = (string)typeof(Logger).GetField("fileNameLogFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            // The folder carries the entry assembly's name, which is xunit.console under the xUnit
            // console runner.
            Assert.Contains(Path.Combine(@"C:\obmeno-pilot-data", "xunit.console", "Log"), csLog);
            // Each entry starts with a date as two, two and four digits joined by dots, then a
            // time to milliseconds and a colon.
            Assert.Matches(@"\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d\.\d{3}: " + csMessage, ReadShared(csLog));
        }

        /// <summary>
        /// FileShare.ReadWrite lets the read succeed while another handle still holds the log open
        /// for writing.
        /// </summary>
        static string ReadShared(string csFile)
        {
            using (var clStream = new FileStream(csFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var clReader = new StreamReader(clStream))
                return clReader.ReadToEnd();
        }

        [Fact]
        public void CheckInternetConnection_NoHostAnswers_False()
        {
            // With no host answering, the check returns false.
            Assert.False(CheckInternetConnection.GetStatus(30, 1));
        }

        [Fact]
        public void LaunchMe_SingleInstance_CanRun()
        {
            // No other instance is running during the test, so the single-instance check allows
            // this one.
            Assert.True(LaunchMe.CanRun());
        }
    }
}
