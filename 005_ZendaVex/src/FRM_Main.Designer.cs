namespace ZendaVex
{
    partial class FRM_Main
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRM_Main));
            this.PNL_Kopf = new System.Windows.Forms.Panel();
            this.PIC_Land = new System.Windows.Forms.PictureBox();
            this.LBL_rote_Linie_oben = new System.Windows.Forms.Label();
            this.LBL_Kopf = new System.Windows.Forms.Label();
            this.PIC_OBMENO = new System.Windows.Forms.PictureBox();
            this.BilderListe = new System.Windows.Forms.ImageList(this.components);
            this.PNL_Fuss = new System.Windows.Forms.Panel();
            this.PNL_Buttons_Rechts = new System.Windows.Forms.Panel();
            this.BTN_Zoom_Out = new ZendaVex.CustomButton();
            this.BTN_Zoom_In = new ZendaVex.CustomButton();
            this.BTN_Zoom_All = new ZendaVex.CustomButton();
            this.BTN_Pan = new ZendaVex.CustomButton();
            this.PNL_Buttons_Mitte = new System.Windows.Forms.Panel();
            this.BTN_Layer = new ZendaVex.CustomButton();
            this.BTN_Draufsicht = new ZendaVex.CustomButton();
            this.BTN_Orbit = new ZendaVex.CustomButton();
            this.LBL_rote_Linie_unten = new System.Windows.Forms.Label();
            this.BTN_Import = new ZendaVex.CustomButton();
            this.BTN_Export_dg1 = new ZendaVex.CustomButton();
            this.BTN_Ende = new ZendaVex.CustomButton();
            this.vdBaseControl1 = new VectorDraw.Professional.Control.VectorDrawBaseControl();
            this.vdBaseControl2 = new VectorDraw.Professional.Control.VectorDrawBaseControl();
            this.BTN_Hilfe = new ZendaVex.CustomButton();
            this.BTN_Version = new ZendaVex.CustomButton();
            this.PNL_Kopf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PIC_Land)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIC_OBMENO)).BeginInit();
            this.PNL_Fuss.SuspendLayout();
            this.PNL_Buttons_Rechts.SuspendLayout();
            this.PNL_Buttons_Mitte.SuspendLayout();
            this.SuspendLayout();
            // 
            // PNL_Kopf
            // 
            this.PNL_Kopf.BackColor = System.Drawing.Color.White;
            this.PNL_Kopf.Controls.Add(this.BTN_Version);
            this.PNL_Kopf.Controls.Add(this.BTN_Hilfe);
            this.PNL_Kopf.Controls.Add(this.PIC_Land);
            this.PNL_Kopf.Controls.Add(this.LBL_rote_Linie_oben);
            this.PNL_Kopf.Controls.Add(this.LBL_Kopf);
            this.PNL_Kopf.Controls.Add(this.PIC_OBMENO);
            this.PNL_Kopf.Dock = System.Windows.Forms.DockStyle.Top;
            this.PNL_Kopf.Location = new System.Drawing.Point(0, 0);
            this.PNL_Kopf.Name = "PNL_Kopf";
            this.PNL_Kopf.Size = new System.Drawing.Size(794, 77);
            this.PNL_Kopf.TabIndex = 0;
            // 
            // PIC_Land
            // 
            this.PIC_Land.Location = new System.Drawing.Point(346, 5);
            this.PIC_Land.Name = "PIC_Land";
            this.PIC_Land.Size = new System.Drawing.Size(64, 64);
            this.PIC_Land.TabIndex = 136;
            this.PIC_Land.TabStop = false;
            this.PIC_Land.Click += new System.EventHandler(this.PIC_Land_Click);
            // 
            // LBL_rote_Linie_oben
            // 
            this.LBL_rote_Linie_oben.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(0)))), ((int)(((byte)(26)))));
            this.LBL_rote_Linie_oben.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.LBL_rote_Linie_oben.Location = new System.Drawing.Point(0, 73);
            this.LBL_rote_Linie_oben.Name = "LBL_rote_Linie_oben";
            this.LBL_rote_Linie_oben.Size = new System.Drawing.Size(794, 4);
            this.LBL_rote_Linie_oben.TabIndex = 43;
            this.LBL_rote_Linie_oben.Text = " ";
            // 
            // LBL_Kopf
            // 
            this.LBL_Kopf.AutoSize = true;
            this.LBL_Kopf.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_Kopf.Location = new System.Drawing.Point(457, 13);
            this.LBL_Kopf.Name = "LBL_Kopf";
            this.LBL_Kopf.Size = new System.Drawing.Size(180, 42);
            this.LBL_Kopf.TabIndex = 32;
            this.LBL_Kopf.Text = "Konverter";
            // 
            // PIC_OBMENO
            // 
            this.PIC_OBMENO.Image = ((System.Drawing.Image)(resources.GetObject("PIC_OBMENO.Image")));
            this.PIC_OBMENO.Location = new System.Drawing.Point(12, 5);
            this.PIC_OBMENO.Name = "PIC_OBMENO";
            this.PIC_OBMENO.Size = new System.Drawing.Size(188, 64);
            this.PIC_OBMENO.TabIndex = 31;
            this.PIC_OBMENO.TabStop = false;
            // 
            // BilderListe
            // 
            this.BilderListe.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("BilderListe.ImageStream")));
            this.BilderListe.TransparentColor = System.Drawing.Color.Transparent;
            this.BilderListe.Images.SetKeyName(0, "Home.png");
            this.BilderListe.Images.SetKeyName(1, "orbit.png");
            this.BilderListe.Images.SetKeyName(2, "pan.png");
            this.BilderListe.Images.SetKeyName(3, "TopView.png");
            this.BilderListe.Images.SetKeyName(4, "ZoomAll.png");
            this.BilderListe.Images.SetKeyName(5, "Zoom_In.PNG");
            this.BilderListe.Images.SetKeyName(6, "Zoom_Out.PNG");
            this.BilderListe.Images.SetKeyName(7, "Schraffur.png");
            this.BilderListe.Images.SetKeyName(8, "Karte Export.png");
            this.BilderListe.Images.SetKeyName(9, "Karte Import.png");
            this.BilderListe.Images.SetKeyName(10, "help.png");
            this.BilderListe.Images.SetKeyName(11, "Layer.png");
            // 
            // PNL_Fuss
            // 
            this.PNL_Fuss.Controls.Add(this.PNL_Buttons_Rechts);
            this.PNL_Fuss.Controls.Add(this.PNL_Buttons_Mitte);
            this.PNL_Fuss.Controls.Add(this.LBL_rote_Linie_unten);
            this.PNL_Fuss.Controls.Add(this.BTN_Import);
            this.PNL_Fuss.Controls.Add(this.BTN_Export_dg1);
            this.PNL_Fuss.Controls.Add(this.BTN_Ende);
            this.PNL_Fuss.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PNL_Fuss.Location = new System.Drawing.Point(0, 504);
            this.PNL_Fuss.Name = "PNL_Fuss";
            this.PNL_Fuss.Size = new System.Drawing.Size(794, 90);
            this.PNL_Fuss.TabIndex = 2;
            // 
            // PNL_Buttons_Rechts
            // 
            this.PNL_Buttons_Rechts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PNL_Buttons_Rechts.Controls.Add(this.BTN_Zoom_Out);
            this.PNL_Buttons_Rechts.Controls.Add(this.BTN_Zoom_In);
            this.PNL_Buttons_Rechts.Controls.Add(this.BTN_Zoom_All);
            this.PNL_Buttons_Rechts.Controls.Add(this.BTN_Pan);
            this.PNL_Buttons_Rechts.Enabled = false;
            this.PNL_Buttons_Rechts.Location = new System.Drawing.Point(511, 18);
            this.PNL_Buttons_Rechts.Name = "PNL_Buttons_Rechts";
            this.PNL_Buttons_Rechts.Size = new System.Drawing.Size(264, 54);
            this.PNL_Buttons_Rechts.TabIndex = 47;
            // 
            // BTN_Zoom_Out
            // 
            this.BTN_Zoom_Out.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Zoom_Out.CornerRadius = ((uint)(20u));
            this.BTN_Zoom_Out.ImageIndex = 6;
            this.BTN_Zoom_Out.ImageList = this.BilderListe;
            this.BTN_Zoom_Out.Location = new System.Drawing.Point(140, 0);
            this.BTN_Zoom_Out.Name = "BTN_Zoom_Out";
            this.BTN_Zoom_Out.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Zoom_Out.Size = new System.Drawing.Size(54, 54);
            this.BTN_Zoom_Out.TabIndex = 3;
            this.BTN_Zoom_Out.Click += new System.EventHandler(this.BTN_Zoom_Out_Click);
            // 
            // BTN_Zoom_In
            // 
            this.BTN_Zoom_In.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Zoom_In.CornerRadius = ((uint)(20u));
            this.BTN_Zoom_In.ImageIndex = 5;
            this.BTN_Zoom_In.ImageList = this.BilderListe;
            this.BTN_Zoom_In.Location = new System.Drawing.Point(210, 0);
            this.BTN_Zoom_In.Name = "BTN_Zoom_In";
            this.BTN_Zoom_In.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Zoom_In.Size = new System.Drawing.Size(54, 54);
            this.BTN_Zoom_In.TabIndex = 2;
            this.BTN_Zoom_In.Click += new System.EventHandler(this.BTN_Zoom_In_Click);
            // 
            // BTN_Zoom_All
            // 
            this.BTN_Zoom_All.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Zoom_All.CornerRadius = ((uint)(20u));
            this.BTN_Zoom_All.ImageIndex = 4;
            this.BTN_Zoom_All.ImageList = this.BilderListe;
            this.BTN_Zoom_All.Location = new System.Drawing.Point(0, 0);
            this.BTN_Zoom_All.Name = "BTN_Zoom_All";
            this.BTN_Zoom_All.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Zoom_All.Size = new System.Drawing.Size(54, 54);
            this.BTN_Zoom_All.TabIndex = 1;
            this.BTN_Zoom_All.Click += new System.EventHandler(this.BTN_Zoom_All_Click);
            // 
            // BTN_Pan
            // 
            this.BTN_Pan.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Pan.CornerRadius = ((uint)(20u));
            this.BTN_Pan.ImageIndex = 2;
            this.BTN_Pan.ImageList = this.BilderListe;
            this.BTN_Pan.Location = new System.Drawing.Point(70, 0);
            this.BTN_Pan.Name = "BTN_Pan";
            this.BTN_Pan.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Pan.Size = new System.Drawing.Size(54, 54);
            this.BTN_Pan.TabIndex = 0;
            this.BTN_Pan.Click += new System.EventHandler(this.BTN_Pan_Click);
            // 
            // PNL_Buttons_Mitte
            // 
            this.PNL_Buttons_Mitte.Controls.Add(this.BTN_Layer);
            this.PNL_Buttons_Mitte.Controls.Add(this.BTN_Draufsicht);
            this.PNL_Buttons_Mitte.Controls.Add(this.BTN_Orbit);
            this.PNL_Buttons_Mitte.Enabled = false;
            this.PNL_Buttons_Mitte.Location = new System.Drawing.Point(225, 18);
            this.PNL_Buttons_Mitte.Name = "PNL_Buttons_Mitte";
            this.PNL_Buttons_Mitte.Size = new System.Drawing.Size(264, 54);
            this.PNL_Buttons_Mitte.TabIndex = 46;
            // 
            // BTN_Layer
            // 
            this.BTN_Layer.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Layer.CornerRadius = ((uint)(20u));
            this.BTN_Layer.ImageIndex = 11;
            this.BTN_Layer.ImageList = this.BilderListe;
            this.BTN_Layer.Location = new System.Drawing.Point(0, 0);
            this.BTN_Layer.Name = "BTN_Layer";
            this.BTN_Layer.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Layer.Size = new System.Drawing.Size(54, 54);
            this.BTN_Layer.TabIndex = 45;
            this.BTN_Layer.Click += new System.EventHandler(this.BTN_Layer_Click);
            // 
            // BTN_Draufsicht
            // 
            this.BTN_Draufsicht.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Draufsicht.CornerRadius = ((uint)(20u));
            this.BTN_Draufsicht.ImageIndex = 3;
            this.BTN_Draufsicht.ImageList = this.BilderListe;
            this.BTN_Draufsicht.Location = new System.Drawing.Point(140, 0);
            this.BTN_Draufsicht.Name = "BTN_Draufsicht";
            this.BTN_Draufsicht.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Draufsicht.Size = new System.Drawing.Size(54, 54);
            this.BTN_Draufsicht.TabIndex = 5;
            this.BTN_Draufsicht.Click += new System.EventHandler(this.BTN_Draufsicht_Click);
            // 
            // BTN_Orbit
            // 
            this.BTN_Orbit.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Orbit.CornerRadius = ((uint)(20u));
            this.BTN_Orbit.ImageIndex = 1;
            this.BTN_Orbit.ImageList = this.BilderListe;
            this.BTN_Orbit.Location = new System.Drawing.Point(210, 0);
            this.BTN_Orbit.Name = "BTN_Orbit";
            this.BTN_Orbit.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Orbit.Size = new System.Drawing.Size(54, 54);
            this.BTN_Orbit.TabIndex = 4;
            this.BTN_Orbit.Click += new System.EventHandler(this.BTN_Orbit_Click);
            // 
            // LBL_rote_Linie_unten
            // 
            this.LBL_rote_Linie_unten.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(0)))), ((int)(((byte)(26)))));
            this.LBL_rote_Linie_unten.Dock = System.Windows.Forms.DockStyle.Top;
            this.LBL_rote_Linie_unten.Location = new System.Drawing.Point(0, 0);
            this.LBL_rote_Linie_unten.Name = "LBL_rote_Linie_unten";
            this.LBL_rote_Linie_unten.Size = new System.Drawing.Size(794, 4);
            this.LBL_rote_Linie_unten.TabIndex = 44;
            this.LBL_rote_Linie_unten.Text = " ";
            // 
            // BTN_Import
            // 
            this.BTN_Import.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Import.CornerRadius = ((uint)(20u));
            this.BTN_Import.ImageIndex = 9;
            this.BTN_Import.ImageList = this.BilderListe;
            this.BTN_Import.Location = new System.Drawing.Point(78, 18);
            this.BTN_Import.Name = "BTN_Import";
            this.BTN_Import.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Import.Size = new System.Drawing.Size(54, 54);
            this.BTN_Import.TabIndex = 9;
            this.BTN_Import.Click += new System.EventHandler(this.BTN_Import_Click);
            // 
            // BTN_Export_dg1
            // 
            this.BTN_Export_dg1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Export_dg1.CornerRadius = ((uint)(20u));
            this.BTN_Export_dg1.Enabled = false;
            this.BTN_Export_dg1.ImageIndex = 8;
            this.BTN_Export_dg1.ImageList = this.BilderListe;
            this.BTN_Export_dg1.Location = new System.Drawing.Point(148, 18);
            this.BTN_Export_dg1.Name = "BTN_Export_dg1";
            this.BTN_Export_dg1.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Export_dg1.Size = new System.Drawing.Size(54, 54);
            this.BTN_Export_dg1.TabIndex = 8;
            this.BTN_Export_dg1.Click += new System.EventHandler(this.BTN_Export_Click);
            // 
            // BTN_Ende
            // 
            this.BTN_Ende.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Ende.CornerRadius = ((uint)(20u));
            this.BTN_Ende.ImageIndex = 0;
            this.BTN_Ende.ImageList = this.BilderListe;
            this.BTN_Ende.Location = new System.Drawing.Point(12, 18);
            this.BTN_Ende.Name = "BTN_Ende";
            this.BTN_Ende.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Ende.Size = new System.Drawing.Size(54, 54);
            this.BTN_Ende.TabIndex = 6;
            this.BTN_Ende.Click += new System.EventHandler(this.BTN_Ende_Click);
            // 
            // vdBaseControl1
            // 
            this.vdBaseControl1.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.vdBaseControl1.AllowDrop = true;
            this.vdBaseControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vdBaseControl1.Cursor = System.Windows.Forms.Cursors.Default;
            this.vdBaseControl1.DisableVdrawDxf = false;
            this.vdBaseControl1.EnableAutoGripOn = true;
            this.vdBaseControl1.Location = new System.Drawing.Point(0, 78);
            this.vdBaseControl1.Name = "vdBaseControl1";
            this.vdBaseControl1.Size = new System.Drawing.Size(299, 420);
            this.vdBaseControl1.TabIndex = 0;
            // 
            // vdBaseControl2
            // 
            this.vdBaseControl2.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.vdBaseControl2.AllowDrop = true;
            this.vdBaseControl2.Cursor = System.Windows.Forms.Cursors.Default;
            this.vdBaseControl2.DisableVdrawDxf = false;
            this.vdBaseControl2.EnableAutoGripOn = true;
            this.vdBaseControl2.Location = new System.Drawing.Point(335, 180);
            this.vdBaseControl2.Name = "vdBaseControl2";
            this.vdBaseControl2.Size = new System.Drawing.Size(163, 161);
            this.vdBaseControl2.TabIndex = 3;
            // 
            // BTN_Hilfe
            // 
            this.BTN_Hilfe.BackColor = System.Drawing.Color.Gainsboro;
            this.BTN_Hilfe.CornerRadius = ((uint)(15u));
            this.BTN_Hilfe.Font = new System.Drawing.Font("Microsoft Sans Serif", 39F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTN_Hilfe.Location = new System.Drawing.Point(206, 5);
            this.BTN_Hilfe.Name = "BTN_Hilfe";
            this.BTN_Hilfe.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Hilfe.Size = new System.Drawing.Size(62, 62);
            this.BTN_Hilfe.TabIndex = 137;
            this.BTN_Hilfe.Text = "?";
            this.BTN_Hilfe.Click += new System.EventHandler(this.BTN_Hilfe_Click);
            // 
            // BTN_Version
            // 
            this.BTN_Version.BackColor = System.Drawing.Color.Gainsboro;
            this.BTN_Version.CornerRadius = ((uint)(15u));
            this.BTN_Version.Font = new System.Drawing.Font("Microsoft Sans Serif", 39F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTN_Version.Location = new System.Drawing.Point(276, 5);
            this.BTN_Version.Name = "BTN_Version";
            this.BTN_Version.RoundCorners = ZendaVex.Corners.All;
            this.BTN_Version.Size = new System.Drawing.Size(62, 62);
            this.BTN_Version.TabIndex = 138;
            this.BTN_Version.Text = "i";
            this.BTN_Version.Click += new System.EventHandler(this.BTN_Info_Click);
            // 
            // FRM_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(794, 594);
            this.ControlBox = false;
            this.Controls.Add(this.PNL_Fuss);
            this.Controls.Add(this.PNL_Kopf);
            this.Controls.Add(this.vdBaseControl2);
            this.Controls.Add(this.vdBaseControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "FRM_Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FRM_Main_Load);
            this.PNL_Kopf.ResumeLayout(false);
            this.PNL_Kopf.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PIC_Land)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PIC_OBMENO)).EndInit();
            this.PNL_Fuss.ResumeLayout(false);
            this.PNL_Buttons_Rechts.ResumeLayout(false);
            this.PNL_Buttons_Mitte.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel PNL_Kopf;
        private System.Windows.Forms.Label LBL_rote_Linie_oben;
        private System.Windows.Forms.Label LBL_Kopf;
        private System.Windows.Forms.PictureBox PIC_OBMENO;
        private VectorDraw.Professional.Control.VectorDrawBaseControl vdBaseControl1;
        private System.Windows.Forms.Panel PNL_Fuss;
        private System.Windows.Forms.ImageList BilderListe;
        private ZendaVex.CustomButton BTN_Pan;
        private ZendaVex.CustomButton BTN_Import;
        private ZendaVex.CustomButton BTN_Export_dg1;
        private ZendaVex.CustomButton BTN_Ende;
        private ZendaVex.CustomButton BTN_Draufsicht;
        private ZendaVex.CustomButton BTN_Orbit;
        private ZendaVex.CustomButton BTN_Zoom_Out;
        private ZendaVex.CustomButton BTN_Zoom_In;
        private ZendaVex.CustomButton BTN_Zoom_All;
        private System.Windows.Forms.Label LBL_rote_Linie_unten;
        private CustomButton BTN_Layer;
        private System.Windows.Forms.Panel PNL_Buttons_Rechts;
        private System.Windows.Forms.Panel PNL_Buttons_Mitte;
        private VectorDraw.Professional.Control.VectorDrawBaseControl vdBaseControl2;
        protected internal System.Windows.Forms.PictureBox PIC_Land;
        private CustomButton BTN_Version;
        private CustomButton BTN_Hilfe;
    }
}
