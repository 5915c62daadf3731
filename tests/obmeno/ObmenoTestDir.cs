using System;
using System.IO;

namespace Tests.obmeno
{
    /// <summary>
    /// A temp folder per test class plus the path of the shipped data files (next to Tests.dll).
    /// </summary>
    public class ObmenoTestDir : IDisposable
    {
        protected readonly string m_csDir = Path.Combine(Path.GetTempPath(), "obmeno_" + Guid.NewGuid().ToString("N"));

        public ObmenoTestDir() { Directory.CreateDirectory(m_csDir); }

        public void Dispose() { Directory.Delete(m_csDir, true); }

        protected static string Data(string csName)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(ObmenoTestDir).Assembly.Location), "data", "obmeno", csName);
        }

        /// <summary>Creates an empty file (and its folders) under the temp folder.</summary>
        protected string Touch(params string[] parts)
        {
            string csFile = Path.Combine(m_csDir, Path.Combine(parts));
            Directory.CreateDirectory(Path.GetDirectoryName(csFile));
            File.WriteAllText(csFile, "");
            return csFile;
        }
    }
}
