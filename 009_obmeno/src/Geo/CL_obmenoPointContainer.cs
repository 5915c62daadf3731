/*
 * Keeps points in a serializable dictionary under int keys handed out by a running counter. Each
 * point is linked to its drawn figure through the handle in its attributes. Add takes keys from
 * NewKey, so keys count up from MaxKey + 1 and are not reused after a removal. Points are found by
 * key, by figure handle or by exact coordinate, and the removal methods mark the figure deleted in
 * the vdDocument before they drop the entry. PointEntries and MaxKey have public setters, so a
 * container that is loaded must restore both to keep new keys clear of the stored ones.
 */
using System.Collections.Generic;
using System.Linq;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using aldenor.GEO;
using obmeno.Util;

namespace obmeno.Geo
{
    /// <summary>
    /// Speichert OBMENO-Punkte unter eindeutigen int-Schlüsseln (wie CL_obmenoLineContainer).
    /// </summary>
    public class CL_obmenoPointContainer
    {
        /// <summary>
        /// Starts at 0, so the first key handed out is 1.
        /// </summary>
        int m_nMaxKey = 0;

        SerializableDictionary<int, CL_obmenoPoint> m_PointsContainer = new SerializableDictionary<int, CL_obmenoPoint>();

        public CL_obmenoPointContainer() { }

        public SerializableDictionary<int, CL_obmenoPoint> PointEntries
        {
            get { return m_PointsContainer; }
            set { m_PointsContainer = value; }
        }

        public int MaxKey
        {
            get { return m_nMaxKey; }
            set { m_nMaxKey = value; }
        }

        /// <summary>
        /// Jeder Zugriff erhöht MaxKey und liefert den neuen Schlüssel.
        /// </summary>
        public int NewKey
        {
            // Reading has a side effect: with MaxKey 4 it returns 5 and leaves MaxKey at 5, so
            // even an unused read skips a key.
            get { return ++m_nMaxKey; }
        }

        public void Add(CL_obmenoPoint clPoint)
        {
            // Dictionary.Add throws if the key exists, which happens when MaxKey was set lower
            // than a stored key.
            m_PointsContainer.Add(NewKey, clPoint);
        }

        public int CountDgmPoints(int nDgmKey)
        {
            // A point may belong to several DGMs, and it is counted for each of them.
            return m_PointsContainer.Values.Count(p => p.KeysOfDedicatedDgms.Contains(nDgmKey));
        }

        public CL_obmenoPoint GetValue(int nKey)
        {
            CL_obmenoPoint clPoint;
            // A missing key gives null rather than an exception.
            return m_PointsContainer.TryGetValue(nKey, out clPoint) ? clPoint : null;
        }

        /// <summary>
        /// Punkt zum Handle seiner Figur, null wenn keiner passt.
        /// </summary>
        public CL_obmenoPoint GetValue(vdHandle _VdHandle)
        {
            foreach (KeyValuePair<int, CL_obmenoPoint> kvp in m_PointsContainer)
            {
                // This is a linear scan, and the first match in dictionary order is returned.
                if (kvp.Value.Attributes.m_VdHandle == _VdHandle)
                    return kvp.Value;
            }
            return null;
        }

        /// <summary>
        /// Ersetzt die Koordinate der Punkte, die auf clOld liegen, durch clNew.
        /// </summary>
        public void Update(Point3D clOld, Point3D clNew)
        {
            foreach (CL_obmenoPoint clPoint in m_PointsContainer.Values)
            {
                // Doubles are compared exactly with no tolerance, so 1.0000001 does not match 1.0.
                // Every matching point is changed, not just the first one.
                if (SameCoordinate(clPoint.obmenoPoint, clOld))
                {
                    // Only the stored coordinate changes; the drawn figure is not moved here.
                    clPoint.obmenoPoint.Set(clNew);
                    clPoint.Attributes.LastChangedAt = System.DateTime.Now;
                }
            }
        }

        public void Update_Z_Value(double dNewZ)
        {
            foreach (CL_obmenoPoint clPoint in m_PointsContainer.Values)
            {
                // Every point in the container gets the same Z value.
                clPoint.obmenoPoint.Z = dNewZ;
                clPoint.Attributes.LastChangedAt = System.DateTime.Now;
            }
        }

        /// <summary>
        /// Löscht die Figur des Punktes aus der Zeichnung und den Punkt aus dem Container.
        /// </summary>
        public bool Remove(CL_obmenoPoint clPoint, vdDocument VdDocument)
        {
            foreach (KeyValuePair<int, CL_obmenoPoint> kvp in m_PointsContainer)
            {
                // CL_obmenoPoint does not override ==, so this is a reference comparison, and a
                // copy with the same values is not found.
                if (kvp.Value == clPoint)
                {
                    DeleteFigure(kvp.Value, VdDocument);
                    // The method returns right after the dictionary changes, so the foreach never
                    // goes on over a modified collection, which would throw.
                    return m_PointsContainer.Remove(kvp.Key);
                }
            }
            return false;
        }

        /// <summary>
        /// Entfernt den ersten Punkt, der auf der Koordinate liegt.
        /// </summary>
        public bool Remove(Point3D clCoordinate, vdDocument VdDocument)
        {
            foreach (KeyValuePair<int, CL_obmenoPoint> kvp in m_PointsContainer)
            {
                if (SameCoordinate(kvp.Value.obmenoPoint, clCoordinate))
                    return Remove(kvp.Value, VdDocument);
            }
            return false;
        }

        public void RemoveAll(vdDocument VdDocument)
        {
            // The figures are deleted first, then the entries. MaxKey is not reset, so keys keep
            // counting up afterwards.
            foreach (CL_obmenoPoint clPoint in m_PointsContainer.Values)
                DeleteFigure(clPoint, VdDocument);
            m_PointsContainer.Clear();
        }

        static bool SameCoordinate(Point3D a, Point3D b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        static void DeleteFigure(CL_obmenoPoint clPoint, vdDocument VdDocument)
        {
            // A point that was never drawn, or a call with no document, leaves both the figure and
            // the handle untouched.
            if (clPoint.Attributes.m_VdHandle == null || VdDocument == null)
                return;

            // If no figure has that handle any more, only the handle is cleared.
            vdFigure clFigure = (vdFigure)VdDocument.FindFromHandle(clPoint.Attributes.m_VdHandle, typeof(vdFigure));
            if (clFigure != null)
            {
                clFigure.Deleted = true;
                clFigure.Invalidate();
                clFigure.Update();
            }
            // Once the handle is cleared, GetValue(vdHandle) no longer finds this point, and a
            // second delete does nothing.
            clPoint.Attributes.m_VdHandle = null;
        }
    }
}
