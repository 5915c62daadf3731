// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using System.Collections;
using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdCollections
{
    /// <summary>The block definitions of a document (names compare without case; deleted blocks are not found).</summary>
    public class vdBlocks : IEnumerable
    {
        private readonly List<vdBlock> m_Items = new List<vdBlock>();
        private readonly vdDocument m_Document;

        internal vdBlocks(vdDocument doc) { m_Document = doc; }

        public int Count { get { return m_Items.Count; } }

        public vdBlock FindName(string name)
        {
            foreach (vdBlock b in m_Items)
                if (!b.Deleted && string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase)) return b;
            return null;
        }

        /// <summary>Adds an empty block with this name; an existing one of the same name is returned instead.</summary>
        public vdBlock Add(string name)
        {
            vdBlock b = FindName(name);
            if (b != null) return b;
            m_Items.RemoveAll(x => x.Deleted && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            b = new vdBlock(m_Document, name);
            m_Items.Add(b);
            return b;
        }

        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }

        internal void Clear() { m_Items.Clear(); }
    }
}
