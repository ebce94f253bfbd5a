/*
 * Shows a movable flashlight whose ray is traced through a resizable glass plate, reflecting or
 * refracting at each plate border, with every plate crossing listed in a table. Mouse events go
 * through the Mover. A press catches an object, each move re-traces the ray at once, and a release
 * checks for overlap between flashlight and plate, putting the released object back if they
 * overlap. RayRoute builds the ray polyline in ptsRay for OnPaint and the table cells in strWay
 * for FillList. A right-click without a drag opens a context menu chosen by the object under the
 * cursor. Window size, font, ray width and all objects are saved to the registry on closing and
 * restored on loading, with a default view as fallback.
 */
using MoveGraphLibrary;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GeometricOptics
{
    public partial class Form_GlassPlate : Form
    {
        Mover mover;
        /// <summary>
        /// ptMouse_Down anchors the context menu and click test; ptMouse_Up places the dialogs
        /// opened from the menus.
        /// </summary>
        Point ptMouse_Down, ptMouse_Up;
        /// <summary>
        /// Font used for the table and info, saved to and restored from the registry.
        /// </summary>
        Font fntSelected;
        /// <summary>
        /// Written as the first registry value; RestoreFromRegistry accepts only records whose
        /// first value is 801 or more.
        /// </summary>
        int m_version = 802;
        /// <summary>
        /// Appended to Form_Main.strRegKey to name this form's own registry subkey.
        /// </summary>
        const string strAddRegKey = nameof(Form_GlassPlate);
        const string nameMain = "MainParams";

        /// <summary>
        /// These four objects are created either by DefaultView or by RestoreFromRegistry, and
        /// RenewMover must register them again whenever they are replaced.
        /// </summary>
        Flashlight flash_light;
        ListView_GR listRay;
        GlassPlate_Vertical glass;
        /// <summary>
        /// Set only when a comment is pressed; the comment menu's font and color handlers act on
        /// it, and that menu opens only after a release on a comment.
        /// </summary>
        Comment_ToRectangle cmntPressed;
        Info_Resizable info;
        /// <summary>
        /// Vertices of the ray polyline drawn by OnPaint; the first is the flashlight's ray source,
        /// and it is empty while that source lies inside the plate.
        /// </summary>
        List<PointF> ptsRay = new List<PointF>();
        /// <summary>
        /// Only widths 1 and 2 are offered by the menu and accepted on restore.
        /// </summary>
        Pen penRay = new Pen(Color.Red, 2); // width 2 can be selected at run time
        /// <summary>
        /// Length of a probe segment cast along the ray; a crossing must be closer than this to
        /// count.
        /// </summary>
        const double lenLong = 5000;
        /// <summary>
        /// Indexes of air and crown glass; the air index over the plate's index gives the critical
        /// angle shown in the table comment.
        /// </summary>
        const double indexRefraction_Air = 1.0003;
        const double indexRefraction_CrownGlass = 1.5;
        /// <summary>
        /// Table cells in row order, three per plate crossing: point, incidence angle, outgoing
        /// angle.
        /// </summary>
        List<string> strWay = new List<string>();
        /// <summary>
        /// bAfterInit stays false during loading so that RenewMover does not invalidate early;
        /// bRestored tells OnLoad whether the registry gave a full set of objects.
        /// </summary>
        bool bAfterInit, bRestored;
        string txtInfo = "Glass plate is shown as a resizable rectangle.\n" +
                         "The most interesting results can be seen\n" +
                         "when the ray falls on the narrow side.\n" +
                         "Menu can be called at any place.";

        public Form_GlassPlate()
        {
            InitializeComponent();
            // The Mover is created after InitializeComponent and before OnLoad, so every object
            // built later can register with it.
            mover = new Mover(this);
            fntSelected = this.Font;
        }

        void OnLoad(object sender, EventArgs e)
        {
            // The objects must exist, whether restored or defaulted, before RayRoute uses glass,
            // flash_light and listRay.
            RestoreFromRegistry();
            if (!bRestored)
                DefaultView();
            RayRoute();
            RenewMover();
            // Set last so that later RenewMover calls repaint the form.
            bAfterInit = true;
        }
        void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Tuning forms are closed before saving, so values still open in them are not saved.
            CloseTuningForms();
            SaveIntoRegistry();
        }

        void DefaultView()
        {
            // Spaces supplies the margins that place the info block at the top-left corner.
            Spaces spcs = new Spaces(this, fntSelected);

            // Replaces the designer size of 755 x 547 and any restored size.
            this.ClientSize = new Size(900, 650);

            info = new Info_Resizable(this, mover,
                           new PointF(spcs.FormSideSpace, spcs.FormTopSpace), txtInfo);
            info.BackColor = Color.LightYellow;

            // The plate is 40 wide and 300 tall at (320, 140), so a ray hitting its narrow side
            // travels a long path through the glass.
            glass = new GlassPlate_Vertical(this, mover, new RectangleF(320, 140, 40, 300),
                                            indexRefraction_CrownGlass, Color.LightCyan);

            flash_light = new Flashlight(this, mover, new PointF(190, 340), 30);

            // Must follow the glass creation, because List_default_view reads
            // glass.RefractionIndex for the critical angle.
            List_default_view(new PointF(480, 400));
        }
        void List_default_view(PointF ptLT)
        {
            // Three columns, matching the three strings RayRoute adds for each crossing.
            string[] strTop = new string[] { "Boundary\npoint", "Angle of\nincidence", "Angle of reflection\n(or refraction)" };
            Font fntInTop = Auxi_Common.FontZoomed(fntSelected, 1.15);
            SizeF[] szs = Auxi_Geometry.Strings_Measure(this, strTop, fntInTop);
            float[] wTbl = new float[szs.Length];
            // Each column is its header width plus 6; for headers 60, 70 and 150 wide this gives
            // 66, 76 and 156.
            for (int i = 0; i < wTbl.Length; i++)
                wTbl[i] = szs[i].Width + 6;
            float width = 0;
            for (int i = 0; i < wTbl.Length; i++)
                width += wTbl[i];
            // Total width is the column sum plus 20; with the example above, 298 + 20 = 318.
            width += 20;
            listRay = new ListView_GR(this, mover, new RectangleF(ptLT.X, ptLT.Y, width, 160),
                                          strTop, fntInTop, null, fntSelected, sortDefault: -1);
            for (int i = 0; i < wTbl.Length; i++)
                listRay.SetColumnWidth(i, wTbl[i]);
            // Critical angle = asin(n_air / n_glass); with 1.0003 and 1.5 this is about 41.8
            // degrees, and rays meeting the glass-air border beyond it are reflected.
            double angleMin = Auxi_Convert.RadianToDegree(Math.Asin(indexRefraction_Air / glass.RefractionIndex));
            string txtComment = $"Angles are in degrees.\nGlass - air boundary critical angle = {angleMin:F2}";
            listRay.SetComment(Side.Top, SideAlignment.Right, 3, txtComment,
                               listRay.Font_Head, 0, Color.Blue);
        }

        public void RenewMover()
        {
            // The Mover is emptied and refilled, so objects created anew take the place of the old
            // ones.
            mover.Clear();

            glass.IntoMover(mover, 0);
            flash_light.IntoMover(mover, 0);
            listRay.IntoMover(mover, 0);
            info.IntoMover(mover, 0);

            if (bAfterInit)
                this.Invalidate();
        }

        void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Drawing order sets stacking: plate and flashlight first, then the ray over them,
            // then table and info on top.
            glass.Draw(g);
            flash_light.Draw(g);
            // Consecutive points are joined; with fewer than two points nothing is drawn.
            for (int i = 0; i < ptsRay.Count - 1; i++)
                g.DrawLine(penRay, ptsRay[i], ptsRay[i + 1]);

            listRay.Draw(g);
            info.Draw(g);
        }

        void OnMouseDown(object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;
            // Catch reports whether any registered object lies under the cursor; the pressed
            // object then records its own press state.
            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject grPressed = mover.CaughtSource;
                int nodePressed = mover.CaughtNode;
                if (grPressed is GlassPlate_Vertical)
                {
                    (grPressed as GlassPlate_Vertical).Press(e.Location, e.Button, nodePressed);
                }
                else if (grPressed is Flashlight)
                {
                    (grPressed as Flashlight).Press(e.Location, e.Button, nodePressed);
                }
                else if (grPressed is ListView_GR)
                {
                    listRay.Press(e.Location, e.Button, nodePressed);
                }
                else if (grPressed is Comment_ToRectangle)
                {
                    // Remembered for the comment menu handlers, which run after the release.
                    cmntPressed = grPressed as Comment_ToRectangle;
                    cmntPressed.Press(e.Location, e.Button, nodePressed);
                }
                else if (grPressed is Info_Resizable)
                {
                    info.Press(e.Location, e.Button, nodePressed);
                }
            }

            // Cleared on every press, so the next assignment in OnMouseUp always counts as a
            // change, raises ContextMenuStripChanged, and shows the menu.
            this.ContextMenuStrip = null;
        }
        void OnMouseUp(object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            // Distance between press and release separates a click from a drag.
            double dist = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);
            if (mover.Release(out int grReleased, out int nodeReleased))
            {
                GraphicalObject grHere = mover.ReleasedSource;
                if (e.Button == MouseButtons.Left)
                {
                    // On a valid drag no re-trace is needed here, because OnMouseMove has already
                    // traced the ray; only a rejected move needs the ray traced again for the
                    // restored position.
                    if (ForbiddenPlacement()) // movement can be rejected here
                    {
                        RayRoute();
                        this.Invalidate();
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    if (ForbiddenPlacement())
                    {
                        RayRoute();
                        this.Invalidate();
                        // A rejected right-button move opens no menu.
                        return;
                    }
                    // Within 3 pixels counts as a click: a release 2 right and 2 down (about 2.83)
                    // opens a menu, while 3 right and 2 down (about 3.61) does not.
                    if (dist <= 3)
                    {
                        if (grHere is ListView_GR)
                            this.ContextMenuStrip = menuOnListView;
                        else if (grHere is Comment_ToRectangle)
                            this.ContextMenuStrip = menuOnComment;
                        else if (grHere is Flashlight)
                            this.ContextMenuStrip = menuOnFlashlight;
                        else if (grHere is GlassPlate_Vertical)
                            this.ContextMenuStrip = menuOnGlass;
                        else if (grHere is Info_Resizable)
                            this.ContextMenuStrip = menuOnInfo;
                    }
                }
            }
            else // empty place can be clicked
            {
                // A right click on empty space opens the menu for font and default view.
                if (e.Button == MouseButtons.Right && dist <= 3)
                    ContextMenuStrip = menuOnEmpty;
            }
        }
        void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Move returns true only while an object is caught and being dragged.
            if (mover.Move(e.Location))
            {
                // When the ray source lies inside the plate's rectangle the ray is not traced and
                // disappears until the source leaves.
                if (glass.RectAround.Contains(flash_light.RaySource))
                    ptsRay.Clear();
                else
                    RayRoute();
                this.Invalidate();
            }
        }

        public bool ForbiddenPlacement()
        {
            bool rejectMovement = false;
            PointF ptCross = new PointF();
            PointF[] plFlBorderLoop = flash_light.BorderLoop;
            PointF[] plGlassBorderLoop = glass.BorderLoop;
            GraphicalObject grHere = mover.ReleasedSource;
            // Overlap means the two border loops cross, or the flashlight's first border point
            // lies inside the plate, which catches a flashlight placed wholly inside.
            if (Auxi_Geometry.Crossing_Polylines(plFlBorderLoop, plGlassBorderLoop, ref ptCross) ||
                Auxi_Geometry.PointInsideConvexPolygon(plFlBorderLoop[0], glass.Corners))
            {
                // Only the object last released by the Mover is moved back to its saved position.
                if (grHere is Flashlight)
                    flash_light.MoveToSavedPosition();
                else if (grHere is GlassPlate_Vertical)
                    glass.MoveToSavedPosition();
                rejectMovement = true;
            }
            return rejectMovement;
        }

        public double[] DistancesToCrossings(PointF ptSource, PointF ptEnd)
        {
            // 5001 marks "no crossing"; it is never below lenLong, so RayRoute ignores it.
            double dLenMax = lenLong + 1, d;
            PointF ptCross = new PointF();
            // Indexes 0 to 3 hold plate borders and 4 to 11 flashlight borders; the loops must
            // have at least 5 and 9 points, since segment i runs to point i + 1.
            int nGlassBorders = 4, nFlashBorders = 8;
            PointF[] plGlass = glass.BorderLoop;
            PointF[] plFlBorderLoop = flash_light.BorderLoop;
            double[] distToCross = new double[nGlassBorders + nFlashBorders];
            for (int i = 0; i < distToCross.Length; i++)
                distToCross[i] = dLenMax;
            // glass
            for (int i = 0; i < nGlassBorders; i++)
            {
                if (Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, plGlass[i], plGlass[i + 1], ref ptCross))
                {
                    d = Auxi_Geometry.Distance(ptSource, ptCross);
                    // Crossings within 1 pixel of the source are skipped, so the border the ray
                    // has just left is not found again.
                    if (d > 1)
                        distToCross[i] = d;
                }
            }
            // flashlight
            for (int i = 0; i < nFlashBorders; i++)
            {
                if (Auxi_Geometry.Crossing_Segments(ptSource, ptEnd, plFlBorderLoop[i], plFlBorderLoop[i + 1], ref ptCross))
                {
                    d = Auxi_Geometry.Distance(ptSource, ptCross);
                    if (d > 1)
                        distToCross[nGlassBorders + i] = d;
                }
            }
            return distToCross;
        }
        public void RayRoute()
        {
            PointF ptSource = flash_light.RaySource, ptEnd, ptInterAct;
            // The probe is 5001 long, one more than lenLong, so a real crossing always lies below
            // the 5000 limit.
            double angleRay = flash_light.Angle, lenFull = lenLong + 1;
            double[] distToCross;
            PointF[] plGlass = glass.BorderLoop, plFlBorderLoop = flash_light.BorderLoop;
            ptsRay.Clear();
            strWay.Clear();
            // Each pass below adds one point: a plate crossing continues the loop, while a miss or
            // a flashlight hit ends it.
            ptsRay.Add(ptSource); // first point is in the flashlight
            while (true)
            {
                ptEnd = Auxi_Geometry.PointToPoint(ptSource, angleRay, lenFull);
                distToCross = DistancesToCrossings(ptSource, ptEnd);
                // MinValue gives the smallest distance and its index nMin; when all 12 entries are
                // 5001 nothing was hit, and the ray ends at the probe's far point.
                if (!(Auxi_Common.MinValue(distToCross, false, out int nMin) < lenLong))
                {
                    ptsRay.Add(ptEnd);
                    break;
                }
                else if (nMin < 4) // crossing on glass border
                {
                    // A border between air and crown glass is built from plate side nMin, and
                    // Interaction decides whether the ray refracts or reflects there.
                    OpticalBorder brd = new OpticalBorder("PlateBorder", plGlass[nMin], plGlass[nMin + 1],
                                                           indexRefraction_Air, indexRefraction_CrownGlass);
                    RayBorderInteraction rbrd = brd.Interaction(ptSource, angleRay, lenFull);
                    ptSource = rbrd.TouchPoint;
                    ptsRay.Add(ptSource);

                    if (rbrd.InteractionType == InteractionType.Refraction)
                    {
                        angleRay = rbrd.AngleOut;
                        strWay.Add(Auxi_Convert.PointToStr(ptSource));
                        // Alpha and Beta are shown as absolute values in degrees with two
                        // decimals, as incidence and refraction angles.
                        strWay.Add(Auxi_Convert.RadianToDegree(Math.Abs(brd.Alpha)).ToString("F2"));
                        strWay.Add(Auxi_Convert.RadianToDegree(Math.Abs(brd.Beta)).ToString("F2"));
                    }
                    else
                    {
                        angleRay = brd.Angle_Reflection(angleRay);
                        strWay.Add(Auxi_Convert.PointToStr(ptSource));
                        strWay.Add(Auxi_Convert.RadianToDegree(Math.Abs(brd.Alpha)).ToString("F2"));
                        // On reflection the outgoing angle equals the incidence angle, so Alpha
                        // fills both angle columns.
                        strWay.Add(Auxi_Convert.RadianToDegree(Math.Abs(brd.Alpha)).ToString("F2"));
                    }
                }
                else // nMin < 12 - crossing on flashlight border
                {
                    int i = nMin - 4;
                    // A flashlight border absorbs the ray, so its touch point ends the polyline
                    // and adds no table row.
                    OpticalBorder brd = new OpticalBorder("FlashBorder", plFlBorderLoop[i], plFlBorderLoop[i + 1],
                                                                                OpticalType.Absorption);
                    RayBorderInteraction rbrd = brd.Interaction(ptSource, angleRay, lenFull);
                    ptInterAct = rbrd.TouchPoint;
                    ptsRay.Add(ptInterAct);
                    break;
                } // else
            } // while 
            // The table is refilled after every trace, including traces that cross nothing.
            FillList();
        }
        void FillList()
        {
            if (strWay.Count > 0)
            {
                // Pads the last row with blanks to a full row; with 3 columns, 7 cells become 9.
                while (strWay.Count % listRay.ColumnsNumber != 0)
                    strWay.Add("   ");
            }
            else
            {
                // With no crossings, one blank row is shown so the table is not empty.
                for (int i = 0; i < listRay.ColumnsNumber; i++)
                    strWay.Add("   ");
            }
            listRay.RenewText(strWay.ToArray());
        }

        void OnContextMenuChanged(object sender, EventArgs e)
        {
            // A null value comes from OnMouseDown and shows nothing.
            if (ContextMenuStrip != null)
            {
                CloseTuningForms();
                // The menu appears at the press point, not at the release point.
                ContextMenuStrip.Show(this.PointToScreen(ptMouse_Down));
            }
        }
        void CloseTuningForms()
        {
            listRay.CloseTuningForm();
            info.CloseTuningForm();
        }
        void Click_miColor_Glass(object sender, EventArgs e)
        {
            ColorDialog clr = new ColorDialog();
            clr.Color = glass.Color;
            if (clr.ShowDialog() == DialogResult.OK)
            {
                glass.Color = clr.Color;
                this.Invalidate();
            }
        }
        void Click_miModify_ListView(object sender, EventArgs e)
        {
            // ParamsChanged repaints the form whenever the table's tuning dialog changes
            // something.
            listRay.ParametersDialog(this, ParamsChanged, this.PointToScreen(ptMouse_Up));
        }
        void ParamsChanged(object sender, EventArgs ea)
        {
            this.Invalidate();
        }
        void Click_miDefaultView_ListView(object sender, EventArgs e)
        {
            // The table is rebuilt at its current place, so it keeps its position but gets default
            // columns; the new object must be traced into and registered again.
            List_default_view(listRay.Location);
            RayRoute();
            RenewMover();
        }
        void Click_miFont_Cmnt(object sender, EventArgs e)
        {
            FontDialog fnt = new FontDialog();
            fnt.Font = cmntPressed.Font;
            if (fnt.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Font = fnt.Font;
                this.Invalidate();
            }
        }
        void Click_miColor_Cmnt(object sender, EventArgs e)
        {
            ColorDialog clr = new ColorDialog();
            clr.Color = cmntPressed.Color;
            if (clr.ShowDialog() == DialogResult.OK)
            {
                cmntPressed.Color = clr.Color;
                this.Invalidate();
            }
        }

        void Opening_menuOnFlashlight(object sender, CancelEventArgs e)
        {
            // Items are looked up by their designer Name strings, so renaming them in the designer
            // would break this lookup.
            ToolStripItemCollection col = menuOnFlashlight.Items;
            (col["miHor_Flashlight"] as ToolStripMenuItem).Checked = flash_light.Horizontal;
            (col["miVer_Flashlight"] as ToolStripMenuItem).Checked = flash_light.Vertical;
        }
        void Click_miSetPosition_Flashlight(object sender, EventArgs e)
        {
            PointF ptCur = flash_light.RaySource;
            // The new ray source is limited to 30 pixels inside each client edge; in a 900 x 650
            // client, x lies in 30..870 and y in 30..620.
            int left = 30, right = ClientRectangle.Width - left;
            int upper = left, lower = ClientRectangle.Height - left;
            Form_Set_Position fsp = new Form_Set_Position(ptCur, "Set position", left, right,
                                                              upper, lower, "F2", PointToScreen(Point.Round(ptCur)));
            if (DialogResult.OK == fsp.ShowDialog())
            {
                // The position is applied first and then checked.
                flash_light.RaySource = fsp.NewValue;

                CheckProposedConfiguration();
            }
        }
        void CheckProposedConfiguration()
        {
            // The ray is traced and the Mover renewed even when the change is rejected, so the
            // drawing matches whatever state remains.
            bool ReconfigurationRejected = ForbiddenPlacement(); // movement can be rejected here
            RayRoute();
            RenewMover();
            if (ReconfigurationRejected)
                MessageBox.Show("Operation is blocked because of the overlapping",
                               "Not allowed at this point", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        void Click_miSetAngle_Degree(object sender, EventArgs e)
        {
            // The current angle in degrees is offered for editing within -180 to 180, shown with
            // three decimals.
            Form_Set_Value frm = new Form_Set_Value("Set angle (degrees)", flash_light.Angle_Degree,
                                                     -180, 180, "F3", "From [-180, 180] range", PointToScreen(ptMouse_Up));
            if (DialogResult.OK == frm.ShowDialog())
            {
                flash_light.Angle_Degree = frm.NewValue;

                CheckProposedConfiguration();
            }
        }
        void Click_miHor_Flashlight(object sender, EventArgs e)
        {
            flash_light.Horizontal = true;
            CheckProposedConfiguration();
        }
        void Click_miVer_Flashlight(object sender, EventArgs e)
        {
            flash_light.Vertical = true;
            CheckProposedConfiguration();
        }

        void DropDownOpening_miRayWidth(object sender, EventArgs e)
        {
            ToolStripMenuItem itm = (ToolStripMenuItem)sender;
            ToolStripItemCollection col = itm.DropDownItems;
            (col[0] as ToolStripMenuItem).Checked = ((int)penRay.Width == 1);
            (col[1] as ToolStripMenuItem).Checked = ((int)penRay.Width == 2);
        }
        void Click_miRayWidth_1(object sender, EventArgs e)
        {
            this.penRay.Width = 1;
            this.Invalidate();
        }
        void Click_miRayWidth_2(object sender, EventArgs e)
        {
            this.penRay.Width = 2;
            this.Invalidate();
        }

        void Click_miModify_Info(object sender, EventArgs e)
        {
            info.ParametersDialog(this, ParamsChanged, this.PointToScreen(ptMouse_Up));
        }

        void Click_miFont(object sender, EventArgs e)
        {
            FontDialog fnt = new FontDialog();
            fnt.Font = fntSelected;
            if (fnt.ShowDialog() == DialogResult.OK)
            {
                // Only table and info take the new font; plate and flashlight keep theirs.
                fntSelected = fnt.Font;
                listRay.Font = fntSelected;
                info.Font = fntSelected;

                this.Invalidate();
            }
        }
        void Click_miDefaultView(object sender, EventArgs e)
        {
            // All four objects are replaced, so the ray is traced again and the Mover renewed.
            DefaultView();
            RayRoute();
            RenewMover();
        }

        void SaveIntoRegistry()
        {
            string nameKey = Form_Main.strRegKey + strAddRegKey;
            RegistryKey rk = null;
            try
            {
                rk = Registry.CurrentUser.CreateSubKey(nameKey);
                if (rk != null)
                {
                    // Seven strings in a fixed order: version, width, height, font name, size,
                    // style, ray width; RestoreFromRegistry reads them by these positions.
                    rk.SetValue(nameMain, new string[] { m_version.ToString(),
                                                     ClientSize.Width.ToString(), ClientSize.Height.ToString(),
                                                     fntSelected.Name.ToString(),
                                                     fntSelected.SizeInPoints.ToString(),
                                                     ((int)fntSelected.Style).ToString(),
                                                     penRay.Width.ToString()
                                            }, RegistryValueKind.MultiString);

                    // These value names must match those read back in RestoreFromRegistry.
                    info.IntoRegistry(rk, "Info");
                    glass.IntoRegistry(rk, "0");
                    flash_light.IntoRegistry(rk, "1");
                    listRay.IntoRegistry(rk, "listRay");
                }
            }
            catch { }
            finally
            {
                // The key is closed whether or not the writes succeeded.
                if (rk != null)
                    rk.Close();
            }
        }
        void RestoreFromRegistry()
        {
            string nameKey = Form_Main.strRegKey + strAddRegKey;
            RegistryKey rk = null;
            try
            {
                rk = Registry.CurrentUser.OpenSubKey(nameKey);
                if (rk != null)
                {
                    string[] para = (string[])rk.GetValue(nameMain);
                    // Exactly seven values are required; any other count falls back to the default
                    // view.
                    if (para != null && para.Length == 7)
                    {
                        if (Convert.ToInt32(para[0]) >= 801)
                        {
                            this.ClientSize = Auxi_Convert.ToSize(para, 1);
                            fntSelected = Auxi_Convert.ToFont(para, 3);
                            // Ray width is clamped to 1..2: a stored 0.5 becomes 1, and 3 becomes
                            // 2.
                            penRay.Width = Math.Min(Math.Max(1, Convert.ToSingle(para[6])), 2);

                            info = Info_Resizable.FromRegistry(this, mover, rk, "Info");

                            glass = GlassPlate_Vertical.FromRegistry(this, mover, rk, "0");

                            flash_light = Flashlight.FromRegistry(this, mover, rk, "1");

                            listRay = ListView_GR.FromRegistry(this, mover, rk, "listRay");

                            // If any object cannot be read, bRestored stays false and OnLoad
                            // builds the default view, though size, font and ray width already
                            // read are kept.
                            if (fntSelected == null || info == null || glass == null ||
                                flash_light == null || listRay == null)
                                return;
                            bRestored = true;
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
        }
    }
}
