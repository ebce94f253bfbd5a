/*
 * Lets the user drag, rotate and resize a flat mirror and a flashlight, traces the flashlight's
 * ray as it reflects or is absorbed, and lists the resulting geometry in a table. Mouse events go
 * through the shared mover to whichever object was caught. After the mirror or flashlight moves,
 * RayRoute rebuilds ptsRay, which OnPaint draws and ListParamsUpdate writes into listParams.
 * ForbiddenPlacement sends the released object back when the two shapes overlap. OnLoad must
 * restore or create all objects before RayRoute and RenewMover run. Layout, font and ray pen are
 * saved to the current user's registry on closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
public partial class Form_Mirror_Flat_Single : Form
   {
   /// <summary>
   /// Appended to Form_Main.strRegKey by both SaveIntoRegistry and RestoreFromRegistry, so the two
   /// always use the same subkey.
   /// </summary>
   const string strAddRegKey = "Form_Mirror_Flat_Single";
   const string nameMain = "MainParams";
   /// <summary>
   /// Written as the first stored item. RestoreFromRegistry accepts stored data only when that item
   /// is at least 801, so the current value of 802 passes.
   /// </summary>
   int m_version = 802;

   /// <summary>
   /// The mover must exist before OnLoad builds objects against it. fntSelected starts as the
   /// form's font and may be replaced when the registry is restored.
   /// </summary>
   public Form_Mirror_Flat_Single()
      {
      this.InitializeComponent();
      mover = new Mover(this);
      fntSelected = this.Font;
      }

   /// <summary>
   /// The order matters. RayRoute needs mirror, flash_light and listParams to exist, and RenewMover
   /// registers them. bAfterInit is set last so that RenewMover does not invalidate during loading.
   /// </summary>
   private void OnLoad(object sender, EventArgs e)
      {
      this.RestoreFromRegistry();
      // bRestored stays false when any restored piece is missing, so a partial restore is fully
      // overwritten here.
      if (!bRestored)
         this.DefaultView();
      this.RayRoute();
      this.RenewMover();
      bAfterInit = true;
      }

   /// <summary>
   /// Tuning forms are closed before the current state is written to the registry.
   /// </summary>
   private void OnFormClosing(object sender, FormClosingEventArgs e)
      {
      this.CloseTuningForms();
      this.SaveIntoRegistry();
      }
   #region Variables and methods of initial placement
   /// <summary>
   /// Rebuilds every object at fixed places: an 800×650 client area and a horizontal mirror from
   /// (400,170) to (600,170). The flashlight sits at (230,290), aimed at the mirror's rotation
   /// center so that the first ray heads toward the mirror.
   /// </summary>
   void DefaultView()
      {
      Spaces spaces = new Spaces(this, fntSelected);
      ClientSize = new Size(800, 650);
      penRay = new Pen(Color.Red);
      // The info area is placed at the side and top spacing that Spaces computes from the form and
      // the selected font.
      info = new Info_Resizable(this, mover, new PointF(spaces.FormSideSpace,
                                    spaces.FormTopSpace), txtInfo, fntSelected);
      info.BackColor = Color.LightYellow;
      mirror = new Mirror_Flat(this, mover, new PointF(400,170), new PointF(600, 170));
      // The names of points A and B are shown, but the mirror's own name is hidden.
      mirror.ShowName_A = mirror.ShowName_B = true;
      mirror.Show_MirrorName = false;
      PointF ptSrc = new PointF(230, 290);
      flash_light = new Flashlight(this, mover, ptSrc,
                        Auxi_Convert.RadianToDegree(Auxi_Geometry.Angle(ptSrc,
                                                            mirror.RotationCenter)));
      List_default_view(new PointF(350, 380));
      }
   /// <summary>
   /// Creates a fresh table at ptLT with seven parameter rows. The blank value cells are filled
   /// later by ListParamsUpdate, so callers must run RayRoute or ListParamsUpdate afterwards.
   /// </summary>
   void List_default_view(PointF ptLT)
      {
      string[] headerParams = new string[]{"Parameter", "Value"};
      string[] itemsParams = new string[]{
                                 "Mirror (point A)",        "   ",
                                 "Mirror (point B)",        "   ",
                                 "Mirror angle (from A to B)", "   ",
                                 "Ray source point",        "   ",
                                 "Ray source angle",        "   ",
                                 "Mirror touch point",      "   ",
                                 "Angle of incidence",      "   "};
      listParams = new ListView_GR(this, mover, new RectangleF(ptLT, new SizeF(300,200)),
                                      headerParams, fntSelected, itemsParams, fntSelected,
                                      -1);
      listParams.MaximumHeightLimit = ListMaxHeight.None;
      listParams.OptimalHeight();
      listParams.OptimalWidth();
      // The value column is widened by half; for example, a width of 60 becomes 90. The total
      // width then adds 16 to the sum of the column widths.
      float widthCol1 = listParams.ColumnsWidth[1]*3/2;
      listParams.SetColumnWidth(1, widthCol1);
      listParams.Width = listParams.ColumnsSumWidth + 16;
      listParams.ShowVerGrid = true;
      // Rows 2 and 4 are the last rows of the mirror group and the source group.
      listParams.UnderlinedItems = new int[] {2,4};
      listParams.SetComment(Side.Bottom, SideAlignment.Left, 4, "All angles are in degrees",
                                                          fntSelected, 0, ForeColor);
      }
   /// <summary>
   /// Rows 0–2 are always filled. Rows 3–4 need at least the source point. Rows 5–6 need more than
   /// two ray points, which RayRoute produces only after a reflection from the mirror's top side;
   /// absorption or free flight leaves exactly two points. Rows without data get blank text.
   /// </summary>
   public void ListParamsUpdate()
      {
      listParams.Subitem(0, 1, Auxi_Convert.PointToStr(mirror.Vertices[0]));
      listParams.Subitem(1, 1, Auxi_Convert.PointToStr(mirror.Vertices[1]));
      listParams.Subitem(2, 1, mirror.Angle_Degree.ToString("F2"));
      if (ptsRay.Count > 0)
         {
         listParams.Subitem(3, 1, Auxi_Convert.PointToStr(ptsRay[0]));
         listParams.Subitem(4, 1, Auxi_Common.LimitedDegree(
                        Auxi_Convert.RadianToDegree(flash_light.Angle)).ToString("F2"));
         }
      else
         {
         listParams.Subitem(3, 1, "  ");
         listParams.Subitem(4, 1, "  ");
         }
      if (ptsRay.Count > 2)
         {
         listParams.Subitem(5, 1, Auxi_Convert.PointToStr(ptsRay[1]));
         // The normal is perpendicular to the mirror. The flashlight's own angle is used because
         // the first ray segment runs straight from the source to the touch point ptsRay[1].
         double anglMirrorNorm = mirror.Angle + Math.PI/2;
         double anglInc = Auxi_Geometry.AngleBetweenLines(flash_light.Angle, anglMirrorNorm);
         listParams.Subitem(6, 1, Auxi_Common.LimitedDegree(
                                       Auxi_Convert.RadianToDegree(anglInc)).ToString("F2"));
         }
      else
         {
         listParams.Subitem(5, 1, "  ");
         listParams.Subitem(6, 1, "  ");
         }
      }
   /// <summary>
   /// Clears the mover and registers the mirror, flashlight, list and info again. Each handler that
   /// replaces one of these objects calls this afterwards. Repainting is skipped until OnLoad has
   /// finished.
   /// </summary>
   public void RenewMover()
      {
      mover.Clear();
      mirror.IntoMover(mover, 0);
      flash_light.IntoMover(mover, 0);
      listParams.IntoMover(mover, 0);
      info.IntoMover(mover, 0);
      if (bAfterInit)
         this.Invalidate();
      }
   #endregion

   #region Drawing
   /// <summary>
   /// Draws the mirror and flashlight, then the ray as consecutive segments through ptsRay, then
   /// the list and info on top.
   /// </summary>
   private void OnPaint(object sender, PaintEventArgs e)
      {
      #region Main objects
      Graphics gr = e.Graphics;
      mirror.Draw(gr);
      flash_light.Draw(gr);
      for (int i=0; i<ptsRay.Count - 1; i++)
         gr.DrawLine(penRay, ptsRay[i], ptsRay[i+1]);
      // After a reflection, a 40-pixel gray line is drawn from the touch point at mirror angle
      // minus π/2, marking the normal there.
      if (ptsRay.Count > 2)
         {
         double angleToFix = mirror.Angle - Math.PI/2;
         PointF pt1 = Auxi_Geometry.PointToPoint(ptsRay[1], angleToFix, 40);
         gr.DrawLine(penAuxi, ptsRay[1], pt1);
         }
      #endregion
      #region Common UI elements
      listParams.Draw(gr);
      info.Draw(gr);
      #endregion
      }
   #endregion

   #region Mouse events
   /// <summary>
   /// Remembers the press point for the click-or-drag test and as the location of the popup menu.
   /// The comment that was caught is kept in cmntPressed for the comment menu handlers.
   /// </summary>
   private void OnMouseDown(object sender, MouseEventArgs e)
      {
      ptMouse_Down = e.Location;
      if (mover.Catch(e.Location, e.Button))
         {
         GraphicalObject caughtSource = mover.CaughtSource;
         int caughtNode = mover.CaughtNode;
         if (caughtSource is Mirror_Flat)
            {
            mirror.Press(e.Location, e.Button, caughtNode);
            }
         else if (caughtSource is Flashlight)
            {
            flash_light.Press(e.Location, e.Button, caughtNode);
            }
         else if (caughtSource is ListView_GR)
            {
            listParams.Press(e.Location, e.Button, caughtNode);
            }
         else if (caughtSource is Comment_ToRectangle)
            {
            cmntPressed = caughtSource as Comment_ToRectangle;
            cmntPressed.Press(e.Location, e.Button, caughtNode);
            }
         else if (caughtSource is Info_Resizable)
            {
            info.Press(e.Location, e.Button, caughtNode);
            }
         }
      // Cleared on every press so that assigning a menu on release always changes the property and
      // fires OnContextMenuChanged, even when the same menu is assigned twice.
      this.ContextMenuStrip = null;
      }

   /// <summary>
   /// A release within 3 pixels of the press counts as a click.
   /// </summary>
   private void OnMouseUp(object sender, MouseEventArgs e)
      {
      bool check = false;

      ptMouse_Up = e.Location;
      double dist = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
      int iObject;
      int iNode;
      if (mover.Release(out iObject, out iNode))
         {
         GraphicalObject gobj = mover.ReleasedSource;
         #region Left button
         // After a left-button drag, an overlapping placement is reverted and the ray recomputed.
         // Otherwise the ray already matches, because OnMouseMove recomputed it during the drag.
         if (e.Button == MouseButtons.Left)
            {
            check = this.ForbiddenPlacement();
            if (check)
               {
               RayRoute();
               this.Invalidate();
               }
            return;
            }
         #endregion
         #region Right button
         if (e.Button == MouseButtons.Right)
            {
            check = this.ForbiddenPlacement();
            if (check)
               {
               RayRoute();
               this.Invalidate();
               return;
               }
            // A right click on an object picks that object's popup menu. Assigning it triggers
            // OnContextMenuChanged, which shows the menu.
            if (dist <= 3)
               {
               if (gobj is Mirror_Flat)
                  {
                  this.ContextMenuStrip = menuOnMirror;
                  return;
                  }
               if (gobj is Flashlight)
                  {
                  this.ContextMenuStrip = menuOnFlashlight;
                  return;
                  }
               if (gobj is ListView_GR)
                  {
                  this.ContextMenuStrip = menuOnListView;
                  return;
                  }
               if (gobj is Comment_ToRectangle)
                  {
                  this.ContextMenuStrip = menuOnComment;
                  return;
                  }
               if (gobj is Info_Resizable)
                  {
                  this.ContextMenuStrip = menuOnInfo;
                  }
               }
            return;
         }
         #endregion
         }
      else
         if (e.Button == MouseButtons.Right && dist <= 3)
            this.ContextMenuStrip = menuOnEmpty;
      }

   /// <summary>
   /// The ray is recomputed only while the mirror or flashlight is dragged. While the ray source is
   /// inside the mirror polygon, no ray is drawn; the list is not updated in that case.
   /// </summary>
   private void OnMouseMove(object sender, MouseEventArgs e)
      {
      if (mover.Move(e.Location))
         {
         if (mover.CaughtSource is Mirror_Flat || mover.CaughtSource is Flashlight)
            {
            if (Auxi_Geometry.PointInsideConvexPolygon(flash_light.RaySource, mirror.Vertices))
               ptsRay.Clear();
            else
               {
               RayRoute();
               }
            }
         this.Invalidate();
         }
      }

   /// <summary>
   /// Shows a newly assigned menu at the press point in screen coordinates. The null assignments
   /// made by OnMouseDown are ignored.
   /// </summary>
   private void OnContextMenuChanged(object sender, EventArgs e)
      {
      if (this.ContextMenuStrip != null)
         {
         this.CloseTuningForms();
         this.ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
         }
      }
   #endregion

   #region UI internal functions
   /// <summary>
   /// Closes the tuning forms of the list, the info and the mirror; the flashlight has no such call
   /// here.
   /// </summary>
   void CloseTuningForms()
      {
      listParams.CloseTuningForm();
      info.CloseTuningForm();
      mirror.CloseTuningForm();
      }
   #endregion

   #region Blocking arrangement
   /// <summary>
   /// Treats the shapes as overlapping when their border polylines cross, or when the flashlight's
   /// first border vertex lies inside the mirror, which covers the case where no borders cross.
   /// Only the released object is moved back. Menu handlers that call this rely on
   /// mover.ReleasedSource still naming the object whose menu was opened.
   /// </summary>
   public bool ForbiddenPlacement()
      {
      bool bForbidden = false;
      PointF ptCross = new PointF();
      PointF[] vertsFlash = flash_light.BorderLoop;
      PointF[] vertsMirror = mirror.BorderLoop;
      GraphicalObject gobj = mover.ReleasedSource;

      if (Auxi_Geometry.Crossing_Polylines(vertsFlash, vertsMirror, ref ptCross)
            || Auxi_Geometry.PointInsideConvexPolygon(vertsFlash[0], mirror.Vertices))
         {
         if (gobj is Flashlight)
            flash_light.MoveToSavedPosition();
         else if (gobj is Mirror_Flat)
            mirror.MoveToSavedPosition();
         bForbidden = true;
         }
      return bForbidden;
      }
   #endregion

   #region Ray routing

   /// <summary>
   /// Each slot starts at lenLong + 1 (5001), meaning no hit. For example, a hit on the mirror's
   /// side 0 at distance 150 and nothing else gives [150, 5001, …, 5001]. The mirror border loop
   /// needs at least 5 points and the flashlight's at least 9.
   /// </summary>
   public double[] DistancesToCrossings(PointF ptSource, PointF ptEnd)
   //     Array maintains the following convention:
   // [0-3]  - ray's distances from the source to the mirror object's segments
   // [4-11] - ray's distances from the source to the flashlight's segments
      {
      double lenMore = lenLong + 1;
      double res;
      PointF ptCross = new PointF();
      double[] res_distToCrossings = new double[12];
      for (int i=0; i<res_distToCrossings.Length; ++i)
         res_distToCrossings[i] = lenMore;
      PointF[] vertsMirror = mirror.BorderLoop;
      PointF[] vertsFlash = flash_light.BorderLoop;
      for (int i=0; i<4; ++i)    // Distances from the source to the mirror object's segments
         if (Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, vertsMirror[i],
                                                                vertsMirror[i+1], ref ptCross))
            {
            res = Auxi_Geometry.Distance(ptSource, ptCross);
            // Crossings closer than 1 pixel are ignored, so a ray that starts at a touch point on
            // the mirror does not hit that same point again at distance 0.
            if (res > 1)
               res_distToCrossings[i] = res;
            }
      for (int i=0; i<8; ++i)    // Distances from the source to the flashlight's segments
         if (Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, vertsFlash[i],
                                                                   vertsFlash[i+1], ref ptCross))
            {
            res = Auxi_Geometry.Distance(ptSource, ptCross);
            if (res > 1)
               res_distToCrossings[i+4] = res;
            }
      return res_distToCrossings;
      }
   /// <summary>
   /// Starts at the flashlight's ray source and direction. Each pass casts a segment 5001 long and
   /// takes the nearest crossing. Side 0 of the mirror, vertsMirror[0] to vertsMirror[1], can
   /// reflect; the other mirror sides and every flashlight segment absorb. A reflection restarts
   /// the pass from the touch point at the outgoing angle. Absorption adds the touch point and
   /// stops. With no crossing, the far endpoint is added and the loop stops. The list is refreshed
   /// at the end.
   /// </summary>
   public void RayRoute()
      {
      const int indMirrorTop = 0;

      PointF currSource = flash_light.RaySource;
      double currAngle = flash_light.Angle;
      double lengthToFullfill;
      PointF ptStop;

      PointF[] vertsMirror = mirror.BorderLoop;
      PointF[] vertsFlash = flash_light.BorderLoop;

      ptsRay.Clear();
      ptsRay.Add(currSource);
      while (true)
         { // On each iteration one interaction: reflect or absorb
         lengthToFullfill = lenLong + 1;
         ptStop = Auxi_Geometry.PointToPoint(currSource, currAngle, lengthToFullfill);
         double[] dists = this.DistancesToCrossings(currSource, ptStop);
         int indexMin;
         // Any real crossing is closer than lenLong, while the 5001 placeholder is not.
         if (Auxi_Common.MinValue(dists, false, out indexMin) < lenLong)
            { // Ray meets some object on its way
            if (indexMin == indMirrorTop)
               { // Reflecting top border of the mirror
               // The border is built with one absorbing and one reflecting side. If the
               // interaction does not report a reflection, the touch point becomes the last ray
               // point.
               OpticalBorder column = new OpticalBorder("ReflectiveBorder", vertsMirror[0],
                              vertsMirror[1], OpticalType.Absorption, OpticalType.Reflection);
               RayBorderInteraction dataMir = column.Interaction(currSource, currAngle,
                                                                      lengthToFullfill);
               ptStop = dataMir.TouchPoint;
               ptsRay.Add(ptStop);
               if (dataMir.InteractionType == InteractionType.Reflection)
                  {
                  currSource = ptStop;
                  currAngle = dataMir.AngleOut;
                  }
               else
                  break;
               }
            else
               { // Absorption by the other mirror's borders or by the flashlight
               OpticalBorder border;
               // Indices 0–3 are mirror sides i to i+1. Indices 4–11 map to flashlight segments;
               // for example, index 6 is vertsFlash[2] to vertsFlash[3].
               if (indexMin < 4)
                  border = new OpticalBorder("MirrorBorder_" + indexMin.ToString(),
                                 vertsMirror[indexMin], vertsMirror[indexMin+1],
                                                          OpticalType.Absorption);
               else
                  border = new OpticalBorder("FlashBorder",
                                 vertsFlash[indexMin-4], vertsFlash[indexMin-3],
                                                          OpticalType.Absorption);
               RayBorderInteraction dataMir = border.Interaction(currSource, currAngle,
                                                                      lengthToFullfill);
               ptStop = dataMir.TouchPoint;
               ptsRay.Add(ptStop);
               break;
               }
            }
         else
            { // No obstacles on the way
            ptsRay.Add(ptStop);
            break;
            }
         }
      this.ListParamsUpdate();
      }
   #endregion
   #region Popup menus events handlers
   #region Mirror
   /// <summary>
   /// Check marks reflect the mirror's current orientation each time the menu opens.
   /// </summary>
   private void Opening_menuOnMirror(object sender, CancelEventArgs e)
      {
      ToolStripItemCollection col = menuOnMirror.Items;
      ((ToolStripMenuItem)col["miHor_Mirror"]).Checked = mirror.Horizontal;
      ((ToolStripMenuItem)col["miVer_Mirror"]).Checked = mirror.Vertical;
      }
   private void Click_miModify_Mirror(object sender, EventArgs e)
      {
      mirror.ParametersDialog(this, this.ParamsChanged, this.PointToScreen(ptMouse_Up));
      }
   /// <summary>
   /// Item i is checked when (int)mirror.Resizing equals i. The drop-down order None, Thickness
   /// only, Length only, Any must therefore match the enum's numeric order.
   /// </summary>
   private void DropDownOpening_miResizing(object sender, EventArgs e)
      {
      ToolStripMenuItem miTemp = (ToolStripMenuItem)sender;
      ToolStripItemCollection col = miTemp.DropDownItems;
      for (int i=0; i<col.Count; ++i)
         ((ToolStripMenuItem)col[i]).Checked = (int)mirror.Resizing == i;
      }
   private void Click_miResizing_None(object sender, EventArgs e)
      {
      mirror.Resizing = Resizing.None;
      this.Invalidate();
      }
   private void Click_miResizing_NS(object sender, EventArgs e)
      {
      mirror.Resizing = Resizing.NS;
      this.Invalidate();
      }
   private void Click_miResizing_WE(object sender, EventArgs e)
      {
      mirror.Resizing = Resizing.WE;
      this.Invalidate();
      }
   private void Click_miResizing_Any(object sender, EventArgs e)
      {
      mirror.Resizing = Resizing.Any;
      this.Invalidate();
      }
   private void Click_miHor_Mirror(object sender, EventArgs e)
      {
      mirror.Horizontal = true;
      CheckProposedConfiguration();
      }
   /// <summary>
   /// After a menu change, an overlapping result is reverted by ForbiddenPlacement. The ray and
   /// mover are rebuilt either way, and the user is told only when the change was undone.
   /// </summary>
   void CheckProposedConfiguration()
      {
      bool bCheck = this.ForbiddenPlacement();
      this.RayRoute();
      this.RenewMover();
      if (bCheck)
         MessageBox.Show("Operation is blocked because of the overlapping",
                         "Not allowed at this point", MessageBoxButtons.OK,
                                                        MessageBoxIcon.Exclamation);
      }
   private void Click_miVer_Mirror(object sender, EventArgs e)
      {
      mirror.Vertical = true;
      this.CheckProposedConfiguration();
      }
   #endregion
   #region Flashlight
   private void Opening_menuOnFlashlight(object sender, CancelEventArgs e)
      {
      ToolStripItemCollection col = menuOnFlashlight.Items;
      ((ToolStripMenuItem)col["miHor_Flashlight"]).Checked = flash_light.Horizontal;
      ((ToolStripMenuItem)col["miVer_Flashlight"]).Checked = flash_light.Vertical;
      }
   /// <summary>
   /// The new source point is limited to the client area minus a 30-pixel margin on each side. The
   /// dialog opens at the current source point.
   /// </summary>
   private void Click_miSetPosition_Flashlight(object sender, EventArgs e)
      {
      PointF ptOld = flash_light.RaySource;
      Form_Set_Position form = new Form_Set_Position(ptOld, "Set position",
                                 30, this.ClientRectangle.Width - 30, 30,
                                 this.ClientRectangle.Height - 30,
                                 "F2", this.PointToScreen(Point.Round(ptOld)));

      if (DialogResult.OK == form.ShowDialog())
         {
         flash_light.RaySource = form.NewValue;
         this.CheckProposedConfiguration();
         }
      }
   /// <summary>
   /// The accepted angle lies in [-180, 180] degrees and is shown with three decimals.
   /// </summary>
   private void Click_miSetAngle_Flashlight(object sender, EventArgs e)
      {
      Form_Set_Value form = new Form_Set_Value("Set angle (degrees)",
                                            flash_light.Angle_Degree, -180, 180, "F3",
                                            "From [-180, 180] range",
                                            this.PointToScreen(ptMouse_Up));
      if (DialogResult.OK == form.ShowDialog())
         {
         flash_light.Angle_Degree = form.NewValue;
         this.CheckProposedConfiguration();
         }
      }
   private void Click_miHor_Flashlight(object sender, EventArgs e)
      {
      flash_light.Horizontal = true;
      CheckProposedConfiguration();
      }
   private void Click_miVer_Flashlight(object sender, EventArgs e)
      {
      flash_light.Vertical = true;
      CheckProposedConfiguration();
      }
   private void Click_miColor_Ray(object sender, EventArgs e)
      {
      ColorDialog dlg = new ColorDialog();
      dlg.Color = penRay.Color;
      if (dlg.ShowDialog() == DialogResult.OK)
         {
         penRay.Color = dlg.Color;
         this.Invalidate();
         }
      }
   /// <summary>
   /// The width is truncated to an int before comparing, so a width of 1.5 would check item "1".
   /// </summary>
   private void DropDownOpening_miRayWidth(object sender, EventArgs e)
      {
      ToolStripMenuItem miTemp = (ToolStripMenuItem)sender;
      ToolStripItemCollection col = miTemp.DropDownItems;
      ((ToolStripMenuItem)col[0]).Checked = (int)penRay.Width == 1;
      ((ToolStripMenuItem)col[1]).Checked = (int)penRay.Width == 2;
      }
   private void Click_miRayWidth_1(object sender, EventArgs e)
      {
      penRay.Width = 1;
      this.Invalidate();
      }
   private void Click_miRayWidth_2(object sender, EventArgs e)
      {
      penRay.Width = 2;
      this.Invalidate();
      }
   #endregion
   #region ListView
   private void Click_miModify_ListView(object sender, EventArgs e)
      {
      listParams.ParametersDialog(this, this.ParamsChanged, this.PointToScreen(ptMouse_Up));
      }
   /// <summary>
   /// Callback passed to parameter dialogs; it repaints after each change.
   /// </summary>
   private void ParamsChanged(object sender, EventArgs ea)
      {
      this.Invalidate();
      }
   /// <summary>
   /// Replaces listParams with a new object at the same place. RayRoute refills its values and
   /// RenewMover registers the new instance.
   /// </summary>
   private void Click_miDefaultView_ListView(object sender, EventArgs e)
      {
      this.List_default_view(listParams.Location);
      this.RayRoute();
      this.RenewMover();
      }
   #endregion
   #region Comment
   /// <summary>
   /// cmntPressed is the comment caught by the last OnMouseDown; this menu opens only after a right
   /// click on a comment.
   /// </summary>
   private void Click_miFont_Cmnt(object sender, EventArgs e)
      {
      FontDialog dlg = new FontDialog();
      dlg.Font = cmntPressed.Font;
      if (dlg.ShowDialog() == DialogResult.OK)
         {
         cmntPressed.Font = dlg.Font;
         this.Invalidate();
         }
      }
   private void Click_miColor_Cmnt(object sender, EventArgs e)
      {
      ColorDialog dlg = new ColorDialog();
      dlg.Color = cmntPressed.Color;
      if (dlg.ShowDialog() == DialogResult.OK)
         {
         cmntPressed.Color = dlg.Color;
         this.Invalidate();
         }
      }
   #endregion
   #region Info
   private void Click_miModify_Info(object sender, EventArgs e)
      {
      info.ParametersDialog(this, this.ParamsChanged, this.PointToScreen(ptMouse_Up));
      }
   #endregion
   #region Empty space
   /// <summary>
   /// The chosen font goes to the mirror's names, the list and the info, and is saved with the
   /// other main parameters.
   /// </summary>
   private void Click_miFont(object sender, EventArgs e)
      {
      FontDialog dlg = new FontDialog();
      dlg.Font = fntSelected;
      if (dlg.ShowDialog() == DialogResult.OK)
         {
         fntSelected = dlg.Font;
         mirror.Font_MirrorName = mirror.Font_PointNames = fntSelected;
         listParams.Font = fntSelected;
         info.Font = fntSelected;
         this.Invalidate();
         }
      }
   /// <summary>
   /// Replaces all objects, so the ray and the mover must be rebuilt afterwards.
   /// </summary>
   private void Click_miDefaultView(object sender, EventArgs e)
      {
      this.DefaultView();
      this.RayRoute();
      this.RenewMover();
      }
   #endregion
   #endregion

   #region Registry
   /// <summary>
   /// Stores 12 strings: version, client width and height, font name, size and style, the ray
   /// color's A, R, G and B, pen width and dash style. RestoreFromRegistry reads the same offsets
   /// (1, 3, 6). Any exception is swallowed, and the key is closed in finally.
   /// </summary>
   void SaveIntoRegistry()
      {
      string strCurrFolder = Form_Main.strRegKey + strAddRegKey;
      RegistryKey regKey = null;

      try
         {
         regKey = Registry.CurrentUser.CreateSubKey(strCurrFolder);
         if (regKey != null)
            {
            string[] itemsMain = new string[] {m_version.ToString(),
                                          ClientSize.Width.ToString(), ClientSize.Height.ToString(),
                                          fntSelected.Name.ToString(),
                                          fntSelected.SizeInPoints.ToString(), ((int)fntSelected.Style).ToString(),
                                          penRay.Color.A.ToString(),
                                          penRay.Color.R.ToString(), penRay.Color.G.ToString(),
                                          penRay.Color.B.ToString(),
                                          penRay.Width.ToString(), ((int)penRay.DashStyle).ToString()};
            regKey.SetValue(nameMain, itemsMain, RegistryValueKind.MultiString);
            info.IntoRegistry(regKey, "Info");
            mirror.IntoRegistry(regKey, "0");
            flash_light.IntoRegistry(regKey, "1");
            listParams.IntoRegistry(regKey, "listParams");
            }
         }
      catch {  }
      finally
         {
         if (regKey != null)
            regKey.Close();
         }
      }
   /// <summary>
   /// Loads data only when the stored list has exactly 12 items and version 801 or higher. A
   /// conversion that throws is caught and leaves bRestored false. bRestored is also left false
   /// when any object failed to load, so OnLoad falls back to DefaultView.
   /// </summary>
   void RestoreFromRegistry()
      {
      string strCurrFolder = Form_Main.strRegKey + strAddRegKey;
      RegistryKey regKey = null;

      try
         {
         regKey = Registry.CurrentUser.OpenSubKey(strCurrFolder);
         if (regKey != null)
            {
            string[] itemsMain = (string[])regKey.GetValue(nameMain);
            if (itemsMain != null &&
                 itemsMain.Length == 12 && Convert.ToInt32(itemsMain[0]) >= 801)
               {
               ClientSize = Auxi_Convert.ToSize(itemsMain, 1);
               fntSelected = Auxi_Convert.ToFont(itemsMain, 3);
               penRay = Auxi_Convert.ToPen(itemsMain, 6);
               info = Info_Resizable.FromRegistry(this, mover, regKey, "Info");
               mirror = Mirror_Flat.FromRegistry(this, mover, regKey, "0");
               flash_light = Flashlight.FromRegistry(this, mover, regKey, "1");
               listParams = ListView_GR.FromRegistry(this, mover, regKey, "listParams");
               if (fntSelected == null || penRay == null || info == null ||
                mirror == null || flash_light == null || listParams == null)
                  return;
               bRestored = true;
               }
            }
         }
      catch {  }
      finally
         {
         if (regKey != null)
            regKey.Close();
         }
      }
   #endregion
   }
}
