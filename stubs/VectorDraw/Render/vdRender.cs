// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Render
{
    /// <summary>Render state of a layout or an action (display only).</summary>
    public class vdRender
    {
        /// <summary>Render modes; the names are saved by the project's XmlSerializer settings.</summary>
        public enum Mode { Render }

        private readonly vdRenderGlobalProperties m_GlobalProperties;

        internal vdRender(vdRenderGlobalProperties properties) { m_GlobalProperties = properties; }

        public double PixelSize { get; set; } = 1.0;
        public vdRenderGlobalProperties GlobalProperties { get { return m_GlobalProperties; } }
    }
}
