// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Collections;
using System.Collections.Generic;

namespace VectorDraw.Geometry
{
    /// <summary>The vertex list of a polyline.</summary>
    public class Vertexes : IEnumerable
    {
        private readonly List<Vertex> m_Items = new List<Vertex>();

        public int Count { get { return m_Items.Count; } }
        public Vertex this[int i] { get { return m_Items[i]; } set { m_Items[i] = value; } }

        public void Add(gPoint p) { m_Items.Add(p as Vertex ?? new Vertex(p)); }
        public void InsertAt(int index, Vertex v) { m_Items.Insert(index, v); }
        public void RemoveAt(int index) { m_Items.RemoveAt(index); }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }

        internal void Reverse() { m_Items.Reverse(); }
    }
}
