using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
    /// <summary>
    /// Form to explain Rainbow phenomenon
    /// </summary>
    public class Form_RainbowExplanation : Form
    {
        #region Designer

        private IContainer components;
        private ContextMenuStrip menuOnCircle;
        private ToolStripMenuItem miColor_Circle;
        private ContextMenuStrip menuOnFlashlight;
        private ToolStripMenuItem miHor_Flashlight;
        private ToolStripMenuItem miVer_Flashlight;
        private ContextMenuStrip menuOnInfo;
        private ToolStripMenuItem miModify_Info;
        private ContextMenuStrip menuOnEmpty;
        private ToolStripMenuItem miDefaultView;
        private ContextMenuStrip menuOnListView;
        private ToolStripMenuItem miModify_ListView;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem miDefaultView_ListView;
        private ContextMenuStrip menuOnLabel;
        private ToolStripMenuItem miModify_Label;
        private ContextMenuStrip menuOnComment;
        private ToolStripMenuItem miFont_Cmnt;
        private ToolStripMenuItem miColor_Cmnt;
        private ToolStripMenuItem miFont;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miSetAngle_Flashlight;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            menuOnCircle = new ContextMenuStrip(components);
            miColor_Circle = new ToolStripMenuItem();
            menuOnFlashlight = new ContextMenuStrip(components);
            miSetAngle_Flashlight = new ToolStripMenuItem();
            miHor_Flashlight = new ToolStripMenuItem();
            miVer_Flashlight = new ToolStripMenuItem();
            menuOnInfo = new ContextMenuStrip(components);
            miModify_Info = new ToolStripMenuItem();
            menuOnEmpty = new ContextMenuStrip(components);
            miFont = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            miDefaultView = new ToolStripMenuItem();
            menuOnListView = new ContextMenuStrip(components);
            miModify_ListView = new ToolStripMenuItem();
            toolStripSeparator3 = new ToolStripSeparator();
            miDefaultView_ListView = new ToolStripMenuItem();
            menuOnLabel = new ContextMenuStrip(components);
            miModify_Label = new ToolStripMenuItem();
            menuOnComment = new ContextMenuStrip(components);
            miFont_Cmnt = new ToolStripMenuItem();
            miColor_Cmnt = new ToolStripMenuItem();
            menuOnCircle.SuspendLayout();
            menuOnFlashlight.SuspendLayout();
            menuOnInfo.SuspendLayout();
            menuOnEmpty.SuspendLayout();
            menuOnListView.SuspendLayout();
            menuOnLabel.SuspendLayout();
            menuOnComment.SuspendLayout();
            SuspendLayout();

            // menuOnCircle
            menuOnCircle.Items.AddRange(new ToolStripItem[] { miColor_Circle });
            menuOnCircle.Name = "menuOnPrism";
            menuOnCircle.ShowImageMargin = false;
            menuOnCircle.Size = new Size(114, 26);

            // miColor_Circle
            miColor_Circle.Name = "miColor_Circle";
            miColor_Circle.Size = new Size(113, 22);
            miColor_Circle.Text = "Color...";
            miColor_Circle.Click += new EventHandler(Click_miColor_Circle);

            // menuOnFlashlight
            menuOnFlashlight.Items.AddRange(new ToolStripItem[] { miSetAngle_Flashlight, miHor_Flashlight, miVer_Flashlight });
            menuOnFlashlight.Name = "menuOnFlashlight";
            menuOnFlashlight.Size = new Size(236, 92);
            menuOnFlashlight.Opening += new CancelEventHandler(Opening_menuOnFlashlight);

            // miSetAngle_Flashlight
            miSetAngle_Flashlight.Name = "miSetAngle_Flashlight";
            miSetAngle_Flashlight.Size = new Size(235, 22);
            miSetAngle_Flashlight.Text = "Set angle (degrees)...";
            miSetAngle_Flashlight.Click += new EventHandler(Click_miSetAngle_Flashlight);

            // miHor_Flashlight
            miHor_Flashlight.Name = "miHor_Flashlight";
            miHor_Flashlight.Size = new Size(235, 22);
            miHor_Flashlight.Text = "Horizontal";
            miHor_Flashlight.Click += new EventHandler(Click_miHor_Flashlight);

            // miVer_Flashlight
            miVer_Flashlight.Name = "miVer_Flashlight";
            miVer_Flashlight.Size = new Size(235, 22);
            miVer_Flashlight.Text = "Vertical";
            miVer_Flashlight.Click += new EventHandler(Click_miVer_Flashlight);

            // menuOnInfo
            menuOnInfo.Items.AddRange(new ToolStripItem[] { miModify_Info });
            menuOnInfo.Name = "menuOnInfo";
            menuOnInfo.ShowImageMargin = false;
            menuOnInfo.Size = new Size(125, 26);

            // miModify_Info
            miModify_Info.Name = "miModify_Info";
            miModify_Info.Size = new Size(124, 22);
            miModify_Info.Text = "Modify...";
            miModify_Info.Click += new EventHandler(Click_miModify_Info);

            // menuOnEmpty
            menuOnEmpty.Items.AddRange(new ToolStripItem[] { miFont, toolStripSeparator1, miDefaultView });
            menuOnEmpty.Name = "menuOnEmpty";
            menuOnEmpty.ShowImageMargin = false;
            menuOnEmpty.Size = new Size(146, 54);

            // miFont
            miFont.Name = "miFont";
            miFont.Size = new Size(145, 22);
            miFont.Text = "Font...";
            miFont.Click += new EventHandler(Click_miFont);

            // toolStripSeparator1
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(142, 6);

            // miDefaultView
            miDefaultView.Name = "miDefaultView";
            miDefaultView.Size = new Size(145, 22);
            miDefaultView.Text = "Default view";
            miDefaultView.Click += new EventHandler(Click_miDefaultView);

            // menuOnListView
            menuOnListView.Items.AddRange(new ToolStripItem[] { miModify_ListView, toolStripSeparator3, miDefaultView_ListView });
            menuOnListView.Name = "menuOnListView";
            menuOnListView.ShowImageMargin = false;
            menuOnListView.Size = new Size(179, 54);

            // miModify_ListView
            miModify_ListView.Name = "miModify_ListView";
            miModify_ListView.Size = new Size(178, 22);
            miModify_ListView.Text = "Modify...";
            miModify_ListView.Click += new EventHandler(Click_miModify_ListView);

            // toolStripSeparator3
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(175, 6);

            // miDefaultView_ListView
            miDefaultView_ListView.Name = "miDefaultView_ListView";
            miDefaultView_ListView.Size = new Size(178, 22);
            miDefaultView_ListView.Text = "Default view (list)";
            miDefaultView_ListView.Click += new EventHandler(Click_miDefaultView_ListView);

            // menuOnLabel
            menuOnLabel.Items.AddRange(new ToolStripItem[] { miModify_Label });
            menuOnLabel.Name = "menuOnDigits";
            menuOnLabel.ShowImageMargin = false;
            menuOnLabel.Size = new Size(125, 26);

            // miModify_Label
            miModify_Label.Name = "miModify_Label";
            miModify_Label.Size = new Size(124, 22);
            miModify_Label.Text = "Modify...";
            miModify_Label.Click += new EventHandler(Click_miModify_Label);

            // menuOnComment
            menuOnComment.Items.AddRange(new ToolStripItem[] { miFont_Cmnt, miColor_Cmnt });
            menuOnComment.Name = "menuOnCmnt";
            menuOnComment.ShowImageMargin = false;
            menuOnComment.Size = new Size(114, 48);

            // miFont_Cmnt
            miFont_Cmnt.Name = "miFont_Cmnt";
            miFont_Cmnt.Size = new Size(113, 22);
            miFont_Cmnt.Text = "Font...";
            miFont_Cmnt.Click += new EventHandler(Click_miFont_Cmnt);

            // miColor_Cmnt
            miColor_Cmnt.Name = "miColor_Cmnt";
            miColor_Cmnt.Size = new Size(113, 22);
            miColor_Cmnt.Text = "Color...";
            miColor_Cmnt.Click += new EventHandler(Click_miColor_Cmnt);

            // form
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1019, 531);
            DoubleBuffered = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form_RainbowExplanation";
            ShowIcon = false;
            Text = "Rainbow explanation";
            Load += new EventHandler(OnLoad);
            MouseUp += new MouseEventHandler(OnMouseUp);
            Paint += new PaintEventHandler(OnPaint);
            ContextMenuStripChanged += new EventHandler(OnContextMenuChanged);
            MouseDown += new MouseEventHandler(OnMouseDown);
            FormClosing += new FormClosingEventHandler(OnFormClosing);
            MouseMove += new MouseEventHandler(OnMouseMove);
            menuOnCircle.ResumeLayout(false);
            menuOnFlashlight.ResumeLayout(false);
            menuOnInfo.ResumeLayout(false);
            menuOnEmpty.ResumeLayout(false);
            menuOnListView.ResumeLayout(false);
            menuOnLabel.ResumeLayout(false);
            menuOnComment.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region File handling

        /// <summary>
        /// Written as the first saved string. RestoreFromRegistry accepts only data whose stored
        /// version is 801 or higher.
        /// </summary>
        private int m_version = 802;

        // using for the file support (Save - Open, etc.)
        private const string strAddRegKey = "Form_RainbowExplanation";
        private const string nameMain = "MainParams";

        #endregion

        // graphical objects
        private float radCircles = 18;                  // 7 circles = droplets
        /// <summary>
        /// Together with radCircles this gives the droplet pitch: 2 * 18 + 4 = 40.
        /// </summary>
        private float dyCirclesSpace = 4;
        private Circle_Unicoloured[] circle = new Circle_Unicoloured[7];
        private Flashlight flash_light;
        private Mover mover;
        private Label_GR m_label;
        private ListView_GR listAngles;

        // opedning the rest of the program
        private bool bAfterInit = false;

        // indicates restoration made
        bool bRestored = false;

        // point of mouse down
        Point ptMouse_Down;

        // point of mouse up
        Point ptMouse_Up;

        // drawing tools
        Pen penSource = new Pen(Color.White, 2);
        Pen penRay = new Pen(Color.Red, 2);

        // selected font 
        Font fntSelected;

        // the ray hits this distance
        bool bShowImpact = false;
        /// <summary>
        /// Meaningful only while bShowImpact is true.
        /// </summary>
        double impactRelative;

        // refraction index for air
        double indexRefraction_Air = 1.000300; // Wikipedia

        // refraction indices for water and various colours
        double[] indexRefraction_Water_Color = { 1.330, 1.332, 1.333, 1.335, 1.337, 1.341, 1.344 }; // Wikipedia

        // lines delineated colours in circles
        Pen[] penLine = new Pen[7];

        // points - ray route
        List<PointF> ptsRay_Red = new List<PointF>();
        List<PointF> ptsRay_Orange = new List<PointF>();
        List<PointF> ptsRay_Yellow = new List<PointF>();
        List<PointF> ptsRay_Green = new List<PointF>();
        List<PointF> ptsRay_Cyan = new List<PointF>();
        List<PointF> ptsRay_Blue = new List<PointF>();
        List<PointF> ptsRay_Violet = new List<PointF>();

        // pressed circle
        Circle_Unicoloured circlePressed;

        // number of catched circle
        int iCircleCaught;

        // let's use right-clickable comment (independent comment)
        Comment_ToRectangle cmntPressed;

        // let's have a common resizable info
        Info_Resizable info;

        // instruction (formatted below)
        string txtInfo =
            "All seven droplets are moved synchronously.\n" +
            "When the ray is aimed on the upper droplet,\n" +
            "other droplets get identical rays.\n" +
            "Menu can be called at any place.\n";

        // Constructor
        public Form_RainbowExplanation()
        {
            // support of initializing Designer
            InitializeComponent();

            // creating mover
            mover = new Mover(this);

            // in penLine array colours are predefined
            for (int i = 0; i < 7; i++)
            {
                // Index i matches droplet i and the colour order used in OnPaint.
                penLine[i] = new Pen(Auxi_Colours.ColorPredefined(i));
            }

            // standard font as default
            fntSelected = Font;
        }

        /// <summary>
        /// Order matters here. The objects must exist before AllRoutes uses them, and RenewMover
        /// must run after the last object is created so the mover holds the current instances.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            // from registry
            RestoreFromRegistry();

            // whether to restore data from the registry nor to generate a default view
            if (!bRestored)
            {
                // DefaultView overwrites any objects a partial restore created, and it also resets
                // ClientSize.
                DefaultView();
            }

            // let's calculate all possible routes
            AllRoutes();

            // let's form a mover content for the rest of graphical objects (it was not made in the previous steps)
            RenewMover();

            // opening the rest of the program
            bAfterInit = true;
        }

        // closing form
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // in due time to close the support forms
            CloseTuningForms();

            // To the registry
            SaveIntoRegistry();
        }

        // new start
        private void DefaultView()
        {
            // let's create info
            Spaces spc = new Spaces(this);
            // the future upper left angle of instruction box
            PointF pt = new PointF(spc.FormSideSpace, spc.FormTopSpace);
            // ame for info
            info = new Info_Resizable(this, mover, pt, txtInfo);
            info.BackColor = Color.LightCyan;

            // let's create seven circles
            PointF ptTmp_0;

            // let's create flashlight
            PointF ptTmp_1;
            float xCircle0 = 900; // x coordinate of the upper circle (others are the same)
            float yCircle0 = 80;  // y coordinate of the upper circle (others are shifted on 2 radii + space)
            // seven circles
            for (int i = 0; i < 7; i++)
            {
                // The pitch is 2 * 18 + 4 = 40, so the droplet centres sit at y = 80, 120, ...,
                // 320.
                circle[i] = new Circle_Unicoloured(this, mover, new PointF(xCircle0, yCircle0 + i * (2 * radCircles + dyCirclesSpace)), radCircles, Color.LightCyan);
                circle[i].Resizable = false;
            }

            // flash light above the circle
            ptTmp_0 = circle[0].RectAround.Location;
            // The flashlight starts 100 pixels left of the top droplet's bounding box, raised 3/5
            // of a radius (10.8 pixels) above its centre.
            ptTmp_1 = new PointF(ptTmp_0.X - 100, circle[0].Center.Y - radCircles * 3 / 5);
            flash_light = new Flashlight(this, mover, ptTmp_1, 0);

            // impact parameter under instruction
            RelativeImpactParameter();
            string txtImpact = bShowImpact ? impactRelative.ToString("F2") : "  ";
            // The label sits 40 pixels below the info box. Its text is blank unless the ray hits
            // the top droplet.
            m_label = new Label_GR(this, mover, new RectangleF(info.Left, info.Bottom + 40, 60, 28), txtImpact, Side.Right, SideAlignment.Center, 4, "Impact parameter / radius");
            m_label.Font = fntSelected;
            ((Comment_Adh)m_label.Comment).Rotatable = false;

            // let's place the angles list under ImpactParameter
            ListAngles_default_view(new PointF(spc.FormSideSpace, m_label.Bottom + spc.Ver_betweenFrames));

            // The size is set after placing the objects. It also overrides any size restored from
            // the registry.
            ClientSize = new Size(1000, 700);
        }

        private void ListAngles_default_view(PointF ptLT)
        {
            string[] header = { "Color", "Scattering angle\n(in degrees)" };
            // Pairs of colour name and blank angle cell, one row per droplet in the order of
            // indexRefraction_Water_Color.
            string[] valuesTable = { "Red", "  ", "Orange", "  ", "Yellow", "  ", "Green", "  ", "Cyan", "  ", "Blue", "  ", "Violet", "  " };

            // The header font is 15% larger than the items.
            Font fnt = Auxi_Common.FontZoomed(fntSelected, 1.15);
            listAngles = new ListView_GR(this, mover, new RectangleF(ptLT.X, ptLT.Y, 300, 200), header, fnt, valuesTable, fntSelected, -1);

            // height
            listAngles.MaximumHeightLimit = ListMaxHeight.None;
            // With no height limit, the list grows to show all seven rows.
            listAngles.OptimalHeight();

            // width
            listAngles.OptimalWidth();

            // grid
            listAngles.ShowVerGrid = true;
        }

        /// <summary>
        /// Relative impact parameter: the distance from the centre of the upper droplet
        /// to the ray, divided by the droplet radius.
        /// It is shown only when the ray hits the droplet.
        /// </summary>
        public void RelativeImpactParameter()
        {
            // default
            bShowImpact = false;

            PointF ray_source = flash_light.RaySource;
            // The 4000-pixel segment stands in for the unbounded ray when measuring its distance
            // from the centre.
            PointF ray_directed = Auxi_Geometry.PointToPoint(ray_source, flash_light.Angle, /* imaginary distance */ 4000);

            // distance to the top circle
            double dist = Auxi_Geometry.Distance_PointSegment(circle[0].Center, ray_source, ray_directed);
            // A ray exactly tangent to the droplet is not counted as a hit.
            if (dist < radCircles)
            {
                // For example, a distance of 9 with radius 18 gives 0.50.
                impactRelative = dist / /* radius */ radCircles;
                bShowImpact = true;
            }
        }

        // renewing the mover
        public void RenewMover()
        {
            // cleaning mover
            mover.Clear();

            // all circles
            for (int i = 0; i < 7; i++)
            {
                // The mover is cleared and refilled, so it must be called whenever any of these
                // objects is replaced.
                circle[i].IntoMover(mover, 0);
            }

            // flash light 
            flash_light.IntoMover(mover, 0);

            // label
            m_label.IntoMover(mover, 0);

            // angles
            listAngles.IntoMover(mover, 0);

            // info
            info.IntoMover(mover, 0);

            // paint if form is opened
            if (bAfterInit)
            {
                // During OnLoad the form is not yet shown, so repainting waits until
                // initialisation ends.
                Invalidate();
            }
        }

        // Paint
        private void OnPaint(object sender, PaintEventArgs e)
        {
            // creating Graphics
            Graphics gr = e.Graphics;

            // first the circles
            for (int i = 0; i < 7; i++)
            {
                circle[i].Draw(gr);
            }

            // then the flash light (let the ray light be on the circles)
            flash_light.Draw(gr);

            // ray
            if (ptsRay_Red.Count >= 2)
            {
                // Red
                for (int i = 1; i < ptsRay_Red.Count - 1; i++)
                {
                    gr.DrawLine(penLine[0], ptsRay_Red[i], ptsRay_Red[i + 1]);
                }
                // main ray
                gr.DrawLine(penSource, ptsRay_Red[0], ptsRay_Red[1]);

                // Orange
                for (int i = 1; i < ptsRay_Orange.Count - 1; i++)
                {
                    gr.DrawLine(penLine[1], ptsRay_Orange[i], ptsRay_Orange[i + 1]);
                }
                // main ray
                gr.DrawLine(penSource, ptsRay_Orange[0], ptsRay_Orange[1]);

                // Yellow
                for (int i = 1; i < ptsRay_Yellow.Count - 1; i++)
                {
                    gr.DrawLine(penLine[2], ptsRay_Yellow[i], ptsRay_Yellow[i + 1]);
                }
                // main ray
                gr.DrawLine(penSource, ptsRay_Yellow[0], ptsRay_Yellow[1]);

                // Green
                for (int i = 1; i < ptsRay_Green.Count - 1; i++)
                {
                    gr.DrawLine(penLine[3], ptsRay_Green[i], ptsRay_Green[i + 1]);
                }
                // main ray
                gr.DrawLine(penSource, ptsRay_Green[0], ptsRay_Green[1]);

                // Cyan
                for (int i = 1; i < ptsRay_Cyan.Count - 1; i++)
                {
                    gr.DrawLine(penLine[4], ptsRay_Cyan[i], ptsRay_Cyan[i + 1]);
                }
                // main ray
                gr.DrawLine(penSource, ptsRay_Cyan[0], ptsRay_Cyan[1]);

                // Blue
                for (int i = 1; i < ptsRay_Blue.Count - 1; i++)
                {
                    gr.DrawLine(penLine[5], ptsRay_Blue[i], ptsRay_Blue[i + 1]);
                }
                // main ray
                gr.DrawLine(penSource, ptsRay_Blue[0], ptsRay_Blue[1]);

                // Violet
                for (int i = 1; i < ptsRay_Violet.Count - 1; i++)
                {
                    gr.DrawLine(penLine[6], ptsRay_Violet[i], ptsRay_Violet[i + 1]);
                }
                // main ray
                gr.DrawLine(penSource, ptsRay_Violet[0], ptsRay_Violet[1]);
            }

            // label
            m_label.Draw(gr);

            // list of angles
            listAngles.Draw(gr);

            // info at the top
            info.Draw(gr);
        }

        // MouseDown
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;
            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject grobj = mover.CaughtSource;
                int iNode = mover.CaughtNode;

                // 0, catching a circle ?
                if (grobj is Circle_Unicoloured)
                {
                    // remember the pressed circle and its number
                    circlePressed = grobj as Circle_Unicoloured;
                    // The index is found by ID so CirclesSynchronicMove can place the others
                    // relative to the caught one.
                    for (int i = 0; i < 7; i++)
                    {
                        if (circlePressed.ID == circle[i].ID)
                        {
                            iCircleCaught = i;
                            break;
                        }
                    }
                    circlePressed.Press(e.Location, e.Button, iNode);
                }
                // 1, catching a flashlight ?
                else if (grobj is Flashlight)
                {
                    flash_light.Press(e.Location, e.Button, iNode);
                }
                // 2, catching a list of angles ?
                else if (grobj is ListView_GR)
                {
                    listAngles.Press(e.Location, e.Button, iNode);
                }
                // 3, catching a label ?
                else if (grobj is Label_GR)
                {
                    m_label.Press(e.Location, e.Button, iNode);
                }
                // 4, pressing comment ?
                else if (grobj is Comment_ToRectangle)
                {
                    cmntPressed = grobj as Comment_ToRectangle;
                    cmntPressed.Press(e.Location, e.Button, iNode);
                }
                // 5, pressing info ?
                else if (grobj is Info_Resizable)
                {
                    info.Press(e.Location, e.Button, iNode);
                }
            }

            // no context menu until the mouse is released
            ContextMenuStrip = null;
        }

        // MouseUp
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // traditionally
            ptMouse_Up = e.Location;

            // distance between mouse down and mouse up
            double dist = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

            // for release
            int iObject, iNode;

            // release
            if (mover.Release(out iObject, out iNode))
            {
                GraphicalObject grobj = mover.ReleasedSource;
                if (e.Button == MouseButtons.Left)
                {
                    // A release that leaves the flashlight inside the forbidden band is undone,
                    // then routes are recomputed for the restored position.
                    if (ForbiddenPlacement())
                    {
                        AllRoutes();
                        Invalidate();
                        return;
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    if (ForbiddenPlacement())
                    {
                        AllRoutes();
                        Invalidate();
                        return;
                    }
                    else if (dist <= 3)
                    {
                        if (grobj is Circle_Unicoloured)
                        {
                            ContextMenuStrip = menuOnCircle;
                            return;
                        }
                        else if (grobj is ListView_GR)
                        {
                            ContextMenuStrip = menuOnListView;
                            return;
                        }
                        else if (grobj is Label_GR)
                        {
                            ContextMenuStrip = menuOnLabel;
                            return;
                        }
                        else if (grobj is Comment_ToRectangle)
                        {
                            ContextMenuStrip = menuOnComment;
                            return;
                        }
                        else if (grobj is Flashlight)
                        {
                            ContextMenuStrip = menuOnFlashlight;
                            return;
                        }
                        else if (grobj is Info_Resizable)
                        {
                            ContextMenuStrip = menuOnInfo;
                            return;
                        }
                    }
                }
            }
            else
            {
                // A right click that caught nothing opens the menu for empty space.
                if (e.Button == MouseButtons.Right && dist <= 3)
                {
                    ContextMenuStrip = menuOnEmpty;
                    return;
                }
            }
        }

        // MouseMove
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // repaint if move happens
            if (mover.Move(e.Location))
            {
                // circle - means all six others
                if (mover.CaughtSource is Circle_Unicoloured)
                {
                    // The other droplets are realigned before routes are computed, so all seven
                    // use the same geometry.
                    CirclesSynchronicMove();
                }

                // ray source inside the x-band of the circles?
                float leftA, rightA;
                // The forbidden band is 50 pixels either side of the top droplet's centre X. For a
                // centre at 900 that is 850..950, the same band ForbiddenPlacement uses.
                PointF ptTmp = circle[0].Center;
                leftA = ptTmp.X - 50;
                ptTmp = circle[0].Center;
                rightA = ptTmp.X + 50;
            
                // While the ray source is inside the band, no route is drawn. Releasing there is
                // rolled back by ForbiddenPlacement.
                if (leftA <= flash_light.RaySource.X && flash_light.RaySource.X <= rightA)
                {
                    // any case, clearing ray lists
                    ClearRays();
                }
                else
                {
                    // ray lists will be calcualted
                    AllRoutes();
                }

                Invalidate();
            }
        }

        // let's move all circles synchronically with the pressed one
        private void CirclesSynchronicMove()
        {
            // circle positions must be corrected, because all circles move together
            for (int i = 0; i < 7; i++)
            {
                // Each offset counts from the caught droplet. With droplet 2 caught and a pitch of
                // 40, droplet 0 sits 80 pixels above it.
                float dy = (i - iCircleCaught) * (2 * radCircles + dyCirclesSpace);
                circle[i].Center = new PointF(circlePressed.Center.X, circlePressed.Center.Y + dy);
            }
        }

        // context menu changed
        private void OnContextMenuChanged(object sender, EventArgs e)
        {
            // show context menu only, when possible
            if (ContextMenuStrip != null)
            {
                // in due time to close the support forms
                CloseTuningForms();

                // showing context menu
                // on the place of mouse down
                ContextMenuStrip.Show(PointToScreen(ptMouse_Down));
            }
        }

        // closing the tuning forms of the objects
        private void CloseTuningForms()
        {
            m_label.CloseTuningForm();
            listAngles.CloseTuningForm();
            info.CloseTuningForm();
        }

        #region Rainbow specific


        // ray list are to be erased
        private void ClearRays()
        {
            ptsRay_Red.Clear();
            ptsRay_Orange.Clear();
            ptsRay_Yellow.Clear();
            ptsRay_Green.Clear();
            ptsRay_Cyan.Clear();
            ptsRay_Blue.Clear();
            ptsRay_Violet.Clear();

            // also
            m_label.Text = "  ";
            // Column 1 of every row is reset, so stale angles disappear when the ray misses.
            for (int i = 0; i < listAngles.ItemsNumber; i++)
            {
                listAngles.Subitem(i, 1, "  ");
            }
        }

        // forbidden to have flashlight and circles[0] overlapped
        public bool ForbiddenPlacement()
        {
            bool flag = false;
            PointF[] border = flash_light.BorderLoop;

            // inside the box x-projection?
            float leftX, rightX;
            PointF ptTmp = circle[0].Center;
            leftX = ptTmp.X - 50;
            ptTmp = circle[0].Center;
            rightX = ptTmp.X + 50;
            // the object which has been just released
            GraphicalObject grobj = mover.ReleasedSource;
            for (int i = 0; i < border.Length - 1; i++)
            {
                // Any flashlight border point inside the x-band of the top droplet counts as
                // overlap.
                if (leftX <= border[i].X && border[i].X <= rightX)
                {
                    // what has been just released (muct have a clear difference): flash light or a circle
                    if (grobj is Flashlight)
                    {
                        flash_light.MoveToSavedPosition();
                    }
                    else if (grobj is Circle_Unicoloured)
                    {
                        (grobj as Circle_Unicoloured).MoveToSavedPosition();

                        // circle position must be corrected, because all circles move together
                        CirclesSynchronicMove();

                        // mover recdocnfiguration
                        RenewMover();
                    }
                    // true tells callers that the released object was moved back.
                    flag = true;
                    break;
                }
            }
            return flag;
        }


        // Using mover (current flashlight at current time) all ray routes
        public void AllRoutes()
        {
            PointF ray_source_1 = flash_light.RaySource;
            double ray_angle = flash_light.Angle;
            double distance = 5000;
            PointF ray_directed = Auxi_Geometry.PointToPoint(ray_source_1, ray_angle, distance);
            PointF A_out_1 = default(PointF), A_out_2 = default(PointF);

            // radCircles, dy_circles_space - see above
            float yy = 2 * radCircles + dyCirclesSpace;

            // X coordinate is the same for all ray sources
            float xx = ray_source_1.X;
            float yy1 = ray_source_1.Y;

            // Clearing first leaves all lists empty and the label and angle cells blank when the
            // ray misses circle[0].
            ClearRays();

            // if flashlight ray crosses a circle
            if (Auxi_Geometry.Crossing_LineCircle(ray_source_1, ray_directed, circle[0].Center, circle[0].Radius, ref A_out_1, ref A_out_2))
            {
                // impact parameter
                RelativeImpactParameter();
                m_label.Text = impactRelative.ToString("F2");

                // R e d
                ptsRay_Red = RayRoute(ray_source_1, ray_angle, 0);

                // O r a n g e
                ptsRay_Orange = RayRoute(new PointF(xx, yy1 + yy), ray_angle, 1);

                // Y e l l o w
                ptsRay_Yellow = RayRoute(new PointF(xx, yy1 + 2 * yy), ray_angle, 2);

                // G r e e n
                ptsRay_Green = RayRoute(new PointF(xx, yy1 + 3 * yy), ray_angle, 3);

                // C y a n
                ptsRay_Cyan = RayRoute(new PointF(xx, yy1 + 4 * yy), ray_angle, 4);

                // B l u e
                ptsRay_Blue = RayRoute(new PointF(xx, yy1 + 5 * yy), ray_angle, 5);

                // V i o l e t
                ptsRay_Violet = RayRoute(new PointF(xx, yy1 + 6 * yy), ray_angle, 6);
            }
        }

        // ray route for one colour (index iDroplet)
        public List<PointF> RayRoute(PointF ptSource, double angleSource, int iDroplet)
        {
            Circle_Unicoloured drop = circle[iDroplet];

            // refractive index
            double refraction_index = indexRefraction_Water_Color[iDroplet];

            // let's make big distance for ray
            double distanceBig = ClientRectangle.Width + ClientRectangle.Height;

            // results
            PointF ptDrop = drop.Center, A1 = default(PointF), A2 = default(PointF);
            float radDrop = drop.Radius, yDegrDrop = 70;

            OpticalBorder[] borders = new OpticalBorder[3];
            List<PointF> ptsTmp = new List<PointF>();

            // let's start
            // let's make two crossing point (left and right ones)
            PointF ptRightEnd;
            ptsTmp.Add(ptSource);
            ptRightEnd = Auxi_Geometry.PointToPoint(ptSource, angleSource, distanceBig);

            // the ray misses the drop
            if (Auxi_Geometry.Distance_PointSegment(ptDrop, ptSource, ptRightEnd) > radDrop)
            {
                ptsTmp.Add(ptRightEnd);
            }
            else
            {
                // crossing the drop
                Auxi_Geometry.Crossing_LineCircle(ptSource, ptRightEnd, ptDrop, radDrop, ref A1, ref A2);

                // only "right here" crossing to ray source
                PointF pt1 = Auxi_Geometry.Distance(ptSource, A1) < Auxi_Geometry.Distance(ptSource, A2) ? A1 : A2;
                ptsTmp.Add(pt1);

                double rDrop1 = drop.Tangent(pt1);
                // orientation is important: entered border (refraction index)/(reflection index)
                borders[0] = new OpticalBorder("Border_0", pt1, rDrop1, yDegrDrop, indexRefraction_Air, refraction_index);

                // interaction
                RayBorderInteraction result_1 = borders[0].Interaction(ptSource, angleSource, distanceBig);

                // 1
                if (result_1.InteractionType == InteractionType.Refraction)
                {
                    double outAngle = result_1.AngleOut;
                    ptRightEnd = Auxi_Geometry.PointToPoint(pt1, outAngle, distanceBig);

                    Auxi_Geometry.Crossing_LineCircle(pt1, ptRightEnd, ptDrop, radDrop, ref A1, ref A2);

                    // pt1 already lies on the circle, so one intersection is at or next to pt1.
                    // The farther one is the point where the ray meets the back of the drop.
                    PointF pt2 = Auxi_Geometry.Distance(pt1, A1) > Auxi_Geometry.Distance(pt1, A2) ? A1 : A2;
                    ptsTmp.Add(pt2);

                    double rDrop2 = drop.Tangent(pt2);

                    borders[1] = new OpticalBorder("Border_1", pt2, rDrop2, yDegrDrop, indexRefraction_Air, refraction_index);

                    // 2
                    RayBorderInteraction result_2 = borders[1].Interaction(pt1, outAngle, distanceBig);


                    // if there is a refraction once again
                    if (result_2.InteractionType == InteractionType.Refraction)
                    {
                        // At the back surface the interaction reports refraction, but the route
                        // follows the reflected direction, which stays inside the drop and leads
                        // to the exit point.
                        double reflection_angle = borders[1].Angle_Reflection(outAngle);
                        ptRightEnd = Auxi_Geometry.PointToPoint(pt2, reflection_angle, distanceBig);

                        Auxi_Geometry.Crossing_LineCircle(pt2, ptRightEnd, ptDrop, radDrop, ref A1, ref A2);
                        // Same rule as for pt2: the farther intersection from pt2 is the exit
                        // point.
                        PointF pt3 = Auxi_Geometry.Distance(pt2, A1) > Auxi_Geometry.Distance(pt2, A2) ? A1 : A2;
                        ptsTmp.Add(pt3);

                        double rDrop3 = drop.Tangent(pt3);
                        borders[2] = new OpticalBorder("Border_2", pt3, rDrop3, yDegrDrop, indexRefraction_Air, refraction_index);

                        // 3
                        RayBorderInteraction result = borders[2].Interaction(pt2, reflection_angle, distanceBig);

                        // if there is a refraction once again
                        if (result.InteractionType == InteractionType.Refraction)
                        {
                            double out_angle = result.AngleOut;
                            ptRightEnd = Auxi_Geometry.PointToPoint(pt3, out_angle, distanceBig);
                            ptsTmp.Add(ptRightEnd);

                            // crossing of the incoming and the outgoing rays
                            PointF ptCross;
                            // This is reached only by a full route: 0 source, 1 entry, 2 back
                            // surface, 3 exit, 4 far end. The incoming line is 0-1 and the
                            // outgoing line is 3-4.
                            Auxi_Geometry.Line_Crossing(ptsTmp[0], ptsTmp[1], ptsTmp[3], ptsTmp[4], out ptCross);
                            // main angle
                            double anglebetweenLines = 180 - Auxi_Convert.RadianToDegree(Auxi_Geometry.AngleBetweenLines(ptsTmp[0], ptCross, ptsTmp[4]));

                            // Row iDroplet, column 1 holds this colour's angle. Rows follow the
                            // Red..Violet order in ListAngles_default_view.
                            listAngles.Subitem(iDroplet, 1, anglebetweenLines.ToString("F2"));
                        }
                    }
                }
            }


            return ptsTmp;
        }

        #endregion

        #region MenuHandling

        //-----------circle
        /// <summary>
        /// Click menuOnCircle_Color
        /// </summary>
        private void Click_miColor_Circle(object sender, EventArgs e)
        {
            // creating ColorDialog
            ColorDialog clrdlg = new ColorDialog();

            // predefined value
            clrdlg.Color = circlePressed.Color;	// current value

            // before showing dialog
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                // All droplets take the same colour. Only circle[0]'s colour is saved, and the
                // others copy it on restore.
                for (int i = 0; i < 7; i++)
                {
                    // setting the new Color (dialog result)
                    circle[i].Color = clrdlg.Color;
                }

                // renewing the graphical objects
                Invalidate();
            }
        }

        //-----------listAngles
        /// <summary>
        /// Click menuOnListView_Modify
        /// </summary>
        private void Click_miModify_ListView(object sender, EventArgs e)
        {
            // modeless dialog
            listAngles.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
        }

        /// <summary>
        /// parameters changed in a tuning dialog
        /// </summary>
        private void ParamsChanged(object sender, EventArgs ea)
        {
            // renewing the graphical objects
            Invalidate();
        }

        /// <summary>
        /// Click menuOnListView_Default_View
        /// </summary>
        private void Click_miDefaultView_ListView(object sender, EventArgs e)
        {
            // only list of angles
            ListAngles_default_view(listAngles.Location);

            // let's calculate all possible routes
            AllRoutes();

            // renew
            RenewMover();
        }

        //-----------m_label
        /// <summary>
        /// Click menuOnLabel_Modify
        /// </summary>
        private void Click_miModify_Label(object sender, EventArgs e)
        {
            m_label.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
        }

        //-----------cmntPressed
        private void Click_miFont_Cmnt(object sender, EventArgs e)
        {
            FontDialog fnt_dlg = new FontDialog();
            fnt_dlg.Font = cmntPressed.Font;
            if (fnt_dlg.ShowDialog() == DialogResult.OK)
            {
                // renewing in answer to the Dialog results
                cmntPressed.Font = fnt_dlg.Font;
                Invalidate();
            }
        }

        /// <summary>
        /// Click menuOnComment_Color
        /// </summary>
        private void Click_miColor_Cmnt(object sender, EventArgs e)
        {
            ColorDialog clr_dlg = new ColorDialog();

            // as default
            clr_dlg.Color = cmntPressed.Color;
            if (clr_dlg.ShowDialog() == DialogResult.OK)
            {
                // renewing in answer to the Dialog results
                cmntPressed.Color = clr_dlg.Color;
                Invalidate();
            }
        }

        //-----------flashlight
        private void Opening_menuOnFlashlight(object sender, CancelEventArgs e)
        {
            ToolStripItemCollection coll = menuOnFlashlight.Items;

            // checked if true
            (coll["miHor_Flashlight"] as ToolStripMenuItem).Checked = flash_light.Horizontal;
            (coll["miVer_Flashlight"] as ToolStripMenuItem).Checked = flash_light.Vertical;
        }

        // Click menuOnFlashlight_Set_Angle
        private void Click_miSetAngle_Flashlight(object sender, EventArgs e)
        {
            // The value is limited to -180..180 degrees and shown with three decimals.
            Form_Set_Value frmAngle = new Form_Set_Value("Set angle (degrees)", flash_light.Angle_Degree, -180, 180, "F3", "From [-180, 180] range", PointToScreen(ptMouse_Up));
            if (DialogResult.OK == frmAngle.ShowDialog())
            {
                flash_light.Angle_Degree = frmAngle.NewValue;

                // check if a new value is admissible
                CheckProposedConfiguration();
            }
        }

        /// <summary>
        /// ForbiddenPlacement reads mover.ReleasedSource. After a menu command this is still the
        /// object whose right-button release opened the menu, here the flashlight, so an overlap
        /// sends the flashlight back to its saved position.
        /// </summary>
        private void CheckProposedConfiguration()
        {
            bool flagConfig = ForbiddenPlacement();
            // Routes and the mover are rebuilt whether or not the placement was rolled back. The
            // message comes after, so the form already shows the final state.
            AllRoutes();
            RenewMover();
            if (flagConfig)
            {
                MessageBox.Show("Operation is blocked because of the overlapping", "Not allowed at this point", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        // Click menuOnFlashlight_Horz
        private void Click_miHor_Flashlight(object sender, EventArgs e)
        {
            flash_light.Horizontal = true;

            // check if a new value is admissible
            CheckProposedConfiguration();
        }

        // Click menuOnFlashlight_Vert
        private void Click_miVer_Flashlight(object sender, EventArgs e)
        {
            flash_light.Vertical = true;

            // check if a new value is admissible
            CheckProposedConfiguration();
        }

        //--------- info
        /// <summary>
        /// Click menuOnInfo_Modify
        /// </summary>
        private void Click_miModify_Info(object sender, EventArgs e)
        {
            info.ParametersDialog(this, ParamsChanged, PointToScreen(ptMouse_Up));
        }

        // ------------Click menuOnEmpty_Font on EMPTY space
        private void Click_miFont(object sender, EventArgs e)
        {
            // creating FontDialog
            FontDialog fnt_dlg = new FontDialog();

            // default - current font
            fnt_dlg.Font = fntSelected;

            // before showing dialog
            if (fnt_dlg.ShowDialog() == DialogResult.OK)
            {
                // setting the new Font (dialog result)
                fntSelected = fnt_dlg.Font;

                // whole thing consists of not small items
                // so, the font concerns all of them
                listAngles.Font = fntSelected;
                // The font applies to the label, the list and the info, but not to comments.
                m_label.Font = fntSelected;
                info.Font = fntSelected;

                // renewing the graphical objects
                Invalidate();
            }
        }

        /// <summary>
        /// Click menuOnEmpty_Default_View
        /// </summary>
        private void Click_miDefaultView(object sender, EventArgs e)
        {
            // new start
            DefaultView();

            // let's calculate all possible routes
            AllRoutes();

            // renew
            RenewMover();
        }

        #endregion

        #region File
        /// <summary>
        /// Save Form_RainbowExplanation parameters into registry
        /// </summary>
        private void SaveIntoRegistry()
        {
            // A per-form subkey under the program's main registry key.
            string nameReg = Form_Main.strRegKey + strAddRegKey;
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.CreateSubKey(nameReg);

                // if key has opened, let's write all
                if (key != null)
                {
                    // Six strings: version, client width, client height, font name, size in
                    // points, style as int. RestoreFromRegistry checks this count and these
                    // positions.
                    string[] strsMain ={
					 m_version.ToString(),
					 ClientSize.Width.ToString(),
					 ClientSize.Height.ToString(),
                     fntSelected.Name.ToString(), 
					 fntSelected.SizeInPoints.ToString(), 
					 ((int)fntSelected.Style).ToString()};

                    // value setting
                    key.SetValue(nameMain, strsMain, RegistryValueKind.MultiString);

                    // graphical objects
                    info.IntoRegistry(key, 	"Info");
                    // Only circle[0] is saved, because the others are always derived from it on
                    // restore.
                    circle[0].IntoRegistry(key, "0");
                    flash_light.IntoRegistry(key, "1");
                    m_label.IntoRegistry(key, "m_label");
                    listAngles.IntoRegistry(key, "listAngles");

                }

            }
            catch { }
            finally
            {
                // The key is closed even when a write throws.
                if (key != null) key.Close();
            }
        }

        /// <summary>
        /// Setup of Start Form parameters from registry
        /// </summary>
        private void RestoreFromRegistry()
        {
            string nameReg = Form_Main.strRegKey + strAddRegKey;
            RegistryKey key = null;
            try
            {
                // A missing key gives null, which also leads to the default view.
                key = Registry.CurrentUser.OpenSubKey(nameReg);

                // if key has opened, let's read all
                if (key != null)
                {
                    // A value that is not a multi-string throws on this cast. The catch then
                    // leaves bRestored false.
                    string[] strsMain = (string[])key.GetValue(nameMain);
                    // Restoring requires exactly six strings, matching SaveIntoRegistry, and a
                    // version of at least 801. Anything else leaves bRestored false and the
                    // default view is built.
                    if (strsMain != null && strsMain.Length == 6 && Convert.ToInt32(strsMain[0]) >= 801)
                    {
                        // strsMain[1..2] hold the client size and strsMain[3..5] hold the font, in
                        // the order written by SaveIntoRegistry.
                        ClientSize = Auxi_Convert.ToSize(strsMain, 1);
                        fntSelected = Auxi_Convert.ToFont(strsMain, 3);

                        // graphical objects
                        info = Info_Resizable.FromRegistry(this, mover, key, "Info");
                        // Only the top droplet is stored. The other six are rebuilt from its
                        // centre and colour at the fixed 40-pixel pitch.
                        circle[0] = Circle_Unicoloured.FromRegistry(this, mover, key, "0");
                        flash_light = Flashlight.FromRegistry(this, mover, key, "1");
                        m_label = Label_GR.FromRegistry(this, mover, key, "m_label");
                        listAngles = ListView_GR.FromRegistry(this, mover, key, "listAngles");

                        // proceeding
                        if (fntSelected == null || info == null || circle[0] == null || flash_light == null || m_label == null || listAngles == null) return;

                        // other circles
                        PointF ptCircle = circle[0].Center;
                        Color clrCircle = circle[0].Color;
                        for (int i = 1; i < 7; i++)
                        {
                            circle[i] = new Circle_Unicoloured(this, mover, new PointF(ptCircle.X, ptCircle.Y + i * (2 * radCircles + dyCirclesSpace)), radCircles, clrCircle);
                            circle[i].Resizable = circle[0].Resizable;
                        }

                        // This is set only after every object is read and the other circles are
                        // rebuilt.
                        bRestored = true;
                    }
                }
            }
            catch { }
            finally
            {
                if (key != null) key.Close();
            }
        }
        #endregion

    }
}
