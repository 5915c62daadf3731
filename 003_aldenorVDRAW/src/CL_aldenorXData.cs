using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace aldenor.VDRAW
{
    /// <summary>
    /// Standard-XData einer Figur: Eintrag [0] = (Applikationsname, Thema), Eintrag [1] =
    /// (Applikationsname, Objekt-Kennung als int). Die Leser prüfen [1].Name und [1].PropValue.
    /// </summary>
    public class CL_aldenorXData
    {
        private string m_csApplicationName;
        private string m_csThema;
        private int m_nKennung;

        public CL_aldenorXData(string csApplicationName, string csThema, int nKennung)
        {
            m_csApplicationName = csApplicationName;
            m_csThema = csThema;
            m_nKennung = nKennung;
        }

        /// <summary>Schreibt Appname/Thema und die Kennung in die XProperties der Figur.</summary>
        public void Add_Standard(vdFigure clVdFigure)
        {
            if (clVdFigure == null) return;
            if (clVdFigure.XProperties == null) clVdFigure.XProperties = new vdXProperties();
            vdXProperty clProp = clVdFigure.XProperties.Add(m_csApplicationName);
            clProp.PropValue = m_csThema;
            clProp = clVdFigure.XProperties.Add(m_csApplicationName);
            clProp.PropValue = m_nKennung;
        }
    }
}
