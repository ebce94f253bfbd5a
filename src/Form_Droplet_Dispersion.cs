using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Microsoft.Win32;

namespace GeometricOptics
{
    /// <summary>
    /// Visualization of dispersion in droplet.
    /// </summary>
    public partial class Form_Droplet_Dispersion : Form
    {
        /// <summary>
        /// Version of current algorithm (8, 0, 2).
        /// </summary>
        private int m_version = 802;

        /// <summary>
        /// Constant string in the registry key for this form
        /// </summary>
        private const string strAddRegKey = "Form_Droplet_Dispersion";

        /// <summary>
        /// The subkey in the registry for main (besides Info) form parameters
        /// </summary>
        private const string nameMain = "MainParams";

        /// <summary>
        /// Pen for auxiliary lines.
        /// </summary>
        Pen penAuxi = new Pen(Color.DarkGray);

        /// <summary>
        /// Pen for the source axial line
        /// </summary>
        Pen penSource = new Pen(Color.White, 2);

        /// <summary>
        /// Pen for the red rays.
        /// </summary>
        Pen penRed = new Pen(Color.Red);

        /// <summary>
        /// Pen for the blue rays.
        /// </summary>
        Pen penBlue = new Pen(Color.Blue);

        /// <summary>
        /// Refraction index of the air for the red light
        /// </summary>
        double indexRefraction_Air = 1.0003;

        /// <summary>
        /// Refraction index of the water for the red light
        /// </summary>
        double indexRefraction_Water_Red = 1.33;

        /// <summary>
        /// Refraction index of the water for the blue light
        /// </summary>
        double indexRefraction_Water_Blue = 1.341;

        /// <summary>
        /// Points to draw the red ray beyond the droplet.
        /// </summary>
        List<PointF> ptsRay_Red = new List<PointF>();

        /// <summary>
        /// Points to draw the blue ray beyond the droplet.
        /// </summary>
        List<PointF> ptsRay_Blue = new List<PointF>();
       
        /// <summary>
        /// Menu for the circle (for a droplet modelling).
        /// </summary>
        ContextMenuStrip menuOnCircle;
        private ToolStripMenuItem miColor_Circle;

        /// <summary>
        /// Menu for listview.
        /// </summary>
        ContextMenuStrip menuOnListView;
        private ToolStripMenuItem miModify_ListView;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem miDefaultView_ListView;

        /// <summary>
        /// Menu for comment.
        /// </summary>
        ContextMenuStrip menuOnComment;
        private ToolStripMenuItem miFont_Cmnt;
        private ToolStripMenuItem miColor_Cmnt;

        /// <summary>
        /// Menu for flashlight.
        /// </summary>
        ContextMenuStrip menuOnFlashlight;
        private ToolStripMenuItem miHor_Flashlight;
        private ToolStripMenuItem miVer_Flashlight;

        /// <summary>
        /// Menu for info.
        /// </summary>
        ContextMenuStrip menuOnInfo;
        private ToolStripMenuItem miModify_Info;

        /// <summary>
        /// Menu on empty place.
        /// </summary>
        ContextMenuStrip menuOnEmpty;
        private ToolStripMenuItem miFont;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem miDefaultView;
        private ToolStripMenuItem miSetAngle_Flashlight;

        /// <summary>
        /// Mover.
        /// </summary>
        Mover mover;

        /// <summary>
        /// To define cursor movement after button down
        /// </summary>
        Point ptMouse_Down;

        /// <summary>
        /// To define cursor movement after button up
        /// </summary>
        Point ptMouse_Up;

        /// <summary>
        /// Default font saved for backup.
        /// </summary>
        Font fntSelected;

        /// <summary>
        /// The flashlight.
        /// </summary>
        Flashlight flash_light;

        /// <summary>
        /// The circle (droplet).
        /// </summary>
        Circle_Unicoloured circle;

        /// <summary>
        /// Listview with objects data.
        /// </summary>
        ListView_GR listObjects;

        /// <summary>
        /// Listview with rays data.
        /// </summary>
        ListView_GR listRays;

        /// <summary>
        /// Listview pressed.
        /// </summary>
        ListView_GR listPressed;

        /// <summary>
        /// Comment pressed.
        /// </summary>
        Comment_ToRectangle cmntPressed;

