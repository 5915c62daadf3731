// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using System.Collections;
using System.Collections.Generic;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdCollections
{
    /// <summary>The layer table of a document (names compare without case).</summary>
    public class vdLayers : IEnumerable
    {
        private readonly List<vdLayer> m_Items = new List<vdLayer>();

        public int Count { get { return m_Items.Count; } }
        public vdLayer this[int i] { get { return m_Items[i]; } set { m_Items[i] = value; } }

        public vdLayer FindName(string name)
        {
            foreach (vdLayer l in m_Items)
                if (string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase)) return l;
            return null;
        }

        /// <summary>Adds a layer with this name; an existing one of the same name is returned instead.</summary>
        public vdLayer Add(string name)
        {
            vdLayer l = FindName(name);
            if (l != null) return l;
            l = new vdLayer(name);
            m_Items.Add(l);
            return l;
        }

        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }

        internal vdLayer CopyOf(vdLayer source)
        {
            vdLayer l = Add(source.Name);
            l.Frozen = source.Frozen;
            l.Lock = source.Lock;
            return l;
        }

        internal void Clear() { m_Items.Clear(); }
    }
}
