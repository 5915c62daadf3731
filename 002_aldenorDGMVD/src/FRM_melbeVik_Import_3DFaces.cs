/*
 * Shows a modal dialog that lists the given layer names, preselects the first one and proposes the
 * selected name as the DGM name. Callers read SelectedLayer after ShowDialog returns OK. Only when
 * the dialog closes with OK does it write the trimmed name, combined with the ENV directory, into
 * the DGM's FileName_Pkt. Cancel leaves that value unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace aldenor.DGM_VD
    {
    /// <summary>
    /// Auswahl des Layers, dessen Flächen als DGM übernommen werden, und Name des DGM im
    /// DGM-ENV-Verzeichnis. Erst mit OK wird der Dateiname des DGM gesetzt.
    /// </summary>
    public class FRM_melbeVik_Import_3DFaces : System.Windows.Forms.Form
   {
   // --- Variables
   private CL_melbeVik_VDRAW                 m_clDgm        = null; // Dgm-Hilfsklasse für VDraw
   /// <summary>
   /// May be null; the path is then built from the name alone, which gives a relative path.
   /// </summary>
   private string                            m_csAktEnvPath = null; // DGM-ENV-Verzeichnis
   // --- Controls
   private System.Windows.Forms.Label           label1;
   private System.Windows.Forms.ListBox         LB_Layer;
   private System.Windows.Forms.Label           label2;
   private System.Windows.Forms.TextBox         EDT_DgmName;
   private System.Windows.Forms.Button          BUT_Cancel;
   private System.Windows.Forms.Button          BUT_Ok;
   private System.ComponentModel.IContainer     components = null;

      #region Properties ==========================================================================

   // gewählter Layer (vorgewählt ist der erste)
   public string SelectedLayer
      {
      // Returns an empty string when nothing is selected, which happens only if the list was
      // empty.
      get { return LB_Layer.SelectedItem != null ? LB_Layer.SelectedItem.ToString() : string.Empty; }
      }

      #endregion

      #region Konstruktoren =======================================================================
   /// <summary>
   /// Konstruktor
   /// </summary>
   /// <param name="clDgm">DGM, dessen Dateiname bei OK gesetzt wird</param>
   /// <param name="csAktEnvPath">DGM-ENV-Verzeichnis für die DGM-Dateien</param>
   /// <param name="vcsLayer">Layer, auf denen Flächen liegen</param>
   public FRM_melbeVik_Import_3DFaces( CL_melbeVik_VDRAW clDgm, string csAktEnvPath, List<string> vcsLayer )
      {
      this.InitializeComponent( );

      m_clDgm        = clDgm;
      m_csAktEnvPath = csAktEnvPath;

      // The SelectedIndexChanged handler is already wired in InitializeComponent, so the
      // preselection below fires it and fills EDT_DgmName with the first layer's name.
      foreach (string csLayer in vcsLayer) LB_Layer.Items.Add(csLayer);
      // Der erste Layer ist vorgewählt, so dass OK ohne weitere Auswahl gilt.
      if (LB_Layer.Items.Count > 0) LB_Layer.SelectedIndex = 0;
      }
      #endregion

      #region Button-Bedienungen ================================================================
   // Mit dem Layer wechselt der vorgeschlagene DGM-Name.
   private void LB_Layer_SelectedIndexChanged(object sender, System.EventArgs e)
      {
      // Any name typed earlier is overwritten on every change of layer.
      if (LB_Layer.SelectedItem != null) EDT_DgmName.Text = LB_Layer.SelectedItem.ToString();
      }

   // Wird der Dialog mit OK beendet (Knopf, Eingabetaste oder DialogResult), bekommt das DGM
   // seinen Namen im DGM-ENV-Verzeichnis.
   protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
      {
      // BUT_Ok and the Enter key (AcceptButton) set DialogResult to OK before closing, so
      // FileName_Pkt is set before ShowDialog returns.
      if (DialogResult == System.Windows.Forms.DialogResult.OK)
         {
         string csName = EDT_DgmName.Text.Trim();
         // Example: input "   " trims to empty, so layer "Netz" with ENV path "D:\dgm" gives
         // "D:\dgm\Netz".
         if (csName.Length == 0) csName = SelectedLayer;
         m_clDgm.FileName_Pkt = Path.Combine(m_csAktEnvPath ?? string.Empty, csName);
         }
      base.OnFormClosing(e);
      }
      #endregion

      #region Designer ================================================================================
   protected override void Dispose(bool disposing)
      {
      if (disposing && components != null)
         components.Dispose();
      base.Dispose(disposing);
      }

   private void InitializeComponent()
      {
      label1       = new System.Windows.Forms.Label();
      LB_Layer     = new System.Windows.Forms.ListBox();
      label2       = new System.Windows.Forms.Label();
      EDT_DgmName  = new System.Windows.Forms.TextBox();
      BUT_Cancel   = new System.Windows.Forms.Button();
      BUT_Ok       = new System.Windows.Forms.Button();
      this.SuspendLayout();

      // label1
      label1.AutoSize  = true;
      label1.Location  = new System.Drawing.Point(12, 9);
      label1.Name      = "label1";
      label1.TabIndex  = 0;
      label1.Text      = "Layer:";

      // LB_Layer
      LB_Layer.Location  = new System.Drawing.Point(12, 27);
      LB_Layer.Name      = "LB_Layer";
      LB_Layer.Size      = new System.Drawing.Size(290, 121);
      LB_Layer.TabIndex  = 1;
      LB_Layer.SelectedIndexChanged += new System.EventHandler(LB_Layer_SelectedIndexChanged);

      // label2
      label2.AutoSize  = true;
      label2.Location  = new System.Drawing.Point(12, 160);
      label2.Name      = "label2";
      label2.TabIndex  = 2;
      label2.Text      = "DGM-Name:";

      // EDT_DgmName
      EDT_DgmName.Location  = new System.Drawing.Point(90, 157);
      EDT_DgmName.Name      = "EDT_DgmName";
      EDT_DgmName.Size      = new System.Drawing.Size(212, 20);
      EDT_DgmName.TabIndex  = 3;

      // BUT_Ok
      BUT_Ok.Location                = new System.Drawing.Point(146, 190);
      BUT_Ok.Name                    = "BUT_Ok";
      BUT_Ok.Size                    = new System.Drawing.Size(75, 23);
      BUT_Ok.TabIndex                = 4;
      BUT_Ok.Text                    = "OK";
      BUT_Ok.UseVisualStyleBackColor = true;
      BUT_Ok.DialogResult            = System.Windows.Forms.DialogResult.OK;

      // BUT_Cancel
      BUT_Cancel.DialogResult            = System.Windows.Forms.DialogResult.Cancel;
      BUT_Cancel.Location                = new System.Drawing.Point(227, 190);
      BUT_Cancel.Name                    = "BUT_Cancel";
      BUT_Cancel.Size                    = new System.Drawing.Size(75, 23);
      BUT_Cancel.TabIndex                = 5;
      BUT_Cancel.Text                    = "Abbrechen";
      BUT_Cancel.UseVisualStyleBackColor = true;

      // FRM_melbeVik_Import_3DFaces
      AcceptButton             = BUT_Ok;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
      CancelButton             = BUT_Cancel;
      ClientSize               = new System.Drawing.Size(314, 225);
      this.Controls.Add(label1);
      this.Controls.Add(LB_Layer);
      this.Controls.Add(label2);
      this.Controls.Add(EDT_DgmName);
      this.Controls.Add(BUT_Ok);
      this.Controls.Add(BUT_Cancel);
      FormBorderStyle          = System.Windows.Forms.FormBorderStyle.FixedDialog;
      MaximizeBox              = false;
      MinimizeBox              = false;
      this.Name                = "FRM_melbeVik_Import_3DFaces";
      this.StartPosition       = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text                = "melbeVik - 3D-Flächen importieren";
      this.ResumeLayout(false);
      this.PerformLayout();
      }
      #endregion
   }
}
