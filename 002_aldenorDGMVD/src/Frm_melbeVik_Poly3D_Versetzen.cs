/*
 * A modal dialog that edits a CL_melbeVik_BoeschParameter object in place. The constructor copies
 * the offset distance, maximum point spacing, side flag, two drawing flags, layer name and colour
 * index into the controls. BUT_Ok_Click writes the control values back into the same object and
 * closes with OK, while Cancel leaves the object untouched, so the caller must check DialogResult.
 * NUD_Color and BUT_Color's background are kept in step through the VectorDraw palette of the
 * helper's document, so clDgm and its m_clVdDocument must exist before construction.
 */
using System;
using System.Xml.Serialization;
using aldenor.DGM;
using VectorDraw.Actions;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;

namespace aldenor.DGM_VD
    {
    public class Frm_melbeVik_Poly3D_Versetzen : System.Windows.Forms.Form   
   {
   // --- Parameter
   private CL_melbeVik_BoeschParameter       m_clParameter;      // melbeVik Parameter der Böschung
   // --- Variables
   private CL_melbeVik_VDRAW                 m_clDgm     = null; // Dgm-Hilfsklasse für VDraw
   // --- Controls
   private System.Windows.Forms.GroupBox        groupBox1;
   private System.Windows.Forms.NumericUpDown   NUD_Distance;
   private System.Windows.Forms.NumericUpDown   NUD_PointDist;
   private System.Windows.Forms.Label           label2;
   private System.Windows.Forms.Label           label1;
   private System.Windows.Forms.GroupBox        groupBox2;
   private System.Windows.Forms.CheckBox        ChkB_DrawTempPoly;
   private System.Windows.Forms.CheckBox        ChkB_DrawHelpLines;
   private System.Windows.Forms.CheckBox        ChkB_Links;
   private System.Windows.Forms.Label           label3;
   private System.Windows.Forms.Button          BUT_Help;
   private System.Windows.Forms.Button          BUT_Cancel;
   private System.Windows.Forms.Button          BUT_Ok;
   private System.Windows.Forms.TextBox         EDT_Layer;
   private System.Windows.Forms.NumericUpDown   NUD_Color;
   private System.Windows.Forms.Button          BUT_Color;
   private System.Windows.Forms.Label           label6;
   private System.ComponentModel.IContainer     components = null;
      
      #region Properties ==========================================================================

   // Böschungsparameter
   public CL_melbeVik_BoeschParameter BoeschParameter
      {
      // Returns the same instance the caller passed in, so after OK the caller's own reference
      // already holds the edited values.
      get { return m_clParameter; }
      }

      #endregion

      #region Konstruktoren =======================================================================
   /// <summary>
   /// Konstruktor
   /// </summary>
   /// <param name="clParameter">melbeVik Parameter der Böschung</param>
   public Frm_melbeVik_Poly3D_Versetzen( CL_melbeVik_VDRAW clDgm, CL_melbeVik_BoeschParameter clParameter )
      {
      this.InitializeComponent( );
      
      // Parameter
      m_clParameter                 = clParameter;
      
      // Variables
      m_clDgm                       = clDgm;      

      // Dialog auswerten
      NUD_Distance.Value            = (decimal)m_clParameter.m_dBreite;
      // The NumericUpDown.Value setter throws ArgumentOutOfRangeException outside
      // Minimum..Maximum. For example, a stored m_dBreite of 0 fails here because NUD_Distance
      // starts at 0.001, and NUD_PointDist accepts only 0 to 1000.
      NUD_PointDist.Value           = (decimal) m_clParameter.m_dStep;
      
      ChkB_Links.Checked            = m_clParameter.m_bDoLinksVomPolygon;
      ChkB_DrawHelpLines.Checked    = m_clParameter.m_bPlotHilfslinien;
      ChkB_DrawTempPoly.Checked     = m_clParameter.m_bPlotPolygon;
      
      // The layer name is shown as stored; whitespace is trimmed only when OK is pressed.
      EDT_Layer.Text                = m_clParameter.m_csLayer;
      // Setting this fires NUD_Color_ValueChanged, which reads m_clDgm, so m_clDgm has to be
      // assigned before this line. The event fires only if the value differs from the current 3,
      // so the button is painted here once more.
      NUD_Color.Value               = (decimal)m_clParameter.m_nFarbe;
      NUD_ColorChanged(BUT_Color, NUD_Color);
      }
      #endregion

      #region Button-Bedienungen ================================================================
   // Dialog auswerten
   private void BUT_Ok_Click(object sender, System.EventArgs e)
      {
      // ---------------------------------------------------------------------------------
      // Dialog auswerten
      m_clParameter.m_dBreite             = (double)NUD_Distance.Value;
      m_clParameter.m_dStep               = (double)NUD_PointDist.Value;
      m_clParameter.m_bDoLinksVomPolygon  = ChkB_Links.Checked;
      
      m_clParameter.m_bPlotHilfslinien    = ChkB_DrawHelpLines.Checked;
      m_clParameter.m_bPlotPolygon        = ChkB_DrawTempPoly.Checked;
      
      // Trim stores " Böschung " as "Böschung"; an empty or blank box yields an empty string.
      m_clParameter.m_csLayer             = EDT_Layer.Text.Trim();
      // The cast loses nothing because NUD_Color has no decimal places and its range is 0 to 256.
      m_clParameter.m_nFarbe              = (int)NUD_Color.Value;
      
      // ---------------------------------------------------------------------------------
      DialogResult  = System.Windows.Forms.DialogResult.OK;
      // Closing a form shown with ShowDialog makes ShowDialog return the DialogResult set just
      // above.
      this.Close();
      }
   // --- Abbrechen -------------------------------------------------------------------------
   private void BUT_Cancel_Click(object sender, System.EventArgs e)
      {
      // BUT_Cancel is also the form's CancelButton, so pressing Escape comes through here as well.
      DialogResult  = System.Windows.Forms.DialogResult.Cancel;
      this.Close();
      }
   // --- Aufruf der Hilfe ------------------------------------------------------------------
   private void BUT_Help_Click(object sender, System.EventArgs e)
      {
      // Opens the help file named by CL_melbeVik_App.HelpFile at the topic given by a resource
      // entry.
      System.Windows.Forms.Help.ShowHelp(this, CL_melbeVik_App.HelpFile, System.Windows.Forms.HelpNavigator.Topic, aldenor.DGM_VD.Properties.melbeVikVdRes.IDH_HLP_33515); 
      }



      #region Farbauswahl mit Textbox =================================================================
   /// <summary>
   /// Veränderung der Farbe in das NUD_Color-Control verankern
   /// </summary>
   private void  SelectColor(System.Windows.Forms.Button btnColor, System.Windows.Forms.NumericUpDown nudColor)
      {
      // The colour dialog is seeded with the button's current colour, resolved against the
      // document palette so that index and RGB agree.
      vdColor color = new vdColor();
      color.Palette = m_clDgm.m_clVdDocument.Palette;
      color.SystemColor = btnColor.BackColor;
      VectorDraw.Professional.Dialogs.frmColor frm = new VectorDraw.Professional.Dialogs.frmColor(color);
      frm.ShowDialog(this);
      // Only a confirmed colour is taken; the ValueChanged handler then repaints the button from
      // the index.
      if (frm.DialogResult == System.Windows.Forms.DialogResult.OK)
         {
         // If the chosen index equals the current one, ValueChanged does not fire, and this
         // assignment is the only repaint.
         btnColor.BackColor = color.SystemColor;
         nudColor.Value = color.ColorIndex;
         }
      }


   /// <summary>
   /// Ein- und Ausgabe der Farbe in das NUD_Color-Control verankern
   /// </summary>
   private void NUD_ColorChanged(System.Windows.Forms.Button btnColor, System.Windows.Forms.NumericUpDown nudColor)
      {
      vdColor color = new vdColor();
      color.Palette = m_clDgm.m_clVdDocument.Palette;
      // The cast to short is exact for the control's range of 0 to 256.
      color.ColorIndex = (short)nudColor.Value;
      // The palette turns the index into the RGB colour shown on the button.
      btnColor.BackColor = color.SystemColor;
      }
   /// <summary>
   /// Opens the palette dialog for NUD_Color and BUT_Color.
   /// </summary>
   private void BUT_Color_Click(object sender, EventArgs e)
      {
      SelectColor(BUT_Color, NUD_Color);
      }
   /// <summary>
   /// Fires for spinner edits and for programmatic assignments, including those from the
   /// constructor and SelectColor.
   /// </summary>
   private void NUD_Color_ValueChanged(object sender, EventArgs e)
      {
      NUD_ColorChanged(BUT_Color, NUD_Color);
      }
      #endregion
      #endregion

      #region Designer ================================================================================
   protected override void Dispose(bool disposing)
      {
      // Only managed components are released when disposing is true; base.Dispose always runs.
      if (disposing && components != null)
         components.Dispose();
      base.Dispose(disposing);
      }

   /// <summary>
   /// Creates the controls and sets their ranges, such as NUD_Distance from 0.001 to 1000 with 3
   /// decimals. NUD_Color.Value = 3 is assigned before its ValueChanged handler is attached, so the
   /// handler cannot run here, when m_clDgm is still null.
   /// </summary>
   private void InitializeComponent()
      {
      groupBox1           = new System.Windows.Forms.GroupBox();
      NUD_Distance        = new System.Windows.Forms.NumericUpDown();
      NUD_PointDist       = new System.Windows.Forms.NumericUpDown();
      label2              = new System.Windows.Forms.Label();
      label1              = new System.Windows.Forms.Label();
      groupBox2           = new System.Windows.Forms.GroupBox();
      ChkB_DrawTempPoly   = new System.Windows.Forms.CheckBox();
      ChkB_DrawHelpLines  = new System.Windows.Forms.CheckBox();
      ChkB_Links          = new System.Windows.Forms.CheckBox();
      label3              = new System.Windows.Forms.Label();
      BUT_Help            = new System.Windows.Forms.Button();
      BUT_Cancel          = new System.Windows.Forms.Button();
      BUT_Ok              = new System.Windows.Forms.Button();
      EDT_Layer           = new System.Windows.Forms.TextBox();
      NUD_Color           = new System.Windows.Forms.NumericUpDown();
      BUT_Color           = new System.Windows.Forms.Button();
      label6              = new System.Windows.Forms.Label();
      groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)NUD_Distance).BeginInit();
      ((System.ComponentModel.ISupportInitialize)NUD_PointDist).BeginInit();
      groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)NUD_Color).BeginInit();
      this.SuspendLayout();

      // groupBox1
      groupBox1.Controls.Add(NUD_Distance);
      groupBox1.Controls.Add(NUD_PointDist);
      groupBox1.Controls.Add(label2);
      groupBox1.Controls.Add(label1);
      groupBox1.Location  = new System.Drawing.Point(12, 12);
      groupBox1.Name      = "groupBox1";
      groupBox1.Size      = new System.Drawing.Size(200, 92);
      groupBox1.TabIndex  = 0;
      groupBox1.TabStop   = false;

      // NUD_Distance
      NUD_Distance.DecimalPlaces = 3;
      NUD_Distance.Location      = new System.Drawing.Point(116, 19);
      NUD_Distance.Maximum       = 1000M;
      NUD_Distance.Minimum       = 0.001M;
      NUD_Distance.Name          = "NUD_Distance";
      NUD_Distance.Size          = new System.Drawing.Size(78, 20);
      NUD_Distance.TabIndex      = 3;
      NUD_Distance.Value         = 0.001M;

      // NUD_PointDist
      NUD_PointDist.DecimalPlaces = 2;
      NUD_PointDist.Increment     = 5M;
      NUD_PointDist.Location      = new System.Drawing.Point(116, 45);
      NUD_PointDist.Maximum       = 1000M;
      NUD_PointDist.Name          = "NUD_PointDist";
      NUD_PointDist.Size          = new System.Drawing.Size(78, 20);
      NUD_PointDist.TabIndex      = 2;
      NUD_PointDist.Value         = 10M;

      // label2
      label2.AutoSize  = true;
      label2.Location  = new System.Drawing.Point(6, 47);
      label2.Name      = "label2";
      label2.Size      = new System.Drawing.Size(101, 13);
      label2.TabIndex  = 1;
      label2.Text      = "max. Punktabstand:";

      // label1
      label1.AutoSize  = true;
      label1.Location  = new System.Drawing.Point(6, 21);
      label1.Name      = "label1";
      label1.Size      = new System.Drawing.Size(49, 13);
      label1.TabIndex  = 0;
      label1.Text      = "Abstand:";

      // groupBox2
      groupBox2.Controls.Add(ChkB_DrawTempPoly);
      groupBox2.Controls.Add(ChkB_DrawHelpLines);
      groupBox2.Controls.Add(ChkB_Links);
      groupBox2.Location  = new System.Drawing.Point(218, 12);
      groupBox2.Name      = "groupBox2";
      groupBox2.Size      = new System.Drawing.Size(184, 92);
      groupBox2.TabIndex  = 1;
      groupBox2.TabStop   = false;

      // ChkB_DrawTempPoly
      ChkB_DrawTempPoly.AutoSize                = true;
      ChkB_DrawTempPoly.Location                = new System.Drawing.Point(6, 63);
      ChkB_DrawTempPoly.Name                    = "ChkB_DrawTempPoly";
      ChkB_DrawTempPoly.Size                    = new System.Drawing.Size(166, 17);
      ChkB_DrawTempPoly.TabIndex                = 2;
      ChkB_DrawTempPoly.Text                    = "verdichtete Polylinie zeichnen";
      ChkB_DrawTempPoly.UseVisualStyleBackColor = true;

      // ChkB_DrawHelpLines
      ChkB_DrawHelpLines.AutoSize                = true;
      ChkB_DrawHelpLines.Location                = new System.Drawing.Point(6, 40);
      ChkB_DrawHelpLines.Name                    = "ChkB_DrawHelpLines";
      ChkB_DrawHelpLines.Size                    = new System.Drawing.Size(116, 17);
      ChkB_DrawHelpLines.TabIndex                = 1;
      ChkB_DrawHelpLines.Text                    = "Hilfslinien zeichnen";
      ChkB_DrawHelpLines.UseVisualStyleBackColor = true;

      // ChkB_Links
      ChkB_Links.AutoSize                = true;
      ChkB_Links.Location                = new System.Drawing.Point(6, 17);
      ChkB_Links.Name                    = "ChkB_Links";
      ChkB_Links.Size                    = new System.Drawing.Size(111, 17);
      ChkB_Links.TabIndex                = 0;
      ChkB_Links.Text                    = "links vom Polygon";
      ChkB_Links.UseVisualStyleBackColor = true;

      // label3
      label3.AutoSize  = true;
      label3.Location  = new System.Drawing.Point(18, 120);
      label3.Name      = "label3";
      label3.Size      = new System.Drawing.Size(36, 13);
      label3.TabIndex  = 2;
      label3.Text      = "Layer:";

      // BUT_Help
      BUT_Help.Anchor                  = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      BUT_Help.Location                = new System.Drawing.Point(327, 187);
      BUT_Help.Name                    = "BUT_Help";
      BUT_Help.Size                    = new System.Drawing.Size(75, 23);
      BUT_Help.TabIndex                = 12;
      BUT_Help.Text                    = "Hilfe";
      BUT_Help.UseVisualStyleBackColor = true;
      BUT_Help.Click                  += new System.EventHandler(BUT_Help_Click);

      // BUT_Cancel
      BUT_Cancel.Anchor                  = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      BUT_Cancel.DialogResult            = System.Windows.Forms.DialogResult.Cancel;
      BUT_Cancel.Location                = new System.Drawing.Point(244, 187);
      BUT_Cancel.Name                    = "BUT_Cancel";
      BUT_Cancel.Size                    = new System.Drawing.Size(75, 23);
      BUT_Cancel.TabIndex                = 11;
      BUT_Cancel.Text                    = "Abbrechen";
      BUT_Cancel.UseVisualStyleBackColor = true;
      BUT_Cancel.Click                  += new System.EventHandler(BUT_Cancel_Click);

      // BUT_Ok
      BUT_Ok.Anchor                  = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      BUT_Ok.Location                = new System.Drawing.Point(158, 187);
      BUT_Ok.Name                    = "BUT_Ok";
      BUT_Ok.Size                    = new System.Drawing.Size(75, 23);
      BUT_Ok.TabIndex                = 10;
      BUT_Ok.Text                    = "OK";
      BUT_Ok.UseVisualStyleBackColor = true;
      BUT_Ok.Click                  += new System.EventHandler(BUT_Ok_Click);

      // EDT_Layer
      EDT_Layer.Location  = new System.Drawing.Point(60, 117);
      EDT_Layer.Name      = "EDT_Layer";
      EDT_Layer.Size      = new System.Drawing.Size(342, 20);
      EDT_Layer.TabIndex  = 13;

      // NUD_Color
      NUD_Color.Location       = new System.Drawing.Point(60, 143);
      NUD_Color.Maximum        = 256M;
      NUD_Color.Name           = "NUD_Color";
      NUD_Color.Size           = new System.Drawing.Size(52, 20);
      NUD_Color.TabIndex       = 57;
      NUD_Color.Value          = 3M;
      NUD_Color.ValueChanged  += new System.EventHandler(NUD_Color_ValueChanged);

      // BUT_Color
      BUT_Color.Location                = new System.Drawing.Point(118, 143);
      BUT_Color.Name                    = "BUT_Color";
      BUT_Color.Size                    = new System.Drawing.Size(37, 20);
      BUT_Color.TabIndex                = 56;
      BUT_Color.Text                    = "?";
      BUT_Color.UseVisualStyleBackColor = true;
      BUT_Color.Click                  += new System.EventHandler(BUT_Color_Click);

      // label6
      label6.AutoSize  = true;
      label6.Location  = new System.Drawing.Point(17, 147);
      label6.Name      = "label6";
      label6.Size      = new System.Drawing.Size(37, 13);
      label6.TabIndex  = 55;
      label6.Text      = "Farbe:";

      // Frm_melbeVik_Poly3D_Versetzen
      AcceptButton             = BUT_Ok;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
      CancelButton             = BUT_Cancel;
      ClientSize               = new System.Drawing.Size(414, 222);
      this.Controls.Add(NUD_Color);
      this.Controls.Add(BUT_Color);
      this.Controls.Add(label6);
      this.Controls.Add(EDT_Layer);
      this.Controls.Add(BUT_Help);
      this.Controls.Add(BUT_Cancel);
      this.Controls.Add(BUT_Ok);
      this.Controls.Add(label3);
      this.Controls.Add(groupBox2);
      this.Controls.Add(groupBox1);
      FormBorderStyle          = System.Windows.Forms.FormBorderStyle.FixedDialog;
      MaximizeBox              = false;
      MinimizeBox              = false;
      this.Name                = "Frm_melbeVik_Poly3D_Versetzen";
      this.Text                = "melbeVik - 3D-Polygon versetzen";
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)NUD_Distance).EndInit();
      ((System.ComponentModel.ISupportInitialize)NUD_PointDist).EndInit();
      groupBox2.ResumeLayout(false);
      groupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)NUD_Color).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
      }
      #endregion
   }
}
