// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>
    /// Selection filter for vdSelection.FilterSelect: a figure passes when it matches every non-empty
    /// category (type name, layer name, an XProperty name), any name within one category.
    /// </summary>
    public class vdFilterObject
    {
        public vdFilterList Layers { get; } = new vdFilterList();
        public vdFilterList Types { get; } = new vdFilterList();
        public vdFilterList XProperties { get; } = new vdFilterList();

        internal bool Match(vdFigure fig)
        {
            if (Types.Count > 0 && !Types.Contains(fig.GetType().Name)) return false;
            if (Layers.Count > 0 && (fig.Layer == null || !Layers.Contains(fig.Layer.Name))) return false;
            if (XProperties.Count > 0)
            {
                if (fig.XProperties == null) return false;
                bool found = false;
                foreach (string name in XProperties.Items)
                    if (fig.XProperties.Contains(name)) { found = true; break; }
                if (!found) return false;
            }
            return true;
        }
    }
}
