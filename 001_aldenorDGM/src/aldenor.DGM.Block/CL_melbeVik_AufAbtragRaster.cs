/*
 * Accumulates fill (Auftrag) and cut (Abtrag) volumes for each cell of an nR x nH grid, in two
 * parallel arrays of the same shape. The Add methods add to a cell, the readers return the running
 * sum, and SetZero resets both arrays between runs.
 */
namespace aldenor.DGM
{
    //**
    // Raster (ri x hoch) der Auftrags- und Abtragsvolumen je Zelle
    //**
    public class CL_melbeVik_AufAbtragRaster
    {
        private double[,] m_dAuftrag;
        private double[,] m_dAbtrag;

        /// <summary>
        /// Both arrays start at zero, and each accessor throws IndexOutOfRangeException for ir
        /// outside 0..nR-1 or ih outside 0..nH-1.
        /// </summary>
        public CL_melbeVik_AufAbtragRaster(int nR, int nH)
        {
            m_dAuftrag = new double[nR, nH];
            m_dAbtrag = new double[nR, nH];
        }

        public void SetZero()
        {
            System.Array.Clear(m_dAuftrag, 0, m_dAuftrag.Length);
            System.Array.Clear(m_dAbtrag, 0, m_dAbtrag.Length);
        }

        // die Flaeche wird fuer die Blockvolumen nicht gebraucht
        public void AddAuftrag(int ir, int ih, double dVolumen, double dFlaeche)
        {
            m_dAuftrag[ir, ih] += dVolumen;
        }

        public void AddAbtrag(int ir, int ih, double dVolumen, double dFlaeche)
        {
            m_dAbtrag[ir, ih] += dVolumen;
        }

        public double Auftrag(int ir, int ih)
        {
            return m_dAuftrag[ir, ih];
        }

        public double Abtrag(int ir, int ih)
        {
            return m_dAbtrag[ir, ih];
        }
    }
}
