namespace GeometricOptics
{
    partial class Form_GlassPlate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ContextMenuStrip menuOnFlashlight;
        private System.Windows.Forms.ToolStripMenuItem miHor_Flashlight;
        private System.Windows.Forms.ToolStripMenuItem miVer_Flashlight;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem miRayWidth_Flashlight;
        private System.Windows.Forms.ToolStripMenuItem miRayWidth_1;
        private System.Windows.Forms.ToolStripMenuItem miRayWidth_2;
        private System.Windows.Forms.ContextMenuStrip menuOnListView;
        private System.Windows.Forms.ToolStripMenuItem miModify_ListView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem miDefaultView_ListView;
        private System.Windows.Forms.ContextMenuStrip menuOnComment;
        private System.Windows.Forms.ToolStripMenuItem miFont_Cmnt;
        private System.Windows.Forms.ToolStripMenuItem miColor_Cmnt;
        private System.Windows.Forms.ContextMenuStrip menuOnInfo;
        private System.Windows.Forms.ToolStripMenuItem miModify_Info;
        private System.Windows.Forms.ContextMenuStrip menuOnEmpty;
        private System.Windows.Forms.ToolStripMenuItem miFont;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem miDefaultView;
        private System.Windows.Forms.ContextMenuStrip menuOnGlass;
        private System.Windows.Forms.ToolStripMenuItem miColor_Glass;
        private System.Windows.Forms.ToolStripMenuItem miSetPosition_Flashlight;
        private System.Windows.Forms.ToolStripMenuItem miSetAngle_Degree;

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
            this.menuOnFlashlight = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miHor_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
            this.miVer_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.miRayWidth_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
            this.miRayWidth_1 = new System.Windows.Forms.ToolStripMenuItem();
            this.miRayWidth_2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnListView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_ListView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView_ListView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnComment = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
            this.miColor_Cmnt = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miModify_Info = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miFont = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnGlass = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miColor_Glass = new System.Windows.Forms.ToolStripMenuItem();
            this.miSetPosition_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
            this.miSetAngle_Degree = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnFlashlight.SuspendLayout();
            this.menuOnListView.SuspendLayout();
            this.menuOnComment.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.menuOnGlass.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOnFlashlight
            // 
            this.menuOnFlashlight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSetPosition_Flashlight,
            this.miSetAngle_Degree,
            this.miHor_Flashlight,
            this.miVer_Flashlight,
            this.toolStripSeparator4,
            this.miRayWidth_Flashlight});
            this.menuOnFlashlight.Name = "menuOnFlashlight";
            this.menuOnFlashlight.Size = new System.Drawing.Size(236, 142);
            this.menuOnFlashlight.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnFlashlight);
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
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(232, 6);
            // 
            // miRayWidth_Flashlight
            // 
            this.miRayWidth_Flashlight.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRayWidth_1,
            this.miRayWidth_2});
            this.miRayWidth_Flashlight.Name = "miRayWidth_Flashlight";
            this.miRayWidth_Flashlight.Size = new System.Drawing.Size(235, 22);
            this.miRayWidth_Flashlight.Text = "Ray width";
            this.miRayWidth_Flashlight.DropDownOpening += new System.EventHandler(this.DropDownOpening_miRayWidth);
            // 
            // miRayWidth_1
            // 
            this.miRayWidth_1.Name = "miRayWidth_1";
            this.miRayWidth_1.Size = new System.Drawing.Size(99, 22);
            this.miRayWidth_1.Text = "1";
            this.miRayWidth_1.Click += new System.EventHandler(this.Click_miRayWidth_1);
            // 
            // miRayWidth_2
            // 
            this.miRayWidth_2.Name = "miRayWidth_2";
            this.miRayWidth_2.Size = new System.Drawing.Size(99, 22);
            this.miRayWidth_2.Text = "2";
            this.miRayWidth_2.Click += new System.EventHandler(this.Click_miRayWidth_2);
            // 
            // menuOnListView
            // 
            this.menuOnListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_ListView,
            this.toolStripSeparator1,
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
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(175, 6);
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
            this.toolStripSeparator2,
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
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(142, 6);
            // 
            // miDefaultView
            // 
            this.miDefaultView.Name = "miDefaultView";
            this.miDefaultView.Size = new System.Drawing.Size(145, 22);
            this.miDefaultView.Text = "Default view";
            this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
            // 
            // menuOnGlass
            // 
            this.menuOnGlass.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miColor_Glass});
            this.menuOnGlass.Name = "menuOnGlass";
            this.menuOnGlass.ShowImageMargin = false;
            this.menuOnGlass.Size = new System.Drawing.Size(114, 26);
            // 
            // miColor_Glass
            // 
            this.miColor_Glass.Name = "miColor_Glass";
            this.miColor_Glass.Size = new System.Drawing.Size(113, 22);
            this.miColor_Glass.Text = "Color...";
            this.miColor_Glass.Click += new System.EventHandler(this.Click_miColor_Glass);
            // 
            // miSetPosition_Flashlight
            // 
            this.miSetPosition_Flashlight.Name = "miSetPosition_Flashlight";
            this.miSetPosition_Flashlight.Size = new System.Drawing.Size(235, 22);
            this.miSetPosition_Flashlight.Text = "Set position...";
            this.miSetPosition_Flashlight.Click += new System.EventHandler(this.Click_miSetPosition_Flashlight);
            // 
            // miSetAngle_Degree
            // 
            this.miSetAngle_Degree.Name = "miSetAngle_Degree";
            this.miSetAngle_Degree.Size = new System.Drawing.Size(235, 22);
            this.miSetAngle_Degree.Text = "Set angle (degrees)...";
            this.miSetAngle_Degree.Click += new System.EventHandler(this.Click_miSetAngle_Degree);
            // 
            // Form_GlassPlate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 547);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = nameof(Form_GlassPlate);
            this.ShowIcon = false;
            this.Text = "Glass plate";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.menuOnFlashlight.ResumeLayout(false);
            this.menuOnListView.ResumeLayout(false);
            this.menuOnComment.ResumeLayout(false);
            this.menuOnInfo.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.menuOnGlass.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
