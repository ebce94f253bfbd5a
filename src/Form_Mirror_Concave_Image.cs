/*
 * Displays a concave mirror and an upright arrow, draws up to four reflected rays from the arrow's
 * location, and compares where those rays cross with the image given by the mirror equations. The
 * Mover drags every object: mouse-down presses the caught object and saves the other's position,
 * mouse-move recalculates rays, and mouse-up either undoes an illegal drop or picks a context
 * menu. CalculateRays fills the four ray lists and then ListRaysUpdate fills the table that
 * OnPaint draws. Settings and objects are kept in the current user's registry; OnLoad restores or
 * builds defaults before computing rays and registering objects with the mover.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;
namespace GeometricOptics {
	public class Form_Mirror_Concave_Image : Form {
		/// <summary>
		/// Appended to Form_Main.strRegKey to form the registry subkey that holds this form's
		/// settings.
		/// </summary>
		private const string strAddRegKey = "Form_Mirror_Concave_Image";
		/// <summary>
		/// Registry value name for the 19-string array of form-level settings.
		/// </summary>
		private const string nameMain = "MainParams";
		private System.ComponentModel.IContainer components;
		private ContextMenuStrip menuOnMirror;
		private ToolStripMenuItem miModify_Mirror;
		private ContextMenuStrip menuOnListView;
		private ToolStripMenuItem miModify_ListView;
		private ContextMenuStrip menuOnInfo;
		private ToolStripMenuItem miModify_Info;
		private ContextMenuStrip menuOnEmpty;
		private ToolStripMenuItem miFont;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem miDefaultView;
		private ToolStripMenuItem miRayColor;
		private ToolStripMenuItem miRayWidth;
		private ToolStripMenuItem miRayWidth_1;
		private ToolStripMenuItem miRayWidth_2;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem miDefaultView_ListView;
		private ToolStripMenuItem miRayImaginary_Color;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem miArrowsOnRays;
		private ContextMenuStrip menuOnArrow;
		private ToolStripMenuItem miColor_Arrow;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem miPrecisePositioning_Arrow;
		private Mover mover;
		/// <summary>
		/// Used to tell a click from a drag (3 pixels or less) and as the screen anchor for showing
		/// context menus.
		/// </summary>
		private Point ptMouse_Down;
		/// <summary>
		/// Dialogs opened from context menus are placed at this point.
		/// </summary>
		private Point ptMouse_Up;
		private Pen penAuxi = new Pen(Color.DarkGray);
		private Pen penRay = new Pen(Color.Red);
		/// <summary>
		/// Length of the two sides of the filled triangle drawn on a ray by ArrowOnRay.
		/// </summary>
		private double sideArrow = 12.0;
		private bool bShowArrowsOnRays = true;
		/// <summary>
		/// Given a dashed style in the constructor; draws the extension of reflected rays behind
		/// the mirror.
		/// </summary>
		private Pen penRayImaginable = new Pen(Color.Blue);
		private Font fntSelected;
		private Mirror_Concave mirror;
		private ArrowVertical arrow;
		/// <summary>
		/// Rebuilt on every paint from the theoretical image distance and height.
		/// </summary>
		private ArrowVertical arrowImage;
		/// <summary>
		/// Kept halfway between the arrow color and white, so the image arrow is a paler copy of
		/// the object arrow.
		/// </summary>
		private Color clrArrowImage;
		private ListView_GR listMirror;
		private ListView_GR listRays;
		/// <summary>
		/// The list last pressed with the mouse; the list context menu commands act on it.
		/// </summary>
		private ListView_GR listPressed;
		private SolidBrush brushArrows;
		/// <summary>
		/// Result of Mirror_Concave.ImageByEquations; when false the image row and the nearest-row
		/// mark stay blank.
		/// </summary>
		private bool bImageTheory;
		private float distArrow;
		private float hArrow;
		private float dist_ImageTheory;
		private float h_ImageTheory;
		/// <summary>
		/// Table row whose ray intersection lies horizontally closest to the theoretical image; -1
		/// when none is found.
		/// </summary>
		private int iRow_NearestImage = -1;
		private float dxMin = 4000f;
		/// <summary>
		/// Intersection points filled by UpdateListRow; set to (-1, -1) when either ray is missing.
		/// </summary>
		private PointF ptCross_12;
		private PointF ptCross_13;
		private PointF ptCross_14;
		private PointF ptCross_23;
		private PointF ptCross_24;
		private PointF ptCross_34;
		/// <summary>
		/// Arrow positions with X greater than Point_M.X minus this value produce no rays at all.
		/// </summary>
		private float minToMirror = 15f;
		/// <summary>
		/// Each ray list holds either no points or three: the arrow location, the hit point on the
		/// mirror, and a point 4000 pixels along the reflected direction.
		/// </summary>
		private List<PointF> ptsRay_1_Horizontal = new List<PointF>();
		private List<PointF> ptsRay_2_ToM = new List<PointF>();
		private List<PointF> ptsRay_3_ThroughF = new List<PointF>();
		private List<PointF> ptsRay_4_AlongRadius = new List<PointF>();
		/// <summary>
		/// End of a ray's backward extension behind the mirror; updated only while the arrow is
		/// right of the focal point, the same case in which DrawRay uses it.
		/// </summary>
		private PointF ptRay_1_FarRight;
		private PointF ptRay_2_FarRight;
		private PointF ptRay_3_FarRight;
		private PointF ptRay_4_FarRight;
		private string txtInfo = "Arrow can be moved along the mirror axis." +
			"\nArrow height is changed by moving its arrow point." +
			"\nMenu can be called at any place.";
		private Info_Resizable info;
		/// <summary>
		/// Becomes true at the end of OnLoad; until then RenewMover does not invalidate.
		/// </summary>
		private bool bAfterInit;
		/// <summary>
		/// Set only when every object and the font were read from the registry.
		/// </summary>
		private bool bRestored;

		/// <summary>
		/// Saved as the first registry string; a stored value with another version is ignored and
		/// defaults are used.
		/// </summary>
		private int m_version = 801;

		public Form_Mirror_Concave_Image() {
			InitializeComponent();
			mover = new Mover(this);
			fntSelected = this.Font;
			// The brush that fills arrowheads on rays starts with the ray pen's color, and the
			// color dialog keeps the two equal.
			brushArrows = new SolidBrush(penRay.Color);
			penRayImaginable.DashStyle = DashStyle.Dash;
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.menuOnMirror = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miModify_Mirror = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnListView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miModify_ListView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.miDefaultView_ListView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miModify_Info = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miFont = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.miRayColor = new System.Windows.Forms.ToolStripMenuItem();
			this.miRayWidth = new System.Windows.Forms.ToolStripMenuItem();
			this.miRayWidth_1 = new System.Windows.Forms.ToolStripMenuItem();
			this.miRayWidth_2 = new System.Windows.Forms.ToolStripMenuItem();
			this.miArrowsOnRays = new System.Windows.Forms.ToolStripMenuItem();
			this.miRayImaginary_Color = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnArrow = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miColor_Arrow = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.miPrecisePositioning_Arrow = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOnMirror.SuspendLayout();
			this.menuOnListView.SuspendLayout();
			this.menuOnInfo.SuspendLayout();
			this.menuOnEmpty.SuspendLayout();
			this.menuOnArrow.SuspendLayout();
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
			this.menuOnEmpty.Size = new System.Drawing.Size(257, 170);
			this.menuOnEmpty.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnEmpty);
			// 
			// miFont
			// 
			this.miFont.Name = "miFont";
			this.miFont.Size = new System.Drawing.Size(256, 22);
			this.miFont.Text = "Font...";
			this.miFont.Click += new System.EventHandler(this.Click_miFont);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(253, 6);
			// 
			// miRayColor
			// 
			this.miRayColor.Name = "miRayColor";
			this.miRayColor.Size = new System.Drawing.Size(256, 22);
			this.miRayColor.Text = "Ray color...";
			this.miRayColor.Click += new System.EventHandler(this.Click_miColor_Ray);
			// 
			// miRayWidth
			// 
			this.miRayWidth.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miRayWidth_1,
			this.miRayWidth_2});
			this.miRayWidth.Name = "miRayWidth";
			this.miRayWidth.Size = new System.Drawing.Size(256, 22);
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
			// miArrowsOnRays
			// 
			this.miArrowsOnRays.Name = "miArrowsOnRays";
			this.miArrowsOnRays.Size = new System.Drawing.Size(256, 22);
			this.miArrowsOnRays.Text = "Show arrows on rays";
			this.miArrowsOnRays.Click += new System.EventHandler(this.Click_miArrowsOnRays);
			// 
			// miRayImaginary_Color
			// 
			this.miRayImaginary_Color.Name = "miRayImaginary_Color";
			this.miRayImaginary_Color.Size = new System.Drawing.Size(256, 22);
			this.miRayImaginary_Color.Text = "Ray color behind mirror...";
			this.miRayImaginary_Color.Click += new System.EventHandler(this.Click_miColor_RayImaginable);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(253, 6);
			// 
			// miDefaultView
			// 
			this.miDefaultView.Name = "miDefaultView";
			this.miDefaultView.Size = new System.Drawing.Size(256, 22);
			this.miDefaultView.Text = "Default view";
			this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
			// 
			// menuOnArrow
			// 
			this.menuOnArrow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miColor_Arrow,
			this.toolStripSeparator3,
			this.miPrecisePositioning_Arrow});
			this.menuOnArrow.Name = "menuOnArrow";
			this.menuOnArrow.ShowImageMargin = false;
			this.menuOnArrow.Size = new System.Drawing.Size(198, 54);
			this.menuOnArrow.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnArrow);
			// 
			// miColor_Arrow
			// 
			this.miColor_Arrow.Name = "miColor_Arrow";
			this.miColor_Arrow.Size = new System.Drawing.Size(197, 22);
			this.miColor_Arrow.Text = "Color...";
			this.miColor_Arrow.Click += new System.EventHandler(this.Click_miArrow_Color);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(194, 6);
			// 
			// miPrecisePositioning_Arrow
			// 
			this.miPrecisePositioning_Arrow.Name = "miPrecisePositioning_Arrow";
			this.miPrecisePositioning_Arrow.Size = new System.Drawing.Size(197, 22);
			this.miPrecisePositioning_Arrow.Text = "Precise positioning...";
			this.miPrecisePositioning_Arrow.Click += new System.EventHandler(this.Click_miArrow_PrecisePositioning);
			// 
			// Form_Mirror_Concave_Image
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(849, 621);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_Mirror_Concave_Image";
			this.ShowIcon = false;
			this.Text = "Image in concave mirror";
			this.Load += new System.EventHandler(this.OnLoad);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.menuOnMirror.ResumeLayout(false);
			this.menuOnListView.ResumeLayout(false);
			this.menuOnInfo.ResumeLayout(false);
			this.menuOnEmpty.ResumeLayout(false);
			this.menuOnArrow.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void OnLoad(object sender, System.EventArgs e) {
			// Restoring must come first: DefaultView is called only if it failed, and both must
			// finish before CalculateRays and RenewMover use the objects.
			RestoreFromRegistry();
			if(!bRestored) {
				DefaultView();
			}
			CalculateRays();
			RenewMover();
			bAfterInit = true;
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e) {
			// Tuning forms are closed before the objects write their state to the registry.
			CloseTuningForms();
			SaveIntoRegistry();
		}

		private void DefaultView() {
			Spaces spaces = new Spaces(this);
			ClientSize = new Size(900, 650);
			// Every call builds new objects, so callers must then call RenewMover so the mover
			// stops holding the old ones.
			info = new Info_Resizable(this, mover,
				new PointF(spaces.FormSideSpace, spaces.FormTopSpace),
				txtInfo, fntSelected);
			info.BackColor = Color.LightYellow;
			mirror = new Mirror_Concave(this, mover, new PointF(800, 270),
				470, 380, 0, Color.LightBlue);
			mirror.Font_PointNames = fntSelected;
			mirror.Rotatable = false;
			mirror.ShowAuxiLines_All = false;
			mirror.ShowNames_All = false;
			mirror.ShowMarks_All = false;
			mirror.ShowMark_F = true;
			mirror.ShowMark_C = true;
			mirror.ShowName_F = true;
			mirror.ShowName_C = true;
			PointF ptsCenter = mirror.Center;
			Color color = Color.Blue;
			clrArrowImage = Auxi_Colours.IntermediateClr(0.5, color, Color.White);
			// The arrow starts at a quarter of the mirror center's X, 60 pixels above the axis,
			// with its base on the axis line.
			arrow = new ArrowVertical(this, mover, new PointF(ptsCenter.X / 4f,
				ptsCenter.Y - 60f), ptsCenter.Y, color, 100);
			// The mirror list is placed 70 pixels right of the info area.
			ListMirror_default_view(new PointF(info.Right + 70, 20));
			ListRays_default_view(new PointF(210, 450));
		}

		private void ListMirror_default_view(PointF ptLT) {
			string[] astrColName = new string[] { "Mirror", "   " };
			// Row order here must match the row indices used by ListMirrorUpdate.
			string[] astrInfo = new string[] {
				"Radius of curvature (R)", mirror.RadiusCurvature.ToString("F2"),
				"Mirror diameter", mirror.Diameter.ToString("F2"),
				"Sagitta (s)", mirror.Sagitta.ToString("F2"),
				"s / R ratio", (mirror.Sagitta / mirror.RadiusCurvature).ToString("F3"),
				"Focal length (f = R/2)", (mirror.RadiusCurvature / 2).ToString("F2")
			};
			Font fnt = Auxi_Common.FontZoomed(fntSelected, 1.2);
			listMirror = new ListView_GR(this, mover, new RectangleF(
				ptLT.X, ptLT.Y, 300, 200), astrColName, fnt, astrInfo, fntSelected, -1);
			listMirror.MaximumHeightLimit = ListMaxHeight.None;
			listMirror.OptimalHeight();
			listMirror.OptimalWidth();
			listMirror.Width = listMirror.ColumnsSumWidth + 20;
			listMirror.ShowVerGrid = true;
		}

		/// <summary>
		/// Rewrites column 1 of the mirror list; the focal length is half the radius, so R = 400
		/// shows 200.00.
		/// </summary>
		public void ListMirrorUpdate() {
			listMirror.Subitem(0, 1, mirror.RadiusCurvature.ToString("F2"));
			listMirror.Subitem(1, 1, mirror.Diameter.ToString("F2"));
			listMirror.Subitem(2, 1, mirror.Sagitta.ToString("F2"));
			listMirror.Subitem(3, 1, (mirror.Sagitta / mirror.RadiusCurvature).ToString("F3"));
			listMirror.Subitem(4, 1, (mirror.RadiusCurvature / 2).ToString("F2"));
		}

		private void ListRays_default_view(PointF ptLT) {
			string[] astrColName = new string[] {
				"Object and image", "Distance\nfrom mirror", "Height", "Nearest\nto ideal"};
			// Rows 0 and 1 hold the arrow and theoretical image; rows 2 to 7 are the ray pairs in
			// the order ListRaysUpdate passes them to UpdateListRow. The blank cells are filled
			// later.
			string[] astrInfo = new string[] {
				"Arrow", "   ", "   ", "   ",
				"Image (ideal)", "   ", "   ", "   ",
				"Intersection (rays 1 - 2)", "   ", "   ", "   ",
				"Intersection (rays 1 - 3)", "   ", "   ", "   ",
				"Intersection (rays 1 - 4)", "   ", "   ", "   ",
				"Intersection (rays 2 - 3)", "   ", "   ", "   ",
				"Intersection (rays 2 - 4)", "   ", "   ", "   ",
				"Intersection (rays 3 - 4)", "   ", "   ", "   "
			};
			Font fnt = Auxi_Common.FontZoomed(fntSelected, 1.2);
			listRays = new ListView_GR(this, mover, new RectangleF(
				ptLT.X, ptLT.Y, 300, 200), astrColName, fnt, astrInfo, fntSelected, -1);
			listRays.MaximumHeightLimit = ListMaxHeight.None;
			listRays.OptimalHeight();
			listRays.OptimalWidth();
			listRays.Width = listRays.ColumnsSumWidth + 16;
			listRays.ShowVerGrid = true;
			listRays.UnderlinedItems = new int[] { 1 };
		}

		public void RenewMover() {
			// The mover is cleared and refilled so it holds only the current objects, which is
			// needed after any of them is replaced.
			mover.Clear();
			mirror.IntoMover(mover, 0);
			arrow.IntoMover(mover, 0);
			listMirror.IntoMover(mover, 0);
			listRays.IntoMover(mover, 0);
			info.IntoMover(mover, 0);
			if(bAfterInit) {
				this.Invalidate();
			}
		}

		private void OnPaint(object sender, PaintEventArgs e) {
			Graphics grfx = e.Graphics;
			PointF ptFocal = mirror.FocalPoint;
			mirror.Draw(grfx);
			PointF ptsCenter = mirror.Center;
			float yAxis = ptsCenter.Y;
			// The optical axis is drawn as a horizontal line through the mirror center across the
			// whole client width.
			grfx.DrawLine(penAuxi, 0, yAxis, ClientSize.Width, yAxis);
			arrow.Draw(grfx);
			DrawRay(grfx, ptsRay_1_Horizontal, ptRay_1_FarRight, "1");
			DrawRay(grfx, ptsRay_2_ToM, ptRay_2_FarRight, "2");
			DrawRay(grfx, ptsRay_3_ThroughF, ptRay_3_FarRight, "3");
			DrawRay(grfx, ptsRay_4_AlongRadius, ptRay_4_FarRight, "4");
			// The image arrow is drawn only when rays are computed (arrow far enough from the
			// mirror) and the equations gave an image.
			if(arrow.Location.X <= mirror.Point_M.X - minToMirror && bImageTheory) {
				float x = mirror.Point_M.X - dist_ImageTheory;
				float y;
				// The image is placed on the same side of the axis as the arrow's location, at the
				// theoretical height from Point_M.Y.
				if(arrow.Location.Y < mirror.Point_M.Y) {
					y = mirror.Point_M.Y - h_ImageTheory;
				} else {
					y = mirror.Point_M.Y + h_ImageTheory;
				}
				PointF pt = new PointF(x, y);
				arrowImage = new ArrowVertical(this, mover, pt, mirror.Point_M.Y,
					clrArrowImage, 2000);
				float hImage = arrowImage.Height;
				// The arrowhead is scaled by the height ratio; an image twice as tall as the
				// object gets a head twice as high.
				double coef = hImage / arrow.Height;
				arrowImage.ArrowHeadHeight = (float)(arrowImage.ArrowHeadHeight * coef);
				arrowImage.Draw(grfx);
			}
			listMirror.Draw(grfx);
			listRays.Draw(grfx);
			info.Draw(grfx);
		}

		private void DrawRay(Graphics grfx, List<PointF> pts, PointF ptFarRight,
			string strName) {
			// Draws all segments of a three-point ray, labels it, and adds the dashed backward
			// extension when needed.
			PointF ptText;
			double distArrow = 30;
			// Empty ray lists are skipped, so rays rejected by CalculateRays are not drawn.
			if(pts.Count > 2) {
				for(int i = 0; i < pts.Count - 1; i++) {
					grfx.DrawLine(penRay, pts[i], pts[i + 1]);
				}
				// The ray's number is written 30 pixels from the mirror hit point back toward the
				// arrow.
				ptText = Auxi_Geometry.PointToPoint(pts[1],
					Auxi_Geometry.Angle(pts[1], pts[0]), distArrow);
				// An arrowhead is put midway on the incident segment only when that segment is
				// longer than 60 pixels, so it never covers the label.
				if(bShowArrowsOnRays && Auxi_Geometry.Distance(pts[0], pts[1]) > 2 * distArrow) {
					ArrowOnRay(grfx, pts[0], pts[1], 0.5);
				}
				Auxi_Drawing.Text(grfx, strName, fntSelected, 0, penRay.Color,
					ptText, TextBasis.M);
				PointF ptFocal = mirror.FocalPoint;
				// With the arrow between the focal point and the mirror the reflected rays
				// diverge, so each is extended behind the mirror to ptFarRight.
				if(ptFocal.X < arrow.Location.X) {
					grfx.DrawLine(penRayImaginable, pts[1], ptFarRight);
				}
			}
		}

		private void ArrowOnRay(Graphics grfx, PointF ptFrom, PointF ptTo,
			double coefAlong) {
			// Builds a triangle whose apex lies at fraction coefAlong between the two points,
			// pointing along the ray.
			double lenRay = Auxi_Geometry.Distance(ptFrom, ptTo);
			double radRay = Auxi_Geometry.Angle(ptFrom, ptTo);
			PointF ptApex = Auxi_Geometry.PointOnLine(ptFrom, ptTo, coefAlong);
			// The two base corners lie sideArrow away from the apex at 160 degrees (8π/9) either
			// side of the ray direction.
			PointF[] ptsArrow = new PointF[] {
				ptApex,
				Auxi_Geometry.PointToPoint(ptApex, radRay + 8 * Math.PI / 9, sideArrow),
				Auxi_Geometry.PointToPoint(ptApex, radRay - 8 * Math.PI / 9, sideArrow)
			};
			grfx.FillPolygon(brushArrows, ptsArrow);
		}

		private void OnMouseDown(object sender, MouseEventArgs e) {
			ptMouse_Down = e.Location;
			if(mover.Catch(e.Location, e.Button)) {
				GraphicalObject gobj = mover.CaughtSource;
				int catchedNode = mover.CaughtNode;
				// Whichever of mirror and arrow is caught, the other one's position is saved, so
				// ForcedRelocation can return both to where they were.
				if(gobj is Mirror_Concave) {
					arrow.SavePosition();
					(gobj as Mirror_Concave).Press(e.Location, e.Button, catchedNode);
				} else if(gobj is ArrowVertical) {
					mirror.SavePosition();
					(gobj as ArrowVertical).Press(e.Location, e.Button, catchedNode);
				} else if(gobj is ListView_GR) {
					listPressed = gobj as ListView_GR;
					listPressed.Press(e.Location, e.Button, catchedNode);
				} else if(gobj is Info_Resizable) {
					info.Press(e.Location, e.Button, catchedNode);
				}
			}
			// Cleared on every press so that a later assignment in OnMouseUp always changes the
			// property and fires OnContextMenuChanged, even for the same menu.
			this.ContextMenuStrip = null;
		}

		private void OnMouseUp(object sender, MouseEventArgs e) {
			ptMouse_Up = e.Location;
			double distUpDown = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
			int catched;
			int iNode;
			// Release returns true only when an object had been caught.
			if(mover.Release(out catched, out iNode)) {
				GraphicalObject goReleased = mover.ReleasedSource;
				if(e.Button == MouseButtons.Left) {
					// A left-button drop that leaves the arrow in the forbidden zone puts both
					// objects back, then rays and mover are refreshed.
					if(ForcedRelocation()) {
						CalculateRays();
						RenewMover();
						return;
					}
				} else if(e.Button == MouseButtons.Right && distUpDown <= 3.0) {
					if(goReleased is Mirror_Concave) {
						this.ContextMenuStrip = menuOnMirror;
						return;
					} else if(goReleased is ListView_GR) {
						this.ContextMenuStrip = menuOnListView;
						return;
					} else if(goReleased is ArrowVertical) {
						this.ContextMenuStrip = menuOnArrow;
						return;
					} else if(goReleased is Info_Resizable) {
						this.ContextMenuStrip = menuOnInfo;
						return;
					}
				}
			} else if(e.Button == MouseButtons.Right && distUpDown <= 3.0) {
				// A right click on no object opens the general menu.
				this.ContextMenuStrip = menuOnEmpty;
			}
		}

		private void OnMouseMove(object sender, MouseEventArgs e) {
			if(mover.Move(e.Location)) {
				GraphicalObject gobj = mover.CaughtSource;
				if(gobj is Mirror_Concave) {
					ListMirrorUpdate();
					// While the mirror is dragged the arrow keeps its offset from the axis: the
					// difference between its first and fourth points becomes the offset of its
					// location from the new axis height.
					PointF[] ptsArrow = arrow.Points;
					float dyArrow = ptsArrow[0].Y - ptsArrow[3].Y;
					arrow.Location = new PointF(ptsArrow[0].X, mirror.Center.Y + dyArrow);
					CalculateRays();
				} else if(gobj is ArrowVertical) {
					CalculateRays();
				}
				this.Invalidate();
			}
		}

		private void OnContextMenuChanged(object sender, EventArgs e) {
			// Assigning a menu in OnMouseUp lands here; it is shown at the mouse-down point
			// converted to screen coordinates.
			if(this.ContextMenuStrip != null) {
				CloseTuningForms();
				this.ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
			}
		}

		private void CloseTuningForms() {
			listMirror.CloseTuningForm();
			listRays.CloseTuningForm();
			info.CloseTuningForm();
			mirror.CloseTuningForm();
		}

		public bool ForcedRelocation() {
			bool relocated = false;
			GraphicalObject gobj = mover.ReleasedSource;
			// Relocation happens when the arrow is right of the mirror's center and within
			// minToMirror of the mirror circle or beyond it; with R = 400 a distance of 385 or
			// more triggers it.
			if(mirror.Center.X < arrow.Location.X &&
				Auxi_Geometry.Distance(mirror.Center, arrow.Location) >=
				mirror.RadiusCurvature - minToMirror) {
				mirror.MoveToSavedPosition();
				arrow.MoveToSavedPosition();
				relocated = true;
			}
			return relocated;
		}

		private void CalculateRays() {
			float xArrow = arrow.Location.X;
			PointF ptFocal = mirror.FocalPoint;
			// Lists are cleared first, so when the arrow is too close to the mirror all rays
			// vanish and the table shows blanks.
			ptsRay_1_Horizontal.Clear();
			ptsRay_2_ToM.Clear();
			ptsRay_3_ThroughF.Clear();
			ptsRay_4_AlongRadius.Clear();
			if(arrow.Location.X <= mirror.Point_M.X - minToMirror) {
				// ray 1 - "hor."
				if(mirror.Point_A.Y < arrow.Location.Y &&
					arrow.Location.Y < mirror.Point_B.Y) {
					PointF ptFirstCross = new PointF();
					PointF ptSecondCross = new PointF();
					Auxi_Geometry.Crossing_LineCircle(arrow.Location,
						new PointF(arrow.Location.X + 3000, arrow.Location.Y),
						mirror.Center, mirror.RadiusCurvature,
						ref ptFirstCross, ref ptSecondCross);
					// Of the two crossings of the horizontal line with the circle, the one with
					// the larger X is on the mirror surface.
					PointF ptCross_1 = new PointF(Math.Max(ptFirstCross.X,
						ptSecondCross.X), arrow.Location.Y);
					// Ray 1 is dropped when the hit point is less than 10 pixels right of the
					// arrow.
					if(xArrow < ptCross_1.X - 10) {
						ptsRay_1_Horizontal.Add(arrow.Location);
						ptsRay_1_Horizontal.Add(ptCross_1);
						// The angle from the center to the hit point, minus π/2, is the tangent; a
						// horizontal ray (angle 0) reflected about it has direction twice the
						// tangent angle.
						double radRefl = Auxi_Geometry.Angle(mirror.Center, ptsRay_1_Horizontal[1])
							- Math.PI / 2;
						double radReflRay = 2 * radRefl;
						ptsRay_1_Horizontal.Add(Auxi_Geometry.PointToPoint(
							ptsRay_1_Horizontal[1], radReflRay, 4000));
						if(arrow.Location.X > ptFocal.X) {
							ptRay_1_FarRight = Auxi_Geometry.PointToPoint(
								ptsRay_1_Horizontal[1], radReflRay + Math.PI, 4000);
						}
					}
				}
				// ray 2 - to mirror center
				ptsRay_2_ToM.Add(arrow.Location);
				ptsRay_2_ToM.Add(mirror.Point_M);
				double radInc_2;
				// At Point_M the tangent is vertical (-π/2), so the reflected angle is -π minus
				// the incident angle; an incident angle of 0.1 gives -π - 0.1, the mirror image
				// about the axis.
				double radRefl_2 = -Math.PI / 2;
				double radReflRay_2;
				radInc_2 = Auxi_Geometry.Angle(ptsRay_2_ToM[0], ptsRay_2_ToM[1]);
				radReflRay_2 = 2 * radRefl_2 - radInc_2;
				ptsRay_2_ToM.Add(Auxi_Geometry.PointToPoint(
					ptsRay_2_ToM[1], radReflRay_2, 4000));
				if(arrow.Location.X > ptFocal.X) {
					ptRay_2_FarRight = Auxi_Geometry.PointToPoint(ptsRay_2_ToM[1],
						radReflRay_2 + Math.PI, 4000);
				}
				// ray 3 - through F
				if(arrow.Location.X != ptFocal.X) {
					PointF ptCross_31 = new PointF();
					PointF ptCross_32 = new PointF();
					Auxi_Geometry.Crossing_LineCircle(arrow.Location, mirror.FocalPoint,
						mirror.Center, mirror.RadiusCurvature,
						ref ptCross_31, ref ptCross_32);
					// The crossing with the larger X is taken as the mirror hit, and it must lie
					// between A and B.
					PointF ptCross_3 = ptCross_31.X < ptCross_32.X ? ptCross_32 : ptCross_31;
					if(mirror.Point_A.Y < ptCross_3.Y && ptCross_3.Y < mirror.Point_B.Y) {
						ptsRay_3_ThroughF.Add(arrow.Location);
						ptsRay_3_ThroughF.Add(ptCross_3);
						radInc_2 = Auxi_Geometry.Angle(arrow.Location, ptCross_3);
						radRefl_2 = Auxi_Geometry.Angle(mirror.Center, ptCross_3) - Math.PI / 2;
						// Reflection uses 2·tangent - incident, normalized by LimitedRadian.
						double radReflRay = Auxi_Common.LimitedRadian(
							2 * radRefl_2 - radInc_2);
						ptsRay_3_ThroughF.Add(Auxi_Geometry.PointToPoint(
							ptsRay_3_ThroughF[1], radReflRay, 4000));
						if(arrow.Location.X > ptFocal.X) {
							ptRay_3_FarRight = Auxi_Geometry.PointToPoint(ptsRay_3_ThroughF[1],
								radReflRay + Math.PI, 4000);
						}
					}
				}
				// ray 4 - along radius
				double radMirror;
				// In both branches the direction points rightward along the line through the arrow
				// and the center, so the point at distance R from the center falls on the mirror
				// side.
				if(arrow.Location.X < mirror.Center.X) {
					radMirror = Auxi_Geometry.Angle(arrow.Location, mirror.Center);
				} else {
					radMirror = Auxi_Geometry.Angle(mirror.Center, arrow.Location);
				}
				PointF ptMirror = Auxi_Geometry.PointToPoint(mirror.Center, radMirror,
					mirror.RadiusCurvature);
				if(mirror.Point_A.Y < ptMirror.Y && ptMirror.Y < mirror.Point_B.Y) {
					ptsRay_4_AlongRadius.Add(arrow.Location);
					ptsRay_4_AlongRadius.Add(ptMirror);
					// A ray along a radius hits the mirror head-on and comes back on itself, so
					// the reflected direction is radMirror + π.
					ptsRay_4_AlongRadius.Add(Auxi_Geometry.PointToPoint(
						ptMirror, radMirror + Math.PI, 4000));
					if(arrow.Location.X > ptFocal.X) {
						// The backward extension continues the radius past the mirror.
						ptRay_4_FarRight = Auxi_Geometry.PointToPoint(ptsRay_4_AlongRadius[1],
							radMirror, 4000);
					}
				}
			}
			ListRaysUpdate();
		}

		public void ListRaysUpdate() {
			// Distance is measured horizontally from Point_M to the arrow's location.
			distArrow = mirror.Point_M.X - arrow.Location.X;
			hArrow = arrow.Height;
			listRays.Subitem(0, 1, distArrow.ToString("F2"));
			listRays.Subitem(0, 2, hArrow.ToString("F2"));
			bImageTheory = mirror.ImageByEquations(distArrow, hArrow,
				out dist_ImageTheory, out h_ImageTheory);
			if(bImageTheory) {
				listRays.Subitem(1, 1, dist_ImageTheory.ToString("F2"));
				listRays.Subitem(1, 2, h_ImageTheory.ToString("F2"));
			} else {
				listRays.Subitem(1, 1, "  ");
				listRays.Subitem(1, 2, "  ");
			}
			// Reset before the six rows are checked, so the star marks the best row for the
			// current rays only.
			iRow_NearestImage = -1;
			dxMin = 4000;
			UpdateListRow(2, ptsRay_1_Horizontal, ptsRay_2_ToM, out ptCross_12);
			UpdateListRow(3, ptsRay_1_Horizontal, ptsRay_3_ThroughF, out ptCross_13);
			UpdateListRow(4, ptsRay_1_Horizontal, ptsRay_4_AlongRadius, out ptCross_14);
			UpdateListRow(5, ptsRay_2_ToM, ptsRay_3_ThroughF, out ptCross_23);
			UpdateListRow(6, ptsRay_2_ToM, ptsRay_4_AlongRadius, out ptCross_24);
			UpdateListRow(7, ptsRay_3_ThroughF, ptsRay_4_AlongRadius, out ptCross_34);
			// The star is written after all rows, because UpdateListRow blanks column 3 of each
			// row it handles.
			if(iRow_NearestImage >= 0) {
				listRays.Subitem(iRow_NearestImage, 3, "  * ");
			}
		}

		public void UpdateListRow(int iRow, List<PointF> ptsA, List<PointF> ptsB,
			out PointF ptCross) {
			// Intersects the reflected segments (points 1 and 2) of two rays as infinite lines and
			// writes the crossing relative to Point_M.
			float xMirror = mirror.Point_M.X;
			float yMirror = mirror.Point_M.Y;
			float xImage = mirror.Point_M.X - dist_ImageTheory;
			if(ptsA.Count > 2 && ptsB.Count > 2) {
				if(Auxi_Geometry.Line_Crossing(ptsA[1], ptsA[2],
					ptsB[1], ptsB[2], out ptCross)) {
					listRays.Subitem(iRow, 1, (xMirror - ptCross.X).ToString("F2"));
					// Screen Y grows downward, so a crossing above the axis gives a positive
					// height here.
					listRays.Subitem(iRow, 2, (yMirror - ptCross.Y).ToString("F2"));
					if(bImageTheory) {
						// Only the horizontal distance to the theoretical image X is compared; a
						// row replaces the current best only if strictly closer.
						float dxImage = Math.Abs(xImage - ptCross.X);
						if(dxMin > dxImage) {
							dxMin = dxImage;
							iRow_NearestImage = iRow;
						}
					}
				} else {
					listRays.Subitem(iRow, 1, "  ");
					listRays.Subitem(iRow, 2, "  ");
				}
			} else {
				listRays.Subitem(iRow, 1, "  ");
				listRays.Subitem(iRow, 2, "  ");
				// When either ray is missing the crossing is set to (-1, -1).
				ptCross = new PointF(-1, -1);
			}
			// Column 3 is cleared for every row, including the one just chosen; ListRaysUpdate
			// writes the star afterwards.
			listRays.Subitem(iRow, 3, "  ");
		}

		// Context menu
		private void Click_miModify_Mirror(object sender, EventArgs e) {
			// The callback passed here only repaints the form.
			mirror.ParametersDialog(this, new EventHandler(ParamsChanged),
				this.PointToScreen(ptMouse_Up));
		}

		private void ParamsChanged(object sender, EventArgs ea) {
			this.Invalidate();
		}

		private void Opening_menuOnArrow(object sender, CancelEventArgs e) {
			ToolStripItemCollection items = menuOnArrow.Items;
			// Enabled only when Point_M.X exceeds 30, which keeps the dialog's lower bound
			// (minToMirror) below its upper bound (Point_M.X minus 10).
			items["miPrecisePositioning_Arrow"].Enabled = mirror.Point_M.X > 2 * minToMirror;
		}

		private void Click_miArrow_Color(object sender, EventArgs e) {
			ColorDialog cd = new ColorDialog();
			cd.Color = arrow.Color;
			if(cd.ShowDialog() == DialogResult.OK) {
				arrow.Color = cd.Color;
				clrArrowImage = Auxi_Colours.IntermediateClr(0.5, arrow.Color, Color.White);
				this.Invalidate();
			}
		}

		private void Click_miArrow_PrecisePositioning(object sender, EventArgs e) {
			// The dialog edits the distance from Point_M, between minToMirror and Point_M.X minus
			// 10, so the arrow's X stays at least 10.
			Form_NewValue_FromRange form = new Form_NewValue_FromRange(
					mirror.Point_M.X - arrow.Location.X, "Set distance from mirror",
					minToMirror, mirror.Point_M.X - 10, "F2",
					this.PointToScreen(ptMouse_Up));
			if(form.ShowDialog() == DialogResult.OK) {
				float distNew = (float)form.NewValue;
				PointF[] ptsArrow = arrow.Points;
				float yDist = ptsArrow[0].Y - ptsArrow[3].Y;
				// With Point_M.X = 800 and a new distance of 300 the arrow moves to X = 500,
				// keeping its offset from the axis as in OnMouseMove.
				arrow.Location = new PointF(mirror.Point_M.X - distNew,
					mirror.Center.Y + yDist);
				CalculateRays();
				this.Invalidate();
			}
		}

		private void Click_miModify_ListView(object sender, EventArgs e) {
			listPressed.ParametersDialog(this, new EventHandler(ParamsChanged),
				this.PointToScreen(ptMouse_Up));
		}

		private void Click_miDefaultView_ListView(object sender, EventArgs e) {
			// Lists are told apart by ID; the pressed list is rebuilt at its current location.
			if(listPressed.ID == listRays.ID) {
				ListRays_default_view(listRays.Location);
				// The rebuilt rays list has blank cells, so it is filled again at once.
				ListRaysUpdate();
			} else {
				ListMirror_default_view(listMirror.Location);
			}
			// The rebuilt list is a new object, so the mover must be refilled.
			RenewMover();
		}

		private void Click_miModify_Info(object sender, EventArgs e) {
			info.ParametersDialog(this, new EventHandler(ParamsChanged),
				this.PointToScreen(ptMouse_Up));
		}

		private void Opening_menuOnEmpty(object sender, CancelEventArgs e) {
			ToolStripItemCollection items = menuOnEmpty.Items;
			(items["miArrowsOnRays"] as ToolStripMenuItem).Checked = bShowArrowsOnRays;
		}

		private void Click_miFont(object sender, EventArgs e) {
			FontDialog fd = new FontDialog();
			fd.Font = fntSelected;
			if(fd.ShowDialog() == DialogResult.OK) {
				// The chosen font is passed to every object that draws text, and to the ray labels
				// through fntSelected.
				fntSelected = fd.Font;
				mirror.Font_PointNames = fntSelected;
				listMirror.Font = fntSelected;
				listRays.Font = fntSelected;
				info.Font = fntSelected;
				this.Invalidate();
			}
		}

		private void Click_miColor_Ray(object sender, EventArgs e) {
			ColorDialog cd = new ColorDialog();
			cd.Color = penRay.Color;
			if(cd.ShowDialog() == DialogResult.OK) {
				// Brush and pen get the same color so the arrowheads match the rays.
				brushArrows.Color = penRay.Color = cd.Color;
				this.Invalidate();
			}
		}

		private void DropDownOpening_miRayWidth(object sender, EventArgs e) {
			ToolStripMenuItem miMain = (ToolStripMenuItem)sender;
			ToolStripItemCollection items = miMain.DropDownItems;
			(items[0] as ToolStripMenuItem).Checked = (int)penRay.Width == 1;
			(items[1] as ToolStripMenuItem).Checked = (int)penRay.Width == 2;
		}

		private void Click_miRayWidth_1(object sender, EventArgs e) {
			penRay.Width = 1;
			this.Invalidate();
		}

		private void Click_miRayWidth_2(object sender, EventArgs e) {
			penRay.Width = 2;
			this.Invalidate();
		}

		private void Click_miArrowsOnRays(object sender, EventArgs e) {
			bShowArrowsOnRays = !bShowArrowsOnRays;
			this.Invalidate();
		}

		private void Click_miColor_RayImaginable(object sender, EventArgs e) {
			ColorDialog cd = new ColorDialog();
			cd.Color = penRayImaginable.Color;
			if(cd.ShowDialog() == DialogResult.OK) {
				penRayImaginable.Color = cd.Color;
				this.Invalidate();
			}
		}

		private void Click_miDefaultView(object sender, EventArgs e) {
			// Same sequence as OnLoad's fallback: rebuild objects, compute rays, refill the mover.
			DefaultView();
			CalculateRays();
			RenewMover();
		}

		// Registry
		private void SaveIntoRegistry() {
			string regkey = Form_Main.strRegKey + strAddRegKey;
			RegistryKey rk = null;
			try {
				rk = Registry.CurrentUser.CreateSubKey(regkey);
				if(rk != null) {
					// String layout: version, client width and height, font name, size and style,
					// ray pen (A, R, G, B, width, dash style) at 6 to 11, the arrows flag at 12,
					// and the behind-mirror pen at 13 to 18, 19 strings in all.
					rk.SetValue(nameMain, new string[] {
							m_version.ToString(),
							ClientSize.Width.ToString(),
							ClientSize.Height.ToString(),
							fntSelected.Name.ToString(),
							fntSelected.SizeInPoints.ToString(),
							((int)fntSelected.Style).ToString(),
							penRay.Color.A.ToString(),
							penRay.Color.R.ToString(),
							penRay.Color.G.ToString(),
							penRay.Color.B.ToString(),
							penRay.Width.ToString(),
							((int)penRay.DashStyle).ToString(),
							bShowArrowsOnRays.ToString(),
							penRayImaginable.Color.A.ToString(),
							penRayImaginable.Color.R.ToString(),
							penRayImaginable.Color.G.ToString(),
							penRayImaginable.Color.B.ToString(),
							penRayImaginable.Width.ToString(),
							((int)penRayImaginable.DashStyle).ToString()
						}, RegistryValueKind.MultiString);
					// Each object writes its own data under a name that RestoreFromRegistry reads
					// back with the matching FromRegistry call.
					info.IntoRegistry(rk, "Info");
					mirror.IntoRegistry(rk, "0");
					arrow.IntoRegistry(rk, "1");
					listMirror.IntoRegistry(rk, "listMirror");
					listRays.IntoRegistry(rk, "listRays");
				}
			} catch {
				// do nothing
			} finally {
				if(rk != null) {
					rk.Close();
				}
			}
		}

		private void RestoreFromRegistry() {
			string regkey = Form_Main.strRegKey + strAddRegKey;
			RegistryKey rk = null;
			try {
				rk = Registry.CurrentUser.OpenSubKey(regkey);
				if(rk != null) {
					string[] astrVal = (string[])rk.GetValue(nameMain);
					// Data with another length or version is ignored and the form keeps its
					// constructor values.
					if(astrVal != null && astrVal.Length == 19 && Convert.ToInt32(astrVal[0]) == m_version) {
						ClientSize = Auxi_Convert.ToSize(astrVal, 1);
						fntSelected = Auxi_Convert.ToFont(astrVal, 3);
						penRay = Auxi_Convert.ToPen(astrVal, 6);
						if(penRay != null) {
							brushArrows.Color = penRay.Color;
						}
						bShowArrowsOnRays = Convert.ToBoolean(astrVal[12]);
						penRayImaginable = Auxi_Convert.ToPen(astrVal, 13);
						info = Info_Resizable.FromRegistry(this, mover, rk, "Info");
						mirror = Mirror_Concave.FromRegistry(this, mover, rk, "0");
						arrow = ArrowVertical.FromRegistry(this, mover, rk, "1");
						listMirror = ListView_GR.FromRegistry(this, mover, rk, "listMirror");
						listRays = ListView_GR.FromRegistry(this, mover, rk, "listRays");
						// If any object fails to load, bRestored stays false and OnLoad calls
						// DefaultView, which replaces all objects and resets the client size.
						if(fntSelected != null && info != null && mirror != null &&
							arrow != null && listMirror != null && listRays != null) {
							clrArrowImage = Auxi_Colours.IntermediateClr(0.5, arrow.Color, Color.White);
							bRestored = true;
						}
					}
				}
			} catch {
				// do nothing
			} finally {
				if(rk != null) {
					rk.Close();
				}
			}
		}

	}
}
