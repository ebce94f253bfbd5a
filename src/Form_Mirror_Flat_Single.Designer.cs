namespace GeometricOptics
{
    partial class Form_Mirror_Flat_Single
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
        this.menuOnMirror = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.miModify_Mirror = new System.Windows.Forms.ToolStripMenuItem();
        this.miResizing_Mirror = new System.Windows.Forms.ToolStripMenuItem();
        this.miResizing_None = new System.Windows.Forms.ToolStripMenuItem();
        this.miResizing_NS = new System.Windows.Forms.ToolStripMenuItem();
        this.miResizing_WE = new System.Windows.Forms.ToolStripMenuItem();
        this.miResizing_Any = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.miHor_Mirror = new System.Windows.Forms.ToolStripMenuItem();
        this.miVer_Mirror = new System.Windows.Forms.ToolStripMenuItem();
        this.menuOnFlashlight = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.miHor_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
        this.miVer_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
        this.miRayWidth_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
        this.miRayWidth_1 = new System.Windows.Forms.ToolStripMenuItem();
        this.miRayWidth_2 = new System.Windows.Forms.ToolStripMenuItem();
        this.miRayColor_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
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
        this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
        this.miSetPosition_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
        this.miSetAngle_Flashlight = new System.Windows.Forms.ToolStripMenuItem();
        this.menuOnMirror.SuspendLayout();
        this.menuOnFlashlight.SuspendLayout();
        this.menuOnListView.SuspendLayout();
        this.menuOnComment.SuspendLayout();
        this.menuOnInfo.SuspendLayout();
        this.menuOnEmpty.SuspendLayout();
        this.SuspendLayout();
        // 
        // menuOnMirror
        // 
        this.menuOnMirror.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Mirror,
            this.miResizing_Mirror,
            this.toolStripSeparator2,
            this.miHor_Mirror,
            this.miVer_Mirror});
        this.menuOnMirror.Name = "menuOnMirror";
        this.menuOnMirror.Size = new System.Drawing.Size(155, 98);
        this.menuOnMirror.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnMirror);
        // 
        // miModify_Mirror
        // 
        this.miModify_Mirror.Name = "miModify_Mirror";
        this.miModify_Mirror.Size = new System.Drawing.Size(154, 22);
        this.miModify_Mirror.Text = "Modify...";
        this.miModify_Mirror.Click += new System.EventHandler(this.Click_miModify_Mirror);
        // 
        // miResizing_Mirror
        // 
        this.miResizing_Mirror.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miResizing_None,
            this.miResizing_NS,
            this.miResizing_WE,
            this.miResizing_Any});
        this.miResizing_Mirror.Name = "miResizing_Mirror";
        this.miResizing_Mirror.Size = new System.Drawing.Size(154, 22);
        this.miResizing_Mirror.Text = "Resizing";
        this.miResizing_Mirror.DropDownOpening += new System.EventHandler(this.DropDownOpening_miResizing);
        // 
        // miResizing_None
        // 
        this.miResizing_None.Name = "miResizing_None";
        this.miResizing_None.Size = new System.Drawing.Size(186, 22);
        this.miResizing_None.Text = "None";
        this.miResizing_None.Click += new System.EventHandler(this.Click_miResizing_None);
        // 
        // miResizing_NS
        // 
        this.miResizing_NS.Name = "miResizing_NS";
        this.miResizing_NS.Size = new System.Drawing.Size(186, 22);
        this.miResizing_NS.Text = "Thickness only";
        this.miResizing_NS.Click += new System.EventHandler(this.Click_miResizing_NS);
        // 
        // miResizing_WE
        // 
        this.miResizing_WE.Name = "miResizing_WE";
        this.miResizing_WE.Size = new System.Drawing.Size(186, 22);
        this.miResizing_WE.Text = "Length only";
        this.miResizing_WE.Click += new System.EventHandler(this.Click_miResizing_WE);
        // 
        // miResizing_Any
        // 
        this.miResizing_Any.Name = "miResizing_Any";
        this.miResizing_Any.Size = new System.Drawing.Size(186, 22);
        this.miResizing_Any.Text = "Any";
        this.miResizing_Any.Click += new System.EventHandler(this.Click_miResizing_Any);
        // 
        // toolStripSeparator2
        // 
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        this.toolStripSeparator2.Size = new System.Drawing.Size(151, 6);
        // 
        // miHor_Mirror
        // 
        this.miHor_Mirror.Name = "miHor_Mirror";
        this.miHor_Mirror.Size = new System.Drawing.Size(154, 22);
        this.miHor_Mirror.Text = "Horizontal";
        this.miHor_Mirror.Click += new System.EventHandler(this.Click_miHor_Mirror);
        // 
        // miVer_Mirror
        // 
        this.miVer_Mirror.Name = "miVer_Mirror";
        this.miVer_Mirror.Size = new System.Drawing.Size(154, 22);
        this.miVer_Mirror.Text = "Vertical";
        this.miVer_Mirror.Click += new System.EventHandler(this.Click_miVer_Mirror);
        // 
        // menuOnFlashlight
        // 
        this.menuOnFlashlight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSetPosition_Flashlight,
            this.miSetAngle_Flashlight,
            this.miHor_Flashlight,
            this.miVer_Flashlight,
            this.toolStripSeparator4,
            this.miRayWidth_Flashlight,
            this.miRayColor_Flashlight});
        this.menuOnFlashlight.Name = "menuOnFlashlight";
        this.menuOnFlashlight.Size = new System.Drawing.Size(236, 164);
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
        // miRayColor_Flashlight
        // 
        this.miRayColor_Flashlight.Name = "miRayColor_Flashlight";
        this.miRayColor_Flashlight.Size = new System.Drawing.Size(235, 22);
        this.miRayColor_Flashlight.Text = "Ray color...";
        this.miRayColor_Flashlight.Click += new System.EventHandler(this.Click_miColor_Ray);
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
            this.toolStripSeparator3,
            this.miDefaultView});
        this.menuOnEmpty.Name = "menuOnEmpty";
        this.menuOnEmpty.ShowImageMargin = false;
        this.menuOnEmpty.Size = new System.Drawing.Size(175, 54);
        // 
        // miFont
        // 
        this.miFont.Name = "miFont";
        this.miFont.Size = new System.Drawing.Size(174, 22);
        this.miFont.Text = "Font (general)...";
        this.miFont.Click += new System.EventHandler(this.Click_miFont);
        // 
        // toolStripSeparator3
        // 
        this.toolStripSeparator3.Name = "toolStripSeparator3";
        this.toolStripSeparator3.Size = new System.Drawing.Size(171, 6);
        // 
        // miDefaultView
        // 
        this.miDefaultView.Name = "miDefaultView";
        this.miDefaultView.Size = new System.Drawing.Size(174, 22);
        this.miDefaultView.Text = "Default view";
        this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
        // 
        // miSetPosition_Flashlight
        // 
        this.miSetPosition_Flashlight.Name = "miSetPosition_Flashlight";
        this.miSetPosition_Flashlight.Size = new System.Drawing.Size(235, 22);
        this.miSetPosition_Flashlight.Text = "Set position...";
        this.miSetPosition_Flashlight.Click += new System.EventHandler(this.Click_miSetPosition_Flashlight);
        // 
        // miSetAngle_Flashlight
        // 
        this.miSetAngle_Flashlight.Name = "miSetAngle_Flashlight";
        this.miSetAngle_Flashlight.Size = new System.Drawing.Size(235, 22);
        this.miSetAngle_Flashlight.Text = "Set angle (degrees)...";
        this.miSetAngle_Flashlight.Click += new System.EventHandler(this.Click_miSetAngle_Flashlight);
        // 
        // Form_Mirror_Flat_Single
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(604, 427);
        this.DoubleBuffered = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "Form_Mirror_Flat_Single";
        this.ShowIcon = false;
        this.Text = "Flat mirror";
        this.Load += new System.EventHandler(this.OnLoad);
        this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
        this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
        this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
        this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
        this.menuOnMirror.ResumeLayout(false);
        this.menuOnFlashlight.ResumeLayout(false);
        this.menuOnListView.ResumeLayout(false);
        this.menuOnComment.ResumeLayout(false);
        this.menuOnInfo.ResumeLayout(false);
        this.menuOnEmpty.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion

    private MoveGraphLibrary.Mover mover;
    private System.Drawing.Point ptMouse_Down;
    private System.Drawing.Point ptMouse_Up;
    private System.Drawing.Font fntSelected;
    private System.Collections.Generic.List<System.Drawing.PointF> ptsRay = new System.Collections.Generic.List<System.Drawing.PointF>();
    private System.Drawing.Pen penRay = new System.Drawing.Pen(System.Drawing.Color.Red);
    private System.Drawing.Pen penAuxi = new System.Drawing.Pen(System.Drawing.Color.DarkGray);
    private double lenLong = 5000;
    private string txtInfo = "All objects are movable.\nFlashlight and mirror are rotatable.\nOnly" +
            " flashlight is non-resizable.\nMenu can be called at any place.";

    private Mirror_Flat mirror;
    private Flashlight flash_light;
    private MoveGraphLibrary.ListView_GR listParams;
    private MoveGraphLibrary.Comment_ToRectangle cmntPressed;
    private MoveGraphLibrary.Info_Resizable info;
    private System.Windows.Forms.ContextMenuStrip menuOnMirror;
    private System.Windows.Forms.ToolStripMenuItem miModify_Mirror;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem miHor_Mirror;
    private System.Windows.Forms.ToolStripMenuItem miVer_Mirror;
    private System.Windows.Forms.ContextMenuStrip menuOnFlashlight;
    private System.Windows.Forms.ToolStripMenuItem miHor_Flashlight;
    private System.Windows.Forms.ToolStripMenuItem miVer_Flashlight;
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
    private System.Windows.Forms.ToolStripMenuItem miDefaultView;
    private bool bAfterInit = false;
    private bool bRestored = false;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripMenuItem miRayColor_Flashlight;
    private System.Windows.Forms.ToolStripMenuItem miRayWidth_Flashlight;
    private System.Windows.Forms.ToolStripMenuItem miRayWidth_1;
    private System.Windows.Forms.ToolStripMenuItem miRayWidth_2;
    private System.Windows.Forms.ToolStripMenuItem miResizing_Mirror;
    private System.Windows.Forms.ToolStripMenuItem miResizing_None;
    private System.Windows.Forms.ToolStripMenuItem miResizing_NS;
    private System.Windows.Forms.ToolStripMenuItem miResizing_WE;
    private System.Windows.Forms.ToolStripMenuItem miResizing_Any;
    private System.Windows.Forms.ToolStripMenuItem miSetPosition_Flashlight;
    private System.Windows.Forms.ToolStripMenuItem miSetAngle_Flashlight;
    }
}
