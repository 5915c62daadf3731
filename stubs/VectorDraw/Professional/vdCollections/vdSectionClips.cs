// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using System.Collections.Generic;
using VectorDraw.Render;

namespace VectorDraw.Professional.vdCollections
{
    /// <summary>The named section clips of a layout (display only: kept as state).</summary>
    public class vdSectionClips
    {
        private readonly List<vdSectionClip> m_Items = new List<vdSectionClip>();

        public vdSectionClip FindName(string name)
        {
            foreach (vdSectionClip s in m_Items)
                if (string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }

        public vdSectionClip Add(string name)
        {
            vdSectionClip s = new vdSectionClip(name);
            m_Items.Add(s);
            return s;
        }

        public void RemoveAll() { m_Items.Clear(); }
    }
}
