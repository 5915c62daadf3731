/*
 * Help overlay for the map window, shown as a borderless, maximized, topmost form whose background
 * colour is also its transparency key, so only the green frames and panels are drawn. Each
 * clickable area is an outer green panel holding an inner panel, and clicks on these go to
 * PNL_Click, which turns the panel name into a key and looks it up in HilfeTexte. The constructor
 * fills that dictionary through SpracheUmschalten. On load the general notice is raised above the
 * other panels, and its OK button hides it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OBMENO_Sprache;

namespace ZendaVex
{
    /// <summary>
    /// Hilfe-Klasse der Anwendung Karte
    /// </summary>
    public partial class FRM_Hilfe : System.Windows.Forms.Form
    {
        
        #region Felder

        /// <summary>
        /// Sprache der Anwendung
        /// </summary>
        private FRM_Sprache m_Uebersetzung;
        /// <summary>
        /// Hilfe-Texte für die einzelnen Buttons
        /// </summary>
        private Dictionary<String, String> HilfeTexte = new Dictionary<string, string>();
        #endregion
        
        /// <summary>
        /// Initialisiert den Dialog
        /// </summary>
        /// <param name="Uebersetzung">Sprache der Anwendung</param>
        public FRM_Hilfe(OBMENO_Sprache.FRM_Sprache Uebersetzung)
        {
            InitializeComponent();
            // The translation object must be stored before SpracheUmschalten runs, because that
            // method calls it for every label and text.
            m_Uebersetzung = Uebersetzung;
            // Runs after InitializeComponent because it passes the labels and button created there
            // to the translator.
            SpracheUmschalten();
        }
        
        #region GUI-Ereignishandler

        /// <summary>
        /// Startet die Anzeige der PDF-Dokumentation
        /// </summary>
        /// <param name="sender">Auslöser des Ereignisses</param>
        /// <param name="e">Argumente des Ereignisses</param>
        private void BTN_PDF_Click(object sender, EventArgs e)
        {
            FRM_Hilfe_PDF MyHilfe = new FRM_Hilfe_PDF();
            
            // ShowDialog blocks this handler until the PDF window is closed.
            MyHilfe.ShowDialog();
        }

        /// <summary>
        /// Schließt den Dialog
        /// </summary>
        /// <param name="sender">Auslöser des Ereignisses</param>
        /// <param name="e">Argumente des Ereignisses</param>
        private void BTN_Ende_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Bringt den allgemeinen Hinweis in den Vordergrund
        /// </summary>
        /// <param name="sender">Auslöser des Ereignisses</param>
        /// <param name="e">Argumente des Ereignisses</param>
        private void FRM_Hilfe_Karte_Load(object sender, EventArgs e)
        {
            // PNL_Allgemein was added to Controls last, so it starts behind PNL_Karte_Hinten,
            // which overlaps it at the same top offset; this raises it to the top.
            PNL_Allgemein.BringToFront();
        }



        /// <summary>
        /// Zeigt den passenden Hilfetext an
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Ereignisparameter</param>
        private void PNL_Click(object sender, EventArgs e)
        {
            // Only panels may be wired to this handler; any other sender type makes the cast
            // throw.
            Panel AuslPanel = (Panel)sender;
            String Ident = AuslPanel.Name;
            // Cuts the name at its last underscore, so "PNL_ZoomIn_Vorne" becomes "PNL_ZoomIn" and
            // "PNL_Version_Hinten" becomes "PNL_Version". Inner and outer panels therefore share
            // one key. A name without an underscore would give LastIndexOf -1 and make Substring
            // throw.
            Ident = Ident.Substring(0, Ident.LastIndexOf("_"));
            
            PNL_Hilfe.Visible = true;
            // The text panel shares its location with the general notice and the map panel, so it
            // must be brought to the front as well as made visible.
            PNL_Hilfe.BringToFront();
            if (HilfeTexte.ContainsKey(Ident))
            {
                TXT_Hilfe.Text = HilfeTexte[Ident];
            }
            else
            {
                // Keys with no entry, such as a panel whose prefix was not added in
                // SpracheUmschalten, show this fixed text instead.
                TXT_Hilfe.Text = "Kein Hilfetext gefunden";
            }
        }

        /// <summary>
        /// Blendet den Info-Bereich aus
        /// </summary>
        /// <param name="sender">Auslöser des Ereignisses</param>
        /// <param name="e">Argumente des Ereignisses</param>
        private void BTN_OK_Click(object sender, EventArgs e)
        {
            // Only the text panel is hidden; the general notice stays hidden once dismissed, so
            // the map areas stay clickable.
            PNL_Hilfe.Visible = false;
        }

        /// <summary>
        /// Blendet den allgemeinen Hinweis aus
        /// </summary>
        /// <param name="sender">Auslöser des Ereignisses</param>
        /// <param name="e">Argumente des Ereignisses</param>
        private void BTN_Allgemein_Weiter_Click(object sender, EventArgs e)
        {
            PNL_Allgemein.Visible = false;
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Schaltet die Sprachabhängigen Bezeichnungen der Steuerelement um
        /// </summary>
        private void SpracheUmschalten()
        {
            // A fresh dictionary is created so a repeated call does not throw on the duplicate
            // keys that Dictionary.Add rejects.
            HilfeTexte = new Dictionary<string, string>();
            m_Uebersetzung.UebersetzeObjekt(LBL_AllgemeinOben);
            m_Uebersetzung.UebersetzeObjekt(LBL_AllgemeinUnten);
            m_Uebersetzung.UebersetzeObjekt(BTN_Hilfe_Ende);
            // Each first argument doubles as the dictionary key and must equal the prefix
            // PNL_Click derives from a panel name; the second argument is the German text given to
            // the translator for that key.
            HilfeTexte.Add("PNL_Karte", m_Uebersetzung.UebersetzeText("PNL_Karte",
                "Hier wird der geladene Plan angezeigt.\r\n\r\nEine Bearbeitung ist hier nicht vorgesehen, benutzen Sie dazu bitte das OBMENO-CAD"));
            HilfeTexte.Add("PNL_Orbit", m_Uebersetzung.UebersetzeText("PNL_Orbit",
                "Aktiviert (Button gelb) und deaktiviert (Button grau) die 3D-Rotation des Plans.\r\nIst die Funktion aktiviert lässt sich der Plan frei im Raum drehen."));
            HilfeTexte.Add("PNL_PAN", m_Uebersetzung.UebersetzeText("PNL_PAN",
                "Aktiviert (Button gelb) und deaktiviert (Button grau) die Verschiebe-Funktion des Planes.\r\nNach Aktivierung einmal auf den Plan klicken, danach kann der Plan verschoben werden."));
            HilfeTexte.Add("PNL_Draufsicht", m_Uebersetzung.UebersetzeText("PNL_Draufsicht",
                "Wurde der Plan mit der 3D-Rotation verdreht, wechselt man hiermit wieder in die Draufsicht."));
            HilfeTexte.Add("PNL_ZoomAlles", m_Uebersetzung.UebersetzeText("PNL_ZoomAlles",
                "Vergrößert / verkleinert den Plan so, dass alles sichtbar wird."));
            HilfeTexte.Add("PNL_ZoomOut", m_Uebersetzung.UebersetzeText("PNL_ZoomOut",
                "Verkleinert die Plan-Ansicht."));
            HilfeTexte.Add("PNL_ZoomIn", m_Uebersetzung.UebersetzeText("PNL_ZoomIn",
                "Vergrößert die Plan-Ansicht."));
            HilfeTexte.Add("PNL_Speichern", m_Uebersetzung.UebersetzeText("PNL_Speichern",
                "Wandelt den geladenen Plans um und speichert diesen.\r\nDer Dateiname und der Speicherort können geändert werden."));
            HilfeTexte.Add("PNL_Layer", m_Uebersetzung.UebersetzeText("PNL_Layer",
                "Hiermit lassen sich vorhandene Layer ein- und ausblenden.\r\n\r\nDies hat keinen Einfluss auf die erstellte dg1-Datei."));
            HilfeTexte.Add("PNL_Laden", m_Uebersetzung.UebersetzeText("PNL_Laden",
                "Hiermit wird der Plan eingelesen den man umwandeln möchte."));
            HilfeTexte.Add("PNL_Ende", m_Uebersetzung.UebersetzeText("PNL_Ende",
                "Beendet das Programm"));
            HilfeTexte.Add("PNL_Schraffur", m_Uebersetzung.UebersetzeText("PNL_Schraffur",
                "Beinhaltet der Plan Schraffuren oder 3D-Flächen, so lassen sich diese zur besseren Übersicht ein- (Button gelb) /ausschalten (Button grau)."));
            // The flag and version areas have both the outer and the inner panel wired to
            // PNL_Click, and both names reduce to this key.
            HilfeTexte.Add("PNL_Flagge", m_Uebersetzung.UebersetzeText("PNL_Flagge", "Hiermit können Sie ihr Land und damit die Sprache einstellen."));
            HilfeTexte.Add("PNL_Version", m_Uebersetzung.UebersetzeText("PNL_Version", "Hier sehen Sie die aktuelle Version und die Änderungshistorie."));
            
           
        }

        #endregion

    }
}
