/*
 * Lets the user tune how a convex mirror is shown: its thickness, colours, auxiliary lines, and
 * which point names and marks are visible. Every setting is written straight into the
 * Mirror_Convex passed to InitParams, and the Changed event is raised afterwards. The controls are
 * drawn graphical objects, not WinForms controls; they sit in four frames plus a separate checkbox
 * and an info block. A Mover dispatches mouse presses, drags and releases to them. OnLoad either
 * restores the whole layout from the registry or builds a default layout, then syncs the controls
 * from the mirror and fills the mover; OnFormClosing saves the layout back.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GeometricOptics
{
    public partial class Form_Tuning_Mirror_Convex : Form
    {
        /// <summary>
        /// Raised after each setting is pushed into the mirror, whether by a click, a dialog or a
        /// slider drag; subscribers read the new state from the mirror itself.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Appended to Form_Main.strRegKey to form this form's own registry subkey; save and
        /// restore must build the same path.
        /// </summary>
        private const string strAddRegKey = "Form_Tuning_Mirror_Convex";
        private const string nameMain = "Main";

        /// <summary>
        /// Written as the first entry of the "Main" value; on restore, a stored entry that differs
        /// from this value makes the whole saved layout be ignored.
        /// </summary>
        private Int32 m_version = 801;
        /// <summary>
        /// Screen point handed in by the creator, used once in OnLoad to place the form near it.
        /// </summary>
        private Point ptMouseInit;
        /// <summary>
        /// The mirror being tuned; null until InitParams runs, and every sync and change handler
        /// reads or writes it.
        /// </summary>
        private Mirror_Convex mirrorSrc;
        /// <summary>
        /// Holds every movable object on the form; it is rebuilt by RenewMover whenever any object
        /// is replaced.
        /// </summary>
        private Mover mover;
        private Pen penAuxi = new Pen(Color.DarkGray);
        private Point ptMouse_Down;
        private Point ptMouse_Up;
        /// <summary>
        /// Base font for all texts on the form; replaced by the font dialog or by the restored
        /// registry value.
        /// </summary>
        private Font fntSelected;
        /// <summary>
        /// Derived from fntSelected by FontTitleDefault and passed to each new group as its title
        /// font.
        /// </summary>
        private Font fntTitleDefault;
        /// <summary>
        /// The following pressed fields remember the object caught on the last mouse-down, so the
        /// mouse-up and the context-menu handlers can act on it later.
        /// </summary>
        private Button_GR btnPressed;
        private CheckBox_GR chboxPressed;
        private Group_ArbitraryElements groupPressed;
        private Rectangle_CellsInView rectcellsPressed;
        private Comment_ToRectangle cmntPressed;
        private Group_ArbitraryElements groupBody;
        private Group_ArbitraryElements groupAuxiLines;
        private Group_ArbitraryElements groupNames;
        private Group_ArbitraryElements groupMarks;
        /// <summary>
        /// Thickness range that the trackbar spans: coefficient 0 maps to the minimum and
        /// coefficient 1 to the maximum.
        /// </summary>
        private Double minThickness = Mirror_Convex.MinimumThickness;
        private Double maxThickness = Mirror_Convex.MaximumThickness;
        /// <summary>
        /// Cell background brushes; unselected uses the form's back colour and selected marks a
        /// visible name or mark.
        /// </summary>
        private SolidBrush brushCell_Unselected;
        private SolidBrush brushCell_Selected;
        /// <summary>
        /// Letter order here must match the cell indices used in DrawCells_groupNames and the
        /// switch in ChangeShownNames: index 3 is E, 6 is M, and so on.
        /// </summary>
        private String[] strNames = new String[] { "A", "B", "C", "E", "F", "G", "M", "N" };
        private String[] strMarks = new String[] { "A", "B", "C", "E", "F", "G", "M", "N" };
        private Font fntLettersInCells;
        private Color clrLettersInCells;
        private Trackbar_GR trackbar;
        private Button_Drawing btnClr_Body;
        private Button_Drawing btnClr_ReflectiveSide;
        private Button_Drawing btnClr_AuxiLines;
        private CheckBox_GR chboxAxis;
        private CheckBox_GR chbox_LinesToEnds;
        private CheckBox_GR chboxNamesAll;
        private Rectangle_CellsInView cellsNames;
        private Button_Drawing btnFont;
        private Button_Drawing btnClr_Names;
        private CheckBox_GR chboxMarksAll;
        private Rectangle_CellsInView cellsMarks;
        private Button_Drawing btnClr_Marks;
        private CheckBox_GR chbox_SDC;
        private Info_Resizable info;
        /// <summary>
        /// Set at the end of OnLoad; until then RenewMover skips Invalidate.
        /// </summary>
        private Boolean bAfterInit;
        /// <summary>
        /// Set only when RestoreFromRegistry rebuilds every object; otherwise OnLoad builds the
        /// default view.
        /// </summary>
        private Boolean bRestored;
        private String txtInfo = "Trackbar is resizable by its left and right sides.\nRectangle with letters is resizable by its right\nand bottom sides and by the bottom right corner.\nMenu can be called anywhere except buttons,\ntrackbar, and rectangles with letters.";
        /// <summary>
        /// Side in pixels of every square colour and font button.
        /// </summary>
        private Int32 nBtnSize = 30;

        // Constructor.
        public Form_Tuning_Mirror_Convex(Point ptMouseScreen)
        {
            // The designer code creates the context menus and hooks up the mouse, paint, load and
            // closing handlers; the graphical objects are built later in OnLoad.
            InitializeComponent();

            this.ptMouseInit = ptMouseScreen;
            this.mover = new Mover(this);
            // Starting font values; RestoreFromRegistry may replace both fonts before any object
            // is built.
            this.fntSelected = this.Font;
            FontTitleDefault();
            // Unselected cells are filled with the form's own back colour, so an unselected cell
            // looks like empty background.
            this.brushCell_Unselected = new SolidBrush(this.BackColor);
            this.brushCell_Selected = new SolidBrush(Color.LightGreen);
            this.fntLettersInCells = this.Font;
            this.clrLettersInCells = this.ForeColor;
        }

        // Before the form showing.
        public void InitParams(Mirror_Convex mirror_src)
        {
            // Must be called before the form is shown, because OnLoad reads thickness and
            // visibility flags from this mirror.
            this.mirrorSrc = mirror_src;
            // Registers this form with the mirror; OnFormClosing resets the link to null.
            this.mirrorSrc.TuningForm = this;
        }

        // On form loading.
        private void OnLoad(Object sender, EventArgs e)
        {
            // A restore that fails partway leaves bRestored false but may already have replaced
            // the fonts; DefaultView then builds everything anew with those fonts.
            RestoreFromRegistry();
            if (!this.bRestored)
            {
                DefaultView();
            }
            // Even restored controls need this step, because checkbox states and the slider
            // position must reflect the mirror as it is now, not as it was when saved.
            UpdateFormView();

            // Runs while bAfterInit is still false, so no Invalidate is issued during loading.
            RenewMover();
            this.bAfterInit = true;

            // Positions the form relative to the screen point given to the constructor; three
            // quarters of the primary monitor's width and height are passed as the size limits.
            this.Location = Auxi_Common.FormPosition(this, this.ptMouseInit, SystemInformation.PrimaryMonitorSize.Width * 3 / 4, SystemInformation.PrimaryMonitorSize.Height * 3 / 4, 0);
        }

        // On form closing.
        private void OnFormClosing(Object sender, FormClosingEventArgs e)
        {
            // Unregisters from the mirror first, then closes any open parameter dialogs of the
            // elements before the layout is saved.
            this.mirrorSrc.TuningForm = null;
            this.CloseTuningForms();

            SaveIntoRegistry();
        }

        private void FontTitleDefault()
        {
            // Title font is the selected family at 1.15 times its size, bold italic; a 10 point
            // base font gives an 11.5 point title.
            this.fntTitleDefault = new Font(this.fntSelected.FontFamily, this.fntSelected.SizeInPoints * 1.15f, FontStyle.Bold | FontStyle.Italic);
        }

        // Updating formal params by transfer them from the source.
        private void UpdateFormView()
        {
            // Body.
            UpdateBySource_groupBody();

            // Auxiliary lines.
            UpdateBySource_groupAuxiLines();

            // Point names.
            UpdateBySource_groupNames();

            // Point marks.
            UpdateBySource_groupMarks();

            // Sagitta direct change.
            this.chbox_SDC.Checked = this.mirrorSrc.SagittaDirectChange;
        }

        // Default view of the tuning form.
        private void DefaultView()
        {
            // Guards the case where a restore attempt replaced fntSelected with null before
            // failing.
            if (this.fntSelected == null)
            {
                this.fntSelected = this.Font;
            }

            Spaces sp = new Spaces(this, this.fntSelected);
            Single x;

            // Body group.
            x = sp.FormSideSpace;
            // Builds the Body group at a provisional top, then moves it down so its raised title
            // fits under the top margin.
            DefaultView_groupBody(new PointF(x, 30));

            // Auxiliary lines group.
            Single y = sp.VerMin + this.groupBody.TitleProminence;
            // Moving the group through Location carries its elements along.
            this.groupBody.Location = new PointF(x, y);
            // The gap used for this group's top reuses y, the Body group's top margin, added to
            // the Body group's bottom.
            DefaultView_groupAuxiLines(new PointF(x, this.groupBody.Bottom + y));

            // Point names group.
            DefaultView_groupNames(new PointF(Math.Max(this.groupBody.Right, this.groupAuxiLines.Right) + sp.Hor_betweenFrames, this.groupBody.FrameArea.Top));

            // Point marks group.
            DefaultView_groupMarks(new PointF(this.groupNames.Right + sp.Hor_betweenFrames, this.groupNames.FrameArea.Top));

            // Sagitta direct change.
            Single y3 = Math.Max(this.groupNames.Bottom, this.groupMarks.Bottom);
            // The checkbox is first created at a provisional point only to learn its size.
            this.chbox_SDC = new CheckBox_GR(this, this.mover, new PointF(this.chboxNamesAll.Left, y3 + sp.Ver_betweenFrames), "Sagitta direct change\n(by point M)", this.fntSelected);
            // Location and RectAround.Top differ by an offset; adding that offset places the
            // checkbox so that the top of its surrounding rectangle, not its location point, sits
            // one frame gap below the lower of the Names and Marks groups.
            this.chbox_SDC.Location = new PointF(this.chbox_SDC.Left, y3 + sp.Ver_betweenFrames + (this.chbox_SDC.Location.Y - this.chbox_SDC.RectAround.Top));

            // Info.
            this.info = new Info_Resizable(this, this.mover, new PointF(x, Math.Max(this.groupAuxiLines.Bottom, this.chbox_SDC.Bottom) + sp.Ver_betweenFrames), this.txtInfo, this.fntSelected, Color.LightYellow);

            // Size of the form.
            this.ClientSize = Size.Round(new SizeF(Math.Max(Math.Max(this.groupMarks.Right, this.chbox_SDC.Right), this.info.Right) + sp.FormSideSpace, this.info.Bottom + sp.FormBtmSpace));
        }

        // Default view of the body group.
        private void DefaultView_groupBody(PointF ptLT)
        {
            Spaces sp = new Spaces(this, this.fntSelected);
            Single x = ptLT.X + 40;

            // Trackbar.
            Double d = (this.mirrorSrc.Thickness - this.minThickness) / (this.maxThickness - this.minThickness);
            // Initial slider position is the thickness as a fraction of the range: for a range of
            // 10 to 50, a thickness of 20 gives (20 - 10) / 40 = 0.25.
            this.trackbar = new Trackbar_GR(this, this.mover, Side.Top, new PointF(x, ptLT.Y + 30), 120, d);
            // Five tick marks are drawn along the trackbar.
            this.trackbar.TicksNumber = 5;
            Auxi_Geometry.String_Measure(this, "Thickness", this.fntSelected);
            // Comments sit at fractions 0, 1 and 0.5 along the trackbar: the range ends printed as
            // whole numbers, and the caption in the middle.
            this.trackbar.AddComment(0, 6, TextBasis.N, this.minThickness.ToString("F0"), this.fntSelected, 0, this.ForeColor);
            this.trackbar.AddComment(1, 6, TextBasis.N, this.maxThickness.ToString("F0"), this.fntSelected, 0, this.ForeColor);
            this.trackbar.AddComment(0.5, 6, TextBasis.N, "Thickness", this.fntSelected, 0, this.ForeColor);

            // Buttons.
            RectangleF rTrackbar = this.trackbar.RectAround;
            // Buttons are placed left of the trackbar, one button width plus 20 pixels away; the
            // second one sits below, one minimum vertical gap under the trackbar's bottom.
            x = rTrackbar.Left - (this.nBtnSize + 20);
            // Pressing a button opens a colour dialog, handled in OnMouseUp by comparing the
            // released object's ID.
            this.btnClr_Body = new Button_Drawing(this, this.mover, new RectangleF(x, this.trackbar.RectAround.Top, this.nBtnSize, this.nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
            this.btnClr_Body.Resizing = Resizing.None;
            // Only this button gets an attached caption; Click_miFont later casts that caption to
            // Comment_Adh to change its font.
            this.btnClr_ReflectiveSide = new Button_Drawing(this, this.mover, new RectangleF(this.btnClr_Body.Left, this.trackbar.RectAround.Bottom + sp.VerMin, this.nBtnSize, this.nBtnSize), Auxi_Drawing.ButtonTop_Rainbow, "Reflective side", this.fntSelected);
            this.btnClr_ReflectiveSide.Resizing = Resizing.None;

            // Group.
            this.groupBody = new Group_ArbitraryElements(this, this.mover, ptLT, new GroupParameters(this, this.fntTitleDefault), "Body", this.ElemsArea_groupBody, this.DrawElems_groupBody, this.SynchroMove_groupBody, this.IntoMover_groupBody);

            // Sync.
            UpdateBySource_groupBody();
        }

        // Updating formal params by transfer them from the source.
        private void UpdateBySource_groupBody()
        {
            // Same mapping as in DefaultView_groupBody; OnMouseMove applies the inverse mapping
            // when the slider is dragged.
            this.trackbar.Coefficient = (this.mirrorSrc.Thickness - this.minThickness) / (this.maxThickness - this.minThickness);
        }

        // Default view of the auxi. lines group.
        private void DefaultView_groupAuxiLines(PointF ptLT)
        {
            Spaces sp = new Spaces(this, this.fntSelected);
            Single x = ptLT.X + 10;

            // Buttons.
            this.btnClr_AuxiLines = new Button_Drawing(this, this.mover, new RectangleF(x, ptLT.Y + 10, this.nBtnSize, this.nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
            // Fixed size, so only the button's body can be pressed, which is the node OnMouseUp
            // checks for.
            this.btnClr_AuxiLines.Resizing = Resizing.None;
            // Checkboxes stand 20 pixels right of the button, the second one minimum vertical gap
            // below the first.
            x = this.btnClr_AuxiLines.Right + 20;

            // Checkboxes.
            this.chboxAxis = new CheckBox_GR(this, this.mover, new PointF(x, this.btnClr_AuxiLines.Top), "Axis", this.fntSelected);
            this.chbox_LinesToEnds = new CheckBox_GR(this, this.mover, new PointF(x, this.chboxAxis.Location.Y + this.chboxAxis.Height + sp.VerMin), "Lines to ends", this.fntSelected);

            // Group.
            this.groupAuxiLines = new Group_ArbitraryElements(this, this.mover, ptLT, new GroupParameters(this, this.fntTitleDefault), "Auxiliary lines", this.ElemsArea_groupAuxiLines, this.DrawElems_groupAuxiLines, this.SynchroMove_groupAuxiLines, this.IntoMover_groupAuxiLines);

            // Sync.
            UpdateBySource_groupAuxiLines();
        }

        // Updating formal params by transfer them from the source.
        private void UpdateBySource_groupAuxiLines()
        {
            this.chboxAxis.Checked = this.mirrorSrc.ShowAxis;
            this.chbox_LinesToEnds.Checked = this.mirrorSrc.Show_LinesToEnds;

            // The colour button only makes sense while at least one auxiliary line is shown, so it
            // is disabled when both are hidden; OnMouseUp repeats this rule after each toggle.
            this.btnClr_AuxiLines.Enabled = this.mirrorSrc.ShowAxis || this.mirrorSrc.Show_LinesToEnds;
        }

        // Default view of the group with the name visibility cells.
        private void DefaultView_groupNames(PointF ptLT)
        {
            Spaces sp = new Spaces(this, this.fntSelected);
            Single cellSize = 30;
            // A 3 by 3 grid of 30 pixel cells holds the eight letters, leaving one cell empty; the
            // extra 2 pixels make the rectangle 92 by 92, room for its sunken border.
            Int32 rows = 3, columns = 3;
            Single x = ptLT.X + 10;

            this.chboxNamesAll = new CheckBox_GR(this, this.mover, new PointF(x, ptLT.Y + 10), "All", this.fntSelected);
            RectangleF rCells = new RectangleF(this.chboxNamesAll.Left, this.chboxNamesAll.Bottom + sp.VerMin, columns * cellSize + 2, rows * cellSize + 2);
            // The cell count passed is the number of letters, 8, and DrawCells_groupNames is given
            // as the painter of the cells.
            this.cellsNames = new Rectangle_CellsInView(this, this.mover, rCells, this.strNames.Length, cellSize, cellSize, this.DrawCells_groupNames);
            // The colour button stands 20 pixels right of the grid; the font button sits below it.
            this.btnClr_Names = new Button_Drawing(this, this.mover, new RectangleF(rCells.Right + 20, this.chboxNamesAll.Top, this.nBtnSize, this.nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
            this.btnClr_Names.Resizing = Resizing.None;
            this.btnFont = new Button_Drawing(this, this.mover, new RectangleF(this.btnClr_Names.Left, this.btnClr_Names.Bottom + sp.VerMin, this.nBtnSize, this.nBtnSize), Auxi_Drawing.ButtonTop_Letters);
            this.btnFont.Resizing = Resizing.None;

            // Group.
            this.groupNames = new Group_ArbitraryElements(this, this.mover, ptLT, new GroupParameters(this, this.fntTitleDefault), "Point names", this.ElemsArea_groupNames, this.DrawElems_groupNames, this.SynchroMove_groupNames, this.IntoMover_groupNames);

            // Sync.
            UpdateBySource_groupNames();
        }

        // Updating formal params by transfer them from the source.
        private void UpdateBySource_groupNames()
        {
            // "All" is checked only when all eight names are shown; any hidden name clears it.
            this.chboxNamesAll.Checked = this.mirrorSrc.ShowName_A && this.mirrorSrc.ShowName_B && this.mirrorSrc.ShowName_C 
                && this.mirrorSrc.ShowName_G && this.mirrorSrc.ShowName_E && this.mirrorSrc.ShowName_F
                && this.mirrorSrc.ShowName_M && this.mirrorSrc.ShowName_N;
        }

        // Default view of the group with the mark visibility cells.
        private void DefaultView_groupMarks(PointF ptLT)
        {
            Spaces sp = new Spaces(this, this.fntSelected);
            Single cellSize = 30;
            Int32 rows = 3, columns = 3;
            Single x = ptLT.X + 10;

            this.chboxMarksAll = new CheckBox_GR(this, this.mover, new PointF(x, ptLT.Y + 10), "All", this.fntSelected);
            RectangleF rCells = new RectangleF(this.chboxMarksAll.Left, this.chboxMarksAll.Bottom + sp.VerMin, columns * cellSize + 2, rows * cellSize + 2);
            this.cellsMarks = new Rectangle_CellsInView(this, this.mover, rCells, this.strMarks.Length, cellSize, cellSize, this.DrawCells_groupMarks);
            this.btnClr_Marks = new Button_Drawing(this, this.mover, new RectangleF(rCells.Right + 20, this.chboxMarksAll.Top, this.nBtnSize, this.nBtnSize), Auxi_Drawing.ButtonTop_Rainbow);
            this.btnClr_Marks.Resizing = Resizing.None;

            // Group.
            this.groupMarks = new Group_ArbitraryElements(this, this.mover, ptLT, new GroupParameters(this, this.fntTitleDefault), "Point marks", this.ElemsArea_groupMarks, this.DrawElems_groupMarks, this.SynchroMove_groupMarks, this.IntoMover_groupMarks);

            // Sync.
            UpdateBySource_groupMarks();
        }

        // Updating formal params by transfer them from the source.
        private void UpdateBySource_groupMarks()
        {
            // "All" is checked only when all eight marks are shown; any hidden mark clears it.
            this.chboxMarksAll.Checked = this.mirrorSrc.ShowMark_A && this.mirrorSrc.ShowMark_B && this.mirrorSrc.ShowMark_C
                && this.mirrorSrc.ShowMark_G && this.mirrorSrc.ShowMark_E && this.mirrorSrc.ShowMark_F
                && this.mirrorSrc.ShowMark_M && this.mirrorSrc.ShowMark_N;
        }

        // Auxiliary method, drawing cells in group "Names".
        public void DrawCells_groupNames(Graphics grfx)
        {
            // Reads the grid's current geometry each time, because the rectangle can be resized
            // and the rows, columns and cells in view can change.
            PointF ptLoc = this.cellsNames.Location; Single w_cell = this.cellsNames.CellWidth; Single h_cell = this.cellsNames.CellHeight; Int32 rows = this.cellsNames.Rows; Int32 col = this.cellsNames.Columns; Int32 N = this.cellsNames.MinCellsInView;

            // Rectangle.
            RectangleF rSelect = new RectangleF(ptLoc.X, ptLoc.Y, col * w_cell, rows * h_cell);
            // The whole grid is painted unselected first, then each visible name's cell is
            // overpainted green; cell index order is A, B, C, E, F, G, M, N, as in strNames.
            grfx.FillRectangle(brushCell_Unselected, rSelect);

            // Selections.
            if (this.mirrorSrc.ShowName_A) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(0));
            if (this.mirrorSrc.ShowName_B) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(1));
            if (this.mirrorSrc.ShowName_C) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(2));
            if (this.mirrorSrc.ShowName_E) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(3));
            if (this.mirrorSrc.ShowName_F) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(4));
            if (this.mirrorSrc.ShowName_G) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(5));
            if (this.mirrorSrc.ShowName_M) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(6));
            if (this.mirrorSrc.ShowName_N) grfx.FillRectangle(this.brushCell_Selected, this.cellsNames.CellArea(7));

            // Lines.
            Single x, y;
            // Lines run from index 1 up to and including the count, so they draw the inner
            // dividers plus the right and bottom edges; the left and top edges come from the 3D
            // border.
            for (Int32 i = 1; i <= col; i++)
            {
                x = ptLoc.X + i * w_cell;
                grfx.DrawLine(this.penAuxi, x, rSelect.Top, x, rSelect.Bottom);
            }
            for (Int32 i = 1; i <= rows; i++)
            {
                y = ptLoc.Y + i * h_cell;
                grfx.DrawLine(this.penAuxi, rSelect.Left, y, rSelect.Right, y);
            }
            // The sunken border is drawn around the object's full Area after the grid lines.
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(this.cellsNames.Area), Border3DStyle.Sunken);

            // Each letter.
            for (Int32 i = 0; i < N; i++)
            {
                // Each letter is centred in its cell; only indices below MinCellsInView are drawn.
                Auxi_Drawing.Text(grfx, this.strNames[i], this.fntLettersInCells, 0, this.clrLettersInCells, Auxi_Geometry.Middle(this.cellsNames.CellArea(i)), TextBasis.M);
            }
        }

        // Auxiliary method, drawing cells in group "Marks".
        public void DrawCells_groupMarks(Graphics grfx)
        {
            PointF ptLoc = this.cellsMarks.Location; Single w_cell = this.cellsMarks.CellWidth; Single h_cell = this.cellsMarks.CellHeight; Int32 rows = this.cellsMarks.Rows; Int32 col = this.cellsMarks.Columns; Int32 N = this.cellsMarks.MinCellsInView;

            // Rectangle.
            RectangleF rSelect = new RectangleF(ptLoc.X, ptLoc.Y, col * w_cell, rows * h_cell);
            grfx.FillRectangle(brushCell_Unselected, rSelect);

            // Selections.
            if (this.mirrorSrc.ShowMark_A) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(0));
            if (this.mirrorSrc.ShowMark_B) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(1));
            if (this.mirrorSrc.ShowMark_C) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(2));
            if (this.mirrorSrc.ShowMark_E) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(3));
            if (this.mirrorSrc.ShowMark_F) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(4));
            if (this.mirrorSrc.ShowMark_G) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(5));
            if (this.mirrorSrc.ShowMark_M) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(6));
            if (this.mirrorSrc.ShowMark_N) grfx.FillRectangle(this.brushCell_Selected, this.cellsMarks.CellArea(7));

            // Lines.
            Single x, y;
            for (Int32 i = 1; i <= col; i++)
            {
                x = ptLoc.X + i * w_cell;
                grfx.DrawLine(this.penAuxi, x, rSelect.Top, x, rSelect.Bottom);
            }
            for (Int32 i = 1; i <= rows; i++)
            {
                y = ptLoc.Y + i * h_cell;
                grfx.DrawLine(this.penAuxi, rSelect.Left, y, rSelect.Right, y);
            }
            ControlPaint.DrawBorder3D(grfx, Rectangle.Round(this.cellsMarks.Area), Border3DStyle.Sunken);

            // Each letter.
            for (Int32 i = 0; i < N; i++)
            {
                Auxi_Drawing.Text(grfx, this.strMarks[i], this.fntLettersInCells, 0, this.clrLettersInCells, Auxi_Geometry.Middle(this.cellsMarks.CellArea(i)), TextBasis.M);
            }
        }

        // Group support, the group "Body".
        private RectangleF ElemsArea_groupBody()
        {
            // The group frame is sized around the union of its three elements' rectangles.
            return RectangleF.Union(RectangleF.Union(this.trackbar.RectAround, this.btnClr_Body.RectAround), this.btnClr_ReflectiveSide.RectAround);
        }
        private void SynchroMove_groupBody(Int32 dx, Int32 dy)
        {
            // Called with the group's own shift so its elements stay in place inside the frame
            // while the frame is dragged.
            this.trackbar.Move(dx, dy);
            this.btnClr_Body.Move(dx, dy);
            this.btnClr_ReflectiveSide.Move(dx, dy);
        }
        private void DrawElems_groupBody(Graphics grfx)
        {
            this.trackbar.Draw(grfx);
            this.btnClr_Body.Draw(grfx);
            this.btnClr_ReflectiveSide.Draw(grfx);
        }
        private void IntoMover_groupBody(Mover mv, Int32 iPos)
        {
            // The group is inserted first and its elements after it at the same position, so each
            // element ends up ahead of its group in the mover's list.
            mv.Insert(iPos, this.groupBody);
            this.trackbar.IntoMover(mv, iPos);
            this.btnClr_Body.IntoMover(mv, iPos);
            this.btnClr_ReflectiveSide.IntoMover(mv, iPos);
        }
        
        // Group support, the group "Auxiliary lines".
        private RectangleF ElemsArea_groupAuxiLines()
        {
            return RectangleF.Union(RectangleF.Union(this.btnClr_AuxiLines.RectAround, this.chboxAxis.RectAround), this.chbox_LinesToEnds.RectAround);
        }
        private void SynchroMove_groupAuxiLines(Int32 dx, Int32 dy)
        {
            this.btnClr_AuxiLines.Move(dx, dy);
            this.chboxAxis.Move(dx, dy);
            this.chbox_LinesToEnds.Move(dx, dy);
        }
        private void DrawElems_groupAuxiLines(Graphics grfx)
        {
            this.btnClr_AuxiLines.Draw(grfx);
            this.chboxAxis.Draw(grfx);
            this.chbox_LinesToEnds.Draw(grfx);
        }
        private void IntoMover_groupAuxiLines(Mover mv, Int32 iPos)
        {
            mv.Insert(iPos, this.groupAuxiLines);
            this.btnClr_AuxiLines.IntoMover(mv, iPos);
            this.chboxAxis.IntoMover(mv, iPos);
            this.chbox_LinesToEnds.IntoMover(mv, iPos);
        }

        // Group support, the group "Point names".
        private RectangleF ElemsArea_groupNames()
        {
            return RectangleF.Union(RectangleF.Union(RectangleF.Union(this.chboxNamesAll.RectAround, this.cellsNames.RectAround), this.btnClr_Names.RectAround), this.btnFont.RectAround);
        }
        private void SynchroMove_groupNames(Int32 dx, Int32 dy)
        {
            this.chboxNamesAll.Move(dx, dy);
            this.cellsNames.Move(dx, dy);
            this.btnClr_Names.Move(dx, dy);
            this.btnFont.Move(dx, dy);
        }
        private void DrawElems_groupNames(Graphics grfx)
        {
            this.chboxNamesAll.Draw(grfx);
            this.cellsNames.Draw(grfx);
            this.btnClr_Names.Draw(grfx);
            this.btnFont.Draw(grfx);
        }
        private void IntoMover_groupNames(Mover mv, Int32 iPos)
        {
            mv.Insert(iPos, this.groupNames);
            this.chboxNamesAll.IntoMover(mv, iPos);
            this.cellsNames.IntoMover(mv, iPos);
            this.btnClr_Names.IntoMover(mv, iPos);
            this.btnFont.IntoMover(mv, iPos);
        }

        // Group support, the group "Point marks".
        private RectangleF ElemsArea_groupMarks()
        {
            return RectangleF.Union(RectangleF.Union(this.chboxMarksAll.RectAround, this.cellsMarks.RectAround), this.btnClr_Marks.RectAround);
        }
        private void SynchroMove_groupMarks(Int32 dx, Int32 dy)
        {
            this.chboxMarksAll.Move(dx, dy);
            this.cellsMarks.Move(dx, dy);
            this.btnClr_Marks.Move(dx, dy);
        }
        private void DrawElems_groupMarks(Graphics grfx)
        {
            this.chboxMarksAll.Draw(grfx);
            this.cellsMarks.Draw(grfx);
            this.btnClr_Marks.Draw(grfx);
        }
        private void IntoMover_groupMarks(Mover mv, Int32 iPos)
        {
            mv.Insert(iPos, this.groupMarks);
            this.chboxMarksAll.IntoMover(mv, iPos);
            this.cellsMarks.IntoMover(mv, iPos);
            this.btnClr_Marks.IntoMover(mv, iPos);
        }

        // Renewing the Mover.
        private void RenewMover()
        {
            // Any object replaced by a default view, font change or restore must be re-registered,
            // so the mover is emptied and refilled from the current fields.
            this.mover.Clear();

            // Filling.
            this.info.IntoMover(this.mover, 0);
            // Every object goes in at position 0, so each call places its objects ahead of all
            // those inserted before; the separate checkbox ends up first and the info block last.
            this.groupBody.IntoMover(this.mover, 0);
            this.groupAuxiLines.IntoMover(this.mover, 0);
            this.groupNames.IntoMover(this.mover, 0);
            this.groupMarks.IntoMover(this.mover, 0);
            this.chbox_SDC.IntoMover(this.mover, 0);

            // Repainting.
            if (this.bAfterInit) this.Invalidate();
        }

        // On drawing.
        private void OnPaint(Object sender, PaintEventArgs e)
        {
            // Painting order follows the list below; each group draws its own frame and elements
            // through the DrawElems delegates.
            Graphics grfx = e.Graphics;

            this.info.Draw(grfx);
            this.groupBody.Draw(grfx);
            this.groupAuxiLines.Draw(grfx);
            this.groupNames.Draw(grfx);
            this.groupMarks.Draw(grfx);
            this.chbox_SDC.Draw(grfx);
        }

        // On mouse down.
        private void OnMouseDown(Object sender, MouseEventArgs e)
        {
            // Stored for the click-versus-drag test in OnMouseUp, for the cell lookup and as the
            // spot where context menus open.
            this.ptMouse_Down = e.Location;
            // Catch returns true only if some object in the mover is under the point; the caught
            // object and node tell which object and which part of it was hit.
            if (this.mover.Catch(e.Location, e.Button))
            {
                GraphicalObject gobj = this.mover.CaughtSource;
                Int32 ndx = this.mover.CaughtNode;

                if (gobj is Group_ArbitraryElements)
                {
                    this.groupPressed = gobj as Group_ArbitraryElements;
                    // The caught object is also kept in a field so that the menu handlers reached
                    // later from OnMouseUp know which group, checkbox or comment to work on.
                    this.groupPressed.Press(e.Location, e.Button, ndx);
                }
                else if (gobj is Rectangle_CellsInView)
                {
                    this.rectcellsPressed = gobj as Rectangle_CellsInView;
                    this.rectcellsPressed.Press(e.Location, e.Button, ndx);
                }
                else if (gobj is CheckBox_GR)
                {
                    this.chboxPressed = gobj as CheckBox_GR;
                    this.chboxPressed.Press(e.Location, e.Button, ndx);
                }
                else if (gobj is Button_GR)
                {
                    this.btnPressed = gobj as Button_GR;
                    this.btnPressed.Press(e.Location, e.Button, ndx);
                    // Repaints at once so the button shows its pressed state before the mouse is
                    // released.
                    this.Invalidate();
                }
                else if (gobj is Trackbar_GR)
                {
                    // Only one trackbar and one info block exist, so their fields are used
                    // directly instead of being stored as pressed objects.
                    this.trackbar.Press(e.Location, e.Button, ndx);
                }
                else if (gobj is Comment_ToRectangle)
                {
                    this.cmntPressed = gobj as Comment_ToRectangle;
                    this.cmntPressed.Press(e.Location, e.Button, ndx);
                }
                else if (gobj is Info_Resizable)
                {
                    this.info.Press(e.Location, e.Button, ndx);
                }
            }
            // Clearing the menu on every press means a later assignment in OnMouseUp always
            // changes the property, even to the same menu again, so ContextMenuStripChanged fires
            // and shows the menu.
            this.ContextMenuStrip = null;
        }

        // On mouse up.
        private void OnMouseUp(Object sender, MouseEventArgs e)
        {
            // Distance from press to release; up to 3 pixels counts as a click, larger moves count
            // as drags and change no settings.
            this.ptMouse_Up = e.Location;
            Double dst = Auxi_Geometry.Distance(this.ptMouse_Down, this.ptMouse_Up);

            Int32 iObject, iNode;
            // Release returns false when nothing was caught on mouse-down, which is the path to
            // the empty-area menu below.
            if (this.mover.Release(out iObject, out iNode))
            {
                GraphicalObject gobj = this.mover.ReleasedSource;
                Int64 idx = gobj.ID;

                if (e.Button == MouseButtons.Left)
                {
                    // A disabled button, such as the auxiliary-lines colour button with both lines
                    // hidden, is ignored here and falls through.
                    if (gobj is Button_GR && this.btnPressed.Enabled)
                    {
                        // The dialog opens only for a click on the button's body node; the
                        // released object's ID decides which dialog runs.
                        if (iNode == Button_GR.Node_Body && dst <= 3)
                        {
                            if (idx == btnFont.ID) ChangeFont_PointNames();
                            else if (idx == this.btnClr_Names.ID) ChangeColor_PointNames();
                            else if (idx == this.btnClr_Marks.ID) ChangeColor_PointMarks();
                            else if (idx == this.btnClr_Body.ID) ChangeColor_Body();
                            else if (idx == this.btnClr_ReflectiveSide.ID) ChangeColor_ReflectiveSide();
                            else if (idx == this.btnClr_AuxiLines.ID) ChangeColor_AuxiLines();
                        }
                        // Changed is raised and the mover renewed here whether or not a dialog was
                        // opened.
                        this.btnPressed.Pressed = false;
                        if (this.Changed != null) Changed(this, new EventArgs());
                        RenewMover();
                        return;
                    }
                    else if (gobj is CheckBox_GR && dst <= 3)
                    {
                        // Each checkbox toggles its own state and writes the new value into the
                        // matching mirror property in one chained assignment.
                        if (idx == this.chboxNamesAll.ID)
                        {
                            // Setting ShowNames_All on the mirror changes all eight names at once;
                            // the cells read those flags when next painted.
                            this.mirrorSrc.ShowNames_All = this.chboxNamesAll.Checked = !this.chboxNamesAll.Checked;
                        }
                        else if (idx == this.chboxMarksAll.ID)
                        {
                            this.mirrorSrc.ShowMarks_All = this.chboxMarksAll.Checked = !this.chboxMarksAll.Checked;
                        }
                        else if (idx == this.chboxAxis.ID)
                        {
                            this.mirrorSrc.ShowAxis = this.chboxAxis.Checked = !this.chboxAxis.Checked;
                            // Recomputes the auxiliary colour button's enabled state from the
                            // mirror after the toggle.
                            this.btnClr_AuxiLines.Enabled = this.mirrorSrc.ShowAxis || this.mirrorSrc.Show_LinesToEnds;
                        }
                        else if (idx == this.chbox_LinesToEnds.ID)
                        {
                            this.mirrorSrc.Show_LinesToEnds = this.chbox_LinesToEnds.Checked = !this.chbox_LinesToEnds.Checked;
                            this.btnClr_AuxiLines.Enabled = this.mirrorSrc.ShowAxis || this.mirrorSrc.Show_LinesToEnds;
                        }
                        else if (idx == this.chbox_SDC.ID)
                        {
                            this.mirrorSrc.SagittaDirectChange = this.chbox_SDC.Checked = !this.chbox_SDC.Checked;
                        }
                        if (this.Changed != null) Changed(this, new EventArgs());
                        // The repaint shows the new checkbox state and the redrawn cells.
                        this.Invalidate();
                        return;
                    }
                    else if (gobj is Rectangle_CellsInView && dst <= 3)
                    {
                        // Any cells object other than the names grid is taken to be the marks
                        // grid.
                        if (idx == this.cellsNames.ID)
                        {
                            ChangeShownNames();
                        }
                        else
                        {
                            ChangeShownMarks();
                        }

                        return;
                    }
                }

                else if (e.Button == MouseButtons.Right && dst <= 3)
                {
                    // A right click with no drag picks the context menu by the type of the
                    // released object; the assignment fires OnContextMenuChanged, which shows it.
                    if (gobj is Group_ArbitraryElements)
                    {
                        this.ContextMenuStrip = this.menuOnGroup;
                        return;
                    }
                    else if (gobj is CheckBox_GR)
                    {
                        this.ContextMenuStrip = this.menuOnCheckBox;
                        return;
                    }
                    else if (gobj is Comment_ToRectangle)
                    {
                        this.ContextMenuStrip = this.menuOnComment;
                        return;
                    }
                    else if (gobj is Info_Resizable)
                    {
                        this.ContextMenuStrip = this.menuOnInfo;
                        return;
                    }
                }
            }
            else
            {
                // Right click on a spot where no object was caught opens the general menu with
                // font and default view.
                if (e.Button == MouseButtons.Right && dst <= 3)
                {
                    this.ContextMenuStrip = this.menuOnEmpty;
                }
            }
        }

        // On mouse move.
        private void OnMouseMove(Object sender, MouseEventArgs e)
        {
            // Move returns true while an object is caught and being moved; a plain hover with
            // nothing caught does nothing.
            if (this.mover.Move(e.Location))
            {
                GraphicalObject gobj = this.mover.CaughtSource;
                Int32 ndx = this.mover.CaughtNode;

                // Thickness by the trackbar slider.
                if (gobj is Trackbar_GR && ndx == Trackbar_GR.Node_Slider)
                {
                    // Inverse of the slider mapping: with a range of 10 to 50, coefficient 0.25
                    // gives 10 + 40 × 0.25 = 20; the thickness updates live during the drag.
                    this.mirrorSrc.Thickness = this.minThickness + (Single)((this.maxThickness - this.minThickness) * this.trackbar.Coefficient);
                    if (this.Changed != null) Changed(this, new EventArgs());
                }

                // Repainting.
                this.Invalidate();
            }
        }

        // Updating of the groups.
        private void GroupsUpdate()
        {
            // Makes each group recompute its frame around its elements after a change made in some
            // parameter dialog.
            this.groupBody.Update();
            this.groupAuxiLines.Update();
            this.groupNames.Update();
            this.groupMarks.Update();
        }

        // On changing a context menu.
        private void OnContextMenuChanged(Object sender, EventArgs e)
        {
            // Also fires when the property is cleared in OnMouseDown; the null check skips that
            // case.
            if (this.ContextMenuStrip != null)
            {
                this.CloseTuningForms();
                // The menu opens at the mouse-down point converted to screen coordinates.
                this.ContextMenuStrip.Show(this.PointToScreen(this.ptMouse_Down));
            }
        }

        // Closing the tuning containers of grouped controls.
        private void CloseTuningForms()
        {
            // Closes any parameter dialogs opened from the info block, checkboxes or groups, so at
            // most this form's menu stays active.
            this.info.CloseTuningForm();
            this.chboxNamesAll.CloseTuningForm();
            this.chboxMarksAll.CloseTuningForm();
            this.chboxAxis.CloseTuningForm();
            this.chbox_LinesToEnds.CloseTuningForm();
            this.chbox_SDC.CloseTuningForm();
            this.groupBody.CloseTuningForm();
            this.groupAuxiLines.CloseTuningForm();
            this.groupNames.CloseTuningForm();
            this.groupMarks.CloseTuningForm();
        }

        // On changing a parameters of some group from outside.
        private void ParamsChanged(Object sender, EventArgs ea)
        {
            // Callback handed to every ParametersDialog call; the groups are refreshed because an
            // element's size may have changed.
            this.GroupsUpdate();
            this.Invalidate();
        }

        // Displaying/hiding names of points including a mouse click on a cell.
        private void ChangeShownNames()
        {
            // Finds the cell under the mouse-up point; a negative result means the point lies
            // outside every cell and nothing changes.
            Int32 N = this.cellsNames.OccupiedCell(this.ptMouse_Up);
            if (N >= 0)
            {
                // Cell index maps to the letter at the same index in strNames; the index of the
                // empty ninth cell matches no case and changes nothing.
                switch (N)
                {
                    case 0: this.mirrorSrc.ShowName_A = !this.mirrorSrc.ShowName_A; break;
                    case 1: this.mirrorSrc.ShowName_B = !this.mirrorSrc.ShowName_B; break;
                    case 2: this.mirrorSrc.ShowName_C = !this.mirrorSrc.ShowName_C; break;
                    case 3: this.mirrorSrc.ShowName_E = !this.mirrorSrc.ShowName_E; break;
                    case 4: this.mirrorSrc.ShowName_F = !this.mirrorSrc.ShowName_F; break;
                    case 5: this.mirrorSrc.ShowName_G = !this.mirrorSrc.ShowName_G; break;
                    case 6: this.mirrorSrc.ShowName_M = !this.mirrorSrc.ShowName_M; break;
                    case 7: this.mirrorSrc.ShowName_N = !this.mirrorSrc.ShowName_N; break;
                    default: break;
                }
                if (this.Changed != null) Changed(this, new EventArgs());
                // After one name is toggled, "All" is recomputed so it reflects whether all eight
                // are now visible.
                this.chboxNamesAll.Checked = this.mirrorSrc.ShowName_A && this.mirrorSrc.ShowName_B && this.mirrorSrc.ShowName_C && this.mirrorSrc.ShowName_E && this.mirrorSrc.ShowName_F && this.mirrorSrc.ShowName_G && this.mirrorSrc.ShowName_M && this.mirrorSrc.ShowName_N;
                this.Invalidate();
            }
        }

        // Displaying/hiding marks of points including a mouse click on a cell.
        private void ChangeShownMarks()
        {
            Int32 N = this.cellsMarks.OccupiedCell(this.ptMouse_Up);
            if (N >= 0)
            {
                switch (N)
                {
                    case 0: this.mirrorSrc.ShowMark_A = !this.mirrorSrc.ShowMark_A; break;
                    case 1: this.mirrorSrc.ShowMark_B = !this.mirrorSrc.ShowMark_B; break;
                    case 2: this.mirrorSrc.ShowMark_C = !this.mirrorSrc.ShowMark_C; break;
                    case 3: this.mirrorSrc.ShowMark_E = !this.mirrorSrc.ShowMark_E; break;
                    case 4: this.mirrorSrc.ShowMark_F = !this.mirrorSrc.ShowMark_F; break;
                    case 5: this.mirrorSrc.ShowMark_G = !this.mirrorSrc.ShowMark_G; break;
                    case 6: this.mirrorSrc.ShowMark_M = !this.mirrorSrc.ShowMark_M; break;
                    case 7: this.mirrorSrc.ShowMark_N = !this.mirrorSrc.ShowMark_N; break;
                    default: break;
                }
                if (this.Changed != null) Changed(this, new EventArgs());
                this.chboxMarksAll.Checked = this.mirrorSrc.ShowMark_A && this.mirrorSrc.ShowMark_B && this.mirrorSrc.ShowMark_C && this.mirrorSrc.ShowMark_E && this.mirrorSrc.ShowMark_F && this.mirrorSrc.ShowMark_G && this.mirrorSrc.ShowMark_M && this.mirrorSrc.ShowMark_N;
                this.Invalidate();
            }
        }

        // Changing the color of all names during an input of a color from dialog.
        private void ChangeColor_PointNames()
        {
            // Opens preset with the current colour; the mirror changes and Changed fires only when
            // the dialog ends with OK.
            ColorDialog clrdlg = new ColorDialog();
            clrdlg.Color = this.mirrorSrc.Color_PointNames;
            // A cancelled dialog leaves the mirror as it was.
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                this.mirrorSrc.Color_PointNames = clrdlg.Color;
                if (this.Changed != null) Changed(this, new EventArgs());
            }
        }

        // Changing the color of all marks during an input of a color from dialog.
        private void ChangeColor_PointMarks()
        {
            ColorDialog clrdlg = new ColorDialog();
            clrdlg.Color = this.mirrorSrc.Color_PointMarks;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                this.mirrorSrc.Color_PointMarks = clrdlg.Color;
                if (this.Changed != null) Changed(this, new EventArgs());
            }
        }

        // Changing the color of body during an input of a color from dialog.
        private void ChangeColor_Body()
        {
            ColorDialog clrdlg = new ColorDialog();
            clrdlg.Color = this.mirrorSrc.Color_Body;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                this.mirrorSrc.Color_Body = clrdlg.Color;
                if (this.Changed != null) Changed(this, new EventArgs());
            }
        }

        // Changing the color of the reflective surface during an input of a color from dialog.
        private void ChangeColor_ReflectiveSide()
        {
            ColorDialog clrdlg = new ColorDialog();
            clrdlg.Color = this.mirrorSrc.Color_ReflectiveSide;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                this.mirrorSrc.Color_ReflectiveSide = clrdlg.Color;
                if (this.Changed != null) Changed(this, new EventArgs());
            }
        }

        // Changing the color auxiliary lines during an input of a color from dialog.
        private void ChangeColor_AuxiLines()
        {
            ColorDialog clrdlg = new ColorDialog();
            clrdlg.Color = this.mirrorSrc.Color_AuxiLines;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                this.mirrorSrc.Color_AuxiLines = clrdlg.Color;
                if (this.Changed != null) Changed(this, new EventArgs());
            }
        }

        // Changing the font of all written names during an input of a font from dialog.
        private void ChangeFont_PointNames()
        {
            FontDialog fntdlg = new FontDialog();
            fntdlg.Font = this.mirrorSrc.Font_PointNames;
            if (fntdlg.ShowDialog() == DialogResult.OK)
            {
                this.mirrorSrc.Font_PointNames = fntdlg.Font;
                if (this.Changed != null) Changed(this, new EventArgs());
            }
        }

        // On click "Modify group...".
        private void Click_miModify_Group(Object sender, EventArgs e)
        {
            // groupPressed was set on the mouse-down that led to this menu; the dialog opens at
            // the mouse-up point and reports changes through ParamsChanged.
            this.groupPressed.ParametersDialog(this, this.ParamsChanged, this.PointToScreen(this.ptMouse_Up));
        }

        // On click "Default view (group)".
        private void Click_miDefaultView_Group(Object sender, EventArgs e)
        {
            // Params before clearing.
            Int64 id = this.groupPressed.ID;
            // ID and location are read before the rebuild, because the DefaultView method replaces
            // the group with a new object; the new group is built at the old group's position.
            PointF ptLoc = this.groupPressed.Location;

            // Group Body.
            if (id == this.groupBody.ID)
            {
                // The final else below covers the marks group, the only group left.
                DefaultView_groupBody(ptLoc);
            }

            // Group Auxiliary lines.
            else if (id == this.groupAuxiLines.ID)
            {
                DefaultView_groupAuxiLines(ptLoc);
            }

            // Group Point names.
            else if (id == this.groupNames.ID)
            {
                DefaultView_groupNames(ptLoc);
            }

            // Group Point marks.
            else
            {
                DefaultView_groupMarks(ptLoc);
            }

            // Sync groups and mover.
            RenewMover();
        }

        // On click "Modify...", after a mouse rightclick on a checkbox.
        private void Click_miModify_CheckBox(Object sender, EventArgs e)
        {
            // chboxPressed is the checkbox right-clicked just before; changes come back through
            // ParamsChanged.
            this.chboxPressed.ParametersDialog(this, this.ParamsChanged, this.PointToScreen(this.ptMouse_Up));
        }

        // On click "Font...", after a mouse rightclick on a comment.
        private void Click_miFont_Cmnt(Object sender, EventArgs e)
        {
            FontDialog fntdlg = new FontDialog();
            // cmntPressed is set only when a mouse-down caught a comment; its font is the dialog's
            // starting value.
            fntdlg.Font = this.cmntPressed.Font;
            if (fntdlg.ShowDialog() == DialogResult.OK)
            {
                this.cmntPressed.Font = fntdlg.Font;
                // A font change resizes the comment, so the Body group recomputes its frame and
                // the mover is refilled.
                this.groupBody.Update();
                RenewMover();
            }
        }

        // On click "Color...", after a mouse rightclick on a comment.
        private void Click_miColor_Cmnt(Object sender, EventArgs e)
        {
            // Only the colour changes, so no layout update is needed, just a repaint.
            ColorDialog clrdlg = new ColorDialog();
            clrdlg.Color = this.cmntPressed.Color;
            if (clrdlg.ShowDialog() == DialogResult.OK)
            {
                this.cmntPressed.Color = clrdlg.Color;
                this.Invalidate();
            }
        }

        // On click "Modify...", after a mouse rightclick on the information block.
        private void Click_miModify_Info(Object sender, EventArgs e)
        {
            this.info.ParametersDialog(this, this.ParamsChanged, this.PointToScreen(this.ptMouse_Up));
        }

        // On click "Font...", after a mouse rightclick on the empty form area.
        private void Click_miFont(Object sender, EventArgs e)
        {
            // Starts from the form's base font; on OK the font goes to every text element of the
            // form.
            FontDialog fntdlg = new FontDialog();
            fntdlg.Font = this.fntSelected;
            if (fntdlg.ShowDialog() == DialogResult.OK)
            {
                // The letters in both cell grids take the new font as well.
                this.fntSelected = fntdlg.Font;
                // The title font is recomputed from the new base font.
                FontTitleDefault();
                this.fntLettersInCells = fntdlg.Font;
                // Each text element gets the new font and each group then recomputes its frame,
                // because text sizes have changed.
                this.trackbar.CommentsFont = this.fntSelected;
                ((Comment_Adh)this.btnClr_ReflectiveSide.Comment).Font = this.fntSelected;
                this.groupBody.TitleFont = this.fntSelected;
                // The other groups follow the same pattern: element fonts first, then title font,
                // then Update.
                this.groupBody.Update();
                this.chboxAxis.Font = this.fntSelected;
                this.chbox_LinesToEnds.Font = this.fntSelected;
                this.groupAuxiLines.TitleFont = this.fntSelected;
                this.groupAuxiLines.Update();
                this.chboxNamesAll.Font = this.fntSelected;
                this.groupNames.TitleFont = this.fntSelected;
                this.groupNames.Update();
                this.chboxMarksAll.Font = this.fntSelected;
                this.groupMarks.TitleFont = this.fntSelected;
                this.groupMarks.Update();
                this.chbox_SDC.Font = this.fntSelected;
                this.info.Font = this.fntSelected;

                // Refills the mover and, since loading is finished, repaints the form.
                RenewMover();
            }
        }

        // On click on form menu item "Default view(form)".
        private void Click_miDefaultView(Object sender, EventArgs e)
        {
            // DefaultView builds new objects for every field, so the mover must be refilled with
            // them.
            DefaultView();
            RenewMover();
        }

        // Saving all view's structures into the registry.
        private void SaveIntoRegistry()
        {
            // Same key path as RestoreFromRegistry; the subkey is created if it does not exist
            // yet.
            String strKey = Form_Main.strRegKey + strAddRegKey;
            RegistryKey rk = null;
            try
            {
                // Any exception during saving is dropped by the empty catch, and the key is still
                // closed in finally.
                rk = Registry.CurrentUser.CreateSubKey(strKey);
                if (rk != null)
                {
                    // Main.
                    String[] str = new String[] {
                        this.m_version.ToString(), 
                        this.ClientSize.Width.ToString(), this.ClientSize.Height.ToString(), 
                        this.fntSelected.Name.ToString(), this.fntSelected.SizeInPoints.ToString(), Convert.ToInt32(this.fntSelected.Style).ToString(),
                        this.fntLettersInCells.Name.ToString(), this.fntLettersInCells.SizeInPoints.ToString(), Convert.ToInt32(this.fntLettersInCells.Style).ToString()
                    }; 
                    // Nine strings: version, client width and height, then name, size and numeric
                    // style of the base font, then the same three for the cell letters font;
                    // RestoreFromRegistry expects exactly this count and order.
                    rk.SetValue(nameMain, str, RegistryValueKind.MultiString);

                    // Info.
                    this.info.IntoRegistry(rk, "Info");
                    
                    // Sagitta direct change.
                    this.chbox_SDC.IntoRegistry(rk, "chbox_SDC");

                    // Buttons.
                    this.btnClr_Body.IntoRegistry(rk, "btnClr_Body");
                    // Each element is saved under its own value name, and RestoreFromRegistry must
                    // read the same names.
                    this.btnClr_ReflectiveSide.IntoRegistry(rk, "btnClr_ReflectiveSide");

                    // Trackbar.
                    this.trackbar.IntoRegistry(rk, "trackbar");

                    // Group "Body".
                    this.groupBody.IntoRegistry(rk, "groupBody");

                    // Group "Auxiliary lines".
                    this.btnClr_AuxiLines.IntoRegistry(rk, "btnClr_AuxiLines");
                    this.chboxAxis.IntoRegistry(rk, "chboxAxis");
                    this.chbox_LinesToEnds.IntoRegistry(rk, "chbox_LinesToEnds");
                    this.groupAuxiLines.IntoRegistry(rk, "groupAuxiLines");

                    // Group "Point names".
                    this.chboxNamesAll.IntoRegistry(rk, "chboxNamesAll");
                    this.cellsNames.IntoRegistry(rk, "cellsNames");
                    this.btnFont.IntoRegistry(rk, "btnFont");
                    this.btnClr_Names.IntoRegistry(rk, "btnClr_Names");
                    this.groupNames.IntoRegistry(rk, "groupNames");

                    // Group "Point marks".
                    this.chboxMarksAll.IntoRegistry(rk, "chboxMarksAll");
                    this.cellsMarks.IntoRegistry(rk, "cellsMarks");
                    this.btnClr_Marks.IntoRegistry(rk, "btnClr_Marks");
                    this.groupMarks.IntoRegistry(rk, "groupMarks");
                }
            }
            catch
            { }
            finally
            {
                // Closes the key on both the normal and the failing path.
                if (rk != null) rk.Close();
            };
        }

        // Restoring all view's structures from the registry.
        private void RestoreFromRegistry()
        {
            // A missing subkey leaves rk null and bRestored false, so OnLoad falls back to the
            // default view.
            String strKey = Form_Main.strRegKey + strAddRegKey;
            RegistryKey rk = null;

            try
            {
                // The key is opened for reading only.
                rk = Registry.CurrentUser.OpenSubKey(strKey);
                if (rk != null)
                {
                    // Main.
                    String[] str = (String[])rk.GetValue(nameMain);
                    // The saved layout is used only if the "Main" value has nine entries and its
                    // version matches m_version; a non-numeric first entry throws, and the empty
                    // catch absorbs it.
                    if (str != null && str.Length == 9 && Convert.ToInt32(str[0]) == this.m_version)
                    {
                        // Width and height come from entries 1 and 2, and the fonts from entries 3
                        // to 5 and 6 to 8, in the order SaveIntoRegistry wrote them.
                        this.ClientSize = Auxi_Convert.ToSize(str, 1);
                        this.fntSelected = Auxi_Convert.ToFont(str, 3); this.fntLettersInCells = Auxi_Convert.ToFont(str, 6);

                        // Info.
                        this.info = Info_Resizable.FromRegistry(this, this.mover, rk, "Info");

                        // Sagitta direct change.
                        this.chbox_SDC = CheckBox_GR.FromRegistry(this, this.mover, rk, "chbox_SDC");

                        // Buttons.
                        this.btnClr_Body = Button_Drawing.FromRegistry(this, this.mover, rk, "btnClr_Body", Auxi_Drawing.ButtonTop_Rainbow);
                        this.btnClr_ReflectiveSide = Button_Drawing.FromRegistry(this, this.mover, rk, "btnClr_ReflectiveSide", Auxi_Drawing.ButtonTop_Rainbow);

                        // Trackbar.
                        this.trackbar = Trackbar_GR.FromRegistry(this, this.mover, rk, "trackbar");

                        // Any object that failed to load ends the restore here, with bRestored
                        // still false; the fonts read above stay in place.
                        if (this.fntSelected == null || this.fntLettersInCells == null || this.info == null 
                            || this.chbox_SDC == null || this.btnClr_Body == null || this.btnClr_ReflectiveSide == null
                            || this.trackbar == null) return;

                        // The title font is derived from the restored base font before the groups
                        // are read.
                        FontTitleDefault();

                        // Group Body.
                        this.groupBody = Group_ArbitraryElements.FromRegistry(this, this.mover, rk, "groupBody", this.ElemsArea_groupBody, this.DrawElems_groupBody, this.SynchroMove_groupBody, this.IntoMover_groupBody);
                        // The elements of each group are read before the group itself, so the
                        // fields its delegates use already hold the restored objects.
                        if (this.groupBody == null) return;

                        // Group Auxiliary lines.
                        this.btnClr_AuxiLines = Button_Drawing.FromRegistry(this, this.mover, rk, "btnClr_AuxiLines", Auxi_Drawing.ButtonTop_Rainbow);
                        this.chboxAxis = CheckBox_GR.FromRegistry(this, this.mover, rk, "chboxAxis");
                        this.chbox_LinesToEnds = CheckBox_GR.FromRegistry(this, this.mover, rk, "chbox_LinesToEnds");
                        // Each later section follows the same rule: its elements must all load,
                        // then its group, or the restore stops.
                        if (this.btnClr_AuxiLines == null || this.chboxAxis == null || this.chbox_LinesToEnds == null) return;
                        this.groupAuxiLines = Group_ArbitraryElements.FromRegistry(this, this.mover, rk, "groupAuxiLines", this.ElemsArea_groupAuxiLines, this.DrawElems_groupAuxiLines, this.SynchroMove_groupAuxiLines, this.IntoMover_groupAuxiLines);
                        if (this.groupAuxiLines == null) return;

                        // Group Point names.
                        this.chboxNamesAll = CheckBox_GR.FromRegistry(this, this.mover, rk, "chboxNamesAll");
                        this.cellsNames = Rectangle_CellsInView.FromRegistry(this, this.mover, rk, "cellsNames", this.DrawCells_groupNames);
                        this.btnFont = Button_Drawing.FromRegistry(this, this.mover, rk, "btnFont", Auxi_Drawing.ButtonTop_Letters);
                        this.btnClr_Names = Button_Drawing.FromRegistry(this, this.mover, rk, "btnClr_Names", Auxi_Drawing.ButtonTop_Rainbow);
                        if (this.chboxNamesAll == null || this.cellsNames == null || this.btnFont == null || this.btnClr_Names == null) return;
                        this.groupNames = Group_ArbitraryElements.FromRegistry(this, this.mover, rk, "groupNames", this.ElemsArea_groupNames, this.DrawElems_groupNames, this.SynchroMove_groupNames, this.IntoMover_groupNames);
                        if (this.groupNames == null) return;

                        // Group Point marks.
                        this.chboxMarksAll = CheckBox_GR.FromRegistry(this, this.mover, rk, "chboxMarksAll");
                        this.cellsMarks = Rectangle_CellsInView.FromRegistry(this, this.mover, rk, "cellsMarks", this.DrawCells_groupMarks);
                        this.btnClr_Marks = Button_Drawing.FromRegistry(this, this.mover, rk, "btnClr_Marks", Auxi_Drawing.ButtonTop_Rainbow);
                        if (this.chboxMarksAll == null || this.cellsMarks == null || this.btnClr_Marks == null) return;
                        this.groupMarks = Group_ArbitraryElements.FromRegistry(this, this.mover, rk, "groupMarks", this.ElemsArea_groupMarks, this.DrawElems_groupMarks, this.SynchroMove_groupMarks, this.IntoMover_groupMarks);
                        if (this.groupMarks == null) return;

                        // Reached only when every object has loaded; OnLoad then skips
                        // DefaultView.
                        this.bRestored = true;
                    }
                }
            }
            catch
            { }
            finally
            {
                // The key is closed whether the restore ends early, completes or throws.
                if (rk != null) rk.Close();
            };
        }
    }
}
