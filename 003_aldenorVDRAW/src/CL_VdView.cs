using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;

namespace aldenor.VDRAW
{
    /// <summary>
    /// Eine gemerkte Ansicht (Mittelpunkt und Höhe), die auf das aktive Layout zurückgesetzt wird.
    /// </summary>
    public class CL_VdView
    {
        public gPoint m_clViewCenter = null;
        public double m_dViewSize = 0.0;

        /// <summary>Setzt die gemerkte Ansicht auf das aktive Layout des Dokuments.</summary>
        public void SetActiveLayOut(vdDocument clVdDocument)
        {
            if (clVdDocument == null || m_clViewCenter == null || m_dViewSize <= 0.0) return;
            clVdDocument.ActiveLayOut.ViewCenter = new gPoint(m_clViewCenter);
            clVdDocument.ActiveLayOut.ViewSize = m_dViewSize;
        }
    }
}
