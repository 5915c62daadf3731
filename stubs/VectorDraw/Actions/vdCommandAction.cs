// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Actions
{
    /// <summary>
    /// Commands of a document. Zoom, View3D, Prompt and Cancel1 are display only and do nothing;
    /// CmdArc and CmdRotate3d change the drawing.
    /// </summary>
    public class vdCommandAction
    {
        private readonly vdDocument m_Document;

        internal vdCommandAction(vdDocument doc) { m_Document = doc; }

        public void Prompt(string text) { }
        public void Zoom(string mode, gPoint p1, gPoint p2) { }
        public void Zoom(string mode, double d1, double d2) { }
        public void View3D(string mode) { }
        public void Cancel1() { }

        /// <summary>Adds an arc (angles in radians) with the document defaults to the active layout.</summary>
        public void CmdArc(gPoint center, double radius, double startAngle, double endAngle)
        {
            vdArc arc = new vdArc();
            arc.SetUnRegisterDocument(m_Document);
            arc.setDocumentDefaults();
            arc.Center = new gPoint(center);
            arc.Radius = radius;
            arc.StartAngle = startAngle;
            arc.EndAngle = endAngle;
            m_Document.ActiveLayOut.Entities.AddItem(arc);
        }

        /// <summary>
        /// "2P": rotates the figures of the selection by angle (degrees) about the axis through
        /// points[0] and points[1] (given in user coordinates, here the world), right-hand rule.
        /// </summary>
        public void CmdRotate3d(string mode, vdSelection selection, gPoints points, double angle)
        {
            if (selection == null || points == null || points.Count < 2) return;
            Matrix rot = Matrix.Rotation(points[0], points[1], angle * Math.PI / 180.0);
            foreach (vdFigure fig in selection)
                fig.Transformby(rot);
        }
    }
}
