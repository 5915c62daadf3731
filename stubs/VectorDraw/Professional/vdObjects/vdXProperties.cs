// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Collections;
using System.Collections.Generic;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>The ordered extended properties of a figure.</summary>
    public class vdXProperties : IEnumerable
    {
        private readonly List<vdXProperty> m_Items = new List<vdXProperty>();

        public int Count { get { return m_Items.Count; } }
        public vdXProperty this[int i] { get { return m_Items[i]; } set { m_Items[i] = value; } }

        /// <summary>Appends a property with the given name and returns it.</summary>
        public vdXProperty Add(string name)
        {
            vdXProperty p = new vdXProperty { Name = name };
            m_Items.Add(p);
            return p;
        }

        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }

        internal bool Contains(string name)
        {
            foreach (vdXProperty p in m_Items)
                if (string.Equals(p.Name, name, System.StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        internal vdXProperties Copy()
        {
            vdXProperties c = new vdXProperties();
            foreach (vdXProperty p in m_Items) c.m_Items.Add(new vdXProperty { Name = p.Name, PropValue = p.PropValue });
            return c;
        }
    }
}
