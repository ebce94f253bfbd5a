/*
 * Shows a ray from a movable flashlight passing through a prism shaped as a regular polygon, draws
 * its refractions and reflections as a polyline, and lists its numbers in a table. Every screen
 * object is registered in one Mover, and mouse down, move and up go through it: moves recompute
 * the route, while releases undo overlaps between flashlight and prism and pick a context menu.
 * RayRoute repeatedly asks DistancesToCrossings for the nearest border hit and hands each hit to
 * an OpticalBorder, collecting the points in ptsRay, which OnPaint draws. The refraction case, one
 * of seven glasses or diamond, sets both the prism index and the ray colour. Layout, font and case
 * are written to the registry on closing and read back on loading, and DefaultView is used when
 * that fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using PointF = System.Drawing.PointF;
using Auxi_Common = MoveGraphLibrary.Auxi_Common;
using Auxi_Geometry = MoveGraphLibrary.Auxi_Geometry;
using Auxi_Convert = MoveGraphLibrary.Auxi_Convert;
using Auxi_Colours = MoveGraphLibrary.Auxi_Colours;
using Spaces = MoveGraphLibrary.Spaces;
using Mover = MoveGraphLibrary.Mover;
using ListMaxHeight = MoveGraphLibrary.ListMaxHeight;
using Info_Resizable = MoveGraphLibrary.Info_Resizable;
using ListView_GR = MoveGraphLibrary.ListView_GR;
using NumericUpDown_GR = MoveGraphLibrary.NumericUpDown_GR;
using GraphicalObject = MoveGraphLibrary.GraphicalObject;
using Comment_Adh = MoveGraphLibrary.Comment_Adh;
using Comment_ToRectangle = MoveGraphLibrary.Comment_ToRectangle;
using Manipulating_Hull = MoveGraphLibrary.Manipulating_Hull;
using Side = MoveGraphLibrary.Side;
using SideAlignment = MoveGraphLibrary.SideAlignment;

namespace GeometricOptics
{
    /// <summary>
    /// Route of a ray through a prism in the form of a regular polygon
    /// </summary>
    public class Form_Prism_RegularPolygon : Form
    {
        /// <summary>
        /// Appended to Form_Main.strRegKey to form this form's registry subkey in both
        /// SaveIntoRegistry and RestoreFromRegistry.
        /// </summary>
        const string strAddRegKey = "Form_Prism_RegularPolygon"; // additional key

        /// <summary>
        /// The seven strings are the version, client width and height, font name, size and style,
        /// and refraction case, in that order; RestoreFromRegistry rejects any other count.
        /// </summary>
        const string nameMain = "MainParams";       // name of parameter (multi_string of 7 comp.)
        /// <summary>
        /// Written as entry 0; RestoreFromRegistry accepts stored data only when that entry is at
        /// least m_version - 1, so with 802 any value from 801 up passes.
        /// </summary>
        int m_version = 802;                        // 8.02

        /// <summary>
        /// Registers every draggable object; RenewMover must refill it whenever one of them is
        /// replaced by a new instance.
        /// </summary>
        Mover mover;
        /// <summary>
        /// The down point anchors the context menu and is compared with the up point to tell a
        /// click from a drag; the up point positions the parameter dialogs.
        /// </summary>
        private Point ptMouse_Down, ptMouse_Up;
        /// <summary>
        /// Used when building the info, numeric and list; Click_miFont later applies a new choice
        /// to the list and info only.
        /// </summary>
        Font fntSelected;

        Flashlight flash_light;
        Polygon_Regular prism;
        ListView_GR listPrism;
        NumericUpDown_GR numVertices;
        /// <summary>
        /// Comment caught on the last mouse down; the font and colour handlers of the comment menu
        /// act on it.
        /// </summary>
        Comment_ToRectangle cmntPressed;
        Pen penRay;
        /// <summary>
        /// Route vertices: the source first, then each border touch point, then either an
        /// absorption point on the flashlight or a far end point.
        /// </summary>
        List<PointF> ptsRay = new List<PointF>();

        /// <summary>
        /// The far end of each probing segment lies lenLong + 1 away, and DistancesToCrossings uses
        /// the same value for no hit, so any minimum below lenLong is a real crossing.
        /// </summary>
        double lenLong = 5000;      // presumed longer than possible length of any model
        /// <summary>
        /// Values 0 to 6 select a glass from indexRefraction_Glass and 7 selects diamond; IndexCase
        /// maps any other value to 7.
        /// </summary>
        int iIndexCase;             //  0 ..7
        double indexPrism;		    // refraction indexes
        /// <summary>
        /// Used as the outside index at every prism border and in the critical angle.
        /// </summary>
        double indexRefraction_Air = 1.0003;
        double indexRefraction_Diamond = 2.42;
        double[] indexRefraction_Glass = new double[] {  // refraction indexes of common glasses
            1.5, 1.515, 1.519, 1.521, 1.523, 1.526, 1.53 };

        const string txtInfo = "The prism size and number of vertices"
            + " can be changed.\nMenu can be called at any place.\n"
            + "Variants of different color rays for a glass prism\nplus one"
            + " variant of the diamond prism\ncan be selected through menu"
            + " at empty places.";
        Info_Resizable info;

        /// <summary>
        /// bAfterInit lets RenewMover repaint only after OnLoad has finished; bRestored tells
        /// OnLoad whether registry data replaced DefaultView.
        /// </summary>
        bool bAfterInit, bRestored;

        #region Form
        /// <summary>
        /// The pen is created before IndexCase because IndexCase sets its colour; case 7 starts
        /// with diamond and a red ray. The screen objects themselves are created later, in OnLoad.
        /// </summary>
        public Form_Prism_RegularPolygon()
        {
            InitializeComponent();

            mover = new Mover(this);

            fntSelected = this.Font;        // default
            penRay = new Pen(Color.Red);
            IndexCase(7);
        }
        // Form load / close
        private void OnLoad(object sender, EventArgs e)
        {
            // Restoring comes first because its outcome decides whether DefaultView is needed.
            RestoreFromRegistry();
            if (!bRestored) DefaultView();

            // Runs after either path, since RayRoute fills ptsRay and the blank list rows, and
            // RenewMover then registers the objects that now exist.
            RayRoute();
            RenewMover();

            bAfterInit = true;
        }
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // The list and info tuning forms are closed first, then the state is saved.
            CloseTuningForms();
            SaveIntoRegistry();
        }
        // Initial view
        void DefaultView()
        {
            // message
            Spaces sp = new Spaces(this);
            // Rebuilds every object from scratch and replaces any previous instances, so callers
            // must run RayRoute and RenewMover afterwards; the info sits at the form's standard
            // side and top spaces, and the numeric sits 60 below it.
            info = new Info_Resizable(this, mover,
                new PointF(sp.FormSideSpace, sp.FormTopSpace), txtInfo, fntSelected);
            info.BackColor = Color.LightYellow;

            // numeric with vertices number
            numVertices = new NumericUpDown_GR(this, mover,
                new RectangleF(30, info.Bottom + 60, 40, 30), fntSelected,
                3, 20, 7, 1, "Vertices");
            numVertices.Comment.Rotatable = false;

            // prism
            prism = new Polygon_Regular(this, mover, new PointF(540, 340),
                200, numVertices.Value, 180, Color.LightCyan); 

            // flashlight
            flash_light = new Flashlight(this, mover,
                new PointF(prism.Center.X / 2, prism.Center.Y - 20), 20);

            // list view
            List_default_view(new PointF(prism.Center.X + (float)prism.RadiusVertices + 20,
                40));
            // With the defaults the prism centre is (540, 340) and its radius is 200, so the
            // flashlight lands at (270, 320) and the list's left edge at 760; the client area then
            // reaches 40 beyond the list's right edge and beyond the bottom of the prism's
            // bounding rectangle.
            ClientSize = Size.Round(new SizeF(listPrism.Right + 40, prism.RectAround.Bottom + 40));
        }
        // Default listView
        void List_default_view(PointF ptLT)
        {
            string[] strHeaders = new string[] { "Parameter", "Value" };
            // Header and value pairs for five rows: radius, vertices, index, critical angle and
            // internal reflection count. The last two values stay blank until RayRoute fills rows
            // 3 and 4 by index, so the row order must match those Subitem calls.
            string[] strDisplayed = new string[] { "Prism radius",
                prism.RadiusVertices.ToString("F2"),
                "Number of vertices", prism.VerticesNumber.ToString(),
                "Index of refraction", indexPrism.ToString("F3"),
                "Critical angle (degree)", "   ", "Number of internal reflections", "  " };
            // A font 1.15 times larger is used for the headers and the Prism comment.
            Font fntZoomed = Auxi_Common.FontZoomed(fntSelected, 1.15);
            listPrism = new ListView_GR(this, mover,
                new RectangleF(ptLT.X, ptLT.Y, 300, 200), strHeaders, fntZoomed, strDisplayed,
                fntSelected, -1);
            listPrism.MaximumHeightLimit = ListMaxHeight.None;
            listPrism.OptimalHeight();
            listPrism.OptimalWidth();
            listPrism.ShowVerGrid = true;
            listPrism.UnderlinedItems = new int[2] { 1, 3 };
            listPrism.SetComment(Side.Top, SideAlignment.Left, 3,
                "Prism", fntZoomed, 0, Color.Blue);
            listPrism.Comment.Rotatable = false;
        }
        #endregion Form

        #region  Calculations
        /// <summary>
        /// Only 0 to 6 index the glass table and take the predefined colour for that index; any
        /// other value, negatives included, becomes case 7 with diamond's 2.42 and a red pen. For
        /// example, IndexCase(2) gives 1.519 and IndexCase(9) gives diamond.
        /// </summary>
        public void IndexCase(int i)
        {
            if (0<=i && i<indexRefraction_Glass.Length)
            {
                iIndexCase = i;
                indexPrism = indexRefraction_Glass[i];
                penRay.Color = Auxi_Colours.ColorPredefined(i);
            }
            else
            {
                iIndexCase = 7;
                indexPrism = indexRefraction_Diamond;
                penRay.Color = Color.Red;
            }
        }
        public void RenewMover()
        {
            // Clears the mover and registers all five objects again, so instances created since
            // the last call become draggable.
            mover.Clear();
            numVertices.IntoMover(mover, 0);

            prism.IntoMover(mover, 0);
            flash_light.IntoMover(mover, 0);
            listPrism.IntoMover(mover, 0);
            info.IntoMover(mover, 0);

            // bAfterInit is set only at the end of OnLoad, so the call made from OnLoad skips the
            // repaint.
            if (bAfterInit)
                this.Invalidate();
        }
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Drawing order sets the overlap: the ray lines cover the prism and flashlight, and
            // the list and info are drawn over the ray.
            numVertices.Draw(g);
            prism.Draw(g);
            flash_light.Draw(g);

            // rays
            if (ptsRay.Count > 1)
                for (int i = 0; i < ptsRay.Count - 1; ++i)
                    g.DrawLine(penRay, ptsRay[i], ptsRay[i + 1]);

            listPrism.Draw(g);
            info.Draw(g);
        }
        #endregion Calculations

        #region  Mouse
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;
            GraphicalObject source;
            int iNode;

            // When the mover catches an object, the press goes to the field of the matching type;
            // there is one instance per type, except that a caught comment is kept in cmntPressed
            // for the comment menu.
            if (mover.Catch(e.Location, e.Button))
            {
                source = mover.CaughtSource;
                iNode = mover.CaughtNode;
                if (source is Polygon_Regular)
                    prism.Press(e.Location, e.Button, iNode);
                else if (source is Flashlight)
                    flash_light.Press(e.Location, e.Button, iNode);
                else if (source is NumericUpDown_GR)
                {
                    numVertices.Press(e.Location, e.Button, iNode);
                    this.Invalidate();
                }
                else if (source is ListView_GR)
                    listPrism.Press(e.Location, e.Button, iNode);
                else if (source is Comment_ToRectangle)
                {
                    cmntPressed = source as Comment_ToRectangle;
                    cmntPressed.Press(e.Location, e.Button, iNode);
                }
                else if (source is Info_Resizable)
                    info.Press(e.Location, e.Button, iNode);
            }

            // Reset on every press so that assigning a menu in OnMouseUp is always a change and
            // raises ContextMenuStripChanged, which is what shows the menu.
            this.ContextMenuStrip = null;
        }
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            // A down-to-up distance of 3 pixels or less counts as a click for the right-button
            // menus.
            double len = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
            int iObject, iElem;
            if (mover.Release(out iObject, out iElem))
            {
                GraphicalObject source = mover.ReleasedSource;
                if (e.Button == MouseButtons.Left)
                {
                    if (source is NumericUpDown_GR)
                    {
                        // Only the slider and arrow nodes change the vertex count. The prism is
                        // then rebuilt with the new count but keeps its centre, radius, colour and
                        // angle, which is converted from radians because the constructor takes
                        // degrees. Because it is a new object, RenewMover registers it.
                        if (iElem == NumericUpDown_GR.Node_Slider
                            || iElem == NumericUpDown_GR.Node_ArrowUp
                            || iElem == NumericUpDown_GR.Node_ArrowDown)
                        {
                            numVertices.Release(iElem);
                            // need another formation
                            prism = new Polygon_Regular(this, mover,
                                prism.Center, prism.RadiusVertices, numVertices.Value,
                                Auxi_Convert.RadianToDegree(prism.Angle), prism.Color);
                            RayRoute();
                            RenewMover();
                        }
                    }
                    // Every left release, including one that ends a drag, is checked for overlap;
                    // if the released object was moved back, the route is rebuilt for the restored
                    // position.
                    if (ForbiddenPlacement())
                    {
                        RayRoute();
                        this.Invalidate();
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // On the right button an overlap is undone first and no menu opens; otherwise
                    // a short click on an object picks that object's menu.
                    if (ForbiddenPlacement())
                    {
                        RayRoute();
                        this.Invalidate();
                    }
                    else if (len <= 3)
                    {
                        if (source is Polygon_Regular)
                            this.ContextMenuStrip = menuOnPrism;
                        else if (source is ListView_GR)
                            this.ContextMenuStrip = menuOnListView;
                        else if (source is NumericUpDown_GR)
                            this.ContextMenuStrip = menuOnNumeric;
                        else if (source is Comment_ToRectangle)
                            this.ContextMenuStrip = menuOnComment;
                        else if (source is Flashlight)
                            this.ContextMenuStrip = menuOnFlashlight;
                        else if (source is Info_Resizable)
                            this.ContextMenuStrip = menuOnInfo;
                    }
                }
            }
            else if (e.Button == MouseButtons.Right && len <= 3)
                this.ContextMenuStrip = menuOnEmpty;
        }
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // While dragging, the route is recomputed on each move, except that a ray source
            // inside the prism leaves ptsRay empty, so no ray is drawn.
            if (mover.Move(e.Location))
            {
                if (Auxi_Geometry.PointInsideConvexPolygon(
                    flash_light.RaySource, prism.Vertices))
                    ptsRay.Clear();
                else
                    RayRoute();

                this.Invalidate();
            }
        }
        private void OnContextMenuChanged(object sender, EventArgs e)
        {
            // Tuning forms are closed first, then the menu is shown at the press point converted
            // to screen coordinates.
            if (this.ContextMenuStrip != null)
            {
                CloseTuningForms();
                this.ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
            }
        }
        void CloseTuningForms()
        {
            listPrism.CloseTuningForm();
            info.CloseTuningForm();
        }
        #endregion Mouse

        #region  Calculations
        public bool ForbiddenPlacement()
        {
            // After change, check validity, move back if needed.
            // true if move back was needed.
            bool bResult = false;
            PointF ptEnd = new PointF();

            // Overlap means the two border loops cross, or the flashlight's first border point
            // lies inside the prism, which covers a flashlight sitting fully inside. Only a
            // released flashlight or prism is moved back, but the result is true whenever overlap
            // is found.
            PointF[] flashPts = flash_light.BorderLoop;
            PointF[] prismPts = prism.BorderLoop;
            GraphicalObject released = mover.ReleasedSource;
            if (Auxi_Geometry.Crossing_Polylines(flashPts, prismPts, ref ptEnd)
                || Auxi_Geometry.PointInsideConvexPolygon(flashPts[0], prism.Vertices))
            {
                if (released is Flashlight)
                    flash_light.MoveToSavedPosition();
                else if (released is Polygon_Regular)
                    (released as Polygon_Regular).MoveToSavedPosition();
                bResult = true;
            }

            return bResult;
        }
        public double[] DistancesToCrossings(PointF ptSource, PointF ptEnd)
        {
            // Distances of ray intersections to borders of polygons
            // result[i] for [0, prismVertices) = crossing with prism,
            //	result[i] for 8 higher = crossing with flashlight.
            //	 If no crossing, then = lenLong + 1
            double inf = lenLong + 1;
            double len;
            PointF ptCross = new PointF();

            int prismVertices = prism.VerticesNumber;
            // Eight slots follow the prism sides because the flashlight's BorderLoop is read as
            // eight segments over points 0 to 8; the prism loop needs VerticesNumber + 1 points,
            // closing back on the first.
            double[] result = new double[prismVertices + 8];
            PointF[] prismPts = prism.BorderLoop;
            PointF[] flashPts = flash_light.BorderLoop;

            for (int i = 0; i < result.Length; ++i)
                result[i] = inf;

            // border of prism
            for (int i = 0; i < prismVertices; ++i)
            {
                if (Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, prismPts[i], prismPts[i + 1],
                    ref ptCross))
                {
                    len = Auxi_Geometry.Distance(ptSource, ptCross);
                    // Hits within 1 pixel of the start are ignored, so the border the ray has just
                    // left at ptSource is not found again; such slots stay at lenLong + 1.
                    if (len > 1) result[i] = len;
                }
            }

            // border of flashlight
            for (int i = 0; i < 8; ++i)
            {
                if (Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, flashPts[i], flashPts[i + 1],
                    ref ptCross))
                {
                    len = Auxi_Geometry.Distance(ptSource, ptCross);
                    if (len > 1) result[prismVertices + i] = len;
                }
            }

            return result;
        }
        public void RayRoute()
        {
            // The route starts at the flashlight's ray source and direction, and each pass probes
            // a segment of length lenLong + 1 from the current point.
            PointF ptSource = flash_light.RaySource;
            double angle = flash_light.Angle;
            double len;
            PointF ptCross;
            int prismVertices = prism.VerticesNumber;
            int iMin, iSide;
            double[] distanes;
            PointF[] prismPts = prism.BorderLoop;
            PointF[] flashPts = flash_light.BorderLoop;

            // loop of prism
            ptsRay.Clear();
            ptsRay.Add(ptSource);
            // Each pass takes the nearest border hit. A prism side becomes an OpticalBorder
            // between the prism index and air, whose interaction gives the touch point and
            // outgoing angle to continue from; a flashlight side absorbs the ray and ends the
            // route; no hit adds the far point and ends it.
            while (true)
            {
                len = lenLong + 1;
                ptCross = Auxi_Geometry.PointToPoint(ptSource, angle, len);
                distanes = DistancesToCrossings(ptSource, ptCross);
                // MinValue returns the smallest distance and its slot in iMin; slots below
                // prismVertices are prism sides, and the rest are flashlight sides offset by
                // prismVertices.
                if (Auxi_Common.MinValue(distanes, false, out iMin) < lenLong)
                {
                    if (iMin < prismVertices)    // border of prism
                    {
                        OpticalBorder working = new OpticalBorder("PrismBorder",
                            prismPts[iMin], prismPts[iMin + 1], indexPrism, indexRefraction_Air);
                        RayBorderInteraction ri = working.Interaction(ptSource, angle, len);
                        ptSource = ri.TouchPoint;
                        angle = ri.AngleOut;

                        ptsRay.Add(ptSource);
                        continue;
                    }

                    // route ends at the flashlight border (absorbed)
                    iSide = iMin - prismVertices;
                    OpticalBorder working2 = new OpticalBorder("FlashBorder",
                        flashPts[iSide], flashPts[iSide + 1], OpticalType.Absorption);
                    RayBorderInteraction ri2 = working2.Interaction(ptSource, angle, len);
                    PointF ptEnd = ri2.TouchPoint;
                    ptsRay.Add(ptEnd);
                    break;
                }

                // no more crossings, the ray goes away
                ptsRay.Add(ptCross);
                break;
            }

            listPrism.Subitem(0, 1, prism.RadiusVertices.ToString("F2"));
            listPrism.Subitem(1, 1, prism.VerticesNumber.ToString());
            listPrism.Subitem(2, 1, indexPrism.ToString("F3"));
            // The critical angle is asin(nAir / nPrism): about 41.8 degrees for glass at 1.5 and
            // about 24.4 for diamond at 2.42.
            double criticalAngle = Math.Asin(indexRefraction_Air / indexPrism);
            listPrism.Subitem(3, 1, Auxi_Convert.RadianToDegree(criticalAngle).ToString("F3"));
            // Source, entry, exit and end make four points, so each point beyond four counts as
            // one internal reflection; 6 points show 2, and 4 or fewer show blank.
            if (ptsRay.Count > 4)
                listPrism.Subitem(4, 1, (ptsRay.Count - 4).ToString());
            else 
                listPrism.Subitem(4, 1, "  ");
        }
        #endregion Calculations

        #region  Menu on objects
        //  menuOnPrism
        private void Click_miColor_Prism(object sender, EventArgs e)
        {
            // The dialog opens on the current prism colour, and only OK applies the new one.
            ColorDialog cd = new ColorDialog();
            cd.Color = prism.Color;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                prism.Color = cd.Color;
                this.Invalidate();
            }
        }
        // menuOnListView
        private void Click_miModify_ListView(object sender, EventArgs e)
        {
            // The list's own dialog edits it, opening at the release point, with ParamsChanged as
            // the callback, which only repaints.
            listPrism.ParametersDialog(this, new EventHandler(ParamsChanged),
                this.PointToScreen(ptMouse_Up));
        }
        private void ParamsChanged(object sender, EventArgs ea)
        {
            this.Invalidate();
        }
        private void Click_miDefaultView_ListView(object sender, EventArgs e)
        {
            // A fresh list replaces the old one at its current location, so RayRoute refills its
            // values and RenewMover registers it.
            List_default_view(listPrism.Location);
            RayRoute();
            RenewMover();
        }
        // menuOnNumeric
        private void Click_miModify_Numeric(object sender, EventArgs e)
        {
            numVertices.ParametersDialog(this, new EventHandler(ParamsChanged),
                this.PointToScreen(ptMouse_Up));
        }
        // menuOnComment
        private void Click_miFont_Cmnt(object sender, EventArgs e)
        {
            FontDialog fd = new FontDialog();
            // cmntPressed was set by the last mouse down on a comment, which is the only way this
            // menu is assigned.
            fd.Font = cmntPressed.Font;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Font = fd.Font;
                this.Invalidate();
            }
        }
        private void Click_miColor_Cmnt(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            cd.Color = cmntPressed.Color;
            if (cd.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Color = cd.Color;
                this.Invalidate();
            }
        }
        // menuOnFlashlight
        private void Opening_menuOnFlashlight(object sender, CancelEventArgs e)
        {
            // The check marks show the flashlight's current orientation each time the menu opens.
            ToolStripItemCollection items = menuOnFlashlight.Items;

            ((ToolStripMenuItem)items["miHor_Flashlight"]).Checked = flash_light.Horizontal;
            ((ToolStripMenuItem)items["miVer_Flashlight"]).Checked = flash_light.Vertical;
        }
        private void Click_miSetAngle_Flashlight(object sender, EventArgs e)
        {
            // Accepts -180 to 180 degrees, starting from the current angle; an accepted value is
            // checked through CheckProposedConfiguration.
            Form_Set_Value form = new Form_Set_Value("Set angle (degrees)",
                flash_light.Angle_Degree, -180, 180, "F3", "From [-180, 180] range",
                this.PointToScreen(ptMouse_Up));
            if (DialogResult.OK == form.ShowDialog())
            {
                flash_light.Angle_Degree = form.NewValue;
                CheckProposedConfiguration();
            }
        }
        private void CheckProposedConfiguration()
        {
            // The overlap check runs first so that RayRoute traces any position that was moved
            // back; RenewMover follows, and the warning appears only if overlap was found.
            bool bConflict = ForbiddenPlacement();
            RayRoute();
            RenewMover();

            if (bConflict)
            {
                MessageBox.Show("Operation is blocked because of the overlapping",
                    "Not allowed at this point", MessageBoxButtons.OK, MessageBoxIcon.Warning);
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
        //  menuOnInfo
        private void Click_miModify_Info(object sender, EventArgs e)
        {
            info.ParametersDialog(this, new EventHandler(ParamsChanged),
                this.PointToScreen(ptMouse_Up));
        }
        #endregion Menu on objects

        #region  Menu on empty space
        private void Click_miFont(object sender, EventArgs e)
        {
            FontDialog fd = new FontDialog();
            fd.Font = fntSelected;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                // Only the list and info receive the new font.
                fntSelected = fd.Font;
                listPrism.Font = fntSelected;
                info.Font = fntSelected;
                this.Invalidate();
            }
        }
        // case of refractive densities
        private void Click_miGlass_Red(object sender, EventArgs e)
        {
            CaseSelection(0);
        }
        private void Click_miGlass_Orange(object sender, EventArgs e)
        {
            CaseSelection(1);
        }
        private void Click_miGlass_Yellow(object sender, EventArgs e)
        {
            CaseSelection(2);
        }
        private void Click_miGlass_Green(object sender, EventArgs e)
        {
            CaseSelection(3);
        }
        private void Click_miGlass_Cyan(object sender, EventArgs e)
        {
            CaseSelection(4);
        }
        private void Click_miGlass_Blue(object sender, EventArgs e)
        {
            CaseSelection(5);
        }
        private void Click_miGlass_Violet(object sender, EventArgs e)
        {
            CaseSelection(6);
        }
        private void Click_miDiamond(object sender, EventArgs e)
        {
            CaseSelection(7);
        }
        /// <summary>
        /// A case change alters only the index and pen colour, so the route and list values are
        /// recomputed without touching the mover.
        /// </summary>
        private void CaseSelection(int iCase)
        {
            IndexCase(iCase);
            RayRoute();
            this.Invalidate();
        }
        private void Click_miDefaultView(object sender, EventArgs e)
        {
            // DefaultView replaces every object, so the route and the mover registrations are
            // rebuilt after it.
            DefaultView();
            RayRoute();
            RenewMover();
        }
        #endregion Menu on empty space

        #region  Registry
        private void SaveIntoRegistry()
        {
            string key = Form_Main.strRegKey + strAddRegKey;
            RegistryKey rk = null;

            // Any exception while writing is discarded by the empty catch, and the key is closed
            // in finally either way.
            try
            {
                rk = Registry.CurrentUser.CreateSubKey(key);
                if (rk != null)
                {
                    // The string order must match what RestoreFromRegistry reads: size from entry
                    // 1, font from entry 3 and case from entry 6.
                    rk.SetValue(nameMain,
                        new string[] {
						    m_version.ToString(),       // 0, format version
						    ClientSize.Width.ToString(), ClientSize.Height.ToString(),              // 1-2, client size
						    fntSelected.Name.ToString(), fntSelected.SizeInPoints.ToString(), 	    // 3-5, selected Font
                            ((int)fntSelected.Style).ToString(),
                            iIndexCase.ToString() },     // 6, iCase
                        RegistryValueKind.MultiString);

                    // Each object writes its values under its own name; the prism and flashlight
                    // use "0" and "1", and RestoreFromRegistry reads them back with the same
                    // names.
                    info.IntoRegistry(rk, "Info");
                    numVertices.IntoRegistry(rk, "numVertices");
                    prism.IntoRegistry(rk, "0");
                    flash_light.IntoRegistry(rk, "1");
                    listPrism.IntoRegistry(rk, "listPrism");
                }
            }
            catch {  }
            finally
            {
                if (rk != null) rk.Close();
            }
        }
        private void RestoreFromRegistry()
        {
            string key = Form_Main.strRegKey + strAddRegKey;
            RegistryKey rk = null;

            // A failed conversion or cast lands in the empty catch, which leaves bRestored false
            // so OnLoad uses DefaultView.
            try
            {
                rk = Registry.CurrentUser.OpenSubKey(key);
                if (rk != null)
                {
                    string[] incoming = (string[])rk.GetValue(nameMain);
                    // Requires exactly seven entries and a version of at least m_version - 1;
                    // otherwise nothing is restored.
                    if (incoming != null && incoming.Length == 7
                        && Convert.ToInt32(incoming[0]) >= m_version - 1)
                    {
                        ClientSize = Auxi_Convert.ToSize(incoming, 1);
                        Font fnt = Auxi_Convert.ToFont(incoming, 3);
                        int iCase = Convert.ToInt32(incoming[6]);

                        // These assignments overwrite the fields even if a later read fails; in
                        // that case bRestored stays false and DefaultView replaces all of them,
                        // and the client size too.
                        info = Info_Resizable.FromRegistry(this, mover, rk, "Info");
                        numVertices = NumericUpDown_GR.FromRegistry(this, mover, rk, "numVertices");
                        prism = Polygon_Regular.FromRegistry(this, mover, rk, "0");
                        flash_light = Flashlight.FromRegistry(this, mover, rk, "1");
                        listPrism = ListView_GR.FromRegistry(this, mover, rk, "listPrism");

                        if (fnt == null || info == null || numVertices == null
                            || prism == null || flash_light == null || listPrism == null)
                            return; // use default
                        fntSelected = fnt;
                        // The case is applied only after every object has loaded, and it also sets
                        // the pen colour.
                        IndexCase(iCase); // color of ray

                        bRestored = true;
                    }
                }
            }
            catch { }
            finally
            {
                if (rk != null) rk.Close();
            }
        }
        #endregion Registry

        #region Windows Form Designer generated code
        private IContainer components = null;
        private ContextMenuStrip menuOnPrism;
        private ToolStripMenuItem miColor_Prism;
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
        private ToolStripMenuItem miGlass_Red;
        private ToolStripMenuItem miGlass_Orange;
        private ToolStripMenuItem miGlass_Yellow;
        private ToolStripMenuItem miGlass_Green;
        private ToolStripMenuItem miGlass_Cyan;
        private ToolStripMenuItem miGlass_Blue;
        private ToolStripMenuItem miGlass_Violet;
        private ToolStripMenuItem miDiamond;
        private ToolStripSeparator toolStripSeparator1;
        private ContextMenuStrip menuOnNumeric;
        private ToolStripMenuItem miModify_Numeric;
        private ToolStripMenuItem miSetAngle_Flashlight;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the context menus and their items and wires each item's Click handler, the
        /// flashlight menu's Opening handler, and the form's load, paint, mouse, context-menu and
        /// closing events; double buffering is also turned on here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.menuOnPrism = new ContextMenuStrip(this.components);
            this.miColor_Prism = new ToolStripMenuItem();
            this.menuOnListView = new ContextMenuStrip(this.components);
            this.miModify_ListView = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.miDefaultView_ListView = new ToolStripMenuItem();
            this.menuOnComment = new ContextMenuStrip(this.components);
            this.miFont_Cmnt = new ToolStripMenuItem();
            this.miColor_Cmnt = new ToolStripMenuItem();
            this.menuOnFlashlight = new ContextMenuStrip(this.components);
            this.miSetAngle_Flashlight = new ToolStripMenuItem();
            this.miHor_Flashlight = new ToolStripMenuItem();
            this.miVer_Flashlight = new ToolStripMenuItem();
            this.menuOnInfo = new ContextMenuStrip(this.components);
            this.miModify_Info = new ToolStripMenuItem();
            this.menuOnEmpty = new ContextMenuStrip(this.components);
            this.miFont = new ToolStripMenuItem();
            this.miGlass_Red = new ToolStripMenuItem();
            this.miGlass_Orange = new ToolStripMenuItem();
            this.miGlass_Yellow = new ToolStripMenuItem();
            this.miGlass_Green = new ToolStripMenuItem();
            this.miGlass_Cyan = new ToolStripMenuItem();
            this.miGlass_Blue = new ToolStripMenuItem();
            this.miGlass_Violet = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.miDiamond = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.miDefaultView = new ToolStripMenuItem();
            this.menuOnNumeric = new ContextMenuStrip(this.components);
            this.miModify_Numeric = new ToolStripMenuItem();
            this.menuOnPrism.SuspendLayout();
            this.menuOnListView.SuspendLayout();
            this.menuOnComment.SuspendLayout();
            this.menuOnFlashlight.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.menuOnNumeric.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuOnPrism
            // 
            this.menuOnPrism.Items.AddRange(new ToolStripItem[] {
                this.miColor_Prism });
            this.menuOnPrism.Name = "menuOnPrism";
            this.menuOnPrism.ShowImageMargin = false;
            this.menuOnPrism.Size = new Size(114, 26);
            // 
            // miColor_Prism
            // 
            this.miColor_Prism.Name = "miColor_Prism";
            this.miColor_Prism.Size = new Size(113, 22);
            this.miColor_Prism.Text = "Color...";
            this.miColor_Prism.Click += new EventHandler(this.Click_miColor_Prism);
            // 
            // menuOnListView
            // 
            this.menuOnListView.Items.AddRange(new ToolStripItem[] {
                this.miModify_ListView,
                this.toolStripSeparator3,
                this.miDefaultView_ListView });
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
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(175, 6);
            // 
            // miDefaultView_ListView
            // 
            this.miDefaultView_ListView.Name = "miDefaultView_ListView";
            this.miDefaultView_ListView.Size = new Size(178, 22);
            this.miDefaultView_ListView.Text = "Default view (list)";
            this.miDefaultView_ListView.Click += new EventHandler(this.Click_miDefaultView_ListView);
            // 
            // menuOnComment
            // 
            this.menuOnComment.Items.AddRange(new ToolStripItem[] {
                this.miFont_Cmnt,
                this.miColor_Cmnt });
            this.menuOnComment.Name = "menuOnComment";
            this.menuOnComment.ShowImageMargin = false;
            this.menuOnComment.Size = new Size(114, 48);
            // 
            // miFont_Cmnt
            // 
            this.miFont_Cmnt.Name = "miFont_Cmnt";
            this.miFont_Cmnt.Size = new Size(113, 22);
            this.miFont_Cmnt.Text = "Font...";
            this.miFont_Cmnt.Click += new EventHandler(this.Click_miFont_Cmnt);
            // 
            // miColor_Cmnt
            // 
            this.miColor_Cmnt.Name = "miColor_Cmnt";
            this.miColor_Cmnt.Size = new Size(113, 22);
            this.miColor_Cmnt.Text = "Color...";
            this.miColor_Cmnt.Click += new EventHandler(this.Click_miColor_Cmnt);
            // 
            // menuOnFlashlight
            // 
            this.menuOnFlashlight.Items.AddRange(new ToolStripItem[] {
                this.miSetAngle_Flashlight,
                this.miHor_Flashlight,
                this.miVer_Flashlight });
            this.menuOnFlashlight.Name = "menuOnFlashlight";
            this.menuOnFlashlight.Size = new Size(236, 92);
            this.menuOnFlashlight.Opening += new CancelEventHandler(this.Opening_menuOnFlashlight);
            // 
            // miSetAngle_Flashlight
            // 
            this.miSetAngle_Flashlight.Name = "miSetAngle_Flashlight";
            this.miSetAngle_Flashlight.Size = new Size(235, 22);
            this.miSetAngle_Flashlight.Text = "Set angle (degrees)...";
            this.miSetAngle_Flashlight.Click += new EventHandler(this.Click_miSetAngle_Flashlight);
            // 
            // miHor_Flashlight
            // 
            this.miHor_Flashlight.Name = "miHor_Flashlight";
            this.miHor_Flashlight.Size = new Size(235, 22);
            this.miHor_Flashlight.Text = "Horizontal";
            this.miHor_Flashlight.Click += new EventHandler(this.Click_miHor_Flashlight);
            // 
            // miVer_Flashlight
            // 
            this.miVer_Flashlight.Name = "miVer_Flashlight";
            this.miVer_Flashlight.Size = new Size(235, 22);
            this.miVer_Flashlight.Text = "Vertical";
            this.miVer_Flashlight.Click += new EventHandler(this.Click_miVer_Flashlight);
            // 
            // menuOnInfo
            // 
            this.menuOnInfo.Items.AddRange(new ToolStripItem[] {
                this.miModify_Info });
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
                this.miGlass_Red,
                this.miGlass_Orange,
                this.miGlass_Yellow,
                this.miGlass_Green,
                this.miGlass_Cyan,
                this.miGlass_Blue,
                this.miGlass_Violet,
                this.toolStripSeparator1,
                this.miDiamond,
                this.toolStripSeparator4,
                this.miDefaultView });
            this.menuOnEmpty.Name = "menuOnEmpty";
            this.menuOnEmpty.ShowImageMargin = false;
            this.menuOnEmpty.Size = new Size(222, 236);
            // 
            // miFont
            // 
            this.miFont.Name = "miFont";
            this.miFont.Size = new Size(221, 22);
            this.miFont.Text = "Font...";
            this.miFont.Click += new EventHandler(this.Click_miFont);
            // 
            // miGlass_Red
            // 
            this.miGlass_Red.Name = "miGlass_Red";
            this.miGlass_Red.Size = new Size(221, 22);
            this.miGlass_Red.Text = "Glass prism, red ray";
            this.miGlass_Red.Click += new EventHandler(this.Click_miGlass_Red);
            // 
            // miGlass_Orange
            // 
            this.miGlass_Orange.Name = "miGlass_Orange";
            this.miGlass_Orange.Size = new Size(221, 22);
            this.miGlass_Orange.Text = "Glass prism, orange ray";
            this.miGlass_Orange.Click += new EventHandler(this.Click_miGlass_Orange);
            // 
            // miGlass_Yellow
            // 
            this.miGlass_Yellow.Name = "miGlass_Yellow";
            this.miGlass_Yellow.Size = new Size(221, 22);
            this.miGlass_Yellow.Text = "Glass prism, yellow ray";
            this.miGlass_Yellow.Click += new EventHandler(this.Click_miGlass_Yellow);
            // 
            // miGlass_Green
            // 
            this.miGlass_Green.Name = "miGlass_Green";
            this.miGlass_Green.Size = new Size(221, 22);
            this.miGlass_Green.Text = "Glass prism, green ray";
            this.miGlass_Green.Click += new EventHandler(this.Click_miGlass_Green);
            // 
            // miGlass_Cyan
            // 
            this.miGlass_Cyan.Name = "miGlass_Cyan";
            this.miGlass_Cyan.Size = new Size(221, 22);
            this.miGlass_Cyan.Text = "Glass prism, cyan ray";
            this.miGlass_Cyan.Click += new EventHandler(this.Click_miGlass_Cyan);
            // 
            // miGlass_Blue
            // 
            this.miGlass_Blue.Name = "miGlass_Blue";
            this.miGlass_Blue.Size = new Size(221, 22);
            this.miGlass_Blue.Text = "Glass prism, blue ray";
            this.miGlass_Blue.Click += new EventHandler(this.Click_miGlass_Blue);
            // 
            // miGlass_Violet
            // 
            this.miGlass_Violet.Name = "miGlass_Violet";
            this.miGlass_Violet.Size = new Size(221, 22);
            this.miGlass_Violet.Text = "Glass prism, violet ray";
            this.miGlass_Violet.Click += new EventHandler(this.Click_miGlass_Violet);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(218, 6);
            // 
            // miDiamond
            // 
            this.miDiamond.Name = "miDiamond";
            this.miDiamond.Size = new Size(221, 22);
            this.miDiamond.Text = "Diamond prism, red ray";
            this.miDiamond.Click += new EventHandler(this.Click_miDiamond);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(218, 6);
            // 
            // miDefaultView
            // 
            this.miDefaultView.Name = "miDefaultView";
            this.miDefaultView.Size = new Size(221, 22);
            this.miDefaultView.Text = "Default view";
            this.miDefaultView.Click += new EventHandler(this.Click_miDefaultView);
            // 
            // menuOnNumeric
            // 
            this.menuOnNumeric.Items.AddRange(new ToolStripItem[] {
                this.miModify_Numeric });
            this.menuOnNumeric.Name = "menuOnNumeric";
            this.menuOnNumeric.ShowImageMargin = false;
            this.menuOnNumeric.Size = new Size(125, 26);
            // 
            // miModify_Numeric
            // 
            this.miModify_Numeric.Name = "miModify_Numeric";
            this.miModify_Numeric.Size = new Size(124, 22);
            this.miModify_Numeric.Text = "Modify...";
            this.miModify_Numeric.Click += new EventHandler(this.Click_miModify_Numeric);
            // 
            // Form_Prism_RegularPolygon
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(822, 580);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Prism_RegularPolygon";
            this.ShowIcon = false;
            this.Text = "Prism (regular polygon)";
            this.Load += new EventHandler(this.OnLoad);
            this.MouseUp += new MouseEventHandler(this.OnMouseUp);
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new MouseEventHandler(this.OnMouseMove);
            this.menuOnPrism.ResumeLayout(false);
            this.menuOnListView.ResumeLayout(false);
            this.menuOnComment.ResumeLayout(false);
            this.menuOnFlashlight.ResumeLayout(false);
            this.menuOnInfo.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.menuOnNumeric.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
