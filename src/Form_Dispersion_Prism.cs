/*
 * Demonstrates white light splitting in a triangular glass prism. A movable flashlight sends a ray
 * that is traced separately for seven colours, each with its own refraction index, and the routes
 * are drawn beside three tables: prism geometry, colour constants and per-colour ray angles. The
 * mover holds all graphical objects, and the mouse handlers catch, move and release them. After
 * any change, FillList_Prism refills the prism table, ColorRoutes recomputes the routes and the
 * ray table, and RenewMover re-registers objects that were replaced or reconfigured. RayRoute
 * walks a ray from crossing to crossing, using DistancesToCrossings to find the nearest prism side
 * or flashlight border segment, until the flashlight absorbs it or it leaves with no further
 * crossing. View settings and all objects are written to the registry on closing and read back on
 * loading, with DefaultView as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
   {
    /// <summary>
    /// Single form owning the prism, the flashlight, the info area and three tables; all of them
    /// are created either by DefaultView or by RestoreFromRegistry before OnLoad uses them.
    /// </summary>
    public class Form_Dispersion_Prism : Form
       {
        /// <summary>
        /// Appended to Form_Main.strRegKey, so this form's settings sit in their own subkey under
        /// the program's common key.
        /// </summary>
        const string strAddRegKey      = "Form_Dispersion_Prism";  //for details (form size etc) that should be added to a common key

        /// <summary>
        /// Registry value name for the six-string block of version, client size and font.
        /// </summary>
        const string nameMain          = "MainParams"; // value names
        //--------------------------------------------------------------------------------------------
        int m_version = 802;

        /// <summary>
        /// Registers every movable object; it must be rebuilt through RenewMover whenever an object
        /// is replaced or its movability changes.
        /// </summary>
        Mover        mover;
         
        /// <summary>
        /// The press point anchors the context menu and tells a click from a drag on release; the
        /// release point positions the parameter dialogs.
        /// </summary>
        Point        ptMouse_Down, ptMouse_Up;
        /// <summary>
        /// Shared by the info area, the prism point names and all three tables; Click_miFont
        /// replaces it on every one of them.
        /// </summary>
        Font         fntSelected;

        /// <summary>
        /// Vertex positions handed to a newly built Prism_Triangle; PrismPoints fills them.
        /// </summary>
        PointF[]     ptsABC = new PointF[3];
        Flashlight   flash_light;
        /// <summary>
        /// listPressed remembers which table was last pressed, so the list context menu handlers
        /// act on that table.
        /// </summary>
        ListView_GR  listPrism, listColors, listRays, listPressed;
        /// <summary>
        /// Comment last pressed, kept for the font and colour handlers of the comment menu.
        /// </summary>
        Comment_ToRectangle cmntPressed;
        /// <summary>
        /// Each colour list holds one traced route, source point first, and ColorRoutes replaces
        /// it. ptsRay is only a working reference that OnPaint points at each colour list in turn.
        /// </summary>
        List<PointF> ptsRay = new List<PointF>(), ptsRay_Red = new List<PointF>(),
                                                  ptsRay_Orange = new List<PointF>(),
                                                  ptsRay_Yellow = new List<PointF>(),
                                                  ptsRay_Green = new List<PointF>(),
                                                  ptsRay_Cyan = new List<PointF>(),
                                                  ptsRay_Blue = new List<PointF>(),
                                                  ptsRay_Violet = new List<PointF>();
        /// <summary>
        /// Its vertices form the closed loop whose sides refract the ray.
        /// </summary>
        Prism_Triangle prism;
        /// <summary>
        /// Movable text block showing txtInfo.
        /// </summary>
        Info_Resizable info;

        /// <summary>
        /// Length of the probe segment cast from the current ray point. Any crossing nearer than
        /// this counts as a hit, and the free end of an escaping ray is drawn this far away.
        /// </summary>
        const double lenLong = 5000.0;
        /// <summary>
        /// Draws the first route segment, which is shared by all colours, so it is painted once in
        /// white.
        /// </summary>
        Pen penCommon = new Pen(Color.White, 2.0f);
        /// <summary>
        /// One pen per colour, filled in the constructor in the same 0..6 order as the colour
        /// routes.
        /// </summary>
        Pen[] penLine = new Pen[7];

        /// <summary>
        /// Outside medium. It is the incoming index for every prism side in RayRoute and the
        /// numerator of the critical angle.
        /// </summary>
        double   indexRefraction_Air = 1.0003;
        /// <summary>
        /// Glass index per colour, red at 0 to violet at 6. It rises toward violet, so violet bends
        /// most and shows the widest deviation.
        /// </summary>
        double[] indexRefraction_Glass = new double[] { 1.500, 1.515, 1.519, 1.521, 1.523, 1.526, 1.530 };
        /// <summary>
        /// Degrees, computed in the constructor. A larger glass index gives a smaller critical
        /// angle.
        /// </summary>
        double[] angleCritical = new double[7];

        /// <summary>
        /// Display text for the colours table, index-aligned with indexRefraction_Glass.
        /// </summary>
        string[] strWaveLength = new string[]
           {"620 - 760", "590 - 620", "560 - 590", "500 - 560", "470 - 500", "430 - 470", "380 - 430"};
         string txtInfo = "Through menu commands, the prism can be set\n" +
                          "isosceles, equilateral, or an arbitrary triangle.\n" +
                          "If the selected type allows, prism geometry\n" +
                          "can be changed by its sides and vertices.\n" +
                          "Menu can be called at any place.";
       /// <summary>
       /// Stays false until OnLoad has finished, so RenewMover does not invalidate while the form
       /// is still being built.
       /// </summary>
       bool bAfterInit = false;
       /// <summary>
       /// Set by RestoreFromRegistry only when every object and the font were read back; otherwise
       /// OnLoad builds the default view.
       /// </summary>
       bool bRestored = false;
        //--------------------------------------------------------------------------------------------

        //Designer variables
        private IContainer components = null;
        //
        private ContextMenuStrip menuOnPrism;
        private ToolStripMenuItem miArbitraryShape;
        private ToolStripMenuItem miIsosceles;
        private ToolStripMenuItem miEquilateral;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miHorizontalBase;
        private ToolStripMenuItem miVerticalBase;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem miResizable_Prism;
        private ToolStripMenuItem miReconfigurable_Prism;
        private ToolStripMenuItem miRotatable_Prism;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem miDefaultView_Prism;
        private ContextMenuStrip menuOnListView;
        private ToolStripMenuItem miModify_ListView;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem miDefaultView_ListView;
        private ContextMenuStrip menuOnComment;
        private ToolStripMenuItem miFont_Cmnt;
        private ToolStripMenuItem miColor_Cmnt;
        private ContextMenuStrip menuOnFlashlight;
        private ToolStripMenuItem miHor_Flashlight;
        private ToolStripMenuItem miVer_Flashlight;
        private ContextMenuStrip menuOnInfo;
        private ToolStripMenuItem miModify_Info;
        private ContextMenuStrip menuOnEmpty;
        private ToolStripMenuItem miFont;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem miDefaultView;
        private ToolStripMenuItem miColor_Prism;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem miSetAngle_Flashlight;
        //---------------------------------------------------------------------------------------------------

      public Form_Dispersion_Prism()
         {
          // Must come first, because the mover and the rest of setup need the form's controls and
          // font in place.
          InitializeComponent();
          mover = new Mover(this);
          //
          fntSelected = Font;
          //
          for (int i = 0; i < 7; i++)
             {
              // The index i selects both the predefined colour and the glass index, keeping pen,
              // route and table row in step.
              penLine[i] = new Pen(Auxi_Colours.ColorPredefined(i));
              // Critical angle = asin(nAir / nGlass). For red: asin(1.0003 / 1.500) = asin(0.6669)
              // ≈ 41.82°. For violet: asin(1.0003 / 1.530) ≈ 40.83°.
              angleCritical[i] = Auxi_Convert.RadianToDegree(Math.Asin(indexRefraction_Air / indexRefraction_Glass[i]));
             }
          // Only fills ptsABC; the prism itself is built later, either in DefaultView or by
          // restoring from the registry.
          PrismPoints(new PointF(600f, 410f));
         }
      /// <summary>
      /// Order matters. Objects come from the registry or from DefaultView, the prism values and
      /// routes are computed from them, and only then is the mover filled. bAfterInit is raised
      /// last.
      /// </summary>
      private void OnLoad(object sender, EventArgs e)
         {
          // On any failure this leaves bRestored false, and DefaultView then recreates every
          // object.
          RestoreFromRegistry();
          if (!bRestored)
             DefaultView();

          // DefaultView and restoring leave the prism table's value cells blank, so they are
          // filled here.
          FillList_Prism();
          ColorRoutes();
          RenewMover();

          bAfterInit = true;
         }
      /// <summary>
      /// Tuning dialogs close before saving, so they are not left open over a closed form.
      /// </summary>
      private void OnFormClosing(object sender, FormClosingEventArgs e)
         {
          CloseTuningForms();
          SaveIntoRegistry();
         }
      /// <summary>
      /// Places the three vertices on a circle of radius 140 around ptCenter, at −150°, +90° and
      /// −30°. These are 120° apart, giving an equilateral triangle with side 140·√3 ≈ 242.5.
      /// </summary>
      private void PrismPoints(PointF ptCenter)
         {
          float rad = 140.0f;
          ptsABC[0] = Auxi_Geometry.PointToPoint(ptCenter, -150.0 / 180.0 * Math.PI, rad);
          ptsABC[1] = Auxi_Geometry.PointToPoint(ptCenter, +90.0 / 180.0 * Math.PI, rad);
          ptsABC[2] = Auxi_Geometry.PointToPoint(ptCenter, -30.0 / 180.0 * Math.PI, rad);
         }
      /// <summary>
      /// Builds every object anew at fixed positions and sizes the client area to fit. It replaces
      /// whatever objects existed before, so callers must follow it with FillList_Prism,
      /// ColorRoutes and RenewMover.
      /// </summary>
      private void DefaultView()
         {
          Spaces spaces = new Spaces(this, fntSelected);
          //
          info =  new Info_Resizable(this, mover, new PointF(spaces.FormSideSpace, spaces.FormTopSpace), txtInfo, fntSelected);
          info.BackColor = Color.LightYellow;
          //
          prism = new Prism_Triangle(this, mover, ptsABC[0], ptsABC[1], ptsABC[2], Color.LightCyan);
          prism.ShowPointNames = true;
          //
          RectangleF rect = prism.RectAround;
          // The flashlight is placed left of and slightly above the prism's bottom edge. It points
          // 15° above the direction of side AC, so with the default prism it aims toward the
          // prism.
          flash_light = new Flashlight(this, mover, new PointF(rect.Left*2 / 3 , rect.Bottom - 80), Auxi_Convert.RadianToDegree(prism.Angle_AC)+15 );
          //
          ListPrism_default_view(   new PointF(650.0f, 050.0f));
          ListColors_default_view(  new PointF(spaces.FormSideSpace, info.Bottom+60));
          // The rays table reads the flashlight angle, so it must be built after the flashlight.
          ListRays_default_view(    new PointF(spaces.FormSideSpace, 550.0f));
          //
          ClientSize = Size.Round(new SizeF(Math.Max(listPrism.Right, listRays.Right) + 30,
                                            listRays.Bottom + 40));
       }
      /// <summary>
      /// Builds a two-column table with seven rows. Value cells start as blanks and FillList_Prism
      /// fills them: rows 0–2 corner angles, row 3 side AC angle, rows 4–6 side lengths.
      /// </summary>
      private void ListPrism_default_view(PointF ptLT)
         {
          string[] strHead = {"Parameter", "Value\n(angles in degrees)"};
          // Flattened row by row as name, value pairs, so the value for row r sits at index 2r+1.
          string[] strItem = {"Angle A", "   ",
                              "Angle B", "   ",
                              "Angle C", "   ",
                              "Angle of AC side", "   ", 
                              "AB length", "  ",
                              "BC length", "  ",
                              "AC length", "  " };
          //
          Font fntSize_115 = Auxi_Common.FontZoomed(fntSelected, 1.15);
          //
          listPrism = new ListView_GR(this, mover, new RectangleF(ptLT.X, ptLT.Y, 300.0f, 200.0f),
                                                  strHead, fntSize_115, strItem, fntSelected);

          // With no height limit, OptimalHeight can show all rows without scrolling.
          listPrism.MaximumHeightLimit = ListMaxHeight.None;
          listPrism.OptimalHeight();
          listPrism.OptimalWidth();
          listPrism.ShowVerGrid = true;
          // Row 3, the AC angle, is underlined to separate the angles from the side lengths below
          // it.
          listPrism.UnderlinedItems = new int[] { 3 };
          //
          listPrism.SetComment(Side.Top, SideAlignment.Center, 3.0f, "Prism", listPrism.Font_Head,
                                                     0, Color.Blue);
          //
         }
      /// <summary>
      /// Static reference table with one row per rainbow colour, holding wavelength, glass index
      /// and critical angle. Nothing here changes after the form starts.
      /// </summary>
      private void ListColors_default_view(PointF ptLT)
         {
          string[] strHead = { "Color", "Wavelength\n(nanometers)",
                                        "Index of\nrefraction\n(glass)",
                                        "Critical angle\nof incidence"};
          //
          int cntStrings = Auxi_Colours.strRainbowColorNames.Length;
          int cntHeads = strHead.Length;
          // Row-major flat array: row i, column c sits at i·cntHeads + c. For example, yellow (row
          // 2) critical angle (column 3) is at 2·4 + 3 = 11.
          string[] strItem = new string[cntStrings * cntHeads];
          //
          for (int i = 0; i < cntStrings; i++)
             {
              strItem[i * cntHeads + 0] = Auxi_Colours.strRainbowColorNames[i];
              strItem[i * cntHeads + 1] = strWaveLength[i];
              strItem[i * cntHeads + 2] = indexRefraction_Glass[i].ToString("F3");
              strItem[i * cntHeads + 3] = angleCritical[i].ToString("F3");
             }
          //
          Font fntSize_115 = Auxi_Common.FontZoomed(fntSelected, 1.15);
          //
          listColors = new ListView_GR(this, mover, new RectangleF(ptLT.X, ptLT.Y, 600.0f, 200.0f),
                                                    strHead, fntSize_115, strItem, fntSelected);

          listColors.MaximumHeightLimit = ListMaxHeight.None;
          listColors.OptimalHeight();
          listColors.OptimalWidth();
          listColors.ShowVerGrid = true;
         }
      /// <summary>
      /// Builds the per-colour ray table with nine columns. Only the colour name and source angle
      /// are set here. Columns 2–8 stay blank until RayRoute writes them for each colour.
      /// </summary>
      private void ListRays_default_view(PointF ptLT)
        {
         // Every row starts with the same source angle, because all colours leave the flashlight
         // in one direction.
         double fltAngle = Auxi_Convert.RadianToDegree(flash_light.Angle);

         string[] strHead = { "Color", "Source\nangle", "First boundary\n(angle\nof incidence )", 
                                                        "First boundary\n(angle\nof refraction)", 
                                                        "Ray angle\nafter first\nrefraction",
                                                        "Second boundary\n(angle\nof incidence)", 
                                                        "Second boundary\n(angle\nof refraction\nor reflection)", 
                                                        "Ray angle\nafter prism",
                                                        "Deviation\nangle"};
         //
         int cntStrings = Auxi_Colours.strRainbowColorNames.Length;
         int cntHeads = strHead.Length;
         string[] strItem = new string[cntStrings * cntHeads];
         //
         for (int i = 0; i < cntStrings; i++)
            { 
             strItem[i * cntHeads + 0] = Auxi_Colours.strRainbowColorNames[i];
             strItem[i * cntHeads + 1] = fltAngle.ToString("F3");
             for (int j = 2; j < cntHeads; j++)
                strItem[i * cntHeads + j] = "  ";
            }

         //
         Font fntSize_115 = Auxi_Common.FontZoomed(fntSelected, 1.15);
         //
         listRays = new ListView_GR(this, mover, new RectangleF(ptLT.X, ptLT.Y, 600.0f, 200.0f),
                                                 strHead, fntSize_115, strItem, fntSelected);
         listRays.MaximumHeightLimit = ListMaxHeight.None;
         listRays.OptimalHeight();
         listRays.OptimalWidth();
         listRays.ShowVerGrid = true;
        }
      /// <summary>
      /// Copies the prism's corner angles, AC direction and side lengths into column 1 of the prism
      /// table, in the row layout set by ListPrism_default_view.
      /// </summary>
      public void FillList_Prism()
        {
         double[] fltAngles = prism.CornerAngles;
         double[] fltSides = prism.Sides;
         //
         for(int i = 0; i <3; i++)
            listPrism.Subitem(i, 1, fltAngles[i].ToString("F2"));
         // Angle_AC is in radians, unlike CornerAngles, which are written unconverted, hence the
         // conversion here.
         listPrism.Subitem(3, 1, Auxi_Convert.RadianToDegree(prism.Angle_AC).ToString("F2"));

         for(int i=0; i <3;i++)
            listPrism.Subitem(4+i, 1, fltSides[i].ToString("F2"));
        }
      /// <summary>
      /// Empties the mover and registers all six objects again. This lets a newly built prism,
      /// table or info block replace its old instance, and lets a changed movability setting take
      /// effect.
      /// </summary>
      public void RenewMover()
        {
         mover.Clear();

         prism.IntoMover(mover, 0);
         flash_light.IntoMover(mover, 0);
         listPrism.IntoMover(mover, 0);
         listColors.IntoMover(mover, 0);
         listRays.IntoMover(mover, 0);
         info.IntoMover(mover,0);

         // Skipped during loading, when the form is not shown yet.
         if (bAfterInit)
            Invalidate();
        }
        //miscellaneous procedures
      private void OnPaint(object sender, PaintEventArgs e)
         {
          Graphics gx = e.Graphics;
          //
          // prism
          prism.Draw(gx);
          // flashlight
          flash_light.Draw(gx);
          // rays
          for(int j=0; j < 7; j++)
             {
              // The switch maps index j to the matching colour list, so pen j and route j describe
              // the same colour.
              Pen pen = penLine[j];
              //
              switch(j)
                 {
                  case 0 : ptsRay = ptsRay_Red; break;
                  case 1 : ptsRay = ptsRay_Orange; break;
                  case 2 : ptsRay = ptsRay_Yellow; break;
                  case 3 : ptsRay = ptsRay_Green; break;
                  case 4 : ptsRay = ptsRay_Cyan; break;
                  case 5 : ptsRay = ptsRay_Blue; break;
                  case 6 : ptsRay = ptsRay_Violet; break;
                 }
              //
              if (ptsRay.Count > 1)
                 for(int i=1; i<(ptsRay.Count-1); i++)
                    gx.DrawLine(pen, ptsRay[i], ptsRay[i+1]);
             }
          // first segement
          if (ptsRay_Red.Count > 1)
             gx.DrawLine(penCommon, ptsRay_Red[0], ptsRay_Red[1]);
          // lists
          listPrism.Draw(gx);
          listColors.Draw(gx);
          listRays.Draw(gx);

          info.Draw(gx);
         }
      //
      private void OnMouseDown(object sender, MouseEventArgs e)
         {
          ptMouse_Down = e.Location;
          if(mover.Catch(e.Location, e.Button))
             {
              GraphicalObject goCatch = mover.CaughtSource;
              int iNode = mover.CaughtNode;
              //
              if      (goCatch is Prism_Triangle)  (goCatch as Prism_Triangle).Press(e.Location, e.Button, iNode);
              else if (goCatch is Flashlight)      (goCatch as Flashlight).Press(e.Location,     e.Button, iNode);
              else if (goCatch is ListView_GR)
                 {
                  listPressed = goCatch as ListView_GR;
                  listPressed.Press(e.Location, e.Button, iNode);
                 }
              else if (goCatch is Comment_ToRectangle)
                {
                 // Comments are caught on their own, separately from the table they belong to, so
                 // the comment menu acts only on this one.
                 cmntPressed = (goCatch as Comment_ToRectangle);
                 cmntPressed.Press(e.Location, e.Button, iNode);
                }
              else if (goCatch is Info_Resizable) info.Press(e.Location, e.Button, iNode);
             }
          // Cleared on every press so that assigning a menu on release is always a change.
          // ContextMenuStripChanged then fires and opens it, even when the same menu is picked
          // twice in a row.
          ContextMenuStrip = null;
         }
      /// <summary>
      /// Finishes a drag or click. A left release that created an overlap is undone. A right
      /// release is undone in the same way, and otherwise a release within 3 pixels of the press
      /// opens the menu for the released object.
      /// </summary>
      private void OnMouseUp(object sender, MouseEventArgs e)
         {
          ptMouse_Up = e.Location;
          // Release within 3 pixels of the press counts as a click rather than a drag, and only a
          // click opens a menu.
          double distToUp = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
          //
          if (mover.Release(out int iObject, out int iNode))
              {
               GraphicalObject goRelease = mover.ReleasedSource;
               //----------------------------------------------------------------------
               if (e.Button ==MouseButtons.Left)
                   {
                    // not allowed position, no menu
                    if (ForbiddenPlacement())
                       {
                        FillList_Prism();
                        ColorRoutes();
                        Invalidate();
                        return;
                       }
                   }
                else if (e.Button == MouseButtons.Right)
                        {
                         //----- If releasing has not been done after moving but by touching the mouse down button -- 
                         //----- then call the context menu and leave the procedure -------------------------------
                         if (ForbiddenPlacement()) // color rays and repaint because rays color could be damaged
                            {
                             FillList_Prism();
                             ColorRoutes();
                             Invalidate();
                             return;
                            }
                         //------------------------------------------------------------------------------------------
                         if      (distToUp <= 3.0)
                            {
                             if      (goRelease is Prism_Triangle)   ContextMenuStrip = menuOnPrism;
                             else if (goRelease is ListView_GR)      ContextMenuStrip = menuOnListView;
                             else if (goRelease is Comment_ToRectangle) ContextMenuStrip = menuOnComment;
                             else if (goRelease is Flashlight)       ContextMenuStrip = menuOnFlashlight;
                             else if (goRelease is Info_Resizable)   ContextMenuStrip = menuOnInfo;
                            }
                        }
               //----------------------------------------------------------------------
              }
          else if (e.Button == MouseButtons.Right  &&  distToUp <= 3.0)  ContextMenuStrip = menuOnEmpty;
         }
      /// <summary>
      /// While dragging, keeps the prism table and the routes current. Dragging any object can
      /// change the routes, since either the prism or the flashlight may have moved.
      /// </summary>
      private void OnMouseMove(object sender, MouseEventArgs e)
          {
           if(mover.Move(e.Location))
              {
               if (mover.CaughtSource is Prism_Triangle)   FillList_Prism();
               // When source is striked into the prism, ray route is made unvisible. Otherwise, it is have to be shown.
               if (Auxi_Geometry.PointInsideConvexPolygon(flash_light.RaySource, prism.Vertices))
                  {
                   ptsRay_Red.Clear();
                   ptsRay_Orange.Clear();
                   ptsRay_Yellow.Clear();
                   ptsRay_Green.Clear();
                   ptsRay_Cyan.Clear();
                   ptsRay_Blue.Clear();
                   ptsRay_Violet.Clear();

                   for (int i = 0; i < listRays.ItemsNumber; i++)
                      for (int j = 2; j < listRays.ColumnsNumber; j++)  listRays.Subitem(i, j, "  ");
                  }
              else ColorRoutes();

              Invalidate();
             }
          }
      //
      private void OnContextMenuChanged(object sender, EventArgs e)
          {
           if (ContextMenuStrip != null)
              {
               CloseTuningForms();
               ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
              }
          }
      /// <summary>
      /// Closes the tuning forms of the prism table, the rays table and the info block.
      /// </summary>
      private void CloseTuningForms()
          {
           listPrism.CloseTuningForm();
           listRays.CloseTuningForm();
           info.CloseTuningForm();
          }

      /// <summary>
      /// Returns true when the flashlight border crosses the prism border, or when its first border
      /// point lies inside the prism. In that case the object last released by the mover is moved
      /// back to its saved position.
      /// </summary>
      public bool ForbiddenPlacement()
         {
          bool bRetreat = false;
          PointF ptCross = new PointF();
          //
          PointF[] ptsFlashloop = flash_light.BorderLoop;
          PointF[] ptsPrismLoop = prism.BorderLoop;
          
          GraphicalObject goReleased = mover.ReleasedSource;
          //
          if (Auxi_Geometry.Crossing_Polylines(ptsFlashloop, ptsPrismLoop, ref ptCross) ||
              Auxi_Geometry.PointInsideConvexPolygon(ptsFlashloop[0], prism.Vertices))
             {
              if (goReleased is Flashlight)    flash_light.MoveToSavedPosition();
              else if (goReleased is Prism_Triangle) prism.MoveToSavedPosition();
              bRetreat = true;
             }
          //
          return bRetreat; 
         }
      /// <summary>
      /// Traces all seven colours from the current source and direction. Each call also rewrites
      /// that colour's row in the rays table.
      /// </summary>
      public void ColorRoutes()
        {
         ptsRay_Red = RayRoute(0);
         ptsRay_Orange = RayRoute(1);
         ptsRay_Yellow = RayRoute(2);
         ptsRay_Green = RayRoute(3);
         ptsRay_Cyan = RayRoute(4);
         ptsRay_Blue = RayRoute(5);
         ptsRay_Violet = RayRoute(6);
        }
      //
      public double[] DistancesToCrossings(PointF ptSource, PointF ptEnd)
         {
          // Slots with no crossing keep lenLong + 1 = 5001. That is more than lenLong, so
          // RayRoute's test "< lenLong" treats them as misses.
          double dblFar = lenLong + 1;
          double dbl;
          PointF ptCross = new PointF();
          //
          int n1 = 3, n2 = 8; // 3 = prism.BorderLoop.Length-1, 8 = flashlight.BorderLoop.Length - 1
          PointF[] ptsPrism = prism.BorderLoop;    // [4] {A, B, C, A} prism border loop
          PointF[] ptsLight = flash_light.BorderLoop; // [9] flashlight border loop
          double[] dists = new double[n1 + n2];    // [11] distances to crossings
          //
          for (int i = 0; i < dists.Length; i++)     dists[i] = dblFar;
          for (int i = 0; i < n1; i++)
             {
              if (Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, ptsPrism[i], ptsPrism[i + 1], ref ptCross))
                 {
                  dbl = Auxi_Geometry.Distance(ptSource, ptCross);
                  // Crossings within 1 pixel are ignored. The ray starts on the side it just
                  // crossed, and without this it would hit that same side again at distance zero.
                  if (dbl > 1.0) dists[i] = dbl;
                 }
             }
           // The flashlight's own border is checked too, so a ray reflected back toward the
           // flashlight stops there.
           for (int i = 0; i < n2; i++)
             {
              if (Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, ptsLight[i], ptsLight[i + 1], ref ptCross))
                 {
                  dbl = Auxi_Geometry.Distance(ptSource, ptCross);
                  if (dbl > 1.0) dists[n1 + i] = dbl;
                 }
             }
           return dists;
         }
      //
      public List<PointF> RayRoute(int iClr)
         {
          PointF ptSource = flash_light.RaySource,  ptEnd, ptTouch;
          //
          double dblAngle = flash_light.Angle;
          // Probe length is lenLong + 1, so a real crossing is always shorter than lenLong and the
          // default 5001 never passes the test.
          double dblLen = lenLong + 1;
          //
          int ind = 0, indSide;
          double[] dists;
          //
          PointF[] pts_prism = prism.BorderLoop;
          PointF[] pts_flash = flash_light.BorderLoop;
          //
          OpticalBorder bord;
          RayBorderInteraction rbi;
          List<PointF> ptsRet = new List<PointF>();
          //
          ptsRet.Clear();
          // Point 0 is the source, so a count of 2 after adding a touch point means the first
          // boundary and a count of 3 means the second.
          ptsRet.Add(ptSource);
          // source angle; all other columns are cleared

          listRays.Subitem(iClr, 1, Auxi_Convert.RadianToDegree( flash_light.Angle).ToString("F3"));

          for (int i = 2; i < listRays.ColumnsNumber; i++)
             listRays.Subitem(iClr, i, "  ");
          //
          do
            {
             dblLen = lenLong + 1;
             ptEnd = Auxi_Geometry.PointToPoint(ptSource, dblAngle, dblLen);
             // Each pass casts a fresh probe from the last touch point in the current direction.
             dists = DistancesToCrossings(ptSource, ptEnd);
             //
             if (Auxi_Common.MinValue(dists, false, out ind) < lenLong)
                {
                 // ray reaches the flashlight
                 if (ind >= 3)
                    {
                     // Maps the distance slot back to flashlight segment indSide, from point
                     // indSide to indSide + 1.
                     indSide = ind - 3;
                     bord = new OpticalBorder("FlashBorder",  pts_flash[indSide], pts_flash[indSide + 1], OpticalType.Absorption);
                     rbi = bord.Interaction(ptSource, dblAngle, dblLen);
                     ptTouch = rbi.TouchPoint;
                     ptsRet.Add(ptTouch);
                     // The flashlight absorbs the ray, so the trace ends here.
                     break;
                    }
                 //
                 bord = new OpticalBorder("PrismBorder",  pts_prism[ind], pts_prism[ ind + 1], 
                                                          indexRefraction_Air, indexRefraction_Glass[iClr]);
                 rbi = bord.Interaction(ptSource, dblAngle, dblLen);
                 //
                 ptSource = rbi.TouchPoint;
                 ptsRet.Add(ptSource);
                 //
                 if (rbi.InteractionType == InteractionType.Refraction)   
                    {
                     // The new direction comes from the refraction, and the next pass starts from
                     // the touch point with it.
                     dblAngle = rbi.AngleOut;
                      if(ptsRet.Count == 2) //first boundary
                        {
                         listRays.Subitem(iClr, 2, Auxi_Convert.RadianToDegree(Math.Abs(bord.Alpha)).ToString("F3"));
                         listRays.Subitem(iClr, 3, Auxi_Convert.RadianToDegree(Math.Abs(bord.Beta)).ToString("F3"));
                        }
                      else if (ptsRet.Count == 3) //second boundary
                         {
                          // Column 4 is the ray's direction inside the glass, measured from the
                          // entry point to the exit point.
                          listRays.Subitem(iClr, 4, Auxi_Convert.RadianToDegree(Auxi_Geometry.Angle(ptsRet[1], ptsRet[2])).ToString("F3"));
                          listRays.Subitem(iClr, 5, Auxi_Convert.RadianToDegree(Math.Abs(bord.Alpha)).ToString("F3"));
                          listRays.Subitem(iClr, 6, Auxi_Convert.RadianToDegree(Math.Abs(bord.Beta)).ToString("F3"));
                         }
                    }
                 else  // total internal reflection
                    {
                     // The ray stays inside the glass with the mirrored direction, and further
                     // bounces add more points.
                     dblAngle = bord.Angle_Reflection(dblAngle);
                     if (ptsRet.Count == 2) //first boundary
                        {
                         listRays.Subitem(iClr, 2, Auxi_Convert.RadianToDegree(Math.Abs(bord.Alpha)).ToString("F3"));
                         listRays.Subitem(iClr, 3, Auxi_Convert.RadianToDegree(Math.Abs(bord.Alpha)).ToString("F3"));
                        }
                      else if (ptsRet.Count == 3) //second boundary
                         {
                          listRays.Subitem(iClr, 4, Auxi_Convert.RadianToDegree(Auxi_Geometry.Angle(ptsRet[1], ptsRet[2])).ToString("F3"));
                          listRays.Subitem(iClr, 5, Auxi_Convert.RadianToDegree(Math.Abs(bord.Alpha)).ToString("F3"));
                          listRays.Subitem(iClr, 6, Auxi_Convert.RadianToDegree(Math.Abs(bord.Alpha)).ToString("F3"));
                         }
                     
                    }
                      
                }
            else // ray goes away without crossings
                 {
                  ptsRet.Add(ptEnd);
                  break;
                 }
             //
            } while (true);

          //
          if (ptsRet.Count == 4)
             {
              // Column 7 is the direction of the outgoing ray, from the exit point to the final
              // point.
              listRays.Subitem(iClr, 7, Auxi_Convert.RadianToDegree(Auxi_Geometry.Angle(ptsRet[2], ptsRet[3])).ToString("F3"));

              // The deviation is measured where the incoming line, source to entry, meets the
              // outgoing line, exit to final point. When the lines do not cross, column 8 stays
              // blank.
              bool bTmp = Auxi_Geometry.Line_Crossing(ptsRet[0], ptsRet[1], ptsRet[2], ptsRet[3], out PointF ptCr);
              if  (bTmp)
                 {
                  // A point 4000 further along the original beam marks the undeviated direction.
                  // The angle at the crossing between it and the final point is the deviation.
                  PointF ptTmp = Auxi_Geometry.PointToPoint(flash_light.RaySource, flash_light.Angle, 4000);
                  double dblAngTmp = Auxi_Geometry.Angle_AOB(ptTmp, ptCr, ptsRet[3]);
                  listRays.Subitem(iClr, 8, Auxi_Convert.RadianToDegree(Math.Abs(dblAngTmp)).ToString("F3"));
                 }
             }
         return ptsRet;
        }
        // miscellaneous procedures
      private void Opening_menuOnPrism(object sender, CancelEventArgs e)
         {
          ToolStripItemCollection nItems = menuOnPrism.Items;
          //
          (nItems["miArbitraryShape"] as ToolStripMenuItem).Checked = (prism.TriangleType == Triangle_Type.Arbitrary);
          (nItems["miIsosceles"] as ToolStripMenuItem).Checked = (prism.TriangleType == Triangle_Type.Isosceles);
          (nItems["miEquilateral"] as ToolStripMenuItem).Checked =(prism.TriangleType == Triangle_Type.Equilateral);
          //
          PointF[] pts = prism.Vertices;
          (nItems["miHorizontalBase"] as ToolStripMenuItem).Checked = (pts[0].Y == pts[2].Y);
          (nItems["miVerticalBase"] as ToolStripMenuItem).Checked = (pts[0].X == pts[2].X);
          //
          (nItems["miResizable_Prism"] as ToolStripMenuItem).Checked = prism.Resizable;
          (nItems["miReconfigurable_Prism"] as ToolStripMenuItem).Checked = prism.Reconfigurable;
          (nItems["miRotatable_Prism"] as ToolStripMenuItem).Checked = prism.Rotatable;
          //-----
         }
      // ---------------------------------------------------------------------------------------
      // handlers for context menus
      private void Click_miColor_Prism(object sender, EventArgs e)
         {
          ColorDialog clrDialog = new ColorDialog();
          clrDialog.Color = prism.Color;
          //
          if (clrDialog.ShowDialog() == DialogResult.OK)
             {
              prism.Color = clrDialog.Color;
              Invalidate();
             }
         }
      /// <summary>
      /// Changing the triangle type can change the geometry, so the table, the routes and the mover
      /// registration are all renewed.
      /// </summary>
      private void Click_miArbitraryShape_Prism(object sender, EventArgs e)
         {
          prism.TriangleType = Triangle_Type.Arbitrary;
          FillList_Prism();
          ColorRoutes();
          RenewMover();
         }
      private void Click_miIsosceles_Prism(object sender, EventArgs e)
         {
          prism.TriangleType = Triangle_Type.Isosceles;
          FillList_Prism();
          ColorRoutes();
          RenewMover();
         }
      private void Click_miEquilateral_Prism(object sender, EventArgs e)
         {
          prism.TriangleType = Triangle_Type.Equilateral;
          FillList_Prism();
          ColorRoutes();
          RenewMover();
         }
      /// <summary>
      /// Turns the prism so side AC is horizontal, then renews table, routes and mover.
      /// </summary>
      private void Click_miHorizontalBase_Prism(object sender, EventArgs e)
         {
          prism.SetHorizontalBase_AC();
          FillList_Prism();
          ColorRoutes();
          RenewMover();
         }
      private void Click_miVerticalBase_Prism(object sender, EventArgs e)
         {
          prism.SetVerticalBase_AC();
          FillList_Prism();
          ColorRoutes();
          RenewMover();
         }
      /// <summary>
      /// Toggling movability changes how the prism is registered, so RenewMover is required. The
      /// routes are recomputed along with it.
      /// </summary>
      private void Click_miResizable_Prism(object sender, EventArgs e)
         {
          prism.Resizable = !prism.Resizable;
          ColorRoutes();
          RenewMover();
         }
      private void Click_miReconfigurable_Prism(object sender, EventArgs e)
         {
          prism.Reconfigurable = !prism.Reconfigurable;
          ColorRoutes();
          RenewMover();
         }
      private void Click_miRotatable_Prism(object sender, EventArgs e)
         {
          prism.Rotatable = !prism.Rotatable;
          ColorRoutes();
          RenewMover();
         }
      /// <summary>
      /// Rebuilds a default equilateral prism centred where the old one rotated. The new instance
      /// must replace the old one in the mover, hence RenewMover.
      /// </summary>
      private void Click_miDefaultView_Prism(object sender, EventArgs e)
         {
          PrismPoints(prism.RotationCenter);
          prism = new Prism_Triangle(this, mover, ptsABC[0], ptsABC[1], ptsABC[2], Color.LightCyan);
          prism.ShowPointNames = true;
          FillList_Prism();
          ColorRoutes();
          RenewMover();
         }
      /// <summary>
      /// Opens the parameters dialog of the last pressed table near the release point.
      /// ParamsChanged repaints after each change.
      /// </summary>
      private void Click_miModify_ListView(object sender, EventArgs e)
         {
          listPressed.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
         }
      private void ParamsChanged(object sender, EventArgs ea)
         {
          Invalidate();
         } 
      /// <summary>
      /// Rebuilds only the pressed table at its current location. A rebuilt prism table has blank
      /// values and needs FillList_Prism, and a rebuilt rays table gets its values from
      /// ColorRoutes.
      /// </summary>
      private void Click_miDefaultView_ListView(object sender, EventArgs e)
         {
          if (listPressed.ID == listRays.ID)
              ListRays_default_view(listRays.Location);
          else if (listPressed.ID == listColors.ID)     
              ListColors_default_view(listColors.Location);
          else
             {
              ListPrism_default_view (listPrism.Location);
              FillList_Prism();
             }
          ColorRoutes();
          RenewMover();
         }
      /// <summary>
      /// The font dialog only changes the last pressed comment, so a repaint is enough.
      /// </summary>
      private void Click_miFont_Cmnt(object sender, EventArgs e)
         {
          FontDialog fntDialog = new FontDialog();
          fntDialog.Font = cmntPressed.Font;
          if (fntDialog.ShowDialog() == DialogResult.OK)
             {
              cmntPressed.Font = fntDialog.Font;
              Invalidate();
             }
         }
      private void Click_miColor_Cmnt(object sender, EventArgs e)
        {
         ColorDialog clrDialog = new ColorDialog();
         clrDialog.Color = cmntPressed.Color;
         if (clrDialog.ShowDialog() == DialogResult.OK)
            {
             cmntPressed.Color = clrDialog.Color;
             Invalidate();
            }
        }
      /// <summary>
      /// Check marks mirror whether the flashlight currently points horizontally or vertically.
      /// </summary>
      private void Opening_menuOnFlashlight(object sender, CancelEventArgs e)
        {
         ToolStripItemCollection nItems = menuOnFlashlight.Items;
         (nItems["miHor_Flashlight"] as ToolStripMenuItem).Checked = (flash_light.Horizontal);
         (nItems["miVer_Flashlight"] as ToolStripMenuItem).Checked = (flash_light.Vertical);
        }
      /// <summary>
      /// Accepts an angle in degrees within [−180, 180], then checks the result for overlap in the
      /// same way as a drag.
      /// </summary>
      private void Click_miSetAngle_Flashlight(object sender, EventArgs e)
         {
          Form_Set_Value form = new Form_Set_Value("Set angle (degrees)", flash_light.Angle_Degree,
                                                    -180.0, 180, "F3", "From [-180, 180] range",  PointToScreen(ptMouse_Up));
          if (DialogResult.OK == form.ShowDialog())
             {
              flash_light.Angle_Degree = form.NewValue;
              CheckProposedConfiguration();
             }
         }
      /// <summary>
      /// After a menu command has moved the flashlight, ForbiddenPlacement moves the mover's last
      /// released object back if the new layout overlaps. Routes and mover are then renewed, and a
      /// warning tells the user.
      /// </summary>
      private void CheckProposedConfiguration()
         {
          bool bForbidden = ForbiddenPlacement();
          ColorRoutes();
          RenewMover();
          if(bForbidden) MessageBox.Show("Operation is blocked because of the overlapping",
                                         "Not allowed at this point",
                                         MessageBoxButtons.OK, 
                                         MessageBoxIcon.Warning);
         }
      /// <summary>
      /// Sets the flashlight horizontal, then checks the new layout for overlap.
      /// </summary>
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
      /// <summary>
      /// Opens the info block's parameters dialog near the release point.
      /// </summary>
      private void Click_miModify_Info(object sender, EventArgs e)
         {
          info.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
         }
      /// <summary>
      /// One chosen font is applied to the prism point names, all three tables and the info block,
      /// and kept in fntSelected for saving.
      /// </summary>
      private void Click_miFont(object sender, EventArgs e)
         {
          FontDialog fntDialog = new FontDialog();
          fntDialog.Font = fntSelected;
          if (fntDialog.ShowDialog() == DialogResult.OK)
            {
             fntSelected = fntDialog.Font;
             prism.Font_PointNames = fntSelected;
             listPrism.Font = fntSelected;
             listColors.Font = fntSelected;
             listRays.Font = fntSelected;
             info.Font = fntSelected;
             Invalidate();
            }
         }
      /// <summary>
      /// Replaces every object with its default, so all three update steps must follow.
      /// </summary>
      private void Click_miDefaultView(object sender, EventArgs e)
         {
          DefaultView();
          FillList_Prism();
          ColorRoutes();
          RenewMover();
         }

      // ---------------------------------------------------------------------------------------
      // save and restore using registry
      // key - string; value name - string under key (base key)
        private void SaveIntoRegistry()
            {
             string strKey = Form_Main.strRegKey + strAddRegKey;

             RegistryKey regKey = null;
             try
                {
                 regKey = Registry.CurrentUser.CreateSubKey(strKey);
                 if (regKey != null)                 {
                   // Order is fixed: version, width, height, font name, size in points, style as
                   // an integer. RestoreFromRegistry reads it by these positions.
                   regKey.SetValue(nameMain, new string[]{               // app and view parameters
                                                              m_version.ToString(),
                                                              this.ClientSize.Width.ToString(),
                                                              this.ClientSize.Height.ToString(),
                                                              fntSelected.Name.ToString(),
                                                              fntSelected.SizeInPoints.ToString(),
                                                              ((int)fntSelected.Style).ToString()
                                                        },
                                                         RegistryValueKind.MultiString);  

                    // graphical objects
                     info.IntoRegistry(regKey, "Info");         
                     // Names "0" and "1" must match those read back in RestoreFromRegistry.
                     prism.IntoRegistry(regKey, "0"); 
                     flash_light.IntoRegistry(regKey, "1");
                     listPrism.IntoRegistry(regKey, "listPrism");          
                     listColors.IntoRegistry(regKey, "listColors");          
                     listRays.IntoRegistry(regKey, "listRays");          
                    }
                }
               catch { }
               finally
                   {
                    if (regKey != null) regKey.Close(); }
            }
      /// <summary>
      /// Restores view and objects only from a block of exactly six strings with version 801 or
      /// higher. Any exception, such as a non-numeric version, is swallowed and leaves bRestored
      /// false.
      /// </summary>
      private void RestoreFromRegistry()
         {
          string strKey = Form_Main.strRegKey + strAddRegKey;

          RegistryKey regKey = null;
          try
             {
              regKey = Registry.CurrentUser.OpenSubKey(strKey, false);
              if (regKey != null)
                 {
                  string[] strMain = (string[])regKey.GetValue(nameMain, new string[] { });
                  if ((strMain != null) && (strMain.Length == 6))
                     {
                      // Client size is read from positions 1–2 and the font from positions 3–5 of
                      // the block.
                      if (Convert.ToInt32(strMain[0]) >= 801)
                         {
                          ClientSize = Auxi_Convert.ToSize(strMain, 1);
                          fntSelected = Auxi_Convert.ToFont(strMain, 3);
                          //--------------------------------- Restore graphical objects
                          info =  Info_Resizable.FromRegistry(this, mover, regKey, "Info");
                          prism = Prism_Triangle.FromRegistry(this, mover, regKey, "0");
                          flash_light = Flashlight.FromRegistry(this, mover, regKey, "1");
                          listPrism = ListView_GR.FromRegistry(this, mover, regKey, "listPrism");
                          listColors = ListView_GR.FromRegistry(this, mover, regKey, "listColors");
                          listRays = ListView_GR.FromRegistry(this, mover, regKey, "listRays");
                          //--------------------------------- Check restored graphical objects
                          if ((         fntSelected != null)
                              && (             info != null)
                              && (            prism != null) 
                              && (      flash_light != null)
                              && (        listPrism != null)
                              && (       listColors != null)
                              && (         listRays != null))   
                                  bRestored = true;
                         }
                      }
                  }
             }
         catch { }
         finally
            {
             if (regKey != null) regKey.Close(); }
         }
        //---------------------------------------------------------------------------------------------------
        protected override void Dispose (bool disposing)
            {
             if (disposing && components != null)
                {
                 components.Dispose();
                }
             base.Dispose(disposing);
            }
        /// <summary>
        /// Designer-built menus and event wiring. The item Name strings here are the keys the
        /// Opening handlers look up, and double buffering keeps the route redraws during drags from
        /// flickering.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.menuOnPrism = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miColor_Prism = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miArbitraryShape = new System.Windows.Forms.ToolStripMenuItem();
            this.miIsosceles = new System.Windows.Forms.ToolStripMenuItem();
            this.miEquilateral = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miHorizontalBase = new System.Windows.Forms.ToolStripMenuItem();
            this.miVerticalBase = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.miResizable_Prism = new System.Windows.Forms.ToolStripMenuItem();
            this.miReconfigurable_Prism = new System.Windows.Forms.ToolStripMenuItem();
            this.miRotatable_Prism = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.miDefaultView_Prism = new System.Windows.Forms.ToolStripMenuItem();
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
            this.menuOnPrism.SuspendLayout();
            this.menuOnListView.SuspendLayout();
            this.menuOnComment.SuspendLayout();
            this.menuOnFlashlight.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOnPrism
            // 
            this.menuOnPrism.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miColor_Prism,
            this.toolStripSeparator1,
            this.miArbitraryShape,
            this.miIsosceles,
            this.miEquilateral,
            this.toolStripSeparator2,
            this.miHorizontalBase,
            this.miVerticalBase,
            this.toolStripSeparator5,
            this.miResizable_Prism,
            this.miReconfigurable_Prism,
            this.miRotatable_Prism,
            this.toolStripSeparator6,
            this.miDefaultView_Prism});
            this.menuOnPrism.Name = "menuOnPrism";
            this.menuOnPrism.Size = new System.Drawing.Size(226, 248);
            this.menuOnPrism.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnPrism);
            // 
            // miColor_Prism
            // 
            this.miColor_Prism.Name = "miColor_Prism";
            this.miColor_Prism.Size = new System.Drawing.Size(225, 22);
            this.miColor_Prism.Text = "Color...";
            this.miColor_Prism.Click += new System.EventHandler(this.Click_miColor_Prism);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(222, 6);
            // 
            // miArbitraryShape
            // 
            this.miArbitraryShape.Name = "miArbitraryShape";
            this.miArbitraryShape.Size = new System.Drawing.Size(225, 22);
            this.miArbitraryShape.Text = "Arbitrary shape";
            this.miArbitraryShape.Click += new System.EventHandler(this.Click_miArbitraryShape_Prism);
            // 
            // miIsosceles
            // 
            this.miIsosceles.Name = "miIsosceles";
            this.miIsosceles.Size = new System.Drawing.Size(225, 22);
            this.miIsosceles.Text = "Isosceles (AB = BC)";
            this.miIsosceles.Click += new System.EventHandler(this.Click_miIsosceles_Prism);
            // 
            // miEquilateral
            // 
            this.miEquilateral.Name = "miEquilateral";
            this.miEquilateral.Size = new System.Drawing.Size(225, 22);
            this.miEquilateral.Text = "Equilateral";
            this.miEquilateral.Click += new System.EventHandler(this.Click_miEquilateral_Prism);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(222, 6);
            // 
            // miHorizontalBase
            // 
            this.miHorizontalBase.Name = "miHorizontalBase";
            this.miHorizontalBase.Size = new System.Drawing.Size(225, 22);
            this.miHorizontalBase.Text = "Horizontal base (AC)";
            this.miHorizontalBase.Click += new System.EventHandler(this.Click_miHorizontalBase_Prism);
            // 
            // miVerticalBase
            // 
            this.miVerticalBase.Name = "miVerticalBase";
            this.miVerticalBase.Size = new System.Drawing.Size(225, 22);
            this.miVerticalBase.Text = "Vertical base (AC)";
            this.miVerticalBase.Click += new System.EventHandler(this.Click_miVerticalBase_Prism);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(222, 6);
            // 
            // miResizable_Prism
            // 
            this.miResizable_Prism.Name = "miResizable_Prism";
            this.miResizable_Prism.Size = new System.Drawing.Size(225, 22);
            this.miResizable_Prism.Text = "Resizable";
            this.miResizable_Prism.Click += new System.EventHandler(this.Click_miResizable_Prism);
            // 
            // miReconfigurable_Prism
            // 
            this.miReconfigurable_Prism.Name = "miReconfigurable_Prism";
            this.miReconfigurable_Prism.Size = new System.Drawing.Size(225, 22);
            this.miReconfigurable_Prism.Text = "Reconfigurable";
            this.miReconfigurable_Prism.Click += new System.EventHandler(this.Click_miReconfigurable_Prism);
            // 
            // miRotatable_Prism
            // 
            this.miRotatable_Prism.Name = "miRotatable_Prism";
            this.miRotatable_Prism.Size = new System.Drawing.Size(225, 22);
            this.miRotatable_Prism.Text = "Rotatable";
            this.miRotatable_Prism.Click += new System.EventHandler(this.Click_miRotatable_Prism);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(222, 6);
            // 
            // miDefaultView_Prism
            // 
            this.miDefaultView_Prism.Name = "miDefaultView_Prism";
            this.miDefaultView_Prism.Size = new System.Drawing.Size(225, 22);
            this.miDefaultView_Prism.Text = "Default view";
            this.miDefaultView_Prism.Click += new System.EventHandler(this.Click_miDefaultView_Prism);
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
            // Form_Dispersion_Prism
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(743, 544);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Dispersion_Prism";
            this.ShowIcon = false;
            this.Text = "Dispersion in triangular prism";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.menuOnPrism.ResumeLayout(false);
            this.menuOnListView.ResumeLayout(false);
            this.menuOnComment.ResumeLayout(false);
            this.menuOnFlashlight.ResumeLayout(false);
            this.menuOnInfo.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
   }
