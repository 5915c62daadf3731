using System;
using System.Collections.Generic;
using System.Linq;
using obmeno.Util;
using aldenor.VDRAW;

namespace obmeno.Geo
{
    /// <summary>
    /// This class stores OBMENO lines
    /// </summary>
    public class CL_obmenoLineContainer
    {
        #region Attributes

        /// <summary>
        /// The maximum number of OBMENO lines that is stored.
        /// This attribute is important to guarantee a uniqueness.
        /// </summary>
        int m_nMaxKey = 0;

        /// <summary>
        /// This is a dictionary that assigns a point key (e.g. 0) to a ObmenoLine.
        /// OBMENO lines are a class extension of VectorDraw.vdPolylines. 
        /// </summary>
        SerializableDictionary<int, CL_obmenoLine> m_LinesContainer = new SerializableDictionary<int, CL_obmenoLine>();

        #endregion

        #region Properties

        /// <summary>
        /// The constructor.
        /// </summary>
        public CL_obmenoLineContainer()
        {

        }

        /// <summary>
        /// This is a dictionary that assigns a point key (e.g. 0) to a ObmenoLine.
        /// OBMENO lines are a class extension of VectorDraw.vdPolylines. 
        /// </summary>
        public SerializableDictionary<int, CL_obmenoLine> LineEntries
        {
            get { return m_LinesContainer; }
            set { m_LinesContainer = value; }
        }

        /// <summary>
        /// The maximum number of OBMENO lines that is stored.
        /// This property is important to guarantee a uniqueness.
        /// </summary>
        public int MaxKey
        {
            get { return m_nMaxKey; }
            set { m_nMaxKey = value; }
        }

        /// <summary>
        /// This tools gets a new unique key.
        /// </summary>
        public int NewKey
        {
            // Each read increments MaxKey, so reading the property is a mutation. Starting from 0
            // the keys are 1, 2, 3 and so on. Keys written directly through SetValue are not
            // tracked.
            get { return m_nMaxKey = m_nMaxKey + 1; }
        }

        #endregion

        #region Methods: Count

        /// <summary>
        /// Sums the vertices of every line assigned to the given DGM. A line listing the key twice
        /// still counts once.
        /// </summary>
        public int CountDgmPoints(int nDgmKey) 
        {
            int nCount = 0;

            foreach (KeyValuePair<int, CL_obmenoLine> kvp in m_LinesContainer)
            {
                if (kvp.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    nCount += kvp.Value.Polyline.Count;
                }
            }

            return nCount;
        }

        /// <summary>
        /// Counts the lines whose dedicated DGM list contains the key.
        /// </summary>
        public int CountDgmLines(int nDgmKey)
        {
            int nCount = 0;
            foreach (KeyValuePair<int, CL_obmenoLine> kvp in m_LinesContainer)
            {
                if (kvp.Value.KeysOfDedicatedDgms.Contains(nDgmKey))
                {
                    nCount++;
                }
            }

            return nCount;
        }

        #endregion

        #region Methods: GetValue

