/*
 * Shows a plano-concave lens, a flashlight, two tables and a text panel in one window, and traces
 * a light ray from the flashlight through the lens. All five objects are registered with a Mover,
 * so mouse down, move and up are passed to it and then to the object it catches. When the lens or
 * flashlight moves, RayRoute rebuilds the ray polyline in ptsRay and the rows of listRay, and
 * ListLens_InfoUpdate refreshes the lens table. A right click that barely moves picks a context
 * menu by the type of object under the cursor, and the menu handlers edit the objects and then
 * re-run the same refresh steps. Window size, font and every object are saved in the current
 * user's registry on closing and read back on loading, with DefaultView used when nothing valid is
 * read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics {

    #region Класс Form_Lens_PlanoConcave

    public class Form_Lens_PlanoConcave : Form {
        /// <summary>
        /// Suffix joined to Form_Main.strRegKey to form this window's registry subkey.
        /// </summary>
        private const string   strAddRegKey = "Form_Lens_PlanoConcave";
        /// <summary>
        /// Name of the multi-string registry value that holds the window-level settings.
        /// </summary>
        private const string   nameMain = "MainParams";

        Mover      mover;
        Point      ptMouse_Down, ptMouse_Up;
        /// <summary>
        /// Written as the first saved element; RestoreFromRegistry accepts saved data only when
        /// that element equals this number, so changing it makes older saved layouts be ignored.
        /// </summary>
        int        m_version = 801;
        Pen        penRay = new Pen(Color.Red);
        /// <summary>
        /// The two indices feed every lens border and the critical angle in listLens: asin(1.0003 /
        /// 1.50) gives about 41.8 degrees.
        /// </summary>
        double     indexRefraction_Air = 1.0003;
        double     indexRefraction_Glass = 1.50;
        /// <summary>
        /// Reach of a leg with no hit; the crossing search fills unused slots with lenLong + 1, so
        /// a minimum at or above lenLong means the ray leaves the scene.
        /// </summary>
        double     lenLong = 5000.0;
        /// <summary>
        /// Vertices of the traced ray, drawn as connected segments in OnPaint; cleared whenever the
        /// flashlight overlaps the lens.
        /// </summary>
        List<PointF> ptsRay = new List<PointF>();
        Font       fntSelected;

        Lens_PlanoConcave  m_lens;
        Flashlight         flash_light;
        ListView_GR        listLens, listRay;
        /// <summary>
        /// The table caught by the last mouse press; the table context menu acts on this one.
        /// </summary>
        ListView_GR        listPressed;
        /// <summary>
        /// When true, sides AD and BE of the lens absorb the ray instead of refracting it; toggled
        /// from the lens menu and saved in the registry.
        /// </summary>
        bool               bLensShortSidesAbsorption;

        Info_Resizable     info;
        string             txtInfo =
            "Lens diameter can be changed\n" +
            "by moving two border parts parallel to axis.\n" +
            "Radius of curvature can be changed\n" +
            "by moving end points and its middle point.\n" +
            "Thickness can be changed by moving\n" +
            "the straight border orthogonal to the axis.\n" +
            "Sizes can be also changed through menu.\n" +
            "Menu can be called at any place.";

        /// <summary>
        /// Set at the end of OnLoad, so RenewMover repaints only after the first layout is
        /// finished.
        /// </summary>
        bool bAfterInit;
        /// <summary>
        /// Set only when every object and the font were read back from the registry.
        /// </summary>
        bool bRestored;

        private IContainer components;
        private ContextMenuStrip menuOnLens;
        private ToolStripMenuItem miLens_Modify;
        private ToolStripMenuItem miSetDiameter;
        private ToolStripMenuItem miSetCurvatureRadius;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miHorAxis;
        private ToolStripMenuItem miVerAxis;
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
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem miReconfigurable_Lens;
        private ToolStripMenuItem miRotatable_Lens;
        private ToolStripMenuItem miShortSidesAbsorption;
        private ToolStripMenuItem miLens_SetDefault;
        private ToolStripMenuItem miOptimalWidth_ListView;

        // Конструктор ................................
        public Form_Lens_PlanoConcave() {
            InitializeComponent();

            // The mover works on this form; the objects join it later through RenewMover.
            mover = new Mover(this);
            // Starts as the form font and may be replaced by the registry or by the font dialog.
            fntSelected = Font;
        }

        // Загрузка формы ..............................
        private void OnLoad(object sender, EventArgs e) {
            // Restoring comes first; a failed or partial read leaves bRestored false and
            // DefaultView rebuilds every object.
            RestoreFromRegistry();

            if (!bRestored) DefaultView();

            // Registration and the first trace need all objects to exist, so they follow restore
            // or default layout.
            RenewMover();
            RayRoute();
            bAfterInit = true;

        }

        // Закрыватель формы ..........................
        private void OnFormClosing(object sender, FormClosingEventArgs e) {
            // Open tuning dialogs are closed before the objects are written to the registry.
            CloseTuningForms();
            SaveIntoRegistry();
        }


        // Размещение по умолчанию (запуск)
        private void DefaultView() {
            // Spaces gives the form margins used to place the first table.
            Spaces fs = new Spaces(this, fntSelected);

            // The lens is created at a temporary point and moved below after the tables are
            // placed.
            Lens_DefaultView(new PointF(730, 400));

            // Flashlight starts one sixth of the lens diameter below the lens center; it is placed
            // again below, once the lens has its final position.
            flash_light = new Flashlight(
                this, mover,
                new PointF(160, m_lens.Center.Y + (float) m_lens.Diameter / 6),
                0.0);


            // listRay sits at the top-left margins, and listLens goes 120 px to its right, aligned
            // to its top.
            ListRay_default_view(new PointF(fs.FormSideSpace, fs.FormTopSpace));
            ListLens_default_view(new PointF(listRay.Right + 120, listRay.Top));

            info = new Info_Resizable(this, mover,
                new PointF(listRay.Left, listRay.Bottom + 60),
                txtInfo, fntSelected);
            info.BackColor = Color.LightYellow;

            // The lens sits 60 px right of listRay, half a diameter below the bottom of listLens.
            m_lens.Location = new PointF(
                listRay.Right + 60,
                listLens.Bottom + (float) m_lens.Diameter / 2);

            // Recomputed from the moved lens so the flashlight is 200 px left of the lens's
            // bounding rectangle.
            flash_light.Location = new PointF(
                    m_lens.RectAround.Left - 200,
                    m_lens.Center.Y + (float) m_lens.Diameter / 6);

            // Client width is at least 900 px; height leaves 60 px under the lens.
            ClientSize = Size.Round(new SizeF(
                Math.Max(900, listLens.Right + 30),
                m_lens.RectAround.Bottom + 60));
        }

        // Размещение по умолчанию линзы
        private void Lens_DefaultView(PointF ptM_new) {

            // Replaces any previous lens; the caller must call RenewMover afterwards so the mover
            // catches the new object.
            m_lens = new Lens_PlanoConcave(
                this, mover, ptM_new,
                600, 340, 0.0,
                Color.LightBlue);

            m_lens.ShowNames_All = true;
            m_lens.ShowMarks_All = true;
            m_lens.ShowAxis = true;
            m_lens.Font_PointNames = fntSelected;
        }

        // Размещение по умолчанию списка параметров линзы
        private void ListLens_default_view(PointF ptLT) {

            string[]  items = { "Lens parameter", "Value" };

            // Critical angle derived from the two index fields; the two index rows below are
            // literal text and are not derived from those fields.
            double    ang = Auxi_Convert.RadianToDegree(Math.Asin(indexRefraction_Air / indexRefraction_Glass));
            // Pairs of row name and value; the blank values of the first seven rows are filled by
            // ListLens_InfoUpdate, and the last three rows keep fixed text.
            string[]  subs = { "Radius of curvature (CM)", "  ",
                              "Diameter (AB)", "  ",
                              "Sagitta", "  ",
                              "Thickness (along axis)", "  ",
                              "Axis angle (from C to M)", "  ",
                              "Reconfigurable", "  ",
                              "Rotatable", "  ",
                              "Index of refraction (air)", "1.0003",
                              "Index of refraction (glass)", "1.50",
                              "Critical angle", ang.ToString("F2")
                             };

            Font fnt = Auxi_Common.FontZoomed(fntSelected, 1.15);
            listLens = new ListView_GR(
                this, mover,
                new RectangleF(ptLT, new SizeF(300, 200)), //  ширина, высота временно такие!
                items, fnt, subs, fntSelected);  // шрифт столбца заголовков

            // Values are filled before OptimalHeight and OptimalWidth so the sizing measures real
            // text.
            ListLens_InfoUpdate();
            listLens.MaximumHeightLimit = ListMaxHeight.None;
            listLens.OptimalHeight();           // корректировка искомой высоты
            listLens.OptimalWidth();            // корректировка искомой ширины
            listLens.ShowVerGrid = true;
            listLens.UnderlinedItems = new int[] { 1, 4, 6 };
        }

        // Обновление списка параметров линзы
        private void ListLens_InfoUpdate() {
            // Row numbers follow the order of subs in ListLens_default_view.
            listLens.Subitem(0, 1, m_lens.RadiusCurvature.ToString("F2"));
            listLens.Subitem(1, 1, m_lens.Diameter.ToString("F2"));
            listLens.Subitem(2, 1, m_lens.Sagitta.ToString("F2"));
            listLens.Subitem(3, 1, m_lens.Thickness.ToString("F2"));
            listLens.Subitem(4, 1, m_lens.Angle_Degree.ToString("F2"));
            listLens.Subitem(5, 1, m_lens.Reconfigurable.ToString());
            listLens.Subitem(6, 1, m_lens.Rotatable.ToString());
        }

        // Размещение по умолчанию плана лучевой схемы
        private void ListRay_default_view(PointF ptLT) {
            string[] items = {
                    "Route", "Starting\npoint", "Angle\n(degrees)", "Length",
                    "End point", "Angle of\nincidence", "Angle of reflection\n(or refraction)"
                };
            Font fnt = Auxi_Common.FontZoomed(fntSelected, 1.20);

            // Each column is its header width plus 6 px, and the initial width adds 20 px to the
            // sum; headers measuring 50 and 80 give columns of 56 and 86 and a width of 162.
            SizeF[] szm = Auxi_Geometry.Strings_Measure(this, items, fnt);
            float[] wCol = new float[szm.Length];
            for(int k = 0; k < wCol.Length; k++) wCol[k] = szm[k].Width + 6;

            float totWidth = 0;
            for(int k = 0; k < wCol.Length; k++) totWidth += wCol[k];
            totWidth += 20;

            listRay = new ListView_GR(
               this, mover,
               new RectangleF(ptLT, new SizeF(totWidth, 120)), //  ширина, высота временно такие!
               items, fnt, null, fntSelected);              // шрифт столбца заголовков

            for(int k = 0; k < wCol.Length; k++) listRay.SetColumnWidth(k, wCol[k]);
            // A sample row gives OptimalWidth real content to measure; RayRoute later replaces it
            // with traced rows.
            ListRay_temporary_line();

            listRay.OptimalWidth();            // корректировка искомой ширины
            // корректировка искомой высоты
            listRay.Height = listRay.Height_Header + 3 * listRay.Height_SingleLine + 4; //  первоначально -  высота 3 строчек
            listRay.ShowVerGrid = true;
        }

        // Тестовая линия в ListRay
        private void ListRay_temporary_line() {
            // These points only produce sample text for the first row.
            PointF A = new PointF(286, 495);
            PointF B = new PointF(867, 695);
            string[] line = new string[] {
                    "Leg 1",
                    Auxi_Convert.PointToStr(A),
                    Auxi_Convert.RadianToDegree(Auxi_Geometry.Angle(A,B)).ToString("F2"),
                    Auxi_Geometry.Distance(A,B).ToString("F0"),
                    Auxi_Convert.PointToStr(B),
                    "  ",
                    "  "
                };
            listRay.RenewText(line);
        }


        // Обновить все объекты в мэнеджере мышиного перемещения
        public void RenewMover() {
            // The mover is emptied and refilled with the current instances; any method that
            // replaces one of these objects must call this so dragging works on the new one.
            mover.Clear();

            info.IntoMover(mover, 0);           // информация
            listLens.IntoMover(mover, 0);       // параметры линзы
            listRay.IntoMover(mover, 0);        // ход лучей
            flash_light.IntoMover(mover, 0);    // источник света
            m_lens.IntoMover(mover, 0);         // объекты линзы

            if (bAfterInit) Invalidate();
        }


        // Перерисовщик .......................................................
        private void OnPaint(object sender, PaintEventArgs e) {
            // Objects drawn later cover earlier ones; the ray is drawn last, over the lens.
            Graphics gr = e.Graphics;
            info.Draw(gr);
            listLens.Draw(gr);
            listRay.Draw(gr);

            flash_light.Draw(gr);
            m_lens.Draw(gr);

            // A line needs at least two points, so a cleared or single-point ray draws nothing.
            if(ptsRay.Count > 1) {
                for(int k = 0; k < ptsRay.Count - 1; k++)
                    gr.DrawLine(penRay, ptsRay[k], ptsRay[k + 1]);
            }
        }

        // Нажатие мыши
        private void OnMouseDown(object sender, MouseEventArgs e) {
            // The press point is kept for the click-distance test in OnMouseUp and as the place
            // where a context menu opens.
            ptMouse_Down = e.Location;
            // When an object is caught, the node under the cursor is passed to that object's
            // Press.
            if (mover.Catch(e.Location, e.Button)) // объект пойман
            {
                GraphicalObject  gO = mover.CaughtSource;
                int ig_m = mover.CaughtNode;      // конкретная точка взятой мышью опоры

                // Для движения всей линзы или отдельной её доли ................
                if(gO is Lens_PlanoConcave) {
                    m_lens.Press(e.Location, e.Button, ig_m); 
                }
                // Для движения фонарика   ................
                else if (gO is Flashlight) {
                    flash_light.Press(e.Location, e.Button, ig_m);
                }
                // Для передвижения таблицы   ................
                else if (gO is ListView_GR) {
                    // Remembered so the table menu commands act on the table that was clicked.
                    listPressed = gO as ListView_GR;
                    listPressed.Press(e.Location, e.Button, ig_m);
                }

                // Для передвижения информации   ................
                else if (gO is Info_Resizable) {
                    info.Press(e.Location, e.Button, ig_m);
                }
            }

            // Clearing the menu here makes the assignment in OnMouseUp a real change, which raises
            // ContextMenuStripChanged and shows the menu even when the same menu is chosen twice.
            ContextMenuStrip = null;
        }

        // Отпускание мыши (появление меню для  передних объектов)
        private void OnMouseUp(object sender, MouseEventArgs e) {
            ptMouse_Up = e.Location;
            // Press and release 3 px apart or less count as a click: (100,100) to (102,102) gives
            // about 2.83 and opens a menu, while (100,100) to (104,100) gives 4 and does not.
            double dist = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
            int ig_f, ig_m;
            if (mover.Release(out ig_f, out ig_m)) {
                GraphicalObject gO = mover.ReleasedSource;

                // A left release on an object ends the drag with no further action.
                if (((gO is Lens_PlanoConcave) || (gO is Flashlight)
                    || (gO is ListView_GR) || (gO is Info_Resizable))
                    && (e.Button == MouseButtons.Left)) return;// для объекта — левая точка

                if ((e.Button == MouseButtons.Right) && (dist <= 3))
                {
                    if (gO is Lens_PlanoConcave) ContextMenuStrip = menuOnLens;
                    else if (gO is Flashlight) ContextMenuStrip = menuOnFlashlight;
                    else if (gO is ListView_GR) ContextMenuStrip = menuOnListView;
                    else if (gO is Info_Resizable) ContextMenuStrip = menuOnInfo;
                }
            } else {

                // Release over empty space with a right click opens the form menu.
                if ((e.Button == MouseButtons.Right) && (dist <= 3))
                        ContextMenuStrip = menuOnEmpty;
            }
        }



        // Перемещение мыши
        private void OnMouseMove(object sender, MouseEventArgs e) {
            // True only when the caught object actually moved, so a repaint is needed.
            if (mover.Move(e.Location)) // нужна перерисовка
            {
                GraphicalObject gO = mover.CaughtSource;
                // Only the lens and the flashlight change the ray; tables and the info panel just
                // repaint.
                if ((gO is Lens_PlanoConcave) || (gO is Flashlight)) {
                    // While the flashlight overlaps the lens, the ray and its table are emptied
                    // instead of traced.
                    if(ForbiddenPosition()) {
                        ptsRay.Clear();
                        listRay.RemoveText();
                    } else {
                        RayRoute();
                    }
                    // The lens table is refreshed even in an overlapping position, since its sizes
                    // may have changed.
                    ListLens_InfoUpdate();
                }
                Invalidate();
            }
        }

        // Обработчик на раскрытие меню
        private void OnContextMenuChanged(object sender, EventArgs e) {
            // Setting the menu to null in OnMouseDown also raises this event; the null check keeps
            // that case silent.
            if (ContextMenuStrip != null) {
                CloseTuningForms();
                // Tuning dialogs close before the menu appears at the press point.
                ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
            }
        }

        private void CloseTuningForms() {
            listLens.CloseTuningForm();
            listRay.CloseTuningForm();
            info.CloseTuningForm();
            m_lens.CloseTuningForm();
        }

        // Поиск или пересечения света с линзой или остановки света внутри линзы
        public bool ForbiddenPosition() {
            PointF pt1 = new PointF(), pt2 = new PointF(), ptT = new PointF();
            int nInt = 0;
            // The flashlight outline is walked as consecutive point pairs; RayRoute reads nine of
            // these points.
            PointF[] ptF = flash_light.BorderLoop;
            PointF[] ptL = m_lens.Corners;

            // A flashlight whose first outline point is inside the lens crosses no border, so that
            // case is caught here.
            if(m_lens.Contains(flash_light.BorderLoop[0])) return true;
            // Проверка пересечения с одним из прямых отрезков
            for(int k = 0; k < ptF.Length - 1; k++) {
                // Three straight lens sides, taken between corner pairs 0-3, 1-2 and 2-3, are
                // tested against each flashlight segment.
                bool b1 = Auxi_Geometry.Crossing_Segments(ptL[0], ptL[3], ptF[k], ptF[k + 1], ref pt1);
                bool b2 = Auxi_Geometry.Crossing_Segments(ptL[1], ptL[2], ptF[k], ptF[k + 1], ref pt1);
                bool b3 = Auxi_Geometry.Crossing_Segments(ptL[2], ptL[3], ptF[k], ptF[k + 1], ref pt1);
                if (b1 || b2 || b3) return true;
            }

            //  Проверка пересечения с дугой 
            for(int k = 0; k < ptF.Length - 1; k++) {
                // The curved side is an arc around the lens center with the lens radius, starting
                // at the angle from the center to A and sweeping minus twice AlphaAngle, both
                // given in degrees; any crossing means overlap.
                Auxi_Geometry.Crossing_SegmentArc(ptF[k], ptF[k + 1],
                    m_lens.Center,
                    m_lens.RadiusCurvature,
                    Auxi_Convert.RadianToDegree(m_lens.AngleCenterToA),
                    Auxi_Convert.RadianToDegree(-2 * m_lens.AlphaAngle),
                    ref nInt, ref pt1, ref pt2);
                if(nInt > 0) return true;
            }
            return false;
        }



        // Трассировка  ***************
        public void RayRoute() {
            PointF pt1 = new PointF(), pt2 = new PointF(), ptT = new PointF(), ptNext;
            int nInt = 0;
            // No trace while the flashlight overlaps the lens; the table is emptied as well.
            if(ForbiddenPosition()) {
                ptsRay.Clear();
                listRay.RemoveText();
                return;
            }

            // Each leg starts at ptSrc with direction angSrc; both are advanced after every border
            // hit.
            PointF ptSrc = flash_light.RaySource;
            double angSrc = flash_light.Angle;
            PointF ptIndef;
            double lenIndef;

            // Distances to the next hit: slot 0 is the arc, 1 side AD, 2 side DE, 3 side BE, and 4
            // to 11 the flashlight segments from point k to k + 1.
            double[] leng = new double[4 + 8];
            PointF[] ptF = flash_light.BorderLoop;
            int ileg;
            // Starts at -1 and is raised at the top of the loop, so the first row reads "Leg 1".
            int nLeg = -1;
            OpticalBorder optB;
            RayBorderInteraction intB;
            // Cells of listRay in row order; every leg adds exactly seven cells, matching the
            // seven columns, whichever way the leg ends.
            List<string> info = new List<string>();
            ptsRay.Clear();
            ptsRay.Add(ptSrc);

            // Цикл просчёта ****
            while(true) {
                nLeg++;
                info.Add("Leg " + (nLeg + 1).ToString()); //Номер отрезка
                info.Add(Auxi_Convert.PointToStr(ptSrc)); //Начало отрезка
                info.Add(Auxi_Convert.RadianToDegree(angSrc).ToString("F2")); // Угол отрезка

                // Поиск следующего пересечения из 12 *********
                lenIndef = lenLong + 1;
                // A far point of the current leg serves as the segment end for every crossing
                // test, and all slots are reset to its length so untested or missed borders never
                // win.
                ptIndef = Auxi_Geometry.PointToPoint(ptSrc, angSrc, lenIndef);
                for(ileg = 0; ileg < leng.Length; ileg++)
                    leng[ileg] = lenIndef;

                // Дуга m_lens ***
                PointF pLens = new PointF(0, 0);
                // Only the first crossing with the arc is kept as the candidate hit on the curved
                // side.
                Auxi_Geometry.RayArc_CrossingsInOrder(
                    ptSrc, ptIndef,
                    m_lens.Center,
                    m_lens.RadiusCurvature,
                    Auxi_Convert.RadianToDegree(m_lens.AngleCenterToA),
                    Auxi_Convert.RadianToDegree(-2 * m_lens.AlphaAngle),
                    out nInt, out pt1, out ptT);
                if(nInt > 0) {
                    pLens = pt1;
                    leng[0] = Auxi_Geometry.Distance(ptSrc, pLens);
                }
                if (Auxi_Geometry.Crossing_Segments(ptSrc, ptIndef, m_lens.Point_A, m_lens.Point_D, ref ptT))
                {
                    double dist = Auxi_Geometry.Distance(ptSrc, ptT);
                    // Hits within 1 px of the start are skipped so a ray leaving a straight border
                    // does not hit that same border again at its own start point.
                    if (dist > 1) leng[1] = dist;
                }
                if(Auxi_Geometry.Crossing_Segments(ptSrc, ptIndef, m_lens.Point_D, m_lens.Point_E, ref ptT)) {
                    double dist = Auxi_Geometry.Distance(ptSrc, ptT);
                    if(dist > 1) leng[2] = dist;
                }
                if(Auxi_Geometry.Crossing_Segments(ptSrc, ptIndef, m_lens.Point_B, m_lens.Point_E, ref ptT)) {
                    double dist = Auxi_Geometry.Distance(ptSrc, ptT);
                    if(dist > 1) leng[3] = dist;
                }

                // Сегменты фонарика  ***
                for (int k = 0; k < 8; k++)
                    if (Auxi_Geometry.Crossing_Segments(ptSrc, ptIndef, ptF[k], ptF[k + 1], ref ptT))
                    {
                        double dist = Auxi_Geometry.Distance(ptSrc, ptT);
                        if (dist > 1) leng[k + 4] = dist;
                    }
                    
                // Определение следующего пересечения и выход   ***
                int i_min;
               
                // Nearest hit among the twelve slots; if nothing was hit every slot holds lenLong
                // + 1 (5001), which is at least 5000, and the trace ends with an unlimited leg.
                if (Auxi_Common.MinValue(leng, false, out i_min) >= lenLong)
                {
                    break;  // Бесконечная нога
                }


                else
                {
                    // Определение параметров следующего пересечения   ***
                    if (i_min == 0) // Вылезли за линзу 
                    {
                        // The arc is replaced at the hit point by a straight border 70 long,
                        // tangent to it: the angle from center to hit minus a quarter turn.
                        // Indices are given in glass-then-air order.
                        double ang = Auxi_Common.LimitedRadian(Auxi_Geometry.Angle(m_lens.Center, pLens) - Math.PI / 2);
                        optB = new OpticalBorder("OptBorder", pLens, ang, 70, indexRefraction_Glass, indexRefraction_Air);
                    }

                    else if (i_min == 1)  // происходит  преломление или отражение на левом борту лупы
                    {
                        // Side AD refracts with indices in air-then-glass order unless short-side
                        // absorption is on.
                        if (!bLensShortSidesAbsorption)
                            optB = new OpticalBorder("OptBorder", m_lens.Point_A, m_lens.Point_D, indexRefraction_Air, indexRefraction_Glass);
                        else
                            optB = new OpticalBorder("OptBorder", m_lens.Point_A, m_lens.Point_D, OpticalType.Absorption);
                    }

                    else if (i_min == 2)   //Попало на большую выпуклость лупы
                    {
                        optB = new OpticalBorder("OptBorder", m_lens.Point_D, m_lens.Point_E, indexRefraction_Air, indexRefraction_Glass);
                    }

                    else if (i_min == 3)  // происходит  преломление или отражение на правом борту лупы
                    {
                        // Side BE uses glass-then-air order, the reverse of side AD.
                        if (!bLensShortSidesAbsorption)
                            optB = new OpticalBorder("OptBorder", m_lens.Point_B, m_lens.Point_E, indexRefraction_Glass, indexRefraction_Air);
                        else
                            optB = new OpticalBorder("OptBorder", m_lens.Point_B, m_lens.Point_E, OpticalType.Absorption);
                                       
                    }

                    else  // (i_min >= 4)  // происходит поглощение фонариком
                    {
                        // Slot i_min maps back to flashlight segment i_min - 4 to i_min - 3, which
                        // always absorbs.
                        optB = new OpticalBorder("FlashBorder", ptF[i_min - 4], ptF[i_min - 3], OpticalType.Absorption);
                    }
                    // The border yields the touch point and, unless absorbed, the outgoing
                    // direction.
                    intB = optB.Interaction(ptSrc, angSrc, lenIndef);
                    ptNext = intB.TouchPoint;
                    ptsRay.Add(ptNext);

                    // Absorption ends the trace: the last row gets length and end point with blank
                    // angle cells, and the table is written now.
                    if (intB.InteractionType == InteractionType.Absorption)
                    {
                        ptsRay.Add(ptNext);
                        info.Add(Auxi_Geometry.Distance(ptSrc, ptNext).ToString("F0"));    // Длина отрезка
                        info.Add(Auxi_Convert.PointToStr(ptNext));    // Окончание отрезка
                        info.Add("  ");
                        info.Add("  ");
                        listRay.RenewText(info.ToArray());
                        return;
                    }

                    // The next leg leaves in the outgoing direction.
                    angSrc = intB.AngleOut;
                    info.Add(Auxi_Geometry.Distance(ptSrc, ptNext).ToString("F0"));    // Длина отрезка
                    info.Add(Auxi_Convert.PointToStr(ptNext));    // Окончание отрезка
                    // Incidence angle is shown as a positive angle in degrees; for refraction the
                    // second angle is Beta, otherwise the incidence angle is repeated as the
                    // reflection angle.
                    info.Add(Auxi_Convert.RadianToDegree(Math.Abs(optB.Alpha)).ToString("F2"));     // Угол падения
                    if (intB.InteractionType == InteractionType.Refraction)
                    {
                        info.Add(Auxi_Convert.RadianToDegree(Math.Abs(optB.Beta)).ToString("F2")); // Угол прелом. (или отраж.)
                    }
                    else
                    {
                        info.Add(Auxi_Convert.RadianToDegree(Math.Abs(optB.Alpha)).ToString("F2")); // Угол прелом. (или отраж.)
                    }

                    // The next leg starts where this one touched the border.
                    ptSrc = ptNext;
                }
                // Потом цикл на новый вылет и окончание при выходе за пределы
            }
            // The last leg runs to the far point and is labelled "Unlimited", with its other three
            // cells blank.
            ptsRay.Add(ptIndef);
            info.Add("Unlimited");
            info.Add("  ");
            info.Add("  ");
            info.Add("  ");
            listRay.RenewText(info.ToArray());
        }

        //========= Раздел: МЕНЮ ==========================================
        //******************* Меню на линзе 
        private void Opening_menuOnLens(object sender, CancelEventArgs e) {
            // Check marks are set from the current state each time the menu opens; items are
            // looked up by their Name strings.
            ToolStripItemCollection items = menuOnLens.Items;

            ((ToolStripMenuItem)items["miShortSidesAbsorption"]).Checked = bLensShortSidesAbsorption;

            ((ToolStripMenuItem)items["miHorAxis"]).Checked = m_lens.HorizontalAxis;
            ((ToolStripMenuItem)items["miVerAxis"]).Checked = m_lens.VerticalAxis;

            ((ToolStripMenuItem)items["miReconfigurable_Lens"]).Checked = m_lens.Reconfigurable;
            ((ToolStripMenuItem)items["miRotatable_Lens"]).Checked = m_lens.Rotatable;
        }
        //-------------- Общее окошко..
        private void Click_miModify_Lens(object sender, EventArgs e) {
            // ParamsChanged repaints whenever the dialog reports a change.
            m_lens.ParametersDialog(this, new EventHandler(ParamsChanged),
                PointToScreen(ptMouse_Up));
        }

        private void Click_miSetDiameter(object sender, EventArgs e) {
            // Two values give the allowed low and high diameter for the current radius and become
            // the dialog limits; ray, table and mover are refreshed even when the dialog is
            // cancelled.
            double[] dists_pos = m_lens.DiameterRange_forCurrentRadius();
            Form_NewValue_FromRange ChildForm = new Form_NewValue_FromRange(
                m_lens.Diameter, "Set lens diameter",
                dists_pos[0], dists_pos[1], "F2",
                PointToScreen(ptMouse_Up)
                );
            if(ChildForm.ShowDialog() == DialogResult.OK)
                m_lens.SetDiameter_forFixedRadiusCurvature = ChildForm.NewValue;

            RayRoute();
            ListLens_InfoUpdate();
            RenewMover();
        }

        // Установка радиуса кривизны при неподвижном диаметре
        private void Click_miSetCurvatureRadius(object sender, EventArgs e) {
            // Same flow as Click_miSetDiameter, with the radius range allowed for the current
            // diameter.
            double[] dists_pos = m_lens.RadiusRange_forCurrentDiameter();
            Form_NewValue_FromRange ChildForm = new Form_NewValue_FromRange(
                m_lens.RadiusCurvature, "Set curvature radius",
                dists_pos[0], dists_pos[1], "F2",
                PointToScreen(ptMouse_Up));
            if (ChildForm.ShowDialog() == DialogResult.OK)
                m_lens.SetRadiusCurvature_forFixedDiameter = ChildForm.NewValue;

            RayRoute();
            ListLens_InfoUpdate();
            RenewMover();
        }


        private void Click_miShortSidesAbsorption(object sender, EventArgs e) {
            // The toggle changes how sides AD and BE act, so the ray is traced again.
            bLensShortSidesAbsorption = !bLensShortSidesAbsorption;
            RayRoute();
            Invalidate();
        }
        private void Click_miDefaultView_Lens(object sender, EventArgs e) {
            // A fresh lens replaces the old one at its Point_M, so the mover must be renewed.
            Lens_DefaultView(m_lens.Point_M);
            RayRoute();
            ListLens_InfoUpdate();
            RenewMover();
        }
        private void Click_miHorAxis(object sender, EventArgs e) {
            // Sets a horizontal axis rather than toggling; the ray and table follow the new
            // orientation.
            m_lens.HorizontalAxis = true;
            RayRoute();
            ListLens_InfoUpdate();
            Invalidate();
        }
        private void Click_miVerAxis(object sender, EventArgs e) {
            m_lens.VerticalAxis = true;
            RayRoute();
            ListLens_InfoUpdate();
            Invalidate();
        }
        private void Click_miReconfigurable_Lens(object sender, EventArgs e) {
            // Only the table changes; geometry stays the same, so no new trace is needed.
            m_lens.Reconfigurable = !m_lens.Reconfigurable;
            ListLens_InfoUpdate();
            Invalidate();
        }

        private void Click_miRotatable_Lens(object sender, EventArgs e) {
            m_lens.Rotatable = !m_lens.Rotatable;
            ListLens_InfoUpdate();
            Invalidate();
        }



        //******************* Меню на таблице 
        private void Click_miModify_ListView(object sender, EventArgs e) {
            // Acts on the table caught by the last mouse press.
            listPressed.ParametersDialog(this, new EventHandler(ParamsChanged),
                PointToScreen(ptMouse_Up));
        }

        // Обработчик события - изменились параметры
        private void ParamsChanged(object sender, EventArgs ea) {
            Invalidate();
        }


        private void Click_miOptimalWidth_ListView(object sender, EventArgs e) {
            listPressed.OptimalWidth();
            Invalidate();
        }

        private void Click_miDefaultView_ListView(object sender, EventArgs e) {
            // IDs tell which table was clicked; either default view builds a new table object, so
            // the mover is renewed at the end.
            if (listPressed.ID == listLens.ID)
            {
                ListLens_default_view(listLens.Location);
            }
            else
            {
                ListRay_default_view(listRay.Location);
                // The rebuilt listRay holds only the sample row until RayRoute writes the traced
                // rows.
                RayRoute();
            }

            RenewMover();
        }

        //******************* На прожекторе
        private void Opening_menuOnFlashlight(object sender, CancelEventArgs e) {
            ToolStripItemCollection items = menuOnFlashlight.Items;

            ((ToolStripMenuItem)items["miHor_Flashlight"]).Checked = flash_light.Horizontal;
            ((ToolStripMenuItem)items["miVer_Flashlight"]).Checked = flash_light.Vertical;
        }

        private void Click_miHor_Flashlight(object sender, EventArgs e) {
            // The flashlight is set horizontal, then the ray is traced again and the mover
            // renewed.
            flash_light.Horizontal = true;
            RayRoute();
            RenewMover();
        }

        private void Click_miVer_Flashlight(object sender, EventArgs e) {
            flash_light.Vertical = true;
            RayRoute();
            RenewMover();
        }

        //******************* На информации 
        //-------------- Общее окошко..
        private void Click_miModify_Info(object sender, EventArgs e) {
            info.ParametersDialog(this, new EventHandler(ParamsChanged),
                PointToScreen(ptMouse_Up));
        }

        //******************* На пустом месте
        // Шрифт (установка)
        private void Click_miFont(object sender, EventArgs e) {
            // The chosen font goes to both tables and the info panel; the lens keeps its
            // point-name font until it is rebuilt.
            FontDialog fd = new FontDialog();
            fd.Font = fntSelected;
            if (fd.ShowDialog() == DialogResult.OK) {
                fntSelected = fd.Font;
                listLens.Font = fntSelected;
                listRay.Font = fntSelected;
                info.Font = fntSelected;
                Invalidate();
            }
        }

        // Размещение по умолчанию
        private void Click_miDefaultView(object sender, EventArgs e) {
            // Rebuilds every object, then traces and registers them again.
            DefaultView();
            RayRoute();
            RenewMover();
        }
        // ================================= СЕРВИС ================================
        // ================================= ЗАПИСЬ в РЕЕСТР ========================
        private void SaveIntoRegistry() {
            // The value holds seven strings: version, client width and height, font name, size in
            // points, style as an integer, and the absorption flag; RestoreFromRegistry reads them
            // at these same positions.
            string strRegKeyMain = Form_Main.strRegKey + strAddRegKey;
            RegistryKey RK = null;
            try {
                RK = Registry.CurrentUser.CreateSubKey(strRegKeyMain);
                if (RK != null) {
                    RK.SetValue(nameMain, new string[] { m_version.ToString(),
                                ClientSize.Width.ToString(), ClientSize.Height.ToString(),
                                fntSelected.Name.ToString(), fntSelected.SizeInPoints.ToString(),
                                ((int)fntSelected.Style).ToString(),
                           bLensShortSidesAbsorption.ToString()
                           },RegistryValueKind.MultiString);

                    // Each object is stored under its own name, and restore reads the same names.
                    info.IntoRegistry(RK, "Info");
                    m_lens.IntoRegistry(RK, "0");
                    flash_light.IntoRegistry(RK, "1");
                    listLens.IntoRegistry(RK, "listLens");
                    listRay.IntoRegistry(RK, "listRay");
                }
            } catch { } finally {
                if (RK != null) RK.Close();
            }
        }



        // ================================= ЧТЕНИЕ из РЕЕСТРА ========================
        private void RestoreFromRegistry() {
            string strRegKeyMain = Form_Main.strRegKey + strAddRegKey;
            RegistryKey RK = null;
            try {
                RK = Registry.CurrentUser.OpenSubKey(strRegKeyMain);
                if (RK != null) {
                    string[] Paras = (string[])RK.GetValue(nameMain);
                    if (Paras != null) {
                        // Saved data is used only with exactly seven elements and a matching
                        // version; otherwise nothing is restored and OnLoad falls back to
                        // DefaultView.
                        if (Paras.Length == 7)                                  // новая структура
                            if (Convert.ToInt32(Paras[0]) == m_version) {
                                // Size starts at element 1 and the font at element 3, matching the
                                // layout written by SaveIntoRegistry.
                                ClientSize = Auxi_Convert.ToSize(Paras, 1);
                                fntSelected = Auxi_Convert.ToFont(Paras, 3);
                                bLensShortSidesAbsorption = Convert.ToBoolean(Paras[6]);

                                info = Info_Resizable.FromRegistry(this, mover, RK, "Info");
                                m_lens = Lens_PlanoConcave.FromRegistry(this, mover, RK, "0");
                                flash_light = Flashlight.FromRegistry(this, mover, RK, "1");
                                listLens = ListView_GR.FromRegistry(this, mover, RK, "listLens");
                                listRay = ListView_GR.FromRegistry(this, mover, RK, "listRay");

                                // If any object or the font could not be read, bRestored stays
                                // false and DefaultView rebuilds everything.
                                if (fntSelected == null || info == null || m_lens == null ||
                                flash_light == null || listLens == null || listRay == null) return;

                                bRestored = true;
                            }
                    }
                }

            } catch { } finally {
                if (RK != null) RK.Close();
            }

           
        }

        // ================================= РАЗМЕТКА ФОРМЫ ========================
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds five context menus and wires their Click and Opening handlers and the form
        /// events; the Opening handlers find items by their Name, so those names must stay
        /// unchanged.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.menuOnLens = new ContextMenuStrip(this.components);
            this.miLens_Modify = new ToolStripMenuItem();
            this.miSetDiameter = new ToolStripMenuItem();
            this.miSetCurvatureRadius = new ToolStripMenuItem();
            this.miShortSidesAbsorption = new ToolStripMenuItem();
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
                this.miSetCurvatureRadius,
                this.miShortSidesAbsorption,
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
            this.menuOnLens.Size = new Size(256, 214);
            this.menuOnLens.Opening += new CancelEventHandler(this.Opening_menuOnLens);
            // 
            // miLens_Modify
            // 
            this.miLens_Modify.Name = "miLens_Modify";
            this.miLens_Modify.Size = new Size(255, 22);
            this.miLens_Modify.Text = "Modify..";
            this.miLens_Modify.Click += new EventHandler(this.Click_miModify_Lens);
            // 
            // miSetDiameter
            // 
            this.miSetDiameter.Name = "miSetDiameter";
            this.miSetDiameter.Size = new Size(255, 22);
            this.miSetDiameter.Text = "Set diameter...";
            this.miSetDiameter.Click += new EventHandler(this.Click_miSetDiameter);
            // 
            // miSetCurvatureRadius
            // 
            this.miSetCurvatureRadius.Name = "miSetCurvatureRadius";
            this.miSetCurvatureRadius.Size = new Size(255, 22);
            this.miSetCurvatureRadius.Text = "Set curvature radius...";
            this.miSetCurvatureRadius.Click += new EventHandler(this.Click_miSetCurvatureRadius);
            // 
            // miShortSidesAbsorption
            // 
            this.miShortSidesAbsorption.Name = "miShortSidesAbsorption";
            this.miShortSidesAbsorption.Size = new Size(255, 22);
            this.miShortSidesAbsorption.Text = "Absorption on short sides";
            this.miShortSidesAbsorption.Click += new EventHandler(this.Click_miShortSidesAbsorption);
            // 
            // miLens_SetDefault
            // 
            this.miLens_SetDefault.Name = "miLens_SetDefault";
            this.miLens_SetDefault.Size = new Size(255, 22);
            this.miLens_SetDefault.Text = "Default view (lens)";
            this.miLens_SetDefault.Click += new EventHandler(this.Click_miDefaultView_Lens);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(252, 6);
            // 
            // miHorAxis
            // 
            this.miHorAxis.Name = "miHorAxis";
            this.miHorAxis.Size = new Size(255, 22);
            this.miHorAxis.Text = "Horizontal axis";
            this.miHorAxis.Click += new EventHandler(this.Click_miHorAxis);
            // 
            // miVerAxis
            // 
            this.miVerAxis.Name = "miVerAxis";
            this.miVerAxis.Size = new Size(255, 22);
            this.miVerAxis.Text = "Vertical axis";
            this.miVerAxis.Click += new EventHandler(this.Click_miVerAxis);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(252, 6);
            // 
            // miReconfigurable_Lens
            // 
            this.miReconfigurable_Lens.Name = "miReconfigurable_Lens";
            this.miReconfigurable_Lens.Size = new Size(255, 22);
            this.miReconfigurable_Lens.Text = "Reconfigurable";
            this.miReconfigurable_Lens.Click += new EventHandler(this.Click_miReconfigurable_Lens);
            // 
            // miRotatable_Lens
            // 
            this.miRotatable_Lens.Name = "miRotatable_Lens";
            this.miRotatable_Lens.Size = new Size(255, 22);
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
            this.miFont.Size = new Size(145, 22);
            this.miFont.Text = "Font...";
            this.miFont.Click += new EventHandler(this.Click_miFont);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(142, 6);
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
            // Form_Lens_PlanoConcave
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(798, 559);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Lens_PlanoConcave";
            this.ShowIcon = false;
            this.Text = "Planoconcave lens";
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
    #endregion

}
