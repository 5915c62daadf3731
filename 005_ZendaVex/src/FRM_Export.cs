using System.Drawing;
using System.Windows.Forms;

namespace ZendaVex
{
    /// <summary>
    /// Auswahl des Exportformats für ein dg1-Modell: dxf, REB oder LandXML
    /// </summary>
    public class FRM_Export : Form
    {
        private RadioButton RB_Dxf = new RadioButton { Name = "RB_Dxf", Text = "dxf-Datei", Tag = "dxf", Checked = true };
        private RadioButton RB_Reb = new RadioButton { Name = "RB_Reb", Text = "REB-Datei", Tag = "reb" };
        private RadioButton RB_Xml = new RadioButton { Name = "RB_Xml", Text = "LandXML-Datei", Tag = "xml" };

        /// <summary>
        /// Initialisiert den Dialog
        /// </summary>
        /// <param name="Uebersetzung">Sprache der Anwendung</param>
        public FRM_Export(OBMENO_Sprache.FRM_Sprache Uebersetzung)
        {
            Name = "FRM_Export";
            Text = "Export";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(260, 170);
            Font = new Font("Microsoft Sans Serif", 12F);
            RadioButton[] formate = { RB_Dxf, RB_Reb, RB_Xml };
            for (int i = 0; i < formate.Length; i++)
            {
                formate[i].Location = new Point(20, 15 + i * 32);
                formate[i].Size = new Size(220, 28);
                Controls.Add(formate[i]);
            }

            Button BTN_OK = new Button { Name = "BTN_OK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(20, 120), Size = new Size(100, 36) };
            Button BTN_Abbrechen = new Button { Name = "BTN_Abbrechen", Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(140, 120), Size = new Size(100, 36) };
            Controls.Add(BTN_OK);
            Controls.Add(BTN_Abbrechen);
            AcceptButton = BTN_OK;
            CancelButton = BTN_Abbrechen;

            foreach (Control clControl in new Control[] { this, RB_Dxf, RB_Reb, RB_Xml, BTN_Abbrechen }) Uebersetzung.UebersetzeObjekt(clControl);
        }

        /// <summary>
        /// Gewähltes Format ohne Punkt: "dxf", "reb" oder "xml"
        /// </summary>
        public string ExportFormat
        {
            get
            {
                if (RB_Reb.Checked) return (string)RB_Reb.Tag;
                if (RB_Xml.Checked) return (string)RB_Xml.Tag;
                return (string)RB_Dxf.Tag;
            }
        }
    }
}
