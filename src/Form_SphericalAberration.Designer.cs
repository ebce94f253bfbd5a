namespace GeometricOptics {
    partial class Form_SphericalAberration {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.menuOnMirror = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_Mirror = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_Info = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont = new System.Windows.Forms.ToolStripMenuItem();
            this.miColor_SourceRays = new System.Windows.Forms.ToolStripMenuItem();
            this.miColor_ReflectedRays = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnSource = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miRays = new System.Windows.Forms.ToolStripMenuItem();
            this.miRays_2 = new System.Windows.Forms.ToolStripMenuItem();
            this.miRays_3 = new System.Windows.Forms.ToolStripMenuItem();
            this.miRays_4 = new System.Windows.Forms.ToolStripMenuItem();
            this.miRays_5 = new System.Windows.Forms.ToolStripMenuItem();
            this.miRays_6 = new System.Windows.Forms.ToolStripMenuItem();
            this.miRays_7 = new System.Windows.Forms.ToolStripMenuItem();
            this.miRays_8 = new System.Windows.Forms.ToolStripMenuItem();
            this.miAxiallyAligned = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnListView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_ListView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView_ListView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnMirror.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.menuOnSource.SuspendLayout();
            this.menuOnListView.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOnMirror
            // 
            this.menuOnMirror.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Mirror});
            this.menuOnMirror.Name = "menuOnListView";
            this.menuOnMirror.ShowImageMargin = false;
            this.menuOnMirror.Size = new System.Drawing.Size(125, 26);
            // 
            // miModify_Mirror
            // 
            this.miModify_Mirror.Name = "miModify_Mirror";
            this.miModify_Mirror.Size = new System.Drawing.Size(124, 22);
            this.miModify_Mirror.Text = "Modify...";
            this.miModify_Mirror.Click += new System.EventHandler(this.Click_miModify_Mirror);
            // 
            // menuOnInfo
            // 
            this.menuOnInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Info});
            this.menuOnInfo.Name = "menuOnInfo";
            this.menuOnInfo.ShowImageMargin = false;
            this.menuOnInfo.Size = new System.Drawing.Size(125, 26);
            // 
            // miModify_Info
            // 
            this.miModify_Info.Name = "miModify_Info";
            this.miModify_Info.Size = new System.Drawing.Size(124, 22);
            this.miModify_Info.Text = "Modify...";
            this.miModify_Info.Click += new System.EventHandler(this.Click_miModify_Info);
            // 
            // menuOnEmpty
            // 
            this.menuOnEmpty.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont,
            this.miColor_SourceRays,
            this.miColor_ReflectedRays,
            this.toolStripSeparator2,
            this.miDefaultView});
            this.menuOnEmpty.Name = "menuOnEmpty";
            this.menuOnEmpty.ShowImageMargin = false;
            this.menuOnEmpty.Size = new System.Drawing.Size(220, 98);
            // 
            // miFont
            // 
            this.miFont.Name = "miFont";
            this.miFont.Size = new System.Drawing.Size(219, 22);
            this.miFont.Text = "Font...";
            this.miFont.Click += new System.EventHandler(this.Click_miFont);
            // 
            // miColor_SourceRays
            // 
            this.miColor_SourceRays.Name = "miColor_SourceRays";
            this.miColor_SourceRays.Size = new System.Drawing.Size(219, 22);
            this.miColor_SourceRays.Text = "Color (source rays)...";
            this.miColor_SourceRays.Click += new System.EventHandler(this.Click_miColor_Source);
            // 
            // miColor_ReflectedRays
            // 
            this.miColor_ReflectedRays.Name = "miColor_ReflectedRays";
            this.miColor_ReflectedRays.Size = new System.Drawing.Size(219, 22);
            this.miColor_ReflectedRays.Text = "Color (reflected rays)...";
            this.miColor_ReflectedRays.Click += new System.EventHandler(this.Click_miColor_Reflection);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(216, 6);
            // 
            // miDefaultView
            // 
            this.miDefaultView.Name = "miDefaultView";
            this.miDefaultView.Size = new System.Drawing.Size(219, 22);
            this.miDefaultView.Text = "Default view";
            this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
            // 
            // menuOnSource
            // 
            this.menuOnSource.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAxiallyAligned,
            this.miRays});
            this.menuOnSource.Name = "menuOnElement";
            this.menuOnSource.Size = new System.Drawing.Size(253, 70);
            this.menuOnSource.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnSource);
            // 
            // miRays
            // 
            this.miRays.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRays_2,
            this.miRays_3,
            this.miRays_4,
            this.miRays_5,
            this.miRays_6,
            this.miRays_7,
            this.miRays_8});
            this.miRays.Name = "miRays";
            this.miRays.Size = new System.Drawing.Size(252, 22);
            this.miRays.Text = "Number of rays";
            this.miRays.DropDownOpening += new System.EventHandler(this.DropDownOpening_miRays);
            // 
            // miRays_2
            // 
            this.miRays_2.Name = "miRays_2";
            this.miRays_2.Size = new System.Drawing.Size(152, 22);
            this.miRays_2.Text = "2";
            this.miRays_2.Click += new System.EventHandler(this.Click_miRays_2);
            // 
            // miRays_3
            // 
            this.miRays_3.Name = "miRays_3";
            this.miRays_3.Size = new System.Drawing.Size(152, 22);
            this.miRays_3.Text = "3";
            this.miRays_3.Click += new System.EventHandler(this.Click_miRays_3);
            // 
            // miRays_4
            // 
            this.miRays_4.Name = "miRays_4";
            this.miRays_4.Size = new System.Drawing.Size(152, 22);
            this.miRays_4.Text = "4";
            this.miRays_4.Click += new System.EventHandler(this.Click_miRays_4);
            // 
            // miRays_5
            // 
            this.miRays_5.Name = "miRays_5";
            this.miRays_5.Size = new System.Drawing.Size(152, 22);
            this.miRays_5.Text = "5";
            this.miRays_5.Click += new System.EventHandler(this.Click_miRays_5);
            // 
            // miRays_6
            // 
            this.miRays_6.Name = "miRays_6";
            this.miRays_6.Size = new System.Drawing.Size(152, 22);
            this.miRays_6.Text = "6";
            this.miRays_6.Click += new System.EventHandler(this.Click_miRays_6);
            // 
            // miRays_7
            // 
            this.miRays_7.Name = "miRays_7";
            this.miRays_7.Size = new System.Drawing.Size(152, 22);
            this.miRays_7.Text = "7";
            this.miRays_7.Click += new System.EventHandler(this.Click_miRays_7);
            // 
            // miRays_8
            // 
            this.miRays_8.Name = "miRays_8";
            this.miRays_8.Size = new System.Drawing.Size(152, 22);
            this.miRays_8.Text = "8";
            this.miRays_8.Click += new System.EventHandler(this.Click_miRays_8);
            // 
            // miAxiallyAligned
            // 
            this.miAxiallyAligned.Name = "miAxiallyAligned";
            this.miAxiallyAligned.Size = new System.Drawing.Size(252, 22);
            this.miAxiallyAligned.Text = "Axially aligned with mirror";
            this.miAxiallyAligned.Click += new System.EventHandler(this.Click_miAxiallyAligned);
            // 
            // menuOnListView
            // 
            this.menuOnListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_ListView,
            this.toolStripSeparator3,
            this.miDefaultView_ListView});
            this.menuOnListView.Name = "menuOnListView";
            this.menuOnListView.ShowImageMargin = false;
            this.menuOnListView.Size = new System.Drawing.Size(179, 54);
            // 
            // miModify_ListView
            // 
            this.miModify_ListView.Name = "miModify_ListView";
            this.miModify_ListView.Size = new System.Drawing.Size(178, 22);
            this.miModify_ListView.Text = "Modify...";
            this.miModify_ListView.Click += new System.EventHandler(this.Click_miModify_ListView);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(175, 6);
            // 
            // miDefaultView_ListView
            // 
            this.miDefaultView_ListView.Name = "miDefaultView_ListView";
            this.miDefaultView_ListView.Size = new System.Drawing.Size(178, 22);
            this.miDefaultView_ListView.Text = "Default view (list)";
            this.miDefaultView_ListView.Click += new System.EventHandler(this.Click_miDefaultView_ListView);
            // 
            // Form_SphericalAberration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(756, 497);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_SphericalAberration";
            this.ShowIcon = false;
            this.Text = "Spherical aberration";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.menuOnMirror.ResumeLayout(false);
            this.menuOnInfo.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.menuOnSource.ResumeLayout(false);
            this.menuOnListView.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip menuOnMirror;
        private System.Windows.Forms.ToolStripMenuItem miModify_Mirror;
        private System.Windows.Forms.ContextMenuStrip menuOnInfo;
        private System.Windows.Forms.ToolStripMenuItem miModify_Info;
        private System.Windows.Forms.ContextMenuStrip menuOnEmpty;
        private System.Windows.Forms.ToolStripMenuItem miFont;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem miDefaultView;
        private System.Windows.Forms.ContextMenuStrip menuOnSource;
        private System.Windows.Forms.ToolStripMenuItem miRays;
        private System.Windows.Forms.ToolStripMenuItem miRays_2;
        private System.Windows.Forms.ToolStripMenuItem miRays_3;
        private System.Windows.Forms.ToolStripMenuItem miRays_4;
        private System.Windows.Forms.ToolStripMenuItem miRays_5;
        private System.Windows.Forms.ToolStripMenuItem miRays_6;
        private System.Windows.Forms.ToolStripMenuItem miRays_7;
        private System.Windows.Forms.ToolStripMenuItem miRays_8;
        private System.Windows.Forms.ToolStripMenuItem miAxiallyAligned;
        private System.Windows.Forms.ContextMenuStrip menuOnListView;
        private System.Windows.Forms.ToolStripMenuItem miModify_ListView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem miDefaultView_ListView;
        private System.Windows.Forms.ToolStripMenuItem miColor_SourceRays;
        private System.Windows.Forms.ToolStripMenuItem miColor_ReflectedRays;
    }
}
