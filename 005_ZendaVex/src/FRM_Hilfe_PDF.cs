using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ZendaVex
{
    /// <summary>
    /// Zeigt die komplette PDF-Dokumentation (Daten/Handbuch.pdf) im PDF-Programm des Systems
    /// </summary>
    public class FRM_Hilfe_PDF : Form
    {
        /// <summary>
        /// Pfad der PDF-Dokumentation, die mit dem Programm ausgeliefert wird
        /// </summary>
        public static string HandbuchDatei
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(FRM_Hilfe_PDF).Assembly.Location), "Daten", "Handbuch.pdf"); }
        }

        private Label LBL_Datei = new Label { Name = "LBL_Datei", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public FRM_Hilfe_PDF()
        {
            Name = "FRM_Hilfe_PDF";
            Text = "Dokumentation";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ClientSize = new Size(520, 160);
            Font = new Font("Microsoft Sans Serif", 12F);
            LBL_Datei.Text = HandbuchDatei;
            Button BTN_Oeffnen = new Button { Name = "BTN_Oeffnen", Text = "PDF öffnen", Dock = DockStyle.Bottom, Height = 40 };
            BTN_Oeffnen.Click += BTN_Oeffnen_Click;
            Button BTN_Schliessen = new Button { Name = "BTN_Schliessen", Text = "Schliessen", Dock = DockStyle.Bottom, Height = 40, DialogResult = DialogResult.Cancel };
            Controls.Add(LBL_Datei);
            Controls.Add(BTN_Oeffnen);
            Controls.Add(BTN_Schliessen);
            CancelButton = BTN_Schliessen;
            Shown += BTN_Oeffnen_Click;
        }

        /// <summary>
        /// Öffnet die Dokumentation; fehlt sie oder das PDF-Programm, steht der Grund im Dialog
        /// </summary>
        private void BTN_Oeffnen_Click(object sender, EventArgs e)
        {
            if (!File.Exists(HandbuchDatei))
            {
                LBL_Datei.Text = "Datei nicht gefunden: " + HandbuchDatei;
                return;
            }

            try
            {
                Process.Start(new ProcessStartInfo(HandbuchDatei) { UseShellExecute = true });
            }
            catch (Exception eX)
            {
                LBL_Datei.Text = eX.Message + "\r\n" + HandbuchDatei;
            }
        }
    }
}
