// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using System.Collections.Generic;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>One category of a vdFilterObject: a list of names (type names, layer names or XProperty names).</summary>
    public class vdFilterList
    {
        private readonly List<string> m_Items = new List<string>();

        public void AddItem(string name) { m_Items.Add(name); }

        internal int Count { get { return m_Items.Count; } }

        internal bool Contains(string name)
        {
            foreach (string s in m_Items)
                if (string.Equals(s, name, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        internal IEnumerable<string> Items { get { return m_Items; } }
    }
}
