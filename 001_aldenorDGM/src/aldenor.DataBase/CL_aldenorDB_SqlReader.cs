using System;
using System.Data.Common;

namespace aldenor.DataBase
{
    //**
    // liest die Zeilen einer Abfrage; die Werte werden umgewandelt
    // (z. B. bigint oder numeric nach int und double)
    //**
    public class CL_aldenorDB_SqlReader
    {
        private DbDataReader m_clReader;

        internal CL_aldenorDB_SqlReader(DbDataReader clReader)
        {
            m_clReader = clReader;
        }

        public bool Read()
        {
            return m_clReader.Read();
        }

        // NULL wirft hier eine InvalidCastException
        public double GetDouble(int i)
        {
            return Convert.ToDouble(m_clReader.GetValue(i));
        }

        public int GetInt32(int i)
        {
            return Convert.ToInt32(m_clReader.GetValue(i));
        }

        // NULL ergibt einen leeren Text
        public string GetString(int i)
        {
            return Convert.ToString(m_clReader.GetValue(i));
        }

        public void Close()
        {
            m_clReader.Close();
        }
    }
}
