// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
using System.Drawing;
using VectorDraw.Professional.vdObjects;

namespace VectorDraw.Professional.Control
{
    /// <summary>The drawing control: a plain Windows Forms control showing a white area, holding its document.</summary>
    public class VectorDrawBaseControl : System.Windows.Forms.Control
    {
        private vdDocument m_Document;

        public VectorDrawBaseControl()
        {
            BackColor = Color.White;
        }

        public vdDocument ActiveDocument
        {
            get { if (m_Document == null) m_Document = new vdDocument(); return m_Document; }
            set { m_Document = value; }
        }

        public bool DisableVdrawDxf { get; set; }
        public bool EnableAutoGripOn { get; set; }
    }
}
