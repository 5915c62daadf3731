// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;

namespace VectorDraw.Professional.vdCollections
{
    /// <summary>The named selection sets of a document.</summary>
    public class vdSelections
    {
        private readonly List<vdSelection> m_Items = new List<vdSelection>();
        private readonly vdDocument m_Document;

        internal vdSelections(vdDocument doc) { m_Document = doc; }

        /// <summary>Returns the set with this name, making it when there is none.</summary>
        public vdSelection Add(string name)
        {
            foreach (vdSelection s in m_Items)
                if (string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) return s;
            vdSelection sel = new vdSelection(name);
            sel.SetDocument(m_Document);
            m_Items.Add(sel);
            return sel;
        }

        public void RemoveItem(vdSelection sel) { m_Items.Remove(sel); }

        internal void Clear() { m_Items.Clear(); }
    }
}
