using System.Drawing;
using System.Windows.Forms;

namespace GeometricOptics
{
   partial class Form_Lens_DoubleConcave_Image : Form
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
         if(disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private ContextMenuStrip menuOnLens;
      private ToolStripMenuItem miModify_Lens;

      private ContextMenuStrip menuOnListView;
      private ToolStripMenuItem miModify_ListView;
      private ToolStripSeparator toolStripSeparator1;
      private ToolStripMenuItem miDefaultView_ListView;

      private ContextMenuStrip menuOnInfo;
      private ToolStripMenuItem miModify_Info;
      private ContextMenuStrip menuOnEmpty;
      private ToolStripMenuItem miFont;
      private ToolStripSeparator toolStripSeparator2;
      private ToolStripMenuItem miRayColor;
      private ToolStripMenuItem miRayWidth;
      private ToolStripMenuItem miRayWidth_1;
      private ToolStripMenuItem miRayWidth_2;
      private ToolStripMenuItem miArrowsOnRays;
      private ToolStripMenuItem miRayImaginary_Color;
      private ToolStripSeparator toolStripSeparator4;
      private ToolStripMenuItem miDefaultView;

      private ContextMenuStrip menuOnArrow;
      private ToolStripMenuItem miColor_Arrow;
      private ToolStripSeparator toolStripSeparator5;
      private ToolStripMenuItem miPrecisePositioning_Arrow;

      MoveGraphLibrary.Mover mover;
      Point ptMouse_Down, ptMouse_Up;
      Font fntSelected;

      Lens_DoubleConcave lens;
      ArrowVertical arrow;
      ArrowVertical arrowImage;
      Color clrArrowImage;

      Color clrFocus;

      MoveGraphLibrary.ListView_GR listLens, listRays, listPressed;

      SolidBrush brushArrows;

      // Recalculation fields.
      bool bImageTheory;
      float distArrow, hArrow, dist_ImageTheory, h_ImageTheory, distTheoryForList;
      float cxImage;
      PointF ptCross_12, ptCross_13, ptCross_23, ptImageNearestToTheory;

      MoveGraphLibrary.Info_Resizable info;

      bool bAfterInit, bRestored;

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.menuOnLens = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.miModify_Lens = new System.Windows.Forms.ToolStripMenuItem();
         this.menuOnListView = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.miModify_ListView = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.miDefaultView_ListView = new System.Windows.Forms.ToolStripMenuItem();
         this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.miModify_Info = new System.Windows.Forms.ToolStripMenuItem();
         this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.miFont = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.miArrowsOnRays = new System.Windows.Forms.ToolStripMenuItem();
         this.miRayWidth = new System.Windows.Forms.ToolStripMenuItem();
         this.miRayWidth_1 = new System.Windows.Forms.ToolStripMenuItem();
         this.miRayWidth_2 = new System.Windows.Forms.ToolStripMenuItem();
         this.miRayColor = new System.Windows.Forms.ToolStripMenuItem();
         this.miRayImaginary_Color = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
         this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
         this.menuOnArrow = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.miColor_Arrow = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
         this.miPrecisePositioning_Arrow = new System.Windows.Forms.ToolStripMenuItem();
         this.menuOnLens.SuspendLayout();
         this.menuOnListView.SuspendLayout();
         this.menuOnInfo.SuspendLayout();
         this.menuOnEmpty.SuspendLayout();
         this.menuOnArrow.SuspendLayout();
         this.SuspendLayout();
         // 
         // menuOnLens
         // 
         this.menuOnLens.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miModify_Lens});
         this.menuOnLens.Name = "menuOnListView";
         this.menuOnLens.ShowImageMargin = false;
         this.menuOnLens.Size = new System.Drawing.Size(128, 48);
         // 
         // miModify_Lens
         // 
         this.miModify_Lens.Name = "miModify_Lens";
         this.miModify_Lens.Size = new System.Drawing.Size(127, 22);
         this.miModify_Lens.Text = "Modify...";
         this.miModify_Lens.Click += new System.EventHandler(this.Click_miModify_Lens);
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
            this.miArrowsOnRays,
            this.miRayWidth,
            this.miRayColor,
            this.miRayImaginary_Color,
            this.toolStripSeparator4,
            this.miDefaultView});
         this.menuOnEmpty.Name = "menuOnEmpty";
         this.menuOnEmpty.ShowCheckMargin = true;
         this.menuOnEmpty.ShowImageMargin = false;
         this.menuOnEmpty.Size = new System.Drawing.Size(239, 148);
         this.menuOnEmpty.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnEmpty);
         // 
         // miFont
         // 
         this.miFont.Name = "miFont";
         this.miFont.Size = new System.Drawing.Size(238, 22);
         this.miFont.Text = "Font...";
         this.miFont.Click += new System.EventHandler(this.Click_miFont);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         this.toolStripSeparator2.Size = new System.Drawing.Size(235, 6);
         // 
         // miArrowsOnRays
         // 
         this.miArrowsOnRays.Name = "miArrowsOnRays";
         this.miArrowsOnRays.Size = new System.Drawing.Size(238, 22);
         this.miArrowsOnRays.Text = "Show arrows on rays";
         this.miArrowsOnRays.Click += new System.EventHandler(this.Click_miArrowsOnRays);
         // 
         // miRayWidth
         // 
         this.miRayWidth.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRayWidth_1,
            this.miRayWidth_2});
         this.miRayWidth.Name = "miRayWidth";
         this.miRayWidth.Size = new System.Drawing.Size(238, 22);
         this.miRayWidth.Text = "Ray width";
         this.miRayWidth.DropDownOpening += new System.EventHandler(this.DropDownOpening_miRayWidth);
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
         // miRayColor
         // 
         this.miRayColor.Name = "miRayColor";
         this.miRayColor.Size = new System.Drawing.Size(238, 22);
         this.miRayColor.Text = "Ray color...";
         this.miRayColor.Click += new System.EventHandler(this.Click_miColor_Ray);
         // 
         // miRayImaginary_Color
         // 
         this.miRayImaginary_Color.Name = "miRayImaginary_Color";
         this.miRayImaginary_Color.Size = new System.Drawing.Size(238, 22);
         this.miRayImaginary_Color.Text = "Imaginable ray color...";
         this.miRayImaginary_Color.Click += new System.EventHandler(this.Click_miColor_RayImaginable);
         // 
         // toolStripSeparator4
         // 
         this.toolStripSeparator4.Name = "toolStripSeparator4";
         this.toolStripSeparator4.Size = new System.Drawing.Size(235, 6);
         // 
         // miDefaultView
         // 
         this.miDefaultView.Name = "miDefaultView";
         this.miDefaultView.Size = new System.Drawing.Size(238, 22);
         this.miDefaultView.Text = "Default view";
         this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
         // 
         // menuOnArrow
         // 
         this.menuOnArrow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miColor_Arrow});
         this.menuOnArrow.Name = "menuOnArrow";
         this.menuOnArrow.ShowImageMargin = false;
         this.menuOnArrow.Size = new System.Drawing.Size(114, 26);
         // 
         // miColor_Arrow
         // 
         this.miColor_Arrow.Name = "miColor_Arrow";
         this.miColor_Arrow.Size = new System.Drawing.Size(113, 22);
         this.miColor_Arrow.Text = "Color...";
         this.miColor_Arrow.Click += new System.EventHandler(this.Click_miArrow_Color);
         // 
         // toolStripSeparator5
         // 
         this.toolStripSeparator5.Name = "toolStripSeparator5";
         this.toolStripSeparator5.Size = new System.Drawing.Size(194, 6);
         // 
         // miPrecisePositioning_Arrow
         // 
         this.miPrecisePositioning_Arrow.Name = "miPrecisePositioning_Arrow";
         this.miPrecisePositioning_Arrow.Size = new System.Drawing.Size(197, 22);
         this.miPrecisePositioning_Arrow.Text = "Precise positioning...";
         // 
         // Form_Lens_DoubleConcave_Image
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(804, 507);
         this.DoubleBuffered = true;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = Form_Lens_DoubleConcave_Image.strAddRegKey;
         this.ShowIcon = false;
         this.Text = "Image in double concave lens";
         this.Load += new System.EventHandler(this.OnLoad);
         this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
         this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
         this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
         this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
         this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
         this.menuOnLens.ResumeLayout(false);
         this.menuOnListView.ResumeLayout(false);
         this.menuOnInfo.ResumeLayout(false);
         this.menuOnEmpty.ResumeLayout(false);
         this.menuOnArrow.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion
   }
}
