// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using System.Collections.Generic;
using System.IO;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Render;

namespace VectorDraw.Professional.vdObjects
{
    /// <summary>
    /// A drawing: layer table, blocks, one layout (Model, also the active layout) with its figures,
    /// handles, selection sets, and file open/save (DXF subset; .vdml XML and .vdcl gzip XML of the
    /// stand-in's own). Redraw, prompts, progress and render settings are display only.
    /// </summary>
    public class vdDocument
    {
        private readonly Dictionary<vdHandle, vdFigure> m_Handles = new Dictionary<vdHandle, vdFigure>();
        private ulong m_NextHandle;
        private vdLayout m_Model;
        private vdLayer m_ActiveLayer;

        public vdDocument()
        {
            GlobalRenderProperties = new vdRenderGlobalProperties();
            ActiveActionRender = new vdRender(GlobalRenderProperties);
            ActionUtility = new vdActionUtility();
            CommandAction = new vdCommandAction(this);
            Layers = new vdLayers();
            Blocks = new vdBlocks(this);
            Selections = new vdSelections(this);
            UndoHistory = new vdUndoHistory();
            Palette = new vdPalette();
            MeterProgress = new vdMeterProgress();
            New();
        }

        public vdLayers Layers { get; private set; }
        public vdBlocks Blocks { get; private set; }
        public vdSelections Selections { get; private set; }
        public vdUndoHistory UndoHistory { get; private set; }
        public vdPalette Palette { get; private set; }
        public vdMeterProgress MeterProgress { get; private set; }
        public vdRenderGlobalProperties GlobalRenderProperties { get; private set; }
        public vdRender ActiveActionRender { get; private set; }
        public vdActionUtility ActionUtility { get; private set; }
        public vdCommandAction CommandAction { get; private set; }

        public vdLayout Model { get { return m_Model; } }
        public vdLayout ActiveLayOut { get { return m_Model; } }

        /// <summary>The layer new figures take (setDocumentDefaults); layer "0" after New.</summary>
        public vdLayer ActiveLayer
        {
            get { return m_ActiveLayer; }
            set { m_ActiveLayer = value; }
        }

        public bool IsModified { get; set; }
        public OsnapMode osnapMode { get; set; }
        public vdRender.Mode RenderMode { get; set; }
        public bool EnableAutoFocus { get; set; }
        public bool ShowUCSAxis { get; set; }

        public gPoint ViewCenter { get { return m_Model.ViewCenter; } set { m_Model.ViewCenter = value; } }
        public double ViewSize { get { return m_Model.ViewSize; } set { m_Model.ViewSize = value; } }
        public Matrix World2ViewMatrix { get { return m_Model.World2ViewMatrix; } }
        public Matrix View2WorldMatrix { get { return m_Model.World2ViewMatrix.Inverse(); } }

        /// <summary>View to pixel: ViewCenter to the middle of the display, ViewSize to its height, y downwards.</summary>
        internal Matrix View2PixelMatrix
        {
            get
            {
                double k = m_Model.DisplayHeight / (m_Model.ViewSize == 0 ? 1 : m_Model.ViewSize);
                Matrix m = new Matrix();
                m.SetLinear(new[] { k, 0, 0, 0, -k, 0, 0, 0, k });
                m.Offset = new gPoint(m_Model.DisplayWidth / 2.0 - k * ViewCenter.x, m_Model.DisplayHeight / 2.0 + k * ViewCenter.y, -k * ViewCenter.z);
                return m;
            }
        }

        public Matrix Pixel2ViewMatrix { get { return View2PixelMatrix.Inverse(); } }

        public Matrix World2PixelMatrix
        {
            get
            {
                Matrix m = m_Model.World2ViewMatrix.Copy();
                m.PreMultiply(View2PixelMatrix);
                return m;
            }
        }

        /// <summary>Empties the document: layer "0" only, no blocks, figures or selections.</summary>
        public void New()
        {
            m_Handles.Clear();
            m_NextHandle = 0;
            Layers.Clear();
            Blocks.Clear();
            Selections.Clear();
            m_Model = new vdLayout(this);
            m_ActiveLayer = Layers.Add("0");
            IsModified = false;
        }

        /// <summary>Opens a .dxf, .vdml or .vdcl file into a new drawing; a missing file leaves the drawing empty.</summary>
        public void Open(string fileName)
        {
            New();
            if (!File.Exists(fileName)) return;
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            if (ext == ".vdml" || ext == ".vdcl") vdXmlFile.Read(this, fileName, ext == ".vdcl");
            else vdDxfFile.Read(this, fileName);
            IsModified = false;
        }

        /// <summary>Writes the drawing: as DXF when the extension or the format names DXF, else as .vdml XML / .vdcl gzip XML.</summary>
        public void SaveAs(string fileName, object options, string format)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            bool dxf = ext == ".dxf" || (format != null && format.StartsWith("DXF", StringComparison.OrdinalIgnoreCase) && ext != ".vdml" && ext != ".vdcl");
            if (dxf) vdDxfFile.Write(this, fileName);
            else vdXmlFile.Write(this, fileName, ext == ".vdcl");
            IsModified = false;
        }

        /// <summary>The figure with this handle if it is of the given type, else null.</summary>
        public vdPrimary FindFromHandle(vdHandle handle, Type type)
        {
            vdFigure f;
            if (handle == null || !m_Handles.TryGetValue(handle, out f)) return null;
            return (type == null || type.IsInstanceOfType(f)) ? f : null;
        }

        /// <summary>Copies the figures of a selection (usually of another document) into the active layout.</summary>
        public void MergeSelection(vdSelection selection)
        {
            if (selection == null) return;
            foreach (vdFigure f in selection)
            {
                if (f.Deleted) continue;
                m_Model.Entities.AddItem(f.Clone(this));
            }
        }

        /// <summary>Removes the figures marked Deleted from the layout, the blocks and the handle table.</summary>
        public void ClearEraseItems()
        {
            m_Model.Entities.RemoveDeleted();
            foreach (vdBlock b in Blocks) b.Entities.RemoveDeleted();
            List<vdHandle> gone = new List<vdHandle>();
            foreach (KeyValuePair<vdHandle, vdFigure> kv in m_Handles)
                if (kv.Value.Deleted) gone.Add(kv.Key);
            foreach (vdHandle h in gone) m_Handles.Remove(h);
        }

        public void GarbageCollector() { }
        public void Redraw(bool b) { }
        public void Prompt(string text) { }

        /// <summary>Gives a figure added to one of this document's lists the document, a layer and a handle.</summary>
        internal void Register(vdFigure fig)
        {
            if (fig.Document == null) fig.Document = this;
            if (fig.Layer == null) fig.Layer = m_ActiveLayer;
            if (fig.Handle == null || !m_Handles.ContainsKey(fig.Handle))
            {
                fig.Handle = new vdHandle(++m_NextHandle);
                m_Handles[fig.Handle] = fig;
            }
            IsModified = true;
        }
    }
}
