/*
 * Wraps one PostgreSQL connection plus at most one tracked transaction, which NewCommand attaches
 * to every command it creates. The constructor takes the connection text from the environment
 * variable and reads the config file only when that is null or empty; without either it throws.
 * Save and GetMaxId open the connection only when it is closed and close it again afterwards, so a
 * connection the caller opened stays open.
 */
using System;
using System.Data;
using System.IO;
using Npgsql;

namespace aldenor.DataBase
{
    //**
    // Verbindung zur Datenbank (PostgreSQL ueber Npgsql).
    // Der Verbindungstext kommt aus der Umgebungsvariablen ALDENOR_DB,
    // sonst aus der Datei aldenorDB.config neben dem Programm.
    //**
    public class CL_aldenorDB
    {
        public const string m_csEnvVariable = "ALDENOR_DB";
        public const string m_csConfigFile = "aldenorDB.config";

        private NpgsqlConnection m_clConnection;
        private NpgsqlTransaction m_clTransaction = null;

        public CL_aldenorDB()
        {
            string csConnect = Environment.GetEnvironmentVariable(m_csEnvVariable);
            if (string.IsNullOrEmpty(csConnect))
            {
                string csFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_csConfigFile);
                // The file text is trimmed, so a trailing line break from an editor does not end
                // up in the connection string.
                if (File.Exists(csFile)) csConnect = File.ReadAllText(csFile).Trim();
            }

            if (string.IsNullOrEmpty(csConnect))
                throw new InvalidOperationException("no database connection: set " + m_csEnvVariable + " or write " + m_csConfigFile);

            m_clConnection = new NpgsqlConnection(csConnect);
        }

        public bool IsOpen
        {
            get { return m_clConnection.State != ConnectionState.Closed; }
        }

        public bool IsClosed
        {
            get { return m_clConnection.State == ConnectionState.Closed; }
        }

        public void Open()
        {
            m_clConnection.Open();
        }

        public void Close()
        {
            // eine offene Transaktion wird verworfen
            if (m_clTransaction != null) Rollback();
            m_clConnection.Close();
        }

        public void BeginTransaction()
        {
            // Replaces the stored reference; commands created afterwards by NewCommand are
            // attached to this transaction.
            m_clTransaction = m_clConnection.BeginTransaction();
        }

        public void Commit()
        {
            if (m_clTransaction == null) return;
            m_clTransaction.Commit();
            m_clTransaction = null;
        }

        public void Rollback()
        {
            if (m_clTransaction == null) return;
            m_clTransaction.Rollback();
            m_clTransaction = null;
        }

        //***********************************************
        // die Speicherfunktion in einer Transaktion ausfuehren,
        // bei einem Fehler wird alles zurueckgenommen
        //***********************************************
        public bool Save(aldenorDB_Save_Delegate FktSave)
        {
            bool bOpened = IsClosed;
            bool bRet = true;

            try
            {
                if (bOpened) Open();
                BeginTransaction();
                // The delegate receives this object and must create its commands through
                // NewCommand so they join the transaction; any exception it throws rolls
                // everything back, and Save returns false instead of rethrowing.
                FktSave(this);
                Commit();
            }
            catch
            {
                // Rollback is skipped when the connection is not open, for example when Open
                // itself threw.
                if (IsOpen) Rollback();
                bRet = false;
            }
            finally
            {
                if (bOpened && IsOpen) Close();
            }

            return bRet;
        }

        //***********************************************
        // die hoechste ID (SELECT MAX(ID) ...), 0 wenn die Tabelle leer ist
        //***********************************************
        public int GetMaxId(string szSql)
        {
            bool bOpened = IsClosed;
            if (bOpened) Open();

            try
            {
                object oWert = NewCommand(szSql).m_clCommand.ExecuteScalar();
                // An empty table makes MAX return NULL, which arrives as DBNull; that and a null
                // result both yield 0. Example: MAX(ID) over ids 3 and 7 gives 7.
                if (oWert == null || oWert == DBNull.Value) return 0;
                return Convert.ToInt32(oWert);
            }
            finally
            {
                if (bOpened && IsOpen) Close();
            }
        }

        //***********************************************
        // Parameternamen fuer die Marken ?p<nFirst>? ... erzeugen und
        // die Marken im SQL in die Form des Providers (@pN) umschreiben
        //***********************************************
        public string[] NewParameterArray(int nFirst, int nCount, ref string szSql)
        {
            string[] csPars = new string[nCount];

            for (int i = 0; i < nCount; i++)
            {
                // Example: nFirst 2 and nCount 2 give the names p2 and p3, and rewrite ?p2? and
                // ?p3? in szSql to @p2 and @p3; the returned names are then used with
                // Parameters_Add and Parameters_Value.
                csPars[i] = "p" + (nFirst + i).ToString();
                szSql = szSql.Replace("?" + csPars[i] + "?", "@" + csPars[i]);
            }

            return csPars;
        }

        //***********************************************
        // neues Kommando, eine offene Transaktion wird angehaengt
        //***********************************************
        public CL_aldenorDB_Command NewCommand(string szSql)
        {
            CL_aldenorDB_Command clCmd = new CL_aldenorDB_Command(new NpgsqlCommand(szSql, m_clConnection));
            SetTransaction(clCmd);
            return clCmd;
        }

        public void SetTransaction(CL_aldenorDB_Command clCmd)
        {
            // The current transaction may be null, in which case the command runs outside any
            // transaction.
            clCmd.m_clCommand.Transaction = m_clTransaction;
        }

        //***********************************************
        // DELETE ausfuehren, true wenn Zeilen geloescht wurden
        //***********************************************
        public bool Delete(string szSql)
        {
            // Needs an open connection; unlike GetMaxId, it does not open one itself.
            return NewCommand(szSql).ExecuteNonQuery() > 0;
        }
    }
}
