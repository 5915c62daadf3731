namespace aldenor.DataBase
{
    //**
    // Datentypen der Parameter eines Kommandos
    // (dbType_DATE traegt einen vollen Zeitstempel, z. B. DateTime.Now)
    //**
    public enum aldenorDbType
    {
        dbType_INT32,
        dbType_DATE,
        dbType_FLOAT,
        dbType_TEXT
    }
}
