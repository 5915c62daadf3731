namespace aldenor.DGM
{
    //**
    // Wert eines Blockelements (Volumen oder Attribut) mit seiner Farbe
    //**
    public class CL_melbeVik_BLOCK_VOL_ATT
    {
        // ein Wert ist geladen
        public bool bDefined = false;
        public double dWert = 0.0;
        // Color.Empty = noch nicht eingefaerbt
        public System.Drawing.Color clFarbe = System.Drawing.Color.Empty;
    }
}
