/*
 * Simulates image formation by a double concave lens: a draggable vertical arrow is the object,
 * three rays from it are traced through the lens by refraction at its two arcs, and a table
 * compares where pairs of outgoing rays cross with the image given by the lens equations. The
 * Mover from MoveGraphLibrary holds the draggable lens, arrow, two tables and info panel; the
 * mouse handlers pass presses, moves and releases to it and recompute the rays when the lens or
 * arrow moves. AllRays fills the three shared point lists and then ListRaysUpdate fills the table,
 * while OnPaint only draws from those lists and fields. On load the state comes from the registry
 * or from DefaultView, and AllRays then RenewMover must follow whenever these objects are
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace GeometricOptics
{
   public partial class Form_Lens_DoubleConcave_Image : Form
   {
      /// <summary>
      /// Appended to Form_Main.strRegKey to form this form's registry subkey; the designer also
      /// uses it as the form's Name.
      /// </summary>
      const string strAddRegKey = "Form_Lens_DoubleConcave_Image";

      /// <summary>
      /// Name of the multi-string registry value that holds the form-wide settings written by
      /// SaveIntoRegistry.
      /// </summary>
      const string nameMain = "MainParams";

      /// <summary>
      /// Written as the first saved string; RestoreFromRegistry ignores saved settings whose first
      /// string differs, so a change in the layout of the saved array needs a new number here.
      /// </summary>
      int m_version = 801;

      /// <summary>
      /// Pen for the optical axis drawn across the whole form in OnPaint.
      /// </summary>
      Pen penAuxi = new Pen(Color.DarkGray);

      Pen penRay = new Pen(Color.Red);
      /// <summary>
      /// Length, in pixels, of the two slanted sides of each arrowhead drawn by ArrowOnRay.
      /// </summary>
      double sideArrow = 12.0;
      /// <summary>
      /// Toggled from the empty-area menu; when false DrawRay skips the arrowheads.
      /// </summary>
      bool bShowArrowsOnRays = true;
      /// <summary>
      /// Dashed pen for the backward continuation of each outgoing ray, drawn by DrawRay.
      /// </summary>
      Pen penRayImaginable = new Pen(Color.Blue);

      /// <summary>
      /// Reach of each traced segment: RayRoute casts segments lenLong + 1 long,
      /// DistancesToCrossings uses lenLong + 1 to mean no crossing, and a nearest distance of
      /// lenLong or more ends the trace.
      /// </summary>
      double lenLong = 5000.0;
      /// <summary>
      /// Table row (2 to 4) whose ray crossing lies horizontally nearest to the ideal image, or -1
      /// when none; reset together with dxMin in ListRaysUpdate.
      /// </summary>
      int iRow_NearestImage = -1;
      /// <summary>
      /// Starting value for that search, so only a crossing less than 4000 px from the ideal
      /// image's x can be marked.
      /// </summary>
      float dxMin = 4000.0f;

      /// <summary>
      /// Both indices are passed to the focal length, the image equations and each OpticalBorder,
      /// and are shown in the lens table.
      /// </summary>
      double indexRefraction_Air = 1.0003;

      double indexRefraction_Glass = 1.5;

      /// <summary>
      /// Each route holds the start at the arrow's point, then each point where the ray met an arc,
      /// then the far end. A ray passing both arcs therefore has 4 points, the only length
      /// UpdateListRow uses; an empty list means the ray was skipped or hit a flat edge.
      /// </summary>
      List<PointF> ptsRay_1_Horizontal = new List<PointF>();
      List<PointF> ptsRay_2_ToFarFocus = new List<PointF>();
      List<PointF> ptsRay_3_ToLensCenter = new List<PointF>();

      string txtInfo = "Lens diameter can be changed by\nmoving straight parts of border;\n"
         + "radii of both curvatures can be\nchanged by moving the corners.\nMenu can be called at any place.";

      /// <summary>
      /// The Mover must exist before DefaultView or the FromRegistry calls in OnLoad, which all
      /// receive it.
      /// </summary>
      public Form_Lens_DoubleConcave_Image()
      {
         InitializeComponent();

         mover = new MoveGraphLibrary.Mover(this);
         fntSelected = this.Font;

         // The arrowhead brush shares the ray pen's color; the ray color handler, DefaultView and
         // the restore code keep the two in step.
         brushArrows = new SolidBrush(penRay.Color);
         penRayImaginable.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
         clrFocus = Color.Blue;
      }

      /// <summary>
      /// RestoreFromRegistry sets bRestored only when every object was read back; otherwise
      /// DefaultView builds all of them. bAfterInit is set last, so RenewMover here does not
      /// invalidate the form.
      /// </summary>
      void OnLoad(object sender, System.EventArgs e)
      {
         RestoreFromRegistry();
         if(!bRestored)
         {
            DefaultView();
         }

         AllRays();
         RenewMover();
         bAfterInit = true;
      }
      /// <summary>
      /// Open tuning forms are closed before the state is written to the registry.
      /// </summary>
      void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
      {
         CloseTuningForms();
         SaveIntoRegistry();
      }

      /// <summary>
      /// Replaces every drawn object and pen with new ones, so callers must run AllRays and
      /// RenewMover afterwards, as OnLoad and Click_miDefaultView do. The order matters: the lens
      /// table is placed 60 px right of the info panel, and the ray table 40 px right of the lens
      /// table.
      /// </summary>
      void DefaultView()
      {
         MoveGraphLibrary.Spaces spaces = new MoveGraphLibrary.Spaces(this, this.fntSelected);
         this.penAuxi = new Pen(Color.DarkGray);

         this.penRay = new Pen(Color.Red);
         brushArrows.Color = penRay.Color;
         bShowArrowsOnRays = true;
         this.penRayImaginable = new Pen(Color.Blue);
         penRayImaginable.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

         // Overrides the designer's client size of 804 x 507.
         this.ClientSize = new System.Drawing.Size(1000, 650);

         info = new MoveGraphLibrary.Info_Resizable(this, mover, new PointF(spaces.FormSideSpace, spaces.FormTopSpace), txtInfo, fntSelected);
         info.BackColor = Color.LightYellow;

         lens = new Lens_DoubleConcave(this, mover, new PointF(800, 360), 520, 400,
            0, Color.LightBlue);

         Color clr = Color.Blue;
         clrArrowImage = MoveGraphLibrary.Auxi_Colours.IntermediateClr(0.5, clr, Color.White);
         // The object arrow starts at x = 50, 60 px above the optical axis, which is the lens's
         // Location.Y; AllRays uses the arrow's Location as the source point of all three rays.
         arrow = new ArrowVertical(this, this.mover, new PointF(50, lens.Location.Y - 60), lens.Location.Y, clr, 100);

         ListLens_default_view(new PointF(info.Right + 60, 20));

         ListRays_default_view(new PointF(listLens.Right + 40, listLens.Top));
      }
      /// <summary>
      /// Builds a two-column table of ten rows; arrSubitems alternates a row title and a
      /// placeholder for the value column. Values are filled by ListLens_InfoUpdate before
      /// OptimalWidth, so the width fits them.
      /// </summary>
      void ListLens_default_view(PointF ptLT)
      {
         string[] arrTitles = { "Lens", "   " };
         string[] arrSubitems = new string[]
         { "Radius (left curvature)", "  ", "Radius (right curvature)", "  ",
            "Diameter", "  ", "Symmetric", "  ", "Focal length (ideal)", "  ",
           "Sagitta (left)", "  ", "Sagitta (right)", "  ",
           "Thickness (along axis)", "  ",
           "Index of refraction (air)", "  ", "Index of refraction (glass)", "  " };

         Font fntTitle = MoveGraphLibrary.Auxi_Common.FontZoomed(Font, 1.2);
         this.listLens = new MoveGraphLibrary.ListView_GR(this, this.mover, new RectangleF(ptLT.X, ptLT.Y, 300, 220),
            arrTitles, fntTitle, arrSubitems, fntSelected, -1);

         ListLens_InfoUpdate();

         this.listLens.MaximumHeightLimit = MoveGraphLibrary.ListMaxHeight.None;
         this.listLens.OptimalHeight();
         this.listLens.OptimalWidth();
         this.listLens.ShowVerGrid = true;

         // Underlines rows 4 (focal length) and 7 (thickness along axis).
         this.listLens.UnderlinedItems = new int[] { 4, 7 };
      }
      /// <summary>
      /// Row indices must match the order of titles in ListLens_default_view. Called while the lens
      /// is dragged and after a parameters dialog, since each may change the lens geometry.
      /// </summary>
      void ListLens_InfoUpdate()
      {
         listLens.Subitem(0, 1, lens.Radius_Left.ToString("F2"));
         listLens.Subitem(1, 1, lens.Radius_Right.ToString("F2"));
         listLens.Subitem(2, 1, lens.Diameter.ToString("F2"));
         listLens.Subitem(3, 1, lens.Symmetric.ToString());
         // Focal length as the lens returns it, sign included; OnPaint and AllRays use only its
         // absolute value.
         listLens.Subitem(4, 1, lens.Focus(indexRefraction_Air, indexRefraction_Glass).ToString("F2"));
         listLens.Subitem(5, 1, lens.Sagitta_Left.ToString("F2"));
         listLens.Subitem(6, 1, lens.Sagitta_Right.ToString("F2"));
         listLens.Subitem(7, 1, lens.Thickness_OnAxis.ToString("F2"));

         listLens.Subitem(8, 1, indexRefraction_Air.ToString("F4"));
         listLens.Subitem(9, 1, indexRefraction_Glass.ToString("F2"));
      }

      /// <summary>
      /// Five rows by four columns: row 0 the arrow, row 1 the ideal image, rows 2 to 4 the
      /// crossings of ray pairs 1-2, 1-3 and 2-3, as filled by ListRaysUpdate and UpdateListRow.
      /// Column 3 holds the mark for the nearest crossing.
      /// </summary>
      void ListRays_default_view(PointF ptLT)
      {
         string[] arrTitles =
         { "Arrow and image", "Distance from\nlens center", "Height", "Nearest\nto ideal" };

         string[] arrSubitems =
         { "Arrow", "   ", "   ", "   ",
           "Image (ideal)", "   ", "   ", "   ",
           "Image (by rays 1 - 2)", "   ", "   ", "   ",
           "Image (by rays 1 - 3)", "   ", "   ", "   ",
           "Image (by rays 2 - 3)", "   ", "   ", "   " };

         Font fntTitle = MoveGraphLibrary.Auxi_Common.FontZoomed(this.fntSelected, 1.2);
         this.listRays = new MoveGraphLibrary.ListView_GR(this, this.mover, new RectangleF(ptLT.X, ptLT.Y, 300, 200),
            arrTitles, fntTitle, arrSubitems, this.fntSelected, -1);

         this.listRays.MaximumHeightLimit = MoveGraphLibrary.ListMaxHeight.None;
         this.listRays.OptimalHeight();
         this.listRays.OptimalWidth();
         // Overrides OptimalWidth, making the table 16 px wider than the sum of its columns.
         this.listRays.Width = this.listRays.ColumnsSumWidth + 16;
         this.listRays.ShowVerGrid = true;

         this.listRays.UnderlinedItems = new int[] { 1 };
      }

      /// <summary>
      /// Clears the Mover and registers the five draggable objects again; needed whenever any of
      /// them is replaced by a new instance. The image arrow is not registered, so it cannot be
      /// caught.
      /// </summary>
      public void RenewMover()
      {
         mover.Clear();

         lens.IntoMover(mover, 0);
         this.arrow.IntoMover(mover, 0);

         listLens.IntoMover(mover, 0);

         listRays.IntoMover(mover, 0);

         info.IntoMover(mover, 0);

         if(bAfterInit)
         {
            this.Invalidate();
         }
      }
      /// <summary>
      /// Draws back to front: lens, axis, focal marks, rays, image arrow, object arrow, then the
      /// tables and the info panel on top.
      /// </summary>
      void OnPaint(object sender, PaintEventArgs e)
      {
         Graphics grfx = e.Graphics;

         lens.Draw(grfx);

         float yAxis = lens.Location.Y;
         grfx.DrawLine(this.penAuxi, 0, yAxis, ClientSize.Width, yAxis);

         // The absolute value places the F and 2F marks symmetrically on both sides, whatever sign
         // the lens returns for its focal length.
         float dFocs = (float)Math.Abs(lens.Focus(indexRefraction_Air, indexRefraction_Glass));

         SpecPointOnAxis(grfx, new PointF(lens.Location.X - dFocs, yAxis), "F");
         SpecPointOnAxis(grfx, new PointF(lens.Location.X - 2 * dFocs, yAxis), "2F");


         SpecPointOnAxis(grfx, new PointF(lens.Location.X + dFocs, yAxis), "F");
         SpecPointOnAxis(grfx, new PointF(lens.Location.X + 2 * dFocs, yAxis), "2F");

         DrawRay(grfx, ptsRay_1_Horizontal, "1");
         DrawRay(grfx, ptsRay_2_ToFarFocus, "2");
         DrawRay(grfx, ptsRay_3_ToLensCenter, "3");

         // The image arrow is rebuilt on every paint from cxImage and h_ImageTheory set in
         // ListRaysUpdate. Its head is scaled by the image-to-object height ratio: an object 100
         // px tall and an image 40 px tall give 0.4, so the head keeps 40% of its default height.
         if(bImageTheory)
         {
            float yImage = lens.Location.Y - h_ImageTheory;
            PointF ptImage = new PointF(cxImage, yImage);

            arrowImage = new ArrowVertical(this, this.mover, ptImage, yAxis, clrArrowImage, 2000);

            float heightImage = this.arrowImage.Height;
            double coefHeight = heightImage / arrow.Height;
            arrowImage.ArrowHeadHeight = (float)(arrowImage.ArrowHeadHeight * coefHeight);

            arrowImage.Draw(grfx);
         }

         arrow.Draw(grfx);

         this.listLens.Draw(grfx);

         this.listRays.Draw(grfx);

         info.Draw(grfx);
      }
      /// <summary>
      /// Marks a point on the axis with a dot of radius 3 px and puts its label 4 px below,
      /// anchored by the label's N basis.
      /// </summary>
      void SpecPointOnAxis(Graphics grfx, PointF pt, string str)
      {
         MoveGraphLibrary.Auxi_Drawing.FillCircle(grfx, pt, 3, clrFocus);
         MoveGraphLibrary.Auxi_Drawing.Text(grfx, str, fntSelected, 0, clrFocus,
            new PointF(pt.X, pt.Y + 4), MoveGraphLibrary.TextBasis.N);
      }
      /// <summary>
      /// Draws only routes of more than two points, that is rays that met at least one arc; shorter
      /// routes are skipped. The ray number is written 30 px back from the first lens point when
      /// the first segment spans at least 60 px horizontally, and the arrowhead sits midway along a
      /// first segment longer than 60 px.
      /// </summary>
      void DrawRay(Graphics grfx, List<PointF> pts, string strName)
      {
         int num = pts.Count;
         double angleRay;

         double lenMin = 30;
         if(num > 2)
         {
            int i;
            for(i = 0; i < num - 1; i++)
            {
               grfx.DrawLine(this.penRay, pts[i], pts[i + 1]);
            }

            PointF pt0 = pts[0];
            if(Math.Abs(pt0.X - pts[1].X) >= 2 * lenMin)
            {
               PointF ptText = MoveGraphLibrary.Auxi_Geometry.PointToPoint(pts[1],
                  MoveGraphLibrary.Auxi_Geometry.Angle(pts[1], pts[0]), lenMin);

               MoveGraphLibrary.Auxi_Drawing.Text(grfx, strName, fntSelected, 0, penRay.Color,
                  ptText, MoveGraphLibrary.TextBasis.S);
            }

            if(this.bShowArrowsOnRays && MoveGraphLibrary.Auxi_Geometry.Distance(pts[0], pts[1]) > 2 * lenMin)
            {
               ArrowOnRay(grfx, pts[0], pts[1], 0.5);
            }

            // angleRay points from the last point back toward the previous one, so the dashed line
            // runs 2000 px backward from where the ray leaves the lens, continuing the outgoing
            // ray behind it.
            angleRay = MoveGraphLibrary.Auxi_Geometry.Angle(pts[num - 1], pts[num - 2]);
            grfx.DrawLine(penRayImaginable, pts[num - 2],
               MoveGraphLibrary.Auxi_Geometry.PointToPoint(pts[num - 2], angleRay, 2000));
         }
      }

      /// <summary>
      /// Fills a triangle whose tip lies at fraction coefAlong of the way from ptFrom to ptTo; the
      /// other two corners lie sideArrow away at 160 degrees (8π/9) either side of the ray
      /// direction, so the head points along the ray.
      /// </summary>
      void ArrowOnRay(Graphics grfx, PointF ptFrom, PointF ptTo, double coefAlong)
      {
         double dist = MoveGraphLibrary.Auxi_Geometry.Distance(ptFrom, ptTo);
         double angleRay = MoveGraphLibrary.Auxi_Geometry.Angle(ptFrom, ptTo);
         PointF ptA = MoveGraphLibrary.Auxi_Geometry.PointOnLine(ptFrom, ptTo, coefAlong);
         PointF[] ptsArrow = new PointF[]
         {
            ptA,
            MoveGraphLibrary.Auxi_Geometry.PointToPoint(ptA, angleRay + Math.PI * 8 / 9, sideArrow),
            MoveGraphLibrary.Auxi_Geometry.PointToPoint(ptA, angleRay - Math.PI * 8 / 9, sideArrow)
         };

         grfx.FillPolygon(brushArrows, ptsArrow);
      }

      /// <summary>
      /// The press point is kept for click detection in OnMouseUp and as the place where
      /// OnContextMenuChanged shows a menu. A caught list is remembered in listPressed for the list
      /// menu commands.
      /// </summary>
      void OnMouseDown(object sender, MouseEventArgs e)
      {
         this.ptMouse_Down = e.Location;

         if(mover.Catch(e.Location, e.Button))
         {
            MoveGraphLibrary.GraphicalObject grfObj = mover.CaughtSource;
            int iNode = mover.CaughtNode;
            if(grfObj is Lens_DoubleConcave)
            {
               lens.Press(e.Location, e.Button, iNode);
            }
            else if(grfObj is ArrowVertical)
            {
               arrow.Press(e.Location, e.Button, iNode);
            }
            else if(grfObj is MoveGraphLibrary.ListView_GR)
            {
               listPressed = grfObj as MoveGraphLibrary.ListView_GR;
               listPressed.Press(e.Location, e.Button, iNode);
            }
            else if(grfObj is MoveGraphLibrary.Info_Resizable)
            {
               info.Press(e.Location, e.Button, iNode);
            }
         }
         // Clearing the menu on every press lets OnMouseUp assign a menu again and raise
         // ContextMenuStripChanged even when it is the same menu as last time.
         this.ContextMenuStrip = null;
      }
      /// <summary>
      /// A right-button release counts as a click only if the mouse moved 3 px or less since the
      /// press; it then picks the menu for the released object, or menuOnEmpty when nothing was
      /// caught. A left release is checked by ForbiddenPlacement.
      /// </summary>
      void OnMouseUp(object sender, MouseEventArgs e)
      {
         this.ptMouse_Up = e.Location;
         double lenMouse = MoveGraphLibrary.Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
         int iObject, iNode;
         if(mover.Release(out iObject, out iNode))
         {
            MoveGraphLibrary.GraphicalObject grfObj = mover.ReleasedSource;
            if(e.Button == MouseButtons.Left)
            {
               // When the arrow ended inside the lens's horizontal span, the moved object was put
               // back, so rays and table are recomputed for the restored position.
               if(ForbiddenPlacement())
               {
                  AllRays();
                  Invalidate();
                  return;
               }
            }
            else if(e.Button == MouseButtons.Right && lenMouse <= 3)
            {
               if(grfObj is Lens_DoubleConcave)
               {
                  this.ContextMenuStrip = menuOnLens;
               }
               else if(grfObj is MoveGraphLibrary.ListView_GR)
               {
                  this.ContextMenuStrip = menuOnListView;
               }
               else if(grfObj is ArrowVertical)
               {
                  this.ContextMenuStrip = menuOnArrow;
               }
               else if(grfObj is MoveGraphLibrary.Info_Resizable)
               {
                  this.ContextMenuStrip = menuOnInfo;
               }
            }
         }
         else if(e.Button == MouseButtons.Right && lenMouse <= 3)
         {
            this.ContextMenuStrip = menuOnEmpty;
         }
      }
      /// <summary>
      /// Dragging the lens or the arrow recomputes the rays and tables; dragging a table or the
      /// info panel only repaints.
      /// </summary>
      void OnMouseMove(object sender, MouseEventArgs e)
      {
         if(mover.Move(e.Location))
         {
            RectangleF rectAround = lens.RectAround;

            float xArrowLeft = arrow.Location.X;
            MoveGraphLibrary.GraphicalObject grfObj = mover.CaughtSource;
            if(grfObj is Lens_DoubleConcave)
            {
               ListLens_InfoUpdate();

               // Keeps the arrow tied to the optical axis when the lens moves vertically: the
               // vertical offset between arrow points 0 and 3 is kept and the arrow is placed
               // relative to the new lens Location.Y, at its unchanged x.
               PointF[] ptsArrow = arrow.Points;
               float dY = ptsArrow[0].Y - ptsArrow[3].Y;
               arrow.Location = new PointF(ptsArrow[0].X, lens.Location.Y + dY);
               AllRays();
            }
            else if(grfObj is ArrowVertical)
            {
               AllRays();
            }
            // While the arrow's x is inside the lens rectangle the image arrow is hidden; AllRays
            // has already emptied the routes in that case.
            if(rectAround.Left <= xArrowLeft && xArrowLeft <= rectAround.Right)
            {
               bImageTheory = false;
            }
            this.Invalidate();
         }
      }
      /// <summary>
      /// Also fires when OnMouseDown sets the property to null, hence the check. The menu opens at
      /// the press point converted to screen coordinates.
      /// </summary>
      void OnContextMenuChanged(object sender, EventArgs e)
      {
         if(this.ContextMenuStrip != null)
         {
            CloseTuningForms();
            this.ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
         }
      }
      void CloseTuningForms()
      {
         lens.CloseTuningForm();
         listLens.CloseTuningForm();

         listRays.CloseTuningForm();

         info.CloseTuningForm();
      }

      /// <summary>
      /// Placement is forbidden when the arrow's x lies within the horizontal span of the lens
      /// rectangle; the released arrow or lens then returns to its saved position.
      /// </summary>
      public bool ForbiddenPlacement()
      {
         bool bForbidden = false;
         RectangleF rectLens = lens.RectAround;

         float xArrow = arrow.Location.X;

         MoveGraphLibrary.GraphicalObject grfObj = mover.ReleasedSource;
         if(rectLens.Left <= xArrow && xArrow <= rectLens.Right)
         {
            if(grfObj is ArrowVertical)
            {
               this.arrow.MoveToSavedPosition();
            }
            else if(grfObj is Lens_DoubleConcave)
            {
               this.lens.MoveToSavedPosition();
            }
            bForbidden = true;
         }

         return bForbidden;
      }

      /// <summary>
      /// Rebuilds all three routes and the ray table from the current arrow and lens. Columns 1 and
      /// up of every table row are blanked first, so a forbidden placement leaves empty routes and
      /// an empty table.
      /// </summary>
      void AllRays()
      {
         float xArrow = this.arrow.Location.X;
         float yArrow = this.arrow.Location.Y;
         PointF ptArrow = this.arrow.Location;
         RectangleF rectLens = this.lens.RectAround;
         float dFocus = (float)lens.Focus(indexRefraction_Air, indexRefraction_Glass);

         PointF locLens = lens.Location;
         PointF ptFocus_Left = new PointF(locLens.X - Math.Abs(dFocus), locLens.Y);
         PointF ptFocus_Right = new PointF(locLens.X + Math.Abs(dFocus), locLens.Y);

         ptsRay_1_Horizontal.Clear();
         ptsRay_2_ToFarFocus.Clear();
         ptsRay_3_ToLensCenter.Clear();

         int iRow, iColumn;
         for(iRow = 0; iRow < this.listRays.ItemsNumber; iRow++)
         {
            for(iColumn = 1; iColumn < this.listRays.ColumnsNumber; iColumn++)
            {
               this.listRays.Subitem(iRow, iColumn, "  ");
            }
         }

         if(rectLens.Left <= xArrow && xArrow <= rectLens.Right)
         {
            return;
         }

         if(xArrow < rectLens.Left)
         {
            // Ray 1 is traced only if the arrow's point lies strictly within the lens rectangle's
            // vertical span; otherwise its route stays empty.
            if(rectLens.Top < yArrow && yArrow < rectLens.Bottom)
            {
               ptsRay_1_Horizontal = RayRoute(ptArrow, 0);
            }

            // Ray 2 aims at the focus on the far side of the lens, at the absolute focal distance;
            // ray 3 aims at the lens center.
            ptsRay_2_ToFarFocus = RayRoute(ptArrow, MoveGraphLibrary.Auxi_Geometry.Angle(ptArrow, ptFocus_Right));

            ptsRay_3_ToLensCenter = RayRoute(ptArrow, MoveGraphLibrary.Auxi_Geometry.Angle(ptArrow, locLens));
         }
         else
         {
            if(rectLens.Top < yArrow && yArrow < rectLens.Bottom)
            {
               // Same rays for an arrow right of the lens, with ray 1 heading left (angle π) and
               // ray 2 aiming at the left focus.
               ptsRay_1_Horizontal = RayRoute(ptArrow, Math.PI);
            }

            ptsRay_2_ToFarFocus = RayRoute(ptArrow, MoveGraphLibrary.Auxi_Geometry.Angle(ptArrow, ptFocus_Left));

            ptsRay_3_ToLensCenter = RayRoute(ptArrow, MoveGraphLibrary.Auxi_Geometry.Angle(ptArrow, locLens));
         }

         // Table filling must follow the route calculation, since UpdateListRow reads the routes.
         ListRaysUpdate();
      }

      /// <summary>
      /// Returns four distances from ptSource toward ptEnd: index 0 to the left arc, 1 to the right
      /// arc, 2 to edge A-D, 3 to edge B-E. An entry with no crossing stays lenLong + 1, and an arc
      /// touch point with no crossing stays (0, 0).
      /// </summary>
      public double[] DistancesToCrossings(PointF ptSource, PointF ptEnd,
         out PointF ptOnCurve_L, out PointF ptOnCurve_R)
      {
         double dLong = lenLong + 1;
         double[] arrResults = new double[4];
         int i;
         for(i = 0; i < arrResults.Length; i++)
         {
            arrResults[i] = dLong;
         }
         ptOnCurve_L = new PointF(0f, 0f);
         ptOnCurve_R = new PointF(0f, 0f);

         // Left arc.
         int n1;
         PointF pt1;
         PointF dump;
         // Each arc is given by its center, radius, start angle and sweep, both angles converted
         // to degrees; only the first crossing returned is used.
         MoveGraphLibrary.Auxi_Geometry.RayArc_CrossingsInOrder(ptSource, ptEnd, lens.Center_Left,
            lens.Radius_Left,
            MoveGraphLibrary.Auxi_Convert.RadianToDegree(lens.AngleLeftCenterToA),
            MoveGraphLibrary.Auxi_Convert.RadianToDegree(-2 * lens.AlphaAngle_Left),
              out n1, out pt1, out dump);
         if(n1 > 0)
         {
            arrResults[0] = MoveGraphLibrary.Auxi_Geometry.Distance(ptSource, pt1);
            ptOnCurve_L = pt1;
         }

         // Right arc.
         int n2;
         PointF pt2;
         MoveGraphLibrary.Auxi_Geometry.RayArc_CrossingsInOrder(ptSource, ptEnd, lens.Center_Right,
            lens.Radius_Right,
            MoveGraphLibrary.Auxi_Convert.RadianToDegree(lens.AngleRightCenterToE),
            MoveGraphLibrary.Auxi_Convert.RadianToDegree(-2 * lens.AlphaAngle_Right),
              out n2, out pt2, out dump);
         if(n2 > 0)
         {
            arrResults[1] = MoveGraphLibrary.Auxi_Geometry.Distance(ptSource, pt2);
            ptOnCurve_R = pt2;
         }

         // Left-up segment.
         PointF pt = PointF.Empty;
         double dist;
         if(MoveGraphLibrary.Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, lens.Point_A, lens.Point_D, ref pt))
         {
            dist = MoveGraphLibrary.Auxi_Geometry.Distance(ptSource, pt);
            if(dist > 1) // Avoiding the previous crossing.
            {
               arrResults[2] = dist;
            }
         }

         // Left-down segment.
         if(MoveGraphLibrary.Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, lens.Point_B, lens.Point_E, ref pt))
         {
            dist = MoveGraphLibrary.Auxi_Geometry.Distance(ptSource, pt);
            if(dist > 1) // Avoiding the previous crossing.
            {
               arrResults[3] = dist;
            }
         }

         return arrResults;
      }
      /// <summary>
      /// Traces a ray from ptSource at angleRay in radians. Each pass casts a segment lenLong + 1
      /// long, takes the nearest crossing, refracts there and continues from the touch point; the
      /// trace ends when no crossing is nearer than lenLong, adding that far end. For a horizontal
      /// ray from the left through both arcs the result is: source, left arc point, right arc
      /// point, far end.
      /// </summary>
      public List<PointF> RayRoute(PointF ptSource, double angleRay)
      {
         List<PointF> ptsResult = new List<PointF>();
         ptsResult.Add(ptSource);

         PointF ptEnd, ptTouch_Left, ptTouch_Right, pt;
         int indMin;
         double lenLongLimited, dd;
         double[] res;
         OpticalBorder borderOptical;
         RayBorderInteraction interaction;

         do
         {
            lenLongLimited = lenLong + 1;
            ptEnd = MoveGraphLibrary.Auxi_Geometry.PointToPoint(ptSource, angleRay, lenLongLimited);

            res = DistancesToCrossings(ptSource, ptEnd, out ptTouch_Left, out ptTouch_Right);

            // indMin gets the index of the smallest distance, which selects the border hit: 0 and
            // 1 are the arcs, 2 and 3 the flat edges.
            dd = MoveGraphLibrary.Auxi_Common.MinValue(res, false, out indMin);

            if(dd >= lenLong)
            {
               break;
            }

            if(indMin == 0) // Left arc.
            {
               // The border angle is the tangent to the arc at the touch point: the angle from the
               // arc center to that point minus π/2, brought into the LimitedRadian range.
               dd = MoveGraphLibrary.Auxi_Common.LimitedRadian(
                  MoveGraphLibrary.Auxi_Geometry.Angle(lens.Center_Left, ptTouch_Left) - Math.PI / 2);

               borderOptical = new OpticalBorder("OptBorder", ptTouch_Left, dd, 70, indexRefraction_Glass, indexRefraction_Air);
            }
            else if(indMin == 1) // Right arc.
            {
               dd = MoveGraphLibrary.Auxi_Common.LimitedRadian(
                  MoveGraphLibrary.Auxi_Geometry.Angle(lens.Center_Right, ptTouch_Right) - Math.PI / 2);

               borderOptical = new OpticalBorder("OptBorder", ptTouch_Right, dd, 70, indexRefraction_Glass, indexRefraction_Air);
            }
            else
            {
               // A ray meeting a flat edge is dropped completely; the empty route makes DrawRay
               // skip it and UpdateListRow blank its rows.
               ptsResult.Clear();
               return ptsResult; // Without final segment.
            }

            // The refracted direction becomes the new angleRay and the touch point the new source
            // for the next pass.
            interaction = borderOptical.Interaction(ptSource, angleRay, lenLongLimited);
            pt = interaction.TouchPoint;
            ptsResult.Add(pt);

            angleRay = interaction.AngleOut;
            ptSource = pt;
         } while(true);

         ptsResult.Add(ptEnd);

         return ptsResult;
      }

      /// <summary>
      /// Fills the ray table: row 0 from the arrow, row 1 from the lens equations, rows 2 to 4 from
      /// pairwise crossings of the traced routes, then marks the crossing nearest the ideal image.
      /// </summary>
      public void ListRaysUpdate()
      {
         // Distance from lens center, height.
         distArrow = Math.Abs(lens.Location.X - arrow.Location.X);
         hArrow = arrow.Height;
         listRays.Subitem(0, 1, distArrow.ToString("F2"));
         listRays.Subitem(0, 2, hArrow.ToString("F2"));

         // Distance from lens center, height.
         bImageTheory = lens.ImageByEquations(indexRefraction_Air, indexRefraction_Glass,
            distArrow, hArrow, out dist_ImageTheory, out h_ImageTheory);
         // bImageTheory also controls whether OnPaint draws the image arrow.
         if(bImageTheory)
         {
            PointF ptArrow = arrow.Location;
            // dist_ImageTheory is added on the side opposite the arrow: with the lens at x = 800,
            // an arrow on the left and dist_ImageTheory = -150, cxImage is 650.
            if(ptArrow.X < lens.Location.X)
            {
               cxImage = lens.Location.X + dist_ImageTheory;
            }
            else
            {
               cxImage = lens.Location.X - dist_ImageTheory;
            }

            // The sign of listed distances follows a test against the signed focal length; with a
            // focal length of -200, for example, no distArrow passes, since it is never negative,
            // so distances are listed as negative. UpdateListRow copies this sign to the crossing
            // rows.
            distTheoryForList = distArrow < lens.Focus(indexRefraction_Air, indexRefraction_Glass) ?
               Math.Abs(dist_ImageTheory) : -Math.Abs(dist_ImageTheory);
            listRays.Subitem(1, 1, distTheoryForList.ToString("F2"));
            listRays.Subitem(1, 2, h_ImageTheory.ToString("F2"));
         }
         else
         {
            listRays.Subitem(1, 1, "  ");
            listRays.Subitem(1, 2, "  ");
         }

         // Reset before the three rows so the nearest-crossing search starts afresh; the mark is
         // set only after all three, because UpdateListRow clears column 3 of its own row.
         iRow_NearestImage = -1;
         dxMin = 4000;
         UpdateListRow(2, ptsRay_1_Horizontal, ptsRay_2_ToFarFocus, out ptCross_12);
         UpdateListRow(3, ptsRay_1_Horizontal, ptsRay_3_ToLensCenter, out ptCross_13);
         UpdateListRow(4, ptsRay_2_ToFarFocus, ptsRay_3_ToLensCenter, out ptCross_23);

         if(iRow_NearestImage >= 0)
         {
            listRays.Subitem(iRow_NearestImage, 3, "  * ");
         }
      }
      /// <summary>
      /// Uses only routes of exactly four points and crosses the infinite lines through their
      /// outgoing segments, points 2 and 3, so the crossing may lie behind the lens. The distance
      /// takes its sign from distTheoryForList; the height is the axis y minus the crossing y,
      /// positive above the axis since screen y grows downward.
      /// </summary>
      public void UpdateListRow(int iRow, List<PointF> ptsA, List<PointF> ptsB, out PointF ptCross)
      {
         PointF locLens = this.lens.Location;
         float xLens = locLens.X;
         float yLens = this.lens.Location.Y;
         if(ptsA.Count == 4 && ptsB.Count == 4)
         {
            if(MoveGraphLibrary.Auxi_Geometry.Line_Crossing(ptsA[2], ptsA[3], ptsB[2], ptsB[3], out ptCross))
            {
               float distImage = Math.Abs(xLens - ptCross.X);
               if(distTheoryForList < 0)
               {
                  distImage *= -1;
               }
               listRays.Subitem(iRow, 1, distImage.ToString("F2"));

               listRays.Subitem(iRow, 2, (yLens - ptCross.Y).ToString("F2"));

               // Row having the nearest crossing.
               if(bImageTheory)
               {
                  // Compares the crossing's x with the ideal image's x; a later row replaces an
                  // earlier one only with a strictly smaller gap.
                  float dx = Math.Abs(cxImage - ptCross.X);
                  if(this.dxMin > dx)
                  {
                     dxMin = dx;
                     ptImageNearestToTheory = new PointF(ptCross.X, ptCross.Y);
                     this.iRow_NearestImage = iRow;
                  }
               }
            }
            else
            {
               listRays.Subitem(iRow, 1, "  ");
               listRays.Subitem(iRow, 2, "  ");
            }
         }
         else
         {
            listRays.Subitem(iRow, 1, "  ");
            listRays.Subitem(iRow, 2, "  ");
            // Placeholder crossing when either route has another length.
            ptCross = new PointF(-1f, -1);
         }

         listRays.Subitem(iRow, 3, "  ");
      }

      void Click_miModify_Lens(object sender, EventArgs e)
      {
         lens.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(ptMouse_Up));
      }
      /// <summary>
      /// Shared callback for the lens, list and info dialogs: lens values, rays and the Mover are
      /// refreshed, and RenewMover repaints once loading is done.
      /// </summary>
      void ParamsChanged(object sender, EventArgs ea)
      {
         ListLens_InfoUpdate();
         AllRays();

         RenewMover();
      }
      void Click_miArrow_Color(object sender, EventArgs e)
      {
         ColorDialog colorDialog = new ColorDialog();
         colorDialog.Color = arrow.Color;
         if(colorDialog.ShowDialog() == DialogResult.OK)
         {
            arrow.Color = colorDialog.Color;
            // Keeps the image arrow's color halfway between the new arrow color and white.
            clrArrowImage = MoveGraphLibrary.Auxi_Colours.IntermediateClr(0.5, arrow.Color, Color.White);
            Invalidate();
         }
      }

      /// <summary>
      /// listPressed was set when the list was pressed, before this menu could appear.
      /// </summary>
      void Click_miModify_ListView(object sender, EventArgs e)
      {
         listPressed.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(ptMouse_Up));
      }
      /// <summary>
      /// Compares IDs to find which table was pressed and rebuilds it at its current place; the ray
      /// table needs ListRaysUpdate to refill its values, while the lens table is filled inside its
      /// own builder. The new table object requires RenewMover.
      /// </summary>
      void Click_miDefaultView_ListView(object sender, EventArgs e)
      {
         if(listPressed.ID == listRays.ID)
         {
            this.ListRays_default_view(listRays.Location);
            ListRaysUpdate();
         }
         else
         {
            this.ListLens_default_view(listLens.Location);
         }
         RenewMover();
      }
      void Click_miModify_Info(object sender, EventArgs e)
      {
         info.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(ptMouse_Up));
      }
      /// <summary>
      /// Syncs the check mark with bShowArrowsOnRays each time the empty-area menu opens.
      /// </summary>
      void Opening_menuOnEmpty(object sender, System.ComponentModel.CancelEventArgs e)
      {
         ToolStripItemCollection items = menuOnEmpty.Items;
         ((ToolStripMenuItem)items["miArrowsOnRays"]).Checked = bShowArrowsOnRays;
      }
      /// <summary>
      /// The chosen font goes to the lens point names, both tables and the info panel, and OnPaint
      /// uses it for the focal labels and ray numbers.
      /// </summary>
      void Click_miFont(object sender, EventArgs e)
      {
         FontDialog fontDialog = new FontDialog();
         fontDialog.Font = fntSelected;
         if(fontDialog.ShowDialog() == DialogResult.OK)
         {
            fntSelected = fontDialog.Font;
            lens.Font_PointNames = fntSelected;
            listLens.Font = fntSelected;
            listRays.Font = fntSelected;
            info.Font = fntSelected;

            Invalidate();
         }
      }
      void Click_miColor_Ray(object sender, EventArgs e)
      {
         ColorDialog colorDialog = new ColorDialog();
         colorDialog.Color = penRay.Color;
         if(colorDialog.ShowDialog() == DialogResult.OK)
         {
            // Brush and pen take the same color so the arrowheads match the rays.
            brushArrows.Color = penRay.Color = colorDialog.Color;
            Invalidate();
         }
      }
      /// <summary>
      /// The width is truncated to int before comparison; any other width restored from the
      /// registry leaves both items unchecked.
      /// </summary>
      void DropDownOpening_miRayWidth(object sender, EventArgs e)
      {
         ToolStripMenuItem miOwner = (ToolStripMenuItem)sender;

         ToolStripItemCollection subitems = miOwner.DropDownItems;
         ((ToolStripMenuItem)subitems[0]).Checked = (int)this.penRay.Width == 1;
         ((ToolStripMenuItem)subitems[1]).Checked = (int)this.penRay.Width == 2;
      }

      void Click_miRayWidth_1(object sender, EventArgs e)
      {
         this.penRay.Width = 1;
         Invalidate();
      }
      void Click_miRayWidth_2(object sender, EventArgs e)
      {
         this.penRay.Width = 2;
         Invalidate();
      }
      void Click_miArrowsOnRays(object sender, EventArgs e)
      {
         bShowArrowsOnRays = !bShowArrowsOnRays;
         Invalidate();
      }
      void Click_miColor_RayImaginable(object sender, EventArgs e)
      {
         ColorDialog colorDialog = new ColorDialog();
         colorDialog.Color = penRayImaginable.Color;
         if(colorDialog.ShowDialog() == DialogResult.OK)
         {
            penRayImaginable.Color = colorDialog.Color;
            Invalidate();
         }
      }
      void Click_miDefaultView(object sender, EventArgs e)
      {
         DefaultView();
         AllRays();
         RenewMover();
      }

      /// <summary>
      /// Saves 19 strings: version, client size (1-2), font name, size and style (3-5), ray pen
      /// (6-11), arrows flag (12) and dashed pen (13-18); these positions must match the readers in
      /// RestoreFromRegistry. Each object is saved under its own name inside the same key. Any
      /// exception is swallowed and the key is closed in finally.
      /// </summary>
      void SaveIntoRegistry()
      {
         string strKey = Form_Main.strRegKey + strAddRegKey;

         RegistryKey rk = null;
         try
         {
            rk = Registry.CurrentUser.CreateSubKey(strKey);
            if(rk != null)
            {
               rk.SetValue(nameMain, new string[]
               { m_version.ToString(),
                 ClientSize.Width.ToString(),
                 ClientSize.Height.ToString(),
                 fntSelected.Name.ToString(),
                 fntSelected.SizeInPoints.ToString(),
                 ((int)fntSelected.Style).ToString(),
                 penRay.Color.A.ToString(), // Red pen.
                 penRay.Color.R.ToString(),
                 penRay.Color.G.ToString(),
                 penRay.Color.B.ToString(),
                 penRay.Width.ToString(),
                 ((int)penRay.DashStyle).ToString(),
                 bShowArrowsOnRays.ToString(),
                 penRayImaginable.Color.A.ToString(), // Blue pen.
                 penRayImaginable.Color.R.ToString(),
                 penRayImaginable.Color.G.ToString(),
                 penRayImaginable.Color.B.ToString(),
                 penRayImaginable.Width.ToString(),
                 ((int)penRayImaginable.DashStyle).ToString()},
               RegistryValueKind.MultiString);

               this.info.IntoRegistry(rk, "Info");
               this.lens.IntoRegistry(rk, "0");
               this.arrow.IntoRegistry(rk, "1");
               this.listLens.IntoRegistry(rk, "listLens");
               this.listRays.IntoRegistry(rk, "listRays");
            }
         }
         catch { }
         finally
         {
            if(rk != null)
            {
               rk.Close();
            }
         }
      }
      /// <summary>
      /// Restores only when the saved array has 19 strings and the current version. If any object
      /// fails to load, the method returns before setting bRestored and OnLoad then calls
      /// DefaultView; an exception also leaves bRestored false.
      /// </summary>
      void RestoreFromRegistry()
      {
         string strKey = Form_Main.strRegKey + strAddRegKey;

         RegistryKey rk = null;
         try
         {
            rk = Registry.CurrentUser.OpenSubKey(strKey);
            if(rk != null)
            {
               string[] arrSaved = (string[])rk.GetValue(nameMain);
               if(arrSaved != null && arrSaved.Length == 19 && Convert.ToInt32(arrSaved[0]) == m_version)
               {
                  this.ClientSize = MoveGraphLibrary.Auxi_Convert.ToSize(arrSaved, 1);

                  this.fntSelected = MoveGraphLibrary.Auxi_Convert.ToFont(arrSaved, 3);

                  // Ray parameters.
                  this.penRay = MoveGraphLibrary.Auxi_Convert.ToPen(arrSaved, 6);
                  brushArrows.Color = penRay.Color;
                  bShowArrowsOnRays = Convert.ToBoolean(arrSaved[12]);
                  this.penRayImaginable = MoveGraphLibrary.Auxi_Convert.ToPen(arrSaved, 13);

                  this.info = MoveGraphLibrary.Info_Resizable.FromRegistry(this, this.mover, rk, "Info");
                  this.lens = Lens_DoubleConcave.FromRegistry(this, this.mover, rk, "0");
                  this.arrow = ArrowVertical.FromRegistry(this, this.mover, rk, "1");
                  this.listLens = MoveGraphLibrary.ListView_GR.FromRegistry(this, this.mover, rk, "listLens");
                  this.listRays = MoveGraphLibrary.ListView_GR.FromRegistry(this, this.mover, rk, "listRays");
                  if(this.fntSelected == null || this.info == null || lens == null || arrow == null ||
                     listLens == null || listRays == null)
                  {
                     return;
                  }
                  Color clr = arrow.Color;
                  // The image color is not saved; it is derived again from the restored arrow
                  // color.
                  this.clrArrowImage = MoveGraphLibrary.Auxi_Colours.IntermediateClr(0.5, clr, Color.White);

                  this.bRestored = true;
               }
            }
         }
         catch { }
         finally
         {
            if(rk != null)
            {
               rk.Close();
            }
         }
      }
   }
}
