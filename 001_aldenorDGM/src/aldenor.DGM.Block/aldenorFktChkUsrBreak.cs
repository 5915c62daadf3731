namespace aldenor.DGM
{
    //**
    // Funktion des Clients, die einen Benutzerabbruch meldet (true = abbrechen)
    //**
    public delegate bool aldenorFktChkUsrBreak();
}
