/*
 * Holds one DGM-tagged point: a 3D position and an attribute record whose XDataID both
 * constructors set to DGM. Draw places the point through a point-symbol collection and keeps the
 * returned drawing handle in the attributes. The DGM container uses that handle to find the entry
 * and to delete its figure.
 */
namespace obmeno.Geo
{
    using VectorDraw.Professional.vdObjects;

    using Point3D = aldenor.GEO.Point3D;

    public class CL_obmenoDgm
    {
        #region private-Felder
        Point3D m_Point3D;
        CL_PaL_BaseAttributes m_clAttributes;
        #endregion private-Felder
        #region Konstruktor
        public CL_obmenoDgm()
        {
            obmenoPoint = new Point3D();
            Attributes = new CL_PaL_BaseAttributes();
            Attributes.obmenoXDataID = eOBMENO_XDataID.DGM;
        }

        /// <summary>
        /// Same as the default constructor, except that csName is stored as the description, which
        /// Draw passes on together with the code.
        /// </summary>
        public CL_obmenoDgm(string csName)
        {
            obmenoPoint = new Point3D();
            Attributes = new CL_PaL_BaseAttributes();
            Attributes.Description = csName;
            Attributes.obmenoXDataID = eOBMENO_XDataID.DGM;
        }
        #endregion Konstruktor
        #region public Felder
        public Point3D obmenoPoint { get { return m_Point3D; } set { m_Point3D = value; } }
        public CL_PaL_BaseAttributes Attributes { get { return m_clAttributes; } set { m_clAttributes = value; } }
        #endregion
        #region zeichen
        public void Draw(vdDocument clVdDocument, CL_obmenoPointSymbolCollection clPointSymbolCollection,
                         string csApplicationName, string csTheme)
        {
            // Each call replaces the stored handle with the one just returned, so only the latest
            // drawn figure stays linked to this entry.
            Attributes.m_VdHandle =
                clPointSymbolCollection.Draw(clVdDocument, obmenoPoint, Attributes.Code, Attributes.Description, null,
                                             csApplicationName, csTheme, eOBMENO_XDataID.DGM);
        }
        #endregion zeichen
    }
}
