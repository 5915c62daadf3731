// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Geometry;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Render;

namespace VectorDraw.Professional.vdPrimaries
{
    /// <summary>
    /// Base of every figure: document, handle, layer, visibility, pen colour and extended properties.
    /// Draw, Update and Invalidate are display only and do nothing.
    /// </summary>
    public class vdFigure : vdPrimary
    {
        public enum TransparencyMethodEnum { AlphaBlending, OBJECT, Alpha, vdMethodUseColorAlpha, ConstantAlphaBlending }
        public enum VisibilityEnum { Visible = 0, visible = 0, vdVisible = 0, Invisible = 1, hidden = 1, vdInvisible = 1 }

        internal vdDocument Document { get; set; }

        public vdHandle Handle { get; set; }
        public VisibilityEnum visibility { get; set; }
        public vdLayer Layer { get; set; }
        private vdColor m_PenColor = new vdColor();

        /// <summary>The figure's own colour: setting it takes a copy, so a palette entry is never changed through it.</summary>
        public vdColor PenColor { get { return m_PenColor; } set { m_PenColor = value == null ? null : value.Copy(); } }
        public bool HighLight { get; set; }
        public TransparencyMethodEnum TransparencyMethod { get; set; }
        public vdXProperties XProperties { get; set; } = new vdXProperties();

        public void Draw(vdRender render) { }
        public void Invalidate() { }
        public void Update() { }

        /// <summary>Ties the figure to a document without adding it to any entity list.</summary>
        public void SetUnRegisterDocument(vdDocument doc) { Document = doc; }

        /// <summary>Takes the document's active layer, a default pen colour and visibility.</summary>
        public void setDocumentDefaults()
        {
            if (Document != null) Layer = Document.ActiveLayer;
            PenColor = new vdColor();
            visibility = VisibilityEnum.Visible;
        }

        /// <summary>Transforms the figure's geometry in place.</summary>
        public virtual void Transformby(Matrix m) { }

        /// <summary>A copy of the figure for the given document (no handle yet; the layer is found or made there by name).</summary>
        public vdFigure Clone(vdDocument doc)
        {
            vdFigure c = (vdFigure)MemberwiseClone();
            c.Handle = null;
            c.Document = doc;
            c.PenColor = PenColor;
            c.XProperties = XProperties == null ? null : XProperties.Copy();
            if (doc != null && Layer != null && doc != Document)
                c.Layer = doc.Layers.FindName(Layer.Name) ?? doc.Layers.CopyOf(Layer);
            c.CopyGeometry(doc);
            return c;
        }

        /// <summary>Replaces the points and lists a MemberwiseClone shares with the original by copies.</summary>
        protected virtual void CopyGeometry(vdDocument doc) { }

        internal static gPoint Tr(Matrix m, gPoint p) { return p == null ? null : m.Transform(p); }
        internal static gPoint Cp(gPoint p) { return p == null ? null : new gPoint(p); }
    }
}