        /// <summary>
        /// The window for information.
        /// </summary>
        Info_Resizable info;

        /// <summary>
        /// To define, whether we are after Init
        /// </summary>
        bool bAfterInit = false;

        /// <summary>
        /// To define, whether we restored from Registry
        /// </summary>
        bool bRestored = false;

        /// <summary>
        /// String with comment on the necessity to pay attention to starting parameters.
        /// </summary>
        string txtInfo =
            "Only two rays are shown in this example.  Violet ray\n" +
            "deviation from the red is even bigger than for the blue\n" +
            "one, but the red - blue pair is better for visualization.\n" +
            "Menu can be called at any place.\n";

        /// <summary>
        /// Visualization of dispersion in a droplet.
        /// </summary>
        public Form_Droplet_Dispersion()
        {
            InitializeComponent();

            mover = new Mover(this);

            // Kept separately from Font so the user's choice in Click_miFont can be saved and
            // restored without changing the form's own font.
            fntSelected = Font;
        } // Form_Droplet_Dispersion

        private void OnLoad(object sender, EventArgs e)
        {
            // Order matters: AllRoutes needs both listviews and the circle, and RenewMover needs
            // every object. bAfterInit is set last so RenewMover does not invalidate during
            // loading.
            RestoreFromRegistry();

            if (!bRestored) DefaultView();

            AllRoutes();

            RenewMover();

            bAfterInit = true;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            CloseTuningForms();
            SaveIntoRegistry();
        }

        /// <summary>
        /// Prepare objects in the default view.
        /// </summary>
        void DefaultView()
        {
            Spaces spc = new Spaces(this, fntSelected);

            // The flashlight position is derived from the circle, and ListObjects_default_view
            // reads both, so the circle and the flashlight must be created first.
            circle = new Circle_Unicoloured(this, mover, new PointF(550, 360), 120, Color.LightCyan);
            flash_light = new Flashlight(
                this, 
                mover,
                new PointF(circle.RectAround.Left - 200, circle.RectAround.Top + 20),
                0);

            ListObjects_default_view(new PointF(spc.FormSideSpace, 40));
            // Placed relative to listObjects, so listObjects must already exist.
            ListRays_default_view(new PointF(listObjects.Right + 100, 40));

            info = new Info_Resizable(
                this,
                mover,
                new PointF(spc.FormSideSpace, circle.RectAround.Bottom + 50),
                txtInfo,
                fntSelected);
            info.BackColor = Color.LightYellow;

            // The width covers whichever reaches further right: listRays plus 20 or the circle
            // plus 100. The height ends below info.
            ClientSize = Size.Round(new SizeF(
                Math.Max(listRays.Right + 20, circle.RectAround.Right + 100),
                info.Bottom + spc.FormBtmSpace));
        } // DefaultView

        /// <summary>
        /// Prepare parameters for the listView in the default view.
        /// </summary>
        /// <param name="ptLT">Left top point.</param>
        private void ListObjects_default_view(PointF ptLT)
        {
            string[] astrColumns = { "Parameter", "Value" };

            // Values.
            PointF ptSource = flash_light.RaySource;
            double rayAngle = Auxi_Convert.RadianToDegree(flash_light.Angle);

            string[] strValue = {
                "Ray source point", Auxi_Convert.PointToStr(ptSource),
                "Ray source angle", rayAngle.ToString("F2"),
                "Circle center", Auxi_Convert.PointToStr(circle.Center),
                "Circle radius", circle.Radius.ToString("F0"),
                "Index of refraction (air)", indexRefraction_Air.ToString("F4"),
                "Index of refraction (water, red color)", indexRefraction_Water_Red.ToString("F3"),
                "Index of refraction (water, blue color)", indexRefraction_Water_Blue.ToString("F3")
            };

            Font fntListView = Auxi_Common.FontZoomed(fntSelected, 1.15);

            listObjects = new ListView_GR(this, mover,
                new RectangleF(ptLT.X, ptLT.Y, 300, 200),
                astrColumns, fntListView, strValue, fntSelected, -1);
            listObjects.MaximumHeightLimit = ListMaxHeight.None; // Let it be very long.
            listObjects.OptimalHeight();
            listObjects.OptimalWidth();
            listObjects.ShowVerGrid = true;
            listObjects.UnderlinedItems = new int[] { 1, 3 };
            listObjects.SetComment(Side.Top, SideAlignment.Center, 3, "Ray source and droplet",
                fntListView, 0, Color.Green);
        } // ListObjects_default_view

