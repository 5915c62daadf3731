// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Drawing;

namespace VectorDraw.Render
{
    /// <summary>Display settings (plain state).</summary>
    public class vdRenderGlobalProperties
    {
        public enum SelectionPreviewFlags { DONOTHIGHLIGHT, SELECTIONPREVIEW_GEOMETRY }

        public Color OsnapColor { get; set; } = Color.Yellow;
        public SelectionPreviewFlags SelectionPreview { get; set; } = SelectionPreviewFlags.SELECTIONPREVIEW_GEOMETRY;
        public int PickSize { get; set; } = 5;
    }
}
