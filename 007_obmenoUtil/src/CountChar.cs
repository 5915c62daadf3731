namespace obmeno.Util
{
    /// <summary>
    /// Counts the occurrences of a character; a null string throws.
    /// </summary>
    public static class CountChar
    {
        // Find the number of occurences of the character search.
        public static int getCountofChar(string _string, char search)
        {
            // Compares exact char values, so the count is case-sensitive.
            int NumFound = 0;

            for (int i = 0; i < _string.Length; i++)
                if (_string[i] == search)
                    NumFound += 1;

            return NumFound;
        }
    }
}
