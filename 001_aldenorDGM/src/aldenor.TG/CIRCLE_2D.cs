using aldenor.GEO;

namespace aldenor.TG
{
    /// <summary>Kreis in der Ebene: Mittelpunkt cp, Radius rad.</summary>
    public class CIRCLE_2D
    {
        public Point3D cp = new Point3D();
        public double rad;
    }
}
