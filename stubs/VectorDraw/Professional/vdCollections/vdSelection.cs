// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Collections;
using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdCollections
{
    /// <summary>A named set of figures of one document.</summary>
    public class vdSelection : IEnumerable
    {
        public enum AddItemCheck { Nochecking }

        private readonly List<vdFigure> m_Items = new List<vdFigure>();

        public vdSelection(string name) { Name = name; }

        internal string Name { get; private set; }
        internal vdDocument Document { get; private set; }

        public int Count { get { return m_Items.Count; } }
        public vdFigure this[int i] { get { return m_Items[i]; } set { m_Items[i] = value; } }

        /// <summary>Ties the set to a document without listing it in the document's Selections.</summary>
        public void SetUnRegisterDocument(vdDocument doc) { Document = doc; }

        internal void SetDocument(vdDocument doc) { Document = doc; }

        /// <summary>Adds a figure; with checking, a figure already in the set is not added twice.</summary>
        public void AddItem(vdFigure fig, bool checkExist, AddItemCheck check)
        {
            if (fig == null) return;
            if (checkExist && m_Items.Contains(fig)) return;
            m_Items.Add(fig);
        }

        public void RemoveAt(int index) { m_Items.RemoveAt(index); }
        public void RemoveAll() { m_Items.Clear(); }

        /// <summary>Fills the set with the figures of the document's active layout that pass the filter (deleted ones left out).</summary>
        public void FilterSelect(vdFilterObject filter)
        {
            m_Items.Clear();
            if (Document == null) return;
            foreach (vdFigure f in Document.ActiveLayOut.Entities)
                if (!f.Deleted && (filter == null || filter.Match(f))) m_Items.Add(f);
        }

        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }
}
