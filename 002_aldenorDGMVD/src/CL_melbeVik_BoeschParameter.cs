namespace aldenor.DGM_VD
{
    /// <summary>
    /// Parameter der Böschung (3D-Polygon versetzen), bearbeitet in Frm_melbeVik_Poly3D_Versetzen.
    /// Die Vorgaben liegen in den Bereichen der Dialog-Felder.
    /// </summary>
    public class CL_melbeVik_BoeschParameter
    {
        public double m_dBreite = 1.0;              // Abstand des versetzten Polygons
        public double m_dStep = 10.0;               // max. Punktabstand
        public bool m_bDoLinksVomPolygon = false;   // links vom Polygon versetzen
        public bool m_bPlotHilfslinien = false;     // Hilfslinien zeichnen
        public bool m_bPlotPolygon = false;         // verdichtete Polylinie zeichnen
        public string m_csLayer = "Boeschung";      // Layer des Ergebnisses
        public int m_nFarbe = 3;                    // Farbindex
    }
}
