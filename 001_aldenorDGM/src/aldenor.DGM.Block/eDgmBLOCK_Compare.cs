namespace aldenor.DGM
{
    //**
    // Vergleich unteres/oberes Gelaende (GND) mit unterem/oberem Horizont eines Blockelements;
    // die Werte laufen fortlaufend ab 0 (eCom++ in RasterMassendifferenz)
    //**
    public enum eDgmBLOCK_Compare
    {
        LGNDdrZuLGNDhor = 0,
        LGNDdrZuHGNDhor = 1,
        HGNDdrZuLGNDhor = 2,
        HGNDdrZuHGNDhor = 3
    }
}
