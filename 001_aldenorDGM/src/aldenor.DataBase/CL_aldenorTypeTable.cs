/*
 * Keeps an in-memory list of ID, level and name entries that can be filled by hand or from two
 * columns of a database table, and sorted by name. LoadDB_ByColumn empties the list first, then
 * reads rows through CL_aldenorDB, opening and closing the connection only when it was closed on
 * entry.
 */
using System;
using System.Collections.Generic;

namespace aldenor.DataBase
{
    //**
    // Auswahlliste (ID, Ebene, Bezeichnung), z. B. aus einer Tabelle geladen
    //**
    public class CL_aldenorTypeTable
    {
        private List<CL_aldenorTypeTableItem> m_clItems = new List<CL_aldenorTypeTableItem>();

        public int Count
        {
            get { return m_clItems.Count; }
        }

        public CL_aldenorTypeTableItem this[int i]
        {
            get { return m_clItems[i]; }
        }

        public void Clear()
        {
            m_clItems.Clear();
        }

        public void AddToList(int nId, int nLevel, string csName)
        {
            m_clItems.Add(new CL_aldenorTypeTableItem(nId, nLevel, csName));
        }

        //***********************************************
        // die Liste neu aus den Spalten ID und Bezeichnung einer Tabelle laden;
        // szWhere ist null oder " WHERE ..."
        //***********************************************
        public bool LoadDB_ByColumn(CL_aldenorDB clDB, string csTable, string csIdColumn, string csNameColumn, string szWhere)
        {
            if (clDB == null) return false;

            bool bOpened = clDB.IsClosed;
            CL_aldenorDB_SqlReader clReader = null;

            Clear();

            try
            {
                if (bOpened) clDB.Open();

                // Table name, column names and szWhere are concatenated into the SQL text as
                // given; a null szWhere adds nothing.
                string szSql = "SELECT " + csIdColumn + ", " + csNameColumn + " FROM " + csTable + (szWhere ?? string.Empty);
                clReader = clDB.NewCommand(szSql).ExecuteReader();
                while (clReader.Read())
                    AddToList(clReader.GetInt32(0), 0, clReader.GetString(1).Trim());
                clReader.Close();
            }
            catch
            {
                // On an error the list keeps the rows read so far and false is returned; finally
                // still closes a connection opened here.
                return false;
            }
            finally
            {
                if (bOpened && clDB.IsOpen) clDB.Close();
            }

            return true;
        }

        //***********************************************
        // nach der Bezeichnung sortieren
        //***********************************************
        public void Sort()
        {
            // The order follows the current culture, so the result can differ between machines.
            m_clItems.Sort((a, b) => string.Compare(a.m_csName, b.m_csName, StringComparison.CurrentCulture));
        }
    }
}
