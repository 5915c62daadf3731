// Plain stand-in of the VectorDraw CAD component, written from the calls the project makes (not the real library).
namespace VectorDraw.Professional.vdObjects
{
    /// <summary>Progress meter of a document (display only: keeps its state, shows nothing).</summary>
    public class vdMeterProgress
    {
        internal string Title { get; private set; }
        internal double Percent { get; private set; }

        public void start(string title, int count) { Title = title; Percent = 0; }
        public void SetProgressBarPercent(double percent) { Percent = percent; }
        public void stop() { Title = null; }
    }
}
