// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Collections;
using System.Collections.Generic;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdCollections
{
    /// <summary>
    /// An ordered list of figures (a layout's or a block's, or a free list such as Explode's result).
    /// Adding a figure to a document's list gives it the document, a layer and a handle.
    /// </summary>
    public class vdEntities : IEnumerable
    {
        private readonly List<vdFigure> m_Items = new List<vdFigure>();
        private readonly vdDocument m_Document;

        public vdEntities() { }
        internal vdEntities(vdDocument doc) { m_Document = doc; }

        internal vdDocument Document { get { return m_Document; } }

        public int Count { get { return m_Items.Count; } }
        public vdFigure this[int i] { get { return m_Items[i]; } set { m_Items[i] = value; } }

        public void AddItem(vdFigure fig)
        {
            if (fig == null) return;
            if (m_Document != null) m_Document.Register(fig);
            m_Items.Add(fig);
        }

        public void RemoveItem(vdFigure fig)
        {
            if (m_Items.Remove(fig) && m_Document != null) m_Document.IsModified = true;
        }

        /// <summary>Marks every figure deleted.</summary>
        public void EraseAll()
        {
            foreach (vdFigure f in m_Items) f.Deleted = true;
            if (m_Document != null) m_Document.IsModified = true;
        }

        public void RemoveAll() { m_Items.Clear(); }

        public void Update(bool b) { }
        public void UpdateBounds() { }

        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }

        internal void RemoveDeleted() { m_Items.RemoveAll(f => f.Deleted); }
    }
}
