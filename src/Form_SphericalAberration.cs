/*
 * Models a band of parallel rays reflecting inside a concave mirror and tabulates where each
 * reflected ray passes relative to the focal point. On load, the form either restores its state
 * from the registry or builds a default layout. It then sizes the ray array, traces every route
 * and registers all draggable objects with the mover. Mouse handlers forward presses to the caught
 * object and re-trace the routes on every drag step. A short right click assigns a context menu,
 * and that assignment raises OnContextMenuChanged, which shows the menu. Any change of ray count
 * must run PrepareRaysArray before AllRoutes, because AllRoutes writes one route per ray into
 * m_Rays.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System;

using MoveGraphLibrary;
using Microsoft.Win32;
using System.ComponentModel;

namespace GeometricOptics {
    /// <summary>
    /// Представляет модель сферической аберрации вогнутого зеркала при падении на него параллельных лучей.
    /// </summary>
    public partial class Form_SphericalAberration: Form {
        /// <summary>
        /// Appended to Form_Main.strRegKey to build the subkey path used by both SaveIntoRegistry
        /// and RestoreFromRegistry.
        /// </summary>
        private const string strAddRegKey = "Form_SphericalAberration";
        /// <summary>
        /// Name of the multi-string value holding the 14 form-level settings; the objects are
        /// stored under their own names in the same key.
        /// </summary>
        private const string nameMain = "MainParams";

        /// <summary>
        /// Saved as the first item; RestoreFromRegistry ignores saved data whose first item
        /// differs, so a change in the layout of the saved strings should come with a new number
        /// here.
        /// </summary>
        private int m_version = 801;
        private Mover mover;
        /// <summary>
        /// The press point serves two purposes: OnMouseUp compares it with the release point to
        /// tell a click from a drag, and OnContextMenuChanged opens the menu there.
        /// </summary>
        private Point ptMouse_Down;
        /// <summary>
        /// Parameter dialogs opened from the context menus are placed at this release point.
        /// </summary>
        private Point ptMouse_Up;
        private Mirror_Concave mirror;
        private ParallelRaysSource sourceRays;
        private ListView_GR listMirror;
        private ListView_GR listRays;
        /// <summary>
        /// Set in OnMouseDown only when a list was caught; the list menu items act on whichever
        /// list this holds.
        /// </summary>
        private ListView_GR listPressed;
        /// <summary>
        /// One route per ray: source point, first hit on the mirror, any further hits, then a far
        /// end point. A ray that misses the mirror has an empty list. The array length must equal
        /// sourceRays.RaysNumber.
        /// </summary>
        private List<PointF>[] m_Rays;
        /// <summary>
        /// In OnPaint, penReflection draws only segment index 1 of each route, and this pen draws
        /// all other segments.
        /// </summary>
        private Pen penRay = new Pen(Color.Red);
        private Pen penReflection = new Pen(Color.Blue);
        private Font fntSelected;
        private Info_Resizable info;
        /// <summary>
        /// Stays false until OnLoad finishes, so RenewMover does not invalidate during start-up.
        /// </summary>
        private bool bAfterInit;
        /// <summary>
        /// Set only when RestoreFromRegistry has rebuilt every object; otherwise OnLoad builds the
        /// default view.
        /// </summary>
        private bool bRestored;
        private string txtInfo =
            "Rays source area can be changed" + "\n" +
            "by moving its upper and lower ends." + "\n" +
            "The number of rays can be changed" + "\n" +
            "through menu on the source of rays." + "\n" +
            "Menu can be called at any place.";

        public Form_SphericalAberration() {
            this.InitializeComponent();

            // The mover is created here because both DefaultView and the FromRegistry calls pass
            // it to every object they build.
            this.mover = new Mover(this);
            this.fntSelected = this.Font;
        }
        private void OnLoad(object sender, System.EventArgs e) {
            this.RestoreFromRegistry();
            if(!this.bRestored) {
                this.DefaultView();
            }
            // The array can only be sized after restore or default view, because the ray count
            // comes from sourceRays.
            this.PrepareRaysArray();
            this.AllRoutes();
            this.RenewMover();
            this.bAfterInit = true;
        }
        /// <summary>
        /// Allocates one empty list per ray, e.g. 6 rays give 6 lists; AllRoutes then replaces each
        /// list with a traced route.
        /// </summary>
        private void PrepareRaysArray() {
            int cnt = this.sourceRays.RaysNumber; ;
            this.m_Rays = new List<PointF>[cnt];
            for(int i = 0; i < cnt; i++) {
                this.m_Rays[i] = new List<PointF>();
            }
        }
        private void OnFormClosing(object sender, FormClosingEventArgs e) {
            // Open tuning forms are closed before the state is written to the registry.
            this.CloseTuningForms();
            this.SaveIntoRegistry();
        }
        /// <summary>
        /// Replaces every object with a new one. Afterwards the caller must run PrepareRaysArray,
        /// AllRoutes and RenewMover, as OnLoad and Click_miDefaultView do. Info is built first
        /// because the mirror table is placed from info.Right, and the mirror comes before the
        /// source and rays table, which use its center and RectAround.
        /// </summary>
        private void DefaultView() {
            var s = new Spaces(this);
            this.info = new Info_Resizable(this, this.mover, new PointF(s.FormSideSpace, s.FormTopSpace), this.txtInfo, this.fntSelected);
            this.info.BackColor = Color.LightYellow;
            // This fixed size overrides the designer's client size whenever the default view is
            // built.
            this.ClientSize = new Size(900, 750);
            this.mirror = new Mirror_Concave(this, this.mover, new PointF(780, 320), 570, 420, 0.0, Color.LightBlue);
            this.mirror.Thickness = 25.0;
            this.mirror.Rotatable = false;
            this.mirror.Font_PointNames = this.fntSelected;
            this.mirror.ShowAuxiLines_All = false;
            this.mirror.ShowAxis = true;
            this.mirror.ShowNames_All = false;
            this.mirror.ShowMarks_All = false;
            this.mirror.ShowMark_F = true;
            this.mirror.ShowName_F = true;
            //
            float yCenter = this.mirror.Center.Y;
            // The source is a vertical segment 240 long at x = 200, centred on the mirror's center
            // height, so default rays lie symmetrically about the axis.
            this.sourceRays = new ParallelRaysSource(this, this.mover, new PointF(200, yCenter - 120), new PointF(200, yCenter + 120), 6);
            this.sourceRays.Rotatable = false;

            // Столбцы начинаются от верхнего левого угла.
            this.ListMirror_default_view(new PointF(this.info.Right + 170, 20));
            // The rays table is placed 10 pixels below the mirror's bounding rectangle.
            this.ListRays_default_view(new PointF(100, this.mirror.RectAround.Bottom + 10));
        }
        private void ListMirror_default_view(PointF ptLT) {
            // Столбцы начинаются от верхнего левого угла.
            string[] colHead = { "Mirror", "   " };
            // Captions and values alternate, giving five two-cell rows; e.g. R = 600 shows focal
            // length 300.00, and sagitta 30 shows ratio 0.050.
            string[] listRows = {
                "Radius of curvature (R)", this.mirror.RadiusCurvature.ToString("F2"),
                "Mirror diameter", this.mirror.Diameter.ToString("F2"),
                "Sagitta (s)", this.mirror.Sagitta.ToString("F2"),
                "s / R ratio", (this.mirror.Sagitta/this.mirror.RadiusCurvature).ToString("F3"),
                "Focal length (f = R/2)", (this.mirror.RadiusCurvature/2).ToString("F2") };
            // Both tables use the selected font enlarged by 15 percent.
            Font fntList = Auxi_Common.FontZoomed(this.fntSelected, 1.15);
            this.listMirror = new ListView_GR(this, this.mover, new RectangleF(ptLT.X, ptLT.Y, 300, 200), colHead, fntList, listRows, this.fntSelected, -1);
            this.listMirror.MaximumHeightLimit = ListMaxHeight.None;
            this.listMirror.OptimalHeight();
            this.listMirror.OptimalWidth();
            // The width is reset to the sum of the columns plus 20 so the fitted columns show
            // fully.
            this.listMirror.Width = this.listMirror.ColumnsSumWidth + 20;
            this.listMirror.ShowVerGrid = true;
        }
        /// <summary>
        /// Rewrites column 1 of rows 0 to 4 using the same formulas and formats as
        /// ListMirror_default_view; the row order here must match listRows there.
        /// </summary>
        public void ListMirrorUpdate() {
            this.listMirror.Subitem(0, 1, this.mirror.RadiusCurvature.ToString("F2"));
            this.listMirror.Subitem(1, 1, this.mirror.Diameter.ToString("F2"));
            this.listMirror.Subitem(2, 1, this.mirror.Sagitta.ToString("F2"));
            this.listMirror.Subitem(3, 1, (this.mirror.Sagitta / this.mirror.RadiusCurvature).ToString("F3"));
            this.listMirror.Subitem(4, 1, (this.mirror.RadiusCurvature / 2.0).ToString("F2"));
        }
        /// <summary>
        /// Each column is as wide as its measured header plus 6, and the list is as wide as the
        /// column sum plus 20. The list is built with no rows, so FillRaysList must fill it
        /// afterwards.
        /// </summary>
        private void ListRays_default_view(PointF ptLT) {
            // Столбцы начинаются от верхнего левого угла.
            string[] listHead = { "Rays from\ntop to bottom", 
                                  "Ray distance\nfrom\nprincipal axis",
                                  "Horizontal deviation\nfrom focal point\non axis (dX)",
                                  "Relative horizontal\ndeviation (dX / f)",
                                  "Vertical deviation\nfrom focal point" };
            var fntList = Auxi_Common.FontZoomed(this.fntSelected, 1.15);
            SizeF[] sizes = Auxi_Geometry.Strings_Measure(this, listHead, fntList);
            float[] fWidth = new float[sizes.Length];
            for(int i = 0; i < fWidth.Length; i++) {
                fWidth[i] = sizes[i].Width + 6;
            }
            float fWidthAll = 0;
            for(int i = 0; i < fWidth.Length; i++) {
                fWidthAll += fWidth[i];
            }
            fWidthAll += 20;
            this.listRays = new ListView_GR(this, this.mover, new RectangleF(ptLT.X, ptLT.Y, fWidthAll, 160), listHead, fntList, null, this.fntSelected, -1);
            for(int i = 0; i < fWidth.Length; i++) {
                this.listRays.SetColumnWidth(i, fWidth[i]);
            }
        }
        /// <summary>
        /// Clears the mover and registers the current objects again; it is required after any
        /// object is replaced, because otherwise the mover would still hold the old ones.
        /// </summary>
        public void RenewMover() {
            this.mover.Clear();
            this.mirror.IntoMover(this.mover, 0);
            this.sourceRays.IntoMover(this.mover, 0);
            this.listMirror.IntoMover(this.mover, 0);
            this.listRays.IntoMover(this.mover, 0);
            this.info.IntoMover(this.mover, 0);
            if(this.bAfterInit) {
                this.Invalidate();
            }
         }
        /// <summary>
        /// Mirror and source are painted first and the tables and info last, so they sit above the
        /// rays. Routes with fewer than two points are skipped. A route [S, P1, P2, E] draws S–P1
        /// and P2–E with penRay and P1–P2 with penReflection.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e) {
            var grfx = e.Graphics;
            this.mirror.Draw(grfx);
            this.sourceRays.Draw(grfx);
            for(int j = 0; j < this.m_Rays.Length; j++) {
                if(this.m_Rays[j].Count >= 2) {
                    var ptsRay = this.m_Rays[j];
                    for(int i = 0; i < ptsRay.Count-1; i++) {
                        if(i == 1) {
                            grfx.DrawLine(this.penReflection, ptsRay[i], ptsRay[i + 1]);
                        } else {
                            grfx.DrawLine(this.penRay, ptsRay[i], ptsRay[i + 1]);
                        }
                    }
                }
            }
            this.listMirror.Draw(grfx);
            this.listRays.Draw(grfx);
            this.info.Draw(grfx);
        }

        /// <summary>
        /// Forwards the press to the caught object by its type. ContextMenuStrip is cleared on
        /// every press, so assigning a menu on release counts as a change even when it is the same
        /// menu as last time.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e) {
            this.ptMouse_Down = e.Location;
            if(this.mover.Catch(e.Location, e.Button)) {
                var caughtSource = this.mover.CaughtSource;
                int node = this.mover.CaughtNode;
                if(caughtSource is Mirror_Concave) {
                    this.mirror.Press(e.Location, e.Button, node);
                } else if(caughtSource is ParallelRaysSource) {
                    this.sourceRays.Press(e.Location, e.Button, node);
                } else if(caughtSource is ListView_GR) {
                    this.listPressed = caughtSource as ListView_GR;
                    this.listPressed.Press(e.Location, e.Button, node);
                }
                else if(caughtSource is Info_Resizable) {
                    this.info.Press(e.Location, e.Button, node);
                }
            }
            this.ContextMenuStrip = null;
        }
        /// <summary>
        /// A right release within 3 pixels of the press counts as a click and picks a menu; a press
        /// at (100,100) released at (102,102) is about 2.83 away and qualifies. A left release
        /// checks placement.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e) {
            this.ptMouse_Up = e.Location;
            double dDistance = Auxi_Geometry.Distance(this.ptMouse_Down, this.ptMouse_Up);
            // The mover returns these values, but this form uses only ReleasedSource.
            int iObject; int iNode; // В данном проекте не нужны
            if(this.mover.Release(out iObject, out iNode)) {
                var rlsdSource = this.mover.ReleasedSource;
                if(e.Button == MouseButtons.Left) {
                    // When the placement is forbidden, the released source or mirror has been
                    // moved back, so routes are traced again and the form repainted.
                    if(this.ForbiddenPlacement()) // Если сработало, надо выровнять источник или зеркало в соответствии с сохранённой позицией
                    {
                        this.AllRoutes();
                        this.Invalidate();
                    }
                }
                else if(e.Button == MouseButtons.Right && dDistance <= 3) {
                    if(rlsdSource is ParallelRaysSource) {
                        this.ContextMenuStrip = this.menuOnSource;
                    } else if(rlsdSource is Mirror_Concave) {
                        this.ContextMenuStrip = this.menuOnMirror;
                    } else if(rlsdSource is ListView_GR) {
                        this.ContextMenuStrip = this.menuOnListView;
                    } else if(rlsdSource is Info_Resizable) {
                        this.ContextMenuStrip = this.menuOnInfo;
                    }
                }
            } else if(e.Button == MouseButtons.Right && dDistance <= 3) {
                // A right click where the mover caught nothing opens the general menu.
                this.ContextMenuStrip = this.menuOnEmpty;
            }
        }
        /// <summary>
        /// Move returns true only while an object is being dragged. The mirror table is refreshed
        /// only when the mirror is dragged, but routes are re-traced for any dragged object.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e) {
            if(this.mover.Move(e.Location)) {
                var caughtSource = this.mover.CaughtSource;
                if(caughtSource is Mirror_Concave) {
                    this.ListMirrorUpdate();
                }
                this.AllRoutes();
                this.Invalidate();
            }
        }
        /// <summary>
        /// Closes open tuning forms and shows the new menu at the press point in screen
        /// coordinates; clearing the property to null raises this too but does nothing.
        /// </summary>
        private void OnContextMenuChanged(object sender, EventArgs e) {
            if(this.ContextMenuStrip != null) {
                this.CloseTuningForms();
                this.ContextMenuStrip.Show(this.PointToScreen(this.ptMouse_Down));
            }
        }

        /// <summary>
        /// Closes the tuning forms of both tables, the info and the mirror.
        /// </summary>
        private void CloseTuningForms() {
            this.listMirror.CloseTuningForm();
            this.listRays.CloseTuningForm();
            this.info.CloseTuningForm();
            this.mirror.CloseTuningForm();
        }

        /// <summary>
        /// Проверка допустимости позиции только что перемещённого объекта.
        /// Источник просто не пускает на правую часть поля, запрещённую для него.
        /// </summary>
        public bool ForbiddenPlacement() {
            // The forbidden zone runs from the mirror's Point_A x to the right client edge over
            // the full height. For example, with Point_A.X = 600, a source whose rectangle reaches
            // x = 610 overlaps it. Only a released source or mirror is moved back, but the result
            // is true whatever was released.
            bool bForbidden = false;
            var rlsdSource = this.mover.ReleasedSource;
            if(RectangleF.Intersect(this.sourceRays.RectAround, RectangleF.FromLTRB(this.mirror.Point_A.X, 0, this.ClientSize.Width, this.ClientSize.Height)) != RectangleF.Empty) {
                if(rlsdSource is ParallelRaysSource) {
                    this.sourceRays.MoveToSavedPosition();
                } else if(rlsdSource is Mirror_Concave) {
                    this.mirror.MoveToSavedPosition();
                }
                bForbidden = true;
            }
            return bForbidden;
        }
        // Menu on source
        private void Opening_menuOnSource(object sender, CancelEventArgs e) {
            // Checked only when the source's middle y exactly equals the mirror center y, as after
            // Click_miAxiallyAligned.
            var items = this.menuOnSource.Items;
            ((ToolStripMenuItem)items["miAxiallyAligned"]).Checked = Auxi_Geometry.Middle(this.sourceRays.RectAround).Y == this.mirror.Center.Y;
        }
        /// <summary>
        /// Item i stands for i + MinimumRays rays, so the dropdown order must start at that
        /// minimum. An item is disabled when the source is shorter than the length required for its
        /// count, and the current count is checked.
        /// </summary>
        private void DropDownOpening_miRays(object sender, EventArgs e) {
            var miRays = (ToolStripMenuItem)sender;
            var miNumber = miRays.DropDownItems;
            for(int i = 0; i < miNumber.Count; i++) {
                int nRays = i + ParallelRaysSource.MinimumRays;
                miNumber[i].Enabled = this.sourceRays.BaseLength >= ParallelRaysSource.MinimumLengthByRays(nRays);
                ((ToolStripMenuItem)miNumber[i]).Checked = this.sourceRays.RaysNumber == nRays;
            }
        }
        // Rays number
        private void Click_miRays_2(object sender, EventArgs e) {
            this.SetRays(2);
        }
        private void Click_miRays_3(object sender, EventArgs e) {
            this.SetRays(3);
        }
        private void Click_miRays_4(object sender, EventArgs e) {
            this.SetRays(4);
        }
        private void Click_miRays_5(object sender, EventArgs e) {
            this.SetRays(5);
        }
        private void Click_miRays_6(object sender, EventArgs e) {
            this.SetRays(6);
        }
        private void Click_miRays_7(object sender, EventArgs e) {
            this.SetRays(7);
        }
        private void Click_miRays_8(object sender, EventArgs e) {
            this.SetRays(8);
        }
        /// <summary>
        /// The count is clamped into the MinimumRays..MaximumRays range, then the array is resized,
        /// routes traced and the mover rebuilt, which also repaints.
        /// </summary>
        private void SetRays(int nRays) {
            nRays = Math.Min(Math.Max(ParallelRaysSource.MinimumRays, nRays), ParallelRaysSource.MaximumRays);
            this.sourceRays.RaysNumber = nRays;
            this.PrepareRaysArray();
            this.AllRoutes();
            this.RenewMover();
        }
        /// <summary>
        /// If the dialog is cancelled, the pen keeps its colour.
        /// </summary>
        private void Click_miColor_Source(object sender, EventArgs e) {
            var dlgColor = new ColorDialog();
            dlgColor.Color = this.penRay.Color;
            if(dlgColor.ShowDialog() == DialogResult.OK) {
                this.penRay.Color = dlgColor.Color;
                this.Invalidate();
            }
        }
        private void Click_miColor_Reflection(object sender, EventArgs e) {
            var dlgColor = new ColorDialog();
            dlgColor.Color = this.penReflection.Color;
            if(dlgColor.ShowDialog() == DialogResult.OK) {
                this.penReflection.Color = dlgColor.Color;
                this.Invalidate();
            }
        }
        private void Click_miAxiallyAligned(object sender, EventArgs e) {
            var locSource = this.sourceRays.Location;
            // Sets the source's Location y to center.Y minus half of BaseLength and keeps x; e.g.
            // center.Y 320 and length 240 give 200.
            this.sourceRays.Location = new PointF(locSource.X, this.mirror.Center.Y - (float)(this.sourceRays.BaseLength/2));
            this.AllRoutes();
            this.RenewMover();
        }
        // Menu On Mirror
        private void Click_miModify_Mirror(object sender, EventArgs e) {
            // Opens the mirror's dialog at the release point; its callback only repaints.
            this.mirror.ParametersDialog(this, new EventHandler(this.ParamsChanged), this.PointToScreen(this.ptMouse_Up));
        }
        private void ParamsChanged(object sender, EventArgs ea) {
            this.Invalidate();
        }
        // Menu On ListView
        private void Click_miModify_ListView(object sender, EventArgs e) {
            // Acts on the list caught at the last press, which OnMouseDown stored in listPressed.
            this.listPressed.ParametersDialog(this, new EventHandler(this.ParamsChanged), this.PointToScreen(this.ptMouse_Up));
        }
        private void Click_miDefaultView_ListView(object sender, EventArgs e) {
            // Lists are matched by ID, and only the pressed one is rebuilt, at its current
            // location. The rays table comes back empty and is refilled at once. RenewMover is
            // needed because the list object was replaced.
            if(this.listPressed.ID == this.listRays.ID) {
                this.ListRays_default_view(this.listRays.Location);
                this.FillRaysList();
            } else {
                this.ListMirror_default_view(this.listMirror.Location);
            }
            this.RenewMover();
        }
        // Menu On Info
        private void Click_miModify_Info(object sender, EventArgs e) {
            this.info.ParametersDialog(this, new EventHandler(this.ParamsChanged), this.PointToScreen(this.ptMouse_Up));
        }
        // Menu On Empty
        private void Click_miFont(object sender, EventArgs e) {
            // The chosen font goes to the mirror's point names, both tables and the info; on
            // cancel nothing changes.
            var dlgFont = new FontDialog();
            dlgFont.Font = this.fntSelected;
            if(dlgFont.ShowDialog() == DialogResult.OK) {
                this.fntSelected = dlgFont.Font;
                this.mirror.Font_PointNames = this.fntSelected;
                this.listMirror.Font = this.fntSelected;
                this.listRays.Font = this.fntSelected;
                this.info.Font = this.fntSelected;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Runs the same sequence as OnLoad when nothing was restored.
        /// </summary>
        private void Click_miDefaultView(object sender, EventArgs e) {
            this.DefaultView();
            this.PrepareRaysArray();
            this.AllRoutes();
            this.RenewMover();
        }
        // Other methods
        /// <summary>
        /// Перерасчёт всех маршрутов лучей.
        /// </summary>
        public void AllRoutes() {
            // Traces every ray from its source point along the source's light angle, then
            // refreshes the table. m_Rays must already have RaysNumber entries.
            int cntRays = this.sourceRays.RaysNumber;
            PointF[] aptSource = this.sourceRays.SourcePoints();
            for(int i = 0; i < cntRays; i++) {
                this.m_Rays[i] = this.RayRoute(aptSource[i], this.sourceRays.Angle_Light);
            }
            this.FillRaysList();
        }
        /// <summary>
        /// Builds row-major cell text: a caption, then one cell per remaining column. A route of
        /// fewer than 3 points gets blank cells. Otherwise the reflected segment (points 1 to 2) is
        /// crossed with a horizontal line through the focus and with a vertical one. With focus
        /// (500,320) and a crossing at (490,320), dX is 10.00, and with R = 600 the relative value
        /// is 10/300 = 0.033.
        /// </summary>
        private void FillRaysList() {
            int cntRays = this.sourceRays.RaysNumber;
            int colCount = this.listRays.ColumnsNumber;
            PointF ptF = this.mirror.FocalPoint;
            // Spans x from -2000 to 3000 so the crossing is found anywhere across the form.
            PointF pt_m2000 = new PointF(-2000, ptF.Y);
            PointF pt_3000 = new PointF(3000, ptF.Y);
            PointF pt_vert_0 = new PointF(ptF.X, 0);
            PointF pt_vert_3000 = new PointF(ptF.X, 3000);
            PointF ptCross = new PointF();
            var raysOut = new List<string>();
            for(int i = 0; i < cntRays; i++) {
                raysOut.Add("Ray " + (i + 1));
                if(this.m_Rays[i].Count < 3) { // Empty cells
                    for(int j = 1; j < colCount; j++) {
                        raysOut.Add("  ");
                    }
                }
                else {
                    // The distance from the axis is the vertical gap between the ray's source
                    // point and the focus.
                    raysOut.Add(Math.Abs(m_Rays[i][0].Y - ptF.Y).ToString("F2")); // ray distance
                    if(Auxi_Geometry.Crossing_Segments(pt_m2000, pt_3000, this.m_Rays[i][1], this.m_Rays[i][2], ref ptCross)) {
                        double distCross = Auxi_Geometry.Distance(ptF, ptCross);
                        raysOut.Add(distCross.ToString("F2"));
                        raysOut.Add((distCross / (this.mirror.RadiusCurvature / 2)).ToString("F3"));
                    } else { // Empty cells
                        for(int j = 3; j < 5; j++) {
                            raysOut.Add("  ");
                        }
                    }
                    // Because the line is vertical through the focus, this distance equals the
                    // vertical offset of the crossing.
                    if(Auxi_Geometry.Crossing_Segments(pt_vert_0, pt_vert_3000, this.m_Rays[i][1], this.m_Rays[i][2], ref ptCross)) {
                        double distCross_y = Auxi_Geometry.Distance(ptF, ptCross);
                        raysOut.Add(distCross_y.ToString("F2"));
                    } else { // Empty cells
                        raysOut.Add("  ");
                    }
                }
            }
            this.listRays.RenewText(raysOut.ToArray());
            this.listRays.MaximumHeightLimit = ListMaxHeight.None;
        }
        /// <summary>
        /// Находит маршрут испущенного луча при его отражении от зеркала.
        /// Возвращается список точек маршрута луча.
        /// </summary>
        public List<PointF> RayRoute(PointF ptSource, double angleSource) {
            double angle1, angle2 = angleSource;
            PointF A = this.mirror.Point_A;
            PointF B = this.mirror.Point_B;
            PointF pt2 = Auxi_Geometry.PointToPoint(ptSource, angle2, 2000);
            PointF ptTmp = new PointF(), ptCross = new PointF(), center;
            double radius;
            var ptsRayRoute = new List<PointF>();
            // Проверка условия существования к.л.луча
            if(ptSource.X < A.X && ptSource.Y > A.Y && ptSource.Y < B.Y) {
                ptsRayRoute.Add(ptSource);
                center = this.mirror.Center;
                PointF pt0 = new PointF(), ptN = new PointF();
                radius = this.mirror.RadiusCurvature;
                Auxi_Geometry.Crossing_LineCircle(ptSource, pt2, center, radius, ref pt0, ref ptN);
                if(Auxi_Geometry.OppositeSideOfLine(A, B, ptSource, pt0)) {
                    ptTmp = pt0;
                } else {
                    ptTmp = ptN;
                }
                ptsRayRoute.Add(ptTmp);
                while(true) { // repeat
                    // angle1 is the tangent direction at the hit, and 2·angle1 − angle2 reflects
                    // the ray about it; incoming 0 with tangent π/2 gives π, straight back.
                    angle1 = Auxi_Geometry.Angle(center, ptTmp) - Math.PI / 2;
                    angle2 = 2 * angle1 - angle2;
                    pt2 = Auxi_Geometry.PointToPoint(ptTmp, angle2, 2000);
                    // When the reflected segment crosses chord AB, the ray has left the mirror:
                    // its far end is added and tracing stops.
                    if(Auxi_Geometry.Crossing_Segments(ptTmp, pt2, A, B, ref ptCross)) {
                        ptsRayRoute.Add(pt2);
                        break; // until
                    }
                    Auxi_Geometry.Crossing_LineCircle(ptTmp, pt2, center, radius, ref pt0, ref ptN);
                    // The nearer circle crossing is the current hit itself, so the farther one is
                    // the next hit.
                    if(Auxi_Geometry.Distance(ptTmp, pt0) > Auxi_Geometry.Distance(ptTmp, ptN)) {
                        ptTmp = pt0;
                    } else {
                        ptTmp = ptN;
                    }
                    ptsRayRoute.Add(ptTmp);
                }
            }
            return ptsRayRoute;
        }

        /// <summary>
        /// Save user-defined parameters.
        /// </summary>
        private void SaveIntoRegistry() {
            // Writes 14 strings: version, width, height, font name, size and style, then ARGB for
            // each pen. The index layout must match RestoreFromRegistry. Any exception is
            // swallowed, and the key is closed in finally.
            string keyWhole = Form_Main.strRegKey + strAddRegKey;
            RegistryKey regKey = null;
            try {
                regKey = Registry.CurrentUser.CreateSubKey(keyWhole);
                if(regKey != null) {
                    string[] strData = new string[] { this.m_version.ToString(), this.ClientSize.Width.ToString(), this.ClientSize.Height.ToString(),
                                                      this.fntSelected.Name.ToString(), this.fntSelected.SizeInPoints.ToString(), ((int)this.fntSelected.Style).ToString(),
                                                      this.penRay.Color.A.ToString(), this.penRay.Color.R.ToString(), this.penRay.Color.G.ToString(), this.penRay.Color.B.ToString(),
                                                      this.penReflection.Color.A.ToString(), this.penReflection.Color.R.ToString(), this.penReflection.Color.G.ToString(), this.penReflection.Color.B.ToString() };
                    regKey.SetValue(Form_SphericalAberration.nameMain, strData, RegistryValueKind.MultiString);
                    this.info.IntoRegistry(regKey, "Info");
                    this.mirror.IntoRegistry(regKey, "0");
                    this.sourceRays.IntoRegistry(regKey, "1");
                    this.listMirror.IntoRegistry(regKey, "listMirror");
                    this.listRays.IntoRegistry(regKey, "listRays");
                }
            }
            catch {
            }
            finally {
                if(regKey != null) {
                    regKey.Close();
                }
            }
        }

        /// <summary>
        /// Restore user-defined parameters.
        /// </summary>
        private void RestoreFromRegistry() {
            // Saved data is used only if it has 14 items and the same version; a non-numeric
            // version throws and the exception is swallowed. If any object fails to load, the
            // method returns without setting bRestored, and OnLoad then builds the default view.
            string keyWhole = Form_Main.strRegKey + strAddRegKey;
            RegistryKey regKey = null;
            try {
                regKey = Registry.CurrentUser.OpenSubKey(keyWhole);
                if(regKey != null) {
                    string[] strData = regKey.GetValue(Form_SphericalAberration.nameMain) as string[];
                    if(strData != null && strData.Length == 14 && Convert.ToInt32(strData[0]) == this.m_version) {
                        this.ClientSize = Auxi_Convert.ToSize(strData, 1);
                        this.fntSelected = Auxi_Convert.ToFont(strData, 3);
                        this.penRay.Color = Auxi_Convert.ToColor(strData, 6);
                        this.penReflection.Color = Auxi_Convert.ToColor(strData, 10);
                        // The names used here match those written by SaveIntoRegistry.
                        this.info = Info_Resizable.FromRegistry(this, this.mover, regKey, "Info");
                        this.mirror = Mirror_Concave.FromRegistry(this, this.mover, regKey, "0");
                        this.sourceRays = ParallelRaysSource.FromRegistry(this, this.mover, regKey, "1");
                        this.listMirror = ListView_GR.FromRegistry(this, this.mover, regKey, "listMirror");
                        this.listRays = ListView_GR.FromRegistry(this, this.mover, regKey, "listRays");
                        // Контроль успешности подгрузки
                        if(this.fntSelected == null || this.info == null || this.mirror == null || this.sourceRays == null || this.listMirror == null || this.listRays == null) {
                            return;
                        }
                        this.bRestored = true;
                    }
                }
            }
            catch {
            }
            finally {
                if(regKey != null) {
                    regKey.Close();
                }
            }
        }
    }
}
