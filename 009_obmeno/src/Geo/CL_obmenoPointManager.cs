using System.Collections.Generic;
using aldenor.GEO;

namespace obmeno.Geo
{
    /// <summary>
    /// Vergibt die Punktnummern neuer Messpunkte; freigegebene Nummern werden wieder vergeben.
    /// </summary>
    public class CL_obmenoPointManager
    {
        /// <summary>
        /// Bereits vergebene Punktnummern.
        /// </summary>
        internal List<string> m_UsedPointNo = new List<string>();

        public CL_obmenoPointManager() { }

        /// <summary>
        /// Neuer Punkt mit der kleinsten freien Punktnummer (ab 1); Code, Layer und Maßstab vom
        /// Symbol, dazu Genauigkeit und Gerät.
        /// </summary>
        public CL_obmenoPoint GetNew_obmenoPoint(Point3D clPoint, CL_obmenoPointSymbol clPointSymbol, string csPrecision, string csDevice)
        {
            int nNo = 1;
            while (m_UsedPointNo.Contains(nNo.ToString()))
                nNo++;
            string csPointNo = nNo.ToString();
            m_UsedPointNo.Add(csPointNo);

            CL_obmenoPoint clNeu = new CL_obmenoPoint(clPoint, csPointNo, clPointSymbol);
            clNeu.Attributes.Precision = csPrecision;
            clNeu.Attributes.DeviceInfo = csDevice;
            return clNeu;
        }
    }
}
