namespace aldenor.DataBase
{
    //**
    // Speicherfunktion, die CL_aldenorDB.Save innerhalb einer Transaktion aufruft
    //**
    public delegate void aldenorDB_Save_Delegate(CL_aldenorDB clDB);
}
