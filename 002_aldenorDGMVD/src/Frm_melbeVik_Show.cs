/*
 * Dialog that lets the user edit the DGM display options held by the application object and writes
 * them back only when it closes with OK. The constructor builds the controls and then copies each
 * option from m_clDgm.Application into them; two flags decide whether the attribute-difference
 * colouring can be chosen and whether the layers to delete can be picked. While the dialog is
 * open, the colour index field and the colour button stay in step through NUD_ColorChanged, and
 * the button opens the VectorDraw colour dialog on the document palette. OnFormClosing calls
 * Uebernehmen only for DialogResult.OK, so Cancel, Escape or the close box leave the application
 * untouched.
 */
using System;
using aldenor.DGM;
using VectorDraw.Professional.vdObjects;

namespace aldenor.DGM_VD
    {
    /// <summary>
    /// Darstellungsoptionen des DGM. Die Vorgaben kommen aus den Zeichen-Parametern der
    /// Applikation; erst mit OK werden sie dorthin zurückgeschrieben (ohne Benutzer gelten so die
    /// Vorgaben).
    /// </summary>
    public class Frm_melbeVik_Show : System.Windows.Forms.Form
   {
   // --- Variables
   private CL_melbeVik_VDRAW                 m_clDgm     = null; // Dgm-Hilfsklasse für VDraw
   // --- Controls
   private System.Windows.Forms.GroupBox        groupBox1;
   /// <summary>
   /// The seven check boxes from here on sit in groupBox1 and map one-to-one onto the m_bShow…
   /// flags of the application in both the constructor and Uebernehmen.
   /// </summary>
   private System.Windows.Forms.CheckBox        ChkB_Netz;
   private System.Windows.Forms.CheckBox        ChkB_PolyFace;
   private System.Windows.Forms.CheckBox        ChkB_Brk;
   private System.Windows.Forms.CheckBox        ChkB_Rnd;
   private System.Windows.Forms.CheckBox        ChkB_Punkte;
   private System.Windows.Forms.CheckBox        ChkB_Farbe;
   private System.Windows.Forms.CheckBox        ChkB_DeltaAttribut;
   private System.Windows.Forms.GroupBox        groupBox2;
   /// <summary>
   /// These four check boxes sit in groupBox2 and map onto the m_bDelLayer… flags; the whole group
   /// is disabled when the layers cannot be chosen.
   /// </summary>
   private System.Windows.Forms.CheckBox        ChkB_DelNetz;
   private System.Windows.Forms.CheckBox        ChkB_DelBrk;
   private System.Windows.Forms.CheckBox        ChkB_DelRnd;
   private System.Windows.Forms.CheckBox        ChkB_DelPkt;
   private System.Windows.Forms.Label           label1;
   /// <summary>
   /// Holds a palette index from 0 to 256 (Maximum set in InitializeComponent); its current colour
   /// is shown as the background of BUT_Color.
   /// </summary>
   private System.Windows.Forms.NumericUpDown   NUD_Color;
   private System.Windows.Forms.Button          BUT_Color;
   private System.Windows.Forms.Label           label2;
   /// <summary>
   /// Transparency as a byte from 0 to 255, where 255 is opaque, stored in m_sDgmAlphaBlending.
   /// </summary>
   private System.Windows.Forms.NumericUpDown   NUD_Alpha;
   private System.Windows.Forms.Label           label3;
   private System.Windows.Forms.TextBox         EDT_PktSymbol;
   private System.Windows.Forms.Label           label4;
   /// <summary>
   /// Symbol scale limited to 0.001 to 1000 with three decimal places.
   /// </summary>
   private System.Windows.Forms.NumericUpDown   NUD_PktMasstab;
   private System.Windows.Forms.Button          BUT_Cancel;
   private System.Windows.Forms.Button          BUT_Ok;
   /// <summary>
   /// Container disposed in Dispose only when it is non-null.
   /// </summary>
   private System.ComponentModel.IContainer     components = null;

      #region Konstruktoren =======================================================================
   /// <summary>
   /// Konstruktor
   /// </summary>
   /// <param name="clDgm">das darzustellende DGM</param>
   /// <param name="bMitDeltaAttribut">Einfärbung nach der Attributdifferenz anbieten</param>
   /// <param name="bLayerLoeschenWaehlbar">die zu löschenden Layer sind wählbar; sonst werden
   /// alle Layer des DGM vor dem Zeichnen gelöscht</param>
   public Frm_melbeVik_Show( CL_melbeVik_VDRAW clDgm, bool bMitDeltaAttribut, bool bLayerLoeschenWaehlbar )
      {
      // Must come first: the controls are only created here, and every assignment below would
      // otherwise hit a null field.
      this.InitializeComponent( );

      m_clDgm                  = clDgm;
      // Every default is read from the application object reached through the DGM helper, so clDgm
      // must not be null.
      CL_melbeVik_App clApp    = m_clDgm.Application;

      ChkB_Netz.Checked           = clApp.m_bShowNetz;
      ChkB_PolyFace.Checked       = clApp.m_bShowAsPolyFace;
      ChkB_Brk.Checked            = clApp.m_bShowMitBrk;
      ChkB_Rnd.Checked            = clApp.m_bShowMitRnd;
      ChkB_Punkte.Checked         = clApp.m_bShowMitPunkten;
      ChkB_Farbe.Checked          = clApp.m_bShowMitFarbe;
      // The box is checked only when the option is offered and the application flag is set; when
      // it is not offered, the box stays unchecked and disabled, so a later OK writes false to
      // m_bShowDeltaAttribut.
      ChkB_DeltaAttribut.Checked  = bMitDeltaAttribut && clApp.m_bShowDeltaAttribut;
      ChkB_DeltaAttribut.Enabled  = bMitDeltaAttribut;

      // When the layers cannot be chosen, each box is forced on and the group disabled, so a later
      // OK sets all four m_bDelLayer flags to true; for example, m_bDelLayerBrk false with
      // bLayerLoeschenWaehlbar false still ends as true.
      ChkB_DelNetz.Checked        = !bLayerLoeschenWaehlbar || clApp.m_bDelLayerNetz;
      ChkB_DelBrk.Checked         = !bLayerLoeschenWaehlbar || clApp.m_bDelLayerBrk;
      ChkB_DelRnd.Checked         = !bLayerLoeschenWaehlbar || clApp.m_bDelLayerRnd;
      ChkB_DelPkt.Checked         = !bLayerLoeschenWaehlbar || clApp.m_bDelLayerPkt;
      groupBox2.Enabled           = bLayerLoeschenWaehlbar;

      // NumericUpDown.Value wirft ArgumentOutOfRangeException außerhalb des Bereichs:
      // Farbe 0 bis 256, Transparenz 0 bis 255, Maßstab 0.001 bis 1000.
      NUD_Alpha.Value             = (decimal)clApp.m_sDgmAlphaBlending;
      // An empty or null symbol name is taken over unchanged into the text box.
      EDT_PktSymbol.Text          = clApp.m_csPktSymbol;
      NUD_PktMasstab.Value        = (decimal)clApp.m_dPktMasstab;
      // Assigning Value raises ValueChanged only if it differs from the current value (0 after
      // InitializeComponent), so an index of 0 fires no event.
      NUD_Color.Value             = (decimal)clApp.m_nDgmColorIndex;
      // Explicit call so the button colour is right even when no ValueChanged event fired above.
      NUD_ColorChanged(BUT_Color, NUD_Color);
      }
      #endregion

      #region Button-Bedienungen ================================================================
   // Wird der Dialog mit OK beendet (Knopf, Eingabetaste oder DialogResult), gehen die Optionen
   // an die Applikation; sonst bleibt sie unverändert.
   protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
      {
      // DialogResult is OK when the dialog is closed through BUT_Ok, through Enter via
      // AcceptButton, or by code; the values are written before base raises the FormClosing event.
      if (DialogResult == System.Windows.Forms.DialogResult.OK) Uebernehmen();
      base.OnFormClosing(e);
      }

   /// <summary>
   /// Copies every control back into the application object; the counterpart of the constructor and
   /// called only from OnFormClosing.
   /// </summary>
   private void Uebernehmen()
      {
      CL_melbeVik_App clApp = m_clDgm.Application;

      clApp.m_bShowNetz           = ChkB_Netz.Checked;
      clApp.m_bShowAsPolyFace     = ChkB_PolyFace.Checked;
      clApp.m_bShowMitBrk         = ChkB_Brk.Checked;
      clApp.m_bShowMitRnd         = ChkB_Rnd.Checked;
      clApp.m_bShowMitPunkten     = ChkB_Punkte.Checked;
      clApp.m_bShowMitFarbe       = ChkB_Farbe.Checked;
      clApp.m_bShowDeltaAttribut  = ChkB_DeltaAttribut.Checked;

      clApp.m_bDelLayerNetz       = ChkB_DelNetz.Checked;
      clApp.m_bDelLayerBrk        = ChkB_DelBrk.Checked;
      clApp.m_bDelLayerRnd        = ChkB_DelRnd.Checked;
      clApp.m_bDelLayerPkt        = ChkB_DelPkt.Checked;

      clApp.m_nDgmColorIndex      = (int)NUD_Color.Value;
      // The byte cast stays in range because NUD_Alpha runs from 0 to 255.
      clApp.m_sDgmAlphaBlending   = (byte)NUD_Alpha.Value;
      // Leading and trailing blanks are removed, so " KR " is stored as "KR".
      clApp.m_csPktSymbol         = EDT_PktSymbol.Text.Trim();
      clApp.m_dPktMasstab         = (double)NUD_PktMasstab.Value;
      }

      #region Farbauswahl =================================================================
   /// <summary>
   /// Builds a vdColor on the document palette with the current index, shows the VectorDraw colour
   /// dialog with it and, on OK only, reads the index back from that same object into nudColor,
   /// which raises ValueChanged and so refreshes the button.
   /// </summary>
   private void SelectColor(System.Windows.Forms.Button btnColor, System.Windows.Forms.NumericUpDown nudColor)
      {
      vdColor color = new vdColor();
      color.Palette = m_clDgm.m_clVdDocument.Palette;
      color.ColorIndex = (short)nudColor.Value;
      VectorDraw.Professional.Dialogs.frmColor frm = new VectorDraw.Professional.Dialogs.frmColor(color);
      frm.ShowDialog(this);
      if (frm.DialogResult == System.Windows.Forms.DialogResult.OK)
         nudColor.Value = color.ColorIndex;
      }

   /// <summary>
   /// Resolves the index through the document palette to a system colour and paints the button
   /// background with it, giving a preview of the chosen index.
   /// </summary>
   private void NUD_ColorChanged(System.Windows.Forms.Button btnColor, System.Windows.Forms.NumericUpDown nudColor)
      {
      vdColor color = new vdColor();
      color.Palette = m_clDgm.m_clVdDocument.Palette;
      color.ColorIndex = (short)nudColor.Value;
      btnColor.BackColor = color.SystemColor;
      }
   /// <summary>
   /// Wired to BUT_Color.Click in InitializeComponent.
   /// </summary>
   private void BUT_Color_Click(object sender, EventArgs e)
      {
      SelectColor(BUT_Color, NUD_Color);
      }
   /// <summary>
   /// Wired to NUD_Color.ValueChanged in InitializeComponent; runs for both typed values and values
   /// set by SelectColor.
   /// </summary>
   private void NUD_Color_ValueChanged(object sender, EventArgs e)
      {
      NUD_ColorChanged(BUT_Color, NUD_Color);
      }
      #endregion
      #endregion

      #region Designer ================================================================================
   /// <summary>
   /// Disposes the components container, if any, before the base form releases its controls.
   /// </summary>
   protected override void Dispose(bool disposing)
      {
      if (disposing && components != null)
         components.Dispose();
      base.Dispose(disposing);
      }

   /// <summary>
   /// Creates an auto-sized check box at a position relative to its later parent; tab indices
   /// restart at 0 in each group box.
   /// </summary>
   private System.Windows.Forms.CheckBox NewCheckBox(string csName, string csText, int x, int y, int nTab)
      {
      System.Windows.Forms.CheckBox chk = new System.Windows.Forms.CheckBox();
      chk.AutoSize                = true;
      chk.Location                = new System.Drawing.Point(x, y);
      chk.Name                    = csName;
      chk.TabIndex                = nTab;
      chk.Text                    = csText;
      chk.UseVisualStyleBackColor = true;
      return chk;
      }

   /// <summary>
   /// Creates an auto-sized label at a position relative to the form.
   /// </summary>
   private System.Windows.Forms.Label NewLabel(string csName, string csText, int x, int y)
      {
      System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
      lbl.AutoSize  = true;
      lbl.Location  = new System.Drawing.Point(x, y);
      lbl.Name      = csName;
      lbl.Text      = csText;
      return lbl;
      }

   /// <summary>
   /// Creates and places every control; layout is suspended and the three NumericUpDown controls
   /// are held in BeginInit until EndInit, so Minimum, Maximum and Value are set without range
   /// checks in between. Check boxes are spaced 23 pixels apart inside their group box. BUT_Ok and
   /// BUT_Cancel carry DialogResult values and are also AcceptButton and CancelButton, so Enter and
   /// Escape close the dialog with OK or Cancel.
   /// </summary>
   private void InitializeComponent()
      {
      groupBox1           = new System.Windows.Forms.GroupBox();
      groupBox2           = new System.Windows.Forms.GroupBox();
      ChkB_Netz           = NewCheckBox("ChkB_Netz", "DGM-Netz", 6, 19, 0);
      ChkB_PolyFace       = NewCheckBox("ChkB_PolyFace", "als Polyface-Netz", 6, 42, 1);
      ChkB_Brk            = NewCheckBox("ChkB_Brk", "Bruchkanten", 6, 65, 2);
      ChkB_Rnd            = NewCheckBox("ChkB_Rnd", "Randkanten", 6, 88, 3);
      ChkB_Punkte         = NewCheckBox("ChkB_Punkte", "Punkte", 6, 111, 4);
      ChkB_Farbe          = NewCheckBox("ChkB_Farbe", "nach Höhe einfärben", 6, 134, 5);
      ChkB_DeltaAttribut  = NewCheckBox("ChkB_DeltaAttribut", "nach Attributdifferenz einfärben", 6, 157, 6);
      ChkB_DelNetz        = NewCheckBox("ChkB_DelNetz", "Netz", 6, 19, 0);
      ChkB_DelBrk         = NewCheckBox("ChkB_DelBrk", "Bruchkanten", 6, 42, 1);
      ChkB_DelRnd         = NewCheckBox("ChkB_DelRnd", "Randkanten", 6, 65, 2);
      ChkB_DelPkt         = NewCheckBox("ChkB_DelPkt", "Punkte", 6, 88, 3);
      label1              = NewLabel("label1", "Farbe:", 12, 200);
      label2              = NewLabel("label2", "Transparenz (255 = deckend):", 12, 226);
      label3              = NewLabel("label3", "Punktsymbol:", 12, 252);
      label4              = NewLabel("label4", "Symbolmaßstab:", 12, 278);
      NUD_Color           = new System.Windows.Forms.NumericUpDown();
      BUT_Color           = new System.Windows.Forms.Button();
      NUD_Alpha           = new System.Windows.Forms.NumericUpDown();
      EDT_PktSymbol       = new System.Windows.Forms.TextBox();
      NUD_PktMasstab      = new System.Windows.Forms.NumericUpDown();
      BUT_Ok              = new System.Windows.Forms.Button();
      BUT_Cancel          = new System.Windows.Forms.Button();
      groupBox1.SuspendLayout();
      groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)NUD_Color).BeginInit();
      ((System.ComponentModel.ISupportInitialize)NUD_Alpha).BeginInit();
      ((System.ComponentModel.ISupportInitialize)NUD_PktMasstab).BeginInit();
      this.SuspendLayout();

      // groupBox1
      groupBox1.Controls.Add(ChkB_Netz);
      groupBox1.Controls.Add(ChkB_PolyFace);
      groupBox1.Controls.Add(ChkB_Brk);
      groupBox1.Controls.Add(ChkB_Rnd);
      groupBox1.Controls.Add(ChkB_Punkte);
      groupBox1.Controls.Add(ChkB_Farbe);
      groupBox1.Controls.Add(ChkB_DeltaAttribut);
      groupBox1.Location  = new System.Drawing.Point(12, 12);
      groupBox1.Name      = "groupBox1";
      groupBox1.Size      = new System.Drawing.Size(220, 180);
      groupBox1.TabIndex  = 0;
      groupBox1.TabStop   = false;
      groupBox1.Text      = "Darstellung";

      // groupBox2
      groupBox2.Controls.Add(ChkB_DelNetz);
      groupBox2.Controls.Add(ChkB_DelBrk);
      groupBox2.Controls.Add(ChkB_DelRnd);
      groupBox2.Controls.Add(ChkB_DelPkt);
      groupBox2.Location  = new System.Drawing.Point(238, 12);
      groupBox2.Name      = "groupBox2";
      groupBox2.Size      = new System.Drawing.Size(164, 180);
      groupBox2.TabIndex  = 1;
      groupBox2.TabStop   = false;
      groupBox2.Text      = "Vorhandene Layer löschen";

      // NUD_Color
      NUD_Color.Location       = new System.Drawing.Point(180, 198);
      NUD_Color.Maximum        = 256M;
      NUD_Color.Name           = "NUD_Color";
      NUD_Color.Size           = new System.Drawing.Size(52, 20);
      NUD_Color.TabIndex       = 2;
      NUD_Color.ValueChanged  += new System.EventHandler(NUD_Color_ValueChanged);

      // BUT_Color
      BUT_Color.Location                = new System.Drawing.Point(238, 198);
      BUT_Color.Name                    = "BUT_Color";
      BUT_Color.Size                    = new System.Drawing.Size(37, 20);
      BUT_Color.TabIndex                = 3;
      BUT_Color.Text                    = "?";
      BUT_Color.UseVisualStyleBackColor = true;
      BUT_Color.Click                  += new System.EventHandler(BUT_Color_Click);

      // NUD_Alpha
      NUD_Alpha.Location  = new System.Drawing.Point(180, 224);
      NUD_Alpha.Maximum   = 255M;
      NUD_Alpha.Name      = "NUD_Alpha";
      NUD_Alpha.Size      = new System.Drawing.Size(52, 20);
      NUD_Alpha.TabIndex  = 4;
      NUD_Alpha.Value     = 255M;

      // EDT_PktSymbol
      EDT_PktSymbol.Location  = new System.Drawing.Point(110, 250);
      EDT_PktSymbol.Name      = "EDT_PktSymbol";
      EDT_PktSymbol.Size      = new System.Drawing.Size(292, 20);
      EDT_PktSymbol.TabIndex  = 5;

      // NUD_PktMasstab
      NUD_PktMasstab.DecimalPlaces = 3;
      NUD_PktMasstab.Location      = new System.Drawing.Point(180, 276);
      NUD_PktMasstab.Maximum       = 1000M;
      NUD_PktMasstab.Minimum       = 0.001M;
      NUD_PktMasstab.Name          = "NUD_PktMasstab";
      NUD_PktMasstab.Size          = new System.Drawing.Size(78, 20);
      NUD_PktMasstab.TabIndex      = 6;
      NUD_PktMasstab.Value         = 1M;

      // BUT_Ok
      BUT_Ok.Location                = new System.Drawing.Point(246, 312);
      BUT_Ok.Name                    = "BUT_Ok";
      BUT_Ok.Size                    = new System.Drawing.Size(75, 23);
      BUT_Ok.TabIndex                = 7;
      BUT_Ok.Text                    = "OK";
      BUT_Ok.UseVisualStyleBackColor = true;
      BUT_Ok.DialogResult            = System.Windows.Forms.DialogResult.OK;

      // BUT_Cancel
      BUT_Cancel.DialogResult            = System.Windows.Forms.DialogResult.Cancel;
      BUT_Cancel.Location                = new System.Drawing.Point(327, 312);
      BUT_Cancel.Name                    = "BUT_Cancel";
      BUT_Cancel.Size                    = new System.Drawing.Size(75, 23);
      BUT_Cancel.TabIndex                = 8;
      BUT_Cancel.Text                    = "Abbrechen";
      BUT_Cancel.UseVisualStyleBackColor = true;

      // Frm_melbeVik_Show
      AcceptButton             = BUT_Ok;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
      CancelButton             = BUT_Cancel;
      ClientSize               = new System.Drawing.Size(414, 347);
      this.Controls.Add(groupBox1);
      this.Controls.Add(groupBox2);
      this.Controls.Add(label1);
      this.Controls.Add(NUD_Color);
      this.Controls.Add(BUT_Color);
      this.Controls.Add(label2);
      this.Controls.Add(NUD_Alpha);
      this.Controls.Add(label3);
      this.Controls.Add(EDT_PktSymbol);
      this.Controls.Add(label4);
      this.Controls.Add(NUD_PktMasstab);
      this.Controls.Add(BUT_Ok);
      this.Controls.Add(BUT_Cancel);
      FormBorderStyle          = System.Windows.Forms.FormBorderStyle.FixedDialog;
      MaximizeBox              = false;
      MinimizeBox              = false;
      this.Name                = "Frm_melbeVik_Show";
      this.StartPosition       = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text                = "melbeVik - DGM darstellen";
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      groupBox2.ResumeLayout(false);
      groupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)NUD_Color).EndInit();
      ((System.ComponentModel.ISupportInitialize)NUD_Alpha).EndInit();
      ((System.ComponentModel.ISupportInitialize)NUD_PktMasstab).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
      }
      #endregion
   }
}
