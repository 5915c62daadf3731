using System;

namespace aldenor.Tools
{
    /// <summary>Text-Hilfen.</summary>
    public static class CL_aldenorString
    {
        /// <summary>
        /// Ersetzt die Zeilenmarken "\n" (Backslash + n, so in den Ressourcentexten geschrieben)
        /// durch echte Zeilenumbrüche.
        /// </summary>
        public static string DefLines(string s)
        {
            if (s == null) return null;
            return s.Replace("\\r\\n", Environment.NewLine).Replace("\\n", Environment.NewLine);
        }
    }
}
