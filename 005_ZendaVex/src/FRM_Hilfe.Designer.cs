namespace ZendaVex
{
    partial class FRM_Hilfe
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
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRM_Hilfe));
            this.PNL_Karte_Hinten = new System.Windows.Forms.Panel();
            this.PNL_Karte_Vorne = new System.Windows.Forms.Panel();
            this.PNL_Orbit_Hinten = new System.Windows.Forms.Panel();
            this.PNL_Orbit_Vorne = new System.Windows.Forms.Panel();
            this.PNL_PAN_Hinten = new System.Windows.Forms.Panel();
            this.PNL_PAN_Vorne = new System.Windows.Forms.Panel();
            this.PNL_Draufsicht_Hinten = new System.Windows.Forms.Panel();
            this.PNL_Draufsicht_Vorne = new System.Windows.Forms.Panel();
            this.PNL_ZoomOut_Hinten = new System.Windows.Forms.Panel();
            this.PNL_ZoomOut_Vorne = new System.Windows.Forms.Panel();
            this.PNL_ZoomIn_Hinten = new System.Windows.Forms.Panel();
            this.PNL_ZoomIn_Vorne = new System.Windows.Forms.Panel();
            this.PNL_Speichern_Hinten = new System.Windows.Forms.Panel();
            this.PNL_Speichern_Vorne = new System.Windows.Forms.Panel();
            this.PNL_Laden_Hinten = new System.Windows.Forms.Panel();
            this.PNL_Laden_Vorne = new System.Windows.Forms.Panel();
            this.PNL_Ende_hinten = new System.Windows.Forms.Panel();
            this.PNL_Ende_Vorne = new System.Windows.Forms.Panel();
            this.PNL_Allgemein = new System.Windows.Forms.Panel();
            this.LBL_AllgemeinUnten = new System.Windows.Forms.Label();
            this.LBL_AllgemeinOben = new System.Windows.Forms.Label();
            this.IMG_50 = new System.Windows.Forms.ImageList(this.components);
            this.PNL_Hilfe = new System.Windows.Forms.Panel();
            this.TXT_Hilfe = new System.Windows.Forms.TextBox();
            this.PNL_Layer_Hinten = new System.Windows.Forms.Panel();
            this.PNL_Layer_Vorne = new System.Windows.Forms.Panel();
            this.PNL_Schraffur_Hinten = new System.Windows.Forms.Panel();
            this.PNL_Schraffur_Vorne = new System.Windows.Forms.Panel();
            this.PNL_ZoomAlles_Hinten = new System.Windows.Forms.Panel();
            this.PNL_ZoomAlles_Vorne = new System.Windows.Forms.Panel();
            this.PNL_Unten = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PNL_Version_Hinten = new System.Windows.Forms.Panel();
            this.PNL_Version_Vorne = new System.Windows.Forms.Panel();
            this.PNL_Flagge_Hinten = new System.Windows.Forms.Panel();
            this.PNL_Flagge_Vorne = new System.Windows.Forms.Panel();
            this.BTN_PDF = new CustomButton();
            this.BTN_Hilfe_Ende = new CustomButton();
            this.BTN_Allgemein_Weiter = new CustomButton();
            this.BTN_OK = new CustomButton();
            this.PNL_Karte_Hinten.SuspendLayout();
            this.PNL_Orbit_Hinten.SuspendLayout();
            this.PNL_PAN_Hinten.SuspendLayout();
            this.PNL_Draufsicht_Hinten.SuspendLayout();
            this.PNL_ZoomOut_Hinten.SuspendLayout();
            this.PNL_ZoomIn_Hinten.SuspendLayout();
            this.PNL_Speichern_Hinten.SuspendLayout();
            this.PNL_Laden_Hinten.SuspendLayout();
            this.PNL_Ende_hinten.SuspendLayout();
            this.PNL_Allgemein.SuspendLayout();
            this.PNL_Hilfe.SuspendLayout();
            this.PNL_Layer_Hinten.SuspendLayout();
            this.PNL_Schraffur_Hinten.SuspendLayout();
            this.PNL_ZoomAlles_Hinten.SuspendLayout();
            this.PNL_Unten.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.PNL_Version_Hinten.SuspendLayout();
            this.PNL_Flagge_Hinten.SuspendLayout();
            this.SuspendLayout();
            // 
            // PNL_Karte_Hinten
            // 
            this.PNL_Karte_Hinten.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Karte_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Karte_Hinten.Controls.Add(this.PNL_Karte_Vorne);
            this.PNL_Karte_Hinten.Location = new System.Drawing.Point(13, 90);
            this.PNL_Karte_Hinten.Name = "PNL_Karte_Hinten";
            this.PNL_Karte_Hinten.Size = new System.Drawing.Size(773, 386);
            this.PNL_Karte_Hinten.TabIndex = 1;
            // 
            // PNL_Karte_Vorne
            // 
            this.PNL_Karte_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Karte_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Karte_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Karte_Vorne.Name = "PNL_Karte_Vorne";
            this.PNL_Karte_Vorne.Size = new System.Drawing.Size(765, 378);
            this.PNL_Karte_Vorne.TabIndex = 2;
            this.PNL_Karte_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Orbit_Hinten
            // 
            this.PNL_Orbit_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Orbit_Hinten.Controls.Add(this.PNL_Orbit_Vorne);
            this.PNL_Orbit_Hinten.Location = new System.Drawing.Point(210, 0);
            this.PNL_Orbit_Hinten.Name = "PNL_Orbit_Hinten";
            this.PNL_Orbit_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_Orbit_Hinten.TabIndex = 5;
            // 
            // PNL_Orbit_Vorne
            // 
            this.PNL_Orbit_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Orbit_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Orbit_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Orbit_Vorne.Name = "PNL_Orbit_Vorne";
            this.PNL_Orbit_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_Orbit_Vorne.TabIndex = 6;
            this.PNL_Orbit_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_PAN_Hinten
            // 
            this.PNL_PAN_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_PAN_Hinten.Controls.Add(this.PNL_PAN_Vorne);
            this.PNL_PAN_Hinten.Location = new System.Drawing.Point(70, 0);
            this.PNL_PAN_Hinten.Name = "PNL_PAN_Hinten";
            this.PNL_PAN_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_PAN_Hinten.TabIndex = 6;
            // 
            // PNL_PAN_Vorne
            // 
            this.PNL_PAN_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_PAN_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_PAN_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_PAN_Vorne.Name = "PNL_PAN_Vorne";
            this.PNL_PAN_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_PAN_Vorne.TabIndex = 7;
            this.PNL_PAN_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Draufsicht_Hinten
            // 
            this.PNL_Draufsicht_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Draufsicht_Hinten.Controls.Add(this.PNL_Draufsicht_Vorne);
            this.PNL_Draufsicht_Hinten.Location = new System.Drawing.Point(140, 0);
            this.PNL_Draufsicht_Hinten.Name = "PNL_Draufsicht_Hinten";
            this.PNL_Draufsicht_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_Draufsicht_Hinten.TabIndex = 7;
            // 
            // PNL_Draufsicht_Vorne
            // 
            this.PNL_Draufsicht_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Draufsicht_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Draufsicht_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Draufsicht_Vorne.Name = "PNL_Draufsicht_Vorne";
            this.PNL_Draufsicht_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_Draufsicht_Vorne.TabIndex = 8;
            this.PNL_Draufsicht_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_ZoomOut_Hinten
            // 
            this.PNL_ZoomOut_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_ZoomOut_Hinten.Controls.Add(this.PNL_ZoomOut_Vorne);
            this.PNL_ZoomOut_Hinten.Location = new System.Drawing.Point(140, 0);
            this.PNL_ZoomOut_Hinten.Name = "PNL_ZoomOut_Hinten";
            this.PNL_ZoomOut_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_ZoomOut_Hinten.TabIndex = 6;
            // 
            // PNL_ZoomOut_Vorne
            // 
            this.PNL_ZoomOut_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_ZoomOut_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_ZoomOut_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_ZoomOut_Vorne.Name = "PNL_ZoomOut_Vorne";
            this.PNL_ZoomOut_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_ZoomOut_Vorne.TabIndex = 7;
            this.PNL_ZoomOut_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_ZoomIn_Hinten
            // 
            this.PNL_ZoomIn_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_ZoomIn_Hinten.Controls.Add(this.PNL_ZoomIn_Vorne);
            this.PNL_ZoomIn_Hinten.Location = new System.Drawing.Point(210, 0);
            this.PNL_ZoomIn_Hinten.Name = "PNL_ZoomIn_Hinten";
            this.PNL_ZoomIn_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_ZoomIn_Hinten.TabIndex = 6;
            // 
            // PNL_ZoomIn_Vorne
            // 
            this.PNL_ZoomIn_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_ZoomIn_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_ZoomIn_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_ZoomIn_Vorne.Name = "PNL_ZoomIn_Vorne";
            this.PNL_ZoomIn_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_ZoomIn_Vorne.TabIndex = 7;
            this.PNL_ZoomIn_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Speichern_Hinten
            // 
            this.PNL_Speichern_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Speichern_Hinten.Controls.Add(this.PNL_Speichern_Vorne);
            this.PNL_Speichern_Hinten.Location = new System.Drawing.Point(145, 11);
            this.PNL_Speichern_Hinten.Name = "PNL_Speichern_Hinten";
            this.PNL_Speichern_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_Speichern_Hinten.TabIndex = 8;
            // 
            // PNL_Speichern_Vorne
            // 
            this.PNL_Speichern_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Speichern_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Speichern_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Speichern_Vorne.Name = "PNL_Speichern_Vorne";
            this.PNL_Speichern_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_Speichern_Vorne.TabIndex = 9;
            this.PNL_Speichern_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Laden_Hinten
            // 
            this.PNL_Laden_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Laden_Hinten.Controls.Add(this.PNL_Laden_Vorne);
            this.PNL_Laden_Hinten.Location = new System.Drawing.Point(75, 11);
            this.PNL_Laden_Hinten.Name = "PNL_Laden_Hinten";
            this.PNL_Laden_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_Laden_Hinten.TabIndex = 6;
            // 
            // PNL_Laden_Vorne
            // 
            this.PNL_Laden_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Laden_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Laden_Vorne.Name = "PNL_Laden_Vorne";
            this.PNL_Laden_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_Laden_Vorne.TabIndex = 7;
            this.PNL_Laden_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Ende_hinten
            // 
            this.PNL_Ende_hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Ende_hinten.Controls.Add(this.PNL_Ende_Vorne);
            this.PNL_Ende_hinten.Location = new System.Drawing.Point(9, 11);
            this.PNL_Ende_hinten.Name = "PNL_Ende_hinten";
            this.PNL_Ende_hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_Ende_hinten.TabIndex = 11;
            // 
            // PNL_Ende_Vorne
            // 
            this.PNL_Ende_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Ende_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Ende_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Ende_Vorne.Name = "PNL_Ende_Vorne";
            this.PNL_Ende_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_Ende_Vorne.TabIndex = 12;
            this.PNL_Ende_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Allgemein
            // 
            this.PNL_Allgemein.BackColor = System.Drawing.Color.Green;
            this.PNL_Allgemein.Controls.Add(this.LBL_AllgemeinUnten);
            this.PNL_Allgemein.Controls.Add(this.LBL_AllgemeinOben);
            this.PNL_Allgemein.Controls.Add(this.BTN_Allgemein_Weiter);
            this.PNL_Allgemein.Location = new System.Drawing.Point(0, 90);
            this.PNL_Allgemein.Name = "PNL_Allgemein";
            this.PNL_Allgemein.Size = new System.Drawing.Size(800, 361);
            this.PNL_Allgemein.TabIndex = 76;
            // 
            // LBL_AllgemeinUnten
            // 
            this.LBL_AllgemeinUnten.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.LBL_AllgemeinUnten.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_AllgemeinUnten.ForeColor = System.Drawing.Color.White;
            this.LBL_AllgemeinUnten.Location = new System.Drawing.Point(48, 80);
            this.LBL_AllgemeinUnten.Name = "LBL_AllgemeinUnten";
            this.LBL_AllgemeinUnten.Size = new System.Drawing.Size(707, 185);
            this.LBL_AllgemeinUnten.TabIndex = 77;
            this.LBL_AllgemeinUnten.Text = "Für eine kurze Beschreibung klicken Sie bitte in \r\neinen grün markierten Bereich.\r\n\r\nFür die komplette und detailierte Dokumentation \r\nklicken Sie bitte auf den PDF-Button.";
            // 
            // LBL_AllgemeinOben
            // 
            this.LBL_AllgemeinOben.BackColor = System.Drawing.Color.Green;
            this.LBL_AllgemeinOben.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_AllgemeinOben.ForeColor = System.Drawing.Color.White;
            this.LBL_AllgemeinOben.Location = new System.Drawing.Point(40, 25);
            this.LBL_AllgemeinOben.Name = "LBL_AllgemeinOben";
            this.LBL_AllgemeinOben.Size = new System.Drawing.Size(715, 37);
            this.LBL_AllgemeinOben.TabIndex = 76;
            this.LBL_AllgemeinOben.Text = "Allgemein";
            this.LBL_AllgemeinOben.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // IMG_50
            // 
            this.IMG_50.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IMG_50.ImageStream")));
            this.IMG_50.TransparentColor = System.Drawing.Color.Transparent;
            this.IMG_50.Images.SetKeyName(0, "pdf.png");
            // 
            // PNL_Hilfe
            // 
            this.PNL_Hilfe.BackColor = System.Drawing.Color.Green;
            this.PNL_Hilfe.Controls.Add(this.TXT_Hilfe);
            this.PNL_Hilfe.Controls.Add(this.BTN_OK);
            this.PNL_Hilfe.Location = new System.Drawing.Point(0, 90);
            this.PNL_Hilfe.Name = "PNL_Hilfe";
            this.PNL_Hilfe.Size = new System.Drawing.Size(800, 361);
            this.PNL_Hilfe.TabIndex = 79;
            this.PNL_Hilfe.Visible = false;
            // 
            // TXT_Hilfe
            // 
            this.TXT_Hilfe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TXT_Hilfe.BackColor = System.Drawing.Color.Green;
            this.TXT_Hilfe.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TXT_Hilfe.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TXT_Hilfe.ForeColor = System.Drawing.Color.White;
            this.TXT_Hilfe.Location = new System.Drawing.Point(9, 20);
            this.TXT_Hilfe.Multiline = true;
            this.TXT_Hilfe.Name = "TXT_Hilfe";
            this.TXT_Hilfe.Size = new System.Drawing.Size(779, 267);
            this.TXT_Hilfe.TabIndex = 76;
            // 
            // PNL_Layer_Hinten
            // 
            this.PNL_Layer_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Layer_Hinten.Controls.Add(this.PNL_Layer_Vorne);
            this.PNL_Layer_Hinten.Location = new System.Drawing.Point(0, 0);
            this.PNL_Layer_Hinten.Name = "PNL_Layer_Hinten";
            this.PNL_Layer_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_Layer_Hinten.TabIndex = 10;
            // 
            // PNL_Layer_Vorne
            // 
            this.PNL_Layer_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Layer_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Layer_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Layer_Vorne.Name = "PNL_Layer_Vorne";
            this.PNL_Layer_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_Layer_Vorne.TabIndex = 9;
            this.PNL_Layer_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Schraffur_Hinten
            // 
            this.PNL_Schraffur_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Schraffur_Hinten.Controls.Add(this.PNL_Schraffur_Vorne);
            this.PNL_Schraffur_Hinten.Location = new System.Drawing.Point(70, 0);
            this.PNL_Schraffur_Hinten.Name = "PNL_Schraffur_Hinten";
            this.PNL_Schraffur_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_Schraffur_Hinten.TabIndex = 80;
            // 
            // PNL_Schraffur_Vorne
            // 
            this.PNL_Schraffur_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Schraffur_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Schraffur_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Schraffur_Vorne.Name = "PNL_Schraffur_Vorne";
            this.PNL_Schraffur_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_Schraffur_Vorne.TabIndex = 9;
            this.PNL_Schraffur_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_ZoomAlles_Hinten
            // 
            this.PNL_ZoomAlles_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_ZoomAlles_Hinten.Controls.Add(this.PNL_ZoomAlles_Vorne);
            this.PNL_ZoomAlles_Hinten.Location = new System.Drawing.Point(0, 0);
            this.PNL_ZoomAlles_Hinten.Name = "PNL_ZoomAlles_Hinten";
            this.PNL_ZoomAlles_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_ZoomAlles_Hinten.TabIndex = 81;
            // 
            // PNL_ZoomAlles_Vorne
            // 
            this.PNL_ZoomAlles_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_ZoomAlles_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_ZoomAlles_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_ZoomAlles_Vorne.Name = "PNL_ZoomAlles_Vorne";
            this.PNL_ZoomAlles_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_ZoomAlles_Vorne.TabIndex = 9;
            this.PNL_ZoomAlles_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Unten
            // 
            this.PNL_Unten.Controls.Add(this.panel3);
            this.PNL_Unten.Controls.Add(this.panel2);
            this.PNL_Unten.Controls.Add(this.PNL_Ende_hinten);
            this.PNL_Unten.Controls.Add(this.PNL_Speichern_Hinten);
            this.PNL_Unten.Controls.Add(this.PNL_Laden_Hinten);
            this.PNL_Unten.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PNL_Unten.Location = new System.Drawing.Point(0, 510);
            this.PNL_Unten.Name = "PNL_Unten";
            this.PNL_Unten.Size = new System.Drawing.Size(800, 90);
            this.PNL_Unten.TabIndex = 82;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.PNL_Layer_Hinten);
            this.panel3.Controls.Add(this.PNL_Draufsicht_Hinten);
            this.panel3.Controls.Add(this.PNL_Schraffur_Hinten);
            this.panel3.Controls.Add(this.PNL_Orbit_Hinten);
            this.panel3.Location = new System.Drawing.Point(222, 11);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(274, 64);
            this.panel3.TabIndex = 84;
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.panel2.Controls.Add(this.PNL_ZoomAlles_Hinten);
            this.panel2.Controls.Add(this.PNL_ZoomIn_Hinten);
            this.panel2.Controls.Add(this.PNL_ZoomOut_Hinten);
            this.panel2.Controls.Add(this.PNL_PAN_Hinten);
            this.panel2.Location = new System.Drawing.Point(510, 11);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(274, 64);
            this.panel2.TabIndex = 82;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.PNL_Version_Hinten);
            this.panel1.Controls.Add(this.PNL_Flagge_Hinten);
            this.panel1.Controls.Add(this.BTN_PDF);
            this.panel1.Controls.Add(this.BTN_Hilfe_Ende);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 77);
            this.panel1.TabIndex = 83;
            // 
            // PNL_Version_Hinten
            // 
            this.PNL_Version_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Version_Hinten.Controls.Add(this.PNL_Version_Vorne);
            this.PNL_Version_Hinten.Location = new System.Drawing.Point(276, 5);
            this.PNL_Version_Hinten.Name = "PNL_Version_Hinten";
            this.PNL_Version_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_Version_Hinten.TabIndex = 76;
            this.PNL_Version_Hinten.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Version_Vorne
            // 
            this.PNL_Version_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Version_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Version_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Version_Vorne.Name = "PNL_Version_Vorne";
            this.PNL_Version_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_Version_Vorne.TabIndex = 9;
            this.PNL_Version_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Flagge_Hinten
            // 
            this.PNL_Flagge_Hinten.BackColor = System.Drawing.Color.Green;
            this.PNL_Flagge_Hinten.Controls.Add(this.PNL_Flagge_Vorne);
            this.PNL_Flagge_Hinten.Location = new System.Drawing.Point(346, 5);
            this.PNL_Flagge_Hinten.Name = "PNL_Flagge_Hinten";
            this.PNL_Flagge_Hinten.Size = new System.Drawing.Size(64, 64);
            this.PNL_Flagge_Hinten.TabIndex = 75;
            this.PNL_Flagge_Hinten.Click += new System.EventHandler(this.PNL_Click);
            // 
            // PNL_Flagge_Vorne
            // 
            this.PNL_Flagge_Vorne.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PNL_Flagge_Vorne.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.PNL_Flagge_Vorne.Location = new System.Drawing.Point(4, 4);
            this.PNL_Flagge_Vorne.Name = "PNL_Flagge_Vorne";
            this.PNL_Flagge_Vorne.Size = new System.Drawing.Size(56, 56);
            this.PNL_Flagge_Vorne.TabIndex = 9;
            this.PNL_Flagge_Vorne.Click += new System.EventHandler(this.PNL_Click);
            // 
            // BTN_PDF
            // 
            this.BTN_PDF.BackColor = System.Drawing.Color.Green;
            this.BTN_PDF.CornerRadius = 20;
            this.BTN_PDF.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTN_PDF.ForeColor = System.Drawing.Color.White;
            this.BTN_PDF.ImageIndex = 0;
            this.BTN_PDF.ImageList = this.IMG_50;
            this.BTN_PDF.Location = new System.Drawing.Point(206, 5);
            this.BTN_PDF.Name = "BTN_PDF";
            this.BTN_PDF.RoundCorners = Corners.All;
            this.BTN_PDF.Size = new System.Drawing.Size(64, 64);
            this.BTN_PDF.TabIndex = 73;
            this.BTN_PDF.Click += new System.EventHandler(this.BTN_PDF_Click);
            // 
            // BTN_Hilfe_Ende
            // 
            this.BTN_Hilfe_Ende.BackColor = System.Drawing.Color.Green;
            this.BTN_Hilfe_Ende.CornerRadius = 20;
            this.BTN_Hilfe_Ende.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTN_Hilfe_Ende.ForeColor = System.Drawing.Color.White;
            this.BTN_Hilfe_Ende.ImageIndex = 11;
            this.BTN_Hilfe_Ende.Location = new System.Drawing.Point(450, 5);
            this.BTN_Hilfe_Ende.Name = "BTN_Hilfe_Ende";
            this.BTN_Hilfe_Ende.RoundCorners = Corners.All;
            this.BTN_Hilfe_Ende.Size = new System.Drawing.Size(239, 64);
            this.BTN_Hilfe_Ende.TabIndex = 74;
            this.BTN_Hilfe_Ende.Text = "Hilfe schliessen";
            this.BTN_Hilfe_Ende.Click += new System.EventHandler(this.BTN_Ende_Click);
            // 
            // BTN_Allgemein_Weiter
            // 
            this.BTN_Allgemein_Weiter.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BTN_Allgemein_Weiter.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_Allgemein_Weiter.CornerRadius = 20;
            this.BTN_Allgemein_Weiter.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTN_Allgemein_Weiter.Location = new System.Drawing.Point(339, 283);
            this.BTN_Allgemein_Weiter.Name = "BTN_Allgemein_Weiter";
            this.BTN_Allgemein_Weiter.RoundCorners = Corners.All;
            this.BTN_Allgemein_Weiter.Size = new System.Drawing.Size(64, 64);
            this.BTN_Allgemein_Weiter.TabIndex = 75;
            this.BTN_Allgemein_Weiter.Text = "OK";
            this.BTN_Allgemein_Weiter.Click += new System.EventHandler(this.BTN_Allgemein_Weiter_Click);
            // 
            // BTN_OK
            // 
            this.BTN_OK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BTN_OK.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BTN_OK.CornerRadius = 20;
            this.BTN_OK.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTN_OK.ImageIndex = 11;
            this.BTN_OK.Location = new System.Drawing.Point(326, 308);
            this.BTN_OK.Name = "BTN_OK";
            this.BTN_OK.RoundCorners = Corners.All;
            this.BTN_OK.Size = new System.Drawing.Size(100, 50);
            this.BTN_OK.TabIndex = 75;
            this.BTN_OK.Text = "OK";
            this.BTN_OK.Click += new System.EventHandler(this.BTN_OK_Click);
            // 
            // FRM_Hilfe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.PNL_Hilfe);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.PNL_Unten);
            this.Controls.Add(this.PNL_Karte_Hinten);
            this.Controls.Add(this.PNL_Allgemein);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FRM_Hilfe";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FRM_Hilfe_Karte";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.FromArgb(255, 255, 192);
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FRM_Hilfe_Karte_Load);
            this.PNL_Karte_Hinten.ResumeLayout(false);
            this.PNL_Orbit_Hinten.ResumeLayout(false);
            this.PNL_PAN_Hinten.ResumeLayout(false);
            this.PNL_Draufsicht_Hinten.ResumeLayout(false);
            this.PNL_ZoomOut_Hinten.ResumeLayout(false);
            this.PNL_ZoomIn_Hinten.ResumeLayout(false);
            this.PNL_Speichern_Hinten.ResumeLayout(false);
            this.PNL_Laden_Hinten.ResumeLayout(false);
            this.PNL_Ende_hinten.ResumeLayout(false);
            this.PNL_Allgemein.ResumeLayout(false);
            this.PNL_Hilfe.ResumeLayout(false);
            this.PNL_Hilfe.PerformLayout();
            this.PNL_Layer_Hinten.ResumeLayout(false);
            this.PNL_Schraffur_Hinten.ResumeLayout(false);
            this.PNL_ZoomAlles_Hinten.ResumeLayout(false);
            this.PNL_Unten.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.PNL_Version_Hinten.ResumeLayout(false);
            this.PNL_Flagge_Hinten.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel PNL_Karte_Hinten;
        private System.Windows.Forms.Panel PNL_Orbit_Hinten;
        private System.Windows.Forms.Panel PNL_PAN_Hinten;
        private System.Windows.Forms.Panel PNL_Draufsicht_Hinten;
        private System.Windows.Forms.Panel PNL_ZoomOut_Hinten;
        private System.Windows.Forms.Panel PNL_ZoomIn_Hinten;
        private System.Windows.Forms.Panel PNL_Speichern_Hinten;
        private System.Windows.Forms.Panel PNL_Laden_Hinten;
        private System.Windows.Forms.Panel PNL_Karte_Vorne;
        private System.Windows.Forms.Panel PNL_Orbit_Vorne;
        private System.Windows.Forms.Panel PNL_PAN_Vorne;
        private System.Windows.Forms.Panel PNL_Draufsicht_Vorne;
        private System.Windows.Forms.Panel PNL_ZoomOut_Vorne;
        private System.Windows.Forms.Panel PNL_ZoomIn_Vorne;
        private System.Windows.Forms.Panel PNL_Speichern_Vorne;
        private System.Windows.Forms.Panel PNL_Laden_Vorne;
        private System.Windows.Forms.Panel PNL_Ende_hinten;
        private System.Windows.Forms.Panel PNL_Ende_Vorne;
        private CustomButton BTN_PDF;
        private CustomButton BTN_Hilfe_Ende;
        private System.Windows.Forms.Panel PNL_Allgemein;
        private System.Windows.Forms.Label LBL_AllgemeinUnten;
        private System.Windows.Forms.Label LBL_AllgemeinOben;
        private CustomButton BTN_Allgemein_Weiter;
        private System.Windows.Forms.Panel PNL_Hilfe;
        private System.Windows.Forms.TextBox TXT_Hilfe;
        private CustomButton BTN_OK;
        private System.Windows.Forms.Panel PNL_Layer_Hinten;
        private System.Windows.Forms.Panel PNL_Layer_Vorne;
        private System.Windows.Forms.Panel PNL_Schraffur_Hinten;
        private System.Windows.Forms.Panel PNL_Schraffur_Vorne;
        private System.Windows.Forms.Panel PNL_ZoomAlles_Hinten;
        private System.Windows.Forms.Panel PNL_ZoomAlles_Vorne;
        private System.Windows.Forms.ImageList IMG_50;
        private System.Windows.Forms.Panel PNL_Unten;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel PNL_Flagge_Hinten;
        private System.Windows.Forms.Panel PNL_Flagge_Vorne;
        private System.Windows.Forms.Panel PNL_Version_Hinten;
        private System.Windows.Forms.Panel PNL_Version_Vorne;
    }
}
