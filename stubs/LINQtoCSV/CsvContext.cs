// Stand-in: small replacement of the LINQtoCSV library (not served), written from the project's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace LINQtoCSV
{
    /// <summary>
    /// Reads CSV lines into objects and writes objects as CSV lines, without a header line (the
    /// project's files have none). Columns are the properties marked with CsvColumn, ordered by
    /// FieldIndex; field i of a line belongs to the i-th column. A blank or white-space separator
    /// lets runs of it count as one.
    /// </summary>
    public class CsvContext
    {
        public IEnumerable<T> Read<T>(string fileName, CsvFileDescription fileDescription) where T : class, new()
        {
            List<PropertyInfo> columns = Columns(typeof(T));
            CultureInfo culture = fileDescription.FileCultureInfo ?? CultureInfo.InvariantCulture;
            List<T> result = new List<T>();
            int nLine = 0;

            // Every non-blank line is read as data, whatever FirstLineHasColumnNames says;
            // LINQtoCSV treats the first line as column names when that flag is true.
            foreach (string line in File.ReadAllLines(fileName))
            {
                nLine++;
                if (line.Trim().Length == 0)
                    continue;
                List<string> fields = Split(line, fileDescription.SeparatorChar);
                if (fields.Count > columns.Count && !fileDescription.IgnoreUnknownColumns)
                    throw new FormatException(string.Format("Line {0} of {1} has {2} fields, only {3} columns are known",
                        nLine, fileName, fields.Count, columns.Count));

                T item = new T();
                for (int i = 0; i < fields.Count && i < columns.Count; i++)
                {
                    PropertyInfo prop = columns[i];
                    try
                    {
                        prop.SetValue(item, Convert(fields[i], prop.PropertyType, culture));
                    }
                    catch (Exception ex)
                    {
                        throw new FormatException(string.Format("Line {0}, field {1} ({2}): value \"{3}\" cannot be read as {4}",
                            nLine, i + 1, prop.Name, fields[i], prop.PropertyType.Name), ex);
                    }
                }
                result.Add(item);
            }
            return result;
        }

        public void Write<T>(IEnumerable<T> values, string fileName, CsvFileDescription fileDescription)
        {
            List<PropertyInfo> columns = Columns(typeof(T));
            CultureInfo culture = fileDescription.FileCultureInfo ?? CultureInfo.InvariantCulture;
            char sep = fileDescription.SeparatorChar;

            using (StreamWriter writer = new StreamWriter(fileName, false, new UTF8Encoding(false)))
            {
                // No header line is written even when FirstLineHasColumnNames is true, unlike
                // LINQtoCSV, which then writes the column names as the first line.
                foreach (T item in values)
                {
                    IEnumerable<string> fields = columns.Select(p =>
                        Quote(System.Convert.ToString(p.GetValue(item), culture) ?? string.Empty, sep));
                    writer.WriteLine(string.Join(sep.ToString(), fields));
                }
            }
        }

        static List<PropertyInfo> Columns(Type type)
        {
            // Only public properties marked CsvColumn become columns, whatever
            // EnforceCsvColumnAttribute says; LINQtoCSV with that flag false also uses unmarked
            // public fields and properties.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetCustomAttributes(typeof(CsvColumnAttribute), true).Length > 0)
                .OrderBy(p => ((CsvColumnAttribute)p.GetCustomAttributes(typeof(CsvColumnAttribute), true)[0]).FieldIndex)
                .ToList();
        }

        static object Convert(string value, Type type, CultureInfo culture)
        {
            if (type == typeof(string))
                return value;
            if (value.Length == 0)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(double))
                return double.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, culture);
            return System.Convert.ChangeType(value, type, culture);
        }

        /// <summary>
        /// Splits one line; quoted fields may hold the separator ("" is a quote inside them).
        /// Fields are trimmed and their quotes removed.
        /// </summary>
        static List<string> Split(string line, char sep)
        {
            bool bCollapse = char.IsWhiteSpace(sep);
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool bQuoted = false, bAny = false;

            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (bQuoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
                    else if (c == '"') bQuoted = false;
                    else field.Append(c);
                }
                else if (c == '"') { bQuoted = true; bAny = true; }
                else if (c == sep || (bCollapse && char.IsWhiteSpace(c) && c != ' ' && sep == ' '))
                {
                    if (!bCollapse || bAny || field.Length > 0) fields.Add(field.ToString().Trim());
                    field.Clear();
                    bAny = false;
                }
                else field.Append(c);
            }
            if (!bCollapse || bAny || field.Length > 0) fields.Add(field.ToString().Trim());
            return fields;
        }

        static string Quote(string value, char sep)
        {
            if (value.IndexOf(sep) < 0 && value.IndexOf('"') < 0 && value.IndexOf('\n') < 0 && value.IndexOf('\r') < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
