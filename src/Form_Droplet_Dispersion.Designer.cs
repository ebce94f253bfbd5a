namespace GeometricOptics
{
    partial class Form_Droplet_Dispersion
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuOnCircle = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miColor_Circle = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnListView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_ListView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView_ListView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnComment = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
            this.miColor_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnFlashlight = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miSetAngle_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
            this.miHor_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
            this.miVer_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_Info = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnCircle.SuspendLayout();
            this.menuOnListView.SuspendLayout();
            this.menuOnComment.SuspendLayout();
            this.menuOnFlashlight.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOnCircle
            // 
            this.menuOnCircle.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miColor_Circle});
            this.menuOnCircle.Name = "menuOnPrism";
            this.menuOnCircle.ShowImageMargin = false;
            this.menuOnCircle.Size = new System.Drawing.Size(114, 26);
            // 
            // miColor_Circle
            // 
            this.miColor_Circle.Name = "miColor_Circle";
            this.miColor_Circle.Size = new System.Drawing.Size(113, 22);
            this.miColor_Circle.Text = "Color...";
            this.miColor_Circle.Click += new System.EventHandler(this.Click_miColor_Circle);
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
            // menuOnComment
            // 
            this.menuOnComment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont_Cmnt,
            this.miColor_Cmnt});
            this.menuOnComment.Name = "menuOnComment";
            this.menuOnComment.ShowImageMargin = false;
            this.menuOnComment.Size = new System.Drawing.Size(114, 48);
            // 
            // miFont_Cmnt
            // 
            this.miFont_Cmnt.Name = "miFont_Cmnt";
            this.miFont_Cmnt.Size = new System.Drawing.Size(113, 22);
            this.miFont_Cmnt.Text = "Font...";
            this.miFont_Cmnt.Click += new System.EventHandler(this.Click_miFont_Cmnt);
            // 
            // miColor_Cmnt
            // 
            this.miColor_Cmnt.Name = "miColor_Cmnt";
            this.miColor_Cmnt.Size = new System.Drawing.Size(113, 22);
            this.miColor_Cmnt.Text = "Color...";
            this.miColor_Cmnt.Click += new System.EventHandler(this.Click_miColor_Cmnt);
            // 
            // menuOnFlashlight
            // 
            this.menuOnFlashlight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSetAngle_Flashlight,
            this.miHor_Flashlight,
            this.miVer_Flashlight});
            this.menuOnFlashlight.Name = "menuOnFlashlight";
            this.menuOnFlashlight.Size = new System.Drawing.Size(236, 92);
            this.menuOnFlashlight.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnFlashlight);
            // 
            // miSetAngle_Flashlight
            // 
            this.miSetAngle_Flashlight.Name = "miSetAngle_Flashlight";
            this.miSetAngle_Flashlight.Size = new System.Drawing.Size(235, 22);
            this.miSetAngle_Flashlight.Text = "Set angle (degrees)...";
            this.miSetAngle_Flashlight.Click += new System.EventHandler(this.Click_miSetAngle_Flashlight);
            // 
            // miHor_Flashlight
            // 
            this.miHor_Flashlight.Name = "miHor_Flashlight";
            this.miHor_Flashlight.Size = new System.Drawing.Size(235, 22);
            this.miHor_Flashlight.Text = "Horizontal";
            this.miHor_Flashlight.Click += new System.EventHandler(this.Click_miHor_Flashlight);
            // 
            // miVer_Flashlight
            // 
            this.miVer_Flashlight.Name = "miVer_Flashlight";
            this.miVer_Flashlight.Size = new System.Drawing.Size(235, 22);
            this.miVer_Flashlight.Text = "Vertical";
            this.miVer_Flashlight.Click += new System.EventHandler(this.Click_miVer_Flashlight);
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
            this.toolStripSeparator4,
            this.miDefaultView});
            this.menuOnEmpty.Name = "menuOnEmpty";
            this.menuOnEmpty.ShowImageMargin = false;
            this.menuOnEmpty.Size = new System.Drawing.Size(146, 54);
            // 
            // miFont
            // 
            this.miFont.Name = "miFont";
            this.miFont.Size = new System.Drawing.Size(145, 22);
            this.miFont.Text = "Font...";
            this.miFont.Click += new System.EventHandler(this.Click_miFont);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(142, 6);
            // 
            // miDefaultView
            // 
            this.miDefaultView.Name = "miDefaultView";
            this.miDefaultView.Size = new System.Drawing.Size(145, 22);
            this.miDefaultView.Text = "Default view";
            this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
            // 
            // Form_Droplet_Dispersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(761, 607);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Droplet_Dispersion";
            this.ShowIcon = false;
            this.Text = "Dispersion in droplet";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.menuOnCircle.ResumeLayout(false);
            this.menuOnListView.ResumeLayout(false);
            this.menuOnComment.ResumeLayout(false);
            this.menuOnFlashlight.ResumeLayout(false);
            this.menuOnInfo.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
