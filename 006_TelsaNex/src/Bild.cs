/*
 * Builds and caches image lists for point symbols and for color swatches in a Windows Forms
 * program. Bilder loads a point symbol collection (standard set plus an optional user table),
 * pairs each symbol with a black template image from the application's Bilder folder, and recolors
 * it from the color word after the last underscore in the symbol's file name. User symbols go into
 * one extra group with their own PNGs. Each entry is a Bilddaten, whose BildSpeicherDaten holds
 * group, name and color in a form the XmlSerializer can write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using obmeno.Geo;

namespace TelsaNex
{
    class Bilder
    {
        /// <summary>
        /// Built on first access and cached, so later changes to the symbol files or image folder
        /// are not seen by this instance.
        /// </summary>
        public Dictionary<String, Dictionary<String, Bilddaten>> BilderListe
        {
            get
            {
                if (m_BilderListe == null)
                {
                    m_BilderListe = new Dictionary<string, Dictionary<string, Bilddaten>>();
                    m_BilderListe = BilderListeDatenAufbauen();
                }

                return m_BilderListe;
            }
        }

        /// <summary>
        /// The collection set here is the one BilderListe is built from, as long as it is set
        /// before BilderListe is first read.
        /// </summary>
        public obmeno.Geo.CL_obmenoPointSymbolCollection PunktSymbolCol { get => m_PunktSymbolCol; set => m_PunktSymbolCol = value; }

        /// <summary>
        /// The getter creates the empty dictionary before calling FarbenListeDatenAufbauen, which
        /// adds to m_FarbenListe directly and depends on it being non-null.
        /// </summary>
        public Dictionary<Color, Image> FarbenListe
        {
            get
            {
                if (m_FarbenListe == null)
                {
                    m_FarbenListe = new Dictionary<Color, Image>();
                    m_FarbenListe = FarbenListeDatenAufbauen();
                }
                return m_FarbenListe;
            }
        }


        private Dictionary<String, Dictionary<String, Bilddaten>> m_BilderListe = null;
        private Dictionary<Color, Image> m_FarbenListe = null;
        private string PunktSymbolDatei = Path.Combine("C:\\obmeno-pilot-data\\UserSymbols", "UserPointSymbolTable.upst");
        private string LinieSymbolDatei = Path.Combine("C:\\obmeno-pilot-data\\UserSymbols", "UserLineSymbolTable.ulst");


        private CL_obmenoPointSymbolCollection m_PunktSymbolCol = new CL_obmenoPointSymbolCollection();


        public Bilder()
        {
            m_PunktSymbolCol.DefineStandard(Application.StartupPath);

            if (File.Exists(PunktSymbolDatei))
                m_PunktSymbolCol.LoadUserSymbolTableFromFile(PunktSymbolDatei, "C:\\obmeno-pilot-data\\UserSymbols");
        }

        /// <summary>
        /// Keys are lowercase and are looked up with ToLower, so a file suffix of "Red" or "RED"
        /// matches too; "green" gives LimeGreen, not Color.Green.
        /// </summary>
        private static Dictionary<String, Color> Farben = new Dictionary<string, Color>()
        {
            { "black", Color.Black } , {"blue",Color.Blue }, { "green" , Color.LimeGreen } , {"lightgreen", Color.LightGreen }, {"magenta",Color.Magenta } ,
            {"orange",Color.Orange }, {"red",Color.Red } , {"yellow",Color.Yellow }, {"türkis",Color.Turquoise}
        };

        /// <summary>
        /// Returns group name → (symbol key → Bilddaten), plus a "***eigene***" group when a user
        /// symbol table exists.
        /// </summary>
        private Dictionary<String, Dictionary<String, Bilddaten>> BilderListeDatenAufbauen()
        {
            m_PunktSymbolCol.DefineStandard(Application.StartupPath);

            if (File.Exists(PunktSymbolDatei))
                m_PunktSymbolCol.LoadUserSymbolTableFromFile(PunktSymbolDatei, "C:\\obmeno-pilot-data\\UserSymbols");

            // Maps template file names without extension to full paths; two files sharing a name
            // but differing in extension make Add throw ArgumentException.
            String[] BilderPfad = Directory.GetFiles(Path.Combine(Application.StartupPath, "SystemDrawings", "Bilder"));

            Dictionary<string, String> BildNameVollstaendig = new Dictionary<string, String>();
            foreach (String Pfad in BilderPfad)
            {
                BildNameVollstaendig.Add(Path.GetFileNameWithoutExtension(Pfad), Pfad);
            }

            Dictionary<String, Dictionary<String, Bilddaten>> Liste = new Dictionary<String, Dictionary<String, Bilddaten>>();


            foreach (KeyValuePair<string, obmeno.Geo.CL_obmenoPointSymbol> sym in m_PunktSymbolCol.Items)
            {
                // Splits the symbol file name at its last underscore: "Flag_red" has index 4,
                // giving group "Flag" and color "red"; "a_b_blue" gives group "a_b". Names without
                // an underscore are skipped.
                int LetztesVorkommen = Path.GetFileNameWithoutExtension(sym.Value.PathRelative_Symbol).LastIndexOf('_');
                if (LetztesVorkommen < 0)
                    continue;
                String Gruppenname = Path.GetFileNameWithoutExtension(sym.Value.PathRelative_Symbol).Substring(0, LetztesVorkommen);
                String Farbe = Path.GetFileNameWithoutExtension(sym.Value.PathRelative_Symbol).Substring(LetztesVorkommen + 1);
                // Symbols are kept only if a template with the group's name exists and the color
                // word is in Farben.
                if (BildNameVollstaendig.ContainsKey(Gruppenname)) {

                    String BildPfad = BildNameVollstaendig[Gruppenname];
                    Bitmap SchwarzesBild = (Bitmap)Image.FromFile(BildPfad);
                    if (Farben.ContainsKey(Farbe.ToLower())) {
                        string NameMitRichtigerFarbe = sym.Key; 
                        Bilddaten bilddaten = new Bilddaten();
                        bilddaten.Farbe = Farben[Farbe.ToLower()];
                        bilddaten.Bild = ChangeColor(SchwarzesBild, Color.Black, Farben[Farbe.ToLower()]);
                        bilddaten.FarbName = Farbe;
                        bilddaten.BildSpeichern.Gruppe = Gruppenname;
                        bilddaten.BildSpeichern.Name = NameMitRichtigerFarbe;
                        bilddaten.BildSpeichern.Farbe =Farben[Farbe.ToLower()];

                        if (Liste.ContainsKey(Gruppenname))
                        {
                            Liste[Gruppenname].Add(NameMitRichtigerFarbe ,bilddaten  );
                        }
                        else {
                            Dictionary<string, Bilddaten> NeueUntergruppe = new Dictionary<string, Bilddaten>();
                            NeueUntergruppe.Add(NameMitRichtigerFarbe, bilddaten);
                            Liste.Add(Gruppenname, NeueUntergruppe);
                        }
                    }
                }
            }
            // User symbols use their own PNG as is, without recoloring, so Farbe is Color.Empty
            // and FarbName is empty.
            if (m_PunktSymbolCol.UserSymbolTableExists) {
                Dictionary<string, Bilddaten> bilderMap = new Dictionary<string, Bilddaten>();
                Image Bild;
                
                foreach (KeyValuePair<String,CL_obmenoPointSymbol> EigSym in m_PunktSymbolCol.UserSymbolTable.Items)
                {
                    string pfad = Path.Combine("C:\\obmeno-pilot-data", "UserSymbols", "ImagesPoints", Path.GetFileNameWithoutExtension(EigSym.Value.FullFilename) + ".png");
                    // If a user symbol has no PNG, the placeholder is loaded from the application
                    // folder.
                    if (File.Exists(pfad)) 
                            Bild = Image.FromFile(pfad);
                        else
                            Bild = Image.FromFile(Path.Combine(Application.StartupPath, "BildFehlt.png"));
            
                    Bilddaten bilddaten = new Bilddaten();
                    bilddaten.Farbe = Color.Empty;
                    bilddaten.Bild = Bild;
                    bilddaten.FarbName = "";
                        // A key already in the map is not added again.
                        if (!bilderMap.ContainsKey( Path.GetFileNameWithoutExtension(EigSym.Key)))
                    {
                        bilderMap.Add(Path.GetFileNameWithoutExtension(EigSym.Key), bilddaten);
                    }
                    
                    // bilddaten is a reference already stored in bilderMap, so these assignments
                    // still reach the stored entry.
                    bilddaten.BildSpeichern.Gruppe = "***eigene***";
                    bilddaten.BildSpeichern.Name = Path.GetFileNameWithoutExtension(EigSym.Key);
                    bilddaten.BildSpeichern.eigeneSymbole = true;
                } 
                Liste.Add("***eigene***", bilderMap);
            }
           return Liste;
        }

        /// <summary>
        /// Fills one 50×50 bitmap per Farben entry with that solid color, keyed by the Color value;
        /// all nine colors are distinct, so Add does not collide.
        /// </summary>
        private Dictionary<Color, Image> FarbenListeDatenAufbauen()
        {
            foreach (var Item in Farben)
            {
                Bitmap Bild = new Bitmap(50, 50);

                for (int j = 0; j < 50; j++) {
                    for (int i = 0; i < 50; i++)
                    {
                        Bild.SetPixel(i, j, Item.Value);
                    }
                }
                m_FarbenListe.Add(Item.Value, Bild);
            }
            
            return m_FarbenListe;
        }

        /// <summary>
        /// Copies the source and paints every pixel with alpha above zero in newColor, keeping the
        /// shape's outline and leaving fully transparent pixels as they are; antialiased edges lose
        /// their own color but keep no alpha change.
        /// </summary>
        private static Bitmap ChangeColor(Bitmap srcBitmap, Color actualColor, Color newColor)
        {
            Bitmap newBitmap = new Bitmap(srcBitmap);

            for (int y = 0; y < newBitmap.Height; y++)
            {
                for (int x = 0; x < newBitmap.Width; x++)
                {
                    if (newBitmap.GetPixel(x, y).A >0  )
                        {
                        newBitmap.SetPixel(x, y, newColor);
                    }
                }
                
            }
            
            return newBitmap;
        }
    }

    /// <summary>
    /// Holds one list entry: the display color, the recolored or loaded image, the color word from
    /// the file name, and the data to be serialized.
    /// </summary>
    class Bilddaten {
        private BildSpeicherDaten m_BildSpeichern = new BildSpeicherDaten();
        private string m_FarbName = "";
        public Color Farbe { get; set; }
        public Image Bild { get; set; }
        public BildSpeicherDaten BildSpeichern { get => m_BildSpeichern; set => m_BildSpeichern = value; }
        /// <summary>
        /// The color word keeps the case from the file name; only exactly "Türkis" is returned as
        /// "Turquoise", and the field is overwritten on that read.
        /// </summary>
        public string FarbName { get { if (m_FarbName.Equals("Türkis")) m_FarbName = "Turquoise"; return m_FarbName; } set => m_FarbName = value; }
    }
    public class BildSpeicherDaten
    {
        public string Gruppe { get => m_Gruppe; set => m_Gruppe = value; }
        public string Name { get; set; }
        public bool eigeneSymbole { get => m_eigeneSymbole; set => m_eigeneSymbole = value; }
        /// <summary>
        /// Default group name used when Gruppe is never set.
        /// </summary>
        private string m_Gruppe = "PS_LFG";
        private bool m_eigeneSymbole = false;
        /// <summary>
        /// Color itself is not serialized; XMLFarbe carries it as a packed ARGB int instead.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color Farbe { get; set; }
        [System.Xml.Serialization.XmlElement("XMLFarbe")]
        
        public int XMLFarbe { get { return Farbe.ToArgb();}set { Farbe = Color.FromArgb(value); } }
    }
}
