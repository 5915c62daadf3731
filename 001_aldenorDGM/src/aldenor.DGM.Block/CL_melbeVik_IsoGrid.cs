namespace aldenor.DGM
{
    //**
    // Punktraster fuer Isolinien: die Mittelpunkte der Blockelemente
    // mit dem Wert als Hoehe, CountXR x CountYH Elemente
    //**
    public class CL_melbeVik_IsoGrid
    {
        public int CountXR;
        public int CountYH;
        public CL_melbeVik_PunktListe Punkte = new CL_melbeVik_PunktListe();

        public void Clear()
        {
            CountXR = 0;
            CountYH = 0;
            Punkte = new CL_melbeVik_PunktListe();
        }
    }
}
