using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace OBMENO_ChangeLog
{
    /// <summary>
    /// Zeigt die aktuelle Version und die Änderungshistorie aus Daten/ChangeLog.txt
    /// (die erste Zeile ist die aktuelle Version)
    /// </summary>
    public class FRM_ChangeLog : Form
    {
        public FRM_ChangeLog()
        {
            Name = "FRM_ChangeLog";
            Text = "Version";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 400);
            Font = new Font("Microsoft Sans Serif", 11F);

            string csDatei = Path.Combine(Path.GetDirectoryName(typeof(FRM_ChangeLog).Assembly.Location), "Daten", "ChangeLog.txt");
            string[] zeilen = File.Exists(csDatei) ? File.ReadAllLines(csDatei) : new string[] { "" };
            Label LBL_Version = new Label { Name = "LBL_Version", Text = zeilen[0], Dock = DockStyle.Top, Height = 32, Font = new Font(Font, FontStyle.Bold) };
            TextBox TXT_Historie = new TextBox { Name = "TXT_Historie", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = string.Join("\r\n", zeilen) };
            Button BTN_OK = new Button { Name = "BTN_OK", Text = "OK", Dock = DockStyle.Bottom, Height = 36, DialogResult = DialogResult.OK };
            Controls.Add(TXT_Historie);
            Controls.Add(LBL_Version);
            Controls.Add(BTN_OK);
            AcceptButton = BTN_OK;
        }
    }
}
