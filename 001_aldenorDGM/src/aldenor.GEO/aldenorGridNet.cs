namespace aldenor.GEO
{
    /// <summary>Ausdehnung eines Rasters; (0,0,0) gilt als nicht gesetzt.</summary>
    public class aldenorGridNet
    {
        public Point3D Point_BottomLeft { get; set; } = new Point3D();
        public Point3D Point_TopRight { get; set; } = new Point3D();
    }
}
