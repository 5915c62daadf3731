/*
 * Shows the drawing's layers in a checked list where a check mark means not Frozen, and toggling
 * an item freezes or thaws that layer and redraws at once. The buttons toggle all hatches, check
 * or uncheck every item, add a layer named in TXT_Name, or rename the selected layer. Layers are
 * always found again by the name shown in the list, and after adding or renaming the list is
 * rebuilt from m_vdDocument.Layers. The show-properties hide buttons and are meant to be set
 * before the dialog is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;

namespace OBMENO_VD_UserInterface
{
    /// <summary>
    /// Layer der Zeichnung ein- und ausblenden (ausgeblendet = Frozen), mit Schalter für die Schraffuren
    /// und den optionalen Buttons für alle Layer, Layer anlegen und Layer umbenennen
    /// </summary>
    public class Layer : Form
    {
        /// <summary>
        /// Colours for SchraffurButtonFaerben: yellow while hatches are on, grey while they are
        /// off.
        /// </summary>
        private static readonly Color FarbeButtonAktiv = Color.FromArgb(255, 204, 0);
        private static readonly Color FarbeButtonInaktiv = Color.Gainsboro;

        private readonly vdDocument m_vdDocument;
        /// <summary>
        /// Starts true and is not read from the drawing; a caller whose hatches are off sets
        /// SchraffurAn so the button colour matches.
        /// </summary>
        private bool m_bSchraffurAn = true;
        /// <summary>
        /// Both flags are kept so TXT_Name stays visible while at least one of the two buttons that
        /// read it is shown.
        /// </summary>
        private bool m_bLayerAnlegen = true;
        private bool m_bLayerUmbenennen = true;
        /// <summary>
        /// The item text is the layer name, which is the only link back to the vdLayer in
        /// ItemCheck, renaming and the all-layers button.
        /// </summary>
        private CheckedListBox LST_Layer = new CheckedListBox { Name = "LST_Layer", Dock = DockStyle.Fill, CheckOnClick = true };
        private TextBox TXT_Name = new TextBox { Name = "TXT_Name", Dock = DockStyle.Bottom };
        private FlowLayoutPanel PNL_Buttons = new FlowLayoutPanel { Name = "PNL_Buttons", Dock = DockStyle.Bottom, Height = 48 };
        private Button BTN_Schraffur = new Button { Name = "BTN_Schraffur", Text = "Schraffur", Size = new Size(110, 40) };
        private Button BTN_Gruppen = new Button { Name = "BTN_Gruppen", Text = "Alle ein/aus", Size = new Size(110, 40) };
        private Button BTN_LayerAnlegen = new Button { Name = "BTN_LayerAnlegen", Text = "Layer anlegen", Size = new Size(110, 40) };
        private Button BTN_LayerUmbenennen = new Button { Name = "BTN_LayerUmbenennen", Text = "Layer umbenennen", Size = new Size(110, 40) };
        /// <summary>
        /// DialogResult.OK closes the modal dialog without a Click handler; as AcceptButton it also
        /// answers Enter.
        /// </summary>
        private Button BTN_Schliessen = new Button { Name = "BTN_Schliessen", Text = "Schliessen", Size = new Size(110, 40), DialogResult = DialogResult.OK };

        /// <summary>
        /// Initialisiert den Dialog für die Zeichnung in der Sprache des Ländercodes
        /// </summary>
        public Layer(vdDocument l_vdDocument, string csLaenderCode)
        {
            m_vdDocument = l_vdDocument;
            Name = "FRM_Layer";
            Text = "Layer";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(600, 420);
            Font = new Font("Microsoft Sans Serif", 11F);

            BTN_Schraffur.Click += BTN_Schraffur_Click;
            BTN_Gruppen.Click += BTN_Gruppen_Click;
            BTN_LayerAnlegen.Click += BTN_LayerAnlegen_Click;
            BTN_LayerUmbenennen.Click += BTN_LayerUmbenennen_Click;
            PNL_Buttons.Controls.AddRange(new Control[] { BTN_Schraffur, BTN_Gruppen, BTN_LayerAnlegen, BTN_LayerUmbenennen, BTN_Schliessen });
            // Controls added later dock first, so the button panel takes the bottom edge, the name
            // box sits just above it and the list fills what remains.
            Controls.Add(LST_Layer);
            Controls.Add(TXT_Name);
            Controls.Add(PNL_Buttons);
            AcceptButton = BTN_Schliessen;

            // Each control name is the key, and its German text is the fallback, so untranslated
            // keys keep the texts set above.
            OBMENO_Sprache.FRM_Sprache Uebersetzung = new OBMENO_Sprache.FRM_Sprache(csLaenderCode);
            foreach (Control clControl in new Control[] { this, BTN_Schraffur, BTN_Gruppen, BTN_LayerAnlegen, BTN_LayerUmbenennen, BTN_Schliessen })
                Uebersetzung.UebersetzeObjekt(clControl);

            ListeFuellen();
            // Attached only after the first fill, so the initial check marks, which merely mirror
            // Frozen, are not written back to the drawing.
            LST_Layer.ItemCheck += LST_Layer_ItemCheck;
            SchraffurButtonFaerben();
        }

        /// <summary>
        /// These setters have no getters.
        /// </summary>
        public bool ButtonGruppenAnzeigen { set { BTN_Gruppen.Visible = value; } }
        // Das Namensfeld gehört zu Anlegen und Umbenennen; Visible eines Buttons ist vor dem Anzeigen immer false.
        public bool ButtonLayerAnlegenAnzeigen { set { m_bLayerAnlegen = value; BTN_LayerAnlegen.Visible = value; TXT_Name.Visible = m_bLayerAnlegen || m_bLayerUmbenennen; } }
        public bool ButtonLayerUmbenennenAnzeigen { set { m_bLayerUmbenennen = value; BTN_LayerUmbenennen.Visible = value; TXT_Name.Visible = m_bLayerAnlegen || m_bLayerUmbenennen; } }
        public bool ButtonSchraffurAnzeigen { set { BTN_Schraffur.Visible = value; } }

        /// <summary>
        /// Zustand des Schraffur-Schalters (gelb = an, grau = aus)
        /// </summary>
        public bool SchraffurAn
        {
            get { return m_bSchraffurAn; }
            // Setting the property only recolours the button; only the button click also applies
            // the state to the drawing.
            set { m_bSchraffurAn = value; SchraffurButtonFaerben(); }
        }

        private void ListeFuellen()
        {
            LST_Layer.Items.Clear();
            // Checked is the inverse of Frozen: a frozen layer appears unchecked.
            foreach (vdLayer clLayer in m_vdDocument.Layers) LST_Layer.Items.Add(clLayer.Name, !clLayer.Frozen);
        }

        private void LST_Layer_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the item changes, so the new state comes from e.NewValue; a
            // name with no matching layer is ignored.
            vdLayer clLayer = m_vdDocument.Layers.FindName((string)LST_Layer.Items[e.Index]);
            if (clLayer == null) return;
            clLayer.Frozen = e.NewValue != CheckState.Checked;
            m_vdDocument.Redraw(true);
        }

        private void BTN_Schraffur_Click(object sender, EventArgs e)
        {
            SchraffurAn = !SchraffurAn;
            // The state is flipped first, so the new value is what reaches the hatches.
            obmeno.VD_Tools.CL_obmenoVDRAW.SetVisibilityOfAllHatches(m_vdDocument, SchraffurAn);
            m_vdDocument.Redraw(true);
        }

        /// <summary>
        /// Blendet alle Layer ein, oder aus, wenn schon alle eingeblendet sind
        /// </summary>
        private void BTN_Gruppen_Click(object sender, EventArgs e)
        {
            // With 3 of 5 checked, all become checked; with 5 of 5, all become unchecked. Every
            // change goes through ItemCheck, so each layer is frozen or thawed and redrawn one at
            // a time.
            bool bAlleAn = LST_Layer.CheckedItems.Count == LST_Layer.Items.Count;
            for (int i = 0; i < LST_Layer.Items.Count; i++) LST_Layer.SetItemChecked(i, !bAlleAn);
        }

        private void BTN_LayerAnlegen_Click(object sender, EventArgs e)
        {
            // A blank name is ignored, and the name is trimmed before it is used.
            if (TXT_Name.Text.Trim().Length == 0) return;
            m_vdDocument.Layers.Add(TXT_Name.Text.Trim());
            ListeFuellen();
        }

        private void BTN_LayerUmbenennen_Click(object sender, EventArgs e)
        {
            if (LST_Layer.SelectedItem == null || TXT_Name.Text.Trim().Length == 0) return;
            // If the new name already belongs to a layer, nothing happens, so renaming never gives
            // two layers the same name.
            if (m_vdDocument.Layers.FindName(TXT_Name.Text.Trim()) != null) return;
            m_vdDocument.Layers.FindName((string)LST_Layer.SelectedItem).Name = TXT_Name.Text.Trim();
            // Refilling rebuilds the items and drops the current selection.
            ListeFuellen();
        }

        private void SchraffurButtonFaerben()
        {
            BTN_Schraffur.BackColor = m_bSchraffurAn ? FarbeButtonAktiv : FarbeButtonInaktiv;
        }
    }
}
