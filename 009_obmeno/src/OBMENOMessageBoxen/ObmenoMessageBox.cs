/*
 * Builds the whole modal dialog in code. The title depends on MsgTitle, and the body is a
 * read-only scrollable TextBox for jede_Menge and a centred Label otherwise. A single OK button
 * closes it with DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace OBMENOMessageBoxen
{
    /// <summary>
    /// Modales OBMENO-Meldungsfenster mit Titel, Text und OK-Taste. Eine Lage von (0,0) heißt:
    /// mittig auf dem Bildschirm.
    /// </summary>
    public class ObmenoMessageBox : Form
    {
        public ObmenoMessageBox(MsgTitle eTitle, ButLayout eLayout, string csText, Point clLocation, Size clSize)
        {
            Text = eTitle == MsgTitle.SerialDialogs ? "OBMENO - Dateien einlesen" : "OBMENO - Info";
            // Size is the outer window size, border and title bar included.
            Size = clSize;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // Point.IsEmpty is true only for (0,0), so a location such as (0,5) is used as given.
            if (clLocation.IsEmpty)
                StartPosition = FormStartPosition.CenterScreen;
            else
            {
                StartPosition = FormStartPosition.Manual;
                Location = clLocation;
            }

            Button butOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom, Height = 40 };
            Control clText;
            if (eLayout == ButLayout.jede_Menge)
                clText = new TextBox { Text = csText, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            else
                clText = new Label { Text = csText, TextAlign = ContentAlignment.MiddleCenter };
            clText.Dock = DockStyle.Fill;
            clText.Font = new Font(FontFamily.GenericSansSerif, 11f);

            // The text is added before the button, so the bottom-docked button takes its edge
            // first and the text fills what remains.
            Controls.Add(clText);
            Controls.Add(butOK);
            AcceptButton = butOK;
            // Enter and Escape both press OK, so either key closes the dialog with OK.
            CancelButton = butOK;
        }
    }
}
