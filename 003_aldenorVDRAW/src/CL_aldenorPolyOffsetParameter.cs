namespace aldenor.VDRAW
{
    /// <summary>
    /// Parameter eines Polylinien-Versatzes (horizontal/vertikal, Seite, Verdichtung, Ausdünnen,
    /// Darstellung).
    /// </summary>
    public class CL_aldenorPolyOffsetParameter
    {
        /// <summary>Ausdünnen der Versatzpolylinie: keins, nach 2D-Winkel oder nach 3D-Toleranz.</summary>
        public enum eAusduennen { AUSDUENNEN_NIX, AUSDUENNEN_2D, AUSDUENNEN_3D }

        public aldenor.GEO.PolyLine3D m_clPoly = null;
        public double m_dStep = 0.0;
        public double m_dHorizDist = 0.0;
        public double m_dVertDist = 0.0;
        public bool m_bDoLinksVomPolygon = true;
        public string m_csLayer = "";
        public double m_dPenWidth = 0.0;
        public int m_nColorIndex = 0;
        public eAusduennen m_eAusduennen = eAusduennen.AUSDUENNEN_NIX;
        public double m_dMaxWkl = 0.0;
        public double m_dToleranz = 0.0;

        /// <summary>Kopie aller Werte, ohne Polylinie (m_clPoly bleibt null).</summary>
        public CL_aldenorPolyOffsetParameter CloneWithoutPolyline()
        {
            CL_aldenorPolyOffsetParameter clNew = new CL_aldenorPolyOffsetParameter();
            CopyTo_ExecptPolyline(clNew);
            return clNew;
        }

        /// <summary>Kopiert alle Werte außer der Polylinie in ein vorhandenes Objekt.</summary>
        public void CopyTo_ExecptPolyline(CL_aldenorPolyOffsetParameter clTarget)
        {
            clTarget.m_dStep = m_dStep;
            clTarget.m_dHorizDist = m_dHorizDist;
            clTarget.m_dVertDist = m_dVertDist;
            clTarget.m_bDoLinksVomPolygon = m_bDoLinksVomPolygon;
            clTarget.m_csLayer = m_csLayer;
            clTarget.m_dPenWidth = m_dPenWidth;
            clTarget.m_nColorIndex = m_nColorIndex;
            clTarget.m_eAusduennen = m_eAusduennen;
            clTarget.m_dMaxWkl = m_dMaxWkl;
            clTarget.m_dToleranz = m_dToleranz;
        }
    }
}
