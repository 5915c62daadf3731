using aldenor.GEO;

namespace aldenor.TG
{
    /// <summary>Strecke in der Ebene (Z wird mitgeführt).</summary>
    public class LINE_2D
    {
        public Point3D p1 = new Point3D();
        public Point3D p2 = new Point3D();
    }
}
