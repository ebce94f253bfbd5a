/*
 * Shows a window where parallel rays from a draggable source pass through a double concave lens.
 * It traces each ray's path, lists the lens parameters and tabulates where each outgoing ray
 * crosses the optical axis. Every movable object is registered in one Mover. The mouse handlers
 * forward presses to whichever object was caught, and each drag or parameter change recomputes all
 * routes through AllRoutes, which refills m_Rays and the rays list before a repaint. On load the
 * objects come from the registry or from DefaultView; m_Rays is then sized to the source's ray
 * count before routes are computed. On closing, the layout is written back to the registry.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
    public class Form_Lens_DoubleConcave : Form
    {
        /// <summary>
        /// Appended to Form_Main.strRegKey to form this form's registry subkey under the current
        /// user.
        /// </summary>
        private const string strAddRegKey = "Form_Lens_DoubleConcave";
        /// <summary>
        /// Name of the multi-string registry value that holds the version, client size and font.
        /// </summary>
        private const string nameMain = "MainParams";
        /// <summary>
        /// Stored as the first entry of the saved value; RestoreFromRegistry accepts saved data
        /// only when this number matches, so changing it makes older saved layouts be ignored.
        /// </summary>
        private int m_version = 801;
        /// <summary>
        /// Holds every object that can be caught and dragged; RenewMover empties and refills it
        /// whenever objects are created or replaced.
        /// </summary>
        private Mover mover;
        /// <summary>
        /// ptMouse_Down decides whether a right-button release counts as a click and where a
        /// context menu opens; ptMouse_Up positions the parameter dialogs.
        /// </summary>
        private Point ptMouse_Down, ptMouse_Up;
        private Lens_DoubleConcave lens;
        private Pen penAuxi = new Pen(Color.DarkGray);//axis
        private ParallelRaysSource sourceRays;
        private Pen penRay = new Pen(Color.Red);//rays
        private Pen penRayImaginable = new Pen(Color.Blue);//rays
        /// <summary>
        /// One point list per ray, indexed like the source's rays. AllRoutes and FillRaysList index
        /// it up to RaysNumber - 1, so PrepareRaysArray must run after every change of the ray
        /// count.
        /// </summary>
        private List<PointF>[] m_Rays;
        /// <summary>
        /// listPressed remembers which of the two list views was last pressed, so the list context
        /// menu acts on that one.
        /// </summary>
        private ListView_GR listLens, listRays, listPressed;
        /// <summary>
        /// Passed to lens.Focus and to both OpticalBorder objects in RayRoute, so the listed focus
        /// and the traced rays use the same values.
        /// </summary>
        private double indexRefraction_Air = 1.0003, indexRefraction_Glass = 1.5;
        private Font fntSelected;
        private Info_Resizable info;
        private string txtInfo = "Lens diameter can be changed" + "\n" +
                "by moving flat sides;" + "\n" +
                "radii of both curvatures can be" + "\n" +
                "changed by moving the corners." + "\n" +
                "Menu can be called at any place.";
        /// <summary>
        /// Stays false until OnLoad finishes; RenewMover invalidates the form only after that.
        /// </summary>
        private bool bAfterInit = false;
        /// <summary>
        /// Set only when RestoreFromRegistry rebuilt every object; otherwise OnLoad falls back to
        /// DefaultView.
        /// </summary>
        private bool bRestored = false;

        //Elements of the user interface
        private IContainer components;

        private ContextMenuStrip menuOnLens;
        private ToolStripMenuItem miModify_Lens;
        private ContextMenuStrip menuOnListView;
        private ToolStripMenuItem miModify_ListView;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem miDefaultView_ListView;
        private ContextMenuStrip menuOnSource;
        private ToolStripMenuItem miRays;
        private ToolStripMenuItem miRays_2;
        private ToolStripMenuItem miRays_3;
        private ToolStripMenuItem miRays_4;
        private ToolStripMenuItem miRays_5;
        private ToolStripMenuItem miRays_6;
        private ToolStripMenuItem miRays_7;
        private ToolStripMenuItem miRays_8;
        private ToolStripMenuItem miAxiallyAligned;
        private ContextMenuStrip menuOnInfo;
        private ToolStripMenuItem miModify_Info;
        private ContextMenuStrip menuOnEmpty;
        private ToolStripMenuItem miFont;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miDefaultView;

        //Constructor.
        public Form_Lens_DoubleConcave()
        {
            // Runs first so the menus and event handlers exist before the Mover is attached to the
            // form.
            InitializeComponent();

            mover = new Mover(this);
            // The form's own font is used until a saved or user-chosen font replaces it.
            fntSelected = this.Font;
            penRayImaginable.DashStyle =
System.Drawing.Drawing2D.DashStyle.Dash;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Order matters: objects must exist before PrepareRaysArray reads the ray count, and
        /// routes must be computed before the first paint uses m_Rays.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            RestoreFromRegistry();

            // DefaultView replaces all five graphical objects, including any that a partial
            // restore had already assigned.
            if (!bRestored)
            {
                DefaultView();
            }

            PrepareRaysArray();
            AllRoutes();
            RenewMover();

            // From here on, RenewMover also repaints.
            bAfterInit = true;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Any open tuning forms of the lens, lists and info are closed before the layout is
            // saved.
            CloseTuningForms();

            SaveIntoRegistry();
        }

        //The default placement of the all items OnLoad;
        //can be called from context menu.
        private void DefaultView()
        {
            // Spaces supplies the side and top margins used to place info and both lists.
            Spaces spaces = new Spaces(this, fntSelected);

            info = new Info_Resizable(
                        this,
                        mover,
                        new PointF(spaces.FormSideSpace,spaces.FormTopSpace),
                        txtInfo,
                        fntSelected);
            info.BackColor = Color.LightYellow;

            // The lens sits at the fixed point (750, 450); the ray source is placed relative to
            // its Y, and the lists relative to info.
            lens = new Lens_DoubleConcave(
                        this,
                        mover,
                        new PointF((float)750, (float)450),
                        520, 400, 0, Color.LightBlue);
            lens.ShowMarks_All = true;
            lens.ShowNames_All = true;
            lens.Show_AxisBetweenCenters = false;

            float lensY = lens.Location.Y;
            float baseX = (float)(100);
            // The source is a vertical segment from 100 px above to 100 px below the lens axis at
            // x = 100, so it starts axially aligned with six rays, and its rotation is switched
            // off.
            sourceRays = new ParallelRaysSource(
                        this,
                        mover,
                        new PointF(baseX, lensY - 100),
                        new PointF(baseX, lensY + 100),
                        6);
            sourceRays.Rotatable = false;

            // The lists sit in a row at the top margin: the lens list 60 px right of info, the
            // rays list 40 px right of the lens list.
            ListLens_default_view(new PointF(info.Right + 60, spaces.FormTopSpace));
            ListRays_default_view(new PointF(listLens.Right + 40, spaces.FormTopSpace));

            // The width is at least 1000 px, or wide enough for the rays list plus a side margin;
            // for example, a list ending at 1150 with a margin of 10 gives 1160. The height is
            // always 700.
            ClientSize = new Size(Math.Max(1000, (int)listRays.Right) + spaces.FormSideSpace, 700);
        }

        private void ListLens_default_view(PointF ptLT)
        {
			// Column headers; the second column carries no visible title.
			string[] listNames =
			{
				"Lens",   "   "
			};

            // Ten rows of name and value pairs; the blank values are filled by
            // ListLens_InfoUpdate, and the row order here fixes the row indices used there.
            string[] listValues =
            {
				"Radius (left curvature)",    "  " ,
				"Radius (right curvature)",    "  " ,
				"Diameter",    "  " ,
				"Symmetric",    "  " ,
				"Focal length (ideal)",    "  " ,
				"Sagitta (left)",    "  " ,
				"Sagitta (right)",    "  " ,
				"Thickness (along axis)",    "  " ,
				"Index of refraction (air)",    "  " ,
				"Index of refraction (glass)",    "  "
			};
            Font fntList = Auxi_Common.FontZoomed(this.Font, 1.15);
            listLens = new ListView_GR(
                        this,
                        mover,
                        new RectangleF(ptLT, new SizeF(300, 220)),
                        listNames,
                        fntList,
                        listValues,
                        fntSelected);
            // Values are filled before OptimalHeight and OptimalWidth so the sizes fit the real
            // text.
            ListLens_InfoUpdate();
            listLens.MaximumHeightLimit = ListMaxHeight.None;
            listLens.OptimalHeight();
            listLens.OptimalWidth();
            listLens.ShowVerGrid = true;
            // Rows 4 and 7, the focal length and the axial thickness, are underlined.
            listLens.UnderlinedItems = new int[] {4, 7};
        }

        /// <summary>
        /// Writes into column 1 by row index, so the indices must match the row order in
        /// ListLens_default_view. It is called after a lens drag or a parameter dialog, because
        /// each of these can change every value.
        /// </summary>
        private void ListLens_InfoUpdate() //If the lens is changed.
        {
            listLens.Subitem(0, 1, lens.Radius_Left.ToString("F2"));
            listLens.Subitem(1, 1, lens.Radius_Right.ToString("F2"));
            listLens.Subitem(2, 1, lens.Diameter.ToString("F2"));
            listLens.Subitem(3, 1, lens.Symmetric.ToString());
            listLens.Subitem(
                           4,
                           1,
                           lens.Focus(indexRefraction_Air, indexRefraction_Glass).ToString("F2"));
            listLens.Subitem(5, 1, lens.Sagitta_Left.ToString("F2"));
            listLens.Subitem(6, 1, lens.Sagitta_Right.ToString("F2"));
            listLens.Subitem(7, 1, lens.Thickness_OnAxis.ToString("F2"));
            listLens.Subitem(8, 1, indexRefraction_Air.ToString("F4"));
            listLens.Subitem(9, 1, indexRefraction_Glass.ToString("F2"));
        }

        private void ListRays_default_view(PointF ptLT)
        {
            // Three columns: ray number, x distance from the lens center to the point where the
            // outgoing ray meets the axis, and the relative error of that distance against the
            // ideal focus.
            string[] strListHeader =
            {
                "Rays from top" +
                   "\n" + "to bottom",
                "Focus (as point" +
                   "\n" + "of intersection)",
                "Relative" +
                   "\n" + "error"
            };
            int n = sourceRays.RaysNumber;
            int nHeaderLength = strListHeader.Length;
            // The cells are stored row by row, so ray i uses indices i*3, i*3+1 and i*3+2; with
            // six rays that is 18 strings, and ray 2 uses indices 6 to 8.
            string[] strItems = new string[n * nHeaderLength];
            for (int i = 0; i < n; i++)
            {
                strItems[i * nHeaderLength] = i.ToString();
                strItems[i * nHeaderLength + 1] = "   ";
                strItems[i * nHeaderLength + 2] = "   ";
            }

            Font fntList = Auxi_Common.FontZoomed(fntSelected, 1.15);
            listRays = new ListView_GR(
                            this,
                            mover,
                            new RectangleF(ptLT, new SizeF(600, 200)),
                            strListHeader,
                            fntList,
                            strItems,
                            fntSelected);
            listRays.MaximumHeightLimit = ListMaxHeight.None;
            listRays.OptimalHeight();
            listRays.OptimalWidth();
            listRays.ShowVerGrid = true;
        }

        /// <summary>
        /// Creates one empty list per current ray and drops the old routes; it must run before
        /// AllRoutes whenever the ray count changes.
        /// </summary>
        private void PrepareRaysArray()//according to new number of rays
        {
            int nRays = sourceRays.RaysNumber;
            m_Rays = new List<PointF>[nRays];
            for (int iRay = 0; iRay < nRays; iRay++)
            {
                m_Rays[iRay] = new List<PointF>();
            }

        }

        /// <summary>
        /// Empties the Mover and registers every object again, because DefaultView, restore and the
        /// list default view replace objects with new instances that the Mover would not otherwise
        /// know.
        /// </summary>
        public void RenewMover()
        {
            mover.Clear();

            lens.IntoMover(mover, 0);
            sourceRays.IntoMover(mover, 0);

            listLens.IntoMover(mover, 0);
            listRays.IntoMover(mover, 0);

            info.IntoMover(mover, 0);

            // Before OnLoad finishes, no repaint is requested.
            if (bAfterInit) //otherwise error bewteen: DefaultView(); InitializeComponent();
            {
                Invalidate();

            }
        }

        /// <summary>
        /// Draws the lens, a horizontal axis line at the lens center across the whole client width,
        /// the source, each ray, the focus mark, then the lists and info; objects drawn later cover
        /// earlier ones.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            float focusX = (float)(lens.Focus(indexRefraction_Air, indexRefraction_Glass));

            lens.Draw(g);

            PointF locationOfLens = lens.Location; 
            float lensY = locationOfLens.Y;
            g.DrawLine(
                       penAuxi, 0, lensY,
                       this.ClientSize.Width, lensY);

            sourceRays.Draw(g);

            int nRays;
            List<PointF> listPoints;
            PointF ptOnImaginableRay;
            for (int i = 0; i < m_Rays.Length; i++)
            {
                nRays = m_Rays[i].Count;
                // Routes cleared by AllRoutes or RayRoute have no points and are skipped.
                if (nRays >= 2)
                {
                    listPoints = m_Rays[i];
                    // Solid red segments join consecutive route points: from the source, through
                    // the entry and exit points, to the far end.
                    for (int j = 0; j < nRays - 1; j++) //solid segments.
                    {
                        g.DrawLine(penRay, listPoints[j], listPoints[j + 1]);
                    }


                    // The angle is taken from the last point toward the second-to-last, so the
                    // dashed blue line starts at the exit point and runs 2000 px back along the
                    // outgoing ray.
                    double angleOfImaginableRay =
                                Auxi_Geometry.Angle(
                                            listPoints[nRays - 1],
                                            listPoints[nRays - 2]);
                    ptOnImaginableRay =
                                Auxi_Geometry.PointToPoint(
                                            listPoints[nRays - 2],
                                            angleOfImaginableRay,
                                            2000);
                    g.DrawLine(
                               penRayImaginable,
                               listPoints[nRays - 2],
                               ptOnImaginableRay);
                }
            }

            // The mark is always left of the lens center by the absolute focal length; for
            // example, with the lens at x = 750 and a focus of -300 it sits at x = 450.
            float focusPointX = locationOfLens.X - Math.Abs(focusX);
            Auxi_Drawing.FillCircle(g, new PointF(focusPointX, lensY), 3, Color.Green);
            Auxi_Drawing.Text(
                        g,
                        "F",                    //String.
                        fntSelected,                //System.Drawing.Font.
                        0,                      //Angle.
                        Color.Green,            //Color.
                        new PointF(focusPointX, lensY + 4), //Basis point.
                        TextBasis.N); //Method of writing in relation to 'basisPoint'.


            listLens.Draw(g);
            listRays.Draw(g);

            info.Draw(g);
        }

        /// <summary>
        /// Catch finds the object under the cursor; the press goes to that object with the caught
        /// node number, so a drag can begin.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;

            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject goSource = mover.CaughtSource;
                int iNode = mover.CaughtNode;
                if (goSource is ParallelRaysSource)
                {
                    sourceRays.Press(e.Location, e.Button, iNode);

                }
                else if (goSource is Lens_DoubleConcave)
                {
                    lens.Press(e.Location, e.Button, iNode);
                }
                else if (goSource is ListView_GR)
                {
                    // With two list views, the caught one is remembered for the list menu
                    // commands.
                    listPressed = goSource as ListView_GR;
                    listPressed.Press(e.Location, e.Button, iNode);
                }
                else if (goSource is Info_Resizable)
                {
                    info.Press(e.Location, e.Button, iNode);
                }
            }

            // Clearing the menu on every press ensures a menu appears only when OnMouseUp assigns
            // one, since each assignment fires OnContextMenuChanged.
            ContextMenuStrip = null;
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // A right-button press and release no more than 3 px apart is treated as a click.
            ptMouse_Up = e.Location;
            double distanceBetweenDot =
                            Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

            int iObject, iNode;
            if (mover.Release(out iObject, out iNode))
            {
                GraphicalObject goSource = mover.ReleasedSource;

                if (e.Button == MouseButtons.Left)
                {
                    // After a left-button drag that leaves the source touching or right of the
                    // lens, the dragged object is put back, routes are recomputed and nothing else
                    // happens.
                    if (ForbiddenPlacement())
                    {
                        AllRoutes();
                        Invalidate();

                        return;
                    }
                }
                else if (e.Button == MouseButtons.Right &&
                         distanceBetweenDot <= 3) //It is 'Click' with the right button.
                {
                    // The menu is chosen by the type of the released object; assigning it opens it
                    // through OnContextMenuChanged.
                    if (goSource is ParallelRaysSource)
                    {
                        ContextMenuStrip = menuOnSource;

                        return;
                    }
                    else if (goSource is Lens_DoubleConcave)
                    {
                        ContextMenuStrip = menuOnLens;

                        return;
                    }
                    else if (goSource is ListView_GR)
                    {
                        ContextMenuStrip = menuOnListView;

                        return;
                    }
                    else if (goSource is Info_Resizable)
                    {
                        ContextMenuStrip = menuOnInfo;

                        return;
                    }
                }
            }
            else if (e.Button == MouseButtons.Right &&
                     distanceBetweenDot <= 3) 
            {
                // A right click where nothing was caught opens the font and default view menu.
                ContextMenuStrip = menuOnEmpty;
            }
        }

        /// <summary>
        /// While an object is dragged, every mouse step recomputes all routes. The lens list is
        /// refreshed only when the lens itself moves, since only its geometry feeds that list.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (mover.Move(e.Location))
            {
                GraphicalObject goSource = mover.CaughtSource;

                if (goSource is Lens_DoubleConcave) //lists renewal
                {
                    ListLens_InfoUpdate();
                }

                AllRoutes();
                Invalidate();
            }
        }

        /// <summary>
        /// Fires when OnMouseUp assigns a menu; tuning forms are closed first, and the menu opens
        /// at the press point.
        /// </summary>
        private void OnContextMenuChanged(object sender, EventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                CloseTuningForms();

                ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
            }
        }

        private void CloseTuningForms()
        {
            lens.CloseTuningForm();
            listLens.CloseTuningForm();
            listRays.CloseTuningForm();
            info.CloseTuningForm();
        }

        /// <summary>
        /// Keeps the source's right edge strictly left of the lens's left edge. If that is broken,
        /// the released source or lens goes back to its saved position; the result is true when the
        /// rule was broken, even if the released object was neither.
        /// </summary>
        public bool ForbiddenPlacement()
        {
            bool bCorrection = false;

            GraphicalObject goSource = mover.ReleasedSource;

            RectangleF rectOfRaySource = sourceRays.RectAround;
            if (rectOfRaySource.Right >= lens.RectAround.Left)
            {
                if (goSource is ParallelRaysSource)
                {
                    sourceRays.MoveToSavedPosition();
                }
                else if (goSource is Lens_DoubleConcave)
                {
                    lens.MoveToSavedPosition();
                }

                bCorrection = true;
            }

            return bCorrection;
        }

        /// <summary>
        /// When the source touches or overlaps the lens, every route is emptied, so no rays are
        /// drawn and the list shows blanks. Otherwise each ray is traced from its own source point
        /// along the source's light angle. The rays list is refilled in both cases.
        /// </summary>
        public void AllRoutes()
        {
            int nRays = sourceRays.RaysNumber;
            PointF[] points = sourceRays.SourcePoints();

            if (lens.RectAround.Left <= sourceRays.RectAround.Right)
            {
                for (int i = 0; i < nRays; i++)
                {
                    m_Rays[i].Clear();
                }

            }
            else
            {
                for (int i = 0; i < nRays; i++)
                {
                    m_Rays[i] = RayRoute(points[i], sourceRays.Angle_Light);
                }
            }

            FillRaysList();
        }

        /// <summary>
        /// A route with four points (source, left entry, right exit, far end) has its outgoing
        /// segment, points 2 and 3, intersected with a horizontal line through the lens center. The
        /// distance is the crossing X minus the lens center X, and the error is |(distance - focus)
        /// / focus|; for example, a distance of 310 with a focus of 300 gives 0.0333.
        /// </summary>
        private void FillRaysList()
        {
            int nRays = sourceRays.RaysNumber;
            PointF optAxis = lens.Location;
            PointF optAxisL = new PointF(0, optAxis.Y);
            // The axis is a 2000 px segment from x = 0 at the lens center's height.
            PointF optAxisR = new PointF(2000, optAxis.Y);

            PointF ptCrossing;
            float distance;
            double dFocus = lens.Focus(indexRefraction_Air, indexRefraction_Glass);
            double relativeError;

            List<string> listStr = new List<string>();
            for (int i = 0; i < nRays; i++)
            {
                // Each ray adds three strings, one per column, in the row-by-row order that
                // RenewText expects; rays are numbered from 1 here.
                listStr.Add((i + 1).ToString()); //header

                // Emptied routes have fewer than four points and get blank cells.
                if (m_Rays[i].Count < 4)
                {
                    listStr.Add("  ");
                    listStr.Add("  ");
                }
                else if (Auxi_Geometry.Line_Crossing(
                                    optAxisL,
                                    optAxisR,
                                    m_Rays[i][2],
                                    m_Rays[i][3],
                                    out ptCrossing))
                {
                    distance = ptCrossing.X - optAxis.X;
                    listStr.Add(distance.ToString("F2")); //distance (x)

                    relativeError = Math.Abs((distance - dFocus) / dFocus); //error
                    listStr.Add(relativeError.ToString("F4")); //error as F4
                }
                else
                {
                    // Blanks when Line_Crossing reports no crossing point.
                    listStr.Add("  ");
                    listStr.Add("  ");
                }
            }

            listRays.RenewText(listStr.ToArray());
            listRays.MaximumHeightLimit = ListMaxHeight.None;
        }

        /// <summary>
        /// Returns the source point, the entry point on the left surface, the exit point on the
        /// right surface and a far point along the outgoing ray. The list is empty when the ray
        /// starts outside the lens's vertical extent, meets segment A–D or B–E inside or after the
        /// lens, or is not refracted at the right surface. nSide, the client width plus height, is
        /// long enough to cross the window; 1160 by 700 gives 1860 px.
        /// </summary>
        public List<PointF> RayRoute(PointF ptSource, double angleSource)
        {
            RectangleF rectAroundLens = lens.RectAround;
            double angleAlpha = angleSource; //Angle of first section.

            int nSide = this.ClientRectangle.Width + this.ClientRectangle.Height;

            PointF endPoint = Auxi_Geometry.PointToPoint(ptSource, angleAlpha, nSide);

            List<PointF> route = new List<PointF>();
            route.Add(ptSource);

            //The flat surface of lens will scatter the rays.
            if (ptSource.Y <= rectAroundLens.Top ||
                ptSource.Y >= rectAroundLens.Bottom)
            {
                route.Clear();
                return route;
            }

            PointF pt1 = new PointF(), pt2 = new PointF(),
                   ptCrossing_Left = new PointF(), ptCrossing_Right = new PointF(); //Various.


            PointF centerOfL = lens.Center_Left;
            // The ray line meets the left circle at two points; the one with larger X is taken as
            // the entry point.
            Auxi_Geometry.Crossing_LineCircle( //The first intersection points with the left of the lens.
                        ptSource,
                        endPoint,
                        centerOfL,
                        lens.Radius_Left,
                        ref pt1,
                        ref pt2);
            PointF ptEntry_Left = (pt1.X > pt2.X) ? pt1 : pt2; //Own right answer.
            route.Add(ptEntry_Left);

            // The direction from the circle center to the entry point is the surface normal;
            // subtracting π/2 gives the tangent, which LimitedRadian brings into its range and
            // which defines the border.
            double radian_Left =  Auxi_Common.LimitedRadian(
                                            Auxi_Geometry.Angle(centerOfL, ptEntry_Left) -
                                            Math.PI / 2);
            OpticalBorder borderLeft = new OpticalBorder(
                                                    "Border_L",
                                                    ptEntry_Left,
                                                    radian_Left,
                                                        70,
                                                        indexRefraction_Glass,
                                                        indexRefraction_Air);

            // AngleOut gives the ray direction inside the glass; the interaction type at this
            // surface is not checked.
            RayBorderInteraction rayBorderAnswer = borderLeft.Interaction(ptSource, angleAlpha, nSide); //For angle of refrection.
            angleAlpha = rayBorderAnswer.AngleOut;
            ptSource = ptEntry_Left;
            endPoint = Auxi_Geometry.PointToPoint(ptSource, angleAlpha, nSide);

            // If the ray inside the glass meets segment A–D or B–E before reaching the right
            // surface, the route is discarded.
            if (Auxi_Geometry.Crossing_Segments(ptSource, endPoint,
                                            lens.Point_A, lens.Point_D, ref ptCrossing_Left) ||
                Auxi_Geometry.Crossing_Segments(ptSource, endPoint,
                                                lens.Point_B, lens.Point_E, ref ptCrossing_Right))
            {
            	route.Clear();
                return route;//The ray has got to flat surface on inside of the lens.
            }

            //Intersection with SECOND curvature of lens.
            PointF centerOfR = lens.Center_Right;
            Auxi_Geometry.Crossing_LineCircle(
                        ptSource,
                        endPoint,
                        centerOfR,
                        lens.Radius_Right,
                        ref pt1,
                        ref pt2);
            // At the right circle the intersection with smaller X is taken as the exit point.
            PointF ptEntry_Right = (pt1.X < pt2.X) ? pt1 : pt2; //Own right answer.
            route.Add(ptEntry_Right);

            double radian_Right = Auxi_Common.LimitedRadian(
                                            Auxi_Geometry.Angle(centerOfR, ptEntry_Right) -
                                            Math.PI / 2);
            OpticalBorder borderRight = new OpticalBorder(
                                                "Border_R",
                                                ptEntry_Right,
                                                radian_Right,
                                                70,
                                                indexRefraction_Glass,
                                                indexRefraction_Air);

            rayBorderAnswer = borderRight.Interaction(ptSource, angleAlpha, nSide);
            // Only a refraction lets the ray leave; any other interaction type gives an empty
            // route.
            if (rayBorderAnswer.InteractionType ==
                    InteractionType.Refraction) //else: not valid, non useful.
            {
                angleAlpha = rayBorderAnswer.AngleOut;
                ptSource = ptEntry_Right;
                endPoint = Auxi_Geometry.PointToPoint(ptSource, angleAlpha, nSide);
                // The far point lies nSide px along the outgoing direction, so the last drawn
                // segment leaves the window; FillRaysList uses this segment as points 2 and 3.
                route.Add(endPoint);  

                // An outgoing ray that crosses A–D or B–E is discarded too.
                if (Auxi_Geometry.Crossing_Segments(ptSource, endPoint,
                                            lens.Point_A, lens.Point_D, ref ptCrossing_Left) ||
                    Auxi_Geometry.Crossing_Segments(ptSource, endPoint,
                                                    lens.Point_B, lens.Point_E, ref ptCrossing_Right))
                {
                    route.Clear();
                    return route;//The ray has got to flat surface on inside of the lens.
                }
            }
            else
            {
            	route.Clear();
                return route;
            }

            return route;
        }

        //Context menu for this lens.
        private void Click_miModify_Lens(object sender, EventArgs e)
        {
            // Opens the lens dialog at the release point; ParamsChanged runs when parameters
            // change.
            lens.ParametersDialog(
                                this,
                                new EventHandler(this.ParamsChanged),
                                PointToScreen(ptMouse_Up));
        }

        //Also: ('ParamsChanged' of 'Lens') event.
        private void ParamsChanged(object sender, EventArgs ea)
        {
            // Shared by the lens, list and info dialogs: refreshes the lens list, recomputes
            // routes and refills the Mover, which also repaints.
            ListLens_InfoUpdate();

            AllRoutes();
            RenewMover();
        }

        //Context menu for list view.
        private void Click_miModify_ListView(object sender, EventArgs e)
        {
            // listPressed was set when this list was pressed, since the list menu is assigned only
            // after a release on a list view.
            listPressed.ParametersDialog(
                        this,
                        new EventHandler(this.ParamsChanged),
                        PointToScreen(ptMouse_Up));
        }

        private void Click_miDefaultView_ListView(object sender, EventArgs e)
        {
            // IDs tell the two lists apart; the chosen list is rebuilt at its current location,
            // replacing the old object, so the Mover is refilled afterwards.
            if (listPressed.ID == listRays.ID)
            {
                ListRays_default_view(listRays.Location);
            }
            else
            {
                ListLens_default_view(listLens.Location);
            }

            AllRoutes();
            RenewMover();
        }

        //Context menu for light source.
        private void Opening_menuOnSource(object sender, CancelEventArgs e)
        {
            // The item is checked only when the source's middle Y equals the lens center Y
            // exactly, as after Click_miAxiallyAligned.
            ToolStripItemCollection col = menuOnSource.Items;
            ((ToolStripMenuItem)col["miAxiallyAligned"]).Checked =
                                            (Auxi_Geometry.Middle(sourceRays.RectAround).Y ==
                                             lens.Location.Y);
        }

        /// <summary>
        /// Item i stands for i + MinimumRays rays. An item is disabled when the source's base is
        /// shorter than that count needs, and the current count is checked.
        /// </summary>
        private void DropDownOpening_miRays(object sender, EventArgs e)
        {
            ToolStripMenuItem miOwner = (ToolStripMenuItem)sender;
            ToolStripItemCollection col = miOwner.DropDownItems;
            {
                int nRays;
                for (int i = 0; i < col.Count; i++)
                {
                    nRays = i + ParallelRaysSource.MinimumRays;
                    col[i].Enabled =
                                (sourceRays.BaseLength >=
                                 ParallelRaysSource.MinimumLengthByRays(nRays));
                    ((ToolStripMenuItem)col[i]).Checked =
                                (sourceRays.RaysNumber == nRays);
                }
            }
        }

        private void Click_miRays_2(object sender, EventArgs e)
        {
            SetRaysNumber(2);
        }

        private void Click_miRays_3(object sender, EventArgs e)
        {
            SetRaysNumber(3);
        }

        private void Click_miRays_4(object sender, EventArgs e)
        {
            SetRaysNumber(4);
        }

        private void Click_miRays_5(object sender, EventArgs e)
        {
            SetRaysNumber(5);
        }

        private void Click_miRays_6(object sender, EventArgs e)
        {
            SetRaysNumber(6);
        }

        private void Click_miRays_7(object sender, EventArgs e)
        {
            SetRaysNumber(7);
        }

        private void Click_miRays_8(object sender, EventArgs e)
        {
            SetRaysNumber(8);
        }

        private void SetRaysNumber(int nRays)
        {
        	// Clamps the request into the range from MinimumRays to MaximumRays before applying
        	// it; the array is then resized so AllRoutes can index every ray.
        	nRays = Math.Min(Math.Max(ParallelRaysSource.MinimumRays, nRays), ParallelRaysSource.MaximumRays);
        	
            sourceRays.RaysNumber = nRays;

            PrepareRaysArray();
            AllRoutes();
            RenewMover();
        }

        private void Click_miAxiallyAligned(object sender, EventArgs e)
        {
            // Moves the source vertically so its top end is half the base length above the lens
            // center; with DefaultView's base of 200 that is lens Y - 100, the same placement
            // DefaultView uses.
            sourceRays.Location = new PointF(
                                        sourceRays.Location.X,
                                        lens.Location.Y - (float)(sourceRays.BaseLength / 2));

            AllRoutes();
            RenewMover();
        }

        //Context menu for info.
        private void Click_miModify_Info(object sender, EventArgs e)
        {
            info.ParametersDialog(
                                this,
                                new EventHandler(this.ParamsChanged),
                                PointToScreen(ptMouse_Up));
        }

        //Context menu for empty area.
        private void Click_miFont(object sender, EventArgs e)
        {

            // The chosen font goes to the lens point names, both lists and info; a cancelled
            // dialog changes nothing.
            FontDialog dlgFont = new FontDialog();
            dlgFont.Font = fntSelected;
            if (dlgFont.ShowDialog() == DialogResult.OK)
            {
                fntSelected = dlgFont.Font;

                //Base font for all items.
                lens.Font_PointNames = fntSelected;

                listLens.Font = fntSelected;
                listRays.Font = fntSelected;

                info.Font = fntSelected;

                Invalidate();
            }
        }

        private void Click_miDefaultView(object sender, EventArgs e)
        {
            // Rebuilds every object, so the ray array is resized to the default ray count and the
            // Mover refilled.
            DefaultView();

            PrepareRaysArray();
            AllRoutes();
            RenewMover();
        }

        private void SaveIntoRegistry()
        {
            // Saved value layout: [0] version, [1] and [2] client width and height, [3] font name,
            // [4] size in points, [5] style as an int. RestoreFromRegistry needs exactly these six
            // entries and the same subnames "Info", "0", "1", "listLens" and "listRays".
            string strKey = Form_Main.strRegKey + strAddRegKey;
            RegistryKey regKey = null;
            try
            {
                regKey = Registry.CurrentUser.CreateSubKey(strKey);
                if (regKey != null)
                {
                    regKey.SetValue(
                        nameMain,
                        new string[] {
                            m_version.ToString(),
                            ClientSize.Width.ToString(),
                            ClientSize.Height.ToString(),
                            fntSelected.Name.ToString(),
                            fntSelected.SizeInPoints.ToString(),
                            ((int)fntSelected.Style).ToString()
                        },
                        RegistryValueKind.MultiString);

                    info.IntoRegistry(
                                      regKey,
                                      "Info");
                    lens.IntoRegistry(regKey, "0");
                    sourceRays.IntoRegistry(regKey, "1");
                    listLens.IntoRegistry(regKey, "listLens");
                    listRays.IntoRegistry(regKey, "listRays");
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

        private void RestoreFromRegistry()
        {
            string strKey = Form_Main.strRegKey + strAddRegKey;
            RegistryKey regKey = null;
            try
            {
                // Opened read-only; a missing key leaves bRestored false.
                regKey = Registry.CurrentUser.OpenSubKey(strKey); //No 'writeble' parameter.
                if (regKey != null)
                {
                    string[] strMain = (string[])regKey.GetValue(nameMain);
                    // Restores only six-entry data of the current version; Convert.ToInt32 throws
                    // on non-numeric text, which the empty catch turns into a failed restore.
                    if (strMain != null && strMain.Length == 6 && Convert.ToInt32(strMain[0]) == m_version)
                    {
                        ClientSize = Auxi_Convert.ToSize(strMain, 1);
                        fntSelected = Auxi_Convert.ToFont(strMain, 3);

                        info = Info_Resizable.FromRegistry(
                                                           this,
                                                           mover,
                                                           regKey,
                                                           "Info");
                        lens = Lens_DoubleConcave.FromRegistry(this, mover, regKey, "0");
                        sourceRays = ParallelRaysSource.FromRegistry(this, mover, regKey, "1");
                        listLens = ListView_GR.FromRegistry(this, mover, regKey, "listLens");
                        listRays = ListView_GR.FromRegistry(this, mover, regKey, "listRays");

                        // If any object could not be rebuilt, bRestored stays false and OnLoad
                        // uses DefaultView.
                        if (fntSelected == null || info == null || lens == null ||
                            sourceRays == null || listLens == null || listRays == null)
                        {
                            return;
                        }

                        bRestored = true;
                    }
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
        /// Creates five context menus that are never shown directly; OnMouseUp assigns one to
        /// ContextMenuStrip, and OnContextMenuChanged opens it. It also connects the load, paint,
        /// mouse and closing handlers.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          this.menuOnLens = new System.Windows.Forms.ContextMenuStrip(this.components);
          this.miModify_Lens = new System.Windows.Forms.ToolStripMenuItem();
          this.menuOnListView = new System.Windows.Forms.ContextMenuStrip(this.components);
          this.miModify_ListView = new System.Windows.Forms.ToolStripMenuItem();
          this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
          this.miDefaultView_ListView = new System.Windows.Forms.ToolStripMenuItem();
          this.menuOnSource = new System.Windows.Forms.ContextMenuStrip(this.components);
          this.miRays = new System.Windows.Forms.ToolStripMenuItem();
          this.miRays_2 = new System.Windows.Forms.ToolStripMenuItem();
          this.miRays_3 = new System.Windows.Forms.ToolStripMenuItem();
          this.miRays_4 = new System.Windows.Forms.ToolStripMenuItem();
          this.miRays_5 = new System.Windows.Forms.ToolStripMenuItem();
          this.miRays_6 = new System.Windows.Forms.ToolStripMenuItem();
          this.miRays_7 = new System.Windows.Forms.ToolStripMenuItem();
          this.miRays_8 = new System.Windows.Forms.ToolStripMenuItem();
          this.miAxiallyAligned = new System.Windows.Forms.ToolStripMenuItem();
          this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
          this.miModify_Info = new System.Windows.Forms.ToolStripMenuItem();
          this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
          this.miFont = new System.Windows.Forms.ToolStripMenuItem();
          this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
          this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
          this.menuOnLens.SuspendLayout();
          this.menuOnListView.SuspendLayout();
          this.menuOnSource.SuspendLayout();
          this.menuOnInfo.SuspendLayout();
          this.menuOnEmpty.SuspendLayout();
          this.SuspendLayout();
          //
          //menuOnLens
          //
          this.menuOnLens.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.miModify_Lens});
          this.menuOnLens.Name = "menuOnListView";
          this.menuOnLens.ShowImageMargin = false;
          this.menuOnLens.Size = new System.Drawing.Size(128, 48);
          //
          //miModify_Lens
          //
          this.miModify_Lens.Name = "miModify_Lens";
          this.miModify_Lens.Size = new System.Drawing.Size(152, 22);
          this.miModify_Lens.Text = "Modify...";
          this.miModify_Lens.Click += new System.EventHandler(this.Click_miModify_Lens);
          //
          //menuOnListView
          //
          this.menuOnListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.miModify_ListView, this.toolStripSeparator2, this.miDefaultView_ListView});
          this.menuOnListView.Name = "menuOnListView";
          this.menuOnListView.ShowImageMargin = false;
          this.menuOnListView.Size = new System.Drawing.Size(179, 54);
          //
          //miModify_ListView
          //
          this.miModify_ListView.Name = "miModify_ListView";
          this.miModify_ListView.Size = new System.Drawing.Size(178, 22);
          this.miModify_ListView.Text = "Modify...";
          this.miModify_ListView.Click += new System.EventHandler(this.Click_miModify_ListView);
          //
          //toolStripSeparator2
          //
          this.toolStripSeparator2.Name = "toolStripSeparator2";
          this.toolStripSeparator2.Size = new System.Drawing.Size(175, 6);
          //
          //miDefaultView_ListView
          //
          this.miDefaultView_ListView.Name = "miDefaultView_ListView";
          this.miDefaultView_ListView.Size = new System.Drawing.Size(178, 22);
          this.miDefaultView_ListView.Text = "Default view (list)";
          this.miDefaultView_ListView.Click += new System.EventHandler(this.Click_miDefaultView_ListView);
          //
          //menuOnSource
          //
          this.menuOnSource.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.miRays, this.miAxiallyAligned});
          this.menuOnSource.Name = "menuOnElement";
          this.menuOnSource.Size = new System.Drawing.Size(240, 48);
          this.menuOnSource.Opening += new System.ComponentModel.CancelEventHandler(this.Opening_menuOnSource);
          //
          //miRays
          //
          this.miRays.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {this.miRays_2, this.miRays_3, this.miRays_4, this.miRays_5, this.miRays_6, this.miRays_7, this.miRays_8});
          this.miRays.Name = "miRays";
          this.miRays.Size = new System.Drawing.Size(239, 22);
          this.miRays.Text = "Number of rays";
          this.miRays.DropDownOpening += new System.EventHandler(this.DropDownOpening_miRays);
          //
          //miRays_2
          //
          this.miRays_2.Name = "miRays_2";
          this.miRays_2.Size = new System.Drawing.Size(99, 22);
          this.miRays_2.Text = "2";
          this.miRays_2.Click += new System.EventHandler(this.Click_miRays_2);
          //
          //miRays_3
          //
          this.miRays_3.Name = "miRays_3";
          this.miRays_3.Size = new System.Drawing.Size(99, 22);
          this.miRays_3.Text = "3";
          this.miRays_3.Click += new System.EventHandler(this.Click_miRays_3);
          //
          //miRays_4
          //
          this.miRays_4.Name = "miRays_4";
          this.miRays_4.Size = new System.Drawing.Size(99, 22);
          this.miRays_4.Text = "4";
          this.miRays_4.Click += new System.EventHandler(this.Click_miRays_4);
          //
          //miRays_5
          //
          this.miRays_5.Name = "miRays_5";
          this.miRays_5.Size = new System.Drawing.Size(99, 22);
          this.miRays_5.Text = "5";
          this.miRays_5.Click += new System.EventHandler(this.Click_miRays_5);
          //
          //miRays_6
          //
          this.miRays_6.Name = "miRays_6";
          this.miRays_6.Size = new System.Drawing.Size(99, 22);
          this.miRays_6.Text = "6";
          this.miRays_6.Click += new System.EventHandler(this.Click_miRays_6);
          //
          //miRays_7
          //
          this.miRays_7.Name = "miRays_7";
          this.miRays_7.Size = new System.Drawing.Size(99, 22);
          this.miRays_7.Text = "7";
          this.miRays_7.Click += new System.EventHandler(this.Click_miRays_7);
          //
          //miRays_8
          //
          this.miRays_8.Name = "miRays_8";
          this.miRays_8.Size = new System.Drawing.Size(99, 22);
          this.miRays_8.Text = "8";
          this.miRays_8.Click += new System.EventHandler(this.Click_miRays_8);
          //
          //miAxiallyAligned
          //
          this.miAxiallyAligned.Name = "miAxiallyAligned";
          this.miAxiallyAligned.Size = new System.Drawing.Size(239, 22);
          this.miAxiallyAligned.Text = "Axially aligned with lens";
          this.miAxiallyAligned.Click += new System.EventHandler(this.Click_miAxiallyAligned);
          //
          //menuOnInfo
          //
          this.menuOnInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.miModify_Info});
          this.menuOnInfo.Name = "menuOnInfo";
          this.menuOnInfo.ShowImageMargin = false;
          this.menuOnInfo.Size = new System.Drawing.Size(125, 26);
          //
          //miModify_Info
          //
          this.miModify_Info.Name = "miModify_Info";
          this.miModify_Info.Size = new System.Drawing.Size(124, 22);
          this.miModify_Info.Text = "Modify...";
          this.miModify_Info.Click += new System.EventHandler(this.Click_miModify_Info);
          //
          //menuOnEmpty
          //
          this.menuOnEmpty.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.miFont, this.toolStripSeparator1, this.miDefaultView});
          this.menuOnEmpty.Name = "menuOnEmpty";
          this.menuOnEmpty.ShowImageMargin = false;
          this.menuOnEmpty.Size = new System.Drawing.Size(146, 54);
          //
          //miFont
          //
          this.miFont.Name = "miFont";
          this.miFont.Size = new System.Drawing.Size(145, 22);
          this.miFont.Text = "Font...";
          this.miFont.Click += new System.EventHandler(this.Click_miFont);
          //
          //toolStripSeparator1
          //
          this.toolStripSeparator1.Name = "toolStripSeparator1";
          this.toolStripSeparator1.Size = new System.Drawing.Size(142, 6);
          //
          //miDefaultView
          //
          this.miDefaultView.Name = "miDefaultView";
          this.miDefaultView.Size = new System.Drawing.Size(145, 22);
          this.miDefaultView.Text = "Default view";
          this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
          //
          //Form_Lens_DoubleConcave
          //
          this.AutoScaleDimensions = new System.Drawing.SizeF(8F,16F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(770, 526);
          this.DoubleBuffered = true;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "Form_Lens_DoubleConcave";
          this.ShowIcon = false;
          this.Text = "Double concave lens";
          this.Load += new System.EventHandler(this.OnLoad);
          this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
          this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
          this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
          this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
          this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
          this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
          this.menuOnLens.ResumeLayout(false);
          this.menuOnListView.ResumeLayout(false);
          this.menuOnSource.ResumeLayout(false);
          this.menuOnInfo.ResumeLayout(false);
          this.menuOnEmpty.ResumeLayout(false);
          this.ResumeLayout(false);

        }
    }
}