        /// <summary>
        /// This tool returns a OBMENO line by its key.
        /// </summary>
        /// <param name="nKey">key (e.g. 0)</param>
        /// <returns>OBMENO line</returns>
        public CL_obmenoLine GetValue(int nKey)
        {
            // This walks the dictionary linearly and returns null for a missing key.
            foreach (KeyValuePair<int, CL_obmenoLine> kvp in m_LinesContainer)
            {
                if (kvp.Key.Equals(nKey))
                {
                    return kvp.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// This tool returns a OBMENO line by the VD handle.
        /// </summary>
        /// <param name="_VdHandle">VectorDraw handle</param>
        /// <returns>OBMENO line</returns>
        public CL_obmenoLine GetValue(VectorDraw.Professional.vdObjects.vdHandle _VdHandle)
        {

            foreach (KeyValuePair<int, CL_obmenoLine> kvp in m_LinesContainer)
            {
                // A line matches by its own handle or by the handle of any of its measured point
                // spheres.
                if (kvp.Value.Attributes.m_VdHandle == _VdHandle)
                {
                    return kvp.Value;
                }
                foreach (KeyValuePair<int, CL_obmenoPoint> kvpRMP in kvp.Value.ControlPoints.PointEntries)
                {
                    if (kvpRMP.Value.Attributes.m_VdHandle == _VdHandle)
                    {
                        return kvp.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// This tool returns the key of a OBMENO line by its VD handle.
        /// </summary>
        /// <param name="_VdHandle">VectorDraw handle</param>
        /// <returns>key (e.g. 0)</returns>
        public int GetKey(VectorDraw.Professional.vdObjects.vdHandle _VdHandle)
        {

            // Only the line's own handle is checked here, unlike GetValue, and -1 means not found.
            foreach (KeyValuePair<int, CL_obmenoLine> kvp in m_LinesContainer)
            {
                if (kvp.Value.Attributes.m_VdHandle == _VdHandle)
                {
                    return kvp.Key;
                }
            }

            return -1;
        }

        #endregion

        #region Methods: Set/Update

        /// <summary>
        /// This tool updates a specific line entry.
        /// </summary>
        /// <param name="clLineEntry">new OBMENO line element</param>
        /// <param name="nKey">key which line is updated</param>
        public void SetValue(int nKey, CL_obmenoLine clLineEntry)
        {
            // The indexer adds or overwrites and does not touch MaxKey.
            m_LinesContainer[nKey] = clLineEntry;
        }

        /// <summary>
        /// Set a new polyline to line that is given by its VD handle.
        /// </summary>
        /// <param name="_VdHandle"></param>
        /// <param name="clPolyLine"></param>
        /// <returns>true = successful</returns>
        public bool Set(VectorDraw.Professional.vdObjects.vdHandle _VdHandle, aldenor.GEO.PolyLine3D clPolyLine)
        {
            CL_obmenoLine clLineEntry = GetValue(_VdHandle);

            if (clLineEntry == null)
            {
                return false;
            }
            else
            {
                // Only the geometry is replaced, so the drawing figure and the control points keep
                // their old state.
                clLineEntry.Polyline = clPolyLine;
                return true;
            }
        }

        #endregion

        #region Methods: Remove

        /// <summary>
        /// Remove a obmenoLiner from obmenoLineContainer then redraw
        /// </summary>
        /// <param name="clLineEntry"></param>
        /// <param name="VdDocument"></param>
        /// <returns></returns>
        private bool Remove(KeyValuePair<int, CL_obmenoLine> clLineEntry, VectorDraw.Professional.vdObjects.vdDocument VdDocument)
        {
            /// delete a VD figure
            if (clLineEntry.Value.Attributes.m_VdHandle != null)
            {
                VectorDraw.Professional.vdPrimaries.vdFigure clVdFigure =
                    (VectorDraw.Professional.vdPrimaries.vdFigure)VdDocument.FindFromHandle(clLineEntry.Value.Attributes.m_VdHandle,
                                                                                             typeof(VectorDraw.Professional.vdPrimaries.vdFigure)
                                                                                             );

                if (clVdFigure != null)
                {

                    clVdFigure.Deleted = true;
                    clVdFigure.Invalidate();
                    clVdFigure.Update();
                    VdDocument.Redraw(true);
                }
            }

            // delete measured points and set marker to 0 
            while (clLineEntry.Value.ControlPoints.PointEntries.Count > 0)
            {
                // Points are removed from the front until the container is empty, because removing
                // during a foreach would invalidate the enumerator.
                KeyValuePair<int, CL_obmenoPoint> clPointKVP = clLineEntry.Value.ControlPoints.PointEntries.ElementAt(0);
                CL_obmenoPoint clPoint = clPointKVP.Value;
                clLineEntry.Value.ControlPoints.Remove(clPoint, VdDocument);
            }
            // The entry is dropped from the dictionary only after its figure and points are gone.
            return m_LinesContainer.Remove(clLineEntry.Key);
        }

        /// <summary>
        /// This tool removes a obmenoLine from obmenoLineContainer. 
        /// The line is given by its VD handle.
        /// </summary>
        /// <param name="_VdHandle">VectorDraw handle</param>
        /// <param name="VdDocument"></param>
        /// <returns>true = remove successful</returns>
        public bool Remove(VectorDraw.Professional.vdObjects.vdHandle _VdHandle,
            VectorDraw.Professional.vdObjects.vdDocument VdDocument)
        {
            foreach (KeyValuePair<int, CL_obmenoLine> kvp in m_LinesContainer)
            {
                if (kvp.Value.Attributes.m_VdHandle == _VdHandle)
                {
                    // Returning right after Remove means the dictionary is never enumerated after
                    // it changes.
                    return Remove(kvp, VdDocument);
                }
            }

            return false;
        }

        /// <summary>
        /// This tool removes a obmenoLine from obmenoLineContainer 
        /// based on the line entry. 
        /// </summary>
        /// <param name="clObmenoLine">OBMENO line</param>
        /// <param name="VdDocument"></param>
        /// <returns>true = remove succesful</returns>
        public bool Remove(CL_obmenoLine clObmenoLine,
            VectorDraw.Professional.vdObjects.vdDocument VdDocument)
        {

            foreach (KeyValuePair<int, CL_obmenoLine> kvp in m_LinesContainer)
            {
                if (kvp.Value == clObmenoLine)
                {
                    return Remove(kvp, VdDocument);
                }
            }
            return false;
        }
        #endregion

        #region Methods:Draw

        public void Draw(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, string csApplicationName, string csTheme)
        {
            // The keys are copied so that entries can be removed during the loop.
            foreach (int currLineKey in m_LinesContainer.Keys.ToList())
            {
                CL_obmenoLine clCurrLine = GetValue(currLineKey);

                // A null entry is purged from the container instead of being drawn.
                if (clCurrLine == null)
                {
                    foreach (KeyValuePair<int, CL_obmenoLine> line in m_LinesContainer.ToList())
                    {
                        if (line.Value == clCurrLine)
                        {
                            m_LinesContainer.Remove(line.Key);
                        }

                    }
                    continue;
                }

                clCurrLine.Draw(clVdDocument, csApplicationName, csTheme);
            }
        }

        public void Draw(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, CL_obmenoPointManager clPointManager, string csApplicationName, string csTheme)
        {
            // This enumerates the live key collection, so Draw must not add or remove lines.
            foreach (int currLineKey in m_LinesContainer.Keys)
            {
                CL_obmenoLine clCurrLine = GetValue(currLineKey);

                clCurrLine.Draw(clVdDocument, csApplicationName, csTheme);

                if (clPointManager != null)
                {
                    foreach (int KeyPointID in clCurrLine.ControlPoints.PointEntries.Keys)
                    {
                        CL_obmenoPoint clEntry = clCurrLine.ControlPoints.GetValue(KeyPointID);
                        // The point numbers of drawn lines are registered, so the point manager
                        // won't hand them out again.
                        if (!clPointManager.m_UsedPointNo.Contains(clEntry.Attributes.PointNo))
                        {
                            clPointManager.m_UsedPointNo.Add(clEntry.Attributes.PointNo);
                        }
                    }
                }
            }
        }

        public void DrawAllMeasuredPoints(VectorDraw.Professional.vdObjects.vdDocument clVdDocument, string csApplicationName, string csTheme)
        {
            foreach (int currLineKey in m_LinesContainer.Keys)
            {
                CL_obmenoLine clCurrLine = GetValue(currLineKey);
                clCurrLine.DrawAllMeasuredPoints(clVdDocument, csApplicationName, csTheme);
            }
        }
        public void DropAllMeasuredPoints(VectorDraw.Professional.vdObjects.vdDocument clVdDocument)
        {
            foreach (int currLineKey in m_LinesContainer.Keys)
            {
                CL_obmenoLine clCurrLine = GetValue(currLineKey);
                clCurrLine.DropAllMeasuredPoints(clVdDocument);
            }
        }

        #endregion
    }
}
