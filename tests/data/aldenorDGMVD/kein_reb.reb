Dies ist keine REB-Datei.
Zweite Zeile
