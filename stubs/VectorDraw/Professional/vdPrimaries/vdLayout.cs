// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Drawing;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Render;

namespace VectorDraw.Professional.vdPrimaries
{
    /// <summary>A layout: its entity list, section clips and view state (view members are plain state).</summary>
    public class vdLayout
    {
        internal vdLayout(vdDocument doc)
        {
            Entities = new vdEntities(doc);
            Sections = new vdSectionClips();
            Render = new vdRender(doc.GlobalRenderProperties);
        }

        public vdEntities Entities { get; private set; }
        public vdSectionClips Sections { get; private set; }
        public vdRender Render { get; private set; }

        public Matrix World2ViewMatrix { get; set; } = new Matrix();
        public gPoint ViewCenter { get; set; } = new gPoint();
        public double ViewSize { get; set; } = 100.0;
        public int DisplayWidth { get; set; } = 800;
        public int DisplayHeight { get; set; } = 600;

        /// <summary>World to user coordinates; the stand-in's user system is the world, so this is the identity.</summary>
        public Matrix World2UserMatrix { get { return new Matrix(); } }

        public void ZoomExtents() { }

        /// <summary>Interactive pick: the stand-in has no screen, so nothing is found.</summary>
        public vdFigure GetEntityFromPoint(Point pixel, int pickSize, bool b) { return null; }
    }
}
