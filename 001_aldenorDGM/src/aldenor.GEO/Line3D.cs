namespace aldenor.GEO
{
    /// <summary>Strecke zwischen zwei Punkten.</summary>
    public class Line3D
    {
        public Point3D Pkt1 = new Point3D();
        public Point3D Pkt2 = new Point3D();
    }
}
