/*
 * Interactive demonstration of how a convex mirror forms an image. The form holds a mirror, a
 * vertical object arrow, two tables and an info panel, all registered with a Mover so the user can
 * drag and reshape them. On load, settings come from the current-user registry, or a default
 * layout is built; on closing, they are written back. Every drag of the mirror or arrow calls
 * CalculateRays, which rebuilds three ray polylines from the arrow tip and then refills the ray
 * table with the image from mirror equations and the crossings of the reflected rays. OnPaint only
 * draws these shared lists and fields, so they must be recalculated before each repaint.
 */
namespace GeometricOptics
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using MoveGraphLibrary;
    using Microsoft.Win32;
    using static MoveGraphLibrary.Auxi_Common;

    /// <summary>
    /// Form that keeps the object arrow left of the mirror and shows both the geometric
    /// construction and the computed image.
    /// </summary>
    public class Form_Mirror_Convex_Image : Form
    {
        /// <summary>
        /// Appended to Form_Main.strRegKey to build this form's own registry subkey.
        /// </summary>
        private const string strAddRegKey = "Form_Mirror_Convex_Image";
        /// <summary>
        /// Name of the multi-string registry value that holds sizes, font, pens and the arrows
        /// flag.
        /// </summary>
        private const string nameMain = "MainParams";
        /// <summary>
        /// Written as the first saved string; restore accepts saved data only when it equals this
        /// number exactly, so changing it discards older saved settings.
        /// </summary>
        private int m_version = 801;
        // ===========
        private MoveGraphLibrary.Mover mover;
        /// <summary>
        /// ptMouse_Down gives the context menu position and the start of the click-distance test;
        /// ptMouse_Up positions the parameter dialogs.
        /// </summary>
        private Point ptMouse_Down, ptMouse_Up;
        private Pen penAuxi = new Pen(Color.DarkGray);
        private Font fntSelected;
        private Pen penRay = new Pen(Color.Red);
        /// <summary>
        /// Length of the two sides of the filled triangle drawn on each incoming ray segment.
        /// </summary>
        private double sideArrow = 12;
        private SolidBrush brushArrows;
        private Mirror_Convex mirror;
        private ArrowVertical arrowObject;
        /// <summary>
        /// Rebuilt on every paint from the theoretical image distance and height; it is never put
        /// into the mover.
        /// </summary>
        private ArrowVertical arrowImage;
        /// <summary>
        /// Image arrow colour, halfway between the object arrow colour and white; it is recomputed
        /// whenever the object colour changes or is restored.
        /// </summary>
        private Color clrArrowImage;
        private ListView_GR listMirror;
        private ListView_GR listRays;
        /// <summary>
        /// Last list that received a mouse press; the list context menu commands act on it.
        /// </summary>
        private ListView_GR listPressed;
        private bool bShowArrowsOnRays = true;
        private Pen penRayImaginable = new Pen(Color.Blue);
        /// <summary>
        /// Result of mirror.ImageByEquations; when false, the ideal-image row is blanked and
        /// neither the image arrow nor the nearest-row mark is produced.
        /// </summary>
        private bool bImageTheory;
        private float distArrowObject, hArrowObject;
        private float dist_ImageTheory, h_ImageTheory;
        /// <summary>
        /// Row of the ray table whose crossing lies nearest, in X, to the theoretical image; -1
        /// means none. dxMin holds that smallest gap and starts at 4000 before each search.
        /// </summary>
        private int iRow_NearestImage = -1;
        private float dxMin = 4000;
        //
        private float minToMirror = 15f;    // the object arrow can't be closer to the mirror, than "minToMirror" 
        /// <summary>
        /// Each list is either empty or holds exactly three points: the arrow tip, the reflection
        /// point on the mirror, and a point 4000 pixels along the reflected direction.
        /// </summary>
        private List<PointF> ptsRay_1_Horizontal = new List<PointF>();
        private List<PointF> ptsRay_2_AlongRadius = new List<PointF>();
        private List<PointF> ptsRay_3_ToM = new List<PointF>();
        private PointF ptCross_12, ptCross_13, ptCross_23;
        /// <summary>
        /// Points 4000 pixels from each reflection point, opposite to the reflected ray; they are
        /// the ends of the dashed continuations behind the mirror.
        /// </summary>
        private PointF ptRay_1_FarRight, ptRay_2_FarRight, ptRay_3_FarRight;
        //
        private Info_Resizable info;
        /// <summary>
        /// Text shown in the resizable info panel; the panel is built from it only in DefaultView.
        /// </summary>
        private string txtInfo = "Radius of curvature can be changed\nby moving the mirror central part.\n"
            + "Mirror diameter can be changed by moving any end;\nsagitta can be changed by moving\nmiddle point of the reflective side.\n"
            + "Arrow height is changed by moving its arrow point.\nMenu can be called at any place.";
        //        
        private bool bAfterInit = false;
        /// <summary>
        /// Set only when every object and the font were rebuilt from the registry; OnLoad falls
        /// back to DefaultView otherwise.
        /// </summary>
        private bool bRestored = false;

        #region INITIALIZING
        //================
        public Form_Mirror_Convex_Image()
        {
            // Designer setup comes first so the menus and event handlers exist before any object
            // is created.
            InitializeComponent();
            // Mover is bound to this form; every movable object is registered with it in
            // RenewMover.
            mover = new Mover(this);
            //
            fntSelected = this.Font;
            // Arrowheads on the rays share the ray colour; Click_miColor_Ray and restore keep the
            // two in step.
            brushArrows = new SolidBrush(penRay.Color);
            //
            penRayImaginable.DashStyle = DashStyle.Dash;
        }
        //-------------
        private void OnLoad(object sender, EventArgs e)
        {
            // Restore may replace some objects and then fail on a later one; DefaultView then
            // rebuilds everything, including the font, pens and size that were already read.
            RestoreFromRegistry();
            if (!bRestored)
            {
                DefaultView();
            }
            //
            CalculateRays();
            //
            RenewMover();
            //
            bAfterInit = true;
        }
        //------------
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Tuning forms of the objects are closed before their state is saved.
            CloseTuningForms();
            SaveIntoRegistry();
        }
        //----------
        private void DefaultView()
        {
            // Supplies the form margins used to place the info panel.
            Spaces spaces = new Spaces(this);
            // -----   Auxiliary declarations ------  
            fntSelected = this.Font;
            //
            penAuxi = new Pen(Color.DarkGray);
            // New pens and brush replace any colour or width the user set, so Default view from
            // the menu resets ray styling too.
            penRay = new Pen(Color.Red);
            brushArrows = new SolidBrush(penRay.Color);
            bShowArrowsOnRays = true;
            penRayImaginable = new Pen(Color.Blue);
            penRayImaginable.DashStyle = DashStyle.Dash;
            //
            ClientSize = new Size(900, 650);
            //
            info = new Info_Resizable(this, mover, new PointF(spaces.FormSideSpace, spaces.FormTopSpace), txtInfo, fntSelected);
            info.BackColor = Color.LightYellow;
            //
            mirror = new Mirror_Convex(this, mover, new PointF(330, 350), 470, 250, 180, Color.LightBlue);
            mirror.Thickness = 15f;
            mirror.Font_PointNames = fntSelected;
            // Rotation stays off because the ray code assumes a horizontal main axis: ray 1 runs
            // horizontally, and ray 3 is reflected about a vertical line at Point_M.
            mirror.Rotatable = false;
            mirror.ShowAxis = false;
            mirror.Show_LinesToEnds = false;
            mirror.ShowNames_All = false;
            mirror.ShowMarks_All = false;
            mirror.ShowMark_F = true;
            mirror.ShowMark_C = true;
            mirror.ShowName_F = true;
            mirror.ShowName_C = true;
            //
            PointF ptM = mirror.Point_M;
            Color clrObject = Color.Blue;
            // Half-way blend towards white, so the image arrow looks like a faded copy of the
            // object.
            clrArrowImage = MoveGraphLibrary.Auxi_Colours.IntermediateClr(0.5, Color.Blue, Color.White);
            arrowObject = new ArrowVertical(this, mover, new PointF(ptM.X / 4f, ptM.Y - 60f), ptM.Y, clrObject, 120f);
            // 
            ListMirror_default_view(new PointF(info.Right + 200, spaces.FormTopSpace));
            //
            ListRays_default_view(new PointF(mirror.RectAround.Right + 50, 480));
        }
        //------
        private void ListMirror_default_view(PointF ptLT)
        {
            // Five rows in a fixed order; ListMirrorUpdate writes column 1 by these row indices,
            // so both must change together.
            string[] colHdr = new string[] { "Mirror", "   " };
            string[] txtItems = new string[]
                { "Radius of curvature (R)", mirror.RadiusCurvature.ToString("F2"),
                  "Mirror diameter", mirror.Diameter.ToString("F2"),
                  "Sagitta (s)", mirror.Sagitta.ToString("F2"),
                  "s / R ratio", (mirror.Sagitta / mirror.RadiusCurvature).ToString("F3"),
                  "Focal length (f = R/2)", (mirror.RadiusCurvature / 2).ToString("F2")
                };
            // Header font is the selected font enlarged 1.2 times.
            Font fntList = MoveGraphLibrary.Auxi_Common.FontZoomed(fntSelected, 1.2);
            //
            listMirror = new ListView_GR(this, mover, new RectangleF(ptLT.X, ptLT.Y, 300f, 200f),
                                                     colHdr, fntList, txtItems, fntSelected);
            listMirror.MaximumHeightLimit = ListMaxHeight.None;
            listMirror.OptimalHeight(); 
            listMirror.OptimalWidth();
            // Width is set to the sum of the column widths plus a 20-pixel margin, after the
            // optimal sizing.
            listMirror.Width = listMirror.ColumnsSumWidth + 20f;
            listMirror.ShowVerGrid = true;
        }
        //--------
        public void ListMirrorUpdate()
        {
            // Rows 0 to 4 match the order of ListMirror_default_view. The ratio uses three
            // decimals and the focal length is R / 2; for example, R = 470 gives 235.00.
            listMirror.Subitem(0, 1, mirror.RadiusCurvature.ToString("F2"));
            listMirror.Subitem(1, 1, mirror.Diameter.ToString("F2"));
            listMirror.Subitem(2, 1, mirror.Sagitta.ToString("F2"));
            listMirror.Subitem(3, 1, (mirror.Sagitta / mirror.RadiusCurvature).ToString("F3"));
            listMirror.Subitem(4, 1, (mirror.RadiusCurvature / 2).ToString("F2"));
        }
        //-------
        private void ListRays_default_view(PointF ptLT)
        {
            // Row order is fixed: 0 arrow, 1 ideal image, 2 to 4 ray-pair crossings. Column 3
            // carries the "*" mark for the crossing nearest the ideal image.
            string[] colHdr = new string[] { "Object and image", "Distance\nfrom mirror", "Height", "Nearest\nto ideal" };
            string[] txtItems = new string[]
                {
                    "Arrow",  "   ", "   ", "   ",
                    "Image (ideal)", "   ", "   ", "   ",
                    "Intersection (rays 1 - 2)", "   ", "   ", "   ",
                    "Intersection (rays 1 - 3)", "   ", "   ", "   ",
                    "Intersection (rays 2 - 3)", "   ", "   ", "   ",
                };
            Font fntList = MoveGraphLibrary.Auxi_Common.FontZoomed(fntSelected, 1.2);
            //
            listRays = new ListView_GR(this, mover, new RectangleF(ptLT.X, ptLT.Y, 300f, 200f),
                                                     colHdr, fntList, txtItems, fntSelected);
            listRays.MaximumHeightLimit = ListMaxHeight.None;
            listRays.OptimalHeight();
            listRays.OptimalWidth();
            listRays.Width = listRays.ColumnsSumWidth + 16f;
            listRays.ShowVerGrid = true;
            //
            listRays.UnderlinedItems = new int[] { 1 };
        }
        //------
        public void RenewMover()
        {
            // Mover is emptied and refilled because DefaultView, restore and list reset create new
            // objects; any object left out here could not be caught or moved.
            mover.Clear();
            mirror.IntoMover(mover, 0);
            arrowObject.IntoMover(mover, 0);
            listMirror.IntoMover(mover, 0);
            listRays.IntoMover(mover, 0);
            info.IntoMover(mover, 0);
            if (bAfterInit)
            {
                // Repaint is skipped during OnLoad.
                Invalidate();
            }
        }
        #endregion INITIALIZING

        #region DRAWING
        //=========
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics grfx = e.Graphics;
            //
            mirror.Draw(grfx);
            //
            PointF mPtC = mirror.Center;
            // Main axis is a horizontal line through the mirror centre's Y, drawn across the whole
            // client width.
            float yAxis = mPtC.Y;
            grfx.DrawLine(penAuxi, 0, yAxis, ClientSize.Width, yAxis);
            arrowObject.Draw(grfx);
            //
            DrawRay(grfx, ptsRay_1_Horizontal, ptRay_1_FarRight, "1");
            DrawRay(grfx, ptsRay_2_AlongRadius, ptRay_2_FarRight, "2");
            DrawRay(grfx, ptsRay_3_ToM, ptRay_3_FarRight, "3");            
            //
            if (arrowObject.Location.X < mirror.Point_M.X - minToMirror && bImageTheory)
            {
                // Image X is Point_M.X minus the theoretical distance, so a negative distance puts
                // it to the right of the mirror. For example, M.X = 330 and distance -60 give X =
                // 390.
                float xArrowImage = mirror.Point_M.X - dist_ImageTheory;
                // Image tip goes on the same side of the axis as the object tip, h_ImageTheory
                // pixels from Point_M's Y.
                float arrowY = arrowObject.Location.Y < mirror.Point_M.Y ? mirror.Point_M.Y - h_ImageTheory : mirror.Point_M.Y + h_ImageTheory;
                PointF ptArrowImage = new PointF(xArrowImage, arrowY);
                //
                arrowImage = new ArrowVertical(this, mover, ptArrowImage, mirror.Point_M.Y, clrArrowImage, 2000);
                float h = arrowImage.Height;
                // Arrowhead shrinks in proportion to the image arrow. For example, an image height
                // of 40 against an object height of 120 gives coef = 1/3, so the head is a third
                // of its default size.
                double coef = h / arrowObject.Height;
                arrowImage.ArrowHeadHeight = (float)(arrowImage.ArrowHeadHeight * coef);
                arrowImage.Draw(grfx);
            }
            //
            listMirror.Draw(grfx);
            listRays.Draw(grfx);
            info.Draw(grfx);
        }
        //----------
        private void DrawRay(Graphics grfx, List<PointF> pts, PointF ptFarRight, string strName)
        {
            // Three points are required: tip, reflection point, and far reflected point.
            if (pts.Count > 2)
            {
                for (int i = 0; i < pts.Count - 1; i++)
                {
                    grfx.DrawLine(penRay, pts[i], pts[i + 1]);
                }
                //
                float deltaForName = 30;
                // Label is placed 30 pixels from the reflection point, back towards the arrow tip
                // along the incoming segment.
                PointF ptName = MoveGraphLibrary.Auxi_Geometry.PointToPoint(pts[1], MoveGraphLibrary.Auxi_Geometry.Angle(pts[1], pts[0]), deltaForName);
                MoveGraphLibrary.Auxi_Drawing.Text(grfx, strName, fntSelected, 0, penRay.Color, ptName, TextBasis.M);
                //
                if(bShowArrowsOnRays && MoveGraphLibrary.Auxi_Geometry.Distance(pts[0], pts[1]) > 2 * deltaForName)
                {
                    // Tip of the triangle sits at the midpoint of the incoming segment.
                    ArrowOnRay(grfx, pts[0], pts[1], 0.5);
                }
                //
                grfx.DrawLine(penRayImaginable, pts[1], ptFarRight);
            }
        }
        //---------
        private void ArrowOnRay(Graphics grfx, PointF ptFrom, PointF ptTo, double coefAlong)    // arrow with its tip at the point "coefAlong" of the way from ptFrom to ptTo
        {
            // Distance is computed but not used in building the triangle.
            double distance = MoveGraphLibrary.Auxi_Geometry.Distance(ptFrom, ptTo);
            double angle = MoveGraphLibrary.Auxi_Geometry.Angle(ptFrom, ptTo);
            PointF ptCenter = MoveGraphLibrary.Auxi_Geometry.PointOnLine(ptFrom, ptTo, coefAlong);
            //
            double val = 160 * Math.PI / 180;
            PointF[] arrowPts = new PointF[3];
            arrowPts[0] = ptCenter;
            arrowPts[1] = MoveGraphLibrary.Auxi_Geometry.PointToPoint(ptCenter, angle + val, sideArrow);
            arrowPts[2] = MoveGraphLibrary.Auxi_Geometry.PointToPoint(ptCenter, angle - val, sideArrow);
            //
            grfx.FillPolygon(brushArrows, arrowPts);
        }
        #endregion DRAWING

        #region CONTEXT MENUS : Declared in Designer
        //==================
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Press point is kept for the right-click distance test and for the menu position.
            ptMouse_Down = e.Location;
            //
            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject obj = mover.CaughtSource;
                int caughtNode = mover.CaughtNode;
                //
                if (obj is Mirror_Convex mirr)
                {
                    // The object that is not pressed saves its position here, because
                    // ForcedRelocation later returns both mirror and arrow to their saved
                    // positions.
                    arrowObject.SavePosition();
                    mirr.Press(e.Location, e.Button, caughtNode);
                }
                else if (obj is ArrowVertical arrow)
                {
                    mirror.SavePosition();
                    arrow.Press(e.Location, e.Button, caughtNode);
                }
                else if (obj is ListView_GR list)
                {
                    // List is remembered so the list menu knows which table to modify or reset.
                    listPressed = list;
                    list.Press(e.Location, e.Button, caughtNode);
                }
                else if (obj is Info_Resizable inf)
                {
                    info.Press(e.Location, e.Button, caughtNode);
                }
            }
            // Clearing the menu ensures that assigning one in OnMouseUp raises
            // ContextMenuStripChanged even when the same menu is chosen twice in a row.
            this.ContextMenuStrip = null;
        }
        //
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            // Press and release within 3 pixels count as a right click rather than a drag.
            double distance = MoveGraphLibrary.Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
            //
            if(mover.Release(out _, out _))
            {
                GraphicalObject obj = mover.ReleasedSource;
                //
                if (e.Button == MouseButtons.Left)
                {
                    // Placement is checked only when a left-button drag ends; an illegal placement
                    // moves both objects back, so rays and mover are rebuilt.
                    if (ForcedRelocation())
                    {
                        CalculateRays();
                        RenewMover();
                    }
                }
                else if(e.Button == MouseButtons.Right && distance <= 3)
                {
                    // Context menu is chosen by the type of the released object.
                    if(obj is Mirror_Convex)
                    {
                        this.ContextMenuStrip = menuOnMirror;
                    }
                    else if(obj is ListView_GR)
                    {
                        this.ContextMenuStrip = menuOnListView;
                    }
                    else if(obj is ArrowVertical)
                    {
                        this.ContextMenuStrip = menuOnArrow;
                    }
                    else if(obj is Info_Resizable)
                    {
                        this.ContextMenuStrip = menuOnInfo;
                    }
                }
            }
            //
            else if (e.Button == MouseButtons.Right && distance <= 3)   // no catch, but still a click
            {
                // Right click on empty space opens the general menu.
                this.ContextMenuStrip = menuOnEmpty;
            }
        }
        //
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (mover.Move(e.Location))
            {
                GraphicalObject obj = mover.CaughtSource;
                //
                if (obj is Mirror_Convex mirr)
                {
                    // Mirror moves and reshapes update the mirror table live.
                    ListMirrorUpdate();
                    //
                    PointF[] pts = arrowObject.Points;
                    // The arrow keeps its X, and its location is set from mirror.Center.Y plus the
                    // Y difference of its points 0 and 3, so it follows the axis. For example,
                    // point Ys of 290 and 350 give -60; a centre at Y 400 then puts the location
                    // at Y 340.
                    float oldArrowHeight = pts[0].Y - pts[3].Y;
                    arrowObject.Location = new PointF(pts[0].X, mirror.Center.Y + oldArrowHeight);
                    CalculateRays();
                }
                else if (obj is ArrowVertical arrow)
                {
                    // Dragging the arrow changes its tip, so all rays and table rows are
                    // recomputed.
                    CalculateRays();
                }
                // Repaint happens on every successful move, whichever object is moved.
                Invalidate();
            }
        }
        //
        private void OnContextMenuChanged(object sender, EventArgs e)
         {
             // Null check matters because OnMouseDown also raises this event when it clears the
             // menu.
             if(this.ContextMenuStrip != null)
             {
                 CloseTuningForms();
                 // Menu opens at the mouse-down point in screen coordinates, after any open tuning
                 // forms are closed.
                 this.ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
             }
         }

        //-------
        private void CloseTuningForms()
        {
            listMirror.CloseTuningForm();
            listRays.CloseTuningForm();
            info.CloseTuningForm();
            mirror.CloseTuningForm();
        }

        #endregion CONTEXT MENUS : Declared in Designer

        #region DENY MIRROR BEHIND ARROW
        //==============================
        public bool ForcedRelocation()
        {
            // The released source is read but not used in the decision.
            bool bRelocated = false;
            GraphicalObject objReleased = mover.ReleasedSource;
            PointF ptLoc = arrowObject.Location;
            // The arrow is too close when its X reaches Point_M.X minus minToMirror. For example,
            // with M.X = 330 any arrow X of 315 or more is rejected.
            if (ptLoc.X >= mirror.Point_M.X - minToMirror)   // arrowObject is just right from above middle of mirror,
            {                                                // or even in the mirror, or behind it
                // Both objects go back to the positions saved in OnMouseDown.
                mirror.MoveToSavedPosition();
                arrowObject.MoveToSavedPosition();
                bRelocated = true;
            }
            return bRelocated;
        }
        #endregion DENY MIRROR BEHIND ARROW

        #region CALCULATION OF RAYS
        //==========================
        private void CalculateRays()
        {
            double angle, ang1, ang2;
            PointF pt1 = new PointF(), pt2 = new PointF(), ptFarRight;
            // Arrow X is read here but not used below.
            float arrowX = arrowObject.Location.X;
            // clear prev coordinates for rays
            ptsRay_1_Horizontal.Clear();
            ptsRay_2_AlongRadius.Clear();
            ptsRay_3_ToM.Clear();
            //
            if (arrowObject.Location.X <= mirror.Point_M.X - minToMirror)
            {
                // RAY NO. 1:  from object's arrow point parallelly to the main axis wr mirror 
                if (mirror.Point_A.Y < arrowObject.Location.Y && arrowObject.Location.Y < mirror.Point_B.Y)
                {
                    MoveGraphLibrary.Auxi_Geometry.Crossing_LineCircle(arrowObject.Location, new PointF(arrowObject.Location.X + 3000, arrowObject.Location.Y),
                                       mirror.Center, mirror.RadiusCurvature, ref pt1, ref pt2);
                    // The crossing with the smaller X is the one on the side that faces the
                    // object; Y stays the tip's Y because the ray is horizontal.
                    PointF pt = new PointF(Math.Min(pt1.X, pt2.X), arrowObject.Location.Y);
                    ptsRay_1_Horizontal.Add(arrowObject.Location);
                    ptsRay_1_Horizontal.Add(pt);
                    // Radius angle minus π/2 is the tangent direction at the hit point. Reflecting
                    // the incoming direction 0 about a tangent at angle α gives 2α − 0, hence
                    // angle2.
                    angle = MoveGraphLibrary.Auxi_Geometry.Angle(mirror.Center, pt) - Math.PI / 2;
                    double angle2 = 2d * angle;
                    ptsRay_1_Horizontal.Add(MoveGraphLibrary.Auxi_Geometry.PointToPoint(pt, angle2, 4000));
                    // Backward continuation of the reflected ray, used for the dashed line behind
                    // the mirror.
                    ptRay_1_FarRight = MoveGraphLibrary.Auxi_Geometry.PointToPoint(ptsRay_1_Horizontal[1], angle2 + Math.PI, 4000);
                }
                // RAY NO. 2 : from object arrow point along the radius from the center of mirror
                angle = MoveGraphLibrary.Auxi_Geometry.Angle(arrowObject.Location, mirror.Center);
                pt2 = MoveGraphLibrary.Auxi_Geometry.PointToPoint(mirror.Center, angle + Math.PI, mirror.RadiusCurvature);
                // Hit point must lie strictly between the mirror ends in Y, or ray 2 is dropped.
                if (mirror.Point_A.Y < pt2.Y && pt2.Y < mirror.Point_B.Y)
                {
                    ptsRay_2_AlongRadius.Add(arrowObject.Location);
                    ptsRay_2_AlongRadius.Add(pt2);
                    // A ray along the radius strikes the surface head-on, so it returns along
                    // angle + π; its continuation at angle runs towards the centre.
                    ptsRay_2_AlongRadius.Add(MoveGraphLibrary.Auxi_Geometry.PointToPoint(pt2, angle + Math.PI, 4000));
                    ptRay_2_FarRight = MoveGraphLibrary.Auxi_Geometry.PointToPoint(pt2, angle, 4000);
                }
                // RAY NO. 3 : from object arrow point to point M of the mirror, reflected symmetrically to the main axis
                ptsRay_3_ToM.Add(arrowObject.Location);
                ptsRay_3_ToM.Add(mirror.Point_M);
                pt1 = ptsRay_3_ToM[0];
                pt2 = ptsRay_3_ToM[1];
                angle = MoveGraphLibrary.Auxi_Geometry.Angle(pt1, pt2);
                ang1 = Math.PI / 2d;
                // Tangent at Point_M is vertical, so the reflection of direction θ is 2·(π/2) − θ
                // = π − θ, passed through LimitedRadian.
                ang2 = LimitedRadian(2 * ang1 - angle);
                ptsRay_3_ToM.Add(MoveGraphLibrary.Auxi_Geometry.PointToPoint(pt2, ang2, 4000));
                ptRay_3_FarRight = MoveGraphLibrary.Auxi_Geometry.PointToPoint(pt2, ang2 + Math.PI, 4000);
            }
            //
            ListRaysUpdate();
        }
        //----------
        public void ListRaysUpdate()
        {
            // Distance is positive while the arrow is left of Point_M. For example, M.X = 330 and
            // arrow X = 82.5 give 247.50.
            distArrowObject = mirror.Point_M.X - arrowObject.Location.X;
            hArrowObject = arrowObject.Height;
            listRays.Subitem(0, 1, distArrowObject.ToString("F2"));
            listRays.Subitem(0, 2, hArrowObject.ToString("F2"));
            // Theoretical image distance and height are written to shared fields, which OnPaint
            // and UpdateListRow both read.
            bImageTheory = mirror.ImageByEquations(distArrowObject, hArrowObject, out dist_ImageTheory, out h_ImageTheory);
            if (bImageTheory)
            {
                listRays.Subitem(1, 1, dist_ImageTheory.ToString("F2"));
                listRays.Subitem(1, 2, h_ImageTheory.ToString("F2"));
            }
            else
            {
                listRays.Subitem(1, 1, "  ");
                listRays.Subitem(1, 2, "  ");
            }
            //
            iRow_NearestImage = -1;
            dxMin = 4000;
            //
            UpdateListRow(2, ptsRay_1_Horizontal, ptsRay_2_AlongRadius, out ptCross_12);
            UpdateListRow(3, ptsRay_1_Horizontal, ptsRay_3_ToM, out ptCross_13);
            UpdateListRow(4, ptsRay_2_AlongRadius, ptsRay_3_ToM, out ptCross_23);
            if(iRow_NearestImage >= 0)
            {
                // Only the single best row gets the mark.
                listRays.Subitem(iRow_NearestImage, 3, "  * ");
            }
        }
        //--------
        public void UpdateListRow(int iRow, List<PointF> ptsA, List<PointF> ptsB, out PointF ptCross)
        {
            float xM = mirror.Point_M.X, yM = mirror.Point_M.Y, delta;
            // Theoretical image X, computed the same way as in OnPaint.
            float xImage = mirror.Point_M.X - dist_ImageTheory;    // = xM - distance
            //
            if (ptsA.Count > 2 && ptsB.Count > 2)
            {
                // Reflected rays from a convex mirror diverge; their lines meet at the point the
                // light seems to come from.
                if (MoveGraphLibrary.Auxi_Geometry.Line_Crossing(ptsA[1], ptsA[2], ptsB[1], ptsB[2], out ptCross))
                {
                    // Distance is M.X minus the crossing X, and height is M.Y minus the crossing
                    // Y, positive above M. For example, M at (330, 350) and a crossing at (390,
                    // 310) give -60.00 and 40.00.
                    listRays.Subitem(iRow, 1, (xM - ptCross.X).ToString("F2"));
                    listRays.Subitem(iRow, 2, (yM - ptCross.Y).ToString("F2"));
                    //
                    if (bImageTheory)
                    {
                        // Closeness is measured only along X. The strict comparison keeps the
                        // earlier row on a tie.
                        delta = Math.Abs(xImage - ptCross.X);
                        if (dxMin > delta)
                        {
                            dxMin = delta;
                            iRow_NearestImage = iRow;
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
                // The out parameter must be set even when a ray is missing, so a placeholder point
                // is written.
                ptCross = new PointF(-1, -1);
            }
            // Mark column is cleared on every row; ListRaysUpdate then sets the winner.
            listRays.Subitem(iRow, 3, "  ");
        }
        #endregion CALCULATION OF RAYS

        #region MENUS COMMON
        //==================        
        //
        private void Click_miModify_Mirror(object sender, EventArgs e)
        {
            // Dialog opens at the mouse-up point, and ParamsChanged repaints after each change.
            mirror.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(ptMouse_Up));
        }
        //------
        private void ParamsChanged(object sender, EventArgs ea)
        {
            this.Invalidate();
        }
        #endregion MENUS

        #region ARROW'S MENU
        //==================
        private void Click_miArrow_Color(object sender, EventArgs e)
        {
            ColorDialog clrDlg = new ColorDialog();
            clrDlg.Color = arrowObject.Color;
            if (clrDlg.ShowDialog() == DialogResult.OK)
            {
                arrowObject.Color = clrDlg.Color;
                // Image colour follows the new object colour.
                clrArrowImage = MoveGraphLibrary.Auxi_Colours.IntermediateClr(0.5, arrowObject.Color, Color.White);
                //
                this.Invalidate();
            }
        }
        #endregion ARROW'S MENU

        #region LISTVIEWS'S MENUS
        //=======================
        private void Click_miModify_ListView(object sender, EventArgs e)
        {
            // Uses the list remembered on mouse down.
            listPressed.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(ptMouse_Up));
        }
        //
        private void Click_miDefaultView_ListView(object sender, EventArgs e)
        {
            PointF ptLT;
            // IDs tell which table was clicked. The chosen table is rebuilt at its current
            // location.
            if (listPressed.ID == listRays.ID)
            {
                ptLT = listRays.Location;
                ListRays_default_view(ptLT);
                // A new ray table has blank cells, so it is refilled at once. A new mirror table
                // already reads current values.
                ListRaysUpdate();
            }
            else
            {
                ptLT = listMirror.Location;
                ListMirror_default_view(ptLT);
            }
            // New list object replaces the old one in the mover.
            RenewMover();
        }
        #endregion LISTVIEWS'S MENUS

        #region INFO'S MENU
        //==================
        private void Click_miModify_Info(object sender, EventArgs e)
        {
            info.ParametersDialog(this, new EventHandler(ParamsChanged), this.PointToScreen(ptMouse_Up));
        }
        #endregion INFO'S MENU

        #region EMPTY'S MENU
        //==================
        private void Opening_menuOnEmpty(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Check mark reflects the current arrows flag each time the menu opens.
            ToolStripItemCollection coll = menuOnEmpty.Items;
             ((ToolStripMenuItem)(coll["miArrowsOnRays"])).Checked = bShowArrowsOnRays;
        }
        //---------
        private void Click_miFont(object sender, EventArgs e)
        {
            FontDialog fntDlg = new FontDialog();
            fntDlg.Font = fntSelected;
            if (fntDlg.ShowDialog() == DialogResult.OK)
            {
                // The new font is passed on to the mirror labels, both tables and the info panel.
                fntSelected = fntDlg.Font;
                mirror.Font_PointNames = fntSelected;
                listMirror.Font = fntSelected;
                listRays.Font = fntSelected;
                info.Font = fntSelected;
                this.Invalidate();
            }
        }
        //-------
        private void Click_miColor_Ray(object sender, EventArgs e)
        {
            ColorDialog clrDlg = new ColorDialog();
            clrDlg.Color = penRay.Color;
            if (clrDlg.ShowDialog() == DialogResult.OK)
            {
                // Brush and pen take the same colour, so arrowheads match the rays.
                brushArrows.Color = penRay.Color = clrDlg.Color;
                this.Invalidate();
            }
        }
        //---------
        private void DropDownOpening_miRayWidth(object sender, EventArgs e)
        {
            ToolStripMenuItem miWidth = sender as ToolStripMenuItem;
            ToolStripItemCollection coll = miWidth.DropDownItems;
            ((ToolStripMenuItem)coll[0]).Checked = ((int)penRay.Width == 1);
            ((ToolStripMenuItem)coll[1]).Checked = ((int)penRay.Width == 2);
        }
        //
        private void Click_miRayWidth_1(object sender, EventArgs e)
        {
            penRay.Width = 1f;
            this.Invalidate();
        }
        //
        private void Click_miRayWidth_2(object sender, EventArgs e)
        {
            penRay.Width = 2f;
            this.Invalidate();
        }
        //--------
        private void Click_miArrowsOnRays(object sender, EventArgs e)
        {
            bShowArrowsOnRays = !bShowArrowsOnRays;
            this.Invalidate();
        }
        //---------
        private void Click_miColor_RayImaginable(object sender, EventArgs e)
        {
            ColorDialog clrDlg = new ColorDialog();
            clrDlg.Color = penRayImaginable.Color;
            if (clrDlg.ShowDialog() == DialogResult.OK)
            {                
                penRayImaginable.Color = clrDlg.Color;
                this.Invalidate();
            }
        }
        //-----
        private void Click_miDefaultView(object sender, EventArgs e)
        {
            // DefaultView creates new objects, so rays and the mover must be rebuilt after it.
            DefaultView();
            CalculateRays();
            RenewMover();
        }
        #endregion EMPTY'S MENU

        #region REGISTRY
        //===============
        private void SaveIntoRegistry()
        {
            // Registry path under HKEY_CURRENT_USER shared with the main form's prefix.
            string regKeyThis = Form_Main.strRegKey + strAddRegKey;
            RegistryKey registryKey = null;
            try
            {
                registryKey = (Registry.CurrentUser).CreateSubKey(regKeyThis);
                if (registryKey != null)
                {
                    // Exactly 19 strings. Index 0 is the version, 1–2 the size, 3–5 the font, 6–11
                    // the ray pen, 12 the arrows flag, 13–18 the dashed pen; RestoreFromRegistry
                    // reads by these indices.
                    registryKey.SetValue(nameMain, new string[]
                            { m_version.ToString(),
                            ClientSize.Width.ToString(),     // 1
                            ClientSize.Height.ToString(),    // 2
                            fntSelected.Name.ToString(),     // 3
                            fntSelected.SizeInPoints.ToString(),
                            ((int)fntSelected.Style).ToString(),
                            penRay.Color.A.ToString(),       // 6
                            penRay.Color.R.ToString(),
                            penRay.Color.G.ToString(),
                            penRay.Color.B.ToString(),
                            penRay.Width.ToString(),         // 10
                            ((int)penRay.DashStyle).ToString(),
                            bShowArrowsOnRays.ToString(),
                            penRayImaginable.Color.A.ToString(),    // 13
                            penRayImaginable.Color.R.ToString(),
                            penRayImaginable.Color.G.ToString(),
                            penRayImaginable.Color.B.ToString(),
                            penRayImaginable.Width.ToString(),
                            ((int)penRayImaginable.DashStyle).ToString() 
                            },
                             RegistryValueKind.MultiString);
                    //
                    info.IntoRegistry(registryKey, "Info");
                    // Mirror and arrow are stored under subnames "0" and "1"; restore reads the
                    // same names.
                    mirror.IntoRegistry(registryKey, "0");
                    arrowObject.IntoRegistry(registryKey, "1");
                    listMirror.IntoRegistry(registryKey, "listMirror");
                    listRays.IntoRegistry(registryKey, "listRays");
                }
            }
            catch
            {
                // Any registry error is ignored, so closing is never blocked.
                ;
            }
            finally
            {
                if (registryKey != null)
                {
                    registryKey.Close();
                }
            }
        }
        //----------
        private void RestoreFromRegistry()
        {
            string regKeyThis = Form_Main.strRegKey + strAddRegKey;
            RegistryKey registryKey = null;
            try
            {
                registryKey = Registry.CurrentUser.OpenSubKey(regKeyThis);
                if (registryKey != null)
                {
                    // The cast expects a multi-string value, as SaveIntoRegistry writes.
                    string[] items = (string [])registryKey.GetValue(nameMain);
                    // Saved data is used only when it has 19 strings and the same version;
                    // otherwise bRestored stays false and the default layout is built.
                    if (items != null && items.Length == 19 && Convert.ToInt32(items[0]) == m_version)
                    {
                        ClientSize = MoveGraphLibrary.Auxi_Convert.ToSize(items, 1);
                        fntSelected = MoveGraphLibrary.Auxi_Convert.ToFont(items, 3);
                        penRay = MoveGraphLibrary.Auxi_Convert.ToPen(items, 6);
                        // The brush is not recreated, so it takes the colour of the restored pen.
                        brushArrows.Color = penRay.Color;
                        bShowArrowsOnRays = Convert.ToBoolean(items[12]);
                        penRayImaginable = MoveGraphLibrary.Auxi_Convert.ToPen(items, 13);
                        // 
                        info = Info_Resizable.FromRegistry(this, mover, registryKey, "Info");
                        mirror = Mirror_Convex.FromRegistry(this, mover, registryKey, "0");
                        arrowObject = ArrowVertical.FromRegistry(this, mover, registryKey, "1");
                        listMirror = ListView_GR.FromRegistry(this, mover, registryKey, "listMirror");
                        listRays = ListView_GR.FromRegistry(this, mover, registryKey, "listRays");

                        //
                        if (fntSelected == null || info == null || mirror == null || arrowObject == null || listMirror == null || listRays == null)
                        {
                            return;
                        }
                        //
                        clrArrowImage = MoveGraphLibrary.Auxi_Colours.IntermediateClr(0.5, arrowObject.Color, Color.White);
                        //
                        bRestored = true;
                    }
                }
            }
            catch
            {
                // Read errors such as bad number formats are ignored, leaving bRestored false.
                ;
            }
            finally
            {
                if (registryKey != null)
                {
                    registryKey.Close();
                }
            }
        }
        #endregion REGISTRY

        #region DESIGNER
        //===============
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Context menus for mirror, lists, info panel, empty area and arrow; OnMouseUp assigns one
        /// of them to ContextMenuStrip.
        /// </summary>
        private ContextMenuStrip menuOnMirror;
        private ToolStripMenuItem miModify_Mirror;
        private ContextMenuStrip menuOnListView;
        private ToolStripMenuItem miModify_ListView;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miDefaultView_ListView;
        private ContextMenuStrip menuOnInfo;
        private ToolStripMenuItem miModify_Info;
        private ContextMenuStrip menuOnEmpty;
        private ToolStripMenuItem miFont;
        private ToolStripMenuItem miRayColor;
        private ToolStripMenuItem miRayWidth;
        private ToolStripMenuItem miRayWidth_1;
        private ToolStripMenuItem miRayWidth_2;
        private ToolStripMenuItem miRayImaginary_Color;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem miDefaultView;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem miArrowsOnRays;
        private ContextMenuStrip menuOnArrow;
        private ToolStripMenuItem miColor_Arrow;

        /// <summary>
        /// Disposes the designer container, which owns the context menus.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the menus, links each item to its Click handler, and attaches the form's load,
        /// paint, mouse, menu-change and closing events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuOnMirror = new ContextMenuStrip(this.components);
            this.miModify_Mirror = new ToolStripMenuItem();
            this.menuOnListView = new ContextMenuStrip(this.components);
            this.miModify_ListView = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.miDefaultView_ListView = new ToolStripMenuItem();
            this.menuOnInfo = new ContextMenuStrip(this.components);
            this.miModify_Info = new ToolStripMenuItem();
            this.menuOnEmpty = new ContextMenuStrip(this.components);
            this.miFont = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.miRayColor = new ToolStripMenuItem();
            this.miRayWidth = new ToolStripMenuItem();
            this.miRayWidth_1 = new ToolStripMenuItem();
            this.miRayWidth_2 = new ToolStripMenuItem();
            this.miArrowsOnRays = new ToolStripMenuItem();
            this.miRayImaginary_Color = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.miDefaultView = new ToolStripMenuItem();
            this.menuOnArrow = new ContextMenuStrip(this.components);
            this.miColor_Arrow = new ToolStripMenuItem();
            this.menuOnMirror.SuspendLayout();
            this.menuOnListView.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.menuOnArrow.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOnMirror
            // 
            this.menuOnMirror.Items.AddRange(new ToolStripItem[] {
            this.miModify_Mirror});
            this.menuOnMirror.Name = "menuOnListView";
            this.menuOnMirror.ShowImageMargin = false;
            this.menuOnMirror.Size = new Size(125, 26);
            // 
            // miModify_Mirror
            // 
            this.miModify_Mirror.Name = "miModify_Mirror";
            this.miModify_Mirror.Size = new Size(124, 22);
            this.miModify_Mirror.Text = "Modify...";
            this.miModify_Mirror.Click += new EventHandler(this.Click_miModify_Mirror);
            // 
            // menuOnListView
            // 
            this.menuOnListView.Items.AddRange(new ToolStripItem[] {
            this.miModify_ListView,
            this.toolStripSeparator1,
            this.miDefaultView_ListView});
            this.menuOnListView.Name = "menuOnListView";
            this.menuOnListView.ShowImageMargin = false;
            this.menuOnListView.Size = new Size(179, 54);
            // 
            // miModify_ListView
            // 
            this.miModify_ListView.Name = "miModify_ListView";
            this.miModify_ListView.Size = new Size(178, 22);
            this.miModify_ListView.Text = "Modify...";
            this.miModify_ListView.Click += new EventHandler(this.Click_miModify_ListView);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(175, 6);
            // 
            // miDefaultView_ListView
            // 
            this.miDefaultView_ListView.Name = "miDefaultView_ListView";
            this.miDefaultView_ListView.Size = new Size(178, 22);
            this.miDefaultView_ListView.Text = "Default view (list)";
            this.miDefaultView_ListView.Click += new EventHandler(this.Click_miDefaultView_ListView);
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
            this.menuOnEmpty.Size = new Size(257, 170);
            this.menuOnEmpty.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnEmpty);
            // 
            // miFont
            // 
            this.miFont.Name = "miFont";
            this.miFont.Size = new Size(256, 22);
            this.miFont.Text = "Font...";
            this.miFont.Click += new EventHandler(this.Click_miFont);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(253, 6);
            // 
            // miRayColor
            // 
            this.miRayColor.Name = "miRayColor";
            this.miRayColor.Size = new Size(256, 22);
            this.miRayColor.Text = "Ray color...";
            this.miRayColor.Click += new EventHandler(this.Click_miColor_Ray);
            // 
            // miRayWidth
            // 
            this.miRayWidth.DropDownItems.AddRange(new ToolStripItem[] {
            this.miRayWidth_1,
            this.miRayWidth_2});
            this.miRayWidth.Name = "miRayWidth";
            this.miRayWidth.Size = new Size(256, 22);
            this.miRayWidth.Text = "Ray width";
            this.miRayWidth.DropDownOpening += new EventHandler(this.DropDownOpening_miRayWidth);
            // 
            // miRayWidth_1
            // 
            this.miRayWidth_1.Name = "miRayWidth_1";
            this.miRayWidth_1.Size = new Size(99, 22);
            this.miRayWidth_1.Text = "1";
            this.miRayWidth_1.Click += new EventHandler(this.Click_miRayWidth_1);
            // 
            // miRayWidth_2
            // 
            this.miRayWidth_2.Name = "miRayWidth_2";
            this.miRayWidth_2.Size = new Size(99, 22);
            this.miRayWidth_2.Text = "2";
            this.miRayWidth_2.Click += new EventHandler(this.Click_miRayWidth_2);
            // 
            // miArrowsOnRays
            // 
            this.miArrowsOnRays.Name = "miArrowsOnRays";
            this.miArrowsOnRays.Size = new Size(256, 22);
            this.miArrowsOnRays.Text = "Show arrows on rays";
            this.miArrowsOnRays.Click += new EventHandler(this.Click_miArrowsOnRays);
            // 
            // miRayImaginary_Color
            // 
            this.miRayImaginary_Color.Name = "miRayImaginary_Color";
            this.miRayImaginary_Color.Size = new Size(256, 22);
            this.miRayImaginary_Color.Text = "Ray color behind mirror...";
            this.miRayImaginary_Color.Click += new EventHandler(this.Click_miColor_RayImaginable);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(253, 6);
            // 
            // miDefaultView
            // 
            this.miDefaultView.Name = "miDefaultView";
            this.miDefaultView.Size = new Size(256, 22);
            this.miDefaultView.Text = "Default view";
            this.miDefaultView.Click += new EventHandler(this.Click_miDefaultView);
            // 
            // menuOnArrow
            // 
            this.menuOnArrow.Items.AddRange(new ToolStripItem[] {
            this.miColor_Arrow});
            this.menuOnArrow.Name = "menuOnArrow";
            this.menuOnArrow.ShowImageMargin = false;
            this.menuOnArrow.Size = new Size(114, 26);
            // 
            // miColor_Arrow
            // 
            this.miColor_Arrow.Name = "miColor_Arrow";
            this.miColor_Arrow.Size = new Size(113, 22);
            this.miColor_Arrow.Text = "Color...";
            this.miColor_Arrow.Click += new EventHandler(this.Click_miArrow_Color);
            // 
            // Form_Mirror_Convex_Image
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(738, 498);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Mirror_Convex_Image";
            this.ShowIcon = false;
            this.Text = "Image in convex mirror";
            this.Load += new EventHandler(this.OnLoad);
            this.MouseUp += new MouseEventHandler(this.OnMouseUp);
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new MouseEventHandler(this.OnMouseMove);
            this.menuOnMirror.ResumeLayout(false);
            this.menuOnListView.ResumeLayout(false);
            this.menuOnInfo.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.menuOnArrow.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion DESIGNER
    }
}