        /// <summary>
        /// Update listview for objects.
        /// </summary>
        private void ListObjects_Update()
        {
            // Values.
            listObjects.Subitem(0, 1, Auxi_Convert.PointToStr(flash_light.RaySource));
            listObjects.Subitem(1, 1, Auxi_Convert.RadianToDegree(flash_light.Angle).ToString("F2"));
            listObjects.Subitem(2, 1, Auxi_Convert.PointToStr(circle.Center));
            listObjects.Subitem(3, 1, circle.Radius.ToString("F0"));
        } // ListObjects_Update

        /// <summary>
        /// Prepare parameters for the listView in the default view.
        /// </summary>
        /// <param name="ptLT">Left top point.</param>
        private void ListRays_default_view(PointF ptLT)
        {
            string[] astrColumns = { "Parameter\n(angles in degrees)", "Red ray", "Blue ray" };

            // Values.
            string[] strValue = {
                "Impact parameter", "  ", "  ",
                "Impact parameter / radius", "  ", "  ",
                "Angle of incidence", "  ", "  ",
                "Angle of refraction", "  ", "  ",
                "Angle of emerging ray", "  ", "  ",
                "Scattering angle", "  ", "  "
            };

            Font fntListView = Auxi_Common.FontZoomed(fntSelected, 1.15);

            listRays = new ListView_GR(this, mover,
                new RectangleF(ptLT.X, ptLT.Y, 300, 200),
                astrColumns, fntListView, strValue, fntSelected, -1);
            listRays.MaximumHeightLimit = ListMaxHeight.None; // Let it be very long.
            listRays.OptimalHeight();
            listRays.OptimalWidth();
            listRays.ShowVerGrid = true;
            listRays.UnderlinedItems = new int[] { 1 };
            listRays.SetComment(Side.Top, SideAlignment.Center, 3, "Geometry of two rays",
                fntListView, 0, Color.Green);
        } // ListRays_default_view

        /// <summary>
        /// Renew mover.
        /// </summary>
        public void RenewMover()
        {
            // Clear.
            mover.Clear();

            circle.IntoMover(mover, 0);
            flash_light.IntoMover(mover, 0);
            listObjects.IntoMover(mover, 0);
            listRays.IntoMover(mover, 0);
            info.IntoMover(mover, 0);

            // Before OnLoad finishes, repainting is left to the form's first paint.
            if (bAfterInit) Invalidate();
        } // RenewMover

        /// <summary>
        /// Draw the form contents.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics grfx = e.Graphics;

            // Objects.
            circle.Draw(grfx);
            flash_light.Draw(grfx);


            // Paths.
            if (ptsRay_Red.Count >= 2 && ptsRay_Blue.Count >= 2) 
            {
                for (int i = 0; i < ptsRay_Red.Count - 1; i++)
					grfx.DrawLine(Pens.Red, ptsRay_Red[i], ptsRay_Red[i + 1]);
                
				for (int i = 0; i < ptsRay_Blue.Count - 1; i++)
                    grfx.DrawLine(Pens.Blue, ptsRay_Blue[i], ptsRay_Blue[i + 1]);

                // Both rays leave the same source at the same angle, so their first segments
                // coincide. Drawing the white pen last covers them with a single source line.
                grfx.DrawLine(penSource, ptsRay_Blue[0], ptsRay_Blue[1]); // To draw the source principal ray.
            } // if

            // Listviews.
            listObjects.Draw(grfx);
            listRays.Draw(grfx);

            // Info.
            info.Draw(grfx);
        } // OnPaint

        #region Mouse events.
        
        /// <summary>
        /// Handle MouseDown event.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;

            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject go = mover.CaughtSource;
                int iCaughtNode = mover.CaughtNode;

                if (go is Circle_Unicoloured)
                {
                    circle.Press(e.Location, e.Button, iCaughtNode);
                }
                else if (go is Flashlight)
                {
                    flash_light.Press(e.Location, e.Button, iCaughtNode);
                }

