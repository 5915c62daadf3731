namespace aldenor.DataBase
{
    //**
    // ein Eintrag einer Auswahlliste (ID, Ebene, Bezeichnung)
    //**
    public class CL_aldenorTypeTableItem
    {
        public int m_nId;
        public int m_nLevel;
        public string m_csName;
        // der Eintrag ist in der Auswahl markiert
        public bool m_bSelected = false;

        public CL_aldenorTypeTableItem(int nId, int nLevel, string csName)
        {
            m_nId = nId;
            m_nLevel = nLevel;
            m_csName = csName;
        }
    }
}
