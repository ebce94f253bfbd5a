/*
 * Lets the user drag a concave meniscus lens and a light source around the form, and traces a ray
 * from the source through the lens, drawing it and listing each leg in a table. All draggable
 * objects are registered in a Mover: mouse handlers ask it what was caught, forward the press to
 * that object, and choose a context menu on release. Whenever the lens or light source moves or is
 * reconfigured, ForbiddenPosition and RayRoute rebuild the ray points and the ray table, which
 * OnPaint then draws. Any code that replaces an object instance must then call RenewMover so the
 * mover holds the new instances. The layout and font are saved to the registry on closing and
 * restored on load, with a freshly built default view when restoring fails.
 */
using MoveGraphLibrary;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GeometricOptics
{
   public class Form_Lens_ConcaveMeniscus : Form
   {
      /// <summary>
      /// Appended to Form_Main.strRegKey to form the registry subkey this form writes on closing
      /// and reads on load.
      /// </summary>
      private const string strAddRegKey = "Form_Lens_ConcaveMeniscus";
      /// <summary>
      /// Registry value name for the six-string array of version, client size and font.
      /// </summary>
      private const string nameMain = "MainParams";
      /// <summary>
      /// Stored as the first saved string; RestoreFromRegistry accepts saved data only when the
      /// stored number equals this one, so changing it makes older saved layouts be ignored in
      /// favour of the default view.
      /// </summary>
      private int m_version = 801;

      /// <summary>
      /// Holds the objects that can be caught and dragged; it is filled by RenewMover and queried
      /// by the three mouse handlers.
      /// </summary>
      private Mover mover;

   // Информация ходов лучей для записи в listView_Ray
      Pen penRay = new Pen(Color.Red);
      /// <summary>
      /// Together with the glass index, used for the critical angle shown in the lens table and
      /// passed to each refracting border in RayRoute, in an order that depends on which surface is
      /// hit.
      /// </summary>
      double indexRefraction_Air = 1.0003;
      double indexRefraction_Glass = 1.5;
      /// <summary>
      /// Length of the probe segment cast from each ray start; a border farther than this is not
      /// found, and a ray that meets nothing within it ends at the probe end and is listed as
      /// Unlimited.
      /// </summary>
      double lenLong = 5000;
      /// <summary>
      /// Vertices of the traced ray: the light source's ray point followed by each contact point.
      /// OnPaint draws it only when it has at least two points.
      /// </summary>
      List<PointF> ptsRay = new List<PointF>();
      /// <summary>
      /// The down point positions the context menus and, with the up point, decides whether a right
      /// press was a click; the up point positions the parameter dialogs.
      /// </summary>
      private Point ptMouse_Down, ptMouse_Up;
      /// <summary>
      /// Font shared by the tables and the info block; it is changed through the font dialog and
      /// saved to the registry.
      /// </summary>
      private Font fntSelected;

      private Lens_ConcaveMeniscus m_lens;
      private Flashlight flash_light;

      /// <summary>
      /// listPressed is the table caught by the last mouse press, and it is the target of every
      /// table menu command.
      /// </summary>
      private ListView_GR listLens, listRay, listPressed;
      /// <summary>
      /// When true, the flat sides AD and BE absorb the ray instead of refracting it. It is toggled
      /// from the lens menu and is not part of the saved state.
      /// </summary>
      bool bLensFlatSidesAbsorption;

      private string txtInfo = "Lens diameter can be changed\n" +
                               "by moving flat sides;\n" +
                               "radii of both curvatures can be\n" +
                               "changed by moving the corners.\n" +
                               "Sizes can be also changed through menu.\n" +
                               "Menu can be called at any place.";
      private Info_Resizable info;

      /// <summary>
      /// bAfterInit keeps RenewMover from invalidating during loading; bRestored becomes true only
      /// when every object was rebuilt from the registry.
      /// </summary>
      private bool bAfterInit = false, bRestored = false;

      private IContainer components = null;
      private ContextMenuStrip menuOnLens;
      private ToolStripMenuItem miLens_Modify;
      private ToolStripMenuItem miSetDiameter;
      private ToolStripMenuItem miSetRadius_Inner;
      private ToolStripMenuItem miSetRadius_Outer;
      private ToolStripMenuItem miFlatSidesAbsorption;
      private ToolStripMenuItem miLens_SetDefault;
      private ToolStripSeparator toolStripSeparator1;
      private ToolStripMenuItem miHorAxis;
      private ToolStripMenuItem miVerAxis;
      private ToolStripSeparator toolStripSeparator4;
      private ToolStripMenuItem miReconfigurable_Lens;
      private ToolStripMenuItem miRotatable_Lens;
      private ContextMenuStrip menuOnListView;
      private ToolStripMenuItem miModify_ListView;
      private ToolStripSeparator toolStripSeparator2;
      private ToolStripMenuItem miDefaultView_ListView;
      private ContextMenuStrip menuOnFlashlight;
      private ToolStripMenuItem miHor_Flashlight;
      private ToolStripMenuItem miVer_Flashlight;
      private ContextMenuStrip menuOnInfo;
      private ToolStripMenuItem miModify_Info;
      private ContextMenuStrip menuOnEmpty;
      private ToolStripMenuItem miFont;
      private ToolStripSeparator toolStripSeparator3;
      private ToolStripMenuItem miDefaultView;
      private ToolStripMenuItem miOptimalWidth_ListView;


      /// <summary>
      /// Only the mover and the starting font are set here; the graphical objects are created later
      /// in OnLoad, either from the registry or by DefaultView.
      /// </summary>
      public Form_Lens_ConcaveMeniscus()
      {
         InitializeComponent();
         mover = new Mover(this);
         fntSelected = this.Font;
      }

   //  Особые обработчики событий (непосредственно, не menu)
      private void OnLoad(object sender, EventArgs e)
      {
         // Restoring is tried first; when it fails, DefaultView builds every object. Either way
         // the mover is still empty afterwards, so RenewMover must run before the form can react
         // to the mouse.
         RestoreFromRegistry();
         if (! bRestored)
         {
            DefaultView();
         }
         RenewMover();
          // RayRoute replaces the table contents, so OptimalHeight has to come after it to fit the
          // real number of legs.
          RayRoute();
          listRay.OptimalHeight();
          // Set last so the RenewMover call above did not invalidate a form that was still
          // loading.
          bAfterInit = true;
      }

      private void OnFormClosing(object sender, FormClosingEventArgs e)
      {
          // Open tuning dialogs are closed before the objects write their state into the registry.
          CloseTuningForms();
         SaveIntoRegistry();
      }


      /// <summary>
      /// Order matters here: the lens is created first because the light source's first position is
      /// derived from the lens location and diameter. The lens is then moved to the right of the
      /// ray table and below the lens table. The light source is placed 200 pixels left of the
      /// lens's bounding rectangle, at one sixth of the diameter below the lens location. The
      /// client size is at least 900 wide. Every object is replaced, so callers must follow with
      /// RenewMover.
      /// </summary>
      void DefaultView()
      {
         Spaces spaces = new Spaces(this, fntSelected);
         Lens_DefaultView(new PointF(730, 380));
         flash_light = new Flashlight(this, mover, new PointF(160, m_lens.Location.Y + (float)m_lens.Diameter / 6), 0);
         ListRay_default_view(new PointF(spaces.FormSideSpace, spaces.FormTopSpace));
         ListLens_default_view(new PointF(listRay.Right + 120, listRay.Top));
         info = new Info_Resizable(this, mover, new PointF(listRay.Left, listRay.Bottom + 60), txtInfo, fntSelected);
         info.BackColor = Color.LightYellow;
         m_lens.Location = new PointF(listRay.Right + 60, listLens.Bottom + (float)m_lens.Diameter / 2);
         flash_light.Location = new PointF(m_lens.RectAround.Left - 200, m_lens.Location.Y + (float)m_lens.Diameter / 6);
         this.ClientSize = Size.Round(new SizeF(Math.Max(900, listLens.Right + 30), m_lens.RectAround.Bottom + 60));
      }

      /// <summary>
      /// Replaces m_lens with a new instance located at ptM_new, so the mover must be renewed
      /// afterwards.
      /// </summary>
      void Lens_DefaultView(PointF ptM_new)
      {
         m_lens = new Lens_ConcaveMeniscus( this, mover, ptM_new,
            400, 750, 400, 0, Color.LightBlue);
         m_lens.ShowNames_All = true;
         m_lens.ShowMarks_All = true;
         m_lens.ShowAxis = true;
         m_lens.Font_PointNames = fntSelected;
      }

      void ListLens_default_view(PointF ptLT)
      {
         string[] strColumns = new string[]
         {
            "Lens parameter",
            "Value"
         };
         // The critical angle is asin(n_air / n_glass): asin(1.0003 / 1.5) = asin(0.66687), about
         // 41.83 degrees, shown as a fixed table value.
         double alphaLimit = Auxi_Convert.RadianToDegree( Math.Asin( indexRefraction_Air / indexRefraction_Glass));
         // Rows 0 to 8 get their values from ListLens_InfoUpdate, which addresses them by index,
         // so this order and that method must change together. Rows 9 to 11 keep the fixed text
         // given here.
         string[] strItems = new string[]
         {
            "Radius (inner curvature)", "  ",
            "Radius (outer curvature)", "  ",
            "Diameter", "  ",
            "Sagitta (inner)", "  ",
            "Sagitta (outer)", "  ",
            "Thickness (along axis)", "  ",
            "Angle (degrees)", "  ",
            "Reconfigurable", "  ",
            "Rotatable", "  ",
            "Index of refraction (air)", "1.0003",
            "Index of refraction (glass)", "1.50",
            "Critical angle", alphaLimit.ToString("F2"),
         };
         Font fntListView =Auxi_Common. FontZoomed(fntSelected, 1.1500);
      // Лист для параметров       
         listLens = new ListView_GR(this, mover, new RectangleF(ptLT.X, ptLT.Y, 300, 200),
            strColumns, fntListView, strItems, fntSelected);
         // Values are filled in before the optimal size is computed, so column widths take the
         // real numbers into account.
         ListLens_InfoUpdate(); 
         listLens.MaximumHeightLimit = ListMaxHeight.None;
         listLens.OptimalHeight();
         listLens.OptimalWidth();
         listLens.ShowVerGrid = true;
         // Row indices: the Diameter, Angle and Rotatable rows are underlined.
         listLens.UnderlinedItems = new int[] { 2, 6, 8 };
      }

      /// <summary>
      /// Each call writes column 1 of a fixed row; the indices 0 to 8 must match the item order in
      /// ListLens_default_view.
      /// </summary>
      private void ListLens_InfoUpdate()
      {
         listLens.Subitem(0, 1, m_lens.RadiusInner.ToString("F2"));
         listLens.Subitem(1, 1, m_lens.RadiusOuter.ToString("F2"));
         listLens.Subitem(2, 1, m_lens.Diameter.ToString("F2"));
         listLens.Subitem(3, 1, m_lens.SagittaInner.ToString("F2"));
         listLens.Subitem(4, 1, m_lens.SagittaOuter.ToString("F2"));
         listLens.Subitem(5, 1, m_lens.Thickness.ToString("F2"));
         listLens.Subitem(6, 1, m_lens.Angle_Degree.ToString("F2"));
         listLens.Subitem(7, 1, m_lens.Reconfigurable.ToString());
         listLens.Subitem(8, 1, m_lens.Rotatable.ToString());
    }

      /// <summary>
      /// Column widths come from the measured header texts: each width is the header text width
      /// plus 8, and the first rectangle is their sum plus 20. A sample row is inserted before
      /// OptimalWidth, and the height is set to hold the header and three single-line rows.
      /// </summary>
      void ListRay_default_view(PointF ptLT)
      {
         string[] strColumns = new string[]
         {
          "Route", "Starting\npoint", "Angle\n(degrees)", "Length", "End point",
          "Angle of\nincidence", "Angle of reflection\n(or refraction)"
         };
         Font fntListView = Auxi_Common.FontZoomed(fntSelected, 1.20);
         SizeF[] szStrings = Auxi_Geometry.Strings_Measure(this, strColumns, fntListView);
         float[] widths = new float[szStrings.Length];
         for (int i = 0; i < widths.Length; i++)
         {
            widths[i] = szStrings[i].Width + 8;
         }
         float widthAll = 0;
         for (int i = 0; i < widths.Length; i++) { widthAll = widthAll + widths[i]; }
         widthAll = widthAll + 20;

      // Лист для результатов       
         listRay = new ListView_GR(this, mover, new RectangleF(ptLT.X, ptLT.Y, widthAll, 120),
            strColumns, fntListView, null, fntSelected);
         for (int i = 0; i < widths.Length; i++)
         {
            listRay.SetColumnWidth(i, widths[i]);
         }
         // The sample row gives OptimalWidth typical cell contents to measure; RayRoute later
         // overwrites it with the real legs.
         ListRay_temporary_line();
         listRay.OptimalWidth();
         listRay.Height = listRay.Height_Header + 3 * listRay.Height_SingleLine + 4;
         listRay.ShowVerGrid = true;
      }

   // Временная малформативная строка для вычисления размера листа
      private void ListRay_temporary_line()
      {
         // Only the width of the text formatted from these points matters for sizing the table.
         PointF ptStart = new PointF(286, 495);
         PointF ptEnd = new PointF(867, 695);
         string[] strLine = new string[]
         {
             "Leg 1", Auxi_Convert.PointToStr(ptStart),
             Auxi_Convert.RadianToDegree( Auxi_Geometry.Angle(ptStart, ptEnd)).ToString("F2"),
             Auxi_Geometry.Distance( ptStart, ptEnd).ToString("F0"), 
             Auxi_Convert.PointToStr(ptEnd), "  ", "  "
         };
         listRay.RenewText(strLine);
      }
      // Заполнение mover для основного окна
     public void RenewMover()
      {
         // The mover is emptied and refilled, so objects created since the last call are the ones
         // it holds; objects replaced without this call can no longer be caught.
         mover.Clear();
         info.IntoMover(mover, 0);
         listLens.IntoMover(mover, 0);
         listRay.IntoMover(mover, 0);
         flash_light.IntoMover(mover, 0);
         m_lens.IntoMover(mover, 0);
         if (bAfterInit) this.Invalidate();
      }

      /// <summary>
      /// Objects are drawn in this order, so the lens covers the light source and the ray is drawn
      /// over everything.
      /// </summary>
      private void OnPaint(object sender, PaintEventArgs e)
      {
         Graphics g = e.Graphics;
         info.Draw(g);
         listLens.Draw(g);
         listRay.Draw(g);
         flash_light.Draw(g);
         m_lens.Draw(g);
         if (ptsRay.Count > 1)
         {
            for (int i = 0; i < ptsRay.Count - 1; i++)
            {
               g.DrawLine(penRay, ptsRay[i], ptsRay[i + 1]);
            }
         }
      }

      /// <summary>
      /// Each caught object gets the press together with the caught node index. The caught table is
      /// remembered for the table menu commands.
      /// </summary>
      private void OnMouseDown(object sender, MouseEventArgs e)
      {
         ptMouse_Down = e.Location;
         if (mover.Catch(e.Location, e.Button))
         {
            GraphicalObject obj = mover.CaughtSource;
            int node = mover.CaughtNode;
            if (obj is Lens_ConcaveMeniscus)
            {
               m_lens.Press(e.Location, e.Button, node);
            }
            else if (obj is Flashlight)
            {
               flash_light.Press(e.Location, e.Button, node);
            }
            else if (obj is ListView_GR)
            {
               listPressed = obj as ListView_GR;
               listPressed.Press(e.Location, e.Button, node);
            }
           else if (obj is Info_Resizable)
            {
               info.Press(e.Location, e.Button, node);
            }
         }
         // Clearing the menu here means that assigning a menu in OnMouseUp is always a change, so
         // ContextMenuStripChanged fires even when the same menu is chosen twice in a row.
         this.ContextMenuStrip = null;
      }
      private void OnMouseUp(object sender, MouseEventArgs e)
      {
         ptMouse_Up = e.Location;
         // A right release counts as a menu request only if the mouse moved at most 3 pixels since
         // the press; longer right drags get no menu.
         double len = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
         int objIndex, nodeIndex;
         if (mover.Release(out objIndex, out nodeIndex))
         {
            GraphicalObject obj = mover.ReleasedSource;
            // A left release needs nothing more, because dragging was already handled in
            // OnMouseMove.
            if (e.Button == MouseButtons.Left) return;
            if (e.Button == MouseButtons.Right && len <= 3)
            {
               if( obj is Lens_ConcaveMeniscus)
               {
                  this.ContextMenuStrip = menuOnLens;
                  return;
               }
               if (obj is Flashlight)
               {
                  this.ContextMenuStrip = menuOnFlashlight;
                  return;
               }
               if (obj is ListView_GR)
               {
                  this.ContextMenuStrip = menuOnListView;
                  return;
               }
               if (obj is Info_Resizable)
               {
                  this.ContextMenuStrip = menuOnInfo;
                  return;
               }
            }
         }
         else
         {
            // A right click on no object opens the general menu.
            if (e.Button == MouseButtons.Right && len <= 3)
            {
               this.ContextMenuStrip = menuOnEmpty;
            }
         }
      }
      /// <summary>
      /// Only moves of the lens or the light source change the ray. In an overlapping position the
      /// ray and its table are cleared instead of traced. Moves of the tables or the info block
      /// only need a repaint.
      /// </summary>
      private void OnMouseMove(object sender, MouseEventArgs e)
      {
         if (mover.Move(e.Location))
         {
            GraphicalObject obj = mover.CaughtSource;
            if (obj is Lens_ConcaveMeniscus || obj is Flashlight)
            {
               if (ForbiddenPosition())
               {
                  ptsRay.Clear();
                  listRay.RemoveText();
               }
               else
               {
                  RayRoute();
               }
               // The lens table is refreshed on every such move, since dragging corners or sides
               // changes radii, sagittas and diameter.
               ListLens_InfoUpdate();
            }
            this.Invalidate();
         }
      }
   // Вызывает открытие меню в позиции ПОСЛЕ отпускания мыши (иначе меню открывается
   // прямо под курсором) и после закрытия всех диалогов, связанных с полями ввода данных
   private void OnContextMenuChanged(object sender, EventArgs e)
      {
         // The check is needed because clearing the menu in OnMouseDown also raises this event.
         if (this.ContextMenuStrip != null)
         {
            CloseTuningForms();
            // The menu opens at the screen position of the mouse press.
            this.ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
         }
      }

      // Закрытие настроечных диалогов ListView и Info
      private void CloseTuningForms()
      {
          listLens.CloseTuningForm();
          listRay.CloseTuningForm();
          info.CloseTuningForm();
          m_lens.CloseTuningForm();
      }
      // Проверка, не перекрывается ли осветитель с линзой
   public bool ForbiddenPosition()
   {
      // Returns true when the light source touches the lens: a border point of the source lies
      // inside the lens, or an edge of the source crosses a flat side (Corners 0 to 1, Corners 2
      // to 3) or one of the two arcs. BorderLoop is treated as a polyline whose consecutive points
      // form the edges.
      PointF ptCrossing = new PointF();
      PointF ptCross1 = new PointF(), ptCross2 = new PointF(), ptCross3 = new PointF();
      int nCross = 0;
      PointF[] ptsFlash = flash_light.BorderLoop;
      PointF[] ptsM = m_lens.Corners;
   // Точка корпуса осветителя попала внутрь линзы
      if (m_lens.Contains(flash_light.BorderLoop[0])) return true;
   // Пересечения боковых сторон линзы с корпусом осветителя
      for (int i = 0; i < ptsFlash.Length - 1; i++)
      {
         if (Auxi_Geometry.Crossing_Segments(ptsM[0], ptsM[1], ptsFlash[i], ptsFlash[i + 1],
            ref ptCrossing) ||
             Auxi_Geometry.Crossing_Segments(ptsM[2], ptsM[3], ptsFlash[i], ptsFlash[i + 1],
            ref ptCrossing))
         {
            return true;
         }
      }
   // Кривые стороны линзы пересекают корпус осветителя
      for (int i = 0; i < ptsFlash.Length - 1; i++)
      {
         // An arc is given by its center, radius, a start angle from the center toward A (or D for
         // the outer curve), and a sweep of minus twice AlphaInner (or AlphaOuter), all angles
         // converted to degrees.
         Auxi_Geometry.Crossing_SegmentArc(ptsFlash[i], ptsFlash[i + 1],
            m_lens.Center_InnerCurve, m_lens.RadiusInner,
            Auxi_Convert.RadianToDegree(m_lens.AngleInnerCenterToA),
            Auxi_Convert.RadianToDegree( -2 * m_lens.AlphaInner),
            ref nCross, ref ptCross1, ref ptCross2);
         if (nCross > 0) return true;
         Auxi_Geometry.Crossing_SegmentArc(ptsFlash[i], ptsFlash[i + 1],
            m_lens.Center_OuterCurve, m_lens.RadiusOuter,
            Auxi_Convert.RadianToDegree(m_lens.AngleOuterCenterToD),
            Auxi_Convert.RadianToDegree(-2 * m_lens.AlphaOuter),
            ref nCross, ref ptCross1, ref ptCross3);
         if (nCross > 0) return true;
      }
      return false;
   }

      // Вычислить звенья составного луча
      public void RayRoute()
      {
         if (ForbiddenPosition())
         {
            ptsRay.Clear();
            listRay.RemoveText();
            return;
         }
         PointF ptSource = flash_light.RaySource;
         double alpha = flash_light.Angle;
         PointF ptLong;
         double len;
         // Four lens slots plus one slot for each of the Length - 1 light source edges; for a
         // 5-point loop that gives 8 slots, with edges 0 to 3 in slots 4 to 7.
         double[] lenIntersects = new double[3 + flash_light.BorderLoop.Length];
      // Борта осветительного прибора
         PointF[] fBorders = flash_light.BorderLoop;
         PointF ptCross = new PointF(), ptCrossFar = new PointF();
         int nCross = 0;
         int nShortest;
      // Условие цикла - минимальная из длин до пересечений меньше некой максимальной длины
         int counter = -1;
         OpticalBorder opiC;
         RayBorderInteraction rbiC;
         PointF ptContact;
         List<string> strList = new List<string>();
         ptsRay.Clear();
         ptsRay.Add(ptSource);
         while (true)
         {
            counter = counter + 1;
            // Every row has seven cells matching the table columns. The first three are added
            // here, and each exit path below adds the other four.
            strList.Add($"Leg {counter + 1}");
            strList.Add(Auxi_Convert.PointToStr(ptSource));
            strList.Add(Auxi_Convert.RadianToDegree(alpha).ToString("F2"));
            len = lenLong + 1;
            ptLong = Auxi_Geometry.PointToPoint(ptSource, alpha, len);
            for (int i = 0; i < lenIntersects.Length; i++)
            {
               lenIntersects[i] = len;
            }
            PointF ptCrossInner = new PointF(0, 0),  ptCrossOuter = new PointF(0,0);
        // Смотрим пересечения с внутренней кривой (стороной AB)
            Auxi_Geometry.RayArc_CrossingsInOrder(ptSource, ptLong,
                          m_lens.Center_InnerCurve, m_lens.RadiusInner,
                          Auxi_Convert.RadianToDegree(m_lens.AngleInnerCenterToA),
                          Auxi_Convert.RadianToDegree(-2 * m_lens.AlphaInner),
                          out nCross, out ptCross, out ptCrossFar);
            if (nCross > 0)
            {
               ptCrossInner = ptCross;
               // The first crossing returned is kept both as a point, for the tangent computation,
               // and as a distance.
               lenIntersects[0] = Auxi_Geometry.Distance(ptSource, ptCross);
            }
        // Смотрим пересечения с внешней кривой (стороной DE)
            Auxi_Geometry.RayArc_CrossingsInOrder(ptSource, ptLong,
                          m_lens.Center_OuterCurve, m_lens.RadiusOuter,
                          Auxi_Convert.RadianToDegree(m_lens.AngleOuterCenterToD),
                          Auxi_Convert.RadianToDegree(-2 * m_lens.AlphaOuter),
                          out nCross, out ptCross, out ptCrossFar);
            if (nCross > 0)
            {
               ptCrossOuter = ptCross;
               lenIntersects[1] = Auxi_Geometry.Distance(ptSource, ptCross);
            }

      // Смотрим пересечения с плоской стороной AD
            if (Auxi_Geometry.Crossing_Segments(ptSource, ptLong, m_lens.Point_A, m_lens.Point_D, ref ptCross))
            {
               len = Auxi_Geometry.Distance(ptSource, ptCross);
               // A crossing within 1 pixel is ignored so that the border the ray has just left is
               // not found again at the start of the next leg.
               if (len > 1)
               {
                  lenIntersects[2] = len;
               }
            }
      // Смотрим пересечения с плоской стороной BE
            if (Auxi_Geometry.Crossing_Segments(ptSource, ptLong, m_lens.Point_B, m_lens.Point_E, ref ptCross))
            {
               len = Auxi_Geometry.Distance(ptSource, ptCross);
               if (len > 1)
               {
                  lenIntersects[3] = len;
               }
            }
        // Пересечения с осветительным прибором
            for (int i = 0; i < fBorders.Length - 1; i++)
            {
               if (Auxi_Geometry.Crossing_Segments(ptSource, ptLong, fBorders[i], fBorders[i + 1], ref ptCross))
               {
                  len = Auxi_Geometry.Distance(ptSource, ptCross);
                  if (len > 1)
                  {
                     // Edge i of the light source goes to slot i + 4, which is why slot nShortest
                     // maps back to points nShortest - 4 and nShortest - 3 below.
                     lenIntersects[i + 4] = len;
                  }
               }
            }
         // На выходе определить пересечение минимальной длины
            if (Auxi_Common.MinValue( lenIntersects, false, out nShortest) < lenLong)
            {
               double alphaIn;
               if (nShortest == 0)
               {
                  // The border direction at a curved contact is the tangent: the angle from the
                  // arc center to the contact point minus a quarter turn, brought into the range
                  // LimitedRadian keeps.
                  alphaIn = Auxi_Common.LimitedRadian( Auxi_Geometry.Angle(m_lens.Center_InnerCurve, ptCrossInner) - Math.PI / 2);
                  // The index order differs between the inner and the outer curve, and between AD
                  // and BE, giving each surface a fixed side for each medium.
                  opiC = new OpticalBorder("OptBorder", ptCrossInner,		// contact
                     alphaIn, 70, indexRefraction_Glass, indexRefraction_Air);
               }
               else if (nShortest == 1)
               {
                  alphaIn = Auxi_Common.LimitedRadian( Auxi_Geometry.Angle(m_lens.Center_OuterCurve, ptCrossOuter) - Math.PI /2);
                  opiC = new OpticalBorder("OptBorder", ptCrossOuter,	    // contact
                     alphaIn, 70, indexRefraction_Air, indexRefraction_Glass);
               }
               else if (nShortest == 2)
               {
                  if (! bLensFlatSidesAbsorption)
                  {
                     opiC = new OpticalBorder("OptBorder", m_lens.Point_A, m_lens.Point_D,        // contact
                     indexRefraction_Air, indexRefraction_Glass);
                  }
                  else
                  {
                     opiC = new OpticalBorder("OptBorder", m_lens.Point_A, m_lens.Point_D,        // contact
                     OpticalType.Absorption);
                  }
               }
               else if (nShortest == 3)
               {
                  if (!bLensFlatSidesAbsorption)
                  { 
                  opiC = new OpticalBorder("OptBorder", m_lens.Point_B, m_lens.Point_E,
                     indexRefraction_Glass, indexRefraction_Air);
                  }
                  else
                  {
                     opiC = new OpticalBorder("OptBorder", m_lens.Point_B, m_lens.Point_E,
                     OpticalType.Absorption);
                  }
               }
               else
               {
                  // Any light source edge absorbs, so a ray hitting the source ends there.
                  opiC = new OpticalBorder("FlashBorder", fBorders[nShortest - 4], fBorders[nShortest - 3], OpticalType.Absorption);
               }
               rbiC = opiC.Interaction(ptSource, alpha, lenLong + 1);
               ptContact = rbiC.TouchPoint;
               ptsRay.Add(ptContact);
               // On absorption the row is finished with length and end point and two blank angle
               // cells, and the table is written before returning.
               if (rbiC.InteractionType == InteractionType.Absorption)
               {
                  ptsRay.Add(ptContact);
                  strList.Add(Auxi_Geometry.Distance( ptSource, ptContact).ToString("F0"));
                  strList.Add(Auxi_Convert.PointToStr(ptContact));
                  strList.Add("  ");
                  strList.Add("  ");
                  listRay.RenewText(strList.ToArray());
                  return;
               }
               alpha = rbiC.AngleOut;
               strList.Add(Auxi_Geometry.Distance(ptSource, ptContact).ToString("F0"));
               strList.Add(Auxi_Convert.PointToStr(ptContact));
               // On refraction the last cell shows Beta; otherwise the ray was reflected and the
               // same angle Alpha is shown in both angle cells.
               strList.Add(Auxi_Convert.RadianToDegree(Math.Abs(opiC.Alpha)).ToString("F2"));
               if (rbiC.InteractionType == InteractionType.Refraction)
               {
                  strList.Add(Auxi_Convert.RadianToDegree(Math.Abs(opiC.Beta)).ToString("F2"));
               }
               else
               {
                  strList.Add(Auxi_Convert.RadianToDegree(Math.Abs( opiC.Alpha)).ToString("F2"));
               }
               ptSource = ptContact;
            }
            else
            {
               break;
            }
         }
         // No border within lenLong: the ray ends at the probe end, and the row is completed with
         // Unlimited and three blank cells.
         ptsRay.Add(ptLong);
         strList.Add("Unlimited");
         strList.Add("  ");
         strList.Add("  ");
         strList.Add("  ");

         listRay.RenewText(strList.ToArray());
      }

      /// <summary>
      /// Check marks are synchronized with the current state each time the menu opens, because they
      /// are never updated anywhere else.
      /// </summary>
      private void Opening_menuOnLens(object sender, CancelEventArgs e)
      {
         ToolStripItemCollection tsc = menuOnLens.Items;
         ((ToolStripMenuItem)tsc["miFlatSidesAbsorption"]).Checked = this.bLensFlatSidesAbsorption;
         ((ToolStripMenuItem)tsc["miHorAxis"]).Checked = m_lens.HorizontalAxis;
         ((ToolStripMenuItem)tsc["miVerAxis"]).Checked = m_lens.VerticalAxis;
         ((ToolStripMenuItem)tsc["miReconfigurable_Lens"]).Checked = m_lens.Reconfigurable;
         ((ToolStripMenuItem)tsc["miRotatable_Lens"]).Checked = m_lens.Rotatable;
      }
   // Команды меню для линзы
      private void Click_miModify_Lens(object sender, EventArgs e)
      {
         m_lens.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(ptMouse_Up));
      }
      private void Click_miSetDiameter(object sender, EventArgs e)
      {
         // The diameter may not go below the class minimum or below twice the inner sagitta.
         double minV = Math.Max(Lens_ConcaveMeniscus.MinimumDiameter,
                         2 * m_lens.SagittaInner);
         Form_NewValue_NotLessThan formN = new Form_NewValue_NotLessThan(m_lens.Diameter,
          "Set lens diameter", minV, "F2", this.PointToScreen(ptMouse_Up));
         if (formN.ShowDialog() == DialogResult.OK)
         {
            m_lens.Diameter = formN.NewValue;
         }
         // These run even when the dialog is cancelled; refreshing then just redraws the unchanged
         // state.
         RayRoute();
         ListLens_InfoUpdate();
         RenewMover();
      }
      /// <summary>
      /// Uses R = (r^2 / s + s) / 2 for half-chord r and sagitta s. The smallest radius is r, where
      /// the sagitta equals r. A smaller sagitta gives a larger radius, so the smallest allowed
      /// inner sagitta (at least the outer sagitta plus the minimum difference) sets the upper
      /// limit. For r = 200 and s = 50, R = (800 + 50) / 2 = 425.
      /// </summary>
      private void Click_miSetInnerRadius(object sender, EventArgs e)
      {
         double r = m_lens.Diameter / 2;           // Минимально возможный радиус внутренней кривой
         double minV = r;                          // Sagitta может быть равна r
         double maxV = Math.Max(Lens_ConcaveMeniscus.MinimumSagittaInner,
                        m_lens.SagittaOuter + Lens_ConcaveMeniscus.MinimumSagittaDifference);      // ВНЕШНЯЯ Sagitta + минимально допустимая разница
         double rM = (r * r / maxV + maxV) / 2;              // Радиус внутренней кривой
         Form_NewValue_FromRange formN = new Form_NewValue_FromRange(m_lens.RadiusInner,
            "Set radius (inner curvature)", minV, rM, "F2", this.PointToScreen(ptMouse_Up));
         if (formN.ShowDialog() == DialogResult.OK)
         {
            m_lens.RadiusInner = formN.NewValue;
         }
         RayRoute();
         ListLens_InfoUpdate();
         RenewMover();
      }
      /// <summary>
      /// With the same relation, the largest allowed outer sagitta (the inner sagitta less the
      /// minimum difference) gives the smallest radius, and MinimumSagittaOuter gives the largest.
      /// For r = 200 and s = 80, R = (500 + 80) / 2 = 290.
      /// </summary>
      private void Click_miSetOuterRadius(object sender, EventArgs e)
      {
         double r = m_lens.Diameter / 2;     
      // Новый внешний радиус не меньше радиуса для sagitta внутренней кривой за вычетом минимально допустимой разницы
         double minV = (r * r / (m_lens.SagittaInner - Lens_ConcaveMeniscus.MinimumSagittaDifference) +
                     (m_lens.SagittaInner - Lens_ConcaveMeniscus.MinimumSagittaDifference)) / 2;
      // И не больше радиуса для минимальной внешней sagitta
         double maxV = (r * r / Lens_ConcaveMeniscus.MinimumSagittaOuter +
                        Lens_ConcaveMeniscus.MinimumSagittaOuter) / 2;
         Form_NewValue_FromRange formN = new Form_NewValue_FromRange(m_lens.RadiusOuter,
            "Set radius (outer curvature)", minV, maxV, "F2", this.PointToScreen(ptMouse_Up));
         if (formN.ShowDialog() == DialogResult.OK)
         {
            m_lens.RadiusOuter = formN.NewValue;
         }
         RayRoute();
         ListLens_InfoUpdate();
         RenewMover();
      }
      private void Click_miFlatSidesAbsorption(object sender, EventArgs e)
      {
         // Only the ray changes, since no object is replaced, so RenewMover is not needed.
         this.bLensFlatSidesAbsorption = ! this.bLensFlatSidesAbsorption;
         RayRoute();
         this.Invalidate();
      }

   // Вид линзы по умолчанию
      private void Click_miDefaultView_Lens(object sender, EventArgs e)
      {
         // A new lens replaces the old one at its current Point_M, so the mover has to be renewed.
         Lens_DefaultView( m_lens.Point_M);
         RayRoute();
         ListLens_InfoUpdate();
         RenewMover();
      }

      private void Click_miHorAxis(object sender, EventArgs e)
      {
         m_lens.HorizontalAxis = true;
         RayRoute();
         ListLens_InfoUpdate();
         RenewMover();
      }
      private void Click_miVerAxis(object sender, EventArgs e)
      {
         m_lens.VerticalAxis = true;
         RayRoute();
         ListLens_InfoUpdate();
         RenewMover();
      }
      private void Click_miReconfigurable_Lens(object sender, EventArgs e)
      {
         // Only a flag is toggled, so the ray is not retraced; the table row shows the new value.
         m_lens.Reconfigurable = ! m_lens.Reconfigurable;
         ListLens_InfoUpdate();
         this.Invalidate();
      }
      private void Click_miRotatable_Lens(object sender, EventArgs e)
      {
         m_lens.Rotatable = ! m_lens.Rotatable;
         ListLens_InfoUpdate();
         this.Invalidate();
      }

   // Действия для одного из ListView_GR
      private void Click_miModify_ListView(object sender, EventArgs e)
      {
         // listPressed was set by the press that opened this menu, because the menu is offered
         // only after releasing a caught table.
         listPressed.ParametersDialog( this, new EventHandler(ParamsChanged), this.PointToScreen(ptMouse_Up));
      }
      private void ParamsChanged(object sender, EventArgs ea)
      {
         this.Invalidate();
      }
      private void Click_miOptimalWidth_ListView(object sender, EventArgs e)
      {
         listPressed.OptimalWidth();
         this.Invalidate();
      }
      private void Click_miDefaultView_ListView(object sender, EventArgs e)
      {
         // Tables are told apart by ID. Rebuilding the ray table puts the sizing sample row back,
         // so RayRoute must refill it.
         if (listPressed.ID == listLens.ID)
         {
            ListLens_default_view(listLens.Location);
         }
         else
         {
            ListRay_default_view(listRay.Location);
            RayRoute();
         }
         RenewMover();
      }

   // Источник параллельного пучка
      private void Opening_menuOnFlashlight(object sender, CancelEventArgs e)
      {
         ToolStripItemCollection tsc = menuOnFlashlight.Items;
         ((ToolStripMenuItem)tsc["miHor_Flashlight"]).Checked = flash_light.Horizontal;
         ((ToolStripMenuItem)tsc["miVer_Flashlight"]).Checked = flash_light.Vertical;
      }
      private void Click_miHor_Flashlight(object sender, EventArgs e)
      {
         // The source's direction may change, so the ray is retraced and the mover renewed.
         flash_light.Horizontal = true;
         RayRoute();
         RenewMover();
      }
      private void Click_miVer_Flashlight(object sender, EventArgs e)
      {
         flash_light.Vertical = true;
         RayRoute();
         RenewMover();
      }

   // Инфо
      private void Click_miModify_Info(object sender, EventArgs e)
      {
         info.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(ptMouse_Up));
      }

   // Пустые места (отличные от всяких листвью) - общие установки
      private void Click_miFont(object sender, EventArgs e)
      {
         FontDialog fDlg = new FontDialog();
         fDlg.Font = fntSelected;
         if (fDlg.ShowDialog() == DialogResult.OK)
         {
            // The new font reaches the tables and the info block at once, and it is saved on
            // closing.
            this.fntSelected = fDlg.Font;
            listLens.Font = fntSelected;
            listRay.Font = fntSelected;
            info.Font = fntSelected;
            this.Invalidate();
         }
      }

      private void Click_miDefaultView(object sender, EventArgs e)
      {
          // The same sequence as in OnLoad after a failed restore: rebuild, trace, fit height,
          // renew the mover.
          DefaultView();
         RayRoute();
          listRay.OptimalHeight();
          RenewMover();
      }


      // Запись и чтение из регистра
      private void SaveIntoRegistry()
      {
         // The six strings must stay in the order RestoreFromRegistry reads them: version, width,
         // height, font name, size in points, style. Each object writes under its own sub-name.
         // Any exception is caught and ignored, and the key is always closed.
         string strKey = Form_Main.strRegKey + strAddRegKey;

         RegistryKey regKey = null;
         try
         {
            regKey = Registry.CurrentUser.CreateSubKey(strKey);
            if (regKey != null)
            {
               regKey.SetValue(nameMain, new string[]
               {
                  m_version.ToString(),
                  this.ClientSize.Width.ToString(),
                  this.ClientSize.Height.ToString(),
                  this.fntSelected.Name.ToString(),
                  this.fntSelected.SizeInPoints.ToString(),
                  ((int)this.fntSelected.Style).ToString()
               }, RegistryValueKind.MultiString);
               info.IntoRegistry(regKey, "Info");
               m_lens.IntoRegistry( regKey, "0");
               flash_light.IntoRegistry(regKey, "1");
               listLens.IntoRegistry(regKey, "listLens");
               listRay.IntoRegistry(regKey, "listRay");
            }
         }
         catch 
         { 
         }
         finally
         {
            if (regKey != null)
            {
               regKey.Close();
            }
         }
      }

      /// <summary>
      /// Data is used only if the value has exactly six entries and the stored version equals
      /// m_version. If any object fails to rebuild, bRestored stays false and OnLoad builds the
      /// default view, which also resets the client size set here. An exception, for example from a
      /// number conversion, leads to the same result.
      /// </summary>
      private void RestoreFromRegistry()
      {
         string strKey = Form_Main.strRegKey + strAddRegKey;
         RegistryKey regKey = null;
         try
         {
            regKey = Registry.CurrentUser.OpenSubKey(strKey);
            if(regKey != null)
            {
               string[] res = (string[])regKey.GetValue(nameMain);
               if (res != null && res.Length == 6)
               {
                  int nVersion = System.Convert.ToInt32(res[0]);
                  if (nVersion == m_version)
                  {
                     this.ClientSize= Auxi_Convert.ToSize(res, 1);
                     fntSelected = Auxi_Convert.ToFont(res, 3);
                     info = Info_Resizable.FromRegistry(this, mover, regKey, "Info");
                     m_lens = Lens_ConcaveMeniscus.FromRegistry(this, mover, regKey, "0");
                     flash_light = Flashlight.FromRegistry(this, mover, regKey, "1");
                     listLens = ListView_GR.FromRegistry(this, mover, regKey, "listLens");
                     listRay = ListView_GR.FromRegistry(this, mover, regKey, "listRay");
                     if (fntSelected == null || info == null || m_lens == null || flash_light == null || listLens == null || listRay == null)
                     {
                        return;
                     }
                     else
                     {
                        bRestored = true;
                     }
                  }
               }
            }
         }
         catch { }
         finally 
         { 
            if (regKey != null)
            {
               regKey.Close();
            }
         }
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Builds the five context menus and wires their handlers. No menu is assigned to the form
      /// here, because OnMouseUp chooses one per click. Only the lens and light source menus have
      /// Opening handlers, which set their check marks. DoubleBuffered reduces flicker, since
      /// everything is repainted on each move.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new Container();
         this.menuOnLens = new ContextMenuStrip(this.components);
         this.miLens_Modify = new ToolStripMenuItem();
         this.miSetDiameter = new ToolStripMenuItem();
         this.miSetRadius_Inner = new ToolStripMenuItem();
         this.miSetRadius_Outer = new ToolStripMenuItem();
         this.miFlatSidesAbsorption = new ToolStripMenuItem();
         this.miLens_SetDefault = new ToolStripMenuItem();
         this.toolStripSeparator1 = new ToolStripSeparator();
         this.miHorAxis = new ToolStripMenuItem();
         this.miVerAxis = new ToolStripMenuItem();
         this.toolStripSeparator4 = new ToolStripSeparator();
         this.miReconfigurable_Lens = new ToolStripMenuItem();
         this.miRotatable_Lens = new ToolStripMenuItem();
         this.menuOnListView = new ContextMenuStrip(this.components);
         this.miModify_ListView = new ToolStripMenuItem();
         this.toolStripSeparator2 = new ToolStripSeparator();
         this.miDefaultView_ListView = new ToolStripMenuItem();
         this.menuOnFlashlight = new ContextMenuStrip(this.components);
         this.miHor_Flashlight = new ToolStripMenuItem();
         this.miVer_Flashlight = new ToolStripMenuItem();
         this.menuOnInfo = new ContextMenuStrip(this.components);
         this.miModify_Info = new ToolStripMenuItem();
         this.menuOnEmpty = new ContextMenuStrip(this.components);
         this.miFont = new ToolStripMenuItem();
         this.toolStripSeparator3 = new ToolStripSeparator();
         this.miDefaultView = new ToolStripMenuItem();
         this.miOptimalWidth_ListView = new ToolStripMenuItem();
         this.menuOnLens.SuspendLayout();
         this.menuOnListView.SuspendLayout();
         this.menuOnFlashlight.SuspendLayout();
         this.menuOnInfo.SuspendLayout();
         this.menuOnEmpty.SuspendLayout();
         this.SuspendLayout();
         // 
         // menuOnLens
         // 
         this.menuOnLens.Items.AddRange(new ToolStripItem[] {
            this.miLens_Modify,
            this.miSetDiameter,
            this.miSetRadius_Inner,
            this.miSetRadius_Outer,
            this.miFlatSidesAbsorption,
            this.miLens_SetDefault,
            this.toolStripSeparator1,
            this.miHorAxis,
            this.miVerAxis,
            this.toolStripSeparator4,
            this.miReconfigurable_Lens,
            this.miRotatable_Lens});
         this.menuOnLens.Name = "menuOnLens";
         this.menuOnLens.ShowCheckMargin = true;
         this.menuOnLens.ShowImageMargin = false;
         this.menuOnLens.Size = new Size(289, 236);
         this.menuOnLens.Opening += new CancelEventHandler(this.Opening_menuOnLens);
         // 
         // miLens_Modify
         // 
         this.miLens_Modify.Name = "miLens_Modify";
         this.miLens_Modify.Size = new Size(288, 22);
         this.miLens_Modify.Text = "Modify..";
         this.miLens_Modify.Click += new EventHandler(this.Click_miModify_Lens);
         // 
         // miSetDiameter
         // 
         this.miSetDiameter.Name = "miSetDiameter";
         this.miSetDiameter.Size = new Size(288, 22);
         this.miSetDiameter.Text = "Set diameter...";
         this.miSetDiameter.Click += new EventHandler(this.Click_miSetDiameter);
         // 
         // miSetRadius_Inner
         // 
         this.miSetRadius_Inner.Name = "miSetRadius_Inner";
         this.miSetRadius_Inner.Size = new Size(288, 22);
         this.miSetRadius_Inner.Text = "Set radius (inner curvature)...";
         this.miSetRadius_Inner.Click += new EventHandler(this.Click_miSetInnerRadius);
         // 
         // miSetRadius_Outer
         // 
         this.miSetRadius_Outer.Name = "miSetRadius_Outer";
         this.miSetRadius_Outer.Size = new Size(288, 22);
         this.miSetRadius_Outer.Text = "Set radius (outer curvature)...";
         this.miSetRadius_Outer.Click += new EventHandler(this.Click_miSetOuterRadius);
         // 
         // miFlatSidesAbsorption
         // 
         this.miFlatSidesAbsorption.Name = "miFlatSidesAbsorption";
         this.miFlatSidesAbsorption.Size = new Size(288, 22);
         this.miFlatSidesAbsorption.Text = "Absorption on flat sides";
         this.miFlatSidesAbsorption.Click += new EventHandler(this.Click_miFlatSidesAbsorption);
         // 
         // miLens_SetDefault
         // 
         this.miLens_SetDefault.Name = "miLens_SetDefault";
         this.miLens_SetDefault.Size = new Size(288, 22);
         this.miLens_SetDefault.Text = "Default view (lens)";
         this.miLens_SetDefault.Click += new EventHandler(this.Click_miDefaultView_Lens);
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         this.toolStripSeparator1.Size = new Size(285, 6);
         // 
         // miHorAxis
         // 
         this.miHorAxis.Name = "miHorAxis";
         this.miHorAxis.Size = new Size(288, 22);
         this.miHorAxis.Text = "Horizontal axis";
         this.miHorAxis.Click += new EventHandler(this.Click_miHorAxis);
         // 
         // miVerAxis
         // 
         this.miVerAxis.Name = "miVerAxis";
         this.miVerAxis.Size = new Size(288, 22);
         this.miVerAxis.Text = "Vertical axis";
         this.miVerAxis.Click += new EventHandler(this.Click_miVerAxis);
         // 
         // toolStripSeparator4
         // 
         this.toolStripSeparator4.Name = "toolStripSeparator4";
         this.toolStripSeparator4.Size = new Size(285, 6);
         // 
         // miReconfigurable_Lens
         // 
         this.miReconfigurable_Lens.Name = "miReconfigurable_Lens";
         this.miReconfigurable_Lens.Size = new Size(288, 22);
         this.miReconfigurable_Lens.Text = "Reconfigurable";
         this.miReconfigurable_Lens.Click += new EventHandler(this.Click_miReconfigurable_Lens);
         // 
         // miRotatable_Lens
         // 
         this.miRotatable_Lens.Name = "miRotatable_Lens";
         this.miRotatable_Lens.Size = new Size(288, 22);
         this.miRotatable_Lens.Text = "Rotatable";
         this.miRotatable_Lens.Click += new EventHandler(this.Click_miRotatable_Lens);
         // 
         // menuOnListView
         // 
         this.menuOnListView.Items.AddRange(new ToolStripItem[] {
            this.miModify_ListView,
            this.miOptimalWidth_ListView,
            this.toolStripSeparator2,
            this.miDefaultView_ListView});
         this.menuOnListView.Name = "menuOnListView";
         this.menuOnListView.ShowImageMargin = false;
         this.menuOnListView.Size = new Size(179, 98);
         // 
         // miModify_ListView
         // 
         this.miModify_ListView.Name = "miModify_ListView";
         this.miModify_ListView.Size = new Size(178, 22);
         this.miModify_ListView.Text = "Modify...";
         this.miModify_ListView.Click += new EventHandler(this.Click_miModify_ListView);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         this.toolStripSeparator2.Size = new Size(175, 6);
         // 
         // miDefaultView_ListView
         // 
         this.miDefaultView_ListView.Name = "miDefaultView_ListView";
         this.miDefaultView_ListView.Size = new Size(178, 22);
         this.miDefaultView_ListView.Text = "Default view (list)";
         this.miDefaultView_ListView.Click += new EventHandler(this.Click_miDefaultView_ListView);
         // 
         // menuOnFlashlight
         // 
         this.menuOnFlashlight.Items.AddRange(new ToolStripItem[] {
            this.miHor_Flashlight,
            this.miVer_Flashlight});
         this.menuOnFlashlight.Name = "menuOnFlashlight";
         this.menuOnFlashlight.Size = new Size(155, 48);
         this.menuOnFlashlight.Opening += new CancelEventHandler(this.Opening_menuOnFlashlight);
         // 
         // miHor_Flashlight
         // 
         this.miHor_Flashlight.Name = "miHor_Flashlight";
         this.miHor_Flashlight.Size = new Size(154, 22);
         this.miHor_Flashlight.Text = "Horizontal";
         this.miHor_Flashlight.Click += new EventHandler(this.Click_miHor_Flashlight);
         // 
         // miVer_Flashlight
         // 
         this.miVer_Flashlight.Name = "miVer_Flashlight";
         this.miVer_Flashlight.Size = new Size(154, 22);
         this.miVer_Flashlight.Text = "Vertical";
         this.miVer_Flashlight.Click += new EventHandler(this.Click_miVer_Flashlight);
         // 
         // menuOnInfo
         // 
         this.menuOnInfo.Items.AddRange(new ToolStripItem[] {
            this.miModify_Info});
         this.menuOnInfo.Name = "menuOnInfo";
         this.menuOnInfo.ShowImageMargin = false;
         this.menuOnInfo.Size = new Size(125, 26);
         // 
         // miModify_Info
         // 
         this.miModify_Info.Name = "miModify_Info";
         this.miModify_Info.Size = new Size(124, 22);
         this.miModify_Info.Text = "Modify...";
         this.miModify_Info.Click += new EventHandler(this.Click_miModify_Info);
         // 
         // menuOnEmpty
         // 
         this.menuOnEmpty.Items.AddRange(new ToolStripItem[] {
            this.miFont,
            this.toolStripSeparator3,
            this.miDefaultView});
         this.menuOnEmpty.Name = "menuOnEmpty";
         this.menuOnEmpty.ShowImageMargin = false;
         this.menuOnEmpty.Size = new Size(194, 54);
         // 
         // miFont
         // 
         this.miFont.Name = "miFont";
         this.miFont.Size = new Size(193, 22);
         this.miFont.Text = "Font...";
         this.miFont.Click += new EventHandler(this.Click_miFont);
         // 
         // toolStripSeparator3
         // 
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         this.toolStripSeparator3.Size = new Size(190, 6);
         // 
         // miDefaultView
         // 
         this.miDefaultView.Name = "miDefaultView";
         this.miDefaultView.Size = new Size(193, 22);
         this.miDefaultView.Text = "Default view (form)";
         this.miDefaultView.Click += new EventHandler(this.Click_miDefaultView);
         // 
         // miOptimalWidth_ListView
         // 
         this.miOptimalWidth_ListView.Name = "miOptimalWidth_ListView";
         this.miOptimalWidth_ListView.Size = new Size(178, 22);
         this.miOptimalWidth_ListView.Text = "Set optimal width";
         this.miOptimalWidth_ListView.Click += new EventHandler(this.Click_miOptimalWidth_ListView);
         // 
         // Form_Lens_ConcaveMeniscus
         // 
         this.AutoScaleDimensions = new SizeF(8F, 16F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.ClientSize = new Size(797, 535);
         this.DoubleBuffered = true;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "Form_Lens_ConcaveMeniscus";
         this.ShowIcon = false;
         this.Text = "Concave meniscus lens";
         this.Load += new EventHandler(this.OnLoad);
         this.MouseUp += new MouseEventHandler(this.OnMouseUp);
         this.Paint += new PaintEventHandler(this.OnPaint);
         this.ContextMenuStripChanged += new EventHandler(this.OnContextMenuChanged);
         this.MouseDown += new MouseEventHandler(this.OnMouseDown);
         this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
         this.MouseMove += new MouseEventHandler(this.OnMouseMove);
         this.menuOnLens.ResumeLayout(false);
         this.menuOnListView.ResumeLayout(false);
         this.menuOnFlashlight.ResumeLayout(false);
         this.menuOnInfo.ResumeLayout(false);
         this.menuOnEmpty.ResumeLayout(false);
         this.ResumeLayout(false);
      }
   }
}