                else if (go is ListView_GR)
                {
                    listPressed = (ListView_GR)go;
                    listPressed.Press(e.Location, e.Button, iCaughtNode);
                }

                else if (go is Comment_ToRectangle)
                {
                    cmntPressed = (Comment_ToRectangle)go;
                    cmntPressed.Press(e.Location, e.Button, iCaughtNode);
                }
                else if (go is Info_Resizable) info.Press(e.Location, e.Button, iCaughtNode);
            } // if

            // In any case quit the context menu, if any to avoid possibly captured mouse:
            ContextMenuStrip = null;
        } // OnMouseDown

        /// <summary>
        /// Handle MouseUp event.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // At first to define, whether we had motion during mouse press at an object
            ptMouse_Up = e.Location;
            double ptDistance = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

            int iReleasedIndex;
            int iReleasedNode;

            if (mover.Release(out iReleasedIndex, out iReleasedNode))
            {
                GraphicalObject go = mover.ReleasedSource;

                if (e.Button == MouseButtons.Left)
                {
                    // Left button - checking, whether the placement is correct:
                    if (ForbiddenPlacement())
                    {
                        AllRoutes();
                        Invalidate();
                    }
                }

                else if (e.Button == MouseButtons.Right)
                {
                    // Right button - checking, whether the placement is correct

                    if (ForbiddenPlacement())
                    {
                        AllRoutes();
                        Invalidate();
                        // No menu is opened after a forbidden right-button drop.
                        return;
                    } // if

                    // A menu opens only for a click: press and release no more than 3 pixels
                    // apart. A right-button drag just moves the object.
                    if (ptDistance <= 3)
                    {
                        if (go is Circle_Unicoloured)
                        {
                            ContextMenuStrip = menuOnCircle;
                        }
                        else if (go is ListView_GR)
                        {
                            ContextMenuStrip = menuOnListView;
                        }
                        else if (go is Comment_ToRectangle)
                        {
                            ContextMenuStrip = menuOnComment;
                        }
                        else if (go is Flashlight)
                        {
                            ContextMenuStrip = menuOnFlashlight;
                        }

                        else if (go is Info_Resizable)
                        {
                            ContextMenuStrip = menuOnInfo;
                        }
                    } // if
                } // if
            } // if release
            else
            {
                // Right button on empty place:
                if (e.Button == MouseButtons.Right && ptDistance <= 3)
                    ContextMenuStrip = menuOnEmpty;
            } // if no release
        } // OnMouseUp

        /// <summary>
        /// Handle MouseMove event.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (mover.Move(e.Location))
            {
                // To make red and blue rays visual not equal to source, when the flashlight is forbidden
                if (Auxi_Geometry.Distance(flash_light.RaySource, circle.Center) <= circle.Radius)
                {
                    ptsRay_Red.Clear();
                    ptsRay_Blue.Clear();
                }
                else
                {
                    AllRoutes();
                }

                Invalidate();
            }
        } // OnMouseMove

        /// <summary>
        /// Handle ContextMenuChanged event.
        /// </summary>
        private void OnContextMenuChanged(object sender, EventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                CloseTuningForms();

                // Opens the menu at the press point, not at the release point. The two differ by
                // at most 3 pixels because of the check in OnMouseUp.
                ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
            }
        } // OnContextMenuChanged

        /// <summary>
        /// To close forms for tuning parameters. Important, to keep the parameters consistency
        /// independent of the external world.
        /// </summary>
        void CloseTuningForms()
        {
            listObjects.CloseTuningForm();
            listRays.CloseTuningForm();
            info.CloseTuningForm();
        }

        #endregion // Mouse events

        /// <summary>
        /// Check the configuration when the flashlight is on the circle (the droplet),
        /// i.e. if any of the flashlight points is placed inside the circle.
        /// </summary>
        /// <returns>True, if placement is forbidden.</returns>
        public bool ForbiddenPlacement()
        {
            bool bForbidden = false;

            // Border loop.
            PointF[] apt = flash_light.BorderLoop;
            GraphicalObject go = mover.ReleasedSource;

            // Any border point at a distance not greater than the radius counts as inside. The
            // check stops at the first such point.
            for (int i = 0; i < apt.Length - 1; i++) // (Length - 1) because the first point repeats at the end.
            {
                if (Auxi_Geometry.Distance(circle.Center, apt[i]) <= circle.Radius)
                {
                    bForbidden = true;

                    // Return to the previous position:
                    if (go is Flashlight)
                    {
                        flash_light.MoveToSavedPosition();
                    }
                    else if (go is Circle_Unicoloured)
                    {
                        (go as Circle_Unicoloured).MoveToSavedPosition();
                    }

                    break;
                } // if inside
            } // for i

            return bForbidden;
        } // ForbiddenPlacement

        /// <summary>
        /// Make routes for all rays.
        /// </summary>
        public void AllRoutes()
        {
            // Update parameters
            ListObjects_Update();

            // Routes.
            ptsRay_Red = RayRoute(indexRefraction_Water_Red, 1);
            ptsRay_Blue = RayRoute(indexRefraction_Water_Blue, 2);
        } // AllRoutes

        /// <summary>
        /// Make a going route for light ray.
        /// </summary>
        public List<PointF> RayRoute(double indexRefraction, int jCol)
        {
            List<PointF> lstPts = new List<PointF>(); // Here the route will be collected.            
            OpticalBorder[] aobAll = new OpticalBorder[3];

            PointF ellCenter = circle.Center;
            float ellRadius = circle.Radius;
            float distFromCenter = 70; // Distance, used to find the second point on a normal.

            // Point-source.
            PointF ptSource = flash_light.RaySource;
            lstPts.Add(ptSource);
            
            double runAngle = flash_light.Angle;
            Size szClient = this.ClientRectangle.Size;
            // Width plus height always exceeds the client diagonal, so a point this far along any
            // direction lies outside the client area. For example, 800 x 600 gives 1400 against a
            // diagonal of 1000.
            double rectDiag = szClient.Width + this.ClientRectangle.Height;

            PointF pt1;

            // Crossing points of a line with the circle.
            PointF ptCrossA = PointF.Empty, ptCrossB = PointF.Empty;

            // At first, to find whether the axis line crosses the circle
            PointF ptOutCircle = Auxi_Geometry.PointToPoint(ptSource, runAngle, rectDiag);
            // Uses the distance to the segment, not to the infinite line, so a droplet behind the
            // flashlight is never hit.
            double distAxis_Eller = Auxi_Geometry.Distance_PointSegment(ellCenter, ptSource, ptOutCircle);

            // Even if touching of the axis, do not count:
            if (distAxis_Eller > ellRadius)
            {
                lstPts.Add(ptOutCircle);

                // Labels to impact parameters and angles
                for (int i = 0; i < 6; i++) listRays.Subitem(i, jCol, "  ");
            }
            else
            {
                listRays.Subitem(0, jCol, distAxis_Eller.ToString("F2"));
                listRays.Subitem(1, jCol, (distAxis_Eller / ellRadius).ToString("F2"));

                // To find the first point for the run. 
                Auxi_Geometry.Crossing_LineCircle(ptSource, ptOutCircle, ellCenter, ellRadius,
                    ref ptCrossA, ref ptCrossB);
                // The nearer crossing is where the ray first enters the droplet. The farther one
                // lies on the back side.
                pt1 = (Auxi_Geometry.Distance(ptSource, ptCrossA) < Auxi_Geometry.Distance(ptSource, ptCrossB)) ?
                    ptCrossA : ptCrossB;

                lstPts.Add(pt1);

                // First interaction - air:
                aobAll[0] = new OpticalBorder("Border_0",
                    pt1, circle.Tangent(pt1), distFromCenter,
                    indexRefraction_Air, indexRefraction);

                // lstPts[0] is still the flashlight's ray source here; ptSource is reassigned only
                // after this interaction.
                RayBorderInteraction interaction_0 = aobAll[0].Interaction(lstPts[0], runAngle, rectDiag);
                if (interaction_0.InteractionType == InteractionType.Refraction) // After the first interaction.
                {
                    // Label to the first refraction angle
                    listRays.Subitem(2, jCol, Auxi_Convert.RadianToDegree(aobAll[0].Alpha).ToString("F2"));
                    listRays.Subitem(3, jCol, Auxi_Convert.RadianToDegree(aobAll[0].Beta).ToString("F2"));

                    // To continue
                    double newRunAngle = interaction_0.AngleOut;
                    ptSource = pt1;
                    runAngle = newRunAngle;
                    ptOutCircle = Auxi_Geometry.PointToPoint(ptSource, runAngle, rectDiag);

                    // To find the second point for the run. 
                    Auxi_Geometry.Crossing_LineCircle(ptSource, ptOutCircle, ellCenter, ellRadius,
                        ref ptCrossA, ref ptCrossB);
                    // pt2 is taken as the farther crossing because the nearer one is pt1 itself,
                    // at a distance of about zero from the new ptSource.
                    PointF pt2 = (Auxi_Geometry.Distance(ptSource, ptCrossA) > Auxi_Geometry.Distance(ptSource, ptCrossB)) ?
                        ptCrossA : ptCrossB;

                    lstPts.Add(pt2);

                    // Second interaction - water/air:
                    aobAll[1] = new OpticalBorder("Border_1",
                        pt2, circle.Tangent(pt2), distFromCenter,
                        indexRefraction_Air, indexRefraction);

                    RayBorderInteraction interaction_1 = aobAll[1].Interaction(ptSource, runAngle, rectDiag);
                    if (interaction_1.InteractionType == InteractionType.Refraction) // After the second interaction.
                    {
                        // Point to the internal run.
                        PointF ptToInternal = Auxi_Geometry.PointToPoint(pt2, interaction_1.AngleOut, rectDiag);

                        // Shown only while the third interaction is not a refraction. In that case
                        // this point stays as the route's end. Otherwise it is removed when the
                        // internal run is merged in.
                        lstPts.Add(ptToInternal); // This is just to show, where we return.

                        List<PointF> lstPtsInternal = new List<PointF>();
                        ptSource = pt2;
                        // The drawn internal run follows the part reflected at pt2, not the
                        // refracted part. That is what gives the second pass through the droplet.
                        runAngle = aobAll[1].Angle_Reflection(runAngle);
                        lstPtsInternal.Add(ptSource);

                        ptOutCircle = Auxi_Geometry.PointToPoint(ptSource, runAngle, rectDiag);

                        // To find the first point for the internal run. 
                        Auxi_Geometry.Crossing_LineCircle(ptSource, ptOutCircle, ellCenter, ellRadius,
                            ref ptCrossA, ref ptCrossB);
                        // As for pt2: the nearer crossing coincides with the current source pt2,
                        // so the other one is the next point on the circle.
                        PointF pt3 = (Auxi_Geometry.Distance(ptSource, ptCrossA) > Auxi_Geometry.Distance(ptSource, ptCrossB)) ?
                            ptCrossA : ptCrossB;

                        lstPtsInternal.Add(pt3);

                        // Third interaction - water/air:
                        aobAll[2] = new OpticalBorder("Border_2",
                            pt3, circle.Tangent(pt3), distFromCenter,
                            indexRefraction_Air, indexRefraction);

                        RayBorderInteraction interaction_2 = aobAll[2].Interaction(ptSource, runAngle, rectDiag);
                        if (interaction_2.InteractionType == InteractionType.Refraction) // After the third interaction.
                        {
                            double newRunAngle2 = interaction_2.AngleOut;

                            // Label to the second refraction angle
                            listRays.Subitem(4, jCol, Auxi_Convert.RadianToDegree(newRunAngle2).ToString("F2"));

                            ptSource = pt3;
                            runAngle = newRunAngle2;
                            PointF ptEmerged = Auxi_Geometry.PointToPoint(ptSource, runAngle, rectDiag);
                            lstPtsInternal.Add(ptEmerged);

                            // Combining lstPts and lstPtsInternal:
                            lstPts.RemoveAt(3);
                            lstPtsInternal.RemoveAt(0);
                            lstPts.AddRange(lstPtsInternal);
                            
                            // Find the deviation angle between the main ray and the emerged ray:
                            Auxi_Geometry.Line_Crossing(lstPts[0], lstPts[1], lstPts[3], lstPts[4], out PointF pD);
                            // The angle at pD between the incoming and emerged rays is the
                            // supplement of the deviation. For example, 138 degrees there gives a
                            // scattering angle of 42.
                            double scattering = 180 - Auxi_Convert.RadianToDegree(
                                Auxi_Geometry.AngleBetweenLines(lstPts[0], pD, lstPts[4]));
                            
                            // Label to the scattering angle
                            listRays.Subitem(5, jCol, scattering.ToString("F2"));
                        } // After the third interaction.
                    } // After the second interaction.
                } // After the first interaction.
            } // if there is interaction with the flashlight

            return lstPts;
        } // RayRoute

        #region Menu events.
        /// <summary>
        /// To vary the color of circle.
        /// </summary>
        private void Click_miColor_Circle(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = circle.Color;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                circle.Color = dlg.Color;
                Invalidate();
            } // if
        } // Click_miColor_Circle

        /// <summary>
        /// To call the dialog for parameters of listview.
        /// </summary>
        private void Click_miModify_ListView(object sender, EventArgs e)
        {
            listPressed.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
        } // Click_miModify_ListView

        /// <summary>
        /// When parameters of this objects were changed.
        /// </summary>  
        private void ParamsChanged(object sender, EventArgs ea)
        {
            Invalidate();
        } // ParamsChanged

        /// <summary>
        /// To return the listview to the default view.
        /// </summary>
        private void Click_miDefaultView_ListView(object sender, EventArgs e)
        {
            // Rebuilding creates a new ListView_GR, so AllRoutes refills its values and RenewMover
            // registers the new object.
            if (listPressed.ID == listRays.ID) ListRays_default_view(listRays.Location);
            else ListObjects_default_view(listObjects.Location);

            AllRoutes();
            RenewMover();
        } // Click_miDefaultView_ListView

        /// <summary>
        /// To vary the font of comment.
        /// </summary>
        private void Click_miFont_Cmnt(object sender, EventArgs e)
        {
            FontDialog dlg = new FontDialog();
            dlg.Font = cmntPressed.Font;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Font = dlg.Font;
                Invalidate();
            } // if
        } // Click_miFont_Cmnt

        /// <summary>
        /// To vary the color of comment.
        /// </summary>
        private void Click_miColor_Cmnt(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = cmntPressed.Color;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Color = dlg.Color;
                Invalidate();
            } // if
        } // Click_miColor_Cmnt

        /// <summary>
        /// To fix the orientation after opening the menu.
        /// </summary>
        private void Opening_menuOnFlashlight(object sender, CancelEventArgs e)
        {
            ToolStripItemCollection col = menuOnFlashlight.Items;
            (col["miHor_Flashlight"] as ToolStripMenuItem).Checked = flash_light.Horizontal;
            (col["miVer_Flashlight"] as ToolStripMenuItem).Checked = flash_light.Vertical;
        } // Opening_menuOnFlashlight

        /// <summary>
        /// To set the value of angle with a dialogue
        /// </summary>
        private void Click_miSetAngle_Flashlight(object sender, EventArgs e)
        {
            // The dialog limits the angle to the range from -180 to 180 degrees, shown with three
            // decimals.
            Form_Set_Value fParams = new Form_Set_Value("Set angle (degrees)", 
                flash_light.Angle_Degree, -180, 180, "F3", "From [-180, 180] range", 
                PointToScreen(ptMouse_Up));

            if (DialogResult.OK == fParams.ShowDialog()) 
            {
                flash_light.Angle_Degree = fParams.NewValue;

                CheckProposedConfiguration();
            }
        } // Click_miSetAngle_Flashlight

        /// <summary>
        /// To check the proposed configuration
        /// </summary>
        void CheckProposedConfiguration()
        {
            // Runs before AllRoutes so that, if a saved position was restored, the routes and
            // lists are built for the restored position.
            bool bForbidden = ForbiddenPlacement();

            AllRoutes();
            RenewMover();

            if (bForbidden) MessageBox.Show("Operation is blocked because of the overlapping",
                "Not allowed at this point", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// To orient the flashlight horisontally.
        /// </summary>
        private void Click_miHor_Flashlight(object sender, EventArgs e)
        {
            flash_light.Horizontal = true;

            CheckProposedConfiguration();
        } // Click_miHor_Flashlight

        /// <summary>
        /// To orient the flashlight vertically.
        /// </summary>
        private void Click_miVer_Flashlight(object sender, EventArgs e)
        {
            flash_light.Vertical = true;

            CheckProposedConfiguration();
        } // Click_miVer_Flashlight

        /// <summary>
        /// To call the dialog for parameters of the info.
        /// </summary>
        private void Click_miModify_Info(object sender, EventArgs e)
        {
            info.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
        } // Click_miModify_Info

        /// <summary>
        /// To vary the default font.
        /// </summary>
        private void Click_miFont(object sender, EventArgs e)
        {
            FontDialog dlg = new FontDialog();
            dlg.Font = fntSelected;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                fntSelected = dlg.Font;

                // Components:
                listObjects.Font = fntSelected;
                listRays.Font = fntSelected;
                info.Font = fntSelected;

                Invalidate();
            } // if
        } // Click_miFont

        /// <summary>
        /// To locate components in the default state
        /// </summary>
        private void Click_miDefaultView(object sender, EventArgs e)
        {
            DefaultView();
            AllRoutes();
            RenewMover();
        } // Click_miDefaultView
        #endregion // Menu events.

        /// <summary>
        /// To save parameters into the registry.
        /// </summary>
        void SaveIntoRegistry()
        {
            string strKeyName = Form_Main.strRegKey + strAddRegKey;

            RegistryKey rk = null;

            try
            {
                rk = Registry.CurrentUser.CreateSubKey(strKeyName);
                if (rk != null)
                {
                    // Six strings in a fixed order: version, width, height, font name, size in
                    // points, style. RestoreFromRegistry reads the size from index 1 and the font
                    // from index 3, so the order must not change.
                    rk.SetValue(nameMain,
                        new string[] { m_version.ToString(), // For possible correction purpose
                          ClientSize.Width.ToString(), ClientSize.Height.ToString(), // Geometry
                          fntSelected.Name.ToString(), fntSelected.SizeInPoints.ToString(),
                          ((int)fntSelected.Style).ToString() // Default font
                        }, RegistryValueKind.MultiString);

                    // Info:
                    info.IntoRegistry(rk, "Info");

                    // Circle, flashlight and listviews:
                    circle.IntoRegistry(rk, "0");
                    flash_light.IntoRegistry(rk, "1");
                    listObjects.IntoRegistry(rk, "listObjects");
                    listRays.IntoRegistry(rk, "listRays");
                } // if create subkey
            }
            catch { } // try....catch...
            finally
            {
                if (rk != null) rk.Close();
            } // try....catch..finally
        } // SaveIntoRegistry

        /// <summary>
        /// To restore (if possible) parameters from the registry.
        /// </summary>
        void RestoreFromRegistry()
        {
            string strKeyName = Form_Main.strRegKey + strAddRegKey;
            RegistryKey rk = null;

            try
            {
                rk = Registry.CurrentUser.OpenSubKey(strKeyName);
                if (rk != null)
                {
                    string[] strs = (string[])rk.GetValue(nameMain, null);
                    // Requires exactly the six strings written by SaveIntoRegistry and a version
                    // of at least 801. A non-numeric version throws, is caught, and leaves the
                    // default view to be built.
                    if (strs != null && strs.Length == 6 && Convert.ToInt32(strs[0]) >= 801)
                    {
                        ClientSize = Auxi_Convert.ToSize(strs, 1);
                        fntSelected = Auxi_Convert.ToFont(strs, 3);

                        info = Info_Resizable.FromRegistry(this, mover, rk, "Info");
                        circle = Circle_Unicoloured.FromRegistry(this, mover, rk, "0");
                        flash_light = Flashlight.FromRegistry(this, mover, rk, "1");
                        listObjects = ListView_GR.FromRegistry(this, mover, rk, "listObjects");
                        listRays = ListView_GR.FromRegistry(this, mover, rk, "listRays");

                        // If any part failed to restore, bRestored stays false and OnLoad rebuilds
                        // everything through DefaultView.
                        if (fntSelected == null || info == null || circle == null || flash_light == null || 
                            listObjects == null || listRays == null) return;

                        bRestored = true;
                    } // subkey and version exist
                } // Opened
            }
            catch { } // try..catch
            finally
            {
                if (rk != null) rk.Close();
            } // try..catch..finally
        } // RestoreFromRegistry
    } // Form_Droplet_Dispersion
} // Namespace GeometricOptics
