// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Collections;
using System.Collections.Generic;

namespace VectorDraw.Geometry
{
    /// <summary>An ordered list of points.</summary>
    public class gPoints : IEnumerable
    {
        private readonly List<gPoint> m_Items;

        public gPoints() { m_Items = new List<gPoint>(); }
        public gPoints(int capacity) { m_Items = new List<gPoint>(capacity); }

        public int Count { get { return m_Items.Count; } }
        public gPoint this[int i] { get { return m_Items[i]; } set { m_Items[i] = value; } }

        public void Add(gPoint p) { m_Items.Add(p); }
        public void RemoveAll() { m_Items.Clear(); }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }
}
