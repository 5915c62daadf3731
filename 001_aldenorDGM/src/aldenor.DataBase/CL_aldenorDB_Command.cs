/*
 * Thin wrapper around one Npgsql command: parameters are declared by name with a type from
 * aldenorDbType, then given values, and then the command is executed.
 */
using Npgsql;
using NpgsqlTypes;

namespace aldenor.DataBase
{
    //**
    // ein SQL-Kommando mit seinen Parametern
    //**
    public class CL_aldenorDB_Command
    {
        internal NpgsqlCommand m_clCommand;

        internal CL_aldenorDB_Command(NpgsqlCommand clCommand)
        {
            m_clCommand = clCommand;
        }

        public void Parameters_Add(string csName, aldenorDbType eType)
        {
            NpgsqlDbType eNpgType;

            switch (eType)
            {
                case aldenorDbType.dbType_INT32: eNpgType = NpgsqlDbType.Integer; break;
                case aldenorDbType.dbType_DATE: eNpgType = NpgsqlDbType.Timestamp; break;
                case aldenorDbType.dbType_FLOAT: eNpgType = NpgsqlDbType.Double; break;
                // Any other type, including dbType_TEXT, maps to Text.
                default: eNpgType = NpgsqlDbType.Text; break;
            }

            m_clCommand.Parameters.Add(csName, eNpgType);
        }

        public void Parameters_Value(string csName, object oValue)
        {
            // A null value is stored as DBNull, so it is sent as SQL NULL.
            m_clCommand.Parameters[csName].Value = oValue ?? System.DBNull.Value;
        }

        public int ExecuteNonQuery()
        {
            return m_clCommand.ExecuteNonQuery();
        }

        public CL_aldenorDB_SqlReader ExecuteReader()
        {
            // The returned reader holds the query open until it is closed through
            // CL_aldenorDB_SqlReader.Close.
            return new CL_aldenorDB_SqlReader(m_clCommand.ExecuteReader());
        }
    }
}
