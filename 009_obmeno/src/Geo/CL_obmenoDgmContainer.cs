/*
 * Keeps DGM entries in a serializable int-keyed dictionary, with a counter that hands out new
 * keys. Lookups scan the pairs for a key, a drawing handle or an instance. Removal by handle or by
 * instance first finds the pair, then clears that key from every point's and line's list of
 * dedicated DGMs, marks the figure deleted in the drawing and only then drops the entry. Draw
 * renders all entries in the dictionary's enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace obmeno.Geo
{
    using Point3D = aldenor.GEO.Point3D;


    using obmeno.Util;

    public class CL_obmenoDgmContainer
    {
        #region private-Felder
        /// <summary>
        /// Highest key handed out so far; it starts at 0, so the first NewKey returns 1.
        /// </summary>
        int m_nMaxKey = 0;

        SerializableDictionary<int, CL_obmenoDgm> m_DGMsContainer = new SerializableDictionary<int, CL_obmenoDgm>();
        #endregion private-Felder

        #region Konstruktor
        public CL_obmenoDgmContainer() { }
        #endregion Konstruktor

        #region public Felder
        public SerializableDictionary<int, CL_obmenoDgm> DgmEntries
        {
            get { return m_DGMsContainer; }
            set { m_DGMsContainer = value; }
        }

        public int MaxKey
        {
            get { return m_nMaxKey; }
            set { m_nMaxKey = value; }
        }

        public int NewKey
        {
            get
            {
                // Pre-increment: each read advances the counter and returns the new value (0
                // becomes 1, then 2). Reading it twice therefore skips a key. It does not check
                // the dictionary, and SetValue does not move the counter.
                return ++m_nMaxKey;
            }
        }
        #endregion public Felder

        #region public Methoden
        /// <summary>
        /// Linear scan over all pairs; returns null when nKey is absent.
        /// </summary>
        public CL_obmenoDgm GetValue(int nKey)
        {
            foreach (KeyValuePair<int, CL_obmenoDgm> pair in m_DGMsContainer)
            {
                if (pair.Key.Equals(nKey))
                    return pair.Value;
            }

            return null;
        }

        /// <summary>
        /// Returns the first entry whose stored drawing handle equals _VdHandle under ==, or null
        /// if none does.
        /// </summary>
        public CL_obmenoDgm GetValue(VectorDraw.Professional.vdObjects.vdHandle _VdHandle)
        {
            foreach (KeyValuePair<int, CL_obmenoDgm> pair in m_DGMsContainer)
            {
                if (pair.Value.Attributes.m_VdHandle == _VdHandle)
                    return pair.Value;
            }

            return null;
        }

        public int GetKey(VectorDraw.Professional.vdObjects.vdHandle _VdHandle)
        {

            foreach (KeyValuePair<int, CL_obmenoDgm> pair in m_DGMsContainer)
            {
                if (pair.Value.Attributes.m_VdHandle == _VdHandle)
                    return pair.Key;
            }

            // -1 cannot collide with keys from NewKey, which start at 1.
            return -1;
        }

        public void SetValue(int nKey, CL_obmenoDgm clDgmEntry)
        {
            // Adds a new entry or replaces the existing one under nKey; MaxKey is left unchanged.
            m_DGMsContainer[nKey] = clDgmEntry;
        }

        /// <summary>
        /// Shared by both public Remove overloads. Back references are cleared first so that no
        /// point or line keeps the key of a DGM that is gone, then the figure is handled, then the
        /// entry; the result is that of the dictionary removal.
        /// </summary>
        bool Remove(KeyValuePair<int, CL_obmenoDgm> clDgmEntry, VectorDraw.Professional.vdObjects.vdDocument VdDocument,
                    CL_obmenoPointContainer clPointsContainer, CL_obmenoLineContainer clLinesContainer)
        {
            int nKey;
            CL_obmenoPoint clObmenoPoint;
            CL_obmenoLine clObmenoLine;
            // Alle Paare aus der Liste löschen:
            foreach (int key in clPointsContainer.PointEntries.Keys)
            {
                nKey = key;
                clObmenoPoint = clPointsContainer.GetValue(nKey);
                if (clObmenoPoint.KeysOfDedicatedDgms.Contains(clDgmEntry.Key))
                    clObmenoPoint.KeysOfDedicatedDgms.Remove(clDgmEntry.Key);
            }
            foreach (int key in clLinesContainer.LineEntries.Keys)
            {
                nKey = key;
                clObmenoLine = clLinesContainer.GetValue(nKey);
                if (clObmenoLine.KeysOfDedicatedDgms.Contains(clDgmEntry.Key))
                    clObmenoLine.KeysOfDedicatedDgms.Remove(clDgmEntry.Key);
            }
            // aus der Zeichnung entfernen:
            if (clDgmEntry.Value.Attributes.m_VdHandle != null)
            {
                // When FindFromHandle returns null, only the references and the entry are removed.
                VectorDraw.Professional.vdPrimaries.vdFigure vdFigure = (VectorDraw.Professional.vdPrimaries.vdFigure)VdDocument.FindFromHandle(clDgmEntry.Value.Attributes.m_VdHandle, typeof(VectorDraw.Professional.vdPrimaries.vdFigure));
                if (vdFigure != null)
                {
                    // The figure is flagged as deleted rather than taken out of the document, then
                    // invalidated and updated, and the whole document is redrawn so it disappears
                    // from view.
                    vdFigure.Deleted = true;


                    vdFigure.Invalidate();
                    vdFigure.Update();
                    VdDocument.Redraw(true);
                }
            }
            // Punkteintrag aus der Containerliste entfernen:
            return m_DGMsContainer.Remove(clDgmEntry.Key);
        }

        public bool Remove(VectorDraw.Professional.vdObjects.vdHandle _VdHandle,
                           VectorDraw.Professional.vdObjects.vdDocument VdDocument,
                           CL_obmenoPointContainer clPointsContainer, CL_obmenoLineContainer clLinesContainer)
        {
            foreach (KeyValuePair<int, CL_obmenoDgm> pair in m_DGMsContainer)
            {
                if (pair.Value.Attributes.m_VdHandle == _VdHandle)
                {
                    // Returning at once ends the enumeration, since the call removes this very
                    // pair from the dictionary being enumerated.
                    return Remove(pair, VdDocument, clPointsContainer, clLinesContainer);
                }
            }
            return false;
        }

        public bool Remove(CL_obmenoDgm clObmenoDgm, VectorDraw.Professional.vdObjects.vdDocument VdDocument,
                           CL_obmenoPointContainer clPointsContainer, CL_obmenoLineContainer clLinesContainer)
        {
            foreach (KeyValuePair<int, CL_obmenoDgm> pair in m_DGMsContainer)
            {
                // Matches the same instance only, since CL_obmenoDgm defines no == of its own.
                if (pair.Value == clObmenoDgm)
                {
                    return Remove(pair, VdDocument, clPointsContainer, clLinesContainer);
                }
            }
            return false;
        }
        #endregion public Methoden
        #region zeichen

        public void Draw(VectorDraw.Professional.vdObjects.vdDocument clVdDocument,
                         CL_obmenoPointSymbolCollection clPointSymbolCollection, string csApplicationName, string csTheme)
        {
            CL_obmenoDgm clDgmEntry;
            foreach (int key in m_DGMsContainer.Keys)
            {
                // GetValue rescans the dictionary for every key, so drawing all entries takes time
                // quadratic in their number.
                clDgmEntry = GetValue(key);
                clDgmEntry.Draw(clVdDocument, clPointSymbolCollection, csApplicationName, csTheme);
            }
        }

        #endregion zeichen
    }
}
