/*
 * Holds a layer's name with its locked and frozen flags as plain values; nothing here reads or
 * changes the layers of a drawing.
 */
using System.Windows.Forms;

using VectorDraw.Geometry;
using VectorDraw.Professional.Control;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;

using aldenor;

using aldenor.VDRAW;


namespace obmeno.VD_Tools
{
    public class CL_gV_LayerState
    {
        #region private Felder
        /// <summary>
        /// The fields are internal, so code in the same assembly can set them without going through
        /// the properties, which add no checks anyway.
        /// </summary>
        internal string m_csName;
        internal bool m_bLocked;
        internal bool m_bFrozen;
        #endregion private Felder

        #region Konstruktor
        /// <summary>
        /// Defaults to the layer "0", unlocked and not frozen.
        /// </summary>
        public CL_gV_LayerState()
        {
            m_csName = "0";
            m_bLocked = false;
            m_bFrozen = false;
        }

        /// <summary>
        /// Stores the values as given; a null or empty name is not rejected.
        /// </summary>
        public CL_gV_LayerState(string csName, bool bLocked, bool bFrozen)
        {
            m_csName = csName;
            m_bLocked = bLocked;
            m_bFrozen = bFrozen;
        }
        #endregion Konstruktor

        #region public Felder
        public string LayerName
        {
            get { return m_csName; }
            set { m_csName = value; }
        }

        public bool Locked
        {
            get { return m_bLocked; }
            set { m_bLocked = value; }
        }

        public bool Frozen
        {
            get { return m_bFrozen; }
            set { m_bFrozen = value; }
        }
        #endregion public Felder
    }
}
