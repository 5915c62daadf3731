// Stand-in: small replacement of the LINQtoCSV library (not served), written from the project's callers.
using System;

namespace LINQtoCSV
{
    /// <summary>
    /// Marks a property as a CSV column; FieldIndex orders the columns (the smallest index is the
    /// first field of a line).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class CsvColumnAttribute : Attribute
    {
        public int FieldIndex { get; set; }

        public CsvColumnAttribute()
        {
            FieldIndex = int.MaxValue;
        }
    }
}
